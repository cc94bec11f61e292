namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Provides constant string names for properties supported by the Ed controller. NOTE: This is not a complete
    /// list of the supported properties.
    /// </summary>
    public static class EdDetectorPropertyNames
    {
        // Basic info

        /// <summary>
        /// Gets a <b>double</b> value indicating the detector's area, in square millimeters.
        /// </summary>
        public static readonly string DetectorArea = "EdDetector_DetectorArea";

        // Hardware

        /// <summary>
        /// Gets a <b>string</b> value identifying the corresponding hardware device.
        /// </summary>
        /// <remarks>See <see cref="NORVOLOR.Mustang.Acquisition.CommonData.E2H.XrayDetectorInfo.PackageID"/>.</remarks>
        public static readonly string PackageId = "EdDetector_PackageId";

        /// <summary>
        /// Gets an <see cref="NORVOLOR.Mustang.Acquisition.CommonData.E2H.XrayDetectorTypes"/> value identifying the corresponding hardware device.
        /// </summary>
        public static readonly string DetectorTypeId = "EdDetector_DetectorTypeId";

        /// <summary>
        /// Gets an <see cref="NORVOLOR.Mustang.Acquisition.CommonData.E2H.XrayDetectorElectronicsTypes"/> value identifying the corresponding hardware device.
        /// </summary>
        public static readonly string ElectronicsId = "EdDetector_ElectronicsId";

        /// <summary>
        /// Gets a <b>Boolean</b> value identifying whether the detector is a windowless detector.
        /// </summary>
        public static readonly string Windowless = "EdDetector_Windowless";

        // Dynamic

        /// <summary>
        /// Gets a <see cref="NORVOLOR.Mustang.Acquisition.CommonData.E2H.DetectorDriverMode"/> value that indicates the current operating mode for the detector.
        /// </summary>
        public static readonly string OperatingMode = "EdDetector_OperatingMode";

        /// <summary>
        /// Gets a <see cref="NORVOLOR.Mustang.Acquisition.CommonData.E2H.DetectorDriverState"/> value that indicates the current operating state for the detector.
        /// </summary>
        public static readonly string OperatingState = "EdDetector_OperatingState";

        /// <summary>
        /// Gets a <b>Boolean</b> value indicating whether the hardware has vacuum monitoring capabilities.
        /// </summary>
        public static readonly string HasVacuumSensor = "EdDetector_HasVacuumSensor";

        /// <summary>
        /// Gets a <see cref="NORVOLOR.Mustang.Acquisition.CommonData.E2H.VacuumState"/> value indicating the vacuum state of the hardware, if applicable.
        /// </summary>
        public static readonly string VacuumState = "EdDetector_VacuumState";

        /// <summary>
        /// Gets a <b>string</b> containing a hardware device serial number.
        /// </summary>
        public static readonly string DetectorSerialNo = "EdDetector_DetectorSerialNo";
    }
}
