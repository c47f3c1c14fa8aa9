/*
 * Decides, for the table held in tfNow, which cell types, rows, columns and significance marks to
 * show, and writes tables into an .xlsx workbook through the OpenXML helpers. CreateDerivedData
 * computes percentages, stats and significance tests for tfNow and sets the needsSigMarkers and
 * needsSigColours flags. The ShouldSuppress and ShouldShow methods then read the counts and
 * settings it prepared. Export runs from TablesToExcelAll or TablesToExcelOne: they set tfNow and
 * doingOpenXML, rebuild derived data when needed, then call TableToExcel, which gets a sheet from
 * MakeTableExcelSheet and writes titles, labels, rows, borders and key. All of these share xti,
 * xlBookPart and tablesSaved, so one workbook collects every exported table.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
//
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
//

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataDrill : Window
    {
        //
        private List<TableRowCellType> AddMarkerTypesToShow(bool ForExcel, List<TableRowCellType> trctList, int loopRowResps)
        {
            //
            List<TableRowCellType> TrctRetaining = new List<TableRowCellType>(trctList);
            // The list is copied so the caller's list stays unchanged. For Excel the decision
            // covers the whole table; for the screen it covers one row, loopRowResps of
            // IntMarkers.
            bool showMarkersUsed = false;
            if (ForExcel)
            {   // str AllMarkers includes a header as well
                // With only the header entry present, no marker line is added.
                if (tfNow.StrAllMarkers != null && tfNow.StrAllMarkers.Count > 1)
                {
                    showMarkersUsed = true;
                }
            }
            else
            {
                if (tfNow.IntMarkers != null)
                {
                    // Only the normal columns of row loopRowResps are scanned. With category-list
                    // columns, a column that ShouldSuppressCol hides is skipped, so a marker in a
                    // hidden column does not add a marker line.
                    for (int c = 0; c < tfNow.TrdCols.NumNormal; c++)
                    {
                        if (tfNow.TrdCols.Edf.Dilt == DataInfoListType.CategoryListIndices)
                        {
                            EntryDataFiguresResponseInfo edfri = tfNow.TrdCols.Edf.EdfriList[c];
                            //
                            if (ShouldSuppressCol(c, edfri)) { continue; }
                        }
                        // One positive marker is enough, so the scan stops at the first.
                        if (tfNow.IntMarkers[loopRowResps, c] > 0)
                        {
                            showMarkersUsed = true;
                            break;
                        }
                    }
                }
            }
            if (showMarkersUsed)
            {
                // Form-wide flag that CreateDerivedData resets; it stays true once any row adds
                // markers.
                showedSigMarker = true;
                // A lone header cell is replaced rather than joined. For example, [HeaderCell]
                // becomes [SigMarker], while [Figures, VerticalPercentage] becomes [Figures,
                // VerticalPercentage, SigMarker].
                if (TrctRetaining.Count == 1 && TrctRetaining[0].Tct == TableCellType.HeaderCell)
                {
                    TrctRetaining.RemoveAt(0);
                }
                TrctRetaining.Add(new TableRowCellType(TableCellType.SigMarker));
                // First and last flags are recomputed because the appended marker is now the last
                // entry.
                SetFirstAndLastType(TrctRetaining);
            }
            return TrctRetaining;
        }

        private void SetFirstAndLastType(List<TableRowCellType> trctList)
        {
            // An empty list gets one default entry so index 0 exists below; a single entry ends up
            // both first and last.
            if (trctList.Count == 0)
            {
                trctList.Add(new TableRowCellType());
            }
            // Every flag is cleared first, so an earlier entry does not keep a stale IsLast after
            // an append.
            foreach (TableRowCellType tlt in trctList)
            {
                tlt.IsFirst = false;
                tlt.IsLast = false;
            }
            trctList[0].IsFirst = true;
            trctList[trctList.Count - 1].IsLast = true;
        }

        private bool ShouldSuppressRow(int RespRow, EntryDataFiguresResponseInfo edfri)
        {
            // An explicit Suppress always hides the row. Otherwise the zero test runs only when
            // the table-wide BlankSuppressRow or the response's ZeroSuppress is set, and it reads
            // the row's count in the total column.
            if (edfri.Response.Suppress) { return true; }
            if (tfNow.Sos.BlankSuppressRow || edfri.Response.ZeroSuppress)
            {
                double dblCount;
                // Weighted or raw counts are chosen by TftToShow, which CreateDerivedData sets.
                // For example, with BlankSuppressRow set, a raw total of 0 hides the row; with
                // neither setting on, the same row is shown.
                if (tfNow.TftToShow == TableFiguresType.Weighted)
                {
                    dblCount = tfNow.WeightedCounts[RespRow, tfNow.TrdCols.WhichIsTotal];
                }
                else
                {
                    dblCount = tfNow.RawCounts[RespRow, tfNow.TrdCols.WhichIsTotal];
                }
                // This is an exact test, so any nonzero weighted count, however small, keeps the
                // row.
                if (dblCount == 0)
                {
                    return true;
                }
            }
            return false;
        }

        private bool ShouldSuppressCol(int RespCol, EntryDataFiguresResponseInfo edfri)
        {
            // Mirrors ShouldSuppressRow for columns, reading the column's count in the total row
            // and using BlankSuppressCol instead.
            if (edfri.Response.Suppress) { return true; }
            if (tfNow.Sos.BlankSuppressCol || edfri.Response.ZeroSuppress)
            {
                double dblCount;
                if (tfNow.TftToShow == TableFiguresType.Weighted)
                {
                    dblCount = tfNow.WeightedCounts[tfNow.TrdRows.WhichIsTotal, RespCol];
                }
                else
                {
                    dblCount = tfNow.RawCounts[tfNow.TrdRows.WhichIsTotal, RespCol];
                }
                if (dblCount == 0)
                {
                    return true;
                }
            }
            return false;
        }


        private bool ShouldShowCellValue(TableRim trRow, TableRim trCol, int Row, int Col, TableRowCellType trct,
            out bool isPercentage)
        {
            // Works in two passes: first decides whether the cell has anything to show, then
            // vetoes by cell type and rim kind. isPercentage is only set in the non-stats branch.
            bool showValue = false;
            isPercentage = false;
            //
            //
            bool isStatsRowCol = trRow.IsStats || trCol.IsStats;
            //
            if (isStatsRowCol)
            {
                // A stats row is shown when its column has a nonzero raw base in the stats-base
                // row; a stats column is tested the same way against the row's stats base. Either
                // one can switch the value on.
                if (trRow.IsStats)
                {
                    if (tfNow.RawCounts[tfNow.TrdRows.WhichIsStatsBase, Col] != 0)
                    {
                        showValue = true;
                    }
                }
                if (trCol.IsStats)
                {
                    if (tfNow.RawCounts[Row, tfNow.TrdCols.WhichIsStatsBase] != 0)
                    {
                        showValue = true;
                    }
                }
            }
            else
            {
                // Regular cells show a nonzero raw count, or a nonzero weighted count when
                // weighted figures are shown. Totals show even at zero, except a horizontal
                // percentage on a total row or a vertical percentage in a total column. For
                // example, a zero vertical percentage on a total row is shown, but a zero
                // horizontal one there, outside the total column, is not.
                if (tfNow.RawCounts[Row, Col] != 0)
                {
                    showValue = true;
                }
                else if (tfNow.TftToShow == TableFiguresType.Weighted && tfNow.WeightedCounts[Row, Col] != 0)
                {
                    showValue = true;
                }
                else if (trCol.IsTotal && trRow.IsTotal)
                {
                    showValue = true;
                }
                else if (trRow.IsTotal && trct.Tct != TableCellType.HorizontalPercentage)
                {
                    showValue = true;
                }
                else if (trCol.IsTotal && trct.Tct != TableCellType.VerticalPercentage)
                {
                    showValue = true;
                }
            }
            //
            if (showValue)
            {
                // True when either rim is over-and-under.
                bool isOverAndUnder = (trRow.Trt == TableRimType.OverAndUnder || trCol.Trt == TableRimType.OverAndUnder);
                if (isStatsRowCol)
                {   // handle ESS percentages only for now
                    // In a stats cell, the value is hidden when both rims are stats, when either
                    // rim is nets-and-contrasts, when the cell type is not the first in its row's
                    // list, or when either rim is over-and-under.
                    if (trRow.IsStats && trCol.IsStats)
                    {
                        showValue = false;
                    }
                    if (trRow.Trt == TableRimType.NetsAndContrasts || trCol.Trt == TableRimType.NetsAndContrasts)
                    {
                        showValue = false;
                    }
                    if (!trct.IsFirst)
                    {
                        showValue = false;
                    }
                    if (isOverAndUnder)
                    {
                        showValue = false;
                    }
                }
                else
                {
                    //
                    if (trct.Tct == TableCellType.VerticalPercentage)
                    {
                        // suppress an extra vertical percentage
                        if (trRow.Trt == TableRimType.Regular)
                        {
                            // EdfriList is indexed by Row, so the check runs only for
                            // category-list rows. A vertical percentage on a regular row whose
                            // response is BaseForFollowing is hidden.
                            if (tfNow.TrdRows.Edf != null && tfNow.TrdRows.Edf.Dilt == DataInfoListType.CategoryListIndices)
                            {
                                if (tfNow.TrdRows.Edf.EdfriList[Row].Response.BaseForFollowing)
                                {
                                    showValue = false;
                                }
                            }
                        }
                        // A total row's vertical percentage can still be shown but is not flagged
                        // as a percentage.
                        if (!trRow.IsTotal)
                        {
                            isPercentage = true;
                        }
                    }
                    else if (trct.Tct == TableCellType.HorizontalPercentage)
                    {
                        // suppress an extra horizontal percentage
                        if (trCol.Trt == TableRimType.Regular)
                        {
                            // Same BaseForFollowing test as for rows, applied across columns with
                            // EdfriList indexed by Col.
                            if (tfNow.TrdCols.Edf != null && tfNow.TrdCols.Edf.Dilt == DataInfoListType.CategoryListIndices)
                            {
                                if (tfNow.TrdCols.Edf.EdfriList[Col].Response.BaseForFollowing)
                                {
                                    showValue = false;
                                }
                            }
                        }
                        // A horizontal percentage in the total column is hidden when figures are
                        // shown, and otherwise shown unflagged.
                        if (trCol.IsTotal)
                        {
                            if (showFigures)
                            {
                                showValue = false;
                            }
                        }
                        else
                        {
                            isPercentage = true;
                        }
                    }
                    //
                    if ((isPercentage && isOverAndUnder))
                    {
                        showValue = false;
                    }
                }
            }
            return showValue;
        }

        // horizontal means colors go across the table
        private bool ShouldShowSigColors(TableRim trRow, TableRim trCol, TableCellType tct)
        {
            // Colours start from regular or mean rows only. Figures keep colours only when neither
            // percentage type is shown. For example, with vertical percentages off and horizontal
            // on, a Figures cell on a regular row gets no colour, while a VerticalPercentage cell
            // keeps it.
            bool useSigColor = trRow.IsRegular || trRow.IsMean;
            if (tct == TableCellType.HorizontalPercentage)
            {   // horizontal percentages are excluded
                useSigColor = false;
            }
            //
            // for figures below, 
            // if Counts as percent only has horizontal, set colours if vertical not displayed
            // if Counts as percent only has vertical, versions of display settings should result in vertical displayed (check)
            //
            if (tct == TableCellType.Figures && showVerticalPercents)
            {   // figures are also excluded
                useSigColor = false;
            }
            //
            if (tct == TableCellType.Figures && showHorizontalPercents && !showVerticalPercents)
            {
                useSigColor = false;
            }
            return useSigColor;
        }

        private void CreateDerivedData()
        {
            // Flags are reset first so values from the previous table do not carry over. If an
            // exception is shown from the catch below, later steps are skipped and the flags stay
            // as set so far.
            needsSigMarkers = false;
            needsSigColours = false;
            //
            checkedSigRest = false;
            showedSigRest = false;
            showedSigMarker = false;
            //
            try
            {
                //
                int iSigLevel = (int)HandleFormats.GetFormatValueNumeric(
                    pdp.FiDefaults, FormatID.DefSigLevel, SosGlobal.fsl);
                // Format values are read from the project defaults and truncated to int. A
                // DefSigType of 5 or 6, or a SmallBaseType of 3, makes isAbsoluteBase true, and
                // that value is passed to CalculateESS.
                int iSigType = (int)HandleFormats.GetFormatValueNumeric(
                    pdp.FiDefaults, FormatID.DefSigType, SosGlobal.fsl);
                int SmallBaseType = (int)HandleFormats.GetFormatValueNumeric(
                    pdp.FiDefaults, FormatID.SmallBaseType, SosGlobal.fsl);
                //
                bool isAbsoluteBase = (iSigType == 5 || iSigType == 6
                    || SmallBaseType == 3);
                //
                tfNow.TftToShow = TableFiguresType.Raw;
                //
                if (tfNow.IsWeighted && tftGlobal == TableFiguresType.Weighted)
                {
                    // Weighted figures are used only when the table is weighted and the global
                    // choice is weighted; ESS is computed only in that case. TftToShow is later
                    // read by the suppression and display methods.
                    tfNow.TftToShow = TableFiguresType.Weighted;
                    tfNow.CalculateESS(isAbsoluteBase);
                }
                //
                //
                if (showVerticalPercents) { tfNow.CalculateVertical(); }
                if (showHorizontalPercents) { tfNow.CalculateHorizontal(); }
                // Stats are calculated in each direction only when that rim's data has stats.
                // StatsCreateArrays runs afterwards, whatever the outcome.
                if (tfNow.TrdCols.Edf != null && tfNow.TrdCols.Edf.HasStats)
                {
                    PortableStats.StatsCalculateHorizontal(tfNow);
                }
                if (tfNow.TrdRows.Edf != null && tfNow.TrdRows.Edf.HasStats)
                {
                    PortableStats.StatsCalculateVertical(tfNow);
                }
                // create arrays from basic info 
                PortableStats.StatsCreateArrays(tfNow);

                // check what sig tests should actually be done on this table
                if (tfNow.TrdRows.Edf != null && tfNow.TrdCols.Edf != null
                    && tfNow.TrdCols.Edf.HasIdentifiers)
                {
                    // Markers need both rims plus column identifiers. doingOpenXML picks the
                    // workbook settings (MarkerSigSpread) over the screen settings
                    // (MarkerSigView).
                    if (!doingOpenXML)
                    {   // show
                        if (tfNow.Sos.MarkerSigView)
                        {
                            needsSigMarkers = true;
                        }
                    }
                    else
                    {   // spread
                        if (tfNow.Sos.MarkerSigSpread)
                        {
                            needsSigMarkers = true;
                        }
                    }
                }
                // A DefSigLevel of 0 turns markers off even when the settings ask for them.
                if(iSigLevel== 0 ) { needsSigMarkers=false;  }
                //
                if (needsSigMarkers)
                {
                    PortableStats.StatsPropTestMarkers(
                        pdp.FiDefaults, tfNow);
                    PortableStats.StatsMeanTestMarkers(
                        pdp.FiDefaults, tfNow);
                }
                //
                if (!doingOpenXML)
                {   // show
                    if (tfNow.Sos.ColourSigView)
                    {
                        needsSigColours = true;
                    }
                }
                else
                {   // spread
                    if (tfNow.Sos.ColourSigSpread)
                    {
                        needsSigColours = true;
                    }
                }
                // DefSigLevel values 1 and 2 turn colours off; the colour tests run only when
                // colours remain needed.
                if (iSigLevel==1 || iSigLevel == 2) { needsSigColours = false; }
                if (needsSigColours)
                {
                    PortableStats.StatsTotalPropTests(
                        pdp.FiDefaults, tfNow);
                    PortableStats.StatsTotalMeanTests(
                        pdp.FiDefaults, tfNow);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private string GetNormalLabel(TableRimDetails trd, int WhichOne, bool IncludeHeaders)
        {
            // The unknown-entry text is returned when the list type matches no branch, when a date
            // entry is neither date nor time, or after an exception.
            string strLab = AllTexts.INF_Entry_Unknown;
            try
            {
                if (trd.Edf != null)
                {
                    if (trd.Edf.Dilt == DataInfoListType.CategoryListIndices || trd.Edf.Dilt == DataInfoListType.EdfriData)
                    {
                        int iText = trd.Edf.EdfriList[WhichOne].TextForResponse;
                        // Text indices must be above 0. Otherwise the label becomes the unknown
                        // text plus the response number, for example "<unknown> 7" for
                        // ResponseNumber 7.
                        if (iText > 0)
                        {
                            strLab = trd.Edf.StrAllTexts[iText];
                        }
                        else
                        {
                            strLab = AllTexts.INF_Entry_Unknown + " " + trd.Edf.EdfriList[WhichOne].Response.ResponseNumber.ToString();
                        }
                        // Header and over texts are trimmed and appended in braces in that order,
                        // giving "Label {Header} {Over}".
                        if (IncludeHeaders)
                        {
                            int iText2 = trd.Edf.EdfriList[WhichOne].TextForHeader;
                            if (iText2 > 0)
                            {
                                strLab = strLab + " {" + trd.Edf.StrAllTexts[iText2].Trim() + "}";
                            }
                            int iText3 = trd.Edf.EdfriList[WhichOne].TextForOver;
                            if (iText3 > 0)
                            {
                                strLab = strLab + " {" + trd.Edf.StrAllTexts[iText3].Trim() + "}";
                            }
                        }
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.CategoryListLongs)
                    {
                        strLab = trd.Edf.LongValues[WhichOne].ToString();
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.NumericValue)
                    {
                        // The display format comes from the entry, which this branch casts to
                        // QueVarEntry.
                        QueVarEntry qve = (QueVarEntry)trd.Edf.Entry;
                        strLab = trd.Edf.DoubleValues[WhichOne].ToString(qve.FormatForDisplay);
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.StringValue)
                    {
                        strLab = trd.Edf.StrValues[WhichOne];
                    }
                    else if (trd.Edf.Dilt == DataInfoListType.DateValue)
                    {
                        if (trd.Edf.Entry.AnswerType == AnswerType.ADate)
                        {
                            strLab = trd.Edf.DtValues[WhichOne].ToShortDateString();
                        }
                        else if (trd.Edf.Entry.AnswerType == AnswerType.ATime)
                        {
                            strLab = trd.Edf.DtValues[WhichOne].ToShortTimeString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return strLab;
        }

        private void ViewToExcel()
        {
            // Only table and distinction modes export; any other mode does nothing.
            if (this.msNow == ModeSetting.Tables)
            {
                TablesToExcelOne();
            }
            else if (this.msNow == ModeSetting.Distinction)
            {
                DistinctionToExcel();
            }
        }

        private void TablesToExcelAll()
        {
            if (tfCollection == null) { return; }
            // Each table is made current in turn. doingOpenXML makes CreateDerivedData use the
            // spread settings, and the derived data is cleared after writing, before the next
            // table. The workbook is saved once, after the loop.
            PostNoFigures();
            Cursor curPrev = this.Cursor;
            this.Cursor = Cursors.Wait;
            try
            {
                foreach (TableFigures tfLoop in tfCollection)
                {
                    tfNow = tfLoop;
                    doingOpenXML = true;
                    CreateDerivedData();
                    TableToExcel();
                    tfNow.ClearDerivedData();
                }
                xlBookPart.Workbook.Save();
            }
            catch (Exception ex)
            {
                // An error shows a message and skips the save; PostTableFigures and the cursor
                // restore still run.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            PostTableFigures();
            this.Cursor = curPrev;
        }


        private void TablesToExcelOne()
        {
            if (tfCollection == null) { return; }
            Cursor curPrev = this.Cursor;
            this.Cursor = Cursors.Wait;
            //
            try
            {
                // Drill tables are stored row by row, with 1-based row and column. For example,
                // row 2, column 3 with 4 drill columns gives (1*4)+3 = 7, so tfCollection[6] is
                // used.
                int tableToShow = ((tableRowShowing - 1) * this.DrillDownColsUse.Count) + tableColShowing;
                tfNow = tfCollection[tableToShow - 1];
                doingOpenXML = true;
                // Derived data is rebuilt only when the spread significance settings differ from
                // the view ones; otherwise the table's existing derived data is written as it is.
                if (tfNow.Sos.MarkerSigSpread != tfNow.Sos.MarkerSigView
                    || tfNow.Sos.ColourSigSpread != tfNow.Sos.ColourSigView)
                {
                    tfNow.ClearDerivedData();
                    CreateDerivedData();
                }


                TableToExcel();
                xlBookPart.Workbook.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            this.Cursor = curPrev;
            PostTableFigures();
        } // TablesToExcelOne

        private void TableToExcel()
        {
            try
            {
                // The counter is raised before the sheet is made, so the first table is numbered 1
                // in its table name and sheet name.
                tablesSaved++;
                xti.XlSheetPart = this.MakeTableExcelSheet();
                xti.Cbc = new CellBorderCollection();
                xti.RightBorders = new List<int>();
                OpenXMLTables.TableNameToExcel(xti, true, true, TableSpreadExtraType.Normal);
                TitleToExcel();
                SetColumnNumbers(true);
                SetRowNumbers(true);
                ColumnLabelHeadersToExcel();
                ColumnLabelsToExcel();
                // Captured after the title and column label rows, so frozen rows end just above
                // the data rows.
                xti.RowsToFreeze = xti.RowsSoFar;
                RowsToExcel();
                // The bottom border goes after every row is written, at the final RowsSoFar;
                // borders use ARGB black and light grey.
                xti.Cbc.AddTableBottomBorder(xti.RowsSoFar, 2, colsInSheet);
                OpenXMLHandling.BordersToExcel(xti, "FF000000", "FFD3D3D3");
                ShowKeyToExcel();
                //
                Row row = OpenXMLHandling.AddNewRow(xti);
                // A closing row holding one shared-string cell from SharedStringTE is appended
                // after the key.
                xti.XlSheetData.AppendChild(row);
                row.AppendChild(OpenXMLHandling.MakeCellShared(1, xti.RowsSoFar, xti.SharedStringTE));
                //
                if (!xti.SingleSheetInUse)
                {
                    // Freeze panes are added only when each table has its own sheet.
                    SheetView tSheetView = OpenXMLTables.MakeFreezeSheetView(xti, 2, 3, xti.RowsToFreeze, TableSpreadExtraType.Normal);
                    xti.XlWorksheet.GetFirstChild<SheetViews>().Append(tSheetView);
                }
                xti.XlWorksheet.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private WorksheetPart MakeTableExcelSheet()
        {
            // Cleared so that a failure below returns null instead of the previous table's sheet.
            xti.XlSheetPart = null;
            try
            {
                xti.StrTableName = AllTexts.INF_Table_Table + " " + tablesSaved.ToString();
                // The workbook is created on the first export only; later tables reuse
                // xti.XlDocument and so land in the same file.
                if (xti.XlDocument == null)
                {
                    //
                    string strDatedFile;
                    DateTime dt = DateTime.Now;
                    // The file name joins the drill name, the user name and a timestamp to the
                    // second, and the file is placed in the project directory.
                    strDatedFile = AllTexts.CON_Name_Drill + "_" + Environment.UserName + "_"
                        + dt.ToString("yyyyMMdd_HHmmss") + ".xlsx";
                    this.strFileOpenXML = System.IO.Path.Combine(pdp.ProjectDirectory, strDatedFile);
                    //
                    xti.XlDocument = OpenXMLHandling.CreateExcelFile(this.strFileOpenXML);
                    xlBookPart = xti.XlDocument.WorkbookPart;
                    xlSheets = xlBookPart.Workbook.GetFirstChild<Sheets>();
                    //
                    xti.XlStyleSheet = xlBookPart.Workbook.WorkbookPart.WorkbookStylesPart.Stylesheet;
                    xti.Tsi = new TableStyleIndices();
                    // Styles come from the first table's option settings. Shared strings are
                    // cleared and the fixed ones are added before any table text.
                    xti.Tsi.StylesFromOptionSettings(xti.XlStyleSheet, tfNow.Sos);
                    xti.SharedStrings.Clear();
                    xti.Sst = OpenXMLHandling.GetSharedStringTable(xti.XlDocument);
                    OpenXMLTables.SharedStringsAddFixed(xti);
                    //
                    if (tfNow.Sos.SpreadSingleSheet)
                    {
                        //
                        OpenXMLTables.MakeTableSheetSingle(xti, "Drill", tdc);
                        // Single-sheet mode sets up its one sheet once, starting with no rows.
                        xti.RowsSoFar = 0;
                        xti.ListOfRows.Clear();
                        OpenXMLTables.TableLayoutBasics(xti, tdc);
                    }   // single checked
                }   // not doc
                // The layout settings are refreshed for every table, including later ones in an
                // existing workbook.
                tdc.Tdg.Sos = tfNow.Sos;
                if (!xti.SingleSheetInUse)
                {
                    //
                    OpenXMLTables.MakeTableSheet(xti, tablesSaved.ToString(), tdc);
                    //
                }   // not single sheet
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return xti.XlSheetPart;
        }   // MakeTableExcelSheet

        private void TitleToExcel()
        {
            try
            {
                string tText;
                // base and cols
                foreach (EntryDataFigures edf in DrillDownFilters)
                {
                    // Each drill-down filter adds a base line built from the filter's text.
                    FilterEntry qf = (FilterEntry)edf.Entry;
                    tText = AllTexts.INF_Table_Base + " " + qf.Text;
                    OpenXMLTables.BaseTitle(xti, tText, SosGlobal);
                }
                //
                if (this.tfNow.EdffExtraFilters != null && this.tfNow.EdffExtraFilters.Count > 0)
                {
                    foreach (EntryDataFiguresFilter ef in tfNow.EdffExtraFilters)
                    {
                        // Only extra filters flagged ShowText add a line. Filter entries use their
                        // text; other entries use the base text of the filters applied to the
                        // variable.
                        if (ef.ShowText)
                        {
                            EntryDataFigures edf = ef.Edf;
                            tText = "";
                            if (edf.Entry.EntryType == EntryTypes.Filter)
                            {
                                FilterEntry qf = (FilterEntry)edf.Entry;
                                tText = AllTexts.INF_Table_Base + " " + qf.Text;
                            }
                            else
                            {   // get default part of filtering
                                QueVarEntry qve = (QueVarEntry)edf.Entry;
                                tText = AllTexts.INF_Table_Base + " " + qve.FiltersApplied.BaseText;
                            }
                            OpenXMLTables.BaseTitle(xti, tText, SosGlobal);
                        }   // sow text specified
                    }   // ge loop
                }   // ar there any
                //
                if (this.tfNow.TrdCols.Edf != null)
                {
                    // Column and row titles are written only for rims that have data, and the
                    // blank row then separates the titles from the table.
                    tText = AllTexts.INF_Table_Columns + " " + this.tfNow.TrdCols.Edf.Entry.NameAndText;
                    OpenXMLTables.HorizontalTitle(xti, tText, SosGlobal);
                }
                //
                if (this.tfNow.TrdRows.Edf != null)
                {
                    tText = AllTexts.INF_Table_Rows + " " + this.tfNow.TrdRows.Edf.Entry.NameAndText;
                    OpenXMLTables.VerticalTitle(xti, tText, SosGlobal);
                }
                //
                OpenXMLTables.BlankRow(xti);
            }   // try
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }  // TitleToExcel
    }
}
