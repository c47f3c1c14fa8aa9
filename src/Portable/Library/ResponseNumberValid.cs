namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A response number read from data, and whether the entry has it.
	/// </summary>
	public class ResponseNumberValid {
		public int Number { get; set; }
		public ResponseValids ResponseValid { get; set; }

		public ResponseNumberValid() { }

		public ResponseNumberValid(int Number, ResponseValids ResponseValid) {
			this.Number = Number;
			this.ResponseValid = ResponseValid;
		}
	}
}
