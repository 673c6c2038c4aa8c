/*
 * A node of a surface grid: its position, the weighted values of the data points near it, and the
 * value interpolated from them.
 */
using System.Collections.Generic;

namespace Infragistics
{
internal class GridPoint
{
	public GridPoint(double x, double y)
	{
		this.X = x;
		this.Y = y;
		this.Weights = new List<GridWeight>();
	}

	public double X { get; private set; }

	public double Y { get; private set; }

	public double Z { get; set; }

	/// <summary>
	/// The values of the data points near this node, each with its distance to the node.
	/// </summary>
	public List<GridWeight> Weights { get; private set; }
}

}
