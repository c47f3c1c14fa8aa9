namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A text shown before the question text, before or after the answer.
	/// </summary>
	public class AdditionalText {
		public AdditionalTexts AddType { get; set; }
		public string AddText { get; set; }

		public AdditionalText() { }

		public AdditionalText(AdditionalTexts AddType, string AddText) {
			this.AddType = AddType;
			this.AddText = AddText;
		}
	}
}
