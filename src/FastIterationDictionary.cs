/*
 * A dictionary whose keys and values also stand in parallel lists that callers can walk by index.
 * A removed entry keeps its slot, flagged in RemovedList, so walkers skip it; the lists are
 * compacted once the removed slots outnumber the live ones.
 */
using System.Collections.Generic;

namespace Infragistics
{
	public class FastIterationDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, int> _slots;
		private readonly List<TKey> _keys = new List<TKey>();
		private readonly List<TValue> _values = new List<TValue>();
		private readonly List<bool> _removed = new List<bool>();

		public FastIterationDictionary()
			: this(null)
		{
		}

		public FastIterationDictionary(IEqualityComparer<TKey> comparer)
		{
			_slots = comparer != null ? new Dictionary<TKey, int>(comparer) : new Dictionary<TKey, int>();
		}

		/// <summary>
		/// The keys by slot; a slot flagged in RemovedList holds no entry.
		/// </summary>
		public List<TKey> KeyList { get { return _keys; } }

		/// <summary>
		/// The values by slot; a slot flagged in RemovedList holds no entry.
		/// </summary>
		public List<TValue> ValueList { get { return _values; } }

		/// <summary>
		/// True for each slot whose entry was removed.
		/// </summary>
		public List<bool> RemovedList { get { return _removed; } }

		/// <summary>
		/// The number of live entries.
		/// </summary>
		public int Count { get { return _slots.Count; } }

		public bool ContainsKey(TKey key)
		{
			return _slots.ContainsKey(key);
		}

		public TValue this[TKey key]
		{
			get { return _values[_slots[key]]; }
			set
			{
				int slot;
				if (_slots.TryGetValue(key, out slot))
					_values[slot] = value;
				else
					Add(key, value);
			}
		}

		public void Add(TKey key, TValue value)
		{
			_slots.Add(key, _keys.Count);
			_keys.Add(key);
			_values.Add(value);
			_removed.Add(false);
		}

		public bool Remove(TKey key)
		{
			int slot;
			if (!_slots.TryGetValue(key, out slot))
				return false;

			_slots.Remove(key);
			_keys[slot] = default(TKey);
			_values[slot] = default(TValue);
			_removed[slot] = true;
			if (_keys.Count - _slots.Count > _slots.Count)
				Compact();
			return true;
		}

		public void Clear()
		{
			_slots.Clear();
			_keys.Clear();
			_values.Clear();
			_removed.Clear();
		}

		private void Compact()
		{
			int next = 0;
			for (int i = 0; i < _keys.Count; i++)
			{
				if (_removed[i])
					continue;
				_keys[next] = _keys[i];
				_values[next] = _values[i];
				_slots[_keys[i]] = next;
				next++;
			}
			int extra = _keys.Count - next;
			_keys.RemoveRange(next, extra);
			_values.RemoveRange(next, extra);
			_removed.RemoveRange(next, extra);
			for (int i = 0; i < next; i++)
				_removed[i] = false;
		}
	}
}
