/*
 * Pairs a property path with the intent it serves in a series. Equality and hashing both use path
 * and intent, so hints compare, and are removed from lists, by value. Update sets the path from a
 * property name, optionally placed into a format string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Charts.DataAdapters
{
    [DontObfuscate]
    [DontHide]
    [TSWidget()]
    public class DataSeriesMemberPathHint
    {
        public string Path { get; set; }

        public DataSeriesIntent Intent { get; set; }

        public override bool Equals(object obj)
        {
            DataSeriesMemberPathHint that = obj as DataSeriesMemberPathHint;
            if (that == null)
            {
                return false;
            }
            if (!string.Equals(this.Path, that.Path))
            {
                return false;
            }
            if (this.Intent != that.Intent)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return (this.Path == null ? 0 : this.Path.GetHashCode()) ^ (int)this.Intent;
        }

        public override string ToString()
        {
            return this.Intent + " Path = '" + this.Path + "'";
        }

        /// <summary>
        /// Without a format the name is used as is; otherwise every "NAME" in the format is
        /// replaced, e.g. "NAME.Value" with "Price" gives "Price.Value".
        /// </summary>
        public void Update(string propName, string propFormat = null)
        {
            this.Path = string.IsNullOrEmpty(propFormat) ? propName : propFormat.Replace("NAME", propName);
        }

        /// <summary>
        /// Only the first name is used; an empty list leaves Path unchanged.
        /// </summary>
        public void Update(List<string> propNames, string propFormat = null)
        {
            if (propNames.Count == 0)
            {
                return;
            }
            Update(propNames[0], propFormat);
        }

        public bool HasPath()
        {
            return !string.IsNullOrEmpty(this.Path);
        }

        public DataSeriesMemberPathHint Clone()
        {
            DataSeriesMemberPathHint result = new DataSeriesMemberPathHint();
            result.Intent = this.Intent;
            result.Path = this.Path;
            return result;
        }
    }
}
