using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// One entry of the project list: the base of questions, variables, filters and program
	/// entries. Serialised as XML for the project file and the clipboard.
	/// </summary>
	[XmlInclude(typeof(QueVarEntry)), XmlInclude(typeof(QuestionEntry)), XmlInclude(typeof(GridQuestionEntry)),
	 XmlInclude(typeof(VariableEntry)), XmlInclude(typeof(FilterEntry)), XmlInclude(typeof(ProgramEntry))]
	public class Entry {
		public string Name { get; set; }
		public string Text { get; set; }
		public virtual AnswerType AnswerType { get; set; }
		public int DataLocation { get; set; }
		public DataLocationPlacements DataLocationPlacement { get; set; }
		public string CSVHeader { get; set; }
		public EntryGroupCollection EntryGroupCollection { get; set; }

		[XmlIgnore]
		public virtual EntryTypes EntryType { get { return EntryTypes.Unknown; } }

		/// <summary>
		/// The answer is one or more responses chosen from the response list.
		/// </summary>
		[XmlIgnore]
		public bool HasResponseFromList {
			get { return AnswerType == AnswerType.Choices || AnswerType == AnswerType.IntegerStore || AnswerType == AnswerType.Multiple; }
		}
		[XmlIgnore]
		public bool HasResponseAsValue {
			get { return AnswerType == AnswerType.Integer || AnswerType == AnswerType.Number || AnswerType == AnswerType.Long || AnswerType == AnswerType.Rank; }
		}
		[XmlIgnore]
		public bool HasResponseAsText {
			get { return AnswerType == AnswerType.Text || AnswerType == AnswerType.EnterHidden || AnswerType == AnswerType.Date || AnswerType == AnswerType.Time; }
		}
		[XmlIgnore]
		public bool IsQuestionOrVariable { get { return this is QueVarEntry; } }
		/// <summary>
		/// System entries (serial, random, dates…) have names starting ZZZ.
		/// </summary>
		[XmlIgnore]
		public bool IsZZZ { get { return Name != null && Name.StartsWith("ZZZ", StringComparison.OrdinalIgnoreCase); } }
		[XmlIgnore]
		public virtual bool HasAnswerInData { get { return false; } }
		[XmlIgnore]
		public bool ExportIsNeeded { get { return IsQuestionOrVariable && AnswerType != AnswerType.Info && AnswerType != AnswerType.Enter && AnswerType != AnswerType.Unknown; } }
		[XmlIgnore]
		public bool HasEntryGroups { get { return EntryGroupCollection != null && EntryGroupCollection.Count > 0; } }
		[XmlIgnore]
		public string NameAndText { get { return Name + " " + Text; } }
		[XmlIgnore]
		public string NameAndTextCL { get { return Name + ": " + Text; } }
		/// <summary>
		/// The text without the entry name in front of it, when the text repeats the name as written
		/// and more follows it.
		/// </summary>
		[XmlIgnore]
		public string TextWithoutName {
			get {
				if (Text == null || string.IsNullOrEmpty(Name) || !Text.StartsWith(Name, StringComparison.Ordinal)
					|| (Text.Length > Name.Length && " .:-".IndexOf(Text[Name.Length]) < 0))
					return Text;
				string rest = Text.Substring(Name.Length).TrimStart(' ', '.', ':', '-');
				return rest.Length > 0 ? rest : Text;
			}
		}

		public Entry() { }

		/// <summary>
		/// The one name an answer type is shown under: the first declared of the names that share
		/// its value, the one the project file is saved with (Enum.ToString may give any of them).
		/// </summary>
		public static string AnswerTypeName(AnswerType at) {
			return FirstDeclaredName(at);
		}

		/// <summary>
		/// The first declared of the names that share an enum value, as AnswerTypeName and the
		/// printed filter types give them.
		/// </summary>
		public static string FirstDeclaredName<T>(T value) where T : Enum {
			return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).First(f => f.GetValue(null).Equals(value)).Name;
		}

		public virtual int NumberOfResponses() { return 0; }

		/// <summary>
		/// The kind of entry for display: Question, Variable, Filter, or the type name.
		/// </summary>
		public string ToStringType() {
			switch (EntryType) {
				case EntryTypes.Question:
					return AllTexts.INF_Entry_Question;
				case EntryTypes.Variable:
					return AllTexts.INF_Entry_Variable;
				case EntryTypes.Filter:
					return AllTexts.INF_Entry_Filter;
				case EntryTypes.Unknown:
					return AllTexts.INF_Entry_Unknown;
			}
			return GetType().Name.Replace("Entry", "");
		}

		/// <summary>
		/// Keeps a copy of the entry as it is now, so an edit of the given part can be undone.
		/// </summary>
		public void KeepForUndo(EntryParts ep) {
			UndoPart = ep;
			UndoCopy = CloneForUndo();
			UndoStored = DateTime.UtcNow;
		}

		/// <summary>
		/// For a set of parts given as a number (e.g. ALL - Lasttest).
		/// </summary>
		public void KeepForUndo(int iParts) { KeepForUndo((EntryParts)iParts); }

		protected virtual Entry CloneForUndo() { return (Entry)MemberwiseClone(); }

		/// <summary>
		/// A copy with its own responses, filters and definitions; the groups stay the
		/// project's.
		/// </summary>
		public virtual Entry Clone() {
			Entry e = CloneForUndo();
			e.UndoCopy = null;
			if (EntryGroupCollection != null) {
				e.EntryGroupCollection = new EntryGroupCollection();
				e.EntryGroupCollection.AddRange(EntryGroupCollection);
			}
			return e;
		}

		public bool UndoAvailable() { return UndoCopy != null; }

		public bool RedoAvailable() { return UndoCopy != null; }

		/// <summary>
		/// The valid range for input messages: "low - high", empty when none.
		/// </summary>
		public string ShowValidRange() {
			QuestionEntry qe = this as QuestionEntry;
			if (qe == null || qe.EntryValidRange == null)
				return "";
			return (qe.ValidRangeLow ?? "") + " - " + (qe.ValidRangeHigh ?? "");
		}

		/// <summary>
		/// What the kept copy would undo, null when nothing is kept. For a part of one response
		/// the details hold that response.
		/// </summary>
		public UpdateDetails UndoPeek() {
			if (UndoCopy == null)
				return null;
			object o = UndoCopy;
			if (EntryPartIsResponseOne(UndoPart) && this is QueVarEntry qve)
				o = new ResponseOne(qve.ResponseThatChanged);
			return new UpdateDetails { EntryPart = UndoPart, AsObject = o, DateTimeStored = UndoStored };
		}

		/// <summary>
		/// After an undo the kept copy holds the edited state, so redo swaps it back.
		/// </summary>
		public UpdateDetails RedoPeek() { return UndoPeek(); }
		[XmlIgnore]
		public EntryParts UndoPart { get; private set; }
		[XmlIgnore]
		public Entry UndoCopy { get; private set; }
		private DateTime UndoStored;

		/// <summary>
		/// True for the parts that belong to one response rather than the whole entry.
		/// </summary>
		public static bool EntryPartIsResponseOne(EntryParts ep) {
			switch (ep) {
				case EntryParts.VELResponseOne:
				case EntryParts.ResponseText:
				case EntryParts.ResponsesText:
				case EntryParts.ResponsesDefinition:
				case EntryParts.VariableFilterUse:
				case EntryParts.Score:
				case EntryParts.RepliesScores:
					return true;
			}
			return false;
		}

		public override string ToString() { return NameAndText; }
	}
}
