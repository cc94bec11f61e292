using System.Collections.ObjectModel;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Limits used to check detector property values before they are written.
    /// </summary>
    public interface IEdDetectorCapabilities
    {
        /// <summary>
        /// Maximum length of the PackageId property.
        /// </summary>
        int PackageIdMaxLength { get; }

        /// <summary>
        /// Maximum length of the DetectorSerialNumber property.
        /// </summary>
        int DetectorSerialNumberMaxLength { get; }

        /// <summary>
        /// Allowed range for IEdDetectorProperties.Area.
        /// </summary>
        Common.Range<double> AreaLimits { get; }

        /// <summary>
        /// Ranges keyed by preset property id, as passed to SetPresetValue.
        /// </summary>
        ReadOnlyDictionary<string, Common.Range<double>> PresetLimits { get; }

    }
} // end namespace
