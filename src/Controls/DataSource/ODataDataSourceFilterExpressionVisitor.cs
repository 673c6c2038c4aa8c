/*
 * Walks a filter expression tree and writes it out as OData filter text into one shared
 * StringBuilder, which ToString returns. Operation nodes write their children around an operator
 * keyword, and function nodes write a name followed by comma-separated arguments. Literal nodes go
 * through the configured IODataLiteralEmitter, and property references are copied verbatim. Each
 * override calls Visit on its children, so text is appended depth-first, left to right, and the
 * output follows the tree shape exactly.
 */
using System.Linq;
using System.Text;
using Infragistics.Controls.DataSource;


namespace Infragistics.Controls.DataSource
{
	/// <summary>
	/// Defines a set of methods that are used to translate filter expressions to OData-formatted filter expressions.
	/// </summary>
	[global::System.Runtime.CompilerServices.DontHideAttribute]
	public class ODataDataSourceFilterExpressionVisitor : FilterExpressionVisitor
	{
		#region Private Members

		/// <summary>
		/// The string builder used to construct the OData-formatted filter expression.
		/// </summary>
		private StringBuilder _sb;

		/// <summary>
		/// The object that handles emitting OData literal syntax.
		/// </summary>
		private IODataLiteralEmitter _literalEmitter;
		#endregion // Private Members


		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public ODataDataSourceFilterExpressionVisitor()
		{
			_literalEmitter = new DefaultODataLiteralEmitter();
			_sb = new StringBuilder();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="literalEmitter">The object that is to be used to emit OData literal syntax.</param>
		public ODataDataSourceFilterExpressionVisitor(IODataLiteralEmitter literalEmitter)
			: this()
		{
			// The chained constructor has already created the builder and the default emitter, so
			// this only replaces the emitter. The value must be non-null because RenderLiteral
			// calls it directly.
			_literalEmitter = literalEmitter;
		}

		#endregion // Constructors

		#region Base Class Overrides

		/// <summary>
		/// Returns the OData-formatted filter expression.
		/// </summary>
		public override string ToString()
		{
			// The builder is never cleared, so visiting a second expression with the same instance
			// appends to the first; use one instance per expression.
			return _sb.ToString();
		}

		#endregion // Base Class Overrides

		#region FilterExpressionVisitor Overrides

		#region VisitOperationExpression
		/// <summary>
		/// Handles the sub-expressions of an operation expression.
		/// </summary>
		/// <param name="expression">The operation expression that contains the sub-expressions that will be handled.</param>
		public override void VisitOperationExpression(OperationFilterExpression expression)
		{
			// Every operator is treated as infix unless the switch below marks it otherwise; only
			// Grouping and Not are unary here.
			bool isBinaryOperation = true;
			string binaryOperatorString = "";

			#region Determine whether the operation is binary and get appropriate operator string
			// None and any unlisted operator fall back to eq, so an unrecognised operator still
			// produces a comparison rather than an error.
			switch (expression.Operator)
			{
				case FilterExpressionOperatorType.Add:
					binaryOperatorString = "add";
					break;
				case FilterExpressionOperatorType.And:
					binaryOperatorString = "and";
					break;
				case FilterExpressionOperatorType.Divide:
					binaryOperatorString = "div";
					break;
				case FilterExpressionOperatorType.None:
				case FilterExpressionOperatorType.Equal:
					binaryOperatorString = "eq";
					break;
				case FilterExpressionOperatorType.GreaterThan:
					binaryOperatorString = "gt";
					break;
				case FilterExpressionOperatorType.GreaterThanOrEqual:
					binaryOperatorString = "ge";
					break;
				case FilterExpressionOperatorType.Grouping:
					isBinaryOperation = false;
					break;
				case FilterExpressionOperatorType.LessThan:
					binaryOperatorString = "lt";
					break;
				case FilterExpressionOperatorType.LessThanOrEqual:
					binaryOperatorString = "le";
					break;
				case FilterExpressionOperatorType.Modulo:
					binaryOperatorString = "mod";
					break;
				case FilterExpressionOperatorType.Multiply:
					binaryOperatorString = "mul";
					break;
				case FilterExpressionOperatorType.Not:
					binaryOperatorString = "not";
					isBinaryOperation = false;
					break;
				case FilterExpressionOperatorType.NotEqual:
					binaryOperatorString = "ne";
					break;
				case FilterExpressionOperatorType.Or:
					binaryOperatorString = "or";
					break;
				case FilterExpressionOperatorType.Subtract:
					binaryOperatorString = "sub";
					break;
				default:
					binaryOperatorString = "eq";
					break;
			}
			#endregion // Determine whether the operation is binary and get appropriate operator string

			#region Binary Expression
			// No parentheses are added around binary operands, so precedence in the output depends
			// on explicit Grouping nodes. Example: Left Price, Right literal 10 and GreaterThan
			// give Price gt 10. And over that node and a Qty lt 5 node gives Price gt 10 and Qty
			// lt 5.
			if (isBinaryOperation)
			{
				// Grab the left and right child expressions and 
				// delegate this back to the visitor so each of the children
				// can be appended to the operation
				Visit(expression.Left);
				_sb.Append(" ");
				_sb.Append(binaryOperatorString);
				_sb.Append(" ");
				Visit(expression.Right);
			}
			#endregion // Binary Expression
			#region Other Expression
			else
			{
				if (expression.Operator == FilterExpressionOperatorType.Grouping)
				{
					// Grouping wraps its single child in parentheses and writes no operator
					// keyword.
					_sb.Append("(");
				}
				else
				{
					// Not writes the keyword and a space before its operand, so a Grouping operand
					// gives not (Price gt 10).
					_sb.Append(binaryOperatorString + " ");
				}

				// There will only be one sub expression in this 
				// case.  Grab that via the left or right child
				// and delegate back into the visitor so it can
				// parse that expression.
				if (expression.Left != null)
				{
					// Left wins when both children are set; Right is visited only when Left is
					// null.
					Visit(expression.Left);
				}
				else
				{
					Visit(expression.Right);
				}

				if (expression.Operator == FilterExpressionOperatorType.Grouping)
				{
					_sb.Append(")");
				}
			}
			#endregion // Other Expression
		}
		#endregion // VisitOperationExpression

		#region VisitFunctionExpression
		/// <summary>
		/// Visits a function filter expression.
		/// </summary>
		/// <param name="expression">The function filter expression that is to be examined.</param>
		public override void VisitFunctionExpression(FunctionFilterExpression expression)
		{
			// It is not possible for a function to be a binary operator
			string functionString = "";

			// Go through each of the functions that the system supports
			#region Determine which function the expression needs
			FilterExpressionFunctionType functionType = expression.FunctionType;
			// There is no default case, so an unlisted function type leaves the name empty and
			// only the parenthesised argument list is written.
			switch (functionType)
			{
				case FilterExpressionFunctionType.Ceiling:
					functionString = "ceiling";
					break;
				case FilterExpressionFunctionType.Concat:
					functionString = "concat";
					break;
				case FilterExpressionFunctionType.Contains:
					functionString = "contains";
					break;
				case FilterExpressionFunctionType.Day:
					functionString = "day";
					break;
				case FilterExpressionFunctionType.EndsWith:
					functionString = "endswith";
					break;
				case FilterExpressionFunctionType.Floor:
					functionString = "floor";
					break;
				case FilterExpressionFunctionType.Hour:
					functionString = "hour";
					break;
				case FilterExpressionFunctionType.IndexOf:
					functionString = "indexof";
					break;
				case FilterExpressionFunctionType.Length:
					functionString = "length";
					break;
				case FilterExpressionFunctionType.Minute:
					functionString = "minute";
					break;
				case FilterExpressionFunctionType.Month:
					functionString = "month";
					break;
				case FilterExpressionFunctionType.Replace:
					functionString = "replace";
					break;
				case FilterExpressionFunctionType.Round:
					functionString = "round";
					break;
				case FilterExpressionFunctionType.Second:
					functionString = "second";
					break;
				case FilterExpressionFunctionType.StartsWith:
					functionString = "startswith";
					break;
				case FilterExpressionFunctionType.Substring:
					functionString = "substring";
					break;
				case FilterExpressionFunctionType.ToLower:
					functionString = "tolower";
					break;
				case FilterExpressionFunctionType.ToUpper:
					functionString = "toupper";
					break;
				case FilterExpressionFunctionType.Trim:
					functionString = "trim";
					break;
				case FilterExpressionFunctionType.Year:
					functionString = "year";
					break;
				case FilterExpressionFunctionType.Date:
					functionString = "date";
					break;
				case FilterExpressionFunctionType.Time:
					functionString = "time";
					break;
				case FilterExpressionFunctionType.Now:
					functionString = "now";
					break;
				case FilterExpressionFunctionType.IsOf:
					functionString = "isof";
					break;
				case FilterExpressionFunctionType.Cast:
					functionString = "cast";
					break;
			}
			#endregion // Determine which function the expression needs

			// append the function call to the query
			_sb.Append(functionString);
			// Arguments keep their collection order: Contains over property Name and literal abc
			// gives contains(Name, 'abc'), and an empty argument list gives contains().
			_sb.Append("(");
			
			// add the argument expressions to the expression
			bool isFirst = true;
			for (int i = 0; i < expression.FunctionArguments.All.Count; i++)
			{
				// The flag puts the comma separator before every argument except the first.
				if (isFirst)
				{
					isFirst = false;
				}
				else
				{
					_sb.Append(", ");
				}

				// Recurse back through the visitor for each argument so they can be
				// converted to work with OData
				Visit(expression.FunctionArguments.All[i]);
			}
			_sb.Append(")");
		}
		#endregion // VisitFunctionExpression

		#region VisitLiteralExpression
		/// <summary>
		/// Visits a literal filter expression.
		/// </summary>
		/// <param name="expression">The literal filter expression that is to be examined.</param>
		public override void VisitLiteralExpression(LiteralFilterExpression expression)
		{
			// The expression's LeaveUnquoted flag travels with the value so the emitter can write
			// a string without quotes.
			RenderLiteral(expression, expression.LiteralValue);
		}

		private void RenderLiteral(LiteralFilterExpression expression, object literalValue)
		{
			// Cast the literal value to a string and
			// add that value to the query
			string valueString = _literalEmitter.EmitLiteral(literalValue, expression.LeaveUnquoted);
			_sb.Append(valueString);
		}
		#endregion // VisitLiteralExpression

		#region VisitPropertyReferenceExpression
		/// <summary>
		/// Visits a property reference filter expression.
		/// </summary>
		/// <param name="expression">The property reference filter expression that is to be examined.</param>
		public override void VisitPropertyReferenceExpression(PropertyReferenceFilterExpression expression)
		{
			// The reference text is appended as given, with no quoting or escaping, so it must
			// already be a valid OData property path.
			RenderPropertyReference(expression.PropertyReference);
		}

		private void RenderPropertyReference(string propertyReference)
		{
			// Get the property reference and add that value to the query
			_sb.Append(propertyReference);
		}
		#endregion // VisitPropertyReferenceExpression

		#endregion // FilterExpressionVisitor Overrides
	}
}
