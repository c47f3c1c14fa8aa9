namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Where the interview goes after an entry or response.
	/// </summary>
	public enum RoutingTypes {
		None,
		EntryName,
		EntryPage,
		Close,
		Ineligible,
		Text,
		RoutingQuestion,
		Go_to_Label,
		Question,
		CloseInterview,
		FilterScript,
		EnteredText,
	}
}
