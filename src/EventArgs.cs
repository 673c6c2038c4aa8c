using System;

namespace Infragistics
{
	/// <summary>
	/// Event arguments for a change of a double value.
	/// </summary>
	public class DoubleValueChangedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Event arguments for a change of a rectangle.
	/// </summary>
	public class RectChangedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Event arguments for a change in the items of a FastItemsSource.
	/// </summary>
	public class FastItemsSourceEventArgs : EventArgs
	{
		public FastItemsSourceEventArgs(FastItemsSourceEventAction action, int position, int count)
		{
			Action = action;
			Position = position;
			Count = count;
		}

		/// <summary>
		/// Gets what happened to the items.
		/// </summary>
		public FastItemsSourceEventAction Action { get; private set; }

		/// <summary>
		/// Gets the index of the first item changed.
		/// </summary>
		public int Position { get; private set; }

		/// <summary>
		/// Gets the number of items changed.
		/// </summary>
		public int Count { get; private set; }
	}
}
