namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Readable and settable identity and physical properties of an ED detector.
    /// </summary>
    public interface IEdDetectorProperties
    {
        /// <summary>
        /// Gets and sets the detector type of the detector.
        /// </summary>
        /// <value>The detector type of the detector.</value>
        int DetectorTypeId { get; set; }

        /// <summary>
        /// Is the detector connected
        /// </summary>
        bool IsDetectorConnected { get; }

        /// <summary>
        /// The number of segments in the detector. 1 for single segment detector.
        /// </summary>
        byte NumberOfSegments { get;  }

        /// <summary>
        /// Gets and sets the detector area
        /// </summary> 
        double Area
        { 
            // Values should stay within DetectorCapabilities.AreaLimits.
            set;
            get;
        }

        /// <summary>
        /// Gets and sets the package ID.
        /// </summary>
        string PackageId { set; get; }

        /// <summary>
        /// Gets and sets the detector serial number.
        /// </summary>
        string DetectorSerialNo { set; get; }

        /// <summary>
        /// Gets the hardware signature of the detector.
        /// </summary>
        /// <value>The hardware signature of the detector.</value>
        string HardwareSignature { get; }

        /// <summary>
        /// Read-only identity values reported by the detector.
        /// </summary>
        string BaseDetectorType { get; }

        bool Windowless { get; }
        /// <summary>
        /// Stored as a short, so a version is a signed 16-bit value.
        /// </summary>
        short FirmwareVersion { get; }

        /// <summary>
        /// Source of the length and range limits for the settable properties here.
        /// </summary>
        IEdDetectorCapabilities DetectorCapabilities { get; }

        /// <summary>
        /// Sets the value of a settable preset
        /// </summary>
        /// <param name="propertyId">String xml property id value</param>
        /// <param name="value">Double value to be preset</param>
        void SetPresetValue(string propertyId, double value);
    }

} // end namespace
