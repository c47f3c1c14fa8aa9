/*
 * Holds the entry editor's shared state as plain settable properties with no checks. Nothing here
 * keeps EntryShowing, EliShowing and the typed QeShowing or VeShowing in step.
 */
namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// State of the entry editor: the entry and response showing, the definition being edited
	/// and what the editor allows.
	/// </summary>
	public class EntryUpdateInfoBasic {
		public Entry EntryShowing { get; set; }
		public EntryListInfo EliShowing { get; set; }
		public Response ResponseActive { get; set; }
		public DefTestCollection Dtc { get; set; }
		public DefArithCollection Dac { get; set; }
		public string DefinitionText { get; set; }
		public bool DefinitionUndoDone { get; set; }
		public bool NewThisEntry { get; set; }
		public bool ChangedThisEntry { get; set; }
		public bool InEntryShow { get; set; }
		public bool ForbidNewEntries { get; set; }
		public bool ForbidMoveEntries { get; set; }
		/// <summary>
		/// FilterIsGlobal, FilterIsEntry and FilterIsResponse are independent flags, and this class
		/// does not stop more than one being set.
		/// </summary>
		public bool FilterIsGlobal { get; set; }
		public bool FilterIsEntry { get; set; }
		public bool FilterIsResponse { get; set; }
		public bool UndefinedAsZero { get; set; }
		public string StrNameForEntry { get; set; }
		public string StrNameForFirstTest { get; set; }

		public QuestionEntry QeShowing { get; set; }
		public VariableEntry VeShowing { get; set; }

		/// <summary>
		/// All references start null and every flag starts false.
		/// </summary>
		public EntryUpdateInfoBasic() { }
	}
}
