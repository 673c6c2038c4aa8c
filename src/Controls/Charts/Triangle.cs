using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

using System.Runtime.CompilerServices;
namespace Infragistics.Controls.Charts
{
	/// <summary>
	/// Represents a triangle whose points are indices into a separate points source.
	/// </summary>
	[DontObfuscate]
	public class Triangle
	{
		/// <summary>
		/// Gets or sets the first index of the triangle.
		/// </summary>
		public int V1 { get; set; }

		/// <summary>
		/// Gets or sets the second index of the triangle.
		/// </summary>
		public int V2 { get; set; }

		/// <summary>
		/// Gets or sets the third index of the triangle.
		/// </summary>
		public int V3 { get; set; }


	}
}
