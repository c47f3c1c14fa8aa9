/*
 * Removes each character that is not a letter, digit or underscore from a sheet name while keeping
 * a caret position in step, and returns the font name Excel-style sheets default to.
 */
using System;
using System.Drawing;
using System.Windows;

namespace VeldaTro.Britenix.Portable.Library {
	public static class ClassSheetName {
		public static bool CorrectSheetName(string strOriginal, out string strNew, ref int whereCaret) {
			strNew = strOriginal;
			bool flagChanged = false;
			while (true) {
				int index = -1;
				for (int ix = 0; ix < strNew.Length; ix++) {
					char c = strNew[ix];
					if ((!Char.IsLetterOrDigit(c)) && (c != '_')) {
						index = ix;
						break;
					}
				}
				if (index < 0)
					return flagChanged;
				// Each pass removes only the first offending character and rescans; the caret
				// moves left only when it sat after it, so "a-b" with caret 3 gives "ab" and caret
				// 2.
				strNew = strNew.Remove(index, 1);
				if (whereCaret > index)
					whereCaret--;
				flagChanged = true;
			}
		}

		public static string GetExcelDefaultFont() {
			Font font = new Font("Aptos", 9);
			// If the created font's name is not Aptos, that family wasn't matched, so Calibri is
			// used.
			if (font.Name != "Aptos")
				font = new Font("Calibri", 9);
			return font.Name;
		}
	}
}
