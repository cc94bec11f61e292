namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.PropertyAccess
{
    /// <summary>
    /// Encapsulates the data required to uniquely identify a property within an <see cref="IPropertyAccess"/> object.
    /// </summary>
    public sealed class PropertyIdentifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyIdentifier"/> with the specified
        /// property data.
        /// </summary>
        public PropertyIdentifier(PropertyCategory category, bool isDynamic, string propertyName, string presetPropertyName)
        {
            // No arguments are checked; null names are stored as given.
            Category = category;
            // True marks a property the client monitors for changes, as opposed to a fixed
            // hardware value.
            IsDynamic = isDynamic;
            PropertyName = propertyName;
            // A second key for the same property in IPropertyAccess, holding its preset rather
            // than its current value.
            PresetPropertyName = presetPropertyName;
        }

        /// <summary>
        /// Gets the <see cref="PropertyCategory"/> for this property.
        /// </summary>
        public PropertyCategory Category { get; }
        /// <summary>
        /// Gets a boolean that indicates whether a property value is dynamic (<c>true</c> if the property is dynamic, and
        /// therefore monitored by the client) or static (<c>false</c>).
        /// </summary>
        public bool IsDynamic { get; }
        /// <summary>
        /// Gets a string that is the value to pass as the key for the property
        /// being accessed via <see cref="IPropertyAccess.GetValue(string)"/> and <see cref="IPropertyAccess.SetValue(string, object)"/>.
        /// </summary>
        public string PropertyName { get; }
        /// <summary>
        /// Gets a string that is the name of the preset property corresponding to the current property, and can thus also be used as a key to
        /// <see cref="IPropertyAccess.GetValue(string)"/> and <see cref="IPropertyAccess.SetValue(string, object)"/>.
        /// </summary>
        public string PresetPropertyName { get; }
    }
}
