using System;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Event data telling what changed in a filter.
	/// </summary>
	public class EventArgsFilterUpdated : EventArgs {
		public FilterWhatChanged fcw { get; set; }

		public EventArgsFilterUpdated() { }

		public EventArgsFilterUpdated(FilterWhatChanged fcw) { this.fcw = fcw; }
	}
}
