namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// What refers to an entry.
	/// </summary>
	public enum EntryReferenceTypes {
		Filter,
	}
}
