/*
 * Turns one CLR value into the text of an OData literal. EmitLiteral checks the runtime type in a
 * fixed order. Durations and date values go to private helpers that build prefixed, quoted forms.
 * Strings are quoted with embedded apostrophes doubled, unless the caller asks for raw text, and
 * every other value is written with ToString under the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Infragistics.Controls.DataSource;

namespace Infragistics.Controls.DataSource
{
	/// <summary>
	/// Defines a custom emitter for OData Literal fragments.
	/// </summary>
	[global::System.Runtime.CompilerServices.DontHideAttribute]
	public class DefaultODataLiteralEmitter : IODataLiteralEmitter
	{
		/// <summary>
		/// Emits an OData literal fragment for the given value.
		/// </summary>
		/// <param name="value">The value to emit.</param>
		/// <param name="leaveUnquoted">If true, the value will not be enclosed in quotes.</param>
		/// <returns>An OData literal fragment for the given value.</returns>
		public string EmitLiteral(object value, bool leaveUnquoted)
		{
			if (value == null)
			{
				return "null";
			}

			if (value is bool)
			{
				if (false == (bool)value)
				{
					return "false";
				}
				return "true";
			}
			else if (value is DateTime)
			{
				return EmitDateTime((DateTime)value);
			}
			else if (value is TimeSpan)
			{
				return EmitTimespan((TimeSpan)value);
			}
			else if (value is DateTimeOffset)
			{
				return EmitDateTimeOffset((DateTimeOffset)value);
			}
			else if (value is string)
			{
				string result = value.ToString();
				if (!leaveUnquoted)
				{
					// Doubling each apostrophe keeps the literal closed: it's becomes 'it''s'.
					result = '\'' + result.Replace("'", "''") + '\'';
				}
				return result;
			}
			// Numbers, Guids and every other unmatched type fall back to ToString under the
			// invariant culture, with no quoting or prefix.
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private string EmitTimespan(TimeSpan value)
		{
			bool isNegative = false;
			// Negative spans are flipped to positive so every part below is non-negative, and the
			// sign is written once after the opening quote.
			if (value.TotalMilliseconds < 0)
			{
				isNegative = true;
				value = value.Negate();
			}

			StringBuilder sb = new StringBuilder();
			sb.Append("duration'");
			if (isNegative)
			{
				sb.Append("-");
			}
			sb.Append("P");
			if (value.Days > 0)
			{
				sb.Append(value.Days.ToString());
				sb.Append("D");
			}
			if (value.Days == 0 || value.Hours > 0 || value.Minutes > 0 || value.Seconds > 0 || value.Milliseconds > 0)
			{
				sb.Append("T");
			}
			if (value.Hours > 0)
			{
				sb.Append(value.Hours);
				sb.Append("H");
			}
			// Minutes are written whenever hours were, so 2 hours 5 seconds gives
			// duration'PT2H0M5S'. A zero span gives duration'PT0S', 1 day gives duration'P1D',
			// and 1 day 250 ms gives duration'P1DT0.250S'.
			if (value.Minutes > 0 || value.Hours > 0)
			{
				sb.Append(value.Minutes);
				sb.Append("M");
			}
			if (value.Seconds > 0 || value.Milliseconds > 0 || value.Hours > 0 || value.Minutes > 0 || value.Days == 0)
			{
				sb.Append(value.Seconds);
				if (value.Milliseconds > 0)
				{
					sb.Append(".");
					sb.Append(value.Milliseconds.ToString("D3"));
				}
				sb.Append("S");
			}
			sb.Append("'");

			return sb.ToString();
		}

		private string EmitDateTimeOffset(DateTimeOffset value)
		{
			// Converting to UTC first is what makes the fixed Z suffix correct, and the s format
			// stops at whole seconds, so any fraction is dropped.
			value = value.ToUniversalTime();
			return string.Format("datetime'{0}Z'", value.ToString("s", CultureInfo.InvariantCulture));
		}

		private string EmitDateTime(DateTime value)
		{
			// Only Local values are shifted; Utc and Unspecified values are written as they stand,
			// and no zone marker is added.
			if (value.Kind == DateTimeKind.Local)
			{
				value = value.ToUniversalTime();
			}
			string format;
			// The shortest form is chosen: whole minutes omit seconds, whole seconds omit the
			// fraction, and otherwise all seven fractional digits are written.
			if (value.Second == 0 && value.Millisecond == 0)
			{
				format = value.ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture);
			}
			else if (value.Millisecond == 0)
			{
				format = value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			}
			else
			{
				format = value.ToString("yyyy-MM-ddTHH:mm:ss.fffffff", CultureInfo.InvariantCulture);
			}
			return "datetime'" + format + "'";
		}
	}
}
