/*
 * Wraps an Entry with its data column and, when asked, one typed collection for gathering that
 * entry's values. The type checks all read the entry's EntryType or AnswerType. A caller sets
 * ListIsNeeded before MakeValuesList, which allocates only the collection matching the answer type
 * and records its kind in Dilt. ClearValuesList nulls every collection and resets Dilt and both
 * flags.
 */
using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	public class EntryDataFigures {
		public Entry Entry { get; set; }
		public int ColumnInData { get; set; }
		public List<string> StrValues { get; set; }
		/// <summary>
		/// Keyed by response number; created only for Single and Multi entries by MakeValuesList.
		/// </summary>
		public Dictionary<int, double> ResponsesInData { get; set; }
		public Dictionary<int, int> ResponsesToShow { get; set; }
		public List<EntryDataFiguresResponseInfo> EdfriList { get; set; }
		public List<long> LongValues { get; set; }
		public List<double> DoubleValues { get; set; }
		public List<DateTime> DtValues { get; set; }
		public List<string> StrAllTexts { get; set; }
		public DataInfoListType Dilt { get; set; }

		/// <summary>
		/// One-based position: the three-argument constructor stores the given sequence plus one,
		/// so 0 becomes 1; the other constructors leave it 0.
		/// </summary>
		public int SequenceBase1 { get; set; }
		public bool ListIsNeeded { get; set; }
		/// <summary>
		/// MakeValuesList allocates nothing while this is true, and ClearValuesList resets it to
		/// false.
		/// </summary>
		public bool ListIsReady { get; set; }
		public bool HasStats, HasIdentifiers, HasUpperIdentifiers;
		public bool IsSelectedNow { get; set; }

		//------------------------------------------------------------------------------

		public EntryDataFigures() { }

		public EntryDataFigures(Entry entryIn, int ColumnIn) {
			this.Entry = entryIn;
			ColumnInData = ColumnIn;
		}

		public EntryDataFigures(Entry entryIn, int ColumnIn, int SequenceIn) {
			this.Entry = entryIn;
			ColumnInData = ColumnIn;
			SequenceBase1 = SequenceIn + 1;
		}

		//------------------------------------------------------------------------------

		public string Entry_Name {
			get { return Entry.Name; }
		}

		public string Entry_Text {
			get { return Entry.Text; }
		}

		public string Entry_TextInList {
			// Turns multi-line text into one line by replacing each Environment.NewLine with a
			// space, and gives an empty string when the text is null.
			get { return Entry.Text == null ? "" : Entry.Text.Replace(Environment.NewLine, " "); }
		}
		//------------------------------------------------------------------------------

		public bool IsFilter {
			get { return Entry.EntryType == EntryTypes.Filter; }
		}

		public bool IsVariable {
			get { return Entry.EntryType == EntryTypes.Variable; }
		}

		public bool IsQuestion {
			get { return Entry.EntryType == EntryTypes.Question; }
		}

		//------------------------------------------------------------------------------

		public bool IsNumeric {
			get { return Entry.AnswerType == AnswerType.Integer || Entry.AnswerType == AnswerType.Float; }
		}

		public bool IsOrdinary {
			// True for any non-filter entry whose answer type is not Integer or Float, including
			// Date, Time and None.
			get { return !IsFilter && !IsNumeric; }
		}

		//------------------------------------------------------------------------------

		public bool IsCharacter {
			get { return Entry.AnswerType == AnswerType.Character; }
		}

		public bool IsDate {
			get { return Entry.AnswerType == AnswerType.Date; }
		}

		public bool IsFloat {
			get { return Entry.AnswerType == AnswerType.Float; }
		}

		public bool IsInteger {
			get { return Entry.AnswerType == AnswerType.Integer; }
		}

		public bool IsMulti {
			get { return Entry.AnswerType == AnswerType.Multi; }
		}

		public bool IsNone {
			get { return Entry.AnswerType == AnswerType.None; }
		}

		public bool IsSingle {
			get { return Entry.AnswerType == AnswerType.Single; }
		}

		public bool IsTime {
			get { return Entry.AnswerType == AnswerType.Time; }
		}

		public bool IsVerbatim {
			get { return Entry.AnswerType == AnswerType.Verbatim; }
		}


		//------------------------------------------------------------------------------

		public void ClearValuesList() {
			ResponsesInData = null;
			ResponsesToShow = null;
			EdfriList = null;
			LongValues = null;
			DoubleValues = null;
			StrValues = null;
			DtValues = null;
			StrAllTexts = null;
			Dilt = DataInfoListType.None;
			ListIsNeeded = false;
			ListIsReady = false;
		}

		/// <summary>
		/// Runs only when ListIsNeeded is set and ListIsReady is clear; it does not set ListIsReady
		/// itself, so a second call replaces the collection with a new empty one.
		/// </summary>
		public void MakeValuesList() {
			if (ListIsNeeded && !ListIsReady) {
				// Answer types with no branch below, such as None, leave Dilt at None and allocate
				// nothing.
				Dilt = DataInfoListType.None;
				// A Multi entry, for example, gets a new ResponsesInData and Dilt ResponseNumbers,
				// while the other collections keep whatever they already held.
				if (Entry.AnswerType == AnswerType.Single || Entry.AnswerType == AnswerType.Multi) {
					ResponsesInData = new Dictionary<int, double>();
					Dilt = DataInfoListType.ResponseNumbers;
				} else if (Entry.AnswerType == AnswerType.Integer) {
					LongValues = new List<long>();
					Dilt = DataInfoListType.Integers;
				} else if (Entry.AnswerType == AnswerType.Float) {
					DoubleValues = new List<double>();
					Dilt = DataInfoListType.Doubles;
				} else if (Entry.AnswerType == AnswerType.Character || Entry.AnswerType == AnswerType.Verbatim) {
					StrValues = new List<string>();
					Dilt = DataInfoListType.Strings;
				} else if (Entry.AnswerType == AnswerType.Date || Entry.AnswerType == AnswerType.Time) {
					DtValues = new List<DateTime>();
					Dilt = DataInfoListType.DateTimes;
				}
			}
		}
		//------------------------------------------------------------------------------

	}
}
