namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Whether a definition built in quick tables is a filter or a distinction.
	/// </summary>
	public enum FilterOrDistinction {
		Filter,
		Distinction,
	}
}
