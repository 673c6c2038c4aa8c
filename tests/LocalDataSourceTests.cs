/*
 * Tests for the local data source engine. A manual execution context lets each test decide when
 * queued work runs, and a recorder logs the change notices the engine sends its consumer. The
 * tests cover schema inference, sorting, filtering, key lookup, grouping with headers and footers,
 * sticky rows, pinning, passing source changes on, and deferred refreshes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using Infragistics.Controls.DataSource;
using Xunit;
using Engine = Infragistics.Controls.DataSource.Implementation.LocalDataSource;

namespace DataVisualization.Tests
{
	// Plays the caller's execution context: queued actions wait for Run.
	internal class ManualExecutionContext : IDataSourceExecutionContext
	{
		/// <summary>
		/// Actions wait here until Run. Delayed actions are kept but this context never runs them.
		/// </summary>
		public readonly List<DataSourceExecutionContextExecuteCallback> Queued = new List<DataSourceExecutionContextExecuteCallback>();
		public readonly List<DataSourceExecutionContextExecuteCallback> Delayed = new List<DataSourceExecutionContextExecuteCallback>();
		/// <summary>
		/// Runs the callback at once, on the caller's thread.
		/// </summary>
		public void Execute(DataSourceExecutionContextExecuteCallback callback) { callback(); }
		public void EnqueueAction(DataSourceExecutionContextExecuteCallback callback) { Queued.Add(callback); }
		public void ExecuteDelayed(DataSourceExecutionContextExecuteCallback callback, int delayMilliseconds) { Delayed.Add(callback); }
		public void Run()
		{
			// The list is copied and cleared before running, so callbacks that enqueue more work
			// wait for the next Run.
			var queued = Queued.ToList();
			Queued.Clear();
			foreach (var callback in queued) callback();
		}
	}

	// Plays the consumer of a data source.
	internal class Recorder : IDataSourceUpdateNotifier
	{
		/// <summary>
		/// Entries are kept in call order, so tests can compare the exact sequence of notices.
		/// </summary>
		public readonly List<string> Log = new List<string>();
		public void RangeActualized(int startIndex, int endIndex) { Log.Add("range " + startIndex + ".." + endIndex); }
		public void NotifySetItem(int index, object oldItem, object newItem) { Log.Add("set " + index); }
		public void NotifyClearItems() { Log.Add("clear"); }
		public void NotifyInsertItem(int index, object newItem) { Log.Add("insert " + index); }
		public void NotifyRemoveItem(int index, object oldItem) { Log.Add("remove " + index); }
	}

	public class LocalDataSourceTests
	{
		public class Row
		{
			public int Id { get; set; }
			/// <summary>
			/// Price carries the Money intent, which the schema test finds at property index 1.
			/// </summary>
			[DataIntent("Money")]
			public double Price { get; set; }
			public string Group { get; set; }
			/// <summary>
			/// Version compares by component, so 1.10 sorts after 1.9 even though it would sort
			/// before it as text.
			/// </summary>
			public Version Version { get; set; }
			/// <summary>
			/// Label is a field, not a property, yet the schema test expects it among the property
			/// names.
			/// </summary>
			public string Label;
		}

		private static Row[] Rows()
		{
			// Ids 1 and 3 tie on Price 5. Groups split a = {2,3} and b = {1,4}.
			return new[]
			{
				new Row { Id = 1, Price = 5, Group = "b", Version = new Version(1, 10), Label = "one" },
				new Row { Id = 2, Price = 3, Group = "a", Version = new Version(1, 2), Label = "two" },
				new Row { Id = 3, Price = 5, Group = "a", Version = new Version(1, 9), Label = "three" },
				new Row { Id = 4, Price = 1, Group = "b", Version = new Version(1, 1), Label = "four" },
			};
		}

		// Builds the engine with a local provider, doing WPF's part for the provider's ItemsSource.
		internal static Engine Local(IEnumerable items, Action<Engine> setup = null, ManualExecutionContext context = null)
		{
			// setup runs before ItemsSource and the provider are set, so sort, filter and group
			// settings are already in place for the first read.
			context = context ?? new ManualExecutionContext();
			var source = new Engine { ExecutionContext = context };
			if (setup != null)
				setup(source);
			source.ItemsSource = items;
			var provider = new DataSourceLocalDataProvider();
			source.DataProvider = provider;
			// The callback gets null as the old value and the items as the new value.
			DataSourceLocalDataProvider.ItemsSourceProperty.GetMetadata(typeof(DataSourceLocalDataProvider)).PropertyChangedCallback(
				provider, new DependencyPropertyChangedEventArgs(DataSourceLocalDataProvider.ItemsSourceProperty, null, items));
			// Run flushes the work queued during setup, and Refresh then builds the view.
			context.Run();
			source.Refresh();
			return source;
		}

		private static List<object> Column(Engine source, string name)
		{
			// Reads one property across all shown rows, in view order.
			return Enumerable.Range(0, source.ActualCount).Select(i => source.GetItemPropertyAtIndex(i, name)).ToList();
		}

		[Fact]
		public void ShowsItemsAsATableWithAnInferredSchema()
		{
			var source = Local(Rows());
			Assert.Equal(4, source.ActualCount);
			// The names follow declaration order, with the field Label last.
			Assert.Equal(new[] { "Id", "Price", "Group", "Version", "Label" }, source.ActualSchema.PropertyNames);
			Assert.Contains("Money", source.ActualSchema.PropertyDataIntents[1]);
			Assert.Equal("three", source.GetItemPropertyAtIndex(2, "Label"));

			var dictionaries = Local(new[] { new Dictionary<string, object> { { "Name", "x" }, { "Size", 2 } } });
			// Dictionary keys and DataTable columns appear as bracketed names, and values are read
			// through those names.
			Assert.Equal(new[] { "[Name]", "[Size]" }, dictionaries.ActualSchema.PropertyNames);
			Assert.Equal(2, dictionaries.GetItemPropertyAtIndex(0, "[Size]"));

			var table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add("y");
			var rows = Local(table.DefaultView);
			Assert.Equal(new[] { "[Name]" }, rows.ActualSchema.PropertyNames);
			Assert.Equal("y", rows.GetItemPropertyAtIndex(0, "[Name]"));
		}

		[Fact]
		public void SortsByOneOrMoreProperties()
		{
			var source = Local(Rows(), s =>
			{
				s.SortDescriptions.Add(new SortDescription("Price", ListSortDirection.Descending));
				s.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
			});
			// Price descending, then Id ascending: 5 (Id 1), 5 (Id 3), 3 (Id 2), 1 (Id 4).
			Assert.Equal(new object[] { 1, 3, 2, 4 }, Column(source, "Id"));

			var versions = Local(Rows(), s => s.SortDescriptions.Add(new SortDescription("Version", ListSortDirection.Ascending)));
			// Version ascending gives 1.1, 1.2, 1.9, 1.10, which is Ids 4, 2, 3, 1.
			Assert.Equal(new object[] { 4, 2, 3, 1 }, Column(versions, "Id"));

			var dictionaries = Local(new[] { 3, 1, 2 }.Select(i => new Dictionary<string, object> { { "N", i } }).ToList(),
				s => s.SortDescriptions.Add(new SortDescription("[N]", ListSortDirection.Ascending)));
			Assert.Equal(new object[] { 1, 2, 3 }, Column(dictionaries, "[N]"));
		}

		[Fact]
		public void FiltersAndFindsOnlyShownRows()
		{
			var f = FilterFactory.Instance;
			var source = Local(Rows(), s =>
			{
				s.PrimaryKey = new[] { "Id" };
				s.FilterExpressions.Add(f.Property("Price").IsGreaterThan(2.0));
			});
			// Id 4 has Price 1, so the filter hides it.
			Assert.Equal(new object[] { 1, 2, 3 }, Column(source, "Id"));
			Assert.Equal(1, source.IndexOfKey(new object[] { 2 }));
			// A key whose row is filtered out gives -1, the same as a key that is absent like 9.
			Assert.Equal(-1, source.IndexOfKey(new object[] { 4 }));
			Assert.Equal(-1, source.IndexOfKey(new object[] { 9 }));
			Assert.Equal(2, source.IndexOfItem(source.GetItemAtIndex(2)));
			// A new Row that is not in the source gives -1.
			Assert.Equal(-1, source.IndexOfItem(new Row()));
		}

		private static List<string> Shape(Engine source)
		{
			// Normal rows are shown by their Id, and other rows by the name of their row type.
			return Enumerable.Range(0, source.ActualCount).Select(i =>
				source.GetRowType(i) == DataSourceRowType.Normal ? source.GetItemPropertyAtIndex(i, "Id").ToString() : source.GetRowType(i).ToString()).ToList();
		}

		[Fact]
		public void GroupsIntoSectionsWithTheChosenHeadersAndFooters()
		{
			Action<Engine> byGroup = s => s.GroupDescriptions.Add(new SortDescription("Group", ListSortDirection.Ascending));
			var both = Local(Rows(), s => { byGroup(s); s.ShouldEmitSectionHeaders = true; s.ShouldEmitSectionFooters = true; });
			// Group a holds Ids 2 and 3, and group b holds 1 and 4. Within each group the rows
			// keep their source order.
			Assert.Equal(new[] { "SectionHeader", "2", "3", "SectionFooter", "SectionHeader", "1", "4", "SectionFooter" }, Shape(both));
			// The first two sticky rows are the header at 0 and the footer at 3.
			Assert.Equal(new[] { 0, 3 }, both.GetStickyRows().Take(2));
			Assert.True(both.IsExclusivelySticky(0));
			// The header at 0 outranks the data row at 1.
			Assert.True(both.GetStickyRowPriority(0) > both.GetStickyRowPriority(1));
			// A header row reads the value of its group.
			Assert.Equal("a", both.GetItemPropertyAtIndex(0, "Group"));
			Assert.True(both.IsRowSpanning(both.GetRowType(3)));
			Assert.NotNull(both.GetMainValuePath(DataSourceRowType.SectionHeader));

			var none = Local(Rows(), s => { byGroup(s); s.ShouldEmitSectionHeaders = false; s.ShouldEmitSectionFooters = false; });
			Assert.Equal(new[] { "2", "3", "1", "4" }, Shape(none));

			var footers = Local(Rows(), s => { byGroup(s); s.ShouldEmitSectionHeaders = false; s.ShouldEmitSectionFooters = true; });
			Assert.Equal(new[] { "2", "3", "SectionFooter", "1", "4", "SectionFooter" }, Shape(footers));
		}

		private static ObservableCollection<Row> ThreeGroups()
		{
			// The fifth row opens a third group, c. Its other properties keep their defaults.
			return new ObservableCollection<Row>(Rows()) { new Row { Id = 5, Group = "c" } };
		}

		private static Engine Grouped(IEnumerable items, Action<Engine> setup = null)
		{
			return Local(items, s =>
			{
				s.GroupDescriptions.Add(new SortDescription("Group", ListSortDirection.Ascending));
				if (setup != null)
					setup(s);
			});
		}

		[Fact]
		public void StickyRowsFollowLayoutChanges()
		{
			var items = ThreeGroups();
			var source = Grouped(items, s => s.ShouldEmitSectionFooters = true);
			source.LastVisibleIndexRequested = source.ActualCount - 1;
			// The rows are H0, 2, 3, F3, H4, 1, 4, F7, H8, 5, F10, so the sticky rows are the
			// headers and footers at 0, 3, 4, 7, 8 and 10.
			Assert.Equal(new[] { 0, 3, 4, 7, 8, 10 }, source.GetStickyRows());

			source.ShouldEmitSectionFooters = false;
			((ManualExecutionContext)source.ExecutionContext).Run();
			source.LastVisibleIndexRequested = source.ActualCount - 1;
			// With no footers the rows are H0, 2, 3, H3, 1, 4, H6, 5.
			Assert.Equal(new[] { 0, 3, 6 }, source.GetStickyRows());

			// This add takes effect with no Run. Group a grows to three rows, pushing the later
			// headers to 4 and 7.
			items.Add(new Row { Id = 6, Group = "a" });
			source.LastVisibleIndexRequested = source.ActualCount - 1;
			Assert.Equal(new[] { 0, 4, 7 }, source.GetStickyRows());
		}

		[Fact]
		public void PinsInAGroupedViewAfterALatePrimaryKey()
		{
			var source = Grouped(Rows());
			var recorder = new Recorder();
			source.UpdateNotifier = recorder;
			// The key is set only after the grouped view exists. The shifted copy of Id 4 enters
			// at index 4, right after group b's header, and is sent as a single insert.
			source.PrimaryKey = new[] { "Id" };
			source.PinRow(new object[] { 4 });

			Assert.Equal(new[] { "insert 4" }, recorder.Log);
			Assert.Equal(DataSourceRowType.ShiftedRow, source.GetRowType(4));
			Assert.Equal(4, source.GetItemPropertyAtIndex(4, "Id"));
		}

		[Fact]
		public void GroupedViewsTakeInsertsOnHeadersAndIntoEmptyViews()
		{
			var items = ThreeGroups();
			var source = Grouped(items);
			var recorder = new Recorder();
			source.UpdateNotifier = recorder;
			items.Add(new Row { Id = 7, Group = "b" });
			// Id 7 joins group b right after its header, ahead of Ids 1 and 4, and is sent as one
			// insert at 4.
			Assert.Equal(new[] { "insert 4" }, recorder.Log);
			Assert.Equal(new[] { "SectionHeader", "2", "3", "SectionHeader", "7", "1", "4", "SectionHeader", "5" }, Shape(source));

			items.Clear();
			items.Add(new Row { Id = 8, Group = "z" });
			// After the Clear, the new group z is the only section, and its header reads "z".
			Assert.Equal(new[] { "SectionHeader", "8" }, Shape(source));
			Assert.Equal("z", source.GetItemPropertyAtIndex(0, "Group"));

			var empty = new ObservableCollection<Row>();
			// The view is built over an empty collection, so its first section comes from the
			// later add.
			var started = Grouped(empty);
			empty.Add(new Row { Id = 8, Group = "z" });
			Assert.Equal(new[] { "SectionHeader", "8" }, Shape(started));

			items = new ObservableCollection<Row>(Rows());
			var pinned = Local(items, s =>
			{
				s.PrimaryKey = new[] { "Id" };
				s.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
			});
			// The pin is by key, so it outlives the Clear. The new row with Id 4 then shows both
			// as a shifted row and as a normal row.
			pinned.PinRow(new object[] { 4 });
			items.Clear();
			items.Add(new Row { Id = 4 });
			Assert.Equal(new[] { "ShiftedRow", "4" }, Shape(pinned));
		}

		[Fact]
		public void RemovingAWholeGroupLeavesTheLaterSectionsFindable()
		{
			var items = ThreeGroups();
			var source = Grouped(items, s => s.ShouldEmitSectionFooters = true);
			var recorder = new Recorder();
			source.UpdateNotifier = recorder;
			// Starting from H0, 2, 3, F3, H4, 1, 4, F7, H8, 5, F10: Id 1 goes at 5 and Id 4 then
			// goes at 5. Group b's header and footer, now both at 4, go next. Id 5 then goes at 5,
			// and c's header and footer go at 4.
			foreach (int id in new[] { 1, 4, 5 })
				items.Remove(items.First(r => r.Id == id));
			Assert.Equal(new[] { "SectionHeader", "2", "3", "SectionFooter" }, Shape(source));
			Assert.Equal(new[] { "remove 5", "remove 5", "remove 4", "remove 4", "remove 5", "remove 4", "remove 4" }, recorder.Log);
		}

		[Fact]
		public void PinsAndUnpinsRowsByKey()
		{
			var source = Local(Rows(), s =>
			{
				s.PrimaryKey = new[] { "Id" };
				s.ShouldEmitShiftedRows = true;
				s.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
			});
			source.PinRow(new object[] { 3 });
			Assert.Equal(5, source.ActualCount);
			Assert.Equal(DataSourceRowType.ShiftedRow, source.GetRowType(0));
			Assert.True(source.IsRowPinned(0));
			Assert.True(source.IsRowPinned(3));
			Assert.False(source.IsRowPinned(1));

			source.PinRow(new object[] { 42 });
			source.UnpinRow(new object[] { 42 });

			source.ClearPinnedRows();
			Assert.Equal(4, source.ActualCount);
			Assert.False(source.IsRowPinned(2));
		}

		[Fact]
		public void PassesSourceChangesToTheConsumer()
		{
			var items = new ObservableCollection<Row>(Rows());
			int schemaChanges = 0;
			// Schema changes are counted from setup onward, so building the view itself must raise
			// SchemaChanged.
			var source = Local(items, s => s.SchemaChanged += (o, e) => schemaChanges++);
			Assert.True(schemaChanges > 0);
			var recorder = new Recorder();
			source.UpdateNotifier = recorder;

			items.Add(new Row { Id = 5 });
			items.RemoveAt(0);
			items[0] = new Row { Id = 6 };
			// The append of a fifth row is sent as insert 4. The count is 4 + 1 - 1 = 4.
			Assert.Equal(new[] { "insert 4", "remove 0", "set 0" }, recorder.Log);
			Assert.Equal(4, source.ActualCount);

			var sorted = Local(items = new ObservableCollection<Row>(Rows()), s => s.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Descending)));
			sorted.UpdateNotifier = recorder = new Recorder();
			items.Clear();
			// Clearing a sorted view is passed on as one clear, not as one remove per row.
			Assert.Equal(new[] { "clear" }, recorder.Log);
			Assert.Equal(0, sorted.ActualCount);
		}

		// An observable source that is no list.
		private class Feed : IEnumerable, INotifyCollectionChanged
		{
			public readonly List<Row> Items = Rows().ToList();
			public event NotifyCollectionChangedEventHandler CollectionChanged;
			public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
			/// <summary>
			/// A Reset carries no items, and Feed has no indexer, so the engine can only enumerate
			/// the source again.
			/// </summary>
			public void Reset() { CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)); }
		}

		[Fact]
		public void AResetOfAnObservableSourceThatIsNoListRereadsIt()
		{
			var feed = new Feed();
			var source = Local(feed);
			// This removal raises no event. Only the Reset that follows tells the engine.
			feed.Items.RemoveAt(0);
			feed.Reset();
			((ManualExecutionContext)source.ExecutionContext).Run();
			Assert.Equal(3, source.ActualCount);
			// After rereading, three rows remain and the first is Id 2.
			Assert.Equal(2, source.GetItemPropertyAtIndex(0, "Id"));
		}

		[Fact]
		public void RefreshesAreQueuedDeferredAndFlushedThroughTheContext()
		{
			var context = new ManualExecutionContext();
			var source = Local(Rows(), null, context);
			// This extra Run drains anything still queued from building the view.
			context.Run();

			source.SortDescriptions.Add(new SortDescription("Price", ListSortDirection.Ascending));
			// The new sort waits in the queue, so Id 1 stays first until Run applies the Price
			// order, which puts Id 4 (Price 1) first.
			Assert.Equal(1, source.GetItemPropertyAtIndex(0, "Id"));
			Assert.NotEmpty(context.Queued);
			context.Run();
			Assert.Equal(4, source.GetItemPropertyAtIndex(0, "Id"));

			source.DeferAutoRefresh = true;
			source.SortDescriptions.Clear();
			// While DeferAutoRefresh is on, Run leaves the old sort order in place.
			context.Run();
			Assert.Equal(4, source.GetItemPropertyAtIndex(0, "Id"));
			source.DeferAutoRefresh = false;
			source.QueueAutoRefresh();
			// Queue followed by Flush applies the cleared sort at once, so the source order
			// returns with Id 1 first.
			source.FlushAutoRefresh();
			Assert.Equal(1, source.GetItemPropertyAtIndex(0, "Id"));
		}
	}
}
