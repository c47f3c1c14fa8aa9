/*
 * Converts a tables CSV, whose rows start with two-letter keys, into an xlsx workbook through the
 * Open XML SDK. ConvertCSV scans once for an IN info line to decide whether formats come from the
 * CSV or from project and per-table settings, and rewinds the stream. It then reads the leading
 * JH/JF lines, buffers the rows of each TB..TE block and hands each block to OutputTable, once for
 * the main sheet and again for each enabled extra variant. OutputTable walks the buffered rows,
 * keeps border, grouping and marker state across them, and sends each key to an Output* writer
 * that appends a styled Row to the current sheet and records borders in Xti.Cbc. In single-sheet
 * mode AddTableSheetDetails, FindTableSheet and SaveTableSheetDetails move per-sheet row state in
 * and out of the shared ExcelTableInfo, and GetSpreadFormatOptions repeats the first scan to offer
 * a global formats dialog.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Interop;

namespace VeldaTro.Britenix.Program
{
    //
    // Methods for processing from main menu
    //
    // ConvertCSV
    // GetExtraFormatSettings
    //
    // Other methods
    //
    // OutputTable
    // OutputColLabel
    // OutputColHeader
    // OutputRowHeader
    // OutputRowTotal
    // OutputRows
    // OutputRowStats
    //
    // GetSpreadFormatOptions
    //
    public class CodeTablesCSV
    {
        /// <summary>
        /// Converts one tables CSV into an xlsx workbook. The first line must be BE. Lines from
        /// JH/JF to EN are read in table blocks that run from TB to TE. Returns false when the file
        /// cannot be opened, is not a tables CSV, the log dialog is refused, or the workbook cannot
        /// be created or written. Returns true after a cancel.
        /// </summary>
        public static bool ConvertCSV(Companion mainClass, ProjectSettings psMain, ProjectDetailsPortable Pdp, PurposeCLRun Pos, string strTablesCSVFile, TablesDetailsClassic tdc, BackgroundWorker BwConvertCSV, ref CLRunDetails CLRD)
        {
            // Thread.Sleep(0) gives up the rest of the current time slice so other ready threads
            // can run; the same call recurs between stages below and once per row in the main
            // loop.
            Thread.Sleep(0);
            // SFD carries the open file, its reader and stream, its separator and a log; each
            // HandleSpread call below reads or updates it.
            SpreadFileDetails SFD = new SpreadFileDetails(false);
            SFD.StrFullFileName = strTablesCSVFile;
            SFD.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, SFD.StrFullFileName);
            SFD.CftSpread = HandleSpread.GetSpreadFileType(SFD.StrFullFileName);
            // Once the file is open, a refused log dialog, a file without BE, and a workbook that
            // cannot be created all call CloseCSV before returning false.
            if (!SpreadDataTools.OpenSpreadData(Pdp, SFD))
                return false;
            if (!HandleSpread.CheckCSVEncoding(SFD))
                return false;
            // Any messages logged while loading are shown in a FormLog, and only an OK reply lets
            // the conversion go on.
            if (SFD.ElLogSpread.HasContents)
            {
                FormLog FL = new FormLog(mainClass, SFD.ElLogSpread, AllTexts.QUE_Ask_Proceed);
                if (FL.ShowDialog() != DialogResult.OK)
                {
                    HandleSpread.CloseCSV(SFD);
                    return false;
                }
            }
            // ipos is the running read position, passed by ref to every line reader in this
            // method.
            Int64 ipos = 0;
            string strIDLine = HandleSpread.ReadCSVLineAsString(SFD, ref ipos);
            // GetIDFromLine returns the two-character key with any leading quote skipped, so a
            // first line of "\"BE\",..." or BE,... both give "BE".
            string strID = GetIDFromLine(strIDLine);
            if (strID != "BE")
            {
                MessageBox.Show(AllTexts.ERR_Table_NotValidCSV, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                HandleSpread.CloseCSV(SFD);
                return false;
            }
            // First pass: it stops at the first IN line, at the first TE line, or at end of file.
            // formatsInCSV records that an IN line was seen, even when that line has too few
            // columns to parse.
            bool formatsInCSV = false;
            while (true)
            {
                string str = HandleSpread.ReadCSVLineAsString(SFD, ref ipos);
                if (str == null)
                    break;
                strID = GetIDFromLine(str);
                if (strID == "IN")
                {
                    formatsInCSV = true;
                    string strFormats;
                    // A null list means the IN line had fewer than eight columns; the pass ends
                    // with formatsInCSV still true.
                    FormatSettingList fsl = GetFormatsFromInfoLine(Pdp, SFD, str, out strFormats);
                    if (fsl == null)
                        break;
                    // The defaults are copied so Pdp.FiDefaults stays untouched;
                    // GetExtraFormatSettings overlays the line's formats and registers any new
                    // decimal-place counts in tdc.Tdg.Sos.Dps.
                    FormatInfo[] FiForCSV = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
                    GetExtraFormatSettings(FiForCSV, fsl, tdc.Tdg);
                    // The numeric value goes through an int cast before becoming a double, so
                    // widths are whole numbers. These widths are replaced by the defaults after
                    // the rewind and set again when the main loop reaches the first IN line of a
                    // table.
                    tdc.Tdg.Sos.RowLabelWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiForCSV, FormatID.RowLabelWidth);
                    tdc.Tdg.Sos.ColumnWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiForCSV, FormatID.ColumnWidth);
                    break;
                }
                if (strID == "TE")
                    break;
            }
            // Rewind: DiscardBufferedData drops text the StreamReader has already buffered, and
            // the FileStream goes back to 0. Without the discard, the next read would return
            // leftover buffered characters instead of the first line.
            Thread.Sleep(0);
            ((StreamReader)SFD.TrSpread).DiscardBufferedData();
            SFD.FsSpread.Position = 0;
            // Slot 0 of each decimal-place list holds the project default. GetExtraFormatSettings
            // adds only counts that differ from slot 0 and are not yet listed, and
            // GetWhichDecimals falls back to index 0 for unknown counts.
            tdc.Tdg.Sos.Dps.WeightedFiguresDP[0] = (int)HandleFormats.GetFormatValueNumeric(Pdp.FiDefaults, FormatID.WeightedDecimals);
            tdc.Tdg.Sos.Dps.PercentagesDP[0] = (int)HandleFormats.GetFormatValueNumeric(Pdp.FiDefaults, FormatID.PercentsDecimals);
            tdc.Tdg.Sos.Dps.MeansDP[0] = (int)HandleFormats.GetFormatValueNumeric(Pdp.FiDefaults, FormatID.MeansDecimals);
            tdc.Tdg.Sos.Dps.StandardDeviationDP[0] = (int)HandleFormats.GetFormatValueNumeric(Pdp.FiDefaults, FormatID.StandardDeviationDecimals);
            tdc.Tdg.Sos.RowLabelWidth = (double)(int)HandleFormats.GetFormatValueNumeric(Pdp.FiDefaults, FormatID.RowLabelWidth);
            tdc.Tdg.Sos.ColumnWidth = (double)(int)HandleFormats.GetFormatValueNumeric(Pdp.FiDefaults, FormatID.ColumnWidth);
            // Progress runs 1 to 3 for setup, 4 to 94 while tables are read, and 95 to 100 while
            // finishing. Without a BackgroundWorker, nothing is reported.
            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(1);
            Thread.Sleep(0);
            // FiForMain is the project defaults overlaid with the global format list, when one
            // exists. It is the base for per-table formats when the CSV carries none.
            FormatInfo[] FiForMain = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
            if (tdc.Tdg.FsListGlobal != null)
            {
                GetExtraFormatSettings(FiForMain, tdc.Tdg.FsListGlobal, tdc.Tdg);
                tdc.Tdg.Sos.RowLabelWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiForMain, FormatID.RowLabelWidth);
                tdc.Tdg.Sos.ColumnWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiForMain, FormatID.ColumnWidth);
            }
            // Second pass when the CSV carries formats: each IN line in the whole file is parsed
            // only so that GetExtraFormatSettings adds its decimal counts to Dps. The resulting
            // array is thrown away. Dps then lists every count used before the styles are built
            // from tdc.Tdg.Sos below. The stream is rewound again afterwards.
            if (formatsInCSV)
            {
                while (true)
                {
                    string str = HandleSpread.ReadCSVLineAsString(SFD, ref ipos);
                    if (str == null)
                        break;
                    strID = GetIDFromLine(str);
                    if (strID == "IN")
                    {
                        string strFormats;
                        FormatSettingList fsl = GetFormatsFromInfoLine(Pdp, SFD, str, out strFormats);
                        if (fsl != null)
                        {
                            FormatInfo[] FiForCSV = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
                            GetExtraFormatSettings(FiForCSV, fsl, tdc.Tdg);
                        }
                    }
                }
                ((StreamReader)SFD.TrSpread).DiscardBufferedData();
                SFD.FsSpread.Position = 0;
            }
            // Maps a table name to its TableClassic. It is filled only when formats come from a
            // tables JSON rather than from the CSV; otherwise every lookup at TB finds nothing.
            Dictionary<string, TableClassic> dicTables = new Dictionary<string, TableClassic>();
            if (!formatsInCSV && tdc.Ftiut == FileTypeInUseTables.TablesJSON)
            {
                bool ignoredFormats = false;
                // Every table gets FiForMain plus its own FsList, so Dps also learns its decimal
                // counts. Syntax or special, overlay and continuation tables stop there and are
                // never looked up at TB.
                foreach (TableClassic tc in tdc.TcList)
                {
                    tc.FiTable = HandleFormats.CopyFormatArray(FiForMain);
                    FormatSettingList format = tc.FsList;
                    if (format != null)
                        GetExtraFormatSettings(tc.FiTable, format, tdc.Tdg);
                    if (tc.IsSyntaxOrSpecial || tc.IsOverlay || tc.IsContinuation)
                        continue;
                    // Tables whose formats set CalculateTotal are left out of dicTables and fall
                    // back to the CSV or global formats. A single warning after the loop tells the
                    // user their formats were ignored.
                    bool calculateTotal = false;
                    FormatInfoBoolean fib = tc.FiTable[(int)FormatID.CalculateTotal] as FormatInfoBoolean;
                    if (fib != null)
                        calculateTotal = fib.ValueBool;
                    if (calculateTotal)
                    {
                        ignoredFormats = true;
                        continue;
                    }
                    // With duplicate names, the first table with that name is the one used.
                    if (!dicTables.ContainsKey(tc.StrName))
                        dicTables.Add(tc.StrName, tc);
                }
                if (ignoredFormats)
                    MessageBox.Show(AllTexts.WAR_Formats_ATN, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The ?. call reports only when a worker exists, like the explicit null checks
            // elsewhere.
            BwConvertCSV?.ReportProgress(2);
            Thread.Sleep(0);
            ExcelTableInfo XLTI = new ExcelTableInfo();
            List<TableSheetDetails> TSD = new List<TableSheetDetails>();
            // The workbook goes next to the CSV with the extension swapped, so Job.csv becomes
            // Job.xlsx; the last argument to CreateExcelFile is passed as 1.
            string xlName = Path.ChangeExtension(strTablesCSVFile, ".xlsx");
            XLTI.XlDocument = OpenXMLHandling.CreateExcelFile(xlName, tdc.Tdg.Sos.StrFontToUse, 1);
            if (XLTI.XlDocument == null)
            {
                HandleSpread.CloseCSV(SFD);
                return false;
            }
            // Each enabled extra variant gets the next sequence number in a fixed order. For
            // example, with only ExtraPercentsOnly and ExtraChartFigures set, PositionExtraCopies
            // becomes {0,1,0,2,0} and NumberOfExtraCopies becomes 2.
            XLTI.NumberOfExtraCopies = 0;
            XLTI.PositionExtraCopies = new int[5];
            if (tdc.Tdg.Sos.ExtraFiguresOnly)
                XLTI.PositionExtraCopies[0] = ++XLTI.NumberOfExtraCopies;
            if (tdc.Tdg.Sos.ExtraPercentsOnly)
                XLTI.PositionExtraCopies[1] = ++XLTI.NumberOfExtraCopies;
            if (tdc.Tdg.Sos.ExtraPercentsWithSigs)
                XLTI.PositionExtraCopies[2] = ++XLTI.NumberOfExtraCopies;
            if (tdc.Tdg.Sos.ExtraChartFigures)
                XLTI.PositionExtraCopies[3] = ++XLTI.NumberOfExtraCopies;
            if (tdc.Tdg.Sos.ExtraChartPercents)
                XLTI.PositionExtraCopies[4] = ++XLTI.NumberOfExtraCopies;
            // A logo failure only shows its message. The conversion goes on without setting the
            // logo size.
            try
            {
                if (tdc.Tdg.Sos.LogoWhenPrint && tdc.Tdg.Sos.LogoAsBytes != null)
                {
                    // The stored logo bytes are deserialized back into a Bitmap with
                    // DataContractSerializer; its pixel height and width are kept for layout.
                    DataContractSerializer dcs = new DataContractSerializer(typeof(System.Drawing.Bitmap));
                    MemoryStream ms = new MemoryStream(tdc.Tdg.Sos.LogoAsBytes);
                    XLTI.LogoBitmap = (Bitmap)dcs.ReadObject(ms);
                    XLTI.LogoHeight = XLTI.LogoBitmap.Height;
                    XLTI.LogoWidth = XLTI.LogoBitmap.Width;
                }
                else
                    XLTI.LogoBitmap = null;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The shared string table is fetched and the fixed strings are added before any cell
            // refers to them through the SharedString* indexes.
            WorkbookPart WP = XLTI.XlDocument.WorkbookPart;
            XLTI.Sst = OpenXMLHandling.GetSharedStringTable(XLTI.XlDocument);
            OpenXMLTables.SharedStringsAddFixed(XLTI);
            // When no main sheet name is set, the localized tables text is used.
            // StrSheetNameBaseNow follows the current base name, which a JH line with a
            // <&SHEET=...> tag can change.
            XLTI.StrSheetName = tdc.Tdg.Sos.StrMainSheet;
            if (string.IsNullOrWhiteSpace(XLTI.StrSheetName))
                XLTI.StrSheetName = AllTexts.INF_Table_Tables;
            XLTI.StrSheetNameBaseNow = XLTI.StrSheetName;
            // Leading header pass: the BE row is skipped through firstline, and JH and JF rows
            // before any other key set the header and footer. The loop stops at the first other
            // key and leaves that row in Sc, so the main loop processes it first.
            StringCollection Sc = new StringCollection();
            bool firstline = true;
            try
            {
                while (true)
                {
                    Sc = HandleSpread.ReadCSVRow(SFD, ref ipos);
                    if (Sc == null)
                        break;
                    if (Sc.Count < 0)
                        continue;
                    string strKey = Sc[0];
                    if (firstline)
                    {
                        firstline = false;
                        continue;
                    }
                    // A key cell that still carries its quote, such as "\"JH\"" (four characters
                    // or more), is cut to the two characters after the quote.
                    if (strKey.Length >= 4 && strKey[0] == '"')
                        strKey = strKey.Substring(1, 2);
                    // BE is accepted and ignored, so a second BE does not end the header pass.
                    if (strKey == "BE")
                    {
                    }
                    else if (strKey == "JH")
                    {
                        if (Sc.Count >= 2)
                        {
                            XLTI.StrHeader = Sc[1];
                            // For a header of Survey<&SHEET=North>, the sheet name is North and
                            // the stored header becomes Survey. Without a tag the header is kept
                            // unchanged and the base name stays as it was.
                            string strSheetName = GetSheetNameFromHeader(XLTI.StrHeader, out string strHeaderStripped);
                            XLTI.StrHeader = strHeaderStripped;
                            if (!string.IsNullOrWhiteSpace(strSheetName))
                                XLTI.StrSheetNameBaseNow = strSheetName;
                        }
                    }
                    else if (strKey == "JF")
                    {
                        if (Sc.Count >= 2)
                            XLTI.StrFooter = Sc[1];
                    }
                    else
                        break;
                }
            }
            catch (Exception e)
            {
                // Errors in the header pass are shown, and the conversion carries on with whatever
                // header was read.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // FirstTime makes the first loop pass use the row left in Sc by the header pass
            // instead of reading a new one.
            bool FirstTime = true;
            // StrSheetNameBaseTop is the base name in force before any table. SheetNameWithExtra
            // uses only the extra text for sheets of this base, and a prefixed name for later
            // bases.
            XLTI.StrSheetNameBaseTop = XLTI.StrSheetNameBaseNow;
            // Styles are built from the option settings, including the Dps lists filled above,
            // before the contents sheet and any table row is written.
            XLTI.XlStyleSheet = WP.Workbook.WorkbookPart.WorkbookStylesPart.Stylesheet;
            XLTI.Tsi = new TableStyleIndices();
            XLTI.Tsi.StylesFromOptionSettings(XLTI.XlStyleSheet, tdc.Tdg.Sos);
            OpenXMLTables.MakeContentsSheet(XLTI, tdc);
            OpenXMLTables.HeaderToContents(XLTI, tdc.Tdg.Sos.SpreadSingleSheet, XLTI.StrSheetNameBaseNow);
            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(3);
            Thread.Sleep(0);
            // Borders are only collected in Cbc while rows are written. OutputTable writes them to
            // the sheet with BordersToExcel at the end of each table.
            XLTI.Cbc = new CellBorderCollection();
            // k counts TE rows, so a TB row without a second column gets the fallback IDs "1",
            // "2", and so on.
            Int32 k = 0;
            string strTableID = null;
            TableClassic tc2 = null;
            // These per-table flags are reset at each TB row and set by row keys inside the block.
            // At TE they decide which extra variants are worth writing. FirstTotalRow counts RH
            // rows and reaches OutputTable as rowHeaders.
            Int32 FirstTotalRow = 0;
            bool PrintHorizontalTotal = false;
            bool PrintTotalRow = false;
            bool PrintRowSigMarkers = false;
            bool PrintOtherPercents = false;
            bool hasSigMarkers = false;
            bool FirstBase = false;
            // FiGeneral holds the formats of the current table. With CSV formats it starts as the
            // plain defaults and is rebuilt from each table's first IN line; otherwise it starts
            // as FiForMain and may be replaced by a table's FiTable at TE.
            FormatInfo[] FiGeneral;
            if (formatsInCSV)
                FiGeneral = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
            else
                FiGeneral = HandleFormats.CopyFormatArray(FiForMain);
            // The format string last applied. An identical IN line is not parsed again, and this
            // value carries over from one table to the next.
            string strLastFormat = "";
            // The wait cursor is shown only when no worker runs the conversion, and the finally
            // block puts the old cursor back.
            Cursor csr = null;
            if (BwConvertCSV == null)
            {
                csr = mainClass.Cursor;
                mainClass.Cursor = Cursors.WaitCursor;
            }
            try
            {
                // typeTBandTypeTE is true between a TB and its TE; rows are buffered in ScRows
                // only then.
                bool typeTBandTypeTE = false;
                Int32 progresslast = 0;
                List<StringCollection> ScRows = new List<StringCollection>();
                // Main loop: it ends at end of file, at an EN row, or when the worker is asked to
                // cancel. Rows outside a TB..TE block are used only for headers, footers and
                // format tracking.
                while (true)
                {
                    Thread.Sleep(0);
                    if (BwConvertCSV != null && BwConvertCSV.CancellationPending)
                        break;
                    if (FirstTime)
                        FirstTime = false;
                    else
                        Sc = HandleSpread.ReadCSVLineStrip(SFD, ref ipos);
                    if (Sc == null)
                        break;
                    // Rows with no cells are skipped.
                    if (Sc.Count <= 0)
                        continue;
                    string strKey = Sc[0];
                    if (strKey.Length >= 4 && strKey[0] == '"')
                        strKey = strKey.Substring(1, 2);

                    // TB opens a table: the flags are reset, the ID comes from the second cell
                    // when present, and a fresh buffer starts with the TB row itself. TryGetValue
                    // leaves tc2 null for an unknown ID.
                    if (strKey == "TB")
                    {
                        FirstTotalRow = 0;
                        PrintHorizontalTotal = false;
                        PrintTotalRow = false;
                        PrintRowSigMarkers = false;
                        PrintOtherPercents = false;
                        hasSigMarkers = false;
                        FirstBase = false;
                        strTableID = (k + 1).ToString();
                        if (Sc.Count > 1)
                        {
                            strTableID = Sc[1];
                        }
                        dicTables.TryGetValue(strTableID, out tc2);
                        typeTBandTypeTE = true;
                        ScRows = new List<StringCollection>();
                        ScRows.Add(Sc);
                        if (BwConvertCSV != null)
                        {
                            // Progress is 4 plus 90 times the share of the file read, in Int64
                            // arithmetic. For example, position 500 of 1000 gives 4 + 45 = 49, so
                            // the value stays within 4 to 94 and is reported only when it changes.
                            Int32 progressnow = (int)((SFD.FsSpread.Position * 90) / SFD.FsSpread.Length) + 4;
                            if (progressnow != progresslast)
                                BwConvertCSV.ReportProgress(progressnow);
                            progresslast = progressnow;
                        }
                        Thread.Sleep(0);
                    }
                    else if (strKey == "EN")
                        break;
                    else if (strKey == "JH")
                    {
                        // A JH row inside the body replaces the header. In single-sheet mode with
                        // a sheet in use, a tag naming a different sheet writes the header to the
                        // contents sheet and switches the base name, so the next TE opens or
                        // reuses that sheet. Otherwise the header goes into the current sheet
                        // between two 8-point blank rows. With no sheet in use yet, only the
                        // stored header changes. In multi-sheet mode the header goes to the
                        // contents sheet under the tag's name.
                        if (Sc.Count >= 2)
                        {
                            XLTI.StrHeader = Sc[1];
                            string strSheetName = GetSheetNameFromHeader(XLTI.StrHeader, out string strHeaderStripped);
                            XLTI.StrHeader = strHeaderStripped;
                            if (tdc.Tdg.Sos.SpreadSingleSheet)
                            {
                                if (XLTI.SingleSheetInUse)
                                {
                                    if (!string.IsNullOrWhiteSpace(strSheetName) && strSheetName != XLTI.StrSheetNameBaseNow)
                                    {
                                        // naming sheet from header consistent with -SHEET option
                                        OpenXMLTables.HeaderToContents(XLTI, tdc.Tdg.Sos.SpreadSingleSheet, strSheetName);
                                        XLTI.StrSheetNameBaseNow = strSheetName;
                                    }
                                    else
                                    {
                                        OpenXMLTables.BlankRowHeight(XLTI, 8);
                                        OpenXMLTables.HeaderToExcel(XLTI);
                                        OpenXMLTables.BlankRowHeight(XLTI, 8);
                                    }
                                }
                            }
                            else
                                OpenXMLTables.HeaderToContents(XLTI, tdc.Tdg.Sos.SpreadSingleSheet, strSheetName);
                        }
                    }
                    else if (strKey == "JF")
                    {
                        // The footer is stored in every case. It is written at once only when a
                        // single sheet is already in use, followed by an 8-point blank row.
                        if (Sc.Count >= 2)
                        {
                            XLTI.StrFooter = Sc[1];
                            if (tdc.Tdg.Sos.SpreadSingleSheet)
                            {
                                if (XLTI.SingleSheetInUse)
                                {
                                    OpenXMLTables.FooterToExcel(XLTI);
                                    OpenXMLTables.BlankRowHeight(XLTI, 8);
                                }
                            }
                        }
                    }
                    else if (strKey == "IN" && Sc.Count >= 8)
                    {
                        // Column 7 holds the format string. When the separator inside quoted
                        // settings split it, the pieces are joined back while column 7 ends with '
                        // and the next column starts with '. For example, /F='a' and 'b' become
                        // /F='a','b' with a comma separator; Trim then drops outer quotes and
                        // slashes.
                        Int32 iadd = 8;
                        while (true)
                        {
                            if (Sc.Count <= iadd)
                                break;
                            if (!Sc[7].EndsWith("'") || !Sc[iadd].StartsWith("'"))
                                break;
                            Sc[7] = Sc[7] + SFD.StrSeparator + Sc[iadd];
                            ++iadd;
                        }
                        string strFormats = Sc[7].Trim('"', '/');
                        // The first IN row of each table sets FiGeneral and the widths, unless its
                        // string equals the last one applied. That row is not buffered. A later IN
                        // row in the same block with a different string is buffered, so
                        // OutputTable switches formats from that row on. Repeats are dropped.
                        if (!FirstBase)
                        {
                            FirstBase = true;
                            if (strFormats != strLastFormat)
                            {
                                strLastFormat = strFormats;
                                EntryLog el = new EntryLog(AllTexts.INF_Log_TableFormats, null);
                                FormatSettingList fsl = new FormatSettingList(strFormats);
                                CheckTablesClass.CheckFormats(el, Pdp, AllTexts.INF_Log_TableFormats, TableWhereFormat.InfoLine, 0, fsl);
                                FiGeneral = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
                                if (!HandleFormats.FormatArrayUpdateFromList(FiGeneral, fsl))
                                    MessageBox.Show(AllTexts.ERR_Format_Error, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                tdc.Tdg.Sos.RowLabelWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiGeneral, FormatID.RowLabelWidth);
                                tdc.Tdg.Sos.ColumnWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiGeneral, FormatID.ColumnWidth);
                            }
                        }
                        else if (strFormats != strLastFormat)
                        {
                            strLastFormat = strFormats;
                            if (typeTBandTypeTE)
                                ScRows.Add(Sc);
                        }
                    }
                    else if (strKey == "TE")
                    {
                        // k counts every TE row, even one without an open table; a TE without a TB
                        // writes nothing because strTableID is null.
                        ++k;
                        if (strTableID != null)
                        {
                            // When formats come from the tables JSON and the table was found, its
                            // own FiTable replaces FiGeneral. FiGeneral keeps that value for later
                            // tables that are not found.
                            if (!formatsInCSV && tdc != null && tc2 != null && tc2.FiTable != null)
                                FiGeneral = tc2.FiTable;

                            // The table name is the localized table text plus the ID, for example
                            // the text followed by " 5".
                            XLTI.StrTableName = AllTexts.INF_Table_Table + " " + strTableID;
                            OpenXMLTables.ClearTableSettings(XLTI);
                            // Single-sheet mode: the row state of the sheet in use is saved first.
                            // If the base sheet already exists, FindTableSheet loads its state and
                            // a blank row separates this table from the one before. Otherwise a
                            // new sheet is created, registered and laid out.
                            if (tdc.Tdg.Sos.SpreadSingleSheet)
                            {
                                if (XLTI.SingleSheetInUse)
                                    SaveTableSheetDetails(XLTI, TSD);
                                TableSheetDetails tsdOld = FindTableSheet(XLTI, TSD, XLTI.StrSheetNameBaseNow);
                                if (tsdOld != null)
                                    OpenXMLTables.BlankRow(XLTI);
                                else
                                {
                                    OpenXMLTables.MakeTableSheetSingle(XLTI, XLTI.StrSheetNameBaseNow, tdc);
                                    AddTableSheetDetails(XLTI, TSD, XLTI.StrSheetNameBaseNow, TableSpreadExtraType.None);
                                    OpenXMLTables.TableLayoutBasics(XLTI, tdc);
                                    OpenXMLTables.TableHeaderFooter(XLTI, tdc);
                                }
                            }
                            else
                                OpenXMLTables.MakeTableSheet(XLTI, strTableID, tdc);

                            // The main variant is always written. Each extra variant is written
                            // only when its option is set and the block has rows it would show,
                            // unless its All option is set. Figures needs RW or RS rows. Percents
                            // needs PV, PH, PT, PI or RS rows. PercentsWithSigs needs markers with
                            // PV or RS rows. The chart variants need RW or PV rows respectively.
                            // Each variant renders the same buffered rows again on its own sheet.
                            OutputTable(Pdp, XLTI, FiGeneral, tdc, tc2, ScRows, FirstTotalRow, TableSpreadExtraType.None);
                            if (tdc.Tdg.Sos.ExtraFiguresOnly && (tdc.Tdg.Sos.ExtraFiguresOnlyAll || PrintHorizontalTotal || PrintTotalRow))
                            {
                                MakeExtraTableSheet(XLTI, TSD, tdc, strTableID, tdc.Tdg.Sos.StrExtraFiguresOnly, TableSpreadExtraType.Figures);
                                OutputTable(Pdp, XLTI, FiGeneral, tdc, tc2, ScRows, FirstTotalRow, TableSpreadExtraType.Figures);
                            }
                            if (tdc.Tdg.Sos.ExtraPercentsOnly && (tdc.Tdg.Sos.ExtraPercentsOnlyAll || PrintRowSigMarkers || PrintOtherPercents || PrintTotalRow))
                            {
                                MakeExtraTableSheet(XLTI, TSD, tdc, strTableID, tdc.Tdg.Sos.StrExtraPercentsOnly, TableSpreadExtraType.Percents);
                                OutputTable(Pdp, XLTI, FiGeneral, tdc, tc2, ScRows, FirstTotalRow, TableSpreadExtraType.Percents);
                            }
                            if (tdc.Tdg.Sos.ExtraPercentsWithSigs)
                            {
                                if (tdc.Tdg.Sos.ExtraPercentsWithSigsAll || (hasSigMarkers && (PrintRowSigMarkers || PrintTotalRow)))
                                {
                                    MakeExtraTableSheet(XLTI, TSD, tdc, strTableID, tdc.Tdg.Sos.StrExtraPercentsWithSigs, TableSpreadExtraType.PercentsWithSigs);
                                    OutputTable(Pdp, XLTI, FiGeneral, tdc, tc2, ScRows, FirstTotalRow, TableSpreadExtraType.PercentsWithSigs);
                                }
                            }
                            if (tdc.Tdg.Sos.ExtraChartFigures && PrintHorizontalTotal)
                            {
                                MakeExtraTableSheet(XLTI, TSD, tdc, strTableID, tdc.Tdg.Sos.StrExtraChartFigures, TableSpreadExtraType.ChartFigures);
                                OutputTable(Pdp, XLTI, FiGeneral, tdc, tc2, ScRows, FirstTotalRow, TableSpreadExtraType.ChartFigures);
                            }
                            if (tdc.Tdg.Sos.ExtraChartPercents && PrintRowSigMarkers)
                            {
                                MakeExtraTableSheet(XLTI, TSD, tdc, strTableID, tdc.Tdg.Sos.StrExtraChartPercents, TableSpreadExtraType.ChartPercents);
                                OutputTable(Pdp, XLTI, FiGeneral, tdc, tc2, ScRows, FirstTotalRow, TableSpreadExtraType.ChartPercents);
                            }
                        }
                        typeTBandTypeTE = false;
                        strTableID = null;
                    }
                    else
                    {
                        // Keys not handled above only set the flags that TE reads, and are then
                        // buffered. RH rows are counted so OutputTable knows whether there are
                        // several row headers.
                        if (strKey == "RH")
                            ++FirstTotalRow;
                        else if (strKey == "RW")
                            PrintHorizontalTotal = true;
                        else if (strKey == "RS")
                            PrintTotalRow = true;
                        else if (strKey == "PV")
                            PrintRowSigMarkers = true;
                        else if (strKey == "PH" || strKey == "PT" || strKey == "PI")
                            PrintOtherPercents = true;
                        else if (strKey == "MK")
                        {
                            // With MarkersKeepEmpty, a bare MK row gets two empty cells so it has
                            // label and data positions, and it counts as markers even if blank.
                            // Otherwise, markers count only when a cell after the key is not
                            // blank.
                            if (tdc.Tdg.Sos.MarkersKeepEmpty)
                            {
                                if (Sc.Count == 1)
                                {
                                    Sc.Add("");
                                    Sc.Add("");
                                }
                                hasSigMarkers = true;
                            }
                            else if (!hasSigMarkers)
                            {
                                for (int i = 1; i < Sc.Count; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(Sc[i]))
                                    {
                                        hasSigMarkers = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Rows between TE and the next TB are not buffered.
                        if (typeTBandTypeTE)
                            ScRows.Add(Sc);
                    }
                }
                // After a cancel, the contents sheet is marked as cancelled. The sheets are still
                // frozen and the document is still closed below, and the method later returns true
                // without opening the file.
                if (BwConvertCSV != null && BwConvertCSV.CancellationPending)
                    OpenXMLTables.ContentsCancelled(XLTI);
                Thread.Sleep(0);
                // Progress reaches 95 after the contents sheet is frozen.
                OpenXMLTables.ContentsFreeze(XLTI);
                if (BwConvertCSV != null)
                    BwConvertCSV.ReportProgress(95);
                // In single-sheet mode OutputTable adds no freeze view, so each registered sheet
                // gets one view here. The arguments 2, 2 and 1 are passed with the sheet's extra
                // variant type.
                if (tdc.Tdg.Sos.SpreadSingleSheet)
                {
                    foreach (TableSheetDetails tsd in TSD)
                    {
                        XLTI.XlWorksheet = tsd.Worksheet;
                        SheetView sv = OpenXMLTables.MakeFreezeSheetView(XLTI, 2, 2, 1, tsd.Tset);
                        XLTI.XlWorksheet.GetFirstChild<SheetViews>().Append(sv);
                    }
                }
                if (BwConvertCSV != null)
                    BwConvertCSV.ReportProgress(96);
                Thread.Sleep(0);
                // The CSV is closed before the document on this path and on the error path.
                HandleSpread.CloseCSV(SFD);
                XLTI.XlDocument.Close();
            }
            catch (Exception e)
            {
                // Any error while writing is shown. Both files are closed, with errors from the
                // closes ignored, and the method returns false; the finally block still restores
                // the cursor.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                try
                {
                    HandleSpread.CloseCSV(SFD);
                    XLTI.XlDocument.Close();
                }
                catch
                {
                }
                return false;
            }
            finally
            {
                if (BwConvertCSV == null)
                    mainClass.Cursor = csr;
            }
            // A cancelled run returns true here, without opening the workbook and without deleting
            // any file.
            if (BwConvertCSV != null && BwConvertCSV.CancellationPending)
                return true;
            Thread.Sleep(0);
            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(97);
            // The workbook is opened for viewing unless text tables are preferred and text output
            // is on.
            if (!Pdp.PreferTextTables || !tdc.Tdg.OutputTXT)
                OpenXMLHandling.ViewFileInExcel(mainClass.psMain, xlName);
            if (BwConvertCSV != null)
                BwConvertCSV.ReportProgress(100);
            // Clean-up after success, with any file error ignored. DeleteCSV removes the source
            // CSV. DeleteAll removes the tables file and files named from its base path: .stpn, "
            // Log.txt", " Contents.txt", and " Tables.txt" unless text tables are preferred.
            try
            {
                string ext = Path.GetExtension(tdc.StrFullPath);
                // The base is the full path without its extension, so Job.abc gives Job, and then
                // Job.stpn and Job Log.txt.
                string strBase = tdc.StrFullPath.Substring(0, tdc.StrFullPath.Length - ext.Length);
                string strFile;
                if (tdc.Tdg.Sos.DeleteCSV)
                {
                    strFile = strTablesCSVFile;
                    if (File.Exists(strFile))
                        File.Delete(strFile);
                }
                if (tdc.Tdg.Sos.DeleteAll)
                {
                    strFile = tdc.StrFullPath;
                    if (File.Exists(strFile))
                        File.Delete(strFile);
                    strFile = strBase + ".stpn";
                    if (File.Exists(strFile))
                        File.Delete(strFile);
                    strFile = strBase + " Log.txt";
                    if (File.Exists(strFile))
                        File.Delete(strFile);
                    strFile = strBase + " Contents.txt";
                    if (File.Exists(strFile))
                        File.Delete(strFile);
                    if (!Pdp.PreferTextTables)
                    {
                        strFile = strBase + " Tables.txt";
                        if (File.Exists(strFile))
                            File.Delete(strFile);
                    }
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Prepares the sheet for one extra variant of a table and makes it current in xti. In
        /// single-sheet mode it saves the row state of the sheet in use and builds the name from
        /// the current base. An existing sheet is reused with a blank row; a new one is created,
        /// registered and laid out. In multi-sheet mode the name comes from the table ID, so table
        /// 5 with extra text Figs gives 5_Figs.
        /// </summary>
        public static void MakeExtraTableSheet(ExcelTableInfo xti, List<TableSheetDetails> TSD, TablesDetailsClassic tdc, string strTableName, string strExtra, TableSpreadExtraType tset)
        {
            if (xti.SingleSheetInUse)
                SaveTableSheetDetails(xti, TSD);
            // Table settings are cleared before the target sheet is chosen, so the variant starts
            // from a clean layout state on every path.
            OpenXMLTables.ClearTableSettings(xti);
            if (tdc.Tdg.Sos.SpreadSingleSheet)
            {
                string strSheet = SheetNameWithExtra(xti, xti.StrSheetNameBaseNow, strExtra);
                TableSheetDetails tsdOld = FindTableSheet(xti, TSD, strSheet);
                if (tsdOld != null)
                {
                    OpenXMLTables.BlankRow(xti);
                    return;
                }

                OpenXMLTables.MakeTableSheetSingle(xti, strSheet, tdc);
                AddTableSheetDetails(xti, TSD, strSheet, tset);
                OpenXMLTables.TableLayoutBasics(xti, tdc);
                OpenXMLTables.TableHeaderFooter(xti, tdc);
            }
            else
            {
                string strSheet = SheetNameWithExtra(xti, strTableName, strExtra);
                OpenXMLTables.MakeTableSheet(xti, strSheet, tdc);
            }
        }

        /// <summary>
        /// Blank or null input gives two spaces, which match no key. A quoted key needs at least
        /// four characters: "\"TB\"" gives TB. Otherwise the first two characters are taken, so TBx
        /// gives TB and a one-character line gives two spaces.
        /// </summary>
        public static string GetIDFromLine(string strLine)
        {
            string strID = "  ";
            if (!string.IsNullOrWhiteSpace(strLine))
            {
                if (strLine[0] == '"' && strLine.Length >= 4)
                    strID = strLine.Substring(1, 2);
                else if (strLine.Length >= 2)
                    strID = strLine.Substring(0, 2);
            }
            return strID;
        }

        /// <summary>
        /// Splits the line into columns and joins back format pieces split on quoted separators, in
        /// the same way as the IN branch of ConvertCSV. It then parses and checks the string into a
        /// FormatSettingList, logging into a local EntryLog that is not shown. It returns null,
        /// with strFormats empty, when the line has fewer than eight columns; the join loop reads
        /// Ar[7] only when there are at least nine.
        /// </summary>
        private static FormatSettingList GetFormatsFromInfoLine(ProjectDetailsPortable Pdp, SpreadFileDetails sfd, string strLine, out string strFormats)
        {
            FormatSettingList fsl = null;
            strFormats = "";
            string[] Ar = HandleSpread.GetColumnsFromLine(sfd, strLine);
            Int32 iadd = 8;
            while (true)
            {
                if (Ar.Length <= iadd)
                    break;
                if (!Ar[7].EndsWith("'") || !Ar[iadd].StartsWith("'"))
                    break;
                Ar[7] = Ar[7] + sfd.StrSeparator + Ar[iadd];
                ++iadd;
            }
            if (Ar.Length >= 8)
            {
                strFormats = Ar[7].Trim('"', '/');
                EntryLog el = new EntryLog(AllTexts.INF_Log_TableFormats, null);
                fsl = new FormatSettingList(strFormats);
                CheckTablesClass.CheckFormats(el, Pdp, AllTexts.INF_Log_TableFormats, TableWhereFormat.InfoLine, 0, fsl);
            }
            return fsl;
        }

        /// <summary>
        /// Applies fsl onto fiTable in place and shows an error box if that fails. It then adds
        /// each of the four decimal counts to its Dps list when the count is neither slot 0 nor
        /// already listed. For example, PercentagesDP {1} becomes {1,0} for a table with 0
        /// decimals, and later tables with 0 or 1 leave it unchanged.
        /// </summary>
        private static void GetExtraFormatSettings(FormatInfo[] fiTable, FormatSettingList fsl, TablesDetailsGlobal Tdg)
        {
            DecimalPlaceSettings dps = Tdg.Sos.Dps;
            if (!HandleFormats.FormatArrayUpdateFromList(fiTable, fsl))
                MessageBox.Show(AllTexts.ERR_Format_Error, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Int32 wdp = (Int32)HandleFormats.GetFormatValueNumeric(fiTable, FormatID.WeightedDecimals);
            if (dps.WeightedFiguresDP[0] != wdp && !dps.WeightedFiguresDP.Contains(wdp))
                dps.WeightedFiguresDP.Add(wdp);
            Int32 pdp = (Int32)HandleFormats.GetFormatValueNumeric(fiTable, FormatID.PercentsDecimals);
            if (dps.PercentagesDP[0] != pdp && !dps.PercentagesDP.Contains(pdp))
                dps.PercentagesDP.Add(pdp);
            Int32 mdp = (Int32)HandleFormats.GetFormatValueNumeric(fiTable, FormatID.MeansDecimals);
            if (dps.MeansDP[0] != mdp && !dps.MeansDP.Contains(mdp))
                dps.MeansDP.Add(mdp);
            Int32 sdp = (Int32)HandleFormats.GetFormatValueNumeric(fiTable, FormatID.StandardDeviationDecimals);
            if (dps.StandardDeviationDP[0] != sdp && !dps.StandardDeviationDP.Contains(sdp))
                dps.StandardDeviationDP.Add(sdp);
        }

        //
        // Methods relating to processing create of table file sheets using single_sheet
        //
        public static void AddTableSheetDetails(ExcelTableInfo xti, List<TableSheetDetails> TSD, string strSheetName, TableSpreadExtraType tset)
        {
            // Registers the sheet currently in xti with a new row list and a zero count, and
            // points xti at that same list. Rows added while this sheet is current therefore go
            // into the registered list, and only the count needs saving later.
            TableSheetDetails tsd = new TableSheetDetails
            {
                Worksheet = xti.XlWorksheet,
                SheetData = xti.XlSheetData,
                Hyperlinks = xti.XlHyperlinks,
                StrFullSheetName = strSheetName,
                Tset = tset,
                RowsSoFar = 0,
                ListOfRowsSoFar = new List<Row>(),
            };
            xti.ListOfRows = tsd.ListOfRowsSoFar;
            xti.RowsSoFar = 0;

            TSD.Add(tsd);
        }

        /// <summary>
        /// Writes the current row count and list back into the entry whose name matches
        /// xti.StrSheetName. Callers do this before another sheet becomes current so the count is
        /// not lost. A name with no entry only shows a not-found message.
        /// </summary>
        public static void SaveTableSheetDetails(ExcelTableInfo xti, List<TableSheetDetails> TSD)
        {
            foreach (TableSheetDetails t in TSD)
            {
                if (xti.StrSheetName == t.StrFullSheetName)
                {
                    t.RowsSoFar = xti.RowsSoFar;
                    t.ListOfRowsSoFar = xti.ListOfRows;
                    return;
                }
            }
            MessageBox.Show(AllTexts.INF_Not_Found + " " + xti.StrSheetName, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Makes the named sheet current: its worksheet, sheet data, hyperlinks, name, row list and
        /// count are copied into xti. The name comparison is exact and case-sensitive. With no
        /// match, it returns null and leaves xti unchanged.
        /// </summary>
        public static TableSheetDetails FindTableSheet(ExcelTableInfo xti, List<TableSheetDetails> TSD, string strName)
        {
            foreach (TableSheetDetails t in TSD)
            {
                if (strName == t.StrFullSheetName)
                {
                    xti.XlWorksheet = t.Worksheet;
                    xti.XlSheetData = t.SheetData;
                    xti.XlHyperlinks = t.Hyperlinks;
                    xti.StrSheetName = strName;
                    xti.ListOfRows = t.ListOfRowsSoFar;
                    xti.RowsSoFar = t.RowsSoFar;
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// A blank extra text leaves the name unchanged. For the top base name, the extra text
        /// alone is used; for any other name, the two are joined with an underscore. For example,
        /// with top base Tables and extra Figs, Tables gives Figs and North gives North_Figs.
        /// </summary>
        public static string SheetNameWithExtra(ExcelTableInfo xti, string strSheetName, string strExtra)
        {
            if (!string.IsNullOrWhiteSpace(strExtra))
            {
                if (strSheetName == xti.StrSheetNameBaseTop)
                    return strExtra;
                else
                    return strSheetName + "_" + strExtra;
            }
            return strSheetName;
        }

        /// <summary>
        /// It returns null, leaving the header unchanged, when the tag is missing, has no closing
        /// '&gt;', or has an empty or blank name. For a header of Survey&lt;&amp;SHEET=North&gt;, x
        /// is 6 and endsheet is 5. The removed text is 8 + 5 + 1 = 14 characters, which is why the
        /// length is endsheet + 9. Spaces are removed from the name, so North East becomes
        /// NorthEast.
        /// </summary>
        public static string GetSheetNameFromHeader(string strHeader, out string strHeaderStripped)
        {
            strHeaderStripped = strHeader;
            Int32 x = strHeader.IndexOf("<&SHEET=");
            if (x < 0)
                return null;
            string strSheet = strHeader.Substring(x + 8);
            Int32 endsheet = strSheet.IndexOf('>');
            if (endsheet <= 0)
                return null;
            string str = strSheet.Substring(0, endsheet);
            // x = index of "<&SHEET="
            // endsheet = index of ">"
            if (!string.IsNullOrWhiteSpace(str))
            {
                strHeaderStripped = strHeader.Replace(strHeader.Substring(x, endsheet + 9), "");
                return str.Trim().Replace(" ", "");
            }
            return null;
        }

        /// <summary>
        /// Writes one buffered table block to the current sheet for variant tset. A first pass
        /// sizes the table, and format flags decide how many total columns lead the data. A second
        /// pass filters rows for the variant and writes each kept row through the Output* helpers.
        /// Border, grouping and marker state is carried from row to row. At the end, borders, the
        /// freeze view (multi-sheet mode only) and a contents entry are added.
        /// </summary>
        public static void OutputTable(ProjectDetailsPortable Pdp, ExcelTableInfo Xti, FormatInfo[] FiForTable, TablesDetailsClassic tdc, TableClassic tc, List<StringCollection> RowsList, Int32 rowHeaders, TableSpreadExtraType tset)
        {
            Thread.Sleep(0);
            Int64 i;
            bool hasColCodes = false;
            bool hasColFlags = false;
            // The widest row, ignoring IN and CP rows, sets ColumnsInTable, which this loop only
            // ever raises. CF and CM rows are noted because they decide whether CL and CM rows
            // count as the last header row.
            for (i = 0; i < RowsList.Count; i++)
            {
                StringCollection Sc = RowsList[(Int32)i];
                string str = Sc[0];
                // The key is the first two characters of the first cell whenever it is longer than
                // one character.
                if (str.Length > 1)
                    str = str.Substring(0, 2);
                if (str == "IN" || str == "CP")
                    continue;
                if (str == "CF")
                    hasColFlags = true;
                if (str == "CM")
                    hasColCodes = true;
                if (Sc.Count > Xti.ColumnsInTable)
                    Xti.ColumnsInTable = Sc.Count;
            }
            // Without row labels there is no total row.
            bool hasRowLabels = HandleFormats.GetFormatValueBoolean(FiForTable, FormatID.RowLabels);
            bool HAVETOTALROW = HandleFormats.GetFormatValueBoolean(FiForTable, FormatID.TotalRow);
            bool UNCOUNTEDBASE = HandleFormats.GetFormatValueBoolean(FiForTable, FormatID.UncountedBase);
            bool HORIZONTALTOTAL = HandleFormats.GetFormatValueBoolean(FiForTable, FormatID.HorizontalTotal);
            if (!hasRowLabels)
                HAVETOTALROW = false;

            // ColumnsTotal counts the total columns after the label column: one for a horizontal
            // total and one for an uncounted base, each doubled with a total row. With both flags
            // and a total row it grows by 4. If there is a total row and this leaves no room, it
            // is capped at ColumnsInTable - 2, so 5 columns give 3.
            if (HORIZONTALTOTAL)
            {
                Xti.ColumnsTotal++;
                if (HAVETOTALROW)
                    Xti.ColumnsTotal++;
            }
            if (UNCOUNTEDBASE)
            {
                Xti.ColumnsTotal++;
                if (HAVETOTALROW)
                    Xti.ColumnsTotal++;
            }
            if (HAVETOTALROW && Xti.ColumnsTotal + 2 > Xti.ColumnsInTable)
                Xti.ColumnsTotal = Xti.ColumnsInTable - 2;

            // Chart variants drop the total columns when there is at least one data column beyond
            // them. For example, ColumnsInTable 8 and ColumnsTotal 2 give duplicatePV 2,
            // ColumnsTotal 0 and ColumnsInTable 6, and each row later loses its cells 2 and 3.
            Int32 duplicatePV = 0;
            if (tset == TableSpreadExtraType.ChartFigures || tset == TableSpreadExtraType.ChartPercents)
            {
                if (Xti.ColumnsInTable > Xti.ColumnsTotal + 2)
                {
                    duplicatePV = Xti.ColumnsTotal;
                    Xti.ColumnsTotal = 0;
                    Xti.ColumnsInTable -= duplicatePV;
                }
            }
            // dpw holds each decimal count's index into the Dps lists, used below to pick the
            // style variant.
            DecimalPlaceWhich dpw = GetWhichDecimals(tdc, FiForTable);

            // In multi-sheet mode each table starts with no borders and no freeze row. In
            // single-sheet mode both are left as they are.
            if (!tdc.Tdg.Sos.SpreadSingleSheet)
            {
                Xti.Cbc.Clear();
                Xti.RowsToFreeze = 0;
            }
            // The right border sits after the label and total columns, for example at column 4
            // with two total columns.
            Xti.RightMostBorder = 2 + Xti.ColumnsTotal;
            if (Xti.ColumnsTotal > 0)
                Xti.RightBorders.Add(Xti.RightMostBorder);

            // State carried across rows. FirstTotal stays 1 until a total row has drawn its top
            // border. numTopBottomRows is 2 after RU/RT/RE rows, and a later border clears it.
            // orphanRows counts the rows left in the current group of label-less data rows that
            // share one marker row. strTableTotalRowLabel holds the label of a filtered-out row
            // until a kept row uses it.
            Int32 FirstTotal = 1;
            bool hasSigMarkers = false;
            bool IsRowTotal = false;
            bool IsBottomBorder = false;
            bool IsDataZone = false;
            bool IsLineAfterTotal = false;
            bool IsLineAfterRow = false;
            bool IsLineAfterCol = false;
            bool IsStatsBase = false;
            bool IsLastRow = false;
            bool IsColTotal = false;
            Int32 numTopBottomRows = 0;
            Int32 orphanRows = 0;
            string[] StrRowMarkers = null;
            SigMarkerFillColour[] SigMarkerColours = null;
            string strAddressOfTable = null;
            string strTableTotalRowLabel = "";
            for (i = 0; i < RowsList.Count; i++)
            {
                // The row is copied so that column removal, label filling and marker edits do not
                // change the buffered rows that later variants reuse.
                StringCollection Sc = new StringCollection();
                foreach (string s in RowsList[(Int32)i])
                    Sc.Add(s);
                string str = Sc[0];
                if (str.Length > 1)
                    str = str.Substring(0, 2);
                // A buffered IN row switches formats from here on: its pieces are joined back
                // (with a comma here), FiForTable is rebuilt from the defaults plus the string,
                // and dpw is recomputed.
                if (str == "IN" && Sc.Count >= 8)
                {
                    Int32 iadd = 8;
                    while (true)
                    {
                        if (Sc.Count <= iadd)
                            break;
                        if (!Sc[7].EndsWith("'") || !Sc[iadd].StartsWith("'"))
                            break;
                        Sc[7] = Sc[7] + "," + Sc[iadd];
                        ++iadd;
                    }
                    string strFormats = Sc[7].Trim('"', '/');
                    EntryLog el = new EntryLog(AllTexts.INF_Log_TableFormats, null);
                    FormatSettingList fsl = new FormatSettingList(strFormats);
                    CheckTablesClass.CheckFormats(el, Pdp, AllTexts.INF_Log_TableFormats, TableWhereFormat.InfoLine, 0, fsl);
                    FiForTable = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
                    if (!HandleFormats.FormatArrayUpdateFromList(FiForTable, fsl))
                        MessageBox.Show(AllTexts.ERR_Format_Error, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dpw = GetWhichDecimals(tdc, FiForTable);
                }
                // RemoveAt(2) repeated duplicatePV times removes the total cells that follow the
                // label. Rows too short to hold them are left as they are.
                if (duplicatePV > 0 && Sc.Count > 2 + duplicatePV)
                {
                    for (int j = 0; j < duplicatePV; j++)
                        Sc.RemoveAt(2);
                }
                // only write TABLE and request lines if not printing rows/cols
                bool doRow = true;
                // Variant filters. Figures drops CM, MK and percent rows. Percents drops CM, MK
                // and RW. PercentsWithSigs drops RW, PH, PT and PI. The chart variants also drop
                // header, blank and total rows. A dropped data row's label is saved if none is
                // pending. If a dropped PV row carries Male and the next kept row has an empty
                // label, that row is written as Male.
                if (tset == TableSpreadExtraType.Figures)
                {
                    if (str == "CM" || str == "MK")
                        doRow = false;
                    else if (str == "PV" || str == "PH" || str == "PT" || str == "PI")
                    {
                        if (strTableTotalRowLabel == "" && Sc.Count >= 2)
                            strTableTotalRowLabel = Sc[1];
                        doRow = false;
                    }
                }
                else if (tset == TableSpreadExtraType.Percents)
                {
                    if (str == "CM" || str == "MK")
                        doRow = false;
                    else if (str == "RW")
                    {
                        if (strTableTotalRowLabel == "" && Sc.Count >= 2)
                            strTableTotalRowLabel = Sc[1];
                        doRow = false;
                    }
                }
                else if (tset == TableSpreadExtraType.PercentsWithSigs)
                {
                    if (str == "RW" || str == "PH" || str == "PT" || str == "PI")
                    {
                        if (strTableTotalRowLabel == "" && Sc.Count >= 2)
                            strTableTotalRowLabel = Sc[1];
                        doRow = false;
                    }
                }
                else if (tset == TableSpreadExtraType.ChartFigures || tset == TableSpreadExtraType.ChartPercents)
                {
                    if (str == "CM" || str == "CP" || str == "CF" || str == "IN" || str == "BL")
                        doRow = false;
                    else if (str == "RU" || str == "RE" || str == "RT" || str == "CP" || str == "UC")
                        doRow = false;
                    else if (str == "RH" || str == "RI")
                        doRow = false;
                    if (tset == TableSpreadExtraType.ChartFigures)
                    {
                        if (str == "MK")
                            doRow = false;
                        else if (str == "PV" || str == "PH" || str == "PT" || str == "PI")
                        {
                            if (strTableTotalRowLabel == "" && Sc.Count >= 2)
                                strTableTotalRowLabel = Sc[1];
                            doRow = false;
                        }
                    }
                    else if (tset == TableSpreadExtraType.ChartPercents)
                    {
                        if (str == "MK" || str == "RS")
                            doRow = false;
                        else if (str == "PH" || str == "PT" || str == "PI" || str == "RW")
                        {
                            if (strTableTotalRowLabel == "" && Sc.Count >= 2)
                                strTableTotalRowLabel = Sc[1];
                            doRow = false;
                        }
                    }
                }
                // TB writes the table name row. The address of column 2 on that row is kept for
                // the contents link written at the end.
                if (str == "TB")
                {
                    OpenXMLTables.TableNameToExcel(Xti, false, tdc.Tdg.Sos.HideContentsLink, tset);
                    strAddressOfTable = ExcelCellNames.GetExcelCellName(2, Xti.RowsSoFar);
                }
                else if (doRow && str == "BL")
                {
                    // Blank lines are skipped while column header rows are being written. Inside
                    // the data zone, a blank line is written as an 8-point row only with
                    // KeepBlankLines, but it always counts against the current group. Before the
                    // data zone it is a plain blank row.
                    if (!IsBottomBorder)
                    {
                        if (IsDataZone)
                        {
                            if (tdc.Tdg.Sos.KeepBlankLines)
                                OutputBlankRow(Xti);
                            --orphanRows;
                        }
                        else
                            OpenXMLTables.BlankRow(Xti);
                    }
                }
                else if (doRow && str == "CM")
                {
                    // A CM row is the last header row unless the table also has CF rows.
                    Int32 isLast = 1;
                    if (hasColFlags)
                        isLast = 0;
                    OutputColIdentifiers(Xti, Sc, isLast);
                }
                else if (doRow && str == "CF")
                {
                    OutputColFlags(Xti, Sc);
                }
                else if (doRow && str == "CP")
                {
                    // The bottom border under the current row is drawn for every variant, but
                    // figures variants leave out the percentages row itself.
                    Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                    switch (tset)
                    {
                        case TableSpreadExtraType.Figures:
                        case TableSpreadExtraType.ChartFigures:
                            break;
                        default:
                            OutputColPercentages(Xti, Sc);
                            break;
                    }
                    numTopBottomRows = 0;
                }
                else if (doRow && str == "IN")
                {
                    // Info rows are written unless RemoveInfoLines is set. In chart variants an IN
                    // row is filtered out and then falls into the branch below, where it matches
                    // nothing.
                    if (!tdc.Tdg.Sos.RemoveInfoLines)
                        OpenXMLTables.InfoRow(Xti, Sc);
                }
                else if (Sc.Count > 1)
                {
                    // Data rows run this block even when filtered out, so border and grouping
                    // state stays in step across variants. All other keys act only when doRow is
                    // set.
                    if (str == "UC" || str == "RW" || str == "PV" || str == "PH" || str == "PT" || str == "PI")
                    {
                        // && binds tighter than ||, so a border goes above this row after one
                        // total row, after two unless this is PH, or after a row header, stats row
                        // or column header. The border resets the group state.
                        if (numTopBottomRows == 1 || numTopBottomRows == 2 && str != "PH" || IsLineAfterRow || IsStatsBase || IsLineAfterTotal)
                        {
                            Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                            IsLineAfterRow = false;
                            IsStatsBase = false;
                            IsLineAfterTotal = false;
                            FirstTotal = 1;
                            orphanRows = 0;
                            numTopBottomRows = 0;
                        }
                        // A PH row right after totals starts a one-row group without a border.
                        if (numTopBottomRows == 2 && str == "PH")
                        {
                            numTopBottomRows = 1;
                            orphanRows = 1;
                        }

                        IsBottomBorder = false;
                        IsDataZone = true;
                        IsLineAfterCol = true;
                        // The first data row not preceded by totals sets the freeze row, unless
                        // one is set already.
                        if (numTopBottomRows == 0 && Xti.RowsToFreeze == 0)
                            Xti.RowsToFreeze = Xti.RowsSoFar;

                        // A filtered-out data row still uses up one place in the current group.
                        if (!doRow)
                        {
                            --orphanRows;
                        }
                        else
                        {
                            // A new group starts: a border is recorded for the next row and the
                            // rows ahead are scanned. The group takes following blank and data
                            // rows with empty labels, and ends at a row with the same key, a
                            // labelled row or any other key. An MK row ends the scan and supplies
                            // the group's markers. For example, PV Male, RW with no label, then MK
                            // gives orphanRows 2.
                            if (orphanRows <= 0)
                            {
                                // setup row markers
                                Xti.Cbc.AddBorderBetweenRows(Xti.RowsSoFar + 1, 3, Xti.ColumnsInTable);
                                orphanRows = 1;
                                hasSigMarkers = false;
                                StrRowMarkers = null;
                                SigMarkerColours = null;
                                if (str == "PV")
                                    IsRowTotal = true;
                                for (Int32 j = (Int32)i + 1; j < RowsList.Count; j++)
                                {
                                    string st = RowsList[j][0];
                                    if (st == str)
                                        break;
                                    else if (st == "PV")
                                        IsRowTotal = true;
                                    else if (st == "MK")
                                    {
                                        hasSigMarkers = true;
                                        StrRowMarkers = GetRowMarkers(tdc.Tdg.Sos, RowsList[j]);
                                        SigMarkerColours = GetRowColours(StrRowMarkers);
                                        break;
                                    }
                                    else if (st != "UC" && st != "RW" && st != "PV" && st != "PH" && st != "PT" && st != "PI" && st != "BL")
                                        break;
                                    if (RowsList[j].Count > 1 && !string.IsNullOrWhiteSpace(RowsList[j][1]))
                                        break;
                                    ++orphanRows;
                                }
                            }
                            // When the group contains a PV row, only a PV row takes the markers;
                            // otherwise the first row written does. Both are cleared after use, so
                            // each marker row is used once.
                            bool markersOnRow = false;
                            if (hasSigMarkers)
                            {
                                if (str == "PV")
                                    markersOnRow = true;
                                else if (!IsRowTotal)
                                    markersOnRow = true;
                            }
                            string[] sm = null;
                            SigMarkerFillColour[] smfc = null;
                            if (markersOnRow)
                            {
                                // When markers are merged into cells with
                                // RemoveMarkersAgainstTotal, the +/- signs are stripped from the
                                // shared array in place, and no marker text is merged if nothing
                                // remains. The fill colours, worked out before stripping, are
                                // still applied.
                                if (tdc.Tdg.Sos.MarkersMergeWithCells)
                                {
                                    sm = StrRowMarkers;
                                    if (StrRowMarkers != null && tdc.Tdg.Sos.RemoveMarkersAgainstTotal && RemoveColourMarkers(sm))
                                        sm = null;
                                }
                                smfc = SigMarkerColours;
                            }
                            // An empty label takes the pending label of a filtered-out row. The
                            // pending label is cleared after every written data row.
                            if (string.IsNullOrEmpty(Sc[1]))
                                Sc[1] = strTableTotalRowLabel;
                            strTableTotalRowLabel = "";
                            OutputRows(Xti, tdc.Tdg.Sos, tset, dpw, Sc, sm, smfc, HAVETOTALROW, HORIZONTALTOTAL);
                            if (markersOnRow)
                            {
                                StrRowMarkers = null;
                                SigMarkerColours = null;
                            }
                            --orphanRows;
                        }
                    }
                    if (doRow)
                    {
                        // When markers are not merged into cells, they get their own MK row. With
                        // RemoveMarkersAgainstTotal, the signs are stripped and the row is written
                        // only if marker text remains or MarkersKeepEmpty is set. The marker state
                        // is then cleared so no later row reuses it.
                        if (str == "MK")
                        {
                            strTableTotalRowLabel = "";
                            if (!tdc.Tdg.Sos.MarkersMergeWithCells)
                            {
                                if (tdc.Tdg.Sos.RemoveMarkersAgainstTotal)
                                {
                                    if (!RemoveColourMarkers(Sc) || tdc.Tdg.Sos.MarkersKeepEmpty)
                                        OutputRowMarkers(Xti, Sc);
                                }
                                else
                                    OutputRowMarkers(Xti, Sc);
                            }
                            hasSigMarkers = false;
                            StrRowMarkers = null;
                            SigMarkerColours = null;
                        }
                        else if (str == "RU" || str == "RT" || str == "RE")
                        {
                            // RU, RT and RE total rows set numTopBottomRows to 2, so the next data
                            // row gets a border above it.
                            strTableTotalRowLabel = "";
                            IsBottomBorder = false;
                            IsDataZone = true;
                            numTopBottomRows = 2;
                            IsLineAfterTotal = false;
                            OutputRowTotal(Xti, dpw, Sc, ref FirstTotal, HAVETOTALROW, HORIZONTALTOTAL);
                        }
                        else if (str == "IT")
                        {
                            // IT and VT titles are written at once. HT and BT are only stored, for
                            // the column title row, the column label row and the contents entry.
                            Xti.StrExtraTitle = Sc[1];
                            OpenXMLTables.IdentifierTitle(Xti, Xti.StrExtraTitle, tdc.Tdg.Sos);
                        }
                        else if (str == "VT")
                        {
                            Xti.StrRowTitle = Sc[1];
                            OpenXMLTables.VerticalTitle(Xti, Xti.StrRowTitle, tdc.Tdg.Sos);
                        }
                        else if (str == "HT")
                            Xti.StrColTitle = Sc[1];
                        else if (str == "BT")
                            Xti.StrBaseTitle = Sc[1];
                        else if (str == "FT")
                        {
                            // The first FT row closes the table with a bottom border; later
                            // footnotes add none, and neither does the end of the table.
                            if (!IsLastRow)
                            {
                                Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                                IsLastRow = true;
                            }
                            IsBottomBorder = false;
                            IsDataZone = false;
                            OpenXMLTables.FootnoteTitle(Xti, Sc[1], tdc.Tdg.Sos);
                        }
                        else if (str == "CJ" || str == "CI" || str == "CH")
                        {
                            // The first column header row writes the column title row above it.
                            // IsBottomBorder makes blank lines skip until data starts, and
                            // IsLineAfterTotal puts a border above the first data row.
                            if (!IsColTotal)
                            {
                                IsColTotal = true;
                                OutputColTitle(Xti, tdc.Tdg.Sos);
                            }
                            IsBottomBorder = true;
                            OutputColHeader(Xti, Sc, tdc.Tdg.Sos);
                            IsLineAfterTotal = true;
                        }
                        else if (str == "CL")
                        {
                            if (!IsColTotal)
                            {
                                IsColTotal = true;
                                OutputColTitle(Xti, tdc.Tdg.Sos);
                            }
                            IsBottomBorder = true;
                            Xti.RightBorders.Add(Xti.ColumnsInTable);
                            if (Xti.ColumnsInTable > Xti.RightMostBorder)
                                Xti.RightMostBorder = Xti.ColumnsInTable;
                            // CL is the last header row unless the table also has CM or CF rows.
                            Int32 isLast = 1;
                            if (hasColCodes || hasColFlags)
                                isLast = 0;
                            OutputColLabel(Xti, tdc.Tdg.Sos, Sc, isLast);
                            IsLineAfterTotal = true;
                        }
                        else if (str == "RI" || str == "RH")
                        {
                            // A row header gets a border above it when it follows totals, stats or
                            // column headers.
                            strTableTotalRowLabel = "";
                            if (numTopBottomRows > 0 || IsStatsBase || IsLineAfterTotal)
                            {
                                Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                                numTopBottomRows = 0;
                                IsStatsBase = false;
                                IsLineAfterTotal = false;
                            }
                            IsBottomBorder = false;
                            IsDataZone = true;
                            IsLineAfterRow = true;
                            // The freeze row is taken at a row header only when the block has more
                            // than one RH row; RI rows are not counted.
                            if (rowHeaders > 1 && Xti.RowsToFreeze == 0)
                                Xti.RowsToFreeze = Xti.RowsSoFar;
                            OutputRowHeader(Xti, Sc);
                        }
                        else if (str == "RS")
                        {
                            // A stats row gets a border above it when it follows totals, data
                            // rows, row headers or column headers, and that border also sets the
                            // freeze row if none is set.
                            strTableTotalRowLabel = "";
                            if (numTopBottomRows > 0 || IsLineAfterCol || IsLineAfterRow || IsLineAfterTotal)
                            {
                                Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                                numTopBottomRows = 0;
                                IsLineAfterCol = false;
                                IsLineAfterRow = false;
                                if (Xti.RowsToFreeze == 0)
                                    Xti.RowsToFreeze = Xti.RowsSoFar;
                            }
                            IsLineAfterTotal = false;
                            IsBottomBorder = false;
                            IsDataZone = true;
                            IsStatsBase = true;

                            // Stats rows take markers only from the MK row directly after them,
                            // with no group scan.
                            bool markersOnRow = false;
                            StrRowMarkers = null;
                            SigMarkerColours = null;
                            if (i + 1 < RowsList.Count && RowsList[(Int32)i + 1][0] == "MK")
                            {
                                markersOnRow = true;
                                StrRowMarkers = GetRowMarkers(tdc.Tdg.Sos, RowsList[(Int32)i + 1]);
                                SigMarkerColours = GetRowColours(StrRowMarkers);
                            }
                            string[] sm = null;
                            SigMarkerFillColour[] smfc = null;
                            if (markersOnRow)
                            {
                                if (tdc.Tdg.Sos.MarkersMergeWithCells)
                                {
                                    sm = StrRowMarkers;
                                    if (StrRowMarkers != null && tdc.Tdg.Sos.RemoveMarkersAgainstTotal && RemoveColourMarkers(sm))
                                        sm = null;
                                }
                                smfc = SigMarkerColours;
                            }
                            OutputRowStats(Xti, tdc.Tdg.Sos, tset, dpw, Sc, sm, smfc, HAVETOTALROW, HORIZONTALTOTAL);
                            if (markersOnRow)
                            {
                                StrRowMarkers = null;
                                SigMarkerColours = null;
                            }
                        }
                    }
                }
            }
            // With no freeze row set, the table freezes at its last row. Without a footnote, the
            // table is closed here with a bottom border.
            if (Xti.RowsToFreeze == 0)
                Xti.RowsToFreeze = Xti.RowsSoFar;
            if (!IsLastRow)
                Xti.Cbc.AddTableBottomBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);

            // The borders collected in Cbc are written to the sheet with the main and between-row
            // border styles.
            OpenXMLHandling.BordersToExcel(Xti, tdc.Tdg.Sos.StrBorderMain, tdc.Tdg.Sos.StrBorderBetween);
            // In multi-sheet mode each table sheet gets its own view frozen after the total
            // columns (ColumnsTotal + 2) and at RowsToFreeze, and it is not the selected tab.
            if (!tdc.Tdg.Sos.SpreadSingleSheet)
            {
                SheetView sv = OpenXMLTables.MakeFreezeSheetView(Xti, 2, Xti.ColumnsTotal + 2, Xti.RowsToFreeze, tset);
                sv.TabSelected = false;
                Xti.XlWorksheet.GetFirstChild<SheetViews>().Append(sv);
            }
            // The main variant writes a full contents row with its titles. Each extra variant adds
            // a link using the address of its table name row and its option text.
            if (tset == TableSpreadExtraType.None)
                OpenXMLTables.ContentsRowOut(Xti, strAddressOfTable, Xti.StrRowTitle, Xti.StrColTitle, Xti.StrBaseTitle, Xti.StrExtraTitle);
            else if (tset == TableSpreadExtraType.Figures)
                OpenXMLTables.ContentsExtraLink(Xti, strAddressOfTable, tset, tdc.Tdg.Sos.StrExtraFiguresOnly);
            else if (tset == TableSpreadExtraType.Percents)
                OpenXMLTables.ContentsExtraLink(Xti, strAddressOfTable, tset, tdc.Tdg.Sos.StrExtraPercentsOnly);
            else if (tset == TableSpreadExtraType.PercentsWithSigs)
                OpenXMLTables.ContentsExtraLink(Xti, strAddressOfTable, tset, tdc.Tdg.Sos.StrExtraPercentsWithSigs);
            else if (tset == TableSpreadExtraType.ChartFigures)
                OpenXMLTables.ContentsExtraLink(Xti, strAddressOfTable, tset, tdc.Tdg.Sos.StrExtraChartFigures);
            else if (tset == TableSpreadExtraType.ChartPercents)
                OpenXMLTables.ContentsExtraLink(Xti, strAddressOfTable, tset, tdc.Tdg.Sos.StrExtraChartPercents);
        }

        /// <summary>
        /// Maps each of the table's decimal counts to its index in the Dps list, using 0 when the
        /// count is missing. For example, PercentagesDP {1,0,2} and a table with 2 decimals give
        /// index 2. Entries that are not numeric formats leave the field at its initial value, and
        /// UnweightedFiguresDP is never set here.
        /// </summary>
        private static DecimalPlaceWhich GetWhichDecimals(TablesDetailsClassic tdc, FormatInfo[] FiForTable)
        {
            DecimalPlaceWhich dpw = new DecimalPlaceWhich();
            FormatInfoNumeric fiNumeric = FiForTable[(int)FormatID.WeightedDecimals] as FormatInfoNumeric;
            if (fiNumeric != null)
            {
                dpw.WeightedFiguresDP = tdc.Tdg.Sos.Dps.WeightedFiguresDP.IndexOf((int)fiNumeric.ValueLong);
                if (dpw.WeightedFiguresDP < 0)
                    dpw.WeightedFiguresDP = 0;
            }
            fiNumeric = FiForTable[(int)FormatID.PercentsDecimals] as FormatInfoNumeric;
            if (fiNumeric != null)
            {
                dpw.PercentagesDP = tdc.Tdg.Sos.Dps.PercentagesDP.IndexOf((int)fiNumeric.ValueLong);
                if (dpw.PercentagesDP < 0)
                    dpw.PercentagesDP = 0;
            }
            fiNumeric = FiForTable[(int)FormatID.MeansDecimals] as FormatInfoNumeric;
            if (fiNumeric != null)
            {
                dpw.MeansDP = tdc.Tdg.Sos.Dps.MeansDP.IndexOf((int)fiNumeric.ValueLong);
                if (dpw.MeansDP < 0)
                    dpw.MeansDP = 0;
            }
            fiNumeric = FiForTable[(int)FormatID.StandardDeviationDecimals] as FormatInfoNumeric;
            if (fiNumeric != null)
            {
                dpw.StandardDeviationDP = tdc.Tdg.Sos.Dps.StandardDeviationDP.IndexOf((int)fiNumeric.ValueLong);
                if (dpw.StandardDeviationDP < 0)
                    dpw.StandardDeviationDP = 0;
            }
            return dpw;
        }

        /// <summary>
        /// Writes the title row above the column headers. The table name goes in column 2, empty
        /// bordered cells cover the total columns, and the column title, with "&lt;br&gt;" turned
        /// into new lines, starts at the first data column. For example, ColumnsInTable 8 and
        /// ColumnsTotal 2 put the title in column 5, merged across columns 5 to 8 (4 columns).
        /// </summary>
        public static void OutputColTitle(ExcelTableInfo Xti, SpreadOptionsSettings Sos)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringCT));
            Cell c = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Xti.StrTableName, Xti.Tsi.EcfsFontTitle);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleTB;
            r.AppendChild(c);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 1, false, 0));
            for (Int32 j = 3; j < 3 + Xti.ColumnsTotal; j++)
            {
                OpenXMLHandling.AddEmptyCell(r, j, Xti.RowsSoFar);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(j, Xti.RowsSoFar, false, 1, false, 0));
            }
            string str = Xti.StrColTitle.Trim().Replace("<br>", System.Environment.NewLine);
            // The title cell is written only when there is at least one data column beyond the
            // totals.
            if (Xti.ColumnsInTable > Xti.ColumnsTotal + 2)
            {
                if (!string.IsNullOrWhiteSpace(str))
                {
                    c = OpenXMLTables.MakeCellWithShared(Xti, Xti.ColumnsTotal + 3, Xti.RowsSoFar, str, Xti.Tsi.EcfsFontColumnHeader);
                    c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCI;
                    r.AppendChild(c);
                }
                else
                    OpenXMLHandling.AddEmptyCell(r, Xti.ColumnsTotal + 3, Xti.RowsSoFar);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(Xti.ColumnsTotal + 3, Xti.RowsSoFar, true, 1, false, 0));
            }
            for (Int32 j = Xti.ColumnsTotal + 4; j < Xti.ColumnsInTable; j++)
            {
                OpenXMLHandling.AddEmptyCell(r, j, Xti.RowsSoFar);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(j, Xti.RowsSoFar, false, 1, false, 0));
            }
            Xti.Cbc.AddOrMergeBorder(new CellBorder(Xti.ColumnsInTable, Xti.RowsSoFar, false, 1, true, 1));
            // The cells are merged only across two or more data columns. The row grows when the
            // wrapped text measures over 15 points, to the measured height plus 4, and a taller
            // height already set is kept.
            if (Xti.ColumnsInTable > Xti.ColumnsTotal + 3)
            {
                OpenXMLHandling.MergeCells(Xti.XlWorksheet, Xti.RowsSoFar, Xti.ColumnsTotal + 3, Xti.RowsSoFar, Xti.ColumnsInTable);
                Int32 numcols = Xti.ColumnsInTable - Xti.ColumnsTotal - 2;
                double height = OpenXMLTables.MeasureTextHeight(Xti, str, Xti.Tsi.EcfsFontColumnHeader, Xti.FormatCLW * numcols, numcols);
                if (height > 15)
                {
                    height += 4;
                    if (r.Height == null || r.Height < height)
                    {
                        r.Height = height;
                        r.CustomHeight = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a spanning header row. Cell Sc[j] goes to column j + 1, and each non-blank cell
        /// starts a span that runs to the column before the next non-blank cell, or to the last
        /// column. For example, [CH, "", Age, "", "", Sex, ""] with 7 columns merges Age over
        /// columns 3 to 5 and Sex over 6 to 7, with right borders at columns 2 and 5.
        /// </summary>
        public static void OutputColHeader(ExcelTableInfo Xti, StringCollection Sc, SpreadOptionsSettings Sos)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            Int32 iStyle = Xti.SharedStringCH;
            if (Sc[0] == "CI")
                iStyle = Xti.SharedStringCI;
            else if (Sc[0] == "CJ")
                iStyle = Xti.SharedStringCJ;
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, iStyle));
            OpenXMLHandling.AddEmptyCell(r, 2, Xti.RowsSoFar);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, false, 0));
            Int32 start = -1;
            string strLast = "";
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                if (!string.IsNullOrWhiteSpace(Sc[j]))
                {
                    if (start > 0)
                    {
                        if (j > start)
                        {
                            OpenXMLHandling.MergeCells(Xti.XlWorksheet, Xti.RowsSoFar, start + 1, Xti.RowsSoFar, j);
                            Int32 numcols = j - start;
                            double height = OpenXMLTables.MeasureTextHeight(Xti, strLast, Xti.Tsi.EcfsFontColumnHeader, Xti.FormatCLW * numcols, numcols);
                            if (height > 15)
                            {
                                height += 4;
                                if (r.Height == null || r.Height < height)
                                {
                                    r.Height = height;
                                    r.CustomHeight = true;
                                }
                            }
                        }
                        if (!Xti.RightBorders.Contains(start))
                            Xti.RightBorders.Add(start);
                        Xti.RightBorders.Add(j);
                    }
                    start = j;
                    strLast = Sc[j];
                    Cell c = OpenXMLTables.MakeCellWithShared(Xti, j + 1, Xti.RowsSoFar, strLast, Xti.Tsi.EcfsFontColumnHeader);
                    c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCI;
                    r.AppendChild(c);
                    Xti.Cbc.AddOrMergeBorder(new CellBorder(j + 1, Xti.RowsSoFar, true, 1, false, 1));
                }
                else
                    OpenXMLHandling.AddEmptyCell(r, j + 1, Xti.RowsSoFar);
                if (start > 0)
                    Xti.Cbc.AddOrMergeBorder(new CellBorder(j + 1, Xti.RowsSoFar, false, 1, false, 1));
            }
            if (start > 0)
            {
                if (Xti.ColumnsInTable > start)
                {
                    for (Int64 j = Sc.Count; j < Xti.ColumnsInTable; j++)
                    {
                        OpenXMLHandling.AddEmptyCell(r, (Int32)(j + 1), Xti.RowsSoFar);
                        Xti.Cbc.AddOrMergeBorder(new CellBorder((Int32)j + 1, Xti.RowsSoFar, false, 1, false, 1));
                    }
                    OpenXMLHandling.MergeCells(Xti.XlWorksheet, Xti.RowsSoFar, start + 1, Xti.RowsSoFar, Xti.ColumnsInTable);
                    Int32 numcols = Xti.ColumnsInTable - start;
                    double height = OpenXMLTables.MeasureTextHeight(Xti, strLast, Xti.Tsi.EcfsFontColumnHeader, Xti.FormatCLW * numcols, numcols);
                    if (height > 15)
                    {
                        height += 4;
                        if (r.Height == null || r.Height < height)
                        {
                            r.Height = height;
                            r.CustomHeight = true;
                        }
                    }
                }
                if (!Xti.RightBorders.Contains(start))
                    Xti.RightBorders.Add(start);
            }
            Xti.Cbc.AddOrMergeBorder(new CellBorder(Xti.ColumnsInTable, Xti.RowsSoFar, false, 1, true, 1));
        }

        /// <summary>
        /// Writes the column label row: the base title in column 2, labels from Sc[2] on in columns
        /// 3 on, and styled empty cells up to ColumnsInTable. For example, 5 cells and 7 columns
        /// pad columns 6 and 7. isLastRow goes into every cell border of the row.
        /// </summary>
        public static void OutputColLabel(ExcelTableInfo Xti, SpreadOptionsSettings Sos, StringCollection Sc, Int32 isLastRow)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringCL));
            Cell c = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Xti.StrBaseTitle, Xti.Tsi.EcfsFontBaseTitle);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleBT;
            r.AppendChild(c);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, false, isLastRow));
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                c = OpenXMLTables.MakeCellWithShared(Xti, j + 1, Xti.RowsSoFar, Sc[j], Xti.Tsi.EcfsFontColumnLabel);
                c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCL;
                r.AppendChild(c);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(j + 1, Xti.RowsSoFar, false, 1, false, isLastRow));
            }
            if (Xti.ColumnsInTable > Sc.Count)
            {
                for (Int64 j = Sc.Count; j < Xti.ColumnsInTable; j++)
                {
                    c = OpenXMLHandling.MakeCell((Int32)(j + 1), Xti.RowsSoFar);
                    c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCL;
                    r.AppendChild(c);
                    Xti.Cbc.AddOrMergeBorder(new CellBorder((Int32)(j + 1), Xti.RowsSoFar, false, 1, false, isLastRow));
                }
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Same layout as the label row, but with plain text cells and no base title. Each cell
        /// border uses 0 where the label row uses 1, and isLastRow goes into every border.
        /// </summary>
        public static void OutputColIdentifiers(ExcelTableInfo Xti, StringCollection Sc, Int32 isLastRow)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringCM));
            Cell c = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleBT;
            r.AppendChild(c);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, false, isLastRow));
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, Sc[j]);
                c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCM;
                r.AppendChild(c);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(j + 1, Xti.RowsSoFar, false, 0, false, isLastRow));
            }
            if (Xti.ColumnsInTable > Sc.Count)
            {
                for (Int64 j = Sc.Count; j < Xti.ColumnsInTable; j++)
                {
                    c = OpenXMLHandling.MakeCell((Int32)(j + 1), Xti.RowsSoFar);
                    c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCM;
                    r.AppendChild(c);
                    Xti.Cbc.AddOrMergeBorder(new CellBorder((Int32)(j + 1), Xti.RowsSoFar, false, 0, false, isLastRow));
                }
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes column flags as plain text in the header style, padded to ColumnsInTable. No
        /// per-cell borders are added, only the table's right borders.
        /// </summary>
        public static void OutputColFlags(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringCF));
            OpenXMLHandling.AddEmptyCell(r, 2, Xti.RowsSoFar);
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                Cell c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, Sc[j]);
                c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCI;
                r.AppendChild(c);
            }
            if (Xti.ColumnsInTable > Sc.Count)
            {
                for (Int64 j = Sc.Count; j < Xti.ColumnsInTable; j++)
                {
                    if (j > 1)
                    {
                        Cell c = OpenXMLHandling.MakeCell((Int32)(j + 1), Xti.RowsSoFar);
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCI;
                        r.AppendChild(c);
                    }
                }
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// The row is started through NewRow with its key. Cells are written only when the row has
        /// a label cell, but the right borders are added either way.
        /// </summary>
        public static void OutputColPercentages(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row r = OpenXMLTables.NewRow(Xti, Sc[0]);
            if (Sc.Count > 1)
            {
                Cell c = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar, Sc[1]);
                c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleRTL;
                r.AppendChild(c);
                Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, true, 0));
                for (Int32 j = 2; j < Sc.Count; j++)
                {
                    c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, Sc[j]);
                    c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleCL;
                    r.AppendChild(c);
                }
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// The key picks the shared RH or RI text for column 1, and the header text goes in column
        /// 2. A top border spans the whole table, plus the rightmost border.
        /// </summary>
        public static void OutputRowHeader(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            Int32 iStyle = Xti.SharedStringRH;
            if (Sc[0] == "RI")
                iStyle = Xti.SharedStringRI;
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, iStyle));
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, true, 0));
            Cell c = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowHeader);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleRI;
            r.AppendChild(c);
            Xti.Cbc.AddTableTopBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
            Xti.Cbc.AddRightMostBorder(Xti);
        }

        /// <summary>
        /// OutputTable passes its total-row flag as formatHAL and its horizontal-total flag as
        /// formatUNC. A value ending in % becomes a fraction, so 45% is stored as 0.45 in a percent
        /// style. Other numbers are stored as numbers and the rest as text; double.TryParse follows
        /// the current culture. The first total row of a group draws a top border and clears
        /// FirstTotal through ref.
        /// </summary>
        public static void OutputRowTotal(ExcelTableInfo Xti, DecimalPlaceWhich dpw, StringCollection Sc, ref Int32 FirstTotal, bool formatHAL, bool formatUNC)
        {
            Row r = OpenXMLTables.NewRow(Xti, Sc[0]);
            Cell c = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowLabel);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleRTL;
            r.AppendChild(c);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, FirstTotal, true, 0));
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                bool hasPercent = false;
                double myDouble;
                if (Sc[j].EndsWith("%") && double.TryParse(Sc[j].Substring(0, Sc[j].Length - 1), out myDouble))
                {
                    hasPercent = true;
                    myDouble /= 100;
                    c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, myDouble);
                }
                else if (double.TryParse(Sc[j], out myDouble))
                    c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, myDouble);
                else
                    c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, Sc[j]);
                // RU and RE rows, and the first total column (Sc[2], column 3), use unweighted
                // styles when formatUNC is set and ColumnsTotal > 0. So does Sc[3] when both flags
                // are set and ColumnsTotal > 1. All other cells use weighted styles.
                if (Sc[0] == "RU" || Sc[0] == "RE" || (formatUNC && Xti.ColumnsTotal > 0 && j == 2) || (formatUNC && formatHAL && Xti.ColumnsTotal > 1 && j == 3))
                {
                    if (hasPercent)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleBFPVU[dpw.PercentagesDP];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleBFU[dpw.UnweightedFiguresDP];
                }
                else
                {
                    if (hasPercent)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][(int)SigMarkerFillColour.None];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleBFW[dpw.WeightedFiguresDP];
                }
                r.AppendChild(c);
            }
            if (FirstTotal > 0)
            {
                Xti.Cbc.AddTableTopBorder(Xti.RowsSoFar, 2, Xti.ColumnsInTable);
                FirstTotal = 0;
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes one data row with the same flag mapping as OutputRowTotal. A cell with a marker
        /// gets a trailing space and its marker text through MakeCellWithMarkers, except in the
        /// percent and chart variants. Percent text is stored as a fraction, and plain numbers are
        /// stored as numbers. The key then picks the style family, with the fill colour index taken
        /// from the marker colours.
        /// </summary>
        public static void OutputRows(ExcelTableInfo Xti, SpreadOptionsSettings Sos, TableSpreadExtraType tset, DecimalPlaceWhich dpw, StringCollection Sc, string[] StrMarkers, SigMarkerFillColour[] Smfcs, bool formatHAL, bool formatUNC)
        {
            Row r = OpenXMLTables.NewRow(Xti, Sc[0]);
            Cell c = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowLabel);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleRWL;
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, true, 0));
            r.AppendChild(c);
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                string str = Sc[j];
                SigMarkerFillColour smfc = SigMarkerFillColour.None;
                if (Smfcs != null && Smfcs.Length > j)
                    smfc = Smfcs[j];
                bool hasSigMarker = false;
                switch (tset)
                {
                    case TableSpreadExtraType.Percents:
                    case TableSpreadExtraType.ChartPercents:
                        break;
                    default:
                        if (tset != TableSpreadExtraType.ChartFigures && StrMarkers != null && StrMarkers.Length > j && !string.IsNullOrWhiteSpace(StrMarkers[j]))
                            hasSigMarker = true;
                        break;
                }
                bool hasPercent = false;
                bool needsHighlight = false;
                double myDouble = 0;
                if (str.EndsWith("%") && double.TryParse(str.Substring(0, str.Length - 1), out myDouble))
                    hasPercent = true;
                if (hasSigMarker)
                {
                    str += " ";
                    c = OpenXMLTables.MakeCellWithMarkers(Xti, Sos, j + 1, Xti.RowsSoFar, str, StrMarkers[j]);
                }
                else if (hasPercent)
                {
                    myDouble /= 100;
                    c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, myDouble);
                }
                else if (double.TryParse(str, out myDouble))
                {
                    // Only RW rows use needsHighlight: with formatHAL, numbers at odd positions
                    // (Sc[3], Sc[5], ..., columns 4, 6, ...) take the percent-style number format.
                    if (formatHAL && j % 2 == 1)
                        needsHighlight = true;
                    c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, myDouble);
                }
                else
                    c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, str);
                if (Sc[0] == "UC" || (formatUNC && Xti.ColumnsTotal > 0 && j == 2) || (formatUNC && formatHAL && Xti.ColumnsTotal > 1 && j == 3))
                {
                    if (hasPercent)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleBFPVU[dpw.PercentagesDP];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleBFU[dpw.UnweightedFiguresDP];
                }
                else if (Sc[0] == "RW")
                {
                    if (hasPercent)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][(int)smfc];
                    else if (needsHighlight)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPVNPCS[dpw.PercentagesDP][(int)smfc];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFW[dpw.WeightedFiguresDP][(int)smfc];
                }
                else if (Sc[0] == "PV")
                {
                    if (hasPercent)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][(int)smfc];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPVNPCS[dpw.PercentagesDP][(int)smfc];
                }
                else if (Sc[0] == "PH")
                {
                    if (hasPercent)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPH[dpw.PercentagesDP][(int)smfc];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPHNPCS[dpw.PercentagesDP][(int)smfc];
                }
                else if (Sc[0] == "PT" || Sc[0] == "PI")
                {
                    if (hasPercent)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPV[dpw.PercentagesDP][(int)smfc];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleNFPVNPCS[dpw.PercentagesDP][(int)smfc];
                }
                r.AppendChild(c);
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes an 8-point spacer row inside the data zone, bordered on the label column and on
        /// the table's right borders.
        /// </summary>
        public static void OutputBlankRow(ExcelTableInfo Xti)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringBL));
            r.Height = 8;
            r.CustomHeight = true;
            Cell c = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleRTL;
            r.AppendChild(c);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, true, 0));
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Writes a separate marker row. Each marker is trimmed and uses the style with no fill,
        /// whatever its signs.
        /// </summary>
        public static void OutputRowMarkers(ExcelTableInfo Xti, StringCollection Sc)
        {
            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringMK));
            Cell c = OpenXMLHandling.MakeCell(2, Xti.RowsSoFar, Sc[1]);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleRTL;
            r.AppendChild(c);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, true, 0));
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, Sc[j].Trim());
                SigMarkerFillColour smfc = SigMarkerFillColour.None;
                c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleMK[(int)smfc];
                r.AppendChild(c);
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// The label, compared without regard to case, picks the style family. Base for stats,
        /// Total and Sum of squares use base styles with weighted decimals. Standard deviation,
        /// Standard error and Error variance use deviation decimals. Any other label uses means
        /// decimals. Total columns use the same column rule as OutputRows.
        /// </summary>
        public static void OutputRowStats(ExcelTableInfo Xti, SpreadOptionsSettings Sos, TableSpreadExtraType tset, DecimalPlaceWhich dpw, StringCollection Sc, string[] StrMarkers, SigMarkerFillColour[] Smfcs, bool formatHAL, bool formatUNC)
        {
            bool isBase = false;
            bool isSD = false;
            if (string.Compare(Sc[1], "Base for stats", true) == 0)
                isBase = true;
            else if (string.Compare(Sc[1], "Total", true) == 0)
                isBase = true;
            else if (string.Compare(Sc[1], "Sum of squares", true) == 0)
                isBase = true;
            else if (string.Compare(Sc[1], "Standard deviation", true) == 0)
                isSD = true;
            else if (string.Compare(Sc[1], "Standard error", true) == 0)
                isSD = true;
            else if (string.Compare(Sc[1], "Error variance", true) == 0)
                isSD = true;

            Row r = OpenXMLHandling.AddNewRow(Xti);
            Xti.XlSheetData.AppendChild(r);
            r.AppendChild(OpenXMLHandling.MakeCellShared(1, Xti.RowsSoFar, Xti.SharedStringRS));
            Cell c = OpenXMLTables.MakeCellWithShared(Xti, 2, Xti.RowsSoFar, Sc[1], Xti.Tsi.EcfsFontRowLabel);
            c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleRTL;
            r.AppendChild(c);
            Xti.Cbc.AddOrMergeBorder(new CellBorder(2, Xti.RowsSoFar, true, 0, true, 0));
            for (Int32 j = 2; j < Sc.Count; j++)
            {
                string str = Sc[j];
                SigMarkerFillColour smfc = SigMarkerFillColour.None;
                if (Smfcs != null && Smfcs.Length > j)
                    smfc = Smfcs[j];
                bool hasSigMarker = false;
                switch (tset)
                {
                    case TableSpreadExtraType.Percents:
                    case TableSpreadExtraType.ChartPercents:
                        break;
                    default:
                        if (tset != TableSpreadExtraType.ChartFigures && StrMarkers != null && StrMarkers.Length > j && !string.IsNullOrWhiteSpace(StrMarkers[j]))
                            hasSigMarker = true;
                        break;
                }
                if (hasSigMarker)
                {
                    str += " ";
                    c = OpenXMLTables.MakeCellWithMarkers(Xti, Sos, j + 1, Xti.RowsSoFar, str, StrMarkers[j]);
                }
                else
                {
                    double myDouble;
                    if (double.TryParse(str, out myDouble))
                        c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, myDouble);
                    else
                        c = OpenXMLHandling.MakeCell(j + 1, Xti.RowsSoFar, str);
                }
                if ((formatUNC && Xti.ColumnsTotal > 0 && j == 2) || (formatUNC && formatHAL && Xti.ColumnsTotal > 1 && j == 3))
                {
                    if (isBase)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleSTATBU[0]; // only format for one decimal place
                    else if (isSD)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleSTATDU[0];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleSTATMU[0];
                }
                else
                {
                    if (isBase)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleSTATB[dpw.WeightedFiguresDP][(int)smfc];
                    else if (isSD)
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleSTATD[dpw.StandardDeviationDP][(int)smfc];
                    else
                        c.StyleIndex = (UInt32)Xti.Tsi.IndexStyleSTATM[dpw.MeansDP][(int)smfc];
                }
                r.AppendChild(c);
            }
            Xti.Cbc.AddRightBorders(Xti);
        }

        /// <summary>
        /// Trailing blank cells are dropped, never below two. With no marker cell left, it returns
        /// null unless MarkersKeepEmpty is set. For example, [MK, "", a, " ", ""] gives {"", "",
        /// a}. With MarkersKeepEmpty the row needs at least two cells, which ConvertCSV ensures by
        /// padding bare MK rows.
        /// </summary>
        public static string[] GetRowMarkers(SpreadOptionsSettings Sos, StringCollection Sc)
        {
            Int32 numcols = Sc.Count;
            while (numcols > 2 && string.IsNullOrWhiteSpace(Sc[numcols - 1]))
                --numcols;
            if (numcols <= 2)
                if (!Sos.MarkersKeepEmpty)
                    return null;
            string[] StrMarkers = new string[numcols];
            StrMarkers[0] = "";
            StrMarkers[1] = "";
            for (int i = 2; i < numcols; i++)
                StrMarkers[i] = Sc[i].Trim();
            return StrMarkers;
        }

        /// <summary>
        /// The leading signs pick each fill: + gives Highlight, ++ gives Plus, +++ or more gives
        /// DoublePlus, - gives Background, -- gives Minus, --- or more gives DoubleMinus, and
        /// anything else gives None. For example, ++a gives Plus. The first two slots are always
        /// None, and the result is null without marker columns.
        /// </summary>
        public static SigMarkerFillColour[] GetRowColours(string[] strMarkers)
        {
            if (strMarkers == null || strMarkers.Length <= 2)
                return null;
            SigMarkerFillColour[] Smfc = new SigMarkerFillColour[strMarkers.Length];
            Smfc[0] = SigMarkerFillColour.None;
            Smfc[1] = SigMarkerFillColour.None;
            for (int i = 2; i < strMarkers.Length; i++)
            {
                string str = strMarkers[i];
                if (str.StartsWith("+"))
                {
                    if (str.StartsWith("++"))
                    {
                        if (str.StartsWith("+++"))
                            Smfc[i] = SigMarkerFillColour.DoublePlus;
                        else
                            Smfc[i] = SigMarkerFillColour.Plus;
                    }
                    else
                        Smfc[i] = SigMarkerFillColour.Highlight;
                }
                else if (str.StartsWith("-"))
                {
                    if (str.StartsWith("--"))
                    {
                        if (str.StartsWith("---"))
                            Smfc[i] = SigMarkerFillColour.DoubleMinus;
                        else
                            Smfc[i] = SigMarkerFillColour.Minus;
                    }
                    else
                        Smfc[i] = SigMarkerFillColour.Background;
                }
                else
                    Smfc[i] = SigMarkerFillColour.None;
            }
            return Smfc;
        }

        /// <summary>
        /// Strips leading + and - signs, then sign pairs after a space, keeping the space. For
        /// example, +-a becomes a, + -b becomes " b", and ++ becomes empty. The stripped text is
        /// written back into the row, and the result is true when every marker is now blank.
        /// </summary>
        public static bool RemoveColourMarkers(StringCollection strMarkers)
        {
            bool allEmpty = true;
            for (int i = 2; i < strMarkers.Count; i++)
            {
                string str = strMarkers[i];
                if (!string.IsNullOrWhiteSpace(str))
                {
                    while (str.StartsWith("+") || str.StartsWith("-"))
                        str = str.Substring(1);
                    while (str.StartsWith(" +") || str.StartsWith(" -"))
                        str = " " + str.Substring(2);
                    if (!string.IsNullOrWhiteSpace(str))
                        allEmpty = false;
                    strMarkers[i] = str;
                }
            }
            return allEmpty;
        }

        /// <summary>
        /// The array form of the same stripping. It changes the caller's array in place, so
        /// OutputTable's StrRowMarkers loses its signs too.
        /// </summary>
        public static bool RemoveColourMarkers(string[] strMarkers)
        {
            bool allEmpty = true;
            for (int i = 2; i < strMarkers.Length; i++)
            {
                string str = strMarkers[i];
                if (!string.IsNullOrWhiteSpace(str))
                {
                    while (str.StartsWith("+") || str.StartsWith("-"))
                        str = str.Substring(1);
                    while (str.StartsWith(" +") || str.StartsWith(" -"))
                        str = " " + str.Substring(2);
                    if (!string.IsNullOrWhiteSpace(str))
                        allEmpty = false;
                    strMarkers[i] = str;
                }
            }
            return allEmpty;
        }

        /// <summary>
        /// Runs the same opening checks and first IN scan as ConvertCSV, then closes the file. When
        /// the CSV has no IN line, the table defaults are reset from the project defaults and the
        /// project formats become the global list. That list is then opened in a modal formats
        /// window, whose owner is set to the main window's handle through WindowInteropHelper.
        /// </summary>
        public static void GetSpreadFormatOptions(Companion mainClass, ProjectSettings ps, ProjectDetailsPortable Pdp, string strCSV, TablesDetailsClassic tdc)
        {
            SpreadFileDetails SFD = new SpreadFileDetails(false);
            SFD.StrFullFileName = strCSV;
            SFD.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, SFD.StrFullFileName);
            SFD.CftSpread = HandleSpread.GetSpreadFileType(SFD.StrFullFileName);
            if (!SpreadDataTools.OpenSpreadData(Pdp, SFD))
                return;
            if (!HandleSpread.CheckCSVEncoding(SFD))
                return;
            if (SFD.ElLogSpread.HasContents)
            {
                FormLog FL = new FormLog(mainClass, SFD.ElLogSpread, AllTexts.QUE_Ask_Proceed);
                if (FL.ShowDialog() != DialogResult.OK)
                {
                    HandleSpread.CloseCSV(SFD);
                    return;
                }
            }
            Int64 ipos = 0;
            string strIDLine = HandleSpread.ReadCSVLineAsString(SFD, ref ipos);
            string strID = GetIDFromLine(strIDLine);
            if (strID != "BE")
            {
                MessageBox.Show(AllTexts.ERR_Table_NotValidCSV, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                HandleSpread.CloseCSV(SFD);
                return;
            }
            bool formatsInCSV = false;
            while (true)
            {
                string str = HandleSpread.ReadCSVLineAsString(SFD, ref ipos);
                if (str == null)
                    break;
                strID = GetIDFromLine(str);
                if (strID == "IN")
                {
                    formatsInCSV = true;
                    string strFormats;
                    FormatSettingList fsl = GetFormatsFromInfoLine(Pdp, SFD, str, out strFormats);
                    if (fsl == null)
                        break;
                    FormatInfo[] FiForCSV = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
                    GetExtraFormatSettings(FiForCSV, fsl, tdc.Tdg);
                    tdc.Tdg.Sos.RowLabelWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiForCSV, FormatID.RowLabelWidth);
                    tdc.Tdg.Sos.ColumnWidth = (double)(int)HandleFormats.GetFormatValueNumeric(FiForCSV, FormatID.ColumnWidth);
                    break;
                }
                if (strID == "TE")
                    break;
            }
            HandleSpread.CloseCSV(SFD);
            if (!formatsInCSV)
            {
                Pdp.FiDefaultsForTables = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
                tdc.Tdg.FsListGlobal = CheckTablesClass.GetProjectFormats(Pdp);
                WpfFormats WF = new WpfFormats(ps, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.GlobalFormats, tdc.Tdg.FsListGlobal);
                new WindowInteropHelper(WF).Owner = mainClass.Handle;
                WF.ShowDialog();
            }
        }
    }
}
