/*
 * Formats an object through a StringFormatter built from the format string, and returns null when
 * there is no format.
 */
namespace Infragistics
{
    /// <summary>
    /// Provides meaningful methods for formatting strings.
    /// </summary>
    public static class StringFormatUtil
    {
        /// <summary>
        /// Formats the specified object with the specified format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="obj">The object being formatted.</param>
        /// <param name="propertyValue">The callback providing property values.</param>
        /// <returns>A formatted string.</returns>
        public static string Format(this string format, object obj, StringFormatter.ValueDelegate propertyValue)
        {
            // A null format means no formatter is created, so propertyValue is never called and
            // the result is null.
            StringFormatter formatter = (format == null ? null : new StringFormatter() { FormatString = format });
            return (formatter == null ? null : formatter.Format(obj, propertyValue));
        }
    }
}
