/*
 * Property change notification that also carries the old and the new value.
 */
namespace Infragistics.Controls
{
	/// <summary>
	/// Event arguments for a property change, with the value before and after the change.
	/// </summary>
	public class PropertyChangedEventArgs<T> : System.ComponentModel.PropertyChangedEventArgs
	{
		public PropertyChangedEventArgs(string propertyName, T oldValue, T newValue)
			: base(propertyName)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		/// <summary>
		/// Gets the value before the change.
		/// </summary>
		public T OldValue { get; private set; }

		/// <summary>
		/// Gets the value after the change.
		/// </summary>
		public T NewValue { get; private set; }
	}
}
