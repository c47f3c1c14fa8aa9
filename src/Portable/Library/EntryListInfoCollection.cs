using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The entries selected in the entry list.
	/// </summary>
	public class EntryListInfoCollection : List<EntryListInfo> {
		public EntryListInfoCollection() { }

		public void AddKnownBase1(int Base1, Entry entry) { Add(new EntryListInfo(Base1, entry)); }

		/// <summary>
		/// Keeps only entries that have a column in the data table.
		/// </summary>
		public void RemoveAllNonData() { RemoveAll(eli => eli.EntryGet == null || !eli.EntryGet.ExportIsNeeded); }

		/// <summary>
		/// Takes out of the definition every test on one of these entries (about to be deleted);
		/// true when any went.
		/// </summary>
		public bool TestDefinitionDeleteReferences(DefTestCollection dtc) {
			if (dtc == null)
				return false;
			if (dtc.Count == 0 && !string.IsNullOrWhiteSpace(dtc.Syntax))
				CheckFilterClass.ParseTests(dtc.Syntax, dtc);
			int iRemoved = dtc.RemoveAll(dt => (dt is DefTestEntry dte && Exists(eli => eli.EntryGet != null && string.Compare(eli.EntryGet.Name, dte.EntryName, true) == 0))
				|| (dt is DefTestValueCompare dtvc && Exists(eli => eli.EntryGet != null && string.Compare(eli.EntryGet.Name, dtvc.CompareEntryName, true) == 0)));
			if (iRemoved > 0)
				dtc.Syntax = dtc.Count == 0 ? "" : dtc.ToStringQDF();
			return iRemoved > 0;
		}

		public EntryListInfoCollection CloneList() {
			EntryListInfoCollection elic = new EntryListInfoCollection();
			foreach (EntryListInfo eli in this)
				elic.Add(new EntryListInfo(eli.LastKnownBase1, eli.EntryGet));
			return elic;
		}
	}
}
