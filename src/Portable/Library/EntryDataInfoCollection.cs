using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The data table column of each entry, laid out as DataRecordBlock makes the table: five
	/// fixed columns (file, serial, duplicate, selected, input record), then one column per
	/// entry needing export, once per name; 0 for entries without a column.
	/// </summary>
	public class EntryDataInfoCollection : List<EntryDataInfo> {
		public const int ColumnFirstEntry = 5;
		public const string LevelName = "LEVEL";

		/// <summary>
		/// Index (from 0) in the entry list of the level question named LEVEL, -1 when none.
		/// </summary>
		public int IndexOfLevel { get; set; } = -1;

		public EntryDataInfoCollection() { }

		public EntryDataInfoCollection(ProjectDetailsPortable Pdp) {
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			int iCol = ColumnFirstEntry;
			for (int i = 0; i < Pdp.Entries.Count; i++) {
				Entry e = Pdp.Entries[i];
				bool bColumn = e.ExportIsNeeded && e.Name != null && names.Add(e.Name);
				Add(new EntryDataInfo(e, bColumn ? iCol++ : 0));
				if (IndexOfLevel < 0 && e is QuestionEntry && string.Compare(e.Name, LevelName, true) == 0)
					IndexOfLevel = i;
			}
		}
	}
}
