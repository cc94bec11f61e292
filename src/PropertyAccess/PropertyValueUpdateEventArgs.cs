#region Usings

using System;
using System.Collections.Generic;

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.PropertyAccess
{
    /// <summary>
    /// Provides event data for property value updates.
    /// </summary>
    public class PropertyValueUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Exposed as IReadOnlyList, but the list itself is returned, so a cast lets callers change
        /// it; additions after raising the event are seen by handlers.
        /// </summary>
        private List<PropertyValue> properties = new List<PropertyValue>();

        /// <summary>
        /// Initializes a <see cref="PropertyValueUpdateEventArgs"/> object.
        /// </summary>
        public PropertyValueUpdateEventArgs()
        {
            // Local time at construction, not when properties are added.
            CaptureTime = DateTime.Now;
        }

        /// <summary>
        /// Gets the captured time of the data.
        /// </summary>
        public DateTime CaptureTime { get; private set; }

        /// <summary>
        /// Gets an enumerable object used to iterate the <see cref="PropertyValue"/>
        /// properties in this object.
        /// </summary>
        public IReadOnlyList<PropertyValue> Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// Adds a new property to this object.
        /// </summary>
        public void AddProperty(PropertyValue property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property", "property may not be null");
            }

            properties.Add(property);
        }

        /// <summary>
        /// Adds a <see cref="PropertyValue"/> values for each item in the specified enumerable parameter.
        /// </summary>
        /// <param name="properties">Enumeration of properties to add.</param>
        /// <exception cref="ArgumentNullException"><paramref name="properties"/> is <c>null</c>.</exception>
        public void AddRange(IEnumerable<PropertyValue> properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties", "properties may not be null");
            }

            // Null elements inside the sequence are not rejected, unlike AddProperty.
            this.properties.AddRange(properties);
        }
    }
}
