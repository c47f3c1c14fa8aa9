namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Image index shown for an applied filter.
	/// </summary>
	public enum FiltersAppliedImages {
		Question,
		NotQuestion,
		Response,
		NotResponse,
	}
}
