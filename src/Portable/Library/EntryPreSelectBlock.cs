/*
 * Holds where a question's answer is preselected from. RefersToEntry is worked out from the other
 * values and left out of XML. It is true only when the source is not a constant and an entry name
 * is given.
 */
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Preselects a question's answer from another entry, or from a constant.
	/// </summary>
	public class EntryPreSelectBlock {
		public string SelectFromEntryName { get; set; }
		public bool AutoSelect { get; set; }
		public bool ConstantSelect { get; set; }

		[XmlIgnore]
		public bool RefersToEntry { get { return !ConstantSelect && !string.IsNullOrEmpty(SelectFromEntryName); } }

		/// <summary>
		/// XmlSerializer needs this parameterless constructor to build the block before it sets the
		/// properties.
		/// </summary>
		public EntryPreSelectBlock() { }

		public EntryPreSelectBlock(string SelectFromEntryName, bool AutoSelect, bool ConstantSelect) {
			this.SelectFromEntryName = SelectFromEntryName;
			this.AutoSelect = AutoSelect;
			this.ConstantSelect = ConstantSelect;
		}
	}
}
