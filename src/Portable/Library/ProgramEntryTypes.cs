namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Kind of program entry: a random block begin or end, or routing.
	/// </summary>
	public enum ProgramEntryTypes {
		Begin,
		End,
		RoutingBefore,
		RoutingAfter,
	}
}
