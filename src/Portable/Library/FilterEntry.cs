using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A named filter: a test definition that is true or false for each record.
	/// </summary>
	public class FilterEntry : Entry {
		public FilterEntryTypes FilterEntryType { get; set; }
		public bool StoreInData { get; set; }
		/// <summary>
		/// The test as written ("Y" line); dtc is built from it by CheckFilterClass.
		/// </summary>
		public string DefinitionTestSyntax {
			get { return dtc != null && dtc.Count > 0 ? dtc.ToStringQDF() : strSyntax; }
			set { strSyntax = value; dtc = value == null ? null : new DefTestCollection(value); }
		}
		private string strSyntax;
		[XmlIgnore]
		public DefTestCollection dtc { get; set; }

		[XmlIgnore]
		public override EntryTypes EntryType { get { return EntryTypes.Filter; } }
		[XmlIgnore]
		public override bool HasAnswerInData { get { return StoreInData; } }

		public FilterEntry() { }

		protected override Entry CloneForUndo() {
			FilterEntry fe = (FilterEntry)base.CloneForUndo();
			fe.dtc = dtc?.Clone();
			return fe;
		}
	}
}
