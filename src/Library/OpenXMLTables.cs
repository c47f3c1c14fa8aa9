using System;
using System.Collections.Specialized;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Portable.Library;
using static VeldaTro.Britenix.Portable.Library.ExcelCellNames;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Writes tables to a workbook: the contents sheet, the table sheets (one per table, or one
    /// shared sheet), their layout, titles, header and footer. Column 1 of a table sheet holds the
    /// hidden row code (TB, RW, PV …) as a shared string; the table starts in column 2.
    /// </summary>
    public static class OpenXMLTables
    {
        private const string ContentsSheetName = "Contents";

        /// <summary>
        /// Puts the row codes written to column 1 into the shared string table and keeps their
        /// indices.
        /// </summary>
        public static void SharedStringsAddFixed(ExcelTableInfo Xti)
        {
            Xti.SharedStringJH = SharedStringIndex(Xti, "JH");
            Xti.SharedStringJF = SharedStringIndex(Xti, "JF");
            Xti.SharedStringTB = SharedStringIndex(Xti, "TB");
            Xti.SharedStringTE = SharedStringIndex(Xti, "TE");
            Xti.SharedStringIT = SharedStringIndex(Xti, "IT");
            Xti.SharedStringVT = SharedStringIndex(Xti, "VT");
            Xti.SharedStringHT = SharedStringIndex(Xti, "HT");
            Xti.SharedStringBT = SharedStringIndex(Xti, "BT");
            Xti.SharedStringFT = SharedStringIndex(Xti, "FT");
            Xti.SharedStringCF = SharedStringIndex(Xti, "CF");
            Xti.SharedStringCJ = SharedStringIndex(Xti, "CJ");
            Xti.SharedStringCI = SharedStringIndex(Xti, "CI");
            Xti.SharedStringCH = SharedStringIndex(Xti, "CH");
            Xti.SharedStringCL = SharedStringIndex(Xti, "CL");
            Xti.SharedStringCT = SharedStringIndex(Xti, "CT");
            Xti.SharedStringCM = SharedStringIndex(Xti, "CM");
            Xti.SharedStringRI = SharedStringIndex(Xti, "RI");
            Xti.SharedStringRH = SharedStringIndex(Xti, "RH");
            Xti.SharedStringRU = SharedStringIndex(Xti, "RU");
            Xti.SharedStringRE = SharedStringIndex(Xti, "RE");
            Xti.SharedStringRT = SharedStringIndex(Xti, "RT");
            Xti.SharedStringRW = SharedStringIndex(Xti, "RW");
            Xti.SharedStringRS = SharedStringIndex(Xti, "RS");
            Xti.SharedStringPV = SharedStringIndex(Xti, "PV");
            Xti.SharedStringPH = SharedStringIndex(Xti, "PH");
            Xti.SharedStringMK = SharedStringIndex(Xti, "MK");
            Xti.SharedStringBL = SharedStringIndex(Xti, "BL");
            Xti.SharedStringIN = SharedStringIndex(Xti, "IN");
        }

        /// <summary>
        /// The index of a text in the shared string table, adding it once.
        /// </summary>
        private static int SharedStringIndex(ExcelTableInfo Xti, string strText)
        {
            if (!Xti.SharedStrings.TryGetValue(strText, out int index))
            {
                Xti.Sst.AppendChild(new SharedStringItem(new Text(strText) { Space = SpaceProcessingModeValues.Preserve }));
                index = Xti.SharedStrings.Count;
                Xti.SharedStrings.Add(strText, index);
                Xti.Sst.Count = (uint)(index + 1);
                Xti.Sst.UniqueCount = (uint)(index + 1);
            }
            return index;
        }

        /// <summary>
        /// A cell holding the text as a shared string. The font is the one the cell's style uses;
        /// it is not part of the cell.
        /// </summary>
        public static Cell MakeCellWithShared(ExcelTableInfo Xti, int Col, int Row, string strText, ExcelCellFontStyle ecfs)
        {
            return OpenXMLHandling.MakeCellShared(Col, Row, SharedStringIndex(Xti, strText ?? ""));
        }

        /// <summary>
        /// A text cell with the figure and, in the marker font, its significance marker.
        /// </summary>
        public static Cell MakeCellWithMarkers(ExcelTableInfo Xti, SpreadOptionsSettings Sos, int Col, int Row, string strText, string strMarkers)
        {
            ExcelCellFontStyle ecfs = Xti.Tsi.EcfsFontColumnMarker;
            RunProperties rp = new RunProperties();
            if (Sos.MarkerBold)
                rp.Append(new Bold());
            if (Sos.MarkerItalic)
                rp.Append(new Italic());
            rp.Append(new FontSize { Val = Sos.SizeMarker });
            if (!string.IsNullOrEmpty(Sos.StrFontColourMarker))
                rp.Append(new Color { Rgb = Sos.StrFontColourMarker });
            rp.Append(new RunFont { Val = ecfs != null ? ecfs.StrFontName : Sos.StrFontToUse });
            InlineString inl = new InlineString(
                new Run(new Text(strText) { Space = SpaceProcessingModeValues.Preserve }),
                new Run(rp, new Text(strMarkers) { Space = SpaceProcessingModeValues.Preserve }));
            return new Cell(inl) { CellReference = GetExcelCellName(Col, Row), DataType = CellValues.InlineString };
        }

        /// <summary>
        /// Adds the next row of the sheet, with its row code in column 1.
        /// </summary>
        public static Row NewRow(ExcelTableInfo Xti, string strCode)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            if (!string.IsNullOrEmpty(strCode))
                r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, SharedStringIndex(Xti, strCode.Length > 2 ? strCode.Substring(0, 2) : strCode)));
            return r;
        }

        public static void BlankRow(ExcelTableInfo Xti)
        {
            NewRow(Xti, "BL");
        }

        public static void BlankRowHeight(ExcelTableInfo Xti, double height)
        {
            Row r = NewRow(Xti, "BL");
            r.Height = height;
            r.CustomHeight = true;
        }

        /// <summary>
        /// Forgets the sizes and titles of the last table. Borders and the freeze row are kept,
        /// as they build up over a shared sheet.
        /// </summary>
        public static void ClearTableSettings(ExcelTableInfo Xti)
        {
            Xti.ColumnsInTable = 0;
            Xti.ColumnsTotal = 0;
            Xti.RightBorders = new System.Collections.Generic.List<int>();
            Xti.RightMostBorder = 0;
            Xti.StrRowTitle = "";
            Xti.StrColTitle = "";
            Xti.StrBaseTitle = "";
            Xti.StrExtraTitle = "";
        }

        // Sheets

        /// <summary>
        /// A sheet name the workbook accepts: no []:*?/\ characters, at most 31 long and not used
        /// yet (a number is added to repeats).
        /// </summary>
        private static string UniqueSheetName(ExcelTableInfo Xti, string strName)
        {
            string strClean = new string((strName ?? "").Where(c => "[]:*?/\\".IndexOf(c) < 0).ToArray()).Trim('\'');
            if (strClean.Length == 0)
                strClean = "Sheet";
            if (strClean.Length > 31)
                strClean = strClean.Substring(0, 31);
            Sheets sheets = Xti.XlDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>();
            string strTry = strClean;
            for (int n = 2; sheets.Elements<Sheet>().Any(s => string.Equals(s.Name, strTry, StringComparison.OrdinalIgnoreCase)); n++)
            {
                string strAdd = "_" + n;
                strTry = (strClean.Length + strAdd.Length > 31 ? strClean.Substring(0, 31 - strAdd.Length) : strClean) + strAdd;
            }
            return strTry;
        }

        private static void NewTableSheet(ExcelTableInfo Xti, string strSheetName)
        {
            string strName = UniqueSheetName(Xti, strSheetName);
            WorksheetPart wsp = OpenXMLHandling.CreateExcelSheet(Xti.XlDocument, strName, true, out int sheetNumber);
            Xti.XlSheetPart = wsp;
            Xti.XlWorksheet = wsp.Worksheet;
            Xti.XlSheetData = wsp.Worksheet.GetFirstChild<SheetData>();
            Xti.XlHyperlinks = null;
            Xti.SheetNumberTable = sheetNumber;
            Xti.StrSheetName = strName;
            Xti.RowsSoFar = 0;
            Xti.RowsToFreeze = 0;
            Xti.ListOfRows = new System.Collections.Generic.List<Row>();
        }

        /// <summary>
        /// Starts the sheet of one table, with its layout and header; the header text is also
        /// written at its top when wanted on every sheet.
        /// </summary>
        public static void MakeTableSheet(ExcelTableInfo Xti, string strSheetName, TablesDetailsClassic tdc)
        {
            NewTableSheet(Xti, strSheetName);
            Xti.SingleSheetInUse = false;
            TableLayoutBasics(Xti, tdc);
            TableHeaderFooter(Xti, tdc);
            if (tdc.Tdg.Sos.HeaderOnEverySheet && !string.IsNullOrWhiteSpace(Xti.StrHeader))
            {
                HeaderToExcel(Xti);
                BlankRowHeight(Xti, 8);
            }
        }

        /// <summary>
        /// Starts a sheet shared by several tables; the caller adds its layout.
        /// </summary>
        public static void MakeTableSheetSingle(ExcelTableInfo Xti, string strSheetName, TablesDetailsClassic tdc)
        {
            NewTableSheet(Xti, strSheetName);
            Xti.XlSheetPartSingle = Xti.XlSheetPart;
            Xti.SingleSheetInUse = true;
        }

        /// <summary>
        /// Column widths from the RLW and CLW formats: the code column is hidden, the label column
        /// is RLW wide and every figure column CLW.
        /// </summary>
        public static void TableLayoutBasics(ExcelTableInfo Xti, TablesDetailsClassic tdc)
        {
            Xti.FormatRLW = (int)tdc.Tdg.Sos.RowLabelWidth;
            Xti.FormatCLW = (int)tdc.Tdg.Sos.ColumnWidth;
            if (Xti.FormatRLW <= 0)
                Xti.FormatRLW = 30;
            if (Xti.FormatCLW <= 0)
                Xti.FormatCLW = 9;
            Columns cols = new Columns(
                new Column { Min = 1, Max = 1, Width = 3, CustomWidth = true, Hidden = true },
                new Column { Min = 2, Max = 2, Width = Xti.FormatRLW, CustomWidth = true },
                new Column { Min = 3, Max = 16384, Width = Xti.FormatCLW, CustomWidth = true });
            Xti.XlWorksheet.InsertBefore(cols, Xti.XlSheetData);
        }

        /// <summary>
        /// The printed page header and footer of the sheet, from the JH and JF texts.
        /// </summary>
        public static void TableHeaderFooter(ExcelTableInfo Xti, TablesDetailsClassic tdc)
        {
            HeaderFooter hf = new HeaderFooter();
            if (!string.IsNullOrWhiteSpace(Xti.StrHeader))
                hf.Append(new OddHeader("&L" + PrintText(Xti.StrHeader)));
            if (!string.IsNullOrWhiteSpace(Xti.StrFooter))
                hf.Append(new OddFooter("&L" + PrintText(Xti.StrFooter)));
            if (hf.HasChildren)
                Xti.XlWorksheet.Append(hf);
        }

        private static string PrintText(string str)
        {
            return str.Replace("&", "&&").Replace("<br>", "\n");
        }

        private static void TextRow(ExcelTableInfo Xti, string strCode, string strText, int styleIndex)
        {
            Row r = NewRow(Xti, strCode);
            Cell c = MakeCellWithShared(Xti, 2, Xti.RowsSoFar, (strText ?? "").Replace("<br>", Environment.NewLine), null);
            c.StyleIndex = (uint)styleIndex;
            r.AppendChild(c);
        }

        public static void HeaderToExcel(ExcelTableInfo Xti)
        {
            TextRow(Xti, "JH", Xti.StrHeader, Xti.Tsi.IndexStyleHeader);
        }

        public static void FooterToExcel(ExcelTableInfo Xti)
        {
            TextRow(Xti, "JF", Xti.StrFooter, Xti.Tsi.IndexStyleFooter);
        }

        /// <summary>
        /// The table's name row; the name links back to the contents sheet unless that is hidden.
        /// With noCode the row gets no row code.
        /// </summary>
        public static void TableNameToExcel(ExcelTableInfo Xti, bool noCode, bool hideContentsLink, TableSpreadExtraType tset)
        {
            Row r = noCode ? NewRow(Xti, null) : NewRow(Xti, "TB");
            Cell c = MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Xti.StrTableName, Xti.Tsi.EcfsFontTableNum);
            c.StyleIndex = (uint)Xti.Tsi.IndexStyleTB;
            r.AppendChild(c);
            if (!hideContentsLink && Xti.HasContents)
                Xti.XlHyperlinks = AddHyperlink(Xti.XlWorksheet, Xti.XlHyperlinks, c.CellReference, SheetRef(Xti.StrContentsSheetName, "A1"), Xti.StrContentsSheetName);
        }

        public static void InfoRow(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row r = NewRow(Xti, "IN");
            for (int j = 1; j < Sc.Count; j++)
            {
                if (string.IsNullOrWhiteSpace(Sc[j]))
                    continue;
                Cell c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, Sc[j].Trim('"'));
                c.StyleIndex = (uint)Xti.Tsi.IndexStyleFooter;
                r.AppendChild(c);
            }
        }

        public static void IdentifierTitle(ExcelTableInfo Xti, string strText, SpreadOptionsSettings Sos)
        {
            TextRow(Xti, "IT", strText, Xti.Tsi.IndexStyleHT);
        }

        public static void VerticalTitle(ExcelTableInfo Xti, string strText, SpreadOptionsSettings Sos)
        {
            TextRow(Xti, "VT", strText, Xti.Tsi.IndexStyleVT);
        }

        public static void HorizontalTitle(ExcelTableInfo Xti, string strText, SpreadOptionsSettings Sos)
        {
            TextRow(Xti, "HT", strText, Xti.Tsi.IndexStyleHT);
        }

        public static void BaseTitle(ExcelTableInfo Xti, string strText, SpreadOptionsSettings Sos)
        {
            TextRow(Xti, "BT", strText, Xti.Tsi.IndexStyleBT);
        }

        public static void FootnoteTitle(ExcelTableInfo Xti, string strText, SpreadOptionsSettings Sos)
        {
            TextRow(Xti, "FT", strText, Xti.Tsi.IndexStyleFT);
        }

        /// <summary>
        /// Height in points that the text needs when wrapped over the given width (in characters
        /// of the default font, as column widths are).
        /// </summary>
        public static double MeasureTextHeight(ExcelTableInfo Xti, string strText, ExcelCellFontStyle ecfs, int widthChars, int numCols)
        {
            if (string.IsNullOrEmpty(strText))
                return 0;
            System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
            if (ecfs.FontIsBold)
                fs |= System.Drawing.FontStyle.Bold;
            if (ecfs.FontIsItalic)
                fs |= System.Drawing.FontStyle.Italic;
            using (System.Drawing.Font font = new System.Drawing.Font(ecfs.StrFontName, ecfs.FontPointSize, fs))
            {
                // 7 pixels per character plus 5 pixels padding per column, at 96 dpi.
                int widthPixels = Math.Max(1, widthChars * 7 + numCols * 5);
                System.Drawing.SizeF size = Xti.GraphicsMeasure.MeasureString(strText, font, widthPixels);
                return size.Height * 72.0 / 96.0;
            }
        }

        /// <summary>
        /// The frozen view of a table sheet: the view starts at column firstCol, and the first
        /// colsFrozen columns and rowsFrozen rows stay in place.
        /// </summary>
        public static SheetView MakeFreezeSheetView(ExcelTableInfo Xti, int firstCol, int colsFrozen, int rowsFrozen, TableSpreadExtraType tset)
        {
            SheetView sv = new SheetView { WorkbookViewId = 0, TopLeftCell = GetExcelCellName(firstCol, 1) };
            if (colsFrozen > 0 || rowsFrozen > 0)
            {
                string strTopLeft = GetExcelCellName(colsFrozen + 1, rowsFrozen + 1);
                Pane pane = new Pane { TopLeftCell = strTopLeft, State = PaneStateValues.Frozen };
                if (colsFrozen > 0)
                    pane.HorizontalSplit = colsFrozen;
                if (rowsFrozen > 0)
                    pane.VerticalSplit = rowsFrozen;
                pane.ActivePane = colsFrozen > 0 && rowsFrozen > 0 ? PaneValues.BottomRight : (rowsFrozen > 0 ? PaneValues.BottomLeft : PaneValues.TopRight);
                sv.Append(pane);
                sv.Append(new Selection { Pane = pane.ActivePane, ActiveCell = strTopLeft, SequenceOfReferences = new ListValue<StringValue> { InnerText = strTopLeft } });
            }
            return sv;
        }

        // Contents sheet

        private static string SheetRef(string strSheet, string strCell)
        {
            return "'" + strSheet.Replace("'", "''") + "'!" + strCell;
        }

        /// <summary>
        /// Adds an internal link to the sheet's hyperlink list, making the list when the sheet has
        /// none. The list goes after the sheet data and merged cells, before the page header and
        /// footer.
        /// </summary>
        private static Hyperlinks AddHyperlink(Worksheet ws, Hyperlinks hl, string strCell, string strLocation, string strDisplay)
        {
            if (hl == null || hl.Parent == null)
                hl = ws.GetFirstChild<Hyperlinks>() ?? hl;
            if (hl == null || hl.Parent == null)
            {
                hl = hl ?? new Hyperlinks();
                OpenXmlElement after = (OpenXmlElement)ws.GetFirstChild<MergeCells>() ?? ws.GetFirstChild<SheetData>();
                ws.InsertAfter(hl, after);
            }
            hl.Append(new Hyperlink { Reference = strCell, Location = strLocation, Display = strDisplay });
            return hl;
        }

        /// <summary>
        /// The first sheet: one row per table with a link to it and its titles.
        /// </summary>
        public static void MakeContentsSheet(ExcelTableInfo Xti, TablesDetailsClassic tdc)
        {
            Xti.StrContentsSheetName = UniqueSheetName(Xti, ContentsSheetName);
            WorksheetPart wsp = OpenXMLHandling.CreateExcelSheet(Xti.XlDocument, Xti.StrContentsSheetName, true, out int sheetNumber);
            Xti.XlContentsSheetPart = wsp;
            Xti.XlContentsWorksheet = wsp.Worksheet;
            Xti.XlContentsSheetData = wsp.Worksheet.GetFirstChild<SheetData>();
            Xti.SheetNumberContents = sheetNumber;
            Xti.HasContents = true;
            Xti.ContentsRowsSoFar = 0;
            double widthTable = Math.Max(12, tdc.Tdg.Sos.ColumnWidth);
            Xti.XlContentsWorksheet.InsertBefore(new Columns(
                new Column { Min = 1, Max = 1, Width = widthTable, CustomWidth = true },
                new Column { Min = 2, Max = 5, Width = Math.Max(30, tdc.Tdg.Sos.RowLabelWidth), CustomWidth = true }), Xti.XlContentsSheetData);
            Row r = ContentsNewRow(Xti);
            string[] strHeads = { AllTexts.INF_Table_Table, AllTexts.INF_Table_Rows, AllTexts.INF_Table_Columns, AllTexts.INF_Table_Base, AllTexts.INF_Settings_Extra };
            for (int j = 0; j < strHeads.Length; j++)
                r.AppendChild(ContentsCell(Xti, j + 1, strHeads[j], Xti.Tsi.IndexStyleCONH));
            Xti.ContentsHeaderRow = Xti.ContentsRowsSoFar;
        }

        private static Row ContentsNewRow(ExcelTableInfo Xti)
        {
            Row r = new Row { RowIndex = (uint)(++Xti.ContentsRowsSoFar) };
            Xti.XlContentsSheetData.AppendChild(r);
            return r;
        }

        private static Cell ContentsCell(ExcelTableInfo Xti, int col, string strText, int styleIndex)
        {
            Cell c = MakeCellWithShared(Xti, col, Xti.ContentsRowsSoFar, strText, null);
            c.StyleIndex = (uint)styleIndex;
            return c;
        }

        /// <summary>
        /// A header line in the contents; with a shared sheet the sheet name comes first.
        /// </summary>
        public static void HeaderToContents(ExcelTableInfo Xti, bool singleSheet, string strSheetName)
        {
            if (!Xti.HasContents)
                return;
            string strText = singleSheet && !string.IsNullOrWhiteSpace(strSheetName) ? strSheetName : null;
            if (!string.IsNullOrWhiteSpace(Xti.StrHeader))
                strText = strText == null ? Xti.StrHeader : strText + ": " + Xti.StrHeader;
            if (strText == null)
                return;
            Row r = ContentsNewRow(Xti);
            r.AppendChild(ContentsCell(Xti, 1, strText.Replace("<br>", " "), Xti.Tsi.IndexStyleHeader));
        }

        /// <summary>
        /// The contents line of a table: its name linking to the table, then the row, column,
        /// base and extra titles.
        /// </summary>
        public static void ContentsRowOut(ExcelTableInfo Xti, string strAddress, string strRowTitle, string strColTitle, string strBaseTitle, string strExtraTitle)
        {
            if (!Xti.HasContents)
                return;
            Row r = ContentsNewRow(Xti);
            Cell c = ContentsCell(Xti, 1, Xti.StrTableName, Xti.Tsi.IndexStyleCONT);
            r.AppendChild(c);
            if (strAddress != null)
                Xti.XlContentsHyperlinks = AddHyperlink(Xti.XlContentsWorksheet, Xti.XlContentsHyperlinks, c.CellReference, SheetRef(Xti.StrSheetName, strAddress), Xti.StrTableName);
            string[] strTitles = { strRowTitle, strColTitle, strBaseTitle, strExtraTitle };
            for (int j = 0; j < strTitles.Length; j++)
            {
                if (!string.IsNullOrWhiteSpace(strTitles[j]))
                    r.AppendChild(OpenXMLHandling.MakeCell(j + 2, Xti.ContentsRowsSoFar, strTitles[j].Replace("<br>", " ")));
            }
        }

        /// <summary>
        /// Adds to the last contents line a link to an extra copy of the table, in the column of
        /// that kind of copy after the titles.
        /// </summary>
        public static void ContentsExtraLink(ExcelTableInfo Xti, string strAddress, TableSpreadExtraType tset, string strExtra)
        {
            if (!Xti.HasContents || strAddress == null)
                return;
            int which = tset == TableSpreadExtraType.Figures ? 0 : tset == TableSpreadExtraType.Percents ? 1 : tset == TableSpreadExtraType.PercentsWithSigs ? 2 : tset == TableSpreadExtraType.ChartFigures ? 3 : 4;
            int col = 5 + Math.Max(1, Xti.PositionExtraCopies[which]);
            Row r = Xti.XlContentsSheetData.Elements<Row>().Last();
            Cell c = ContentsCell(Xti, col, strExtra, Xti.Tsi.IndexStyleCONT);
            r.AppendChild(c);
            Xti.XlContentsHyperlinks = AddHyperlink(Xti.XlContentsWorksheet, Xti.XlContentsHyperlinks, c.CellReference, SheetRef(Xti.StrSheetName, strAddress), strExtra);
        }

        /// <summary>
        /// Notes in the contents that the run was cancelled, so the list is incomplete.
        /// </summary>
        public static void ContentsCancelled(ExcelTableInfo Xti)
        {
            if (!Xti.HasContents)
                return;
            Row r = ContentsNewRow(Xti);
            r.AppendChild(ContentsCell(Xti, 1, "Cancelled", Xti.Tsi.IndexStyleHeader));
        }

        /// <summary>
        /// Ends the contents sheet: its header line stays in place when scrolling.
        /// </summary>
        public static void ContentsFreeze(ExcelTableInfo Xti)
        {
            if (!Xti.HasContents)
                return;
            SheetView sv = MakeFreezeSheetView(Xti, 1, 0, Xti.ContentsHeaderRow, TableSpreadExtraType.None);
            Xti.XlContentsWorksheet.GetFirstChild<SheetViews>().Append(sv);
        }
    }
}
