using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.DataSource.Implementation
{
    /// <summary>
    /// An data source that supports loading pages of data from an external data source.
    /// </summary>
    internal class VirtualDataSource : BaseDataSource, IPageCandidatesSink
    {
        #region Constructors
        /// <summary>
        /// Instantiate a VirtualDataSource object.
        /// </summary>
        public VirtualDataSource()
        {
            // Field initializers have run by now, so _sectionMap is non-null. The engine is built
            // here because PropertyUpdatedOverride uses PredictionEngine without a null check. It
            // starts with the default page size of 50 and holds the same SectionMap instance that
            // PopulateSections later fills.
            PredictionEngine = new PagePredictionEngine();
            // Makes this object the engine's sink, so predicted pages arrive through AddCandidate
            // and RemoveCandidate.
            PredictionEngine.PageCandidatesSink = this;
            PredictionEngine.PageSize = ActualPageSize;
            PredictionEngine.SectionMap = _sectionMap;
            PredictionEngine.ExecutionContext = ExecutionContext;
        }
        #endregion

        #region Public properties.
        protected PagePredictionEngine PredictionEngine { get; set; }

        /// <summary>
        /// The base class reads the virtual provider as its generic provider, and that read can
        /// resolve it lazily through the ActualDataProvider getter.
        /// </summary>
        protected override IDataSourceDataProvider ActualBaseDataProvider
        {
            get { return ActualDataProvider; }
        }


        #region DataProvider

        /// <summary>
        /// The <see cref="IDataSourceVirtualDataProvider"/> that is to be used as the data provider.
        /// </summary>
        /// <seealso cref="_dataProvider"/>
        public IDataSourceVirtualDataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }
            set
            {
                IDataSourceVirtualDataProvider oldValue = _dataProvider;
                _dataProvider = value;
                // Only a change to a different instance is reported. PropertyUpdatedOverride then
                // copies the value into ActualDataProvider, so an assigned provider replaces
                // whatever ExternalVirtualDataSource resolved until that property is set again.
                if (oldValue != _dataProvider)
                    OnPropertyUpdated(DataProviderPropertyName, oldValue, _dataProvider);
            }
        }
        IDataSourceVirtualDataProvider _dataProvider;

        /// <summary>
        /// The name of the DataProvider property.
        /// </summary>
        /// <seealso cref="DataProvider"/>
        internal const string DataProviderPropertyName = "DataProvider";
        #endregion //DataProvider

        #region ActualDataProvider

        /// <summary>
        /// Determines the actual <see cref="IDataSourceVirtualDataProvider"/> that is to be used as the data provider (<see cref="DataProvider">if yet unset</see>).
        /// </summary>
        /// <value>An object that implements <see cref="IDataSourceVirtualDataProvider"/> that is to be used as the data provider.</value>
        public IDataSourceVirtualDataProvider ActualDataProvider
        {
            get
            {
                // While no provider is held, each read asks ExternalVirtualDataSource again. With
                // no external source the result stays null and the lookup repeats on the next
                // read. Assigning through the property raises the change that wires
                // PageSizeRequested and the PageLoaded callback.
                if (_actualDataProvider == null)
                    ActualDataProvider = ResolveDataProvider();
                return _actualDataProvider;
            }
            internal set
            {
                IDataSourceVirtualDataProvider oldValue = _actualDataProvider;
                _actualDataProvider = value;
                // Reassigning the same instance raises nothing, so wiring in
                // PropertyUpdatedOverride happens once per distinct provider.
                if (oldValue != _actualDataProvider)
                    OnPropertyUpdated(ActualDataProviderPropertyName, oldValue, _actualDataProvider);
            }
        }
        IDataSourceVirtualDataProvider _actualDataProvider;

        /// <summary>
        /// The name of the ActualDataProvider property.
        /// </summary>
        /// <seealso cref="ActualBaseDataProvider"/>
        internal const string ActualDataProviderPropertyName = "ActualDataProvider";
        #endregion //ActualDataProvider

        #region PageSizeRequested
        /// <summary>
        /// The desired number of nodes that will be aggregated into a page and cached.
        /// </summary>
        public int PageSizeRequested 
        {
            get { return _pageSizeRequested; }
            set
            {
                int oldValue = _pageSizeRequested;
                _pageSizeRequested = value;
                // A change sets ActualPageSize to the same value, passes it to the provider and
                // queues a refresh. The value becomes the divisor in GetPageOffset, so it must
                // stay positive.
                if (oldValue != _pageSizeRequested)
                    OnPropertyUpdated(PageSizeRequestedPropertyName, oldValue, _pageSizeRequested);
           }
        }
    	/// <summary>
    	/// Matches the default of _actualPageSize, so the engine's initial page size agrees with
    	/// the requested size before any change.
    	/// </summary>
    	private int _pageSizeRequested = 50;

        internal const string PageSizeRequestedPropertyName = "PageSizeRequested";
        #endregion //PageSizeRequested

        #region ResetCache

        /// <summary>
        /// The external source's cache is reset before the local hook runs. _pageCandidates is left
        /// untouched, so RefreshInternalOverride can still re-request the pending pages afterwards.
        /// </summary>
        protected void ResetCache()
        {
            if (ExternalVirtualDataSource != null)
                ExternalVirtualDataSource.ResetCache();
            ResetCacheOverride();
        }

        /// <summary>
        /// The base behaviour empties only the LRU page cache. An override that skips it leaves old
        /// pages readable through GetItemAtIndex after a refresh.
        /// </summary>
        protected virtual void ResetCacheOverride()
        {
            _actualPages.Clear();
        }
        #endregion //ResetCache

        #region MaxCachedPages
        /// <summary>
        /// The maximum number of pages to be cached in the LRU.
        /// </summary>
        public int MaxCachedPages
        {
            get
            {
                return _maxCachedPages;
            }
            set
            {
                int oldValue = _maxCachedPages;
                _maxCachedPages = value;
                // PropertyUpdatedOverride passes the new limit to _actualPages.MaxItems.
                if (oldValue != _maxCachedPages)
                    OnPropertyUpdated(MaxCachedPagesPropertyName, oldValue, _maxCachedPages);
            }
        }

        /// <summary>
        /// Equals the capacity passed to the cache constructor for _actualPages, so no propagation
        /// is needed until the value changes.
        /// </summary>
        private int _maxCachedPages = 200;

        internal const string MaxCachedPagesPropertyName = "MaxCachedPages";
        #endregion //MaxCachedPages

        #region ActualPageSize

        /// <summary>
        /// False until the first non-null page after a refresh arrives. While it is false,
        /// ReceivePage adopts the page size the provider reports. RefreshInternalOverride resets
        /// it, so each refresh can take a new size.
        /// </summary>
        protected bool ActualPageSizePopulated;

        /// <summary>
        /// The backing field for the numbers of nodes per page in cache. This is assigned by the data provider
        /// after the first page is loaded. If the data provider does not support this property, <see cref="PageSizeRequested"/>
        /// is leveraged as the backing value.
        /// </summary>
        public int ActualPageSize
        {
            get
            {
                return _actualPageSize;
            }
            internal set
            {
                int oldValue = _actualPageSize;
                _actualPageSize = value;
                // A change pushes the size to the prediction engine and queues a refresh, because
                // every cached page index depends on it.
                if (oldValue != _actualPageSize)
                    OnPropertyUpdated(ActualPageSizePropertyName, oldValue, _actualPageSize);
            }
        }

        private int _actualPageSize = 50;

        /// <summary>
        /// The name of the ActualPageSize property.
        /// </summary>
        /// <seealso cref="ActualPageSize"/>
		/// <seealso cref="ActualPageSizePopulated"/>
        internal const string ActualPageSizePropertyName = "ActualPageSize";

        #endregion // ActualPageSize

        #region IsSortingSupported

        /// <summary>
        /// When true, indicates that this data source supports sorting natively.
        /// </summary>
        /// <remarks>
        /// When <see cref="Infragistics.Controls.DataSource.BaseDataSource.IsSortingSupported"/> returns true, the data source is expected to
        /// produce data that is sorted and the control will not do any sorting operations over the data.
        /// </remarks>
        public override bool IsSortingSupported
        {
            get
            {
                if (ExternalDataSource != null && !_checkingExternal)
                {
                    // The flag guards against re-entry. If the external source's
                    // IsSortingSupportedOverride reads this property back, the nested read sees
                    // the flag and returns false instead of recursing.
                    _checkingExternal = true;
                    bool returnVal = ExternalDataSource.IsSortingSupportedOverride;
                    _checkingExternal = false;
                    return returnVal;
                }
                else
                    return false;
            }
        }
        #endregion //IsSortingSupported

        #region IsFilteringSupported

        /// <summary>
        /// When true, indicates that this data source supports filtering natively.
        /// </summary>
        /// <remarks>
        /// When <see cref="Infragistics.Controls.DataSource.BaseDataSource.IsFilteringSupported"/> returns true, the data source
        /// is expected to produce data that is filtered and the control will not do any filtering operations
        /// over the data.
        /// </remarks>
        public override bool IsFilteringSupported
        {
            get
            {
                if (ExternalDataSource != null && !_checkingExternal)
                {
                    _checkingExternal = true;
                    bool returnVal = ExternalDataSource.IsFilteringSupportedOverride;
                    _checkingExternal = false;
                    return returnVal;
                }
                else
                    return false;
            }
        }
        #endregion //IsFilteringSupported

        #region IsGroupingSupported

        /// <summary>
        /// When true, indicates that this data source supports grouping natively.
        /// </summary>
        /// <remarks>
        /// When <see cref="Infragistics.Controls.DataSource.BaseDataSource.IsGroupingSupported"/> returns true, the data source is
        /// expected to produce data that is grouped and the control will not do any grouping operations over the data.
        /// </remarks>
        public override bool IsGroupingSupported
        {
            get
            {
                if (ExternalDataSource != null && !_checkingExternal)
                {
                    _checkingExternal = true;
                    bool returnVal = ExternalDataSource.IsGroupingSupportedOverride;
                    _checkingExternal = false;
                    return returnVal;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// One flag is shared by the sorting, filtering and grouping getters. While any external
        /// check is in progress, a nested read of any of the three returns false.
        /// </summary>
        bool _checkingExternal;
        #endregion //IsGroupingSupported

        #region ExternalVirtualDataSource

        /// <summary>
        /// Gets/sets the external data source..
        /// </summary>
        protected internal IExternalVirtualDataSource ExternalVirtualDataSource
        {
            get
            {
                return _externalVirtualDataSource;
            }
            set
            {
                _externalVirtualDataSource = value;
                // Setting the external source re-resolves the provider at once, replacing one
                // assigned through DataProvider. A null external source leaves ActualDataProvider
                // null.
                ActualDataProvider = ResolveDataProvider();
            }
        }
        IExternalVirtualDataSource _externalVirtualDataSource;


        /// <summary>
        /// Resolves the active <see cref="IDataSourceVirtualDataProvider"/> from the available settings.
        /// </summary>
        /// <returns>The <see cref="IDataSourceVirtualDataProvider"/> to be used as the effective data provider.</returns>
        protected IDataSourceVirtualDataProvider ResolveDataProvider()
        {
            if (ExternalVirtualDataSource == null)
                return null;

            return ExternalVirtualDataSource.ResolveDataProvider();
        }
        #endregion //ExternalVirtualDataSource

        #endregion //Public properties

        #region Private/internal properties/methods

        /// <summary>
        /// Provides a hook to take care of internal property update tasks.
        /// </summary>
        protected override void PropertyUpdatedOverride(string propertyName, object oldValue, object newValue)
        {
            base.PropertyUpdatedOverride(propertyName, oldValue, newValue);

            // The base update runs first. Each case then keeps the engine, the provider or the
            // cache in step with the changed value.
            switch (propertyName)
            {
                case ExecutionContextPropertyName:
                    PredictionEngine.ExecutionContext = ExecutionContext;
                    break;
                case DataProviderPropertyName:
                    // If the new value differs, this assignment raises the ActualDataProvider
                    // change, and that case does the provider wiring.
                    ActualDataProvider = DataProvider;
                    QueueAutoRefresh();
                    break;
                case ActualDataProviderPropertyName:
                    if (ActualDataProvider != null)
                    {
                        ActualDataProvider.PageSizeRequested = PageSizeRequested;
                        // The callback is assigned, not added, so the provider holds this one
                        // handler for page delivery.
                        ActualDataProvider.PageLoaded = DataProvider_PageLoaded;
                    }
                    QueueAutoRefresh();
                    break;
                case PageSizeRequestedPropertyName:
                    // The requested size replaces ActualPageSize at once, even if the provider
                    // reported another size earlier. Until the next refresh resets
                    // ActualPageSizePopulated, ReceivePage will not overwrite it.
                    ActualPageSize = PageSizeRequested;
                    if (ActualDataProvider != null)
                        ActualDataProvider.PageSizeRequested = PageSizeRequested;
                    QueueAutoRefresh();
                    break;
                case ActualPageSizePropertyName :
                    PredictionEngine.PageSize = ActualPageSize;
                    QueueAutoRefresh();
                    break;
                case FirstVisibleIndexRequestedPropertyName:
                    // Visible indices arrive in display coordinates. GetRealIndex strips the
                    // header and footer displacement so the engine works in provider row indices.
                    PredictionEngine.FirstVisibleIndexRequested = GetRealIndex(FirstVisibleIndexRequested);
                    break;
                case LastVisibleIndexRequestedPropertyName:
                    PredictionEngine.LastVisibleIndexRequested = GetRealIndex(LastVisibleIndexRequested);
                    break;
                case ActualCountPropertyName:
                    // The provider's count is preferred. When groups are present, ActualCount
                    // comes from the section map through ResolveFullCount rather than from
                    // provider rows.
                    if (ActualDataProvider != null) 
                        PredictionEngine.FullCount = ActualDataProvider.ActualCount;
                    else
                        PredictionEngine.FullCount = ActualCount;

                    QueueAutoRefresh();
                    break;
                case MaxCachedPagesPropertyName:
                    // Resizes the LRU cache to the new limit.
                    _actualPages.MaxItems = MaxCachedPages;
                    break;
            }
        }



        /// <summary>
        /// Example: with section 1 starting at display row 7 and FirstRowDisplacement 3, display
        /// row 8 maps to provider row 5. An index past the last section uses the last section's
        /// displacement, because GetSection returns null there.
        /// </summary>
        private int GetRealIndex(int index)
        {
            if (HasGroups && _sectionMap.HasSections)
            {
                SectionData section = GetSection(index);
                if (section == null)
                    section = _sectionMap.GetLastSection();
                return index - section.FirstRowDisplacement;
            }
            else
                return index;
        }

        void DataProvider_PageLoaded(IDataSourcePage page, int currentFullCount, int actualPageSize)
        {
            // When an execution context exists, ReceivePage runs inside context.Execute. Without
            // one, it runs on whatever thread the provider used to call back.
            IDataSourceExecutionContext context = ExecutionContext;
            if (context != null)
            {
                context.Execute(() =>
                {
                    ReceivePage(page, currentFullCount, actualPageSize);
                });
            }
            else
            {
                ReceivePage(page, currentFullCount, actualPageSize);
            }
        }

        void ReceivePage(IDataSourcePage page, int currentFullCount, int actualPageSize)
        {
            // A null page carries only a count update. Nothing is cached and no range notification
            // is raised.
            if (page == null)
            {
                currentFullCount = ResolveFullCount(currentFullCount);

                if (ActualCount != currentFullCount)
                {
                    ActualCount = currentFullCount;
                }
                return;
            }

            // Only the first page after a refresh can change ActualPageSize. That change, through
            // PropertyUpdatedOverride, also updates the engine and queues another refresh.
            if (actualPageSize != ActualPageSize && !ActualPageSizePopulated)
                ActualPageSize = actualPageSize;

            ActualPageSizePopulated = true;

            int index = page.PageIndex();

            // The pending entry is dropped directly rather than through RemoveCandidate, which
            // would also send RemovePageRequest to the provider for a page it has just delivered.
            PredictionEngine.RemoveCandidate(index);
            if (_pageCandidates.ContainsKey(index))
                _pageCandidates.Remove(index);
            // Storing may evict the least recently used page once MaxItems is reached.
            _actualPages[index] = page;

            var schema = page.Schema();
            if (schema != null)
                ActualSchema = schema;

            ISectionInformation[] groupInformation = page.GetGroupInformation();
            // Group information is taken only from the first page that carries it. Later pages'
            // information is ignored until RefreshInternalOverride sets _groupInformation back to
            // null.
            if (_groupInformation == null && groupInformation != null)
            {
                _groupInformation = groupInformation;
                PopulateSections();
            }

            // Once sections exist, the count comes from the section map instead of from the
            // provider.
            currentFullCount = ResolveFullCount(currentFullCount);

            if (ActualCount != currentFullCount)
            {
                ActualCount = currentFullCount;
            }

            // Raised last, so a consumer reacting to the range already sees the cached page, the
            // schema and the updated count.
            NotifyPageContentChanged(page);
        }

        /// <summary>
        /// Returns _sectionMap.FullCount whenever group information has been received, and the
        /// provider's figure otherwise.
        /// </summary>
        protected override int ResolveFullCount(int currentFullCount)
        { 
            return _groupInformation != null ? _sectionMap.FullCount : currentFullCount; 
        }

        ISectionInformation[] _groupInformation;

        /// <summary>
        /// Appends sections without clearing the map first. It relies on RefreshInternalOverride
        /// clearing the map and on the single call per refresh made by ReceivePage.
        /// </summary>
        private void PopulateSections()
        {
            int currentStartSection = 0;
            int displacement = 0;
            int headerAndFooterPads = 0;

            if (ShouldEmitSectionHeaders)
                headerAndFooterPads++;
            if (ShouldEmitSectionFooters)
                headerAndFooterPads++;

            bool emitSectionHeaders = ShouldEmitSectionHeaders;
            bool emitSectionFooters = ShouldEmitSectionFooters;

            for (int i = 0; i < _groupInformation.Length; i++)
            {
                SectionData section = new SectionData();

                if (emitSectionHeaders)
                    displacement += 1;

                section.SectionStartIndex = currentStartSection;
                section.SectionIndex = i;
                // Worked example with headers and footers both on (pads = 2): provider group 0
                // covers rows 0..4 and group 1 covers rows 5..7. Section 0 spans display rows 0..6
                // with displacement 1. Section 1 starts at 7, ends at 7 + 2 + 2 = 11 and has
                // displacement 3.
                section.SectionEndIndex = currentStartSection + (_groupInformation[i].EndIndex - _groupInformation[i].StartIndex);

                section.SectionEndIndex += headerAndFooterPads;

                // Counts the headers up to and including this section and the footers of earlier
                // sections. Subtracting it from a display index gives the provider row.
                section.FirstRowDisplacement = displacement;

                section.SectionKeyNames = _groupInformation[i].GroupKeyProperties;
                section.SectionKeyValues = _groupInformation[i].GroupKeyValues;

                if (emitSectionFooters)
                    displacement += 1;

                // The next section starts right after this one's footer, so sections tile the
                // display index range with no gaps.
                currentStartSection = section.SectionEndIndex + 1;

                _sectionMap.Sections.Add(section);
            }
        }

        private void NotifyPageContentChanged(IDataSourcePage page)
        {
            if (UpdateNotifier != null)
            {
                // Computed in provider coordinates. For example, page 1 of size 50 holding 30
                // items covers rows 50..79 before display mapping. Pages starting beyond the
                // provider's count are ignored.
                int startIndex = page.PageIndex() * ActualPageSize;
                if (ActualDataProvider != null && startIndex > ActualDataProvider.ActualCount)
                    return;
                int endIndex = startIndex + page.Count() - 1;
                startIndex = GetDisplacedIndex(startIndex);
                endIndex = GetDisplacedIndex(endIndex);

                // If the row just before the page is a section header, it is included, so the
                // header is refreshed along with its first data rows.
                if (startIndex > 0 && GetRowType(startIndex - 1) == DataSourceRowType.SectionHeader)
                {
                    startIndex--;
                }

                // An empty result clears the consumer's items instead of reporting a range.
                if (ActualCount == 0 && page.Count() == 0)
                {
                    OnClearItems();
                    return;
                }

                UpdateNotifier.RangeActualized(startIndex, endIndex);
            }
        }

        private int GetDisplacedIndex(int startIndex)
        {
            if (HasGroups && _sectionMap.HasSections)
            {
                // Example from PopulateSections: provider row 5 falls in section 1, whose
                // displacement is 3, giving display row 8.
                SectionData section = _sectionMap.GetSectionFromRealIndex(startIndex);
                return startIndex + section.FirstRowDisplacement;
            }
            else
            {
                return startIndex;
            }
        }

        private void DirectlyExecute(DataSourceExecutionContextExecuteCallback callback)
        {
            // Runs the callback synchronously on the calling thread.
            callback();
        }

        #endregion //Private/internal properties/methods

        #region BaseDataSource overrides

        [SuppressWidgetMember]
        public override bool IsVirtual
        {
            get { return true; }
        }

        public override bool IsPlaceholderItem(int index)
        {
            int[] pageOffset = GetPageOffset(index);

            // Synthetic rows (offset -1) are built on demand and are never placeholders. A data
            // row is a placeholder while its page is not cached.
            return pageOffset[1] != -1 && !_actualPages.ContainsKey(pageOffset[0]);
        }

        #region GetItemAtIndex
        /// <summary>
        /// Reading does not request anything. A missing data page yields null until the prediction
        /// engine's candidates cause the provider to deliver it.
        /// </summary>
        public override object GetItemAtIndex(int index)
        {
            int[] pageOffset = GetPageOffset(index);
            int pageIndex = pageOffset[0];
            if (!_actualPages.ContainsKey(pageIndex))
            {
                if (pageOffset[1] == -1)
                    return GetVirtualItem(index);
                return null;
            }

            IDataSourcePage page = _actualPages[pageIndex];
            int offset = pageOffset[1];
            if (offset == -1)
                return GetVirtualItem(index);

            return page.GetItemAtIndex(offset);
        }

        private object GetVirtualItem(int index)
        {
            SectionData section = GetSection(index);

            // A header is built for a section's first row and a footer for its last. Group values
            // are paired by position with GroupDescriptions, so SectionKeyValues needs at least
            // that many entries. Other rows flagged by GetPageOffset, such as pinned ones, get
            // null.
            if (index == section.SectionStartIndex)
            {
                DataSourceSpecialRow specialRow = new DataSourceSpecialRow();
                specialRow.RowType = DataSourceRowType.SectionHeader;
                for (int j = 0; j < GroupDescriptions.All.Count; j++)
                {
                    specialRow.SetSectionValue(GroupDescriptions.All[j].PropertyName, section.SectionKeyValues[j]);
                }
                return specialRow;
            }
            else if (index == section.SectionEndIndex)
            {
                DataSourceSpecialRow specialRow = new DataSourceSpecialRow();
                specialRow.RowType = DataSourceRowType.SectionFooter;
                for (int j = 0; j < GroupDescriptions.All.Count; j++)
                {
                    specialRow.SetSectionValue(GroupDescriptions.All[j].PropertyName, section.SectionKeyValues[j]);
                }
                return specialRow;
            }
            return null;
        }
        /// <summary>
        /// Returns {pageIndex, offset}, with offset -1 marking a synthetic row. Without groups and
        /// with page size 50, index 120 gives {2, 20}.
        /// </summary>
        private int[] GetPageOffset(int index)
        {
            SectionData section;
            int startIndex;
            bool isHeader;
            
            int pageIndex;
            int offset;
            if (HasGroups && _sectionMap.HasSections)
            {
                section = GetSection(index);
                startIndex = section.SectionStartIndex;
                isHeader = false;
                int headerCount = ShouldEmitSectionHeaders ? 1 : 0;
                // Rows inside the header and pinned prefix of a section, and its footer when
                // footers are emitted, are flagged as synthetic.
                if ((index - startIndex) < headerCount + section.PinnedCount)
                    isHeader = true;
                if (index == section.SectionEndIndex && ShouldEmitSectionFooters)
                    isHeader = true;

                int displacedIndex = index - section.FirstRowDisplacement;
                // Math.Floor is used instead of integer division so that a negative displaced
                // index lands on page -1, which is never cached, rather than page 0. For example,
                // the header at row 0 has displacement 1, giving displaced index -1.
                pageIndex = (int)Math.Floor((double)displacedIndex / (double)ActualPageSize);
                // Example: display row 8 with displacement 3 gives displaced index 5, which is
                // page 0, offset 5, for page size 50.
                offset = displacedIndex % ActualPageSize;
                if (isHeader)
                    offset = -1;

                return new int[] { pageIndex, offset };
            }
            else
            {
                pageIndex = (int)Math.Floor((double)index / (double)ActualPageSize);
                offset = index % ActualPageSize;
                return new int[] { pageIndex, offset };
            }
        }

        private SectionData GetSection(int index)
        {
            // Can return null for an index outside every section, which callers such as
            // GetRealIndex and GetStickyRows check for.
            return _sectionMap.GetSection(index);
        }


        #endregion // GetItemAtIndex

        #region GetItemPropertyAtIndex
        /// <summary>
        /// Uses the same page and offset lookup as GetItemAtIndex, but reads a single named value
        /// instead of the whole item.
        /// </summary>
        public override object GetItemPropertyAtIndex(int index, string valueName)
        {
            int[] pageOffset = GetPageOffset(index);
            int pageIndex = pageOffset[0];
            if (!_actualPages.ContainsKey(pageIndex))
            {
                if (pageOffset[1] == -1)
                    return GetVirtualItemValueAtIndex(index, valueName);
                return null;
            }
            IDataSourcePage page = _actualPages[pageIndex];
            int offset = pageOffset[1];

            if (offset == -1)
                return GetVirtualItemValueAtIndex(index, valueName);

            return page.GetItemValueAtIndex(offset, valueName);
        }

        private object GetVirtualItemValueAtIndex(int index, string valueName)
        {            
            object row = GetVirtualItem(index);
            // Only synthetic rows carry values here, namely the group values stored by
            // SetSectionValue under each group property name.
            if (row is DataSourceSpecialRow)
            {
                return ((DataSourceSpecialRow)row).GetValue(valueName);
            }
            return null;
        }


        #endregion // GetItemPropertyAtIndex

        #endregion //BaseDataSource overrides

        #region ICandidatesSink Members

        [SuppressWidgetMember]
        public bool AddCandidate(int pageIndex, DataSourcePageRequestPriority priority)
        {
            // Returns true only for a page that is neither pending nor cached, so no duplicate
            // request reaches the provider. The candidate is recorded even without a provider, so
            // ReRequestCandidates can send it once a refresh runs.
            if (!_pageCandidates.ContainsKey(pageIndex) && !_actualPages.ContainsKey(pageIndex))
            {
                _pageCandidates.Add(pageIndex, pageIndex);
                if (ActualDataProvider != null) 
                    ActualDataProvider.AddPageRequest(pageIndex, priority);
                return true;
            }
            return false;
        }

        [SuppressWidgetMember]
        public void RemoveCandidate(int pageIndex)
        {
            // Only pending pages are cancelled with the provider. Cached pages are unaffected.
            if (_pageCandidates.ContainsKey(pageIndex))
            {
                _pageCandidates.Remove(pageIndex);
                if (ActualDataProvider != null) 
                    ActualDataProvider.RemovePageRequest(pageIndex);
            }
        }

        #region Private members
        /// <summary>
        /// Keys are page indices boxed as object. IndexOfItem and IndexOfKey cast them back to int.
        /// </summary>
        private LRUCache<object, IDataSourcePage> _actualPages = new LRUCache<object, IDataSourcePage>(200);
        /// <summary>
        /// Key and value are both the page index. The values are what ReRequestCandidates sends
        /// again.
        /// </summary>
        private Dictionary<object, int> _pageCandidates = new Dictionary<object, int>();
        /// <summary>
        /// Also held by the prediction engine, so it must be cleared in place rather than replaced.
        /// </summary>
        private SectionMap _sectionMap = new SectionMap();
        #endregion
        #endregion //ICandidatesSink Members


        #region Public members


        public virtual int GetUnrealizedCount()
        {
            // Treats each cached page as holding a full ActualPageSize rows. For example,
            // ActualCount 1000 with 3 cached pages of 50 gives 850.
            int realized = _actualPages.Count * ActualPageSize;
            return ActualCount - realized;
        }

        protected internal override void OnSetItemOverride(int index, object oldItem, object newItem)
        {
            base.OnSetItemOverride(index, oldItem, newItem);
            // Evicting the changed item's page makes its rows placeholders again, and AddCandidate
            // will then accept that page for a new request.
            int pageIndex = GetPageOffset(index)[0];
            if (_actualPages.ContainsKey(pageIndex))
                _actualPages.Remove(pageIndex);
        }

        protected override void RefreshInternalOverride()
        {
            base.RefreshInternalOverride();
            ActualPageSizePopulated = false;
            // Checked before anything is reset, so OnClearItems is raised only if the consumer
            // held rows.
            bool needClear = ActualCount != 0;
            ResetCache();
            // While set, OnClearItemsOverride skips QueueAutoRefresh, so the clear below does not
            // queue another refresh from inside this one.
            _dontQueueOnClear = true;
            if (needClear)
                OnClearItems();
            _groupInformation = null;
            // Group information and sections are dropped, so the next page carrying group
            // information rebuilds them through PopulateSections.
            _sectionMap.Clear();
            // Pending candidates survive the cache reset. They are re-sent at Normal priority,
            // whatever priority they were first requested with.
            ReRequestCandidates();
            // Lets the engine recompute its predictions against the emptied cache.
            PredictionEngine.EnqueueUpdate();
            _dontQueueOnClear = false;
        }

        private void ReRequestCandidates()
        {
            if (ActualDataProvider != null)
            {
                foreach (int i in _pageCandidates.Values)
                {
                    ActualDataProvider.AddPageRequest(i, DataSourcePageRequestPriority.Normal);
                }
            }
        }

        protected internal override void OnClearItemsOverride()
        {
            base.OnClearItemsOverride();
            // A clear coming from outside queues a refresh. A clear made during
            // RefreshInternalOverride does not.
            if (!_dontQueueOnClear)
                QueueAutoRefresh();
        }

        bool _dontQueueOnClear;

        protected internal override void OnInsertItemOverride(int index, object newItem)
        {
            base.OnInsertItemOverride(index, newItem);
            // Inserting shifts the indices of later rows, so cached pages no longer line up and a
            // refresh is queued.
            QueueAutoRefresh();
        }

        protected internal override void OnRemoveItemOverride(int index, object oldItem)
        {
            base.OnRemoveItemOverride(index, oldItem);
            QueueAutoRefresh();
        }

        #endregion //Public members

        #region IDataSource

        #region IsItemIndexLookupSupported
        public override bool IsItemIndexLookupSupported
        {
            get
            {
                return true;
            }
        }
        #endregion // IsItemIndexLookupSupported

        #region IsKeyIndexLookupSupported
        public override bool IsKeyIndexLookupSupported
        {
            get
            {
                return true;
            }
        }
        #endregion //IsKeyIndexLookupSupported

        #region IndexOfItem
        public override int IndexOfItem(object item)
        {
            // Walks the LRU cache's internal lists directly, skipping removed slots, and compares
            // every cached item. A match becomes page index times page size plus position, mapped
            // to a display index.
            var innerCache = _actualPages.InnerCache; 
            List<object> keys = innerCache.KeyList;
            List<LRUCacheItem<object, IDataSourcePage>> items = innerCache.ValueList;
            int i, count = items.Count;
            List<bool> removed = innerCache.RemovedList;

            for (i = 0; i < count; i++)
            {
                if (removed[i])
                    continue;

                IDataSourcePage dataSourcePage = items[i].Value;
                int itemCount = dataSourcePage.Count(), j;
                for (j = 0; j < itemCount; j++)
                {
                    if (AreEqual(dataSourcePage.GetItemAtIndex(j), item))
                        return GetDisplacedIndex((int)keys[i] * ActualPageSize + j);
                }
            }
            // Items not in any cached page are looked up by the provider if it supports that.
            // Otherwise the result is -1.
            if (ActualDataProvider != null && ActualDataProvider.IsItemIndexLookupSupported)
                return ActualDataProvider.IndexOfItem(item);
            return -1;
        }

        private bool AreEqual(object currItem, object item)
        {
            // Equality is null-safe: two nulls match, one null does not, and otherwise the cached
            // item's Equals decides.
            if (currItem == null && item == null)
                return true;
            if (currItem == null || item == null)
                return false;
            return currItem.Equals(item);
        }
        #endregion //IndexOfItem

        #region IndexOfKey

        public override int IndexOfKey(object[] key)
        {
            string[] primaryKey = ActualPrimaryKey;
            // Returns -1 when no primary key is defined or no provider is available.
            if (primaryKey == null || primaryKey.Length < 1 || ActualBaseDataProvider == null)
            {
                return -1;
            }

            // Ensures comparables exist for the current schema before the comparer is built.
            EnsureComparables(ActualSchema);

            DataSourcePropertiesComparer keyComparer = GetPrimaryKeyComparer();

            var innerCache = _actualPages.InnerCache;
            List<object> keys = innerCache.KeyList;
            List<LRUCacheItem<object, IDataSourcePage>> items = innerCache.ValueList;
            List<bool> removed = innerCache.RemovedList;
            int i, count = items.Count;

            for (i = 0; i < count; i++)
            {
                if (removed[i])
                    continue;

                IDataSourcePage dataSourcePage = items[i].Value;
                int itemCount = dataSourcePage.Count(), j;
                for (j = 0; j < itemCount; j++)
                {
                    // Only a zero comparison result is used, so the sort directions given to the
                    // comparer do not affect which row matches.
                    if (keyComparer.CompareToKey(dataSourcePage.GetItemAtIndex(j), key) == 0)
                        return GetDisplacedIndex((int)keys[i] * ActualPageSize + j);
                }
            }
            if (ActualDataProvider != null && ActualDataProvider.IsKeyIndexLookupSupported)
                return ActualDataProvider.IndexOfKey(key);
            return -1;
        }

        DataSourcePropertiesComparer GetPrimaryKeyComparer()
        {
            // Every key property gets Ascending, one entry per primary key property.
            ListSortDirection[] directions = new ListSortDirection[ActualPrimaryKey.Length];

            for (int i = 0; i < directions.Length; i++)
            {
                directions[i] = ListSortDirection.Ascending;
            }

            return new DataSourcePropertiesComparer(ActualPrimaryKey, directions, dp, this);
        }

        #endregion //IndexOfKey

        #region GetStickyRowPriority 

        public override int GetStickyRowPriority(int row)
        {
            // Headers and footers rank 3, shifted rows 2, and all other rows 1. Each GetRowType
            // call goes through GetItemAtIndex, which builds a new special row for synthetic rows.
            if (GetRowType(row) == DataSourceRowType.SectionHeader || GetRowType(row) == DataSourceRowType.SectionFooter)
            {
                return 3;
            }
            if (GetRowType(row) == DataSourceRowType.ShiftedRow)
            {
                return 2;
            }
            return 1;
        }

        #endregion

        #region UnpinRow 

        public override void UnpinRow(object[] key)
        {
            base.UnpinRow(key);
        }

        #endregion

        #region PinRow 

        public override void PinRow(object[] key)
        {
            base.PinRow(key);
        }

        #endregion

        #region IsRowPinned 

        public override bool IsRowPinned(int row)
        {
            return base.IsRowPinned(row);
        }

        #endregion

        #region GetStickyRows 

        /// <summary>
        /// Holds the last computed sticky rows. They are reused while the visible range starts and
        /// ends in the same sections as before.
        /// </summary>
        private int[] _pinnedRowsInOrder;
        /// <summary>
        /// Both start at -1, so the first call always computes the list.
        /// </summary>
        int _lastStartSection = -1;
        int _lastEndSection = -1;

        public override int[] GetStickyRows()
        {
            // Without group descriptions there are no sticky rows, and the result is null.
            if (GroupDescriptions == null || GroupDescriptions.All.Count == 0)
                return null;

            SectionData startSection = GetSection(this.FirstVisibleIndexRequested);
            SectionData endSection = GetSection(this.LastVisibleIndexRequested);

            if (startSection == null || endSection == null)
                return null;

            if (startSection.SectionIndex == _lastStartSection &&
                endSection.SectionIndex == _lastEndSection)
                return _pinnedRowsInOrder;

            _lastEndSection = endSection.SectionIndex;
            _lastStartSection = startSection.SectionIndex;

            List<int> sticky = new List<int>();

            // Worked example with the sections from PopulateSections, headers and footers on and
            // no pinned rows: the result is [0, 6, 7, 11].
            for (int i = startSection.SectionIndex; i <= endSection.SectionIndex; i++)
            {
                if (ShouldEmitSectionHeaders)
                {
                    sticky.Add(_sectionMap.Sections[i].SectionStartIndex);
                }

                if (ShouldEmitShiftedRows)
                {
                    for (int j = 0; j < _sectionMap.Sections[i].PinnedCount; j++)
                    {
                        // Shifted rows follow directly after the header position, at the section
                        // start plus 1 up to the pinned count.
                        sticky.Add(_sectionMap.Sections[i].SectionStartIndex + j + 1);
                    }
                }

                if (ShouldEmitSectionFooters)
                {
                    sticky.Add(_sectionMap.Sections[i].SectionEndIndex);
                }
            }
            _pinnedRowsInOrder = sticky.ToArray();

            return _pinnedRowsInOrder;
        }

        #endregion

        #region IsExclusivelySticky 

        public override bool IsExclusivelySticky(int row)
        {
            // Only headers and footers are exclusively sticky. Shifted rows rank as sticky in
            // GetStickyRowPriority but are not exclusive.
            return GetRowType(row) == DataSourceRowType.SectionHeader ||
                    GetRowType(row) == DataSourceRowType.SectionFooter;
        }

        #endregion

        #region GetRowType 

        public override DataSourceRowType GetRowType(int row)
        {
            // Negative rows return Normal before any page or section lookup is attempted.
            if (row < 0)
                return DataSourceRowType.Normal;
            
            // The row type is taken from the materialized item. A data row whose page is not
            // loaded returns null here and so counts as Normal.
            object item = GetItemAtIndex(row);

            if (item is DataSourceSpecialRow)
            {
                return ((DataSourceSpecialRow)item).RowType;
            }
            return DataSourceRowType.Normal;
        }

        #endregion

       #endregion //IDataSource

    }
}
