/*
 * Exercises the data series adapter engine, which inspects an items source and proposes chart
 * series with member path hints. Each adapter gets the Providers factory, whose Provider runs the
 * ItemsSource change callback by hand. The tests cover following an observable source,
 * unsubscribing dropped providers, inclusion and exclusion lists, attributes, nested and repeated
 * collections and the default rules. They also cover the analyzer, matcher, series collection and
 * hint types the engine builds on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Charts.DataAdapters;
using Infragistics.Controls.DataSource;
using Xunit;
using Engine = Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapter;

namespace DataVisualization.Tests
{
	public class SeriesTests
	{
		// Plays the wrapper's part: a provider whose ItemsSource callback runs, as WPF would run it.
		internal class Providers : IExternalDataSeriesAdapter
		{
			public IDataSourceLocalDataProvider GetDataProvider(object itemsSource)
			{
				return new Provider { ItemsSource = itemsSource as IEnumerable };
			}
		}

		// Mono's SetValue rejects null, so null clears the value; the callback runs in both cases.
		internal class Provider : DataSourceLocalDataProvider, IDataSourceLocalDataProvider
		{
			public new IEnumerable ItemsSource
			{
				get { return base.ItemsSource; }
				set
				{
					// The previous value is read before the set so that the hand-built change args
					// carry both the old and the new value.
					var old = base.ItemsSource;
					if (value == null)
						ClearValue(ItemsSourceProperty);
					else
						SetValue(ItemsSourceProperty, value);
					ItemsSourceProperty.GetMetadata(typeof(DataSourceLocalDataProvider)).PropertyChangedCallback(
						this, new DependencyPropertyChangedEventArgs(ItemsSourceProperty, old, value));
				}
			}
		}

		internal class Watched : ObservableCollection<Sale>
		{
			/// <summary>
			/// Net subscriber count: each add of a CollectionChanged handler raises it and each
			/// remove lowers it.
			/// </summary>
			public int Listeners;

			public override event NotifyCollectionChangedEventHandler CollectionChanged
			{
				add { Listeners++; base.CollectionChanged += value; }
				remove { Listeners--; base.CollectionChanged -= value; }
			}
		}

		internal static Engine Adapter(IEnumerable items)
		{
			// ExternalObject supplies the factory that wraps an items source in a provider; it is
			// set in the initializer, ahead of the ItemsSource assignment.
			var adapter = new Engine { ExternalObject = new Providers() };
			adapter.ItemsSource = items;
			return adapter;
		}

		public class Sale
		{
			public string Country { get; set; }
			public double Sales { get; set; }
			public double Cost { get; set; }
		}

		private static Sale[] Sales()
		{
			return new[] { new Sale { Country = "A", Sales = 1, Cost = 3 }, new Sale { Country = "B", Sales = 2, Cost = 1 } };
		}

		[Fact]
		public void SuggestsColumnsAndFollowsAnObservableSource()
		{
			var items = new ObservableCollection<Sale>();
			var adapter = Adapter(items);
			// Refresh on the empty collection yields no series; the later Adds, with no further
			// Refresh, are picked up through the collection's change notifications.
			adapter.Refresh();
			Assert.Empty(adapter.DataSeries);

			foreach (var sale in Sales())
				items.Add(sale);

			// Sales and Cost are the numeric properties, giving two series, and the string Country
			// becomes the category axis label.
			var series = adapter.DataSeries.Single(d => d.Title == "Sales");
			Assert.Equal(DataSeriesType.Column, series.SuggestedSeries);
			Assert.Equal(DataSeriesAxisType.Category, series.SuggestedPrimaryAxis);
			Assert.Equal("Country", series.GetMemberPathFor(DataSeriesIntent.AxisLabelValue));
			// Each hint is listed after the suggested series type as {Intent Path = 'x'} followed
			// by a comma.
			Assert.Equal("Column hints:  {PrimarySeriesValue Path = 'Sales'},  {AxisLabelValue Path = 'Country'}, ", string.Format("{0}", series));
			Assert.Equal(2, adapter.DataSeries.Count);
		}

		[Fact]
		public void DroppedProvidersStopListening()
		{
			var items = new Watched();
			var adapter = Adapter(items);
			adapter.Refresh();
			foreach (var sale in Sales())
				items.Add(sale);

			// Exactly one handler is still subscribed after the refresh and both adds, so any
			// provider the engine dropped has removed its handler.
			Assert.Equal(1, items.Listeners);
			Assert.Equal(2, adapter.DataSeries.Count);
		}

		[Fact]
		public void AnEmptyInclusionListKeepsEveryProperty()
		{
			var adapter = Adapter(Sales());
			// An empty inclusion list filters nothing out, so both numeric properties still give
			// series.
			adapter.IncludedProperties = new string[0];
			adapter.Refresh();

			Assert.Equal(2, adapter.DataSeries.Count);
		}

		public class Steered
		{
			public string Country { get; set; }
			[DataSeriesMemberIntent(DataSeriesIntent.PrimarySeriesValue), DataSeriesTitle("Revenue")]
			public double Sales { get; set; }
			public double Cost { get; set; }
		}

		[Fact]
		public void AttributesSteerTheSuggestion()
		{
			var adapter = Adapter(new[] { new Steered { Country = "A", Sales = 1, Cost = 2 }, new Steered { Country = "B", Sales = 3, Cost = 4 } });
			adapter.Refresh();

			// Only one Column suggestion is expected: the attribute makes Sales the primary value
			// and gives it the title Revenue.
			var series = Assert.Single(adapter.DataSeries.Where(d => d.SuggestedSeries == DataSeriesType.Column));
			Assert.Equal("Sales", series.GetMemberPathFor(DataSeriesIntent.PrimarySeriesValue));
			Assert.Equal("Revenue", series.Title);
		}

		[Fact]
		public void NestedCollectionsGetOuterFirstDataPaths()
		{
			// One outer list holding two inner lists, of two sales and of one.
			var nested = new List<List<List<Sale>>> { new List<List<Sale>> { Sales().ToList(), Sales().Take(1).ToList() } };
			var adapter = Adapter(nested);
			adapter.Refresh();

			// DataPath indexes the outermost list first: [0].[1] is the second inner list of the
			// single outer item, while [1].[0] would need a second outer item.
			Assert.Contains(adapter.DataSeries, d => d.DataPath == "[0].[1]");
			Assert.DoesNotContain(adapter.DataSeries, d => d.DataPath == "[1].[0]");
		}

		[Fact]
		public void StringsAndRepeatedSourcesAreNotCollections()
		{
			// Strings are not walked as collections of characters, so an array of strings has no
			// numeric member and yields no series.
			var adapter = Adapter(new[] { "USA", "USA" });
			adapter.Refresh();
			Assert.Empty(adapter.DataSeries);

			var same = Sales().ToList();
			adapter.ItemsSource = new[] { same, same };
			adapter.Refresh();
			// The same list appears twice and each occurrence gives its own Sales and Cost series:
			// 2 x 2 = 4.
			Assert.Equal(4, adapter.DataSeries.Count);
		}

		[Fact]
		public void RulesStartWithTheDefaultsAndUnsupportedTypesAreDropped()
		{
			var engine = new Engine { ExternalObject = new Providers() };
			// The wrapper shares the engine's rule list, which starts with three default rules; a
			// removal through the wrapper shows up in engine.Rules.
			var rules = new DataSeriesAdapterRuleCollection(engine.Rules);
			Assert.Equal(engine.Rules, rules);
			Assert.Equal(3, rules.Count);

			rules.RemoveAt(0);
			Assert.Equal(engine.Rules, rules);

			var adapter = Adapter(Sales());
			// No series survives once only Line is supported, so every suggestion for this data is
			// of another type.
			adapter.SupportedSeriesTypes = new[] { DataSeriesType.Line };
			adapter.Refresh();
			Assert.Empty(adapter.DataSeries);
		}

		public class Titled
		{
			public List<double> Values { get; set; }
			public int[] Arr { get; set; }
			[DataSeriesTitle("Money")]
			public double Price { get; set; }
			public string Name { get; set; }
			public DateTimeOffset When { get; set; }
		}

		private static DataSeriesDataProviderAnalyzer Analyzer(IEnumerable items)
		{
			var adapter = Adapter(items);
			// Excluding Arr leaves Values as the only collection property the analyzer reports.
			adapter.ExcludedProperties = new[] { "Arr" };
			var context = new DataSeriesAdapterRunContext(adapter);
			// The analyzer works on the pushed data source directly; no Refresh runs here.
			context.PushDataSource(new Providers().GetDataProvider(items));
			return context.Analyzer;
		}

		[Fact]
		public void AnalyzerFindsCollectionsDatesAndTitles()
		{
			var items = new[]
			{
				new Titled { Values = new List<double> { 1 }, Arr = new int[0], Price = 1, When = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero) },
				new Titled { Values = new List<double> { 2 }, Price = 2, When = new DateTimeOffset(2020, 1, 2, 0, 0, 0, TimeSpan.Zero) },
			};
			var analyzer = Analyzer(items);

			Assert.Equal(new[] { "Values" }, analyzer.GetAllCollectionProperties());
			// Only Price is numeric: Name is a string and When is a DateTimeOffset, which the date
			// lookup finds instead.
			Assert.Equal(new[] { "Price" }, analyzer.GetAllNumericProperties());
			Assert.Equal("When", analyzer.GetFirstDistinctDateTimeProperty(10));
			Assert.Equal("Money", analyzer.GetTitleString(null, new[] { "Price" }));
			// The DataSeriesTitle attribute on Price still supplies the title when Name is also
			// among the paths.
			Assert.Equal("Money", analyzer.GetTitleString(null, new[] { "Price", "Name" }));
			// Words split before each capital and the first letter is raised; a digit stays with
			// the word before it, and a lower-case word after a separator is left as it is.
			Assert.Equal("Price2 Qty", analyzer.ExpandCamelCasedWords("price2Qty"));
			Assert.Equal("Unit Price - qty", analyzer.ExpandCamelCasedWords("unitPrice - qty"));
			Assert.Equal("Sales - Cost", analyzer.ExpandCamelCasedWords("Sales - Cost"));
		}

		[Fact]
		public void MatcherTakesRegexesAndGlobs()
		{
			// A pattern between slashes, or wrapped in Regex( ) or RegExp( ), is a regular
			// expression; anything else is a glob with * as its wildcard.
			Assert.True(new Matcher("/^Sal/").Match("Sales"));
			Assert.True(new Matcher("Regex(es$)").Match("Sales"));
			Assert.True(new Matcher("RegExp(^C)").Match("Cost"));
			Assert.True(new Matcher("S*s").Match("Sales"));
			Assert.False(new Matcher("S*s").Match("Cost"));
		}

		[Fact]
		public void SeriesListFollowsTheInnerCollectionThroughAReset()
		{
			var inner = new Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesCollection();
			// The public collection wraps the implementation collection and mirrors a Move, and
			// also a Clear followed by an Add.
			var list = new DataSeriesCollection(inner);
			var a = new DataSeries();
			var b = new DataSeries();
			inner.Add(a);
			inner.Add(b);
			inner.Move(0, 1);
			Assert.Equal(new[] { b, a }, list);
			inner.Clear();
			inner.Add(a);
			Assert.Equal(new[] { a }, list);
		}

		[Fact]
		public void HintsCompareByIntentAndPath()
		{
			var series = new DataSeries();
			series.AddMemberPathHint("Sales", DataSeriesIntent.PrimarySeriesValue);
			var other = new DataSeries();
			other.AddMemberPathHint("Sales", DataSeriesIntent.PrimarySeriesValue);

			// Hints compare by value, so a new hint with the same path and intent equals the
			// stored one.
			Assert.Equal(new DataSeriesMemberPathHint { Path = "Sales", Intent = DataSeriesIntent.PrimarySeriesValue }, series.GetMemberPathHintAt(0));
			Assert.True(series.HasMatchingHint(DataSeriesIntent.PrimarySeriesValue));
			Assert.False(series.HasMatchingHint(DataSeriesIntent.AxisLabelValue));
			Assert.Equal("PrimarySeriesValue Path = 'Sales'", string.Format("{0}", series.GetMemberPathHintAt(0)));
		}
	}
}
