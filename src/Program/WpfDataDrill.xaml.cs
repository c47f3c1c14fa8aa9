/*
 * Writes the column header rows and the body rows of the currently shown table (tfNow) into the
 * spreadsheet held in xti. ColumnLabelHeadersToExcel adds up to two grouping rows above the
 * labels, ColumnLabelsToExcel adds the label row and, when identifiers exist, an identifier row,
 * and RowsToExcel adds the body rows for each shown row entry. Each new row comes from
 * OpenXMLHandling.AddNewRow, and cells are then placed at xti.RowsSoFar, so that counter serves as
 * the current sheet row. The colsSoFar field is the shared 1-based column cursor within that row.
 * Borders are collected in xti.Cbc and xti.RightBorders rather than drawn directly, and every
 * method catches any exception and shows its message in a dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;


namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfDataDrill.xaml
    /// </summary>
    public partial class WpfDataDrill : Window
    {
        /// <summary>
        /// Builds the optional grouping rows that sit above the column labels of the normal column
        /// block. Runs consecutive unsuppressed columns that share a nonzero text index into one
        /// group, shown as a label cell followed by empty cells that are then merged. The first
        /// pass uses TextForOver and the second uses TextForHeader, and each pass adds its row only
        /// when it has something to show.
        /// </summary>
        private void ColumnLabelHeadersToExcel()
        {
            // The cursor is reset here and again before each row, because every row writes its
            // cells from column 1.
            colsSoFar = 0;
            try
            {
                Row newrow;
                Cell newcell;
                // Only shown rims of type NormalRim produce cells here, and only when the column
                // list is EdfriData. Any other rim type adds nothing to these rows.
                foreach (TableRim tr in tfNow.TrdCols.TrWhichToShow)
                {
                    if (tr.PositionInView >= 0) // column has been assigned a position in the displayed table
                    {
                        if (tr.Trt == TableRimType.NormalRim)
                        {
                            bool atLeastOneHeader = false;
                            if (tfNow.TrdCols.Edf != null)
                            {
                                if (tfNow.TrdCols.Edf.Dilt == DataInfoListType.EdfriData)
                                {
                                    // This scan runs before any row is added, so an over row
                                    // appears only if at least one unsuppressed column has a text
                                    // index above 0. Index 0 means the column has no over text.
                                    bool anyGreaterThanZero = false;
                                    for (int i = 0; i < tfNow.TrdCols.NumNormal; i++)
                                    {
                                        EntryDataFiguresResponseInfo dr = tfNow.TrdCols.Edf.EdfriList[i];
                                        if (!ShouldSuppressCol(i, dr) && dr.TextForOver > 0)
                                        {
                                            anyGreaterThanZero = true;
                                            break;
                                        }
                                    }
                                    if (anyGreaterThanZero)
                                    {
                                        atLeastOneHeader = true;
                                        newrow = OpenXMLHandling.AddNewRow(xti);
                                        xti.XlSheetData.AppendChild(newrow);
                                        colsSoFar = 0;
                                        // Column 1 holds the shared row caption and column 2 stays
                                        // blank. The loop then pads up to PositionInView - 1, so
                                        // the next ++colsSoFar lands exactly on the first normal
                                        // column. Example: PositionInView 5 gives cells 1 and 2,
                                        // then padding cells 3 and 4, and the first group cell at
                                        // 5.
                                        newrow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCI));
                                        OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar); // scaling and statistics
                                        while (colsSoFar < tr.PositionInView - 1)
                                            OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar);
                                        
                                        // Records a border entry for the padding cell just left of
                                        // the normal block.
                                        xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 0, true, 0));
                                        // startCol is the text index of the current group, with 0
                                        // meaning no group yet. startColInSheet is the sheet
                                        // column of that group's label cell.
                                        int startCol = 0;
                                        int startColInSheet = -1;
                                        for (int i = 0; i < tfNow.TrdCols.NumNormal; i++)
                                        {
                                            EntryDataFiguresResponseInfo dr = tfNow.TrdCols.Edf.EdfriList[i];
                                            if (!ShouldSuppressCol(i, dr))
                                            { 
                                                // A new group starts only on a nonzero index that
                                                // differs from the current one. A repeated index, or
                                                // a 0 after a group, adds an empty cell that widens
                                                // the current group. Example from column 5 with
                                                // indices 3,3,0,4: the label goes at 5, empty cells
                                                // at 6 and 7, then 5..7 is merged and the next label
                                                // goes at 8.
                                                if (dr.TextForOver > 0 && dr.TextForOver != startCol)
                                                {
                                                    if (startCol > 0) // first time nothing to do
                                                    {
                                                        // At this point colsSoFar is still the last cell of
                                                        // the previous group, because the new label has not
                                                        // been added yet. The merge therefore covers exactly
                                                        // that group.
                                                        // A single-column group is not merged, because a
                                                        // range of one cell would be pointless.
                                                        if (colsSoFar > startColInSheet)
                                                            OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, startColInSheet, xti.RowsSoFar, colsSoFar);
                                                    }
                                                    startCol = dr.TextForOver;
                                                    // The group's label text is looked up in StrAllTexts
                                                    // by the group's text index.
                                                    newcell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdCols.Edf.StrAllTexts[startCol]);
                                                    newcell.StyleIndex = (uint)xti.Tsi.IndexStyleCI;
                                                    newrow.AppendChild(newcell);
                                                    // Saved before any empty cells follow, so the later
                                                    // merge starts at the label cell.
                                                    startColInSheet = colsSoFar;
                                                    
                                                    xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, true, 1, false, 1));
                                                }
                                                else
                                                {
                                                    // Columns that do not open a group still get a cell,
                                                    // so each header cell stays above its label cell in
                                                    // the row written by ColumnLabelsToExcel.
                                                    OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar);
                                                    xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 1, false, 1));
                                                }
                                            }
                                        }
                                        // merge the last cells
                                        if (startCol > 0)
                                        {
                                            if (colsSoFar > startColInSheet) // must be after adding all the empty cells
                                                OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, startColInSheet, xti.RowsSoFar, colsSoFar);
                                        }
                                        // Closing border entry on the last cell of the block,
                                        // which is the last normal column written in this row.
                                        xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 1, true, 1));
                                    }
                                    // Second pass, with the same grouping rules applied to
                                    // TextForHeader. It also records in xti.RightBorders the sheet
                                    // columns that end each group, so later rows can draw matching
                                    // vertical lines.
                                    bool anyGreaterThanZero2 = false;
                                    for (int i = 0; i < tfNow.TrdCols.NumNormal; i++)
                                    {
                                        EntryDataFiguresResponseInfo dr = tfNow.TrdCols.Edf.EdfriList[i];
                                        if (!ShouldSuppressCol(i, dr) && dr.TextForHeader > 0)
                                        {
                                            anyGreaterThanZero2 = true;
                                            break;
                                        }
                                    }
                                    if (anyGreaterThanZero2)
                                    {
                                        atLeastOneHeader = true;
                                        newrow = OpenXMLHandling.AddNewRow(xti);
                                        xti.XlSheetData.AppendChild(newrow);
                                        colsSoFar = 0;
                                        // Same row layout as the over row, but with the
                                        // SharedStringCH caption.
                                        newrow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCH));
                                        OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar); // scaling and statistics
                                        while (colsSoFar < tr.PositionInView - 1)
                                            OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar);
                                        
                                        xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 0, true, 0));
                                        // The padding column left of the normal block is a
                                        // right-border column.
                                        xti.RightBorders.Add(colsSoFar);
                                        int startCol = 0;
                                        int startColInSheet = -1;
                                        for (int i = 0; i < tfNow.TrdCols.NumNormal; i++)
                                        {
                                            EntryDataFiguresResponseInfo dr = tfNow.TrdCols.Edf.EdfriList[i];
                                            if (!ShouldSuppressCol(i, dr))
                                            {
                                                if (dr.TextForHeader > 0 && dr.TextForHeader != startCol)
                                                {
                                                    if (startCol > 0) // first time nothing to do
                                                    {
                                                        if (colsSoFar > startColInSheet)
                                                            OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, startColInSheet, xti.RowsSoFar, colsSoFar);
                                                    }
                                                    startCol = dr.TextForHeader;
                                                    newcell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdCols.Edf.StrAllTexts[startCol]);
                                                    newcell.StyleIndex = (uint)xti.Tsi.IndexStyleCI;
                                                    newrow.AppendChild(newcell);
                                                    startColInSheet = colsSoFar;
                                                    
                                                    xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, true, 1, false, 1));
                                                    // startColInSheet - 1 is the last column before this
                                                    // label, which ends the previous group. For the
                                                    // first group it is the padding column already added
                                                    // before the loop.
                                                    xti.RightBorders.Add(startColInSheet - 1);
                                                }
                                                else
                                                {
                                                    OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar);
                                                    xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 1, false, 1));
                                                }
                                            }
                                        }
                                        // The final group has no following label to trigger its
                                        // merge, so it is closed here.
                                        if (startCol > 0) // we had some at least
                                        {
                                            if (colsSoFar > startColInSheet) // must be after adding all the empty cells
                                                OpenXMLHandling.MergeCells(xti.XlWorksheet, xti.RowsSoFar, startColInSheet, xti.RowsSoFar, colsSoFar);
                                        }
                                        // The last written column ends the final group, and the
                                        // whole block.
                                        xti.RightBorders.Add(colsSoFar);
                                        xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 1, true, 1));
                                    }
                                }
                            }
                            // With no grouping rows, the block's outer edges are still recorded as
                            // right borders. Example: PositionInView 5 and NumNormalToShow 3 give
                            // columns 4 and 7.
                            if (!atLeastOneHeader)
                            {
                                xti.RightBorders.Add(tr.PositionInView - 1);
                                xti.RightBorders.Add(tr.PositionInView + tfNow.TrdCols.NumNormalToShow - 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Writes the column label row and, when the column list has identifiers, a second row
        /// holding each column's identifier text. Both rows use the same column positions as the
        /// grouping rows above them.
        /// </summary>
        private void ColumnLabelsToExcel() 
        {
            colsSoFar = 0;
            try
            {
                Row newrow;
                Cell newcell;
                // The last CellBorder argument on label cells is 1 only when no identifier row
                // follows. Identifier cells always pass 1 in that place.
                int colIdentifierAddValue = 0;
                if (tfNow.TrdCols.Edf == null || !tfNow.TrdCols.Edf.HasIdentifiers)
                    colIdentifierAddValue = 1; // if there are no identifiers, don't adjust for blank row
                newrow = OpenXMLHandling.AddNewRow(xti);
                xti.XlSheetData.AppendChild(newrow);
                colsSoFar = 0;
                // Column 1 takes the SharedStringCL caption and column 2 is left blank, matching
                // the layout of the grouping rows.
                newrow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCL));
                OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar);
                
                xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 0, true, 0));
                foreach (TableRim tr in tfNow.TrdCols.TrWhichToShow)
                {
                    if (tr.PositionInView >= 0) // column has been assigned a position in the displayed table
                    {
                        if (tr.Trt == TableRimType.NormalRim)
                        {
                            if (tfNow.TrdCols.Edf != null)
                            {
                                // Places the cursor so the first label lands at PositionInView.
                                colsSoFar = tr.PositionInView - 1;
                                // A suppressed column gets no cell and the cursor does not
                                // advance, so the following labels close up, as they do in the
                                // grouping rows. Suppression is checked only for EdfriData lists,
                                // so for any other list type every index below NumNormal gets a
                                // label.
                                for (int i = 0; i < tfNow.TrdCols.NumNormal; i++)
                                {
                                    string strCol;
                                    if (tfNow.TrdCols.Edf.Dilt == DataInfoListType.EdfriData)
                                    {
                                        EntryDataFiguresResponseInfo dr = tfNow.TrdCols.Edf.EdfriList[i];
                                        if (ShouldSuppressCol(i, dr))
                                            continue;
                                    }
                                    strCol = GetNormalLabel(tfNow.TrdCols, i, false);
                                    newcell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strCol);
                                    newcell.StyleIndex = (uint)xti.Tsi.IndexStyleCL;
                                    newrow.AppendChild(newcell);
                                    xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 1, false, colIdentifierAddValue));
                                }
                            }
                        }
                        else
                        {
                            // Non-normal rims are written straight at their own PositionInView
                            // without moving colsSoFar, with the text from tr.GetLabel().
                            newcell = OpenXMLHandling.MakeCell(tr.PositionInView, xti.RowsSoFar, tr.GetLabel());
                            newcell.StyleIndex = (uint)xti.Tsi.IndexStyleCL;
                            newrow.AppendChild(newcell);
                            xti.Cbc.AddOrMergeBorder(new CellBorder(tr.PositionInView, xti.RowsSoFar, false, 1, false, colIdentifierAddValue));
                        }
                    }
                }
                // Runs once the label row is complete, handing Cbc the xti whose RightBorders list
                // ColumnLabelHeadersToExcel fills.
                xti.Cbc.AddRightBorders(xti);

                // The identifier row is added only when the column list exists and reports
                // identifiers.
                if (tfNow.TrdCols.Edf != null && tfNow.TrdCols.Edf.HasIdentifiers)
                {
                    newrow = OpenXMLHandling.AddNewRow(xti);
                    xti.XlSheetData.AppendChild(newrow);
                    colsSoFar = 0;
                    newrow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringCL));
                    OpenXMLHandling.AddEmptyCell(newrow, ++colsSoFar, xti.RowsSoFar);
                    xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 0, true, 0));

                    // Walks the same rims in the same order as the label row, so each identifier
                    // cell falls under its label.
                    foreach (TableRim tr in tfNow.TrdCols.TrWhichToShow)
                    {
                        if (tr.PositionInView >= 0) // column has been assigned a position in the displayed table
                        {
                            if (tr.Trt == TableRimType.NormalRim)
                            {
                                if (tfNow.TrdCols.Edf != null)
                                {
                                    colsSoFar = tr.PositionInView - 1;
                                    for (int i = 0; i < tfNow.TrdCols.NumNormal; i++)
                                    {
                                        EntryDataFiguresResponseInfo dr = tfNow.TrdCols.Edf.EdfriList[i];
                                        if (!ShouldSuppressCol(i, dr))
                                        {
                                            // Builds the identifier text: "+StrColPlus+" and a
                                            // line break when StrColPlus is not blank, then "(c)"
                                            // when ColIdentifier is not a space. Example:
                                            // StrColPlus "AB" and identifier 'x' give "+AB+", a
                                            // line break, then "(x)". With neither, an empty cell
                                            // is still written so the style and border apply.
                                            string strIden = "";
                                            if (!string.IsNullOrWhiteSpace(dr.Response.StrColPlus))
                                                strIden = "+" + dr.Response.StrColPlus + "+" + Environment.NewLine;
                                            char iden = dr.Response.ColIdentifier;
                                            if (iden != ' ')
                                                strIden = strIden + "(" + iden + ")";
                                            newcell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, strIden);
                                            newcell.StyleIndex = (uint)xti.Tsi.IndexStyleCM;
                                            newrow.AppendChild(newcell);
                                            xti.Cbc.AddOrMergeBorder(new CellBorder(colsSoFar, xti.RowsSoFar, false, 0, false, 1));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Non-normal rims get an empty cell in the CM style, so the
                                // identifier row is styled across its full width.
                                newcell = OpenXMLHandling.MakeCell(tr.PositionInView, xti.RowsSoFar);
                                newcell.StyleIndex = (uint)xti.Tsi.IndexStyleCM;
                                newrow.AppendChild(newcell);
                                xti.Cbc.AddOrMergeBorder(new CellBorder(tr.PositionInView, xti.RowsSoFar, false, 0, false, 1));
                            }
                        }
                    }
                    // Right borders are applied again so the identifier row has the same vertical
                    // lines as the label row.
                    xti.Cbc.AddRightBorders(xti);
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Writes the body of the table, taking each shown row rim in order. Rims that are not
        /// NormalRim go to SpecialRowFiguresToExcel. A normal rim is expanded from its row list,
        /// and how each entry becomes text depends on the list type.
        /// </summary>
        private void RowsToExcel() // load one data table
        {
            try
            {
                // Border entry at column 2 of the row after the current one, which is the first
                // body row still to be added.
                xti.Cbc.AddOrMergeBorder(new CellBorder(2, xti.RowsSoFar + 1, false, 1, false, 0));
                Row newrow;
                Cell newcell;
                foreach (TableRim tr in tfNow.TrdRows.TrWhichToShow)
                {
                    if (tr.PositionInView >= 0) // row has been assigned a position in the displayed table
                    {
                        if (tr.Trt != TableRimType.NormalRim)
                        {
                            SpecialRowFiguresToExcel(tr);
                        }
                        else
                        { 
                            // A bottom border is drawn across columns 2..colsInSheet under the
                            // last row written before the normal block, and again under the
                            // block's last row after it.
                            xti.Cbc.AddTableBottomBorder(xti.RowsSoFar, 2, colsInSheet);
                            // The cell types are worked out once per rim and reused for every
                            // entry.
                            List<TableRowCellType> trts = SetRowTypesToShow(tr);
                            if (tfNow.TrdRows.Edf != null)
                            {
                                if (tfNow.TrdRows.Edf.Dilt == DataInfoListType.EdfriData)
                                {
                                    int startRow = 0; // 0 is not a valid row number 1 is
                                    int startCol = 0; // 0 is not a valid col number 1 is
                                    // hasTableTop is set once a group heading row gets a top
                                    // border. After the first figures under that heading, one more
                                    // top border is drawn at the then-current row and the flag is
                                    // cleared, so the next heading row gets a top border again.
                                    bool hasTableTop = false;
                                    // The loop runs up to ResponsesToShow.Count but reads its
                                    // entries from EdfriList at the same index.
                                    for (int i = 0; i < tfNow.TrdRows.Edf.ResponsesToShow.Count; i++)
                                    {
                                        EntryDataFiguresResponseInfo dr = tfNow.TrdRows.Edf.EdfriList[i];
                                        if (!ShouldSuppressRow(i, dr))
                                        {
                                            // A group heading row is added each time TextForOver
                                            // changes. Because startRow starts at 0, entries with
                                            // index 0 add no heading until the index changes.
                                            if (dr.TextForOver != startRow)
                                            {
                                                startRow = dr.TextForOver;
                                                colsSoFar = 0;
                                                newrow = OpenXMLHandling.AddNewRow(xti);
                                                xti.XlSheetData.AppendChild(newrow);
                                                // Column 1 takes the SharedStringRI caption and
                                                // column 2 the group text, and both border entries
                                                // for these heading cells sit at column 2.
                                                newrow.AppendChild(OpenXMLHandling.MakeCellShared(++colsSoFar, xti.RowsSoFar, xti.SharedStringRI));
                                                xti.Cbc.AddOrMergeBorder(new CellBorder(2, xti.RowsSoFar, true, 0, true, 0));
                                                newcell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdRows.Edf.StrAllTexts[startRow]);
                                                newcell.StyleIndex = (uint)xti.Tsi.IndexStyleRI;
                                                newrow.AppendChild(newcell);
                                                if (!hasTableTop)
                                                {
                                                    xti.Cbc.AddTableTopBorder(xti.RowsSoFar, 2, colsInSheet);
                                                    hasTableTop = true;
                                                }
                                            }
                                            // The same heading logic runs for TextForHeader, with
                                            // the literal "RH" in column 1. When both indices
                                            // change on one entry, the over heading row comes
                                            // first and this row follows it.
                                            if (dr.TextForHeader != startCol)
                                            {
                                                startCol = dr.TextForHeader;
                                                colsSoFar = 0;
                                                newrow = OpenXMLHandling.AddNewRow(xti);
                                                xti.XlSheetData.AppendChild(newrow);
                                                newrow.AppendChild(OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, "RH"));
                                                xti.Cbc.AddOrMergeBorder(new CellBorder(2, xti.RowsSoFar, true, 0, true, 0));
                                                newcell = OpenXMLHandling.MakeCell(++colsSoFar, xti.RowsSoFar, tfNow.TrdRows.Edf.StrAllTexts[startCol]);
                                                newcell.StyleIndex = (uint)xti.Tsi.IndexStyleRI;
                                                newrow.AppendChild(newcell);
                                                if (!hasTableTop)
                                                {
                                                    xti.Cbc.AddTableTopBorder(xti.RowsSoFar, 2, colsInSheet);
                                                    hasTableTop = true;
                                                }
                                            }

                                            // The label is computed once per entry and shared by
                                            // every cell type written for it.
                                            string sLabel = GetNormalLabel(tfNow.TrdRows, i, false);
                                            // The cell types for this entry come from
                                            // AddMarkerTypesToShow, while the other list types
                                            // below use trts unchanged. RowFiguresToExcel is
                                            // called once per type, in the order those types are
                                            // listed.
                                            foreach (TableRowCellType trt in AddMarkerTypesToShow(true, trts, i))
                                            {
                                                RowFiguresToExcel(tr, i, sLabel, trt);
                                                // After the first RowFiguresToExcel call under a new
                                                // heading, a top border is placed at xti.RowsSoFar
                                                // as it stands, and the flag is cleared.
                                                if (hasTableTop)
                                                {
                                                    xti.Cbc.AddTableTopBorder(xti.RowsSoFar, 2, colsInSheet);
                                                    hasTableTop = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == DataInfoListType.LongValues)
                                {
                                    // For plain value lists there are no suppression checks and no
                                    // heading rows, and each value's text becomes the row label.
                                    for (int i = 0; i < tfNow.TrdRows.Edf.LongValues.Count; i++)
                                    {
                                        string strVal = tfNow.TrdRows.Edf.LongValues[i].ToString();
                                        foreach (TableRowCellType trt in trts)
                                            RowFiguresToExcel(tr, i, strVal, trt);
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == DataInfoListType.DoubleValues)
                                {
                                    for (int i = 0; i < tfNow.TrdRows.Edf.DoubleValues.Count; i++)
                                    {
                                        // FormatForDisplay comes from Entry cast to QueVarEntry.
                                        // An Entry of another type makes the cast throw, which
                                        // ends this table's export through the catch below.
                                        QueVarEntry qvr = (QueVarEntry)(tfNow.TrdRows.Edf.Entry);
                                        string strVal = tfNow.TrdRows.Edf.DoubleValues[i].ToString(qvr.FormatForDisplay);
                                        foreach (TableRowCellType trt in trts)
                                            RowFiguresToExcel(tr, i, strVal, trt);
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == DataInfoListType.StrValues)
                                {
                                    for (int i = 0; i < tfNow.TrdRows.Edf.StrValues.Count; i++)
                                    {
                                        string strVal = tfNow.TrdRows.Edf.StrValues[i];
                                        foreach (TableRowCellType trt in trts) 
                                            RowFiguresToExcel(tr, i, strVal, trt);
                                    }
                                }
                                else if (tfNow.TrdRows.Edf.Dilt == DataInfoListType.DtValues)
                                {
                                    for (int i = 0; i < tfNow.TrdRows.Edf.DtValues.Count; i++)
                                    {
                                        // Labels default to INF_Entry_Unknown and are formatted
                                        // only for DateTime or TimeSpan answer types.
                                        // ToShortDateString and ToShortTimeString follow the
                                        // current culture.
                                        string strDate = AllTexts.INF_Entry_Unknown;
                                        if (tfNow.TrdRows.Edf.Entry.AnswerType == AnswerType.DateTime)
                                            strDate = tfNow.TrdRows.Edf.DtValues[i].ToShortDateString();
                                        else if (tfNow.TrdRows.Edf.Entry.AnswerType == AnswerType.TimeSpan)
                                            strDate = tfNow.TrdRows.Edf.DtValues[i].ToShortTimeString();
                                        foreach (TableRowCellType trt in trts)
                                            RowFiguresToExcel(tr, i, strDate, trt);
                                    }
                                }
                                // Closes the block of this rim with a bottom border across columns
                                // 2..colsInSheet under its last row.
                                xti.Cbc.AddTableBottomBorder(xti.RowsSoFar, 2, colsInSheet);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); }
        }
    }
}
