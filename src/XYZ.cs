/*
 * Mutable point in three-dimensional space; the constructor sets all three coordinates, and each
 * remains settable afterwards.
 */
namespace Infragistics
{
#region XYZ
/// <summary>
/// XYZ coordinate in cartesian 3-dimensional space.
/// </summary>
public class XYZ
{
	#region Properties

	#region Public Properties

	#region X
	/// <summary>
	/// The X coordinate value
	/// </summary>
	public double X
	{
		get;
		set;
	}
	#endregion //X

	#region Y
	/// <summary>
	/// The Y coordinate value
	/// </summary>
	public double Y
	{
		get;
		set;
	}
	#endregion //Y

	#region Z
	/// <summary>
	/// The Z coordinate value
	/// </summary>
	public double Z
	{
		get;
		set;
	} 
	#endregion //Z
	#endregion //Public Properties

	#endregion //Properties

	#region Constructors
	/// <summary>
	/// Initializes a new instance of this class.
	/// </summary>
	/// <param name="x">The X value</param>
	/// <param name="y">The Y value</param>
	/// <param name="z">The Z value</param>
	public XYZ(double x, double y, double z)
	{
		// The class has no Equals override, so two points with equal coordinates are different
		// objects, and setting a coordinate on a shared instance changes it for every holder.
		this.X = x;
		this.Y = y;
		this.Z = z;
	}
	#endregion //Constructors
}
#endregion //XYZ

}
