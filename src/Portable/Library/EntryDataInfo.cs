namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// An entry and its column in the data table.
	/// </summary>
	public class EntryDataInfo {
		public Entry entry { get; set; }
		public int columnInData { get; set; }

		public EntryDataInfo() { }

		public EntryDataInfo(Entry entry, int columnInData) {
			this.entry = entry;
			this.columnInData = columnInData;
		}
	}
}
