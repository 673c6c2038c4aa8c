/*
 * Wraps an internal data series engine in a WPF dependency object so that a chart can bind to it,
 * and keeps both sides in step. ItemsSource and SupportedSeriesTypes are forwarded to the engine.
 * Engine-side changes are copied back, and a name guard stops a change from bouncing between the
 * two. The public DataSeries and Rules collections mirror the engine's collections in both
 * directions, using a pair of flags that suppress echoes. Two attributes mark data members with
 * intent strings. The run context gives rules stacks of data sources, paths and parent titles for
 * walking nested data, plus a list to add series to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Charts.DataAdapters.Implementation;
using System.Collections.Specialized;
using Infragistics.Controls.DataSource;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Charts.DataAdapters
{
	/// <summary>
	/// Supplies data series that are relevant to the given data source.
	/// </summary>
	public class DataSeriesAdapter : DependencyObject, IExternalDataSeriesAdapter
	{
		#region Members

		/// <summary>
		/// The engine that does the inspection. Every public property and collection here forwards
		/// to it, and its PropertyChanged events flow back into the dependency properties.
		/// </summary>
		private Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapter _DataSeriesAdapterImplementation = null;


		internal Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapter Implementation
		{
			get
			{
				return _DataSeriesAdapterImplementation;
			}
		}


		#region Associated Properties

			#region Dependency Properties
		/// <summary>
		/// Identifies the <see cref="ItemsSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty =
			DependencyProperty.Register("ItemsSource", typeof(System.Collections.IEnumerable), typeof(DataSeriesAdapter), new PropertyMetadata(null, 
			delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
			{
				DataSeriesAdapter ds = (DataSeriesAdapter)sender;
				System.Collections.IEnumerable newVal = (System.Collections.IEnumerable)e.NewValue;

				// Records which property is being forwarded, so the engine's PropertyChanged echo
				// for the same name is dropped by _DataSeriesAdapterImplementation_PropertyChanged
				// instead of being written back. The name is cleared right after, so later
				// engine-side changes are mirrored again.
				ds.DataSeriesAdapterCurrentlyWritingPropertyName = "ItemsSource";
				ds._DataSeriesAdapterImplementation.ItemsSource = newVal;
				ds.DataSeriesAdapterCurrentlyWritingPropertyName = null;
			}));
		
		/// <summary>
		/// Identifies the <see cref="SupportedSeriesTypes"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SupportedSeriesTypesProperty =
			DependencyProperty.Register("SupportedSeriesTypes", typeof(DataSeriesType[]), typeof(DataSeriesAdapter), new PropertyMetadata(null,
			delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
			{
				DataSeriesAdapter ds = (DataSeriesAdapter)sender;
				DataSeriesType[] newVal = (DataSeriesType[])e.NewValue;

				// Same guard as for ItemsSource: the engine's echo of SupportedSeriesTypes is
				// ignored while this write is in progress.
				ds.DataSeriesAdapterCurrentlyWritingPropertyName = "SupportedSeriesTypes";
				ds._DataSeriesAdapterImplementation.SupportedSeriesTypes = newVal;
				ds.DataSeriesAdapterCurrentlyWritingPropertyName = null;
			}));

			#endregion

		#endregion
		#region Properties


		/// <summary>
		/// Name of the property currently being pushed into the engine, or null when none is. It is
		/// the only thing that breaks the loop between the property callbacks and the engine's
		/// change handler.
		/// </summary>
		internal string DataSeriesAdapterCurrentlyWritingPropertyName { get; set; }


		/// <summary>
		/// Runs once, from the constructor. It registers this object as the engine's external
		/// counterpart and wraps the engine's own series and rule collections in the public
		/// mirroring collections. DataSeries and Rules have no public setters, so these wrappers
		/// stay in place for the adapter's lifetime and all edits pass through them.
		/// </summary>
		private void OnCreateDataSeriesAdapter()
		{
			Implementation.ExternalObject = this;

			this.SetValue(DataSeriesProperty, new DataSeriesCollection(Implementation.DataSeries));
			this.SetValue(RulesProperty, new DataSeriesAdapterRuleCollection(Implementation.Rules));
		}


		#region ItemsSource Property

		/// <summary>
		/// Gets or sets the data source that will be examined for data series.
		/// </summary>
		public System.Collections.IEnumerable ItemsSource
		{
			get
			{
				return (System.Collections.IEnumerable)this.GetValue(ItemsSourceProperty);
			}
			set
			{
				this.SetValue(ItemsSourceProperty, value);
			}
		}

		#endregion // ItemsSource Property

		#region SupportedSeriesTypes Property

		/// <summary>
		/// Gets or sets the data series types that are supported by the control using the adapter
		/// </summary>
		public DataSeriesType[] SupportedSeriesTypes
		{
			get
			{
				return (DataSeriesType[])this.GetValue(SupportedSeriesTypesProperty);
			}
			set
			{
				this.SetValue(SupportedSeriesTypesProperty, value);
			}
		}

		#endregion // SupportedSeriesTypes Property

		#endregion
		#region Event Handlers


		/// <summary>
		/// Copies engine-side changes to ItemsSource and SupportedSeriesTypes into the dependency
		/// properties. A name equal to DataSeriesAdapterCurrentlyWritingPropertyName means the
		/// change came from this class's own callback, so it is dropped. Otherwise, setting the
		/// property runs the callback, which forwards the same value to the engine under the guard.
		/// All other property names are ignored.
		/// </summary>
		void _DataSeriesAdapterImplementation_PropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			switch (args.PropertyName)
			{
				case "ItemsSource":
					if (args.PropertyName == DataSeriesAdapterCurrentlyWritingPropertyName)
						return;
					this.ItemsSource = _DataSeriesAdapterImplementation.ItemsSource;
					break;
				case "SupportedSeriesTypes":
					if (args.PropertyName == DataSeriesAdapterCurrentlyWritingPropertyName)
						return;
					this.SupportedSeriesTypes = _DataSeriesAdapterImplementation.SupportedSeriesTypes;
					break;
				default:
					break;
			}
		}

		#endregion

		#endregion
		#region Methods

		#region Public

		#region Refresh

		/// <summary>
		/// Rerun the rules
		/// </summary>
		public void Refresh()
		{
			_DataSeriesAdapterImplementation.Refresh();
		}

		#endregion //Refresh

		#endregion // Public
		#region Explicit Interface Implementation

		/// <summary>
		/// Wraps any items source in a local data provider. A value that is not IEnumerable,
		/// including null, becomes a provider whose ItemsSource is null, because the as cast yields
		/// null instead of throwing.
		/// </summary>
		IDataSourceLocalDataProvider IExternalDataSeriesAdapter.GetDataProvider(object itemsSource)
		{
			return new DataSourceLocalDataProvider() 
			{ 
				ItemsSource = itemsSource as System.Collections.IEnumerable 
			};
		}

		#endregion // Explicit Interface Implementation

		#endregion

		#region Constructor.

		/// <summary>
		/// Initializes a new instance of <see cref="DataSeriesAdapter"/>
		/// </summary>
		public DataSeriesAdapter()
			: this(new Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapter()) { }

		/// <summary>
		/// Subscribes to the engine's PropertyChanged before the collection wrappers are built.
		/// From then on, engine-side property changes reach the dependency properties. The public
		/// constructor always passes a new engine.
		/// </summary>
		internal DataSeriesAdapter(Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapter DataSeriesAdapterImpl)
		{
			_DataSeriesAdapterImplementation = DataSeriesAdapterImpl;
			if (_DataSeriesAdapterImplementation != null)
			{
				_DataSeriesAdapterImplementation.PropertyChanged += new PropertyChangedEventHandler(_DataSeriesAdapterImplementation_PropertyChanged);
			}

			OnCreateDataSeriesAdapter();
		}

		#endregion // Constructor

		#region Public

		
			#region DataSeries
		/// <summary>
		/// Identifies the <see cref="DataSeries"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DataSeriesProperty =
			DependencyProperty.Register("DataSeries", typeof(DataSeriesCollection), typeof(DataSeriesAdapter), new PropertyMetadata(null, null));

		/// <summary>
		/// Supplies the data series generated by this data series adapter.
		/// </summary>
		public DataSeriesCollection DataSeries
		{
			get
			{ 
				// Returns the wrapper set once in OnCreateDataSeriesAdapter. Because there is no
				// setter, bindings always see that same instance.
				return (DataSeriesCollection)GetValue(DataSeriesProperty);
			}
		}
			#endregion


			#region Rules
		/// <summary>
		/// Identifies the <see cref="Rules"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RulesProperty =
			DependencyProperty.Register("Rules", typeof(DataSeriesAdapterRuleCollection), typeof(DataSeriesAdapter), new PropertyMetadata(null, null));

		
		/// <summary>
		/// Supplies a collection of rules with which to generate data series based on the data source.
		/// </summary>
		public DataSeriesAdapterRuleCollection Rules
		{
			get
			{
				return (DataSeriesAdapterRuleCollection)GetValue(RulesProperty);
			}
		}
			#endregion


		#endregion

	}

	/// <summary>
	/// Overrides default behavior of a <see cref="DataSeriesAdapterInspector"/> when reading from a data source.
	/// </summary>
	/// <remarks>
	/// Any property or member of an item in a data source that has this attribute can be examined deeper for 
	/// title.
	/// </remarks>
	public class DataSeriesTitleAttribute : Attribute, IDataIntentAttribute
	{
		/// <summary>
		/// Constructs a new <see cref="DataSeriesTitleAttribute"/> with the supplied title.
		/// </summary>
		/// <param name="title"></param>
		public DataSeriesTitleAttribute(string title)
		{
			// The intent is fixed to SeriesTitle. The title itself travels in the Intent string.
			MemberIntent = DataSeriesIntent.SeriesTitle;
			Title = title;
		}

		/// <summary>
		/// Returns the intent that this attribute represents.
		/// </summary>
		public DataSeriesIntent MemberIntent { get; private set; }

		string IDataIntentAttribute.Intent
		{
			get
			{
				// Joins intent and title with a slash, so a title of "Revenue" gives
				// "SeriesTitle/Revenue".
				return MemberIntent.ToString() + "/" + Title;
			}
		}

		/// <summary>
		/// Returns the title that was requested for the member.
		/// </summary>
		public string Title { get; private set; }
	}

	/// <summary>
	/// Declarative method to override a data series intent for a given member.
	/// </summary>
	public class DataSeriesMemberIntentAttribute : Attribute, IDataIntentAttribute
	{
		/// <summary>
		/// Creates a new <see cref="DataSeriesMemberIntentAttribute"/> with the given intent.
		/// </summary>
		/// <param name="memberIntent">The desired intent for the attribute.</param>
		public DataSeriesMemberIntentAttribute(DataSeriesIntent memberIntent)
		{
			MemberIntent = memberIntent;
		}

		/// <summary>
		/// Returns the intent that this attribute represents.
		/// </summary>
		public DataSeriesIntent MemberIntent { get; private set; }

		string IDataIntentAttribute.Intent
		{
			get
			{
				// Only the enum name, with no title part; for example DataSeriesIntent.SeriesTitle
				// gives "SeriesTitle".
				return MemberIntent.ToString();
			}
		}
	}

	/// <summary>
	/// Represents a collection of data series generated by a 
	/// <see cref="DataSeriesAdapter"/> rule.
	/// </summary>
	public class DataSeriesCollection : System.Collections.ObjectModel.ObservableCollection<DataSeries>
	{
		#region Members

		/// <summary>
		/// Set while inner changes are replayed into this list, so the overrides below do not write
		/// them back into the inner collection.
		/// </summary>
		private bool _ignoreExternalChanges;
		/// <summary>
		/// Set while the overrides write into the inner collection, so the inner CollectionChanged
		/// event they cause is not replayed here.
		/// </summary>
		private bool _ignoreInternalChanges;

		#endregion // Members

		#region Constructor
		/// <summary>
		/// Creates a new <see cref="DataSeriesCollection"/> with the supplied inner collection.
		/// </summary>
		/// <param name="inner"></param>
		internal DataSeriesCollection(Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesCollection inner)
		{
			Inner = inner;
			// Only subscribes. Items already in the inner collection are not copied in, so this
			// list follows changes made after construction.
			Inner.CollectionChanged += new NotifyCollectionChangedEventHandler(Inner_CollectionChanged);
		}

		#endregion // Constructor

		#region Event Handlers
		/// <summary>
		/// Replays changes made directly on the inner collection onto this list, while
		/// _ignoreExternalChanges keeps the overrides from pushing them back. Items are applied one
		/// at a time, so the indexes stay aligned with the inner list.
		/// </summary>
		private void Inner_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_ignoreInternalChanges)
				return;

			_ignoreExternalChanges = true;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// New items are placed at consecutive indexes from NewStartingIndex. For
					// example, three items starting at 2 land at indexes 2, 3 and 4.
					if (e.NewItems != null)
					{
						for (int i = 0; i < e.NewItems.Count; i++)
						{
							this.Insert(i + e.NewStartingIndex, (DataSeries)e.NewItems[i]);
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					// Each removal shifts the following items down, so the same OldStartingIndex
					// is removed once per old item. Two items starting at 1 mean RemoveAt(1)
					// twice.
					if (e.OldItems != null)
					{
						for (int i = 0; i < e.OldItems.Count; i++)
						{
							this.RemoveAt(e.OldStartingIndex);
						}
					}
					break;
				// A replace is applied as a remove of the old items followed by an insert of the
				// new ones, at their respective starting indexes.
				case NotifyCollectionChangedAction.Replace:
					if (e.OldItems != null)
					{
						for (int i = 0; i < e.OldItems.Count; i++)
						{
							this.RemoveAt(e.OldStartingIndex);
						}
					}
					if (e.NewItems != null)
					{
						for (int i = 0; i < e.NewItems.Count; i++)
						{
							this.Insert(i + e.NewStartingIndex, (DataSeries)e.NewItems[i]);
						}
					}
					break;
				// A move is replayed by the same indexes, and a reset refills this list from the
				// inner collection.
				case NotifyCollectionChangedAction.Move:
					this.Move(e.OldStartingIndex, e.NewStartingIndex);
					break;
				case NotifyCollectionChangedAction.Reset:
					this.Clear();
					foreach (DataSeries series in Inner)
						this.Add(series);
					break;
			}

			_ignoreExternalChanges = false;
		}

		#endregion // Event Handlers

		#region Properties

		internal Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesCollection Inner
		{
			get;
			set;
		}

		#endregion // Properties

		#region Methods

		#region Overrides

		#region ClearItems

		/// <summary>
		/// Clears the inner collection first, then this list. When the clear comes from a replay,
		/// only this list is cleared.
		/// </summary>
		protected override void ClearItems()
		{
			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				Inner.Clear();

				_ignoreInternalChanges = false;
			}

			base.ClearItems();
		}

		#endregion // ClearItems

		#region InsertItem

		/// <summary>
		/// Inserts locally first, then at the same index in the inner collection. This keeps the
		/// two lists index-aligned, which the replay handler relies on.
		/// </summary>
		protected override void InsertItem(int index, DataSeries item)
		{
			base.InsertItem(index, item);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				if (item == null) Inner.Insert(index, (DataSeries)null);
				else Inner.Insert(index, item);

				_ignoreInternalChanges = false;
			}
		}

		#endregion // InsertItem

		#region RemoveItem

		/// <summary>
		/// Removes by the same index on both sides. That is only correct while the two lists hold
		/// the same items in the same order.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				Inner.RemoveAt(index);

				_ignoreInternalChanges = false;
			}
		}

		#endregion // RemoveItem

		#region SetItem

		/// <summary>
		/// Replaces the item at the same index in the inner collection, unless the change is itself
		/// a replay.
		/// </summary>
		protected override void SetItem(int index, DataSeries item)
		{
			base.SetItem(index, item);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				if (item == null) Inner[index] = (DataSeries)null;
				else Inner[index] = item;

				_ignoreInternalChanges = false;
			}
		}

		#endregion // SetItem

		#region MoveItem

		/// <summary>
		/// Moves the inner item by the same indexes, so the order stays identical on both sides.
		/// </summary>
		protected override void MoveItem(int oldIndex, int newIndex)
		{
			base.MoveItem(oldIndex, newIndex);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				Inner.Move(oldIndex, newIndex);

				_ignoreInternalChanges = false;
			}
		}

		#endregion // MoveItem

		#endregion // Overrides

		#endregion //Methods
	}

	/// <summary>
	/// Represents a mutable list of rules that generate data series by an inspector.
	/// </summary>
	public class DataSeriesAdapterRuleCollection : System.Collections.ObjectModel.ObservableCollection<IDataSeriesAdapterRule>
	{
		#region Members

		/// <summary>
		/// Same echo-suppression pair as in DataSeriesCollection, here guarding the rule list.
		/// </summary>
		private bool _ignoreExternalChanges;
		private bool _ignoreInternalChanges;

		#endregion // Members

		#region Constructor
		internal DataSeriesAdapterRuleCollection(Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapterRuleCollection inner)
		{
			Inner = inner;
			// Starts with the rules the engine already holds, such as the defaults.
			_ignoreExternalChanges = true;
			foreach (IDataSeriesAdapterRule rule in inner)
			{
				this.Add(rule);
			}
			_ignoreExternalChanges = false;
			Inner.CollectionChanged += new NotifyCollectionChangedEventHandler(Inner_CollectionChanged);
		}


		#endregion // Constructor

		#region Event Handlers
		/// <summary>
		/// Replays inner rule changes using the same index arithmetic as DataSeriesCollection:
		/// consecutive inserts from NewStartingIndex, and repeated removals at OldStartingIndex.
		/// Move and Reset are not applied.
		/// </summary>
		private void Inner_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_ignoreInternalChanges)
				return;

			_ignoreExternalChanges = true;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					if (e.NewItems != null)
					{
						for (int i = 0; i < e.NewItems.Count; i++)
						{
							this.Insert(i + e.NewStartingIndex, (IDataSeriesAdapterRule)e.NewItems[i]);
						}
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					if (e.OldItems != null)
					{
						for (int i = 0; i < e.OldItems.Count; i++)
						{
							this.RemoveAt(e.OldStartingIndex);
						}
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					if (e.OldItems != null)
					{
						for (int i = 0; i < e.OldItems.Count; i++)
						{
							this.RemoveAt(e.OldStartingIndex);
						}
					}
					if (e.NewItems != null)
					{
						for (int i = 0; i < e.NewItems.Count; i++)
						{
							this.Insert(i + e.NewStartingIndex, (IDataSeriesAdapterRule)e.NewItems[i]);
						}
					}
					break;
				case NotifyCollectionChangedAction.Move:
					break;
				case NotifyCollectionChangedAction.Reset:
					break;
			}

			_ignoreExternalChanges = false;
		}

		#endregion // Event Handlers

		#region Properties

		internal Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapterRuleCollection Inner
		{
			get;
			set;
		}

		#endregion // Properties

		#region Methods

		#region Overrides

		#region ClearItems

		/// <summary>
		/// Inner rules are cleared before the local list, unless the clear is a replay of an inner
		/// change.
		/// </summary>
		protected override void ClearItems()
		{
			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				Inner.Clear();

				_ignoreInternalChanges = false;
			}

			base.ClearItems();
		}

		#endregion // ClearItems

		#region InsertItem

		/// <summary>
		/// Local insert first, then the inner insert at the same index, so both rule lists keep the
		/// same order.
		/// </summary>
		protected override void InsertItem(int index, IDataSeriesAdapterRule item)
		{
			base.InsertItem(index, item);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				if (item == null) Inner.Insert(index, (IDataSeriesAdapterRule)null);
				else Inner.Insert(index, item);

				_ignoreInternalChanges = false;
			}
		}

		#endregion // InsertItem

		#region RemoveItem

		/// <summary>
		/// Index-based removal on both sides, which relies on the two lists being aligned.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				Inner.RemoveAt(index);

				_ignoreInternalChanges = false;
			}
		}

		#endregion // RemoveItem

		#region SetItem

		/// <summary>
		/// Keeps the inner rule at this index identical to the local one.
		/// </summary>
		protected override void SetItem(int index, IDataSeriesAdapterRule item)
		{
			base.SetItem(index, item);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				if (item == null) Inner[index] = (IDataSeriesAdapterRule)null;
				else Inner[index] = item;

				_ignoreInternalChanges = false;
			}
		}

		#endregion // SetItem

		#region MoveItem

		/// <summary>
		/// The same move is applied to the inner list unless it came from there.
		/// </summary>
		protected override void MoveItem(int oldIndex, int newIndex)
		{
			base.MoveItem(oldIndex, newIndex);

			if (!_ignoreExternalChanges)
			{
				_ignoreInternalChanges = true;

				Inner.Move(oldIndex, newIndex);

				_ignoreInternalChanges = false;
			}
		}

		#endregion // MoveItem

		#endregion // Overrides

		#endregion //Methods
	}

	/// <summary>
	/// Represents a running context for the series adapter.
	/// </summary>
	[DontObfuscate]
	[DontHide]
	[TSWidget]
	public class DataSeriesAdapterRunContext
	{
		#region Members

		/// <summary>
		/// Series added by rules during this run. This is a fresh collection for each context,
		/// separate from the adapter's public DataSeries.
		/// </summary>
		private Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesCollection _dataSeries;
		/// <summary>
		/// Stack of providers. The top is the innermost level of nested data currently being
		/// walked.
		/// </summary>
		private Stack<IDataSourceLocalDataProvider> _dataSources;
		/// <summary>
		/// Path segments pushed alongside the data sources. GetCurrentPath joins them.
		/// </summary>
		private Stack<string> _paths;
		/// <summary>
		/// Titles of enclosing levels. The top is what GetParentTitle returns.
		/// </summary>
		private Stack<string> _parentTitles;
		private string[] _includedProperties;
		private string[] _excludedProperties;

		#endregion // Members

		#region Constructor

		private Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapter Owner
		{
			get; set;
		}

		/// <summary>
		/// Supplies a data series analyzer useful for extracting traits of a given data provider.
		/// </summary>
		public DataSeriesDataProviderAnalyzer Analyzer
		{
			get;
			set;
		}

		/// <summary>
		/// The owner must be the engine adapter, or the cast throws InvalidCastException. The
		/// include and exclude arrays are read from the owner once and shared with the Analyzer.
		/// </summary>
		internal DataSeriesAdapterRunContext(object owner)
		{
			Owner = (Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesAdapter)owner;
			Analyzer = new DataSeriesDataProviderAnalyzer(this);

			Analyzer.IncludedProperties = Owner.IncludedProperties;
			Analyzer.ExcludedProperties = Owner.ExcludedProperties;

			_dataSeries = new Infragistics.Controls.Charts.DataAdapters.Implementation.DataSeriesCollection();
			_dataSources = new Stack<IDataSourceLocalDataProvider>();
			_paths = new Stack<string>();
			_parentTitles = new Stack<string>();

			_includedProperties = Owner.IncludedProperties;
			_excludedProperties = Owner.ExcludedProperties;
		}
		#endregion // Constructor
		#region Properties

		
		/// <summary>
		/// Returns a list of strings that represents the keys for properties that are expected to be included
		/// in probing and analyzing the data source.
		/// </summary>
		public string[] IncludedProperties
		{
			get
			{
				return _includedProperties;
			}
		}

		/// <summary>
		/// Returns a list of strings that represents the keys for properties that are expected to be excluded
		/// in probing and analyzing the data source.
		/// </summary>
		public string[] ExcludedProperties
		{
			get
			{
				return _excludedProperties;
			}
		}

		#endregion

		#region Methods

		#region Public

		#region GetSubProvider

		/// <summary>
		/// Get a <see cref="IDataSourceLocalDataProvider"/> for the items source and path specified.
		/// </summary>
		/// <param name="itemsSource">The sub data source to provide the data source for.</param>
		/// <param name="path">The sub path to provide the data source for.</param>
		/// <returns>A provider constructed from the given arguments.</returns>
		/// <remarks>
		/// This method will not apply the rules to the sub-provider. It must be called separately.
		/// </remarks>
		/// <seealso cref="RecurseRules"/>
		public IDataSourceLocalDataProvider GetSubProvider(object itemsSource, string path)
		{
			// Builds the provider through the owner, then pushes it and the path so both become
			// current for GetCurrentDataSource and for series added afterwards. Each call must be
			// matched by PopSubProvider, or later series get the wrong Data and DataPath.
			IDataSourceLocalDataProvider provider = Owner.GetProvider(itemsSource);

			PushDataSource(provider);
			PushPath(path);

			return provider;
		}

		#endregion // GetSubProvider

		#region PopSubProvider

		/// <summary>
		/// Pop both the data source and the path used in the current 
		/// <see cref="GetSubProvider"/> Method.
		/// </summary>
		public void PopSubProvider()
		{
			// Pops both stacks. The order does not matter because they are separate. Stack.Pop
			// throws InvalidOperationException if either stack is empty.
			PopDataSource();
			PopPath();
		}

		#endregion // PopSubProvider

		#region RecurseRules

		/// <summary>
		/// Recursively traverses the data that is associated with this context for rules.
		/// The specified <paramref name="subDataSource" />,  <paramref name="subPath"/>, and 
		/// <paramref name="listenForSubPathChanges"/> will be used in the task traversal.
		/// </summary> 
		/// <param name="subDataSource">The sub data source to start traversal of the data for rules.</param>
		/// <param name="subPath">The sub path to start traversal of the data for rules.</param>
		/// <param name="listenForSubPathChanges">Indicates if the adapter should attempt to listen for changes along this path which could include collections (such as <see cref="ObservableCollection&lt;T&gt;" />) as well as individual item changes (such as the  <see cref="INotifyPropertyChanged.PropertyChanged" /> event.)</param>
		public void RecurseRules(object subDataSource, string subPath, bool listenForSubPathChanges)
		{
			// Passes this same context to the engine, so nested traversal shares its stacks and
			// series list.
			Owner.RecurseRules(this, subDataSource, subPath, listenForSubPathChanges);
		}

		#endregion // RecurseRules

		#region DataSources

		/// <summary>
		/// Returns the current data source.
		/// </summary>
		/// <returns></returns>
		public IDataSourceLocalDataProvider GetCurrentDataSource()
		{
			// Stack.Peek throws InvalidOperationException when no data source has been pushed.
			return _dataSources.Peek();
		}

		/// <summary>
		/// Pushes a data source onto the stack.
		/// </summary>
		/// <param name="dataSource"></param>
		public void PushDataSource(IDataSourceLocalDataProvider dataSource)
		{
			_dataSources.Push(dataSource);
		}

		/// <summary>
		/// Returns the last pushed data source and removes it from the stack.
		/// </summary>
		/// <returns></returns>
		public object PopDataSource()
		{
			return _dataSources.Pop();
		}

		#endregion // Data Sources

		#region Paths

		/// <summary>
		/// Returns the current path segment.
		/// </summary>
		/// <returns></returns>
		public string GetCurrentPathSegment()
		{
			// Returns only the innermost segment. Peek throws on an empty stack.
			return _paths.Peek();
		}

		/// <summary>
		/// Returns the current path.
		/// </summary>
		/// <returns></returns>
		public string GetCurrentPath()
		{
			// A stack enumerates from the most recently pushed item to the oldest, so it is walked
			// in reverse to join the segments outermost first. Pushing "Orders" and then "Lines"
			// gives "Orders.Lines". The first flag avoids a leading dot, and an empty stack gives "".
			string retValue = "";
			bool first = true;
			foreach (string path in _paths.Reverse())
			{
				if (first) first = false;
				else retValue += ".";

				retValue += path;
			}

			return retValue;
		}

		/// <summary>
		/// Returns the current parent title.
		/// </summary>
		/// <returns></returns>
		public string GetParentTitle()
		{
			// Unlike the other current-item accessors, this returns null on an empty stack instead
			// of throwing.
			if (_parentTitles.Count == 0)
				return null;

			return _parentTitles.Peek();
		}

		/// <summary>
		/// Pushes a path segment onto the stack.
		/// </summary>
		/// <param name="path"></param>
		public void PushPath(string path)
		{
			_paths.Push(path);
		}

		/// <summary>
		/// Returns the last pushed path segment and removes it from the stack.
		/// </summary>
		/// <returns></returns>
		public object PopPath()
		{
			return _paths.Pop();
		}

		/// <summary>
		/// Pushes a parent title onto the stack.
		/// </summary>
		/// <param name="parentTitle"></param>
		public void PushParentTitle(string parentTitle)
		{
			_parentTitles.Push(parentTitle);
		}

		/// <summary>
		/// Returns the last parent title path segment and removes it from the stack.
		/// </summary>
		/// <returns></returns>
		public object PopParentTitle()
		{
			return _parentTitles.Pop();
		}

		#endregion // Paths

		#region DataSeries

		/// <summary>
		/// Fills only fields that are still unset, so values a rule set explicitly win. A Priority
		/// of -1 means unset: with a rule priority of 5, a series at -1 becomes 5 while a series at
		/// 2 stays 2. The Data fallback needs a data source on the stack.
		/// </summary>
		private void PopulateDataSeries(DataSeries dataSeries, IDataSeriesAdapterRule rule)
		{
			if (dataSeries.Priority == -1)
				dataSeries.Priority = rule.Priority;

			if (dataSeries.DataPath == null)
				dataSeries.DataPath = GetCurrentPath();

			if (dataSeries.Data == null)
				dataSeries.Data = GetCurrentDataSource().ItemsSource;
		}

		/// <summary>
		/// Adds the supplied data series to the current series data source
		/// </summary>
		/// <param name="dataSeries"></param>
		public void AddDataSeries(DataSeries dataSeries, IDataSeriesAdapterRule rule)
		{
			// Populates first, so the series is complete by the time the collection raises its Add
			// notification.
			PopulateDataSeries(dataSeries, rule);

			_dataSeries.Add(dataSeries);
		}

		/// <summary>
		/// Removes the supplied data series to the current series data source
		/// </summary>
		/// <param name="dataSeries"></param>
		public void RemoveDataSeries(DataSeries dataSeries)
		{
			// Does not touch Priority, DataPath or Data. It only removes the series from this
			// run's list.
			_dataSeries.Remove(dataSeries);
		}

		/// <summary>
		/// Inserts the specified data series into the current series data source at the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="dataSeries"></param>
		/// <param name="rule"></param>
		public void InsertDataSeries(int index, DataSeries dataSeries, IDataSeriesAdapterRule rule)
		{
			// The index is into this run's series list. Defaults are applied the same way as in
			// AddDataSeries.
			PopulateDataSeries(dataSeries, rule);

			_dataSeries.Insert(index, dataSeries);
		}

		/// <summary>
		/// Clears the current data series.
		/// </summary>
		public void ClearDataSeries()
		{
			// Empties only this run's list. The adapter's public DataSeries collection is a
			// different object.
			_dataSeries.Clear();
		}

		/// <summary>
		/// Returns the number of data series
		/// </summary>
		/// <returns></returns>
		public int GetDataSeriesCount()
		{
			return _dataSeries.Count;
		}

		/// <summary>
		/// Returns the data series at the specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public DataSeries GetDataSeriesAt(int index)
		{
			// Indexer access; an index outside 0 to GetDataSeriesCount() - 1 throws.
			return _dataSeries[index];
		}

		#endregion // DataSeries

		#endregion // Public

		#endregion // Methods
	}

}
