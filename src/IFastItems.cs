using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Controls.Charts;
using System.Windows.Threading;
using System.Windows;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Infragistics
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum FastItemsSourceEventAction
	{
		/// <summary>
		/// Remove the specified ranges from the FastItemsSource.
		/// </summary>
		Remove,
		/// <summary>
		/// Insert the specified ranges to the FastItemsSource, notify the outside world whenever possible.
		/// </summary>
		Insert,
		/// <summary>
		/// Replace the specified ranges with the new items (null at NewIndex means Remove) in the FastItemsSource).
		/// </summary>
		Replace,
		Change,
		Reset
	}

	/// <summary>
	/// Proxy interface that all FastItemSource objects shall implement.
	/// </summary>
	public interface IFastItemsSource
	{
		object this[int i] { get; }
		int IndexOf(object item);
		IFastItemColumn<double> RegisterColumn(string propertyName);
		void DeregisterColumn(IFastItemColumnPropertyName fastItemColumn);
		IFastItemColumn<int> RegisterColumnInt(string propertyName);
		IFastItemColumn<object> RegisterColumnObject(string propertyName);
		IFastItemColumn<DateTime> RegisterColumnDateTime(string propertyName);
		event EventHandler<FastItemsSourceEventArgs> Event;
		IList ContentsAsIList();
		int Count { get; }
		Dispatcher Dispatcher { get; set; }
	}

	/// <summary>
	/// Proxy interface for generic access to the IFastItemsSource no matter what the TItem is.
	/// </summary>
	public interface IFastItemsSourceProvider
	{
		IFastItemsSource GetFastItemsSource(IEnumerable target);
		IFastItemsSource ReleaseFastItemsSource(IEnumerable itemsSource);
	}

	/// <summary>
	/// Describes the object implementing this interface as the one capable of memory management.
	/// </summary>
	public interface IHashPool<TKey, TValue> : IPool<TValue>
	{
		/// <summary>
		/// Gets value associated with the key.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The item must be accessible regardless current activity state.
		/// </para>
		/// </remarks>
		TValue this[TKey key] { get; }
	}

	/// <summary>
	/// Describes the object implementing this interface as the one capable of memory management.
	/// </summary>
	public interface IIndexedPool<T> : IPool<T>
	{
		/// <summary>
		/// Gets the item by its index within the pool.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The item must be accessible regardless current activity state.
		/// </para>
		/// </remarks>
		T this[int index] { get; }

		/// <summary>
		/// Returns number of items in the pool.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Must return real number of the items, regardless of the pool's capacity.
		/// </para>
		/// </remarks>
		int Count { get; }
	}

	/// <summary>
	/// Describes the object implementing this interface as the one capable of memory management.
	/// </summary>
	public interface IPool<T>
	{
		/// <summary>
		/// Delegate to be called back to get new item, when the pooling mechanisms decides so.
		/// </summary>
		Func<T> Create { get; set; }

		/// <summary>
		/// Delegate to be called back when the item is not in use anymore, ending in resting the item.
		/// </summary>
		Action<T> Disactivate { get; set; }

		/// <summary>
		/// Delegate to be called back when the item should be used, when re-activating it from inactivity (aka resting) state.
		/// </summary>
		Action<T> Activate { get; set; }

		/// <summary>
		/// Delegate to be called when the item item shall be destroyed (disposed).
		/// </summary>
		Action<T> Destroy { get; set; }

		/// <summary>
		/// Clears all memory. All the items from the pool shall be permanently destroyed (disposed) and all the memory freed.
		/// </summary>
		void Clear();
	}

	/// <summary>
	/// Defines behavior of moveable object within the Smart Placement.
	/// </summary>
	public interface ISmartPlaceable
	{
		/// <summary>
		/// Gets array of Smart Positions supported by the object.
		/// </summary>
		SmartPosition[] GetSmartPositions();

		/// <summary>
		/// Gets smart bounds suggested for the specified smart position.
		/// </summary>
		Rect GetSmartBounds(SmartPosition position);

		/// <summary>
		/// Smart position of the item. 
		/// </summary>
		SmartPosition SmartPosition { get; set; }

		/// <summary>
		/// How opaque the object should be when it is already on the best position or best in place
		/// </summary>
		double Opacity { get; set; }
	}

	/// <summary>
	/// Defines behavior of an object that characters itself as a source of ticks (e.g. to produce regular animation).
	/// </summary>
	public interface ITickProvider
	{
		/// <summary>
		/// Setups the ticking and provides a handle for any control commands over the source.
		/// </summary>
		/// <param name="callback">Callback action to call on each tick.</param>
		/// <returns>Handle for any control commands over the source.</returns>
		int SetupTicking(Action callback);

		/// <summary>
		/// Requests new frame from the source. The source shall call the callback provided in <see cref="SetupTicking"/> to
		/// supply another tick.
		/// </summary>
		/// <param name="id">Handle supplied in <see cref="SetupTicking"/>.</param>
		void RequestFrame(int id);

		/// <summary>
		/// Terminate the ticking.
		/// </summary>
		/// <param name="id">Handle supplied in <see cref="SetupTicking"/>.</param>
		void TeardownTicking(int id);
	}
	/// <summary>
	/// Identifies a type as a tool intended to be used with the <see cref="XamDataChart"/>
	/// </summary>
	public interface ITool
	{
		/// <summary>
		/// Returns a value indicating whether the tool objects
		/// meet the conditions required to start the tool.
		/// </summary>
		bool CanStart();
		/// <summary>
		/// Returns a value indicating whether the tool objects
		/// meet the conditions required to start the tool.
		/// </summary>
		bool CanStart(System.Windows.Input.MouseButtonEventArgs e);
		/// <summary>
		/// Signal to the <see cref="ITool"/> to start.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This signal corresponds to Mouse Left Button Down occuring on a plot area.
		/// </para>
		/// </remarks>
		void Start();
		/// <summary>
		/// Signal to a tool that a key was pressed or released
		/// while the tool is running.
		/// </summary>
		void KeyDown();
		/// <summary>
		/// Signal to a tool that a key was released.
		/// </summary>
		void KeyUp();
		/// <summary>
		/// Signal to an <see cref="ITool"/> that the mouse moved while the tool is active.
		/// </summary>
		void MouseMove();
		/// <summary>
		/// Signal to an <see cref="ITool"/> that the left mouse button was pressed while the tool is active.
		/// </summary>
		void MouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e);
		/// <summary>
		/// Signal to an <see cref="ITool"/> that the left mouse button was released while the tool is active.
		/// </summary>
		void MouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e);
		/// <summary>
		/// Signal to an <see cref="ITool"/> that the left mouse button was double clicked while the tool is active.
		/// </summary>
		void OnMouseLeftButtonDoubleClick();
		/// <summary>
		/// Signal to an <see cref="ITool"/> to stop.
		/// </summary>
		void Stop();

	}

	public interface IUpdateVisualState
	{
		void UpdateVisualState(bool useTransitions);
	}

	public interface IVisualData
	{
		string Serialize();
	}

    internal enum DataSplitMode
    {
        FullSplit,
        EvenSplit,
        NoSplit
    }

    public delegate void DoubleValueChangedEventHandler(object sender, DoubleValueChangedEventArgs e);

	[DontHide]
	[XamWidget]
	public enum InterpolationMode
	{
		/// <summary>
		///   <para>Interpolation between RGB colors.</para>
		/// </summary>
		RGB,
		/// <summary>
		///   <para>Interpolation between HSV colors.</para>
		/// </summary>
		HSV
	}

	[WFWidget]
	[XamWidget]
	public delegate void RectChangedEventHandler(object sender, RectChangedEventArgs e);

	/// <summary>
	/// Enumeration indicating where a custom element is placed.
	/// </summary>
	public enum SmartPosition
	{
		/// <summary>
		/// Better in place where the item is placed at the left top relative to its target/anchor
		/// </summary>
		LeftTop,
		/// <summary>
		/// Better in place where the item is placed at the top centered relative to its target/anchor
		/// </summary>
		CenterTop,
		/// <summary>
		/// Better in place where the item is placed at the right top relative to its target/anchor
		/// </summary>
		RightTop,
		/// <summary>
		/// Better in place where the item is placed at the left center relative to its target/anchor
		/// </summary>
		LeftCenter,
		/// <summary>
		/// Better in place where the item is placed centered relative to its target/anchor
		/// </summary>
		CenterCenter,
		/// <summary>
		/// Better in place where the item is placed at the right centered relative to its target/anchor
		/// </summary>
		RightCenter,
		/// <summary>
		/// Better in place where the item is placed at the left bottom relative to its target/anchor
		/// </summary>
		LeftBottom,
		/// <summary>
		/// Better in place where the item is placed at the bottom centered relative to its target/anchor
		/// </summary>
		CenterBottom,
		/// <summary>
		/// Better in place where the item is placed at the right bottom relative to its target/anchor
		/// </summary>
		RightBottom
	}

	internal struct SpiralTodo
	{
		public double p0, p1;
	}

	public enum SurfaceGridDataInterpolation
	{
		/// <summary>
		/// Weighted average of locally captured points.
		/// </summary>
		AverageLocalNeighbors,
		/// <summary>
		/// Largest value of points captured locally.
		/// </summary>
		MaxClosestNeighbors,
		/// <summary>
		/// Average calculation weighted by inverse distance to the point being interpolated.
		/// </summary>
		InverseDistanceWeight
	}

	public enum SurfaceGridDistanceMeasure
	{
		/// <summary>
		/// City block distance.
		/// </summary>
		CityBlock,
		/// <summary>
		/// Pythagorean distance.
		/// </summary>
		Pythagorean
	}
}

namespace Infragistics.Controls
{
	/// <summary>
	/// Specifies the sort priority for adjustments being
	/// made when considering which element to lengthen 
	/// and which element to shorten.
	/// </summary>
	internal enum AdjustmentPriority
	{
		/// <summary>
		/// Signals a function to ignore the priority directive and
		/// use the original approach.
		/// </summary>
		None,
		/// <summary>
		/// Specifies a directive of the biggest element.
		/// </summary>
		Biggest,
		/// <summary>
		/// Specifies a directive of the smallest element.
		/// </summary>
		Smallest,
		/// <summary>
		/// Specifies a directive of the widest element.
		/// </summary>
		Width,
		/// <summary>
		/// Specifies a directive of the tallest element.
		/// </summary>
		Height,
		/// <summary>
		/// Specifies a directive of the element with the most elbow room available.
		/// </summary>
		Best,
		/// <summary>
		/// Specifies a directive of the element with the least elbow room available.
		/// </summary>
		Worst
	}

	internal delegate bool CancelableTouchGestureEventHandler(object sender, TouchGestureEventArgs args);

	/// <summary>
	/// Enumeration indicating where an annotation area is docked.
	/// </summary>
	public enum DockEdge
	{
		/// <summary>
		/// Outside the left edge of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the horizontal direction if scrolling is enabled</para>
		/// </remarks>
		OutsideLeft,
		/// <summary>
		/// Outside the bottom of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the vertical direction if scrolling is enabled</para>
		/// </remarks>
		OutsideBottom,
		/// <summary>
		/// Outside the right edge of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the horizontal direction if scrolling is enabled</para>
		/// </remarks>
		OutsideRight,
		/// <summary>
		/// Outside the top of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the vertical direction if scrolling is enabled</para>
		/// </remarks>
		OutsideTop,
		/// <summary>
		/// Inside the left edge of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the horizontal direction if scrolling is enabled</para>
		/// </remarks>
		InsideLeft,
		/// <summary>
		/// Inside the bottom of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the vertical direction if scrolling is enabled</para>
		/// </remarks>
		InsideBottom,
		/// <summary>
		/// Inside the right edge of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the horizontal direction if scrolling is enabled</para>
		/// </remarks>
		InsideRight,
		/// <summary>
		/// Inside the top of the plot area.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This entire area is inside the ScrollViewer content and as such will be scrollable
		/// in the vertical direction if scrolling is enabled</para>
		/// </remarks>
		InsideTop,
		/// <summary>
		/// Center of the plot area.
		/// </summary>
		Central
	}

	/// <summary>
	/// Delegate used with <see cref="IExecutionContext"/>
	/// </summary>
	public delegate void ExecutionContextExecuteCallback();

	/// <summary>
	/// Represents an object that can be cancled.
	/// </summary>
	internal interface ICancelableTool
	{
		/// <summary>
		/// Cancels the tool.
		/// </summary>
		void StopTool();
		/// <summary>
		/// Indicates that the tool should be cancelled.
		/// </summary>
		bool IsCanceled { get; set; }
	}
	/// <summary>
	/// Provides a context in which callbacks are executed.
	/// </summary>
	public interface IExecutionContext
	{
		/// <summary>
		/// Executes the callback action.
		/// </summary>
		/// <param name="callback">Action to invoke.</param>
		void Execute(ExecutionContextExecuteCallback callback);

		void EnqueueAction(ExecutionContextExecuteCallback callback);

		/// <summary>
		/// Provide a callback action intended to run animations.
		/// </summary>
		/// <param name="callback">Action to invoke.</param>
		void EnqueueAnimationAction(ExecutionContextExecuteCallback callback);

		void ExecuteDelayed(ExecutionContextExecuteCallback callback, int delayMilliseconds);
		long GetCurrentRelativeTime();
	}
}
