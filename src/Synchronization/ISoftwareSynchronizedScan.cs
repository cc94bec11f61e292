/*
 * Software-stepped scan. MoveBeam asks for a move, and completion is reported through
 * MoveBeamComplete rather than a return value.
 */
using System;
using NORVOLOR.Mustang.Acquisition.CommonData.Management.BeamControl;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    internal interface ISoftwareSynchronizedScan
    {
        event System.EventHandler<MoveBeamEventArgs> MoveBeamComplete;

        void MoveBeam();
    }
}
