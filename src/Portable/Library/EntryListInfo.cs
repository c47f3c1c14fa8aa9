namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// An entry shown in the entry list, with its last known position (from 1) there.
	/// </summary>
	public class EntryListInfo {
		public int LastKnownBase1 { get; set; }
		public Entry EntryGet { get; set; }

		public EntryListInfo() { }

		public EntryListInfo(int Base1, Entry entry) {
			LastKnownBase1 = Base1;
			EntryGet = entry;
		}
	}
}
