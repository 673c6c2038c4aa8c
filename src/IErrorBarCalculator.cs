using System;
using System.Linq;
using Infragistics.Controls.Charts;
namespace Infragistics
{
	/// <summary>
	/// Computes the ErrorBar Values.
	/// </summary>
	///
	/// <remarks>
	/// The IErrorBarCalculator pulls data from a Series and uses the data to compute the minimum and maximum ErrorBar values on the ErrorBar.
	/// <seealso cref="IErrorBarCalculator"/>
	/// </remarks>
	public interface IErrorBarCalculator
	{
		/// <summary>
		/// Computes the ErrorBarCalculatorType.
		/// </summary>
		///
		/// <returns>
		/// The ErrorBarCalculatorType.
		/// </returns>
		///
		/// <remarks>
		/// <seealso cref="ErrorBarCalculatorType"/>
		/// </remarks>
		ErrorBarCalculatorType GetCalculatorType();

		/// <summary>
		/// Gets the Independent Value of the ErrorBarCalculator
		/// </summary>
		///
		///  <returns>
		/// The ErrorBarCalculator Independent value.
		/// </returns>
		///
		/// <remarks>
		/// <seealso cref="IErrorBarCalculator"/>
		/// </remarks>
		double GetIndependentValue();

		/// <summary>
		/// Gets the Dependent Value of the ErrorBarCalculator from the Value.
		/// </summary>
		///
		/// <param name="value">The value you wish to calculate the ErrorBarCalculator Dependent value on.</param>
		///
		/// <returns>The ErrorBar Dependent value</returns>
		///
		/// <remarks>
		/// <seealso cref="IErrorBarCalculator"/>
		/// </remarks>
		double GetDependentValue(double value);

		/// <summary>
		/// Gets the Item Column from the Series
		/// </summary>
		///
		/// <returns>The double Item Column from the Series.</returns>
		///
		/// <remarks>
		/// <seealso cref="IErrorBarCalculator"/>
		/// </remarks>
		IFastItemColumn<double> GetItemColumn();

		/// <summary>
		/// Event that notifies when the Error Bar contents need to be redrawn.
		/// </summary>
		///
		/// <remarks>
		/// <seealso cref="IErrorBarCalculator"/>
		/// </remarks>
		event EventHandler<EventArgs> Changed;

		/// <summary>
		/// Indicates whether the calculator has a constant position or not. 
		/// </summary>
		/// <returns>False if errorbar has a varying position as determined by dependent value. True if it has a constant position as determined by GetPosition()</returns>
		bool HasConstantPosition();

		/// <summary>
		/// Gets the position of the errorbars when they are constant. 
		/// </summary>
		double GetPosition();
	}
}
