/*
 * Inspects the current data provider, reached through the owning run context, to pick properties
 * for chart series by schema type, intent, distinct values and ordering, and to build series
 * titles. Property lists come from GetMatchingProperties, which filters the schema by type and
 * name, then drops properties tagged DontPlot or rejected by the include/exclude lists. The
 * first-of and distinct helpers are built on those lists. The include and exclude arrays are
 * compiled into exact-name sets and pattern matchers when they are assigned, so they must be set
 * before any query. Intents are schema strings, either a bare name or "Name/Value".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.DataSource;
using System.Windows.Media.Animation;

namespace Infragistics.Controls.Charts.DataAdapters
{
    [DontHide]
    [DontObfuscate]
    [TSWidget]
    public class DataSeriesDataProviderAnalyzer
    {

        /// <summary>
        /// _hasInclusions is true only for a non-empty include array, while _hasExclusions is true
        /// for any non-null exclude array. Each entry goes either into an exact-name set or, when
        /// Matcher recognises it as a pattern, into a matcher list.
        /// </summary>
        string[] _includedProperties;
        string[] _excludedProperties;
        bool _hasInclusions;
        bool _hasExclusions;
        HashSet<string> _includedPropertiesSet = new HashSet<string>();
        List<Matcher> _includedPropertiesMatchers = new List<Matcher>();
        HashSet<string> _excludedPropertiesSet = new HashSet<string>();
        List<Matcher> _excludedPropertiesMatchers = new List<Matcher>();

        internal DataSeriesDataProviderAnalyzer(DataSeriesAdapterRunContext owner)
        {
            this.Owner = owner;
        }

        internal DataSeriesAdapterRunContext Owner { get; set; }

        public string[] IncludedProperties
        {
            get { return _includedProperties; }
            // Every assignment rebuilds the set and the matchers from scratch. Null or an empty
            // array turns inclusion filtering off, so every property passes this stage.
            internal set
            {
                _includedProperties = value;
                _includedPropertiesSet.Clear();
                _includedPropertiesMatchers.Clear();
                if (_includedProperties == null)
                {
                    _hasInclusions = false;
                    return;
                }
                _hasInclusions = _includedProperties.Length > 0;
                foreach (string s in _includedProperties)
                {
                    if (Matcher.IsPattern(s))
                    {
                        _includedPropertiesMatchers.Add(new Matcher(s));
                    }
                    else
                    {
                        _includedPropertiesSet.Add(s);
                    }
                }
            }
        }

        public string[] ExcludedProperties
        {
            get
            {
                return _excludedProperties;
            }
            // Null turns exclusion off. An empty array still sets the flag but adds no entries, so
            // it excludes nothing.
            internal set
            {
                _excludedProperties = value;
                _excludedPropertiesSet.Clear();
                _excludedPropertiesMatchers.Clear();
                if (_excludedProperties == null)
                {
                    _hasExclusions = false;
                    return;
                }
                _hasExclusions = true;
                foreach (string s in _excludedProperties)
                {
                    if (Matcher.IsPattern(s))
                    {
                        _excludedPropertiesMatchers.Add(new Matcher(s));
                    }
                    else
                    {
                        _excludedPropertiesSet.Add(s);
                    }
                }
            }
        }

        public string GetParentTitle()
        {
            return this.Owner.GetParentTitle();
        }

        /// <summary>
        /// The property name is qualified with the current path before matching: path "Orders" and
        /// property "Total" are tested as "Orders.Total", so list entries must use the full dotted
        /// name. Inclusion is tested first, then exclusion, so a property that is both included and
        /// excluded is dropped.
        /// </summary>
        public bool ShouldIncludeProperty(string property, string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                property = path + "." + property;
            }
            if (_hasInclusions)
            {
                // if we are not in the set and we dont match any patterns, we should return false because we didnt make it in. 
                if (!(_includedPropertiesSet.Contains(property) || this.InclusionMatches(property)))
                {
                    return false;
                }
            }
            if (_hasExclusions)
            {
                // if we are in the set OR we match any patterns, we shouldnt be in.
                if (_excludedPropertiesSet.Contains(property) || this.ExclusionMatches(property))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns at the first pattern that matches; with no matchers the result is false.
        /// </summary>
        private bool ExclusionMatches(string property)
        {
            for (int i = 0; i < _excludedPropertiesMatchers.Count; i++)
            {
                if (_excludedPropertiesMatchers[i].Match(property))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns at the first pattern that matches; with no matchers the result is false.
        /// </summary>
        private bool InclusionMatches(string property)
        {
            for (int i = 0; i < _includedPropertiesMatchers.Count; i++)
            {
                if (_includedPropertiesMatchers[i].Match(property))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops square brackets, capitalises the first character and inserts spaces at word
        /// breaks. A space goes before an uppercase letter that follows a lowercase letter or a
        /// digit. Inside a run of capitals, a space goes before the last capital when a lowercase
        /// letter follows it. For example "totalSales" becomes "Total Sales" and "XMLValue" becomes
        /// "XML Value". Digits and other characters end a capital run without adding a space, so
        /// "Value2" stays joined.
        /// </summary>
        public string ExpandCamelCasedWords(string value)
        {
            if (value == null)
            {
                return null;
            }
            value = value.Replace("[", "").Replace("]", "");
            List<char> chars = new List<char>();
            int longestUpperRun = 0;
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                char upper = char.ToUpper(c);
                char lower = char.ToLower(c);
                if (i == 0)
                {
                    c = upper;
                }
                // True when no capital run is open and the previous output character is a letter
                // or digit, so a capital here starts a new word.
                bool lastRun = longestUpperRun == 0 && chars.Count > 0 && char.IsLetterOrDigit(chars[chars.Count - 1]);
                // Two or more capitals in a row mean the last one belongs to the word this
                // lowercase letter continues.
                bool lastWasUpperRun = longestUpperRun > 1;
                if (char.IsUpper(c))
                {
                    if (lastRun)
                    {
                        chars.Add(' ');
                    }
                    longestUpperRun += 1;
                }
                else if (char.IsLower(c))
                {
                    if (lastWasUpperRun)
                    {
                        // The space goes in before the last capital of the run, e.g. "XMLV" turns
                        // into "XML V" when "a" arrives.
                        chars.Insert(chars.Count - 1, ' ');
                    }

                    longestUpperRun = 0;

                }
                else
                {
                    longestUpperRun = 0;
                }

                chars.Add(c);
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < chars.Count; i++)
            {
                sb.Append(chars[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Builds the full filtered list only to test whether it is empty.
        /// </summary>
        public bool HasStringProperties()
        {
            return this.GetAllStringProperties().Length != 0;
        }

        public string[] GetAllStringProperties()
        {
            return this.GetMatchingProperties(p => p == DataSourceSchemaPropertyType.StringValue, null);
        }

        /// <summary>
        /// Strings are excluded because string is itself IEnumerable of char and would otherwise
        /// always count.
        /// </summary>
        public bool IsCollection(object item)
        {
            if ((item is IEnumerable || item is Array) && !(item is string))
            {
                return true;
            }
            return false;
        }

        public string[] GetAllPropertiesWithName(string name)
        {
            return this.GetMatchingProperties(null, n => n == name);
        }

        public string[] GetAllNumericProperties()
        {
            return this.GetMatchingProperties(IsNumericType, null);
        }

        public string[] GetAllObjectProperties()
        {
            return this.GetMatchingProperties(IsObjectType, null);                          
        }

        /// <summary>
        /// An object-typed property counts as a collection if any row holds an enumerable value
        /// that is not a string. The row scan stops at the first such row, so each property is
        /// listed at most once. Cost grows with rows times object properties.
        /// </summary>
        public string[] GetAllCollectionProperties()
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            List<string> list = new List<string>();
            string[] names = this.GetAllObjectProperties();
            for (int i = 0; i < names.Length; ++i)
            {
                for (int row = 0; row < provider.ActualCount; ++row)
                {
                    if (this.IsCollection(provider.GetItemValue(provider.GetItemAtIndex(row), names[i])))
                    {
                        list.Add(names[i]);
                        break;
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// The first property in schema order that passes the type, DontPlot and include/exclude
        /// filters.
        /// </summary>
        public string GetFirstNumericProperty()
        {
            string[] values = this.GetAllNumericProperties();
            if (values.Length == 0)
            {
                return null;
            }
            return values[0];
        }

        public bool HasNumericProperties()
        {
            return this.GetAllNumericProperties().Length != 0;
        }

        private bool IsDateTimeType(DataSourceSchemaPropertyType type)
        {
            if (type == DataSourceSchemaPropertyType.DateTimeValue ||
                type == DataSourceSchemaPropertyType.DateTimeOffsetValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Falls back to ObjectValue when there is no provider, no schema, or no property with
        /// exactly this name (the comparison is case-sensitive).
        /// </summary>
        private DataSourceSchemaPropertyType GetPropertyType(string name)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            if (provider == null)
            {
                return DataSourceSchemaPropertyType.ObjectValue;
            }
            IDataSourceSchema schema = provider.ActualSchema;
            if (schema == null)
            {
                return DataSourceSchemaPropertyType.ObjectValue;
            }
            int index = -1;
            for (int i = 0; i < schema.PropertyNames.Length; ++i)
            {
                if (schema.PropertyNames[i].Equals(name))
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return DataSourceSchemaPropertyType.ObjectValue;
            }
            return schema.PropertyTypes[index];
        }

        /// <summary>
        /// Makes two passes over the schema with identical tests: the first counts hits to size the
        /// array, the second fills it, so the two conditions must stay in step. A null match or
        /// nameMatch accepts everything. Results keep schema order and leave out properties tagged
        /// DontPlot or rejected by the include/exclude lists for the current path.
        /// </summary>
        private string[] GetMatchingProperties(Func<DataSourceSchemaPropertyType, bool> match, Func<string, bool> nameMatch)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            IDataSourceSchema schema = provider.ActualSchema;
            if (schema == null)
            {
                return new string[0];
            }
            string path = this.Owner.GetCurrentPath();

            int c = 0;
            for (int j = 0; j < schema.PropertyTypes.Length; j++)
            {
                if (match == null || match(schema.PropertyTypes[j]))
                {
                    if (nameMatch == null || nameMatch(schema.PropertyNames[j]))
                    {
                        if (this.ShouldPlot(schema.PropertyDataIntents, j) && this.ShouldIncludeProperty(schema.PropertyNames[j], path))
                        {
                            c = c + 1;
                        }
                    }
                }
            }
            string[] s = new string[c];
            c = 0;
            for (int k = 0; k < schema.PropertyTypes.Length; k++)
            {
                if (match == null || match(schema.PropertyTypes[k]))
                {
                    if (nameMatch == null || nameMatch(schema.PropertyNames[k]))
                    {
                        if (this.ShouldPlot(schema.PropertyDataIntents, k) && this.ShouldIncludeProperty(schema.PropertyNames[k], path))
                        {
                            s[c] = schema.PropertyNames[k];
                            c = c + 1;
                        }
                    }
                }
            }
            
            return s;

        }

        /// <summary>
        /// A schema with no intent data plots every property; otherwise a DontPlot intent in any
        /// letter case hides the property.
        /// </summary>
        private bool ShouldPlot(string[][] propertyDataIntents, int index)
        {
            if (propertyDataIntents == null)
            {
                return true;
            }
            return !this.ContainsIntent(propertyDataIntents, index, "DontPlot");
        }

        /// <summary>
        /// Both sides are lowercased and the whole intent string is compared, so a valued entry
        /// such as "DontPlot/x" does not match "DontPlot".
        /// </summary>
        private bool ContainsIntent(string[][] propertyDataIntents, int index, string intentName)
        {
            if (propertyDataIntents == null)
            {
                return false;
            }
            for (int i = 0; i < propertyDataIntents[index].Length; i++)
            {
                if (string.Equals(propertyDataIntents[index][i].ToLower(), intentName.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        public string[] GetAllPropertiesWithIntent(string intent)
        {
            return this.GetAllPropertiesWithIntentHelper(intent, false, false);
        }

        /// <summary>
        /// Valueless intents are bare names with no "/" part.
        /// </summary>
        public string[] GetAllPropertiesWithValuelessIntent(string intent)
        {
            return this.GetAllPropertiesWithIntentHelper(intent, true, false);
        }

        /// <summary>
        /// Returns the value part of an "intent/value" entry on the named property. Here the intent
        /// name match is case-sensitive, and the entry must split into exactly two parts. For
        /// example, "SeriesTitle/Revenue" with intent "SeriesTitle" gives "Revenue". Null comes
        /// back when there is no provider, schema, intent data or matching entry.
        /// </summary>
        public string GetPropertyIntentValue(string intent, string property)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            if (provider == null)
            {
                return null;
            }
            IDataSourceSchema schema = provider.ActualSchema;
            if (schema == null)
            {
                return null;
            }
            string[][] propertyDataIntents = schema.PropertyDataIntents;
            if (propertyDataIntents == null || schema.PropertyNames == null)
            {
                return null;
            }
            for (int i = 0; i < schema.PropertyNames.Length; i++)
            {
                if (schema.PropertyNames[i] != null && schema.PropertyNames[i].Equals(property))
                {
                    for (int j = 0; j < propertyDataIntents[i].Length; j++)
                    {
                        string[] split = propertyDataIntents[i][j].Split('/');
                        if (split.Length == 2 && split[0] != null && split[0].Equals(intent))
                        {
                            return split[1];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Valued intents carry a "/value" part after the name.
        /// </summary>
        public string[] GetAllPropertiesWithValuedIntent(string intent)
        {
            return this.GetAllPropertiesWithIntentHelper(intent, false, true);
        }

        /// <summary>
        /// Uses the same count-then-fill pattern as GetMatchingProperties. Each entry is split on
        /// "/". excludeValued skips entries that have a value part, and excludeValueless skips bare
        /// ones. The name part is compared case-insensitively. A property that lists the same
        /// intent twice appears twice in the result. Unlike GetMatchingProperties, this ignores
        /// DontPlot and the include/exclude lists.
        /// </summary>
        string[] GetAllPropertiesWithIntentHelper(string intent, bool excludeValued, bool excludeValueless)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            if (provider == null)
            {
                return new string[0];
            }
            IDataSourceSchema schema = provider.ActualSchema;
            if (schema == null)
            {
                return new string[0];
            }
            string[][] propertyDataIntents = schema.PropertyDataIntents;
            if (propertyDataIntents == null || schema.PropertyNames == null)
            {
                return new string[0];
            }
            int len = 0;
            for (int i = 0; i < schema.PropertyNames.Length; i++)
            {
                for (int j = 0; j < propertyDataIntents[i].Length; j++)
                {
                    string[] split = propertyDataIntents[i][j].Split('/');
                    if (excludeValued && split.Length > 1)
                    {
                        continue;
                    }
                    if (excludeValueless && split.Length < 2)
                    {
                        continue;
                    }
                    if (string.Equals(intent.ToLower(), split[0].ToLower()))
                    {
                        len += 1;
                    }
                }
            }
            string[] strings = new string[len];
            len = 0;
            for (int i = 0; i < schema.PropertyNames.Length; i++)
            {
                for (int j = 0; j < propertyDataIntents[i].Length; j++)
                {
                    string propDataIntent = propertyDataIntents[i][j];
                    string[] split = propDataIntent.Split('/');
                    if (excludeValued && split.Length > 1)
                    {
                        continue;
                    }
                    if (excludeValueless && split.Length < 2)
                    {
                        continue;
                    }
                    if (string.Equals(intent.ToLower(), split[0].ToLower()))
                    {
                        strings[len] = schema.PropertyNames[i];
                        len += 1;
                    }
                }
            }
            return strings;
        }



        public string[] GetAllDateTimeProperties()
        {
            return this.GetMatchingProperties(this.IsDateTimeType, null);
        }

        public string GetFirstDateTimeProperty()
        {
            string[] values = this.GetAllDateTimeProperties();
            if (values.Length == 0)
            {
                return null;
            }
            return values[0];
        }

        public string GetFirstStringProperty()
        {
            string[] values = this.GetAllStringProperties();
            if (values.Length == 0)
            {
                return null;
            }
            return values[0];
        }

        public bool HasDateTimeProperties()
        {
            return this.GetAllDateTimeProperties().Length != 0;
        }

        /// <summary>
        /// ByteValue counts as numeric here, but IsNumericPropertyDistinct has no branch for it, so
        /// byte properties are never reported as distinct.
        /// </summary>
        private bool IsNumericType(DataSourceSchemaPropertyType type)
        {
            if (type == DataSourceSchemaPropertyType.IntValue ||
                type == DataSourceSchemaPropertyType.LongValue ||
                type == DataSourceSchemaPropertyType.ShortValue ||
                type == DataSourceSchemaPropertyType.SingleValue || 
                type == DataSourceSchemaPropertyType.DoubleValue || 
                type == DataSourceSchemaPropertyType.DecimalValue ||
                type == DataSourceSchemaPropertyType.ByteValue)
            {
                return true;
            }
            return false;
        }

        private bool IsObjectType(DataSourceSchemaPropertyType type)
        {
            return type == DataSourceSchemaPropertyType.ObjectValue;
        }

        public bool IsMonotonic(IDataSourceLocalDataProvider provider, string property, int monotonicCheckAmount)
        {
            if (provider == null)
            {
                return false;
            }
            bool increasing = false;
            bool orderingset = false;
            int count = provider.ActualCount;
            for (int i = 0; i < Math.Min(count, monotonicCheckAmount); i++)
            {
                if (i != 0)
                {
                    double p = CoerceToDouble(provider.GetItemValue(provider.GetItemAtIndex(i - 1), property));
                    double c = CoerceToDouble(provider.GetItemValue(provider.GetItemAtIndex(i), property));
                    if (!orderingset && p != c)
                    {
                        increasing = c > p;
                        orderingset = true;
                    }
                    if (p != c)
                    {
                        if (orderingset)
                        {
                            if (c > p != increasing)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null without scanning rows when the schema is missing, no property has a
        /// matching type, or the provider holds more rows than distinctCheckThreshold, because
        /// every distinct check reads all rows. Otherwise candidates are tried in schema order, and
        /// the first one checkDistinct accepts wins.
        /// </summary>
        string GetFirstMatchingDistinctProperty(int distinctCheckThreshold, Func<DataSourceSchemaPropertyType, bool> match, Func<string, DataSourceSchemaPropertyType, bool> checkDistinct)
        {
            IDataSourceLocalDataProvider ds = this.Owner.GetCurrentDataSource();
            if (ds.ActualSchema == null)
            {
                return null;
            }
            string[] props = this.GetMatchingProperties(match, null);
            if (props.Length == 0)
            {
                return null;
            }
            if (ds.ActualCount > distinctCheckThreshold)
            {
                return null;
            }
            for (int i = 0; i < props.Length; i++)
            {
                if (checkDistinct(props[i], this.GetPropertyType(props[i])))
                {
                    return props[i];
                }
            }

            return null;
        }

        public string GetFirstDistinctStringProperty(int distinctCheckThreshold)
        {
            return this.GetFirstMatchingDistinctProperty(distinctCheckThreshold, p=>p == DataSourceSchemaPropertyType.StringValue, this.IsStringPropertyDistinct);
        }

        public string GetFirstDistinctNumericProperty(int distinctCheckThreshold)
        {
            return this.GetFirstMatchingDistinctProperty(distinctCheckThreshold, this.IsNumericType, this.IsNumericPropertyDistinct);
        }

        /// <summary>
        /// The helper has already ruled out having more rows than the threshold, so the monotonic
        /// check, which uses the same threshold as its limit, covers every row.
        /// </summary>
        public string GetFirstDistinctMonotonicNumericProperty(int distinctCheckThreshold)
        {
            IDataSourceLocalDataProvider ds = this.Owner.GetCurrentDataSource();
            return this.GetFirstMatchingDistinctProperty(distinctCheckThreshold, this.IsNumericType, (p, t) => this.IsNumericPropertyDistinct(p, t) && this.IsMonotonic(ds, p, distinctCheckThreshold));
        }

        public string GetFirstDistinctDateTimeProperty(int distinctCheckThreshold)
        {
            return this.GetFirstMatchingDistinctProperty(distinctCheckThreshold, this.IsDateTimeType, this.IsDateTimePropertyDistinct);
        }

        /// <summary>
        /// Falls back to the first string property, distinct or not, when no distinct one is found
        /// or the row count is over the threshold.
        /// </summary>
        public string GetFirstStringPropertyPreferringDistinct(int distinctCheckThreshold)
        {
            string first = this.GetFirstDistinctStringProperty(distinctCheckThreshold);
            if (first != null)
            {
                return first;
            }
            string[] values = this.GetAllStringProperties();
            if (values.Length == 0)
            {
                return null;
            }
            return values[0];
        }

        /// <summary>
        /// Tries title sources in a fixed order and stops at the first that yields a non-null
        /// string. First, the SeriesTitle intent values of specificProperties are joined with " -
        /// ", e.g. "Sales" and "East" give "Sales - East". Next comes the value of the first
        /// property with a bare SeriesTitle intent, then the parent title. Last, and only when a
        /// specific item is given, the value of a string property named label or title is used.
        /// </summary>
        public string GetTitleString(object specificItem, string[] specificProperties)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            string titleString = null;
            if (titleString == null && specificProperties != null)
            {
                for (int i = 0; i < specificProperties.Length; ++i)
                {
                    // A null value is skipped in the join, so a property without the valued intent
                    // adds nothing.
                    string title = this.GetPropertyIntentValue(DataSeriesIntent.SeriesTitle.ToString(), specificProperties[i]);
                    if (titleString == null)
                    {
                        titleString = title;
                    }
                    else if (title != null)
                    {
                        titleString = titleString + " - " + title;
                    }
                }
            }
            if (titleString == null)
            {
                string[] titleProperties = this.GetAllPropertiesWithValuelessIntent(DataSeriesIntent.SeriesTitle.ToString());
                if (titleProperties != null && titleProperties.Length != 0)
                {
                    titleString = titleProperties[0];
                    titleString = this.ExtractTitle(specificItem, provider, titleString);
                    
                }
            }
            if (titleString == null && this.GetParentTitle() != null)
            {
                titleString = this.GetParentTitle();
            }
            if (titleString == null && specificItem != null)
            {

                string[] stringProperties = this.GetAllStringProperties();
                // Names are compared case-insensitively, and the loop does not stop, so when both
                // label and title exist the later one in schema order wins.
                foreach (string prop in stringProperties)
                {
                    if (prop != null)
                    {
                        if (prop.ToLower().Equals("label") || prop.ToLower().Equals("title"))
                        {
                            titleString = prop;
                        }
                    }
                }
                if (titleString != null)
                {
                    titleString = this.ExtractTitle(specificItem, provider, titleString);
                }
            }
            return titleString;
        }

        /// <summary>
        /// With an item, reads that item's value and keeps the property name itself when the value
        /// is null. Without an item, uses the first non-null value across all rows, or null when
        /// every row is null.
        /// </summary>
        private string ExtractTitle(object specificItem, IDataSourceLocalDataProvider provider, string titleString)
        {
            if (specificItem != null)
            {
                object value = provider.GetItemValue(specificItem, titleString);
                if (value != null)
                {
                    titleString = value.ToString();
                }
            }
            else
            {
                object value = this.GetNonNullPropertyValue(titleString);
                titleString = value != null ? value.ToString() : null;
            }
            return titleString;
        }

        /// <summary>
        /// Scans rows from the first; returns null when there are no rows or every value is null.
        /// </summary>
        public object GetNonNullPropertyValue(string propertyName)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            for (int i = 0; i < provider.ActualCount; ++i)
            {
                object value = provider.GetItemValue(provider.GetItemAtIndex(i), propertyName);
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads rows until a value repeats; two nulls count as a repeat. The cast expects every
        /// value to be a string or null.
        /// </summary>
        private bool IsStringPropertyDistinct(string propertyName, DataSourceSchemaPropertyType type)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            HashSet<string> set = new HashSet<string>();
            for (int i = 0; i < provider.ActualCount; ++i)
            {
                string value = (string)provider.GetItemValue(provider.GetItemAtIndex(i), propertyName);
                if (set.Contains(value))
                {
                    return false;
                }
                set.Add(value);
            }
            return true;
        }

        /// <summary>
        /// Null maps to DateTime.MinValue, so two nulls, or a null and a real MinValue, count as
        /// duplicates. DateTimeOffset values are compared by their UTC instant, so the same moment
        /// written with two offsets is a duplicate.
        /// </summary>
        private bool IsDateTimePropertyDistinct(string propertyName, DataSourceSchemaPropertyType type)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            HashSet<DateTime> set = new HashSet<DateTime>();
            for (int i = 0; i < provider.ActualCount; ++i)
            {
                DateTime value;
                object rawValue = provider.GetItemValue(provider.GetItemAtIndex(i), propertyName);
                if (rawValue == null)
                {
                    value = DateTime.MinValue;
                }
                else if (rawValue is DateTimeOffset)
                {
                    value = ((DateTimeOffset)rawValue).UtcDateTime;
                }
                else
                {
                    value = Convert.ToDateTime(rawValue);
                }
                if (set.Contains(value))
                {
                    return false;
                }
                set.Add(value);
            }
            return true;
        }

        private double CoerceToDouble(object value)
        {
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Values are compared in a type that fits the schema type: long for short, int and long;
        /// double for single and double; decimal for decimal. Each branch maps null to a fixed
        /// value (MinValue or NaN), so two nulls count as a duplicate. Any other type, ByteValue
        /// included, returns false.
        /// </summary>
        private bool IsNumericPropertyDistinct(string propertyName, DataSourceSchemaPropertyType propertyType)
        {
            IDataSourceLocalDataProvider provider = this.Owner.GetCurrentDataSource();
            if (propertyType == DataSourceSchemaPropertyType.ShortValue || 
                propertyType == DataSourceSchemaPropertyType.IntValue || 
                propertyType == DataSourceSchemaPropertyType.LongValue)
            {
                HashSet<long> set = new HashSet<long>();
                for (int i = 0; i < provider.ActualCount; ++i)
                {
                    long value;
                    object rawValue = provider.GetItemValue(provider.GetItemAtIndex(i), propertyName);
                    if (rawValue == null)
                    {
                        value = long.MinValue;
                    }
                    else
                    {
                        value = Convert.ToInt64(rawValue);
                    }
                    if (set.Contains(value))
                    {
                        return false;
                    }
                    set.Add(value);
                }
                return true;
            }
            else if (propertyType == DataSourceSchemaPropertyType.SingleValue || 
                propertyType == DataSourceSchemaPropertyType.DoubleValue)
            {
                HashSet<double> set = new HashSet<double>();
                for (int i = 0; i < provider.ActualCount; ++i)
                {
                    double value;
                    object rawValue = provider.GetItemValue(provider.GetItemAtIndex(i), propertyName);
                    if (rawValue == null)
                    {
                        value = double.NaN;
                    }
                    else
                    {
                        value = this.CoerceToDouble(rawValue);

                    }
                    if (set.Contains(value))
                    {
                        return false;
                    }
                    set.Add(value);
                }
                return true;
            }
            else if (propertyType == DataSourceSchemaPropertyType.DecimalValue)
            {
                HashSet<decimal> set = new HashSet<decimal>();
                for (int i = 0; i < provider.ActualCount; ++i)
                {
                    decimal value;
                    object rawValue = provider.GetItemValue(provider.GetItemAtIndex(i), propertyName);  
                    if (rawValue == null)
                    {
                        value = Decimal.MinValue;
                    }
                    else
                    {
                        value = Convert.ToDecimal(rawValue);
                    }
                    if (set.Contains(value))
                    {
                        return false;
                    }
                    set.Add(value);
                }
                return true;
            }
            return false;
        }
    }
}
