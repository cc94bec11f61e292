using System;

using NORVOLOR.Mustang.Acquisition.CommonData.E2H.Scan;
using NORVOLOR.Mustang.Devices.Interfaces.Management;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Scan
{
    /// <summary>
    /// Non-CLS-compliant because the descriptor and state types it uses are.
    /// </summary>
    [CLSCompliant(false)]
    public interface IScanServer
    {
        /// <summary>
        /// Returns a DeviceDescriptor to describe the scan server
        /// </summary>
        DeviceDescriptor DeviceDescriptor { get; }

        /// <summary>
        /// Returns a ScanServerCapabilities to describe the scan server
        /// </summary>
        /// <returns>An object describing the scan capabilities</returns>
        ScanServerCapabilities GetScanCapabilities();

        /// <summary>
        /// Returns a ScanServerState
        /// </summary>
        /// <returns>An object describing the current system state</returns>
        ScanServerState GetScanState();

        /// <summary>
        /// Sets the new state for the system.
        /// </summary>
        /// <param name="newState">The new scan state</param>
        void SetScanState(ScanServerState newState);

        /// <summary>
        /// Whether this server currently controls the scan.
        /// </summary>
        bool ScanControlEnabled { get; set; }
    }

    /// <summary>
    /// Identifies the way acquisition and scan will work together.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "ScanStopMode", Namespace = "http://analysis.example/acquisition/management/scan")]
    public enum ScanStopMode
    {
        /// <summary>
        /// Listed first so it is the default value of the enum, meaning no mode was chosen.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown,

        /// <summary>
        /// Terminate scan at end of frame.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        EndOfFrame,
        
        /// <summary>
        /// Terminate scan immediately.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Immediate
    }
}
