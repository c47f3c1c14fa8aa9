using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A variable worked out from other entries: responses by tests, or a value by arithmetic.
	/// </summary>
	public class VariableEntry : QueVarEntry {
		public bool StoreInData { get; set; }
		/// <summary>
		/// The arithmetic as written ("Y" line); dac is built from it by CheckDefinitionsClass.
		/// </summary>
		public string DefinitionArithSyntax {
			get { return dac != null && dac.Count > 0 ? dac.ToStringQDF() : strSyntax; }
			set { strSyntax = value; dac = value == null ? null : new DefArithCollection(value); }
		}
		private string strSyntax;
		[XmlIgnore]
		public DefArithCollection dac { get; set; }

		[XmlIgnore]
		public override EntryTypes EntryType { get { return EntryTypes.Variable; } }
		[XmlIgnore]
		public override bool HasAnswerInData { get { return StoreInData && base.HasAnswerInData; } }

		public VariableEntry() { AnswerType = AnswerType.Multiple; }

		protected override Entry CloneForUndo() {
			VariableEntry ve = (VariableEntry)base.CloneForUndo();
			ve.dac = dac?.Clone();
			return ve;
		}


		/// <summary>
		/// A question with the same name, text, type and data place; each response becomes a
		/// question response.
		/// </summary>
		public QuestionEntry ConvertToQuestion() {
			QuestionEntry qe = new QuestionEntry();
			qe.Name = Name;
			qe.Text = Text;
			qe.AnswerType = AnswerType;
			qe.DataLocation = DataLocation;
			qe.DataWidth = DataWidth;
			qe.DataRepeats = DataRepeats;
			qe.DecimalPlaces = DecimalPlaces;
			qe.FiltersApplied = FiltersApplied?.Clone();
			qe.EntryGroupCollection = EntryGroupCollection;
			qe.UseForQuota = UseForQuota;
			qe.UseForSample = UseForSample;
			qe.ZeroSuppress = ZeroSuppress;
			qe.PercentCumulative = PercentCumulative;
			if (ResponseList != null) {
				qe.ResponseListMake();
				foreach (Response r in ResponseList) {
					QuestionResponse qr = new QuestionResponse();
					qr.Text = r.Text;
					qr.ResponseNumber = r.ResponseNumber;
					qr.Score = r.Score;
					qr.RankLevel = r.RankLevel;
					qr.Suppress = r.Suppress;
					qr.ZeroSuppress = r.ZeroSuppress;
					qe.ResponseList.Add(qr);
				}
			}
			return qe;
		}
	}
}
