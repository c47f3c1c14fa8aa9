using System;
using System.Globalization;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// What questions and variables share: responses, data width and repeats, applied filters
	/// and input and output settings.
	/// </summary>
	public class QueVarEntry : Entry {
		public ResponseCollection ResponseList { get; set; }
		public int DataWidth { get; set; }
		public int DataRepeats { get; set; }
		public int DecimalPlaces { get; set; }
		public FiltersAppliedBlock FiltersApplied { get; set; }
		public bool IndividualLocations { get; set; }
		public bool UseForQuota { get; set; }
		public bool UseForSample { get; set; }
		public bool BlankAllowed { get; set; }
		public bool SuspendInput { get; set; }
		public bool IgnoreCase { get; set; }
		public bool CaseLower { get; set; }
		public bool CaseUpper { get; set; }
		public bool MoveOnFull { get; set; }
		public bool ZeroStart { get; set; }
		public bool RandomizeResponses { get; set; }
		public bool UndefinedAsZero { get; set; }
		public bool AllowForward { get; set; }
		public bool ZeroSuppress { get; set; }
		public bool PercentCumulative { get; set; }
		/// <summary>
		/// The response last edited, so undo can go back to it.
		/// </summary>
		[XmlIgnore]
		public Response ResponseThatChanged { get; set; }

		[XmlIgnore]
		public bool HasOnePlusResponses { get { return ResponseList != null && ResponseList.Count > 0; } }
		[XmlIgnore]
		public bool HasFiltersApplied { get { return FiltersApplied != null && FiltersApplied.BaseCount > 0; } }
		/// <summary>
		/// Some applied filter works on the whole entry rather than on responses.
		/// </summary>
		[XmlIgnore]
		public bool HasEntryFiltersApplied {
			get {
				if (!HasFiltersApplied)
					return false;
				foreach (BaseFilter bf in FiltersApplied.BaseList)
					if (bf.FilterType != FilterTypes.ResponseTrue && bf.FilterType != FilterTypes.ResponseFalse)
						return true;
				return false;
			}
		}
		[XmlIgnore]
		public override bool HasAnswerInData {
			get { return AnswerType != AnswerType.Info && AnswerType != AnswerType.Enter && AnswerType != AnswerType.Unknown; }
		}
		/// <summary>
		/// Format string for values: "0" or "0.00" for two decimal places.
		/// </summary>
		[XmlIgnore]
		public string FormatForDisplay { get { return DecimalPlaces > 0 ? "0." + new string('0', DecimalPlaces) : "0"; } }
		[XmlIgnore]
		public InputFlags FlagsInputQV {
			get {
				InputFlags f = InputFlags.None;
				if (CaseLower)
					f |= InputFlags.CaseLower;
				if (CaseUpper)
					f |= InputFlags.CaseUpper;
				if (BlankAllowed)
					f |= InputFlags.BlankAllowed;
				if (SuspendInput || UseForSample || UseForQuota || MoveOnFull || RandomizeResponses || (this is QuestionEntry qe && qe.AnswerLock))
					f |= (InputFlags)8;
				return f;
			}
		}
		[XmlIgnore]
		public AnalysisFlags FlagsAnalysisQV {
			get { return (AnalysisFlags)((ZeroSuppress ? 1 : 0) | (PercentCumulative ? 2 : 0)); }
		}

		public QueVarEntry() { }

		protected override Entry CloneForUndo() {
			QueVarEntry qve = (QueVarEntry)base.CloneForUndo();
			qve.ResponseList = ResponseList?.Clone();
			qve.FiltersApplied = FiltersApplied?.Clone();
			return qve;
		}

		/// <summary>
		/// Checks an answer against the answer type and, for questions, the valid range.
		/// </summary>
		public DataLogItemTypes IsValidValue(string strValue) {
			if (string.IsNullOrWhiteSpace(strValue))
				return BlankAllowed ? DataLogItemTypes.Okay : DataLogItemTypes.NoItem;
			if (!HasResponseAsValue && AnswerType != AnswerType.Date && AnswerType != AnswerType.Time)
				return DataLogItemTypes.Okay;
			if (!double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
				return DataLogItemTypes.ContextErrorFormatted;
			QuestionEntry qe = this as QuestionEntry;
			if (qe != null) {
				if (qe.ValidRangeLow != null && double.TryParse(qe.ValidRangeLow, NumberStyles.Float, CultureInfo.InvariantCulture, out double dLow) && d < dLow)
					return DataLogItemTypes.OutofRange;
				if (qe.ValidRangeHigh != null && double.TryParse(qe.ValidRangeHigh, NumberStyles.Float, CultureInfo.InvariantCulture, out double dHigh) && d > dHigh)
					return DataLogItemTypes.OutofRange;
			}
			return DataLogItemTypes.Okay;
		}

		/// <summary>
		/// Narrowest width for the classic script: the digits of the highest response number
		/// for lists, else 1.
		/// </summary>
		public int GetMinWidthClassic() {
			return HasResponseFromList && ResponseList != null ? Math.Max(1, ResponseList.HighestResponseNumber.ToString().Length) : 1;
		}

		/// <summary>
		/// Widest width allowed: 18 digits for values, 250 characters otherwise.
		/// </summary>
		public int GetMaxWidthForSetting() { return HasResponseAsValue ? 18 : 250; }

		/// <summary>
		/// A multiple answer repeats at most once per response.
		/// </summary>
		public int GetMaxRepeatsClassic() { return Math.Max(1, NumberOfResponses()); }

		public void ResponseListMake() {
			if (ResponseList == null)
				ResponseList = new ResponseCollection();
		}

		public override int NumberOfResponses() { return ResponseList == null ? 0 : ResponseList.Count; }

		public int ResponseFindIndexOf(Response r) { return ResponseList == null || r == null ? -1 : ResponseList.IndexOf(r); }

		/// <summary>
		/// Numbers the responses 1, 2, 3… in list order.
		/// </summary>
		public void AllocateResponseNumbers() {
			if (ResponseList == null)
				return;
			for (int i = 0; i < ResponseList.Count; i++)
				ResponseList[i].ResponseNumber = i + 1;
		}
	}
}
