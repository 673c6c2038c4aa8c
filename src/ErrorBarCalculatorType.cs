using System.Linq;
using Infragistics.Controls.Charts;
using System.Runtime.CompilerServices;

namespace Infragistics
{
	/// <summary>
	/// The types of ErrorBars that an ErrorBarCalculator can compute.
	/// </summary>
	///
	/// <remarks>
	/// <para> The ErrorBarCalculatorType determines how the value is computed when the ErrorBarCalculator calls GetIndependentValue and GetDependentValue. </para>
	///
	/// <para> <seealso cref="ErrorBarCalculatorType"/></para>
	/// </remarks>
	[WFWidget]
	[DontHide]
	public enum ErrorBarCalculatorType
	{
		/// <summary>
		/// A Fixed ErrorBar.
		/// </summary>
		///
		/// <remarks>
		/// A Fixed ErrorBar is an ErrorBar where each bar is the same size.
		/// </remarks>
		Fixed,

		/// <summary>
		/// A Percentage ErrorBar.
		/// </summary>
		///
		/// <remarks>
		/// A Percentage ErrorBar is an ErrorBar where each bar is a percentage of its value.
		/// </remarks>
		Percentage,

		/// <summary>
		/// A Data ErrorBar.
		/// </summary>
		///
		/// <remarks>
		/// A Data ErrorBar is an ErrorBar that uses a Data Member on the ErrorBarCalculator to compute the values of the ErrorBar.
		/// </remarks>
		Data,

		/// <summary>
		/// A StandardDeviation ErrorBar.
		/// </summary>
		///
		/// <remarks>
		/// A StandardDeviation ErrorBar will calculate the values from the values of a property on the ErrorBarCalculator minus the Average of the values.
		/// </remarks>
		StandardDeviation,

		/// <summary>
		/// A StandardError ErrorBar.
		/// </summary>
		///
		/// <remarks>
		/// A StandardError ErrorBar will calculate the values from the StandardDeviation of the values divided by the square root of the values.
		/// </remarks>
		StandardError
	};
}
