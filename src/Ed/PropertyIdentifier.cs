using System;
using System.Collections.Generic;
using System.Linq;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Ed
{
    /// <summary>
    /// Identifier for published properties.
    /// </summary>
    public sealed class PropertyIdentifier
    {
        /// <summary>
        /// Creates an instance of PropertyIdentifier.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="isDynamic"></param>
        /// <param name="propertyName"></param>
        /// <param name="presetPropertyName"></param>
        /// <param name="isNpiOnly"></param>
        public PropertyIdentifier(PropertyCategory category, bool isDynamic, string propertyName, string presetPropertyName, bool isNpiOnly)
        {
            // The constructor does not validate its arguments; a null name or a None category is
            // stored as given.
            Category = category;
            IsDynamic = isDynamic;
            PropertyName = propertyName;
            // Callers pass null here for categories other than Config, per the property's own
            // documentation.
            PresetPropertyName = presetPropertyName;
            IsNpiOnly = isNpiOnly;
        }
        /// <summary>
        /// The category of the property.
        /// </summary>
        public PropertyCategory Category
        {
            get;
        }

        /// <summary>
        /// True if this property is continuously updated, false if it is updated only after an explict request.
        /// </summary>
        public bool IsDynamic
        {
            get;
        }

        /// <summary>
        /// The string containing the name of the property.
        /// </summary>
        public string PropertyName
        {
            get;
        }

        /// <summary>
        /// The property name used in the preset dialog.  Only non-null for PropertyCategory.Config.
        /// </summary>
        public string PresetPropertyName
        {
            get;
        }

        /// <summary>
        /// True if this property is only available for NPI. Applies to HardwareSignature and CurrentPreset.Auto
        /// </summary>
        public bool IsNpiOnly
        {
            get;
        }
    }

    /// <summary>
    /// Collects a batch of property values raised together in one update event; properties can only
    /// be added, never removed.
    /// </summary>
    public class PropertyValueUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// The field is never reassigned, so Properties is never null and is empty until something
        /// is added.
        /// </summary>
        private List<PropertyValue> properties = new List<PropertyValue>();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PropertyValueUpdateEventArgs()
        {
            // CaptureTime is the local clock when this instance is constructed, not a time read
            // from the detector, so build the args as close to the capture as possible.
            CaptureTime = System.DateTime.Now;
        }

        /// <summary>
        /// The time this set of properties was captured on the detector.
        /// </summary>
        public DateTime CaptureTime { get; private set; }

        /// <summary>
        /// List of properties from a parsed external hardware message.
        /// </summary>
        public IReadOnlyList<PropertyValue> Properties
        {
            // The backing list is returned directly, so readers see later AddProperty or AddRange
            // calls made on the same instance.
            get { return properties; }
        }

        /// <summary>
        /// Add a property to the set of updated properties
        /// </summary>
        /// <param name="property">Property to be added.</param>
        /// <exception cref="ArgumentNullException">if property is null</exception>
        public void AddProperty(PropertyValue property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property), "property may not be null");
            }

            // Duplicates are kept and order is preserved; nothing here checks for a repeated
            // PropertyId.
            properties.Add(property);
        }

        /// <summary>
        /// Add a range of properties to the set of updated properties.
        /// </summary>
        /// <param name="properties">List of properties to be addes.</param>
        /// <exception cref="ArgumentNullException">if property is null</exception>
        public void AddRange(IEnumerable<PropertyValue> properties)
        {
            if(properties == null)
            {
                throw new ArgumentNullException(nameof(properties), "properties may not be null");
            }

            // Only the sequence itself is checked; null elements inside it are added as they are,
            // unlike AddProperty, which rejects a null item.
            this.properties.AddRange(properties);
        }
    }

    /// <summary>
    /// Class for holding property values.
    /// </summary>
    public sealed class PropertyValue
    {
        /// <summary>
        /// Populates the property value subclass.
        /// </summary>
        /// <remarks>
        /// Used in NPI client to sparsely populate an instance of this class with only the information needed by management.
        /// </remarks>
        public PropertyValue()
        { }

        /// <summary>
        /// Sets the properties of the PropertyValue subclass
        /// </summary>
        /// <param name="propertyId">property ID</param>
        /// <param name="displayName">property display name.</param>
        /// <param name="value">Property value.</param>
        public PropertyValue(string propertyId, string displayName, object value) : this(propertyId, displayName, value, null, null)
        {
        }

        /// <summary>
        /// Sets the properties of the PropertyValue subclass
        /// </summary>
        /// <param name="propertyId">Property ID</param>
        /// <param name="displayName">Property display name.</param>
        /// <param name="value">Property value.</param>
        /// <param name="units">Measurement units</param>
        /// <param name="formatString">Format string for display</param>
        public PropertyValue(string propertyId, string displayName, object value, string units, string formatString)
        {
            // The id is stored as given; it is the key callers use with ReadProperties and the
            // limit dictionaries.
            PropertyId = propertyId;
            // Units are appended in parentheses using the current culture, e.g. displayName
            // "Temperature1" with units "C" gives "Temperature1 (C)". Null or empty units leave
            // the display name unchanged, and the units are not kept separately.
            DisplayString = string.IsNullOrEmpty(units) ? displayName : string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1})", displayName, units);
            Value = value;
            FormatString = formatString;
        }

        /// <summary>
        /// Returns new PropertyValue instance which is an error value.
        /// </summary>
        /// <param name="propertyId">Unique, internal property Identifier</param>
        /// <param name="displayName">Display name</param>
        /// <returns>PropertyValue with error status and no value.</returns>
        public static PropertyValue PropertyValueError(string propertyId, string displayName)
        {
            // An error value carries no Value, units or FormatString, and DisplayString is the raw
            // display name with no units appended.
            return new PropertyValue() { PropertyId = propertyId, DisplayString = displayName, IsError = true };
        }

        /// <summary>
        /// The property ID that uniquely identifies the detector's published property, which can also be used to retrieve the current value, like "T1"
        /// </summary>
        public string PropertyId { get; set; }

        /// <summary>
        /// Readable string of the property to be used on the screen, like "Temperature1 (C)"
        /// </summary>
        public string DisplayString { get; set; }

        /// <summary>
        /// Format string for the display of this property, applying to the decimal digit
        /// </summary>
        public string FormatString { get; set; }

        /// <summary>
        /// The property's value
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// Property's validity
        /// </summary>
        public bool IsError { get; set; }
    }    
}
