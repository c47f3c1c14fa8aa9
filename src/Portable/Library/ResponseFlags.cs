namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Flags of a response, set from its output and input settings.
	/// </summary>
	[System.Flags]
	public enum ResponseFlags {
		None = 0,
		Output = 1,
		Input = 2,
	}
}
