/*
 * Wraps an internal data-source engine in a WPF DependencyObject so its settings can be data
 * bound, and forwards item access, change notifications, sorting, grouping, section and sticky-row
 * queries to that engine. Settings flow both ways: each writable dependency property's change
 * callback pushes the new value into the engine, and a PropertyChanged handler on the engine
 * copies engine-side changes back into the matching dependency property. A per-instance name of
 * the property being written keeps an engine notification raised during that write from being
 * copied straight back. The engine is passed to the constructor, which then gives the engine this
 * object and a dispatcher-based execution context before any other use.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace Infragistics.Controls.DataSource
{
	/// <summary>
	/// Creates a table based on an underlying collection, which can be used to back other control types.
	/// </summary>
	public class BaseDataSource : DependencyObject, IDataSource, ISupportsDataChangeNotifications, IDataSourceSupportsIndexedAccess, IDataSourceSupportsCount, IExternalDataSource
	{
		/// <summary>
		/// Identifies the ActualSchema dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the ActualSchema dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty ActualSchemaProperty =
			DependencyProperty.Register("ActualSchema", typeof(IDataSourceSchema), typeof(BaseDataSource), new PropertyMetadata(null,
			(sender, e) =>
			{
				// Sets the guard name before writing into the engine and clears it afterwards, so
				// a PropertyChanged for ActualSchema that the engine raises during this write is
				// ignored by the sync handler instead of being written back into this property.
				// Every writable property below repeats this pattern with its own name.
				IDataSourceSchema value = e.NewValue as IDataSourceSchema;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "ActualSchema";
				((BaseDataSource)sender)._BaseDataSourceImplementation.ActualSchema = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the ActualCount dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the ActualCount dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty ActualCountProperty =
			DependencyProperty.Register("ActualCount", typeof(int), typeof(BaseDataSource), new PropertyMetadata(0,
			(sender, e) =>
			{
				// WPF runs this callback only when the effective value changes, so assigning the
				// same count twice reaches the engine once; the default is 0.
				int value = (int)e.NewValue;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "ActualCount";
				((BaseDataSource)sender)._BaseDataSourceImplementation.ActualCount = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the FirstVisibleIndexRequested dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the FirstVisibleIndexRequested dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty FirstVisibleIndexRequestedProperty =
			DependencyProperty.Register("FirstVisibleIndexRequested", typeof(int), typeof(BaseDataSource), new PropertyMetadata(0,
			(sender, e) =>
			{
				// The first and last requested indexes are separate properties, so the engine
				// receives one change before the other rather than both at once.
				int value = (int)e.NewValue;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "FirstVisibleIndexRequested";
				((BaseDataSource)sender)._BaseDataSourceImplementation.FirstVisibleIndexRequested = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the LastVisibleIndexRequested dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the LastVisibleIndexRequested dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty LastVisibleIndexRequestedProperty =
			DependencyProperty.Register("LastVisibleIndexRequested", typeof(int), typeof(BaseDataSource), new PropertyMetadata(0,
			(sender, e) =>
			{
				int value = (int)e.NewValue;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "LastVisibleIndexRequested";
				((BaseDataSource)sender)._BaseDataSourceImplementation.LastVisibleIndexRequested = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the UpdateNotifier dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the UpdateNotifier dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty UpdateNotifierProperty =
			DependencyProperty.Register("UpdateNotifier", typeof(IDataSourceUpdateNotifier), typeof(BaseDataSource), new PropertyMetadata(null,
			(sender, e) =>
			{
				// A null value is passed through to the engine unchanged, clearing its notifier.
				IDataSourceUpdateNotifier value = e.NewValue as IDataSourceUpdateNotifier;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "UpdateNotifier";
				((BaseDataSource)sender)._BaseDataSourceImplementation.UpdateNotifier = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the ExecutionContext dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the ExecutionContext dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty ExecutionContextProperty =
			DependencyProperty.Register("ExecutionContext", typeof(IDataSourceExecutionContext), typeof(BaseDataSource), new PropertyMetadata(null,
			(sender, e) =>
			{
				// Assigning this replaces the dispatcher-based context that OnCreateBaseDataSource
				// installed on the engine.
				IDataSourceExecutionContext value = e.NewValue as IDataSourceExecutionContext;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "ExecutionContext";
				((BaseDataSource)sender)._BaseDataSourceImplementation.ExecutionContext = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the DeferAutoRefresh dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the DeferAutoRefresh dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty DeferAutoRefreshProperty =
			DependencyProperty.Register("DeferAutoRefresh", typeof(bool), typeof(BaseDataSource), new PropertyMetadata(false,
			(sender, e) =>
			{
				// Defaults to false, and is pushed to the engine under the same write guard as the
				// other settings.
				bool value = (bool)e.NewValue;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "DeferAutoRefresh";
				((BaseDataSource)sender)._BaseDataSourceImplementation.DeferAutoRefresh = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the PrimaryKey dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the PrimaryKey dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty PrimaryKeyProperty =
			DependencyProperty.Register("PrimaryKey", typeof(string[]), typeof(BaseDataSource), new PropertyMetadata(null,
			(sender, e) =>
			{
				// The array reference is handed to the engine as is; the engine's resulting
				// ActualPrimaryKey comes back separately through Implementation_PropertyChanged.
				string[] value = e.NewValue as string[];
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "PrimaryKey";
				((BaseDataSource)sender)._BaseDataSourceImplementation.PrimaryKey = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// Identifies the PropertiesRequested dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the PropertiesRequested dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty PropertiesRequestedProperty =
			DependencyProperty.Register("PropertiesRequested", typeof(string[]), typeof(BaseDataSource), new PropertyMetadata(null,
			(sender, e) =>
			{
				// Passed to the engine under the same write guard as PrimaryKey.
				string[] value = e.NewValue as string[];
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = "PropertiesRequested";
				((BaseDataSource)sender)._BaseDataSourceImplementation.PropertiesRequested = value;
				((BaseDataSource)sender).BaseDataSourceCurrentlyWritingPropertyName = null;
			} ));

		/// <summary>
		/// The engine that every member forwards to; assigned only in the constructor and not
		/// reassigned anywhere in this class.
		/// </summary>
		private Implementation.BaseDataSource _BaseDataSourceImplementation;
		internal Implementation.BaseDataSource Implementation
		{
			get
			{
				return _BaseDataSourceImplementation;
			}
		}

		/// <summary>
		/// The two-way sync handler is attached before OnCreateBaseDataSource runs, so property
		/// changes the engine raises while it is configured there can already be copied into the
		/// dependency properties. OnCreateBaseDataSource dereferences the engine without a null
		/// check, so the constructor needs a non-null engine.
		/// </summary>
		internal BaseDataSource(Implementation.BaseDataSource BaseDataSourceImpl)
		{
			_BaseDataSourceImplementation = BaseDataSourceImpl;
			if (_BaseDataSourceImplementation != null)
			{
				((INotifyPropertyChanged) _BaseDataSourceImplementation).PropertyChanged += 
					new PropertyChangedEventHandler(_BaseDataSourceImplementation_PropertyChanged);
			}
			OnCreateBaseDataSource();
		}

		/// <summary>
		/// Name of the property this wrapper is currently pushing into the engine, or null between
		/// writes; it is compared with engine notifications to stop a feedback loop.
		/// </summary>
		internal string BaseDataSourceCurrentlyWritingPropertyName { get; set; }

		/// <summary>
		/// Copies an engine-side change into the matching dependency property. Setting that
		/// property runs its change callback, which writes the same value back into the engine with
		/// the guard set, so any second notification returns at the first check. Example: the
		/// engine raises ActualCount with a count of 250; this sets ActualCount to 250; the
		/// callback sets the guard to ActualCount and writes 250 into the engine; an echoed
		/// ActualCount notification then matches the guard and is dropped. Names not listed in the
		/// switch are ignored here.
		/// </summary>
		private void _BaseDataSourceImplementation_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			string propertyName = args.PropertyName;
			if (propertyName == BaseDataSourceCurrentlyWritingPropertyName)
			{
				return;
			}
			switch (propertyName)
			{
				case "ActualSchema":
					this.ActualSchema = _BaseDataSourceImplementation.ActualSchema;
					break;
				case "ActualCount":
					this.ActualCount = _BaseDataSourceImplementation.ActualCount;
					break;
				case "FirstVisibleIndexRequested":
					this.FirstVisibleIndexRequested = _BaseDataSourceImplementation.FirstVisibleIndexRequested;
					break;
				case "LastVisibleIndexRequested":
					this.LastVisibleIndexRequested = _BaseDataSourceImplementation.LastVisibleIndexRequested;
					break;
				case "UpdateNotifier":
					this.UpdateNotifier = _BaseDataSourceImplementation.UpdateNotifier;
					break;
				case "ExecutionContext":
					this.ExecutionContext = _BaseDataSourceImplementation.ExecutionContext;
					break;
				case "DeferAutoRefresh":
					this.DeferAutoRefresh = _BaseDataSourceImplementation.DeferAutoRefresh;
					break;
				case "PrimaryKey":
					this.PrimaryKey = _BaseDataSourceImplementation.PrimaryKey;
					break;
				case "PropertiesRequested":
					this.PropertiesRequested = _BaseDataSourceImplementation.PropertiesRequested;
					break;
			}
		}

		/// <summary>
		/// Gives the engine references to this wrapper as its external object and external data
		/// source, which is how the engine can reach the overridable support flags exposed through
		/// IExternalDataSource. The execution context is set on the engine directly, not through
		/// the dependency property callback, and it uses the dispatcher of the thread that created
		/// this DependencyObject.
		/// </summary>
		private void OnCreateBaseDataSource()
		{
			//  marking the implementation object that this external object is the observable object for it so that it can respond to
			//  responses from its works and send those out to the managed object
			this.Implementation.ExternalObject = this;

			//  marking the implementation as observable for data source related property changed to send out to the external data source
			this.Implementation.ExternalDataSource = this;

			//  marking the execution context of this data source to default to an xamlDispather since this object, being a dependency object, 
			//      lives in a UI marshalling context
			this.Implementation.ExecutionContext = new XamlDispatcherDataSourceExecutionContext(this.Dispatcher);

			// A second, one-way handler for NotifyUsingSourceIndexes and ActualPrimaryKey, whose
			// dependency properties have no change callback into the engine.
			this.Implementation.PropertyChanged += new PropertyChangedEventHandler(Implementation_PropertyChanged);
		}

		/// <summary>
		/// Read-only to outside code; it is written through the internal setter when the engine
		/// reports a change.
		/// </summary>
		public IDataSourceSchema ActualSchema
		{
			get
			{
				return (IDataSourceSchema)this.GetValue(ActualSchemaProperty);
			}
			internal set
			{
				this.SetValue(ActualSchemaProperty, value);
			}
		}

		public int ActualCount
		{
			get
			{
				return (int)this.GetValue(ActualCountProperty);
			}
			internal set
			{
				this.SetValue(ActualCountProperty, value);
			}
		}

		/// <summary>
		/// The public setters go through SetValue, so a binding and a direct assignment both reach
		/// the engine through the registered callbacks.
		/// </summary>
		public int FirstVisibleIndexRequested
		{
			get
			{
				return (int)this.GetValue(FirstVisibleIndexRequestedProperty);
			}
			set
			{
				this.SetValue(FirstVisibleIndexRequestedProperty, value);
			}
		}

		public int LastVisibleIndexRequested
		{
			get
			{
				return (int)this.GetValue(LastVisibleIndexRequestedProperty);
			}
			set
			{
				this.SetValue(LastVisibleIndexRequestedProperty, value);
			}
		}

		public IDataSourceUpdateNotifier UpdateNotifier
		{
			get
			{
				return (IDataSourceUpdateNotifier)this.GetValue(UpdateNotifierProperty);
			}
			set
			{
				this.SetValue(UpdateNotifierProperty, value);
			}
		}

		public IDataSourceExecutionContext ExecutionContext
		{
			get
			{
				return (IDataSourceExecutionContext)this.GetValue(ExecutionContextProperty);
			}
			set
			{
				this.SetValue(ExecutionContextProperty, value);
			}
		}

		public bool DeferAutoRefresh
		{
			get
			{
				return (bool)this.GetValue(DeferAutoRefreshProperty);
			}
			set
			{
				this.SetValue(DeferAutoRefreshProperty, value);
			}
		}

		public string[] PrimaryKey
		{
			get
			{
				return (string[])this.GetValue(PrimaryKeyProperty);
			}
			set
			{
				this.SetValue(PrimaryKeyProperty, value);
			}
		}

		public string[] PropertiesRequested
		{
			get
			{
				return (string[])this.GetValue(PropertiesRequestedProperty);
			}
			set
			{
				this.SetValue(PropertiesRequestedProperty, value);
			}
		}

		/// <summary>
		/// Refresh operations act on the engine directly and do not touch any dependency property.
		/// </summary>
		public virtual void FlushAutoRefresh()
		{
			this._BaseDataSourceImplementation.FlushAutoRefresh();
		}

		public virtual void Refresh()
		{
			this._BaseDataSourceImplementation.Refresh();
		}

		/// <summary>
		/// Index lookups are answered by the engine; IsItemIndexLookupSupported and
		/// IsKeyIndexLookupSupported report whether it supports them.
		/// </summary>
		public virtual int IndexOfItem(object item)
		{
			return this._BaseDataSourceImplementation.IndexOfItem(item);
		}

		public virtual int IndexOfKey(object[] key)
		{
			return this._BaseDataSourceImplementation.IndexOfKey(key);
		}

		public virtual bool IsPlaceholderItem(int index)
		{
			return this._BaseDataSourceImplementation.IsPlaceholderItem(index);
		}

		public virtual object GetItemAtIndex(int index)
		{
			return this._BaseDataSourceImplementation.GetItemAtIndex(index);
		}


		public virtual object GetItemProperty(object item, string propertyName)
		{
			return this._BaseDataSourceImplementation.GetItemProperty(item, propertyName);
		}

		public virtual object GetItemPropertyAtIndex(int index, string valueName)
		{
			return this._BaseDataSourceImplementation.GetItemPropertyAtIndex(index, valueName);
		}

		

		/// <summary>
		/// Callers report edits to the underlying collection through these four methods, which pass
		/// the index and items to the engine unchanged.
		/// </summary>
		public virtual void NotifySetItem(int index, object oldItem, object newItem)
		{
			this._BaseDataSourceImplementation.NotifySetItem(index, oldItem, newItem);
		}

		public virtual void NotifyClearItems()
		{
			this._BaseDataSourceImplementation.NotifyClearItems();
		}

		public virtual void NotifyInsertItem(int index, object newItem)
		{
			this._BaseDataSourceImplementation.NotifyInsertItem(index, newItem);
		}

		public virtual void NotifyRemoveItem(int index, object oldItem)
		{
			this._BaseDataSourceImplementation.NotifyRemoveItem(index, oldItem);
		}
		

		public virtual void QueueAutoRefresh()
		{
			this._BaseDataSourceImplementation.QueueAutoRefresh();
		}

		public bool FullSectionInformationWillForceLoad
		{
			get
			{
				return this.Implementation.FullSectionInformationWillForceLoad;
			}
		}

		/// <summary>
		/// No write guard is checked here because these two properties have internal setters and no
		/// callback that writes into the engine, so there is no echo to suppress.
		/// </summary>
		void Implementation_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "NotifyUsingSourceIndexes":
					this.NotifyUsingSourceIndexes = this.Implementation.NotifyUsingSourceIndexes;
					break;
				case "ActualPrimaryKey":
					this.ActualPrimaryKey = this.Implementation.ActualPrimaryKey;
					break;
			}
		}

		/// <summary>
		/// Identifies the NotifyUsingSourceIndexes dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the NotifyUsingSourceIndexes dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty NotifyUsingSourceIndexesProperty =
			DependencyProperty.Register("NotifyUsingSourceIndexes", typeof(bool), typeof(BaseDataSource), new PropertyMetadata(false));

		/// <summary>
		/// Identifies the ActualPrimaryKey dependency property.
		/// </summary>
		/// <value>
		/// The identifier for the ActualPrimaryKey dependency property.
		/// </value>
		[SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
		public static readonly DependencyProperty ActualPrimaryKeyProperty =
			DependencyProperty.Register("ActualPrimaryKey", typeof(string[]), typeof(BaseDataSource), new PropertyMetadata(null));

		 
		/// <summary>
		/// Mirrors the engine's value each time the engine raises a change for it.
		/// </summary>
		public bool NotifyUsingSourceIndexes
		{
			get
			{
				return (bool)this.GetValue(NotifyUsingSourceIndexesProperty);
			}
			internal set
			{
				this.SetValue(NotifyUsingSourceIndexesProperty, value);
			}
		}

		public string[] ActualPrimaryKey
		{
			get
			{
				return (string[])this.GetValue(ActualPrimaryKeyProperty);
			}
			internal set
			{
				this.SetValue(ActualPrimaryKeyProperty, value);
			}
		}

		/// <summary>
		/// Backing delegate for SchemaChanged; while it is non-null the wrapper holds exactly one
		/// subscription on the engine's SchemaChanged event.
		/// </summary>
		DataSourceSchemaChangedHandler _schemaChanged;
		/// <summary>
		/// Subscribes to the engine lazily: adding the first handler attaches
		/// Implementation_SchemaChanged, and removing the last one detaches it, so a wrapper with
		/// no listeners keeps no handler on the engine. Removal builds a new delegate instance,
		/// which still matches the attached one because delegate equality compares target and
		/// method.
		/// </summary>
		public event DataSourceSchemaChangedHandler SchemaChanged
		{
			add
			{
				bool hadHandlers = _schemaChanged != null;
				_schemaChanged += value;
				if (_schemaChanged != null && !hadHandlers)
				{
					Implementation.SchemaChanged += new DataSourceSchemaChangedHandler(Implementation_SchemaChanged);
				}
			}
			remove
			{
				bool hadHandlers = _schemaChanged != null;
				_schemaChanged -= value;
				if (_schemaChanged == null && hadHandlers)
				{
					Implementation.SchemaChanged -= new DataSourceSchemaChangedHandler(Implementation_SchemaChanged);
				}
			}
		}

		/// <summary>
		/// Re-raises the event with this wrapper as the sender, passing the engine's arguments
		/// unchanged.
		/// </summary>
		void Implementation_SchemaChanged(object sender, DataSourceSchemaChangedEventArgs args)
		{
			if (this._schemaChanged != null)
			{
				this._schemaChanged(this, args);
			}
		}

		public bool IsVirtual
		{
			get
			{
				return Implementation.IsVirtual;
			}
		}

		/// <summary>
		/// Routed through a protected virtual override so a subclass can change the answer; the
		/// engine reads the same override through the explicit IExternalDataSource members below.
		/// </summary>
		public bool IsSortingSupported
		{
			get
			{
				return IsSortingSupportedOverride;
			}
		}

		protected virtual bool IsSortingSupportedOverride
		{
			get
			{
				return Implementation.IsSortingSupported;
			}
		}

		public bool IsItemIndexLookupSupported
		{
			get
			{
				return Implementation.IsItemIndexLookupSupported;
			}
		}

		public bool IsKeyIndexLookupSupported
		{
			get
			{
				return Implementation.IsKeyIndexLookupSupported;
			}
		}


		public SortDescriptionCollection SortDescriptions
		{
			get
			{
				return Implementation.SortDescriptions;
			}
		}


		/// <summary>
		/// Filtering support and the filter expressions are read straight from the engine rather
		/// than through a virtual override.
		/// </summary>
		public bool IsFilteringSupported { get { return Implementation.IsFilteringSupported; } }
		public FilterExpressionCollection FilterExpressions { get { return Implementation.FilterExpressions; } }


		protected virtual bool IsFilteringSupportedOverride
		{
			get
			{
				return Implementation.IsFilteringSupported;
			}
		}

		/// <summary>
		/// Like sorting, grouping support goes through a protected virtual override that a subclass
		/// can replace.
		/// </summary>
		public bool IsGroupingSupported
		{
			get
			{
				return IsGroupingSupportedOverride;
			}
		}

		protected virtual bool IsGroupingSupportedOverride
		{
			get
			{
				return Implementation.IsGroupingSupported;
			}
		}

		public SortDescriptionCollection GroupDescriptions
		{
			get
			{
				return Implementation.GroupDescriptions;
			}
		}


		/// <summary>
		/// These three flags are plain CLR pass-throughs, not dependency properties, so they cannot
		/// be binding targets and this wrapper raises no change notification for them.
		/// </summary>
		public bool ShouldEmitSectionHeaders
		{
			get
			{
				return Implementation.ShouldEmitSectionHeaders;
			}
			set
			{
				Implementation.ShouldEmitSectionHeaders = value;
			}
		}

		public bool ShouldEmitSectionFooters
		{
			get
			{
				return Implementation.ShouldEmitSectionFooters;
			}
			set
			{
				Implementation.ShouldEmitSectionFooters = value;
			}
		}

		public bool ShouldEmitShiftedRows
		{
			get
			{
				return Implementation.ShouldEmitShiftedRows;
			}
			set
			{
				Implementation.ShouldEmitShiftedRows = value;
			}
		}

		/// <summary>
		/// Explicit interface members let the engine read the subclass-overridable flags without
		/// the protected overrides becoming public.
		/// </summary>
		bool IExternalDataSource.IsSortingSupportedOverride
		{
			get
			{
				return IsSortingSupportedOverride;
			}
		}

		bool IExternalDataSource.IsFilteringSupportedOverride
		{
			get
			{
				return IsFilteringSupportedOverride;
			}
		}

		bool IExternalDataSource.IsGroupingSupportedOverride
		{
			get
			{
				return IsGroupingSupportedOverride;
			}
		}

		public DataSourceRowType GetRowType(int row)
		{
			return Implementation.GetRowType(row);
		}

		public string GetMainValuePath(DataSourceRowType rowType)
		{
			return Implementation.GetMainValuePath(rowType);
		}

		/// <summary>
		/// Returns whatever array the engine returns; this wrapper does not copy it.
		/// </summary>
		public int[] GetStickyRows()
		{
			return Implementation.GetStickyRows();
		}

		public virtual int GetStickyRowPriority(int row)
		{
			return Implementation.GetStickyRowPriority(row);
		}

		public virtual bool IsExclusivelySticky(int row)
		{
			return Implementation.IsExclusivelySticky(row);
		}

		public bool IsRowSpanning(DataSourceRowType rowType)
		{
			return Implementation.IsRowSpanning(rowType);
		}

		/// <summary>
		/// Pinning and unpinning take primary-key values, while IsRowPinned takes a row index; all
		/// four forward to the engine.
		/// </summary>
		public void PinRow(object[] key)
		{
			Implementation.PinRow(key);
		}

		public void UnpinRow(object[] key)
		{
			Implementation.UnpinRow(key);
		}

		public void ClearPinnedRows()
		{
			Implementation.ClearPinnedRows();
		}

		public bool IsRowPinned(int row)
		{
			return Implementation.IsRowPinned(row);
		}
	}
}
