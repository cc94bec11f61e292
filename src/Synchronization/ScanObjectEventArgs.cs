/*
 * Carries a scan object's identifier for the tracker's ScanObjectStarting and ScanObjectFinished
 * events.
 */
using System;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    class ScanObjectEventArgs : EventArgs
    {
        internal ScanObjectEventArgs(int identifier)
        {
            Identifier = identifier;
        }

        internal int Identifier { get; }
    }
}
