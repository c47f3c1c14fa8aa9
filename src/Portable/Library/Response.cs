using System;
using System.Globalization;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// One response of a question or variable, with its output and input settings.
	/// </summary>
	[XmlInclude(typeof(QuestionResponse)), XmlInclude(typeof(VariableResponse))]
	public class Response {
		public string Text { get; set; }
		public int ResponseNumber { get; set; }
		/// <summary>
		/// The score, NaN when none is given.
		/// </summary>
		public double Score { get; set; } = double.NaN;
		public int RankLevel { get; set; }
		public bool RankBegin { get; set; }
		public bool RankEnd { get; set; }
		public bool ZeroSuppress { get; set; }
		public bool Suppress { get; set; }
		public bool Sum { get; set; }
		public bool Ignore { get; set; }
		public bool PageThrow { get; set; }
		public bool BaseForFollowing { get; set; }
		public bool NoFigures { get; set; }
		public bool PrintOnly { get; set; }
		public bool RejectSupplemental { get; set; }
		public bool RejectEmbedded { get; set; }
		public bool RefuseInput { get; set; }
		public bool SingleOnly { get; set; }
		public bool SuspendInput { get; set; }
		public bool FixedPosition { get; set; }
		public bool IgnoreFilter { get; set; }
		public bool LayoutBlank { get; set; }
		public bool LayoutDash { get; set; }
		public bool LayoutUnderline { get; set; }
		/// <summary>
		/// Column identifier and "+plus+" header read from the front of the text by TidyIdentifier.
		/// </summary>
		public char ColIdentifier { get; set; } = ' ';
		public string StrColPlus { get; set; }

		[XmlIgnore]
		public virtual EntryTypes EntryType { get { return EntryTypes.Unknown; } }
		/// <summary>
		/// Print-only and reject responses take no place in the data.
		/// </summary>
		[XmlIgnore]
		public bool NeedsDataLocation { get { return !PrintOnly && !RejectEmbedded && !RejectSupplemental; } }
		/// <summary>
		/// The score as text, null for none; setting parses it (invariant culture).
		/// </summary>
		[XmlIgnore]
		public string ScoreAsText {
			get { return double.IsNaN(Score) ? null : Score.ToString(NumberFormatInfo.InvariantInfo); }
			set { Score = double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double d) ? d : double.NaN; }
		}
		[XmlIgnore]
		public ResponseFlags FlagsResponse {
			get {
				ResponseFlags rf = ResponseFlags.None;
				if (Suppress || ZeroSuppress || NoFigures || PageThrow || BaseForFollowing || Sum || Ignore || RankBegin || RankEnd || RankLevel > 1 || !double.IsNaN(Score))
					rf |= ResponseFlags.Output;
				if (PrintOnly || RejectEmbedded || RejectSupplemental || RefuseInput || SingleOnly || SuspendInput || FixedPosition || IgnoreFilter)
					rf |= ResponseFlags.Input;
				return rf;
			}
		}

		public Response() { }

		/// <summary>
		/// Text after the last header part: "Header\Text" gives "Text".
		/// </summary>
		public string TextWithoutHeaders() {
			if (Text == null)
				return null;
			int i = Text.LastIndexOf('\\');
			return i < 0 ? Text : Text.Substring(i + 1);
		}

		/// <summary>
		/// Reads a leading "+plus+" header and a leading "(c)" column identifier of the text into
		/// StrColPlus and ColIdentifier; the text stays as it is.
		/// </summary>
		public void TidyIdentifier() {
			SplitIdentifier(out string strPlus, out char cIdentifier);
			StrColPlus = strPlus;
			ColIdentifier = cIdentifier;
		}

		/// <summary>
		/// The text without its "+plus+" header and "(c)" identifier.
		/// </summary>
		public string RemoveIdentifierFromText() { return SplitIdentifier(out string _, out char _); }

		string SplitIdentifier(out string strPlus, out char cIdentifier) {
			string s = Text ?? "";
			strPlus = null;
			cIdentifier = ' ';
			if (s.StartsWith("+")) {
				int e = s.IndexOf('+', 1);
				if (e > 0) {
					strPlus = s.Substring(1, e - 1);
					s = s.Substring(e + 1).TrimStart();
				}
			}
			if (s.Length >= 3 && s[0] == '(' && s[2] == ')') {
				cIdentifier = s[1];
				s = s.Substring(3).TrimStart();
			}
			return s;
		}

		/// <summary>
		/// A variable response with this response's text and output settings; no test yet.
		/// </summary>
		public VariableResponse CloneAsVariableResponse() {
			VariableResponse vr = new VariableResponse();
			vr.Text = Text;
			vr.ResponseNumber = ResponseNumber;
			vr.Score = Score;
			vr.RankLevel = RankLevel;
			vr.RankBegin = RankBegin;
			vr.RankEnd = RankEnd;
			vr.ZeroSuppress = ZeroSuppress;
			vr.Suppress = Suppress;
			vr.Sum = Sum;
			vr.Ignore = Ignore;
			vr.PageThrow = PageThrow;
			vr.BaseForFollowing = BaseForFollowing;
			vr.NoFigures = NoFigures;
			vr.dtc = new DefTestCollection();
			return vr;
		}

		public virtual Response Clone() { return (Response)MemberwiseClone(); }

		public override string ToString() { return Text; }
	}
}
