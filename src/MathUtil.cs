/*
 * Small numeric helpers shared by the geometry code.
 */
using System;

namespace Infragistics
{
	internal static class MathUtil
	{
		/// <summary>
		/// Returns the length of the vector (x, y).
		/// </summary>
		public static double Hypot(double x, double y)
		{
			return Math.Sqrt(x * x + y * y);
		}

		/// <summary>
		/// Converts an angle in degrees to radians.
		/// </summary>
		public static double Radians(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}

		/// <summary>
		/// Holds value within the range from minimum to maximum.
		/// </summary>
		public static double Clamp(double value, double minimum, double maximum)
		{
			return Math.Min(Math.Max(value, minimum), maximum);
		}
	}
}
