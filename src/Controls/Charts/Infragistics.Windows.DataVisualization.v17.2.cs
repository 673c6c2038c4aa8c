/*
 * Declares the shared contracts for the chart legend code, the data-source layer and the
 * overview-plus-detail pane: interfaces, enums and delegates, with no method bodies. Behaviour
 * therefore lives in whatever implements these interfaces or invokes these delegates. On the
 * legend side, a legend (IChartLegend and its item and scale extensions) is tied to series through
 * ILegendSeries and to owners through ILegendOwner. On the data side the interfaces are layered.
 * IDataSource and the local, virtual and base providers all build on
 * ISupportsDataChangeNotifications and IDataSourceSupportsCount; the local provider adds indexed
 * access, while the virtual provider hands pages to a DataSourcePageLoadedCallback. Enum members
 * without explicit values are numbered from zero in declaration order, so inserting or reordering
 * one changes the stored integer of every later member.
 */
using System;
using System.Collections; 
using System.Collections.Generic;

#region Infragistics.Controls.Charts.IChartScaleLegend

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls;
	using Infragistics.Controls.Charts;
	using System.Windows.Media;
	

	/// <summary>
	/// Extends IChartLegend, so an implementer must also supply the owner properties, the
	/// IsItemwise and IsScale flags and the child-management methods declared there; this interface
	/// adds only the two methods below.
	/// </summary>
	internal  interface IChartScaleLegend : IChartLegend
	{
	
		#region Methods
	
		/// <summary>
		/// Takes no arguments and returns nothing, so whatever state is restored has to be held by
		/// the implementing legend itself.
		/// </summary>
		void RestoreOriginalState ();
	
	
		/// <summary>
		/// The parameter is an IScaleLegendSeries, which derives from ILegendSeries. The legend can
		/// therefore read both the scale text and colour members and the general series members
		/// such as Name and IsVertical from one reference.
		/// </summary>
		void InitializeLegend (IScaleLegendSeries series);
	

		#endregion //Methods
	}

	
}

#endregion Infragistics.Controls.Charts.IChartScaleLegend


#region Infragistics.Controls.Charts.IUnknownValuePlotting

namespace Infragistics.Controls.Charts
{
	using Infragistics;

	/// <exclude />
	internal  interface IUnknownValuePlotting
	{
	
		#region Properties
	
		/// <summary>
		/// A read-write property of the two-member UnknownValuePlotting enum. LinearInterpolate is
		/// that enum's zero value, so an unassigned backing field of this type reads as
		/// LinearInterpolate.
		/// </summary>
		UnknownValuePlotting UnknownValuePlotting
		{ get; set; }
	

		#endregion //Properties
	}

	
}

#endregion Infragistics.Controls.Charts.IUnknownValuePlotting


#region Infragistics.Controls.Charts.PropertyUpdatedEventHandler

namespace Infragistics.Controls.Charts
{
	using Infragistics.Controls.Charts;
	using System.ComponentModel;

	/// <exclude />
	[EditorBrowsable( EditorBrowsableState.Never )]
	[System.Runtime.CompilerServices.XamWidget]
	[System.Runtime.CompilerServices.WFWidget]
	public delegate void PropertyUpdatedEventHandler(object sender, PropertyUpdatedEventArgs e);

	
}

#endregion Infragistics.Controls.Charts.PropertyUpdatedEventHandler


#region Infragistics.Controls.Charts.TriangulationStatusEventArgs

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using System.Collections.Generic;
	using Infragistics.Controls.Charts;
	using System.ComponentModel;
	using global::System.Linq;

	
	
	/// <summary>
	/// Handlers receive the sender plus a TriangulationStatusEventArgs and return void, so a
	/// handler can pass nothing back except through the args object.
	/// </summary>
	public delegate void TriangulationStatusEventHandler(object sender, TriangulationStatusEventArgs args);
}

#endregion Infragistics.Controls.Charts.TriangulationStatusEventArgs


#region Infragistics.Controls.Charts.ILegendContext

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls.Charts;
	using System.Windows.Media;

	/// <exclude />
	[System.Runtime.CompilerServices.TSWidget]
	internal  interface ILegendContext
	{
		
		#region Properties
		
		/// <summary>
		/// Every member of this interface is get-only, so a consumer can read an item's context but
		/// cannot change it through this type. Most members are typed object, so callers must cast
		/// them to whatever the implementation stores.
		/// </summary>
		object ItemLabel
		{ get; }
		
		
		
		
		object LegendLabel
		{ get; }
		
		
		
		
		object Series
		{ get; }
		
		
		
		
		/// <summary>
		/// ItemBrush and ActualItemBrush below are two separate Brush properties, and an
		/// implementation may return different objects from them.
		/// </summary>
		Brush ItemBrush
		{ get; }
		
		
		
		
		Brush ActualItemBrush
		{ get; }
		
		
		
		object Item
		{ get; }
		

		#endregion //Properties
	}

	
}

#endregion Infragistics.Controls.Charts.ILegendContext


#region Infragistics.Controls.Charts.StandardLegendBadges

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls.Charts;

	/// <summary>
	/// Every member has an explicit value, 0 through 8 in order. A cast from an int in that range
	/// yields the listed member; an int outside it still casts without error but matches no named
	/// member.
	/// </summary>
	internal   enum StandardLegendBadges
	{
		Line = 0, 
		Rect = 1, 
		MarkerlessRect = 2, 
		MarkerlessLine = 3, 
		Point = 4, 
		PositiveNegative = 5,
		Financial = 6,
		FinancialIndicator = 7,
		ScatterPolygon = 8
	}

	
	
}

#endregion Infragistics.Controls.Charts.StandardLegendBadges


#region Infragistics.Controls.Charts.IChartLegend

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls;
	using Infragistics.Controls.Charts;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Media;
	using global::System.Linq;

	/// <exclude />
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IChartLegend
	{
		
		#region Properties
		
		/// <summary>
		/// SeriesOwner and ChartOwner are both settable and both typed ILegendOwner, which exposes
		/// only Name, so nothing else about either owner is reachable through this type.
		/// </summary>
		ILegendOwner SeriesOwner
		{ get; set; }
		
		
		
		ILegendOwner ChartOwner
		{ get; set; }
		
		
		
		/// <summary>
		/// IsItemwise and IsScale are read-only flags. IChartItemLegend and IChartScaleLegend both
		/// extend this interface, and each implementation decides what the flags report.
		/// </summary>
		bool IsItemwise
		{ get; }
		
		
		
		bool IsScale
		{ get; }
		
		#endregion //Properties
		
		#region Methods
		
		
		
		/// <summary>
		/// ContainsChild and RemoveChild take object, so any kind of child can be passed; the
		/// interface does not define the outcome for a child that is not present.
		/// </summary>
		bool ContainsChild (object child);
		
		
		void RemoveChild (object child);
		
		
		
		/// <summary>
		/// The owning series is passed along with the item, so an implementation can consult
		/// ILegendSeries members such as ResolveLegendIndex when placing the item.
		/// </summary>
		void AddChildInOrder (object legendItem, ILegendSeries series);
		
		
		/// <summary>
		/// Works per series rather than per item: the caller passes only the ILegendSeries whose
		/// items are to be cleared.
		/// </summary>
		void ClearLegendItemsForSeries (ILegendSeries series);
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.Charts.IChartLegend


#region Infragistics.Controls.Charts.StandardLegendItems

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls.Charts;

	/// <summary>
	/// Explicit values 0 and 1, so default(StandardLegendItems) is Default.
	/// </summary>
	internal   enum StandardLegendItems
	{
		Default = 0, 
		Discrete = 1
	}

	
	
}

#endregion Infragistics.Controls.Charts.StandardLegendItems


#region Infragistics.Controls.Charts.IScaleLegendSeries

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls;
	using Infragistics.Controls.Charts;
	using System.Windows;
	using System.Windows.Media;
	using System;

	/// <exclude />
	
	internal  interface IScaleLegendSeries : ILegendSeries
	{
		
		#region Properties
		
		/// <summary>
		/// All four properties are get-only, so a scale legend can only read this series state and
		/// never assign it.
		/// </summary>
		bool LegendReady
		{ get; }
		
		
		
		string MinScaleText
		{ get; }
		
		
		
		string MaxScaleText
		{ get; }
		
		
		
		Brush ActualMarkerBrush
		{ get; }
		#endregion //Properties
		
		#region Methods
		
		/// <summary>
		/// Takes the base IChartLegend type, so item, scale and plain legends can all be passed.
		/// </summary>
		bool IsAttachedTo (IChartLegend legend);
		
		
		
		/// <summary>
		/// The callback receives a Brush paired with a double on each invocation, and the method
		/// returns a bool to its caller. The interface does not fix how many times the callback
		/// runs, which may be zero.
		/// </summary>
		bool ForScaleColors (System.Action<Brush,double> action);
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.Charts.IScaleLegendSeries


#region Infragistics.Controls.Charts.ILegendSeries

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls;
	using Infragistics.Controls.Charts;
	using System.ComponentModel;
	using System.Windows.Media;
	using global::System.Linq;

	/// <exclude />
	[EditorBrowsable( EditorBrowsableState.Never )]
	[System.Runtime.CompilerServices.TSWidget]
	public   interface ILegendSeries
	{
		
		#region Properties
		

		
		/// <summary>
		/// Container has the same ILegendOwner type as IChartLegend.SeriesOwner and ChartOwner, so
		/// one object can fill all three roles.
		/// </summary>
		ILegendOwner Container
		{ get; }
		

		
		bool IsStacked
		{ get; }
		
		
		
		bool IsVertical
		{ get; }
		
		
		
		bool IsUsableInLegend
		{ get; }
		
		
		
		/// <summary>
		/// Has the same signature as ILegendOwner.Name, so a class implementing both interfaces
		/// satisfies both with a single public Name property.
		/// </summary>
		string Name
		{ get; }
		

		
		bool HasSubItems
		{ get; }
		
		
		bool HasMarkers
		{ get; }
		#endregion //Properties
		
		#region Methods
		
		
		
		/// <summary>
		/// Returns a plain int; the interface places no range on it.
		/// </summary>
		int ResolveLegendIndex ();
		
		
		/// <summary>
		/// The callback takes object, so each sub-item reaches the caller untyped and must be cast
		/// before use.
		/// </summary>
		void ForSubItems (Action<object> action);
		
		
		#endregion //Methods
		
	}

	



}
#endregion Infragistics.Controls.Charts.ILegendSeries


#region Infragistics.Controls.Charts.ILegendOwner

namespace Infragistics.Controls.Charts
{
	using Infragistics;
	using Infragistics.Controls;
	using Infragistics.Controls.Charts;
	using System.ComponentModel;
	

	/// <exclude />
	[EditorBrowsable( EditorBrowsableState.Never )]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface ILegendOwner
	{
		
		#region Properties
		
		/// <summary>
		/// The only member of ILegendOwner, so any class with a public string Name getter can
		/// implement it.
		/// </summary>
		string Name
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.Charts.ILegendOwner


#region Infragistics.Controls.Charts.IChartItemLegend

namespace Infragistics.Controls.Charts
{
	using Infragistics.Controls.Charts;
	using System.Collections.Generic;

	/// <exclude />
	internal  interface IChartItemLegend : IChartLegend
	{
		
		#region Methods
		
		/// <summary>
		/// List&lt;UIElement&gt; is a reference type, so any items an implementation adds to
		/// legendItems remain visible to the caller after the call returns.
		/// </summary>
		void CreateItemwiseLegendItems (List<System.Windows.UIElement> legendItems, ILegendSeries series);
		
		
		/// <summary>
		/// Takes only a series, typed ILegendSeries despite the parameter name, so any series
		/// implementation may be passed.
		/// </summary>
		void RenderItemwiseContent (ILegendSeries bubbleSeries);
		
		
		/// <summary>
		/// Same shape as CreateItemwiseLegendItems: a caller-owned list and a series, here named
		/// for rings.
		/// </summary>
		void CreateLegendItemsInsert (List<System.Windows.UIElement> legendItems, ILegendSeries ringSeries);
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.Charts.IChartItemLegend


#region Infragistics.Controls.Charts.ILegendTemplateProvider

namespace Infragistics.Controls.Charts
{
	using Infragistics.Controls.Charts;
	

	/// <exclude />
	internal  interface ILegendTemplateProvider
	{
		
		#region Properties
		
		/// <summary>
		/// Both template properties are get-only System.Windows.DataTemplate values.
		/// </summary>
		System.Windows.DataTemplate LegendItemTemplate
		{ get; }
		
		
		System.Windows.DataTemplate LegendItemBadgeTemplate
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.Charts.ILegendTemplateProvider


#region Infragistics.Controls.Charts.TrendLineType

namespace Infragistics.Controls.Charts
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.XamWidget]
	[System.Runtime.CompilerServices.WFWidget]
	public   enum TrendLineType
	{
		#region Values
		
		/// <summary>
		/// Members carry implicit values from None = 0 to WeightedAverage = 13 in declaration
		/// order, so an unset field reads as None and inserting a member shifts every later value.
		/// </summary>
		None, 
		LinearFit, 
		QuadraticFit, 
		CubicFit, 
		QuarticFit, 
		QuinticFit, 
		LogarithmicFit, 
		ExponentialFit, 
		PowerLawFit, 
		SimpleAverage, 
		ExponentialAverage, 
		ModifiedAverage, 
		CumulativeAverage, 
		WeightedAverage
		#endregion //Values
	}

	
}

#endregion Infragistics.Controls.Charts.TrendLineType


#region Infragistics.Controls.Charts.UnknownValuePlotting

namespace Infragistics.Controls.Charts
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.XamWidget]
	[System.Runtime.CompilerServices.WFWidget]
	public   enum UnknownValuePlotting
	{
	    /// <summary>
	    /// LinearInterpolate is 0 and DontPlot is 1; the trailing comma after DontPlot is legal C#
	    /// and adds no member.
	    /// </summary>
	    LinearInterpolate, 
		DontPlot,
	}

	
}

#endregion Infragistics.Controls.Charts.UnknownValuePlotting


#region Infragistics.Controls.DataSource.IDataSourcePage

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourcePage
	{
		
		#region Methods
		
		/// <summary>
		/// Count and PageIndex are methods rather than properties, so callers must invoke them with
		/// parentheses.
		/// </summary>
		int Count ();
		
		
		/// <summary>
		/// GetItemAtIndex returns the whole item, while GetItemValueAtIndex below returns one named
		/// value of the item at the given index.
		/// </summary>
		object GetItemAtIndex (int index);
		
		
		object GetItemValueAtIndex (int index, string valueName);
		
		
		int PageIndex ();
		
		
		/// <summary>
		/// Returns an IDataSourceSchema, the type that carries PropertyNames, PropertyTypes and
		/// PropertyDataIntents.
		/// </summary>
		IDataSourceSchema Schema ();
		
		
		#endregion //Methods
		
		
		/// <exclude />
		ISectionInformation[] GetGroupInformation();
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourcePage


#region Infragistics.Controls.Charts.DataSeriesMarker

namespace Infragistics.Controls.Charts.DataAdapters
{
	using Infragistics;
	using System.Collections.Generic;
	using Infragistics.Controls.Charts.DataAdapters;
	
	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public   enum DataSeriesMarker
	{
	
		#region Values
	
		/// <summary>
		/// Automatic is 0, so it is the value of an unset DataSeriesMarker; None is a separate
		/// member with value 1.
		/// </summary>
		Automatic, 
	
	
		None, 
	
	
		Circle, 
	
	
		Triangle, 
	
	
		Pyramid, 
	
	
		Square, 
	
	
		Diamond, 
	
	
		Pentagon, 
	
	
		Hexagon, 
	
	
		Tetragram, 
	
	
		Pentagram, 
	
	
		Hexagram
	

		#endregion //Values
	}

	
}

#endregion Infragistics.Controls.Charts.DataSeriesMarker


#region Infragistics.Controls.Charts.DataAdapters.IExternalDataSeriesAdapter

namespace Infragistics.Controls.Charts.DataAdapters
{
	using Infragistics.Controls.DataSource;
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.DontObfuscate]
	public  interface IExternalDataSeriesAdapter
	{
	
		#region Methods
	
		/// <summary>
		/// Takes the source as object and returns an IDataSourceLocalDataProvider, which combines
		/// the data-provider, change-notification, count and indexed-access contracts.
		/// </summary>
		IDataSourceLocalDataProvider GetDataProvider (object itemsSource );
	

		#endregion //Methods
	}

	
}

#endregion Infragistics.Controls.Charts.DataAdapters.IExternalDataSeriesAdapter


#region Infragistics.Controls.Charts.DataAdapters.DataSeriesAxisType

namespace Infragistics.Controls.Charts.DataAdapters
{
	using Infragistics;


	/// <summary>
	/// Implicit values run from Category = 0 to DiscreteDateTime = 4.
	/// </summary>
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public   enum DataSeriesAxisType
	{
	
		#region Values
	
		Category, 
		Linear, 
		Logarithmic, 
	    ContinuousDateTime,
	    DiscreteDateTime
	

		#endregion //Values
	}

	
}

#endregion Infragistics.Controls.Charts.DataAdapters.DataSeriesAxisType


#region Infragistics.Controls.DataSource.DataSourceSchemaPropertyType

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	
	/// <summary>
	/// Implicit values run from StringValue = 0 to ObjectValue = 11;
	/// IDataSourceSchema.PropertyTypes is an array of this enum.
	/// </summary>
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  enum DataSourceSchemaPropertyType
	{
		#region Values
	
		StringValue, 
		IntValue, 
		BooleanValue, 
		LongValue, 
		ShortValue, 
		DoubleValue, 
		DecimalValue,
		SingleValue,
		DateTimeValue,
		DateTimeOffsetValue,
		ByteValue,
		ObjectValue

		#endregion //Values
	}

	
}

#endregion Infragistics.Controls.DataSource.DataSourceSchemaPropertyType


#region Infragistics.Controls.DataSource.DataSourceRowType

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	public   enum DataSourceRowType
	{
		
		#region Values
		
		/// <summary>
		/// Normal is 0. IDataSource.GetRowType returns this enum, and GetMainValuePath and
		/// IsRowSpanning take it as input.
		/// </summary>
		Normal, 
		SectionHeader, 
		SectionFooter, 
		ShiftedRow, 
		Custom
		#endregion //Values
		
	}

	
}

#endregion Infragistics.Controls.DataSource.DataSourceRowType


#region Infragistics.Controls.DataSource.IDataSourceSupportsIndexedAccess

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceSupportsIndexedAccess : IDataSourceSupportsCount
	{
	
		#region Methods
	
		/// <summary>
		/// Inherits IDataSourceSupportsCount, so every implementer exposes ActualCount alongside
		/// indexed lookup.
		/// </summary>
		object GetItemAtIndex (int index );
	

		#endregion //Methods
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceSupportsIndexedAccess


#region Infragistics.Controls.DataSource.IDataSourceExecutionContext

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceExecutionContext
	{
		
		#region Methods
		
		/// <summary>
		/// All three methods take the parameterless DataSourceExecutionContextExecuteCallback, so
		/// any data the queued work needs must be captured by the callback itself.
		/// </summary>
		void Execute (DataSourceExecutionContextExecuteCallback callback );
		
		
		void EnqueueAction (DataSourceExecutionContextExecuteCallback callback );
		
		
		/// <summary>
		/// The delay is given as an int count of milliseconds.
		/// </summary>
		void ExecuteDelayed (DataSourceExecutionContextExecuteCallback callback, int delayMilliseconds );
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceExecutionContext


#region Infragistics.Controls.DataSource.IDataSourceUpdateNotifier

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceUpdateNotifier
	{
		
		#region Methods
		
		/// <summary>
		/// Declares the same four Notify methods as ISupportsDataChangeNotifications plus
		/// RangeActualized, but does not inherit that interface. A class implementing both can
		/// satisfy each matching pair with one public method of the same signature.
		/// </summary>
		void RangeActualized (int startIndex, int endIndex );
		

		
		void NotifySetItem (int index, object oldItem, object newItem );
		
		
		void NotifyClearItems ();
		
		
		void NotifyInsertItem (int index, object newItem );
		
		
		void NotifyRemoveItem (int index, object oldItem );
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceUpdateNotifier


#region Infragistics.Controls.DataSource.ISectionInformation

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	public  interface ISectionInformation
	{
		
		#region Properties
		

		
		/// <summary>
		/// StartIndex and EndIndex are plain ints, GroupKeyProperties is a string array and
		/// GroupKeyValues below is an object array; the interface does not enforce equal array
		/// lengths.
		/// </summary>
		int StartIndex
		{ get; }
		
		
		
		int EndIndex
		{ get; }
		
		
		
		string[] GroupKeyProperties
		{ get; }
		
		
		#endregion //Properties

		
		/// <exclude />
		object[] GroupKeyValues
		{ get; }
	}

	
}

#endregion Infragistics.Controls.DataSource.ISectionInformation


#region Infragistics.Controls.DataSource.ISupportsDataChangeNotifications

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface ISupportsDataChangeNotifications
	{
		
		#region Methods
		
		/// <summary>
		/// Each change is reported by index. Set and remove also pass the old item, set and insert
		/// pass the new one, and clear passes nothing.
		/// </summary>
		void NotifySetItem (int index, object oldItem, object newItem );
		
		
		void NotifyClearItems ();
		
		
		void NotifyInsertItem (int index, object newItem );
		
		
		void NotifyRemoveItem (int index, object oldItem );
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.ISupportsDataChangeNotifications


#region Infragistics.Controls.Charts.DataAdapters.DataSeriesIntent

namespace Infragistics.Controls.Charts.DataAdapters
{
	using Infragistics;
	using global::System.Linq;
	

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public   enum DataSeriesIntent
	{

	
		#region Values
	
		/// <summary>
		/// Members are implicitly numbered from PrimarySeriesValue = 0 to GenerationInput = 25.
		/// IDataIntentAttribute.Intent and IDataSourceSchema.PropertyDataIntents hold strings, not
		/// values of this enum.
		/// </summary>
		PrimarySeriesValue, 
	
	
		SeriesX, 
		
		
		SeriesY,
		
		
		SeriesFill,
		
		
		SeriesLabel,
		
		
		SeriesRadius,
		
		
		SeriesAngle,
		
		
		SeriesShape,
		
		
		SeriesValue,
		
		
		SeriesGroup,
		
		
		SeriesTitle,
		
		
		OpenSeriesValue,
		
		
		HighSeriesValue,
		
		
		LowSeriesValue,
		
		
		CloseSeriesValue,
		
		
		VolumeSeriesValue,
		
		
		AxisLabelValue,
		
		
		AxisDateValue,
		
		
		/// <summary>
		/// This DontPlot belongs to DataSeriesIntent and is distinct from
		/// UnknownValuePlotting.DontPlot; C# does not convert implicitly between the two enums.
		/// </summary>
		DontPlot,
		
		
		SalesUnit,
		
		
		SalesFixedCost,
		
		
		SalesVariableCost,
		
		
		SalesTotalCost,
		
		
		SalesRevenue,
		
		
		SalesMarginalProfit,
		
		
		GenerationInput

		#endregion //Values
	}

	
}

#endregion Infragistics.Controls.Charts.DataAdapters.DataSeriesIntent


#region Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapterRunEventHandler

namespace Infragistics.Controls.Charts.DataAdapters.Implementation
{
	using Infragistics.Controls.DataSource;
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.Widget]
	
	
	internal delegate void DataSeriesAdapterRunEventHandler(object sender , DataSeriesAdapterRunEventArgs args );

	
	
}

#endregion Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapterRunEventHandler


#region Infragistics.Controls.DataSource.FilterExpressionFunctionType

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  enum FilterExpressionFunctionType
	{
		#region Values
	
		/// <summary>
		/// Implicitly numbered from Contains = 0 to Cast = 24.
		/// </summary>
		Contains, 
		EndsWith, 
		StartsWith, 
		Length, 
		IndexOf, 
		Replace, 
		Substring, 
		ToLower, 
		ToUpper, 
		Trim, 
		Concat, 
		Day, 
		Hour, 
		Minute, 
		Month, 
		Second, 
		Year, 
		Round, 
		Floor, 
		Ceiling, 
		Date, 
		Time, 
		Now, 
		IsOf, 
		Cast

		#endregion //Values
	}

	
}

#endregion Infragistics.Controls.DataSource.FilterExpressionFunctionType


#region Infragistics.Controls.DataSource.DataSourceSchemaChangedHandler

namespace Infragistics.Controls.DataSource
{
	using Infragistics;
	using Infragistics.Controls.DataSource;
	
	/// <summary>
	/// IDataSource.SchemaChanged uses this delegate, while IDataSourceDataProvider.SchemaChanged
	/// uses the separate DataSourceDataProviderSchemaChangedHandler.
	/// </summary>
	[System.Runtime.CompilerServices.TSWidget]
	public delegate void DataSourceSchemaChangedHandler(object sender , DataSourceSchemaChangedEventArgs args );
}

#endregion Infragistics.Controls.DataSource.DataSourceSchemaChangedHandler


#region Infragistics.Controls.DataSource.IDataIntentAttribute

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	public  interface IDataIntentAttribute
	{
		
		#region Properties
		
		/// <summary>
		/// Intent is a string, not a DataSeriesIntent value.
		/// </summary>
		string Intent
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataIntentAttribute


#region Infragistics.Controls.DataSource.IDataSource

namespace Infragistics.Controls.DataSource
{
	using Infragistics;
	using Infragistics.Controls.DataSource;
	

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSource : ISupportsDataChangeNotifications, IDataSourceSupportsIndexedAccess, IDataSourceSupportsCount
	{
		
		#region Events


		/// <exclude />
		event DataSourceSchemaChangedHandler SchemaChanged;
		#endregion //Events
		
		#region Properties
		
		/// <summary>
		/// IDataSourceSupportsCount appears both directly in the base list and through
		/// IDataSourceSupportsIndexedAccess, which C# allows; a single ActualCount satisfies both.
		/// This property is typed IDataSourceUpdateNotifier, whereas the provider's UpdateNotifier
		/// uses IDataSourceDataProviderUpdateNotifier.
		/// </summary>
		IDataSourceUpdateNotifier UpdateNotifier
		{ get; set; }
		
		
		
		IDataSourceExecutionContext ExecutionContext
		{ get; }
		
		
		
		IDataSourceSchema ActualSchema
		{ get; }
		
		
		/// <summary>
		/// FirstVisibleIndexRequested and LastVisibleIndexRequested are independent settable ints;
		/// the interface does not require the first to be at most the last.
		/// </summary>
		int FirstVisibleIndexRequested
		{ get; set; }
		
		
		int LastVisibleIndexRequested
		{ get; set; }
		
		
		
		bool IsVirtual
		{ get; }
		
		
		
		bool IsSortingSupported
		{ get; }

		
		
		/// <summary>
		/// SortDescriptions and GroupDescriptions share the SortDescriptionCollection type and are
		/// get-only, so neither collection can be replaced through this interface.
		/// </summary>
		SortDescriptionCollection SortDescriptions
		{ get; }
		
		
		SortDescriptionCollection GroupDescriptions
		{ get; }
		
		
		
		bool IsFilteringSupported
		{ get; }
		
		
		bool NotifyUsingSourceIndexes
		{ get; }
		
		
		FilterExpressionCollection FilterExpressions
		{ get; }
		
		
		
		bool DeferAutoRefresh
		{ get; set; }
		

		/// <summary>
		/// PrimaryKey is settable, while ActualPrimaryKey below is get-only and is a separate
		/// member.
		/// </summary>
		string[] PrimaryKey
		{ get; set; }
		
		
		string[] ActualPrimaryKey
		{ get; }
		
		
		string[] PropertiesRequested
		{ get; set; }
		
		
		
		bool IsItemIndexLookupSupported
		{ get; }
		
		
		
		bool IsKeyIndexLookupSupported
		{ get; }
		
		
		
		bool IsGroupingSupported
		{ get; }
		

		
		bool ShouldEmitSectionHeaders
		{ get; set; }
		
		
		
		bool ShouldEmitSectionFooters
		{ get; set; }
		
		
		
		bool ShouldEmitShiftedRows
		{ get; set; }
		#endregion //Properties
		
		#region Methods
		
		
		
		void QueueAutoRefresh ();
		
		
		
		void FlushAutoRefresh ();
		
		
		void Refresh ();
		
		
		
		/// <summary>
		/// IndexOfItem takes an item reference, while IndexOfKey takes an object array of key
		/// values.
		/// </summary>
		int IndexOfItem(object item );
		
		
		
		int IndexOfKey(object[] key );
		

		
		bool IsPlaceholderItem(int index );

		
		/// <summary>
		/// GetItemPropertyAtIndex looks a value up by row index, and GetItemProperty below looks
		/// one up by item reference; both take the value name as a string.
		/// </summary>
		object GetItemPropertyAtIndex(int index , string valueName );

		
		
		object GetItemProperty(object item , string propertyName );
		

		
		
		DataSourceRowType GetRowType(int rowIndex );
		
		
		
		string GetMainValuePath(DataSourceRowType rowType );

		
		/// <summary>
		/// Returns an int array, while GetStickyRowPriority and IsExclusivelySticky each take a
		/// single int row.
		/// </summary>
		int [] GetStickyRows();
		
		
		
		int GetStickyRowPriority( int row );

		
		bool IsExclusivelySticky(int row );
		
		
		
		bool IsRowSpanning(DataSourceRowType rowType );
		
		
		
		/// <summary>
		/// PinRow and UnpinRow identify a row by an object-array key, but IsRowPinned takes an int
		/// row index, so the two sides use different row identities.
		/// </summary>
		void PinRow(object[] key );
		
		
		
		void UnpinRow(object[] key );
		
		
		void ClearPinnedRows();
		
		
		
		bool IsRowPinned(int row );
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSource


#region Infragistics.Controls.DataSource.IDataSourceLocalDataProvider

namespace Infragistics.Controls.DataSource
{
	using Infragistics;
	

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceLocalDataProvider : IDataSourceDataProvider, ISupportsDataChangeNotifications, IDataSourceSupportsCount, IDataSourceSupportsIndexedAccess
	{
		
		#region Properties
		
		/// <summary>
		/// ItemsSource is the non-generic IEnumerable, so any collection can be assigned and its
		/// element type is not checked at compile time.
		/// </summary>
		System.Collections.IEnumerable ItemsSource
		{ get; set; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceLocalDataProvider


#region Infragistics.Controls.Charts.DataSeriesType

namespace Infragistics.Controls.Charts.DataAdapters
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public   enum DataSeriesType
	{
		/// <summary>
		/// Implicitly numbered from Line = 0 to Unknown = 24, so default(DataSeriesType) is Line,
		/// not Unknown.
		/// </summary>
		Line, 
		Column, 
		Area, 
		Bar, 
		StepLine, 
		StepArea, 
		Spline, 
		SplineArea, 
		Waterfall, 
		Stacked, 
		Point, 
		ScatterPoint, 
		ScatterLine, 
		ScatterSpline, 
		ScatterArea, 
		ScatterContour, 
		ScatterHighDensity, 
		ScatterBubble, 
		ScatterPolygon, 
		ScatterPolyline, 
		FinancialPrice, 
		FinancialIndicator, 
		FinancialOverlay, 
		ValueOverlay, 
		Unknown
	}

	
}

#endregion Infragistics.Controls.Charts.DataAdapters.DataSeriesType


#region Infragistics.Controls.DataSource.FilterExpressionOperatorType

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  enum FilterExpressionOperatorType
	{
		#region Values
	
		/// <summary>
		/// None is 0, and values run to Grouping = 15; comparison, logical and arithmetic operators
		/// share this one enum.
		/// </summary>
		None, 
		Equal, 
		NotEqual, 
		GreaterThan, 
		GreaterThanOrEqual, 
		LessThan, 
		LessThanOrEqual,
		And, 
		Or, 
		Not, 
		Add, 
		Subtract, 
		Multiply, 
		Divide, 
		Modulo,
		Grouping

		#endregion //Values
	}

	
}

#endregion Infragistics.Controls.DataSource.FilterExpressionOperatorType


#region Infragistics.Controls.Charts.DataAdapters.IDataSeriesAdapterRule

namespace Infragistics.Controls.Charts.DataAdapters
{
	using Infragistics;
	using Infragistics.Controls.DataSource;
	

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	[System.Runtime.CompilerServices.JAVAClientName("DataSeriesAdapterRule")]
	public  interface IDataSeriesAdapterRule
	{
		
		#region Methods
		
		/// <summary>
		/// Evaluate returns void, so a rule's result has to be recorded through the
		/// DataSeriesAdapterRunContext it receives or through other side effects.
		/// </summary>
		void Evaluate (DataSeriesAdapterRunContext context );
		#endregion //Methods
		
		
		#region Properties
		
		/// <summary>
		/// A get-only int; the interface does not say whether higher or lower values are evaluated
		/// first.
		/// </summary>
		int Priority
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.Charts.DataAdapters.IDataSeriesAdapterRule


#region Infragistics.Controls.DataSource.IDataSourceVirtualDataProvider

namespace Infragistics.Controls.DataSource
{
	using Infragistics;
	

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceVirtualDataProvider : IDataSourceDataProvider, ISupportsDataChangeNotifications, IDataSourceSupportsCount
	{
		
		#region Methods
		
		/// <summary>
		/// Unlike IDataSourceLocalDataProvider, this interface does not include
		/// IDataSourceSupportsIndexedAccess, so it offers no GetItemAtIndex. Pages are requested by
		/// int index with a DataSourcePageRequestPriority.
		/// </summary>
		void AddPageRequest (int pageIndex, DataSourcePageRequestPriority priority );
		
		
		void RemovePageRequest (int pageIndex );
		
		
		void RemoveAllPageRequests ();
		
		
		void Close ();
		#endregion //Methods
		
		
		#region Properties
		
		/// <summary>
		/// The callback receives the IDataSourcePage, the current full count and the actual page
		/// size; that size is passed separately from PageSizeRequested below.
		/// </summary>
		DataSourcePageLoadedCallback PageLoaded
		{ get; set; }
		
		
		int PageSizeRequested
		{ get; set; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceVirtualDataProvider


#region Infragistics.Controls.DataSource.Implementation.RearrangedListViewFilter

namespace Infragistics.Controls.DataSource.Implementation
{
	/// <exclude />
	internal delegate bool RearrangedListViewFilter(object item);
}

#endregion Infragistics.Controls.DataSource.Implementation.RearrangedListViewFilter


#region Infragistics.Controls.DataSource.IDataSourceDataProvider

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceDataProvider : ISupportsDataChangeNotifications, IDataSourceSupportsCount
	{
		
		#region Methods
		
		/// <summary>
		/// Looks a value up by item reference and name, whereas IDataSourcePage.GetItemValueAtIndex
		/// looks one up by index.
		/// </summary>
		object GetItemValue (object item, string valueName );
		
		
		/// <summary>
		/// These refresh methods and the lookup methods below repeat signatures from IDataSource,
		/// but IDataSource does not inherit this interface.
		/// </summary>
		void QueueAutoRefresh ();
		
		
		void FlushAutoRefresh ();
		
		
		void Refresh ();
		
		
		int IndexOfItem(object item );
		
		
		int IndexOfKey(object[] key );
		#endregion //Methods
		

		
		
		
		
		#region Properties
		

		/// <exclude />
		event DataSourceDataProviderSchemaChangedHandler SchemaChanged;
		
		
		/// <summary>
		/// Shares the IDataSourceSchema type with IDataSource.ActualSchema.
		/// </summary>
		IDataSourceSchema ActualSchema
		{ get; }
		
		
		/// <summary>
		/// ExecutionContext is settable here but get-only on IDataSource.
		/// </summary>
		IDataSourceExecutionContext ExecutionContext
		{ get; set; }
		
		
		IDataSourceDataProviderUpdateNotifier UpdateNotifier
		{ get; set; }
		
		
		
		bool DeferAutoRefresh
		{ get; set; }
		
		
		
		bool IsSortingSupported
		{ get; }
		
		
		
		bool IsGroupingSupported
		{ get; }
		
		
		SortDescriptionCollection SortDescriptions
		{ get; }
		
		
		SortDescriptionCollection GroupDescriptions
		{ get; }
		
		
		
		bool IsFilteringSupported
		{ get; }
		
		
		FilterExpressionCollection FilterExpressions
		{ get; }
		
		
		string[] PropertiesRequested
		{ get; set; }
		
		
		
		bool NotifyUsingSourceIndexes
		{ get; }
		
		
		
		bool IsItemIndexLookupSupported
		{ get; }
		
		
		
		bool IsKeyIndexLookupSupported
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceDataProvider


#region Infragistics.Controls.DataSource.DataSourcePageRequestPriority

namespace Infragistics.Controls.DataSource
{
	using Infragistics;

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  enum DataSourcePageRequestPriority
	{
		#region Values
		
		/// <summary>
		/// Low = 0, Normal = 1 and High = 2, so the numeric value rises from Low to High and
		/// default(DataSourcePageRequestPriority) is Low.
		/// </summary>
		Low, 
		Normal, 
		High
		#endregion //Values
		
	}

	
}

#endregion Infragistics.Controls.DataSource.DataSourcePageRequestPriority


#region Infragistics.Controls.DataSource.DataSourceExecutionContextExecuteCallback

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public delegate void DataSourceExecutionContextExecuteCallback();
}

#endregion Infragistics.Controls.DataSource.DataSourceExecutionContextExecuteCallback


#region Infragistics.Controls.DataSource.IDataSourceSchema

namespace Infragistics.Controls.DataSource
{
	using Infragistics;
	

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceSchema
	{
		
		#region Properties
		
		/// <summary>
		/// PrimaryKey is get-only here, unlike the settable IDataSource.PrimaryKey.
		/// </summary>
		string[] PrimaryKey
		{ get; }
		
		
		/// <summary>
		/// PropertyNames and PropertyTypes are separate arrays; the interface does not enforce
		/// equal lengths.
		/// </summary>
		string[] PropertyNames
		{ get; }
		
		
		DataSourceSchemaPropertyType[] PropertyTypes
		{ get; }
		
		
		/// <summary>
		/// A jagged array, that is, an array of string arrays, so each entry can hold any number of
		/// intent strings, including none.
		/// </summary>
		string[][] PropertyDataIntents
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceSchema


#region Infragistics.Controls.DataSource.DataSourcePageLoadedCallback

namespace Infragistics.Controls.DataSource
{
	using Infragistics.Controls.DataSource;
	using Infragistics;
	

	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	public delegate void DataSourcePageLoadedCallback(IDataSourcePage page, int currentFullCount, int actualPageSize);
}

#endregion Infragistics.Controls.DataSource.DataSourcePageLoadedCallback


#region Infragistics.Controls.IOverviewPlusDetailControl

namespace Infragistics.Controls
{
	using Infragistics;
	using System.Windows;

	/// <exclude />
	public  interface IOverviewPlusDetailControl
	{
		
		#region Properties
		
		/// <summary>
		/// WorldRect and ViewportRect are System.Windows.Rect values. Rect is a struct, so each
		/// read returns a copy that cannot change the control.
		/// </summary>
		Rect WorldRect
		{ get; }
		
		
		Rect ViewportRect
		{ get; }
		
		
		double MinimumZoomLevel
		{ get; }
		
		
		double MaximumZoomLevel
		{ get; }
		
		
		string ZoomLevelDisplayText
		{ get; }
		
		
		/// <summary>
		/// InteractionState's zero value is None, so an unassigned field of this type reads as
		/// None.
		/// </summary>
		InteractionState DefaultInteraction
		{ get; set; }
		
		
		/// <summary>
		/// Unlike IsIsoScaled below, IsDirty can be set from outside the control.
		/// </summary>
		bool IsDirty
		{ get; set; }
		
		
		bool IsIsoScaled
		{ get; }
		#endregion //Properties
		
		#region Methods
		
		/// <summary>
		/// ZoomTo100, ScaleToFit and RenderPreview take no arguments and return nothing.
		/// </summary>
		void ZoomTo100 ();
		
		
		void ScaleToFit ();
		
		
		void RenderPreview ();
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.IOverviewPlusDetailControl


#region Infragistics.Controls.IOverviewPlusDetailPane

namespace Infragistics.Controls
{
	using Infragistics;
	using System.Windows;

	/// <exclude />
	public  interface IOverviewPlusDetailPane
	{
		
		#region Events
		
		/// <summary>
		/// Each event uses EventHandler with PropertyChangedEventArgs of Size or Rect, so handlers
		/// receive typed values rather than object.
		/// </summary>
		event EventHandler<PropertyChangedEventArgs<Size>> ThumbnailSizeChanged;
		
		
		/// <summary>
		/// WindowChanged and WindowChanging below share the same Rect-typed args.
		/// </summary>
		event EventHandler<PropertyChangedEventArgs<Rect>> WindowChanged;
		
		
		event EventHandler<PropertyChangedEventArgs<Rect>> WindowChanging;
		#endregion //Events
		
		#region Properties
		
		bool IsZoomable
		{ get; set; }
		
		
		bool UpdatingSliderRanges
		{ get; }
		
		
		/// <summary>
		/// Window and World are both settable Rect values.
		/// </summary>
		Rect Window
		{ get; set; }
		
		
		Rect World
		{ get; set; }
		
		
		Rect PreviewViewportdRect
		{ get; }
		
		
		bool IsPinching
		{ get; }
		
		
		/// <summary>
		/// Uses the System.Windows.Visibility enum.
		/// </summary>
		Visibility Visibility
		{ get; set; }
		
		
		bool SurfaceIsDirty
		{ get; set; }
		#endregion //Properties
		
		#region Methods
		
		void InitializeScalingRatio (double actualPixelScalingRatio);
		
		
		/// <summary>
		/// Returns a Rect derived from the old and new rectangles, two independent zoomable flags
		/// and the world rectangle. Rect is a struct, so the caller's oldRect and newRect are
		/// passed by value and left unchanged.
		/// </summary>
		Rect ChangeRect (Rect oldRect, Rect newRect, bool horizontalZoomable, bool verticalZoomable, Rect worldRect);
		
		
		/// <summary>
		/// The single bool parameter selects immediate refresh; the method returns nothing.
		/// </summary>
		void DoRefresh (bool immediate);
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.IOverviewPlusDetailPane


#region Infragistics.Controls.InteractionState

namespace Infragistics.Controls
{
	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.XamWidget]
	[System.Runtime.CompilerServices.WFWidget]
	public   enum InteractionState
	{
		/// <summary>
		/// Implicitly None = 0, DragZoom = 1, DragPan = 2, Auto = 3.
		/// </summary>
		None, 
		DragZoom, 
		DragPan, 
		Auto
	}

	
}

#endregion Infragistics.Controls.InteractionState


#region Infragistics.Controls.LayoutPriority

namespace Infragistics.Controls
{
	/// <exclude />
	public   enum LayoutPriority
	{
		/// <summary>
		/// TopAndBottom is 0, so an unset LayoutPriority reads as TopAndBottom rather than None,
		/// which is 2.
		/// </summary>
		TopAndBottom, 
		LeftAndRight, 
		None
	}

	
}

#endregion Infragistics.Controls.LayoutPriority


#region Infragistics.Controls.OverviewPlusDetailPaneMode

namespace Infragistics.Controls
{
	/// <exclude />
	public   enum OverviewPlusDetailPaneMode
	{
		/// <summary>
		/// Minimal = 0 is the default value, and Compact = 2 comes after Full.
		/// </summary>
		Minimal, 
		Full, 
		Compact
	}

	
}

#endregion Infragistics.Controls.OverviewPlusDetailPaneMode


#region Infragistics.Controls.TouchGestureEventHandler

namespace Infragistics.Controls
{
	/// <exclude />
	internal delegate void TouchGestureEventHandler(object sender, TouchGestureEventArgs args);
}

#endregion Infragistics.Controls.TouchGestureEventHandler


#region Infragistics.Controls.TouchGestureState

namespace Infragistics.Controls
{
	/// <exclude />
	internal   enum TouchGestureState
	{
		/// <summary>
		/// Implicitly numbered from None = 0 to Flinging = 5, with PendingPan = 4.
		/// </summary>
		None, 
		Pan, 
		Zoom, 
		Hold, 
		PendingPan, 
		Flinging
	}

	
}

#endregion Infragistics.Controls.TouchGestureState


#region Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapterRemovingDuplicatesEventHandler

namespace Infragistics.Controls.Charts.DataAdapters.Implementation
{
	/// <exclude />
	[System.Runtime.CompilerServices.Widget]
	internal delegate void DataSeriesAdapterRemovingDuplicatesEventHandler(object sender , DataSeriesAdapterRemovingDuplicatesEventArgs args );
}

#endregion Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapterRemovingDuplicatesEventHandler


#region Infragistics.Controls.DataSource.DataSourceDataProviderSchemaChangedHandler

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	[System.Runtime.CompilerServices.TSWidget]
	public delegate void DataSourceDataProviderSchemaChangedHandler(object sender , DataSourceDataProviderSchemaChangedEventArgs args );
}

#endregion Infragistics.Controls.DataSource.DataSourceDataProviderSchemaChangedHandler


#region Infragistics.Controls.DataSource.DataSourceFilterBuilderBuildCallback

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	public delegate FilterExpression DataSourceFilterBuilderBuildCallback(FilterFactory b);
}

#endregion Infragistics.Controls.DataSource.DataSourceFilterBuilderBuildCallback


#region Infragistics.Controls.DataSource.IDataSourceSupportsCount

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.TSWidget]
	public  interface IDataSourceSupportsCount
	{
		
		#region Properties
		
		/// <summary>
		/// The single member of IDataSourceSupportsCount. IDataSource,
		/// IDataSourceSupportsIndexedAccess and the local, virtual and base data providers all
		/// inherit it.
		/// </summary>
		int ActualCount
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IDataSourceSupportsCount


#region Infragistics.Controls.DataSource.IExternalDataSource

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	internal  interface IExternalDataSource
	{
		
		#region Properties
		
		/// <summary>
		/// Three get-only bools, one each for sorting, filtering and grouping.
		/// </summary>
		bool IsSortingSupportedOverride
		{ get; }
		
		
		bool IsFilteringSupportedOverride
		{ get; }
		
		
		bool IsGroupingSupportedOverride
		{ get; }
		#endregion //Properties
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IExternalDataSource


#region Infragistics.Controls.DataSource.IExternalLocalDataSource

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	internal  interface IExternalLocalDataSource
	{
		
		#region Methods
		
		/// <summary>
		/// IExternalVirtualDataSource declares a parameterless ResolveDataProvider with a different
		/// return type, so a class implementing both interfaces must implement at least one of them
		/// explicitly.
		/// </summary>
		IDataSourceLocalDataProvider ResolveDataProvider ();
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IExternalLocalDataSource


#region Infragistics.Controls.DataSource.IExternalVirtualDataSource

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	internal  interface IExternalVirtualDataSource
	{
		
		#region Methods
		
		/// <summary>
		/// Returns the virtual provider type, which lacks indexed access, unlike the local
		/// counterpart.
		/// </summary>
		IDataSourceVirtualDataProvider ResolveDataProvider ();
		
		
		void ResetCache ();
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IExternalVirtualDataSource


#region Infragistics.Controls.DataSource.IODataLiteralEmitter

namespace Infragistics.Controls.DataSource
{
	/// <exclude />
	[System.Runtime.CompilerServices.DontHide]
	[System.Runtime.CompilerServices.ClientName("ODataLiteralEmitter")]
	public  interface IODataLiteralEmitter
	{
		
		#region Methods
		
		/// <summary>
		/// Takes the value as object plus a flag for leaving it unquoted, and returns the literal
		/// as a string.
		/// </summary>
		string EmitLiteral (object value, bool leaveUnquoted );
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.IODataLiteralEmitter


#region Infragistics.Controls.DataSource.Implementation.IPageCandidatesSink

namespace Infragistics.Controls.DataSource.Implementation
{
	using Infragistics.Controls.DataSource;

	/// <exclude />
	internal  interface IPageCandidatesSink
	{
		
		#region Methods
		
		/// <summary>
		/// AddCandidate returns a bool, while RemoveCandidate returns void; both identify the page
		/// by its int index.
		/// </summary>
		bool AddCandidate (int pageIndex, DataSourcePageRequestPriority priority );
		
		
		void RemoveCandidate (int pageIndex );
		#endregion //Methods
		
	}

	
}

#endregion Infragistics.Controls.DataSource.Implementation.IPageCandidatesSink
