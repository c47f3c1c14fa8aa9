/*
 * Pairs an EntryDataFigures with a flag for whether its text is shown.
 */
namespace VeldaTro.Britenix.Portable.Library {
	public class EntryDataFiguresFilter {
		public EntryDataFigures Edf { get; set; }
		public bool ShowText { get; set; }

		public EntryDataFiguresFilter() { }

		public EntryDataFiguresFilter(EntryDataFigures edfNew, bool ShowTextNew) {
			Edf = edfNew;
			ShowText = ShowTextNew;
		}
	}
}
