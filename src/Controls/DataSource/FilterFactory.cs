using System.Linq;
using System.Windows;
using System;
using Infragistics;
using Infragistics.Controls.DataSource;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.DataSource
{
    /// <summary>
    /// Provides ability to construct instances of FilterExpressionObjects using a FilterFactory instance.
    /// </summary>
    [DontHide]
    public class FilterFactory
    {
        private static FilterFactory _instance;

        /// <summary>
        /// Gets an instance of the FilterFactory class.
        /// </summary>
        public static FilterFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FilterFactory();
                }

                return _instance;
            }
        }

        #region Static methods

        /// <summary>
        /// Creates a FilterExpression using a callback method.
        /// </summary>
        /// <param name="callback">A callback invoked to construct the root FilterExpression</param>
        /// <returns>A FilterExpression</returns>
        public static FilterExpression Build(DataSourceFilterBuilderBuildCallback callback)
        {
            FilterFactory factory = Instance;
            return callback(factory);
        }

        #endregion Static methods

        #region Methods

        /// <summary>
        /// Creates a FilterExpression representing a property reference.
        /// </summary>
        /// <param name="propertyName">The name of the referenced property</param>
        /// <returns>A FilterExpression representing a property reference</returns>
        public FilterExpression Property(string propertyName)
        {
            return FilterExpression.Property(propertyName);
        }

        /// <summary>
        /// Creates a FilterExpression representing a literal (constant) value of some type.
        /// </summary>
        /// <param name="value">The literal (constant) value</param>
        /// <returns>A FilterExpression representing a literal (constant) value of some type</returns>
        public FilterExpression Literal(object value)
        {
            return FilterExpression.Literal(value);
        }

        /// <summary>
        /// Creates a FilterExpression representing a grouping of another (enclosing it within parentheses).
        /// </summary>
        /// <param name="expression">A FilterExpression that represents the content of the grouping</param>
        /// <returns>A FilterExpression representing a grouping of another expression</returns>
        public FilterExpression Group(FilterExpression expression)
        {
            return FilterExpression.Operation(expression, FilterExpressionOperatorType.Grouping, null);
        }

        /// <summary>
        /// Creates a FilterExpression that represents a logical conjuction of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression that represents a logical conjuction of two FilterExpressions</returns>
        public FilterExpression And(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.And, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a logical disjunction of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a logical disjunction of two FilterExpressions</returns>
        public FilterExpression Or(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.Or, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a logical not of one FilterExpression.
        /// </summary>
        /// <param name="expression">The operand FilterExpression</param>
        /// <returns>A FilterExpression representing a logical not of one FilterExpression</returns>
        public FilterExpression Not(FilterExpression expression)
        {
            return FilterExpression.Operation(expression, FilterExpressionOperatorType.Not, null);
        }

        /// <summary>
        /// Creates a FilterExpression representing a sum of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a sum of two FilterExpressions</returns>
        public FilterExpression Add(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.Add, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a division of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a division of two FilterExpressions</returns>
        public FilterExpression Divide(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.Divide, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing an equality test of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a equality test between two FilterExpressions</returns>
        public FilterExpression Equal(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.Equal, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a greater than test of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a greater than test of two FilterExpressions</returns>
        public FilterExpression GreaterThan(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.GreaterThan, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a greater than or equal to test of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a greater than or equal to test of two FilterExpressions</returns>
        public FilterExpression GreaterThanOrEqual(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.GreaterThanOrEqual, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a less than test of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a less than test of two FilterExpressions</returns>
        public FilterExpression LessThan(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.LessThan, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a less than or equal to test of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a less than or equal to test of two FilterExpressions</returns>
        public FilterExpression LessThanOrEqual(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.LessThanOrEqual, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a modulus of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a modulus of two FilterExpressions</returns>
        public FilterExpression Modulus(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.Modulo, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a multiplication of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a multiplication of two FilterExpressions</returns>
        public FilterExpression Multiply(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.Multiply, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a inequality test of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a inequality test of two FilterExpressions</returns>
        public FilterExpression NotEqual(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.NotEqual, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a subtraction of two FilterExpressions.
        /// </summary>
        /// <param name="left">A left-side FilterExpression</param>
        /// <param name="right">A right-side FilterExpression</param>
        /// <returns>A FilterExpression representing a subtraction of two FilterExpressions</returns>
        public FilterExpression Subtract(FilterExpression left, FilterExpression right)
        {
            return FilterExpression.Operation(left, FilterExpressionOperatorType.Subtract, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the ceiling function.
        /// </summary>
        /// <param name="expression">The FilterExpression operand</param>
        /// <returns>A FilterExpression representing an invocation of the ceiling function</returns>
        public FilterExpression Ceiling(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Ceiling, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the concat function.
        /// </summary>
        /// <param name="expression">The FilterExpression representing the base string</param>
        /// <param name="toAppend">The FilterExpression representing the string appended to the base string</param>
        /// <returns>A FilterExpression representing an invocation of the concat function</returns>
        public FilterExpression Concat(FilterExpression expression, FilterExpression toAppend)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Concat, expression, toAppend);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the concat function.
        /// </summary>
        /// <param name="expression">The FilterExpression representing the base string</param>
        /// <param name="toAppend">The string appended to the base string</param>
        /// <returns>A FilterExpression representing an invocation of the concat function</returns>
        public FilterExpression Concat(FilterExpression expression, string toAppend)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Concat, expression, FilterExpression.Literal(toAppend));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the contains function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="subString">A FilterExpression representing the string contained in the base string</param>
        /// <returns>A FilterExpression representing an invocation of the contains function</returns>
        public FilterExpression Contains(FilterExpression wholeString, FilterExpression subString)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Contains, wholeString, subString);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the contains function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="subString">The string contained in the base string</param>
        /// <returns>A FilterExpression representing an invocation of the contains function</returns>
        public FilterExpression Contains(FilterExpression wholeString, string subString)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Contains, wholeString, FilterExpression.Literal(subString));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the day function.
        /// </summary>
        /// <param name="expression">A FilterExpression evaluating to a DateTime value</param>
        /// <returns>A FilterExpression representing an invocation of the day function</returns>
        public FilterExpression Day(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Day, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the ends with function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="subString">A FilterExpression representing the string against which the base string is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the ends with function</returns>
        public FilterExpression EndsWith(FilterExpression wholeString, FilterExpression subString)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.EndsWith, wholeString, subString);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the ends with function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="subString">The string against which the base string is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the ends with function</returns>
        public FilterExpression EndsWith(FilterExpression wholeString, string subString)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.EndsWith, wholeString, FilterExpression.Literal(subString));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the floor function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the operand</param>
        /// <returns>A FilterExpression representing an invocation of the floor function</returns>
        public FilterExpression Floor(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Floor, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the hour function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a datetime</param>
        /// <returns>A FilterExpression representing an invocation of the hour function</returns>
        public FilterExpression Hour(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Hour, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the indexof function.
        /// </summary>
        /// <param name="target">A FilterExpression representing the base string</param>
        /// <param name="toFind">A FilterExpression representing the string to find within the base string</param>
        /// <returns>A FilterExpression representing an invocation of the indexof function</returns>
        public FilterExpression IndexOf(FilterExpression target, FilterExpression toFind)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.IndexOf, target, toFind);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the indexof function.
        /// </summary>
        /// <param name="target">A FilterExpression representing the base string</param>
        /// <param name="toFind">The string to find within the base string</param>
        /// <returns>A FilterExpression representing an invocation of the indexof function</returns>
        public FilterExpression IndexOf(FilterExpression target, string toFind)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.IndexOf, target, FilterExpression.Literal(toFind));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the length function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a string</param>
        /// <returns>A FilterExpression representing an invocation of the length function</returns>
        public FilterExpression Length(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Length, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the minute function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a datetime</param>
        /// <returns>A FilterExpression representing an invocation of the minute function</returns>
        public FilterExpression Minute(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Minute, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the month function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a datetime</param>
        /// <returns>A FilterExpression representing an invocation of the month function</returns>
        public FilterExpression Month(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Month, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="target">A FilterExpression representing the base string</param>
        /// <param name="toFind">A FilterExpression representing the string to find and replace in the base string</param>
        /// <param name="replacement">A FilterExpression representing the replacement string for instances of the found string in the base string</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(FilterExpression target, FilterExpression toFind, FilterExpression replacement)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Replace, target, toFind, replacement);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="target">A FilterExpression representing the base string</param>
        /// <param name="toFind">The string to find and replace in the base string</param>
        /// <param name="replacement">A FilterExpression representing the replacement string for instances of the found string in the base string</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(FilterExpression target, string toFind, FilterExpression replacement)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Replace, target, FilterExpression.Literal(toFind), replacement);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="target">A FilterExpression representing the base string</param>
        /// <param name="toFind">A FilterExpression representing the string to find and replace in the base string</param>
        /// <param name="replacement">The replacement string for instances of the found string in the base string</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(FilterExpression target, FilterExpression toFind, string replacement)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Replace, target, toFind, FilterExpression.Literal(replacement));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="target">A FilterExpression representing the base string</param>
        /// <param name="toFind">The string to be found and replaced in the base string</param>
        /// <param name="replacement">The replacement string for instances of the found string in the base string</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(FilterExpression target, string toFind, string replacement)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Replace, target, FilterExpression.Literal(toFind), FilterExpression.Literal(replacement));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the round function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a numeric value</param>
        /// <returns>A FilterExpression representing an invocation of the round function</returns>
        public FilterExpression Round(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Round, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the second function.        /// </summary>
        /// <param name="expression">A FilterExpression representing a datetime</param>
        /// <returns>A FilterExpression representing an invocation of the second function</returns>
        public FilterExpression Second(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Second, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the startswith function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="subString">A FilterExpression representing the string against which the base string is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the startswith function</returns>
        public FilterExpression StartsWith(FilterExpression wholeString, FilterExpression subString)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.StartsWith, wholeString, subString);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the startswith function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="subString">The string against which the base string is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the startswith function</returns>
        public FilterExpression StartsWith(FilterExpression wholeString, string subString)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.StartsWith, wholeString, FilterExpression.Literal(subString));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="startIndex">A FilterExpression representing the (zero-based) starting index of the substring to extract</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression wholeString, FilterExpression startIndex)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Substring, wholeString, startIndex);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="wholeString">A FilterExpression representing the base string</param>
        /// <param name="startIndex">The (zero-based) starting index of the substring to extract</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression wholeString, int startIndex)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Substring, wholeString, FilterExpression.Literal(startIndex));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the base string</param>
        /// <param name="startIndex">A FilterExpression representing the (zero-based) starting index of the substring to extract</param>
        /// <param name="length">A FilterExpression representing the length of the substring to extract</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression expression, FilterExpression startIndex, FilterExpression length)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Substring, expression, startIndex, length);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the base string</param>
        /// <param name="startIndex">The (zero-based) starting index of the substring to extract</param>
        /// <param name="length">A FilterExpression representing the length of the substring to extract</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression expression, int startIndex, FilterExpression length)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Substring, expression, FilterExpression.Literal(startIndex), length);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the base string</param>
        /// <param name="startIndex">A FilterExpression representing the (zero-based) starting index of the substring to extract</param>
        /// <param name="length">The length of the substring to extract</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression expression, FilterExpression startIndex, int length)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Substring, expression, startIndex, FilterExpression.Literal(length));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the base string</param>
        /// <param name="startIndex">The (zero-based) starting index of the substring to extract</param>
        /// <param name="length">The length of the substring to extract</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression expression, int startIndex, int length)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Substring, expression, FilterExpression.Literal(startIndex), FilterExpression.Literal(length));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the tolower function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the base string</param>
        /// <returns>A FilterExpression representing an invocation of the tolower function</returns>
        public FilterExpression ToLower(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.ToLower, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the toupper function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the base string</param>
        /// <returns>A FilterExpression representing an invocation of the toupper function</returns>
        public FilterExpression ToUpper(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.ToUpper, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the trim function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing the base string</param>
        /// <returns>A FilterExpression representing an invocation of the trim function</returns>
        public FilterExpression Trim(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Trim, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the year function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a datetime</param>
        /// <returns>A FilterExpression representing an invocation of the year function</returns>
        public FilterExpression Year(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Year, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the date function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a datetime</param>
        /// <returns>A FilterExpression representing an invocation of the date function</returns>
        public FilterExpression Date(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Date, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the time function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a datetime</param>
        /// <returns>A FilterExpression representing an invocation of the time function</returns>
        public FilterExpression Time(FilterExpression expression)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Time, expression);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the now function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the now function</returns>
        public FilterExpression Now()
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Now);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the isof function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a property</param>
        /// <param name="type">The type to use with the isof function</param>
        /// <returns>A FilterExpression representing an invocation of the isof function</returns>
        public FilterExpression IsOf(FilterExpression expression, DataSourceSchemaPropertyType type)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.IsOf, expression, FilterExpression.Literal(type));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the cast function.
        /// </summary>
        /// <param name="expression">A FilterExpression representing a property</param>
        /// <param name="type">The type to use with the cast function</param>
        /// <returns>A FilterExpression representing an invocation of the cast function</returns>
        public FilterExpression Cast(FilterExpression expression, DataSourceSchemaPropertyType type)
        {
            return FilterExpression.Function(FilterExpressionFunctionType.Cast, expression, FilterExpression.Literal(type));
        }

        #endregion Methods
    }

    /// <summary>
    /// Represents a notation composed of literals, property references, operatorsm and functions that can be constructed
    /// and applied to yield a value.
    /// </summary>
    [DontHide]
    [TSWidget]
    public abstract class FilterExpression
    {
        #region Fields
        private bool _hasBooleanReturn;
        #endregion Fields

        #region Methods

        /// <summary>
        /// Resolves whether the FilterExpression produces a boolean value.
        /// </summary>
        /// <returns>A value indicating whether the boolean expression produced a boolean value</returns>
        protected abstract bool ResolveHasBooleanReturn();

        /// <summary>
        /// Evaluates the FilterExpression.
        /// </summary>
        /// <param name="item">A data item</param>
        /// <param name="dataProvider">A data provider</param>
        /// <param name="schema">A data schema</param>
        /// <returns>An object (boolean)</returns>
        public abstract object Evaluate(object item, IDataSourceDataProvider dataProvider, IDataSourceSchema schema);

        /// <summary>
        /// Creates an OperationFilterExpression between a referenced property and a value.
        /// </summary>
        /// <param name="propertyName">The name of a referenced property</param>
        /// <param name="op">The type of operation that the OperationFilterExpression performs</param>
        /// <param name="value">The constant value operand of the OperationFilterExpression</param>
        /// <returns>An OperationFilterExpression between a referenced property and a value</returns>
        public static OperationFilterExpression Operation(string propertyName, FilterExpressionOperatorType op, object value)
        {
            return new OperationFilterExpression(propertyName, op, value);
        }

        /// <summary>
        /// Creates an OperationFilterExpression between two FilterExpression instances.
        /// </summary>
        /// <param name="left">The FilterExpression instance representing the left side of the expression</param>
        /// <param name="op">The type of operation that the OperationFilterExpression performs</param>
        /// <param name="right">The FilterExpression instance representing the right side of the expression</param>
        /// <returns>A FilterExpression between two FilterExpression instances</returns>
        public static OperationFilterExpression Operation(FilterExpression left, FilterExpressionOperatorType op, FilterExpression right)
        {
            return new OperationFilterExpression(left, op, right);
        }

        /// <summary>
        /// Creates an OperationFilterExpression between a FilterExpression instance and a referenced property.
        /// </summary>
        /// <param name="propertyName">The name of a referenced property</param>
        /// <param name="op">The type of operation that the OperationFilterExpression performs</param>
        /// <param name="right">The FilterExpression instance representing the right side of the expression</param>
        /// <returns>A FilterExpression instance between a FilterExpression and a referenced property</returns>
        public static OperationFilterExpression Operation(string propertyName, FilterExpressionOperatorType op, FilterExpression right)
        {
            return new OperationFilterExpression(propertyName, op, right);
        }

        /// <summary>
        /// Creates an OperationFilterExpression between a FilterExpression instance and a value.
        /// </summary>
        /// <param name="left">The FilterExpression instance representing the left side of the expression</param>
        /// <param name="op">The type of operation that the OperationFilterExpression performs</param>
        /// <param name="value">The constant value operand of the OperationFilterExpression</param>
        /// <returns>A FilterExpression instance between a referenced property and a FilterExpression</returns>
        public static OperationFilterExpression Operation(FilterExpression left, FilterExpressionOperatorType op, object value)
        {
            return new OperationFilterExpression(left, op, value);
        }

        /// <summary>
        /// Creates a FunctionFilterExpression instance representing an invocation of a built-in function.
        /// </summary>
        /// <param name="func">The built-in function</param>
        /// <param name="args">An optional array of parameters depending on the function that is invoked</param>
        /// <returns>A FunctionFilterExpression instance representing an invocation of a built-in function</returns>
        public static FunctionFilterExpression Function(FilterExpressionFunctionType func, params FilterExpression[] args)
        {
            return new FunctionFilterExpression(func, args);
        }

        /// <summary>
        /// Updates the value indicating whether the FilterExpression returns a boolean. This method is typically
        /// used internally by the FilterExpression class.
        /// </summary>
        protected void UpdateBooleanReturn()
        {
            this._hasBooleanReturn = ResolveHasBooleanReturn();
        }

        /// <summary>
        /// Creates a PropertyReferenceFilterExpression instance.
        /// </summary>
        /// <param name="propertyName">The name of a property to reference</param>
        /// <returns>A PropertyReferenceFilterExpression instance</returns>
        public static PropertyReferenceFilterExpression Property(string propertyName)
        {
            if (propertyName == null)
            {
                return null;
            }

            return new PropertyReferenceFilterExpression() { PropertyReference = propertyName };
        }

        /// <summary>
        /// Creates a LiteralFilterExpression instance that represents a null value.
        /// </summary>
        /// <returns>A LiteralFilterExpression instance that represents a null value</returns>
        public static LiteralFilterExpression NullLiteral()
        {
            return new LiteralFilterExpression();
        }

        /// <summary>
        /// Creates a LiteralFilterExpression instance that represents a constant value.
        /// </summary>
        /// <param name="literal">The object to represent as a constant value</param>
        /// <returns>A LiteralFilterExpression instance that represents a constant value</returns>
        public static LiteralFilterExpression Literal(object literal)
        {
            return new LiteralFilterExpression(literal);
        }

        /// <summary>
        /// Creates a LiteralFilterExpression instance that represents an unquoted value.
        /// </summary>
        /// <param name="literal">The string value</param>
        /// <returns>A LiteralFilterExpression instance that represents an unquoted string</returns>
        public static LiteralFilterExpression UnquotedLiteral(string literal)
        {
            return new LiteralFilterExpression(literal, true);
        }

        /// <summary>
        /// Evaluates the FilterExpression and then coerces the result to a boolean expression.
        /// </summary>
        /// <param name="item">The item for which the FilterExpression is evaluated</param>
        /// <param name="dataProvider">The DataSource's data provider</param>
        /// <param name="schema">The DataSource's schema</param>
        /// <returns>A boolean value returned after the FilterExpression is evaluated</returns>
        public bool Match(object item, IDataSourceDataProvider dataProvider, IDataSourceSchema schema)
        {
            object value = Evaluate(item, dataProvider, schema);
            return ToBoolean(value, dataProvider, schema);
        }

        internal bool ToBoolean(object value, IDataSourceDataProvider dataProvider, IDataSourceSchema schema)
        {
            if (!this._hasBooleanReturn)
            {
                return CoerceBoolean(value, dataProvider, schema);
            }

            return (bool)value;
        }

        private bool CoerceBoolean(object value, IDataSourceDataProvider dataProvider, IDataSourceSchema schema)
        {
            return Convert.ToBoolean(value);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the FilterExpression is a property reference.
        /// </summary>
        public virtual bool IsPropertyReference
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the FilterExpression is an operation between another FilterExpression and a constant value.
        /// </summary>
        public virtual bool IsOperation
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the FilterExpression is a function.
        /// </summary>
        public virtual bool IsFunction
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the FilterExpression is a literal.
        /// </summary>
        public virtual bool IsLiteral
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the FilterExpression is a null expression.
        /// </summary>
        public virtual bool IsNull
        {
            get { return false; }
        }
        #endregion Properties

        #region Operation Shortcut Methods

        /// <summary>
        /// Encloses the FilterExpression in parentheses.
        /// </summary>
        /// <returns>A FilterExpression enclosing the FilterExpression in parentheses</returns>
        public FilterExpression Group()
        {
            return Operation(this, FilterExpressionOperatorType.Grouping, null);
        }

        /// <summary>
        /// Creates a FilterExpression representing a logical conjunction of two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a logical conjunction between two FilterExpressions</returns>
        public FilterExpression And(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.And, right);
        }

        /// <summary>
        /// Creats a FilterExpression representing a logical disjunction of two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a logical disjunction of two FilterExpressions</returns>
        public FilterExpression Or(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Or, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a logical not of one FilterExpression.
        /// </summary>
        /// <returns>A FilterExpression representing a logical not of one FilterExpression</returns>
        public FilterExpression Not()
        {
            return Operation(this, FilterExpressionOperatorType.Not, null);
        }

        /// <summary>
        /// Creates a FilterExpression representing a sum between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a sum between two FilterExpressions</returns>
        public FilterExpression Add(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Add, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a sum between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a sum between a literal value and a FilterExpression</returns>
        public FilterExpression Add(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Add, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a sum between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a sum between two FilterExpressions</returns>
        public FilterExpression Plus(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Add, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a sum between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a sum between a literal value and a FilterExpression</returns>
        public FilterExpression Plus(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Add, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a division between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a division between two FilterExpressions</returns>
        public FilterExpression Divide(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Divide, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a division between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a division between a literal value and a FilterExpression</returns>
        public FilterExpression Divide(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Divide, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a division between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a division between two FilterExpressions</returns>
        public FilterExpression DividedBy(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Divide, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a division between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a division between a literal value and a FilterExpression</returns>
        public FilterExpression DividedBy(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Divide, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing an equality test between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing an equality test between two FilterExpressions</returns>
        public FilterExpression IsEqualTo(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Equal, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing an equality test between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing an equality test between a literal value and a FilterExpression</returns>
        public FilterExpression IsEqualTo(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Equal, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a greater than test between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a greater than test between two FilterExpressions</returns>
        public FilterExpression IsGreaterThan(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.GreaterThan, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a greater than test between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a greater than test between a literal value and a FilterExpression</returns>
        public FilterExpression IsGreaterThan(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.GreaterThan, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a greater than or equal to test between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a greater than or equal to test between two FilterExpressions</returns>
        public FilterExpression IsGreaterThanOrEqualTo(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.GreaterThanOrEqual, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a greater than or equal to test between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a greater than or equal to test between a literal value and a FilterExpression</returns>
        public FilterExpression IsGreaterThanOrEqualTo(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.GreaterThanOrEqual, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a less than test between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a less than test between two FilterExpressions</returns>
        public FilterExpression IsLessThan(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.LessThan, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a less than test between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a less than test between a literal value and a FilterExpression</returns>
        public FilterExpression IsLessThan(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.LessThan, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a less than or equal to test between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a less than or equal to test between two FilterExpressions.</returns>
        public FilterExpression IsLessThanOrEqualTo(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.LessThanOrEqual, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a less than or equal to test between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a less than or equal to test between a literal value and a FilterExpression.</returns>
        public FilterExpression IsLessThanOrEqualTo(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.LessThanOrEqual, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a modulus between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a modulus between two FilterExpressions</returns>
        public FilterExpression Modulo(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Modulo, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a modulus between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a modulus between a literal value and a FilterExpression</returns>
        public FilterExpression Modulo(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Modulo, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a multiplication between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a multiplication between two FilterExpressions</returns>
        public FilterExpression Multiply(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Multiply, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a multiplication between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a multiplication between a literal value and a FilterExpression</returns>
        public FilterExpression Multiply(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Multiply, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a multiplication between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a multiplication between two FilterExpressions</returns>
        public FilterExpression Times(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Multiply, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a multiplication between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a multiplication between a literal value and a FilterExpression</returns>
        public FilterExpression Times(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Multiply, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing an inequality test between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing an inequality test between two FilterExpressions</returns>
        public FilterExpression IsNotEqualTo(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.NotEqual, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing an inequality test between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing an inequality test between a literal value and a FilterExpression</returns>
        public FilterExpression IsNotEqualTo(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.NotEqual, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a subtraction between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a subtraction between two FilterExpressions</returns>
        public FilterExpression Subtract(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Subtract, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a subtraction between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>A FilterExpression representing a subtraction between a literal value and a FilterExpression</returns>
        public FilterExpression Subtract(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Subtract, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing a subtraction between two FilterExpressions.
        /// </summary>
        /// <param name="right">The FilterExpression on the right side of the expression</param>
        /// <returns>A FilterExpression representing a subtraction between two FilterExpressions</returns>
        public FilterExpression Minus(FilterExpression right)
        {
            return Operation(this, FilterExpressionOperatorType.Subtract, right);
        }

        /// <summary>
        /// Creates a FilterExpression representing a subtraction between a literal value and a FilterExpression.
        /// </summary>
        /// <param name="literalValue">The literal value on the right side of the expression</param>
        /// <returns>>A FilterExpression representing a subtraction between a literal value and a FilterExpression</returns>
        public FilterExpression Minus(object literalValue)
        {
            return Operation(this, FilterExpressionOperatorType.Subtract, Literal(literalValue));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the ceiling function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the ceiling function</returns>
        public FilterExpression Ceiling()
        {
            return Function(FilterExpressionFunctionType.Ceiling, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the concatenation function.
        /// </summary>
        /// <param name="toAppend">The FilterExpression that will be appended to this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the concatenation function</returns>
        public FilterExpression Concat(FilterExpression toAppend)
        {
            return Function(FilterExpressionFunctionType.Concat, this, toAppend);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the concatenation function.
        /// </summary>
        /// <param name="toAppend">A string that will be appended to this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the concatenation function</returns>
        public FilterExpression Concat(string toAppend)
        {
            return Function(FilterExpressionFunctionType.Concat, this, Literal(toAppend));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the contains function.
        /// </summary>
        /// <param name="subString">The FilterExpression representing the string contained in this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the contains function</returns>
        public FilterExpression Contains(FilterExpression subString)
        {
            return Function(FilterExpressionFunctionType.Contains, this, subString);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the contains function.
        /// </summary>
        /// <param name="subString">The string contained in this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the contains function</returns>
        public FilterExpression Contains(string subString)
        {
            return Function(FilterExpressionFunctionType.Contains, this, Literal(subString));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the day function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the day function</returns>
        public FilterExpression Day()
        {
            return Function(FilterExpressionFunctionType.Day, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the endswith function.
        /// </summary>
        /// <param name="subString">A FilterExpression representing the string against which the this FilterExpression is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the endswith function</returns>
        public FilterExpression EndsWith(FilterExpression subString)
        {
            return Function(FilterExpressionFunctionType.EndsWith, this, subString);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the endswith function.
        /// </summary>
        /// <param name="subString">The string against which this FilterExpression is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the endswith function</returns>
        public FilterExpression EndsWith(string subString)
        {
            return Function(FilterExpressionFunctionType.EndsWith, this, Literal(subString));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the floor function.
        /// </summary>
        /// <returns>>A FilterExpression representing an invocation of the floor function</returns>
        public FilterExpression Floor()
        {
            return Function(FilterExpressionFunctionType.Floor, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the hour function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the hour function</returns>
        public FilterExpression Hour()
        {
            return Function(FilterExpressionFunctionType.Hour, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the indexof function.
        /// </summary>
        /// <param name="toFind">A FilterExpression representing the string to find within this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the indexof function</returns>
        public FilterExpression IndexOf(FilterExpression toFind)
        {
            return Function(FilterExpressionFunctionType.IndexOf, this, toFind);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the indexof function.
        /// </summary>
        /// <param name="toFind">The string to find within this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the indexof function</returns>
        public FilterExpression IndexOf(string toFind)
        {
            return Function(FilterExpressionFunctionType.IndexOf, this, Literal(toFind));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the length function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the length function</returns>
        public FilterExpression Length()
        {
            return Function(FilterExpressionFunctionType.Length, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the minute function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the minute function</returns>
        public FilterExpression Minute()
        {
            return Function(FilterExpressionFunctionType.Minute, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the month function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the month function</returns>
        public FilterExpression Month()
        {
            return Function(FilterExpressionFunctionType.Month, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="toFind">The string to find and replace in this FilterExpression</param>
        /// <param name="replacement">The string with which to replace all found instances of the found string within this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(FilterExpression toFind, FilterExpression replacement)
        {
            return Function(FilterExpressionFunctionType.Replace, this, toFind, replacement);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="toFind">The string to find and replace in this FilterExpression</param>
        /// <param name="replacement">The FilterExpression representing the string with which to replace all found instances of the found string within this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(string toFind, FilterExpression replacement)
        {
            return Function(FilterExpressionFunctionType.Replace, this, Literal(toFind), replacement);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="toFind">The FilterExpression representing the string to find and replace in this FilterExpression</param>
        /// <param name="replacement">The string with which to replace all found instances of the found string within this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(FilterExpression toFind, string replacement)
        {
            return Function(FilterExpressionFunctionType.Replace, this, toFind, Literal(replacement));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the replace function.
        /// </summary>
        /// <param name="toFind">The string to find and replace in this FilterExpression</param>
        /// <param name="replacement">The string with which to replace all found instances of the found string within this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the replace function</returns>
        public FilterExpression Replace(string toFind, string replacement)
        {
            return Function(FilterExpressionFunctionType.Replace, this, Literal(toFind), Literal(replacement));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the round function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the round function</returns>
        public FilterExpression Round()
        {
            return Function(FilterExpressionFunctionType.Round, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the second function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the second function</returns>
        public FilterExpression Second()
        {
            return Function(FilterExpressionFunctionType.Second, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the startswith function.
        /// </summary>
        /// <param name="subString">The FilterExpression representing the string contained against which this FilterExpression is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the startswith function</returns>
        public FilterExpression StartsWith(FilterExpression subString)
        {
            return Function(FilterExpressionFunctionType.StartsWith, this, subString);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the startswith function.
        /// </summary>
        /// <param name="subString">The string contained against which this FilterExpression is evaluated</param>
        /// <returns>A FilterExpression representing an invocation of the startswith function</returns>
        public FilterExpression StartsWith(string subString)
        {
            return Function(FilterExpressionFunctionType.StartsWith, this, Literal(subString));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="startIndex">A FilterExpression representing the (zero-based) starting index of the substring to extract from this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression startIndex)
        {
            return Function(FilterExpressionFunctionType.Substring, this, startIndex);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="startIndex">A FilterExpression representing the (zero-based) starting index of the substring to extract from this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(int startIndex)
        {
            return Function(FilterExpressionFunctionType.Substring, this, Literal(startIndex));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="startIndex">A FilterExpression representing the (zero-based) starting index of the substring to extract from this FilterExpression</param>
        /// <param name="length">A FilterExpression representing the length of the substring to extract from this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression startIndex, FilterExpression length)
        {
            return Function(FilterExpressionFunctionType.Substring, this, startIndex, length);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="startIndex">The (zero-based) starting index of the substring to extract from this FilterExpression</param>
        /// <param name="length">A FilterExpression representing the length of the substring to extract from this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(int startIndex, FilterExpression length)
        {
            return Function(FilterExpressionFunctionType.Substring, this, Literal(startIndex), length);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="startIndex">A FilterExpression representing the (zero-based) starting index of the substring to extract from this FilterExpression</param>
        /// <param name="length">The length of the substring to extract from this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(FilterExpression startIndex, int length)
        {
            return Function(FilterExpressionFunctionType.Substring, this, startIndex, Literal(length));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the substring function.
        /// </summary>
        /// <param name="startIndex">The (zero-based) starting index of the substring to extract from this FilterExpression</param>
        /// <param name="length">The length of the substring to extract from this FilterExpression</param>
        /// <returns>A FilterExpression representing an invocation of the substring function</returns>
        public FilterExpression Substring(int startIndex, int length)
        {
            return Function(FilterExpressionFunctionType.Substring, this, Literal(startIndex), Literal(length));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the tolower function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the tolower function</returns>
        public FilterExpression ToLower()
        {
            return Function(FilterExpressionFunctionType.ToLower, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the toupper function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the toupper function</returns>
        public FilterExpression ToUpper()
        {
            return Function(FilterExpressionFunctionType.ToUpper, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the trim function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the trim function</returns>
        public FilterExpression Trim()
        {
            return Function(FilterExpressionFunctionType.Trim, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the year function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the year function</returns>
        public FilterExpression Year()
        {
            return Function(FilterExpressionFunctionType.Year, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the date function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the date function</returns>
        public FilterExpression Date()
        {
            return Function(FilterExpressionFunctionType.Date, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the time function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the time function</returns>
        public FilterExpression Time()
        {
            return Function(FilterExpressionFunctionType.Time, this);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the now function.
        /// </summary>
        /// <returns>A FilterExpression representing an invocation of the now function</returns>
        public FilterExpression Now()
        {
            return Function(FilterExpressionFunctionType.Now);
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the isof function.
        /// </summary>
        /// <param name="propertyType">The type to use with the isof function</param>
        /// <returns>A FilterExpression representing an invocation of the isof function</returns>
        public FilterExpression IsOf(DataSourceSchemaPropertyType propertyType)
        {
            return Function(FilterExpressionFunctionType.IsOf, this, Literal(propertyType));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the cast function.
        /// </summary>
        /// <param name="propertyType">The type to use with the cast function</param>
        /// <returns>A FilterExpression representing an invocation of the cast function</returns>
        public FilterExpression Cast(DataSourceSchemaPropertyType propertyType)
        {
            return Function(FilterExpressionFunctionType.Cast, this, Literal(propertyType));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the isof function.
        /// </summary>
        /// <param name="objectType">The name of the type to use with the isof function</param>
        /// <returns>A FilterExpression representing an invocation of the isof function</returns>
        public FilterExpression IsOf(string objectType)
        {
            return Function(FilterExpressionFunctionType.IsOf, this, Literal(objectType));
        }

        /// <summary>
        /// Creates a FilterExpression representing an invocation of the cast function.
        /// </summary>
        /// <param name="objectType">The name of the type to use with the cast function</param>
        /// <returns>A FilterExpression representing an invocation of the cast function</returns>
        public FilterExpression Cast(string objectType)
        {
            return Function(FilterExpressionFunctionType.Cast, this, Literal(objectType));
        }
        #endregion Operation Shortcut Methods
    }
}
