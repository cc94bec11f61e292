using System.Runtime.Serialization;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.SystemManager
{
    /// <summary>
    /// Enumerates the categories of services.
    /// </summary>
    [DataContract(Namespace = "http://analysis.example/acquisition/management" )]
    public enum ServiceCategory
    {
        /// <summary>
        /// Default value of the enum.
        /// </summary>
        [EnumMember]
        Unknown,
        [EnumMember]
        Scan,
        [EnumMember]
        Imaging,
        [EnumMember]
        ED,
        [EnumMember]
        EBSD,
        /// <summary>
        /// Serialized as "WD", not the member name; changing Value breaks existing clients.
        /// </summary>
        [EnumMember(Value="WD")]
        Wds,

        /// <summary>
        /// Appended after the original members; with DataContract, members are matched by name, not
        /// value.
        /// </summary>
        [EnumMember]
        Diagnostic,

        [EnumMember]
        DriftCorrection,

        [EnumMember]
        OEMSynchronization,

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
