using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A named group of entries, with a colour (ARGB hex) and whether its entries are hidden.
	/// </summary>
	public class EntryGroup {
		public string strGroupName { get; set; }
		public string GroupColourARGB { get; set; }
		public bool HideGroup { get; set; }

		[XmlIgnore]
		public string NameAsString { get { return strGroupName ?? ""; } }

		public EntryGroup() { }

		public EntryGroup(string Name) { strGroupName = Name; }

		public override string ToString() { return NameAsString; }
	}
}
