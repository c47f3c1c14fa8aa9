namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// How a base filter applies to an entry or response. Names other parts of the code use for the same kind are
	/// aliases of one value.
	/// </summary>
	public enum FilterTypes {
		QuestionTrue,
		QuestionFalse,
		ResponseTrue,
		ResponseFalse,
		StandalonePresent,
		BaseSingle,
		BaseSingleSetNegative,
		Filter,
		NotFilter,
		BaseFilter,
		// the entry window's filters, its filter list's labels and a filter entry dropped on that list
		Question = QuestionTrue,
		Is = QuestionTrue,
		FQuestion = QuestionTrue,
		NotQuestion = QuestionFalse,
		IsNot = QuestionFalse,
		Includes = ResponseTrue,
		IncludesNot = ResponseFalse,
		// a response's own filter: read from .qdf, shown and set in the response input tool, listed in its settings
		InputAllowed = StandalonePresent,
		Entry = StandalonePresent,
		FilterResponse = StandalonePresent,
	}
}
