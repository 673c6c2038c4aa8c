/*
 * The distance between a data point and a grid node, measured in grid cells.
 */
namespace Infragistics
{
internal class GridDistance
{
	public GridDistance(double value)
	{
		this.Value = value;
	}

	public double Value { get; private set; }

	public override string ToString()
	{
		return Value.ToString("N4") + " cells";
	}
}

}
