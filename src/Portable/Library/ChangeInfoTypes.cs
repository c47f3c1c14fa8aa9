namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Result of matching one name in a rename or paste.
	/// </summary>
	public enum ChangeInfoTypes {
		None,
		OK,
		NewMissing,
		Duplicate,
		Conflict,
	}
}
