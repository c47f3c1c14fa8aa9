using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Compares the values of two entries: "$'a'.eq.$'b'". The types are named as negations,
	/// so NotEqual writes .eq. and a negative test .ne. (as the script writer does).
	/// </summary>
	public class DefTestValueCompare : DefTestEntry {
		public string CompareEntryName { get; set; }

		[XmlIgnore]
		public override bool TestRefersToEntry { get { return false; } }
		[XmlIgnore]
		public override bool TestRefersToEntryCompare { get { return true; } }

		public DefTestValueCompare() { }

		public DefTestValueCompare(string EntryName, bool depEntry, DefTestTypes TestType, string CompareEntryName) : base(EntryName, depEntry, TestType) {
			this.CompareEntryName = CompareEntryName;
		}

		public static string Operator(DefTestTypes dtt, bool Negative) {
			switch (dtt) {
				case DefTestTypes.TestValueNotEqual:
					return Negative ? ".ne." : ".eq.";
				case DefTestTypes.TestValueNotGreaterThan:
					return Negative ? ".le." : ".gt.";
				case DefTestTypes.TestValueNotLessThan:
					return Negative ? ".ge." : ".lt.";
			}
			return ".??.";
		}

		public override string ToStringQDF() {
			return "$" + QuoteName(EntryName) + Operator(TestType, NegativeTest) + "$" + QuoteName(CompareEntryName);
		}
	}
}
