/*
 * Writes DataTables and DataSets into new .xlsx workbooks with the Open XML SDK, reads every
 * worksheet of an existing .xlsx back into a DataSet of string columns, and opens a file in a
 * spreadsheet program. A workbook is built in order: CreateExcelFile makes the package with its
 * default styles and an empty Sheets list. Worksheets are then added through CreateExcelSheet,
 * WriteExcelFile or WriteDataTableToExcel. The Add* methods grow the stylesheet, and
 * BordersToExcel derives border styles from them. The cell and row helpers work on an
 * ExcelTableInfo whose ListOfRows and RowsSoFar must stay in step. Most failures are shown in a
 * message box, and a -1 or null is returned in their place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;
using MessageBoxResult = System.Windows.Forms.DialogResult;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.IO;
using VeldaTro.Britenix.Portable.Library;
using static VeldaTro.Britenix.Portable.Library.DataTableOutputScope;
using static VeldaTro.Britenix.Portable.Library.CSVDataProgress;
using static VeldaTro.Britenix.Portable.Library.ColumnDataType;
using static VeldaTro.Britenix.Portable.Library.ClassSheetName;
using static VeldaTro.Britenix.Portable.Library.ExcelCellNames;
using static VeldaTro.Britenix.Portable.Library.GetCell;
using static VeldaTro.Britenix.Portable.Library.AllTexts;
namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Static helpers only. The stylesheet Add* methods return the position of the new element,
    /// which a cell then uses as its StyleIndex or as part of a CellFormat.
    /// </summary>
    public class OpenXMLHandling
    {
        /// <summary>
        /// The spreadsheet starts on a BackgroundWorker, so the caller does not wait for the
        /// process to be launched.
        /// </summary>
        public static void ViewFileInExcel(VeldaTro.Britenix.Portable.Library.ProjectSettings ps, string strFileName)
        {
            Process pr = new Process();
            // With no program set, the file itself is given as the file to start. With a program
            // set, the program is started and the file is passed to it as its argument. The quotes
            // keep a path that contains spaces as a single argument.
            if (string.IsNullOrWhiteSpace(ps.ProgramEditXLSX))
            {
                pr.StartInfo.FileName = "\"" + strFileName + "\"";
            }
            else
            {
                pr.StartInfo.FileName = ps.ProgramEditXLSX;
                pr.StartInfo.Arguments = "\"" + strFileName + "\"";
            }
            // The configured Process goes to the worker as its argument, and BwViewExcel_DoWork
            // starts it from there. No completion handler is attached.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(BwViewExcel_DoWork);
            bw.RunWorkerAsync(pr);
        }

        /// <summary>
        /// Any exception from Process.Start is caught and dropped here. If the launch fails, the
        /// user sees no message.
        /// </summary>
        private static void BwViewExcel_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ((Process)e.Argument).Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the program's default Excel font and leaves the first tab active.
        /// </summary>
        public static SpreadsheetDocument CreateExcelFile(string strFilePath)
        {
            string strGlobalFontName = GetExcelDefaultFont();
            return CreateExcelFile(strFilePath, strGlobalFontName, 0);
        }

        /// <summary>
        /// Returns null only when creating the package fails and the user declines to retry. If a
        /// later step fails, the error is shown and the partly built document is still returned.
        /// The caller owns the document and must dispose it, which saves the package.
        /// </summary>
        public static SpreadsheetDocument CreateExcelFile(string strFilePath, string strGlobalFontName, int activeTab)
        {
            SpreadsheetDocument xlDocument;

            // Creating the package is tried again for as long as the user answers Yes, for example
            // while the target file is locked by another program. Each failure first shows the
            // exception text.
            while (true)
            {
                try
                {
                    xlDocument = SpreadsheetDocument.Create(strFilePath, SpreadsheetDocumentType.Workbook);
                    if (xlDocument != null)
                        break;
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    if (MessageBox.Show(QUE_File_OpenRetry, INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return null;
                }
            }

            if (xlDocument == null)
                return null;

            // The package is empty at this point. The workbook, its view, the shared string table
            // and a minimal stylesheet are added before any sheet can reference them.
            try
            {
                xlDocument.AddWorkbookPart();
                xlDocument.WorkbookPart.Workbook = new Workbook();
                WorkbookView xlWorkbookView = new WorkbookView();
                // Only the value 1 changes the active tab; any other value leaves the view at its
                // default.
                if (activeTab == 1)
                    xlWorkbookView.ActiveTab = 1;
                BookViews xlWorkbookBookViews = new BookViews(xlWorkbookView);
                xlDocument.WorkbookPart.Workbook.Append(xlWorkbookBookViews);

                SharedStringTablePart xlSharedStringTablePart;
                // A freshly created package has no shared string part, so in practice a new part
                // is added here.
                if (xlDocument.WorkbookPart.GetPartsOfType<SharedStringTablePart>().Count() > 0)
                    xlSharedStringTablePart = xlDocument.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First();
                else
                    xlSharedStringTablePart = xlDocument.WorkbookPart.AddNewPart<SharedStringTablePart>();

                // Count and UniqueCount start at 1 even though the table has no strings yet.
                xlSharedStringTablePart.SharedStringTable = new SharedStringTable
                {
                    Count = 1,
                    UniqueCount = 1
                };

                // The styles part is added under the explicit relationship id "rIdStyles", not a
                // generated id.
                var xlWorkColStylesPart = xlDocument.WorkbookPart.AddNewPart<WorkbookStylesPart>("rIdStyles");
                xlWorkColStylesPart.Stylesheet = new Stylesheet();
                Stylesheet xlStyleSheet = xlWorkColStylesPart.Stylesheet;

                // Font 0 carries the global font name. Every cell format that does not choose
                // another font falls back to it.
                xlStyleSheet.Fonts = new Fonts();
                Font xlFont0 = new Font();
                xlFont0.Append(new FontName { Val = strGlobalFontName });
                xlStyleSheet.Fonts.Append(xlFont0);
                xlStyleSheet.Fonts.Count = (uint)xlStyleSheet.Fonts.ChildElements.Count;

                // Fill 0 is an empty fill, and fill 1 (added below) uses the Gray125 pattern.
                // Fills added later by AddExcelFill therefore start at index 2.
                xlStyleSheet.Fills = new Fills();
                xlStyleSheet.Fills.Append(new Fill());
                xlStyleSheet.Fills.Count = (uint)xlStyleSheet.Fills.ChildElements.Count;

                Fill xlFill = new Fill();
                PatternFill xlPatternFill = new PatternFill
                {
                    PatternType = PatternValues.Gray125
                };
                xlFill.Append(xlPatternFill);
                xlStyleSheet.Fills.Append(xlFill);

                // Count was 1 after the first fill. Incrementing it gives 2, which again matches
                // the number of children.
                xlStyleSheet.Fills.Count += 1;

                // One empty border, one cell style format and one cell format are each added at
                // index 0. The Add* methods and BordersToExcel later append after them and take
                // Count as the index of the new element.
                xlStyleSheet.Borders = new Borders();
                xlStyleSheet.Borders.Append(new Border());
                xlStyleSheet.Borders.Count = (uint)xlStyleSheet.Borders.ChildElements.Count;

                xlStyleSheet.CellStyleFormats = new CellStyleFormats();
                xlStyleSheet.CellStyleFormats.Append(new CellFormat());
                xlStyleSheet.CellStyleFormats.Count = (uint)xlStyleSheet.CellStyleFormats.ChildElements.Count;

                // CellFormat 0 is the default style that every cell without a StyleIndex uses.
                xlStyleSheet.CellFormats = new CellFormats();
                xlStyleSheet.CellFormats.Append(new CellFormat());
                xlStyleSheet.CellFormats.Count = (uint)xlStyleSheet.CellFormats.ChildElements.Count;

                // Both the differential formats and the table styles start with a count of 0.
                DifferentialFormats xlDifferentialFormats = new DifferentialFormats
                {
                    Count = 0
                };
                xlStyleSheet.Append(xlDifferentialFormats);

                TableStyles xlTableStyles = new TableStyles
                {
                    Count = 0,
                    DefaultTableStyle = "TableStyleMedium9",
                    DefaultPivotStyle = "PivotStyleLight16"
                };
                xlStyleSheet.Append(xlTableStyles);

                // The stylesheet is saved before the Sheets element is appended. Every
                // sheet-adding method looks this Sheets element up with GetFirstChild<Sheets>.
                xlStyleSheet.Save();
                xlDocument.WorkbookPart.Workbook.AppendChild(new Sheets());
                xlDocument.WorkbookPart.Workbook.Save();
            }
            catch (System.Exception ex)
            {
                // The error is shown, but the document is still returned, so its workbook may lack
                // some of these parts.
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return xlDocument;
        }

        /// <summary>
        /// RowsSoFar is pre-incremented, so the first row created from a fresh ExcelTableInfo with
        /// RowsSoFar 0 gets RowIndex 1. ListOfRows[i] then holds row i + 1, which GetRow relies on.
        /// </summary>
        public static Row AddNewRow(ExcelTableInfo Xti)
        {
            Row xlRow = new Row { RowIndex = (UInt32)(++Xti.RowsSoFar) };
            Xti.ListOfRows.Add(xlRow);
            return xlRow;
        }

        /// <summary>
        /// Returns the first shared string table of the workbook. If there is none, First throws,
        /// the message is shown and null is returned.
        /// </summary>
        public static SharedStringTable GetSharedStringTable(SpreadsheetDocument document)
        {
            try
            {
                return document.WorkbookPart.GetPartsOfType<SharedStringTablePart>().First().SharedStringTable;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        /// <summary>
        /// The worksheet is added to the workbook, but it is not saved here. The Sheets element
        /// created by CreateExcelFile must already exist.
        /// </summary>
        public static WorksheetPart CreateExcelSheet(SpreadsheetDocument xlDocument, string strSheetName, bool AddSheetViews, out int sheetNumber)
        {
            WorkbookPart xlWorkbook = xlDocument.WorkbookPart;
            WorksheetPart xlWorksheet = xlWorkbook.AddNewPart<WorksheetPart>();
            xlWorksheet.Worksheet = new Worksheet();
            // SheetViews is appended before SheetData because a worksheet expects the sheet views
            // to come first.
            if (AddSheetViews)
                xlWorksheet.Worksheet.Append(new SheetViews());
            xlWorksheet.Worksheet.Append(new SheetData());
            Sheets sheets = xlWorkbook.Workbook.GetFirstChild<Sheets>();
            string strRelationshipId = xlWorkbook.GetIdOfPart(xlWorksheet);
            // The sheet number is the count of existing sheet entries plus one. With two sheets
            // already listed, the new sheet gets SheetId 3, which is also passed back through
            // sheetNumber.
            sheetNumber = sheets.ChildElements.Count + 1;
            Sheet sheet = new Sheet() { Id = strRelationshipId, SheetId = (UInt32)sheetNumber, Name = strSheetName };
            sheets.Append(sheet);
            return xlWorksheet;
        }

        /// <summary>
        /// The cell holds only an index into the shared string table. The caller must make sure a
        /// string exists at stringId, otherwise the cell points at nothing.
        /// </summary>
        public static Cell MakeCellShared(int Col, int Row, int stringId)
        {
            var cell = new Cell();
            try
            {
                // The reference is the column name from GetExcelColumnName followed by the row
                // number. Both are 1-based here.
                cell.CellReference = GetExcelColumnName(Col) + Row.ToString();
                cell.CellValue = new CellValue(stringId.ToString());
                cell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return cell;
        }

        /// <summary>
        /// Gives a cell with only a reference and no value or type. This is useful as a target for
        /// a style.
        /// </summary>
        public static Cell MakeCell(int Col, int Row)
        {
            var cell = new Cell();
            try
            {
                cell.CellReference = GetExcelColumnName(Col) + Row.ToString();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return cell;
        }

        /// <summary>
        /// Whitespace-only or null text leaves a cell that has a reference but no value and no
        /// type. Other text is stored inline in the cell, not in the shared string table.
        /// </summary>
        public static Cell MakeCell(int Col, int Row, string strText)
        {
            var cell = new Cell();
            try
            {
                cell.CellReference = GetExcelColumnName(Col) + Row.ToString();
                if (!string.IsNullOrWhiteSpace(strText))
                {
                    InlineString xlInLine = new InlineString();
                    Text xlText = new Text { Text = strText };
                    xlInLine.AppendChild(xlText);
                    cell.DataType = CellValues.InlineString;
                    cell.AppendChild(xlInLine);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return cell;
        }

        /// <summary>
        /// No DataType is set, so the value is read as a number.
        /// </summary>
        public static Cell MakeCell(int Col, int Row, double Value)
        {
            var cell = new Cell();
            try
            {
                cell.CellReference = GetExcelColumnName(Col) + Row.ToString();
                // ToString uses the current culture. Replacing commas makes the stored text use a
                // dot, so 3.5 printed as "3,5" under a comma-decimal culture is stored as "3.5".
                var cellValue = new CellValue { Text = Value.ToString().Replace(",", ".") };
                cell.Append(cellValue);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(
                    ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return cell;
        }

        /// <summary>
        /// Unlike the MakeCell methods, this has no exception handling, so a failure in
        /// GetExcelColumnName reaches the caller.
        /// </summary>
        public static void AddEmptyCell(Row xlRow, int Col, int Row)
        {
            Cell xlCell = new Cell
            {
                CellReference = GetExcelColumnName(Col) + Row.ToString()
            };
            xlRow.AppendChild(xlCell);
        }

        /// <summary>
        /// Looks up the format by its position among the CellFormats children, which is what a
        /// StyleIndex means. An index past the end makes ElementAt throw.
        /// </summary>
        public static CellFormat GetCellFormat(Stylesheet xlStyleSheet, int styleIndex)
        {
            return
                (CellFormat)
                xlStyleSheet.CellFormats.ElementAt(styleIndex);
        }

        /// <summary>
        /// Returns the cell at the given 1-based column and row. If the cell is missing it is
        /// created, and any missing rows up to rowIndex are created first. Returns null if the row
        /// cannot be found or an exception occurs.
        /// </summary>
        public static Cell GetThisCell(ExcelTableInfo Xti, int colIndex, int rowIndex)
        {
            try
            {
                Row foundRow = GetRow(Xti, rowIndex);
                if (foundRow == null)
                    return null;
                string strRef = GetExcelCellName(colIndex, rowIndex);

                // An existing cell with exactly this reference is reused, so a second call for the
                // same position does not add a duplicate.
                if (foundRow.Elements<Cell>().Where(c => c.CellReference.Value == strRef).Count() > 0)
                    return foundRow.Elements<Cell>().Where(c => c.CellReference.Value == strRef).First();

                Cell refCell = null;
                // The new cell goes before the first cell with a higher column number, which keeps
                // the row's cells in column order. In a row holding B3 and D3, a request for
                // column 3 inserts C3 before D3.
                foreach (Cell cell in foundRow.Elements<Cell>())
                {
                    if (ExcelExtractColumnNumber(cell.CellReference.Value) > colIndex)
                    {
                        refCell = cell;
                        break;
                    }
                }

                Cell newCell = new Cell() { CellReference = strRef };

                if (refCell != null)
                    foundRow.InsertBefore(newCell, refCell);
                else
                    foundRow.Append(newCell);
                return newCell;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        /// <summary>
        /// rowIndex is 1-based. If ListOfRows holds 2 rows and rowIndex is 5, AddNewRow runs three
        /// times so that index 4 exists. This only lines up while RowsSoFar equals the number of
        /// rows in the list.
        /// </summary>
        private static Row GetRow(ExcelTableInfo Xti, int rowIndex)
        {
            int row = rowIndex - 1;
            while (row >= Xti.ListOfRows.Count())
                AddNewRow(Xti);
            return Xti.ListOfRows[row];
        }

        /// <summary>
        /// Returns the index of the new font, or -1 if an exception occurs. The index is valid only
        /// while Fonts.Count equals the number of font children, because Count is read as the new
        /// position.
        /// </summary>
        public static int AddExcelFont(Stylesheet xlStyleSheet, string fontName, int FontSize, HexBinaryValue hbvColour, bool IsBold, bool IsItalic, bool IsUnderline)
        {
            int nNewIndex = -1;
            try
            {
                Font newFont = new Font();
                newFont.Append(new FontName { Val = fontName });
                newFont.Append(new FontSize { Val = FontSize });

                // The colour is optional. A null or empty HexBinaryValue leaves the font colour
                // unset.
                if (hbvColour != null && hbvColour.HasValue)
                {
                    Color newColor = new Color { Rgb = hbvColour };
                    newFont.Append(newColor);
                }
                if (IsBold)
                {
                    Bold newBold = new Bold();
                    newFont.Append(newBold);
                }
                if (IsItalic)
                {
                    Italic newItalic = new Italic();
                    newFont.Append(newItalic);
                }
                if (IsUnderline)
                {
                    Underline newUnderline = new Underline
                    {
                        Val = UnderlineValues.Single
                    };
                    newFont.Append(newUnderline);
                }
                xlStyleSheet.Fonts.Append(newFont);
                // Count is read before it is incremented. With fonts 0 and 1 present, the appended
                // font gets index 2 and Count becomes 3.
                nNewIndex = (int)(uint)xlStyleSheet.Fonts.Count;
                xlStyleSheet.Fonts.Count++;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return nNewIndex;
        }

        /// <summary>
        /// Returns the index of the new fill, or -1 if an exception occurs. The first call after
        /// CreateExcelFile returns 2, because fills 0 and 1 are already there.
        /// </summary>
        public static int AddExcelFill(Stylesheet xlStyleSheet, HexBinaryValue hbvFillColour)
        {
            int nNewIndex = -1;
            try
            {
                Fills xlFills = xlStyleSheet.Fills;
                Fill xlFill = new Fill();
                // Without a colour, an empty Fill is still appended. That fill uses up an index
                // but draws nothing.
                if (hbvFillColour != null && hbvFillColour.HasValue)
                {
                    PatternFill xlPatternFill =
                        new PatternFill
                        {
                            PatternType = PatternValues.Solid,
                            ForegroundColor = new ForegroundColor { Rgb = hbvFillColour },
                            BackgroundColor = new BackgroundColor { Indexed = 64 }
                        };
                    xlFill.Append(xlPatternFill);
                }
                xlFills.Append(xlFill);
                nNewIndex = (int)(uint)xlFills.Count;
                xlFills.Count++;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return nNewIndex;
        }

        /// <summary>
        /// Custom number format ids are numbered from 200 upward by how many formats the stylesheet
        /// already has. The first call returns 200 and the second returns 201. The returned value
        /// is a NumberFormatId, not a position, and is meant for AddCellFormat.
        /// </summary>
        public static int AddNumberFormat(Stylesheet xlStyleSheet, string strFormat)
        {
            int nNewIndex = -1;
            try
            {
                // The NumberingFormats element is created on first use, so a stylesheet from
                // CreateExcelFile needs no set-up here.
                if (xlStyleSheet.NumberingFormats == null)
                    xlStyleSheet.NumberingFormats = new NumberingFormats { Count = 0 };
                nNewIndex = (int)(200 + xlStyleSheet.NumberingFormats.Count);
                NumberingFormat xlNumberFormat = new NumberingFormat
                {
                    FormatCode = strFormat,
                    NumberFormatId = (uint)nNewIndex
                };
                xlStyleSheet.NumberingFormats.Append(xlNumberFormat);
                xlStyleSheet.NumberingFormats.Count++;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return nNewIndex;
        }

        /// <summary>
        /// A negative index leaves that attribute out of the new format. Fill and number format
        /// also set their Apply flags, while the font id is set without ApplyFont. Returns the
        /// position of the new CellFormat, usable as a cell's StyleIndex, or -1 if an exception
        /// occurs.
        /// </summary>
        public static int AddCellFormat(Stylesheet xlStyleSheet, int FontIndex, int FillIndex, int NumberIndex)
        {
            int nNewIndex = -1;
            try
            {
                CellFormat xlCellStyle = new CellFormat();
                if (FontIndex >= 0)
                    xlCellStyle.FontId = (UInt32)FontIndex;
                if (FillIndex >= 0)
                {
                    xlCellStyle.FillId = (UInt32)FillIndex;
                    xlCellStyle.ApplyFill = true;
                }
                if (NumberIndex >= 0)
                {
                    xlCellStyle.NumberFormatId = (UInt32)NumberIndex;
                    xlCellStyle.ApplyNumberFormat = new BooleanValue(true);
                }
                xlStyleSheet.CellFormats.Append(xlCellStyle);
                // With only the default format from CreateExcelFile present, the first call
                // returns 1.
                nNewIndex = (int)(uint)xlStyleSheet.CellFormats.Count;
                xlStyleSheet.CellFormats.Count++;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return nNewIndex;
        }

        /// <summary>
        /// The parameters are ordered row then column, but GetExcelRangeName takes column then row.
        /// Each call adds one merged range.
        /// </summary>
        public static void MergeCells(Worksheet xlWorksheet, int RowBeg, int ColBeg, int RowEnd, int ColEnd)
        {
            if (xlWorksheet == null)
                return;
            // MergeCells is created once per worksheet. Later calls append to the same element.
            MergeCells xlMergeCells = xlWorksheet.GetFirstChild<MergeCells>();
            if (xlMergeCells == null)
            {
                xlMergeCells = new MergeCells();

                // The new element is placed after the latest present element among those that may
                // precede it. When none of them exist, it goes right after SheetData, keeping the
                // order the worksheet expects.
                if (xlWorksheet.GetFirstChild<CustomSheetView>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<CustomSheetView>());
                else if (xlWorksheet.GetFirstChild<DataConsolidate>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<DataConsolidate>());
                else if (xlWorksheet.GetFirstChild<SortState>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<SortState>());
                else if (xlWorksheet.GetFirstChild<AutoFilter>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<AutoFilter>());
                else if (xlWorksheet.GetFirstChild<Scenarios>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<Scenarios>());
                else if (xlWorksheet.GetFirstChild<ProtectedRanges>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<ProtectedRanges>());
                else if (xlWorksheet.GetFirstChild<SheetProtection>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<SheetProtection>());
                else if (xlWorksheet.GetFirstChild<SheetCalculationProperties>() != null)
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<SheetCalculationProperties>());
                else
                    xlWorksheet.InsertAfter(xlMergeCells, xlWorksheet.GetFirstChild<SheetData>());
            }
            string strRef = GetExcelRangeName(ColBeg, RowBeg, ColEnd, RowEnd);
            MergeCell xlMergeCell = new MergeCell { Reference = new StringValue(strRef) };
            xlMergeCells.Append(xlMergeCell);
        }

        /// <summary>
        /// The text is stored as the cell value with the String data type, not in the shared string
        /// table.
        /// </summary>
        public static Cell MakeTextCell(string cellReference, string cellStringValue)
        {
            Cell xlCell = new Cell
            {
                CellReference = cellReference,
                DataType = CellValues.String
            };
            var cellValue = new CellValue { Text = cellStringValue };
            xlCell.Append(cellValue);
            return xlCell;
        }

        /// <summary>
        /// With no DataType the value is read as a number. The caller must pass text that uses a
        /// dot as the decimal separator.
        /// </summary>
        public static Cell MakeNumericCell(string cellReference, string cellStringValue)
        {
            Cell xlCell = new Cell
            {
                CellReference = cellReference
            };
            var cellValue = new CellValue { Text = cellStringValue };
            xlCell.Append(cellValue);
            return xlCell;
        }

        /// <summary>
        /// The table is wrapped in a temporary DataSet and removed again afterwards. This way the
        /// DataTable is left without a DataSet and can be added to another one later.
        /// </summary>
        public static int CreateExcelDocument(DataTable dt, string strFilePath)
        {
            DataSet ds = new DataSet
            {
                Tables = { dt }
            };
            int ret = CreateExcelDocument(ds, strFilePath);
            ds.Tables.Remove(dt);
            return ret;
        }

        /// <summary>
        /// Writes every table of the set with all rows and with strings converted to numbers where
        /// they parse. The column list is taken from the first table but is applied to every table
        /// in the set.
        /// </summary>
        public static int CreateExcelDocument(DataSet ds, string strFilePath)
        {
            DataTable dt = ds.Tables[0];
            return
                CreateExcelDocument(
                    new DataTableOptions { Dtos = AllRows, ColumnsOut = GetAllCols(dt), StringsToNumbers = true }, ds, strFilePath);
        }

        /// <summary>
        /// Returns the positions 0 to Count - 1. For a table with three columns that is {0, 1, 2}.
        /// </summary>
        private static List<int> GetAllCols(DataTable dt)
        {
            List<int> li = new List<int>();
            for (int c = 0; c < dt.Columns.Count; c++)
                li.Add(c);
            return li;
        }

        /// <summary>
        /// Works like the DataTable overload, but with the caller's options.
        /// </summary>
        public static int CreateExcelDocument(DataTableOptions dto, DataTable dt, string strFilePath)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            int ret = CreateExcelDocument(dto, ds, strFilePath);
            ds.Tables.Remove(dt);
            return ret;
        }

        /// <summary>
        /// Returns the number of data rows written, or -1 when an exception occurs. If
        /// CreateExcelFile returns null, WriteExcelFile throws, and that also ends here as -1.
        /// </summary>
        public static int CreateExcelDocument(DataTableOptions dto, DataSet ds, string strFilePath)
        {
            int nRowsOut;
            try
            {
                SpreadsheetDocument xlDocument = CreateExcelFile(strFilePath);
                nRowsOut = WriteExcelFile(xlDocument, dto, ds);
                if (xlDocument != null)
                {
                    // Disposing the document saves and closes the package, so the file is complete
                    // only after this call.
                    xlDocument.Dispose();
                    xlDocument = null;
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return -1;
            }
            return nRowsOut;
        }

        /// <summary>
        /// Each table becomes a worksheet named after the table. Sheet ids start at 1, so the
        /// document should not already contain sheets. The returned count adds up the data rows of
        /// all tables, without the header rows.
        /// </summary>
        public static int WriteExcelFile(SpreadsheetDocument xlDocument, DataTableOptions dto, DataSet ds)
        {
            int nRowsOut = 0;
            uint nSheetNumber = 1;
            foreach (DataTable dt in ds.Tables)
            {
                string strTableName = dt.TableName;
                // A longer table name is cut to its first 31 characters before it becomes the
                // sheet name.
                if (strTableName.Length > 31)
                    strTableName = strTableName.Substring(0, 31);

                WorksheetPart xlWorkSheetPart = xlDocument.WorkbookPart.AddNewPart<WorksheetPart>();
                xlWorkSheetPart.Worksheet = new Worksheet();
                // SheetFormatProperties is appended before SheetData, the order a worksheet
                // requires. A width of 0 or less keeps the default width.
                if (dto.DefaultColumnWidth > 0.0)
                {
                    var sheetFormat = new SheetFormatProperties()
                    {
                        DefaultColumnWidth = dto.DefaultColumnWidth,
                        DefaultRowHeight = 15.0
                    };
                    xlWorkSheetPart.Worksheet.AppendChild(sheetFormat);
                }
                xlWorkSheetPart.Worksheet.AppendChild(new SheetData());
                nRowsOut += WriteDataTableToExcelWorksheet(xlDocument, dto, dt, xlWorkSheetPart);
                xlWorkSheetPart.Worksheet.Save();
                // The worksheet is linked in the Sheets list only after it has been written and
                // saved.
                xlDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>().AppendChild(new Sheet { Id = xlDocument.WorkbookPart.GetIdOfPart(xlWorkSheetPart), SheetId = nSheetNumber, Name = strTableName });
                nSheetNumber++;
            }
            xlDocument.WorkbookPart.Workbook.Save();
            return nRowsOut;
        }

        /// <summary>
        /// Unlike WriteExcelFile, this adds the header styles and column widths and takes the sheet
        /// number from the caller. It increments that number so the caller can add further sheets.
        /// The table name is used without shortening. dto.ColumnsOut must already be set, because
        /// GetExcelColumnStyles iterates it before the default-column handling in
        /// WriteDataTableToExcelWorksheet runs.
        /// </summary>
        public static int WriteDataTableToExcel(SpreadsheetDocument xlDocument, ref int SheetNumber, DataTableOptions dto, DataTable dt)
        {
            // This sets dto.IndexHeaderLeft and dto.IndexHeaderRight, which the header row written
            // below uses.
            ExcelStyles es = AddStandardStyles(xlDocument, dto);
            string strTableName = dt.TableName;
            WorksheetPart xlWorkSheetPart = xlDocument.WorkbookPart.AddNewPart<WorksheetPart>();
            xlWorkSheetPart.Worksheet = new Worksheet();
            Columns xlColumns = new Columns();
            GetExcelColumnStyles(xlDocument, dto, dt, xlColumns, es);
            // A Columns element is added only when at least one column has a width or an indent.
            // It is placed before SheetData, as a worksheet requires.
            if (xlColumns.HasChildren)
                xlWorkSheetPart.Worksheet.Append(xlColumns);
            xlWorkSheetPart.Worksheet.Save();
            xlWorkSheetPart.Worksheet.AppendChild(new SheetData());
            int nRowsOut = WriteDataTableToExcelWorksheet(xlDocument, dto, dt, xlWorkSheetPart);
            xlWorkSheetPart.Worksheet.Save();
            xlDocument.WorkbookPart.Workbook.GetFirstChild<Sheets>().AppendChild(new Sheet { Id = xlDocument.WorkbookPart.GetIdOfPart(xlWorkSheetPart), SheetId = (uint)SheetNumber, Name = strTableName });
            SheetNumber++;
            return nRowsOut;
        }

        /// <summary>
        /// col is the 1-based output position, not the source column. With ColumnsOut {2, 5}, the
        /// widths go to sheet columns 1 and 2.
        /// </summary>
        public static void GetExcelColumnStyles(SpreadsheetDocument xlDocument, DataTableOptions dto, DataTable dt, Columns columns, ExcelStyles es)
        {
            int col = 1;
            foreach (int nCol in dto.ColumnsOut)
            {
                DataColumn dc = dt.Columns[nCol];
                bool colExists = dc.ExtendedProperties.ContainsKey("ExcelColWidth");
                bool indentExists = dc.ExtendedProperties.ContainsKey("ExcelColIndent");
                if (colExists || indentExists)
                {
                    var excCol = new DocumentFormat.OpenXml.Spreadsheet.Column { Min = (uint)col, Max = (uint)col };
                    if (colExists)
                    {
                        // The extended properties must hold boxed ints. Any other boxed type makes
                        // the cast throw.
                        excCol.Width = (int)dc.ExtendedProperties["ExcelColWidth"];
                        excCol.CustomWidth = true;
                    }
                    if (indentExists)
                    {
                        // IndentValue is a single value on the options object. When several
                        // columns set an indent, the last one in ColumnsOut wins.
                        dto.IndentValue = (int)dc.ExtendedProperties["ExcelColIndent"];
                    }
                    columns.Append(excCol);
                }
                col++;
                // The stylesheet is saved once for every output column, even when nothing was
                // added.
                xlDocument.WorkbookPart.WorkbookStylesPart.Stylesheet.Save();
            }
        }

        /// <summary>
        /// Two header styles are built. They share one font and the light yellow fill, wrap text
        /// and align to the bottom, and differ only in horizontal alignment. Their indexes are
        /// stored in dto.
        /// </summary>
        public static ExcelStyles AddStandardStyles(SpreadsheetDocument xlDocument, DataTableOptions dto)
        {
            ExcelStyles es = new ExcelStyles();
            Stylesheet xlStyleSheet = xlDocument.WorkbookPart.WorkbookStylesPart.Stylesheet;
            string strBaseFont = GetExcelDefaultFont();
            int fontStyle = es.AddOrGetFontStyle(xlStyleSheet, new ExcelCellFontStyle(strBaseFont, 10, null, true, false));
            // The colour is written as eight hex digits of ARGB. LightYellow gives FFFFFFE0.
            string hex = System.Drawing.Color.LightYellow.ToArgb().ToString("X8");
            HexBinaryValue LightYellow = new HexBinaryValue() { Value = hex };
            int fillStyle = es.AddOrGetFillStyle(xlStyleSheet, LightYellow);
            // The AddOrGet calls go through ExcelStyles, which returns the index of an equal style
            // that already exists before adding a new one.
            int extraIndexLeft = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(WrapTextIn: true, HorizontalAlignmentValues.Left, VerticalAlignmentValues.Bottom));
            int extraIndexRight = es.AddOrGetExtraStyle(new ExcelCellExtraStyle(WrapTextIn: true, HorizontalAlignmentValues.Right, VerticalAlignmentValues.Bottom));
            dto.IndexHeaderLeft = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fontStyle, fillStyle, -1, extraIndexLeft));
            dto.IndexHeaderRight = es.AddOrGetOpenXMLStyle(xlStyleSheet, new ExcelCellStyle(fontStyle, fillStyle, -1, extraIndexRight));
            xlDocument.WorkbookPart.WorkbookStylesPart.Stylesheet.Save();
            return es;
        }

        /// <summary>
        /// Row 1 is the header, taken from the column names, and data rows follow from row 2.
        /// Returns the number of data rows written. A null or empty value leaves its position
        /// empty, but the position still counts, so the columns stay aligned.
        /// </summary>
        public static int WriteDataTableToExcelWorksheet(SpreadsheetDocument xlDocument, DataTableOptions dto, DataTable dt, WorksheetPart worksheetPart)
        {
            // With no column list, all columns are used for this call. The list is set back to
            // null at the end, so the same options object keeps default behaviour on later calls.
            bool fInDefaultMode = (dto.ColumnsOut == null);
            if (fInDefaultMode)
                dto.ColumnsOut = GetAllCols(dt);

            int rowsOut = 0;
            var sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();

            // The type array is indexed by the source column number, not the output position,
            // because the data loop looks it up by nCol.
            ColumnDataType[] cdt = new ColumnDataType[dt.Columns.Count];

            int rowInt = 1;
            // Header cells are text cells. Numeric columns use the right-aligned header style, and
            // date and string columns use the left-aligned style.
            Row headerRow = new Row { RowIndex = (UInt32)rowInt };

            sheetData.Append(headerRow);
            int colInt = 1;
            Cell cell;
            foreach (int nCol in dto.ColumnsOut)
            {
                var col = dt.Columns[nCol];
                cell = MakeTextCell(GetExcelCellName(colInt, rowInt), col.ColumnName);
                colInt++;
                headerRow.Append(cell);
                if (col.DataType.FullName == "System.Decimal" || col.DataType.FullName == "System.Int32" || col.DataType.FullName == "System.Int64" || col.DataType.FullName == "System.Double")
                {
                    cdt[nCol] = NumericType;
                    cell.StyleIndex = (uint)dto.IndexHeaderRight;
                }
                else if (col.DataType.FullName == "System.DateTime")
                {
                    cdt[nCol] = DateTimeType;
                    cell.StyleIndex = (uint)dto.IndexHeaderLeft;
                }
                else
                {
                    cdt[nCol] = StringType;
                    cell.StyleIndex = (uint)dto.IndexHeaderLeft;
                }
            }
            // The row filter reads the value of source column 3. SelectedRowsOnly keeps rows where
            // it is not 0, and SelectedRowsNot keeps rows where it is 0. A skipped row does not
            // advance the sheet row number.
            foreach (DataRow dr in dt.Rows)
            {
                if ((dto.Dtos == SelectedRowsOnly) && (dr[3].GetIntFromDR() == 0))
                    continue;
                if (dto.Dtos == SelectedRowsNot && (dr[3].GetIntFromDR() != 0))
                    continue;
                rowInt++;
                Row contentRow = new Row { RowIndex = (UInt32)rowInt };
                sheetData.Append(contentRow);
                rowsOut++;
                colInt = 1;
                foreach (int nCol in dto.ColumnsOut)
                {
                    // A DBNull or empty value writes no cell, but colInt still moves on, so later
                    // values stay under their own headers.
                    if (dr.ItemArray[nCol] == DBNull.Value)
                    {
                        colInt++;
                        continue;
                    }
                    string strContent = dr.ItemArray[nCol].ToString();
                    if (strContent.Length == 0)
                    {
                        colInt++;
                        continue;
                    }
                    if (cdt[nCol] == NumericType)
                    {
                        double dCheck = 0;
                        // The text is parsed in the current culture. A value in a numeric column
                        // that does not parse is left out, so that position stays empty.
                        if (double.TryParse(strContent, out dCheck))
                        {
                            // The value is written with the invariant culture, because the format
                            // accepts only a dot as decimal separator in a numeric cell.
                            strContent = dCheck.ToString(CultureInfo.InvariantCulture);
                            cell = MakeNumericCell(GetExcelCellName(colInt, rowInt), strContent);
                            contentRow.Append(cell);
                        }
                    }
                    else if (cdt[nCol] == DateTimeType)
                    {
                        DateTime dt1 = dr.ItemArray[nCol].GetDateTimeFromDR();
                        // Years up to 1753 are written as a time of day only. Later years are
                        // written as a short date. Both use the current culture and are stored as
                        // text, not as date serial numbers.
                        if (dt1.Date.Year <= 1753)
                            strContent = dt1.ToLongTimeString();
                        else
                            strContent = dt1.ToShortDateString();
                        cell = MakeTextCell(GetExcelCellName(colInt, rowInt), strContent);
                        contentRow.Append(cell);
                    }
                    else
                    {
                        // A value is written as a number only when its first character is not a
                        // letter and it parses as a double. This turns "007" into the number 7,
                        // while "A12" stays text. Without StringsToNumbers, every string is
                        // written as text.
                        if (dto.StringsToNumbers)
                        {
                            double dCheck = 0;
                            if (!(char.IsLetter(strContent[0])) && double.TryParse(strContent, out dCheck))
                            {
                                strContent = dCheck.ToString(CultureInfo.InvariantCulture);
                                cell = MakeNumericCell(GetExcelCellName(colInt, rowInt), strContent);
                                contentRow.Append(cell);
                            }
                            else
                            {
                                cell = MakeTextCell(GetExcelCellName(colInt, rowInt), strContent);
                                contentRow.Append(cell);
                            }
                        }
                        else
                        {
                            cell = MakeTextCell(GetExcelCellName(colInt, rowInt), strContent);
                            contentRow.Append(cell);
                        }
                    }
                    colInt++;
                }
            }
            if (fInDefaultMode)
                dto.ColumnsOut = null;
            return rowsOut;
        }

        /// <summary>
        /// Loads every worksheet into sfd.DsSpread as a table of nullable string columns. Row
        /// sfd.HeaderLine supplies the column names, and rows from sfd.DataStartRow onward become
        /// data. sfd.DtInUse is set to the table at sfd.WhichWorksheet. Any exception is logged to
        /// sfd.ElLogSpread and ends the load, leaving DtInUse null.
        /// </summary>
        public static void LoadXLSXToDataSet(SpreadFileDetails sfd)
        {
            sfd.DsSpread = new DataSet(CON_Author_XML);
            sfd.DtInUse = null;
            // Progress is reported only when a BackgroundWorker is attached. The finally block
            // always reports 100, even after a failure.
            sfd.BwSpread?.ReportProgress(0, Opening);
            try
            {
                // ReadWrite sharing lets the file be read while another program has it open.
                using (var spreadsheetStream = new FileStream(sfd.StrFullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(spreadsheetStream, false))
                    {
                        WorkbookPart workbookPart = spreadsheetDocument.WorkbookPart;
                        Sheets sheetCollection = workbookPart.Workbook.Sheets;
                        // Get SharedStringTable
                        SharedStringTable sharedStringTable = null;
                        SharedStringTablePart sstp = workbookPart.SharedStringTablePart;
                        if (sstp != null)
                            sharedStringTable = sstp.SharedStringTable;
                        // Sheets are read in workbook order, so WhichWorksheet is a position in
                        // that order.
                        foreach (Sheet sheet in sheetCollection.Cast<Sheet>())
                        {
                            WorksheetPart worksheetPart = (WorksheetPart)workbookPart.GetPartById(sheet.Id);
                            if (worksheetPart != null)
                            {
                                CellFormats cellFormats = workbookPart.WorkbookStylesPart.Stylesheet.CellFormats;

                                Worksheet worksheet = worksheetPart.Worksheet;
                                string strTblName = null;

                                // The table name comes from the sheet's "name" attribute.
                                foreach (var a in sheet.GetAttributes())
                                {
                                    if (a.LocalName == "name")
                                    { strTblName = a.Value; }
                                }

                                DataTable spreadTable = new DataTable(strTblName);
                                List<string> listHeaders = null;

                                // Row numbers count the row elements as they appear and ignore
                                // each row's RowIndex. When rows are missing from the file, a
                                // header or data row number refers to the stored rows only.
                                int nRealRowIndex = 0;
                                foreach (SheetData sheetData in worksheet.Elements<SheetData>())
                                {
                                    foreach (Row xRow in sheetData.Elements().Cast<Row>())
                                    {
                                        nRealRowIndex++;
                                        List<string> oneRow = new List<string>();
                                        int nRealColIndex = 0;
                                        foreach (Cell cell in xRow.Elements<Cell>())
                                        {
                                            nRealColIndex++;
                                            // A cell may skip columns. The gap is filled with
                                            // nulls up to the cell's column, so cells A1 and C1
                                            // give [A1 value, null, C1 value].
                                            int nCellColIndex = ExcelExtractColumnNumber(cell.CellReference);
                                            while (nRealColIndex < nCellColIndex)
                                            {
                                                nRealColIndex++;
                                                oneRow.Add(null);
                                            }

                                            //A string must be shown as Date as soon as any of these four are present: 0x0e, 0x0f, 0x010 or 0x11.
                                            //A string must be shown as Time as soon as any of these four are present: 0x12, 0x13, 0x014 or 0x15.
                                            //http://officeopenxml.com/SSstyles.php
                                            bool fmtAsDate = false;
                                            bool fmtAsTime = false;
                                            if (cell.StyleIndex != null)
                                            {
                                                uint styleIndex = cell.StyleIndex.Value;
                                                // Style 0 is the default format, so it is not looked
                                                // up. Other styles are looked up by their position
                                                // in CellFormats.
                                                if (styleIndex > 0)
                                                {
                                                    var xfm = (CellFormat)cellFormats.ElementAt((int)styleIndex);
                                                    if (xfm != null)
                                                    {
                                                        var numId = (uint)xfm.NumberFormatId;
                                                        if ((numId == 0x0e)
                                                                || (numId == 0x0f)
                                                                || (numId == 0x10)
                                                                || (numId == 0x11))
                                                        {
                                                            fmtAsDate = true;
                                                        }
                                                        if ((numId == 0x12)
                                                                || (numId == 0x13)
                                                                || (numId == 0x14)
                                                                || (numId == 0x15))
                                                        {
                                                            fmtAsTime = true;
                                                        }
                                                    }
                                                }
                                            }
                                            string cellValue = "";
                                            if ((cell.DataType != null) && (cell.DataType == CellValues.SharedString))
                                            {
                                                // For a shared string, the cell value is an index
                                                // into the shared string table.
                                                int ssid = int.Parse(cell.CellValue.Text);
                                                cellValue = sharedStringTable.ChildElements[ssid].InnerText;
                                            }
                                            else if (cell.CellValue != null)
                                            {
                                                cellValue = cell.CellValue.Text;
                                            }
                                            // Date and time formats store the value as an OLE
                                            // Automation serial number. It is converted with
                                            // DateTime.FromOADate and written in the current
                                            // culture's short date or long time form. A value that
                                            // does not parse stays as it is.
                                            if (fmtAsDate)
                                            {
                                                if (double.TryParse(cellValue, out double number))
                                                {
                                                    DateTime dt = DateTime.FromOADate(number);
                                                    cellValue = dt.ToShortDateString();
                                                }
                                            }
                                            if (fmtAsTime)
                                            {
                                                if (double.TryParse(cellValue, out double number))
                                                {
                                                    DateTime dt = DateTime.FromOADate(number);
                                                    cellValue = dt.ToLongTimeString();
                                                }
                                            }
                                            oneRow.Add(cellValue);
                                        }
                                        // A null header, from a gap between cells, creates no
                                        // column. A repeated header name makes Columns.Add throw,
                                        // and the whole load fails into the log.
                                        if (nRealRowIndex == sfd.HeaderLine)
                                        {
                                            listHeaders = oneRow;
                                            foreach (String strHeader in oneRow)
                                            {
                                                if (strHeader != null)
                                                {
                                                    DataColumn dtCol = new DataColumn(strHeader, Type.GetType("System.String"))
                                                    {
                                                        AllowDBNull = true
                                                    };
                                                    spreadTable.Columns.Add(dtCol);
                                                }
                                            }
                                        }
                                        else if ((nRealRowIndex != sfd.HeaderLine) && (nRealRowIndex >= sfd.DataStartRow))
                                        {
                                            // HeaderLine must come before DataStartRow; otherwise
                                            // listHeaders is still null when a data row is read
                                            // here.
                                            DataRow dr = spreadTable.NewRow();
                                            int nHeaderColIndex = 0;
                                            int nDataColIndex = 0;
                                            foreach (String strHeader in oneRow)
                                            {
                                                // Only values under a non-null header are kept, and
                                                // they fill the columns in order. Values past the
                                                // last header and values under a gap are dropped.
                                                if ((nHeaderColIndex < listHeaders.Count) && (listHeaders[nHeaderColIndex] != null))
                                                {
                                                    dr[nDataColIndex++] = strHeader;
                                                }
                                                nHeaderColIndex++;
                                            }
                                            spreadTable.Rows.Add(dr);
                                        }
                                    }
                                    // The table is added once per SheetData element, so a
                                    // worksheet with several SheetData elements would add the same
                                    // table more than once.
                                    sfd.DsSpread.Tables.Add(spreadTable);
                                }
                            }
                        }
                        // A WhichWorksheet past the last table throws here, and the error is
                        // logged by the catch below.
                        sfd.DtInUse = sfd.DsSpread.Tables[sfd.WhichWorksheet];
                    }
                }
            }
            catch (System.Exception ex)
            {
                sfd.ElLogSpread.AddFault(sfd.StrFullFileName, ERR_Load_Fail, ex);
            }
            finally
            {
                sfd.BwSpread?.ReportProgress(100);
            }
        }

        /// <summary>
        /// Turns the collected cell borders into styles, using strBorderMain for outer edges and
        /// strBorderBetween for inner edges. The collection is cleared at the end, even after an
        /// error, so each call starts from an empty set.
        /// </summary>
        public static void BordersToExcel(ExcelTableInfo Xti, string strBorderMain, string strBorderBetween)
        {
            try
            {
                Stylesheet xlStyleSheet = Xti.XlStyleSheet;
                CellBorderCollection cbc = Xti.Cbc;
                foreach (KeyValuePair<long, CellBorder> kvp in cbc)
                {
                    // The border actually applied is the one AddAdjacentBorders returns for this
                    // entry, not the stored value.
                    CellBorder cbc1 = cbc.AddAdjacentBorders(kvp.Value);
                    int nCol = cbc1.Col;
                    int nRow = cbc1.Row;
                    // The cell is created if it is missing, so a border can go on an empty
                    // position.
                    var xlCell = GetThisCell(Xti, nCol, nRow);
                    if (xlCell != null)
                    {
                        int currStyleIndex = -1;
                        if (xlCell.StyleIndex != null)
                        {
                            currStyleIndex = (int)xlCell.StyleIndex.Value;
                        }
                        int nCellFormatId = currStyleIndex;
                        string cellBorderKey = cbc1.GetBorderAsString();
                        // The key combines the current style and the border pattern. A cell with
                        // style 4 and pattern X gives "4_X", and a cell without a style gives
                        // "-1_X". Cells that share both reuse one CellFormat.
                        string styleKey = currStyleIndex.ToString() + "_" + cellBorderKey;

                        if (cbc.BorderStyles.ContainsKey(styleKey))
                        {
                            nCellFormatId = cbc.BorderStyles[styleKey];
                        }
                        else
                        {
                            int xlBorderId = -1;
                            // BorderSets caches one Border element per pattern, so formats with
                            // different base styles share the same Border.
                            if (cbc.BorderSets.ContainsKey(cellBorderKey))
                            {
                                xlBorderId = cbc.BorderSets[cellBorderKey];
                            }
                            else
                            {
                                //https://msdn.microsoft.com/en-us/library/office/documentformat.openxml.spreadsheet.border%28v=office.14%29.aspx
                                Border xlBorder = new Border();
                                // Sides are appended left, right, top, bottom, the order a border
                                // element expects. Left and right always use the main colour.
                                if (cbc1.Left)
                                {
                                    LeftBorder xlLeftBorder = new LeftBorder { Style = BorderStyleValues.Thin, Color = new Color { Rgb = strBorderMain } };
                                    xlBorder.Append(xlLeftBorder);
                                }
                                if (cbc1.Right)
                                {
                                    RightBorder xlRightBorder = new RightBorder { Style = BorderStyleValues.Thin, Color = new Color { Rgb = strBorderMain } };
                                    xlBorder.Append(xlRightBorder);
                                }
                                // For top and bottom, a value of 1 uses the main colour, and a
                                // value above 1 uses the between colour. A value of 0 adds no
                                // line.
                                if (cbc1.Top > 0)
                                {
                                    TopBorder xlTopBorder = new TopBorder { Style = BorderStyleValues.Thin };
                                    if (cbc1.Top > 1)
                                        xlTopBorder.Color = new Color { Rgb = strBorderBetween };
                                    else
                                        xlTopBorder.Color = new Color { Rgb = strBorderMain };
                                    xlBorder.Append(xlTopBorder);
                                }
                                if (cbc1.Bottom > 0)
                                {
                                    BottomBorder xlBottomBorder = new BottomBorder { Style = BorderStyleValues.Thin };
                                    if (cbc1.Bottom > 1)
                                        xlBottomBorder.Color = new Color { Rgb = strBorderBetween };
                                    else
                                        xlBottomBorder.Color = new Color { Rgb = strBorderMain };
                                    xlBorder.Append(xlBottomBorder);
                                }
                                xlStyleSheet.Borders.Append(xlBorder);
                                // The Border index is Count before the increment, the same pattern
                                // the Add* methods use.
                                xlBorderId = (int)(uint)xlStyleSheet.Borders.Count;
                                xlStyleSheet.Borders.Count++;
                                cbc.BorderSets.Add(cellBorderKey, xlBorderId);
                            }
                            CellFormat xlCellStyleNew = null;
                            // Cloning the cell's current format keeps its font, fill and number
                            // format and adds only the border. Without a current style, a bare
                            // format is used, so the cell loses nothing it had.
                            if (currStyleIndex >= 0)
                            {
                                xlCellStyleNew = (CellFormat)GetCellFormat(xlStyleSheet, currStyleIndex).Clone();
                            }
                            else
                                xlCellStyleNew = new CellFormat();
                            xlCellStyleNew.BorderId = (UInt32)xlBorderId;
                            xlCellStyleNew.ApplyBorder = true;
                            xlStyleSheet.CellFormats.Append(xlCellStyleNew);
                            // The new format's position becomes the cell's StyleIndex, and it is
                            // cached under styleKey for later cells.
                            nCellFormatId = (int)(uint)xlStyleSheet.CellFormats.Count;
                            xlStyleSheet.CellFormats.Count++;
                            cbc.BorderStyles.Add(styleKey, nCellFormatId);
                        }
                        if (nCellFormatId >= 0)
                            xlCell.StyleIndex = (uint)nCellFormatId;
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Request,
                MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // This clears the collection whether or not the loop finished.
            Xti.Cbc.Clear();
        }
    }
}
