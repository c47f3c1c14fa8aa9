using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The ordered entries of a project. Positions called Base1 count from 1; 0 means not found.
	/// </summary>
	public class EntryCollection : List<Entry> {
		private Dictionary<string, Entry> dictNames;

		public EntryCollection() { }

		/// <summary>
		/// Position (from 1) of the named entry, or 0. The hint is tried first, so repeated
		/// lookups of one name are quick.
		/// </summary>
		public int EntryFindEntryBase1(string Name, int LastBase1 = 0) {
			if (string.IsNullOrEmpty(Name))
				return 0;
			if (LastBase1 > 0 && LastBase1 <= Count && string.Compare(this[LastBase1 - 1].Name, Name, true) == 0)
				return LastBase1;
			for (int i = 0; i < Count; i++)
				if (string.Compare(this[i].Name, Name, true) == 0)
					return i + 1;
			return 0;
		}

		public int EntryFindEntryBase1(Entry entry, int LastBase1 = 0) {
			if (LastBase1 > 0 && LastBase1 <= Count && ReferenceEquals(this[LastBase1 - 1], entry))
				return LastBase1;
			return IndexOf(entry) + 1;
		}

		public int EntryPositionFilterBase1(FilterEntry fe) { return IndexOf(fe) + 1; }

		public Entry GetEntry(string Name) {
			if (dictNames != null && Name != null && dictNames.TryGetValue(Name.ToUpperInvariant(), out Entry e) && string.Compare(e.Name, Name, true) == 0 && Contains(e))
				return e;
			int i = EntryFindEntryBase1(Name);
			return i > 0 ? this[i - 1] : null;
		}

		public bool IsNameUsed(string Name) { return EntryFindEntryBase1(Name) > 0; }

		/// <summary>
		/// Fills the name index used by GetEntry.
		/// </summary>
		public void AddAllToDict() {
			dictNames = new Dictionary<string, Entry>();
			foreach (Entry e in this)
				if (e.Name != null)
					dictNames[e.Name.ToUpperInvariant()] = e;
		}

		public bool HasVerbatimEntries() {
			foreach (Entry e in this)
				if (e.EntryType == EntryTypes.Question && e.AnswerType == AnswerType.Text)
					return true;
			return false;
		}

		/// <summary>
		/// The wanted place for a new question, kept inside the list (1 to Count + 1).
		/// </summary>
		public int WhereToPutQuestionBase1(int PlaceBase1) {
			if (PlaceBase1 < 1)
				return 1;
			if (PlaceBase1 > Count + 1)
				return Count + 1;
			return PlaceBase1;
		}

		/// <summary>
		/// Numbers the responses of every entry that still has unnumbered ones.
		/// </summary>
		public void GetAllSpecialResponseNumbers() {
			foreach (Entry e in this) {
				QueVarEntry qve = e as QueVarEntry;
				if (qve != null && qve.HasOnePlusResponses)
					foreach (Response r in qve.ResponseList)
						if (r.ResponseNumber <= 0) {
							qve.AllocateResponseNumbers();
							break;
						}
			}
		}

		/// <summary>
		/// The base text shown for entries with these filters: the block's own text, else the
		/// text of the first filter entry named in it.
		/// </summary>
		public string BaseTextUse(FiltersAppliedBlock fab) {
			if (fab == null)
				return null;
			if (!string.IsNullOrWhiteSpace(fab.BaseText))
				return fab.BaseText;
			foreach (BaseFilter bf in fab.BaseList) {
				Entry e = GetEntry(bf.BaseName);
				if (e != null)
					return e.Text;
			}
			return null;
		}

		/// <summary>
		/// Drops filters that name no entry and repeats of one name.
		/// </summary>
		public void BasesTidy(FiltersAppliedBlock fab) {
			if (fab == null)
				return;
			HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			for (int i = fab.BaseList.Count - 1; i >= 0; i--) {
				BaseFilter bf = fab.BaseList[i];
				bf.LastBase1 = EntryFindEntryBase1(bf.BaseName, bf.LastBase1);
				if (bf.LastBase1 <= 0)
					fab.BaseList.RemoveAt(i);
			}
			for (int i = 0; i < fab.BaseList.Count; i++)
				if (!seen.Add(fab.BaseList[i].BaseName))
					fab.BaseList.RemoveAt(i--);
		}

		/// <summary>
		/// The given entries plus every entry whose filters, tests or arithmetic name one of them.
		/// </summary>
		public EntryCollection GetDependantEntries(EntryCollection ec) {
			EntryCollection ecOut = new EntryCollection();
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (Entry e in ec) {
				ecOut.Add(e);
				names.Add(e.Name);
			}
			foreach (Entry e in this) {
				if (ecOut.Contains(e))
					continue;
				foreach (string strRef in CheckFilterClass.EntryReferences(e))
					if (names.Contains(strRef)) {
						ecOut.Add(e);
						names.Add(e.Name);
						break;
					}
			}
			return ecOut;
		}
	}
}
