/*
 * Monitoring acquisition states exchanged as a data contract. Each member carries EnumMember, so
 * it is serialized by name.
 */
using System.ServiceModel;

using NORVOLOR.Mustang.Acquisition.CommonData.Management.Common;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    /// <summary>
    /// Enumerates the monitoring acquisition state
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace="http://analysis.example/acquisition/management")]
    public enum MonitoringAcquisitionState
    {
        /// <summary>
        /// As the first member, Unknown has value 0, so a default or unset field reads as Unknown.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown,
        [System.Runtime.Serialization.EnumMember]
        Inactive,
        [System.Runtime.Serialization.EnumMember]
        Active,
        /// <summary>
        /// Suppression is split over three members, requested, suppressed and released, rather than
        /// a single flag.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SuppressRequested,
        [System.Runtime.Serialization.EnumMember]
        Suppressed,
        [System.Runtime.Serialization.EnumMember]
        SuppressReleased
    }
}
