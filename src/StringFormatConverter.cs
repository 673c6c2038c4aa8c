/*
 * Formats a bound value as display text in the current culture, and returns the value unchanged
 * when converting back.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Infragistics
{
	/// <summary>
	/// Mimic the .NET string formatting when using this converter in a data binding scenario.
	/// </summary>
	public class StringFormatConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (null == value)
				return string.Empty;

			string format = parameter as string;
			// With no parameter the pattern is "{0}", and a parameter that contains braces is used
			// whole. Otherwise the parameter is wrapped, so "N2" becomes "{0:N2}" and 3.14159
			// shows as 3.14.
			string formatString = ( null == format )
				? "{0}"
				: Regex.IsMatch(format, @"\{.+\}")
					? format
					: "{0:" + format + "}";
			return string.Format(CultureInfo.CurrentCulture, formatString, value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}

		#endregion
	}
}
