namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A number with a text.
	/// </summary>
	public class IntString {
		public int Value { get; set; }
		public string StrText { get; set; }

		public IntString() { }

		public IntString(int Value, string StrText) {
			this.Value = Value;
			this.StrText = StrText;
		}

		public override string ToString() { return StrText; }
	}
}
