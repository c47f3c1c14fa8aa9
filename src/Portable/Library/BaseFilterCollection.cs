using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A list of applied filters, as copied to the clipboard.
	/// </summary>
	public class BaseFilterCollection : List<BaseFilter> {
		public BaseFilterCollection() { }
	}
}
