/*
 * A proxy over an items collection that keeps columns of values read from the items by property
 * name. When the collection raises CollectionChanged, the proxy updates its copy of the items and
 * every registered column, then raises Event with what changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;

namespace Infragistics
{
    /// <summary>
    /// Each registered column holds one value per entry of _items, index for index, and reads items
    /// through this object's list, so every change updates _items first and the columns after it.
    /// </summary>
    public class FastItemsSource : IFastItemsSource
    {
        private IEnumerable _itemsSource;
        private readonly List<object> _items = new List<object>();
        private readonly List<IFastItemColumnInternal> _columns = new List<IFastItemColumnInternal>();

        /// <summary>
        /// Gets or sets the items; an INotifyCollectionChanged source is watched for changes.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // The handler is removed from the old source before the swap, so a replaced
                // collection stops driving updates; assigning the same source again removes and
                // re-adds it, leaving one subscription.
                if (_itemsSource is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)_itemsSource).CollectionChanged -= ItemsSource_CollectionChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged)
                    ((INotifyCollectionChanged)_itemsSource).CollectionChanged += ItemsSource_CollectionChanged;
                // Runs even for a null value, which leaves the item list and every column empty
                // and raises a Reset with count 0.
                Reset();
            }
        }

        public object this[int i]
        {
            get { return _items[i]; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public Dispatcher Dispatcher { get; set; }

        public event EventHandler<FastItemsSourceEventArgs> Event;

        public int IndexOf(object item)
        {
            return _items.IndexOf(item);
        }

        public IList ContentsAsIList()
        {
            return _items;
        }

        public IFastItemColumn<double> RegisterColumn(string propertyName)
        {
            return Register(propertyName, value => value == null ? double.NaN : Convert.ToDouble(value));
        }

        public IFastItemColumn<int> RegisterColumnInt(string propertyName)
        {
            // A null value becomes 0 and cannot be told apart from a real 0 afterwards.
            return Register(propertyName, value => value == null ? 0 : Convert.ToInt32(value));
        }

        public IFastItemColumn<object> RegisterColumnObject(string propertyName)
        {
            return Register(propertyName, value => value);
        }

        public IFastItemColumn<DateTime> RegisterColumnDateTime(string propertyName)
        {
            // A null value becomes DateTime.MinValue, which then takes part in Minimum like any
            // other date.
            return Register(propertyName, value => value == null ? DateTime.MinValue : Convert.ToDateTime(value));
        }

        /// <summary>
        /// Stops keeping the column; a null column is ignored.
        /// </summary>
        public void DeregisterColumn(IFastItemColumnPropertyName fastItemColumn)
        {
            // A column that is not an IFastItemColumnInternal, null included, leaves the column
            // list as it is.
            IFastItemColumnInternal column = fastItemColumn as IFastItemColumnInternal;
            if (column != null)
                _columns.Remove(column);
        }

        private FastItemColumn<T> Register<T>(string propertyName, Func<object, T> convert)
        {
            // A null name gives a null column, and nothing is added to the column list.
            if (propertyName == null)
                return null;
            FastItemColumn<T> column = new FastItemColumn<T>(this, propertyName, convert);
            // The column reads every current item before it joins the list, so it starts in step;
            // later changes reach it only through the change handler.
            column.Reset();
            _columns.Add(column);
            return column;
        }

        private void Reset()
        {
            // The items are read afresh from the source; a source without change notifications is
            // picked up only here, when ItemsSource is set.
            _items.Clear();
            if (_itemsSource != null)
                _items.AddRange(_itemsSource.Cast<object>());
            foreach (IFastItemColumnInternal column in _columns)
                column.Reset();
            Raise(FastItemsSourceEventAction.Reset, 0, _items.Count);
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A negative index means the source gave no position, so the change falls
                    // through to a full Reset.
                    if (e.NewStartingIndex < 0)
                        break;
                    // Items go in before the columns are told, because a column's InsertRange
                    // reads the new items at those indices; inserting 2 items at index 3 into 5
                    // makes indices 3 and 4 the new items, and each column reads those two.
                    _items.InsertRange(e.NewStartingIndex, e.NewItems.Cast<object>());
                    foreach (IFastItemColumnInternal column in _columns)
                        column.InsertRange(e.NewStartingIndex, e.NewItems.Count);
                    Raise(FastItemsSourceEventAction.Insert, e.NewStartingIndex, e.NewItems.Count);
                    return;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldStartingIndex < 0)
                        break;
                    // Items and columns drop the same range, so the remaining values keep lining
                    // up with the remaining items.
                    _items.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                    foreach (IFastItemColumnInternal column in _columns)
                        column.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
                    Raise(FastItemsSourceEventAction.Remove, e.OldStartingIndex, e.OldItems.Count);
                    return;
                case NotifyCollectionChangedAction.Replace:
                    // A replace with an unknown index or with different old and new counts cannot
                    // be applied slot by slot, so it falls through to a full Reset.
                    if (e.NewStartingIndex < 0 || e.NewItems.Count != e.OldItems.Count)
                        break;
                    // The items are overwritten in place first, so each column's ReplaceRange
                    // rereads the new items at the same indices.
                    for (int i = 0; i < e.NewItems.Count; i++)
                        _items[e.NewStartingIndex + i] = e.NewItems[i];
                    foreach (IFastItemColumnInternal column in _columns)
                        column.ReplaceRange(e.NewStartingIndex, e.NewItems.Count);
                    Raise(FastItemsSourceEventAction.Replace, e.NewStartingIndex, e.NewItems.Count);
                    return;
            }
            // Reached by a break above or by any action the switch does not handle, such as Move
            // or Reset, and rebuilds everything from the source.
            Reset();
        }

        private void Raise(FastItemsSourceEventAction action, int position, int count)
        {
            if (Event != null)
                Event(this, new FastItemsSourceEventArgs(action, position, count));
        }

        /// <summary>
        /// The values of one property of the items, kept in step with them.
        /// </summary>
        private class FastItemColumn<T> : IFastItemColumn<T>, IFastItemColumnInternal
        {
            private readonly FastItemsSource _owner;
            private readonly FastReflectionHelper _helper;
            private readonly Func<object, T> _convert;
            private readonly List<T> _values = new List<T>();

            public FastItemColumn(FastItemsSource owner, string propertyName, Func<object, T> convert)
            {
                _owner = owner;
                _helper = new FastReflectionHelper(false, propertyName);
                _convert = convert;
            }

            public string PropertyName
            {
                get { return _helper.PropertyName; }
            }

            public T Minimum
            {
                // DefaultIfEmpty makes an empty or all-NaN column give default(T), such as 0 for
                // double, rather than throwing.
                get { return Known().DefaultIfEmpty().Min(); }
            }

            public T Maximum
            {
                get { return Known().DefaultIfEmpty().Max(); }
            }

            public bool MayContainUnknowns
            {
                // True when some value is a NaN double; only such values are dropped by Known, so
                // int, DateTime and non-double values never count.
                get { return _values.Count != Known().Count(); }
            }

            private IEnumerable<T> Known()
            {
                // The cast through object is needed because a T cannot be cast to double directly;
                // in an object column, a boxed NaN double is filtered too.
                return _values.Where(v => !(v is double) || !double.IsNaN((double)(object)v));
            }

            private T Read(int index)
            {
                // The item must already stand at that index in the owner's list, which is why the
                // owner changes its items before its columns.
                return _convert(_helper.GetPropertyValue(_owner._items[index]));
            }

            public bool Reset()
            {
                _values.Clear();
                for (int i = 0; i < _owner._items.Count; i++)
                    _values.Add(Read(i));
                return true;
            }

            public bool InsertRange(int position, int count)
            {
                // Reads the new items at positions position through position + count - 1 and
                // builds the list before inserting, so the reads see only the owner's updated
                // items.
                _values.InsertRange(position, Enumerable.Range(position, count).Select(Read).ToList());
                return true;
            }

            public bool RemoveRange(int position, int count)
            {
                // No item is read here; the values are dropped by position alone, in step with the
                // owner's own removal.
                _values.RemoveRange(position, count);
                return true;
            }

            public bool ReplaceRange(int position, int count)
            {
                // Each index in the range is reread from the owner's list, which already holds the
                // replacement items.
                for (int i = position; i < position + count; i++)
                    _values[i] = Read(i);
                return true;
            }

            public T this[int index]
            {
                get { return _values[index]; }
                // Only the owner changes the values; every IList mutator of this column throws
                // NotSupportedException.
                set { throw new NotSupportedException(); }
            }

            public int Count
            {
                get { return _values.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public int IndexOf(T item)
            {
                return _values.IndexOf(item);
            }

            public bool Contains(T item)
            {
                return _values.Contains(item);
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                _values.CopyTo(array, arrayIndex);
            }

            public IEnumerator<T> GetEnumerator()
            {
                return _values.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _values.GetEnumerator();
            }

            public void Insert(int index, T item) { throw new NotSupportedException(); }
            public void RemoveAt(int index) { throw new NotSupportedException(); }
            public void Add(T item) { throw new NotSupportedException(); }
            public void Clear() { throw new NotSupportedException(); }
            public bool Remove(T item) { throw new NotSupportedException(); }
        }
    }
}
