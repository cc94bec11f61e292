/*
 * Device whose synchronization target is read or set. It lists the targets it supports and reports
 * its termination selection.
 */
using System.Collections.Generic;

using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Acquisition;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Synchronization
{
    /// <summary>
    /// Values start at 1, so a default 0 matches no member.
    /// </summary>
    internal enum HardwareSynchronizationSelection
    {
        Static = 1,
        Internal = 2,
        Software = 3
    }

    internal interface IHardwareSynchronizedDevice
    {
        HardwareSynchronizationSelection SynchronizationTerminationSelection { get; }
        SynchronizationTarget SynchronizationTarget { get; set; }
        IEnumerable<SynchronizationTarget> SupportedSynchronizationTarget { get; }
    }
}
