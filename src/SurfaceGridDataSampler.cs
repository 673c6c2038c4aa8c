/*
 * Samples data into a square grid sized from a single threshold: each side is the floor of the
 * threshold's square root, so for a nonnegative threshold the grid never holds more cells than the
 * threshold. The size is set once in the constructor and again whenever SamplingThreshold changes
 * through OnPropertyUpdated.
 */
using System;
using System.ComponentModel;
using Infragistics.Controls;

namespace Infragistics
{
/// <summary>
/// Reduces the amount of data by creating a surface grid using a given set of data.
/// </summary>
public class SurfaceGridDataSampler : SurfaceGridDataSamplerBase
{
	#region Fields

	private const string SamplingThresholdPropertyName = "SamplingThreshold";
	private int _SamplingThreshold = 10000;

	#endregion //Fields

	#region Constructor

	/// <summary>
	/// Initializes an instance of <see cref="SurfaceGridDataSampler"/>.
	/// </summary>
	public SurfaceGridDataSampler()
	{
		// With the default 10000 the square root is 100, giving 100 by 100; a threshold of 5000
		// gives floor(70.71) = 70, so 70 by 70 = 4900 cells.
		this.SurfaceGrid.MaximumPointsX = this.SurfaceGrid.MaximumPointsY = (int)Math.Floor(Math.Sqrt(this.SamplingThreshold));
	}

	#endregion //Constructor

	#region Properties

	#region Public Properties

	#region SamplingThreshold
	/// <summary>
	/// Gets or sets the maximum number of items at which to start sampling.
	/// </summary>
	public int SamplingThreshold
	{
		get
		{
			return this._SamplingThreshold;
		}
		set
		{
			if (value != this.SamplingThreshold)
			{
				int old = this.SamplingThreshold;
				this._SamplingThreshold = value;
				this.OnPropertyUpdated(new Infragistics.Controls.PropertyChangedEventArgs<int>(SamplingThresholdPropertyName, old, this.SamplingThreshold));
			}
		}
	}
	#endregion //SamplingThreshold

	#endregion //Public Properties

	#endregion //Properties

	#region Base class override

	#region OnPropertyUpdated
	/// <inheritdoc/>
	protected override void OnPropertyUpdated(PropertyChangedEventArgs e)
	{
		base.OnPropertyUpdated(e);

		switch (e.PropertyName)
		{
			case SurfaceGridDataSampler.SamplingThresholdPropertyName:
				// Recomputed the same way as in the constructor, so both axes always match.
				this.SurfaceGrid.MaximumPointsX = this.SurfaceGrid.MaximumPointsY = (int)Math.Floor(Math.Sqrt(this.SamplingThreshold));
				break;
		}
	}
	#endregion

	#endregion //Base class override
}

}
