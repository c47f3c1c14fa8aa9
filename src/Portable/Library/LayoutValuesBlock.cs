using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Page layout values of the questionnaire or one question; 0 means not set.
	/// </summary>
	public class LayoutValuesBlock {
		public int ValueQuestWidth { get; set; }
		public int ValueQuestLength { get; set; }
		public int ValueQuestCols { get; set; }
		public int ValueQuestGridWidth { get; set; }
		public int ValueQuestBefore { get; set; }
		public int ValueTabsWidth { get; set; }
		public int ValueTabsLength { get; set; }

		[XmlIgnore]
		public bool IsEmpty {
			get { return ValueQuestWidth == 0 && ValueQuestLength == 0 && ValueQuestCols == 0 && ValueQuestGridWidth == 0 && ValueQuestBefore == 0 && ValueTabsWidth == 0 && ValueTabsLength == 0; }
		}

		public LayoutValuesBlock() { }

		public LayoutValuesBlock Clone() { return (LayoutValuesBlock)MemberwiseClone(); }
	}
}
