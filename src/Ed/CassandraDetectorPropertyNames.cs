#region Usings

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Property names supported by the controller for Cassandra detector devices.
    /// </summary>
    public static class CassandraDetectorPropertyNames
    {
        // Hardware

        /// <summary>
        /// Hardware: Firmware version.
        /// </summary>
        public static readonly string FirmwareRevision = "Cassandra_FirmwareRevision";

        /// <summary>
        /// Dynamic Hardware: HW revision.
        /// </summary>
        public static readonly string HardwareRevision = "Cassandra_HardwareRevision";

        /// <summary>
        /// Dynamic Hardware: HV power supply.
        /// </summary>
        public static readonly string HVVoltage = "Cassandra_HVVoltage";

        /// <summary>
        /// Dynamic Hardware: +5V power supply.
        /// </summary>
        public static readonly string P5V = "Cassandra_P5V";

        /// <summary>
        /// Dynamic Hardware: -5V power supply.
        /// </summary>
        public static readonly string N5V = "Cassandra_N5V";

        /// <summary>
        /// Dynamic Hardware: +15V power supply.
        /// </summary>
        public static readonly string P15V = "Cassandra_P15V";

        /// <summary>
        /// Dynamic Hardware: -15V power supply.
        /// </summary>
        public static readonly string N15V = "Cassandra_N15V";

        /// <summary>
        /// Dynamic Hardware: Reference voltage power supply.
        /// </summary>
        public static readonly string RefVoltage = "Cassandra_RefVoltage";
    }
}
