namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Where to go after a question or response: an entry name, a page text, close or ineligible.
	/// </summary>
	public class RoutingAfterBlock {
		public RoutingTypes RoutingType { get; set; }
		public string RoutingText { get; set; }

		public RoutingAfterBlock() { }

		public RoutingAfterBlock(RoutingTypes RoutingType, string RoutingText) {
			this.RoutingType = RoutingType;
			this.RoutingText = RoutingText;
		}
	}
}
