/*
 * Keeps a flat list over an indexed source that a grid can show with group headers, footers and
 * pinned-row copies mixed in with the data rows. Refresh copies the source items, drops those the
 * Filter delegate rejects and sorts the rest with SortComparer. When group descriptions exist, it
 * walks the sorted list, inserts DataSourceSpecialRow headers and footers where the group comparer
 * sees a change, and records section boundaries in a SectionMap. Pinned keys then add ShiftedRow
 * copies at the top of their section. After that, the NotifyInsertItem, NotifyRemoveItem,
 * NotifySetItem and NotifyClearItems calls patch the list in place, pass each change on to
 * UpdateNotifier with indexes into this list, and keep the section boundaries in step. The list is
 * created by Refresh, so Refresh must run before any notification or pin call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System;
namespace Infragistics.Controls.DataSource.Implementation
{
    /// <summary>
	/// A view on the <see cref="System.Collections.IList"/> source that is rearranged in such a way that
	/// a) grouping is maintained and header/footer virtual rows are kept in order
	/// b) values are sorted based on the comparer
    /// </summary>
    internal class RearrangedListView : ISupportsDataChangeNotifications
    {
		/// <summary>
		/// The list that Refresh reads. The unsorted notification path also reads it again to map a
		/// source position to a view position.
		/// </summary>
		private IDataSourceSupportsIndexedAccess _source;
        /// <summary>
        /// Holds the source items together with DataSourceSpecialRow entries (headers, footers,
        /// shifted rows). It stays null until the first Refresh.
        /// </summary>
        private List<object> _view;
        /// <summary>
        /// Used only through CompareToKey, to match a row against one of the key arrays in
        /// _pinnedKeys.
        /// </summary>
        private DataSourcePropertiesComparer _primaryKeyComparer;
        private IComparer<object> _sortComparer;
        /// <summary>
        /// A result of zero means two items belong to the same section. InsertVirtualRows and
        /// BelongsInSection rely on this.
        /// </summary>
        private IComparer<object> _groupComparer;
        /// <summary>
        /// A delegate called with each item. True keeps the item, and null keeps all items.
        /// </summary>
        private RearrangedListViewFilter _filter;
        /// <summary>
        /// Receives every change in terms of indexes into _view, not into the source.
        /// </summary>
        private ISupportsDataChangeNotifications _updateNotifier;
        /// <summary>
        /// Holds the SectionData entries, whose start and end indexes point into _view, so any
        /// insert or removal in _view must also shift them.
        /// </summary>
        private SectionMap _sectionMap = new SectionMap();
        /// <summary>
		/// Since we're synchronizing with data source change notifications, 
		/// but doing so in an event-handler the source data source may have
		/// already changed - so let's keep a copy of the old pinned keys handy.
        /// </summary>
        private List<object[]> _pinnedKeys = new List<object[]>();
        /// <summary>
        /// The view of the elements here.
        /// </summary>
        public System.Collections.IList View
        {
            // Returns the live list, not a copy. RemoveOldFromSorted removes rows through this
            // property.
            get { return _view; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="RearrangedListView"/> class.
        /// </summary>
        /// <param name="sourceList">The source list.</param>
				public RearrangedListView(IDataSourceSupportsIndexedAccess sourceList)
        {
            // Only stores the source. Nothing is read from it until Refresh.
            _source = sourceList;
        }

		/// <summary>
		/// Gets the section data at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public SectionData GetSection(int index)
		{
			// The index is a position in _view, and the section map decides which section covers
			// it.
			return _sectionMap.GetSection(index);
		}

        #region Settings properties
        /// <summary>
        /// Gets or sets the primary key comparer.
        /// </summary>
        /// <value>The primary key comparer.</value>
        public DataSourcePropertiesComparer PrimaryKeyComparer
        {
            get { return _primaryKeyComparer; }
            set { _primaryKeyComparer = value; }
        }
        /// <summary>
        /// Gets or sets the sort comparer.
        /// </summary>
        /// <value>The sort comparer.</value>
        public IComparer<object> SortComparer
        {
            // A null value keeps source order and sends notifications down the unsorted path,
            // which maps source indexes through FindUnsortedViewIndexForSourceIndex.
            get { return _sortComparer; }
            set { _sortComparer = value; }
        }
        /// <summary>
        /// Gets or sets the group comparer.
        /// </summary>
        /// <value>The group comparer.</value>
				public IComparer<object> GroupComparer
        {
            get { return _groupComparer; }
            set { _groupComparer = value; }
        }
        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
				public RearrangedListViewFilter Filter
        {
            // Read by Refresh and by ShouldShow for each inserted item. Setting it does not
            // re-filter rows already in the view until the next Refresh.
            get { return _filter; }
            set { _filter = value; }
        }
        /// <summary>
        /// Gets or sets the update notifier.
        /// </summary>
        /// <value>The update notifier.</value>
				public ISupportsDataChangeNotifications UpdateNotifier
        {
            get { return _updateNotifier; }
            set { _updateNotifier = value; }
        }
		/// <summary>
		/// Gets or sets the data source.
		/// </summary>
		/// <value>The data source.</value>
		public IDataSource DataSource { get; internal set; }
        /// <summary>
        /// Gets or sets the group descriptions.
        /// </summary>
        /// <value>The group descriptions.</value>
        public SortDescriptionCollection GroupDescriptions { get; internal set; }
        /// <summary>
        /// Gets or sets the sort descriptions.
        /// </summary>
        /// <value>The sort descriptions.</value>
		public SortDescriptionCollection SortDescriptions { get; internal set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is grouping.
        /// </summary>
        /// <value><c>true</c> if this instance is grouping; otherwise, <c>false</c>.</value>
        public bool IsGrouping { get; internal set; }
        #endregion
        /// <summary>
        /// Refreshes the data in the view using the source, filters to apply, and settings.
        /// </summary>
        public void Refresh()
        {
            // The list is reused across refreshes unless it is missing or is the very source
            // object, because clearing the source itself would destroy the data being read.
            if ((object)_view == (object)_source || _view == null) //can't make a view of itself
            {
                _view = new List<object>();
            }
            _view.Clear();

            // With no source, the method returns before the section map is rebuilt and before
            // UpdateNotifier is told anything.
            if (_source == null)
            {
                return;
            }
            // ActualCount bounds the copy loop, and each item is fetched by position.
            int count = _source.ActualCount;
            if (_filter == null)
            {
                for (int i = 0; i < count; i++)
                {
                    _view.Add(_source.GetItemAtIndex(i));
                }

            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    object item = _source.GetItemAtIndex(i);
                    if (_filter(item))
                    {
                        _view.Add(item);
                    }
                }
            }
            // List.Sort is not stable, so items that compare equal may not keep their source
            // order.
            if (SortComparer != null)
            {
                _view.Sort(SortComparer);
            }
            // Grouping is decided from GroupDescriptions here, not from IsGrouping.
            // InsertVirtualRows only opens a new section when two adjacent items differ, so items
            // of one group must already be adjacent, which the sort provides.
            _hasSections = false;
            _sectionMap.Clear();
            if (GroupDescriptions != null && GroupDescriptions.All.Count > 0)
            {
                        _hasSections = true;
                        InsertVirtualRows();
            }
            else
            {
                // Without grouping, one section covers the whole view, with its end index set to
                // the view count.
                _sectionMap.Sections.Add(new SectionData() { SectionIndex = 0,SectionKeyNames=null,SectionKeyValues = null, SectionStartIndex = 0, SectionEndIndex = _view.Count});
            }

            // Pinned copies are added only after sections exist, because each copy goes at the top
            // of the section that holds its row.
            if (_pinnedKeys.Count > 0 && ShouldEmitShiftedRows)
            {
                if (!_hasSections)
                {

                    SectionData pinSec = _sectionMap.Sections[0];
					for (int o = 0; o < _pinnedKeys.Count; o++)
					{

						// The data source resolves the key to a position, which is then used
						// directly as an index into _view. A result of -1 means the key is not
						// present and the key is skipped.
						var actualIndex = DataSource.IndexOfKey(_pinnedKeys[o]);
						if (actualIndex != -1)
						{

							// Passing o, the key's position in _pinnedKeys, lets
							// InjectSortedShiftedRow order pinned copies by pin order when there
							// is no sort comparer.
							InjectSortedShiftedRow(pinSec, _view[actualIndex], o);
						}
					}
                }
                else
                {
					for (int o = 0; o < _pinnedKeys.Count; o++)
					{
						var actualIndex = DataSource.IndexOfKey(_pinnedKeys[o]);
						if (actualIndex != -1)
						{
                            // In the grouped case, the section is looked up by that same position
                            // so the copy lands in the row's own group.
                            SectionData ss = _sectionMap.GetSection(actualIndex);

							InjectSortedShiftedRow(ss, _view[actualIndex], o);
						}
					}
				}
            }
            // After a rebuild, one clear notification is sent instead of per-row inserts, so
            // listeners must reread the whole view.
            if (UpdateNotifier != null){
                UpdateNotifier.NotifyClearItems();
            }
        }
        /// <summary>
        /// Appends a shifted row after the section's existing pinned rows, at SectionStartIndex +
        /// PinnedCount (plus one more when headers are emitted). For example, a section starting at
        /// 10 with a header and 2 pinned rows gets the new row at 13. Pass offset as false when the
        /// section is not in the map yet, as UpdateSectionsOnInsert does for a new section.
        /// </summary>
        private int InjectShiftedRowAtEnd(SectionData section, object targetRow, bool offset)
        {
            //this implies the sections are insorted order - else one should scan
            // to find the correct location
            int location = InjectShiftedRowAtLocation(section.SectionStartIndex + section.PinnedCount, targetRow);
            // PinnedCount, SectionEndIndex and FirstRowDisplacement all grow by one, because the
            // section now has one more row above its first data row.
            section.PinnedCount += 1;
            section.SectionEndIndex += 1;
            section.FirstRowDisplacement += 1;
            if (offset)
            {
                _sectionMap.OffsetSucceedingSections(section, 1, 1);
            }
            return location;
        }

        /// <summary>
        /// Inserts at a given pinned slot and always offsets the following sections with (1, 1).
        /// Normal rows use (1, 0), so the second argument follows the FirstRowDisplacement change
        /// made on the section itself.
        /// </summary>
        private int InjectShiftedRowAtLocation(SectionData section, int location, object targetRow)
        {
            location = InjectShiftedRowAtLocation(location, targetRow);
            section.PinnedCount += 1;
            section.SectionEndIndex += 1;
            section.FirstRowDisplacement +=1;

            _sectionMap.OffsetSucceedingSections(section, 1, 1);

            return location;
        }

        /// <summary>
        /// The location counts from the section start without the header, and the header offset is
        /// added here. The return value is the real index in _view, used for the change
        /// notification.
        /// </summary>
        private int InjectShiftedRowAtLocation(int location, object targetRow)
        {

            
			DataSourceSpecialRow virtualRow = new DataSourceSpecialRow();
			virtualRow.RowType = DataSourceRowType.ShiftedRow;
			virtualRow.TargetRow = targetRow;
			int locationToInjectAt = location;
            if (ShouldEmitSectionHeaders)
            {
                locationToInjectAt = locationToInjectAt + 1;
            }

			_view.Insert(locationToInjectAt, virtualRow);

            
            return locationToInjectAt;
        }

        /// <summary>
        /// Finds the row's position in _pinnedKeys. If the row is not pinned, the index stays -1
        /// and the overload below inserts nothing and returns -1.
        /// </summary>
        private int InjectSortedShiftedRow(SectionData section, object targetRow)
        {
			int pinnedKeyInd = -1;
			for (int o = 0; o < _pinnedKeys.Count; o++)
			{
				if (PrimaryKeyComparer.CompareToKey(targetRow, _pinnedKeys[o]) == 0)
				{
				
					pinnedKeyInd = o;
					break;
				}
			}
			return InjectSortedShiftedRow(section, targetRow,pinnedKeyInd);
	

        }

        /// <summary>
        /// Walks the section's current shifted rows and inserts the new one before the first row
        /// that should follow it. If none should follow it, the new row goes after them all.
        /// Returns the view index of the inserted row, or -1 if pinnedKeyIndex is -1.
        /// </summary>
        private int InjectSortedShiftedRow(SectionData section, object targetRow, int pinnedKeyIndex)
        {
            //we have to start at the section start and find the spot among the 
            // pinned rows as defined by either comparators or location in _pinnedKeys
            // if the sort comparer is null.
            int location = -1;
            if (pinnedKeyIndex != -1)
            {
                int pinnedStart = section.SectionStartIndex;
                int pinnedEnd = pinnedStart + section.PinnedCount;

                bool shifted = false;
                for (int i = pinnedStart; i < pinnedEnd; i++)
                {
                    var index = i;
                    if (ShouldEmitSectionHeaders)
                    {
                        index += 1;
                    }
                    // Rows in the pinned range are read as DataSourceSpecialRow, because every row
                    // between the header and the first data row is a shifted row.
                    DataSourceSpecialRow row = _view[index] as DataSourceSpecialRow;
                    if (_sortComparer != null)
                    {
                        // With a sort comparer, pinned copies keep sort order: the new copy goes
                        // before the first existing copy whose target is not smaller.
                        int c = _sortComparer.Compare(targetRow, row.TargetRow);
                        if (c > 0)
                        {
                            continue;
                        }
                        else
                        {
                            // The slot i is passed without the header offset, because
                            // InjectShiftedRowAtLocation adds it.
                            location = InjectShiftedRowAtLocation(section, i, targetRow);
                            shifted = true;
                            break;
                        }

                    }
                    else
                    {
                        // Without a sort comparer, pin order decides. For example, with keys [A,
                        // B, C] and copies of A and C present, pinning B (index 1) skips A (0) and
                        // goes before C (2).
                        int rowKeyIndex = -1;
                        for (int keyIndex = 0; keyIndex < _pinnedKeys.Count; keyIndex++)
                        {
                            if (PrimaryKeyComparer.CompareToKey(row.TargetRow, _pinnedKeys[keyIndex]) == 0)
                            {

                                rowKeyIndex = keyIndex;
                                break;
                            }
                        }
                        if (rowKeyIndex > pinnedKeyIndex)
                        {
                            location = InjectShiftedRowAtLocation(section, i, targetRow);
                            shifted = true;
                            break;

                        }

                    }

                }
                // No existing copy sorts after the new one, so it becomes the last pinned row of
                // the section.
                if (!shifted)
                {

                    //if it didn't go in anywhere put it at the end of the section
                    location = InjectShiftedRowAtEnd(section, targetRow,true);
                    shifted = true;
                }
            }
            return location;
        }
        /// <summary>
        /// Gets the sections of the view.
        /// </summary>
        public List<SectionData> Sections
        {
            get
            {
                // Returns the section map's own list, so changes made to it affect this view.
                return _sectionMap.Sections;
            }
        }



		

        #region Virtual Row Work

        /// <summary>
        /// Determines whether we need to emit virtual rows for our view based on settings.
        /// </summary>
        public bool ShouldEmitSectionHeaders { get;internal set; }

        /// <summary>
        /// Determines whether we need to emit virtual rows for our view based on settings.
        /// </summary>
		public bool ShouldEmitSectionFooters { get; internal set; }
			

        /// <summary>
        /// Determines whether we need to emit virtual rows for our view based on settings.
        /// </summary>
        public bool ShouldEmitShiftedRows { get;internal set; }

		/// <summary>
		/// Set by Refresh and kept through clears. It makes OnClearItems leave the map empty for
		/// grouped views, so that OnInsertItem rebuilds the first section.
		/// </summary>
		private bool _hasSections;
        /// <summary>
        /// Inserts the virtual header/footer rows.
        /// </summary>
        private void InsertVirtualRows()
        {
            // An empty view creates no sections at all. OnInsertItem detects this later through
            // _hasSections && !HasSections.
            if (_view.Count == 0)
            {
                return;
            }
            object currRepresentative = null;
            string[] groupNames = GetGroupNames();
            string[] sectionNames = GetSectionNames();
            //we need to decide when its time to break off
            bool insertHeader = true;


            IComparer<object> comp = GroupComparer;
            int i;
            // The list grows while it is walked, and i is moved past each injected row so every
            // data item is visited exactly once. Null items are skipped: they neither start nor
            // break a section.
            for (i = 0; i < _view.Count; i++)
            {

                object item = _view[i];
                if (item != null)
                {
                    if (insertHeader)
                    {
                        currRepresentative = item;

                        // The section starts at the first item's index. A header inserted at that
                        // same index pushes the item down by one, so i += 1 keeps i on the item.
                        StartSection(i, currRepresentative, sectionNames);
                        if (ShouldEmitSectionHeaders)
                        {
                            InjectHeader(i, currRepresentative, groupNames, sectionNames);
                            _sectionMap.IncrementFirstRowDisplacement();
                            i += 1;
                        }
                        insertHeader = false;
                    }
                    else
                    {
                        // Each item is compared with the previous one, not with the first of the
                        // group. Example with headers and footers on and view [a1, a2, b1]: H is
                        // inserted at 0 and i becomes 1; at i = 3, b1 differs, so F is inserted at
                        // 3 and i becomes 4, EndSection(3) is recorded, H is inserted at 4 and i
                        // becomes 5. After the loop, F is inserted at 6 and EndSection(6) is
                        // recorded.
                        if (comp.Compare(currRepresentative, item) != 0)
                        {
                            //If Section Summaries are hooked up, inject here,
                            //we will treat section summaries as an altered footer over this
                            //section id group.
                            if (ShouldEmitSectionFooters)
                            {
                                InjectFooter(i, currRepresentative, groupNames,sectionNames);

                                i += 1;
                            }

                            // End indexes are inclusive: i - 1 is the footer's index when one was
                            // inserted, otherwise the last item of the group.
                            EndSection(i - 1, currRepresentative, sectionNames);
                            currRepresentative = item;
                            StartSection(i, currRepresentative, sectionNames);

                            if (ShouldEmitSectionFooters)
                            {
                                _sectionMap.IncrementFirstRowDisplacement();
                            }
                            if (ShouldEmitSectionHeaders)
                            {
                                InjectHeader(i, currRepresentative, groupNames, sectionNames);
                                _sectionMap.IncrementFirstRowDisplacement();
                                i += 1;
                            }
                        }
                        // Moving the representative to every item means the final footer and each
                        // closing footer read their values from the last item of the group, while
                        // headers read theirs from the first.
                        currRepresentative = item;
                    }
                }

            }
            // The last group has no following item to trigger its footer, so it is closed here
            // after the loop.
            if (ShouldEmitSectionFooters)
            {
                InjectFooter(i, currRepresentative, groupNames, sectionNames);
                i += 1;
            }
            EndSection(i - 1, currRepresentative, sectionNames);
        }

        /// <summary>
        /// Group property names come first, then sort property names. InjectHeader and InjectFooter
        /// rely on this order to treat only the leading entries as section keys. SortDescriptions
        /// must be non-null here.
        /// </summary>
        private string[] GetGroupNames()
        {
            string[] ret = new string[GroupDescriptions.All.Count + SortDescriptions.All.Count];
            int pos = 0;
            for (int i = 0; i < GroupDescriptions.All.Count; i++)
            {

                ret[pos] = GroupDescriptions.All[i].PropertyName;
                pos += 1;
            }
            for (int i = 0; i < SortDescriptions.All.Count; i++)
            {
                ret[pos] = SortDescriptions.All[i].PropertyName;
                pos += 1;
            }

            return ret;

        }

        /// <summary>
        /// Only the group property names. These become the section key names and key values.
        /// </summary>
        private string[] GetSectionNames() {
            string[] ret = new string[GroupDescriptions.All.Count];
            int pos = 0;
            for (int i = 0; i < GroupDescriptions.All.Count; i++)
            {

                ret[pos] = GroupDescriptions.All[i].PropertyName;
                pos += 1;
            }
            return ret;

            
        }
        /// <summary>
        /// The section map receives the inclusive index of the section's last row.
        /// </summary>
        private void EndSection(int i, object currRepresentative, string[] groupNames)
        {
            //the code here to insert the shifted rows and resize the 
            // needs to be placed in NotifyInsert/Remove as these methods
            // are called AFTER the new object is placed in the source
            //if multiple items shift it creates an issue.
            _sectionMap.EndSection(i);


        }

        /// <summary>
        /// Sets the pinned keys.
        /// </summary>
        /// <param name="pinnedKeys">The pinned keys.</param>
        public void SetPinnedKeys(List<object[]> pinnedKeys)
        {
            // Copies the list so later edits to the caller's list do not reach this view. The key
            // arrays themselves are shared. The view is not changed until the next Refresh.
            _pinnedKeys = new List<object[]>();
            for (int i = 0; i < pinnedKeys.Count; i++)
            {
                _pinnedKeys.Add(pinnedKeys[i]);
            }
        }

        /// <summary>
        /// Hands the start index, the data source, the first item of the group and the section key
        /// names to the section map.
        /// </summary>
        private void StartSection(int i, object currRepresentative, string[] groupNames)
        {
            
            _sectionMap.StartSection(i, DataSource, currRepresentative, groupNames);

        }

        /// <summary>
        /// Copies every group and sort property of the representative onto the footer row. Indexes
        /// below sectionNames.Length are also stored as section values, because GetGroupNames lists
        /// the group names first.
        /// </summary>
        private void InjectFooter(int i, object currRepresentative, string[] groupNames, string[] sectionNames)
        {

			DataSourceSpecialRow virtualRow = new DataSourceSpecialRow();
            
			for (int o = 0; o < groupNames.Length; o++)
			{
				virtualRow.SetValue(groupNames[o], DataSource.GetItemProperty(currRepresentative, groupNames[o]));
                if (o < sectionNames.Length)
                {
                    virtualRow.SetSectionValue(sectionNames[o], DataSource.GetItemProperty(currRepresentative, sectionNames[o]));
                }
			}
			virtualRow.RowType = DataSourceRowType.SectionFooter;
			_view.Insert(i, virtualRow);
		}

        /// <summary>
        /// Builds the header the same way as the footer, from the group's first item, and inserts
        /// it at i, pushing that item down by one.
        /// </summary>
        private void InjectHeader(int i, object currRepresentative, string[] groupNames, string[] sectionNames)
        {
			DataSourceSpecialRow virtualRow = new DataSourceSpecialRow();
			for (int o = 0; o < groupNames.Length; o++)
			{
				virtualRow.SetValue(groupNames[o], DataSource.GetItemProperty(currRepresentative, groupNames[o]));
                if (o < sectionNames.Length)
                {
                    virtualRow.SetSectionValue(sectionNames[o], DataSource.GetItemProperty(currRepresentative, sectionNames[o]));
                }
			}
			virtualRow.RowType = DataSourceRowType.SectionHeader;
			_view.Insert(i, virtualRow);
		}
        #endregion

        /// <summary>
        /// A grouped view keeps an empty map so the next insert rebuilds its first section. An
        /// ungrouped view gets one default section so Sections[0] exists for UpdateSectionsOnInsert
        /// and UpdateSectionsOnRemoval.
        /// </summary>
        private void OnClearItems()
		{
			_view.Clear();
			_sectionMap.Clear();
			if (!_hasSections)
			{
				_sectionMap.Sections.Add(new SectionData());
			}
			if (UpdateNotifier != null)
			{
				UpdateNotifier.NotifyClearItems();
			}
		}
		#region ISupportsDataChangeNotifications implementation

		/// <summary>
		/// Notifies the set item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="oldItem">The old item.</param>
		/// <param name="newItem">The new item.</param>
		public void NotifySetItem(int index, object oldItem, object newItem)
		{
			// A replacement is handled as a removal followed by an insert. With a sort comparer,
			// the index is ignored and the new item is placed by binary search.
			if (SortComparer != null)
			{
				RemoveOldFromSorted(oldItem);
				AddNewToSorted(newItem);
				return;
			}

			RemoveOldFromUnsorted(index, oldItem);
			AddNewToUnsorted(index, newItem);
		}

		/// <summary>
		/// Adds the new item to an unsorted view.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="newItem">The new item.</param>
		private void AddNewToUnsorted(int index, object newItem)
		{
			// Items rejected by the filter never enter the view, and no notification is sent for
			// them.
			if (!ShouldShow(newItem))
			{
				return;
			}

			// The source index counts only source items, so it is translated to a view index that
			// accounts for hidden items and special rows.
			var adjustedIndex = FindUnsortedViewIndexForSourceIndex(index);
			OnInsertItem(adjustedIndex, newItem);
		}

		private void OnInsertItem(int newIndex, object newItem)
		{
			// A grouped view with no sections (after a clear, or a refresh of an empty source)
			// needs a header, a section and a footer around its first row. It gets them from a
			// full InsertVirtualRows pass over a one-item list, followed by a clear notification,
			// because several rows appear at once.
			if (_hasSections && !_sectionMap.HasSections)
			{
				// the first row of an empty grouped view starts its section as a refresh does
				_view.Insert(0, newItem);
				InsertVirtualRows();
				newIndex = _view.IndexOf(newItem);
				if (UpdateNotifier != null)
				{
					UpdateNotifier.NotifyClearItems();
				}
			}
			else
			{
				// The returned index can differ from the requested one, because the item is moved
				// past a header and any pinned rows.
				newIndex = InsertAndAdjustSectionData(newIndex, newItem);
				if (UpdateNotifier != null)
				{
					UpdateNotifier.NotifyInsertItem(newIndex, newItem);
				}
			}

			//now the data representation part
			UpdateSectionsOnInsert(newIndex, newItem);
		}

		/// <summary>
		/// In a grouped view, decides which section the new row joins, inserts it, and grows that
		/// section and shifts later sections with (1, 0). Returns the index at which the row was
		/// actually inserted.
		/// </summary>
		private int InsertAndAdjustSectionData(int newIndex, object newItem)
		{
			if (_hasSections)
			{
                
				var section = _sectionMap.GetSection(newIndex);
                if (section == null)
                {
                    // An index past every section's range appends to the last section.
                    section = _sectionMap.GetLastSection();
                }
                // At a section's start index, the row at newIndex is the section's first row, so
                // the group check decides whether the item closes the previous section or opens
                // this one.
                if (section.SectionStartIndex == newIndex)
                {
						if (!BelongsInSection(section, newItem, _view[newIndex]))
						{
							section = _sectionMap.GetSection(newIndex - 1);
							if (section == null)
							{
								// With no earlier section, the item joins the first section, whose
								// start moves down one row.
								section = _sectionMap.GetFirstSection();
								section.SectionStartIndex += 1;
							}
						}
						else
						{
							
							// For example, inserting at 8 into a section with a header and 2
							// pinned rows moves the item to 11, below them.
							var startInd = ShouldEmitSectionHeaders ? 1 : 0;
							newIndex += startInd + section.PinnedCount;
						}	
                }
                
				section.SectionEndIndex += 1;
				_sectionMap.OffsetSucceedingSections(section, 1, 0);
			}
			_view.Insert(newIndex, newItem);
			return newIndex;
		}

		/// <summary>
		/// After a data row is inserted, either adds its pinned copy to the existing section, or
		/// builds a new section with its own header, pinned copy and footer when the item's group
		/// differs from the section's first row.
		/// </summary>
		private void UpdateSectionsOnInsert(int newIndex, object newItem)
		{
			// find the section to which it belongs
			SectionData section = null;
			if (_hasSections)
			{
				section = _sectionMap.GetSection(newIndex);
			}
			else 
			{
				section = _sectionMap.Sections[0];
			}

			if (section == null)
			{
				// When no section covers the index, index 0 falls back to the first section and
				// any other index to the last section.
				if (_hasSections && newIndex == 0)
				{
					section = _sectionMap.GetFirstSection();
				}
				else
				{
					section = _sectionMap.GetLastSection();
				}
			}

			
			// check if item's group is the same as the current for that section
			if (BelongsInSection(section, newItem, _view[section.SectionStartIndex]))
			{
				// if not, create a new section and create headers and footers as necessary
				//else inject the row
				{
					if (ShouldEmitShiftedRows)
					{
						// The insert notification for the data row was already sent by
						// OnInsertItem, so only the shifted copy is reported here.
						var offset = InjectSortedShiftedRow(section, newItem);
						if (offset != -1 && UpdateNotifier != null)
						{
							UpdateNotifier.NotifyInsertItem(offset, _view[offset]);
						}
					}
				}
			}
			else // create a new section and set the sections
			{
				bool isBeforeFirstElement = false;

				// An item at or before the found section's start takes that section's place in the
				// ordering, rather than following it.
				if (newIndex <= section.SectionStartIndex)
				{
					isBeforeFirstElement = true;
				}
				int headerAndFooterDisplacement = 0;

                var groupNames = GetGroupNames();
                var sectionNames = GetSectionNames();

				object currentHeader = null;
				object currentFooter = null;
				if (ShouldEmitSectionHeaders)
				{
					// headerAndFooterDisplacement counts the rows injected around the new item:
					// header, pinned copy and footer.
					headerAndFooterDisplacement += 1;
					InjectHeader(newIndex, newItem, groupNames, sectionNames);
					currentHeader = _view[newIndex];
					section.SectionEndIndex -= 1;
				}

				SectionData newSection = new SectionData();
				newSection.SectionStartIndex = newIndex;
				newSection.SectionEndIndex = newIndex + 1;

				if (ShouldEmitShiftedRows)
				{
					for (int o = 0; o < _pinnedKeys.Count; o++)
					{
						if (PrimaryKeyComparer.CompareToKey(newItem, _pinnedKeys[o]) == 0)
						{

							// The new section is not in the map yet, so offset is false here.
							// Later sections are shifted once below by the full displacement.
							InjectShiftedRowAtEnd(newSection, newItem, false);
							headerAndFooterDisplacement += 1;
							break;
						}
					}
				}

                newSection.SectionKeyNames = sectionNames;
                var sectionKeyValues = GetSectionValues(sectionNames, newItem);
                newSection.SectionKeyValues = sectionKeyValues;
				// The new section goes right after the found one, or takes its index when the item
				// lies before that section's start.
				int newSectionIndex = section.SectionIndex + 1;
				if (isBeforeFirstElement)
				{
					newSectionIndex = section.SectionIndex;
				}

				if (ShouldEmitSectionFooters)
				{
					headerAndFooterDisplacement += 1;
					// The footer is placed at newIndex plus the number of rows injected before it.
					InjectFooter(newIndex + (headerAndFooterDisplacement - 1), newItem, groupNames, sectionNames);
					currentFooter = _view[newIndex + (headerAndFooterDisplacement - 1)];
				}

				newSection.SectionIndex = newSectionIndex;
				_sectionMap.InsertSection(newSectionIndex, newSection);
				// Sections after the new one are shifted by the number of injected rows, for both
				// arguments.
				_sectionMap.OffsetSucceedingSectionsFromNewSection(newSection, headerAndFooterDisplacement, headerAndFooterDisplacement);

				// The header and the footer are reported as separate inserts. The data row itself
				// was reported in OnInsertItem.
				if (UpdateNotifier != null)
				{
					if (currentHeader != null)
					{
						UpdateNotifier.NotifyInsertItem(newIndex, currentHeader);
					}
					if (currentFooter != null)
					{
						UpdateNotifier.NotifyInsertItem(newIndex + (headerAndFooterDisplacement - 1), currentFooter);
					}
				}

			}
		}

		/// <summary>
		/// Without group descriptions every item belongs. Otherwise the group comparer must return
		/// zero against the existing item.
		/// </summary>
		private bool BelongsInSection(SectionData section, object newItem, object existingItem)
		{
			if (GroupDescriptions.All.Count == 0)
			{
				return true;
			}

			if (GroupComparer.Compare(newItem, existingItem) == 0)
			{
				return true;
			}

			return false;
		}

        /// <summary>
        /// Reads each section key property from the item, in the same order as sectionNames, so
        /// names and values line up by index.
        /// </summary>
        private object[] GetSectionValues(string[] sectionNames,object newItem)
        {
            object[] vals = new object[sectionNames.Length];
            for(int i = 0; i < vals.Length;i++){
                vals[i] = DataSource.GetItemProperty(newItem,sectionNames[i]);
            }
            return vals;

        }


		/// <summary>
		/// Two nulls count as equal, and one null never equals a non-null. Otherwise the item's own
		/// Equals decides.
		/// </summary>
		private bool ItemsAreEqual(object item1, object item2)
		{
			if (item1 == null && item2 == null)
			{
				return true;
			}

			if (item1 == null && item2 != null)
			{
				return false;
			}

			if (item1 != null && item2 == null)
			{
				return false;
			}

			return item1.Equals(item2);
		}

		/// <summary>
		/// Converts a source position into a view position by walking both lists in step, so the
		/// view must be in source order, as it is on the unsorted path.
		/// </summary>
		private int FindUnsortedViewIndexForSourceIndex(int index)
		{
			// When the view is an unfiltered, ungrouped and unpinned copy of equal length, the
			// positions match and no walk is needed.
			if (GroupDescriptions.All.Count == 0 && _pinnedKeys.Count == 0 && _filter == null && _source.ActualCount == _view.Count)
			{
				return index;
			}

			int sourceIndex = 0;
			int viewIndex = 0;
			int viewCount = _view.Count;

			// Special rows advance only the view, source items matching the current view row
			// advance both lists, and unmatched source items (hidden by the filter) advance only
			// the source. For example, with source [a, b, c, d], b filtered out and view [H, a, c,
			// d], index 3 returns 3, where d sits.
			while (sourceIndex < index && viewIndex < viewCount)
			{
				object row = _view[viewIndex];
				object sourceItem;
                bool isSpecialRow = false;
                if(row is DataSourceSpecialRow){
                    isSpecialRow = true;
                }
                if(!isSpecialRow){
                    sourceItem = _source.GetItemAtIndex(sourceIndex);
                    if (ItemsAreEqual(sourceItem, _view[viewIndex]))
                    {
                        viewIndex += 1;
                        sourceIndex += 1;
                    }
                    else
                    {
                        sourceIndex += 1;
                    }
                }else{
                    viewIndex+=1;
                    
                }
			   
			}

			// Special rows are skipped only while source items remain to be consumed, so index 0
			// returns 0 even when a header sits there. InsertAndAdjustSectionData moves the item
			// past the header in that case.
			return viewIndex;
		}

        /// <summary>
        /// The view row at the mapped position is removed only if it equals oldItem. A filtered-out
        /// item maps to a different row and is ignored.
        /// </summary>
        private void RemoveOldFromUnsorted(int index, object oldItem)
        {
			var adjustedIndex = FindUnsortedViewIndexForSourceIndex(index);

			if (adjustedIndex < _view.Count && ItemsAreEqual(oldItem, _view[adjustedIndex]))
			{
				OnRemoveItem(adjustedIndex, oldItem);
			}
        }

        /// <summary>
        /// The notification is sent before section data is updated. Any shifted copy or emptied
        /// header and footer are removed and reported afterwards in UpdateSectionsOnRemoval.
        /// </summary>
        private void OnRemoveItem(int oldIndex, object oldItem)
        {
            _view.RemoveAt(oldIndex);

            if (UpdateNotifier != null)
            {
                UpdateNotifier.NotifyRemoveItem(oldIndex, oldItem);
            }

            UpdateSectionsOnRemoval(oldIndex, oldItem);
        }

        /// <summary>
        /// Shrinks the section that held the removed row, removes any shifted copy pointing at that
        /// row, and removes the section with its header and footer when only special rows remain.
        /// </summary>
        private void UpdateSectionsOnRemoval(int oldIndex, object oldItem)
        {

            SectionData section = null;
            if (_hasSections)
            {
                section = _sectionMap.GetSection(oldIndex);
            }
            else
            {
                section = _sectionMap.Sections[0];
            }

            if (section != null)
            {
                //subtract one on sectionendindex then remove a row for the virtual dependency if the last operation

                section.SectionEndIndex -= 1;
                _sectionMap.OffsetSucceedingSections(section, -1, 0);

                if(ShouldEmitShiftedRows){
                    for(int i =0; i < section.PinnedCount ;i++){
                        var ofs = 0;
                        if(ShouldEmitSectionHeaders){
                            ofs = 1;
                        }
                        // Pinned copies sit directly below the header, so their slots start at
                        // SectionStartIndex plus one when headers are emitted.
                        var row = _view[section.SectionStartIndex+i+ofs];
                        DataSourceSpecialRow specRow = null;
                        if(row is DataSourceSpecialRow){
                            specRow = ((DataSourceSpecialRow)row);
                        }
                        // Shifted copies are matched by reference to the removed item, not by
                        // Equals.
                        if(specRow != null && specRow.TargetRow == oldItem){
                            _view.RemoveAt(section.SectionStartIndex + i + ofs);
                            section.SectionEndIndex -= 1;
                            section.PinnedCount -= 1;
                            section.FirstRowDisplacement -= 1;
                            _sectionMap.OffsetSucceedingSections(section,-1,-1);



                            if (UpdateNotifier != null)
                            {
                                UpdateNotifier.NotifyRemoveItem(section.SectionStartIndex + i + ofs, specRow);
                            }
                        }
                    }  
                }
                // A section that now holds only its header and footer is removed entirely, with
                // both special rows.
                if (_hasSections && ContainsOnlySpecial(section))
                {
                    int headerAndFooterDisplacement = 0;
                    object currentHeader = null;
                    object currentFooter = null;
                    if (ShouldEmitSectionHeaders)
                    {
                        currentHeader = _view[section.SectionStartIndex];
                        _view.RemoveAt(section.SectionStartIndex);
                        headerAndFooterDisplacement += 1;
                    }
                    if (ShouldEmitSectionFooters)
                    {
                        // a removed header has moved the footer up by one
                        currentFooter = _view[section.SectionEndIndex - headerAndFooterDisplacement];
                        _view.RemoveAt(section.SectionEndIndex - headerAndFooterDisplacement);
                        headerAndFooterDisplacement += 1;
                    }
                    _sectionMap.RemoveSection(section.SectionIndex);
                    _sectionMap.OffsetSucceedingFromRemovedSection(section, -headerAndFooterDisplacement, -headerAndFooterDisplacement);

                    if (UpdateNotifier != null)
                    {
                        if (currentHeader != null)
                        {
                            UpdateNotifier.NotifyRemoveItem(section.SectionStartIndex, currentHeader);
                        }
                        if (currentFooter != null)
                        {
                            // The footer's index is reported as it was after the header's removal,
                            // so the two notifications can be applied in order.
                            UpdateNotifier.NotifyRemoveItem(section.SectionEndIndex - (currentHeader != null ? 1 : 0), currentFooter);
                        }
                    }
                }
            }
            

        }

        /// <summary>
        /// Treats a section of more than two rows as holding data. Otherwise it checks each index,
        /// from start to end inclusive, through DataSource.GetRowType. For example, start 4 and end
        /// 5 give a count of 2, so indexes 4 and 5 are checked.
        /// </summary>
        private bool ContainsOnlySpecial(SectionData section)
        {
            var actualCount = ((section.SectionEndIndex - section.SectionStartIndex) + 1);
            if (actualCount > 2)
            {
                return false;
            }
            for (int i = section.SectionStartIndex; i <= section.SectionEndIndex;i++ )
            {
                //we need to trim off the special rows
                if(DataSource.GetRowType(i) == DataSourceRowType.Normal){
                    return false;
                }
            }
            return true;

        }

		/// <summary>
		/// Items rejected by the filter are not added, and no notification is sent for them.
		/// </summary>
		private void AddNewToSorted(object newItem)
		{
			if (ShouldShow(newItem))
			{
				// The binary search covers the whole view, special rows included. A miss gives the
				// complement of the insertion point (for example -3 becomes 2), and with
				// duplicates any matching index may be returned.
				var index = _view.BinarySearch(newItem, SortComparer);
				if (index < 0)
				{
					index = ~index;
				}
				
				OnInsertItem(index, newItem);
			}
		}
        /// <summary>
        /// pins the row specified by the key
        /// </summary>
        /// <param name="key"></param>
        public void PinRow(object[] key)
        {
            // The key is stored even when it is not found now, so a later Refresh can still pin
            // it. Adding the same key twice is not checked.
            _pinnedKeys.Add(key);
            // The data source position is used both to find the section and as an index into
            // _view.
            int index = DataSource.IndexOfKey(key);

            if (index == -1)
            {
                return;
            }

            object targetRow = DataSource.GetItemAtIndex(index);


            if (ShouldEmitShiftedRows)
            {
                SectionData targetSection = _sectionMap.GetSection(index);
                var offset = InjectSortedShiftedRow(targetSection, _view[index]);
                if (UpdateNotifier != null)
                {
                    UpdateNotifier.NotifyInsertItem(offset, _view[offset]);
                }
            }
        }

        /// <summary>
        /// unpins the row specified by the key.
        /// </summary>
        /// <param name="key"></param>
        public void UnpinRow(object[] key)
        {
            // List.Remove uses Equals, which arrays do not override, so only the same array
            // instance that was pinned will match.
            if (_pinnedKeys.Remove(key))
            {
                int index = DataSource.IndexOfKey(key);

                if (index == -1)
                {
                    return;
                }

                object targetRow = DataSource.GetItemAtIndex(index);

                SectionData targetSection = _sectionMap.GetSection(index);
                // Pinned copies start right after the section header, so this is the first slot
                // searched.
                int offset = targetSection.SectionStartIndex;

                if (ShouldEmitSectionHeaders)
                {
                    offset += 1;
                }
                if (ShouldEmitShiftedRows)
                {
                    //now go through the pinned rows and find the insert locations

                    RemovedShiftedRowInfo removedRowInfo = RemoveShiftedRow(offset, _view[index], targetSection.PinnedCount, GetGroupNames());
                    if (removedRowInfo != null)
                    {
                        //offset other data within the view
                        targetSection.SectionEndIndex -= 1;
                        targetSection.PinnedCount--;
                        _sectionMap.OffsetSucceedingSections(targetSection, -1, -1);

                        if (UpdateNotifier != null)
                        {
                            UpdateNotifier.NotifyRemoveItem(removedRowInfo.Index, removedRowInfo.Item);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Searches the pinned slots from the last to the first, for example 7, 6 and then 5 for
        /// pinnedStart 5 and pinnedCount 3. It removes the first ShiftedRow whose target is the
        /// same reference as actualItem and returns its former index and the removed row, or null
        /// if none matches.
        /// </summary>
        private RemovedShiftedRowInfo RemoveShiftedRow(int pinnedStart, object actualItem, int pinnedCount, string[] groupNames)
        {
            for(int i = pinnedStart + (pinnedCount-1); i >= pinnedStart; i--)
            {
                if(_view[i] is DataSourceSpecialRow){
                    DataSourceSpecialRow row = ((DataSourceSpecialRow)_view[i]);
                    if (row.RowType == DataSourceRowType.ShiftedRow && row.TargetRow == actualItem)
                    {
                        _view.RemoveAt(i);
                        return new RemovedShiftedRowInfo() { Item = row, Index = i };

                    }
                }
            }
            return null;
        }


		/// <summary>
		/// Removes oldItem from a sorted view by locating it with binary search, or by a linear
		/// scan when binary search finds nothing. The removal is reported and the sections are
		/// updated.
		/// </summary>
		private void RemoveOldFromSorted(object oldItem)
		{
			var index = _view.BinarySearch(oldItem, SortComparer);
			if (index >= 0)
			{
				// Several rows can compare equal under the sort comparer, so the scan moves
				// outward from the search hit to find the row that actually equals oldItem.
				var fullViewLength = View.Count;

				// There might be multiple elements with the same value and we need to find the right one to remove, 
				// that is why we need to examine neighboring elements too.
				for (int i = 0; i < fullViewLength; i++)
				{
					// Checks pairs of rows at growing distance from the hit: for a hit at 10, it
					// checks 10, then 9 and 11, then 8 and 12, and stops once both sides are past
					// the ends of the list.
					var indexBefore = index - i;
					var indexAfter = index + i;
					if (indexBefore < 0 && indexAfter > fullViewLength - 1)
					{
						break;
					}

					if (indexBefore >= 0 && View[indexBefore] != null && View[indexBefore].Equals(oldItem)) // it could be null
					{
						index = indexBefore;
						break;
					}

					if (indexAfter < fullViewLength && View[indexAfter] != null && View[indexAfter].Equals(oldItem)) // it could be null
					{
						index = indexAfter;
						break;
					}
				}

				if (index < 0 || index > fullViewLength - 1) // not found
				{
					return;
				}

				var originalValue = View[index];
				// Null is compared to null here, because the outward scan never matches a null
				// row.
				if (originalValue == null && oldItem == null)
				{
                    View.RemoveAt(index);
                    if (_updateNotifier != null)
                        _updateNotifier.NotifyRemoveItem(index, oldItem); //controls syncing going on.
                    UpdateSectionsOnRemoval(index, oldItem);

                    return;

				}
				else if (originalValue == null)
				{
					return;
				}
				else
				{
					if (originalValue.Equals(oldItem))
					{
						View.RemoveAt(index);
						if (_updateNotifier != null)
							_updateNotifier.NotifyRemoveItem(index, oldItem); //controls syncing going on.
                        UpdateSectionsOnRemoval(index, oldItem);
                        return;
    				}
				}
				
			}
			else
			{
				// No row compares equal, for instance when the item's sort fields no longer match
				// where it sits, so a front-to-back scan removes the first row equal to oldItem.
				var length = _view.Count;
				for (int i = 0; i < length; i++)
				{
					var loopItem = _view[i];
					if (loopItem == null && oldItem == null)
					{
						_view.RemoveAt(i);
						if (_updateNotifier != null)
							_updateNotifier.NotifyRemoveItem(i, oldItem);
						UpdateSectionsOnRemoval(i, oldItem);
						return;
					}
					else if (loopItem != null && loopItem.Equals(oldItem))
					{

						_view.RemoveAt(i);
						if (_updateNotifier != null)
							_updateNotifier.NotifyRemoveItem(i, oldItem); //controls syncing going on.
                        UpdateSectionsOnRemoval(i, oldItem);

                        return;
					}
				}
			}
		}

		/// <summary>
		/// With no filter, every item is shown.
		/// </summary>
		private bool ShouldShow(object item)
		{
			if (Filter == null)
			{
				return true;
			}

			return Filter(item);
		}
		#endregion

		/// <summary>
		/// Empties the view and its sections. Rows come back only through later inserts or a
		/// Refresh.
		/// </summary>
		public void NotifyClearItems()
		{
			OnClearItems();
		}

		/// <summary>
		/// With a sort comparer, the index is ignored and the position comes from binary search
		/// over the view.
		/// </summary>
		public void NotifyInsertItem(int index, object newItem)
		{
			if (SortComparer != null)
			{
				AddNewToSorted(newItem);

				return;
			}

			AddNewToUnsorted(index, newItem);
		}

		/// <summary>
		/// With a sort comparer, the row is found by value. Otherwise the index is mapped through
		/// the unsorted path.
		/// </summary>
		public void NotifyRemoveItem(int index, object oldItem)
		{
			if (SortComparer != null)
			{
				RemoveOldFromSorted(oldItem);
				
				return;
			}

			RemoveOldFromUnsorted(index, oldItem);
		}

     
    }

    /// <summary>
    /// Orders sections by their start index in the view, ascending.
    /// </summary>
    class SectionDataStartIndexComparer : IComparer<SectionData>
    {
         #region IComparer<Section> Members

        public int Compare(SectionData x, SectionData y)
        {
            return x.SectionStartIndex.CompareTo(y.SectionStartIndex);
        }

 

        #endregion
    }

        /// <summary>
        /// Orders sections by start index minus FirstRowDisplacement, which discounts the rows
        /// injected above each section's first data row. For example, start 12 with a displacement
        /// of 3 sorts as 9.
        /// </summary>
        class SectionDataUndisplacedStartIndexComparer : IComparer<SectionData>
    {
         #region IComparer<Section> Members

        public int Compare(SectionData x, SectionData y)
        {
            return (x.SectionStartIndex - x.FirstRowDisplacement).CompareTo(y.SectionStartIndex - y.FirstRowDisplacement);
        }

 

        #endregion
    }
	/// <summary>
	/// Result of RemoveShiftedRow: the view index the removed row had and the row itself, used for
	/// the removal notification.
	/// </summary>
	class RemovedShiftedRowInfo
	{
		public int Index
		{
			get;set;
		}
		public object Item
		{
			get;set;
		}
	}
}
