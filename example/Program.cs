using System;
using Infragistics.Controls.DataSource;

namespace Example
{
	internal static class Program
	{
		// Builds "Price greater than 10 and Name starts with A" and prints its OData $filter text.
		private static void Main()
		{
			FilterFactory f = FilterFactory.Instance;
			FilterExpression filter = f.And(
				f.GreaterThan(f.Property("Price"), f.Literal(10)),
				f.StartsWith(f.Property("Name"), "A"));

			ODataDataSourceFilterExpressionVisitor visitor = new ODataDataSourceFilterExpressionVisitor();
			visitor.Visit(filter);
			Console.WriteLine(visitor.ToString());
		}
	}
}
