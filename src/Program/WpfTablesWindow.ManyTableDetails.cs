/*
 * Fills the shared table-details panel when several tables are selected, so each property shows
 * either the one value all the tables share or a "varies" marker. SetManyTableDetails walks the
 * selection and folds each property with SetVaries into a three-state flag: false means nothing
 * seen yet, true means every value seen so far is equal, and null means two values differed.
 * ShowVaries then writes each flag and value to its control. SetTableEnables is called between the
 * two phases to reset enablement, and the display phase then re-enables what applies. The same
 * partial class also clears the panel, exports the table list to a spreadsheet, creates tables
 * from selected entries and vets drags onto the column box, sharing caret, new-grid and
 * from-definition fields between these steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Data;
using System.Timers;
using System.Windows.Threading;
using Microsoft.Win32;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WPFTablesWindow.xaml
    /// </summary>
    public partial class WpfTablesWindow : Window
    {

        //=======================================================================================================================================================

        private void SetManyTableDetails()
        {
            // Starts true and is cleared only by an ordinary table that is not a new grid, so a
            // selection of just headers, footers or syntax tables leaves it true and the row
            // controls are disabled further down.
            onlyNewGridTablesSelected = true;
            string sManySelected = AllTexts.INF_Table_Many;
            // The label reads the "many" text followed by the selection count, so three selected
            // tables give that text with "3" appended.
            string strMany = sManySelected + TablesListView.SelectedItems.Count;
            TypeOfTable.Content = strMany;
            strTableShowingName = strMany;
            // Cleared because the panel now reflects a whole selection and not one table.
            tcShowingNow = null;

            bool foundAnItem = false;

            // Each flag stays false until its property is first seen, stays true while every later
            // value equals the first, and becomes null for good on the first mismatch, because
            // SetVaries ignores a flag that is already null.
            bool? foundTransposeSame = false;
            bool? foundSyntaxSame = false;
            bool? foundSheetNameSame = false;
            bool? foundHeaderSetSame = false;
            bool? foundFooterSetSame = false;
            bool? foundOverlaySame = false;
            bool? foundTableNameSame = false;
            bool? foundLevelCompareToSame = false;
            bool? foundTitleSame = false;
            bool? foundFootnoteSame = false;
            bool? foundArithTextSame = false;
            bool? foundColEntrySame = false;
            bool? foundBankSame = false;
            bool? foundWhichColumnSame = false;
            bool? foundColFromWordSame = false;
            bool? foundColTextSame = false;
            bool? foundUseColFilterSame = false;
            bool? foundShowColFilterSame = false;
            bool? foundRowNameSame = false;
            bool? foundStatsSame = false;
            bool? foundValueOrTextSame = false;
            bool? foundMaxRowsSame = false;
            bool? foundRowFromWordSame = false;
            bool? foundRowTextSame = false;
            bool? foundUseRowFilterSame = false;
            bool? foundShowRowFilterSame = false;
            bool? foundDefFilterSame = false;
            bool? foundFilterFromWordSame = false;
            bool? foundFilterTextInUse = false;
            bool? foundThisForm = false;
            bool? foundWeightNameSame = false;

            // Each companion holds the first value seen for its property; it is read only when the
            // matching flag ends as true.
            bool transposeSame = false;
            string strSheetNameSame = null;
            string strHeaderSetSame = null;
            string strFooterSetSame = null;
            string strSyntaxSame = null;

            bool overlaySame = false;
            string strTableNameSame = null;
            int nTableLevelSame = 0;
            string strTitleSame = null;
            string strFootnoteSame = null;
            string strArithmeticDefSame = null;
            string strColEntrySame = null;
            bool bankSame = false;
            int nWhichColumnSame = 0;
            bool colFromWordSame = false;
            string strColTextSame = null;
            bool useColFilterSame = false;
            bool showColFilterSame = false;
            string strRowEntrySame = null;
            bool statsOnlySame = false;

            bool valueOrTextSame = false;
            int nMaxRowsSame = 0;

            bool rowFromWordSame = false;
            string strRowTextSame = null;
            bool useRowFilterSame = false;
            bool showRowFilterSame = false;
            string strFilterDefSame = null;
            bool filterFromWordSame = false;
            string strFilterTextInUseSame = null;
            string strFormatsSame = null;
            string strQuantitySame = null;

            // Selected items are sorted into four kinds: special header, special footer, syntax,
            // and ordinary table. Only ordinary tables set foundAnItem and feed the bulk of the
            // properties.
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.Tct == TableClassicType.SpecialHeader)
                {
                    // Only header tables supply the sheet name, so footers and syntax tables never
                    // make the sheet name vary.
                    SetVaries(tc.StrSpecial, ref foundHeaderSetSame, ref strHeaderSetSame);
                    SetVaries(tc.StrSheet, ref foundSheetNameSame, ref strSheetNameSame);
                }
                else if (tc.Tct == TableClassicType.SpecialFooter)
                {
                    SetVaries(tc.StrSpecial, ref foundFooterSetSame, ref strFooterSetSame);
                }
                else if (tc.IsSyntax)
                {
                    SetVaries(tc.StrSyntax, ref foundSyntaxSame, ref strSyntaxSame);
                }
                else
                {
                    foundAnItem = true;

                    // This flag is only ever set to true here; ClearTableDetails is what resets
                    // it.
                    if (tc.IsNewGrid) { anyNewGridTablesSelected = true; }
                    else { onlyNewGridTablesSelected = false; }

                    // Transpose is compared only for new-grid row-response tables. If none is
                    // selected the flag stays false and the transpose box is collapsed further
                    // down.
                    if (tc.IsNewGrid && tc.IsRowResponses)
                    { SetVaries(tc.Transpose, ref foundTransposeSame, ref transposeSame); }

                    SetVaries(tc.StrName, ref foundTableNameSame, ref strTableNameSame);

                    SetVaries(tc.IsOverlay, ref foundOverlaySame, ref overlaySame);

                    // Arithmetic tables are left out of the level comparison, so a mix of one
                    // level-2 table and any number of arithmetic tables still shows level 2.
                    if (indexOfLevel >= 0 && tc.Tct != TableClassicType.Arithmetic)
                    {
                        SetVaries(tc.TrailerLevel, ref foundLevelCompareToSame, ref nTableLevelSame);
                    }
                   
                    SetVaries(tc.StrTitle, ref foundTitleSame, ref strTitleSame);

                    SetVaries(tc.StrFootnote, ref foundFootnoteSame, ref strFootnoteSame);

                    if (tc.Tct == TableClassicType.Arithmetic)
                    {
                        // Arithmetic definitions are compared as their spaced text form.
                        // Non-arithmetic tables leave this flag alone, so it is false only when no
                        // arithmetic table is selected.
                        SetVaries(tc.TacArithmetic.ToStringSpaced(), ref foundArithTextSame, ref strArithmeticDefSame);
                    }

                    SetVaries(tc.StrColName, ref foundColEntrySame, ref strColEntrySame);

                    if (!tc.IsGrid)
                    {
                        // A table counts as single-column when it has a column entry and a bank
                        // column above zero. The column number is compared only among tables where
                        // this holds.
                        bool bSingleEntryCol = (tc.EntryCol != null && tc.BankCol > 0);
                        SetVaries(bSingleEntryCol, ref foundBankSame, ref bankSame);
                        if (bSingleEntryCol)
                        {
                            SetVaries(tc.BankCol, ref foundWhichColumnSame, ref nWhichColumnSame);
                        }
                    }

                    {
                        // A non-blank typed column text wins; otherwise the entry's own text is
                        // used. Both feed one flag, so a typed "Age" and an entry whose text is
                        // "Age" compare equal even though the from-word flag turns null.
                        bool bColFromWord = !string.IsNullOrWhiteSpace(tc.StrColText);
                        SetVaries(bColFromWord, ref foundColFromWordSame, ref colFromWordSame);
                        if (bColFromWord)
                        {
                            SetVaries(tc.StrColText, ref foundColTextSame, ref strColTextSame);
                        }
                        else if (tc.EntryCol != null)
                        {
                            SetVaries(tc.EntryCol.Text, ref foundColTextSame, ref strColTextSame);
                        }
                    }

                    {
                        // Cols or Both means the filter is used, and only Both means it is also
                        // shown, so Cols gives (true, false), Both gives (true, true) and any
                        // other value gives (false, false).
                        bool UseFilter = tc.TcfCols == TableClassicFilters.Cols || tc.TcfCols == TableClassicFilters.Both;
                        bool ShowFilter = tc.TcfCols == TableClassicFilters.Both;

                        SetVaries(UseFilter, ref foundUseColFilterSame, ref useColFilterSame);
                        SetVaries(ShowFilter, ref foundShowColFilterSame, ref showColFilterSame);
                    }

                    // Row names are compared for every ordinary table, unlike the row-value
                    // options that follow.
                    SetVaries(tc.StrRowName, ref foundRowNameSame, ref strRowEntrySame);

                    // Stats-only is compared only for tables whose row is a value. With none of
                    // them the flag stays false and StatsOnly stays disabled.
                    if (tc.IsRowAValue)
                    {
                        SetVaries(tc.IsStatsOnly, ref foundStatsSame, ref statsOnlySame);
                    }
                    
                    // Whether a table is value-or-text is folded for every ordinary table, while
                    // MaxRows is compared only among those that are.
                    SetVaries(tc.IsValue || tc.IsText, ref foundValueOrTextSame, ref valueOrTextSame);
                    if (tc.IsValue || tc.IsText)
                    {
                        SetVaries(tc.MaxRows, ref foundMaxRowsSame, ref nMaxRowsSame);
                    }

                    {
                        // Same rule as for column text: non-blank typed row text first, else the
                        // row entry's text.
                        bool bRowFromWord = !string.IsNullOrWhiteSpace(tc.StrRowText);
                        SetVaries(bRowFromWord, ref foundRowFromWordSame, ref rowFromWordSame);

                        if (bRowFromWord)
                        {
                            SetVaries(tc.StrRowText, ref foundRowTextSame, ref strRowTextSame);
                        }
                        else if (tc.EntryRow != null)
                        {
                            SetVaries(tc.EntryRow.Text, ref foundRowTextSame, ref strRowTextSame);
                        }
                    }

                    {
                        // Same mapping as for columns, using Rows in place of Cols.
                        bool bUseFilter = tc.TcfRows == TableClassicFilters.Rows || tc.TcfRows == TableClassicFilters.Both;
                        bool bShowFilter = tc.TcfRows == TableClassicFilters.Both;

                        SetVaries(bUseFilter, ref foundUseRowFilterSame, ref useRowFilterSame);
                        SetVaries(bShowFilter, ref foundShowRowFilterSame, ref showRowFilterSame);
                    }

                    {
                        // A table without a filter contributes the empty string, so unfiltered
                        // tables match each other and differ from any filtered one.
                        string strFilterDef = "";
                        if (tc.DtcFilter != null) { strFilterDef = tc.DtcFilter.ToStringSpaced(); }
                        SetVaries(strFilterDef, ref foundDefFilterSame, ref strFilterDefSame);

                        // Typed filter text is used when non-blank; otherwise the in-use text is
                        // used unless it is null, in which case the table adds nothing to the text
                        // flag.
                        bool bFilterFromWord = !string.IsNullOrWhiteSpace(tc.StrFilterText);
                        SetVaries(bFilterFromWord, ref foundFilterFromWordSame, ref filterFromWordSame);
                        if (bFilterFromWord)
                        {
                            SetVaries(tc.StrFilterText, ref foundFilterTextInUse, ref strFilterTextInUseSame);
                        }
                        else if (tc.StrFilterTextUse != null)
                        {
                            SetVaries(tc.StrFilterTextUse, ref foundFilterTextInUse, ref strFilterTextInUseSame);
                        }

                        // A null format list counts as the empty string, so tables without formats
                        // compare equal to each other.
                        string strFormats = "";
                        if (tc.FsList != null)
                        {
                            strFormats = tc.FsList.ToString();
                        }
                        SetVaries(strFormats, ref foundThisForm, ref strFormatsSame);
                    }

                    // The weight name is what the Quantity box later shows.
                    SetVaries(tc.StrWeight, ref foundWeightNameSame, ref strQuantitySame);
                }
            }

            // Resets foregrounds, collapses transpose and disables the dependent controls before
            // the display phase re-enables them. It must run before the ShowVaries calls, because
            // those override the foregrounds and enables it sets.
            SetTableEnables(foundAnItem);

            // Applied after SetTableEnables so it overrides the enable that call just gave the row
            // button and entry.
            if (onlyNewGridTablesSelected)
            {
                ButtonRow.IsEnabled = false;
                RowsEntry.IsEnabled = false;
            }

            // False means no table supplied this property, so the control is hidden. True or null
            // shows it, and null leaves the box indeterminate.
            if ((foundTransposeSame != null && foundTransposeSame == false))
            {
                CheckBoxTranspose.Visibility = Visibility.Collapsed;
            }
            else
            {
                CheckBoxTranspose.Visibility = Visibility.Visible;
                ShowVaries(foundTransposeSame, transposeSame, CheckBoxTranspose);
                CheckBoxTranspose.IsEnabled = true;
            }

            // Header controls appear only if at least one header table is selected. The sheet name
            // and header text each show their own shared value or the varies text.
            if ((foundHeaderSetSame != null && foundHeaderSetSame == false))
            {
                HeaderSet.Visibility = Visibility.Collapsed;
            }
            else
            {
                HeaderSet.Visibility = Visibility.Visible;
                ShowVaries(foundSheetNameSame, strSheetNameSame, SheetName);
                ShowVaries(foundHeaderSetSame, strHeaderSetSame, HeaderText);
            }

            if ((foundFooterSetSame != null && foundFooterSetSame == false))
            {
                FooterSet.Visibility = Visibility.Collapsed;
            }
            else
            {
                FooterSet.Visibility = Visibility.Visible;
                ShowVaries(foundFooterSetSame, strFooterSetSame, FooterText);
            }

            // Syntax controls appear only if at least one syntax table is selected.
            if ((foundSyntaxSame != null && foundSyntaxSame == false))
            {
                SyntaxSet.Visibility = Visibility.Collapsed;
            }
            else
            {
                SyntaxSet.Visibility = Visibility.Visible;
                ShowVaries(foundSyntaxSame, strSyntaxSame, SyntaxText);
            }

            // Overrides the enable set by SetTableEnables, so the name box is read-only whenever
            // several tables are shown.
            TableName.IsEnabled = false;
            if (foundAnItem)
            {
                ShowVaries(foundTableNameSame, strTableNameSame, TableName);
                ShowVaries(foundOverlaySame, overlaySame, Overlay);

                // The level combo shows the varies text when levels differ and stays empty when
                // only arithmetic tables were seen. With TableUseLevel.Yes the stored level is
                // lowered by one before selecting, so stored level 2 selects index 1.
                if (indexOfLevel >= 0)
                {
                    if (foundLevelCompareToSame == null)
                    {
                        ComboLevel.Text = AllTexts.INF_List_Varies;
                    }
                    else if ((bool)foundLevelCompareToSame)
                    {
                        int nLevel = nTableLevelSame;
                        if (tul == TableUseLevel.Yes) { nLevel--; }
                        ComboLevel.SelectedIndex = nLevel;
                    }
                    else
                    {
                        ComboLevel.Text = "";
                    }
                }

                ShowVaries(foundTitleSame, strTitleSame, TitleText);
                ShowVaries(foundFootnoteSame, strFootnoteSame, FootnoteText);

                // The arithmetic controls are hidden unless at least one arithmetic table is
                // selected.
                if ((foundArithTextSame != null && foundArithTextSame == false))
                {
                    ArithmeticSet.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ArithmeticSet.Visibility = Visibility.Visible;
                    ButtonArithmetic.IsEnabled = true; ArithmeticDef.IsEnabled = true;

                    ShowVaries(foundArithTextSame, strArithmeticDefSame, ArithmeticDef);
                }

                ShowVaries(foundColEntrySame, strColEntrySame, ColsEntry);
                // Restores the caret position that ClearTableDetails saved before it emptied the
                // box.
                ColsEntry.CaretIndex = caretColsEntry;

                ShowVaries(foundBankSame, bankSame, SingleColumn);
                // The column-number controls are enabled when every table is single-column or the
                // selection is mixed. They stay disabled when none is.
                if ((foundBankSame == null || (bool)foundBankSame == true))
                {
                    ShowVaries(foundWhichColumnSame, nWhichColumnSame, WhichColumn);
                    LabelWhichColumn.IsEnabled = true; WhichColumn.IsEnabled = true;
                }

                ShowVaries(foundColTextSame, strColTextSame, ColText);
                // Only when all tables agree on the source of their text: typed text keeps the
                // saved caret, while entry-derived text is drawn in the default brush with the
                // caret at the start. Mixed sources keep the normal brush.
                if (foundColFromWordSame == true)
                {
                    if (colFromWordSame)
                    { ColText.CaretIndex = caretColText; }
                    else
                    { ColText.Foreground = scbDefault; ColText.CaretIndex = 0; }
                }

                ShowVaries(foundUseColFilterSame, useColFilterSame, UseColFilter);
                ShowVaries(foundShowColFilterSame, showColFilterSame, ShowColFilter);

                ShowVaries(foundRowNameSame, strRowEntrySame, RowsEntry);
                RowsEntry.CaretIndex = caretRowsEntry;

                // Enabled only when at least one row-value table was seen, whether or not their
                // values agree.
                if (foundStatsSame == null || (bool)foundStatsSame == true)
                {
                    StatsOnly.IsEnabled = true;
                    ShowVaries(foundStatsSame, statsOnlySame, StatsOnly);
                }

                if (foundValueOrTextSame == null || (bool)foundValueOrTextSame == true)
                {
                    LabelMaxRows.IsEnabled = true; MaxRows.IsEnabled = true;
                }
                
                // Shown even when the control is disabled; with no value or text tables the flag
                // is false and the box is empty.
                ShowVaries(foundMaxRowsSame, nMaxRowsSame, MaxRows);

                ShowVaries(foundRowTextSame, strRowTextSame, RowText);
                // Same brush and caret rule as for the column text.
                if (foundRowFromWordSame == true)
                {
                    if (rowFromWordSame)
                    { RowText.CaretIndex = caretRowText; }
                    else
                    { RowText.Foreground = scbDefault; RowText.CaretIndex = 0; }
                }

                ShowVaries(foundUseRowFilterSame, useRowFilterSame, UseRowFilter);
                ShowVaries(foundShowRowFilterSame, showRowFilterSame, ShowRowFilter);

                // While fromFilterDef is set the definition box is left untouched, matching
                // ClearTableDetails, which also keeps it in that case.
                if (!fromFilterDef)
                {
                    ShowVaries(foundDefFilterSame, strFilterDefSame, FilterDef);
                }
                ShowVaries(foundFilterTextInUse, strFilterTextInUseSame, FilterText);
                // Same brush and caret rule, keyed on where the filter text came from.
                if (foundFilterFromWordSame == true)
                {
                    if (filterFromWordSame)
                    { FilterText.CaretIndex = caretFilterText; }
                    else
                    { FilterText.Foreground = scbDefault; FilterText.CaretIndex = 0; }
                }

                ShowVaries(foundThisForm, strFormatsSame, Formats);

                ShowVaries(foundWeightNameSame, strQuantitySame, Quantity);
            }
        }

        /// <summary>
        /// Folds one string into a flag. For "A", "A", "B" the flag goes false to true (value "A"),
        /// stays true, then turns null. The comparison is culture-aware and case-sensitive; two
        /// nulls count as equal and a null differs from any string.
        /// </summary>
        private void SetVaries(string strThisText, ref bool? found, ref string strSameText)
        {
            if (found != null)
            {
                if (found == false)
                {
                    found = true;
                    strSameText = strThisText; // First one so set it
                }
                else if (string.Compare(strThisText, strSameText) != 0)
                {
                    found = null;
                }
            }
        }

        /// <summary>
        /// Integer version of the same fold; for 3, 3, 4 the flag ends null, and it stays true with
        /// value 3 if the 4 never comes.
        /// </summary>
        private void SetVaries(int valueThis, ref bool? found, ref int valueSame)
        {
            if (found != null)
            {
                if (found == false)
                {
                    found = true;
                    valueSame = valueThis; // First one so set it
                }
                else if (valueThis != valueSame)
                {
                    found = null;
                }
            }
        }

        /// <summary>
        /// Boolean version of the same fold; true then false turns the flag null.
        /// </summary>
        private void SetVaries(bool boolThis, ref bool? found, ref bool boolSame)
        {
            if (found != null)
            {
                if (found == false)
                {
                    found = true;
                    boolSame = boolThis; // First one so set it
                }
                else if (boolThis != boolSame)
                {
                    found = null;
                }
            }
        }

        /// <summary>
        /// Writes the varies text for null, the shared text for true, and an empty box for false,
        /// where no table supplied the property.
        /// </summary>
        private void ShowVaries(bool? found, string strSameText, TextBox tbShow)
        {
            if (found == null)
            { tbShow.Text = AllTexts.INF_List_Varies; }
            else if ((bool)found)
            { tbShow.Text = strSameText; }
            else
            { tbShow.Text = ""; }
        }

        /// <summary>
        /// Same three cases as the text version; a shared value of 5 is shown as "5".
        /// </summary>
        private void ShowVaries(bool? found, int valueSame, TextBox tbShow)
        {
            if (found == null)
            { tbShow.Text = AllTexts.INF_List_Varies; }
            else if ((bool)found)
            { tbShow.Text = valueSame.ToString(); }
            else
            { tbShow.Text = ""; }
        }

        /// <summary>
        /// A null flag leaves the check box indeterminate, true shows the shared value, and false
        /// shows it unchecked.
        /// </summary>
        private void ShowVaries(bool? found, bool boolSame, CheckBox cbShow)
        {
            if (found == null)
            { cbShow.IsChecked = null; }
            else if ((bool)found)
            { cbShow.IsChecked = boolSame; }
            else
            { cbShow.IsChecked = false; }
        }

        //=======================================================================================================================================================
 
        private void ClearTableDetails()
        {
            // Resets both new-grid flags, which SetManyTableDetails then recomputes from the
            // selection.
            onlyNewGridTablesSelected = false; anyNewGridTablesSelected = false;
            SyntaxText.Text = "";
            // The level combo is reset only when levels are in use.
            if (tul != TableUseLevel.No) { ComboLevel.SelectedIndex = 0; }
            TableName.Text = ""; TitleText.Text = ""; FootnoteText.Text = "";

            // While fromArithDef is set the arithmetic definition and its button are kept, so
            // clearing does not erase them.
            if (!fromArithDef)
            {
                ArithmeticDef.Text = "";
                ButtonArithmeticDefImage.Source = null;
                ButtonArithmeticDef.IsEnabled = false;
            }
            // Saves the caret before emptying the box so the next fill can put it back.
            caretColsEntry = ColsEntry.CaretIndex; ColsEntry.Text = "";
            ButtonColCheckImage.Source = null; ButtonColCheck.IsEnabled = false;
            SingleColumn.IsChecked = false;
            caretColText = ColText.CaretIndex;
            // The column text survives only when the entry was just changed and the text is
            // locked. Resetting changedEntryCol right after means this carry-over lasts for one
            // clear only.
            if (!changedEntryCol || !textIsLockedCol)
            {
                ColText.Text = "";
            }
            changedEntryCol = false;
            UseColFilter.IsChecked = false;
            ShowColFilter.IsChecked = false;
            WhichColumn.Text = "";
            ButtonWhichColumnImage.Source = null; ButtonWhichColumn.IsEnabled = false;

            // Row entry and row text follow the same save-caret and locked-text rules as the
            // column side.
            caretRowsEntry = RowsEntry.CaretIndex; RowsEntry.Text = "";
            ButtonRowCheckImage.Source = null; ButtonRowCheck.IsEnabled = false;
            StatsOnly.IsChecked = false; 
            caretRowText = RowText.CaretIndex;
            if (!changedEntryRow || !textIsLockedRow)
            {
                RowText.Text = "";
            }
            changedEntryRow = false;
            UseRowFilter.IsChecked = false; ShowRowFilter.IsChecked = false;
            MaxRows.Text = "";
            ButtonMaxRowsImage.Source = null; ButtonMaxRows.IsEnabled = false;

            // The filter caret is saved here; the filter definition survives while fromFilterDef
            // is set, and the filter text follows the same one-time locked rule.
            caretFilterText = FilterText.CaretIndex;
            if (!fromFilterDef)
            {
                FilterDef.Text = "";
                ButtonFilterDefImage.Source = null;
                ButtonFilterDef.IsEnabled = false;
            }
            if (!changedDefFilt || !textIsLockedFilt)
            {
                FilterText.Text = "";
            }
            changedDefFilt = false;

            Formats.Text = "";
            ButtonFormatsDefImage.Source = null;
            ButtonFormatsDef.IsEnabled = false;

            Quantity.Text = "";
            ButtonQuantityCheckImage.Source = null; ButtonQuantityCheck.IsEnabled = false;
        }

        /// <summary>
        /// Sets the main controls to the given enable state. It always disables the transpose,
        /// arithmetic button, column-number, stats and max-rows controls, leaving callers to turn
        /// them back on where the selection allows.
        /// </summary>
        private void SetTableEnables(bool enable)
        {
            ColText.Foreground = scbNormal;
            RowText.Foreground = scbNormal;
            FilterText.Foreground = scbNormal;
            CheckBoxTranspose.IsEnabled = false;
            CheckBoxTranspose.Visibility = Visibility.Collapsed;
            ButtonArithmetic.IsEnabled = false;
            // The level combo is touched only when levels are in use; when disabled its text is
            // also cleared.
            if (tul != TableUseLevel.No)
            {
                ComboLevel.IsEnabled = enable;
                if (!enable) { ComboLevel.Text = ""; }
            }
            TableName.IsEnabled = enable;
            Overlay.IsEnabled = enable;
            TitleText.IsEnabled = enable;
            FootnoteText.IsEnabled = enable;

            ColumnSet.IsEnabled = enable;
            ButtonColumn.IsEnabled = enable;
            ColsEntry.IsEnabled = enable;
            SingleColumn.IsEnabled = enable;
            UseColFilter.IsEnabled = enable;
            ShowColFilter.IsEnabled = enable;

            RowSet.IsEnabled = enable;
            ButtonRow.IsEnabled = enable;
            RowsEntry.IsEnabled = enable;
            UseRowFilter.IsEnabled = enable;
            ShowRowFilter.IsEnabled = enable;
            FilterSet.IsEnabled = enable;
            Formats.IsEnabled = enable; ButtonFormats.IsEnabled = enable;
            Quantity.IsEnabled = enable; ButtonQuantity.IsEnabled = enable;

            LabelWhichColumn.IsEnabled = false; WhichColumn.IsEnabled = false;
            StatsOnly.IsEnabled = false;
            LabelMaxRows.IsEnabled = false; MaxRows.IsEnabled = false;
        }

        /// <summary>
        /// Returns the result of the classic-tables check for the current data and table
        /// collection, with checkOnly passed through unchanged.
        /// </summary>
        private bool AreTablesOK(bool checkOnly)
        {
            if (!TablesFile.CheckClassicTables(this, Pdp, psMain, checkOnly, tdc))
            {
                return false;
            }
            return true;
        }

        //=======================================================================================================================================================

        private void TablesListToSpreadsheet()
        {
            // Builds a string table with one row per table and one column per panel field, then
            // saves and opens it as a workbook. Any exception is reported in a message box instead
            // of propagating.
            try
            {
                // Filters are set on the whole table list before it is read.
                SetAllFiltersForCL();

                // An empty table list gives an information message and no file.
                if (tdc.TcList.Count == 0)
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                DataTable dt = new DataTable();

                // Column headers reuse the panel's own captions, cast to string; a caption whose
                // content is not a string throws and ends in the catch below.
                dt.Columns.Add(new DataColumn((string)(LabelSyntax.Content), System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelTableName.Text, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelTitle.Text, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelFootnote.Text, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)(ButtonArithmetic.Content), System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)(ButtonColumn.Content), System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelColText.Text, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(AllTexts.INF_Table_ColFilter, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)(ButtonRow.Content), System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelRowText.Text, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(AllTexts.INF_Table_RowFilter, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)(ButtonFilter.Content), System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn(LabelFilterText.Text, System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)(ButtonFormats.Content), System.Type.GetType("System.String")));
                dt.Columns.Add(new DataColumn((string)(ButtonQuantity.Content), System.Type.GetType("System.String")));


                foreach (TableClassic tc in tdc.TcList)
                {
                    // The assignment order must match the column order added above, since values
                    // are placed by the running index nCol, 0 to 14.
                    DataRow dtrow = dt.NewRow();
                    int nCol = 0;
                    dtrow[nCol++] = tc.StrDisplaySyntax;
                    dtrow[nCol++] = tc.StrName;
                    dtrow[nCol++] = tc.StrTitle;
                    dtrow[nCol++] = tc.StrFootnote;
                    dtrow[nCol++] = tc.StrDisplayArith;
                    dtrow[nCol++] = tc.StrDisplayCol;
                    dtrow[nCol++] = tc.StrColText;
                    dtrow[nCol++] = tc.StrDisplayColFilt;
                    dtrow[nCol++] = tc.StrDisplayRow;
                    dtrow[nCol++] = tc.StrRowText;
                    dtrow[nCol++] = tc.StrDisplayRowFilt;
                    dtrow[nCol++] = tc.StrFilterDefUse;
                    dtrow[nCol++] = tc.StrFilterTextUse;
                    dtrow[nCol++] = tc.StrDisplayFormats;
                    dtrow[nCol++] = tc.StrDisplayQuantity;
                    dt.Rows.Add(dtrow);
                }

                DataTableOptions ops = new DataTableOptions();

                // Replaces the extension of the table file, so "Survey.tab" gives "Survey
                // Display.xlsx". A path with no dot makes LastIndexOf return -1, Substring then
                // throws, and the catch reports it.
                string strPathSpreadsheet = tdc.StrFullPath.Substring(0, tdc.StrFullPath.LastIndexOf('.')) + " Display.xlsx";

                // The workbook is opened only when creation returns zero or more.
                if (OpenXMLHandling.CreateExcelDocument(ops, dt, strPathSpreadsheet) >= 0)
                {
                    OpenXMLHandling.ViewFileInExcel(psMain, strPathSpreadsheet);
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);

            }
        }

        //=======================================================================================================================================================

        private void CreateNewTablesFromSelected(TableContextCreateType tcct)
        {
            // New tables go in right after the last selected one, in sorted entry order, each
            // incrementing the insertion point. Drawing is suppressed while they are added.
            try
            {
                int iInsertAfter = GetLastSelectedIndex() + 1;

                EntryCollection ec = SortSelectedEntries();

                ClearSelectedNoDrawing();
                drawingTablesList = true;

                foreach (Entry e in ec)
                {
                    // Null entries and entries that are not questions or variables are skipped.
                    if (e != null && e.IsQuestionOrVariable)
                    {
                        QueVarEntry qve = (QueVarEntry)e;

                        // Column tables need a response list; row, grid and mixed tables need
                        // answers in the data.
                        if (tcct == TableContextCreateType.Cols)
                        {
                            if (qve.HasResponseFromList)
                            {
                                TableClassic tc = new TableClassic(TableClassicType.Cols, lastSelectedLevel);

                                tc.EntryCol = qve;
                                tc.StrColName = qve.Name;

                                AddNewAndSelectTable(tc, iInsertAfter);
                                iInsertAfter++;
                            }
                        }
                        else if (tcct == TableContextCreateType.Rows)
                        {
                            if (qve.HasAnswerInData)
                            {
                                TableClassic tc = new TableClassic(Pdp, qve, lastSelectedLevel);

                                AddNewAndSelectTable(tc, iInsertAfter);
                                iInsertAfter++;
                            }
                        }
                        else if (tcct == TableContextCreateType.Grid || tcct == TableContextCreateType.Mixed)
                        {
                            if (qve.HasAnswerInData)
                            {
                                // For a new-grid name, the column and row entries are looked up
                                // first. If that lookup fails, no table is made for this entry.
                                if (CheckTablesClass.IsNewGridName(qve.Name))
                                {
                                    Entry ColEntry, RowEntry;
                                    if (CheckTablesClass.GetNewGridEntries(Pdp, qve.Name, out ColEntry, out RowEntry))
                                    {
                                        TableClassic tc = new TableClassic(Pdp, qve, lastSelectedLevel);

                                        // Both texts are cleared before the column and row entries
                                        // are assigned.
                                        tc.StrColText = null; tc.StrRowText = null;

                                        tc.StrColName = ColEntry.Name;
                                        tc.EntryCol = ColEntry;

                                        tc.StrRowName = RowEntry.Name;
                                        tc.ChangeRowEntry(Pdp, RowEntry);

                                        // A fresh log is passed to SetFilterForCL so the new
                                        // table's filter can be set before its formats.
                                        EntryLog el = new EntryLog(AllTexts.INF_Log_Save, "");

                                        SetFilterForCL(el, tc, null);

                                        // set formats

                                        SetFormatsForGrid(tc);

                                        AddNewAndSelectTable(tc, iInsertAfter);
                                        iInsertAfter++;
                                    }
                                }
                                else
                                {
                                    // Any other answered entry becomes an ordinary table built
                                    // from the entry itself, as in the Rows case.
                                    TableClassic tc = new TableClassic(Pdp, qve, lastSelectedLevel);

                                    AddNewAndSelectTable(tc, iInsertAfter);
                                    iInsertAfter++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Runs after the try and catch, so drawing is turned back on and the selection redrawn
            // even when creation failed.
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        //=====================================================================================================================================

        private void ColsEntry_DragEnter(object sender, DragEventArgs dea)
        {
            // The drop effect stays None unless the dragged data is a question, a variable or an
            // entry collection that passes validation, in which case it becomes Copy.
            try
            {
                dea.Effects = DragDropEffects.None;
                bool canDrop = false;
 
                // Each data format is keyed by the type's full name with ".WPF" appended.
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry qe = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    canDrop = IsEntryValid(qe, true, false);
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry ve = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    canDrop = IsEntryValid(ve, true, false);
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    // A collection can be dropped only while exactly one table is selected; it is
                    // accepted if any of its entries is valid.
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        EntryCollection ec = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                        canDrop = AreAnyEntriesValid(ec, true, false);
                    }
                }

                if (canDrop)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The event is marked handled in every case, including after an error.
            dea.Handled = true;
        }


    }
}
