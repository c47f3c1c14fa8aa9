namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A text with its colour as ARGB hex, null for the default colour.
	/// </summary>
	public class TextColourBlock {
		public string Text { get; set; }
		public string ARGB { get; set; }

		public TextColourBlock() { }

		public TextColourBlock(string Text, string ARGB) {
			this.Text = Text;
			this.ARGB = ARGB;
		}
	}
}
