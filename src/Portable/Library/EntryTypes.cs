namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Kind of entry in the project list. Other spellings of one kind are aliases.
	/// </summary>
	public enum EntryTypes {
		Unknown,
		Question,
		Variable,
		Filter,
		GridQuestion,
		Program,
		Message,
		Table,
		Group,
		Info,
		Logical,
		Micro,
		Statement,
		Fixed,
		Extra,
		Demographic,
		Procedure,
		QandBlock,
		VisibleGridQuestion,
		Data,
		eTypeText,
		VARIABLE = Variable,
		etDataVariable = Variable,
		Questions = Question,
		BlockQuestion = Question,
		etDataQuestion = Question,
		FilterEntry = Filter,
		etFIlter = Filter,
	}
}
