namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// One entry named in a minimum or maximum.
	/// </summary>
	public class DefArithMMEntry {
		public string EntryName { get; set; }

		public DefArithMMEntry() { }

		public DefArithMMEntry(string EntryName) { this.EntryName = EntryName; }
	}
}
