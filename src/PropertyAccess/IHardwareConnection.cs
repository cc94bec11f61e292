using NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.PropertyAccess
{
    // to provide common interface to CO + Full access to all properties.
    public interface IHardwareConnection
    {
        /// <summary>
        /// Typed ED access alongside the generic property access for the same hardware.
        /// </summary>
        IEdDetectorProperties EdDetectorProperties { get; }
        /// <summary>
        /// Generic id-based access to every property.
        /// </summary>
        IDeviceProperties DeviceProperties { get; }
    }
} // end namespace
