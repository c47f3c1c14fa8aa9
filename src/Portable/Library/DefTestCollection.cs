using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A test definition: the syntax as written and, once CheckFilterClass has parsed it, its
	/// items in order.
	/// </summary>
	public class DefTestCollection : List<DefTest> {
		/// <summary>
		/// The syntax the collection was made from, or rebuilt by ReplaceSyntax.
		/// </summary>
		public string Syntax { get; set; }
		public DefStatus DefinitionStatus { get; set; }

		/// <summary>
		/// Usable as a global filter: parsed and made only of entry tests and joiners.
		/// </summary>
		public bool ValidForGlobal {
			get {
				if (Count == 0)
					return false;
				foreach (DefTest dt in this)
					if (!(dt is DefTestEntry) && dt.TestType != DefTestTypes.And && dt.TestType != DefTestTypes.Or && dt.TestType != DefTestTypes.LState)
						return false;
				return true;
			}
		}

		public DefTestCollection() { }

		public DefTestCollection(string Syntax) { this.Syntax = Syntax; }

		public DefTestCollection(DefTest dt) { Add(dt); }

		/// <summary>
		/// The value test when the definition is that one test, else null.
		/// </summary>
		public DefTestValue OnlySingleEntryRef {
			get { return Count == 1 && this[0] is DefTestValue dtv && !dtv.NegativeTest && dtv.TestType == DefTestTypes.DEFAULT_TEST_VALUE_EQUAL ? dtv : null; }
		}

		public DefTestEntry GetFirstWithEntry() { return (DefTestEntry)Find(dt => dt.TestRefersToEntry); }

		/// <summary>
		/// Removes joiners left at the start or end or next to each other (after tests were
		/// taken out); an empty definition becomes false "f". True when anything changed.
		/// </summary>
		public bool TidyUpDefinition() {
			if (Count == 0 && !string.IsNullOrWhiteSpace(Syntax))
				CheckFilterClass.ParseTests(Syntax, this);
			bool bChanged = false;
			for (int i = Count - 1; i >= 0; i--)
				if (i < Count && IsJoiner(this[i]) && (i == 0 || i == Count - 1 || IsJoiner(this[i - 1]))) {
					RemoveAt(i);
					bChanged = true;
				}
			if (Count == 0) {
				Add(new DefTest(DefTestTypes.LState) { StateTrue = false });
				bChanged = true;
			}
			return bChanged;
		}

		static bool IsJoiner(DefTest dt) { return dt.TestType == DefTestTypes.And || dt.TestType == DefTestTypes.Or || dt.TestType == DefTestTypes.DefTestStartNewSet; }

		public string ToStringQDF() {
			if (Count == 0)
				return Syntax ?? "";
			StringBuilder sb = new StringBuilder();
			foreach (DefTest dt in this)
				sb.Append(dt.ToStringQDF());
			return sb.ToString();
		}

		/// <summary>
		/// The syntax with spaces round the joiners, for display.
		/// </summary>
		public string ToStringSpaced() {
			if (Count == 0)
				return Syntax ?? "";
			StringBuilder sb = new StringBuilder();
			foreach (DefTest dt in this) {
				bool bJoin = dt.TestType == DefTestTypes.And || dt.TestType == DefTestTypes.Or || dt.TestType == DefTestTypes.DefTestStartNewSet;
				sb.Append(bJoin ? " " + dt.ToStringQDF() + " " : dt.ToStringQDF());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Sets Syntax from the items.
		/// </summary>
		public void ReplaceSyntax() { Syntax = ToStringQDF(); }

		public DefTestCollection Clone() {
			DefTestCollection dtc = new DefTestCollection(Syntax);
			dtc.DefinitionStatus = DefinitionStatus;
			foreach (DefTest dt in this)
				dtc.Add(dt.Clone());
			return dtc;
		}

		public override string ToString() { return ToStringSpaced(); }
	}
}
