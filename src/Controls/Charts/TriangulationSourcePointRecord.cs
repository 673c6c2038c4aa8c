using System.Windows;

namespace Infragistics.Controls.Charts
{
	/// <summary>
	/// One point of a triangulation source, with its value.
	/// </summary>
	public class TriangulationSourcePointRecord
	{
		/// <summary>
		/// Gets or sets the position of the point.
		/// </summary>
		public Point Point { get; set; }

		/// <summary>
		/// Gets or sets the value at the point; the .itf file stores it as a single.
		/// </summary>
		public float Value { get; set; }
	}
}
