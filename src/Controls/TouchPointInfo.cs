namespace Infragistics.Controls
{
	/// <summary>
	/// The position of one touch point.
	/// </summary>
	public class TouchPointInfo
	{
		public TouchPointInfo(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }

		public double Y { get; set; }
	}
}
