namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Where an additional text is shown around a question or response.
	/// </summary>
	public enum AdditionalTexts {
		BeforeText,
		BeforeAnswer,
		AfterAnswer,
	}
}
