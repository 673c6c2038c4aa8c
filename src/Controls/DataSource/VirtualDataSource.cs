using System;
using System.Windows;
using System.Collections;
using Infragistics.Controls.DataSource.Implementation;
using VirtualDataSourceImplementation = Infragistics.Controls.DataSource.Implementation.VirtualDataSource;

namespace Infragistics.Controls.DataSource
{
    /// <summary>
    /// Represents a virtual data source implementation.
    /// </summary>
    /// <remarks>
    /// It implements methods to retrieve data items from a data source through its <see cref="DataProvider"/> in a binding scenario. 
    /// When used in a <see cref="DataSourceView"/>, the <see cref="VirtualDataSource"/> must be set to the <see cref="DataSourceView.DataSource"/> property. 
    /// When used in a chart, the <see cref="VirtualDataSource"/> must be set to the <see cref="IStandardChart.DataSource"/> property. 
    /// </remarks>
    public class VirtualDataSource : BaseDataSource, IExternalVirtualDataSource, IEnumerable
    {
        #region Private members

        VirtualDataSourceImplementation _VirtualDataSourceImplementation;

        internal VirtualDataSourceImplementation Implementation { get { return _VirtualDataSourceImplementation; } }

        #endregion Private members
        #region Constructor

        /// <summary>
        /// Initializes an instance of the <see cref="VirtualDataSource"/> class.
        /// </summary>
        public VirtualDataSource()
            :this(new VirtualDataSourceImplementation())
        {
        }

        internal VirtualDataSource(VirtualDataSourceImplementation VirtualDataSourceImpl)
            :base(VirtualDataSourceImpl)
        {
            _VirtualDataSourceImplementation = VirtualDataSourceImpl;
            
            if (_VirtualDataSourceImplementation != null)
            {
                _VirtualDataSourceImplementation.PropertyChanged += _VirtualDataSourceImplementation_PropertyChanged;
            }

            OnCreateVirtualDataSource();
        }

        internal string VirtualDataSourceCurrentlyWritingPropertyName { get; set; }

        private void OnCreateVirtualDataSource()
        {
            Implementation.ExternalVirtualDataSource = this;
            // The engine's lookup support is fixed, so it is copied once.
            SetValue(IsItemIndexLookupSupportedProperty, Implementation.IsItemIndexLookupSupported);
            SetValue(IsKeyIndexLookupSupportedProperty, Implementation.IsKeyIndexLookupSupported);
        }

        #endregion // Constructor


        #region Properties

        #region DataProvider Property

        /// <summary>
        /// Identifies the <see cref="DataProvider"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="DataProvider"/> dependency property.</value>
        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register("DataProvider", typeof(IDataSourceVirtualDataProvider), typeof(VirtualDataSource), new PropertyMetadata(null, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (IDataSourceVirtualDataProvider)e.NewValue;

            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = "DataProvider";
            ((VirtualDataSource)sender)._VirtualDataSourceImplementation.DataProvider = newValue;
            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets or sets a <see cref="IDataSourceVirtualDataProvider"/> instance that provides <see cref="VirtualDataSource"/> instances with data.
        /// </summary>
        /// <value>The <see cref="IDataSourceVirtualDataProvider"/> that is set.</value>
        public IDataSourceVirtualDataProvider DataProvider
        {
            get { return (IDataSourceVirtualDataProvider)GetValue(DataProviderProperty); }
            set { SetValue(DataProviderProperty, value); }
        }

        #endregion // DataProvider Property

        #region ActualDataProvider Property

        /// <summary>
        /// Identifies the <see cref="ActualDataProvider"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="ActualDataProvider"/> property.</value>
        public static readonly DependencyProperty ActualDataProviderProperty = DependencyProperty.Register("ActualDataProvider", typeof(IDataSourceVirtualDataProvider), typeof(VirtualDataSource), new PropertyMetadata(null, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (IDataSourceVirtualDataProvider)e.NewValue;

            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = "ActualDataProvider";
            ((VirtualDataSource)sender)._VirtualDataSourceImplementation.ActualDataProvider = newValue;
            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets the <see cref="IDataSourceVirtualDataProvider"/> actually in use by this <see cref="VirtualDataSource"/>.
        /// </summary>
        public IDataSourceVirtualDataProvider ActualDataProvider
        {
            get
            {
                return (IDataSourceVirtualDataProvider)GetValue(ActualDataProviderProperty);
            }
            internal set
            {
                SetValue(ActualDataProviderProperty, value);
            }
        }

        #endregion // ActualDataProvider Property

        #region PageSizeRequested Property

        /// <summary>
        /// Identifies the <see cref="PageSizeRequested"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="PageSizeRequested"/> dependency property.</value>
        public static readonly DependencyProperty PageSizeRequestedProperty = DependencyProperty.Register("PageSizeRequested", typeof(int), typeof(VirtualDataSource), new PropertyMetadata(0, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (int)e.NewValue;

            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = "PageSizeRequested";
            ((VirtualDataSource)sender)._VirtualDataSourceImplementation.PageSizeRequested = newValue;
            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets or sets the total amount of items per requested iteration to be obtained from the <see cref="IDataSourceVirtualDataProvider"/>.
        /// </summary>
        /// <value>A positive <see cref="Int32"/> value representing the desired page size.</value>
        public int PageSizeRequested
        {
            get { return (int)GetValue(PageSizeRequestedProperty); }
            set { SetValue(PageSizeRequestedProperty, value); }
        }

        #endregion // PageSizeRequested Property

        #region MaxCachedPages Property

        /// <summary>
        /// Identifies the <see cref="MaxCachedPages"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="MaxCachedPages"/> dependency property.</value>
        public static readonly DependencyProperty MaxCachedPagesProperty = DependencyProperty.Register("MaxCachedPages", typeof(int), typeof(VirtualDataSource), new PropertyMetadata(0, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (int)e.NewValue;

            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = "MaxCachedPages";
            ((VirtualDataSource)sender)._VirtualDataSourceImplementation.MaxCachedPages = newValue;
            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets or sets the maximum amount of contiguous blocks of memory to be cached by the <see cref="VirtualDataSource"/> instance.
        /// </summary>
        /// <value>An <see cref="Int32"/> value representing the desired maximum size of the cached data in terms of total pages.</value>
        /// <remarks>Caching is turned off when this value is 0, though some <see cref="IDataSourceVirtualDataProvider"/> instances will support it regardless.</remarks>
        public int MaxCachedPages
        {
            get { return (int)GetValue(MaxCachedPagesProperty); }
            set { SetValue(MaxCachedPagesProperty, value); }
        }

        #endregion // MaxCachedPages Property

        #region ActualPageSize Property

        /// <summary>
        /// Identifies the <see cref="ActualPageSize"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="ActualPageSize"/> dependency property.</value>
        public static readonly DependencyProperty ActualPageSizeProperty = DependencyProperty.Register("ActualPageSize", typeof(int), typeof(VirtualDataSource), new PropertyMetadata(0, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (int)e.NewValue;

            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = "ActualPageSize";
            ((VirtualDataSource)sender)._VirtualDataSourceImplementation.ActualPageSize = newValue;
            ((VirtualDataSource)sender).VirtualDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets the page size actually in use by this <see cref="VirtualDataSource"/>.
        /// </summary>
        public int ActualPageSize
        {
            get
            {
                return (int)GetValue(ActualPageSizeProperty);
            }
            internal set
            {
                SetValue(ActualPageSizeProperty, value);
            }
        }

        #endregion // ActualPageSize Property

        #region IsItemIndexLookupSupported Property

        /// <summary>
        /// Identifies the <see cref="IsItemIndexLookupSupported"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="IsItemIndexLookupSupported"/> dependency property.</value>
        public static readonly DependencyProperty IsItemIndexLookupSupportedProperty = DependencyProperty.Register("IsItemIndexLookupSupported", typeof(bool), typeof(VirtualDataSource), new PropertyMetadata(false));

        /// <summary>
        /// Gets a value indicating whether the <see cref="VirtualDataSource"/> instance is capable of resolving the index a given data item resides at in the underlying data source.
        /// </summary>
        /// <value><b>True</b> in cases where the underlying data source itself supports this and where caching has been enabled explicitly.</value>
        public bool IsItemIndexLookupSupported
        {
            get { return (bool)GetValue(IsItemIndexLookupSupportedProperty); }
        }

        #endregion // IsItemIndexLookupSupported Property

        #region IsKeyIndexLookupSupported Property

        /// <summary>
        /// Identifies the <see cref="IsKeyIndexLookupSupported"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="IsKeyIndexLookupSupported"/> dependency property.</value>
        public static readonly DependencyProperty IsKeyIndexLookupSupportedProperty = DependencyProperty.Register("IsKeyIndexLookupSupported", typeof(bool), typeof(VirtualDataSource), new PropertyMetadata(false));

        /// <summary>
        /// Gets a value indicating whether the <see cref="VirtualDataSource"/> instance is capable of resolving the index a given key exists at in the underlying data source.
        /// </summary>
        /// <value><b>True</b> in cases where the underlying data source itself supports this and where caching has been enabled explicitly and <see cref="IDataSourceKeyManager.KeyMemberPaths"/> have been set.</value>
        public bool IsKeyIndexLookupSupported
        {
            get { return (bool)GetValue(IsKeyIndexLookupSupportedProperty); }
        }

        #endregion // IsKeyIndexLookupSupported Property

        #endregion // Properties


        #region Event handlers

        private void _VirtualDataSourceImplementation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName == VirtualDataSourceCurrentlyWritingPropertyName)
            {
                return;
            }

            switch (args.PropertyName)
            {
                case "DataProvider":
                    this.DataProvider = this._VirtualDataSourceImplementation.DataProvider;
                    break;

                case "ActualDataProvider":
                    this.ActualDataProvider = this._VirtualDataSourceImplementation.ActualDataProvider;
                    break;

                case "PageSizeRequested":
                    this.PageSizeRequested = this._VirtualDataSourceImplementation.PageSizeRequested;
                    break;

                case "MaxCachedPages":
                    this.MaxCachedPages = this._VirtualDataSourceImplementation.MaxCachedPages;
                    break;

                case "ActualPageSize":
                    this.ActualPageSize = this._VirtualDataSourceImplementation.ActualPageSize;
                    break;
            }
        }

        #endregion // Event handlers


        #region Overrides

        #region IExternalDataProvider virtual methods

        /// <summary>
        /// Returns a value indicating whether the data at a specific row position is a skeleton, due to virtualization. 
        /// </summary>
        /// <param name="index">The position of the item within the <see cref="DataProvider"/> collection.</param>
        /// <returns><b>True</b> if the item is a skeleton</returns>
        public override bool IsPlaceholderItem(int index)
        {
            return this._VirtualDataSourceImplementation.IsPlaceholderItem(index);
        }

        #endregion // IExternalDataProvider virtual methods

        #region IExternalLocalDataSource abstract methods

        /// <summary>
        /// Returns the item at a specific index.
        /// </summary>
        /// <param name="index">The position of the item within the <see cref="DataProvider"/> collection.</param>
        /// <returns>The data item at the given position.</returns>
        public override object GetItemAtIndex(int index)
        {
            return this._VirtualDataSourceImplementation.GetItemAtIndex(index);
        }

        /// <summary>
        /// Returns the value of a data item's property value at a specific index given the name of the desired data element.
        /// </summary>
        /// <param name="index">The index of the data item within the <see cref="DataProvider"/> collection.</param>
        /// <param name="valueName">The name of the desired property within the data item to retrieve.</param>
        /// <returns>The value read from the specified property of the data item at the target index.</returns>
        public override object GetItemPropertyAtIndex(int index, string valueName)
        {
            return this._VirtualDataSourceImplementation.GetItemPropertyAtIndex(index, valueName);
        }

        /// <summary>
        /// Returns the amount of items still non-virtualized for this <see cref="VirtualDataSource"/>
        /// </summary>
        /// <remarks>In cases where the total list size is known but the <see cref="VirtualDataSource"/> is virtualizing the data this must be overriden to subtract out available virtualized items.</remarks>
        /// <returns>An <see cref="Int32"/> value representing the amount of items still non-virtualized for this <see cref="VirtualDataSource"/></returns>
        public virtual int GetUnrealizedCount()
        {
            return this._VirtualDataSourceImplementation.GetUnrealizedCount();
        }

        /// <summary>
        /// Returns the index of an item in the <see cref="DataProvider"/>, if possible.
        /// </summary>
        /// <param name="item">The item being queried at being located within the data source.</param>
        /// <returns>
        /// The position of the queried <see cref="Object"/> within the <see cref="DataProvider"/>.
        /// </returns>
        public override int IndexOfItem(object item)
        {
            return this._VirtualDataSourceImplementation.IndexOfItem(item);
        }

        /// <summary>
        /// Returns the index of a key within the <see cref="DataProvider"/>, if possible.
        /// </summary>
        /// <param name="key">The key being queried for its index location within the data source.</param>
        /// <returns>
        /// The position of the queried key within the <see cref="DataProvider"/>.
        /// </returns>
        /// <remarks>The number of members in the key being queried must match the number of specified <see cref="IDataSourceKeyManager.KeyMemberPaths"/>.</remarks>
        public override int IndexOfKey(object[] key)
        {
            return this._VirtualDataSourceImplementation.IndexOfKey(key);
        }

        #endregion // IExternalLocalDataSource abstract methods

        #endregion // Overrides


        #region Methods

        #region IExternalVirtualDataSource virtual methods

        /// <summary>
        /// Used to resolve whether an instance of a class implementing <see cref="IDataSourceVirtualDataProvider"/> is to be used under the specific conditions
        /// found by accessing data through a <see cref="VirtualDataSource"/> instance.
        /// </summary>
        /// <remarks>
        /// Classes inheriting from <see cref="VirtualDataSource"/> may override this method to return a new object implementing <see cref="IDataSourceVirtualDataProvider"/>.
        /// </remarks>
        /// <returns><b>null</b> by default.</returns>
        protected virtual IDataSourceVirtualDataProvider ResolveDataProviderOverride()
        {
            return null;
        }

        IDataSourceVirtualDataProvider IExternalVirtualDataSource.ResolveDataProvider()
        {
            return ResolveDataProviderOverride();
        }

        #endregion // IExternalVirtualDataSource virtual methods

        #endregion // Methods

        #region IEnumerable members

        public IEnumerator GetEnumerator()
        {
            int pageSize = this.ActualPageSize;
            int desiredFirstIndex = 0;
            int desiredLastIndex = desiredFirstIndex + pageSize;

            for (int i = 0; i < this.ActualCount; i++)
            {
                yield return this.GetItemAtIndex(i);

                if (i > desiredLastIndex)
                {
                    // track up with the enumerator if we pass the current page
                    desiredFirstIndex++;
                    desiredLastIndex++;

                    this.FirstVisibleIndexRequested = desiredFirstIndex;
                    this.LastVisibleIndexRequested = desiredLastIndex;
                }
            }
        }

        #endregion // IEnumerable members


        #region IExternalVirtualDataSource implementation

        void IExternalVirtualDataSource.ResetCache()
        {
            ResetCacheOverride();
        }

        #endregion // IExternalVirtualDataSource implementation

        #region Methods

        #region IExternalVirtualDataSource virtual methods

        /// <summary>
        /// Used to reset any underlying cache to its initial state.
        /// </summary>
        protected virtual void ResetCacheOverride()
        {
        }

        #endregion // IExternalVirtualDataSource virtual methods

        #endregion // Methods
    }
}
