namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Whether a response number is valid for an entry.
	/// </summary>
	public enum ResponseValids {
		Valid,
		Invalid,
	}
}
