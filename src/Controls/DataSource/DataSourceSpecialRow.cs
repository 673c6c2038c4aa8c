/*
 * Stores named values in a dictionary for a row tagged with a DataSourceRowType.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.DataSource
{
    public class DataSourceSpecialRow
    {
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        public DataSourceRowType RowType { get; set; }

        public object GetValue(string name)
        {
            object value;
            // Unknown names return null, the same as a stored null.
            if (_values.TryGetValue(name, out value))
                return value;

            return null;
        }

        public void SetValue(string name, object value)
        {
            // Adds or overwrites, so the last value set wins.
            _values[name] = value;
        }
    }
}
