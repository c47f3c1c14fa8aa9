/*
 * Applies edits from the table-details panel to every table selected in TablesListView. The fields
 * covered are row entry, row text, the row-filter check boxes, maximum rows, filter definition,
 * filter text, formats and quantity; there are also check buttons that report issues and a save
 * gate. Each TextChanged handler does nothing while drawingTables is set, so values pushed into
 * the controls during a redraw are not written back, and nothing when no table is selected.
 * Otherwise it validates the field through a Check...OK helper, copies the value onto each
 * selected TableClassic that differs, calls SetFilterForCL where a row or filter changed, and ends
 * with ShowTableDetails and RefreshTablesList. Dialog buttons edit an object in place and then
 * write its text into the field, so the matching TextChanged handler does the actual update.
 */
using Microsoft.Win32;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;

using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfTablesWindow.xaml
    /// </summary>
    public partial class WpfTablesWindow : Window
    {

        #region Rows Details

        // Enter or create new row entry name
        private void RowsEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The row check runs before the drawingTables test, so it runs even while the details
            // are being redrawn. Its status and its outputs (Eentry, ec) are only used once that
            // flag is clear.
            Entry Eentry;
            EntryCollection ec;
            TablePartStatus Tps = CheckRowsOK(out Eentry, out ec);            // Check OK - optional new / entry / text  status 0 / 2 / 1

            if (!this.drawingTables)
            {
                if (AreTablesSelected())                                         // In case last is being deleted
                {
                    // Any other status, such as an empty or invalid entry, changes nothing. Of
                    // these four statuses, which one a given table accepts depends on its kind,
                    // tested below.
                    if (Tps == TablePartStatus.NameText || Tps == TablePartStatus.EntryText || Tps == TablePartStatus.Known || Tps == TablePartStatus.NewGrid)
                    {                                                               // Status of 2 = entry, 4 = known, 1 = NameText 
                                                                                    // Now check for changes
                        bool changed = false;
                        EntryLog elFilter = new EntryLog(null, null);
                        foreach (TableClassic tc in this.TablesListView.SelectedItems)          // For all tables         
                        {
                            // Exactly one branch handles each table. An old grid accepts only a
                            // Known status, a new grid only NewGrid, and any other non-syntax
                            // table any of the four. An old grid with an EntryText status enters
                            // the first branch, fails its test and is left unchanged.
                            if (tc.IsOldGrid)
                            {
                                // The comparison ignores case, so retyping "abc" over a stored
                                // "ABC" is not a change and keeps the existing row text.
                                if (Tps == TablePartStatus.Known && 
                                    String.Compare(RowsEntry.Text, tc.StrRowName, ignoreCase: true) != 0)
                                {
                                    changed = true;
                                    RowsEntry.Text.ToUpper();
                                    // The grid keeps the row name as typed and loses its row text.
                                    // Then the base text built from the collection returned by
                                    // CheckRowsOK is passed to SetFilterForCL as the row filter.
                                    tc.StrRowName = RowsEntry.Text;
                                    tc.StrRowText = null;       // Delete any row text
                                    string rowFilter = CreateSTP.CLGetGridBaseText(Pdp, ec);
                                    SetFilterForCL(elFilter, tc, rowFilter);
                                }
                            }
                            else if (tc.IsNewGrid)
                            {
                                // NetCDF special
                                if (Tps == TablePartStatus.NewGrid && 
                                    String.Compare(RowsEntry.Text, tc.StrRowName, ignoreCase: true) != 0)
                                {
                                    // ChangeToNewGrid reports whether it altered the table. OR-ing
                                    // keeps changed true once any table in the loop has changed.
                                    changed |= ChangeToNewGrid(tc, RowsEntry.Text);
                                }
                            }
                            else if (!tc.IsSyntaxOrSpecial &&
                                    String.Compare(RowsEntry.Text, tc.StrRowName, ignoreCase: true) != 0)
                            {
                                changed = true;
                                // Standard tables take the checked Entry object through
                                // ChangeRowEntry, not just the typed name.
                                tc.ChangeRowEntry(Pdp, Eentry);
                                // Row text is sticky unless lock off
                                if (this.textIsLockedRow)
                                {
                                    // With the row lock on, the current RowText is copied onto
                                    // every changed table, so one text follows the new entry
                                    // across the selection.
                                    tc.StrRowText = RowText.Text;
                                }
                                else
                                {
                                    // With the lock off, each changed table loses its row text.
                                    tc.StrRowText = null;       // Delete any row text   
                                }
                                // Standard tables pass no filter text here, unlike the old-grid
                                // branch, which passes the grid base text.
                                SetFilterForCL(elFilter, tc, null);
                            }
                        }
                        if (changed)
                        {
                            // Set only when at least one table took the new row entry.
                            this.changedEntryRow = true;
                            ShowTableDetails();
                        }
                        // RefreshTablesList does nothing when changed is false, so calling it
                        // without a test is harmless.
                        RefreshTablesList(changed);
                    }
                }
            }
        }

        // Next table for setting row entry / filter
        private void ButtonNextTableRow_Click(object sender, RoutedEventArgs e)
        {
            if (!this.drawingTables)
            {
                // The search walks forward past syntax and special tables. If it starts at index 2
                // and table 2 is special while table 3 is standard, table 3 is chosen.
                int i = GetInsertIndex(TableWhereToAdd.After);          // Start after last select
                while (true)
                {
                    if (i >= this.tdc.TcList.Count)
                    {
                        // Running past the end of TcList beeps and leaves the selection untouched;
                        // the search does not wrap to the start.
                        System.Media.SystemSounds.Beep.Play();
                        return;
                    }
                    // Only standard tables
                    if (!this.tdc.TcList[i].IsSyntaxOrSpecial)
                    {
                        break;
                    }
                    i++;
                }
                // Clearing first makes the found table the only selection, so the next row edits
                // apply to it alone.
                this.TablesListView.SelectedItems.Clear();
                this.TablesListView.SelectedItem = this.tdc.TcList[i];
                RefreshTablesList(false);
                ShowTableDetails();

                // Focusing the row entry with all its text selected lets the next keystrokes
                // replace the text at once.
                this.RowsEntry.Focus();
                this.RowsEntry.SelectAll();
            }
        }

        // row text has been updated
        private void RowText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Row text is copied without any comparison. Every keystroke therefore counts as a
            // change when a non-syntax table is selected, and it marks the collection changed even
            // if the text ends up the same.
            if (!this.drawingTables)
            {
                if (AreTablesSelected())                                         // In case last is being deleted
                {                                                               // Now check for changes
                    bool changed = false;
                    foreach (TableClassic tc in this.TablesListView.SelectedItems)      // For all tables
                    {
                        if (!tc.IsSyntaxOrSpecial)
                        {
                            changed = true;
                            tc.StrRowText = this.RowText.Text;
                        }
                    }
                    if (changed)
                    {
                        ShowTableDetails();
                    }
                    RefreshTablesList(changed);
                }
            }
        }

        // Only apply row or filter if row / filter button checked
        private void UseRowFilter_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is null only in a three-state box's indeterminate state, and then nothing
            // is changed.
            if (UseRowFilter.IsChecked == null)
            {
                return;
            }

            if (!this.drawingTables)
            {
                if (AreTablesSelected())                                         // In case last is being deleted
                {                                                               // Now check for changes
                    bool changed = false;
                    EntryLog elFilter = new EntryLog(null, null);
                    foreach (TableClassic tc in this.TablesListView.SelectedItems)      // For all tables
                    {
                        if (!tc.IsSyntaxOrSpecial)
                        {
                            // Checking UseRowFilter turns only No into Yes, so a table already at
                            // Show keeps it. Unchecking turns both Yes and Show into No.
                            if (UseRowFilter.IsChecked == true)
                            {
                                if (tc.TcfRows == TableClassicFilters.No)
                                {
                                    changed = true;
                                    tc.TcfRows = TableClassicFilters.Yes;
                                    SetFilterForCL(elFilter, tc, null);
                                }
                            }
                            else if (UseRowFilter.IsChecked == false)
                            {
                                if (tc.TcfRows != TableClassicFilters.No)
                                {
                                    changed = true;
                                    tc.TcfRows = TableClassicFilters.No;
                                    SetFilterForCL(elFilter, tc, null);
                                }
                            }
                        }
                    }
                    if (changed)
                    {
                        ShowTableDetails();
                    }
                    RefreshTablesList(changed);
                }
            }
        }

        // Only apply row or filter if row / filter button checked
        private void ShowRowFilter_Click(object sender, RoutedEventArgs e)
        {
            if (ShowRowFilter.IsChecked == null)
            {
                return;
            }

            if (!this.drawingTables)
            {
                if (AreTablesSelected())                                         // In case last is being deleted
                {                                                               // Now check for changes
                    bool changed = false;
                    EntryLog elFilter = new EntryLog(null, null);
                    foreach (TableClassic tc in this.TablesListView.SelectedItems)      // For all tables
                    {
                        if (!tc.IsSyntaxOrSpecial)
                        {
                            // ShowRowFilter works on top of UseRowFilter: checking it sets Show
                            // from either No or Yes, and unchecking drops only Show back to Yes. A
                            // table at No becomes Show with one click here, then Yes when
                            // unchecked.
                            if (ShowRowFilter.IsChecked == true)
                            {
                                if (tc.TcfRows != TableClassicFilters.Show)
                                {
                                    changed = true;
                                    tc.TcfRows = TableClassicFilters.Show;
                                    SetFilterForCL(elFilter, tc, null);
                                }
                            }
                            else if (ShowRowFilter.IsChecked == false)
                            {
                                if (tc.TcfRows == TableClassicFilters.Show)
                                {
                                    changed = true;
                                    tc.TcfRows = TableClassicFilters.Yes;
                                    SetFilterForCL(elFilter, tc, null);
                                }
                            }
                        }
                    }
                    if (changed)
                    {
                        ShowTableDetails();
                    }
                    RefreshTablesList(changed);
                }
            }
        }

        // Check the Maximum Rows - can be stats only
        // Max rows is always updated whatever is filled - even if incomplete
        private void MaxRows_TextChanged(object sender, TextChangedEventArgs e)
        {
            int MaxRows;

            // The value is stored only when the status is EntryText. Partial or invalid text
            // leaves each table's MaxRows as it was.
            TablePartStatus tps = CheckMaxRowsOK(out MaxRows);              // Check OK
                                                                            // Only if all valid is it applied
            if (!this.drawingTables)
            {
                if (AreTablesSelected() && tps == TablePartStatus.EntryText)         // No Name or Text - entry or nothing
                {
                    bool different = false;
                    foreach (TableClassic tc in this.TablesListView.SelectedItems)
                    {
                        // Only value and text tables take the new limit; other kinds in the
                        // selection are skipped.
                        if (tc.IsValue || tc.IsText)
                        {
                            if (tc.MaxRows != MaxRows)
                            {
                                different = true;
                                tc.MaxRows = MaxRows;
                            }
                        }
                    }
                    // No ShowTableDetails call here, so only the list is refreshed after a
                    // max-rows change.
                    RefreshTablesList(different);
                }
            }
        }

        // Stats Only
        private void StatsOnly_Click(object sender, RoutedEventArgs e)
        {
            if (!this.drawingTables)
            {                                   // Always "changed" when changing stats only
                // All the work, including marking the collection changed, is left to SetStatsOnly
                // with the box's current state.
                SetStatsOnly((bool?)this.StatsOnly.IsChecked);
            }
        }

        #endregion Rows Details

        #region Filter Rows

        // Entry Filter Row - Will only accept when all header Filters valid - and ignore "invalid " ones
        private void ButtonFilter_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits euiFilter in place, and its Dtc and DefinitionText are read back
            // after the dialog closes.
            FormEntryUpdate.EntryUpdateInfo euiFilter = new FormEntryUpdate.EntryUpdateInfo();
            euiFilter.euib.StrNameForEntry = AllTexts.CON_Filter_Table;
            euiFilter.formOwner = null;     // Just this window

            // A showing table seeds the dialog with its filter and filter text. A table without a
            // filter, or no table showing, starts from an empty DefTestCollection.
            if (this.tcShowingNow != null)
            {
                if (this.tcShowingNow.DtcFilter != null)
                {
                    euiFilter.euib.Dtc = this.tcShowingNow.DtcFilter;
                }
                else
                {
                    euiFilter.euib.Dtc = new DefTestCollection();
                }
                euiFilter.euib.DefinitionText = this.tcShowingNow.StrFilterText;
            }
            else
            {
                euiFilter.euib.Dtc = new DefTestCollection();
                euiFilter.euib.DefinitionText = "";
            }


            WpfFilterDefinition wfd = new WpfFilterDefinition(this.psMain, null, this.Pdp, euiFilter);
            wfd.Owner = this;
            wfd.ShowDialog();
            // Any result other than OK leaves the fields and tables as they were.
            if (wfd.DialogResult != true)
            {
                return;
            }

            // And place selection in 
            this.FilterDef.Text = euiFilter.euib.Dtc.ToString();
            // If locked, leave text unchanged
            if (this.textIsLockedFilt)
            {
                // With the filter lock on, the current filter text is written back as it is
                // instead of taking the dialog's definition text.
                string ft = FilterText.Text;           // Stop flash and select
                this.FilterText.Text = ft;
            }
            else
            {
                // Unlocked, the dialog's text replaces the filter text. The FilterDef write just
                // above has already raised FilterDef_TextChanged, which applies the definition to
                // the selected tables and makes its own lock test.
                this.FilterText.Text = euiFilter.euib.DefinitionText;
            }


        }

        // Next table for setting row entry / filter
        private void ButtonNextTableFilter_Click(object sender, RoutedEventArgs e)
        {
            if (!this.drawingTables)
            {
                // Same forward search as the row button, but it ends with focus on the filter
                // definition.
                int i = GetInsertIndex(TableWhereToAdd.After);          // Find last select for after
                while (true)
                {
                    if (i >= this.tdc.TcList.Count)
                    {
                        System.Media.SystemSounds.Beep.Play();
                        return;
                    }
                    // Only standard tables
                    if (!this.tdc.TcList[i].IsSyntaxOrSpecial)
                    {
                        break;
                    }
                    i++;
                }
                this.TablesListView.SelectedItems.Clear();
                this.TablesListView.SelectedItem = this.tdc.TcList[i];
                RefreshTablesList(false);
                ShowTableDetails();

                this.FilterDef.Focus();
                this.FilterDef.SelectAll();
            }
        }

        // Filter Definition text value has been updated - FilterDef
        private void FilterDef_TextChanged(object sender, TextChangedEventArgs e)
        {
            DefTestCollection Dtc;
            string strFilterText;

            // The status decides the path: EntryText applies the parsed definition, NameText
            // clears filters, and any other status changes nothing.
            TablePartStatus tps = CheckFilterOK(out Dtc, out strFilterText);                      // Check OK - empty / DefCol entry - status 0 / 1
            if (!this.drawingTables)
            {
                if (AreTablesSelected())
                {
                    bool changedFilterDef = false;
                    bool changedFilterText = false;
                    // Create log for CL
                    EntryLog elFilter = new EntryLog(null, null);
                    if (tps == TablePartStatus.EntryText)
                    {
                        foreach (TableClassic tc in this.TablesListView.SelectedItems)
                        {
                            // Every selected table is compared here, including syntax and special
                            // ones, by the string form of its definition. A table with no filter
                            // always takes the new one.
                            if (tc.DtcFilter == null || String.Compare(Dtc.ToString(), tc.DtcFilter.ToString()) != 0)
                            {
                                changedFilterDef = true;
                                tc.DtcFilter = Dtc;
                                SetFilterForCL(elFilter, tc, null);             // Table filter for CL
                            }
                            // Filter text is compared case-sensitively, and a difference also
                            // counts as a definition change.
                            if (String.Compare(tc.StrFilterText, strFilterText) != 0)
                            {
                                changedFilterDef = true;
                                // If lock on, filter text not changed - definition done through button
                                if (this.textIsLockedFilt)
                                {
                                    // With the lock on, the table gets the text now in FilterText
                                    // rather than the one CheckFilterOK returned.
                                    tc.StrFilterText = this.FilterText.Text;
                                }
                                else
                                {
                                    changedFilterText = true;
                                    tc.StrFilterText = strFilterText;
                                }
                                SetFilterForCL(elFilter, tc, null);             // Table filter for CL
                            }
                        }
                    }
                    else if (tps == TablePartStatus.NameText)
                    {
                        // Every selected table that still has a definition or text has it cleared;
                        // its definition is replaced by the Dtc that CheckFilterOK returned.
                        foreach (TableClassic tc in this.TablesListView.SelectedItems)
                        {
                            if (tc.DtcFilter != null)
                            {
                                changedFilterDef = true;
                                tc.DtcFilter = Dtc;
                                SetFilterForCL(elFilter, tc, null);             // When both are blank
                            }
                            if (!String.IsNullOrWhiteSpace(tc.StrFilterText))
                            {
                                changedFilterDef = true;
                                changedFilterText = true;
                                tc.StrFilterText = "";
                                SetFilterForCL(elFilter, tc, null);             // Table filter for CL
                            }
                        }
                    }
                    if (changedFilterDef | changedFilterText)
                    {
                        // fromFilterDef is true only for the duration of this ShowTableDetails
                        // call, which marks the redraw as coming from the definition field.
                        // changedDefFilt records that some filter changed.
                        this.fromFilterDef = true;
                        this.changedDefFilt = true;
                        ShowTableDetails();             // To show changes - filter text will now stop event call
                        this.fromFilterDef = false;
                    }
                    // changedFilterText is only set together with changedFilterDef, so refreshing
                    // on the definition flag alone covers every change.
                    RefreshTablesList(changedFilterDef);            // Only changed if filter def changed
                }
            }
        }

        // Filter Text has been updated
        private void FilterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.drawingTables)
            {
                if (AreTablesSelected())
                {
                    bool changed = false;
                    EntryLog elFilter = new EntryLog(null, null);
                    foreach (TableClassic tc in this.TablesListView.SelectedItems)
                    {
                        if (!tc.IsSyntaxOrSpecial)
                        {
                            // The comparison is case-sensitive, so a change of letter case alone
                            // still updates the text and calls SetFilterForCL.
                            if (String.Compare(FilterText.Text, tc.StrFilterText) != 0)
                            {
                                changed = true;
                                tc.StrFilterText = FilterText.Text;
                                SetFilterForCL(elFilter, tc, null);             // Table filter for CL
                            }
                        }
                    }
                    if (changed)
                    {
                        ShowTableDetails();
                    }
                    RefreshTablesList(changed);
                }
            }
        }

        // Click Sticky button for filter text - changes the image of the lock
        private void buttonLockFilt_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the flag. FindResource throws if the key is missing, and the
            // as-cast gives a null image source if the resource is not a BitmapImage.
            this.textIsLockedFilt = !this.textIsLockedFilt;
            if (this.textIsLockedFilt)
            {
                this.buttonLockImageFilt.Source = this.FindResource("ImageEditLockOn") as BitmapImage;
            }
            else
            {
                this.buttonLockImageFilt.Source = this.FindResource("ImageEditLockOff") as BitmapImage;
            }
        }

        // Click on lock sticky button for text - changes the image of the lock
        private void buttonLockRow_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle for the row text lock, which RowsEntry_TextChanged reads when a standard
            // table's row entry changes.
            this.textIsLockedRow = !this.textIsLockedRow;
            if (this.textIsLockedRow)
            {
                this.buttonLockImageRow.Source = this.FindResource("ImageEditLockOn") as BitmapImage;
            }
            else
            {
                this.buttonLockImageRow.Source = this.FindResource("ImageEditLockOff") as BitmapImage;
            }
        }


        #endregion Filter Rows


        #region Formats definition

        ////// Format Button - Entry Choose Filter
        private void ButtonFormats_Click(object sender, RoutedEventArgs e)
        {
            // For a local formats - will pass actual name
            // For special - table name held in global one
            FormatSettingList fsRemake = new FormatSettingList();
            // These defaults apply when no table is showing: the dialog edits plain table formats
            // under the generic standard title.
            TableWhereFormat twfWhere = TableWhereFormat.IsTable;
            string title = AllTexts.INF_Formats_Standard;          // Generic

            // Creating or editing an existing Table' Load Formats?
            if (this.tcShowingNow != null)        // Either way keep its name - even if tables currently empty
            {                                    // Must already be a single table named ready for creation?
                // The showing table's name becomes the dialog title. Existing formats are cloned
                // so the dialog edits a copy; a table with no formats starts from a blank list.
                title = strTableShowingName;
                if (this.tcShowingNow.FsList != null)     // Existing?
                {
                    fsRemake = this.tcShowingNow.FsList.Clone();       // Shallow copy of global formats object - but whole object will be replaced if OK'd
                }
                // else new one starts as blank whatever Formats.Text is
                twfWhere = this.tcShowingNow.IsOverlay ? TableWhereFormat.IsOverlay : TableWhereFormat.IsTable;
            }
            else  //  Special - tables named when they're converted to real tables
            {
                // With no table showing, the Varies marker or a blank field starts the dialog from
                // an empty list. Any other text is parsed and checked as standard table formats
                // before the dialog opens, with results going to a log that is not displayed.
                if (String.Compare(this.Formats.Text, AllTexts.INF_List_Varies) == 0 || String.IsNullOrWhiteSpace(this.Formats.Text))
                {
                    fsRemake = new FormatSettingList();          // Clue that it's from all
                }
                else // Use what's text text - which came from comparing all the formats
                {
                    fsRemake = new FormatSettingList(this.Formats.Text);
                    Portable.Library.CheckTablesClass.CheckFormats(new EntryLog(title: AllTexts.INF_Log_TableFormats, fileName: null), 
                                                                   Pdp,
                                                                   AllTexts.INF_Formats_Standard, 
                                                                   twfWhere, 
                                                                   0, 
                                                                   fsRemake);
                }
            }

            // Temp global formats for formats handling - pure default is to the right - default as im/exports
            Pdp.FiDefaultsForTables = VeldaTro.Britenix.Portable.Library.HandleFormats.NewArrayUpdateFromList(Pdp.FiDefaults, this.tdc.Tdg.FsListGlobal);

            // FiDefaultsForTables has just been rebuilt from Pdp.FiDefaults updated with the
            // collection's global formats list. The dialog edits fsRemake in place, and on OK its
            // text goes into Formats, whose TextChanged handler applies it.
            WpfFormats wfs = new WpfFormats(this.psMain, Pdp, title, twfWhere, fsRemake);
            wfs.Owner = this;
            wfs.ShowDialog();
            if (wfs.DialogResult != true)
            {
                return;
            }
            // And place selection in 
            this.Formats.Text = fsRemake.ToString();
        }

        // Formats have been updated
        private void Formats_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.drawingTables)
            {
                if (AreTablesSelected())
                {
                    FormatSettingList fsNew;
                    // Only EntryText applies the parsed list and NameText clears formats; other
                    // statuses leave the tables alone.
                    TablePartStatus tps = CheckFormatsOK(out fsNew);
                    bool changed = false;
                    if (tps == TablePartStatus.EntryText)
                    {                                                   // OK just set
                        foreach (TableClassic tc in this.TablesListView.SelectedItems)
                        {
                            if (tc.IsOverlay)
                            {
                                EntryLog elFilter = new EntryLog(AllTexts.INF_Global_Formats, null);

                                // Copy the new format and clear its tried and eror status - will be set automatically later
                                // Whatever is updated copied here does not update the old file status which is needed on export

                                FormatSettingList fs = fsNew.Clone();
                                // Each overlay gets its own clone with its status reset to
                                // untried. The clone is checked under that table's name, and the
                                // status becomes DefError when the check returns false.
                                fs.FormatStatus = DefStatus.DefUnTried;
                                if (!Portable.Library.CheckTablesClass.CheckFormats(elFilter, Pdp, tc.StrName, TableWhereFormat.IsOverlay, 0, fs))
                                {   //  only if any errors left in settings
                                    fs.FormatStatus = DefStatus.DefError;
                                }
                                tc.FsList = fs;
                                // StrFormatSyntax is rebuilt from the stored list, so it matches
                                // what the overlay now holds.
                                tc.FsList.StrFormatSyntax = tc.FsList.ToString();
                                // Overlays always count as changed, even when the new formats
                                // equal their old ones.
                                changed = true;
                            }
                            else if (tc.FsList == null || String.Compare(fsNew.StrFormatSyntax, tc.FsList.StrFormatSyntax, ignoreCase: true) != 0)
                            {
                                // Other tables compare StrFormatSyntax ignoring case, and when it
                                // differs they all share the one fsNew instance rather than a copy
                                // each.
                                changed = true;
                                tc.FsList = fsNew;
                            }
                        }
                    }
                    else if (tps == TablePartStatus.NameText)
                    {
                        foreach (TableClassic tc in this.TablesListView.SelectedItems)
                        {
                            // Every selected table that had formats is reset to the list
                            // CheckFormatsOK returned.
                            if (tc.FsList != null)
                            {
                                changed = true;
                                tc.FsList = fsNew;      // Set it blank
                            }
                        }
                    }
                    if (changed)
                    {
                        // After any change TablesSetOverlays runs over the whole collection, and
                        // its result is kept in lastTableNumberUsed. This handler does not redraw
                        // the details.
                        this.lastTableNumberUsed = this.tdc.TablesSetOverlays();
                    }
                    RefreshTablesList(changed);

                }
            }
        }

        #endregion Formats definition


        #region Quantity definition 

        // Quantity button 
        private void ButtonQuantity_Click(object sender, RoutedEventArgs e)
        {
            if (!this.drawingTables)
            {
                if (AreTablesSelected())
                {
                    WpfEntryChoose.EntryChooseTypes wECT = WpfEntryChoose.EntryChooseTypes.IntegerOrFloat;  // Just Integer and Float
                    string entry = null;
                    // The current quantity prefills the chooser unless it is blank or the Varies
                    // marker, in which case no entry is passed.
                    if (!String.IsNullOrWhiteSpace(this.Quantity.Text) && String.Compare(this.Quantity.Text, AllTexts.INF_List_Varies) != 0)
                    {
                        entry = this.Quantity.Text;
                    }
                    WpfEntryChoose wec = new WpfEntryChoose(this.psMain, this.Pdp, wECT, 0, entry, null);
                    wec.Owner = Window.GetWindow(this);
                    if (wec.ShowDialog() != true)
                    {
                        return;
                    }

                    // A confirmed chooser is taken to hold exactly one selected item, and only the
                    // first is read.
                    ListViewEntryChooseData leECD = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];      // One and only one

                    bool changed = false;
                    foreach (TableClassic tc in this.TablesListView.SelectedItems)        // For all selected
                    {
                        // Syntax, special and arithmetic tables keep their quantity. The others
                        // take both the chosen name and its Entry when the name differs ignoring
                        // case.
                        if (!tc.IsSyntaxOrSpecial && !tc.IsArithmetic)
                        {
                            if (String.Compare(leECD.Entry_Name, tc.StrWeight, ignoreCase: true) != 0)
                            {
                                changed = true;
                                tc.StrWeight = leECD.Entry_Name;
                                tc.EntryWeight = leECD.Entry;
                            }
                        }
                    }
                    if (changed)
                    {
                        ShowTableDetails();
                    }
                    RefreshTablesList(changed);
                }
            }
        }

        // Quantity has been updated
        private void Quantity_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry Eentry;
            TablePartStatus tps = CheckQuantityOK(out Eentry);         // Check column / row OK - optional new / entry / text  status 0 / 2 / 1
            if (!this.drawingTables)
            {
                if (AreTablesSelected())
                {
                    // Unlike the quantity button, this path excludes only syntax and special
                    // tables; arithmetic tables are updated too.
                    if (tps == TablePartStatus.EntryText || tps == TablePartStatus.NameText)        // Check name / text
                    {                                                                       // Status of 2 = entry, 1 = time text
                                                                                            // Now check for changes
                        bool changed = false;
                        foreach (TableClassic tc in this.TablesListView.SelectedItems)      // For all tables
                        {
                            if (!tc.IsSyntaxOrSpecial && String.Compare(Quantity.Text, tc.StrWeight, ignoreCase: true) != 0)
                            {
                                changed = true;
                                // Name and entry are stored together. For a NameText status, the
                                // entry stored is whatever CheckQuantityOK put in Eentry.
                                tc.StrWeight = Quantity.Text;
                                tc.EntryWeight = Eentry;
                            }
                        }
                        RefreshTablesList(changed);
                    }
                }
            }
        }

        // With changes - ooooh Matron
        private void RefreshTablesList(bool changed)
        {
            // When changed is true, the collection is flagged and the list view re-reads its
            // items, so edited tables show their new values.
            if (changed)
            {
                SetChangedTrue();
                this.TablesListView.Items.Refresh();
            }
        }

        // Set changed true and the image as well to save
        private void SetChangedTrue()
        {
            // Sets the collection's changed flag and swaps the save toolbar image for the red
            // bitmap from this window's Resources.
            this.tdc.HasBeenChanged = true;
            this.ImageToolFileSave.Source = this.Resources["BitmapFileSaveRed"] as System.Windows.Media.Imaging.BitmapImage;
        }
        #endregion Quantity definition 



        #region Arithmetic Definition

        // Definition Arithmetic button - the tables passed settings already checked so no need to check more
        private void ButtonArithmeticDef_Click(object sender, RoutedEventArgs e)
        {

            // Blank or whitespace-only text is refused with a message before anything is parsed.
            if (String.IsNullOrWhiteSpace(this.ArithmeticDef.Text))        // Null if user types space etc
            {
                MessageBox.Show(AllTexts.ERR_Arith_TableEmpty, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Checks the definition
            TableArithCollection arithCol = new TableArithCollection(this.ArithmeticDef.Text);
            EntryLog el = new EntryLog(null, null);
            string whatTitle = AllTexts.INF_Table_Arithmetic;
            // Syntax and reference results go into one log. The reference check also receives the
            // table collection, and it returns issue and reference counts as out values.
            CheckTablesClass.CheckTableArithSyntax(el, Pdp, whatTitle, 0, arithCol);
            int issues, refs;
            CheckTablesClass.CheckTableArithRefs(el, Pdp, this.tdc, whatTitle, 0, arithCol, out issues, out refs);
            // The log is shown only when a check wrote to it. The definition is checked here but
            // not stored on any table.
            if (el.HasContents)
            {
                Window wlog = new WpfLog(Pdp, this.psMain, el, null);
                wlog.Owner = this;
                wlog.ShowDialog();
            }
            return;
        }

        #endregion Arithmetic Definition


        #region Checks

        // Button check on the column header - CheckBox
        private void ButtonColCheck_Click(object sender, RoutedEventArgs e)
        {
            // These check buttons only show a message and change nothing. An arithmetic table
            // showing gets its own column message.
            if (this.tcShowingNow != null && this.tcShowingNow.IsArithmetic)               // This one remains on the original
            {
                MessageBox.Show(AllTexts.ERR_Table_ColsArith, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            MessageBox.Show(AllTexts.ERR_Table_Cols, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // Button check table name - TableName
        private void ButtonNameCheck_Click(object sender, RoutedEventArgs e)
        {
            // An empty name gets its own message ahead of the general one.
            if (String.IsNullOrWhiteSpace(TableName.Text))
            {
                MessageBox.Show(AllTexts.ERR_Table_NameEmpty, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            MessageBox.Show(AllTexts.ERR_Table_Name, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // Button check - which column - tells you how to find out where it's used
        private void ButtonWhichColumn_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(AllTexts.ERR_Table_WhichColumn, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // Button check row entry
        private void ButtonRowCheck_Click(object sender, RoutedEventArgs e)
        {
            // Grid takes precedence, so a table that is both grid and arithmetic gets the grid
            // message.
            if (this.tcShowingNow != null && this.tcShowingNow.IsGrid)
            {
                MessageBox.Show(AllTexts.ERR_Tables_RowGrid, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (this.tcShowingNow != null && this.tcShowingNow.IsArithmetic)
            {
                MessageBox.Show(AllTexts.ERR_Table_RowsArith, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            MessageBox.Show(AllTexts.ERR_Table_Rows, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);

        }

        // Button check Max Rows - MaxRows
        private void ButtonMaxRows_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(AllTexts.ERR_Table_MaxRows, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        // Button check the Filter definition - FilterDef

        private void ButtonFilterDef_Click(object sender, RoutedEventArgs e)
        {
            // Not on its own
            if (this.FilterDef.Text.Length == 1 && (this.FilterDef.Text.ToUpper().IndexOfAny(new char[] { 'T', 'F', 'R' }) >= 0))
            {
                // A one-character definition of T, F or R in either case is rejected before
                // parsing. "r" becomes "R" and lands here, while "TR" is longer and goes on to the
                // checks.
                MessageBox.Show(AllTexts.ERR_Logic_TableTFR, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            EntryLog el = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);
            DefTestCollection Dtc = new DefTestCollection(this.FilterDef.Text);
            CheckFilterClass.CheckBuildFilterSyntax(el, Pdp, "", Pdp.Entries.Count + 1, Dtc);
            // The definition is parsed fresh from FilterDef. The reference, order and tidy checks
            // run only when parsing produced at least one test, so empty text gets the syntax
            // check alone; each call receives one more than the entry count as its position
            // argument.
            if (Dtc.Count > 0)
            {
                CheckFilterClass.CheckBuildFilterRefs(el, Pdp, "", Pdp.Entries.Count + 1, Dtc, Pdp);
                CheckFilterClass.CheckBuildFilterOrder(el, Pdp, "", Pdp.Entries.Count + 1, false, Dtc);
                CheckFilterClass.CheckBuildFilterTidy(el, Pdp, "", Pdp.Entries.Count + 1, Dtc);
            }
            if (el.HasContents)
            {
                Window wlog = new WpfLog(Pdp, this.psMain, el, null);
                wlog.Owner = this;
                wlog.ShowDialog();
            }
            return;
        }

        // Button check the Formats settings - Formats
        private void ButtonFormatsDef_Click(object sender, RoutedEventArgs e)
        {
            // Try to determine table status by context
            EntryLog el = new EntryLog(AllTexts.INF_Global_Formats, null);
            // The formats are parsed fresh from the field. They are checked as an overlay or a
            // table under the showing table's name, or as standard table formats when no table is
            // showing.
            FormatSettingList fs = new FormatSettingList(this.Formats.Text);

            // For a local one, pass actual name
            if (this.tcShowingNow != null)
            {
                if (this.tcShowingNow.IsOverlay)
                {
                    Portable.Library.CheckTablesClass.CheckFormats(el, Pdp, this.strTableShowingName, TableWhereFormat.IsOverlay, 0, fs);
                }
                else
                {
                    Portable.Library.CheckTablesClass.CheckFormats(el, Pdp, this.strTableShowingName, TableWhereFormat.IsTable, 0, fs);
                }
            }
            else  //  new table
            {
                Portable.Library.CheckTablesClass.CheckFormats(el, Pdp, AllTexts.INF_Formats_Standard, TableWhereFormat.IsTable, 0, fs);
            }
            // The log window opens only when a check wrote something; nothing on the tables is
            // changed.
            if (el.HasContents)
            {
                Window wlog = new WpfLog(Pdp, this.psMain, el, null);
                wlog.Owner = this;
                wlog.ShowDialog();
            }
            return;
        }

        // Button check quantity definition - 
        private void ButtonQuantityCheck_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(AllTexts.ERR_Table_Quantity, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        #endregion Checks


        #region Other 

        // Check if all data is OK - if not sure?
        private bool CheckBeforeSave()
        {
            // Saving goes ahead when every check passes. Otherwise the user must answer Yes, and
            // No is the default button.
            if (!CheckAllOK())                                 // Don't save if mucked up
            {
                if (MessageBox.Show(AllTexts.QUE_Tables_Go, AllTexts.INF_Banner_Question,
                                         MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            return true;
        }

        // Any issue?
        private bool CheckAllOK()
        {
            // An enabled check button is treated as an outstanding issue, so any one of the nine
            // makes this false. The order of the tests does not affect the result.
            if (this.ButtonNameCheck.IsEnabled)
            {
                return false;
            }
            if (this.ButtonArithmeticDef.IsEnabled)
            {
                return false;
            }
            if (this.ButtonColCheck.IsEnabled)
            {
                return false;
            }
            if (this.ButtonWhichColumn.IsEnabled)
            {
                return false;
            }
            if (this.ButtonRowCheck.IsEnabled)
            {
                return false;
            }
            if (this.ButtonMaxRows.IsEnabled)
            {
                return false;
            }
            if (this.ButtonFilterDef.IsEnabled)
            {
                return false;
            }
            if (this.ButtonFormatsDef.IsEnabled)
            {
                return false;
            }
            if (this.ButtonQuantityCheck.IsEnabled)
            {
                return false;
            }
            return true;
        }
        #endregion Other

    }
}
