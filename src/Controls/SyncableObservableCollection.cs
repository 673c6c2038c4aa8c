using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections;
using System.Windows;

namespace Infragistics.Controls
{
	/// <summary>
	/// Observable collection that can sync collection changes with other observable collections.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class SyncableObservableCollection<T> : SyncableObservableCollection<T, T>
	{
		/// <summary>
		/// Initializes a new instance of <see cref="SyncableObservableCollection&lt;T&gt;"/>.
		/// </summary>
		public SyncableObservableCollection()
		{
			this.Compare = (left, right) => left.Equals(right);
			this.CreateFrom = right => right;
			this.CreateTo = left => left;
		}
	}

    /// <summary>
    /// Observable collection that can sync collection changes with a different observable collection.
    /// </summary>
	[TypeScriptIgnore]
    public class SyncableObservableCollection<T1, T2>: ObservableCollection<T1>
    {
		/// <summary>
		/// Initializes a new instance of <see cref="SyncableObservableCollection&lt;T1, T2&gt;"/>.
		/// </summary>
        public SyncableObservableCollection()
        {
            AddListener(SelfChanged);
        }

        private SyncableObservableCollection<T2> _syncTarget;

        /// <summary>
        /// The collection to sync this collection with. (Changes to this collection will be reflected in it.)
        /// </summary>
        public SyncableObservableCollection<T2> SyncTarget 
        {
            get
            {
                return _syncTarget;
            }
            set
            {
                var oldValue = _syncTarget;
                _syncTarget = value;
                OnSyncTargetChanged(oldValue, _syncTarget);
            }
        }

        private void OnSyncTargetChanged(SyncableObservableCollection<T2> oldValue, SyncableObservableCollection<T2> newValue)
        {
            if (oldValue != null)
            {
                oldValue.RemoveListener(TargetChanged);
            }
            SyncWithTarget();
            if (newValue != null)
            {
                newValue.AddListener(TargetChanged);
            }
        }

        // sync to minimize copy operations when doing bulk insert and remove operations to sync
        // sync the union of both lists => original lists + missing elements between the two
        // syncing should initially match not only the items but also the positions
        private bool _duringSync;
        private void SyncWithTarget()
        {
            if (_syncTarget == null)
            {
                return;
            }

            _duringSync = true;

            var union = new List<T1>();
            var set = new HashSet<T1>();
            // must go from index so that we don't copy one element twice due to duplications in the list
            for (int i = 0; i < this.All.Count; i++)
            {
                if (!set.Contains(All[i]))
                {
                    union.Add(All[i]);
                    set.Add(All[i]);
                }
            }
            for (int i = 0; i < _syncTarget.All.Count; i++)
            {
                if (!ListContains(set, _syncTarget.All[i]))
                {
                    var otherAsThis = CreateFrom(_syncTarget.All[i]);
                    union.Add(otherAsThis);
                    set.Add(otherAsThis);
                }
            }

            SyncWithUnion(union, this.All);
            SyncWithUnion(union, _syncTarget.All);

            _duringSync = false;
        }

        private bool ListContains(IEnumerable<T1> list, T2 item)
        {
            if (Compare == null)
            {
                throw new InvalidOperationException("SyncableObservableCollection has no Compare function provided.");
            }
            foreach (var listItem in list)
            {
                if (Compare(listItem, item))
                {
                    return true;
                }
            }
            return false;
        }

        private void SyncWithUnion(List<T1> union, IList<T1> list)
        {
            var removeList = new List<int>();
            int lastUnionElementInListInd = 0;
            // remove old and missing elements that are not in the other list
            for (int i = 0; i < list.Count; i++)
            {
                // must check details if some of the elements are null, at design time the container complains
                if ((object)list[i] == null)
                {
                    removeList.Add(i);
                }
                else if (lastUnionElementInListInd > union.Count - 1)
                {
                    removeList.Add(i);
                }
                else if (list[i].Equals(union[lastUnionElementInListInd]))
                {
                    lastUnionElementInListInd++;
                }
                else
                {
                    // missing element
                    list.Insert(i, union[lastUnionElementInListInd]);
                    lastUnionElementInListInd++;
                }
            }
            for (int i = removeList.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(removeList[i]);
            }
            // add up the rest of the union
            while (lastUnionElementInListInd < union.Count)
            {
                list.Add(union[lastUnionElementInListInd]);
                lastUnionElementInListInd++;
            }
        }
        private void SyncWithUnion(List<T1> union, IList<T2> list)
        {
            var removeList = new List<int>();
            int lastUnionElementInListInd = 0;
            // remove old and missing elements that are not in the other list
            for (int i = 0; i < list.Count; i++)
            {
                // must check details if some of the elements are null, at design time the container complains
                if ((object)list[i] == null)
                {
                    removeList.Add(i);
                }
                else if (lastUnionElementInListInd > union.Count - 1)
                {
                    removeList.Add(i);
                }
                else if (Compare(union[lastUnionElementInListInd], list[i]))
                {
                    lastUnionElementInListInd++;
                }
                else
                {
                    // missing element
                    list.Insert(i, CreateTo(union[lastUnionElementInListInd]));
                    lastUnionElementInListInd++;
                }
            }
            for (int i = removeList.Count - 1; i >= 0; i--)
            {
                list.RemoveAt(removeList[i]);
            }
            // add up the rest of the union
            while (lastUnionElementInListInd < union.Count)
            {
                list.Add(CreateTo(union[lastUnionElementInListInd]));
                lastUnionElementInListInd++;
            }
        }

        /// <summary>
        /// Function which compares a T1 item with a T2 item.
        /// </summary>
        public Func<T1, T2, bool> Compare { get; set;}

        /// <summary>
        /// Function which takes a T1 item and returns a T2 if both collections have different item types.
        /// </summary>
        public Func<T1, T2> CreateTo { get; set; }

        /// <summary>
        /// Function which takes a T2 item and returns a T1 if both collections have different item types.
        /// </summary>
        public Func<T2, T1> CreateFrom { get; set; }

        private bool _duringTargetChange;
        private void TargetChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_syncTarget == null)
            {
                return;
            }

            if (_duringSync)
            {
                // we don't want to handle our my own syncing of the other collection
                // but if this hook was not here, we would handle infinite number of times
                return;
            }
            
            if (_duringSelfChange)
            {
                // to prevent reentrance goes into infinite loop
                return;
            }

            var target = _syncTarget.All;
            this._duringTargetChange = true;
            SyncChange(e, this.All, target);
            this._duringTargetChange = false;
        }

		/// <summary>
		/// Called when self (this collection) has changed via the public method.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelfChanged(NotifyCollectionChangedEventArgs e)
		{
		}

        private bool _duringSelfChange;
        private void SelfChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
			OnSelfChanged(e);

            if (_syncTarget == null)
            {
                return;
            }

            if (_duringSync)
            {
                // we don't want to handle our my own syncing of the other collection
                // but if this hook was not here, we would handle infinite number of times
                return;
            }
            
            if (_duringTargetChange)
            {
                // to prevent reentrance goes into infinite loop
                return;
            }

            var target = _syncTarget.All;
            this._duringSelfChange = true;
            this.SyncChange(e, target, this.All);
            this._duringSelfChange = false;
        }

        private void SyncChange<T, F>(NotifyCollectionChangedEventArgs e, IList<T> to, IList<F> from)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        if (e.NewItems == null)
                        {
                            break;
                        }
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            var toInsert = e.NewItems[i];
                            if (typeof(F) != typeof(T))
                            {
                                if (typeof(F) == typeof(T1))
                                {
                                    toInsert = CreateTo((T1)(object)e.NewItems[i]);
                                }
                                else if (typeof(F) == typeof(T2))
                                {
                                    toInsert = CreateFrom((T2)(object)e.NewItems[i]);
                                }
                            }
                            to.Insert(i + e.NewStartingIndex, (T)toInsert);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        if (e.OldItems == null)
                        {
                            break;
                        }
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            to.RemoveAt(e.OldStartingIndex);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    {
                        if (e.OldItems != null)
                        {
                            for (int i = 0; i < e.OldItems.Count; i++)
                            {
                                to.RemoveAt(e.OldStartingIndex);
                            }
                        }
                        if (e.NewItems == null)
                        {
                            break;
                        }
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            var toInsert = e.NewItems[i];
                            if (typeof(F) != typeof(T))
                            {
                                if (typeof(F) == typeof(T1))
                                {
                                    toInsert = CreateTo((T1)(object)e.NewItems[i]);
                                }
                                else if (typeof(F) == typeof(T2))
                                {
                                    toInsert = CreateFrom((T2)(object)e.NewItems[i]);
                                }
                            }
                            to.Insert(i + e.NewStartingIndex, (T)toInsert);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        to.Clear();
                        foreach (var item in from)
                        {
                            object toInsert = item;
                            if (typeof(F) != typeof(T))
                            {
                                if (typeof(F) == typeof(T1))
                                {
                                    toInsert = CreateTo((T1)(object)item);
                                }
                                else if (typeof(F) == typeof(T2))
                                {
                                    toInsert = CreateFrom((T2)(object)item);
                                }
                            }
                            to.Add((T)toInsert);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    {
                        var moved = to[e.OldStartingIndex];
                        to.RemoveAt(e.OldStartingIndex);
                        to.Insert(e.NewStartingIndex, moved);
                    }
                    break;                
                default:
                    break;
            }
        }

		/// <summary>
		/// Handler for collection changed events. External listeners must watch the collection for changes and are not notified.
		/// </summary>
		/// <param name="eventHandler"></param>
        internal void AddListener(NotifyCollectionChangedEventHandler eventHandler)
        {
            this.CollectionChanged += eventHandler;
        }
		/// <summary>
		/// Handler for collection changed events. External listeners must watch the collection for changes and are not notified.
		/// </summary>
		/// <param name="eventHandler"></param>
        internal void RemoveListener(NotifyCollectionChangedEventHandler eventHandler)
        {
            this.CollectionChanged -= eventHandler;
        }
        internal IList<T1> All
        {
            get
            {
                return this;
            }
        }
    }
}
