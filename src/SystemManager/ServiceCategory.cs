/*
 * Lists the service kinds a device can offer, serialized as enum members in the management
 * namespace. Unknown is -1, so Detector is 0 and each later member counts up by one.
 * ServiceInformation caps its legacy category at OEMSynchronization (3), so new members belong at
 * the end to keep existing values unchanged.
 */
using NORVOLOR.Mustang.Acquisition.CommonData.Saturn.Types.Attributes;
using System.Runtime.Serialization;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    [DataContract(Namespace = NORVOLOR.Mustang.Acquisition.CommonData.Management.Namespace.Management)]
    [NORVOLOREnum(typeof(ServiceCategoryDescriptions))]
    public enum ServiceCategory
    {
        [EnumMemberAttribute]
        Unknown = -1,
        [EnumMemberAttribute]
        Detector,
        [EnumMemberAttribute]
        Synchronization,
        [EnumMemberAttribute]
        Vpsem,
        [EnumMemberAttribute]
        OEMSynchronization,
        [EnumMemberAttribute]
        ForceHybrid,
        [EnumMemberAttribute]
        BeamStatistics,
        [EnumMemberAttribute]
        ExtremeSpeedCollection,
        [EnumMember]
        Scan,
        [EnumMember]
        Imaging,
        [EnumMember]
        ED,
        [EnumMember]
        EBSD,
        /// <summary>
        /// Serialized as "WD" on the wire, not under the member name.
        /// </summary>
        [EnumMember(Value="WD")]
        Wds,

        [EnumMember]
        Diagnostic,

        [EnumMember]
        DriftCorrection,

        [EnumMember]
        SystemDiagnostics,

        [EnumMember]
        BeamControl,

        [EnumMember]
        FunctionalTest,

        [EnumMember]
        OemSimulator
    }
}
