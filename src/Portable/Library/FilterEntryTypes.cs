namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Kind of filter entry.
	/// </summary>
	public enum FilterEntryTypes {
		Filter,
		HasHits,
		Verification,
		VerbatimFilter,
		OnHold,
		Hold,
	}
}
