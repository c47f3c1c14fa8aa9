namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Delegate for events raised when a filter is updated.
	/// </summary>
	public delegate void EventHandlerFilterUpdated(object sender, EventArgsFilterUpdated e);
}
