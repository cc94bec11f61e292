#region Usings

using System.Globalization;

#endregion

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.PropertyAccess
{
    /// <summary>
    /// Encapsulates the value, name and formatting of a hardware device property
    /// </summary>
    public sealed class PropertyValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class.
        /// </summary>
        public PropertyValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class, specifying the
        /// display string and property value.
        /// </summary>
        public PropertyValue(string propertyId, string displayName, object value)
            : this(propertyId, displayName, value, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class, specifying the
        /// display string and property value.
        /// </summary>
        /// <param name="propertyId"></param>
        /// <param name="displayName"></param>
        /// <param name="value"></param>
        /// <param name="units"></param>
        /// <param name="formatString"></param>
        public PropertyValue(string propertyId, string displayName, object value, string units, string formatString)
        {
            // A null or empty units string leaves the display name unchanged; for example "HV"
            // with "V" becomes "HV (V)".
            PropertyId = propertyId;
            // The current culture is used, so the text is for display only and should not be
            // parsed.
            DisplayString = string.IsNullOrEmpty(units) ? displayName : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", displayName, units);
            Value = value;
            FormatString = formatString;
        }

        /// <summary>
        /// Creates an error <see cref="PropertyValue"/> object.
        /// </summary>
        /// <param name="propertyId">Property name.</param>
        /// <param name="displayName">String specifying the value's error message.</param>
        public static PropertyValue PropertyValueError(string propertyId, string displayName)
        {
            // Error values have no Value or FormatString; DisplayString holds the error message
            // instead of the name.
            return new PropertyValue()
            {
                PropertyId = propertyId,
                DisplayString = displayName,
                IsError = true,
            };
        }

        /// <summary>
        /// Gets or sets a string that uniquely identifies this property.
        /// </summary>
        public string PropertyId { get; set; }

        /// <summary>
        /// Gets or sets the string to display on the main health check status page.
        /// If <see cref="IsError"/> is <c>true</c>, then this should be set to the desired error
        /// string to display.
        /// </summary>
        public string DisplayString { get; set; }

        /// <summary>
        /// Gets or sets a format string that canc be passed to <see cref="string.Format"/> to format <see cref="Value"/>.
        /// </summary>
        public string FormatString { get; set; }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether this property value is corrupt or missing and should be
        /// presented as an error.
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// Gets or sets a boolean value that indicates whether this property value was ivalid, but we'd still like to display the value anyway.
        /// </summary>
        public bool IgnoreValidation { get; set; }
    }
}
