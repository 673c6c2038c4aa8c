/*
 * Holds the values of a row that has no source item, keyed by name, plus a separate section
 * dictionary returned under the name "SectionInformation"; a shifted row also points at the row it
 * stands for.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.DataSource.Implementation
{
	public class DataSourceSpecialRow
	{
		private Dictionary<string, object> _values = new Dictionary<string, object>();
		private Dictionary<string, object> _sectionValues = new Dictionary<string, object>();

		public DataSourceRowType RowType { get; set; }
		public object TargetRow { get; set; }

		public object GetValue(string name)
		{
			if (name == "SectionInformation")
			{
				return _sectionValues;
			}
			object value;
			if (this._values.TryGetValue(name, out value))
			{
				return value;
			}
			return null;
		}

		public void SetValue(string name, object value)
		{
			this._values[name] = value;
		}

		public void SetSectionValue(string name, object value)
		{
			this._sectionValues[name] = value;
		}
	}
}
