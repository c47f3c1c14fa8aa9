using System.Collections.Generic;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A grid read from the definition: a header or sub-question with its elements, turned into
	/// plain questions when loaded.
	/// </summary>
	public class GridQuestionEntry : QuestionEntry {
		public List<string> GridInElements { get; set; } = new List<string>();

		[XmlIgnore]
		public override EntryTypes EntryType { get { return EntryTypes.GridQuestion; } }

		public GridQuestionEntry() { }

		protected override Entry CloneForUndo() {
			GridQuestionEntry gqe = (GridQuestionEntry)base.CloneForUndo();
			gqe.GridInElements = new List<string>(GridInElements);
			return gqe;
		}

		/// <summary>
		/// A plain question with this sub-question's settings and a copy of its responses.
		/// </summary>
		public QuestionEntry TurnIntoQuestion() {
			QuestionEntry qe = new QuestionEntry();
			foreach (System.Reflection.PropertyInfo pi in typeof(QuestionEntry).GetProperties())
				if (pi.CanWrite && pi.GetSetMethod() != null)
					pi.SetValue(qe, pi.GetValue(this));
			qe.ResponseList = ResponseList?.Clone();
			return qe;
		}
	}
}
