using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Spreadsheet cell and column names from 1-based numbers and back: column 1 is "A", 27 is
    /// "AA"; cell (3, 5) is "C5".
    /// </summary>
    public static class ExcelCellNames
    {
        public static string GetExcelColumnName(int col)
        {
            string strName = "";
            while (col > 0)
            {
                int rem = (col - 1) % 26;
                strName = (char)('A' + rem) + strName;
                col = (col - 1) / 26;
            }
            return strName;
        }

        public static string GetExcelCellName(int col, int row)
        {
            return GetExcelColumnName(col) + row.ToString();
        }

        /// <summary>
        /// A range such as "B2:D7".
        /// </summary>
        public static string GetExcelRangeName(int colBeg, int rowBeg, int colEnd, int rowEnd)
        {
            return GetExcelCellName(colBeg, rowBeg) + ":" + GetExcelCellName(colEnd, rowEnd);
        }

        /// <summary>
        /// The 1-based column of a cell reference, e.g. 28 for "AB12"; 0 when it has no letters.
        /// </summary>
        public static int ExcelExtractColumnNumber(string strCellName)
        {
            int col = 0;
            foreach (char c in strCellName ?? "")
            {
                if (!char.IsLetter(c))
                    break;
                col = col * 26 + (char.ToUpperInvariant(c) - 'A' + 1);
            }
            return col;
        }
    }
}
