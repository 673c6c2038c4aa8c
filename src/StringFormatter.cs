/*
 * Fills the placeholders of a format string, such as "{Name} costs {Price:C2}", with values of an
 * object's properties. Each placeholder that names a property of the object is replaced by the
 * value the callback gives for that object and name, formatted with the .NET format after the
 * colon, if any; other text stays as written.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Infragistics
{
    /// <summary>
    /// Formats objects through a format string whose placeholders name properties.
    /// </summary>
    public class StringFormatter
    {
        private static readonly Regex Placeholder = new Regex(@"\{([^{}:]+)(?::([^{}]*))?\}");

        /// <summary>
        /// The callback providing property values: the value of the named property of the item.
        /// </summary>
        public delegate object ValueDelegate(object item, string propertyName);

        /// <summary>
        /// Gets or sets the format string.
        /// </summary>
        public string FormatString { get; set; }

        /// <summary>
        /// Formats the object with FormatString, reading property values through the callback.
        /// </summary>
        public string Format(object obj, ValueDelegate propertyValue)
        {
            if (FormatString == null)
            {
                return null;
            }

            return Placeholder.Replace(FormatString, match =>
            {
                string name = match.Groups[1].Value.Trim();
                if (obj == null || obj.GetType().GetProperty(name) == null)
                {
                    return match.Value;
                }

                object value = propertyValue(obj, name);
                string format = match.Groups[2].Success ? "{0:" + match.Groups[2].Value + "}" : "{0}";
                return string.Format(CultureInfo.CurrentCulture, format, value);
            });
        }
    }
}
