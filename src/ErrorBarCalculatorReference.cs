using System.Runtime.CompilerServices;

namespace Infragistics
{
	/// <summary>
	/// References the x or y properties on the ErrorBarCalculator class.
	/// </summary>
	///
	/// <remarks>
	/// The Error Bar uses the ErrorBarCalculatorReference to check which value needs syncing to the ErrorBars.
	///
	/// <para><seealso cref="ErrorBarCalculatorReference"/></para>
	/// </remarks>
	[WFWidget]
	[DontHide]

	public enum ErrorBarCalculatorReference
	{

		/// <summary>
		/// Uses the X property on the Generator for values.
		/// </summary>
		X,

		/// <summary>
		/// Uses the Y property on the Generator for values.
		/// </summary>
		Y
	};
}
