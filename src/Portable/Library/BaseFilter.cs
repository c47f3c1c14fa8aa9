using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A filter applied to an entry or response, by the name of the filter entry.
	/// </summary>
	public class BaseFilter {
		public FilterTypes FilterType { get; set; }
		public string BaseName { get; set; }
		/// <summary>
		/// Last known position (from 1) of the named entry, a lookup hint.
		/// </summary>
		[XmlIgnore]
		public int LastBase1 { get; set; }

		public BaseFilter() { }

		public BaseFilter(FilterTypes FilterType, string BaseName) {
			this.FilterType = FilterType;
			this.BaseName = BaseName;
		}

		public BaseFilter Clone() { return (BaseFilter)MemberwiseClone(); }
	}
}
