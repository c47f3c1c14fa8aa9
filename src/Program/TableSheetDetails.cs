/*
 * Holds one worksheet's OpenXML building state: the worksheet, its sheet data and hyperlinks, the
 * rows created so far, a row count, an extra-type marker and the sheet's full name.
 */
using System.Collections.Generic;

namespace VeldaTro.Britenix.Program
{
    using Library = VeldaTro.Britenix.Portable.Library;

    #region TableSheetDetails

    public class TableSheetDetails
    {
        public DocumentFormat.OpenXml.Spreadsheet.Worksheet Worksheet { get; set; }

        public DocumentFormat.OpenXml.Spreadsheet.SheetData SheetData { get; set; }

        public DocumentFormat.OpenXml.Spreadsheet.Hyperlinks Hyperlinks { get; set; }

        public List<DocumentFormat.OpenXml.Spreadsheet.Row> ListOfRowsSoFar { get; set; }

        /// <summary>
        /// Set separately from ListOfRowsSoFar; nothing in this class keeps the two in step.
        /// </summary>
        public int RowsSoFar { get; set; }

        public Library.TableSpreadExtraType Tset { get; set; }

        public string StrFullSheetName { get; set; }
    }

    #endregion
}
