/*
 * Builds cross-tabulations from a data record block, shows them one at a time and writes them to
 * Excel workbooks through Open XML. The block comes from the caller or from a FormDataOpen read,
 * and FillLists turns its entries into the column, row and filter lists. ButtonMake_Click reads
 * the choices and either makes one TableFigures per row and column pair over the records passing
 * the filters, or in Distinction mode a single DataTable. SetColumnNumbers and SetRowNumbers must
 * run before any view or sheet row is built, since the cell loops skip rims they mark -1. An open
 * workbook stays in xti until CloseSpreadsheet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Drill down into the data read: a table of each chosen row entry by each chosen column entry,
    /// counted over the records that pass every chosen filter, shown one at a time and written to a
    /// spreadsheet. In Distinction mode the filters are the columns instead (each counted alone).
    /// </summary>
    public partial class WpfDataDrill : Window
    {
        /// <summary>
        /// Heading and line texts of the key that ShowKeyToExcel writes under a table.
        /// </summary>
        private const string StrKey = "Each response shows:";
        private const string StrKeyFigures = "Figures";
        private const string StrKeyVertical = "Column percentages";
        private const string StrKeyHorizontal = "Row percentages";
        private const string StrKeySig = "Significance markers";
        /// <summary>
        /// Labels of the filters list; RadioMode_Checked switches between them to match the mode.
        /// </summary>
        private const string StrFiltersBase = "Filters (bases)";
        private const string StrFiltersColumns = "Filters (columns)";

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private ProjectSettings psMain;
        private ProjectDetailsPortable pdp;
        private DataRecordBlock drb;
        /// <summary>
        /// Block delivered by a FormDataOpen read; it replaces drb only when the read ends without
        /// being cancelled.
        /// </summary>
        private DataRecordBlock drbOpened;
        private DataFileDataList dfdl;
        private FormDataOpen formDO;
        private TablesDetailsClassic tdc;
        /// <summary>
        /// Open XML state of the workbook being written: the document, its sheet data and the
        /// running row count RowsSoFar.
        /// </summary>
        private ExcelTableInfo xti;
        private WorkbookPart xlBookPart;
        private Sheets xlSheets;
        private SpreadOptionsSettings SosGlobal;
        private TableFiguresType tftGlobal;

        /// <summary>
        /// The table being shown or written; its rims carry the PositionInView values set by
        /// SetColumnNumbers and SetRowNumbers.
        /// </summary>
        private TableFigures tfNow;
        /// <summary>
        /// Tables in row-major order, one per column entry for each row entry; null until made, and
        /// reset when the lists are refilled or a new make starts.
        /// </summary>
        private List<TableFigures> tfCollection;
        /// <summary>
        /// Result of the last Distinction make, or null.
        /// </summary>
        private DataTable dtDistinction;
        /// <summary>
        /// Selected entries of the last make, in data order; DrillDownColsUse.Count is the stride
        /// of the table index.
        /// </summary>
        private List<EntryDataFigures> DrillDownColsUse = new List<EntryDataFigures>();
        private List<EntryDataFigures> DrillDownRowsUse = new List<EntryDataFigures>();
        private List<EntryDataFigures> DrillDownFilters = new List<EntryDataFigures>();
        /// <summary>
        /// Mode of the last make, not the current radio button; showing and exporting follow it.
        /// </summary>
        private ModeSetting msNow;
        private string strFileOpenXML;

        /// <summary>
        /// 1-based row and column entry of tfNow; its 1-based index in tfCollection is (row - 1) ×
        /// column count + column.
        /// </summary>
        private int tableRowShowing;
        private int tableColShowing;
        /// <summary>
        /// Sheet column of the cell last added to the current sheet row.
        /// </summary>
        private int colsSoFar;
        /// <summary>
        /// Last sheet column a table uses, set by SetColumnNumbers(true).
        /// </summary>
        private int colsInSheet;
        private int tablesSaved;
        private bool doingOpenXML;
        /// <summary>
        /// Which lines each response gets, read from the check boxes on each make.
        /// </summary>
        private bool showFigures;
        private bool showVerticalPercents;
        private bool showHorizontalPercents;
        private bool needsSigMarkers;
        private bool needsSigColours;
        private bool checkedSigRest;
        private bool showedSigRest;
        private bool showedSigMarker;

        public WpfDataDrill(Companion mainClassIn, System.Windows.Forms.IWin32Window ownerIn, ProjectDistinct pdMainIn,
            ProjectSettings psMainIn, DataRecordBlock drbIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            psMain = psMainIn;
            drb = drbIn;
            pdp = pdMain.Pdp;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            if (pdp.FiDefaults == null)
                HandleFormats.MakeFormatInfoArray(pdp);
            // These spread options become the global options of tdc and are passed to each table
            // made.
            SosGlobal = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, pdp.ProjectDirectory, PurposeCLRun.Tables);
            tftGlobal = TableFiguresType.Raw;
            tdc = new TablesDetailsClassic { StrCreatorProject = pdp.ProjectName };
            tdc.Tdg.Sos = SosGlobal;
            xti = new ExcelTableInfo();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts with an empty view; with no block given, a data file is asked for first, and
            // the window closes if that read is cancelled.
            PostNoFigures();
            if (drb == null)
                OpenData();
            else
                FillLists();
        }

        /// <summary>
        /// The entries of the data read: list entries with data as columns and rows, filters.
        /// </summary>
        private void FillLists()
        {
            ListColumns.Items.Clear();
            ListRows.Items.Clear();
            ListFilters.Items.Clear();
            tfCollection = null;
            dtDistinction = null;
            EntryCollection ec = drb.EntryCollection;
            for (int i = 0; i < ec.Count; i++)
            {
                Entry en = ec[i];
                // ColumnsInData may be missing or shorter than the entries; such entries count as
                // having no data column and are left out of the lists.
                int col = drb.ColumnsInData != null && i < drb.ColumnsInData.Length ? drb.ColumnsInData[i] : 0;
                // Filters are listed whatever their data; only question entries with a data column
                // that pass HasResponseFromList and HasOnePlusResponses can be rows or columns.
                if (en.EntryType == EntryTypes.Filter)
                    ListFilters.Items.Add(new EntryDataFigures(en, -1, i));
                else if (col > 0 && en is QueVarEntry qve && qve.HasResponseFromList && qve.HasOnePlusResponses)
                {
                    // Separate objects, built alike by MakeEdf, go into the two lists.
                    ListColumns.Items.Add(DrillDownFigures.MakeEdf(qve, col, i));
                    ListRows.Items.Add(DrillDownFigures.MakeEdf(qve, col, i));
                }
            }
            PostNoFigures();
        }

        private void ButtonData_Click(object sender, RoutedEventArgs e)
        {
            OpenData();
        }

        /// <summary>
        /// Reads a data file through FormDataOpen; the drill then works on it.
        /// </summary>
        private void OpenData()
        {
            // Only one read at a time: while a FormDataOpen is showing, a further request is
            // ignored.
            if (formDO != null)
                return;
            dfdl = new DataFileDataList();
            drbOpened = null;
            // The read starts from the project's data path and prompts for the file.
            DataFileOptions dfo = new DataFileOptions(DataEditChecks.none, false, true) { StrReadNamedFile = pdp.DataFullPath };
            formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.PromptForNamedFile, dfo);
            formDO.DataOpenNewFile += DataOpenNewFile;
            formDO.DataOpenFinished += DataOpenFinished;
            mainClass.AddOwnedForm(formDO);
            formDO.Show();
        }

        private void DataOpenNewFile(object sender, EventArgs e)
        {
            // The block of the first file in dfdl, looked up in the main class's data collection,
            // is held until the read finishes.
            drbOpened = mainClass.dfdc[dfdl[0]].drb;
        }

        private void DataOpenFinished(object sender, CancelEventArgs cea)
        {
            // Unhooking both handlers and clearing formDO lets a later OpenData start a new read.
            formDO.DataOpenNewFile -= DataOpenNewFile;
            formDO.DataOpenFinished -= DataOpenFinished;
            formDO = null;
            if (cea.Cancel || drbOpened == null)
            {
                // A cancelled or empty read keeps the current block; the window closes only if it
                // had none to fall back on.
                if (drb == null)
                    Close();
                return;
            }
            drb = drbOpened;
            FillLists();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Any workbook still being written is closed before the window goes.
            CloseSpreadsheet();
            mainClass.BringToFront();
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            pdp.DoHelpCall("data_drill");
            e.Handled = true;
        }

        #region making the figures

        private void RadioMode_Checked(object sender, RoutedEventArgs e)
        {
            // The handler can run while the controls are still being created; it waits until both
            // exist.
            if (ListColumns == null || LabelFilters == null)
                return;
            bool distinction = RadioDistinction.IsChecked == true;
            // In Distinction mode the filters take the place of the columns, so the column list is
            // disabled.
            ListColumns.IsEnabled = !distinction;
            LabelFilters.Content = distinction ? StrFiltersColumns : StrFiltersBase;
        }

        private void ButtonMake_Click(object sender, RoutedEventArgs e)
        {
            showFigures = CheckFigures.IsChecked == true;
            showVerticalPercents = CheckVertical.IsChecked == true;
            showHorizontalPercents = CheckHorizontal.IsChecked == true;
            // With none of the three boxes ticked, figures are shown and their box is ticked to
            // match.
            if (!showFigures && !showVerticalPercents && !showHorizontalPercents)
            {
                showFigures = true;
                CheckFigures.IsChecked = true;
            }
            DrillDownColsUse = InListOrder(ListColumns);
            DrillDownRowsUse = InListOrder(ListRows);
            DrillDownFilters = InListOrder(ListFilters);
            msNow = RadioDistinction.IsChecked == true ? ModeSetting.Distinction : ModeSetting.Tables;
            // Old results are dropped first, so a failed or empty make leaves nothing stale to
            // show.
            tfCollection = null;
            dtDistinction = null;

            Cursor curPrev = Cursor;
            Cursor = Cursors.Wait;
            try
            {
                if (msNow == ModeSetting.Tables)
                    MakeTables();
                else if (DrillDownRowsUse.Count > 0 && DrillDownFilters.Count > 0)
                    dtDistinction = DrillDownFigures.MakeDistinction(drb, DrillDownRowsUse, DrillDownFilters.Select(edf => (FilterEntry)edf.Entry).ToList());
            }
            catch (Exception ex)
            {
                // Errors are reported; the cursor is restored and PostTableFigures still runs on
                // whatever was made.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Cursor = curPrev;
            PostTableFigures();
        }

        private static List<EntryDataFigures> InListOrder(ListBox lb)
        {
            // SelectedItems keeps the order of clicking; sorting by SequenceBase1 puts the entries
            // back in their data order, which fixes the order of the tables.
            return lb.SelectedItems.Cast<EntryDataFigures>().OrderBy(edf => edf.SequenceBase1).ToList();
        }

        /// <summary>
        /// One table for each row entry by each column entry, row by row, on the records in the base.
        /// </summary>
        private void MakeTables()
        {
            // Nothing is made unless at least one row and one column are chosen; tfCollection then
            // stays null.
            if (DrillDownRowsUse.Count == 0 || DrillDownColsUse.Count == 0)
                return;
            // The records passing every filter are found once and shared by all tables.
            List<DataRow> records = DrillDownFigures.RecordsPassing(drb, DrillDownFilters.Select(edf => (FilterEntry)edf.Entry));
            tfCollection = new List<TableFigures>();
            // With rows A and B and columns X, Y and Z, the list is AX, AY, AZ, BX, BY, BZ.
            foreach (EntryDataFigures edfRow in DrillDownRowsUse)
                foreach (EntryDataFigures edfCol in DrillDownColsUse)
                    tfCollection.Add(DrillDownFigures.MakeTableFigures(edfRow, edfCol, records, SosGlobal));
            tableRowShowing = 1;
            tableColShowing = 1;
        }

        #endregion making the figures

        #region showing

        /// <summary>
        /// Shows the table now chosen (or the distinction list) in the grid.
        /// </summary>
        private void PostTableFigures()
        {
            GridFigures.Columns.Clear();
            GridFigures.ItemsSource = null;
            DataTable dt = null;
            if (msNow == ModeSetting.Distinction)
            {
                dt = dtDistinction;
                TextTableTitle.Text = dt == null ? "" : StrFiltersColumns;
            }
            else if (tfCollection != null && tfCollection.Count > 0)
            {
                // With three column entries, row 2 and column 1 give index 4, the fourth table,
                // tfCollection[3].
                int index = (tableRowShowing - 1) * DrillDownColsUse.Count + tableColShowing;
                tfNow = tfCollection[index - 1];
                doingOpenXML = false;
                // The derived data of tfNow is rebuilt each time it is shown, with doingOpenXML
                // cleared.
                tfNow.ClearDerivedData();
                CreateDerivedData();
                dt = TableForView();
                TextTableTitle.Text = AllTexts.INF_Table_Rows + " " + tfNow.TrdRows.Edf.Entry.NameAndText + "   "
                    + AllTexts.INF_Table_Columns + " " + tfNow.TrdCols.Edf.Entry.NameAndText
                    + "   (" + index + " / " + tfCollection.Count + ")";
            }
            if (dt != null)
            {
                // Columns are bound by position, [i], since captions can be empty or repeat while
                // the DataTable names c0, c1 and so on stay unique.
                for (int i = 0; i < dt.Columns.Count; i++)
                    GridFigures.Columns.Add(new DataGridTextColumn { Header = dt.Columns[i].Caption, Binding = new Binding("[" + i + "]") });
                GridFigures.ItemsSource = dt.DefaultView;
            }
            SetButtons();
        }

        /// <summary>
        /// Empties the view.
        /// </summary>
        private void PostNoFigures()
        {
            GridFigures.Columns.Clear();
            GridFigures.ItemsSource = null;
            TextTableTitle.Text = "";
            ButtonPrevious.IsEnabled = false;
            ButtonNext.IsEnabled = false;
            ButtonExcel.IsEnabled = false;
            ButtonExcelAll.IsEnabled = false;
        }

        private void SetButtons()
        {
            int count = msNow == ModeSetting.Tables && tfCollection != null ? tfCollection.Count : 0;
            // Previous needs a table before the current one and Next one after it; both stay off
            // in Distinction mode, where count is zero.
            int index = count == 0 ? 0 : (tableRowShowing - 1) * DrillDownColsUse.Count + tableColShowing;
            ButtonPrevious.IsEnabled = index > 1;
            ButtonNext.IsEnabled = index > 0 && index < count;
            // Both export buttons need something made: tables, or a distinction list in that mode.
            bool any = count > 0 || (msNow == ModeSetting.Distinction && dtDistinction != null);
            ButtonExcel.IsEnabled = any;
            ButtonExcelAll.IsEnabled = any;
            // Open needs a workbook path recorded by an earlier export.
            ButtonOpenExcel.IsEnabled = !string.IsNullOrEmpty(strFileOpenXML);
        }

        /// <summary>
        /// tfNow as rows of text: the label, then a cell per shown column.
        /// </summary>
        private DataTable TableForView()
        {
            // Positions are set first so that rims left with no shown column or row, marked -1,
            // are skipped below.
            SetColumnNumbers(false);
            SetRowNumbers(false);
            DataTable dt = new DataTable();
            dt.Columns.Add("c0").Caption = "";
            foreach (TableRim trCol in tfNow.TrdCols.TrWhichToShow)
            {
                if (trCol.PositionInView < 0)
                    continue;
                // A special rim, such as the total, gives one column; the normal rim gives one
                // column per response not suppressed.
                if (trCol.Trt != TableRimType.NormalRim)
                    dt.Columns.Add("c" + dt.Columns.Count).Caption = trCol.GetLabel();
                else
                    for (int c = 0; c < tfNow.TrdCols.NumNormal; c++)
                        if (!ColSuppressed(c))
                            dt.Columns.Add("c" + dt.Columns.Count).Caption = GetNormalLabel(tfNow.TrdCols, c, false);
            }
            foreach (TableRim trRow in tfNow.TrdRows.TrWhichToShow)
            {
                if (trRow.PositionInView < 0)
                    continue;
                if (trRow.Trt != TableRimType.NormalRim)
                    AddViewRows(dt, trRow, tfNow.TrdRows.WhichIsTotal, trRow.GetLabel());
                else
                    for (int r = 0; r < tfNow.TrdRows.NumNormal; r++)
                        if (!(tfNow.TrdRows.Edf.Dilt == DataInfoListType.EdfriData && ShouldSuppressRow(r, tfNow.TrdRows.Edf.EdfriList[r])))
                            AddViewRows(dt, trRow, r, GetNormalLabel(tfNow.TrdRows, r, false));
            }
            return dt;
        }

        private void AddViewRows(DataTable dt, TableRim trRow, int row, string label)
        {
            // One grid row per cell type: asking for figures and column percentages gives two
            // lines per response, with the label on the first only.
            foreach (TableRowCellType trct in SetRowTypesToShow(trRow))
            {
                List<object> cells = new List<object> { trct.IsFirst ? label : "" };
                foreach (TableRim trCol in tfNow.TrdCols.TrWhichToShow)
                {
                    if (trCol.PositionInView < 0)
                        continue;
                    if (trCol.Trt != TableRimType.NormalRim)
                        cells.Add(ViewText(trRow, trCol, row, tfNow.TrdCols.WhichIsTotal, trct));
                    else
                        for (int c = 0; c < tfNow.TrdCols.NumNormal; c++)
                            if (!ColSuppressed(c))
                                cells.Add(ViewText(trRow, trCol, row, c, trct));
                }
                dt.Rows.Add(cells.ToArray());
            }
        }

        private string ViewText(TableRim trRow, TableRim trCol, int row, int col, TableRowCellType trct)
        {
            if (!CellFigure(trRow, trCol, row, col, trct, out double value, out bool isPercentage))
                return "";
            // Percentages keep one decimal and a sign, 12.3456 becoming 12.3%; figures keep up to
            // two, 3.456 becoming 3.46 and 5 staying 5.
            return isPercentage ? value.ToString("0.0") + "%" : value.ToString("0.##");
        }

        private void ButtonPrevious_Click(object sender, RoutedEventArgs e)
        {
            MoveTable(-1);
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            MoveTable(1);
        }

        private void MoveTable(int step)
        {
            if (tfCollection == null || DrillDownColsUse.Count == 0)
                return;
            // The pair is turned into a 1-based index, stepped and turned back: with three column
            // entries, index 5 gives row (4 / 3) + 1 = 2 and column 4 % 3 + 1 = 2.
            int index = (tableRowShowing - 1) * DrillDownColsUse.Count + tableColShowing + step;
            // Steps past either end are ignored.
            if (index < 1 || index > tfCollection.Count)
                return;
            tableRowShowing = (index - 1) / DrillDownColsUse.Count + 1;
            tableColShowing = (index - 1) % DrillDownColsUse.Count + 1;
            PostTableFigures();
        }

        #endregion showing

        #region figures for the sheet

        private bool ColSuppressed(int col)
        {
            // Like rows, columns are suppressed only for EdfriData lists, judged per response by
            // ShouldSuppressCol.
            return tfNow.TrdCols.Edf.Dilt == DataInfoListType.EdfriData && ShouldSuppressCol(col, tfNow.TrdCols.Edf.EdfriList[col]);
        }

        /// <summary>
        /// The value of a cell for the cell type, if it is shown.
        /// </summary>
        private bool CellFigure(TableRim trRow, TableRim trCol, int row, int col, TableRowCellType trct, out double value, out bool isPercentage)
        {
            value = 0;
            if (!ShouldShowCellValue(trRow, trCol, row, col, trct, out isPercentage))
                return false;
            // Counts serve every other case, including a percentage type whose cell
            // ShouldShowCellValue did not flag as a percentage.
            if (isPercentage && trct.Tct == TableCellType.VerticalPercentage)
                value = tfNow.VerticalPercents[row, col];
            else if (isPercentage && trct.Tct == TableCellType.HorizontalPercentage)
                value = tfNow.HorizontalPercents[row, col];
            else
                value = tfNow.Counts[row, col];
            return true;
        }

        /// <summary>
        /// Gives each shown column rim its first column: after the label (and, for the sheet, the
        /// scaling and statistics) column; a rim whose columns are all suppressed is not shown.
        /// </summary>
        private void SetColumnNumbers(bool forExcel)
        {
            // For the sheet, column 1 holds the label and column 2 stays blank, so a normal rim of
            // four responses, one suppressed, takes columns 3 to 5, a total after it gets 6, and
            // colsInSheet becomes 6.
            int col = forExcel ? 2 : 1;
            foreach (TableRim tr in tfNow.TrdCols.TrWhichToShow)
            {
                if (tr.Trt != TableRimType.NormalRim)
                {
                    tr.PositionInView = ++col;
                    continue;
                }
                int shown = 0;
                for (int c = 0; c < tfNow.TrdCols.NumNormal; c++)
                    if (!ColSuppressed(c))
                        shown++;
                tfNow.TrdCols.NumNormalToShow = shown;
                // col advances by the shown count only, so a rim marked -1 takes no columns.
                tr.PositionInView = shown == 0 ? -1 : col + 1;
                col += shown;
            }
            if (forExcel)
                colsInSheet = col;
        }

        /// <summary>
        /// Marks the shown row rims in order; a rim whose rows are all suppressed is not shown.
        /// </summary>
        private void SetRowNumbers(bool forExcel)
        {
            // For the sheet, numbering continues from the rows already written; on screen it
            // starts at zero.
            int row = forExcel ? xti.RowsSoFar : 0;
            foreach (TableRim tr in tfNow.TrdRows.TrWhichToShow)
            {
                if (tr.Trt != TableRimType.NormalRim)
                {
                    tr.PositionInView = ++row;
                    continue;
                }
                int shown = 0;
                for (int r = 0; r < tfNow.TrdRows.NumNormal; r++)
                    if (!(tfNow.TrdRows.Edf.Dilt == DataInfoListType.EdfriData && ShouldSuppressRow(r, tfNow.TrdRows.Edf.EdfriList[r])))
                        shown++;
                tfNow.TrdRows.NumNormalToShow = shown;
                tr.PositionInView = shown == 0 ? -1 : row + 1;
                row += shown;
            }
        }

        /// <summary>
        /// The lines each row of the rim gets: a total gets its figures only, a response the
        /// figures and percentages asked for.
        /// </summary>
        private List<TableRowCellType> SetRowTypesToShow(TableRim tr)
        {
            List<TableRowCellType> trcts = new List<TableRowCellType>();
            // A total always gets figures and never percentages, so a total with only column
            // percentages asked for still gets one figures line.
            if (showFigures || tr.IsTotal)
                trcts.Add(new TableRowCellType(TableCellType.Figures));
            if (!tr.IsTotal && showVerticalPercents)
                trcts.Add(new TableRowCellType(TableCellType.VerticalPercentage));
            if (!tr.IsTotal && showHorizontalPercents)
                trcts.Add(new TableRowCellType(TableCellType.HorizontalPercentage));
            // IsFirst, set here, decides which line carries the label.
            SetFirstAndLastType(trcts);
            return trcts;
        }

        /// <summary>
        /// One sheet row of figures of one type: the label on the first line of the row only.
        /// </summary>
        private void RowFiguresToExcel(TableRim trRow, int row, string sLabel, TableRowCellType trct)
        {
            // Each call adds a new sheet row; its cells take their row number from xti.RowsSoFar
            // after AddNewRow.
            Row newrow = OpenXMLHandling.AddNewRow(xti);
            xti.XlSheetData.AppendChild(newrow);
            colsSoFar = 0;
            Cell newcell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, trct.IsFirst ? sLabel : "");
            newcell.StyleIndex = (uint)xti.Tsi.IndexStyleRWL;
            newrow.AppendChild(newcell);
            // Column 2, kept free by SetColumnNumbers for scaling and statistics, gets an empty
            // cell.
            OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar);
            foreach (TableRim trCol in tfNow.TrdCols.TrWhichToShow)
            {
                if (trCol.PositionInView < 0)
                    continue;
                if (trCol.Trt != TableRimType.NormalRim)
                {
                    // A special rim is written at its own position; for the normal rim colsSoFar
                    // starts one before it and rises with each shown column, skipping suppressed
                    // ones just as SetColumnNumbers counted them.
                    colsSoFar = trCol.PositionInView;
                    newrow.AppendChild(FigureCell(trRow, trCol, row, tfNow.TrdCols.WhichIsTotal, trct));
                    continue;
                }
                colsSoFar = trCol.PositionInView - 1;
                for (int c = 0; c < tfNow.TrdCols.NumNormal; c++)
                {
                    if (ColSuppressed(c))
                        continue;
                    ++colsSoFar;
                    newrow.AppendChild(FigureCell(trRow, trCol, row, c, trct));
                }
            }
        }

        private Cell FigureCell(TableRim trRow, TableRim trCol, int row, int col, TableRowCellType trct)
        {
            if (!CellFigure(trRow, trCol, row, col, trct, out double value, out bool isPercentage))
                return OpenXMLHandling.MakeCell(colsSoFar, xti.RowsSoFar);
            return OpenXMLHandling.MakeCell(colsSoFar, xti.RowsSoFar, Math.Round(value, isPercentage ? 1 : 2));
        }

        /// <summary>
        /// The rows of a special rim (here the total), which has no responses of its own.
        /// </summary>
        private void SpecialRowFiguresToExcel(TableRim tr)
        {
            // A statistics rim reads the row at WhichIsStatsBase, any other special rim the row at
            // WhichIsTotal.
            int row = tr.IsStats ? tfNow.TrdRows.WhichIsStatsBase : tfNow.TrdRows.WhichIsTotal;
            foreach (TableRowCellType trct in SetRowTypesToShow(tr))
                RowFiguresToExcel(tr, row, tr.GetLabel(), trct);
        }

        /// <summary>
        /// Below the table, what the lines of each response hold.
        /// </summary>
        private void ShowKeyToExcel()
        {
            List<string> keys = new List<string>();
            if (showFigures) keys.Add(StrKeyFigures);
            if (showVerticalPercents) keys.Add(StrKeyVertical);
            if (showHorizontalPercents) keys.Add(StrKeyHorizontal);
            // The significance line depends on showedSigMarker rather than on a check box.
            if (showedSigMarker) keys.Add(StrKeySig);
            OpenXMLTables.BlankRow(xti);
            // After a blank row, the heading comes first, then one line per kind of figure shown,
            // each in column 1.
            keys.Insert(0, StrKey);
            foreach (string key in keys)
            {
                Row row = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(row);
                row.AppendChild(OpenXMLHandling.MakeCell(1, xti.RowsSoFar, key));
            }
        }

        /// <summary>
        /// The distinction list into a workbook of its own.
        /// </summary>
        private void DistinctionToExcel()
        {
            if (dtDistinction == null)
                return;
            try
            {
                // Each export makes a new file in the project directory, named from a fixed
                // prefix, the Windows user name and the current time to the second.
                string strFile = AllTexts.CON_Name_Drill + "_" + Environment.UserName + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx";
                string strPath = Path.Combine(pdp.ProjectDirectory, strFile);
                OpenXMLHandling.CreateExcelDocument(dtDistinction, strPath);
                // The path is kept so the Open button can show the file.
                strFileOpenXML = strPath;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            SetButtons();
        }

        #endregion figures for the sheet

        #region buttons

        private void ButtonExcel_Click(object sender, RoutedEventArgs e)
        {
            ViewToExcel();
        }

        private void ButtonExcelAll_Click(object sender, RoutedEventArgs e)
        {
            // Tables go through TablesToExcelAll; the distinction list goes into a workbook of its
            // own.
            if (msNow == ModeSetting.Tables)
                TablesToExcelAll();
            else
                DistinctionToExcel();
        }

        /// <summary>
        /// Closes the workbook being written (the next table starts a new one) and opens it.
        /// </summary>
        private void ButtonOpenExcel_Click(object sender, RoutedEventArgs e)
        {
            // Closing first writes the workbook out before it is viewed, so a further export
            // starts a new one.
            CloseSpreadsheet();
            if (!string.IsNullOrEmpty(strFileOpenXML) && File.Exists(strFileOpenXML))
                OpenXMLHandling.ViewFileInExcel(psMain, strFileOpenXML);
        }

        private void CloseSpreadsheet()
        {
            // Nothing to do when no workbook is open; clearing the document, parts and tablesSaved
            // makes the next export start afresh.
            if (xti.XlDocument == null)
                return;
            xti.XlDocument.Close();
            xti.XlDocument = null;
            xlBookPart = null;
            xlSheets = null;
            tablesSaved = 0;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion buttons
    }
}
