namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Kind of an item in an arithmetic definition.
	/// </summary>
	public enum DefArithTypes {
		Number,
		VariableEntry,
		Question,
		NetResponses,
		NetResponsesMin,
		NetResponsesMax,
		count,
		score,
		Min,
		Max,
		Operator,
	}
}
