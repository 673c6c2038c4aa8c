/*
 * A mutable holder for two values of independent types, both set by the constructor and both
 * changeable later through public setters. Neither Equals nor GetHashCode is overridden, so two
 * pairs holding the same values still compare by reference.
 */
namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Holds a pair of items.
    /// </summary>
    internal class Pair<T1, T2>
    {
		#region Constructor

		/// <summary>
		/// Constructs a new instance of the Pair class.
		/// </summary>
		/// <param name="first">The first item in the pair.</param>
		/// <param name="second">The second item in the pair.</param>
		public Pair(T1 first, T2 second)
		{
			this.First = first;
			this.Second = second;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Gets the first item in the pair.
		/// </summary>
		public T1 First { get; set; }

		/// <summary>
		/// Gets the second item in the pair.
		/// </summary>
		public T2 Second { get; set; }

		#endregion // Properties
	}
}
