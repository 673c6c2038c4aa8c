/*
 * Angle helpers for the geometry code.
 */
namespace Infragistics
{
	internal static class CoreGeometryUtil
	{
		/// <summary>
		/// Brings an angle in degrees into the range [0, 360), so that -90 gives 270.
		/// </summary>
		public static double SimplifyAngle(double degrees)
		{
			degrees %= 360.0;
			return degrees < 0 ? degrees + 360.0 : degrees;
		}
	}
}
