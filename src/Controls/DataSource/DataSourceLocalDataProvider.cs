/*
 * Exposes an in-memory items source as indexed rows with a column schema worked out by reflection.
 * Setting ItemsSource runs through the dependency property callback into PropertyUpdatedOverride.
 * That method keeps the source itself when it is an IList, or else copies its items into a new
 * list. It then subscribes to collection-change events and resolves the schema. ResolveSchema
 * takes columns, types and intent strings from one sample item and fills the reflection-helper
 * cache that GetItemValue reads through. Collection changes are passed one item at a time to the
 * UpdateNotifier. Sort and group description edits queue a refresh on the ExecutionContext, with a
 * flag that keeps only one refresh pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Infragistics;
using System.Reflection;

namespace Infragistics.Controls.DataSource
{
    /// <summary>
    /// Reports sorting, grouping, filtering and keyed lookup as unsupported further down, so the
    /// description collections here only feed the auto-refresh queue.
    /// </summary>
    public class DataSourceLocalDataProvider : DependencyObject, IDataSourceLocalDataProvider, IDataSourceDataProvider, ISupportsDataChangeNotifications, IDataSourceSupportsCount, IDataSourceSupportsIndexedAccess, INotifyPropertyChanged
    {
        #region Sorting

        private SortDescriptionCollection _sortDescriptions;
        private SortDescriptionCollection _groupDescriptions;
        private FilterExpressionCollection _filterExpressions;

        #endregion

        /// <summary>
        /// The same name is used to register the dependency property and to recognise it in
        /// PropertyUpdatedOverride.
        /// </summary>
        internal const string ItemsSourcePropertyName = "ItemsSource";
        private IDataSourceSchema _schema;
        /// <summary>
        /// Holds either the ItemsSource object itself, when it implements IList, or a private copy
        /// of its items; it is null while no source is set.
        /// </summary>
        private IList _list;
        /// <summary>
        /// True when _list is the source itself; when it is false, each Notify method must also
        /// apply the change to the copy.
        /// </summary>
        private bool _isListDirectReference;
        /// <summary>
        /// Remembered so the change handler can be detached when ItemsSource is replaced or
        /// cleared.
        /// </summary>
        private INotifyCollectionChanged _observableCollection;
        private IDataSourceExecutionContext _executionContext;
        private IDataSourceDataProviderUpdateNotifier _updateNotifier;
        private string[] _propertiesRequested;

        public DataSourceLocalDataProvider()
        {
            _sortDescriptions = new SortDescriptionCollection();
            _groupDescriptions = new SortDescriptionCollection();
            _filterExpressions = new FilterExpressionCollection();

            // Any change to the sort or group descriptions calls QueueAutoRefresh, which does
            // nothing while DeferAutoRefresh is true or no ExecutionContext is set.
            _sortDescriptions.CollectionChanged += new NotifyCollectionChangedEventHandler(SortDescriptions_CollectionChanged);
            _groupDescriptions.CollectionChanged += new NotifyCollectionChangedEventHandler(GroupDescriptions_CollectionChanged);
        }

        private void GroupDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            QueueAutoRefresh();
        }

        private void SortDescriptions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            QueueAutoRefresh();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The callback sends every change, including a change to null, through OnPropertyChanged,
        /// which raises PropertyChanged and then rebuilds the list and schema in
        /// PropertyUpdatedOverride.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(ItemsSourcePropertyName, typeof(IEnumerable), typeof(DataSourceLocalDataProvider), new PropertyMetadata(null, new PropertyChangedCallback(
            delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                ((DataSourceLocalDataProvider)sender).OnPropertyChanged(ItemsSourcePropertyName, e.OldValue, e.NewValue);
            })));

        /// <summary>
        /// Caches one helper per value name. ResolveSchema clears the cache and refills it with the
        /// schema columns, and GetItemValue adds helpers on demand for any other name it is asked
        /// for.
        /// </summary>
        private Dictionary<string, FastReflectionHelper> _reflectionHelpers = new Dictionary<string, FastReflectionHelper>();

        #region IDataSourceDataProvider Members

        public event DataSourceDataProviderSchemaChangedHandler SchemaChanged;

        /// <summary>
        /// Returns null when there is no source; otherwise it indexes _list directly, so the index
        /// range is not checked here.
        /// </summary>
        public object GetItemAtIndex(int index)
        {
            if (_list == null)
                return null;

            return _list[index];
        }

        /// <summary>
        /// Calls EnsureSchema before touching the cache, so the clear inside ResolveSchema runs
        /// first and cannot later wipe helpers added here. Dictionary and DataRowView columns are
        /// read with bracketed names such as "[Price]", the form ResolveSchema gives them.
        /// </summary>
        public object GetItemValue(object item, string valueName)
        {
            EnsureSchema();

            FastReflectionHelper helper;
            // On a miss, TryGetValue leaves helper null, so a helper is built for the name and
            // cached for later calls.
            _reflectionHelpers.TryGetValue(valueName, out helper);
            if (helper == null)
            {
                helper = new FastReflectionHelper();
                helper.PropertyName = valueName;
                _reflectionHelpers.Add(valueName, helper);
            }
            return helper.GetPropertyValue(item);
        }

        /// <summary>
        /// Acts only while _schema is null: it resolves a schema and raises SchemaChanged with the
        /// current count. Once a schema is cached, no further event is raised until _schema is
        /// reset by an ItemsSource change or by the first insert into a schema that has no columns.
        /// </summary>
        private void EnsureSchema()
        {
            if (_schema == null)
            {
                _schema = ActualSchema;

                if (SchemaChanged != null)
                {
                    SchemaChanged.Invoke(this, new DataSourceDataProviderSchemaChangedEventArgs(_schema, ActualCount));
                }
            }
        }

        /// <summary>
        /// For a copied list this is the copy's count, which the Notify methods keep in step with
        /// the source.
        /// </summary>
        public int ActualCount
        {
            get 
            {
                if (_list == null)
                    return 0;

                return _list.Count;
            }
        }

        /// <summary>
        /// Resolves the schema lazily and caches it, including an empty schema with no columns when
        /// there is no list. Unlike EnsureSchema, reading this property never raises SchemaChanged.
        /// </summary>
        public IDataSourceSchema ActualSchema
        {
            get
            {
                if (_schema == null)
                {
                    if (_list == null)
                    {
                        _schema = new DefaultDataSourceSchema(new string[] { }, new DataSourceSchemaPropertyType[] { }, null, null);
                    }
                    else
                    {
                        _schema = ResolveSchema();
                    }
                }

                return _schema;
            }
        }

        /// <summary>
        /// Builds four parallel lists of names, types and intents, always adding to all of them
        /// together so index i describes the same column in each. Columns come first from
        /// dictionary keys, then from a DataRowView's table columns or, for other types, from
        /// public readable instance properties followed by public instance fields. An empty list, a
        /// list with only nulls, or dictionaries that each hold a null value all give an empty
        /// schema.
        /// </summary>
        private IDataSourceSchema ResolveSchema()
        {
            object first = FindSchemaItem();
            if (first == null)
            {
                return new DefaultDataSourceSchema(new string[] { }, new DataSourceSchemaPropertyType[] { }, null, null);
            }

            Type firstType = first.GetType();

            // The cache is rebuilt to match the new columns, so helpers from an earlier schema do
            // not survive.
            _reflectionHelpers.Clear();

            List<string> propertyNames = new List<string>();
            // A name already present is skipped, so a field with the same name as a property is
            // not added twice. Dictionary keys are bracketed, so a key named Count becomes
            // "[Count]" and cannot clash with a property name.
            HashSet<string> propertyNamesHashed = new HashSet<string>();
            List<DataSourceSchemaPropertyType> propertyTypes = new List<DataSourceSchemaPropertyType>();
            List<List<string>> propertyDataIntents = new List<List<string>>();

            // Each non-null key becomes a column named "[key]", typed from the sample's value for
            // that key. For example, key 42 holding 3.5 becomes column "[42]" of DoubleValue, and
            // a null value gives ObjectValue.
            if (first is IDictionary)
            {
                IDictionary firstAsDict = (IDictionary)first;
                foreach (object key in firstAsDict.Keys)
                {
                    if (key == null)
                        continue;
                    string strKey = "[" + key.ToString() + "]";
                    propertyNames.Add(strKey);
                    propertyNamesHashed.Add(strKey);

                    object value = firstAsDict[key];
                    _reflectionHelpers.Add(strKey, new FastReflectionHelper(false, strKey));
                    if (value != null)
                    {
                        propertyTypes.Add(ResolveSchemaType(value.GetType()));
                    }
                    else
                    {
                        propertyTypes.Add(DataSourceSchemaPropertyType.ObjectValue);
                    }
                    propertyDataIntents.Add(new List<string>());
                }
            }

            // GetProperties can also return static properties and indexers. Static getters are
            // excluded here, and indexers are dropped later by the parameter-count check.
            List<System.Reflection.PropertyInfo> props =
                firstType.GetProperties().Where(p => p.GetGetMethod() != null && p.GetGetMethod().IsPublic && !p.GetGetMethod().IsStatic).ToList();

            // Removes the container's own members (Count, Keys, Item, SyncRoot and the like) so
            // they do not become columns. A type that implements several of these interfaces
            // passes through each matching filter.
            if (first is IDictionary)
                FilterOutDictionaryProperties(props);
            if (first is ICollection)
                FilterOutCollectionProperties(props);
            if (first is IList)
                FilterOutListProperties(props);

            bool addedOtherMembers = false;
            // DataRowView is matched by its full type name and read entirely through reflection,
            // following DataView.Table.Columns. Each column's ColumnName and DataType become a
            // bracketed column.
            bool isDataRowView = (firstType.FullName == "System.Data.DataRowView");
            if (isDataRowView)
            {
                object dataView = firstType.GetProperty("DataView").GetValue(first, null);
                if (dataView != null)
                {
                    Type dataViewType = dataView.GetType();
                    PropertyInfo tableProperty = dataViewType.GetProperty("Table");

                    object dataTable = tableProperty.GetValue(dataView, null);
                    if (dataTable != null)
                    {
                        Type dataTableType = dataTable.GetType();
                        PropertyInfo columnsProperty = dataTableType.GetProperty("Columns");
                        ICollection columnCollection = (ICollection)columnsProperty.GetValue(dataTable, null);
                        if (columnCollection != null)
                        {
                            foreach (object dataColumn in columnCollection)
                            {
                                Type dataColumnType = dataColumn.GetType();
                                PropertyInfo columnNameProperty = dataColumnType.GetProperty("ColumnName");
                                PropertyInfo columnDataTypeProperty = dataColumnType.GetProperty("DataType");
                                string columnName = (string)columnNameProperty.GetValue(dataColumn, null);
                                Type columnType = (Type)columnDataTypeProperty.GetValue(dataColumn, null);

                                string colName = "[" + columnName + "]";
                                propertyNames.Add(colName);
                                propertyNamesHashed.Add(colName);
                                _reflectionHelpers.Add(colName, new FastReflectionHelper(false, colName));
                                propertyTypes.Add(ResolveSchemaType(columnType));
                                propertyDataIntents.Add(new List<string>());
                            }
                        }
                    }
                }

                // This is set even when the view or table is null. A DataRowView therefore never
                // contributes its own properties or fields, and one with no table yields an empty
                // schema.
                addedOtherMembers = true;
            }

            if (!addedOtherMembers)
            {
                // Public instance fields; this query is evaluated lazily by the loop below.
                var fields = firstType.GetFields().Where(f => f.IsPublic && !f.IsStatic);
                foreach (PropertyInfo prop in props)
                {
                    // Skips indexers, whose getters take parameters, and names already taken.
                    // Properties are added before fields, so a property wins over a field of the
                    // same name.
                    if (!propertyNamesHashed.Contains(prop.Name) && prop.GetGetMethod().GetParameters().Count() <= 0)
                    {
                        propertyNames.Add(prop.Name);
                        propertyNamesHashed.Add(prop.Name);

                        _reflectionHelpers.Add(prop.Name, new FastReflectionHelper(false, prop.Name));
                        propertyTypes.Add(ResolveSchemaType(prop.PropertyType));
                        // Only properties and fields carry intents; dictionary and DataRowView
                        // columns always get an empty intent list.
                        propertyDataIntents.Add(ResolveDataIntents(prop));
                    }
                }
                foreach (FieldInfo field in fields)
                {
                    if (!propertyNamesHashed.Contains(field.Name))
                    {
                        propertyNames.Add(field.Name);
                        propertyNamesHashed.Add(field.Name);
                        _reflectionHelpers.Add(field.Name, new FastReflectionHelper(false, field.Name));
                        propertyTypes.Add(ResolveSchemaType(field.FieldType));
                        propertyDataIntents.Add(ResolveDataIntents(field));
                    }
                }
            }

            // Converts to a jagged array in which entry i holds the intents of column i. For
            // example, a type yielding property Price (marked with DataIntent "Money.USD") and
            // then Year gives names {Price, Year} and intents {{"Money.USD"}, {}}.
            string[][] dataIntents = new string[propertyDataIntents.Count][];
            for (int i = 0; i < propertyDataIntents.Count; i++)
            {
                dataIntents[i] = propertyDataIntents[i].ToArray();
            }

            return new DefaultDataSourceSchema(propertyNames.ToArray(), propertyTypes.ToArray(), null, dataIntents);
        }

        /// <summary>
        /// Gathers the Intent of every attribute implementing IDataIntentAttribute, inherited ones
        /// included. A member can carry several, because DataIntentAttribute allows multiple uses;
        /// the field overload below works the same way.
        /// </summary>
        private List<string> ResolveDataIntents(PropertyInfo p)
        {
            List<string> result = new List<string>();
            foreach (object attr in p.GetCustomAttributes(true))
            {
                if (attr is IDataIntentAttribute)
                    result.Add(((IDataIntentAttribute)attr).Intent);
            }
            return result;
        }

        private List<string> ResolveDataIntents(FieldInfo f)
        {
            List<string> result = new List<string>();
            foreach (object attr in f.GetCustomAttributes(true))
            {
                if (attr is IDataIntentAttribute)
                    result.Add(((IDataIntentAttribute)attr).Intent);
            }
            return result;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries not yet visited. Each check
        /// tests a different name, so at most one removal happens per index. Item with one
        /// parameter is the dictionary indexer.
        /// </summary>
        private void FilterOutDictionaryProperties(List<PropertyInfo> properties)
        {
            for (int i = properties.Count - 1; i >= 0; i--)
            {
                PropertyInfo prop = properties[i];
                if (prop.Name == "Item" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 1)
                    properties.RemoveAt(i);
                if (prop.Name == "Keys" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "Values" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "Count" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "Comparer" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
            }
        }

        /// <summary>
        /// Drops collection bookkeeping properties, each matched by name with a parameterless
        /// getter.
        /// </summary>
        private void FilterOutCollectionProperties(List<PropertyInfo> properties)
        {
            for (int i = properties.Count - 1; i >= 0; i--)
            {
                PropertyInfo prop = properties[i];
                if (prop.Name == "Count" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "IsSynchronized" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "SyncRoot" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "Capacity" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
            }
        }

        /// <summary>
        /// Drops the one-parameter list indexer and the list state flags.
        /// </summary>
        private void FilterOutListProperties(List<PropertyInfo> properties)
        {
            for (int i = properties.Count - 1; i >= 0; i--)
            {
                PropertyInfo prop = properties[i];
                if (prop.Name == "Item" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 1)
                    properties.RemoveAt(i);
                if (prop.Name == "IsReadOnly" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "IsFixedSize" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
                if (prop.Name == "Capacity" && prop.GetGetMethod() != null && prop.GetGetMethod().GetParameters().Length == 0)
                    properties.RemoveAt(i);
            }
         }

        /// <summary>
        /// Matches exact types only, so int?, enums, byte and every other type map to ObjectValue;
        /// for example typeof(int?) is not typeof(int).
        /// </summary>
        private DataSourceSchemaPropertyType ResolveSchemaType(Type type)
        {
            if (type == typeof(bool))
                return DataSourceSchemaPropertyType.BooleanValue;
            else if (type == typeof(double))
                return DataSourceSchemaPropertyType.DoubleValue;
            else if (type == typeof(decimal))
                return DataSourceSchemaPropertyType.DecimalValue;
            else if (type == typeof(string))
                return DataSourceSchemaPropertyType.StringValue;
            else if (type == typeof(float))
                return DataSourceSchemaPropertyType.SingleValue;
            else if (type == typeof(DateTime))
                return DataSourceSchemaPropertyType.DateTimeValue;
            else if (type == typeof(DateTimeOffset))
                return DataSourceSchemaPropertyType.DateTimeOffsetValue;
            else if (type == typeof(int))
                return DataSourceSchemaPropertyType.IntValue;
            else if (type == typeof(short))
                return DataSourceSchemaPropertyType.ShortValue;
            else if (type == typeof(long))
                return DataSourceSchemaPropertyType.LongValue;
            return DataSourceSchemaPropertyType.ObjectValue;
        }

        /// <summary>
        /// The first non-null item decides the kind of sample: a dictionary hands off to
        /// FindMapSchemaItem, and anything else is used as is. Callers must ensure _list is not
        /// null, as ActualSchema does.
        /// </summary>
        private object FindSchemaItem()
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i] != null)
                {
                    if (_list[i] is IDictionary)
                    {
                        // From here on, a dictionary is used as the sample only if one with no
                        // null values exists; otherwise the schema is empty.
                        return FindMapSchemaItem();
                    }
                    else
                    {
                        return _list[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a schema item for an IDictionary.
        /// </summary>
        private object FindMapSchemaItem()
        {
            if (_list == null || _list.Count < 1)
                return null;

            for (int i = 0; i < _list.Count; i++)
            {
                if (_list[i] != null && _list[i] is IDictionary)
                {
                    IDictionary dict = (IDictionary)_list[i];

                    bool isFullSchema = true;
                    foreach (object key in dict.Keys)
                    {
                        if (dict[key] == null)
                            isFullSchema = false;
                    }

                    if (isFullSchema)
                    {
                        return (IDictionary)_list[i];
                    }
                }
            }

            return null;
        }
            
        #endregion

        /// <summary>
        /// Raises PropertyChanged first, then lets PropertyUpdatedOverride react. Subclasses can
        /// override that hook to handle further properties.
        /// </summary>
        protected void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            if (PropertyChanged != null)
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));

            this.PropertyUpdatedOverride(propertyName, oldValue, newValue);
        }

        /// <summary>
        /// Gives subclasses the list being served, which may be the source itself or the private
        /// copy.
        /// </summary>
        protected IList List
        {
            get { return _list; }
        }

        protected virtual void PropertyUpdatedOverride(string propertyName, object oldValue, object newValue)
        {
            if (propertyName == ItemsSourcePropertyName)
            {
                // Cleared so that EnsureSchema at the end resolves against the new source and
                // raises SchemaChanged.
                _schema = null;
                if (this.ItemsSource != null)
                {
                    _list = this.ItemsSource as IList;
                    _isListDirectReference = true;
                    // The handler is the same method on this instance, so removing a new delegate
                    // detaches the earlier subscription.
                    if (_observableCollection != null)
                    {
                        _observableCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(ObservableCollection_CollectionChanged);
                        _observableCollection = null;
                    }
                    if (_list == null)
                    {
                        _isListDirectReference = false;
                        // A source that is not an IList is copied into a List<object>. Later
                        // changes reach the copy only through the Notify methods.
                        _list = this.ItemsSource.OfType<object>().ToList();
                    }
                    // Any source that raises change events is observed, whether it is used
                    // directly or copied.
                    if (this.ItemsSource is INotifyCollectionChanged)
                    {
                        _observableCollection = this.ItemsSource as INotifyCollectionChanged;
                        _observableCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(ObservableCollection_CollectionChanged);
                    }
                }
                else
                {
                    if (_observableCollection != null)
                    {
                        _observableCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(ObservableCollection_CollectionChanged);
                        _observableCollection = null;
                    }
                    // With no source, the EnsureSchema call below caches an empty schema and
                    // reports a count of 0.
                    _list = null;
                }

                this.EnsureSchema();
            }
            else if (propertyName == DeferAutoRefreshPropertyName)
            {
                // Turning deferral off queues the refresh that edits made while it was on could
                // not queue.
                if ((bool)newValue == false)
                {
                    this.QueueAutoRefresh();
                }
            }
        }

        /// <summary>
        /// Range changes are rejected first, so only element [0] of each item list matters. A Move
        /// is handled as a remove at the old index followed by an insert at the new one.
        /// </summary>
        private void ObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.CheckForSingularChange(e);

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        if (e.NewItems != null)
                        {
                            this.NotifyInsertItem(e.NewStartingIndex, e.NewItems[0]);
                        }
                        return;
                    }
                case NotifyCollectionChangedAction.Move:
                    {
                        if (e.OldItems != null)
                        {
                            this.NotifyRemoveItem(e.OldStartingIndex, e.OldItems[0]);
                        }
                        if (e.NewItems != null)
                        {
                            this.NotifyInsertItem(e.NewStartingIndex, e.NewItems[0]);
                        }
                        return;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        if (e.OldItems != null)
                        {
                            this.NotifyRemoveItem(e.OldStartingIndex, e.OldItems[0]);
                        }
                        return;
                    }
                case NotifyCollectionChangedAction.Replace:
                    {
                        if (e.NewItems != null)
                        {
                            // A Replace is reported at the new starting index with the old and new
                            // item.
                            this.NotifySetItem(e.NewStartingIndex, e.OldItems[0], e.NewItems[0]);
                        }
                        return;
                    }
                case NotifyCollectionChangedAction.Reset:
                    {
                        this.NotifyClearItems();
                        return;
                    }
            }
        }

        /// <summary>
        /// Throws NotSupportedException for any Add, Remove or Replace that carries more than one
        /// item. The exception is thrown from inside the collection's change event handler.
        /// </summary>
        private void CheckForSingularChange(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        if (e.NewItems != null && e.NewItems.Count > 1)
                        {
                            throw new NotSupportedException(new SRProvider().RangeModificationsNotSupported);
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        if (e.OldItems != null && e.OldItems.Count > 1)
                        {
                            throw new NotSupportedException(new SRProvider().RangeModificationsNotSupported);
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Replace:
                    {
                        if (
                            (e.OldItems != null && e.OldItems.Count > 1) ||
                            (e.NewItems != null && e.NewItems.Count > 1))
                        {
                            throw new NotSupportedException(new SRProvider().RangeModificationsNotSupported);
                        }
                        break;
                    }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region IDataSourceLocalDataProvider Members

        /// <summary>
        /// While this is null, QueueAutoRefresh does nothing and no refresh is remembered.
        /// </summary>
        public IDataSourceExecutionContext ExecutionContext
        {
            get
            {
                return _executionContext;
            }
            set
            {
                _executionContext = value;
            }
        }

        /// <summary>
        /// True only for a copy. A direct list already holds the change, so applying it again would
        /// duplicate it.
        /// </summary>
        protected bool MustSyncListWithChanges
        {
            get { return !_isListDirectReference && _list != null; }
        }

        /// <summary>
        /// Can also be called directly. For a copy the index must be in range, because this setter
        /// is not bounds-checked.
        /// </summary>
        public void NotifySetItem(int index, object oldItem, object newItem)
        {
            if (this.MustSyncListWithChanges)
            {
                _list[index] = newItem;
            }

            if (UpdateNotifier != null)
                UpdateNotifier.NotifySetItem(index, oldItem, newItem);
        }

        /// <summary>
        /// A direct list is left untouched, and the notifier is told about the clear in either
        /// case.
        /// </summary>
        public void NotifyClearItems()
        {
            if (this.MustSyncListWithChanges)
            {
                // a reset may leave items in the source, so the copy is read again
                _list.Clear();
                foreach (object item in this.ItemsSource)
                    _list.Add(item);
            }

            if (UpdateNotifier != null)
                UpdateNotifier.NotifyClearItems();
        }

        /// <summary>
        /// Mirrors the insert into a copy at the source index without a bounds check.
        /// </summary>
        public void NotifyInsertItem(int index, object newItem)
        {
            if (this.MustSyncListWithChanges)
                _list.Insert(index, newItem);

            // A count of 1 after the insert means the first item has gone into an empty list, the
            // one moment a schema with no columns can now be discovered.
            if (_list != null && _list.Count == 1)
            {
                // we might not know what the schema of this data source was.
                // eagerly re-discover the schema if we are dynamic.
                if (ActualSchema == null || ActualSchema.PropertyNames.Length == 0)
                {
                    // Reading ActualSchema in the condition above may already have cached a schema
                    // without raising SchemaChanged. Clearing it here makes EnsureSchema resolve
                    // it again and raise the event.
                    _schema = null;
                    EnsureSchema();
                }
            }

            // The notifier hears of the insert after any schema rediscovery, so listeners get
            // SchemaChanged first.
            if (UpdateNotifier != null)
                UpdateNotifier.NotifyInsertItem(index, newItem);
        }

        public void NotifyRemoveItem(int index, object oldItem)
        {
            // An out-of-range index skips the mirror step but is still passed on to the notifier.
            if (this.MustSyncListWithChanges && index >= 0 && index < _list.Count)
                _list.RemoveAt(index);

            if (UpdateNotifier != null)
                UpdateNotifier.NotifyRemoveItem(index, oldItem);
        }

        /// <summary>
        /// Every Notify method forwards to this notifier when it is set; without it, they only
        /// update a copied list.
        /// </summary>
        public IDataSourceDataProviderUpdateNotifier UpdateNotifier
        {
            get
            {
                return _updateNotifier;
            }
            set
            {
                _updateNotifier = value;
            }
        }

        internal const string DeferAutoRefreshPropertyName = "DeferAutoRefresh";

        /// <summary>
        /// Defaults to false, and changes reach PropertyUpdatedOverride through OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty DeferAutoRefreshProperty = DependencyProperty.Register(DeferAutoRefreshPropertyName, typeof(bool), typeof(DataSourceLocalDataProvider), new PropertyMetadata(false, new PropertyChangedCallback(
            delegate(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                ((DataSourceLocalDataProvider)sender).OnPropertyChanged(DeferAutoRefreshPropertyName, e.OldValue, e.NewValue);
            })));

        public bool DeferAutoRefresh
        {
            get
            {
                return (bool)GetValue(DataSourceLocalDataProvider.DeferAutoRefreshProperty);
            }
            set
            {
                SetValue(DataSourceLocalDataProvider.DeferAutoRefreshProperty, value);
            }
        }

        #endregion

        #region IDataSourceDataProviderCapabilities Members

        public bool IsSortingSupported
        {
            get { return false; }
        }

        public bool IsGroupingSupported
        {
            get { return false; }
        }

        public bool IsFilteringSupported
        {
            get { return false; }
        }
        #endregion

        #region IDataSourceDataProviderSorting Members

        public SortDescriptionCollection SortDescriptions
        {
            get { return _sortDescriptions; }
        }

        #endregion

        #region IDataSourceDataProviderGrouping Members

        public SortDescriptionCollection GroupDescriptions
        {
            get { return _groupDescriptions; }
        }

        #endregion

        #region IDataSourceDataProviderFiltering Members

        public FilterExpressionCollection FilterExpressions
        {
            get
            {
                return _filterExpressions;
            }
        }

        #endregion

        #region IDataSourceDataProviderNotifyCapabilities Members

        /// <summary>
        /// Indexes passed to the Notify methods are positions in the source, and the copy keeps the
        /// source's order.
        /// </summary>
        public bool NotifyUsingSourceIndexes
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IDataSourceDataProviderSparseCapabilities Members

        public string[] PropertiesRequested
        {
            get
            {
                return _propertiesRequested;
            }
            set
            {
                _propertiesRequested = value;
            }
        }

        #endregion

        #region IDataSourceSupportsIndexedAccess Members

        /// <summary>
        /// Pairs with IndexOfItem, which answers from _list.
        /// </summary>
        public bool IsItemIndexLookupSupported
        {
            get { return true; }
        }

        #endregion

        #region IDataSourceSupportsKeyedAccess Members

        /// <summary>
        /// Pairs with IndexOfKey, which always returns -1.
        /// </summary>
        public bool IsKeyIndexLookupSupported
        {
            get { return false; }
        }

        #endregion

        #region IDataSourceExecutionContext

        /// <summary>
        /// True while a refresh callback is waiting on the ExecutionContext. It is cleared when
        /// that callback runs, when FlushAutoRefresh runs it early, or when the callback finds
        /// deferral on.
        /// </summary>
        internal bool _autoRefreshQueued;

        /// <summary>
        /// For example, three sort descriptions added in a row enqueue a single DoRefreshInternal.
        /// Returning early when there is no context leaves the flag unset, so a later call made
        /// after a context is assigned will still enqueue.
        /// </summary>
        public void QueueAutoRefresh()
        {
            if (this.DeferAutoRefresh)
                return;

            if (_autoRefreshQueued)
                return;

            if (ExecutionContext != null)
            {

                // It seems like multiple QueueAutoRefresh calls can execute before 
                // DoRefreshInternal is called. We need to guard against that.
                _autoRefreshQueued = true;
                ExecutionContext.EnqueueAction(new DataSourceExecutionContextExecuteCallback(DoRefreshInternal));
            }
        }

        /// <summary>
        /// If deferral was turned on after queueing, the pending refresh is dropped. Turning
        /// deferral off later queues a new one.
        /// </summary>
        internal void DoRefreshInternal()
        {
            if (this.DeferAutoRefresh)
            {
                _autoRefreshQueued = false;
                return;
            }

            // If this is FALSE, we should bail out early.
            if (_autoRefreshQueued == false)
                return;

            // The flag is cleared before refreshing, so a change made during the refresh can queue
            // another.
            _autoRefreshQueued = false;
            this.RefreshInternal();
        }

        internal void RefreshInternal()
        {
            this.RefreshInternalOverride();
        }

        /// <summary>
        /// Empty in this class, so a refresh has no effect unless a subclass overrides it.
        /// </summary>
        protected virtual void RefreshInternalOverride()
        {

        }

        /// <summary>
        /// Runs a pending refresh at once. The queued callback later finds the flag cleared and
        /// returns, and with nothing pending this does nothing.
        /// </summary>
        public void FlushAutoRefresh()
        {
            this.DoRefreshInternal();
        }

        /// <summary>
        /// Refreshes unconditionally, ignoring DeferAutoRefresh and the pending flag. A refresh
        /// already queued still runs afterwards.
        /// </summary>
        public void Refresh()
        {
            this.RefreshInternal();
        }

        #endregion

        #region IDataSourceSupportsCount Members


        #endregion

        #region IDataSourceSupportsIndexedAccess Members

        /// <summary>
        /// Returns -1 with no source; otherwise equality is whatever the list's IndexOf uses.
        /// </summary>
        public int IndexOfItem(object item)
        {
            if (_list == null)
                return -1;

            return _list.IndexOf(item);
        }
        #endregion

        #region IDataSourceSupportsKeyedAccess Members

        public int IndexOfKey(object[] key)
        {
            return -1;
        }

        #endregion


    }
}
