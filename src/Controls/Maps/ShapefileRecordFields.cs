using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Adding a dictionary to a DependencyProperty  will only trigger a notification when the dictionary instance changes.
    /// Modifying elements of the dictionary will not trigger any notification.  This
    /// class is used as a dictionary, but also has notification that the elements of the dictionary have changed.
    /// </summary>
    public class ShapefileRecordFields : INotifyCollectionChanged, IEnumerable<object>, IEnumerable
    {
        private List<object> Values { get; set; }
        private List<string> KeysInternal { get; set; }

        /// <summary>
        /// dictionary keys
        /// </summary>
        public IEnumerable<string> Keys
        {
            get
            {
                return KeysInternal;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ShapefileRecordFields class.
        /// </summary>
        public ShapefileRecordFields()
        {
            Values = new List<object>();
            KeysInternal = new List<string>();
        }

        /// <summary>
        /// Get item at key
        /// </summary>
        public object this[string key]
        {
            get
            {
                var i = KeysInternal.IndexOf(key);
                return Values[i];
            }

            set
            {
                var i = KeysInternal.IndexOf(key);
                if (i < 0)
                {
                    // a new key is added, as a dictionary would
                    Add(key, value);
                    return;
                }
                if (Values[i] != value)
                {
                    var item = Values[i];
                    Values[i] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, item, i));
                }
            }
        }

        /// <summary>
        /// Get item at index
        /// </summary>
        public object this[int index]
        {
            get
            {
                return Values[index];
            }

            set
            {
                if (Values[index] != value)
                {
                    var item = Values[index];
                    Values[index] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, item, index));
                }
            }
        }

        /// <summary>
        /// Add object to the end of the dictionary.
        /// </summary>
        public void Add(string key, object value)
        {
            this.Insert(this.Values.Count, key, value);
        }

        /// <summary>
        /// Insert object at given index.
        /// </summary>
        public void Insert(int index, string key, object value)
        {
            this.KeysInternal.Insert(index, key);
            this.Values.Insert(index, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, index));
        }

        /// <summary>
        /// Remove object from dictionary
        /// </summary>
        public bool Remove(object item)
        {
            var index = Values.IndexOf(item);
            if (index < 0)
            {
                return false;
            }

            RemoveAt(index);

            return true;
        }

        /// <summary>
        /// Remove object at given index
        /// </summary>
        public void RemoveAt(int index)
        {
            var item = Values[index];
            Values.RemoveAt(index);
            KeysInternal.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        /// <summary>
        /// Find index of object.
        /// </summary>
        public int IndexOf(object item)
        {
            return Values.IndexOf(item);
        }

        /// <summary>
        /// Clear dictionary
        /// </summary>
        public void Clear()
        {
            this.KeysInternal.Clear();
            this.Values.Clear();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Determines whether the dictionary contains the given value.
        /// </summary>
        public bool Contains(object item)
        {
            return Values.Contains(item);
        }

        /// <summary>
        /// Gets the number of elements in the dictionary.
        /// </summary>
        public int Count
        {
            get {
                return this.Values.Count;
            }
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Event triggered when any values in the dictionary has changed.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public System.Collections.Generic.IEnumerator<object> GetEnumerator()
        {
            return this.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
