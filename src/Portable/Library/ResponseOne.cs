namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Undo details of one response: the response in the list that was edited.
	/// </summary>
	public class ResponseOne {
		public Response ResponseReal { get; set; }

		public ResponseOne() { }

		public ResponseOne(Response ResponseReal) { this.ResponseReal = ResponseReal; }
	}
}
