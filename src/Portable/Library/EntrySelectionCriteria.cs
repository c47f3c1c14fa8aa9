using System;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Selects the entries that refer to a named entry in a given way.
	/// </summary>
	public class EntrySelectionCriteria {
		public EntryReferenceTypes ertRefName { get; set; }
		public string sRefName { get; set; }

		public EntrySelectionCriteria() { }

		/// <summary>
		/// Makes the selected entries those the criteria select.
		/// </summary>
		public void ChangeSelectedList(ProjectDetailsPortable Pdp) {
			int nError = 0;
			EntryListInfoCollection elic = new EntryListInfoCollection();
			foreach (Entry e in GetSelectedList(Pdp, ref nError))
				elic.AddKnownBase1(Pdp.Entries.EntryFindEntryBase1(e), e);
			Pdp.EntryListInfoSelected = elic;
		}

		/// <summary>
		/// Questions and variables with sRefName among their applied filters; nError counts the
		/// applied filters that name no entry.
		/// </summary>
		public EntryCollection GetSelectedList(ProjectDetailsPortable Pdp, ref int nError) {
			EntryCollection ec = new EntryCollection();
			foreach (Entry e in Pdp.Entries) {
				QueVarEntry qve = e as QueVarEntry;
				if (qve == null || !qve.HasFiltersApplied)
					continue;
				foreach (BaseFilter bf in qve.FiltersApplied.BaseList) {
					if (Pdp.Entries.EntryFindEntryBase1(bf.BaseName) <= 0)
						nError++;
					else if (string.Compare(bf.BaseName, sRefName, StringComparison.OrdinalIgnoreCase) == 0) {
						ec.Add(e);
						break;
					}
				}
			}
			return ec;
		}
	}
}
