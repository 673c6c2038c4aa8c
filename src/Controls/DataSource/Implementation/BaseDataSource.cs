/*
 * Wraps a data provider, supplied by a subclass through ActualBaseDataProvider, and mirrors that
 * provider's schema and item count for consumers. Every property setter goes through
 * OnPropertyUpdated, which raises PropertyChanged and then lets PropertyUpdatedOverride push the
 * value to the provider or queue a refresh. Refreshes are coalesced: QueueAutoRefresh sets
 * _autoRefreshQueued and enqueues DoRefreshInternal on the ExecutionContext once, and
 * DeferAutoRefresh holds them off. Item changes come from the provider through
 * DefaultDataSourceDataProviderUpdateNotifier into the OnXxx methods, which recompute ActualCount
 * before rebroadcasting to UpdateNotifier. The sort, group and filter collections are kept in step
 * with the provider's through SyncTarget.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Infragistics.Controls.DataSource.Implementation
{
	[Widget]
    [TSIgnore]	
    internal abstract class BaseDataSource : IDataSource, ISupportsDataChangeNotifications, IDataSourceSupportsIndexedAccess, IDataSourceSupportsCount, System.ComponentModel.INotifyPropertyChanged
	{
		#region Constructor

		public BaseDataSource()
		{
			// The notifier is created first because OnActualDataProviderChanged hands this same
			// instance to each provider, so it must exist before any provider is attached.
			this._dataProviderUpdateNotifier = new DefaultDataSourceDataProviderUpdateNotifier(this);

			this._sortDescriptions = new SortDescriptionCollection();
			this._groupDescriptions = new SortDescriptionCollection();
			// Listeners are attached once here, so from now on any edit to these collections
			// reaches the On...Changed hooks and queues a refresh.
			this._sortDescriptions.AddListener(this.SortDescriptions_CollectionChanged);
			this._groupDescriptions.AddListener(this.GroupDescriptions_CollectionChanged);

			this._filterExpressions = new FilterExpressionCollection();
			this._filterExpressions.AddListener(this.FilterExpressions_CollectionChanged);
		}

		private void SortDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnSortDescriptionsChanged(e);
		}

		private void GroupDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnGroupDescriptionsChanged(e);
		}

		private void FilterExpressions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnFilterExpressionsChanged(e);
		}

		protected virtual void OnSortDescriptionsChanged(NotifyCollectionChangedEventArgs args)
		{
			this.QueueAutoRefresh();
		}

		/// <summary>
		/// When grouping is unsupported, group edits are ignored entirely: HasGroups keeps its
		/// value and no refresh is queued. Otherwise one or more descriptions sets HasGroups and
		/// zero clears it.
		/// </summary>
		protected virtual void OnGroupDescriptionsChanged(NotifyCollectionChangedEventArgs args)
		{
			if (this.IsGroupingSupported)
            {
				if (this.GroupDescriptions != null && this.GroupDescriptions.All.Count > 0)
				{
					this.HasGroups = true;
				}
				else
				{
					this.HasGroups = false;
				}

				this.QueueAutoRefresh();
			}
		}

		/// <summary>
		/// Tells whether any group descriptions exist, but is only updated while
		/// IsGroupingSupported is true.
		/// </summary>
		protected bool HasGroups
		{ get; set; }

		protected virtual void OnFilterExpressionsChanged(NotifyCollectionChangedEventArgs args)
		{
			this.QueueAutoRefresh();
		}

		/// <summary>
		/// Always false here; overrides decide which indexes hold placeholder items.
		/// </summary>
		public virtual bool IsPlaceholderItem(int index)
		{
			return false;
		}
		#endregion
		#region ExternalObject

		protected internal object ExternalObject
		{ get; set; }

		protected internal IExternalDataSource ExternalDataSource
		{ get; set; }
		#endregion
		#region ActualBaseDataProvider

		internal const string ActualBaseDataProviderPropertyName = "ActualBaseDataProvider";

		private IDataSourceDataProvider _actualBaseDataProvider;
		/// <summary>
		/// Supplied by each subclass; the members here check it for null before use, so a source
		/// without a provider skips all provider work.
		/// </summary>
		protected abstract IDataSourceDataProvider ActualBaseDataProvider
		{ get; }
		#endregion
		#region ActualSchema

		internal const string ActualSchemaPropertyName = "ActualSchema";

		private IDataSourceSchema _actualSchema;
		/// <summary>
		/// Set by RefreshInternal and by a schema change while refreshes are deferred; a new
		/// reference marks the comparables table stale through PropertyUpdatedOverride.
		/// </summary>
		public IDataSourceSchema ActualSchema
		{
			get { return this._actualSchema; }
			internal set
			{
				var oldValue = this._actualSchema;
				this._actualSchema = value;

				if (oldValue != this._actualSchema)
				{
					this.OnPropertyUpdated(ActualSchemaPropertyName, oldValue, this._actualSchema);
				}
			}
		}
		#endregion

		#region ActualCount

		internal const string ActualCountPropertyName = "ActualCount";

		private int _actualCount;
		/// <summary>
		/// Each assignment in this class passes the provider's count through ResolveFullCount, so
		/// the two match unless a subclass overrides it; EnsureComparables does nothing while this
		/// is zero.
		/// </summary>
		public int ActualCount
		{
			get { return this._actualCount; }
			internal set
			{
				var oldValue = this._actualCount;
				this._actualCount = value;

				if (oldValue != this._actualCount)
				{
					this.OnPropertyUpdated(ActualCountPropertyName, oldValue, this._actualCount);
				}
			}
		}
		#endregion

		#region FirstVisibleIndexRequested

		internal const string FirstVisibleIndexRequestedPropertyName = "FirstVisibleIndexRequested";

		private int _firstVisibleIndexRequested;
		[JAVASuppressWidgetMember]
		public int FirstVisibleIndexRequested
		{
			get { return this._firstVisibleIndexRequested; }
			set
			{
				var oldValue = this._firstVisibleIndexRequested;
				this._firstVisibleIndexRequested = value;

				if (oldValue != this._firstVisibleIndexRequested)
				{
					this.OnPropertyUpdated(FirstVisibleIndexRequestedPropertyName,
										   oldValue,
										   this._firstVisibleIndexRequested);
				}
			}
		}
		#endregion

		#region LastVisibleIndexRequested

		internal const string LastVisibleIndexRequestedPropertyName = "LastVisibleIndexRequested";

		private int _lastVisibleIndexRequested;
		[JAVASuppressWidgetMember]
		public int LastVisibleIndexRequested
		{
			get { return this._lastVisibleIndexRequested; }
			set
			{
				var oldValue = this._lastVisibleIndexRequested;
				this._lastVisibleIndexRequested = value;

				if (oldValue != this._lastVisibleIndexRequested)
				{
					this.OnPropertyUpdated(LastVisibleIndexRequestedPropertyName,
										   oldValue,
										   this._lastVisibleIndexRequested);
				}
			}
		}
		#endregion
		#region UpdateNotifier

		internal const string UpdateNotifierPropertyName = "UpdateNotifier";

		private IDataSourceUpdateNotifier _updateNotifier;
		[JAVASuppressWidgetMember]
		public IDataSourceUpdateNotifier UpdateNotifier
		{
			get { return this._updateNotifier; }
			set
			{
				var oldValue = this._updateNotifier;
				this._updateNotifier = value;

				if (oldValue != this._updateNotifier)
				{
					this.OnPropertyUpdated(UpdateNotifierPropertyName,
										  oldValue,
										  this._updateNotifier);
				}
			}
		}

		public virtual object GetItemAtIndex(int index)
		{
			return null;
		}

		/// <summary>
		/// Special rows are answered from their own stored values instead of the provider, but only
		/// when a provider is attached; with none every lookup yields null.
		/// </summary>
		public virtual object GetItemProperty(object item, string propertyName)
		{
			if (this.ActualBaseDataProvider != null)
			{
				if (item is DataSourceSpecialRow)
				{
					return GetSpecialRowItemValue((DataSourceSpecialRow)item, propertyName);
				}
				return this.ActualBaseDataProvider.GetItemValue(item, propertyName);
			}
			return null;
		}

		/// <summary>
		/// A shifted row stands in for TargetRow, so its values are read from that row through
		/// GetItemProperty, which resolves it again if it is itself a special row; other special
		/// rows return their stored value, or their section dictionary for "SectionInformation".
		/// </summary>
		protected internal object GetSpecialRowItemValue(DataSourceSpecialRow item, string valueName)
		{
			if (item.RowType == DataSourceRowType.ShiftedRow)
			{
				return GetItemProperty(item.TargetRow, valueName);
			}
			return item.GetValue(valueName);
		}

		public virtual object GetItemPropertyAtIndex(int index, string valueName)
		{
			return null;
		}
		#endregion

		[SuppressWidgetMember]
		public virtual bool FullSectionInformationWillForceLoad
		{
			get { return false; }
		}

		#region INotifyPropertyChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// PropertyChanged is raised before PropertyUpdatedOverride, so handlers run before
		/// dependent values change: setting PrimaryKey first raises PropertyChanged for it, then
		/// copies it into ActualPrimaryKey, whose own change raises a second, nested notification.
		/// </summary>
		protected void OnPropertyUpdated(string propertyName,
										 object oldValue,
										 object newValue)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this,
									new System.ComponentModel.PropertyChangedEventArgs(
										propertyName));
			}

			this.PropertyUpdatedOverride(propertyName, oldValue, newValue);
		}

		protected virtual void PropertyUpdatedOverride(string propertyName,
													   object oldValue,
													   object newValue)
		{
			switch (propertyName)
			{
				// This name has no constant in this class; a change reported under it rewires the
				// old and new providers.
				case "ActualDataProvider":
					this.OnActualDataProviderChanged(oldValue, newValue);
					break;
				case BaseDataSource.PrimaryKeyPropertyName:
					// The explicit key wins, and setting it to null also clears ActualPrimaryKey
					// until the next RefreshInternal falls back to the schema's key.
					this.ActualPrimaryKey = this.PrimaryKey;
					break;
				case BaseDataSource.ActualSchemaPropertyName:
					// A new schema can change property types, so EnsureComparables must rebuild
					// its table on its next call.
					this._comparablesDirty = true;
					break;
				case BaseDataSource.ActualPrimaryKeyPropertyName:
					this.OnActualPrimaryKeyChanged((string[])oldValue, (string[])newValue);
					break;
				case BaseDataSource.ExecutionContextPropertyName:
					if (this.ActualBaseDataProvider != null)
					{
						// The context is mirrored to the provider first; the refresh queued next
						// is only scheduled if the new context is non-null.
						this.ActualBaseDataProvider.ExecutionContext = this.ExecutionContext;
					}
					this.QueueAutoRefresh();
					break;
				case BaseDataSource.FirstVisibleIndexRequestedPropertyName:
				case BaseDataSource.LastVisibleIndexRequestedPropertyName:
					this.OnRequestedVisibleRangeChanged();
					break;
				case BaseDataSource.DeferAutoRefreshPropertyName:
					if (this.ActualBaseDataProvider != null)
					{
						this.ActualBaseDataProvider.DeferAutoRefresh = this.DeferAutoRefresh;
					}
					// Only leaving deferral queues a refresh, to apply the changes that were held
					// back; entering it just stops further refreshes.
					if (!(bool)newValue)
					{
						this.QueueAutoRefresh();
					}
					break;
				case BaseDataSource.PropertiesRequestedPropertyName:
					if(this.ActualBaseDataProvider != null)
					{
						// Unlike OnActualDataProviderChanged, this pushes null as well, clearing
						// the provider's list.
						this.ActualBaseDataProvider.PropertiesRequested = this.PropertiesRequested;
					}
					break;
				case BaseDataSource.ShouldEmitSectionHeadersPropertyName:
				case BaseDataSource.ShouldEmitSectionFootersPropertyName:
				case BaseDataSource.ShouldEmitShiftedRowsPropertyName:
					this.QueueAutoRefresh();
					break;
			}
		}

		protected void OnActualPrimaryKeyChanged(string[] oldValue, string[] newValue)
		{
			this.OnActualPrimaryKeyChangedOverrride(oldValue, newValue);
		}

		/// <summary>
		/// Empty hook; overrides react to a changed key here, after PropertyChanged for
		/// ActualPrimaryKey has been raised.
		/// </summary>
		protected virtual void OnActualPrimaryKeyChangedOverrride(string[] oldValue, string[] newValue)
		{

		}
		#endregion

		[SuppressWidgetMember]
		public virtual bool IsVirtual
		{
			get { return false; }
		}

		private IDataSourceDataProviderUpdateNotifier _dataProviderUpdateNotifier;
		protected IDataSourceDataProviderUpdateNotifier DataProviderUpdateNotifier
		{
			get { return this._dataProviderUpdateNotifier; }
		}

		/// <summary>
		/// Detaches the old provider before attaching the new one, so only the current provider
		/// reports into this source. NotifyUsingSourceIndexes is read from ActualBaseDataProvider
		/// rather than newValue, so that getter must already return the new provider when this
		/// runs.
		/// </summary>
		protected void OnActualDataProviderChanged(object oldValue, object newValue)
		{
			IDataSourceDataProvider oldActualBaseDataProvider = (IDataSourceDataProvider)oldValue;
			IDataSourceDataProvider newActualBaseDataProvider = (IDataSourceDataProvider)newValue;

			if (oldActualBaseDataProvider != null)
			{
				oldActualBaseDataProvider.UpdateNotifier = null;
			}

			if (newActualBaseDataProvider != null)
			{
				newActualBaseDataProvider.UpdateNotifier = this._dataProviderUpdateNotifier;
			}

			if (oldActualBaseDataProvider != null)
			{
				oldActualBaseDataProvider.SchemaChanged -= this.BaseDataProvider_SchemaChanged;
			}

			if (newActualBaseDataProvider != null)
			{
				newActualBaseDataProvider.SchemaChanged += this.BaseDataProvider_SchemaChanged;
				newActualBaseDataProvider.ExecutionContext = this.ExecutionContext;
				this.NotifyUsingSourceIndexes = this.ActualBaseDataProvider.NotifyUsingSourceIndexes;
			}
			else
			{
				this.NotifyUsingSourceIndexes = false;
			}

			if (oldActualBaseDataProvider != null)
			{
				// Clearing SyncTarget first stops edits here from reaching the old provider's
				// collections; the new targets set below receive them instead.
				this.SortDescriptions.SyncTarget = null;
				this.GroupDescriptions.SyncTarget = null;
				this.FilterExpressions.SyncTarget = null;
			}

			if (newActualBaseDataProvider != null)
			{
				this.SortDescriptions.SyncTarget = newActualBaseDataProvider.SortDescriptions;
				this.GroupDescriptions.SyncTarget = newActualBaseDataProvider.GroupDescriptions;
				this.FilterExpressions.SyncTarget = newActualBaseDataProvider.FilterExpressions;

				// A null request list is not pushed, which leaves the new provider's own setting
				// in place.
				if(this.PropertiesRequested != null)
				{
					newActualBaseDataProvider.PropertiesRequested = this.PropertiesRequested;
				}
			}

			// Queued last, after all wiring, so the refresh reads the new provider's schema and
			// count.
			this.QueueAutoRefresh();
		}

		protected virtual void OnRequestedVisibleRangeChanged()
		{
			
		}

		#region ExecutionContext

		internal const string ExecutionContextPropertyName = "ExecutionContext";

		private IDataSourceExecutionContext _executionContext;
		public IDataSourceExecutionContext ExecutionContext
		{
			get { return this._executionContext; }
			set
			{
				var oldValue = this._executionContext;
				this._executionContext = value;

				if (this._executionContext != oldValue)
				{
					this.OnPropertyUpdated(ExecutionContextPropertyName,
										 oldValue,
										 this._executionContext);
				}
			}
		}
		#endregion

		#region ISupportsDataChangeNotifications Members

		public event DataSourceSchemaChangedHandler SchemaChanged;

		#endregion

		private bool _isInitializing = false;
		/// <summary>
		/// True only when both an execution context and a provider are present.
		/// </summary>
		protected virtual bool CanInitialize()
		{
			if (this._executionContext != null &&
				this.ActualBaseDataProvider != null)
			{
				return true;
			}
			return false;
		}

		protected bool IsInitializing { get { return this._isInitializing; } }

		[SuppressWidgetMember]
		public virtual bool IsSortingSupported
		{
			get { return false; }
		}

		[SuppressWidgetMember]
		public virtual bool IsFilteringSupported
		{
			get { return false; }
		}

		#region SortDescriptions

		private SortDescriptionCollection _sortDescriptions;
		[SuppressWidgetMember]
		public SortDescriptionCollection SortDescriptions
		{
			get
			{
				return this._sortDescriptions;
			}
		}
		#endregion

		#region GroupDescriptions

		private SortDescriptionCollection _groupDescriptions;
		[SuppressWidgetMember]
		public SortDescriptionCollection GroupDescriptions
		{
			get
			{
				return this._groupDescriptions;
			}
		}
		#endregion

		#region Filter
		private FilterExpressionCollection _filterExpressions;
		[SuppressWidgetMember]
		public FilterExpressionCollection FilterExpressions
		{
			get
			{
				return this._filterExpressions;
			}
		}

		#endregion

		#region DeferAutoRefresh

		internal const string DeferAutoRefreshPropertyName = "DeferAutoRefresh";

		private bool _deferAutoRefresh;
		[JAVASuppressWidgetMember]
		public bool DeferAutoRefresh
		{
			get { return this._deferAutoRefresh; }
			set
			{
				var oldValue = this._deferAutoRefresh;
				this._deferAutoRefresh = value;

				if (this._deferAutoRefresh != oldValue)
				{
					this.OnPropertyUpdated(DeferAutoRefreshPropertyName,
										 oldValue,
										 this._deferAutoRefresh);
				}
			}
		}
		#endregion

		#region PrimaryKey

		internal const string PrimaryKeyPropertyName = "PrimaryKey";

		private string[] _primaryKey;
		[JAVASuppressWidgetMember]
		public string[] PrimaryKey
		{
			get { return this._primaryKey; }
			set
			{
				var oldValue = this._primaryKey;
				this._primaryKey = value;

				if (this._primaryKey != oldValue)
				{
					this.OnPropertyUpdated(PrimaryKeyPropertyName,
										   oldValue,
										   this._primaryKey);
				}
			}
		}
		#endregion

		#region ActualPrimaryKey

		internal const string ActualPrimaryKeyPropertyName = "ActualPrimaryKey";

		private string[] _actualPrimaryKey;
		[SuppressWidgetMember]
		public string[] ActualPrimaryKey
		{
			get { return this._actualPrimaryKey; }
			internal set
			{
				var oldValue = this._actualPrimaryKey;
				this._actualPrimaryKey = value;

				if (this._actualPrimaryKey != oldValue)
				{
					this.OnPropertyUpdated(ActualPrimaryKeyPropertyName,
										   oldValue,
										   this._actualPrimaryKey);
				}
			}
		}
		#endregion

		#region PropertiesRequested

		internal const string PropertiesRequestedPropertyName = "PropertiesRequested";

		private string[] _propertiesRequested;
		[JAVASuppressWidgetMember]
		public string[] PropertiesRequested
		{
			get { return this._propertiesRequested; }
			set
			{
				var oldValue = this._propertiesRequested;
				this._propertiesRequested = value;

				if (this._propertiesRequested != oldValue)
				{
					this.OnPropertyUpdated(PropertiesRequestedPropertyName,
										   oldValue,
										   this._propertiesRequested);
				}
			}
		}
		#endregion

		#region NotifyUsingSourceIndexes

		internal const string NotifyUsingSourceIndexesPropertyName = "NotifyUsingSourceIndexes";

		private bool _notifyUsingSourceIndexes;
		[SuppressWidgetMember]
		public bool NotifyUsingSourceIndexes
		{
			get { return this._notifyUsingSourceIndexes; }
			internal set
			{
				var oldValue = this._notifyUsingSourceIndexes;
				this._notifyUsingSourceIndexes = value;

				if (this._notifyUsingSourceIndexes != oldValue)
				{
					this.OnPropertyUpdated(NotifyUsingSourceIndexesPropertyName,
										 oldValue,
										 this._notifyUsingSourceIndexes);
				}
			}
		}
		#endregion

		[SuppressWidgetMember]
		public virtual bool IsItemIndexLookupSupported
		{
			get { return false; }
		}

		[SuppressWidgetMember]
		public virtual bool IsKeyIndexLookupSupported
		{
			get { return false; }
		}
		protected virtual void InitializeOverride()
		{
		}
		/// <summary>
		/// Returns its input here; each ActualCount assignment in this class goes through it, so an
		/// override changes the count consumers see.
		/// </summary>
		protected virtual int ResolveFullCount(int count)
		{
			return count;
		}
		/// <summary>
		/// ExecutionContext must be set whenever this event can fire, since the body runs through
		/// its Execute.
		/// </summary>
		private void BaseDataProvider_SchemaChanged(object sender, DataSourceDataProviderSchemaChangedEventArgs args)
		{
			this.ExecutionContext.Execute(new DataSourceExecutionContextExecuteCallback(() =>
			{
				this._schemaDirty = true;
				this._comparablesDirty = true;
				this.QueueAutoRefresh();

				// While deferred, the QueueAutoRefresh call above does nothing, so the new schema
				// and count are applied and SchemaChanged is raised here at once; otherwise the
				// queued refresh does this and raises SchemaChanged because _schemaDirty is set.
				if (this.DeferAutoRefresh)
				{
					this.ActualSchema = args.Schema;
					this.ActualCount = ResolveFullCount(args.Count);
					this.NotifySchemaChanged();
				}
			}));
		}

		private bool _schemaDirty;
		/// <summary>
		/// True from the moment DoRefreshInternal is enqueued until it runs or is flushed, so any
		/// number of QueueAutoRefresh calls in between produce one refresh.
		/// </summary>
		internal bool _autoRefreshQueued;
		private void NotifySchemaChanged()
		{
			if (this.SchemaChanged != null)
			{
				this.SchemaChanged(this, new DataSourceSchemaChangedEventArgs(this.ActualSchema,
																			  this.ActualCount));
			}
		}

		#region IBaseDataProviderUpdateNotifier Members

		/// <summary>
		/// Non-virtual entry point used by the default notifier; it always routes to the
		/// overridable OnSetItemOverride, and the other three change kinds follow the same pattern.
		/// </summary>
		protected internal void OnSetItem(int index, object oldItem, object newItem)
		{
			this.OnSetItemOverride(index, oldItem, newItem);
		}
		protected internal virtual void OnBroadcastSetItem(int index, object oldItem, object newItem)
		{
			if (this.UpdateNotifier != null)
			{
				this.UpdateNotifier.NotifySetItem(index, oldItem, newItem);
			}
		}

		/// <summary>
		/// The count is recomputed from the provider before broadcasting, so listeners handling the
		/// change already see the matching ActualCount.
		/// </summary>
		protected internal virtual void OnSetItemOverride(int index, object oldItem, object newItem)
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualCount = this.ResolveFullCount(this.ActualBaseDataProvider.ActualCount);
			}
			this.OnBroadcastSetItem(index, oldItem, newItem);
		}

		protected internal void OnClearItems()
		{
			this.OnClearItemsOverride();
		}
		protected internal virtual void OnBroadcastClearItems()
		{
			if (this.UpdateNotifier != null)
			{
				this.UpdateNotifier.NotifyClearItems();
            }
        }

		protected internal virtual void OnClearItemsOverride()
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualCount = this.ResolveFullCount(this.ActualBaseDataProvider.ActualCount);
			}
			this.OnBroadcastClearItems();
		}

		protected internal void OnInsertItem(int index, object newItem)
		{
			this.OnInsertItemOverride(index, newItem);
		}
		protected internal virtual void OnBroadcastInsertItem(int index, object newItem)
		{
			if (this.UpdateNotifier != null)
			{
				this.UpdateNotifier.NotifyInsertItem(index, newItem);
			}
		}

		/// <summary>
		/// After an insert the provider reports, say, 11 items instead of 10, so ActualCount
		/// becomes ResolveFullCount(11) before NotifyInsertItem passes the index on.
		/// </summary>
		protected internal virtual void OnInsertItemOverride(int index, object newItem)
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualCount = this.ResolveFullCount(this.ActualBaseDataProvider.ActualCount);
			}
			this.OnBroadcastInsertItem(index, newItem);
		}

		protected internal void OnRemoveItem(int index, object oldItem)
		{
			this.OnRemoveItemOverride(index, oldItem);
		}

		protected internal virtual void OnBroadcastRemoveItem(int index, object oldItem)
		{
			if (this.UpdateNotifier != null)
			{
				this.UpdateNotifier.NotifyRemoveItem(index, oldItem);
			}
		}

		protected internal virtual void OnRemoveItemOverride(int index, object oldItem)
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualCount = this.ResolveFullCount(this.ActualBaseDataProvider.ActualCount);
			}
			this.OnBroadcastRemoveItem(index, oldItem);
		}
		#endregion
		#region IBaseDataProviderUpdateRequester Members

		/// <summary>
		/// Passes a change request down to the provider; with no provider it is dropped. The other
		/// three Notify methods below behave the same way.
		/// </summary>
		public void NotifySetItem(int index, object oldItem, object newItem)
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualBaseDataProvider.NotifySetItem(index, oldItem, newItem);
			}
		}

		public void NotifyClearItems()
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualBaseDataProvider.NotifyClearItems();
			}
		}

		public void NotifyInsertItem(int index, object newItem)
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualBaseDataProvider.NotifyInsertItem(index, newItem);
			}
		}

		public void NotifyRemoveItem(int index, object oldItem)
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualBaseDataProvider.NotifyRemoveItem(index, oldItem);
			}
		}

		#endregion

		/// <summary>
		/// While deferred nothing happens, not even on the provider. The provider is asked on every
		/// call, so a refresh already pending here does not suppress the provider's own request.
		/// </summary>
		public void QueueAutoRefresh()
		{
			if (this.DeferAutoRefresh)
			{
				return;
			}

			if (this.ActualBaseDataProvider != null)
			{
				this.ActualBaseDataProvider.QueueAutoRefresh();
			}

			if (this._autoRefreshQueued)
			{
				return;
            }

			// Without an execution context nothing is scheduled and the flag stays false, so the
			// source stays stale until Refresh or FlushAutoRefresh is called.
			if (this.ExecutionContext != null)
			{
				// The flag is set before enqueuing, so a call made while EnqueueAction runs sees
				// it and does not enqueue a second time.
				this._autoRefreshQueued = true;
				this.ExecutionContext.EnqueueAction(new DataSourceExecutionContextExecuteCallback(this.DoRefreshInternal));
			}
        }

		/// <summary>
		/// When deferred, the pending refresh is dropped rather than kept; leaving deferral queues
		/// a new one.
		/// </summary>
		internal void DoRefreshInternal()
		{
			if (this.DeferAutoRefresh)
			{
				this._autoRefreshQueued = false;
				return;
			}

			if (this.ActualBaseDataProvider != null)
			{
				// The provider is flushed even when nothing is queued here, because its queue is
				// independent of _autoRefreshQueued.
				this.ActualBaseDataProvider.FlushAutoRefresh();
			}

			// A refresh already run by FlushAutoRefresh has cleared the flag, so the enqueued
			// callback that arrives later stops here.
			if (!this._autoRefreshQueued)
			{
				return;
			}
			// Cleared before refreshing, so a QueueAutoRefresh triggered inside RefreshInternal
			// schedules a new pass instead of being swallowed.
			this._autoRefreshQueued = false;

			this.RefreshInternal();
		}

		/// <summary>
		/// Copies the provider's schema and count, takes the schema's primary key when none was set
		/// explicitly, runs the subclass hook, then raises SchemaChanged once if a schema change is
		/// pending.
		/// </summary>
		internal void RefreshInternal()
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualSchema = this.ActualBaseDataProvider.ActualSchema;
                this.ActualCount = this.ResolveFullCount(this.ActualBaseDataProvider.ActualCount);
			}

			if (this.ActualSchema != null && this.PrimaryKey == null)
			{
				this.ActualPrimaryKey = this.ActualSchema.PrimaryKey;
			}			

			// The hook sees the updated schema, count and key but runs before SchemaChanged, so
			// listeners are told only after the subclass has updated.
			this.RefreshInternalOverride();

			if (this._schemaDirty)
			{
				this._schemaDirty = false;
				this.NotifySchemaChanged();
			}
		}

		protected virtual void RefreshInternalOverride()
		{
		}

		#region IDataSource Members


		/// <summary>
		/// Runs a pending refresh synchronously instead of waiting for the execution context to run
		/// it.
		/// </summary>
		public void FlushAutoRefresh()
		{
			this.DoRefreshInternal();
		}
		
		/// <summary>
		/// Forces both the provider and this source to refresh now, ignoring DeferAutoRefresh and
		/// leaving _autoRefreshQueued as it is, so a refresh already queued still runs later.
		/// </summary>
		public void Refresh()
		{
			if (this.ActualBaseDataProvider != null)
			{
				this.ActualBaseDataProvider.Refresh();
			}
			this.RefreshInternal();
		}
		#endregion

		#region IDataSourceSupportsIndexedAccess Members

		public virtual int IndexOfItem(object item)
		{
			return -1;
		}

		[JAVASuppressWidgetMember]
		public virtual int IndexOfKey(object[] key)
		{
			return -1;
		}

		/// <summary>
		/// Fills the caller's key array in ActualPrimaryKey order, so the array must be at least as
		/// long as the key; with no key or no provider it is left untouched. Values come from the
		/// provider directly, without special-row handling.
		/// </summary>
		protected virtual void GetPrimaryKeyValue(object item, object[] key)
		{
			string[] primaryKeyNames = this.ActualPrimaryKey;
			if(primaryKeyNames == null || primaryKeyNames.Length < 1 || this.ActualBaseDataProvider == null)
			{
				return;
			}

			for (int i = 0; i < primaryKeyNames.Length; i++)
			{
				key[i] = this.ActualBaseDataProvider.GetItemValue(item, primaryKeyNames[i]);
			}
		}

		public virtual DataSourceRowType GetRowType(int row)
		{
			return DataSourceRowType.Normal;
		}

		public virtual string GetMainValuePath(DataSourceRowType rowType)
		{
			// Special rows answer this name with their section dictionary in
			// DataSourceSpecialRow.GetValue.
			return "SectionInformation";
		}

		public virtual int[] GetStickyRows()
		{
			return null;
		}

		/// <summary>
		/// Only section headers and footers span.
		/// </summary>
		public virtual bool IsRowSpanning(DataSourceRowType rowType)
		{
			return rowType == DataSourceRowType.SectionHeader || rowType == DataSourceRowType.SectionFooter;
		}

		public virtual int GetStickyRowPriority(int row)
		{
			return -1;
		}

		public virtual bool IsExclusivelySticky(int row)
		{
			return false;
		}

		public virtual void PinRow(object[] key)
		{

		}

		public virtual void UnpinRow(object[] key)
		{

		}

		public virtual void ClearPinnedRows()
		{

		}

		public virtual bool IsRowPinned(int row)
		{
			return false;
		}
		#endregion

		#region IDataSourceSupportsGrouping Members

		public virtual bool IsGroupingSupported
		{
			get { return false; }
		}

		#region ShouldEmitSectionHeaders

		internal const string ShouldEmitSectionHeadersPropertyName = "ShouldEmitSectionHeaders";

		/// <summary>
		/// Headers default on, footers off and shifted rows on; changing any of the three queues a
		/// refresh.
		/// </summary>
		private bool _shouldEmitSectionHeaders = true;
		public bool ShouldEmitSectionHeaders
		{
			get { return this._shouldEmitSectionHeaders; }
			set
			{
				var oldValue = this._shouldEmitSectionHeaders;
				this._shouldEmitSectionHeaders = value;

				if (this._shouldEmitSectionHeaders != oldValue)
				{
					this.OnPropertyUpdated(ShouldEmitSectionHeadersPropertyName,
										 oldValue,
										 this._shouldEmitSectionHeaders);
				}
			}
		}
		#endregion

		#region ShouldEmitSectionFooters

		internal const string ShouldEmitSectionFootersPropertyName = "ShouldEmitSectionFooters";

		private bool _shouldEmitSectionFooters;
		public bool ShouldEmitSectionFooters
		{
			get { return this._shouldEmitSectionFooters; }
			set
			{
				var oldValue = this._shouldEmitSectionFooters;
				this._shouldEmitSectionFooters = value;

				if (this._shouldEmitSectionFooters != oldValue)
				{
					this.OnPropertyUpdated(ShouldEmitSectionFootersPropertyName,
										 oldValue,
										 this._shouldEmitSectionFooters);
				}
			}
		}
		#endregion

		#region ShouldEmitShiftedRows

		internal const string ShouldEmitShiftedRowsPropertyName = "ShouldEmitShiftedRows";

		private bool _shouldEmitShiftedRows = true;
		public bool ShouldEmitShiftedRows
		{
			get { return this._shouldEmitShiftedRows; }
			set
			{
				var oldValue = this._shouldEmitShiftedRows;
				this._shouldEmitShiftedRows = value;

				if (this._shouldEmitShiftedRows != oldValue)
				{
					this.OnPropertyUpdated(ShouldEmitShiftedRowsPropertyName,
										 oldValue,
										 this._shouldEmitShiftedRows);
				}
			}
		}
		#endregion

		private bool _comparablesDirty;
		/// <summary>
		/// Indexed like schema.PropertyNames: an entry is true when that property's values
		/// implement IComparable.
		/// </summary>
		protected bool[] dp;
		/// <summary>
		/// Rebuilds dp only when marked dirty and there are rows to probe; types are taken from one
		/// sample row rather than from the schema.
		/// </summary>
		protected void EnsureComparables(IDataSourceSchema schema)
		{
			if (this._comparablesDirty && this.ActualCount > 0)
			{
				this.dp = new bool[schema.PropertyNames.Length];
				// Find out which properties can be directly compared
				int firstTestRow = this.FirstVisibleIndexRequested;
				object testRow = GetItemAtIndex(firstTestRow);
				
				// Skip over data source special rows
				while (testRow is DataSourceSpecialRow && firstTestRow < LastVisibleIndexRequested)
				{
					firstTestRow++;
					testRow = GetItemAtIndex(firstTestRow);
				}

				// With no usable sample row, dp stays an all-false array and the dirty flag stays
				// set, so the next call tries again.
				if (testRow == null || testRow is DataSourceSpecialRow)
				{
					return;
				}

				Type t = testRow.GetType();

				for (int i = 0; i < schema.PropertyNames.Length; i++)
				{
					PropertyInfo dpi = t.GetProperty(schema.PropertyNames[i]);
					// "[key]" names and fields have no property: the value in the test row tells
					Type propertyType = dpi != null ? dpi.PropertyType : null;
					if (propertyType == null)
					{
						object value = this.GetItemProperty(testRow, schema.PropertyNames[i]);
						// A null sample value gives no type, so object is used and the property
						// counts as not comparable.
						propertyType = value != null ? value.GetType() : typeof(object);
					}
					Type iComparable = typeof(IComparable);
					this.dp[i] = iComparable.IsAssignableFrom(propertyType);
					if (!this.dp[i])
					{
						// Nullable<int> does not implement IComparable, so int? is judged by its
						// underlying int; for non-nullable types GetUnderlyingType returns null,
						// and IsAssignableFrom(null) is false.
						this.dp[i] = iComparable.IsAssignableFrom(Nullable.GetUnderlyingType(propertyType));
					}
				}
				// Cleared only after every property has been classified.
				this._comparablesDirty = false;
			}
		}
		#endregion
	}
}
