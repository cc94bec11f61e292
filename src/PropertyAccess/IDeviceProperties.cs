using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.PropertyAccess
{
    /// <summary>
    /// Enumerations indicating the category to which properties belong.  These are currently used by the diagnostic GUIs
    /// and the Mustang Configurator to determine into what section a property should be placed.
    /// </summary>
    public enum PropertyCategory
    {
        /// <summary>
        /// Default when a property has no category.
        /// </summary>
        None,
        Config,
        Hardware,
        Slide,
        Cooling,
        Status,
        CameraBoard,
        SensorBoard,
        Sensor
    }

    /// <summary>
    /// Defines the interface that all server objects should implement to allow clients to view their properties.
    /// </summary>
    public interface IDeviceProperties
    {

        /// <summary>
        /// Forces a hardware re-read from the list of string properties.
        /// </summary>
        void RefreshProperties( IReadOnlyList<string> propertyIds );

        /// <summary>
        /// Returns values for the given ids; RefreshProperties forces a hardware re-read first.
        /// </summary>
        IReadOnlyList<PropertyValue> ReadProperties(IReadOnlyList<string> propertyIds);

        /// <summary>
        /// Raised when a property value changes, so clients need not poll ReadProperties.
        /// </summary>
        event EventHandler<PropertyValueUpdateEventArgs> EdDetectorPropertyUpdateEvent;

        /// <summary>
        /// Returns the ids of the properties published by this device to system manager.
        /// </summary>
        IReadOnlyList<PropertyIdentifier> GetPublishedProperties(bool isNpi);

        /// <summary>
        /// Limits for settable values, kept apart from the values themselves.
        /// </summary>
        IDeviceCapabilities DeviceCapabilities { get; }
    }

} // end namespace
