using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// An entry in an arithmetic definition: its value "$'a'", its response count
	/// "%count($'a')", score "%score($'a')" or net responses "%net($'a')".
	/// </summary>
	public class DefArithEntry : DefArith {
		public string EntryName { get; set; }
		[XmlIgnore]
		public int LastBase1 { get; set; }

		[XmlIgnore]
		public override bool ArithRefersToEntry { get { return ArithType == DefArithTypes.VariableEntry || ArithType == DefArithTypes.Question; } }

		public DefArithEntry() { }

		public DefArithEntry(DefArithTypes ArithType, string EntryName) : base(ArithType, null) { this.EntryName = EntryName; }

		/// <summary>
		/// The item with the given (already formatted) entry name.
		/// </summary>
		public string ToStringThisName(string strName) {
			switch (ArithType) {
				case DefArithTypes.count:
					return "%count($" + strName + ")";
				case DefArithTypes.score:
					return "%score($" + strName + ")";
				case DefArithTypes.NetResponses:
					return "%net($" + strName + ")";
			}
			return "$" + strName;
		}

		public override string ToStringQDF() { return ToStringThisName(DefTestEntry.QuoteName(EntryName)); }
	}
}
