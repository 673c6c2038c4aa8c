/*
 * Turns an items source into a list of proposed chart series by running a list of rules and then
 * pruning their output. Refresh is the single entry point. It discards cached providers, wraps
 * ItemsSource in a provider through the external adapter and pushes it on a new run context. It
 * then runs every rule, and rules may recurse into nested sources through RecurseRules. Finally it
 * drops unsupported and duplicate proposals and edits DataSeries in place to match. Changing the
 * watched properties or Rules, or a notification from a watched provider, triggers a full Refresh.
 * ExternalObject must be set before the first Refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Controls.DataSource;

using System.ComponentModel;
using System.Collections.ObjectModel;
using Infragistics.Controls.Charts.DataAdapters.Rules;
using System.Collections.Specialized;
namespace Infragistics.Controls.Charts.DataAdapters.Implementation
{
    [System.Runtime.CompilerServices.TSIgnoreAttribute]
    [System.Runtime.CompilerServices.WidgetAttribute]
    [System.Runtime.CompilerServices.JSClientNameAttribute("DataSeriesAdapterImplementation")]
    internal class DataSeriesAdapter : INotifyPropertyChanged
    {
        public DataSeriesAdapter() 
        {
            this.Rules = new DataSeriesAdapterRuleCollection();
            this.DataSeries = new DataSeriesCollection();
            this.PopulateDefaultRules(this.Rules);
            // The handler is attached after the defaults are added, so building the default list
            // does not call Refresh, which needs the not-yet-set ExternalObject.
            this.Rules.CollectionChanged += new NotifyCollectionChangedEventHandler(Rules_CollectionChanged);
        }

        /// <summary>
        /// Populates the default rules.
        /// </summary>
        /// <param name="rules">The rules.</param>
        private void PopulateDefaultRules(DataSeriesAdapterRuleCollection rules)
        {
            // RunRules runs rules in list order, so this order (priorities 10, 9, 0) decides which
            // rule adds its series to the context first.
            rules.Add(new SimpleCategorySeriesRule());
            rules.Add(new SimpleScatterSeriesRule());
            rules.Add(new SubCollectionsRule());
        }

        /// <summary>
        /// Handles the CollectionChanged event of the Rules control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void Rules_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or replace in Rules reruns all rules from scratch.
            this.Refresh();
        }

        /// <summary>
        /// Gets or sets the external object.  This gets set internally by the widget, and should be the .Net version of the
        /// widget.
        /// </summary>
        /// <value>The external object.</value>
        internal object ExternalObject { get; set; }

        /// <summary>
        /// Gets the external adapter.
        /// </summary>
        /// <value>The external adapter.</value>
        internal IExternalDataSeriesAdapter ExternalAdapter 
        {
            get
            {
                // Direct cast: ExternalObject must implement IExternalDataSeriesAdapter or an
                // InvalidCastException is thrown, and a null ExternalObject casts to null.
                return (IExternalDataSeriesAdapter)this.ExternalObject;
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        #region ItemsSource

        /// <summary>
        /// The name of the <see cref="ItemsSource"/> property.
        /// </summary>
        internal const string ItemsSourcePropertyName = "ItemsSource";
        private IEnumerable _itemsSource;

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>
        /// The items source.
        /// </value>
        /// <remarks>The ItemsSource can be any type, as we will try to translate this internally to an 
        /// <see cref="IDataSourceLocalDataProvider" /> object when we enumerate the provider.  This allows
        /// flexibility so the consumers of this class can either enumerate the ItemsSource directly,
        /// or let the adapter do it for them.</remarks>
        [System.Runtime.CompilerServices.JAVASuppressWidgetMemberAttribute]
        public IEnumerable ItemsSource
        {
            get
            {
                return this._itemsSource;
            }
            set
            {
                var oldValue = this._itemsSource;
                this._itemsSource = value;

                // Comparison is by reference, so assigning the same instance again raises no
                // notification and no refresh, even if its contents changed.
                if (oldValue != this._itemsSource)
                {
                    this.OnPropertyUpdated(DataSeriesAdapter.ItemsSourcePropertyName, oldValue, this._itemsSource);
                }
            }
        }
        #endregion //ItemsSource

        #region SupportedSeriesTypes

        /// <summary>
        /// The name of the <see cref="SupportedSeriesTypes"/> property.
        /// </summary>
        internal const string SupportedSeriesTypesPropertyName = "SupportedSeriesTypes";
        /// <summary>
        /// A null value means no type filtering, while an empty array makes RemoveUnsupported drop
        /// every series.
        /// </summary>
        private DataSeriesType[] _supportedSeriesTypes;
        /// <summary>
        /// Gets or sets the supported series types.
        /// </summary>
        /// <value>
        /// The supported series types.
        /// </value>
        /// <remarks>Rules that produce unsupported series types will not be run.</remarks>
        public DataSeriesType[] SupportedSeriesTypes
        {
            get
            {
                return this._supportedSeriesTypes;
            }
            set
            {
                var oldValue = this._supportedSeriesTypes;
                this._supportedSeriesTypes = value;

                // Arrays also compare by reference, so editing elements of the current array in
                // place does not refresh. A new array must be assigned.
                if (oldValue != this._supportedSeriesTypes)
                {
                    this.OnPropertyUpdated(DataSeriesAdapter.SupportedSeriesTypesPropertyName, oldValue, this._supportedSeriesTypes);
                }
            }
        }
        #endregion //SupportedSeriesTypes

        #region IncludedProperties

        /// <summary>
        /// The name of the <see cref="IncludedProperties"/> property.
        /// </summary>
        internal const string IncludedPropertiesPropertyName = "IncludedProperties";
        private string[] _includedProperties;

        /// <summary>
        /// Gets or sets the included properties.
        /// </summary>
        /// <value>
        /// The included properties.
        /// </value>
        /// <remarks>If this array is set (and has any entries in it), only properties in the items in the ItemSource
        /// with the same name will be included when the rules are run.</remarks>
        public string[] IncludedProperties
        {
            get
            {
                return this._includedProperties;
            }
            set
            {
                var oldValue = this._includedProperties;
                this._includedProperties = value;

                if (oldValue != this._includedProperties)
                {
                    this.OnPropertyUpdated(DataSeriesAdapter.IncludedPropertiesPropertyName, oldValue, this._includedProperties);
                }
            }
        }
        #endregion //IncludedProperties

        #region ExcludedProperties

        /// <summary>
        /// The name of the <see cref="ExcludedProperties"/> property.
        /// </summary>
        internal const string ExcludedPropertiesPropertyName = "ExcludedProperties";
        private string[] _excludedProperties;

        /// <summary>
        /// Gets or sets the excluded properties.
        /// </summary>
        /// <value>
        /// The excluded properties.
        /// </value>
        /// <remarks>If this array is set (and has any entries in it), only properties in the items in the ItemSource
        /// that are not in this array will considered when the rules are run.</remarks>
        public string[] ExcludedProperties
        {
            get
            {
                return this._excludedProperties;
            }
            set
            {
                var oldValue = this._excludedProperties;
                this._excludedProperties = value;

                if (oldValue != this._excludedProperties)
                {
                    this.OnPropertyUpdated(DataSeriesAdapter.ExcludedPropertiesPropertyName, oldValue, this._excludedProperties);
                }
            }
        }
        #endregion //ExcludedProperties

        /// <summary>
        /// Gets the rules.
        /// </summary>
        /// <value>The rules.</value>
        [System.Runtime.CompilerServices.SuppressWidgetMemberAttribute]
        public DataSeriesAdapterRuleCollection Rules 
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the data series.
        /// </summary>
        /// <value>The data series.</value>
        [System.Runtime.CompilerServices.SuppressWidgetMemberAttribute]
        public DataSeriesCollection DataSeries
        {
            get;
            private set;
        }

	#endregion

        #region INotifyPropertyChanged Implementations

            /// <summary>
            /// Called when the property updates, is used to raise the PropertyChanged event
            /// and to handle any Refresh notification setup related to the property.
            /// </summary>
            protected void OnPropertyUpdated(string propertyName, object oldValue, object newValue)
            {
                // The override runs before PropertyChanged is raised, so listeners already see
                // DataSeries rebuilt for the new value.
                this.PropertyUpdatedOverride(propertyName, oldValue, newValue);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Called when the property updates.
            /// </summary>
            protected virtual void PropertyUpdatedOverride(string propertyName, object oldValue, object newValue)
            {
                // All four watched properties lead to the same full Refresh, and other names do
                // nothing here.
                if (propertyName == DataSeriesAdapter.ItemsSourcePropertyName)
                {
                    this.Refresh();
                }
                else if (propertyName == DataSeriesAdapter.SupportedSeriesTypesPropertyName)
                {
                    this.Refresh();
                }
                else if (propertyName == IncludedPropertiesPropertyName)
                {
                    this.Refresh();
                }
                else if (propertyName == ExcludedPropertiesPropertyName)
                {
                    this.Refresh();
                }
            }
        #endregion

        /// <summary>
        /// Refreshes this instance.  Runs the rules.
        /// </summary>
        public void Refresh()
        {
            // Cached providers from the last run are dropped and their notifiers detached first. A
            // stale provider can then no longer trigger a refresh, and GetProvider cannot return
            // an old provider.
            this.ClearCachedProviders();
            // A new context per run means proposals from earlier runs never carry over. Only
            // SyncDataSeries compares old and new.
            DataSeriesAdapterRunContext context = new DataSeriesAdapterRunContext(this);
            var provider = this.GetProvider(this.ItemsSource);
            // The root provider is cached with no parent, and gets a notifier of its own so that a
            // change in the ItemsSource runs the suggestion again.
            this.CacheProvider(provider, null, false);
            provider.UpdateNotifier = new DataSeriesAdapterUpdateNotifier(this, provider);
            context.PushDataSource(provider); //initial data source that users set.


            this.RunRules(context);

            // Pruning waits until every rule, including recursive runs, has finished, so proposals
            // from all rules and nested sources are compared together.
            this.UpdateDataSeries(context);
        }

        /// <summary>
        /// Clears the cached providers.
        /// </summary>
        private void ClearCachedProviders()
        {
            // Setting UpdateNotifier and ItemsSource to null stops each cached provider from
            // calling back into this adapter and from listening to its source.
            foreach(object obj in this._cachedProviders.Keys)
            {
                this._cachedProviders[obj].UpdateNotifier = null;
                this._cachedProviders[obj].ItemsSource = null;
            }
            this._cachedProviders.Clear();
        }


        /// <summary>
        /// Updates the data series.
        /// </summary>
        /// <param name="context">The context.</param>
        private void UpdateDataSeries(DataSeriesAdapterRunContext context)
        {
            // Unsupported series are removed before duplicates. A duplicate whose higher-priority
            // twin has an unsupported type therefore survives, because the twin is already gone.
            this.RemoveUnsupported(context);
            this.RemoveDuplicates(context);

            this.SyncDataSeries(context);
        }

        /// <summary>
        /// Removes any data series from the context that are unsupported.
        /// </summary>
        /// <param name="context">The context.</param>
        private void RemoveUnsupported(DataSeriesAdapterRunContext context)
        {
            // A RemovingUnsupported handler that sets Handled takes over the step entirely, and no
            // default filtering is done.
            bool remove = true;
            if (this.RemovingUnsupported != null)
            {
                var args = new DataSeriesAdapterRunEventArgs() { RunContext = context };
                this.RemovingUnsupported(this, args);
                remove = !args.Handled;
            }

            if (remove)
            {
                // A null SupportedSeriesTypes means every type is allowed, while an empty array
                // removes every series.
                if (this.SupportedSeriesTypes == null)
                {
                    return;
                }

                HashSet<DataSeriesType> supported = new HashSet<DataSeriesType>();

                for (int i = 0; i < this.SupportedSeriesTypes.Length; i++)
                {
                    supported.Add(this.SupportedSeriesTypes[i]);
                }

                // Walking from the end keeps the indexes of unvisited series valid if removal
                // shifts later entries down. Example: with supported {Line, Column}, a
                // ScatterPoint series is removed and Line series stay.
                for (int i = context.GetDataSeriesCount() - 1; i >= 0; i--)
                {
                    DataSeries series = context.GetDataSeriesAt(i);
                    if (!supported.Contains(series.SuggestedSeries))
                    {
                        context.RemoveDataSeries(series);
                    }
                }
            }
        }

        /// <summary>
        /// Brings the data series collection in line with the data series in the context.
        /// </summary>
        /// <param name="context">The context.</param>
        private void SyncDataSeries(DataSeriesAdapterRunContext context)
        {
            // Edits DataSeries in place instead of replacing it, keeping the shared prefix so
            // observers see only the changes. Example: current [A, B, C] and new [A, C, D]. A
            // matches, B is removed, C matches, then D is inserted at index 2, giving [A, C, D].
            int index = 0;
            // The Min bound is recomputed on every pass because RemoveAt shrinks DataSeries.
            while (index < Math.Min(this.DataSeries.Count, context.GetDataSeriesCount()))
            {
                // Whether an old entry is kept depends on DataSeries.Equals against the entry at
                // the same index in the context.
                if (this.DataSeries[index].Equals(context.GetDataSeriesAt(index)))
                {
                    index++;
                }
                else
                {
                    this.DataSeries.RemoveAt(index);
                }
            }

            // New series past the kept prefix are appended in context order.
            while (index < context.GetDataSeriesCount())
            {
                this.DataSeries.Insert(index, context.GetDataSeriesAt(index));
                index++;
            }

            // Old entries beyond the new count are removed from this position until the counts
            // match.
            while (index < this.DataSeries.Count)
            {
                this.DataSeries.RemoveAt(index);
            }
        }

        /// <summary>
        /// Occurs before unsupported data series are removed.
        /// </summary>
        public event DataSeriesAdapterRunEventHandler RemovingUnsupported;

        /// <summary>
        /// Occurs before duplicate data series are removed.
        /// </summary>
        public event DataSeriesAdapterRemovingDuplicatesEventHandler RemovingDuplicates;

        /// <summary>
        /// Removes the duplicate data series from the context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <remarks>For every data series where all of its members are the same as a data series
        /// that is higher in priority, it will be removed from the context.</remarks>
        private void RemoveDuplicates(DataSeriesAdapterRunContext context)
        {
            // Maps each data path to the series that plot it. Axis label and date hints are
            // skipped, so sharing only a label column does not make series duplicates.
            Dictionary<string, List<DataSeries>> paths = new Dictionary<string, List<DataSeries>>();
            for (int i = 0; i < context.GetDataSeriesCount(); i++)
            {
                DataSeries series = context.GetDataSeriesAt(i);
                IList<DataSeriesMemberPathHint> seriesPathHints = series.GetAllPathHints();
                for (int j = 0; j < seriesPathHints.Count; j++)
                {
                    if (seriesPathHints[j].Intent != DataSeriesIntent.AxisLabelValue 
                        && seriesPathHints[j].Intent != DataSeriesIntent.AxisDateValue)
                    {
                        // The series' DataPath prefix keeps the same column in different nested
                        // sources apart. DataPath "[2]" with hint path "Price" gives the key
                        // "[2].Price", while a null DataPath gives just "Price".
                        string testPath = series.DataPath != null ? series.DataPath + "." : "";
                        testPath += seriesPathHints[j].Path;

                        // GenerationInput hints use the bare path, so they match across nested
                        // sources.
                        if (seriesPathHints[j].Intent == DataSeriesIntent.GenerationInput)
                        {
                            testPath = seriesPathHints[j].Path;
                        }

                        if (!paths.ContainsKey(testPath))
                        {
                            paths[testPath] = new List<DataSeries>();
                        }

                        // A series with several value hints is listed under each of its paths, so
                        // it can collide with others on any one of them.
                        paths[testPath].Add(series);
                    }
                }
            }

            foreach (string key in paths.Keys)
            {
                if (paths[key].Count > 1)
                {
                    // The event receives its own array of the matches, copied from the internal
                    // list.
                    DataSeries[] matches = new DataSeries[paths[key].Count]; 
                    List<DataSeries> match = paths[key];
                    int count = match.Count;
                    for (int i = 0; i < count; i++)
                    {
                        matches[i] = match[i];
                    }

                    bool remove = true;
                    // A handler that sets Handled leaves this group untouched, and other groups
                    // are still processed.
                    if (this.RemovingDuplicates != null)
                    {
                        var args = new DataSeriesAdapterRemovingDuplicatesEventArgs()
                        {
                            DuplicatePath = key,
                            RunContext = context,
                            MatchingSeries = matches
                        };
                        this.RemovingDuplicates(this, args);
                        remove = !args.Handled;
                    }

                    if (remove)
                    {
                        // Keeps the highest Priority, and the strict greater-than means the
                        // earliest series in context order survives a tie. Example: priorities 9
                        // and 10 on key "Price" keep the 10 and remove the 9.
                        int priority = -1;
                        DataSeries priorityT = null;
                        match = paths[key];
                        count = match.Count;
                        for (int i = 0; i < count; i++)
                        {
                            DataSeries temp = match[i];
                            if (temp.Priority > priority)
                            {
                                priority = temp.Priority;
                                priorityT = temp;
                            }
                        }

                        // Every other series in the group is removed from the context, even if it
                        // also plots paths that no other series uses.
                        for (int i = 0; i < count; i++)
                        {
                            DataSeries temp = match[i];
                            if (temp != priorityT)
                            {
                                context.RemoveDataSeries(temp);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs the rules.
        /// </summary>
        /// <param name="context">The context.</param>
        private void RunRules(DataSeriesAdapterRunContext context)
        {
            // Rules run in collection order, each against whatever data source is current on the
            // context.
            for (int i = 0; i < this.Rules.Count; i++)
            {
                this.RunRule(context, this.Rules[i]);
            }
        }

        /// <summary>
        /// Runs the rule.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="rule">The rule.</param>
        private void RunRule(DataSeriesAdapterRunContext context, IDataSeriesAdapterRule rule)
        {
            rule.Evaluate(context);
        }

        /// <summary>
        /// Gets the data provider for a data source
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns></returns>
        internal IDataSourceLocalDataProvider GetProvider(object dataSource)
        {
            // Reuses a provider already created in this run for the same source object, so a
            // source met again does not get a second provider. A null source always goes to the
            // external adapter.
            if (dataSource != null && this._cachedProviders.ContainsKey(dataSource))
            {
                return this._cachedProviders[dataSource];
            }
            return this.ExternalAdapter.GetDataProvider(dataSource);
        }

        /// <summary>
        /// Recurses the rules.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="subDataSource">The sub data source.</param>
        /// <param name="subPath">The sub path.</param>
        /// <remarks>Recurses the rules against a sub item for the current rule's iteration.  This 
        /// should be used when building rules that can work against sub items.</remarks>
        internal void RecurseRules(DataSeriesAdapterRunContext context, object subDataSource, string subPath, bool listenForSubPathChanges)
        {
            IDataSourceLocalDataProvider subProvider = this.GetProvider(subDataSource);
            // This is called before the push, so GetCurrentDataSource still returns the parent,
            // which receives a notifier that refreshes this adapter.
            this.CacheProvider(subProvider, context.GetCurrentDataSource(), listenForSubPathChanges);

            
            // Push and pop must stay paired, so the context's current source and path are restored
            // after the nested run and the calling rule resumes against its own source.
            context.PushDataSource(subProvider);
            context.PushPath(subPath);

            // All rules run again, including the one that called this. Collections of collections
            // keep recursing as long as each level passes SubCollectionsRule's checks.
            this.RunRules(context);

            context.PopPath();
            context.PopDataSource();
        }

        /// <summary>
        /// Keyed on each provider's ItemsSource. It is filled during a run and emptied at the start
        /// of the next Refresh.
        /// </summary>
        private Dictionary<object, IDataSourceLocalDataProvider> _cachedProviders = new Dictionary<object,IDataSourceLocalDataProvider>();
        /// <summary>
        /// Caches the provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="listenOnSub">if set to <c>true</c> any changes will result in a data adapter refresh.</param>
        private void CacheProvider(IDataSourceLocalDataProvider provider, 
            IDataSourceLocalDataProvider parentProvider,
            bool listenOnSub)
        {
            if (provider.ItemsSource != null)
            {
                // A provider with no ItemsSource is not cached, so GetProvider cannot find it
                // again.
                this._cachedProviders[provider.ItemsSource] = provider;
            }
            if (parentProvider != null)
            {
                // The notifier is set on the parent but carries the child provider. Since every
                // notification ends in a full Refresh, which provider it names has no effect here.
                DataSeriesAdapterUpdateNotifier notifier = new DataSeriesAdapterUpdateNotifier(this, provider);
                parentProvider.UpdateNotifier = notifier;
            }
            if (listenOnSub)
            {
                // Only when requested does the child provider report its own changes.
                DataSeriesAdapterUpdateNotifier notifier = new DataSeriesAdapterUpdateNotifier(this, provider);
                provider.UpdateNotifier = notifier;
            }
        }
        #region IDataSourceDataProviderUpdateNotifier Members

        /// <summary>
        /// Called when the provider clear function gets called
        /// </summary>
        /// <param name="_provider">The _provider.</param>
        internal void OnProviderCleared(IDataSourceLocalDataProvider _provider)
        {
            // Every kind of change, whatever the provider or index, leads to the same full
            // Refresh, and the arguments are not used.
            this.Refresh();
        }

        /// <summary>
        /// Called when the provider insert item function gets called.
        /// </summary>
        /// <param name="_provider">The _provider.</param>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        internal void OnProviderItemInserted(IDataSourceLocalDataProvider _provider, int index, object newItem)
        {
            this.Refresh();
        }

        /// <summary>
        /// Called when the provider remove item function gets called.
        /// </summary>
        /// <param name="_provider">The _provider.</param>
        /// <param name="index">The index.</param>
        /// <param name="oldItem">The old item.</param>
        internal void OnProviderItemRemoved(IDataSourceLocalDataProvider _provider, int index, object oldItem)
        {
            this.Refresh();
        }

        /// <summary>
        /// Called when the provider set item function gets called.
        /// </summary>
        /// <param name="_provider">The _provider.</param>
        /// <param name="index">The index.</param>
        /// <param name="oldItem">The old item.</param>
        /// <param name="newItem">The new item.</param>
        internal void OnProviderItemSet(IDataSourceLocalDataProvider _provider, int index, object oldItem, object newItem)
        {
            this.Refresh();
        }

	#endregion
    }

    /// <summary>
    /// Bridges a provider's change callbacks to the adapter, tagging each with the provider it was
    /// created for.
    /// </summary>
    internal class DataSeriesAdapterUpdateNotifier : IDataSourceDataProviderUpdateNotifier, ISupportsDataChangeNotifications
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSeriesAdapterUpdateNotifier"/> class.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <param name="provider">The provider.</param>
        public DataSeriesAdapterUpdateNotifier(DataSeriesAdapter adapter, IDataSourceLocalDataProvider provider)
        {
            this._adapter = adapter;
            this._provider = provider;
        }

        #region IDataSourceDataProviderUpdateNotifier Members

        /// <summary>
        /// Notifies the clear items.
        /// </summary>
        public void NotifyClearItems()
        {
            this._adapter.OnProviderCleared(this._provider);
        }

        /// <summary>
        /// Notifies the insert item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        public void NotifyInsertItem(int index, object newItem)
        {
            this._adapter.OnProviderItemInserted(this._provider, index, newItem);
        }

        /// <summary>
        /// Notifies the remove item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="oldItem">The old item.</param>
        public void NotifyRemoveItem(int index, object oldItem)
        {
            this._adapter.OnProviderItemRemoved(this._provider, index, oldItem);
        }

        /// <summary>
        /// Notifies the set item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="oldItem">The old item.</param>
        /// <param name="newItem">The new item.</param>
        public void NotifySetItem(int index, object oldItem, object newItem)
        {
            this._adapter.OnProviderItemSet(this._provider, index, oldItem, newItem);
        }

	#endregion

        private DataSeriesAdapter _adapter;
        private IDataSourceLocalDataProvider _provider;
    }


    /// <summary>
    /// Passed to RemovingUnsupported. A handler sets Handled to true to skip the default filtering.
    /// </summary>
    [System.Runtime.CompilerServices.WidgetAttribute]
    internal class DataSeriesAdapterRunEventArgs
    {
        public DataSeriesAdapterRunContext RunContext
        {
            get;
            internal set;
        }

        public bool Handled
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Passed to RemovingDuplicates once per data path shared by more than one series.
    /// DuplicatePath is the dictionary key and MatchingSeries the series sharing it.
    /// </summary>
    [System.Runtime.CompilerServices.WidgetAttribute]
    internal class DataSeriesAdapterRemovingDuplicatesEventArgs
    {
        public DataSeriesAdapterRunContext RunContext
        {
            get;
            internal set;
        }

        public string DataSourcePath
        {
            get;
            internal set;
        }

        public string DuplicatePath
        {
            get;
            internal set;
        }

        public DataSeries[] MatchingSeries
        {
            get;
            internal set;
        }

        public bool Handled
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Being an ObservableCollection, it passes each insert and removal made by SyncDataSeries to
    /// bound listeners one at a time.
    /// </summary>
    [System.Runtime.CompilerServices.XamWidgetAttribute]
    internal class DataSeriesCollection : ObservableCollection<DataSeries>
    {
        public DataSeriesCollection() 
        {
        }
    }

    /// <summary>
    /// Its CollectionChanged event is what the adapter listens to for re-running rules.
    /// </summary>
    internal class DataSeriesAdapterRuleCollection : ObservableCollection<IDataSeriesAdapterRule>
    {
        public DataSeriesAdapterRuleCollection() 
        {
        }
    }
}
