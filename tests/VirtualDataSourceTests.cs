/*
 * Tests the virtual data source engine against a hand-driven page provider and a manually run
 * execution context, so the test decides when pages arrive and when queued work runs. The engine
 * asks PagedProvider for pages, shows placeholders until Deliver calls back with one, and notifies
 * a Recorder of the row ranges that changed. Other tests cover read-ahead while scrolling, key
 * lookup by schema, and section headers and footers from group information. The asynchronous
 * worker's retry and last-page logic is tested through a subclass that fakes its page tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GridODataTest;
using Infragistics.Controls.DataSource;
using Xunit;
using Engine = Infragistics.Controls.DataSource.Implementation.VirtualDataSource;

namespace DataVisualization.Tests
{
	// Plays the caller's virtual data provider: it records page requests, and Deliver sends a page.
	internal class PagedProvider : IDataSourceVirtualDataProvider
	{
		/// <summary>
		/// Total row count, reported with every page and as ActualCount.
		/// </summary>
		public int Rows;
		public ISectionInformation[] Sections;
		public readonly List<int> Requests = new List<int>();
		/// <summary>
		/// One integer column, Id, which is also the primary key.
		/// </summary>
		public IDataSourceSchema Schema = new DefaultDataSourceSchema(new[] { "Id" }, new[] { DataSourceSchemaPropertyType.IntValue }, new[] { "Id" }, new[] { new string[0] });
		/// <summary>
		/// Maps an absolute row index to its item; by default the item is the index itself, so row
		/// i has Id i.
		/// </summary>
		public Func<int, object> Item = i => i;

		private class Page : IDataSourcePage
		{
			public int Index, First, Size;
			public PagedProvider Provider;
			public int Count() { return Size; }
			public object GetItemAtIndex(int index) { return Provider.Item(First + index); }
			/// <summary>
			/// Every value name returns the whole item, which works because the items are the bare
			/// key values.
			/// </summary>
			public object GetItemValueAtIndex(int index, string valueName) { return GetItemAtIndex(index); }
			public int PageIndex() { return Index; }
			public IDataSourceSchema Schema() { return Provider.Schema; }
			public ISectionInformation[] GetGroupInformation() { return Provider.Sections; }
		}

		public void Deliver(int page)
		{
			// With 120 rows and 50 per page, page 2 starts at row 100 and holds 20 rows.
			int first = page * PageSizeRequested;
			PageLoaded(new Page { Index = page, First = first, Size = Math.Min(PageSizeRequested, Rows - first), Provider = this }, Rows, PageSizeRequested);
		}

		/// <summary>
		/// Records each requested page index so that what the engine asked for can be asserted on;
		/// removals take it back out.
		/// </summary>
		public void AddPageRequest(int pageIndex, DataSourcePageRequestPriority priority) { Requests.Add(pageIndex); }
		public void RemovePageRequest(int pageIndex) { Requests.Remove(pageIndex); }
		public void RemoveAllPageRequests() { Requests.Clear(); }
		public void Close() { }
		public DataSourcePageLoadedCallback PageLoaded { get; set; }
		public int PageSizeRequested { get; set; }
		public object GetItemValue(object item, string valueName) { return item; }
		public void QueueAutoRefresh() { }
		public void FlushAutoRefresh() { }
		public void Refresh() { }
		public int IndexOfItem(object item) { return -1; }
		public int IndexOfKey(object[] key) { return -1; }
		public event DataSourceDataProviderSchemaChangedHandler SchemaChanged { add { } remove { } }
		public IDataSourceSchema ActualSchema { get { return Schema; } }
		public IDataSourceExecutionContext ExecutionContext { get; set; }
		public IDataSourceDataProviderUpdateNotifier UpdateNotifier { get; set; }
		public bool DeferAutoRefresh { get; set; }
		public bool IsSortingSupported { get { return false; } }
		public bool IsGroupingSupported { get { return false; } }
		public bool IsFilteringSupported { get { return false; } }
		public SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();
		public SortDescriptionCollection GroupDescriptions { get; } = new SortDescriptionCollection();
		public FilterExpressionCollection FilterExpressions { get; } = new FilterExpressionCollection();
		public string[] PropertiesRequested { get; set; }
		public bool NotifyUsingSourceIndexes { get { return false; } }
		public bool IsItemIndexLookupSupported { get { return false; } }
		public bool IsKeyIndexLookupSupported { get { return false; } }
		public int ActualCount { get { return Rows; } }
		public void NotifySetItem(int index, object oldItem, object newItem) { }
		public void NotifyClearItems() { }
		public void NotifyInsertItem(int index, object newItem) { }
		public void NotifyRemoveItem(int index, object oldItem) { }
	}

	public class VirtualDataSourceTests
	{
		// Plays a sibling's virtual data source that supports grouping.
		private class Grouping : IExternalDataSource
		{
			public bool IsSortingSupportedOverride { get { return false; } }
			public bool IsFilteringSupportedOverride { get { return false; } }
			public bool IsGroupingSupportedOverride { get { return true; } }
		}

		private static void Settle(ManualExecutionContext context)
		{
			// Snapshot and clear first: callbacks can queue more delayed work, which then lands in
			// the emptied list and not in the one being iterated.
			var delayed = context.Delayed.ToList();
			context.Delayed.Clear();
			foreach (var callback in delayed) callback();
			context.Run();
		}

		private static Engine Virtual(PagedProvider provider, ManualExecutionContext context, Action<Engine> setup = null)
		{
			var source = new Engine { ExecutionContext = context, PageSizeRequested = 50 };
			// Setup runs before DataProvider is assigned, so keys, grouping and section flags are
			// in place when the provider attaches; Run then flushes the work queued by attaching.
			if (setup != null)
				setup(source);
			source.DataProvider = provider;
			context.Run();
			return source;
		}

		[Fact]
		public void PagesArriveOnDemandWithPlaceholdersUntilThen()
		{
			var context = new ManualExecutionContext();
			var provider = new PagedProvider { Rows = 120 };
			var source = Virtual(provider, context, s => s.PrimaryKey = new[] { "Id" });
			var recorder = new Recorder();
			source.UpdateNotifier = recorder;
			// Only page 0 is requested at first.
			Assert.Equal(new[] { 0 }, provider.Requests);

			provider.Deliver(0);
			Assert.Equal(120, source.ActualCount);
			Assert.Equal(7, source.GetItemAtIndex(7));
			// Row 60 is on page 1, which was never delivered, so it is a placeholder with a null
			// item.
			Assert.True(source.IsPlaceholderItem(60));
			Assert.Null(source.GetItemAtIndex(60));
			Assert.Contains("range 0..49", recorder.Log);

			source.FirstVisibleIndexRequested = 100;
			source.LastVisibleIndexRequested = 119;
			context.Run();
			// Real time passes before the delayed callbacks run; Settle then runs them and any
			// work they queue.
			Thread.Sleep(350);
			Settle(context);
			// Rows 100..119 fall on page 2.
			Assert.Contains(2, provider.Requests);
			provider.Deliver(2);
			Assert.Equal(119, source.GetItemAtIndex(119));
			Assert.Contains("range 100..119", recorder.Log);
			// Key lookup finds only loaded rows: 110 is on page 2, while 70 is on the undelivered
			// page 1 and gives -1.
			Assert.Equal(110, source.IndexOfKey(new object[] { 110 }));
			Assert.Equal(-1, source.IndexOfKey(new object[] { 70 }));
		}

		[Fact]
		public void KeysAreComparedByTheSchemaThatCameWithAPage()
		{
			var context = new ManualExecutionContext();
			var t0 = new DateTime(2020, 1, 1);
			var provider = new PagedProvider
			{
				Rows = 5,
				Item = i => t0.AddMilliseconds(i),
				Schema = new DefaultDataSourceSchema(new[] { "When" }, new[] { DataSourceSchemaPropertyType.ObjectValue }, new[] { "When" }, new[] { new string[0] }),
			};
			var source = Virtual(provider, context, s => s.PrimaryKey = new[] { "When" });
			provider.Deliver(0);
			// A freshly boxed DateTime equal to row 2's key is found, so keys compare by value
			// through the schema and not by reference.
			Assert.Equal(2, source.IndexOfKey(new object[] { t0.AddMilliseconds(2) }));
		}

		private static List<int> ScrollForward(int rows)
		{
			var context = new ManualExecutionContext();
			var provider = new PagedProvider { Rows = rows };
			var source = Virtual(provider, context);
			provider.Deliver(0);
			// Page 0 covers rows 0..49; showing up to row 59 reaches into page 1.
			source.LastVisibleIndexRequested = 59;
			context.Run();
			// The first visible row moves by 10 after about 100 ms of real time.
			Thread.Sleep(100);
			source.FirstVisibleIndexRequested = 10;
			context.Run();
			return provider.Requests;
		}

		[Fact]
		public void ScrollingForwardFetchesAheadButNotPastTheEnd()
		{
			// rows 10..59 shown and moving down at about 100 rows a second: page 2 is fetched ahead
			Assert.Contains(2, ScrollForward(150));
			// With 100 rows there are only pages 0 and 1, since page 2 would start at row 100, so
			// nothing is fetched past the end.
			Assert.DoesNotContain(2, ScrollForward(100));
		}

		private static List<string> Shape(Engine source)
		{
			return Enumerable.Range(0, source.ActualCount).Select(i =>
			{
				var type = source.GetRowType(i);
				// Data rows show their item and every other row shows its row type name.
				return type == DataSourceRowType.Normal ? source.GetItemAtIndex(i).ToString() : type.ToString();
			}).ToList();
		}

		private static Engine Sectioned(PagedProvider provider, ManualExecutionContext context, bool headersAndFooters)
		{
			return Virtual(provider, context, s =>
			{
				// Grouping reports grouping as supported, which the group description on G relies
				// on.
				s.ExternalDataSource = new Grouping();
				s.PrimaryKey = new[] { "Id" };
				s.GroupDescriptions.Add(new System.ComponentModel.SortDescription("G", System.ComponentModel.ListSortDirection.Ascending));
				s.ShouldEmitSectionHeaders = headersAndFooters;
				s.ShouldEmitSectionFooters = headersAndFooters;
			});
		}

		[Fact]
		public void SectionsFromTheProviderGetHeadersAndFooters()
		{
			var context = new ManualExecutionContext();
			var provider = new PagedProvider
			{
				Rows = 5,
				Sections = new ISectionInformation[]
				{
					new DefaultSectionInformation(0, 2, new[] { "G" }, new object[] { "a" }),
					new DefaultSectionInformation(3, 4, new[] { "G" }, new object[] { "b" }),
				},
			};
			var source = Sectioned(provider, context, true);
			var recorder = new Recorder();
			source.UpdateNotifier = recorder;
			provider.Deliver(0);

			// Two sections of 3 and 2 rows, each with a header and a footer: 5 + 2 x 2 = 9 rows.
			Assert.Equal(9, source.ActualCount);
			Assert.Equal(new[] { "SectionHeader", "0", "1", "2", "SectionFooter", "SectionHeader", "3", "4", "SectionFooter" }, Shape(source));
			// Row 5 is the second section's header; its main value is a dictionary of group
			// values.
			var section = (IDictionary<string, object>)source.GetItemPropertyAtIndex(5, source.GetMainValuePath(DataSourceRowType.SectionHeader));
			Assert.Equal("b", section["G"]);
			// The notified range ends at row 7, the last data row, and leaves out the final footer
			// at row 8.
			Assert.Contains("range 0..7", recorder.Log);
		}

		[Fact]
		public void SectionRowsAreFoundAtTheirRowIndexAndAreNoPlaceholders()
		{
			var context = new ManualExecutionContext();
			var provider = new PagedProvider
			{
				Rows = 10,
				Sections = new ISectionInformation[]
				{
					new DefaultSectionInformation(0, 2, new[] { "G" }, new object[] { "a" }),
					new DefaultSectionInformation(3, 5, new[] { "G" }, new object[] { "b" }),
					new DefaultSectionInformation(6, 9, new[] { "G" }, new object[] { "c" }),
				},
			};
			var source = Sectioned(provider, context, true);
			provider.Deliver(0);

			// Item 8 is at row 13: sections a and b with their headers and footers fill rows 0..9,
			// row 10 is the header of c, and data 6, 7 and 8 follow at rows 11, 12 and 13.
			Assert.Equal(8, source.GetItemAtIndex(13));
			Assert.Equal(13, source.IndexOfItem(8));
			Assert.Equal(13, source.IndexOfKey(new object[] { 8 }));
			// Section rows are known once the page arrives, so the header at row 0 is no
			// placeholder.
			Assert.False(source.IsPlaceholderItem(0));
			Assert.False(source.IsPlaceholderItem(13));
		}

		[Fact]
		public void SectionsWithoutHeadersStartWithData()
		{
			var context = new ManualExecutionContext();
			var provider = new PagedProvider { Rows = 3, Sections = new ISectionInformation[] { new DefaultSectionInformation(0, 2, new[] { "G" }, new object[] { "a" }) } };
			var source = Sectioned(provider, context, false);
			provider.Deliver(0);

			Assert.Equal(new[] { "0", "1", "2" }, Shape(source));
		}

		private class Worker : AsyncVirtualDataSourceProviderWorker
		{
			/// <summary>
			/// The first Failures requests get a faulted task; the post-decrement counts down on
			/// every request.
			/// </summary>
			public int Failures;
			public readonly List<int> Loaded = new List<int>();
			/// <summary>
			/// Signalled after each processed task so the test can wait on the background work.
			/// </summary>
			public readonly ManualResetEventSlim Done = new ManualResetEventSlim();

			// The worker holds its callback and context through weak references: the test holds them here.
			private readonly DataSourcePageLoadedCallback _loaded;
			private readonly ManualExecutionContext _context;

			public Worker(ManualExecutionContext context, DataSourcePageLoadedCallback loaded)
				: base(new AsyncVirtualDataSourceDataProviderWorkerSettings { PageSizeRequested = 10, TimeoutMilliseconds = 100, ExecutionContext = context, PageLoaded = loaded })
			{
				_loaded = loaded;
				_context = context;
			}

			/// <summary>
			/// DoWork runs on a thread-pool task, so the tests call Shutdown when done.
			/// </summary>
			public void Run() { Task.Run(() => DoWork()); }

			protected override void MakeTaskForRequest(AsyncDataSourcePageRequest request, int retryDelay)
			{
				bool fail = Failures-- > 0;
				// Tasks are created already finished, either faulted or with a result of 0, so no
				// real fetch runs.
				request.TaskHolder = new AsyncDataSourcePageTaskHolder { Task = fail ? Task.FromException(new InvalidOperationException()) : Task.FromResult(0) };
				Tasks.Add(request);
			}

			protected override void ProcessCompletedTask(AsyncDataSourcePageTaskHolder task, int retryDelay, int index, AsyncVirtualDataSourceProviderTaskDataHolder taskDataHolder)
			{
				// A faulted task schedules a retry after retryDelay and signals Done without
				// loading anything.
				if (task.Task.IsFaulted)
				{
					RetryIndex(index, retryDelay);
					Done.Set();
					return;
				}
				// Reports 25 rows in all and a page size of 10 through the callback, with no page
				// object.
				PageLoaded(null, 25, 10);
				lock (Loaded) Loaded.Add(index);
				Done.Set();
			}

			/// <summary>
			/// With a retry delay of 40000 ms the retry is dropped, not queued.
			/// </summary>
			public void GiveUp(int index) { RetryIndex(index, 40000); }

			/// <summary>
			/// Sets the total row count first because IsLastPage judges the page against it.
			/// </summary>
			public bool Last(int pageIndex, int count) { ActualCount = count; return IsLastPage(pageIndex); }
		}

		// Made outside the test's frame, so that a collection finds the callback only where the worker holds it.
		private static Worker Counting(ManualExecutionContext context, int[] loadedCount)
		{
			return new Worker(context, (page, count, size) => loadedCount[0] = count) { Failures = 1 };
		}

		[Fact]
		public void WorkerFetchesPagesAndRetriesFailures()
		{
			var context = new ManualExecutionContext();
			var loadedCount = new[] { -1 };
			var worker = Counting(context, loadedCount);
			worker.Run();
			try
			{
				worker.AddPageRequest(3, DataSourcePageRequestPriority.High);
				// The first attempt fails, leaving exactly one delayed retry.
				Assert.True(worker.Done.Wait(5000));
				Assert.Single(context.Delayed);
				worker.Done.Reset();
				// Collecting here checks that the page callback is still reachable through the
				// Worker's own field.
				GC.Collect();
				context.Delayed[0]();
				Assert.True(worker.Done.Wait(5000));
				lock (worker.Loaded) Assert.Equal(new[] { 3 }, worker.Loaded);
				// The callback ran on the retry and reported the 25 rows given by
				// ProcessCompletedTask.
				Assert.Equal(25, loadedCount[0]);
			}
			finally
			{
				// Shutdown in finally stops the background DoWork even when an assertion fails.
				worker.Shutdown();
			}
		}

		[Fact]
		public void WorkerGivesUpAfterTheLongestDelayAndKnowsTheLastPage()
		{
			var context = new ManualExecutionContext();
			var worker = new Worker(context, (page, count, size) => { });
			worker.GiveUp(1);
			Assert.Empty(context.Delayed);

			// With a page size of 10, 20 rows make pages 0 and 1, so page 1 is last; 25 rows add a
			// partial page 2, which is last, and page 1 no longer is.
			Assert.True(worker.Last(1, 20));
			Assert.True(worker.Last(2, 25));
			Assert.False(worker.Last(1, 25));
			worker.Shutdown();
		}
	}
}
