/*
 * Holds fixed property-name keys, each a string spelled exactly like the field that holds it, so
 * callers can refer to these properties without repeating literals.
 */
namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.WDS
{
    public static class WDSPropertyNames
    {
        /// <summary>
        /// The fields are static readonly rather than const, so each use reads the value at run
        /// time instead of having the string compiled into the calling code.
        /// </summary>
        public static readonly string MotorHoldVoltage = "MotorHoldVoltage";
        public static readonly string MotorSupplyVoltage = "MotorSupplyVoltage";
        public static readonly string N15V = "N15V";
        public static readonly string P10SolenoidVoltage = "P10SolenoidVoltage";
        public static readonly string P15V = "P15V";
        public static readonly string P24V = "P24V";
        public static readonly string P2V5RefADCValue = "P2V5RefADCValue";
        public static readonly string RatemeterOutputVoltage = "RatemeterOutputVoltage";
        public static readonly string MicroscopeVacuumState = "MicroscopeVacuumState";
        public static readonly string SpectrometerVacuumGaugeADCValue = "SpectrometerVacuumGaugeADCValue";
        public static readonly string SpectrometerVacuumState = "SpectrometerVacuumState";
        public static readonly string Temperature1 = "Temperature1";
        public static readonly string Temperature2 = "Temperature2";
    }
}
