namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Delegate for events raised when an entry changes.
	/// </summary>
	public delegate void EventHandlerEntryChanged(object sender, EventArgsEntryChanged e);
}
