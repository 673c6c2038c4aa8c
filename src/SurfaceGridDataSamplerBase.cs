/*
 * Turns a bound collection of items into a sampled grid of XYZ points and exposes that grid as an
 * observable enumerable. Every property setter funnels into OnPropertyUpdated, which keeps a
 * FastItemsSource proxy and three value columns in step with ItemsSource and the X, Y and Z member
 * paths. It also copies the columns and the interpolation and distance settings into the internal
 * SurfaceGrid. Setting a column there triggers a nested OnPropertyUpdated call that hands it to
 * the grid. Grid changes come back through HandleSurfaceGridCollectionChanged as a single Reset,
 * and enumeration reads straight from the grid, while derived classes choose the grid's
 * dimensions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Infragistics.Controls;

namespace Infragistics
{
/// <summary>
/// A tabular grid of points derived from provided data.
/// </summary>
/// <remarks>
/// The data points provided from the X, Y, and Z member paths are used to create approximations for the 
/// values at regular intervals of X and Y in the derived grid.
/// </remarks>
public abstract class SurfaceGridDataSamplerBase : IEnumerable<XYZ>, INotifyCollectionChanged, INotifyPropertyChanged
{
	#region Constructor

	/// <summary>
	/// Initializes an instance of this class.
	/// </summary>
	public SurfaceGridDataSamplerBase()
	{
		// The grid must exist before FastItemsSource is assigned, because that assignment runs
		// OnPropertyUpdated, which writes the proxy into SurfaceGrid; the virtual call also
		// reaches derived overrides before their constructor bodies run.
		this.SurfaceGrid = new SurfaceGrid();
		// SurfaceGrid is assigned only here, so this single subscription stays attached to the one
		// grid the sampler ever uses.
		this.SurfaceGrid.CollectionChanged += HandleSurfaceGridCollectionChanged;
		this.FastItemsSource = new FastItemsSource();
	}

	#endregion //Constructor

	#region Properties

	#region Public Properties

	#region ItemsSource

	private const string ItemsSourcePropertyName = "ItemsSource";
	private IEnumerable _ItemsSource;

	/// <summary>
	/// Gets/sets the items assigned to this data source.
	/// </summary>
	public IEnumerable ItemsSource
	{
		get
		{
			return this._ItemsSource;
		}
		set
		{
			// Reference comparison: assigning the same collection instance again does nothing, so
			// no columns are re-registered even if its contents changed.
			if (value != this.ItemsSource)
			{
				IEnumerable old = this.ItemsSource;
				this._ItemsSource = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<IEnumerable>(SurfaceGridDataSamplerBase.ItemsSourcePropertyName, old, this.ItemsSource));
			}
		}
	}
	#endregion //ItemsSource

	#region XMemberPath

	private const string XMemberPathPropertyName = "XMemberPath";
	private string _XMemberPath;

	/// <summary>
	/// Gets/sets the property that will be used to pull the X values from the data source.
	/// </summary>
	public string XMemberPath
	{
		get
		{
			return this._XMemberPath;
		}
		set
		{
			// String comparison is by value, so setting an equal path is ignored.
			if (value != this.XMemberPath)
			{
				string old = this.XMemberPath;
				this._XMemberPath = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<string>(SurfaceGridDataSamplerBase.XMemberPathPropertyName, old, this.XMemberPath));
			}
		}
	}
	#endregion //XMemberPath

	#region YMemberPath

	private const string YMemberPathPropertyName = "YMemberPath";
	private string _YMemberPath;

	/// <summary>
	/// Gets/sets the property that will be used to pull the Y values from the data source.
	/// </summary>
	public string YMemberPath
	{
		get
		{
			return this._YMemberPath;
		}
		set
		{
			if (value != this.YMemberPath)
			{
				string old = this.YMemberPath;
				this._YMemberPath = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<string>(SurfaceGridDataSamplerBase.YMemberPathPropertyName, old, this.YMemberPath));
			}
		}
	}
	#endregion //YMemberPath

	#region ZMemberPath

	private const string ZMemberPathPropertyName = "ZMemberPath";
	private string _ZMemberPath;

	/// <summary>
	/// Gets/sets the property that will be used to pull the Z values from data source.
	/// </summary>
	public string ZMemberPath
	{
		get
		{
			return this._ZMemberPath;
		}
		set
		{
			if (value != this.ZMemberPath)
			{
				string old = this.ZMemberPath;
				this._ZMemberPath = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<string>(SurfaceGridDataSamplerBase.ZMemberPathPropertyName, old, this.ZMemberPath));
			}
		}
	}
	#endregion //ZMemberPath

	#region FastItemsSource

	private const string FastItemsSourcePropertyName = "FastItemsSource";
	private FastItemsSource _FastItemsSource;

	/// <summary>
	/// Gets the proxy for the items assigned to SourceItems (ignores the notification interfaces for speed!)
	/// </summary>
	private FastItemsSource FastItemsSource
	{
		get
		{
			return this._FastItemsSource;
		}
		// Only the constructor assigns this, so one proxy instance serves every later ItemsSource;
		// changing the source just swaps the proxy's ItemsSource.
		set
		{
			if (value != this.FastItemsSource)
			{
				FastItemsSource old = this.FastItemsSource;
				this._FastItemsSource = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<FastItemsSource>(SurfaceGridDataSamplerBase.FastItemsSourcePropertyName, old, this.FastItemsSource));
			}
		}
	}

	#endregion //FastItemsSource

	#region XColumn

	private const string XColumnPropertyName = "XColumn";
	private IFastItemColumn<double> _XColumn;

	/// <summary>
	/// Gets the column linked to the X member path for speedy access to all values
	/// </summary>
	public IFastItemColumn<double> XColumn
	{
		get
		{
			return this._XColumn;
		}
		// Public, so a column can be assigned directly; any assignment, whether from
		// OnPropertyUpdated or from outside, is forwarded to SurfaceGrid.XColumn.
		set
		{
			if (value != this.XColumn)
			{
				IFastItemColumn<double> old = this.XColumn;
				this._XColumn = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<IFastItemColumn<double>>(SurfaceGridDataSamplerBase.XColumnPropertyName, old, this.XColumn));
			}
		}
	}

	#endregion //XColumn

	#region YColumn

	private const string YColumnPropertyName = "YColumn";
	private IFastItemColumn<double> _YColumn;

	/// <summary>
	/// Gets the column linked to the Y member path for speedy access to all values
	/// </summary>
	public IFastItemColumn<double> YColumn
	{
		get
		{
			return this._YColumn;
		}
		set
		{
			if (value != this.YColumn)
			{
				IFastItemColumn<double> old = this.YColumn;
				this._YColumn = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<IFastItemColumn<double>>(SurfaceGridDataSamplerBase.YColumnPropertyName, old, this.YColumn));
			}
		}
	}

	#endregion //YColumn

	#region ZColumn

	private const string ZColumnPropertyName = "ZColumn";
	private IFastItemColumn<double> _ZColumn;

	/// <summary>
	/// Gets the column linked to the Z member path for speedy access to all values
	/// </summary>
	public IFastItemColumn<double> ZColumn
	{
		get
		{
			return this._ZColumn;
		}
		set
		{
			if (value != this.ZColumn)
			{
				IFastItemColumn<double> old = this.ZColumn;
                this._ZColumn = value;
                this.OnPropertyUpdated(new PropertyChangedEventArgs<IFastItemColumn<double>>(SurfaceGridDataSamplerBase.ZColumnPropertyName, old, this.ZColumn));
			}
		}
	}

	#endregion //ZColumn

	#region SurfaceGrid
    private const string SurfaceGridPropertyName = "SurfaceGrid";
	private SurfaceGrid _SurfaceGrid;

	/// <summary>
	/// Gets the weighted grid populated by the provided data.
	/// </summary>
	internal SurfaceGrid SurfaceGrid
	{
		get
		{
			return this._SurfaceGrid;
		}
		// Called only by the constructor; its notification reaches OnPropertyUpdated, where no
		// case handles it, so it only raises PropertyChanged, which has no subscribers yet.
		private set
		{
			if (value != this.SurfaceGrid)
			{
				SurfaceGrid old = this.SurfaceGrid;
				this._SurfaceGrid = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<SurfaceGrid>(SurfaceGridDataSamplerBase.SurfaceGridPropertyName, old, this.SurfaceGrid));
			}
		}
	}
	#endregion //SurfaceGrid

	#endregion //Public Properties

	#region Protected Properties
	/// <summary>
	/// Gets the <see cref="PropertyChangedEventHandler"/>.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// Occurs when the sampled grid changes.
	/// </summary>
	public event NotifyCollectionChangedEventHandler CollectionChanged;

	#endregion //Protected Properties
	
	#endregion //Properties

	#region Methods

	#region Private Methods

	#region OnPropertyUpdated
	/// <summary>
	/// Called any time a data bound property is updated to let any derived classes respond/act accordingly.
	/// </summary>
	protected virtual void OnPropertyUpdated(PropertyChangedEventArgs e)
	{
		// Runs for every property change, including those of derived classes; it first keeps the
		// proxy, columns and grid consistent and then raises PropertyChanged, so nested changes
		// raise their own events before the outer one.
		switch (e.PropertyName)
		{
			case ItemsSourcePropertyName:

				// Columns from the old source are dropped before the proxy switches collections,
				// then re-registered by path against the new one; on the first assignment the
				// columns are still null.
				this.FastItemsSource.DeregisterColumn(this.XColumn);
				this.FastItemsSource.DeregisterColumn(this.YColumn);
				this.FastItemsSource.DeregisterColumn(this.ZColumn);

				this.FastItemsSource.ItemsSource = this.ItemsSource;

                // Each column assignment re-enters OnPropertyUpdated, which pushes it to the grid;
                // so for one ItemsSource change PropertyChanged fires for XColumn, YColumn and
                // ZColumn before it fires for ItemsSource.
                this.XColumn = this.FastItemsSource.RegisterColumn(this.XMemberPath);
				this.YColumn = this.FastItemsSource.RegisterColumn(this.YMemberPath);
                this.ZColumn = this.FastItemsSource.RegisterColumn(this.ZMemberPath);
                
                break;

			case XMemberPathPropertyName:
                // Only the X column is rebuilt; it registers against whatever collection the proxy
                // currently holds, so paths and ItemsSource may be set in either order.
                this.FastItemsSource.DeregisterColumn(this.XColumn);
				
                this.XColumn = this.FastItemsSource.RegisterColumn(this.XMemberPath);
                
                break;

			case YMemberPathPropertyName:
                this.FastItemsSource.DeregisterColumn(this.YColumn);
				
                this.YColumn = this.FastItemsSource.RegisterColumn(this.YMemberPath);
                
                break;

			case ZMemberPathPropertyName:
                this.FastItemsSource.DeregisterColumn(this.ZColumn);
				
                this.ZColumn = this.FastItemsSource.RegisterColumn(this.ZMemberPath);
				
				break;
			
			// Reached once from the constructor, since the proxy is never replaced afterwards.
			case FastItemsSourcePropertyName:
				this.SurfaceGrid.FastItemsSource = this.FastItemsSource;
				break;

			case SurfaceGridDataSamplerBase.XColumnPropertyName:
				this.SurfaceGrid.XColumn = this.XColumn;
				break;
			case SurfaceGridDataSamplerBase.YColumnPropertyName:
				this.SurfaceGrid.YColumn = this.YColumn;
				break;
			case SurfaceGridDataSamplerBase.ZColumnPropertyName:
				this.SurfaceGrid.ZColumn = this.ZColumn;
				break;

			// DataInterpolation and DistanceMeasure reach the grid only through these cases, so
			// the grid keeps its own starting settings until a different value is assigned here.
			case DataInterpolationPropertyName:
				this.SurfaceGrid.DataInterpolation = this.DataInterpolation;
				break;

			case DistanceMeasurePropertyName:
				this.SurfaceGrid.DistanceMeasure = this.DistanceMeasure;
				break;
		}

		// Raised last, so subscribers see the grid already updated for the cases handled above.
		if (this.PropertyChanged != null)
			this.PropertyChanged(this, e);
	}
	#endregion OnPropertyUpdated

	#endregion //Private Methods

	#region Event Handlers

	#region HandleSurfaceGridCollectionChanged
	private void HandleSurfaceGridCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		// Whatever the grid reports, listeners receive one Reset with the sampler as sender, so
		// they must re-read the whole sequence rather than apply item changes.
		if (this.CollectionChanged != null)
			this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
	}
	#endregion //HandleSurfaceGridCollectionChanged

	#endregion //Event Handlers

	#region Interface Implementations

	#region GetEnumerator

	public IEnumerator<XYZ> GetEnumerator()
	{
		// Enumeration comes from the sampled grid, not from ItemsSource, so callers see grid
		// points rather than the original items.
		return this.SurfaceGrid.GetEnumerator();
	}

	#endregion GetEnumerator

	#region NonPublic
	IEnumerator IEnumerable.GetEnumerator()
	{
		// Non-generic callers get the same grid enumerator.
		return this.GetEnumerator();
	}
	#endregion

	#endregion //Interface Implementations

	#endregion //Methods

	#region SurfaceGridDataSamplerBase Specific

	#region Properties

	#region Public Properties

	#region DataInterpolation
	private const string DataInterpolationPropertyName = "DataInterpolation";
	private SurfaceGridDataInterpolation _DataInterpolation;

	/// <summary>
	/// Gets or sets the <see cref="SurfaceGridDataInterpolation"/> to use when sampling the data.
	/// </summary>
	public SurfaceGridDataInterpolation DataInterpolation
	{
		get
		{
			return this._DataInterpolation;
		}
		set
		{
			// The field starts at the enum's zero value; assigning that same value first does
			// nothing, so the grid is not told about it.
			if (this.DataInterpolation != value)
			{
				SurfaceGridDataInterpolation old = this.DataInterpolation;
				this._DataInterpolation = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<SurfaceGridDataInterpolation>(DataInterpolationPropertyName, old, this.DataInterpolation));
			}
		}
	}
	#endregion //DataInterpolation

	#region DistanceMeasure
	private const string DistanceMeasurePropertyName = "DistanceMeasure";
	private SurfaceGridDistanceMeasure _DistanceMeasure;

	/// <summary>
	/// Gets or sets the <see cref="SurfaceGridDistanceMeasure"/> to use when estimating unknown grid data point values.
	/// </summary>
	public SurfaceGridDistanceMeasure DistanceMeasure
	{
		get
		{
			return this._DistanceMeasure;
		}
		set
		{
			// Same rule as DataInterpolation: only a change from the current value is forwarded to
			// the grid.
			if (this.DistanceMeasure != value)
			{
				SurfaceGridDistanceMeasure old = this.DistanceMeasure;
				this._DistanceMeasure = value;
				this.OnPropertyUpdated(new PropertyChangedEventArgs<SurfaceGridDistanceMeasure>(DistanceMeasurePropertyName, old, this.DistanceMeasure));
			}
		}
	}
	#endregion DistanceMeasure

	#endregion //Public Properties

	#endregion //Properties

	#endregion //SurfaceGridDataSamplerBase Specific
}

}
