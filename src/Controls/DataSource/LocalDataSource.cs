using System;
using System.Windows;
using System.Collections;
using Infragistics.Controls.DataSource.Implementation;
using System.Collections.Generic;
using LocalDataSourceImplementation = Infragistics.Controls.DataSource.Implementation.LocalDataSource;

namespace Infragistics.Controls.DataSource
{
    /// <summary>
    /// Represents a local data source implementation.
    /// </summary>
    /// <remarks>
    /// It implements methods to retrieve data items from the <see cref="ItemsSource"/> property, when that property is set. 
    /// When used in a <see cref="DataSourceView"/>, the <see cref="LocalDataSource"/> must be set to the <see cref="DataSourceView.DataSource"/> property. 
    /// When used in a chart, the <see cref="LocalDataSource"/> must be set to the <see cref="IStandardChart.DataSource"/> property. 
    /// </remarks>
    public class LocalDataSource : BaseDataSource, IExternalLocalDataSource, IEnumerable
    {
        #region Private members

        LocalDataSourceImplementation _LocalDataSourceImplementation;

        internal LocalDataSourceImplementation Implementation { get { return _LocalDataSourceImplementation; } }

        #endregion Private members
        #region Constructor

        /// <summary>
        /// Initializes an instance of the <see cref="LocalDataSource"/> class.
        /// </summary>
        public LocalDataSource()
            : this(new LocalDataSourceImplementation())
        {
        }

        internal LocalDataSource(LocalDataSourceImplementation LocalDataSourceImpl)
            : base(LocalDataSourceImpl)
        {
            _LocalDataSourceImplementation = LocalDataSourceImpl;

            if (_LocalDataSourceImplementation != null)
            {
                _LocalDataSourceImplementation.PropertyChanged += _LocalDataSourceImplementation_PropertyChanged;
            }

            OnCreateLocalDataSource();
        }

        internal string LocalDataSourceCurrentlyWritingPropertyName { get; set; }

        private void OnCreateLocalDataSource()
        {
            Implementation.ExternalLocalDataSource = this;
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
        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register("DataProvider", typeof(IDataSourceLocalDataProvider), typeof(LocalDataSource), new PropertyMetadata(null, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (IDataSourceLocalDataProvider)e.NewValue;

            ((LocalDataSource)sender).LocalDataSourceCurrentlyWritingPropertyName = "DataProvider";
            ((LocalDataSource)sender)._LocalDataSourceImplementation.DataProvider = newValue;
            ((LocalDataSource)sender).LocalDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets or sets a <see cref="IDataSourceLocalDataProvider"/> instance that provides <see cref="LocalDataSource"/> instances with data. 
        /// By default, this value is <b>null</b> and the data is provided by the <see cref="ItemsSource"/> property.
        /// </summary>
        /// <value>The <see cref="IDataSourceLocalDataProvider"/> that is set.</value>
        public IDataSourceLocalDataProvider DataProvider
        {
            get { return (IDataSourceLocalDataProvider)GetValue(DataProviderProperty); }
            set { SetValue(DataProviderProperty, value); }
        }

        #endregion // DataProvider Property

        #region ActualDataProvider Property

        /// <summary>
        /// Identifies the <see cref="ActualDataProvider"/> property.
        /// </summary>
        /// <value>The identifier for the <see cref="ActualDataProvider"/> property.</value>
        public static readonly DependencyProperty ActualDataProviderProperty = DependencyProperty.Register("ActualDataProvider", typeof(IDataSourceLocalDataProvider), typeof(LocalDataSource), new PropertyMetadata(null, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (IDataSourceLocalDataProvider)e.NewValue;

            ((LocalDataSource)sender).LocalDataSourceCurrentlyWritingPropertyName = "ActualDataProvider";
            ((LocalDataSource)sender)._LocalDataSourceImplementation.ActualDataProvider = newValue;
            ((LocalDataSource)sender).LocalDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets the <see cref="IDataSourceLocalDataProvider"/> actually in use by this <see cref="LocalDataSource"/>.
        /// </summary>
        public IDataSourceLocalDataProvider ActualDataProvider
        {
            get
            {
                return (IDataSourceLocalDataProvider)GetValue(ActualDataProviderProperty);
            }
            internal set
            {
                SetValue(ActualDataProviderProperty, value);
            }
        }

        #endregion // ActualDataProvider Property

        #region ItemsSource Property

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="ItemsSource"/> dependency property.</value>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LocalDataSource), new PropertyMetadata(null, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
        {
            var newValue = (IEnumerable)e.NewValue;

            ((LocalDataSource)sender).LocalDataSourceCurrentlyWritingPropertyName = "ItemsSource";
            ((LocalDataSource)sender)._LocalDataSourceImplementation.ItemsSource = newValue;
            ((LocalDataSource)sender).LocalDataSourceCurrentlyWritingPropertyName = null;
        }));

        /// <summary>
        /// Gets or sets the outer data collection source for this <see cref="LocalDataSource"/>; or <b>null</b> if data is being retrieved from a <see cref="DataProvider"/>.
        /// </summary>
        /// <value>An <see cref="IEnumerable"/> collection of data items.</value>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        #endregion // ItemsSource Property

        #region IsItemIndexLookupSupported Property

        /// <summary>
        /// Identifies the <see cref="IsItemIndexLookupSupported"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="IsItemIndexLookupSupported"/> dependency property.</value>
        public static readonly DependencyProperty IsItemIndexLookupSupportedProperty = DependencyProperty.Register("IsItemIndexLookupSupported", typeof(bool), typeof(LocalDataSource), new PropertyMetadata(false));

        /// <summary>
        /// Gets a value indicating whether the <see cref="LocalDataSource"/> instance is capable of resolving the index a given data item resides at in the underlying collection.
        /// </summary>
        /// <value><b>True</b> in cases where the underlying collection of data items is immutable or caching has been enabled explicitly.</value>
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
        public static readonly DependencyProperty IsKeyIndexLookupSupportedProperty = DependencyProperty.Register("IsKeyIndexLookupSupported", typeof(bool), typeof(LocalDataSource), new PropertyMetadata(false));

        /// <summary>
        /// Gets a value indicating whether the <see cref="LocalDataSource"/> instance is capable of resolving the index a given key exists at in the underlying collection.
        /// </summary>
        /// <value><b>True</b> in cases where the underlying collection of data items is immutable or caching has been enabled explicitly and <see cref="IDataSourceKeyManager.KeyMemberPaths"/> have been set.</value>
        public bool IsKeyIndexLookupSupported
        {
            get { return (bool)GetValue(IsKeyIndexLookupSupportedProperty); }
        }

        #endregion // IsKeyIndexLookupSupported Property

        #endregion // Properties


        #region Event handlers

        private void _LocalDataSourceImplementation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName == LocalDataSourceCurrentlyWritingPropertyName)
            {
                return;
            }

            switch (args.PropertyName)
            {
                case "DataProvider":
                    this.DataProvider = this._LocalDataSourceImplementation.DataProvider;
                    break;

                case "ActualDataProvider":
                    this.ActualDataProvider = this._LocalDataSourceImplementation.ActualDataProvider;
                    break;

                case "ItemsSource":
                    this.ItemsSource = this._LocalDataSourceImplementation.ItemsSource;
                    break;
            }
        }

        #endregion // Event handlers


        #region Overrides

        #region IExternalLocalDataSource abstract methods

        /// <summary>
        /// Returns the item at a specific index.
        /// </summary>
        /// <param name="index">The position of the item within the <see cref="ItemsSource"/> collection.</param>
        /// <returns>The data item at the given position.</returns>
        public override object GetItemAtIndex(int index)
        {
            return this._LocalDataSourceImplementation.GetItemAtIndex(index);
        }

        /// <summary>
        /// Returns the value of a data item's property value at a specific index given the name of the desired data element.
        /// </summary>
        /// <param name="index">The index of the data item within the <see cref="ItemsSource"/> collection.</param>
        /// <param name="valueName">The name of the desired property within the data item to retrieve.</param>
        /// <returns>The value read from the specified property of the data item at the target index.</returns>
        public override object GetItemPropertyAtIndex(int index, string valueName)
        {
            return this._LocalDataSourceImplementation.GetItemPropertyAtIndex(index, valueName);
        }

        /// <summary>
        /// Returns the index of an item in the <see cref="ItemsSource"/> collection, if possible.
        /// </summary>
        /// <param name="item">The item being queried at being located within the data source.</param>
        /// <returns>
        /// The position of the queried <see cref="Object"/> within the <see cref="ItemsSource"/> collection.
        /// </returns>
        public override int IndexOfItem(object item)
        {
            return this._LocalDataSourceImplementation.IndexOfItem(item);
        }

        /// <summary>
        /// Returns the index of a key within the <see cref="ItemsSource"/> collection, if possible.
        /// </summary>
        /// <param name="key">The key being queried for its index location within the data source.</param>
        /// <returns>
        /// The position of the queried key within the <see cref="ItemsSource"/> collection.
        /// </returns>
        /// <remarks>The number of members in the key being queried must match the number of specified <see cref="IDataSourceKeyManager.KeyMemberPaths"/>.</remarks>
        public override int IndexOfKey(object[] key)
        {
            return this._LocalDataSourceImplementation.IndexOfKey(key);
        }

        #endregion // IExternalLocalDataSource abstract methods

        #endregion // Overrides


        #region Methods

        #region IExternalLocalDataSource virtual methods

        /// <summary>
        /// Resolves the <see cref="IDataSourceLocalDataProvider"/> used to serve data through this <see cref="LocalDataSource"/> instance.
        /// </summary>
        /// <returns>A new <see cref="DataSourceLocalDataProvider"/> instance.</returns>
        public IDataSourceLocalDataProvider ResolveDataProvider()
        {
            return new DataSourceLocalDataProvider();
        }

        #endregion // IExternalLocalDataSource virtual methods

        #endregion // Methods

        #region IEnumerable members

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < this.ActualCount; i++)
            {
                yield return this.GetItemAtIndex(i);
            }
        }

        #endregion // IEnumerable members

    }
}
