using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The filters applied to a question or variable, with the base text for its tables.
	/// </summary>
	public class FiltersAppliedBlock {
		public BaseFilterCollection BaseList { get; set; } = new BaseFilterCollection();
		public string BaseText { get; set; }

		[XmlIgnore]
		public int BaseCount { get { return BaseList == null ? 0 : BaseList.Count; } }

		public FiltersAppliedBlock() { }

		public void AddBase(BaseFilter bf) { BaseList.Add(bf); }

		public FiltersAppliedBlock Clone() {
			FiltersAppliedBlock fab = new FiltersAppliedBlock();
			fab.BaseText = BaseText;
			foreach (BaseFilter bf in BaseList)
				fab.BaseList.Add(bf.Clone());
			return fab;
		}
	}
}
