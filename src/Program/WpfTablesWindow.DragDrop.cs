/*
 * Lets the user drag survey entries (questions, variables or a collection of several) onto the
 * column box, the row box, the quantity box and the table list, and also rebuilds the entry and
 * group lists, the title and status text, and the table brushes and sizes. Drag data is looked up
 * under the entry type's full name plus ".WPF". The DragEnter handlers set the Copy or None effect
 * by running IsEntryValid or AreAnyEntriesValid. The Drop handlers run the same test again, then
 * either write the entry name into a text box or build TableClassic objects and insert them with
 * AddNewAndSelectTable. During a batch insert the drawingTablesList flag is raised, and
 * ShowTablesNowSelected refreshes the view after the flag is lowered.
 */
using Microsoft.Win32;
using System;
using System.Device.Location;
using System.Dynamic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfTablesWindow : Window
    {
        /// <summary>
        /// Runs the column test (forCols true) on a single question or variable and copies its name
        /// into ColsEntry. A collection is used only when exactly one table is selected. If
        /// ColsEntry is blank, the first valid entry fills it. Every other valid entry with a
        /// different name becomes a clone of the selected table with that column, and the clones
        /// are inserted after the selected table in drop order.
        /// </summary>
        private void ColsEntry_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry q = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (IsEntryValid(q, true, false))
                    {
                        ColsEntry.Text = q.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry v = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (IsEntryValid(v, true, false))
                    {
                        ColsEntry.Text = v.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        bool anyDone = false;

                        TableClassic tcSelectedNow = (TableClassic)TablesListView.SelectedItem;
                        // New tables go right after the selected one. If the table were missing
                        // from tdc.TcList, IndexOf would return -1 and insertion would start at 0.
                        int indexToInsert = tdc.TcList.IndexOf(tcSelectedNow) + 1;
                        // Marks the first table to re-select once the batch is done. It moves back
                        // by one when ColsEntry is filled from the drop, so the selected table
                        // itself is included.
                        int firstToSelect = indexToInsert;
                        EntryCollection ecDropped = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                        // Leading entries that fail the test are removed one by one until a valid
                        // one is found. That one fills ColsEntry and is removed too, so the loop
                        // below does not clone it. If none pass, the collection ends up empty.
                        if (string.IsNullOrWhiteSpace(ColsEntry.Text))
                        {
                            while (ecDropped.Count > 0)
                            {
                                // This uses the column test (forCols true), like the loop
                                // below.
                                if (IsEntryValid(ecDropped[0], true, false))
                                {
                                    ColsEntry.Text = ecDropped[0].Name;
                                    ecDropped.RemoveAt(0);
                                    // Example: selected table at index 3 gives indexToInsert 4.
                                    // Filling ColsEntry lowers firstToSelect to 3. Two clones then
                                    // go in at 4 and 5, and the final loop selects indexes 3 to 5.
                                    firstToSelect--;
                                    break;
                                }
                                else
                                {
                                    ecDropped.RemoveAt(0);
                                }
                            }
                        }
                        // Refreshes the display for the current selection before any clones are
                        // added, so a ColsEntry change made above shows even if no clone follows.
                        ShowTablesNowSelected();

                        // The flag is raised for the whole batch and lowered just before the last
                        // ShowTablesNowSelected call below.
                        drawingTablesList = true;
                        foreach (Entry e in ecDropped)
                        {
                            // The name compare ignores case, so an entry whose name matches
                            // ColsEntry in any casing is skipped. That covers the entry just
                            // placed there or a name typed earlier.
                            if (IsEntryValid(e, true, false) && string.Compare(e.Name, ColsEntry.Text, true) != 0)
                            {
                                // The selection is cleared before each insert. The whole inserted
                                // range is selected again after the loop.
                                TablesListView.SelectedItems.Clear();
                                TableClassic tcaNew = tcSelectedNow.Clone();
                                // Entries with new-grid names are turned into grids by
                                // ChangeToNewGrid instead of having the entry and name set as the
                                // column directly.
                                if (CheckTablesClass.IsNewGridName(e.Name))
                                {
                                    ChangeToNewGrid(tcaNew, e.Name);
                                }
                                else
                                {
                                    tcaNew.EntryCol = e;
                                    tcaNew.StrColName = e.Name;
                                }
                                AddNewAndSelectTable(tcaNew, indexToInsert);
                                indexToInsert++;
                                anyDone = true;
                                ShowTablesNowSelected();
                            }
                        }
                        if (anyDone)
                        {
                            // These indexes assume AddNewAndSelectTable has put each table into
                            // tdc.TcList at the index it was given, one after another.
                            for (int counter = firstToSelect; counter < indexToInsert; counter++)
                            {
                                TablesListView.SelectedItems.Add(tdc.TcList[counter]);
                            }
                        }
                        drawingTablesList = false;
                        ShowTablesNowSelected();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error stops the rest of the drop and is shown in a message box. The event is
                // still marked handled below.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Marking the routed event handled keeps parent elements from processing the same
            // drop.
            dea.Handled = true;
        }

        /// <summary>
        /// The effect starts as None and becomes Copy only if the row test passes (forCols false,
        /// not a list drop). A collection needs exactly one table selected and at least one valid
        /// entry.
        /// </summary>
        private void RowsEntry_DragEnter(object sender, DragEventArgs dea)
        {
            try
            {
                dea.Effects = DragDropEffects.None;
                bool accepted = false;
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry q = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    accepted = IsEntryValid(q, false, false);
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry v = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    accepted = IsEntryValid(v, false, false);
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        EntryCollection ecDropped = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                        accepted = AreAnyEntriesValid(ecDropped, false, false);
                    }
                }
                if (accepted)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            dea.Handled = true;
        }

        /// <summary>
        /// Works like the column drop but uses the row test, and clones take the new row through
        /// ChangeRowEntry with Pdp. RestoreEntryListSelected runs after the try/catch, so the
        /// entries list is rebuilt even when an error stopped the drop.
        /// </summary>
        private void RowsEntry_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry q = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (IsEntryValid(q, false, false))
                    {
                        RowsEntry.Text = q.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry v = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (IsEntryValid(v, false, false))
                    {
                        RowsEntry.Text = v.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    if (TablesListView.SelectedItems.Count == 1)
                    {
                        bool anyDone = false;

                        TableClassic tcSelectedNow = (TableClassic)TablesListView.SelectedItem;
                        int indexToInsert = tdc.TcList.IndexOf(tcSelectedNow) + 1;
                        int firstToSelect = indexToInsert;
                        EntryCollection ecDropped = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                        // Same as the column case: the first valid entry fills a blank RowsEntry
                        // and moves firstToSelect back so the selected table is re-selected too.
                        if (string.IsNullOrWhiteSpace(RowsEntry.Text))
                        {
                            while (ecDropped.Count > 0)
                            {
                                if (IsEntryValid(ecDropped[0], false, false))
                                {
                                    RowsEntry.Text = ecDropped[0].Name;
                                    ecDropped.RemoveAt(0);
                                    firstToSelect--;
                                    break;
                                }
                                else
                                {
                                    ecDropped.RemoveAt(0);
                                }
                            }
                        }
                        ShowTablesNowSelected();
                        drawingTablesList = true;
                        foreach (Entry e in ecDropped)
                        {
                            // Clones are made only for valid entries whose name differs, ignoring
                            // case, from the row name now in RowsEntry.
                            if (IsEntryValid(e, false, false) && string.Compare(e.Name, RowsEntry.Text, true) != 0)
                            {
                                TablesListView.SelectedItems.Clear();
                                TableClassic tcaNew = tcSelectedNow.Clone();
                                if (CheckTablesClass.IsNewGridName(e.Name))
                                {
                                    ChangeToNewGrid(tcaNew, e.Name);
                                }
                                else
                                {
                                    // Row changes go through ChangeRowEntry with Pdp, while column
                                    // drops set EntryCol and StrColName on the clone directly.
                                    tcaNew.ChangeRowEntry(Pdp, e);
                                }
                                AddNewAndSelectTable(tcaNew, indexToInsert);
                                indexToInsert++;
                                anyDone = true;
                                ShowTablesNowSelected();
                            }
                        }
                        if (anyDone)
                        {
                            for (int counter = firstToSelect; counter < indexToInsert; counter++)
                            {
                                TablesListView.SelectedItems.Add(tdc.TcList[counter]);
                            }
                        }
                        drawingTablesList = false;
                        ShowTablesNowSelected();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            RestoreEntryListSelected();

            dea.Handled = true;
        }

        /// <summary>
        /// The quantity box takes only entries whose HasResponseAsValue is true and does not use
        /// IsEntryValid. Collections are not accepted, so for them the effect stays None.
        /// </summary>
        private void Quantity_DragEnter(object sender, DragEventArgs dea)
        {
            try
            {
                dea.Effects = DragDropEffects.None;
                bool accepted = false;
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry q = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (q.HasResponseAsValue)
                    {
                        accepted = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry v = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (v.HasResponseAsValue)
                    {
                        accepted = true;
                    }
                }
                if (accepted)
                {
                    dea.Effects = DragDropEffects.Copy;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            dea.Handled = true;
        }

        /// <summary>
        /// Writes the name of a single value-type question or variable into Quantity. Collections
        /// and other entries leave the text unchanged.
        /// </summary>
        private void Quantity_Drop(object sender, DragEventArgs dea)
        {
            try
            {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry q = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (q.HasResponseAsValue)
                    {
                        Quantity.Text = q.Name;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry v = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (v.HasResponseAsValue)
                    {
                        Quantity.Text = v.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            dea.Handled = true;
        }

        /// <summary>
        /// Runs IsEntryValid with isDropInList true, which skips every check against the table now
        /// shown and keeps only the entry-type test. Unlike the row box, a collection needs no
        /// table selected here. This handler has no try/catch.
        /// </summary>
        private void TablesListView_DragEnter(object sender, DragEventArgs dea)
        {
            dea.Effects = DragDropEffects.None;
            bool accepted = false;
            if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
            {
                QuestionEntry q = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                accepted = IsEntryValid(q, false, true);
            }
            else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
            {
                VariableEntry v = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                accepted = IsEntryValid(v, false, true);
            }
            else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
            {
                EntryCollection ecDropped = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                accepted = AreAnyEntriesValid(ecDropped, false, true);
            }
            if (accepted)
            {
                dea.Effects = DragDropEffects.Copy;
            }
            dea.Handled = true;
        }

        /// <summary>
        /// Builds a new table for each valid dropped entry and inserts it after the row under the
        /// mouse pointer. The cursor shows as busy meanwhile and is restored after the try/catch.
        /// </summary>
        private void TablesListView_Drop(object sender, DragEventArgs dea)
        {
            bool anyEntryAdded = false;
            Cursor curKeep = Cursor;
            Cursor = Cursors.Wait;
            try
            {
                // Hit-tests the drop point. Example: dropping on the row at index 2 gives
                // indexInsert 3. Dropping on empty space, or where no container is found, leaves
                // 0, so the new tables go first.
                Point pt = dea.GetPosition(TablesListView);
                IInputElement element = TablesListView.InputHitTest(pt);
                int indexInsert = 0;
                // The element hit is an inner part of the row, and its DataContext is the list
                // item. ContainerFromItem maps that item back to its ListViewItem and returns null
                // if no container has been generated.
                if (element is FrameworkElement && (element as FrameworkElement).DataContext != null)
                {
                    ListViewItem lvDropped = (ListViewItem)TablesListView.ItemContainerGenerator.ContainerFromItem((element as FrameworkElement).DataContext);
                    if (lvDropped != null)
                    {
                        indexInsert = TablesListView.Items.IndexOf(lvDropped.DataContext) + 1;
                    }
                }
                // The selection is cleared before any insert. The table list is refreshed only if
                // a table was actually added.
                TablesListView.SelectedItems.Clear();
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString() + ".WPF"))
                {
                    QuestionEntry q = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString() + ".WPF");
                    if (IsEntryValid(q, false, true))
                    {
                        // A question becomes a table built from Pdp, the entry and
                        // lastSelectedLevel. Only variable tables get the grid-format step here.
                        TableClassic t = new TableClassic(Pdp, q, lastSelectedLevel);
                        AddNewAndSelectTable(t, indexInsert);
                        anyEntryAdded = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString() + ".WPF"))
                {
                    VariableEntry v = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString() + ".WPF");
                    if (IsEntryValid(v, false, true))
                    {
                        TableClassic t = new TableClassic(Pdp, v, lastSelectedLevel);
                        // When the new variable table comes out as a grid, SetFormatsForGrid is
                        // applied to it before it is inserted.
                        if (t.IsGrid)
                        {
                            SetFormatsForGrid(t);
                        }
                        AddNewAndSelectTable(t, indexInsert);
                        anyEntryAdded = true;
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString() + ".WPF"))
                {
                    EntryCollection ecDropped = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString() + ".WPF");
                    // The flag is raised only for collections but lowered after the try/catch in
                    // every case.
                    drawingTablesList = true;
                    foreach (Entry e in ecDropped)
                    {
                        if (IsEntryValid(e, false, true))
                        {
                            TableClassic t = new TableClassic(Pdp, e, lastSelectedLevel);
                            if (t.IsGrid)
                            {
                                SetFormatsForGrid(t);
                            }
                            AddNewAndSelectTable(t, indexInsert);
                            // Each added table moves the index on by one, so the new tables keep
                            // the collection's order after the drop point.
                            indexInsert++;
                            anyEntryAdded = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Cursor = curKeep;
            drawingTablesList = false;
            if (anyEntryAdded)
            {
                ShowTablesNowSelected();
            }
            RestoreEntryListSelected();
            dea.Handled = true;
        }

        /// <summary>
        /// Finds an entry in TablesEntries by name, ignoring case and using the current culture,
        /// and returns the first match. It returns null when Pdp is null, the list is empty or
        /// missing, nothing matches, or an error occurs after the message box.
        /// </summary>
        private EntryDataFigures FindEntryInList(string strName)
        {
            try
            {
                if (Pdp == null || TablesEntries == null || TablesEntries.Count == 0)
                {
                    return null;
                }
                foreach (EntryDataFigures edf in TablesEntries)
                {
                    if (string.Compare(edf.Entry.Name, strName, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        return edf;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        /// <summary>
        /// Stops at the first entry that passes IsEntryValid. An empty collection gives false.
        /// </summary>
        private bool AreAnyEntriesValid(EntryCollection ec, bool forCols, bool isDropInList)
        {
            foreach (Entry e in ec)
            {
                if (IsEntryValid(e, forCols, isDropInList))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks one entry in stages. First, for columns while any new-grid tables are selected,
        /// only new-grid names go on. Second, unless the drop is onto the list, the entry is
        /// checked against the table now shown. Last comes the entry-type test. Grid checks can
        /// return true early, and the arithmetic check always returns.
        /// </summary>
        private bool IsEntryValid(Entry entryCheck, bool forCols, bool isDropInList)
        {
            if (forCols && anyNewGridTablesSelected)
            {
                if (!CheckTablesClass.IsNewGridName(entryCheck.Name))
                {
                    return false;
                }
            }
            // With no table shown, or for list drops, only the entry-type test at the end decides.
            if (!isDropInList && tcShowingNow != null)
            {
                if (tcShowingNow.IsGrid)
                {
                    // On a grid table a new-grid name is accepted at once. Any other column entry
                    // is rejected.
                    if (CheckTablesClass.IsNewGridName(entryCheck.Name))
                    {
                        return true;
                    }
                    if (forCols)
                    {
                        return false;
                    }
                    // Row entries with list responses need a '%' or '_' followed by at least one
                    // character after the last such mark. "Q5_3" passes at once and "Q5" fails.
                    // With "Q5_" the mark is the last character, so the type test below decides.
                    if (entryCheck != null && entryCheck.HasResponseFromList)
                    {
                        // at least one suffix to fill
                        int pcIndex = entryCheck.Name.LastIndexOfAny(new char[] { '%', '_' });
                        if (pcIndex < 0)
                        {
                            return false;
                        }
                        if (pcIndex < (entryCheck.Name.Length - 1))
                        {
                            return true;
                        }
                    }
                }
                else if (tcShowingNow.IsArithmetic)
                {
                    TableArithCollection tac = tcShowingNow.TacArithmetic;
                    // The first table in the arithmetic collection sets the size to match. A new
                    // entry must have exactly that number of responses along the target axis.
                    SizeOfFirstTableInArith(tac, out int colSize, out int rowSize);
                    if (forCols)
                    {
                        // Example: with colSize 4, a list entry with 4 responses is accepted and
                        // one with 5 is rejected. A size of 0 rejects every entry.
                        if (colSize == 0)
                        {
                            return false;       // adding to empty col
                        }
                        if (entryCheck != null && entryCheck.HasResponseFromList)
                        {
                            if (entryCheck.NumberOfResponses() == colSize)
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        if (rowSize == 0)
                        {
                            return false;
                        }
                        if (entryCheck != null && entryCheck.HasResponseFromList)
                        {
                            if (entryCheck.NumberOfResponses() == rowSize)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                else
                {
                    // adding new normal or SortVar table to existing normal or SortVar table
                    if (CheckTablesClass.IsNewGridName(entryCheck.Name))
                    {
                        return false;
                    }
                }
            }
            // Only questions and variables can pass. Columns need a response list. Rows take any
            // answer type except wide text and text box. Every other entry type gives false.
            if (entryCheck.EntryType == EntryTypes.etDataQuestion)
            {
                QuestionEntry qe = (QuestionEntry)entryCheck;
                if (forCols)
                {
                    if (qe.HasResponseFromList)
                    {
                        return true;
                    }
                }
                else
                {
                    if (qe.AnswerType != AnswerType.atWideText && qe.AnswerType != AnswerType.atTextBox)
                    {
                        return true;
                    }
                }
            }
            else if (entryCheck.EntryType == EntryTypes.etDataVariable)
            {
                VariableEntry qe = (VariableEntry)entryCheck;
                if (forCols)
                {
                    if (qe.HasResponseFromList)
                    {
                        return true;
                    }
                }
                else
                {
                    if (qe.AnswerType != AnswerType.atWideText && qe.AnswerType != AnswerType.atTextBox)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the list's selection, then sets IsSelectedNow on each TablesEntries item whose
        /// Entry matches (==) one in ecDragged. Flags on other items are left as they are. Setting
        /// ItemsSource to null and back makes the list rebuild its items, so the flags are read
        /// again.
        /// </summary>
        private void RestoreEntryListSelected()
        {
            EntriesList.SelectedItems.Clear();
            foreach (Entry e in ecDragged)
            {
                foreach (EntryDataFigures edf in TablesEntries)
                {
                    if (e == edf.Entry)
                    {
                        edf.IsSelectedNow = true;
                    }
                }
            }
            EntriesList.ItemsSource = null;
            EntriesList.ItemsSource = TablesEntries;
        }

        /// <summary>
        /// The window title is the saved title, two spaces and the full tables path. The status bar
        /// shows just the file name, or the banner text when the path is blank.
        /// </summary>
        private void UpdateStatus()
        {
            try
            {
                this.Title = strTitleKeep + "  " + tdc.StrFullPath;
                if (string.IsNullOrWhiteSpace(tdc.StrFullPath))
                {
                    StatusTablesFileName.Text = AllTexts.INF_Banner_Tables;
                }
                else
                {
                    StatusTablesFileName.Text = Path.GetFileName(tdc.StrFullPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Refills TablesGroups. Any error while clearing it is ignored. Pdp is then asked to
        /// rebuild its group list, and every group in egcKeep that is not hidden is copied in.
        /// </summary>
        private void MakeGroupList()
        {
            // groups
            try
            {
                TablesGroups.Clear();
            }
            catch
            {
            }
            Cursor curKeep = Cursor;
            Cursor = Cursors.Wait;
            try
            {
                Pdp.MakeEntryGroupList();
                if (egcKeep != null && egcKeep.Count > 0)
                {
                    foreach (EntryGroup eg in egcKeep)
                    {
                        if (!eg.HideGroup)
                        {
                            TablesGroups.Add(eg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Cursor = curKeep;
        }

        /// <summary>
        /// Rebuilds TablesEntries from a new EntryDataInfoCollection for pdMain.Pdp and saves its
        /// IndexOfLevel. Each item records its entry, its data column and its position in that
        /// collection.
        /// </summary>
        private void MakeEntryList()
        {
            TablesEntries.Clear();
            Cursor curKeep = Cursor;
            Cursor = Cursors.Wait;
            try
            {
                EntryDataInfoCollection infoList = new EntryDataInfoCollection(pdMain.Pdp);
                indexOfLevel = infoList.IndexOfLevel;
                for (int counter = 0; counter < infoList.Count; counter++)
                {
                    int nCol = infoList[counter].columnInData;
                    // Only entries whose data column is above 1 are listed.
                    if (nCol > 1)
                    {
                        Entry entryShow = infoList[counter].entry;
                        // An entry is listed if any of these is true: it has no groups, its group
                        // collection is null, there are no kept groups, or Pdp says it is not
                        // hidden.
                        if (!entryShow.HasEntryGroups || entryShow.EntryGroupCollection == null || egcKeep == null || !Pdp.IsEntryHidden(entryShow, egcKeep))
                        {
                            if (entryShow.EntryType == EntryTypes.etDataQuestion)
                            {
                                QuestionEntry qe = (QuestionEntry)entryShow;
                                // Questions need an answer in the data and must not be wide text.
                                // ZZZ questions appear only while that menu option is checked.
                                if (qe.HasAnswerInData && qe.AnswerType != AnswerType.atWideText && (!qe.IsZZZ || MenuEntriesShowZZZ.IsChecked))
                                {
                                    // is question
                                    EntryDataFigures edf = new EntryDataFigures(entryShow, nCol, counter);
                                    TablesEntries.Add(edf);
                                }
                            }
                            else if (entryShow.EntryType == EntryTypes.etFIlter)
                            {
                                if (MenuEntriesShowFilters.IsChecked)
                                {
                                    EntryDataFigures edf = new EntryDataFigures(entryShow, nCol, counter);
                                    TablesEntries.Add(edf);
                                }
                            }
                            else if (entryShow.EntryType == EntryTypes.etDataVariable)
                            {
                                // Variables with new-grid-style names are never listed. Others
                                // appear only while the variables menu option is checked.
                                if (!CheckTablesClass.IsNewGridNameText(entryShow.Name))
                                {
                                    if (MenuEntriesShowVariables.IsChecked)
                                    {
                                        EntryDataFigures edf = new EntryDataFigures(entryShow, nCol, counter);
                                        TablesEntries.Add(edf);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Cursor = curKeep;
        }

        /// <summary>
        /// Each colour setting is stored without the '#'. It is added here before ColorConverter
        /// parses it, so "FF0000" becomes "#FF0000". An unparsable value makes ConvertFromString
        /// throw, and nothing in this method catches it.
        /// </summary>
        public static void CreateBrushes(TableStyleBrushes Tsb, SpreadOptionsSettings Sos)
        {
            Tsb.ScbEmpty = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourWhite));
            Tsb.ScbLabels = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourLabel));
            Tsb.ScbUnweighted = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFontColourUnweighted));
            Tsb.ScbMarker = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFontColourMarker));
            Tsb.ScbStats = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFontColourStats));
            Tsb.ScbHorizontal = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFontColourHorizontal));
            Tsb.ScbLowerA = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourLowerA));
            Tsb.ScbLowerB = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourLowerB));
            Tsb.ScbLowerC = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourLowerC));
            Tsb.ScbHigherA = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourHigherA));
            Tsb.ScbHigherB = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourHigherB));
            Tsb.ScbHigherC = new System.Windows.Media.SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + Sos.StrFillColourHigherC));
        }

        /// <summary>
        /// Each font size from the settings is multiplied by DpiScale. For example, SizeLabel 10 at
        /// DpiScale 1.5 gives 15. SizeVertical and SizeHorizontal feed the vertical and horizontal
        /// percentage sizes.
        /// </summary>
        public static void CreateSizes(TableStyleSizes Tss, SpreadOptionsSettings Sos, double DpiScale)
        {
            Tss.SizeTitleScaled = Sos.SizeTitle * DpiScale;
            Tss.SizeLabelScaled = Sos.SizeLabel * DpiScale;
            Tss.SizeMarkerScaled = Sos.SizeMarker * DpiScale;
            Tss.SizeNormalScaled = Sos.SizeNormal * DpiScale;
            Tss.SizePercentageVScaled = Sos.SizeVertical * DpiScale;
            Tss.SizePercentageHScaled = Sos.SizeHorizontal * DpiScale;
            Tss.SizeUnweightedScaled = Sos.SizeUnweighted * DpiScale;
            Tss.SizeMeansScaled = Sos.SizeMeans * DpiScale;
        }
    }
}
