/*
 * Carries the line scan shape that has just become current, passed with the tracker's
 * NewScanVector event.
 */
using System;
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.BeamControl.Shapes;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    class NewLineScanEventArgs : EventArgs
    {
        internal NewLineScanEventArgs(ILineScanShape lineScan)
        {
            LineScan = lineScan;
        }

        internal ILineScanShape LineScan { get; }
    }
}
