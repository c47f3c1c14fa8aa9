using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The additional texts of a question or response.
	/// </summary>
	public class AdditionalTextCollection : List<AdditionalText> {
		public AdditionalTextCollection() { }

		public AdditionalTextCollection Clone() {
			AdditionalTextCollection atc = new AdditionalTextCollection();
			foreach (AdditionalText at in this)
				atc.Add(new AdditionalText(at.AddType, at.AddText));
			return atc;
		}
	}
}
