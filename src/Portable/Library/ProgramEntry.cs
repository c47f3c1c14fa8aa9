using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A program entry: the begin or end of a block of questions asked in random order.
	/// </summary>
	public class ProgramEntry : Entry {
		public ProgramEntryTypes ProgramEntryType { get; set; }
		public string RandomName { get; set; }

		[XmlIgnore]
		public override EntryTypes EntryType { get { return EntryTypes.Program; } }

		public ProgramEntry() { }
	}
}
