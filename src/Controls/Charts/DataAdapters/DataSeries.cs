/*
 * Describes one suggested chart series: display metadata, the data object, the suggested axes,
 * series type and marker, and an ordered list of member path hints. Each hint pairs an intent with
 * a property path. Lookups by intent return the earliest matching hint, and equality compares
 * hints position by position, so hint order is part of a series' identity. GetAllPathHints hands
 * internal callers the live list, so they see and can change the same hints this series uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Infragistics.Controls.DataSource;
using System.Windows.Media.Animation;

namespace Infragistics.Controls.Charts.DataAdapters
{
    [DontObfuscate]
    [DontHide]
    [TSWidget]
    public class DataSeries
    {
        /// <summary>
        /// Hints keep insertion order and may repeat an intent, but lookups by intent only ever
        /// reach the first one.
        /// </summary>
        List<DataSeriesMemberPathHint> _memberPathHints;
        public DataSeries()
        {
            _memberPathHints = new List<DataSeriesMemberPathHint>();
            SuggestedMarker = DataSeriesMarker.Automatic;
            Index = -1;
            Priority = -1;
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public object Data { get; set; }

        public int Priority { get; set; }

        public int Index { get; set; }

        public DataSeriesAxisType SuggestedPrimaryAxis { get; set; }

        public DataSeriesAxisType SuggestedSecondaryAxis { get; set; }

        public DataSeriesType SuggestedSeries { get; set; }

        public string DataPath { get; internal set; }

        public DataSeriesMarker SuggestedMarker { get; set; }

        public void AddMemberPathHint(DataSeriesMemberPathHint hint)
        {
            this._memberPathHints.Add(hint);
        }

        /// <summary>
        /// Stores a copy that carries the given intent, so the caller's hint keeps its own intent
        /// and later edits to it do not reach this series.
        /// </summary>
        public void AddMemberPathHint(DataSeriesMemberPathHint hint, DataSeriesIntent intent)
        {
            DataSeriesMemberPathHint hint2 = hint.Clone();
            hint2.Intent = intent;
            this._memberPathHints.Add(hint2);
        }

        /// <summary>
        /// Builds a fresh hint from a raw path; the path is stored as given, even when null or
        /// empty.
        /// </summary>
        public void AddMemberPathHint(string path, DataSeriesIntent intent)
        {
            DataSeriesMemberPathHint dataSeriesMemberPathHint = new DataSeriesMemberPathHint();
            dataSeriesMemberPathHint.Intent = intent;
            dataSeriesMemberPathHint.Path = path;
            this._memberPathHints.Add(dataSeriesMemberPathHint);
        }

        /// <summary>
        /// List.Remove finds the first hint that is equal by path and intent, through the hint's
        /// Equals override, so it need not be the same instance.
        /// </summary>
        public void RemoveMemberPathHint(DataSeriesMemberPathHint hint)
        {
            this._memberPathHints.Remove(hint);
        }

        public void ClearMemberPathHints()
        {
            this._memberPathHints.Clear();
        }

        public int GetMemberPathHintCount()
        {
            return this._memberPathHints.Count;
        }

        /// <summary>
        /// An index outside 0 to count minus one throws, as List indexing does.
        /// </summary>
        public DataSeriesMemberPathHint GetMemberPathHintAt(int index)
        {
            return this._memberPathHints[index];
        }

        /// <summary>
        /// Scans in insertion order and returns the first hint with this intent, or null when none
        /// has it.
        /// </summary>
        public DataSeriesMemberPathHint FindMatchingHint(DataSeriesIntent intent)
        {
            for (int i = 0; i < this._memberPathHints.Count; i++)
            {
                DataSeriesMemberPathHint hint = this._memberPathHints[i];
                if (hint.Intent == intent)
                {
                    return hint;
                }
            }
            return null;
        }

        /// <summary>
        /// When no hint has the intent, this returns an empty string instead of null; a matching
        /// hint whose path is null still returns null.
        /// </summary>
        public string GetMemberPathFor(DataSeriesIntent intent)
        {
            var hint = this.FindMatchingHint(intent);
            if (hint == null)
            {
                return "";
            }
            return hint.Path;
        }

        /// <summary>
        /// Only the first hint with the intent is checked; if that hint has no path, the result is
        /// false even when a later hint with the same intent has one.
        /// </summary>
        public bool HasMatchingHint(DataSeriesIntent intent)
        {
            DataSeriesMemberPathHint hint = this.FindMatchingHint(intent);
            if (hint == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(hint.Path))
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns the backing list itself, not a copy, so changes made through it change this
        /// series.
        /// </summary>
        internal IList<DataSeriesMemberPathHint> GetAllPathHints()
        {
            return this._memberPathHints;
        }

        /// <summary>
        /// Data is compared by reference, and Index is not compared at all, so two series that
        /// differ only in Index are equal. Hint lists must match in length and, element by element,
        /// in order.
        /// </summary>
        public override bool Equals(object obj)
        {
            DataSeries that = obj as DataSeries;
            if (that == null)
            {
                return false;
            }
            if (!string.Equals(this.Name, that.Name))
            {
                return false;
            }
            if (!string.Equals(this.Title, that.Title))
            {
                return false;
            }
            if (this.Data != that.Data)
            {
                return false;
            }
            if (this.Priority != that.Priority)
            {
                return false;
            }
            if (this.SuggestedPrimaryAxis != that.SuggestedPrimaryAxis)
            {
                return false;
            }
            if (this.SuggestedSecondaryAxis != that.SuggestedSecondaryAxis)
            {
                return false;
            }
            if (this.SuggestedSeries != that.SuggestedSeries)
            {
                return false;
            }
            if (this.SuggestedMarker != that.SuggestedMarker)
            {
                return false;
            }
            if (!string.Equals(this.DataPath, that.DataPath))
            {
                return false;
            }
            IList<DataSeriesMemberPathHint> ourHints = this.GetAllPathHints();
            IList<DataSeriesMemberPathHint> thatHints = that.GetAllPathHints();
            if (ourHints.Count != thatHints.Count)
            {
                return false;
            }
            for (int i = 0; i < ourHints.Count; i++)
            {
                if (!ourHints[i].Equals(thatHints[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The result is the series type followed by each hint's text in braces; every entry ends
        /// in ", ", the last one included.
        /// </summary>
        public override string ToString()
        {
            string result = this.SuggestedSeries + " hints: ";
            foreach (DataSeriesMemberPathHint hint in this._memberPathHints)
            {
                result += " {" + hint.ToString() + "}, ";
            }
            return result;
        }
    }
}
