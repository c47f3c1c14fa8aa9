/*
 * Writes the lowest-or-highest-of-several-entries item of an arithmetic definition as text from
 * its list of names. It also copies itself with a list of its own.
 */
using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The lowest or highest value of several entries: "%min($'a',$'b')".
	/// </summary>
	public class DefArithMinMax : DefArith {
		public List<DefArithMMEntry> EntryNames { get; set; } = new List<DefArithMMEntry>();

		public DefArithMinMax() { }

		public DefArithMinMax(DefArithTypes ArithType) : base(ArithType, null) { }

		public override string ToStringQDF() {
			// Only NetResponsesMin and Min give "%min("; every other type, Max and NetResponsesMax
			// included, gives "%max(". An empty list gives "%min()" or "%max()".
			bool bMin = ArithType == DefArithTypes.NetResponsesMin || ArithType == DefArithTypes.Min;
			StringBuilder sb = new StringBuilder(bMin ? "%min(" : "%max(");
			for (int i = 0; i < EntryNames.Count; i++) {
				if (i > 0)
					sb.Append(',');
				sb.Append("$" + DefTestEntry.QuoteName(EntryNames[i].EntryName));
			}
			return sb.Append(')').ToString();
		}

		public override DefArith Clone() {
			DefArithMinMax damm = (DefArithMinMax)MemberwiseClone();
			// A new list lets names be added or removed on the copy without touching the
			// original's list. The DefArithMMEntry objects in it are still shared.
			damm.EntryNames = new List<DefArithMMEntry>(EntryNames);
			return damm;
		}
	}
}
