/*
 * Tests for filter expressions: their OData text, their evaluation against plain objects, OData
 * literals under another culture, and mapping OData metadata types to CLR types.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using Infragistics.Controls.DataSource;
using Xunit;

namespace DataVisualization.Tests
{
	public class FilterTests
	{
		/// <summary>
		/// Visits the whole tree, then reads the text the visitor has accumulated.
		/// </summary>
		private static string ToOData(FilterExpression filter)
		{
			var visitor = new ODataDataSourceFilterExpressionVisitor();
			visitor.Visit(filter);
			return visitor.ToString();
		}

		[Fact]
		public void ODataTextOfAComparisonAndAStringFunction()
		{
			var f = FilterFactory.Instance;
			var filter = f.And(f.GreaterThan(f.Property("Price"), f.Literal(10)), f.StartsWith(f.Property("Name"), "A"));

			// The expected text shows gt as an infix operator, a single-quoted string literal, and
			// startswith written in call form.
			Assert.Equal("Price gt 10 and startswith(Name, 'A')", ToOData(filter));
		}

		public class Item
		{
			public string Name { get; set; }
			public object Value { get; set; }
		}

		private static bool Matches(FilterExpression filter, Item item)
		{
			// Evaluates the filter on one item through a local data provider, passing null as the
			// third argument.
			return filter.Match(item, new DataSourceLocalDataProvider(), null);
		}

		[Fact]
		public void FilterTreesEvaluateAgainstItems()
		{
			var f = FilterFactory.Instance;
			// Uses the fluent form rather than the factory form. "Abe" has length 3 and passes,
			// "Abel" has length 4 and fails the less-than-4 test, and "Bo" fails StartsWith.
			var filter = FilterExpression.Property("Name").StartsWith("A").And(FilterExpression.Property("Name").Length().IsLessThan(4));
			Assert.True(Matches(filter, new Item { Name = "Abe" }));
			Assert.False(Matches(filter, new Item { Name = "Abel" }));
			Assert.False(Matches(filter, new Item { Name = "Bo" }));
			// "ab" contains no "x", so Not is true and the Or matches even though "y" is absent as
			// well.
			Assert.True(Matches(f.Or(f.Not(f.Contains(f.Property("Name"), "x")), f.Contains(f.Property("Name"), "y")), new Item { Name = "ab" }));
		}

		private static string Matching(FilterExpression filter)
		{
			// All values are doubles, so the comparisons below mix int and double literals against
			// them.
			var items = new[] { new Item { Name = "Apple", Value = 2.5 }, new Item { Name = "avocado", Value = 4.0 }, new Item { Name = "Banana", Value = 0.5 }, new Item { Name = "Axe", Value = 10.0 } };
			return string.Join(",", items.Where(i => Matches(filter, i)).Select(i => i.Name));
		}

		[Fact]
		public void NumbersOfMixedTypesAndNullCompare()
		{
			var price = FilterExpression.Property("Value");
			Assert.Equal("avocado,Axe", Matching(price.IsGreaterThan(3)));
			// Adding 1 gives 3.5, 5.0, 1.5 and 11.0. Only 11.0 is greater than 5.0, and avocado's
			// 5.0 is not greater than 5.0.
			Assert.Equal("Axe", Matching(price.Add(1).IsGreaterThan(5.0)));
			// Every item has a Value, so equality with null matches none. Every item also has a
			// Name, so inequality with null matches all four.
			Assert.Equal("", Matching(price.IsEqualTo(null)));
			Assert.Equal("Apple,avocado,Banana,Axe", Matching(FilterExpression.Property("Name").IsNotEqualTo(null)));
		}

		[Fact]
		public void TimeComparesTheTimeOfDay()
		{
			// Both sides go through Time, so only the time of day is compared.
			var time = FilterExpression.Function(FilterExpressionFunctionType.Time, FilterExpression.Property("Value"))
				.IsEqualTo(FilterExpression.Function(FilterExpressionFunctionType.Time, FilterExpression.Literal(new DateTime(1999, 1, 1, 10, 0, 0))));
			// The date differs but the hour matches, so it matches. The next item has the same
			// date and a different hour, so it fails.
			Assert.True(Matches(time, new Item { Value = new DateTime(2024, 5, 6, 10, 0, 0) }));
			Assert.False(Matches(time, new Item { Value = new DateTime(1999, 1, 1, 11, 0, 0) }));
		}

		[Fact]
		public void IsOfAndCastUseTheirValueAndType()
		{
			var f = FilterFactory.Instance;
			// IsOf by the type name "Int32" accepts a boxed int and rejects the string "5". The
			// StringValue form does the reverse.
			Assert.True(Matches(FilterExpression.Property("Value").IsOf("Int32"), new Item { Value = 5 }));
			Assert.False(Matches(FilterExpression.Property("Value").IsOf("Int32"), new Item { Value = "5" }));
			Assert.True(Matches(f.IsOf(f.Property("Value"), DataSourceSchemaPropertyType.StringValue), new Item { Value = "5" }));
			Assert.False(Matches(f.IsOf(f.Property("Value"), DataSourceSchemaPropertyType.StringValue), new Item { Value = 5 }));
			Assert.Equal(7, f.Cast(f.Property("Value"), DataSourceSchemaPropertyType.IntValue).Evaluate(new Item { Value = 7 }, new DataSourceLocalDataProvider(), null));
			// As asserted here, Cast by the name "String" of an int evaluates to null, and so does
			// any cast of an item whose Value is unset.
			Assert.Null(FilterExpression.Property("Value").Cast("String").Evaluate(new Item { Value = 7 }, new DataSourceLocalDataProvider(), null));
			Assert.Null(FilterExpression.Property("Value").Cast("Int32").Evaluate(new Item(), new DataSourceLocalDataProvider(), null));
		}

		[Fact]
		public void ODataNamesEveryFunction()
		{
			var value = FilterExpression.Property("When");
			Assert.Equal("date(When)", ToOData(FilterExpression.Function(FilterExpressionFunctionType.Date, value)));
			Assert.Equal("time(When)", ToOData(FilterExpression.Function(FilterExpressionFunctionType.Time, value)));
			Assert.Equal("now()", ToOData(FilterExpression.Function(FilterExpressionFunctionType.Now)));
			// Only the prefix is checked, so how the type argument is rendered is left open.
			Assert.StartsWith("isof(When, ", ToOData(value.IsOf("Edm.Int32")));
			Assert.StartsWith("cast(When, ", ToOData(value.Cast("Edm.Int32")));
			// The expected text has no parentheses: add is written before le, and not is written
			// before endswith.
			Assert.Equal("Price add 1 le 2.5 or not endswith(Name, 'z')", ToOData(
				FilterExpression.Property("Price").Add(1).IsLessThanOrEqualTo(2.5).Or(FilterExpression.Property("Name").EndsWith("z").Not())));
		}

		[Fact]
		public void LiteralsKeepTheirODataFormInAnyCulture()
		{
			var emitter = new DefaultODataLiteralEmitter();
			var culture = Thread.CurrentThread.CurrentCulture;
			// fi-FI uses a comma as its decimal separator, so the assertions below show that
			// literals keep the point whatever the thread culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
			try
			{
				Assert.Equal("Price le 2.5", ToOData(FilterExpression.Property("Price").IsLessThanOrEqualTo(2.5)));
				// A UTC DateTime is written as datetime'…' with no zone suffix.
				Assert.Equal("datetime'2020-01-02T03:04:05'", emitter.EmitLiteral(new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), false));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
			// These assertions sit outside the culture switch and check duration literals: zero is
			// PT0S, one day is P1D, and a negative span takes a leading minus while keeping its
			// zero minutes as 0M.
			Assert.Equal("duration'PT0S'", emitter.EmitLiteral(TimeSpan.Zero, false));
			Assert.Equal("duration'P1D'", emitter.EmitLiteral(TimeSpan.FromDays(1), false));
			Assert.Equal("duration'-PT2H0M5S'", emitter.EmitLiteral(-new TimeSpan(2, 0, 5), false));
		}

		[Fact]
		public void MetadataTypesMapToTheirClrTypes()
		{
			var document = new XmlDocument();
			document.LoadXml("<s><EntityType Name='Reading'><Property Name='Level' Type='Edm.Single'/></EntityType></s>");
			// The document has no EntitySet elements, so the schema gets an empty list for them.
			var schema = new Schema("Ns", document.GetElementsByTagName("EntityType"), document.GetElementsByTagName("EntitySet"));
			var properties = schema.Entities["Reading"].Properties;
			Assert.Equal(typeof(float), properties["Level"].Type);
		}
	}
}
