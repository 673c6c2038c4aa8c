/*
 * Serves rows from an in-memory IEnumerable through a local data provider, which is either set
 * directly or resolved from an external local data source. Setting the provider or ItemsSource
 * pushes the items into the provider, copies its schema and count, and queues a refresh. A refresh
 * builds a RearrangedListView whenever there are filter expressions, pinned rows, or grouping or
 * sorting the provider cannot do itself. From then on, item access, index lookups and row types
 * come from that view rather than the provider. Provider change notifications are routed through
 * the view, which reports remapped changes back through LocalDataSourceViewUpdateNotifier to the
 * OnView methods. Those methods recount rows and rebroadcast. Pinned row keys and a cache of
 * sticky row indices are kept here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.DataSource.Implementation
{
	internal class LocalDataSource : BaseDataSource
	{

		#region ActualBaseDataProvider
		protected override IDataSourceDataProvider ActualBaseDataProvider
		{
			get
			{
				return ActualDataProvider;
			}
		}
		#endregion


		#region DataProvider
		private IDataSourceLocalDataProvider _dataProvider;

		/// <summary>Gets or sets the data provider to use.</summary>
		public IDataSourceLocalDataProvider DataProvider
		{
			get
			{
				return _dataProvider;
			}
			set
			{
				IDataSourceLocalDataProvider oldValue = _dataProvider;
				_dataProvider = value;
				if (oldValue != _dataProvider)
				{
					this.OnPropertyUpdated(DataProviderPropertyName, oldValue, _dataProvider);
				}
			}
		}

		internal const string DataProviderPropertyName = "DataProvider";
		#endregion


		#region ActualDataProvider
		private IDataSourceLocalDataProvider _actualDataProvider;

		/// <summary>Gets or sets the data provider that is to be used for method calls against this data source</summary>
		public IDataSourceLocalDataProvider ActualDataProvider
		{
			// Resolves the provider lazily on first read. While nothing resolves, each read tries
			// again and returns null.
			get
			{
				if (_actualDataProvider == null)
				{
					this.ActualDataProvider = ResolveDataProvider();
				}

				return _actualDataProvider;
			}
			// A change raises a property update, and PropertyUpdatedOverride answers by pushing
			// ItemsSource into the new provider and queuing a refresh.
			internal set
			{
				IDataSourceLocalDataProvider oldValue = _actualDataProvider;
				_actualDataProvider = value;
				if (oldValue != _actualDataProvider)
				{
					this.OnPropertyUpdated(ActualDataProviderPropertyName, oldValue, _actualDataProvider);
				}
			}
		}

		internal const string ActualDataProviderPropertyName = "ActualDataProvider";
		#endregion



		#region ItemsSource
		private IEnumerable _itemsSource;

		[JAVASuppressWidgetMember]
		[TSSuppressWidgetMember]
		/// <summary>
		/// Sets the <see cref="IEnumerable"/> object to be used to populate the local data source.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get { return _itemsSource; }
			set 
			{ 
				IEnumerable oldValue = _itemsSource;
				_itemsSource = value;

				if (oldValue != _itemsSource)
				{
					this.OnPropertyUpdated(ItemsSourcePropertyName, oldValue, _itemsSource);
				}
			}
		}

		internal const string ItemsSourcePropertyName = "ItemsSource";
		#endregion




		#region CanInitialize
		/// <summary>
		/// Initialization also needs an ItemsSource on top of whatever the base class requires.
		/// </summary>
		protected override bool CanInitialize()
		{
			if (false == base.CanInitialize())
				return false;

			return this.ItemsSource != null;
		}
		#endregion // CanInitialize



		private IExternalLocalDataSource _externalLocalDataSource;
		private RearrangedListView _view;
		private ISupportsDataChangeNotifications _viewUpdateNotifier;

		protected internal IExternalLocalDataSource ExternalLocalDataSource
		{
			get
			{
				return _externalLocalDataSource;
			}
			// Replacing the external source resolves a new provider straight away, overwriting any
			// provider set earlier through DataProvider or a previous resolve.
			set
			{
				_externalLocalDataSource = value;
				this.ActualDataProvider = ResolveDataProvider();
			}
		}

		protected IDataSourceLocalDataProvider ResolveDataProvider()
		{
			if (this.ExternalLocalDataSource == null)
			{
				return null;
			}
			return this.ExternalLocalDataSource.ResolveDataProvider();
		}

		#region PropertyUpdatedOverride
		protected override void PropertyUpdatedOverride(string propertyName, object oldValue, object newValue)
		{
			base.PropertyUpdatedOverride(propertyName, oldValue, newValue);
			if (propertyName == DataProviderPropertyName)
			{
				// An explicitly set DataProvider is mirrored into ActualDataProvider, whose own
				// property update then does the provider setup below.
				this.ActualDataProvider = this.DataProvider;
				// No call to QueueAutoRefresh needed because refresh will be
				// called by the external data source on DP change.
				return;
			}
			if (propertyName == ActualDataProviderPropertyName)
			{
				if (this.ActualDataProvider != null)
				{
					// The provider must hold the current items before its schema and count are
					// read, or the copied values would describe its previous contents.
					this.ActualDataProvider.ItemsSource = this.ItemsSource;
					this.ActualSchema = this.ActualDataProvider.ActualSchema;
					this.ActualCount = this.ResolveFullCount(this.ActualDataProvider.ActualCount);
				}
				this.QueueAutoRefresh();
				return;
			}
			else if (propertyName == ItemsSourcePropertyName)
			{
				if (this.ActualDataProvider != null)
				{
					this.ActualDataProvider.ItemsSource = this.ItemsSource;
					this.ActualSchema = this.ActualDataProvider.ActualSchema;
					this.ActualCount = this.ResolveFullCount(this.ActualDataProvider.ActualCount);
				}
				this.QueueAutoRefresh();
				return;
			}

		}
		#endregion


		#region GetItemAtIndex
		/// <summary>
		/// The rearranged view, when present, decides what each index refers to, including header,
		/// footer and shifted rows; otherwise the index goes straight to the provider.
		/// </summary>
		public override object GetItemAtIndex(int index)
		{
			if (_view != null && _view.View != null)
			{
				return _view.View[index];
			}
			else
			{
				return this.ActualDataProvider.GetItemAtIndex(index);
			}
		}
		#endregion

		#region GetItemPropertyAtIndex
		public override object GetItemPropertyAtIndex(int index, string valueName)
		{
			object item;
			if (_view != null)
			{
				item = _view.View[index];
			}
			else
			{
				item = this.ActualDataProvider.GetItemAtIndex(index);
			}

			// Special rows produced by the view carry their own values and are answered by the
			// base class rather than the provider.
			if (item is DataSourceSpecialRow)
			{
				return this.GetSpecialRowItemValue((DataSourceSpecialRow)item, valueName);
			}

			return this.ActualDataProvider.GetItemValue(item, valueName);
		}
		#endregion



		#region GetItems
		private IDataSourceSupportsIndexedAccess GetItems()
		{
			return this.ActualDataProvider;
		}
		#endregion
		#region HasPinnedRows
		/// <summary>
		/// True only when at least one key has been pinned.
		/// </summary>
		private bool HasPinnedRows()
		{
			return _pinnedKeys != null && _pinnedKeys.Count > 0;
		}
		#endregion

		#region RefreshInternalOverride
		/// <summary>
		/// Rebuilds the view state on each refresh. The view itself is created once and reused, but
		/// every comparer, the filter, the descriptions and the pinned keys are reassigned each
		/// time so they match the current settings.
		/// </summary>
		protected override void RefreshInternalOverride()
		{
			base.RefreshInternalOverride();
			if (this.ActualDataProvider != null)
			{
				// Each listed condition is enough on its own to require a local view.
				if (this.NeedLocalFiltering() || this.NeedLocalGrouping() || this.NeedLocalSorting() || HasPinnedRows())
				{
					if (_view == null)
					{
						if(this._viewUpdateNotifier == null)
						{
							this._viewUpdateNotifier = new LocalDataSourceViewUpdateNotifier(this);
						}
						_view = new RearrangedListView(this.ActualDataProvider);
						_view.UpdateNotifier = _viewUpdateNotifier;
					}

					this.EnsureComparables(this.ActualDataProvider.ActualSchema);

					// Headers and footers are emitted only when groups exist, even if the flags
					// are set.
					_view.ShouldEmitSectionHeaders = this.ShouldEmitSectionHeaders && this.HasGroups;
					_view.ShouldEmitSectionFooters = this.ShouldEmitSectionFooters && this.HasGroups;
					_view.ShouldEmitShiftedRows = this.ShouldEmitShiftedRows;
					_view.SetPinnedKeys(this._pinnedKeys);


					_view.SortComparer = ResolveSortComparer();
					_view.GroupComparer = ResolveGroupComparer();
					_view.PrimaryKeyComparer = GetPrimaryKeyComparer();
					_view.GroupDescriptions = this.GroupDescriptions;
					_view.SortDescriptions = this.SortDescriptions;
					_view.DataSource = this;
					_view.IsGrouping = this.GroupDescriptions != null && this.GroupDescriptions.All.Count > 0;
					_view.Filter = ResolveFilter();

					_view.Refresh();

					this.ActualSchema = this.ActualDataProvider.ActualSchema;
					// The count comes from the view, so it covers filtered-out items being removed
					// and any header, footer and shifted rows being added.
					this.ActualCount = _view.View.Count;
					
					
				}
				else
				{
					IDataSourceSupportsIndexedAccess items = this.GetItems();
					this.ActualSchema = this.ActualDataProvider.ActualSchema;
					if (items != null)
					{
						this.ActualCount = items.ActualCount;
					}
					else
					{
						this.ActualCount = 0;
					}

					// When no rearranging is needed any longer, the view is detached and dropped.
					// Listeners are told to clear, because every index now maps straight to the
					// provider.
					if (_view != null)
					{
						_view.UpdateNotifier = null;
						_view = null;
						this.OnBroadcastClearItems();
					}
				}
			}
			else
			{
				// Without a provider the source reports no rows and no schema.
				this.ActualCount = 0;
				this.ActualSchema = null;
			}
		}
		#endregion

		#region IsItemIndexLookupSupported
		public override bool IsItemIndexLookupSupported
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region IsKeyIndexLookupSupported
		public override bool IsKeyIndexLookupSupported
		{
			get
			{
				return true;
			}
		}
		#endregion


		#region IndexOfItem
		/// <summary>
		/// Uses the view when present; otherwise the provider's own lookup; otherwise a linear scan
		/// that compares with Equals. Returns -1 when nothing matches.
		/// </summary>
		public override int IndexOfItem(object item)
		{
			if (_view != null)
			{
				return _view.View.IndexOf(item);
			}
			else if(this.ActualDataProvider != null && this.ActualDataProvider.IsItemIndexLookupSupported)
			{
				return this.ActualDataProvider.IndexOfItem(item);
			}
			else if(this.ActualDataProvider != null)
			{
				int count = this.ActualDataProvider.ActualCount;
				for (int i = 0; i < count; i++)
				{
					object currItem = this.ActualDataProvider.GetItemAtIndex(i);
					if(this.AreEqual(currItem, item))
					{
						return i;
					}
				}
			}		
			return -1;
		}

		/// <summary>
		/// Two nulls count as equal, a null and a non-null do not, and anything else falls to
		/// currItem.Equals.
		/// </summary>
		private bool AreEqual(object currItem, object item)
		{

			if(currItem == null && item == null)
			{
				return true;
			}
			if(currItem == null || item == null)
			{
				return false;
			}
			return currItem.Equals(item);

		}
		#endregion

		#region IndexOfKey
		/// <summary>
		/// Without a primary key, key[0] is treated as the item itself and looked up with
		/// IndexOfItem.
		/// </summary>
		public override int IndexOfKey(object[] key)
		{
			string[] pkeys = this.ActualPrimaryKey;
			if(pkeys == null || pkeys.Length < 1 || this.ActualBaseDataProvider == null)
			{
				return IndexOfItem(key[0]);
			}

			DataSourcePropertiesComparer pkeysCompare = this.GetPrimaryKeyComparer();

			if (_view != null)
			{
				int Count = _view.View.Count;
				for (int i = 0; i < Count; i++)
				{
					object currItem = _view.View[i];
					// Header, footer and shifted special rows have no primary key values, so they
					// are skipped.
					if(!(currItem is DataSourceSpecialRow))
					{
						int comp = pkeysCompare.CompareToKey(currItem, key);
						if(comp == 0)
						{
							return i;
						}
					}
					
				}
				// the view holds every row that is shown, so a key it lacks is filtered out
				return -1;
			}
			if(this.ActualDataProvider != null && this.ActualDataProvider.IsKeyIndexLookupSupported)
			{
				return this.ActualDataProvider.IndexOfKey(key);
			}
			else if(this.ActualDataProvider != null)
			{
				
				// The linear fallback returns the first provider index whose key fields match; the
				// -1 result means no item matched.
				int count = this.ActualDataProvider.ActualCount;
				for (int i = 0; i < count; i++)
				{
					object currItem = this.ActualDataProvider.GetItemAtIndex(i);
					int comp = pkeysCompare.CompareToKey(currItem, key);
					if(comp == 0)
					{
						return i;
					}
				}
			}
			return -1;
		}
		#endregion

		/// <summary>
		/// A view that already exists is given the new key comparer at once, and the refresh picks
		/// up everything else.
		/// </summary>
		protected override void OnActualPrimaryKeyChangedOverrride(string[] oldValue, string[] newValue)
		{
			if (_view != null)
			{
				_view.PrimaryKeyComparer = GetPrimaryKeyComparer();
			}
			this.QueueAutoRefresh();
		}

		#region GetPrimaryKeyComparer
		/// <summary>
		/// All key fields sort ascending. Direction changes only the order, not whether CompareKeys
		/// or CompareToKey report 0, and 0 is all the key lookups use.
		/// </summary>
		private DataSourcePropertiesComparer GetPrimaryKeyComparer()
		{

			if (this.ActualPrimaryKey == null)
			{
				// A null property list makes the comparer match keys by reference, which fits the
				// single-item keys used when there is no primary key.
				return new DataSourcePropertiesComparer(null, null, null, this);
			}
			else
			{
				System.ComponentModel.ListSortDirection[] directions = new System.ComponentModel.ListSortDirection[this.ActualPrimaryKey.Length];
				for (int i = 0; i < directions.Length; i++)
				{
					directions[i] = System.ComponentModel.ListSortDirection.Ascending;
				}
				return new DataSourcePropertiesComparer(this.ActualPrimaryKey, directions, dp, this);
			}
		}
		#endregion

		#region ResolveFilter
		/// <summary>
		/// An item passes only if every filter expression matches. The provider, schema and
		/// expression list are captured when the filter is built, so later changes need another
		/// refresh.
		/// </summary>
		private RearrangedListViewFilter ResolveFilter()
		{
			if (this.FilterExpressions.All.Count == 0)
			{
				return null;
			}
			IDataSourceLocalDataProvider provider = this.ActualDataProvider;
			IDataSourceSchema schema = this.ActualDataProvider.ActualSchema;
			IList<FilterExpression> expressions = this.FilterExpressions.All;

			return new RearrangedListViewFilter(
				item => { 

					for (int i = 0; i < expressions.Count; i++)
					{
						if (false == expressions[i].Match(item, provider, schema))
						{
							return false;
						}
					}
					return true;
				});
		}
		#endregion ResolveFilter

		#region ResolveSortComparer
		/// <summary>
		/// Builds one comparer with group properties first and sort properties after them, so
		/// grouped rows stay together and are sorted within each group. For example, grouping by
		/// Region descending and sorting by Name ascending gives properties [Region, Name] and
		/// directions [Descending, Ascending]. Returns null when there is neither.
		/// </summary>
		private IComparer<object> ResolveSortComparer()
		{
			int comparersCount = 0;
			if (this.SortDescriptions.All.Count == 0)
			{
				if (this.GroupDescriptions == null || this.GroupDescriptions.All.Count == 0)
				{
					return null;
				}
			}

			comparersCount = this.SortDescriptions.All.Count;
			if (this.GroupDescriptions != null)
			{
				comparersCount = comparersCount + this.GroupDescriptions.All.Count;
			}

			string[] properties = new string[comparersCount];
			System.ComponentModel.ListSortDirection[] directions = new System.ComponentModel.ListSortDirection[comparersCount];
			int groupByCount = 0;
			if (this.GroupDescriptions != null)
			{
				for (int i = 0; i < this.GroupDescriptions.All.Count; i++)
				{
					properties[i] = this.GroupDescriptions.All[i].PropertyName;
					directions[i] = this.GroupDescriptions.All[i].Direction;
					groupByCount++;
				}
			}

			for (int i = 0; i < this.SortDescriptions.All.Count; i++)
			{
				properties[i + groupByCount] = this.SortDescriptions.All[i].PropertyName;
				directions[i + groupByCount] = this.SortDescriptions.All[i].Direction;
			}

			return new DataSourcePropertiesComparer(properties, directions, dp, this);


		}
		#endregion

		#region ResolveGroupComparer
		/// <summary>
		/// Covers only the group properties. It returns 0 for rows that belong in the same group,
		/// whatever their sort fields hold.
		/// </summary>
		private IComparer<object> ResolveGroupComparer()
		{
			if (this.GroupDescriptions == null || this.GroupDescriptions.All.Count < 1)
			{
				return null;
			}
			else
			{
				int comparersCount = this.GroupDescriptions.All.Count;

				string[] properties = new string[comparersCount];
				System.ComponentModel.ListSortDirection[] directions = new System.ComponentModel.ListSortDirection[comparersCount];

				if (this.GroupDescriptions != null)
				{
					for (int i = 0; i < this.GroupDescriptions.All.Count; i++)
					{
						properties[i] = this.GroupDescriptions.All[i].PropertyName;
						directions[i] = this.GroupDescriptions.All[i].Direction;
					}
				}

				return new DataSourcePropertiesComparer(properties, directions, dp, this);
			}
		}

		#endregion

		#region NeedLocalGrouping
		private bool NeedLocalGrouping()
		{
			if (this.GroupDescriptions == null || this.GroupDescriptions.All.Count < 1)
			{
				return false;
			}
			if (this.ActualDataProvider == null)
			{
				return false;
			}
			if (this.ActualDataProvider.IsGroupingSupported)
			{
				return false;
			}
			return true;
		}
		#endregion

		#region NeedLocalSorting
		private bool NeedLocalSorting()
		{
			if (this.SortDescriptions == null || this.SortDescriptions.All.Count < 1)
			{
				return false;
			}
			if (this.ActualDataProvider == null)
			{
				return false;
			}
			if (this.ActualDataProvider.IsSortingSupported)
			{
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Unlike grouping and sorting, no provider capability is consulted here, so any filter
		/// expression forces local filtering.
		/// </summary>
		private bool NeedLocalFiltering()
		{
			if (this.FilterExpressions == null || this.FilterExpressions.All.Count <= 0)
			{
				return false;
			}
			return true;
		}







		/// <summary>
		/// While a view exists, raw provider changes go to it so it can translate provider indices
		/// into view indices. It then reports back through the OnView methods instead of this
		/// source broadcasting directly.
		/// </summary>
		protected internal override void OnClearItemsOverride()
		{
			if(_view != null)
			{
				_view.NotifyClearItems();
			}
			else
			{
				base.OnClearItemsOverride();
			}
		}

		protected internal override void OnSetItemOverride(int index, object oldItem, object newItem)
		{
			if(_view != null)
			{
				_view.NotifySetItem(index, oldItem, newItem);
			}
			else
			{
				base.OnSetItemOverride(index, oldItem, newItem);
			}
		}

		protected internal override void OnInsertItemOverride(int index, object newItem)
		{
			if(_view != null)
			{
				_view.NotifyInsertItem(index, newItem);
			}
			else
			{
				base.OnInsertItemOverride(index, newItem);
			}
		}

		protected internal override void OnRemoveItemOverride(int index, object oldItem)
		{
			if(_view != null)
			{
				_view.NotifyRemoveItem(index, oldItem);
			}
			else
			{
				base.OnRemoveItemOverride(index, oldItem);
			}
		}


		/// <summary>
		/// Each OnView method resets _lastStartSection so the next GetStickyRows call rebuilds its
		/// cache. Each then refreshes ActualCount from the view before broadcasting, so listeners
		/// see the new count.
		/// </summary>
		internal void OnViewClearItems()
		{
			
			_lastStartSection = -1;
			this.ActualCount = _view.View.Count;
			this.OnBroadcastClearItems();
		}

		internal void OnViewSetItem(int index, object oldItem, object newItem)
		{
			
			_lastStartSection = -1;
			this.ActualCount = _view.View.Count;
			this.OnBroadcastSetItem(index, oldItem, newItem);
		}

		internal void OnViewInsertItem(int index, object newItem)
		{
			_lastStartSection = -1;
			this.ActualCount = _view.View.Count;
			this.OnBroadcastInsertItem(index,  newItem);
		}

		internal void OnViewRemoveItem(int index, object oldItem)
		{
			
			_lastStartSection = -1;
			this.ActualCount = _view.View.Count;
			this.OnBroadcastRemoveItem(index, oldItem);
		}


		/// <summary>
		/// A pin goes into _pinnedKeys either way. An existing view is told directly; without one,
		/// the queued refresh sees HasPinnedRows and builds a view. Pinning the same key twice
		/// stores it twice.
		/// </summary>
		public override void PinRow(object[] key)
		{
			base.PinRow(key);
			_lastStartSection = -1;
			_lastEndSection = -1;
			if (_view != null)
			{
				_pinnedKeys.Add(key);
				_view.PinRow(key);
			}
			else
			{
				_pinnedKeys.Add(key);
				this.QueueAutoRefresh();
			}
		}


		public override void UnpinRow(object[] key)
		{
			base.UnpinRow(key);
			// Removes every stored key that matches, so repeated pins of the same key all go. The
			// loop runs backwards so RemoveAt does not skip the next entry. Keys of a different
			// length never match.
			DataSourcePropertiesComparer keyComparer = this.GetPrimaryKeyComparer();
			if (_view != null)
			{
				for (int i = _pinnedKeys.Count - 1; i >= 0; i--)
				{
					object[] localKey = _pinnedKeys[i];
					if(localKey.Length == key.Length && keyComparer.CompareKeys(localKey, key) == 0)
					{
						_pinnedKeys.RemoveAt(i);
						// The view is given the stored key rather than the caller's array, so it
						// can find the same instance it was pinned with.
						_view.UnpinRow(localKey);
					}
				}
			}
			else
			{
				for (int i = _pinnedKeys.Count - 1; i >= 0; i--)
				{
					object[] localKey = _pinnedKeys[i];
					if(localKey.Length == key.Length && keyComparer.CompareKeys(localKey, key) == 0)
					{
						_pinnedKeys.RemoveAt(i);
					}
				}
				this.QueueAutoRefresh();
			}
			_lastStartSection = -1;
			_lastEndSection = -1;

		}

		public override void ClearPinnedRows()
		{
			base.ClearPinnedRows();
			// A snapshot is iterated because UnpinRow removes entries from _pinnedKeys during the
			// loop.
			foreach (object[] key in _pinnedKeys.ToArray())
			{
				this.UnpinRow(key);
			}
		}

		/// <summary>
		/// Rows are only reported as pinned while a view exists. Shifted rows always count as
		/// pinned. Any other row is pinned when its primary key values, or the item itself if there
		/// is no primary key, match a stored key.
		/// </summary>
		public override bool IsRowPinned(int row)
		{
			if (_view == null)
			{
				return false;
			}

			object item = this.GetItemAtIndex(row);
			if(item == null)
			{
				return false;
			}

			DataSourceSpecialRow si = item as DataSourceSpecialRow;
			if(si != null)
			{
				if(si.RowType == DataSourceRowType.ShiftedRow)
				{
					return true;
				}
			}
			
			DataSourcePropertiesComparer keyComparer = this.GetPrimaryKeyComparer();

			object[] pk;
			if (this.ActualPrimaryKey == null)
			{
				pk = new object[] { item };
			}
			else
			{
				pk = new object[ActualPrimaryKey.Length];
				for (int i = 0; i < ActualPrimaryKey.Length; i++)
				{
					pk[i] = this.GetItemProperty(item, ActualPrimaryKey[i]);
				}
			}

			for (int i = 0; i < _pinnedKeys.Count; i++)
			{
				if (keyComparer.CompareKeys(_pinnedKeys[i], pk) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A single flag is shared by all three capability getters. If the external source's
		/// override reads any of them again during the call, that inner read returns true instead
		/// of recursing.
		/// </summary>
		private bool _checkingExternal = false;

		public override bool IsSortingSupported
		{
			get
			{
				if (this.ExternalDataSource != null && this._checkingExternal == false)
				{
					this._checkingExternal = true;
					bool isSortingSupported = this.ExternalDataSource.IsSortingSupportedOverride;
					this._checkingExternal = false;
					return isSortingSupported;
				}
				return true;
			}
		}
		public override bool IsFilteringSupported
		{
			get
			{
				if (this.ExternalDataSource != null && this._checkingExternal == false)
				{
					this._checkingExternal = true;
					bool isFilteringSupported = this.ExternalDataSource.IsFilteringSupportedOverride;
					this._checkingExternal = false;
					return isFilteringSupported;
				}
				return true;
			}
		}
		public override bool IsGroupingSupported
		{
			get
			{
				if (this.ExternalDataSource != null && this._checkingExternal == false)
				{
					this._checkingExternal = true;
					bool isGroupingSupported = this.ExternalDataSource.IsGroupingSupportedOverride;
					this._checkingExternal = false;
					return isGroupingSupported;
				}
				return true;
			}
		}




		/// <summary>
		/// Headers and footers rank highest at 3, shifted rows at 2 and normal rows at 1.
		/// </summary>
		public override int GetStickyRowPriority(int row)
		{
			if (GetRowType(row) == DataSourceRowType.SectionHeader || GetRowType(row) == DataSourceRowType.SectionFooter)
			{
				return 3;
			}
			else if (GetRowType(row) == DataSourceRowType.ShiftedRow)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Returns null without a view, or when there are neither groups nor pins. Otherwise it
		/// lists the sticky row indices for the sections spanning the requested visible range. The
		/// result is cached and reused while the start and end sections and their pinned counts
		/// stay the same.
		/// </summary>
		public override int[] GetStickyRows()
		{

			if (_view == null || (
						(this.GroupDescriptions == null || this.GroupDescriptions.All.Count == 0)
						&& !(this.HasPinnedRows())
					  )
				)
			{
				return null;
			}

			SectionData startSectionData = null;
			SectionData endSectionData = null;
			if (_view.Sections.Count == 1)
			{
				startSectionData = _view.Sections[0];
				endSectionData = _view.Sections[0];
			}
			else
			{
				startSectionData = _view.GetSection(this.FirstVisibleIndexRequested);
				endSectionData = _view.GetSection(this.LastVisibleIndexRequested);
			}

			

			if (startSectionData == null || endSectionData == null)
			{
				return null;
			}

			if (startSectionData.SectionIndex == _lastStartSection &&
					startSectionData.PinnedCount == _lastStartSectionPinCount &&
				endSectionData.SectionIndex == _lastEndSection &&
					endSectionData.PinnedCount == _lastEndSectionPinCount)
			{
				return _pinnedRowsInOrder;
			}

			_lastStartSection = startSectionData.SectionIndex;
			_lastEndSection = endSectionData.SectionIndex;
			_lastStartSectionPinCount = startSectionData.PinnedCount;
			_lastEndSectionPinCount = endSectionData.PinnedCount;

			if (_view.Sections.Count == 1)
			{
				_lastEndSection = endSectionData.SectionEndIndex;
			}

			int shift = 0;
			// When headers are emitted, each section's pinned rows start one row after its header.
			if (this.ShouldEmitSectionHeaders && this.HasGroups)
			{
				shift = 1;
			}


			List<int> pinnedRows = new List<int>();

			
			// For example, a section starting at 10 with a header and two pinned rows adds 10, 11
			// and 12, and then its footer index if footers are emitted.
			for (int i = startSectionData.SectionIndex; i <= endSectionData.SectionIndex; i++)
			{
				if (this.ShouldEmitSectionHeaders && this.HasGroups)
				{
					pinnedRows.Add(_view.Sections[i].SectionStartIndex);
				}
				if (this.ShouldEmitShiftedRows)
				{
					for (int it = 0; it < _view.Sections[i].PinnedCount; it++)
					{
						pinnedRows.Add(_view.Sections[i].SectionStartIndex + it + shift);
					}
				}

				if (this.ShouldEmitSectionFooters && this.HasGroups)
				{
					pinnedRows.Add(_view.Sections[i].SectionEndIndex);
				}
			}

			// The cached array itself is returned, so later calls that hit the cache return the
			// same instance.
			_pinnedRowsInOrder = pinnedRows.ToArray();

			return _pinnedRowsInOrder;
		}

		public override bool IsExclusivelySticky(int row)
		{
			return GetRowType(row) == DataSourceRowType.SectionHeader || GetRowType(row) == DataSourceRowType.SectionFooter;
		}

		/// <summary>
		/// Pinned primary keys, in pin order. Each entry is one key array, or a single-item array
		/// when there is no primary key.
		/// </summary>
		private List<object[]> _pinnedKeys = new List<object[]>();

		/// <summary>
		/// A value of -1 means no cached range, which forces GetStickyRows to rebuild its list.
		/// </summary>
		private int _lastStartSection = -1;
		private int _lastEndSection = -1;
		private int _lastStartSectionPinCount = -1;
		private int _lastEndSectionPinCount = -1;
		private int[] _pinnedRowsInOrder;

		public override DataSourceRowType GetRowType(int row)
		{
			// Negative indices are reported as normal rows without any item lookup.
			if (row < 0)
			{
				return DataSourceRowType.Normal;
			}

			object item = this.GetItemAtIndex(row);
			if (item is DataSourceSpecialRow)
			{
				return ((DataSourceSpecialRow)item).RowType;
			}
			return DataSourceRowType.Normal;
		}
	}





}
