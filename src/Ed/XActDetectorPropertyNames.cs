/*
 * Defines the string keys under which X-Act detector properties are named. They are grouped as
 * general identification and state values, diagnostic readings and presets, and power values. Most
 * keys are the property name prefixed with "XAct_", and callers should use these fields rather
 * than building keys by hand. The class holds nothing but these values and has no methods.
 */
namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// The fields are static readonly rather than const, so referencing code reads them at run
    /// time. They cannot be used as case labels or attribute arguments.
    /// </summary>
    public static class XActDetectorPropertyNames
    {
        // general
        public static readonly string ProcessorType = "XAct_ProcessorType";
        public static readonly string ProcessorVersion = "XAct_ProcessorVersion";
        public static readonly string FirmwareRevision = "XAct_FirmwareRevision";
        public static readonly string PostResult = "XAct_PostResult";
        public static readonly string ShutdownFlags = "XAct_ShutdownFlags";
        public static readonly string RestoreRate = "XAct_RestoreRate";

        // diagnostics
        public static readonly string BackVoltage = "XAct_BackVoltage";
        /// <summary>
        /// Several supplies have a measured key, an offset key and a preset key, as with
        /// BackVoltage, BackVoltageOffset and PresetBackVoltage. The ring 1, ring N, substrate and
        /// HV voltages follow the same pattern.
        /// </summary>
        public static readonly string BackVoltageOffset = "XAct_BackVoltageOffset";
        public static readonly string BoardTemperatures = "XAct_BoardTemperatures";
        public static readonly string BoardTemperature1 = "XAct_BoardTemperature1";
        public static readonly string BoardTemperature2 = "XAct_BoardTemperature2";
        public static readonly string ExtendedOperatingModeEnable = "XAct_ExtendedOperatingModeEnable";
        public static readonly string HVVoltage = "XAct_HVVoltage";
        public static readonly string HVVoltageOffset = "XAct_HVVoltageOffset";
        public static readonly string N24VVoltage = "XAct_N24VVoltage";
        public static readonly string P24VVoltage = "XAct_P24VVoltage";
        public static readonly string P2V5RefVoltage = "XAct_P2V5RefVoltage";
        public static readonly string PresetBackVoltage = "XAct_PresetBackVoltage";
        public static readonly string PresetHVVoltage = "XAct_PresetHVVoltage";
        /// <summary>
        /// Primary and secondary each have preset temperature and preset voltage keys here,
        /// alongside the measured current, voltage and temperature keys further down.
        /// </summary>
        public static readonly string PresetPrimaryTemperature = "XAct_PresetPrimaryTemperature";
        public static readonly string PresetPrimaryVoltage = "XAct_PresetPrimaryVoltage";
        public static readonly string PresetRing1Voltage = "XAct_PresetRing1Voltage";
        public static readonly string PresetRingNVoltage = "XAct_PresetRingNVoltage";
        public static readonly string PresetSecondaryTemperature = "XAct_PresetSecondaryTemperature";
        public static readonly string PresetSecondaryVoltage = "XAct_PresetSecondaryVoltage";
        public static readonly string PresetSubstrateVoltage = "XAct_PresetSubstrateVoltage";
        public static readonly string Pressure = "XAct_Pressure";
        public static readonly string PressureSensorEnable = "XAct_PressureSensorEnable";
        public static readonly string PrimaryCurrent = "XAct_PrimaryCurrent";
        public static readonly string PrimaryVoltage = "XAct_PrimaryVoltage";
        public static readonly string PrimaryTemperature = "XAct_PrimaryTemperature";
        public static readonly string ProcessorId = "XAct_ProcessorId";
        public static readonly string Ring1Voltage = "XAct_Ring1Voltage";
        public static readonly string Ring1VoltageOffset = "XAct_Ring1VoltageOffset";
        public static readonly string RingNVoltage = "XAct_RingNVoltage";
        public static readonly string RingNVoltageOffset = "XAct_RingNVoltageOffset";
        public static readonly string SecondaryCurrent = "XAct_SecondaryCurrent";
        public static readonly string SecondaryTemperature = "XAct_SecondaryTemperature";
        public static readonly string SecondaryVoltage = "XAct_SecondaryVoltage";
        public static readonly string SoftwareVersion = "XAct_SoftwareVersion";
        public static readonly string SubstrateVoltage = "XAct_SubstrateVoltage";
        public static readonly string SubstrateVoltageOffset = "XAct_SubstrateVoltageOffset";

        /// <summary>
        /// The power keys stand apart from the diagnostics group, with one key each for primary and
        /// secondary.
        /// </summary>
        public static readonly string PrimaryPower = "XAct_PrimaryPower";
        public static readonly string SecondaryPower = "XActSecondaryPower";
    }
}
