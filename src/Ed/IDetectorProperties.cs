using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NORVOLOR.Mustang.Common;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Category of the property - dictates in which container the property will be displayed.
    /// </summary>
    public enum PropertyCategory
    {
        /// <summary>
        /// Invalid / unspecified property.
        /// </summary>
        None,
        /// <summary>
        /// Configuration group - visible only on Detector Configuration screen.
        /// </summary>
        Config,
        /// <summary>
        /// Hardware group - visible on both Monitor and Detector Configuration screen.
        /// </summary>
        Hardware,
        /// <summary>
        /// Stage group - visible on both Monitor and Detector Configuration screen.
        /// </summary>
        Slide,
        /// <summary>
        /// Cooling group - visible on both Monitor and Detector Configuration screen.
        /// </summary>
        Cooling,
        /// <summary>
        /// Status group - visible only on Monitor screen.
        /// </summary>
        Status,
    };
    
    /// <summary>
    /// Interface for detector specific capability needed in Management.
    /// </summary>
    public interface IDetectorCapabilities
    {
        /// <summary>
        /// True iff preset file may be downloaded to persistent flash storage over npi.
        /// </summary>
        bool IsFlashEditPermitted { get; }

        /// <summary>
        /// The maximum length of the PackageId
        /// </summary>
        int PackageIdMaxLength { get; }

        /// <summary>
        /// The maximum length of the Detector Serial Number
        /// </summary>
        int DetectorSerialNumberMaxLength { get; }

        /// <summary>
        /// The valid range of the detector area in square millimeters
        /// </summary>
        Range<double> AreaLimits { get; }

        /// <summary>
        /// The valid ranges for all preset variables, including use of detector, expressed as a read-only dictionary
        /// indexed by PropertyId.
        /// </summary>
        ReadOnlyDictionary<string, Range<double>> PresetLimits { get; }

        /// <summary>
        /// The valid ranges for detector values, expressed as a read-only dictionary indexed by PropertyId.
        /// </summary>
        ReadOnlyDictionary<string, Range<double>> ValueLimits { get; }
    }

    /// <summary>
    /// Interface for querying and reading properties from the detector.
    /// </summary>
    public interface IDetectorProperties
    {
        /// <summary>
        /// True iff the detector is connected.
        /// </summary>
        bool IsDetectorConnected { get; }

        /// <summary>
        /// the area of the detector or slide in square millimeters.
        /// </summary>
        double Area { get; set; }

        /// <summary>
        /// The mount type for mountable detectors or the detector type for all other types.
        /// </summary>
        string PackageId { get; set; }

        /// <summary>
        /// The detector's serial number.
        /// </summary>
        string DetectorSerialNo { get; set; }

        /// <summary>
        /// the Hardware Signature parsed out into displayable format separated by newlines.
        /// </summary>
        string HardwareSignature { get; }

        /// <summary>
        /// the type ID of the detector
        /// </summary>
        int DetectorTypeId { get; set; }

        /// <summary>
        /// the base detector type for firmware revision purposes, in particular bkIIIi and bkIIIi_NUV
        /// NOTE: Needed because all Saturns return the same detector type ID.
        /// </summary>
        string BaseDetectorType { get; }

        /// <summary>
        /// true iff the detector has no window or glass faceplate of any kind
        /// NOTE: this property is only correct when DetectorType is bkIIIi_NUV
        /// </summary>
        bool Windowless { get; }

        /// <summary>
        /// The currently running firmware version of the detector.
        /// </summary>
        short FirmwareVersion { get; }

        /// <summary>
        /// Capabilities specific to the detector.
        /// </summary>
        IDetectorCapabilities DetectorCapabilities { get; }

        /// <summary>
        /// Used to refresh a set of Properties from the detector, sets values for given property IDs.  Properties may then be retrieved via ReadProperties()
        /// </summary>
        /// <param name="propertyIds">IDs of properties to be refreshed.</param>
        void RefreshProperties(IReadOnlyList<string> propertyIds);

        /// <summary>
        /// Get a  list of the most current properties that have already been queried and refreshed
        /// </summary>
        /// <param name="propertyIds">List of property IDs to be returned.</param>
        /// <returns>List of properties matching requested propertyIds.</returns>
        IReadOnlyList<PropertyValue> ReadProperties(IReadOnlyList<string> propertyIds);

        /// <summary>
        /// Method to set a value on the detector.  Not valid for ReadOnly properties.
        /// </summary>
        /// <param name="propertyId">ID of the property to be set.</param>
        /// <param name="value">Value to set for the property.</param>
        void SetPresetValue(string propertyId, double value);

        /// <summary>
        /// Get the list of published property keys for this type of detector, according to the NPI vs non NPI access level
        /// </summary>
        /// <param name="isNpi">True if we have NPI communication.</param>
        /// <returns>List of properties to be published.</returns>
        IReadOnlyList<PropertyIdentifier> GetPublishedProperties(bool isNpi);

        /// <summary>
        /// Event for receipt of a Callback Time or other external detector message containing associated property results
        /// </summary>
        event EventHandler<PropertyValueUpdateEventArgs> EdDetectorPropertyUpdateEvent;
    }
}
