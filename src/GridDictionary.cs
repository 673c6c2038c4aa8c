/*
 * Dictionary from grid locations to grid points; Contains(row, col) builds a GridLocation key from
 * the two indices and defers to the ordinary key lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Infragistics
{
internal class GridDictionary : Dictionary<GridLocation, GridPoint>
{
	#region Methods

	#region Contains
	public bool Contains(GridLocation location)
	{
		return this.ContainsKey(location);
	}
	public bool Contains(int row, int col)
	{
		GridLocation gridLocation = new GridLocation();
		gridLocation.Row = row;
		gridLocation.Col = col;
		return this.Contains(gridLocation);
	}
	#endregion //Contains

	#endregion //Methods
}


}
