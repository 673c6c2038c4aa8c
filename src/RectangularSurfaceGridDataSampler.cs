/*
 * Samples data into a grid whose width and height are set directly rather than derived from a
 * threshold. Each MaximumPoints property stores its value and calls OnPropertyUpdated on change,
 * and the override copies the new value into the SurfaceGrid that the base class created. Both
 * default to 100, so an untouched sampler produces at most a 100 by 100 grid.
 */
using System.ComponentModel;
using Infragistics.Controls;

namespace Infragistics
{
/// <summary>
/// Reduces the amount of data by creating a surface grid using a given set of data within a bounding rectangle.
/// </summary>
/// <remarks>
/// <para>
/// Provides a <see cref="MaximumPointsX"/> and <see cref="MaximumPointsY"/> in order to determine the dimensions of the grid into which the data provided will be sampled.
/// </para>
/// </remarks>
public class RectangularSurfaceGridDataSampler : SurfaceGridDataSamplerBase
{
	#region Fields

	private const string MaximumPointsXPropertyName = "MaximumPointsX";
	private int _MaximumPointsX = 100;
	private const string MaximumPointsYPropertyName = "MaximumPointsY";
	private int _MaximumPointsY = 100;

	#endregion //Fields

	#region Constructor

	/// <summary>
	/// Initializes an instance of <see cref="RectangularSurfaceGridDataSampler"/>.
	/// </summary>
	public RectangularSurfaceGridDataSampler()
	{
		// Field initializers never run the setters, so the defaults must be copied by hand; the
		// base constructor has already created SurfaceGrid, so it is not null here.
		this.SurfaceGrid.MaximumPointsX = this.MaximumPointsX;
		this.SurfaceGrid.MaximumPointsY = this.MaximumPointsY;
	}

	#endregion //Constructor

	#region Properties

	#region Public Properties

	#region MaximumPointsX
	/// <summary>
	/// Gets/sets a nonnegative integer value which defines the maximum amount of points in the X direction that the grid will represent.
	/// </summary>
	public int MaximumPointsX
	{
		get
		{
			return this._MaximumPointsX;
		}
		set
		{
			// No range check: any int is kept as given, and assigning the current value raises
			// nothing.
			if (value != this.MaximumPointsX)
			{
				int old = this.MaximumPointsX;
				this._MaximumPointsX = value;
				this.OnPropertyUpdated(new Infragistics.Controls.PropertyChangedEventArgs<int>(MaximumPointsXPropertyName, old, this.MaximumPointsX));
			}
		}
	}
	#endregion //MaximumPointsX

	#region MaximumPointsY
	/// <summary>
	/// Gets/sets a nonnegative integer value which defines the maximum amount of points in the Y direction that the grid will represent.
	/// </summary>
	public int MaximumPointsY
	{
		get
		{
			return this._MaximumPointsY;
		}
		set
		{
			if (value != this.MaximumPointsY)
			{
				int old = this.MaximumPointsY;
				this._MaximumPointsY = value;
				this.OnPropertyUpdated(new Infragistics.Controls.PropertyChangedEventArgs<int>(MaximumPointsYPropertyName, old, this.MaximumPointsY));
			}
		}
	}
	#endregion //MaximumPointsY

	#endregion //Public Properties

	#endregion //Properties

	#region Methods

	#region Base Class Overrides

	#region OnPropertyUpdated
	/// <inheritdoc/>
	protected override void OnPropertyUpdated(PropertyChangedEventArgs e)
	{
		// The base runs first, so PropertyChanged subscribers are notified before the grid
		// receives the new dimension.
		base.OnPropertyUpdated(e);

		// Also receives every base-class property name; only the two dimension names act here.
		switch (e.PropertyName)
		{
			case RectangularSurfaceGridDataSampler.MaximumPointsXPropertyName:
				this.SurfaceGrid.MaximumPointsX = this.MaximumPointsX;
				break;
			case RectangularSurfaceGridDataSampler.MaximumPointsYPropertyName:
				this.SurfaceGrid.MaximumPointsY = this.MaximumPointsY;
				break;
		}
	}
	#endregion

	#endregion //Base Class Overrides

	#endregion //Methods
}

}
