using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Positions (from 1, 0 when absent) of the system entries ZZZSEQ, ZZZRAN, ZZZUNS, ZZZDTS,
	/// ZZZTMS, ZZZCNS, ZZZUNV and ZZZVFC in a project.
	/// </summary>
	public class EntryPositionsZZZ {
		public int Base1ZZZSEQ { get; set; }
		public int Base1ZZZRAN { get; set; }
		public int Base1ZZZUNS { get; set; }
		public int Base1ZZZDTS { get; set; }
		public int Base1ZZZTMS { get; set; }
		public int Base1ZZZCNS { get; set; }
		public int Base1ZZZUNV { get; set; }
		public int Base1ZZZVFC { get; set; }
		/// <summary>
		/// Positions of the user name entries, named ZZZUNA….
		/// </summary>
		public List<int> Base1ListZZZUNA { get; set; } = new List<int>();

		public EntryPositionsZZZ() { }

		public EntryPositionsZZZ(ProjectDetailsPortable Pdp) {
			EntryCollection ec = Pdp.Entries;
			Base1ZZZSEQ = ec.EntryFindEntryBase1("ZZZSEQ");
			Base1ZZZRAN = ec.EntryFindEntryBase1("ZZZRAN");
			Base1ZZZUNS = ec.EntryFindEntryBase1("ZZZUNS");
			Base1ZZZDTS = ec.EntryFindEntryBase1("ZZZDTS");
			Base1ZZZTMS = ec.EntryFindEntryBase1("ZZZTMS");
			Base1ZZZCNS = ec.EntryFindEntryBase1("ZZZCNS");
			Base1ZZZUNV = ec.EntryFindEntryBase1("ZZZUNV");
			Base1ZZZVFC = ec.EntryFindEntryBase1("ZZZVFC");
			for (int i = 0; i < ec.Count; i++)
				if (ec[i].Name != null && ec[i].Name.StartsWith("ZZZUNA", StringComparison.OrdinalIgnoreCase))
					Base1ListZZZUNA.Add(i + 1);
		}
	}
}
