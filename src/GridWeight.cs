/*
 * Pairs a numeric weight with the grid distance it relates to, and both stay settable after
 * construction.
 */
namespace Infragistics
{
internal class GridWeight
{
	#region Properties

	#region Public Properties

	#region Distance
	public GridDistance Distance
	{
		get;
		set;
	}
	#endregion //Distance

	#region Value

	public double Value
	{
		get;
		set;
	}

	#endregion //Value

	#endregion //Public Properties

	#endregion //Properties

	#region Methods

	#region Constructor

	public GridWeight(double value, GridDistance distance)
	{
		this.Distance = distance;
		this.Value = value;
	}

	#endregion //Constructor

	#region ToString

	/// <summary>
	/// Returns a string representation of this object instance
	/// </summary>
	public override string ToString()
	{
		// N4 gives four decimals with culture group separators, so 1234.5 prints as 1,234.5000
		// under an English culture, followed by the distance's own text.
		return Value.ToString("N4") + " weight, " + Distance;
	}

	#endregion //ToString

	#endregion //Methods
}

}
