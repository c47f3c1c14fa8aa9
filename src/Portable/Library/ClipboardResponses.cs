namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Responses copied to the clipboard, with the name of the entry they came from.
	/// </summary>
	public class ClipboardResponses {
		public string EntryName { get; set; }
		public ResponseCollection rc { get; set; }

		public ClipboardResponses() { }

		public ClipboardResponses(string EntryName, ResponseCollection rc) {
			this.EntryName = EntryName;
			this.rc = rc;
		}
	}
}
