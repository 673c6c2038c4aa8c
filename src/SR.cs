/*
 * Looks up this assembly's display texts by key in the embedded Resources.resx.
 */
using Infragistics.Controls.Properties;

namespace Infragistics
{
	internal static class SR
	{
		/// <summary>
		/// Returns the text stored under the given key for the current UI culture, or null when
		/// there is no such key.
		/// </summary>
		public static string GetString(string key)
		{
			return Resources.ResourceManager.GetString(key, Resources.Culture);
		}
	}
}
