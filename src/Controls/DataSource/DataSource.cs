/*
 * Expression-tree nodes that evaluate a filter against one data item at a time. Each node's
 * Evaluate receives the item, a data provider that reads property values, and a schema. Operation
 * nodes evaluate their Left and Right children first, then combine the results by comparison,
 * logic or arithmetic. Function nodes evaluate up to three arguments and apply a math, string,
 * date or type function. Property-reference nodes read a value through the provider, and literal
 * nodes return a constant. Setters that change an operator, operand or function call
 * UpdateBooleanReturn, and each node type overrides ResolveHasBooleanReturn to report whether it
 * yields a Boolean. A visitor walks a tree by dispatching on the Is* flags, and the remaining
 * classes hold schema, section and schema-change data.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
#pragma warning disable 108
namespace Infragistics.Controls.DataSource
{
	/// <summary>
	/// Defines an operator node in an expression tree.
	/// </summary>
	[DontHide()]
	public class OperationFilterExpression : Infragistics.Controls.DataSource.FilterExpression
	{

		#region Members

		// Operands
		private Infragistics.Controls.DataSource.FilterExpression _left;
		/// <summary>
		/// Becomes true only when the Left setter runs, including through PropertyName. The
		/// constructors that assign _left directly leave it false.
		/// </summary>
		private bool _hasLeft = false;
		private Infragistics.Controls.DataSource.FilterExpression _right;
		/// <summary>
		/// Becomes true only when the Right setter runs, including through Value. The constructor
		/// that assigns _right directly leaves it false.
		/// </summary>
		private bool _hasRight = false;

		// Operator
		private Infragistics.Controls.DataSource.FilterExpressionOperatorType _operator;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.OperationFilterExpression"/> instance.
		/// </summary>
		public OperationFilterExpression()
		{
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.OperationFilterExpression"/> instance.
		/// </summary>
		public OperationFilterExpression(Infragistics.Controls.DataSource.FilterExpression left, Infragistics.Controls.DataSource.FilterExpressionOperatorType op, Infragistics.Controls.DataSource.FilterExpression right)
		{
			// Assigns the fields directly rather than through the setters, so HasLeft and HasRight
			// both stay false for a node built this way.
			this._left = left;
			this._operator = op;
			this._right = right;
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.OperationFilterExpression"/> instance.
		/// </summary>
		public OperationFilterExpression(string propertyName, Infragistics.Controls.DataSource.FilterExpressionOperatorType op, Infragistics.Controls.DataSource.FilterExpression right)
		{
			// Goes through the PropertyName setter, which assigns Left, so HasLeft becomes true
			// while HasRight stays false.
			this.PropertyName = propertyName;
			this._operator = op;
			this._right = right;
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.OperationFilterExpression"/> instance.
		/// </summary>
		public OperationFilterExpression(Infragistics.Controls.DataSource.FilterExpression left, Infragistics.Controls.DataSource.FilterExpressionOperatorType op, object value)
		{
			// The Value setter wraps the value as a literal and assigns Right, so HasRight becomes
			// true while HasLeft stays false.
			this._left = left;
			this._operator = op;
			this.Value = value;
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.OperationFilterExpression"/> instance.
		/// </summary>
		public OperationFilterExpression(string propertyName, Infragistics.Controls.DataSource.FilterExpressionOperatorType op, object value)
		{
			// Both sides go through setters, so HasLeft and HasRight are both true afterwards.
			this.PropertyName = propertyName;
			this._operator = op;
			this.Value = value;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Returns true, always!
		/// </summary>
		public override bool IsOperation
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Returns Boolean if Operator is a Boolean operator
		/// </summary>
		protected override bool ResolveHasBooleanReturn()
		{
			// Only the operator decides the answer. The operand nodes are never consulted, so a
			// Grouping node reports false whatever it wraps.
			return this.IsBooleanOperation;
		}

		/// <summary>
		/// Gets whether the operator is a comparison operator
		/// </summary>
		public bool IsComparisonOperation
		{
			get
			{
				// None counts as a comparison here, which matches Evaluate and EvaluateComparison,
				// where None is treated exactly like Equal.
				switch (this.Operator)
				{

					default:
						return false;
					case FilterExpressionOperatorType.None:
					case FilterExpressionOperatorType.Equal:
					case FilterExpressionOperatorType.NotEqual:
					case FilterExpressionOperatorType.GreaterThan:
					case FilterExpressionOperatorType.GreaterThanOrEqual:
					case FilterExpressionOperatorType.LessThan:
					case FilterExpressionOperatorType.LessThanOrEqual:
						return true;
				}
			}
		}
		/// <summary>
		/// Helper property to create a property reference
		/// </summary>
		public string PropertyName
		{
			get
			{
				// Returns null whenever Left is something other than a property node, such as a
				// function or a nested operation, even though Left is set.
				if (this._left == null || !this._left.IsPropertyReference)
				{
					return null;
				}
				return ((PropertyReferenceFilterExpression)this._left).PropertyReference;
			}
			set
			{
				// Replaces whatever Left held and goes through the Left setter, so HasLeft turns
				// true and UpdateBooleanReturn runs.
				this.Left = FilterExpression.Property(value);
			}
		}
		/// <summary>
		/// Gets whether the left side is a property reference
		/// </summary>
		public bool HasPropertyName
		{
			get
			{
				return this._left != null && this._left.IsPropertyReference;
			}
		}
		/// <summary>
		/// Helper property to create a literal
		/// </summary>
		public object Value
		{
			get
			{
				// Null comes back in three cases: there is no right side, the right side reports
				// IsNull, or the right side is not a literal (for example a property or function
				// node). A null Value therefore does not mean the right side is empty; HasValue
				// answers that.
				if (this._right == null)
				{
					return null;
				}
				if (this._right.IsNull)
				{
					return null;
				}
				if (!this._right.IsLiteral)
				{
					return null;
				}
				return ((LiteralFilterExpression)this._right).LiteralValue;
			}
			set
			{
				// A null value is stored as the node returned by NullLiteral, so this setter
				// always leaves Right non-null and HasValue true.
				if (value == null)
				{
					this.Right = FilterExpression.NullLiteral();
					return;
				}
				this.Right = FilterExpression.Literal(value);
			}
		}
		/// <summary>
		/// Gets whether the right side holds an expression
		/// </summary>
		public bool HasValue
		{
			get
			{
				return this._right != null;
			}
		}
		/// <summary>
		/// Gets/sets left side of the expression
		/// </summary>
		public Infragistics.Controls.DataSource.FilterExpression Left
		{
			get
			{
				return this._left;
			}
			set
			{
				// Null is accepted and still marks HasLeft true. HasLeft records that an
				// assignment happened, not that Left holds a node.
				this._left = value;
				this._hasLeft = true;
				this.UpdateBooleanReturn();
			}
		}
		/// <summary>
		/// Gets whether left side of the expression has been set
		/// </summary>
		public bool HasLeft
		{
			get
			{
				return this._hasLeft;
			}
		}
		/// <summary>
		/// Gets/sets right side of the expression
		/// </summary>
		public Infragistics.Controls.DataSource.FilterExpression Right
		{
			get
			{
				return this._right;
			}
			set
			{
				this._right = value;
				this._hasRight = true;
				this.UpdateBooleanReturn();
			}
		}
		/// <summary>
		/// Gets whether right side of the expression has been set
		/// </summary>
		public bool HasRight
		{
			get
			{
				return this._hasRight;
			}
		}
		/// <summary>
		/// Gets/sets the operator
		/// </summary>
		public Infragistics.Controls.DataSource.FilterExpressionOperatorType Operator
		{
			get
			{
				return this._operator;
			}
			set
			{
				this._operator = value;
				this.UpdateBooleanReturn();
			}
		}
		/// <summary>
		/// Gets whether the operator has been set to something other than default
		/// </summary>
		public bool HasOperator
		{
			get
			{
				// Tests against the enum's zero value, whichever member that is. An operator
				// explicitly set to that member still reports false.
				return (int)this._operator != 0;
			}
		}
		/// <summary>
		/// Returns true if the operator is a Boolean operator
		/// </summary>
		protected bool IsBooleanOperation
		{
			get
			{
				// None, Grouping and the arithmetic operators are excluded. Comparisons and And,
				// Or and Not are the operators that report a Boolean result.
				switch (this.Operator)
				{

					default:
						return false;
					case FilterExpressionOperatorType.Equal:
					case FilterExpressionOperatorType.NotEqual:
					case FilterExpressionOperatorType.GreaterThan:
					case FilterExpressionOperatorType.GreaterThanOrEqual:
					case FilterExpressionOperatorType.LessThan:
					case FilterExpressionOperatorType.LessThanOrEqual:
					case FilterExpressionOperatorType.And:
					case FilterExpressionOperatorType.Or:
					case FilterExpressionOperatorType.Not:
						return true;
				}
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Evaluates the expression on an item and returns a value
		/// </summary>
		public override object Evaluate(object item, Infragistics.Controls.DataSource.IDataSourceDataProvider dataProvider, Infragistics.Controls.DataSource.IDataSourceSchema schema)
		{
			// Routes each operator to its evaluator. Comparisons and logical operators return a
			// boxed bool, and arithmetic returns a boxed number. Any operator outside these groups
			// and Grouping throws NotImplementedException.
			switch (this.Operator)
			{
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
					{
						return this.EvaluateArithmetic(item, dataProvider, schema);
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.None:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Equal:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.NotEqual:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.GreaterThan:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.GreaterThanOrEqual:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.LessThan:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.LessThanOrEqual:
					{
						return this.EvaluateComparison(item, dataProvider, schema);
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.And:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Or:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Not:
					{
						return this.EvaluateLogical(item, dataProvider, schema);
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Grouping:
					{
						// Grouping is a pass-through. Left wins when both sides are present, Right
						// is used only when Left is null, and a Grouping with neither side yields
						// null.
						if (this.Left != null)
						{
							return this.Left.Evaluate(item, dataProvider, schema);
						}
						if (this.Right != null)
						{
							return this.Right.Evaluate(item, dataProvider, schema);
						}
						return null;
					}
			}
			throw new System.NotImplementedException();
		}
		/// <summary>
		/// Evaluates the expression for a comparator operator
		/// </summary>
		private object EvaluateComparison(object item, Infragistics.Controls.DataSource.IDataSourceDataProvider dataProvider, Infragistics.Controls.DataSource.IDataSourceSchema schema)
		{
			// Both operands are always evaluated. The result is then reduced to one sign value,
			// returnedVal, that reads as left relative to right: negative for less, zero for
			// equal, positive for greater. The final switch turns that sign into a bool for the
			// operator.
			object leftVal = null;
			object rightVal = null;
			int returnedVal = -1; // -1 means unset
			if (this.Left != null)
			{
				leftVal = this.Left.Evaluate(item, dataProvider, schema);
			}
			if (this.Right != null)
			{
				rightVal = this.Right.Evaluate(item, dataProvider, schema);
			}
			// Two null sides count as equal, so Equal yields true and NotEqual false when both
			// operands evaluate to null.
			if (leftVal == null && rightVal == null)
			{
				// both null is technically valid!
				returnedVal = 0;
			}
			System.IComparable toCompareLeft = null;
			System.IComparable toCompareRight = null;
			if (leftVal is System.IComparable)
			{
				toCompareLeft = (System.IComparable)leftVal;
			}
			if (rightVal is System.IComparable)
			{
				toCompareRight = (System.IComparable)rightVal;
			}
			// A NaN float or double on either side makes every comparison false, NotEqual
			// included. The check runs before any CompareTo call.
			if (leftVal is float && float.IsNaN((float)leftVal) || (rightVal is float && float.IsNaN((float)rightVal) || (leftVal is double && double.IsNaN((double)leftVal) || rightVal is double && double.IsNaN((double)rightVal))))
			{
				// Things become weird here.  IE, "Which is bigger, NaN or 0"??? Let's not allow it.
				return false;
			}
			// Two numbers of different types are compared in the type that arithmetic would add
			// them in, so the double 2.5 is less than the int 3.
			System.Type numericType = GetNumericType(leftVal, rightVal);
			if (numericType != null)
			{
				toCompareLeft = (System.IComparable)System.Convert.ChangeType(leftVal, numericType);
				rightVal = System.Convert.ChangeType(rightVal, numericType);
			}
			// When the left value implements IComparable, it drives the comparison. For example,
			// left 5 and right 3 gives CompareTo 1, so GreaterThan is true and LessThanOrEqual
			// false.
			if (toCompareLeft != null)
			{
				if (rightVal == null)
				{
					// If rightVal is null, a number on the left is compared to 0 of its type,
					// and if it is equal to 0, we treat it as non-zero. Any other value counts
					// as greater, as in the text comparison below.
					returnedVal = GetNumericType(leftVal, leftVal) != null ? toCompareLeft.CompareTo(System.Convert.ChangeType(0, leftVal.GetType())) : 1;
					// Traced with an int on the left and a null right side: 5 compares as 1, so
					// GreaterThan is true. 0 compares as 0 and is turned into -1, so Equal is
					// false and LessThan is true.
					if (returnedVal == 0)
					{
						returnedVal = -1;
					}
				}
				else
				{
					returnedVal = toCompareLeft.CompareTo(rightVal);
				}
			}
			else
			{
				if (toCompareRight != null)
				{
					if (leftVal == null)
					{
						// always flip the logic when comparing to null
						int reversedComparison = GetNumericType(rightVal, rightVal) != null ? toCompareRight.CompareTo(System.Convert.ChangeType(0, rightVal.GetType())) : 1;
						if (reversedComparison == 0)
						{
							returnedVal = 1;
						}
						else
						{
							returnedVal = 1;
							if (reversedComparison == 0)
							{
								returnedVal = 0;
							}
							if (reversedComparison > 0)
							{
								returnedVal = -1;
							}
						}
					}
					else
					{
						// The comparison runs from the right side because only that side is
						// comparable. The sign is then reversed so returnedVal still reads as left
						// relative to right. If right.CompareTo(left) returns 1, returnedVal
						// becomes -1 and LessThan is true.
						int reversedComparison = toCompareRight.CompareTo(leftVal);
						// -1 means it's actually greater
						returnedVal = 1;
						if (reversedComparison == 0)
						{
							returnedVal = 0;
						}
						if (reversedComparison > 0)
						{
							returnedVal = -1;
						}
					}
				}
				else
				{
					// Neither side is comparable, so both fall back to their ToString text.
					// string.CompareTo compares that text with the current culture's rules.
					string stringleft = null;
					string stringright = null;
					if (leftVal != null)
					{
						stringleft = leftVal.ToString();
					}
					if (rightVal != null)
					{
						stringright = rightVal.ToString();
					}
					if (stringleft != null)
					{
						// Since we cannot compare these any other way we'll check to see if a string comparisons is all that is available.
						if (stringright == null)
						{
							// A non-null left against a null right counts as greater, so
							// GreaterThan and NotEqual are true.
							returnedVal = 1;
						}
						else
						{
							returnedVal = stringleft.CompareTo(stringright);
						}
					}
					else if (stringright != null)
					{
						// always flip the logic when comparing to null
						if (stringleft == null)
						{
							// A null left against a non-null right counts as less, mirroring the
							// case above.
							returnedVal = -1;
						}
						else
						{
							int reversedComparison = stringright.CompareTo(stringleft);
							// -1 means it's actually greater
							returnedVal = 1;
							if (reversedComparison == 0)
							{
								returnedVal = 0;
							}
							if (reversedComparison > 0)
							{
								returnedVal = -1;
							}
						}
					}
					else
					{
						// Both were null or false to the string comparison, if not apples vs. oranges then they must be the same.
						returnedVal = 0;
					}
				}
			}
			// Maps the sign to the operator's result. None is read as Equal. Any other operator
			// throws InvalidOperationException, although Evaluate only sends these seven here.
			switch (this.Operator)
			{
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.None:
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Equal:
					{
						return returnedVal == 0;
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.GreaterThan:
					{
						return returnedVal > 0;
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.GreaterThanOrEqual:
					{
						return returnedVal >= 0;
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.LessThan:
					{
						return returnedVal < 0;
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.LessThanOrEqual:
					{
						return returnedVal <= 0;
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.NotEqual:
					{
						return returnedVal != 0;
					}
			}
			throw new System.InvalidOperationException();
		}
		/// <summary>
		/// Gets the first of decimal, double, float, long, int, short and byte that either value has,
		/// as the arithmetic branches pick it, or null unless both values are such numbers.
		/// </summary>
		private static System.Type GetNumericType(object leftVal, object rightVal)
		{
			System.Type[] order = { typeof(decimal), typeof(double), typeof(float), typeof(long), typeof(int), typeof(short), typeof(byte) };
			int left = leftVal == null ? -1 : System.Array.IndexOf(order, leftVal.GetType());
			int right = rightVal == null ? -1 : System.Array.IndexOf(order, rightVal.GetType());
			return left < 0 || right < 0 ? null : order[System.Math.Min(left, right)];
		}
		/// <summary>
		/// Evaluates the expression for a logical operator
		/// </summary>
		private object EvaluateLogical(object item, Infragistics.Controls.DataSource.IDataSourceDataProvider dataProvider, Infragistics.Controls.DataSource.IDataSourceSchema schema)
		{
			// Both sides are evaluated before any logic is applied, with no short-circuit. The
			// right subtree runs even when And already has a false left side.
			object leftVal = null;
			object rightVal = null;
			if (this.Left != null)
			{
				leftVal = this.Left.Evaluate(item, dataProvider, schema);
			}
			if (this.Right != null)
			{
				rightVal = this.Right.Evaluate(item, dataProvider, schema);
			}
			// With both sides null, every logical operator yields false, including Not with no
			// operands.
			if (rightVal == null && leftVal == null)
			{
				return false;
			}
			// A missing value on one side is read as false. Or with one null side therefore
			// follows the other side, and And with a null side is false. A non-null value that is
			// not a bool makes the unboxing cast throw InvalidCastException.
			if (rightVal == null)
			{
				rightVal = false;
			}
			if (leftVal == null)
			{
				leftVal = false;
			}
			switch (this.Operator)
			{
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.And:
					{
						return (bool)leftVal && (bool)rightVal;
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Not:
					{
						// Not is unary. It negates Left when a Left node exists, and Right only
						// when Left is null. If Left exists but evaluates to null, its value was
						// replaced by false, so Not yields true.
						if (this.Left == null)
						{
							return !((bool)rightVal);
						}
						return !((bool)leftVal);
					}
				case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Or:
					{
						return (bool)leftVal || (bool)rightVal;
					}
			}
			return false;
		}
		/// <summary>
		/// Evaluates the expression for an arithmetic operator
		/// </summary>
		private object EvaluateArithmetic(object item, Infragistics.Controls.DataSource.IDataSourceDataProvider dataProvider, Infragistics.Controls.DataSource.IDataSourceSchema schema)
		{
			// Both sides are evaluated before the operator is considered.
			object leftVal = null;
			object rightVal = null;
			if (this.Left != null)
			{
				leftVal = this.Left.Evaluate(item, dataProvider, schema);
			}
			if (this.Right != null)
			{
				rightVal = this.Right.Evaluate(item, dataProvider, schema);
			}
			// A null side short-circuits: the other side's value is returned unchanged for every
			// operator, and both null gives null.
			if (leftVal == null)
			{
				return rightVal;
			}
			if (rightVal == null)
			{
				return leftVal;
			}
			// Branches are tried in a fixed order: decimal, double, float, long, int, short, byte.
			// The first type found on either side picks the branch. Each branch converts both
			// values to its type, so a double and an int are added as doubles.
			if (leftVal is decimal || rightVal is decimal)
			{
				switch (this.Operator)
				{
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
						{
							return System.Convert.ToDecimal(leftVal) + System.Convert.ToDecimal(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
						{
							// Decimal division and modulo by zero throw DivideByZeroException,
							// while the double and float branches return Infinity or NaN instead.
							return System.Convert.ToDecimal(leftVal) / System.Convert.ToDecimal(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
						{
							return System.Convert.ToDecimal(leftVal) % System.Convert.ToDecimal(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
						{
							return System.Convert.ToDecimal(leftVal) * System.Convert.ToDecimal(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
						{
							return System.Convert.ToDecimal(leftVal) - System.Convert.ToDecimal(rightVal);
						}
				}
			}
			if (leftVal is double || rightVal is double)
			{
				switch (this.Operator)
				{
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
						{
							return System.Convert.ToDouble(leftVal) + System.Convert.ToDouble(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
						{
							return System.Convert.ToDouble(leftVal) / System.Convert.ToDouble(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
						{
							return System.Convert.ToDouble(leftVal) % System.Convert.ToDouble(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
						{
							return System.Convert.ToDouble(leftVal) * System.Convert.ToDouble(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
						{
							return System.Convert.ToDouble(leftVal) - System.Convert.ToDouble(rightVal);
						}
				}
			}
			if (leftVal is float || rightVal is float)
			{
				switch (this.Operator)
				{
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
						{
							return System.Convert.ToSingle(leftVal) + System.Convert.ToSingle(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
						{
							return System.Convert.ToSingle(leftVal) / System.Convert.ToSingle(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
						{
							return System.Convert.ToSingle(leftVal) % System.Convert.ToSingle(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
						{
							return System.Convert.ToSingle(leftVal) * System.Convert.ToSingle(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
						{
							return System.Convert.ToSingle(leftVal) - System.Convert.ToSingle(rightVal);
						}
				}
			}
			if (leftVal is long || rightVal is long)
			{
				switch (this.Operator)
				{
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
						{
							return System.Convert.ToInt64(leftVal) + System.Convert.ToInt64(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
						{
							return System.Convert.ToInt64(leftVal) / System.Convert.ToInt64(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
						{
							return System.Convert.ToInt64(leftVal) % System.Convert.ToInt64(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
						{
							return System.Convert.ToInt64(leftVal) * System.Convert.ToInt64(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
						{
							return System.Convert.ToInt64(leftVal) - System.Convert.ToInt64(rightVal);
						}
				}
			}
			// Integer division truncates toward zero: 7 / 2 gives 3 and 7 % 2 gives 1. A zero
			// divisor throws DivideByZeroException, and overflowing Add or Multiply wraps silently
			// in an unchecked context.
			if (leftVal is int || rightVal is int)
			{
				switch (this.Operator)
				{
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
						{
							return System.Convert.ToInt32(leftVal) + System.Convert.ToInt32(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
						{
							return System.Convert.ToInt32(leftVal) / System.Convert.ToInt32(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
						{
							return System.Convert.ToInt32(leftVal) % System.Convert.ToInt32(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
						{
							return System.Convert.ToInt32(leftVal) * System.Convert.ToInt32(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
						{
							return System.Convert.ToInt32(leftVal) - System.Convert.ToInt32(rightVal);
						}
				}
			}
			// C# promotes short arithmetic to int, so these results come back boxed as int. For
			// example, (short)3 + (short)4 yields the int 7.
			if (leftVal is short || rightVal is short)
			{
				switch (this.Operator)
				{
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
						{
							return System.Convert.ToInt16(leftVal) + System.Convert.ToInt16(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
						{
							return System.Convert.ToInt16(leftVal) / System.Convert.ToInt16(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
						{
							return System.Convert.ToInt16(leftVal) % System.Convert.ToInt16(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
						{
							return System.Convert.ToInt16(leftVal) * System.Convert.ToInt16(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
						{
							return System.Convert.ToInt16(leftVal) - System.Convert.ToInt16(rightVal);
						}
				}
			}
			// Byte arithmetic is likewise promoted to int, so 200 + 100 yields the int 300 rather
			// than wrapping within a byte.
			if (leftVal is byte || rightVal is byte)
			{
				switch (this.Operator)
				{
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Add:
						{
							return System.Convert.ToByte(leftVal) + System.Convert.ToByte(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Divide:
						{
							return System.Convert.ToByte(leftVal) / System.Convert.ToByte(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Modulo:
						{
							return System.Convert.ToByte(leftVal) % System.Convert.ToByte(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Multiply:
						{
							return System.Convert.ToByte(leftVal) * System.Convert.ToByte(rightVal);
						}
					case Infragistics.Controls.DataSource.FilterExpressionOperatorType.Subtract:
						{
							return System.Convert.ToByte(leftVal) - System.Convert.ToByte(rightVal);
						}
				}
			}
			// Reached when neither operand is one of the seven numeric types above, for example
			// two strings.
			throw new System.NotImplementedException();
		}
		#endregion Methods
	}
	/// <summary>
	/// Defines a function call node in an expression tree.
	/// </summary>
	[DontHide()]
	public class FunctionFilterExpression : Infragistics.Controls.DataSource.FilterExpression
	{

		#region Members

		// function
		private Infragistics.Controls.DataSource.FilterExpressionFunctionType _function = Infragistics.Controls.DataSource.FilterExpressionFunctionType.Ceiling;

		// arguments
		private Infragistics.Controls.DataSource.FilterExpressionCollection _functionArguments = new Infragistics.Controls.DataSource.FilterExpressionCollection();
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.FunctionFilterExpression"/> instance.
		/// </summary>
		public FunctionFilterExpression()
		{
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.FunctionFilterExpression"/> instance.
		/// </summary>
		public FunctionFilterExpression(Infragistics.Controls.DataSource.FilterExpressionFunctionType function, params Infragistics.Controls.DataSource.FilterExpression[] args)
		{
			// Arguments are copied in order, and position matters: Evaluate reads the first three
			// by index as arg0, arg1 and arg2.
			this._function = function;
			for (int i = 0; i < args.Length; i++)
			{
				this._functionArguments.Add(args[i]);
			}
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Returns true, always!
		/// </summary>
		public override bool IsFunction
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Returns Boolean if the function is a Boolean function
		/// </summary>
		protected override bool ResolveHasBooleanReturn()
		{
			// Only Contains, EndsWith and StartsWith report a Boolean here. The other functions
			// report false.
			return this.IsBooleanFunction;
		}

		/// <summary>
		/// Gets/sets the type of function that should be called
		/// </summary>
		public Infragistics.Controls.DataSource.FilterExpressionFunctionType FunctionType
		{
			get
			{
				return this._function;
			}
			set
			{
				this._function = value;
				this.UpdateBooleanReturn();
			}
		}
		/// <summary>
		/// Gets if the function is a Boolean function
		/// </summary>
		protected bool IsBooleanFunction
		{
			get
			{
				switch (this.FunctionType)
				{

					default:
						return false;
					case FilterExpressionFunctionType.Contains:
					case FilterExpressionFunctionType.EndsWith:
					case FilterExpressionFunctionType.StartsWith:
						return true;
				}
			}
		}
		/// <summary>
		/// Gets All of the arguments of the function
		/// </summary>
		public Infragistics.Controls.DataSource.FilterExpressionCollection FunctionArguments
		{
			get
			{
				return this._functionArguments;
			}
		}
		/// <summary>
		/// Gets Whether the function has any Arguments, not that it always should
		/// </summary>
		public bool HasFunctionArguments
		{
			get
			{
				// Counts entries, not non-null ones. A collection holding only null entries still
				// reports true.
				return this._functionArguments.All.Count > 0;
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Evaluates the expression on an item and returns a value
		/// </summary>
		public override object Evaluate(object item, Infragistics.Controls.DataSource.IDataSourceDataProvider dataProvider, Infragistics.Controls.DataSource.IDataSourceSchema schema)
		{
			// Evaluated argument values land in arg0 to arg2. Any slot without an argument stays
			// null, and each function supplies its own default for null.
			object arg0 = null;
			object arg1 = null;
			object arg2 = null;
			System.Collections.Generic.IList<Infragistics.Controls.DataSource.FilterExpression> exprArgs = this.FunctionArguments.All;
			if (exprArgs.Count > 0)
			{
				// Indices 0 to 4 are evaluated, but only 0 to 2 are kept, and the loop stops after
				// index 4. With six arguments, five are evaluated and the sixth never runs.
				for (int i = 0; i < exprArgs.Count; i++)
				{
					object tempObj = null;
					// A null entry in the collection produces a null argument value rather than an
					// error.
					if (exprArgs[i] != null)
					{
						tempObj = exprArgs[i].Evaluate(item, dataProvider, schema);
					}
					switch (i)
					{

						case 0:
							{
								arg0 = tempObj;
								break;
							}

						case 1:
							{
								arg1 = tempObj;
								break;
							}

						case 2:
							{
								arg2 = tempObj;
								break;
							}

						case 3:
							{
								break;
							}
					}
					if (i > 3)
					{
						break;
					}
				}
			}
			Infragistics.Controls.DataSource.FilterExpressionFunctionType functionType = this.FunctionType;
			switch (functionType)
			{
				// Ceiling, Floor and Round treat null as 0.0. They use the decimal overload for
				// decimal values; any other value is unboxed as double, so it must be boxed as
				// exactly double.
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Ceiling:
					{
						if (arg0 == null)
						{
							arg0 = 0d;
						}
						if (arg0 is decimal)
						{
							return System.Math.Ceiling((decimal)arg0);
						}
						return System.Math.Ceiling((double)arg0);
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Floor:
					{
						if (arg0 == null)
						{
							arg0 = 0d;
						}
						if (arg0 is decimal)
						{
							return System.Math.Floor((decimal)arg0);
						}
						return System.Math.Floor((double)arg0);
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Round:
					{
						if (arg0 == null)
						{
							arg0 = 0d;
						}
						if (arg0 is decimal)
						{
							return System.Math.Round((decimal)arg0);
						}
						// Math.Round without a mode rounds midpoints to even: 2.5 gives 2 and 3.5
						// gives 4.
						return System.Math.Round((double)arg0);
					}
				// Date-part functions return the int 0 for null. A DateTimeOffset reports the
				// parts of its own offset's clock; any other value must be boxed as DateTime.
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Day:
					{
						if (arg0 == null)
						{
							return 0;
						}
						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).Day;
						}
						return ((System.DateTime)arg0).Day;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Hour:
					{
						if (arg0 == null)
						{
							return 0;
						}
						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).Hour;
						}
						return ((System.DateTime)arg0).Hour;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Minute:
					{
						if (arg0 == null)
						{
							return 0;
						}
						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).Minute;
						}
						return ((System.DateTime)arg0).Minute;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Month:
					{
						if (arg0 == null)
						{
							return 0;
						}
						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).Month;
						}
						return ((System.DateTime)arg0).Month;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Year:
					{
						if (arg0 == null)
						{
							return 0;
						}
						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).Year;
						}
						return ((System.DateTime)arg0).Year;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Second:
					{
						if (arg0 == null)
						{
							return 0;
						}
						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).Second;
						}
						return ((System.DateTime)arg0).Second;
					}
				// For null the result is the int 0, not a date. For either date type it is the
				// value at midnight, returned as a DateTime, because DateTimeOffset.Date is also a
				// DateTime.
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Date:
					{
						if (arg0 == null)
						{
							return 0;
						}
						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).Date;
						}
						return ((System.DateTime)arg0).Date;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Time:
					{
						if (arg0 == null)
						{
							return 0;
						}

						if (arg0 is System.DateTimeOffset)
						{
							return ((System.DateTimeOffset)arg0).TimeOfDay;
						}
						return ((System.DateTime)arg0).TimeOfDay;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Now:
					{
						// Ignores all arguments and reads the local clock on each evaluation, so
						// items filtered in one pass can see slightly different times.
						return System.DateTime.Now;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.IsOf:
					{
						// The target type comes from arg1, with arg2 used when it names a type. A
						// null value counts as matching. The test uses IsAssignableFrom, so
						// derived types match and an object target matches any value. With
						// IntValue, the int 5 matches and the long 5 does not.
						System.Type t = this.GetTargetType(arg1, arg2);
						object s = arg0;
						if (s == null) return true;
						if (t == null)
						{
							return false;
						}
						if (t.IsAssignableFrom(s.GetType()))
						{
							return true;
						}
						return false;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Cast:
					{
						// Resolves the target type the same way as IsOf. CoerceType is applied
						// only when the value's type is already assignable to the target; other
						// non-null values yield null.
						System.Type t = this.GetTargetType(arg1, arg2);
						object s = arg0;
						if (s == null) return null;
						if (t == null)
						{
							return false;
						}
						if (t.IsAssignableFrom(s.GetType()))
						{
							return this.CoerceType(s, t);
						}
						return null;
					}
				// Null operands become empty strings, so "ab" with null gives "ab". Any other
				// non-string operand makes the cast throw InvalidCastException.
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Concat:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						if (arg1 == null)
						{
							arg1 = string.Empty;
						}
						return ((string)(arg0)) + ((string)(arg1));
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.EndsWith:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						if (arg1 == null)
						{
							arg1 = string.Empty;
						}
						// string.EndsWith and StartsWith with a single string use the current
						// culture's comparison rules. Every string ends with the empty string, so
						// a null suffix gives true.
						return ((string)(arg0)).EndsWith(((string)(arg1)));
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.IndexOf:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						if (arg1 == null)
						{
							arg1 = string.Empty;
						}
						// Gives the zero-based position or -1 when not found. The empty string is
						// found at 0, so a null search text gives 0. The search uses the current
						// culture's rules.
						return ((string)(arg0)).IndexOf(((string)(arg1)));
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Length:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						// A null string has length 0 after the default is applied.
						return ((string)(arg0)).Length;
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Replace:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						if (arg1 == null)
						{
							arg1 = string.Empty;
						}
						if (arg2 == null)
						{
							arg2 = string.Empty;
						}
						return ((string)(arg0)).Replace(((string)(arg1)), ((string)(arg2)));
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.StartsWith:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						if (arg1 == null)
						{
							arg1 = string.Empty;
						}
						return ((string)(arg0)).StartsWith(((string)(arg1)));
					}
				// Start defaults to 0 and the length is optional; both must be boxed as int.
				// Substring of "hello" at 1 with length 3 gives "ell". A start or length past the
				// end throws ArgumentOutOfRangeException.
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Substring:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						if (arg1 == null)
						{
							arg1 = 0;
						}
						if (arg2 != null)
						{
							return ((string)(arg0)).Substring(((int)(arg1)), ((int)(arg2)));
						}
						return ((string)(arg0)).Substring(((int)(arg1)));
					}

				// Contains is an ordinal search, unlike EndsWith and StartsWith, and the empty
				// search text always matches.
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Contains:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						if (arg1 == null)
						{
							arg1 = string.Empty;
						}
						return ((string)(arg0)).Contains(((string)(arg1)));
					}
				// ToLower, ToUpper and Trim default null to an empty string. The case changes use
				// the current culture, and Trim removes leading and trailing whitespace.
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.ToLower:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						return ((string)(arg0)).ToLower();
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.ToUpper:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						return ((string)(arg0)).ToUpper();
					}
				case Infragistics.Controls.DataSource.FilterExpressionFunctionType.Trim:
					{
						if (arg0 == null)
						{
							arg0 = string.Empty;
						}
						return ((string)(arg0)).Trim();
					}
				// Function types without a case here throw NotImplementedException.
				default:
					{
						throw new System.NotImplementedException();
					}
			}
		}
		/// <summary>
		/// Forces a type to a certain type
		/// </summary>
		private object CoerceType(object val, System.Type targetType)
		{
			// Each target type is checked in turn. Strings use ToString, with null giving the
			// empty string. Numeric, Boolean and DateTime targets use System.Convert. Targets
			// without a branch, such as double, float or object, fall through and return the value
			// unchanged.
			if (targetType == typeof(string))
			{
				if (val == null)
				{
					return string.Empty;
				}
				return val.ToString();
			}
			if (targetType == typeof(int) || targetType == typeof(System.Int16) || targetType == typeof(System.Int32))
			{
				return System.Convert.ToInt32(val);
			}
			if (targetType == typeof(bool))
			{
				return System.Convert.ToBoolean(val);
			}
			if (targetType == typeof(byte))
			{
				return System.Convert.ToByte(val);
			}
			if (targetType == typeof(System.DateTime))
			{
				return System.Convert.ToDateTime(val);
			}
			// An existing DateTimeOffset is kept as is. Other values are converted to DateTime
			// first and then to DateTimeOffset through the implicit conversion, which takes the
			// offset from the DateTime's Kind.
			if (targetType == typeof(System.DateTimeOffset))
			{
				if (val is System.DateTimeOffset)
				{
					return (System.DateTimeOffset)val;
				}
				return (System.DateTimeOffset)System.Convert.ToDateTime(val);
			}
			if (targetType == typeof(long) || targetType == typeof(System.Int64))
			{
				return System.Convert.ToInt64(val);
			}
			if (targetType == typeof(decimal))
			{
				return System.Convert.ToDecimal(val);
			}
			if (targetType == typeof(sbyte))
			{
				return System.Convert.ToSByte(val);
			}
			return val;
		}
		/// <summary>
		/// Gets the cast type
		/// </summary>
		private System.Type GetTargetType(object propertyType, object literalValue)
		{
			// arg1 may be the schema property-type enum or a plain int holding its value. Each
			// known member maps to a CLR type.
			if (propertyType is Infragistics.Controls.DataSource.DataSourceSchemaPropertyType || propertyType is int)
			{
				switch ((Infragistics.Controls.DataSource.DataSourceSchemaPropertyType)(int)propertyType)
				{

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.BooleanValue:
						{
							return typeof(bool);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.ByteValue:
						{
							return typeof(byte);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.DateTimeOffsetValue:
						{
							return typeof(System.DateTimeOffset);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.DateTimeValue:
						{
							return typeof(System.DateTime);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.DecimalValue:
						{
							return typeof(decimal);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.DoubleValue:
						{
							return typeof(double);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.IntValue:
						{
							return typeof(int);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.LongValue:
						{
							return typeof(long);
						}

					// For ObjectValue, a string in the second argument names a more specific type.
					// For example, ObjectValue with "Edm.Int32" resolves to int, and with no
					// string it resolves to object.
					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.ObjectValue:
						{
							if (literalValue != null && literalValue is string)
							{
								return this.GetLiteralTargetType((string)literalValue);
							}
							return typeof(object);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.ShortValue:
						{
							return typeof(System.Int16);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.SingleValue:
						{
							return typeof(float);
						}

					case Infragistics.Controls.DataSource.DataSourceSchemaPropertyType.StringValue:
						{
							return typeof(string);
						}
				}
			}
			if (propertyType is string)
			{
				return this.GetLiteralTargetType((string)propertyType);
			}
			// Any other first argument, null included, resolves to object, which IsOf and Cast
			// then accept for every value type.
			return typeof(object);
		}
		/// <summary>
		/// Gets a cast type from a literal value
		/// </summary>
		private System.Type GetLiteralTargetType(string literalValue)
		{
			// Matching is exact and case-sensitive, so "Int32" gives int while "INT" gives object.
			// Names are accepted with and without the Edm. prefix. A null name takes no case and
			// falls through to object.
			switch (literalValue)
			{
				case "Edm.Boolean":
				case "Boolean":
				case "bool":
				case "boolean":
					{
						return typeof(bool);
					}
				case "Edm.Byte":
				case "Byte":
				case "byte":
				// SByte names are mapped to byte here, not to sbyte.
				case "Edm.SByte":
				case "SByte":
					{
						return typeof(byte);
					}
				case "Edm.DateTimeOffset":
				case "DateTimeOffset":
					{
						return typeof(System.DateTimeOffset);
					}
				case "Edm.DateTime":
				case "DateTime":
				case "Calendar":
				case "datetime":
				case "calendar":
				case "Edm.Time":
				case "Time":
				case "time":
					{
						return typeof(System.DateTime);
					}
				case "Edm.Decimal":
				case "Decimal":
				case "decimal":
					{
						return typeof(decimal);
					}
				case "Edm.Double":
				case "Double":
				case "double":
					{
						return typeof(double);
					}
				case "Edm.Float":
				case "Float":
				case "float":
				case "Edm.Single":
				case "Single":
				case "single":
					{
						return typeof(float);
					}
				case "Edm.Int16":
				case "Int16":
				case "Short":
				case "short":
					{
						return typeof(System.Int16);
					}
				case "Edm.Int32":
				case "Int32":
				case "int":
				case "Integer":
					{
						return typeof(int);
					}
				case "Edm.Int64":
				case "Int64":
				case "long":
				case "Long":
					{
						return typeof(long);
					}
				case "Edm.String":
				case "String":
				case "string":
					{
						return typeof(string);
					}
			}
			return typeof(object);
		}
		#endregion Methods
	}
	/// <summary>
	/// Defines a property reference node in an expression tree.
	/// </summary>
	[DontHide()]
	public class PropertyReferenceFilterExpression : Infragistics.Controls.DataSource.FilterExpression
	{

		#region Members
		/// <summary>
		/// Name handed unchanged to the data provider when the node is evaluated.
		/// </summary>
		private string _propertyReference;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.PropertyReferenceFilterExpression"/> instance.
		/// </summary>
		public PropertyReferenceFilterExpression()
		{
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.PropertyReferenceFilterExpression"/> instance.
		/// </summary>
		public PropertyReferenceFilterExpression(string propertyReference)
		{
			this._propertyReference = propertyReference;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Returns true, always!
		/// </summary>
		public override bool IsPropertyReference
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Returns false, always!
		/// </summary>
		protected override bool ResolveHasBooleanReturn()
		{
			// A property reference reports non-Boolean whatever the referenced property actually
			// holds.
			return false;
		}

		/// <summary>
		/// Property reference expression
		/// </summary>
		public string PropertyReference
		{
			get
			{
				return this._propertyReference;
			}
			set
			{
				this._propertyReference = value;
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Evaluates the expression on an item and returns a value
		/// </summary>
		public override object Evaluate(object item, Infragistics.Controls.DataSource.IDataSourceDataProvider dataProvider, Infragistics.Controls.DataSource.IDataSourceSchema schema)
		{
			// Reading the value is left entirely to the provider, so the provider must be
			// non-null. The schema is not used here.
			return dataProvider.GetItemValue(item, this.PropertyReference);
		}
		#endregion Methods
	}
	/// <summary>
	/// Defines a literal value (constant) node in an expression tree.
	/// </summary>
	[DontHide()]
	public class LiteralFilterExpression : Infragistics.Controls.DataSource.FilterExpression
	{

		#region Members
		private object _literalValue;
		/// <summary>
		/// Evaluate never reads this flag; it only records whether the string should be left
		/// unquoted.
		/// </summary>
		private bool _leaveUnquoted;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.LiteralFilterExpression"/> instance.
		/// </summary>
		public LiteralFilterExpression()
		{
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.LiteralFilterExpression"/> instance.
		/// </summary>
		public LiteralFilterExpression(object literalValue)
		{
			this._literalValue = literalValue;
		}
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.LiteralFilterExpression"/> instance.
		/// </summary>
		public LiteralFilterExpression(string stringLiteral, bool leaveUnquoted)
		{
			this._literalValue = stringLiteral;
			this._leaveUnquoted = leaveUnquoted;
		}
		#endregion Constructors


		#region Properties

		/// <summary>
		/// Returns true, always!
		/// </summary>
		public override bool IsLiteral
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Determines whether the literal value is null
		/// </summary>
		public override bool IsNull
		{
			get
			{
				// True only for a null stored value, and Evaluate then returns null.
				return this.LiteralValue == null;
			}
		}
		/// <summary>
		/// The literal value itself
		/// </summary>
		public object LiteralValue
		{
			get
			{
				return this._literalValue;
			}
			set
			{
				this._literalValue = value;
			}
		}
		/// <summary>
		/// Gets/sets whether we should leave the literal unquoted.  Should only really matter for strings.
		/// </summary>
		public bool LeaveUnquoted
		{
			get
			{
				return this._leaveUnquoted;
			}
			set
			{
				this._leaveUnquoted = value;
			}
		}
		/// <summary>
		/// Determines whether a given expression returns a Boolean
		/// </summary>
		protected override bool ResolveHasBooleanReturn()
		{
			// Decided by the runtime type of the stored value, so only a literal holding a bool
			// reports a Boolean return.
			return this.LiteralValue is bool;
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Evaluates the expression on an item and returns a value
		/// </summary>
		public override object Evaluate(object item, Infragistics.Controls.DataSource.IDataSourceDataProvider dataProvider, Infragistics.Controls.DataSource.IDataSourceSchema schema)
		{
			// Returns the same stored object for every item, ignoring the item, provider and
			// schema.
			return this.LiteralValue;
		}
		#endregion Methods
	}
	/// <summary>
	/// A collection of <see cref="Infragistics.Controls.DataSource.FilterExpression"/> objects.
	/// </summary>
	[DontHide()]
	[XamWidgetAttribute()]
	[TSIgnoreAttribute()]
	public class FilterExpressionCollection : Infragistics.Controls.SyncableObservableCollection<Infragistics.Controls.DataSource.FilterExpression>
	{
		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.FilterExpressionCollection"/> instance.
		/// </summary>
		public FilterExpressionCollection()
		{
		}
	}
	/// <summary>
	/// Base visitor pattern class for visiting filter expressions
	/// </summary>
	[DontHide()]
	public class FilterExpressionVisitor
	{
		#region Methods
		/// <summary>
		/// Visits an Filter expression
		/// </summary>
		public void Visit(Infragistics.Controls.DataSource.FilterExpression expression)
		{
			// Null is rejected here. A null child reached through a function's arguments therefore
			// throws, while operation nodes skip null sides before calling Visit.
			if (expression == null)
			{
				throw new System.InvalidOperationException("Expected an expression but found none");
			}
			// The flags are checked in a fixed order and the first true one wins. Each cast relies
			// on the flag matching the concrete class. A node reporting none of the four flags is
			// silently skipped.
			if (expression.IsOperation)
			{
				this.VisitOperationExpression((Infragistics.Controls.DataSource.OperationFilterExpression)expression);
				return;
			}
			if (expression.IsFunction)
			{
				this.VisitFunctionExpression((Infragistics.Controls.DataSource.FunctionFilterExpression)expression);
				return;
			}
			if (expression.IsLiteral)
			{
				this.VisitLiteralExpression((Infragistics.Controls.DataSource.LiteralFilterExpression)expression);
				return;
			}
			if (expression.IsPropertyReference)
			{
				this.VisitPropertyReferenceExpression((Infragistics.Controls.DataSource.PropertyReferenceFilterExpression)expression);
			}
		}
		/// <summary>
		/// Visits an Operation expression
		/// </summary>
		public virtual void VisitOperationExpression(Infragistics.Controls.DataSource.OperationFilterExpression expression)
		{
			// Children are visited left then right. An override that does not call this base
			// method stops the walk from descending below operation nodes.
			if (expression.Left != null)
			{
				this.Visit(expression.Left);
			}
			if (expression.Right != null)
			{
				this.Visit(expression.Right);
			}
		}
		/// <summary>
		/// Visits a Function expression
		/// </summary>
		public virtual void VisitFunctionExpression(Infragistics.Controls.DataSource.FunctionFilterExpression expression)
		{
			// Arguments are visited in order. Unlike Evaluate, which tolerates null entries, a
			// null argument makes Visit throw.
			for (int i = 0; i < expression.FunctionArguments.All.Count; i++)
			{
				this.Visit(expression.FunctionArguments.All[i]);
			}
		}
		/// <summary>
		/// Visits a Literal expression
		/// </summary>
		public virtual void VisitLiteralExpression(Infragistics.Controls.DataSource.LiteralFilterExpression expression)
		{
		}
		/// <summary>
		/// Visits a PropertyReference expression
		/// </summary>
		public virtual void VisitPropertyReferenceExpression(Infragistics.Controls.DataSource.PropertyReferenceFilterExpression expression)
		{
		}
		#endregion Methods
	}
	/// <summary>
	/// Arguments for a schema changed event.
	/// </summary>
	[TSWidgetAttribute()]
	public class DataSourceSchemaChangedEventArgs : System.EventArgs
	{

		#region Members
		private int _count;
		private Infragistics.Controls.DataSource.IDataSourceSchema _schema;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.DataSourceSchemaChangedEventArgs"/> instance.
		/// </summary>
		public DataSourceSchemaChangedEventArgs(Infragistics.Controls.DataSource.IDataSourceSchema schema, int currentCount)
		{
			// Both values are fixed at construction, and the class exposes no setters.
			this._schema = schema;
			this._count = currentCount;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// The new schema that is being attached
		/// </summary>
		public Infragistics.Controls.DataSource.IDataSourceSchema Schema
		{
			get
			{
				return this._schema;
			}
		}
		/// <summary>
		/// The number of items associated with the new schema being attached.
		/// </summary>
		public int Count
		{
			get
			{
				return this._count;
			}
		}
		#endregion Properties
	}
	/// <summary>
	/// Arguments for a schema changed event.
	/// </summary>
	[TSWidgetAttribute()]
	public class DataSourceDataProviderSchemaChangedEventArgs : System.EventArgs
	{

		#region Members
		private int _count;
		private Infragistics.Controls.DataSource.IDataSourceSchema _schema;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.DataSourceDataProviderSchemaChangedEventArgs"/> instance.
		/// </summary>
		public DataSourceDataProviderSchemaChangedEventArgs(Infragistics.Controls.DataSource.IDataSourceSchema schema, int currentCount)
		{
			// Same shape as the other schema-changed arguments: a schema and a count fixed at
			// construction.
			this._schema = schema;
			this._count = currentCount;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// The new schema that is being attached
		/// </summary>
		public Infragistics.Controls.DataSource.IDataSourceSchema Schema
		{
			get
			{
				return this._schema;
			}
		}
		/// <summary>
		/// The number of items associated with the new schema being attached.
		/// </summary>
		public int Count
		{
			get
			{
				return this._count;
			}
		}
		#endregion Properties
	}

	/// <summary>
	/// A default IDataSourceSchema implementation
	/// </summary>
	[DontHide()]
	public class DefaultDataSourceSchema : Infragistics.Controls.DataSource.IDataSourceSchema
	{

		#region Members
		private string[] _valueNames;
		private Infragistics.Controls.DataSource.DataSourceSchemaPropertyType[] _valueTypes;
		private string[] _primaryKey;
		private string[][] _propertyDataIntents;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.DefaultDataSourceSchema"/> instance.
		/// </summary>
		public DefaultDataSourceSchema(string[] valueNames, Infragistics.Controls.DataSource.DataSourceSchemaPropertyType[] valueTypes, string[] primaryKey, string[][] propertyDataIntents)
		{
			// The arrays are stored as given, with no length checks. The getters return these same
			// instances, so changes made through any reference are seen by every reader.
			this._valueNames = valueNames;
			this._valueTypes = valueTypes;
			this._primaryKey = primaryKey;
			this._propertyDataIntents = propertyDataIntents;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Collection of primary key properties
		/// </summary>
		public string[] PrimaryKey
		{
			get
			{
				return this._primaryKey;
			}
		}
		/// <summary>
		/// The list of all of the property names
		/// </summary>
		public string[] PropertyNames
		{
			get
			{
				return this._valueNames;
			}
		}
		/// <summary>
		/// The list of all of the property types
		/// </summary>
		public Infragistics.Controls.DataSource.DataSourceSchemaPropertyType[] PropertyTypes
		{
			get
			{
				return this._valueTypes;
			}
		}
		/// <summary>
		/// The list of all of the property data intents associated with each property
		/// </summary>
		public string[][] PropertyDataIntents
		{
			get
			{
				return this._propertyDataIntents;
			}
		}
		#endregion Properties
	}
	/// <summary>
	/// A default implementation of section information
	/// </summary>
	public class DefaultSectionInformation : Infragistics.Controls.DataSource.ISectionInformation
	{

		#region Members
		private int _startIndex;
		private int _endIndex;
		private string[] _groupKeyProperties;
		private object[] _groupKeyValues;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Creates a new <see cref="Infragistics.Controls.DataSource.DefaultSectionInformation"/> instance.
		/// </summary>
		public DefaultSectionInformation(int startIndex, int endIndex, string[] groupKeyProperties, object[] groupKeyValues)
		{
			// Values are stored as given. Nothing checks that start is at most end or that the key
			// property and key value arrays have matching lengths.
			this._startIndex = startIndex;
			this._endIndex = endIndex;
			this._groupKeyProperties = groupKeyProperties;
			this._groupKeyValues = groupKeyValues;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// The start index of the section
		/// </summary>
		public int StartIndex
		{
			get
			{
				return this._startIndex;
			}
		}
		/// <summary>
		/// The end index of the section
		/// </summary>
		public int EndIndex
		{
			get
			{
				return this._endIndex;
			}
		}
		/// <summary>
		/// The GroupKeyValues of the section
		/// </summary>
		public object[] GroupKeyValues
		{
			get
			{
				return this._groupKeyValues;
			}
		}
		/// <summary>
		/// The GroupKeyProperties of the section
		/// </summary>
		public string[] GroupKeyProperties
		{
			get
			{
				return this._groupKeyProperties;
			}
		}
		#endregion Properties
	}
}
