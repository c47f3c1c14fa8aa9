/*
 * Keeps the table-details panel of the tables window in step with the selected tables, applies
 * bulk edits to them, and starts drag operations from the entries and groups lists. MakeTablesList
 * first fills the computed filter of every table through SetAllFiltersForCL and SetFilterForCL,
 * then binds tdc.TcList to the list view. ShowTableDetails clears the panel and refills it for
 * none, one or many selected tables; SetOneTableDetails copies each field of a single TableClassic
 * into its control. The drawingTables and drawingTablesList flags are held true while controls are
 * written from code. The drag handlers share pointDragEntryStart, dragStartLogged and the dragged
 * collections: a press arms them, a move starts a copy drag, and a release disarms them.
 */
using Microsoft.Win32;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfTablesWindow : Window
    {
        /// <summary>
        /// Deletes from the table's format list each setting whose format default has
        /// AllowedOnOverlay false, and returns true if anything was deleted. A list that ends up
        /// empty becomes null. A list that still has settings gets its StrFormatSyntax rebuilt.
        /// </summary>
        bool RemovedFormatsOnOverlay(TableClassic tcChange)
        {
            bool fRemovedAny = false;

            if (tcChange.FsList != null)
            {
                // The list is scanned again from the start after each removal, because removing
                // inside the foreach would invalidate its enumerator. Each pass removes one
                // setting, so five disallowed settings take six scans.
                while (true)
                {
                    FormatSetting fsFound = null;

                    foreach (FormatSetting fsTemp in tcChange.FsList)
                    {
                        if (!Pdp.FiDefaults[fsTemp.WhichFormat].AllowedOnOverlay)
                        {
                            fsFound = fsTemp;
                            break;
                        }
                    }

                    if (fsFound == null)
                    {
                        break;
                    }

                    tcChange.FsList.Remove(fsFound);
                    fRemovedAny = true;
                }

                if (fRemovedAny)
                {
                    // An emptied list becomes null, which is the same state as the null check
                    // above, so the table then has no format list at all.
                    if (tcChange.FsList.Count == 0)
                    {
                        tcChange.FsList = null;
                    }
                    else
                    {
                        // The stored syntax string is regenerated so it lists only the settings
                        // that remain.
                        tcChange.FsList.StrFormatSyntax = tcChange.FsList.ToString();
                    }
                }
            }

            return fRemovedAny;
        }

        /// <summary>
        /// Handles a three-state check value. Null does nothing. False sets BankCol to 0 on
        /// eligible tables that have a column. True gives each eligible table a column number. The
        /// panel is redrawn only when something changed, but the list is refreshed either way.
        /// </summary>
        void SetSingleColumn(bool? isSet)
        {
            if (isSet == null)
            {
                return;
            }

            bool fSet = false;
            int iNextOne = 1;

            // The loop below walks tcSelected rather than the list view's selection. A count of
            // zero or less leaves every table unchanged.
            int iSelected = SortSelectedTables();
            if (iSelected <= 0)
            {
                return;
            }

            foreach (TableClassic tcTemp in tcSelected)
            {
                // Syntax or special, arithmetic and grid tables are never changed by this setting.
                if (!tcTemp.IsSyntaxOrSpecial && !tcTemp.IsArithmetic && !tcTemp.IsGrid)
                {
                    if (isSet == false)
                    {
                        if (tcTemp.BankCol != 0)
                        {
                            fSet = true;
                            tcTemp.BankCol = 0;
                        }
                    }
                    else if (isSet == true)
                    {
                        // Only a table that has a column entry but no column yet takes part in the
                        // overlay numbering. Any other eligible table, including one that already
                        // has a column, is set to column 1.
                        if ((tcTemp.EntryCol != null) && (tcTemp.BankCol == 0))
                        {
                            if (tcTemp.IsOverlay)
                            {
                                // For an overlay, the column follows the one used by the table
                                // just before it in tdc.TcList, wrapping back to 1 after the last
                                // response. Example: the previous table uses column 2 and the
                                // entry has 3 responses, so this gets 3; a previous column of 3
                                // gives 4, which is more than 3, so it wraps to 1. If the previous
                                // table was changed earlier in this loop, its new value is the one
                                // read.
                                int iWhich = tdc.TcList.IndexOf(tcTemp);

                                // An overlay at index 0 has no predecessor, so iNextOne keeps
                                // whatever value it already holds: 1 at the start, or the number
                                // given to the table handled before it in this loop.
                                if (iWhich > 0)
                                {
                                    iNextOne = tdc.TcList[iWhich - 1].BankCol + 1;

                                    if (iNextOne > tcTemp.EntryCol.NumberOfResponses())
                                    {
                                        iNextOne = 1;
                                    }
                                }
                            }
                            else
                            {
                                iNextOne = 1;
                            }
                        }
                        else
                        {
                            iNextOne = 1;
                        }

                        fSet = true;
                        tcTemp.BankCol = iNextOne;
                    }
                }
            }

            if (fSet)
            {
                ShowTableDetails();
            }

            RefreshTablesList(fSet);
        }

        /// <summary>
        /// Fills the column-text box. Text the user typed is shown with the normal brush and the
        /// caret is put back at caretColText. Without such text, the column entry's own text is
        /// shown with the default brush. Without either, the box is empty and its brush is left as
        /// it was.
        /// </summary>
        void SetColTextForeground(TableClassic tc)
        {
            // The earlier flag value is saved and put back rather than cleared, because this runs
            // inside ShowTableDetails, which keeps the flag raised until it finishes. The restore
            // comes after the catch, so it also happens after an error.
            bool fSaveDrawingTables = drawingTables;

            drawingTables = true;

            try
            {
                if (String.IsNullOrWhiteSpace(tc.StrColText))
                {
                    if (tc.EntryCol != null)
                    {
                        ColText.Foreground = scbDefault;
                        ColText.Text = tc.EntryCol.Text;
                    }
                    else
                    {
                        ColText.Text = "";
                    }
                }
                else
                {
                    ColText.Foreground = scbNormal;
                    ColText.Text = tc.StrColText;
                    ColText.CaretIndex = caretColText;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            drawingTables = fSaveDrawingTables;
        }

        /// <summary>
        /// Works on the list view's current selection, not on tcSelected. The stats-only state is
        /// stored as MaxRows 0. Unchecking turns a 0 into the default of 100 for value or text
        /// rows. Checking sets 0, but only on tables whose rows are values, so text tables never
        /// become stats-only.
        /// </summary>
        void SetStatsOnly(bool? isSet)
        {
            if (isSet == null)
            {
                return;
            }

            bool fSet = false;

            foreach (TableClassic tcTemp in this.TablesListView.SelectedItems)
            {
                if (tcTemp.IsRowAValueOrText)
                {
                    if (isSet == false)
                    {
                        if (tcTemp.MaxRows == 0)
                        {
                            tcTemp.MaxRows = 100;
                            fSet = true;
                        }
                    }
                    else if (isSet == true)
                    {
                        if (tcTemp.IsRowAValue)
                        {
                            if (tcTemp.MaxRows != 0)
                            {
                                tcTemp.MaxRows = 0;
                                fSet = true;
                            }
                        }
                    }
                }
            }

            if (fSet)
            {
                ShowTableDetails();
            }

            RefreshTablesList(fSet);
        }

        /// <summary>
        /// Fills the row-text box the same way as the column text: typed text with the normal brush
        /// and restored caret first, then the row entry's text with the default brush, else empty.
        /// </summary>
        void SetRowTextForeground(TableClassic tc)
        {
            bool fSaveDrawingTables = drawingTables;

            drawingTables = true;

            try
            {
                if (String.IsNullOrWhiteSpace(tc.StrRowText))
                {
                    if (tc.EntryRow != null)
                    {
                        RowText.Foreground = scbDefault;
                        RowText.Text = tc.EntryRow.Text;
                    }
                    else
                    {
                        RowText.Text = "";
                    }
                }
                else
                {
                    RowText.Foreground = scbNormal;
                    RowText.Text = tc.StrRowText;
                    RowText.CaretIndex = caretRowText;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            drawingTables = fSaveDrawingTables;
        }

        /// <summary>
        /// Filter text uses a different fallback. Text the user typed comes first. Next comes
        /// StrFilterTextUse, the computed text that SetFilterForCL stores, shown with the default
        /// brush. Otherwise the box is empty.
        /// </summary>
        void SetFilterTextForeground(TableClassic tc)
        {
            bool fSaveDrawingTables = drawingTables;

            drawingTables = true;

            try
            {
                if (!String.IsNullOrWhiteSpace(tc.StrFilterText))
                {
                    FilterText.Foreground = scbNormal;
                    FilterText.Text = tc.StrFilterText;
                    FilterText.CaretIndex = caretFilterText;
                }
                else if (!String.IsNullOrWhiteSpace(tc.StrFilterTextUse))
                {
                    FilterText.Foreground = scbDefault;
                    FilterText.Text = tc.StrFilterTextUse;
                }
                else
                {
                    FilterText.Text = "";
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            drawingTables = fSaveDrawingTables;
        }

        /// <summary>
        /// The press position is recorded in window coordinates, because the move handler measures
        /// from the same origin. The selected entries are taken at press time, so the drag carries
        /// the selection as it was when the button went down.
        /// </summary>
        void EntriesList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pointDragEntryStart = e.GetPosition(null);
            dragStartLogged = true;
            ecDragged = SortSelectedEntries();
        }

        void EntriesList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragStartLogged = false;
            ecDragged = null;
        }

        /// <summary>
        /// A drag starts only while armed by a press, with the left button held, and after the
        /// pointer has moved further than the system minimum drag distance on either axis. Example:
        /// with a 4-pixel minimum, a 3-pixel move on both axes does nothing, while a 5-pixel
        /// horizontal move starts the drag.
        /// </summary>
        void EntriesList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(null);
            Vector diff = pointDragEntryStart - point;

            if (dragStartLogged && (e.LeftButton == MouseButtonState.Pressed))
            {
                if ((Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                    (Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
                {
                    // Several entries are dragged as their collection. The data format name is the
                    // runtime type name plus ".WPF".
                    if (ecDragged != null && ecDragged.Count > 1)
                    {
                        DataObject obj = new DataObject(ecDragged.GetType() + ".WPF", ecDragged);
                        DragDrop.DoDragDrop(EntriesList, obj, DragDropEffects.Copy);
                    }
                    else if (EntriesList.SelectedItems.Count == 1) 
                    {
                        // sender is cast to ListViewItem, so this handler has to be attached to
                        // the item containers; any other sender makes the cast throw. The entry is
                        // looked up from the item under the pointer.
                        ListViewItem item = (ListViewItem)sender;
                        Entry ent = ((EntryDataFigures)EntriesList.ItemContainerGenerator.
                            ItemFromContainer(item)).Entry;

                        DataObject obj = new DataObject(ent.GetType() + ".WPF", ent);
                        DragDrop.DoDragDrop(EntriesList, obj, DragDropEffects.Copy);
                    }

                    // Disarming here makes one press produce at most one drag attempt, even when
                    // neither branch above could start one.
                    dragStartLogged = false;
                }
            }
        }

        /// <summary>
        /// A group collection is built at press time only when more than one group is selected. A
        /// single group is instead taken at move time from the item under the pointer.
        /// </summary>
        void GroupsList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pointDragEntryStart = e.GetPosition(null);
            dragStartLogged = true;
            egcDragged = null;

            if (GroupsList.SelectedItems.Count > 1)
            {
                egcDragged = new EntryGroupCollection();

                foreach (EntryGroup egTemp in GroupsList.SelectedItems)
                {
                    egcDragged.Add(egTemp);
                }
            }
        }

        void GroupsList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragStartLogged = false;
            egcDragged = null;
        }

        void GroupsList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(null);
            Vector diff = pointDragEntryStart - point;

            if (dragStartLogged && (e.LeftButton == MouseButtonState.Pressed))
            {
                if ((Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance) ||
                    (Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
                {
                    // Builds the one-group collection from the item under the pointer. Like the
                    // entries handler, this needs sender to be a ListViewItem.
                    if (egcDragged == null && GroupsList.SelectedItems.Count == 1)
                    {
                        egcDragged = new EntryGroupCollection();
                        ListViewItem item = (ListViewItem)sender;
                        EntryGroup eg = (EntryGroup)GroupsList.ItemContainerGenerator.ItemFromContainer(item);
                        egcDragged.Add(eg);
                    }

                    if (egcDragged != null) 
                    {
                        // Collects each entry in Pdp.Entries that belongs to any dragged group.
                        // Group names are compared ignoring case under the current culture. The
                        // two breaks add an entry at most once: an entry in both dragged groups A
                        // and B appears in ecNow a single time.
                        EntryCollection ecNow = new EntryCollection();

                        foreach (Entry ent in Pdp.Entries)
                        {
                            bool fAdded = false;

                            if ((ent.EntryGroupCollection != null) && (ent.EntryGroupCollection.Count > 0))
                            {
                                foreach (EntryGroup egEntry in ent.EntryGroupCollection)
                                {
                                    foreach (EntryGroup egDrag in egcDragged)
                                    {
                                        if (String.Compare(egDrag.NameAsString, egEntry.NameAsString, StringComparison.CurrentCultureIgnoreCase) == 0)
                                        {
                                            ecNow.Add(ent);
                                            fAdded = true;
                                            break;
                                        }
                                    }

                                    if (fAdded)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // The result is dragged as an entry collection with EntriesList as the
                        // drag source, so a group drag looks the same to a drop target as a drag
                        // of those entries.
                        DataObject obj = new DataObject(ecNow.GetType() + ".WPF", ecNow);
                        DragDrop.DoDragDrop(EntriesList, obj, DragDropEffects.Copy);
                        dragStartLogged = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the bound table list under a wait cursor. The cursor and drawingTablesList are
        /// reset after the catch, so they are reset after an error too. The flag is set to false at
        /// the end rather than restored to its earlier value.
        /// </summary>
        private void MakeTablesList()
        {
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.Wait;
            drawingTablesList = true;

            try
            {
                // Computed filters are filled before binding, so the list shows current values as
                // soon as it appears.
                SetAllFiltersForCL();
                // ItemsSource is cleared before TablesSetOverlays changes the tables, and only
                // then is the list assigned again. This makes the view read the whole list afresh.
                // The return value becomes lastTableNumberUsed.
                TablesListView.ItemsSource = null;
                lastTableNumberUsed = tdc.TablesSetOverlays();

                if ((tdc != null) && (tdc.TcList != null))
                {
                    TablesListView.ItemsSource = tdc.TcList;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            drawingTablesList = false;
            this.Cursor = oldCursor;
        }

        /// <summary>
        /// One EntryLog is shared by every table in the loop. The flag is saved and restored
        /// because MakeTablesList calls this with the flag already raised. SetFilterForCL catches
        /// its own errors, so one failing table shows its message and the loop goes on to the next
        /// table.
        /// </summary>
        void SetAllFiltersForCL()
        {
            bool fSaveDrawingTablesList = drawingTablesList;
            drawingTablesList = true;

            try
            {
                EntryLog elLog = new EntryLog(null, null);

                foreach (TableClassic tcCheck in tdc.TcList)
                {
                    SetFilterForCL(elLog, tcCheck, null);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            drawingTablesList = fSaveDrawingTablesList;
        }

        /// <summary>
        /// Asks CreateSTP for the computed filter definition and text of one table and stores them
        /// in StrFilterDefUse and StrFilterTextUse. Only a new-grid table called without base text
        /// gets one worked out, from the entries that make up its grid rows. Every other table uses
        /// strGridBaseText as passed, which is null when called from SetAllFiltersForCL.
        /// </summary>
        void SetFilterForCL(EntryLog elLog, TableClassic tcToSet, string strGridBaseText = null)
        {
            try
            {
                string strBaseText = strGridBaseText;

                if (tcToSet.Tct == TableClassicType.NewGrid && strGridBaseText == null)
                {
                    EntryCollection ecRows;
                    List<string> lstrFixed;

                    CreateSTP.GetGridRowEntries(Pdp, tcToSet.StrRowName, out ecRows,
                        out lstrFixed);

                    strBaseText = CreateSTP.CLGetGridBaseText(Pdp, ecRows);
                }

                CreateSTP.CLTableFilter(elLog, Pdp, tcToSet, strBaseText, out string FilterDef,
                    out string FilterText);

                tcToSet.StrFilterDefUse = FilterDef;
                tcToSet.StrFilterTextUse = FilterText;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// With exactly one table selected, SelectedItem is set to that table, because
        /// SetOneTableDetails reads SelectedItem rather than SelectedItems.
        /// </summary>
        void ShowTablesNowSelected()
        {
            if (TablesListView.SelectedItems.Count == 1)
            {
                TablesListView.SelectedItem = TablesListView.SelectedItems[0];
            }

            ShowTableDetails();
            RefreshTablesList(true);
        }

        /// <summary>
        /// Clears the panel and resets tcShowingNow and the name placeholder first, so a selection
        /// of none or an error leaves no stale table on display. The method then branches on the
        /// selection count. At the end drawingTables is set to false, not restored to its earlier
        /// value.
        /// </summary>
        void ShowTableDetails()
        {
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.Wait;
            drawingTables = true;

            try
            {
                tcShowingNow = null;
                ClearTableDetails();
                strTableShowingName = "???";

                if (TablesListView.SelectedItems.Count == 0)
                {
                    TypeOfTable.Content = AllTexts.INF_Table_NoneSelected;
                    SetTableEnables(false);
                    ArithmeticSet.Visibility = Visibility.Hidden;
                    ColHeaderSet.Visibility = Visibility.Hidden;
                }
                else if (TablesListView.SelectedItems.Count == 1)
                {
                    SetOneTableDetails();
                }
                else if (TablesListView.SelectedItems.Count > 1)
                {
                    SetManyTableDetails();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            drawingTables = false;
            this.Cursor = oldCursor;
        }

        /// <summary>
        /// Copies one table into the panel. The header, footer and syntax panels are hidden first,
        /// and at most one of them is shown again to match the table's kind. The label at the top
        /// joins the table kind to the row kind, for example the standard text followed by the
        /// rows-as-values text. Header, footer and syntax tables turn the general controls off.
        /// Other tables have every field filled in.
        /// </summary>
        void SetOneTableDetails()
        {
            HeaderSet.Visibility = Visibility.Hidden;
            FooterSet.Visibility = Visibility.Hidden;
            SyntaxSet.Visibility = Visibility.Hidden;

            TypeOfTable.Content = AllTexts.INF_Table_One;
            TableClassic tcTemp = (TableClassic)TablesListView.SelectedItem;
            tcShowingNow = tcTemp;
            strTableShowingName = tcTemp.StrName;
            StringBuilder sbTop = new StringBuilder();

            if (tcTemp.Tct == TableClassicType.Standard)
            {
                sbTop.Append(AllTexts.INF_Table_Standard);
                TableName.Text = tcTemp.StrName;
            }
            else if (tcTemp.IsOldGrid)
            {
                sbTop.Append(AllTexts.INF_Table_OldGrid);
                TableName.Text = tcTemp.StrName;
            }
            else if (tcTemp.IsNewGrid)
            {
                // A single new-grid table also sets both new-grid selection flags to true.
                onlyNewGridTablesSelected = true;
                anyNewGridTablesSelected = true;
                sbTop.Append(AllTexts.INF_Table_Grid);
                TableName.Text = tcTemp.StrName;
            }
            else if (tcTemp.IsArithmetic)
            {
                sbTop.Append(AllTexts.INF_Table_Arithmetic);
                TableName.Text = tcTemp.StrName;
            }
            else if (tcTemp.Tct == TableClassicType.Header)
            {
                sbTop.Append(AllTexts.INF_Special_Header);
            }
            else if (tcTemp.Tct == TableClassicType.Footer)
            {
                sbTop.Append(AllTexts.INF_Special_Footer);
            }
            else if (tcTemp.IsManipSyntax)
            {
                sbTop.Append(AllTexts.INF_Syntax_Manip);
            }

            sbTop.Append(" ");

            if (tcTemp.IsStatsOnly)
            {
                sbTop.Append(AllTexts.INF_Table_Statistics);
            }
            else if (tcTemp.IsValue)
            {
                sbTop.Append(AllTexts.INF_Table_RowsValue);
            }
            else if (tcTemp.IsText)
            {
                sbTop.Append(AllTexts.INF_Table_RowsText);
            }

            TypeOfTable.Content = sbTop.ToString();

            if (tcTemp.IsSpecial)
            {
                if (tcTemp.Tct == TableClassicType.Header)
                {
                    HeaderSet.Visibility = Visibility.Visible;
                    SetTableEnables(false);
                    SheetName.Text = tcTemp.StrSheet;
                    HeaderText.Text = tcTemp.StrSpecial;
                }
                else if (tcTemp.Tct == TableClassicType.Footer)
                {
                    FooterSet.Visibility = Visibility.Visible;
                    SetTableEnables(false);
                    FooterText.Text = tcTemp.StrSpecial;
                }
            }
            else if (tcTemp.IsSyntax)
            {
                SyntaxSet.Visibility = Visibility.Visible;
                SetTableEnables(false);
                SyntaxText.Text = tcTemp.StrSyntax;
            }
            else
            {
                SetTableEnables(true);

                if (tcTemp.IsNewGrid && tcTemp.IsRowResponses)
                {
                    CheckBoxTranspose.Visibility = Visibility.Visible;
                    CheckBoxTranspose.IsChecked = tcTemp.Transpose;
                    CheckBoxTranspose.IsEnabled = true;
                }
                else
                {
                    CheckBoxTranspose.Visibility = Visibility.Hidden;
                }

                TableName.Text = tcTemp.StrName;
                Overlay.IsChecked = tcTemp.IsOverlay;

                // The level box is set only when tul is not Absolute. When tul is Yes, the box
                // index is one less than TrailerLevel. Example: TrailerLevel 2 gives index 1 under
                // Yes and index 2 otherwise. A TrailerLevel of 0 under Yes gives -1, which clears
                // the selection in WPF. An index at or past the item count is skipped.
                if (tul != TableUseLevel.Absolute)
                {
                    lastSelectedLevel = tcTemp.TrailerLevel;
                    int iCLLevel = lastSelectedLevel;

                    if (tul == TableUseLevel.Yes)
                    {
                        --iCLLevel;
                    }

                    if (iCLLevel < ComboLevel.Items.Count)
                    {
                        ComboLevel.SelectedIndex = iCLLevel;
                    }
                }

                TitleText.Text = tcTemp.StrTitle;
                FootnoteText.Text = tcTemp.StrFootnote;

                if (tcTemp.Tct == TableClassicType.Arithmetic)
                {
                    ComboLevel.IsEnabled = false;
                    ArithmeticSet.Visibility = Visibility.Visible;
                    ButtonArithmetic.IsEnabled = true;
                    ArithmeticDef.IsEnabled = true;

                    // The arithmetic definition box is not overwritten while fromArithDef is set;
                    // otherwise it shows the table's definition or stays empty.
                    if (!fromArithDef)
                    {
                        if (tcTemp.TacArithmetic != null)
                        {
                            ArithmeticDef.Text = tcTemp.TacArithmetic.ToStringSpaced();
                        }
                        else
                        {
                            ArithmeticDef.Text = "";
                        }
                    }
                }
                else
                {
                    ArithmeticSet.Visibility = Visibility.Hidden;
                }

                ColsEntry.Text = tcTemp.StrColName;
                ColsEntry.CaretIndex = caretColsEntry;

                // Old grid tables cannot change their column entry or column filters, and show
                // their stored column header text instead.
                if (tcTemp.IsOldGrid)
                {
                    ButtonColumn.IsEnabled = false;
                    ColsEntry.IsEnabled = false;
                    UseColFilter.IsEnabled = false;
                    ShowColFilter.IsEnabled = false;
                    ColHeaderSet.Visibility = Visibility.Visible;
                    ColHeaderText.Text = tcTemp.StrColHeaderText;
                }
                else
                {
                    ButtonColumn.IsEnabled = true;
                    ColsEntry.IsEnabled = true;
                    UseColFilter.IsEnabled = true;
                    ShowColFilter.IsEnabled = true;
                    ColHeaderSet.Visibility = Visibility.Hidden;
                }

                if (tcTemp.IsGrid)
                {
                    SingleColumn.IsEnabled = false;
                }
                else
                {
                    SingleColumn.IsEnabled = true;
                }

                // Single column is checked only for a non-grid table that has a column entry and a
                // column number above zero, and that number is shown.
                if (tcTemp.EntryCol != null && !tcTemp.IsGrid && tcTemp.BankCol > 0)
                {
                    SingleColumn.IsChecked = true;
                    WhichColumn.Text = tcTemp.BankCol.ToString();
                    LabelWhichColumn.IsEnabled = true;
                    WhichColumn.IsEnabled = true;
                }

                SetColTextForeground(tcTemp);

                UseColFilter.IsChecked = ((tcTemp.TcfCols == TableClassicFilters.Apply) ||
                    (tcTemp.TcfCols == TableClassicFilters.ApplyAndShow));

                ShowColFilter.IsChecked = (tcTemp.TcfCols == TableClassicFilters.ApplyAndShow);

                RowsEntry.Text = tcTemp.StrRowName;
                RowsEntry.CaretIndex = caretRowsEntry;

                if (tcTemp.IsNewGrid)
                {
                    ButtonRow.IsEnabled = false;
                    RowsEntry.IsEnabled = false;
                }
                else
                {
                    ButtonRow.IsEnabled = true;
                    RowsEntry.IsEnabled = true;
                }

                // Stats-only can be set only for value rows, the same rule SetStatsOnly uses.
                StatsOnly.IsEnabled = tcTemp.IsRowAValue;

                if (tcTemp.IsRowAValueOrText)
                {
                    if (tcTemp.IsStatsOnly)
                    {
                        StatsOnly.IsChecked = true;
                        MaxRows.Text = "";
                    }
                    else
                    {
                        LabelMaxRows.IsEnabled = true;
                        MaxRows.IsEnabled = true;

                        // Displaying a value or text table that is not stats-only and has MaxRows
                        // 0 writes the default of 100 into the table itself. Showing the table can
                        // therefore change it.
                        if (tcTemp.MaxRows == 0)
                        {
                            tcTemp.MaxRows = 100;
                        }

                        MaxRows.Text = tcTemp.MaxRows.ToString();
                    }
                }
                else
                {
                    MaxRows.Text = "";
                }

                SetRowTextForeground(tcTemp);

                UseRowFilter.IsChecked = ((tcTemp.TcfRows == TableClassicFilters.Apply) ||
                    (tcTemp.TcfRows == TableClassicFilters.ApplyAndShow));

                ShowRowFilter.IsChecked = (tcTemp.TcfRows == TableClassicFilters.ApplyAndShow);

                // While fromFilterDef is set, the filter definition box keeps its current text and
                // is not overwritten from the table.
                if (!fromFilterDef)
                {
                    if (tcTemp.DtcFilter != null)
                    {
                        FilterDef.Text = tcTemp.DtcFilter.ToStringSpaced();
                    }
                    else
                    {
                        FilterDef.Text = "";
                    }
                }

                SetFilterTextForeground(tcTemp);

                // A null format list is shown as empty. RemovedFormatsOnOverlay leaves the list
                // null once every setting has been removed.
                if (tcTemp.FsList != null)
                {
                    Formats.Text = tcTemp.FsList.ToString();
                }
                else
                {
                    Formats.Text = "";
                }

                Quantity.Text = tcTemp.StrWeight;
            }
        }
    }
}
