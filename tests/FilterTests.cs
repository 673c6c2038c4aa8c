using Infragistics.Controls.DataSource;
using Xunit;

namespace DataVisualization.Tests
{
	public class FilterTests
	{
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

			Assert.Equal("Price gt 10 and startswith(Name, 'A')", ToOData(filter));
		}
	}
}
