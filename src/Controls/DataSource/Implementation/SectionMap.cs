namespace Infragistics.Controls.DataSource.Implementation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the sections in a section data source.
    /// </summary>
    internal class SectionMap
    {
        private SectionData _searchTarget = new SectionData();
        private SectionDataStartIndexComparer _sectionComparer = new SectionDataStartIndexComparer();
        private SectionDataUndisplacedStartIndexComparer _sectionUndisplacedComparer = new SectionDataUndisplacedStartIndexComparer();
        private List<SectionData> _sectionInformation = new List<SectionData>();

        public SectionMap()
        {
        }

        /// <summary>
        /// Gets the sections contained in this map.
        /// </summary>
        public List<SectionData> Sections
        {
            get
            {
                return this._sectionInformation;
            }
        }

        /// <summary>
        /// Gets the number of items in this section map.
        /// </summary>
        public int FullCount
        {
            get
            {
                return this._sectionInformation[this._sectionInformation.Count - 1].SectionEndIndex + 1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the map has any sections.
        /// </summary>
        public bool HasSections
        {
            get
            {
                return this.Sections.Count > 0;
            }
        }

        private bool CheckIndex(int searchIndex, int testIndex, SectionSearchData data)
        {
            if (searchIndex >= 0 && searchIndex < this._sectionInformation.Count)
            {
                SectionData sectionIndex = this._sectionInformation[searchIndex];
                if (testIndex >= sectionIndex.SectionStartIndex && testIndex <= sectionIndex.SectionEndIndex)
                {
                    data.LastFoundSectionBufferIndex++;
                    if (data.LastFoundSectionBufferIndex >= data.LastFoundSection.Length)
                    {
                        data.LastFoundSectionBufferIndex = 0;
                    }

                    data.LastFoundSectionIndex[data.LastFoundSectionBufferIndex] = searchIndex;
                    data.LastFoundSection[data.LastFoundSectionBufferIndex] = sectionIndex;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the section that the given absolute index falls into.
        /// </summary>
        /// <param name="index">An absolute index in the source data.</param>
        /// <returns>The section that the given absolute index falls into.</returns>
        public SectionData GetSection(int index)
        {
            return this.GetSection(index, this._sectionComparer, this._getSectionSearchData);
        }

        SectionSearchData _getSectionSearchData = new SectionSearchData();
        SectionSearchData _getSectionFromReadIndexSearchData = new SectionSearchData();
        private SectionData GetSection(int index, IComparer<SectionData> comparer, SectionSearchData data)
        {
            if (data.LastFoundSection == null)
            {
                data.LastFoundSection = new SectionData[5];
                data.LastFoundSectionIndex = new int[5];
                for (int i = 0; i < data.LastFoundSection.Length; i++)
                {
                    data.LastFoundSection[i] = null;
                    data.LastFoundSectionIndex[i] = -1;
                }
            }

            //two circular buffer to optimize array lookups for the case when the page buffer engine
            //is moving from head to tail or tail to head

            //circular buffer 1, last section lookups
            if (data.LastFoundSection[data.LastFoundSectionBufferIndex] != null)
            {
                //in the same section...
                if (index >= data.LastFoundSection[data.LastFoundSectionBufferIndex].SectionStartIndex &&
                    index <= data.LastFoundSection[data.LastFoundSectionBufferIndex].SectionEndIndex)
                {
                    return data.LastFoundSection[data.LastFoundSectionBufferIndex];
                }

                for (int i = 0; i < data.LastFoundSection.Length; i++)
                {
                    if (data.LastFoundSection[i] != null)
                    {
                        //in the same section...
                        if (index >= data.LastFoundSection[i].SectionStartIndex &&
                            index <= data.LastFoundSection[i].SectionEndIndex)
                        {
                            data.LastFoundSectionBufferIndex = i;
                            return data.LastFoundSection[data.LastFoundSectionBufferIndex];
                        }
                    }
                }

                //circular buffer 2, check the last found section's neighbors
                //heading to tail
                int neighborSearchIndex = data.LastFoundSectionIndex[data.LastFoundSectionBufferIndex] + 1;
                if (this.CheckIndex(neighborSearchIndex, index, data))
                {
                    return data.LastFoundSection[data.LastFoundSectionBufferIndex];
                }

                //heading to head
                neighborSearchIndex = data.LastFoundSectionIndex[data.LastFoundSectionBufferIndex] - 1;
                if (this.CheckIndex(neighborSearchIndex, index, data))
                {
                    return data.LastFoundSection[data.LastFoundSectionBufferIndex];
                }
            }

            this._searchTarget.SectionStartIndex = index;
            int searchIndex = this._sectionInformation.BinarySearch(this._searchTarget, comparer);
            if (searchIndex < 0)
            {
                //not found, returns inverse of the next greatest element... find inverse, then get min of 0 and newIndex - 1
                searchIndex = ~searchIndex;
                searchIndex--;
            }

            if (this.CheckIndex(searchIndex, index, data))
            {
                return data.LastFoundSection[data.LastFoundSectionBufferIndex];
            }

            if (this.CheckIndex(searchIndex + 1, index, data))
            {
                return data.LastFoundSection[data.LastFoundSectionBufferIndex];
            }

            if (this.CheckIndex(searchIndex - 1, index, data))
            {
                return data.LastFoundSection[data.LastFoundSectionBufferIndex];
            }

            //return as index not found since there was a roundoff
            return null;
        }

        /// <summary>
        /// Clears the map.
        /// </summary>
        public void Clear()
        {
            this._sectionInformation.Clear();
            this._getSectionSearchData.LastFoundSection = null;
            this._getSectionFromReadIndexSearchData.LastFoundSection = null;
        }

        /// <summary>
        /// Offsets sections succeeding the given section by a given amount.
        /// </summary>
        /// <param name="section">An existing section that sections will succeed.</param>
        /// <param name="offset">The amount to offset the indexes of sections that succeed the given section.</param>
        /// <param name="firstRowDisplacementOffset">The amount to offset the firstrow displacement of sections that succeed the given section.</param>
        public void OffsetSucceedingSections(SectionData section, int offset, int firstRowDisplacementOffset)
        {
            for (int i = section.SectionIndex + 1; i < this._sectionInformation.Count; i++)
            {
                SectionData currentSection = this._sectionInformation[i];
                currentSection.FirstRowDisplacement += firstRowDisplacementOffset;
                currentSection.SectionStartIndex += offset;
                currentSection.SectionEndIndex += offset;
            }
        }

        /// <summary>
        /// Offsets sections succeeding the given section, including the given section, by the given offset parameters.
        /// </summary>
        /// <param name="section">The first section to offset.</param>
        /// <param name="offset">The amount to offset the indexes of the given section and of sections that succeed the given section.</param>
        /// <param name="firstRowDisplacementOffset">The amount to offset the firstrow displacement of the given section and of sections that succeed the given section.</param>
        public void OffsetSucceedingFromRemovedSection(SectionData section, int offset, int firstRowDisplacementOffset)
        {
            for (int i = section.SectionIndex; i < this._sectionInformation.Count; i++)
            {
                SectionData currentSection = this._sectionInformation[i];
                currentSection.FirstRowDisplacement += firstRowDisplacementOffset;
                currentSection.SectionStartIndex += offset;
                currentSection.SectionEndIndex += offset;
                currentSection.SectionIndex = i;
            }
        }

        /// <summary>
        /// Ends the current section.
        /// </summary>
        /// <param name="i">A one-based number representing the count of items in all sections.</param>
        public void EndSection(int i)
        {
            if (this._sectionInformation.Count == 0)
            {
                return;
            }

            this._sectionInformation[this._sectionInformation.Count - 1].SectionEndIndex = i;
        }

        /// <summary>
        /// Starts a new section.
        /// </summary>
        /// <param name="i">A one-based index of the first item in the section.</param>
        /// <param name="dataSource">The containing data source.</param>
        /// <param name="currRepresentative">A representative item form the new section.</param>
        /// <param name="groupNames">The property names for the key of the section.</param>
        internal void StartSection(int i, IDataSource dataSource, object currRepresentative, string[] groupNames)
        {
            SectionData newSection = new SectionData();
            newSection.SectionStartIndex = i;
            newSection.SectionKeyNames = groupNames;
            newSection.SectionIndex = this._sectionInformation.Count;

            if (this._sectionInformation.Count > 0)
            {
                newSection.FirstRowDisplacement = this._sectionInformation[this._sectionInformation.Count - 1].FirstRowDisplacement;
            }

            object[] keyValues = new object[groupNames.Length];
            for (int j = 0; j < keyValues.Length; j++)
            {
                keyValues[j] = dataSource.GetItemProperty(currRepresentative, groupNames[j]);
            }

            newSection.SectionKeyValues = keyValues;
            this._sectionInformation.Add(newSection);
        }

        /// <summary>
        /// Offsets the sections that are following a new section's index and offsets their indexes and first row displacements.
        /// </summary>
        /// <param name="sectionData">The new section.</param>
        /// <param name="offset">The amount to offset the indexes for sections following the section.</param>
        /// <param name="firstRowDisplacementOffset">The amount to offset the first row displacements for each subsequent section.</param>
        public void OffsetSucceedingSectionsFromNewSection(SectionData sectionData, int offset, int firstRowDisplacementOffset)
        {
            for (int i = sectionData.SectionIndex + 1; i < this._sectionInformation.Count; i++)
            {
                this._sectionInformation[i].SectionIndex = i;
                this._sectionInformation[i].FirstRowDisplacement += firstRowDisplacementOffset;
                this._sectionInformation[i].SectionStartIndex += offset;
                this._sectionInformation[i].SectionEndIndex += offset;
            }
        }

        /// <summary>
        /// Inserts the given section at the given index.
        /// </summary>
        /// <param name="insertIndex">The desired index of the new section.</param>
        /// <param name="sectionData">The new section.</param>
        public void InsertSection(int insertIndex, SectionData sectionData)
        {
            this._sectionInformation.Insert(insertIndex, sectionData);
        }

        /// <summary>
        /// Removes the section at a given index.
        /// </summary>
        /// <param name="sectionIndex">The index of the section to remove.</param>
        public void RemoveSection(int sectionIndex)
        {
            this._sectionInformation.RemoveAt(sectionIndex);
            // the lookup caches may hold the removed section, so they start over
            this._getSectionSearchData.LastFoundSection = null;
            this._getSectionFromReadIndexSearchData.LastFoundSection = null;
        }

        /// <summary>
        /// Gets the last section in the collection.
        /// </summary>
        /// <returns>The last section in the collection.</returns>
        public SectionData GetLastSection()
        {
            return this._sectionInformation[this._sectionInformation.Count - 1];
        }

        /// <summary>
        /// Gets the first section in the collection.
        /// </summary>
        /// <returns>The first section in the collection.</returns>
        public SectionData GetFirstSection()
        {
            return this._sectionInformation[0];
        }

        /// <summary>
        /// Increments the first row displacement of the last section.
        /// </summary>
        public void IncrementFirstRowDisplacement()
        {
            this._sectionInformation[this._sectionInformation.Count - 1].FirstRowDisplacement++;
        }

        /// <summary>
        /// Gets the section that contains a given item index.
        /// </summary>
        /// <param name="index">An index of an item that the section contains.</param>
        /// <returns>The section containing the given item or null if none is found.</returns>
        public SectionData GetSectionFromRealIndex(int index)
        {
            // A section's undisplaced start, less that of the first section, is the real index of
            // its first row, so the section of a real index is the last one starting at or before
            // it.
            if (this._sectionInformation.Count == 0)
            {
                return null;
            }
            SectionData first = this._sectionInformation[0];
            this._searchTarget.FirstRowDisplacement = 0;
            this._searchTarget.SectionStartIndex = index + first.SectionStartIndex - first.FirstRowDisplacement;
            int searchIndex = this._sectionInformation.BinarySearch(this._searchTarget, this._sectionUndisplacedComparer);
            if (searchIndex < 0)
            {
                searchIndex = ~searchIndex - 1;
            }
            while (searchIndex + 1 < this._sectionInformation.Count &&
                this._sectionUndisplacedComparer.Compare(this._sectionInformation[searchIndex + 1], this._searchTarget) <= 0)
            {
                searchIndex++;
            }
            return searchIndex < 0 ? null : this._sectionInformation[searchIndex];
        }

    }

    internal class SectionSearchData
    {
        public SectionData[] LastFoundSection { get; internal set; }

        public int LastFoundSectionBufferIndex { get; internal set; }

        public int[] LastFoundSectionIndex { get; internal set; }
    }
}
