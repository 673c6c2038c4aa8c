/*
 * The row and column of a node of a surface grid; two locations with the same row and column are
 * equal, so a fresh location finds the node stored under an equal one.
 */
namespace Infragistics
{
internal struct GridLocation
{
	public int Row { get; set; }

	public int Col { get; set; }

	public override string ToString()
	{
		return "(" + Row + ", " + Col + ")";
	}
}

}
