/*
 * Settable record for one section: its index, start and end indexes, key names and values, pinned
 * count and first row displacement, with no logic of its own.
 */
using System.Windows;

namespace Infragistics.Controls.DataSource.Implementation
{
	internal class SectionData
	{
		public int SectionIndex { get; set; }

		public int SectionStartIndex { get; set; }

		public int SectionEndIndex { get; set; }

		public string[] SectionKeyNames { get; set; }

		public object[] SectionKeyValues { get; set; }

		public int PinnedCount { get; set; }

		public int FirstRowDisplacement { get; set; }
	}
}
