using System;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Event data naming the entry that changed.
	/// </summary>
	public class EventArgsEntryChanged : EventArgs {
		public Entry entry { get; set; }

		public EventArgsEntryChanged() { }

		public EventArgsEntryChanged(Entry entry) { this.entry = entry; }
	}
}
