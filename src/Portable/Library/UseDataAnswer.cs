namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Whether an entry change can go on with the data as it is.
	/// </summary>
	public enum UseDataAnswer {
		CanProceed,
		Inconsistent,
		NeedsOpenRawData,
	}
}
