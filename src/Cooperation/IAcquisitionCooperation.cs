using System.Collections.Generic;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Cooperation
{
    /// <summary>
    /// An interface implemented by Suppressible Server objects used to indicate whether or not a particular device can be
    /// reserved for diagnostic/calibration, etc. acquisition.
    /// </summary>
    public interface IAcquisitionCooperation
    {
        /// <summary>
        /// Tests to see if diagnostics should be allowed to acquire on this device.
        /// </summary>
        /// <returns>INonCooperationReasons to indicate whether or not diagnostic/calibration, etc. can be allowed to acquire on this device </returns>
        INonCooperationReasons CanAcquire();

        /// <summary>
        /// Suspends sending telemetry.
        /// </summary>
        void SuspendTelemetry();
        
        /// <summary>
        /// Resumes sending telemetry.
        /// </summary>
        void ResumeTelemetry();
    }

    /// <summary>
    /// Details why diagnostic/calibration, etc. acquisition cannot be performed.
    /// </summary>
    public interface INonCooperationReason
    {
        /// <summary>
        /// Gets a string that describes why diagnostic/calibration, etc. acquisition cannot be performed.
        /// </summary>
        string Reason { get; } 
    }

    /// <summary>
    /// The reasons, if any, why diagnostic/calibration, etc. acquisition cannot be performed.
    /// </summary>
    public interface INonCooperationReasons : IEnumerable<INonCooperationReason>
    {
    }
} // end namespace
