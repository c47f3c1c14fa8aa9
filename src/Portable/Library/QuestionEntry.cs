using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A question asked in the interview, with its layout, routing, preselection and the data
	/// columns its answer takes.
	/// </summary>
	public class QuestionEntry : QueVarEntry {
		public LayoutValuesBlock LayoutValues { get; set; }
		public string ValidRangeLow { get; set; }
		public string ValidRangeHigh { get; set; }
		public string strPictureFullPath { get; set; }
		public EntryPreSelectBlock EntryPreSelect { get; set; }
		public RoutingAfterBlock RoutingAfter { get; set; }
		public TextColourBlock Instruct { get; set; }
		public int RecordMaxSecs { get; set; }
		public string StrRandomName { get; set; }
		public AdditionalTextCollection AdditionalTextList { get; set; }
		public string strCodeToEntryName { get; set; }
		public string strProcessRecord { get; set; }
		public bool AnswerLock { get; set; }
		/// <summary>
		/// Column of the answer in CSV data.
		/// </summary>
		public int ColumnCSV { get; set; }
		/// <summary>
		/// Lower-case response text to response number, filled by GetValidResponseTexts.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, int> DictResponseTexts { get; set; }

		[XmlIgnore]
		public override EntryTypes EntryType { get { return EntryTypes.Question; } }
		/// <summary>
		/// Last data column the answer takes.
		/// </summary>
		[XmlIgnore]
		public int DataLocationEnd {
			get {
				if (IndividualLocations && HasOnePlusResponses) {
					int iEnd = DataLocation;
					foreach (Response r in ResponseList)
						if (r is QuestionResponse qr && qr.NeedsDataLocation && qr.DataLocationGet(DataLocation) > iEnd)
							iEnd = qr.DataLocationGet(DataLocation);
					return iEnd;
				}
				return DataLocation + Math.Max(DataWidth, 1) * Math.Max(DataRepeats, 1) - 1;
			}
		}
		/// <summary>
		/// "low&lt;&gt;high" when a valid range is set, else null.
		/// </summary>
		[XmlIgnore]
		public string EntryValidRange {
			get {
				if (ValidRangeLow == null && ValidRangeHigh == null)
					return null;
				return (ValidRangeLow ?? "U") + "<>" + (ValidRangeHigh ?? "U");
			}
		}
		/// <summary>
		/// Position (from 1) of the response that rejects the question, 0 when none.
		/// </summary>
		[XmlIgnore]
		public int RejectResponseBase1 {
			get {
				if (HasOnePlusResponses)
					for (int i = 0; i < ResponseList.Count; i++)
						if (ResponseList[i].RejectEmbedded)
							return i + 1;
				return 0;
			}
		}
		/// <summary>
		/// Index (from 0) of the response set only by a supplemental reject, -1 when none.
		/// </summary>
		[XmlIgnore]
		public int SupplementalRejectNumber {
			get {
				if (HasOnePlusResponses)
					for (int i = 0; i < ResponseList.Count; i++)
						if (ResponseList[i].RejectSupplemental)
							return i;
				return -1;
			}
		}

		public QuestionEntry() { }

		public void CreateLayoutValuesBlock() {
			if (LayoutValues == null)
				LayoutValues = new LayoutValuesBlock();
		}

		/// <summary>
		/// True when no layout value is set; an empty block is dropped.
		/// </summary>
		public bool IsEmptyLayoutValuesBlock() {
			if (LayoutValues != null && LayoutValues.IsEmpty)
				LayoutValues = null;
			return LayoutValues == null;
		}

		/// <summary>
		/// Gives each response an input key: 1…9 then 0 and letters, or plain numbers when all
		/// digits are used.
		/// </summary>
		public void AllocateResponseKeys(bool UseAllDigits) {
			if (ResponseList == null)
				return;
			const string strKeys = "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			for (int i = 0; i < ResponseList.Count; i++) {
				QuestionResponse qr = ResponseList[i] as QuestionResponse;
				if (qr == null)
					continue;
				if (UseAllDigits || i >= strKeys.Length)
					qr.InputKey = (i + 1).ToString();
				else
					qr.InputKey = strKeys[i].ToString();
			}
		}

		public void GetValidResponseTexts() {
			DictResponseTexts = new Dictionary<string, int>();
			if (ResponseList == null)
				return;
			foreach (Response r in ResponseList)
				if (!string.IsNullOrWhiteSpace(r.Text) && !DictResponseTexts.ContainsKey(r.Text.Trim().ToLower()))
					DictResponseTexts.Add(r.Text.Trim().ToLower(), r.ResponseNumber);
		}

		/// <summary>
		/// Data columns for display: "12", "12-15" or "12-15 (x3)".
		/// </summary>
		public string DisplayEntryLocations() {
			if (!HasAnswerInData)
				return "";
			string s = DataLocation.ToString();
			if (DataLocationEnd > DataLocation)
				s += "-" + DataLocationEnd.ToString();
			if (DataRepeats > 1 && !IndividualLocations)
				s += " (x" + DataRepeats.ToString() + ")";
			return s;
		}

		protected override Entry CloneForUndo() {
			QuestionEntry qe = (QuestionEntry)base.CloneForUndo();
			qe.AdditionalTextList = AdditionalTextList?.Clone();
			qe.LayoutValues = LayoutValues?.Clone();
			qe.DictResponseTexts = null;
			return qe;
		}

		/// <summary>
		/// The usual width for the answer type: 6 digits for whole numbers, 8 for decimals, 40
		/// for text, and enough digits for the response numbers of a list.
		/// </summary>
		public void SetDefaultWidth() {
			switch (AnswerType) {
				case AnswerType.Integer: DataWidth = 6; break;
				case AnswerType.Long: DataWidth = 10; break;
				case AnswerType.Number: DataWidth = 8; break;
				case AnswerType.Text: DataWidth = 40; break;
				case AnswerType.Date: DataWidth = 8; break;
				case AnswerType.Time: DataWidth = 6; break;
				case AnswerType.Choices:
				case AnswerType.IntegerStore:
				case AnswerType.Multiple: DataWidth = Math.Max(1, NumberOfResponses().ToString().Length); break;
			}
		}
	}
}
