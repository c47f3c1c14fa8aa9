namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// How a base filter applies to an entry or response.
	/// </summary>
	public enum FilterTypes {
		QuestionTrue,
		QuestionFalse,
		ResponseTrue,
		ResponseFalse,
		StandalonePresent,
		BaseSingle,
		BaseSingleSetNegative,
		InputAllowed,
		Entry,
		Filter,
		NotFilter,
		Is,
		IsNot,
		Includes,
		IncludesNot,
		BaseFilter,
		FQuestion,
		FilterResponse,
		Question,
		NotQuestion,
	}
}
