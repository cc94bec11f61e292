using System.Collections.ObjectModel;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.PropertyAccess
{
    /// <summary>
    /// Range limits for settable device properties, keyed by property id.
    /// </summary>
    public interface IDeviceCapabilities
    {
        /// <summary>
        /// Returns the limits for property values identified by the name of the settable property, i.e "SensorTemperature"
        /// </summary>
        ReadOnlyDictionary<string, Common.Range<double>> ValueLimits { get; }
    }
}
