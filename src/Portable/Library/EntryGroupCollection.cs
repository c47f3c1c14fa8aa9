using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The groups an entry belongs to, or all groups of a project.
	/// </summary>
	public class EntryGroupCollection : List<EntryGroup> {
		public EntryGroupCollection() { }

		/// <summary>
		/// A new list of copies of the groups.
		/// </summary>
		public EntryGroupCollection Clone() {
			EntryGroupCollection egc = new EntryGroupCollection();
			foreach (EntryGroup eg in this)
				egc.Add(new EntryGroup(eg.strGroupName) { GroupColourARGB = eg.GroupColourARGB, HideGroup = eg.HideGroup });
			return egc;
		}
	}
}
