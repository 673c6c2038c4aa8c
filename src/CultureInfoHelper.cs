/*
 * Names the culture that text formatting and measuring use.
 */
using System.Globalization;

namespace Infragistics
{
	internal static class CultureInfoHelper
	{
		/// <summary>
		/// The culture used to format and measure text: the current thread's culture.
		/// </summary>
		public static CultureInfo CultureToUse
		{
			get { return CultureInfo.CurrentCulture; }
		}
	}
}
