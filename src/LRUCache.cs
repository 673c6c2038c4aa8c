/*
 * Keeps up to a fixed number of key/value pairs and evicts the least recently used one whenever
 * that limit is exceeded. Each entry is held twice: in a dictionary keyed by TKey for lookup, and
 * in a linked list ordered from most recently used (first) to least recently used (last). Every
 * entry stores its own list node, so it can be moved or removed without searching the list.
 * Reading a key through the indexer, or overwriting it, moves the entry to the front, and eviction
 * always takes from the back.
 */
using System.Collections.Generic;

/// <summary>
/// Very simple implementation of a least recently used caching object with a fixed size.
/// </summary>
public class LRUCache<TKey, TValue>
{
    private int _maxItems;
    /// <summary>
    /// Front is the most recently used entry and back is the next to be evicted; it always holds
    /// exactly the items in _cache.
    /// </summary>
    private LinkedList<LRUCacheItem<TKey, TValue>> _usedOrder = new LinkedList<LRUCacheItem<TKey, TValue>>();
    private Infragistics.FastIterationDictionary<TKey, LRUCacheItem<TKey, TValue>> _cache;
    public LRUCache(int maxItems) : this(maxItems, null) { }
    public LRUCache(int maxItems, IEqualityComparer<TKey> comparer)
    {
        _cache = new Infragistics.FastIterationDictionary<TKey, LRUCacheItem<TKey, TValue>>(comparer);
        _maxItems = maxItems;
    }

    public int MaxItems
    {
        get
        {
            return _maxItems;
        }
        set
        {
            _maxItems = value;
            // Shrinking the limit evicts from the back until the count fits, so setting 0 empties
            // the cache.
            while (_cache.Count > _maxItems)
                Remove(_usedOrder.Last.Value.Key);
        }
    }

    public Infragistics.FastIterationDictionary<TKey, LRUCacheItem<TKey, TValue>> InnerCache
    {
        get { return _cache; }
    }

    public bool ContainsKey(TKey key)
    {
        return _cache.ContainsKey(key);
    }
    public TValue this[TKey key]
    {
        get
        {
            // A missing key returns default(TValue) without inserting anything, so only
            // ContainsKey tells a stored default apart from an absent key.
            if (!_cache.ContainsKey(key))
                return default(TValue);
            var item = _cache[key];
            var node = item.Node;
            _usedOrder.Remove(node);
            // AddFirst creates a new node, so item.Node must be reassigned or a later Remove would
            // target the detached old node.
            _usedOrder.AddFirst(node.Value);
            item.Node = _usedOrder.First;
            return item.Value;
        }
        set
        {
            if (!_cache.ContainsKey(key))
            {
                var item = new LRUCacheItem<TKey, TValue>() { Value = value, Key = key };
                _usedOrder.AddFirst(item);
                item.Node = _usedOrder.First;
                _cache.Add(key, item);
            }
            else
            {
                // The read is done only for its side effect of moving the entry to the front.
                var current = this[key]; // used, move to front.
                _cache[key].Value = value;
            }
            // With a limit of 2 holding A then B (B most recent), adding C puts C first, the count
            // reaches 3, and A is evicted from the back.
            while (_cache.Count > _maxItems)
                Remove(_usedOrder.Last.Value.Key);
        }
    }

    public void Remove(TKey key)
    {
        if (!_cache.ContainsKey(key))
            return;
        var item = _cache[key];
        _usedOrder.Remove(item.Node);
        _cache.Remove(item.Key);
    }

    public void Clear()
    {
        _cache.Clear();
        // The list is replaced rather than cleared, and the dictionary is emptied as well, so the
        // two stay in step.
        _usedOrder = new LinkedList<LRUCacheItem<TKey, TValue>>();
    }

    public int Count
    {
        get
        {
            return _cache.Count;
        }
    }
}

public class LRUCacheItem<TKey, TValue>
{
    public TKey Key { get; set; }
    public TValue Value { get; set; }
    /// <summary>
    /// Links the item back to its list node so reordering and removal run in constant time.
    /// </summary>
    public LinkedListNode<LRUCacheItem<TKey, TValue>> Node { get; set; }
}
