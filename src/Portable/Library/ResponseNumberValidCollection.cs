using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The response numbers of one multiple answer.
	/// </summary>
	public class ResponseNumberValidCollection : List<ResponseNumberValid> {
		public ResponseNumberValidCollection() { }
	}
}
