/*
 * Tests for the syncable observable collections and the LRU cache. The sync tests pair two
 * collections through SyncTarget and check that the two contents match after adds, removes and
 * moves. They also check that pairing stops once SyncTarget is cleared. The cache test checks
 * eviction order, shrinking MaxItems and clearing.
 */
using System.Linq;
using Infragistics.Controls;
using Xunit;

namespace DataVisualization.Tests
{
	public class CollectionTests
	{
		[Fact]
		public void SyncableCollectionsKeepInStep()
		{
			var a = new SyncableObservableCollection<string> { "x", "y" };
			var b = new SyncableObservableCollection<string> { "z" };
			// Setting SyncTarget merges the two collections, so both end up holding the union x,
			// y, z. Only their sorted order is asserted.
			a.SyncTarget = b;
			Assert.Equal(a, b);
			Assert.Equal(new[] { "x", "y", "z" }, a.OrderBy(s => s));

			a.Add("w");
			b.Remove("x");
			Assert.Equal(a, b);
			Assert.Contains("w", b);
			Assert.DoesNotContain("x", a);

			// Clearing SyncTarget detaches the pair, so later adds stay on one side.
			a.SyncTarget = null;
			a.Add("v");
			Assert.DoesNotContain("v", b);
		}

		[Fact]
		public void SyncableCollectionsOfTwoTypesKeepMatchingItems()
		{
			var numbers = new SyncableObservableCollection<int, string> { 1, 2 };
			numbers.Compare = (n, s) => n.ToString() == s;
			numbers.CreateTo = n => n.ToString();
			numbers.CreateFrom = int.Parse;
			// Building the string with new string gives an instance distinct from any literal, so
			// Assert.Same at the end proves that the existing matching item is kept rather than
			// replaced by one made with CreateTo.
			var first = new string('1', 1);
			var text = new SyncableObservableCollection<string> { first, "2" };
			numbers.SyncTarget = text;
			Assert.Equal(new[] { "1", "2" }, text);
			Assert.Same(first, text[0]);
		}

		[Fact]
		public void SyncableCollectionsShareMoves()
		{
			var a = new SyncableObservableCollection<string> { "w", "x", "y", "z" };
			var b = new SyncableObservableCollection<string>();
			a.SyncTarget = b;
			a.Move(0, 3);
			Assert.Equal(new[] { "x", "y", "z", "w" }, b);
			a.RemoveAt(0);
			Assert.Equal(a, b);
		}

		[Fact]
		public void LruCacheEvictsTheLeastRecentlyUsed()
		{
			var cache = new LRUCache<string, int>(2);
			cache["a"] = 1;
			cache["b"] = 2;
			Assert.Equal(1, cache["a"]);
			cache["c"] = 3;
			Assert.False(cache.ContainsKey("b"));
			Assert.True(cache.ContainsKey("a"));

			cache.MaxItems = 1;
			// Lowering MaxItems to 1 evicts down to the most recent key. RemovedList runs parallel
			// to KeyList and marks the slots that no longer count.
			Assert.Equal(new[] { "c" }, cache.InnerCache.KeyList.Where((k, i) => !cache.InnerCache.RemovedList[i]));
			cache.Clear();
			Assert.Equal(0, cache.Count);
			// After Clear, reading a missing key gives the default 0.
			Assert.Equal(0, cache["c"]);
		}
	}
}
