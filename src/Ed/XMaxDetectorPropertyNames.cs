/*
 * Defines the string keys for XMax detector properties, each the property name prefixed with
 * "XMax_". They cover identification and status values, then diagnostic readings for high
 * voltages, supply rails, the slide, the detector, the Peltier and the boards. Like the X-Act key
 * set it holds only static readonly strings, but it adds explanation and reason keys, slide keys
 * and Peltier keys.
 */
namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
#pragma warning disable S101
    public static class XMaxDetectorPropertyNames
    {
        // general
        public static readonly string ProcessorType = "XMax_ProcessorType";
        public static readonly string ProcessorVersion = "XMax_ProcessorVersion";
        public static readonly string FirmwareRevision = "XMax_FirmwareRevision";
        /// <summary>
        /// HardwareRevision and FrontBoardHardwareRevision are distinct keys, so front-board
        /// revision data must be read under its own name.
        /// </summary>
        public static readonly string HardwareRevision = "XMax_HardwareRevision";
        public static readonly string PostResult = "XMax_PostResult";
        /// <summary>
        /// PostResult and ShutdownFlags each have a companion text key, PostResultExplanation and
        /// ShutdownReasons, alongside the raw value.
        /// </summary>
        public static readonly string PostResultExplanation = "XMax_PostResultExplanation";
        public static readonly string ShutdownFlags = "XMax_ShutdownFlags";
        public static readonly string ShutdownReasons = "XMax_ShutdownReasons";
        public static readonly string RestoreRate = "XMax_RestoreRate";
        public static readonly string FrontBoardHardwareRevision = "XMax_FrontBoardHardwareRevision";
        // diagnostics
        public static readonly string BackVoltage = "XMax_BackVoltage";
        /// <summary>
        /// Each measured voltage here has a Preset key below with the same suffix, such as
        /// BackVoltage and PresetBackVoltage. There are no offset keys, unlike the X-Act set.
        /// </summary>
        public static readonly string Ring1Voltage = "XMax_Ring1Voltage";
        public static readonly string RingNVoltage = "XMax_RingNVoltage";
        public static readonly string SubstrateVoltage = "XMax_SubstrateVoltage";
        public static readonly string HVVoltage = "XMax_HVVoltage";
        public static readonly string PresetBackVoltage = "XMax_PresetBackVoltage";
        public static readonly string PresetRing1Voltage = "XMax_PresetRing1Voltage";
        public static readonly string PresetRingNVoltage = "XMax_PresetRingNVoltage";
        public static readonly string PresetSubstrateVoltage = "XMax_PresetSubstrateVoltage";
        public static readonly string PresetHVVoltage = "XMax_PresetHVVoltage";

        /// <summary>
        /// The unregulated 24 V keys match by name the POWER_RAW limits in
        /// XMaxDetectorHealthCheckLimits. The P24V, N24V, P5V, N5V and P5VA keys match the plain
        /// POWER limits there.
        /// </summary>
        public static readonly string P24VUnregulated = "XMax_P24VUnregulated";
        public static readonly string N24VUnregulated = "XMax_N24VUnregulated";
        public static readonly string P24V = "XMax_P24V";
        public static readonly string N24V = "XMax_N24V";
        public static readonly string P5V = "XMax_P5V";
        public static readonly string N5V = "XMax_N5V";
        public static readonly string P5VA = "XMax_P5VA";
        /// <summary>
        /// There are two P2V5 reference keys, one for the front board and one for the slide, while
        /// the limits class has a single POWER_P2V5 pair.
        /// </summary>
        public static readonly string FrontBoardP2V5Ref = "XMax_FrontBoardP2V5Ref";
        public static readonly string SlideP2V5Ref = "XMax_SlideP2V5Ref";
        public static readonly string SlideP24V = "XMax_SlideP24V";
        public static readonly string SlideP5V = "XMax_SlideP5V";
        public static readonly string SlideP11V = "XMax_SlideP11V";
        public static readonly string SlideCurrent = "XMax_SlideCurrent";
        public static readonly string SlidePositionState = "XMax_SlidePositionState";
        public static readonly string SlideActivity = "XMax_SlideActivity";
        public static readonly string SlideStatistics = "XMax_SlideStatistics";
        /// <summary>
        /// PresetDetectorTemperature and PresetPeltierVoltage hold the preset values that pair with
        /// the measured DetectorTemperature and PeltierVoltage.
        /// </summary>
        public static readonly string DetectorTemperature = "XMax_DetectorTemperature";
        public static readonly string PresetDetectorTemperature = "XMax_PresetDetectorTemperature";
        public static readonly string PeltierCurrent = "XMax_PeltierCurrent";
        public static readonly string PeltierVoltage = "XMax_PeltierVoltage";
        public static readonly string PresetPeltierVoltage = "XMax_PresetPeltierVoltage";
        public static readonly string BackBoardTemperature = "XMax_BackBoardTemperature";
        public static readonly string FrontBoardTemperature = "XMax_FrontBoardTemperature";
        public static readonly string PeltierPower = "XMax_PeltierPower";
        public static readonly string DetectorDeltaTemperature = "XMax_DetectorDeltaTemperature";
    }
}
