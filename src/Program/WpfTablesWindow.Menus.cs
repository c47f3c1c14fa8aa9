/*
 * Handles the tables window's menu and toolbar clicks and the open, save and global-settings steps
 * behind them. Most handlers forward to one shared routine with a TableWhereToAdd position or a
 * bool, so a menu item and its toolbar button behave the same way. Opening and saving go through
 * ChooseQTF or SaveNewQTF, which refuse any name that has a .qrf or .qrfx file beside it, then
 * build a fresh tdc and reload it through DoOpenQTF. The Select handlers collect keys from the
 * current selection and rebuild the list's selection while drawingTablesList is true, then call
 * ShowTablesNowSelected once. The global format handlers change Pdp.StrGlobalFormats and then
 * either restore it or report the new value.
 */
#pragma warning disable 1591
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
#pragma warning restore 1591


namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for CompanionTables
    /// </summary>
    public partial class WpfTablesWindow : Window
    {
        #region Various menu items ...

        private void MenuFileOpen_Click(object sender, RoutedEventArgs e)
        {
            // AllChangesSaved returns false when the user keeps unsaved edits, so the current
            // tables stay loaded untouched.
            if (!AllChangesSaved())
                return; // user chooses not to abandon changes

            // ChooseQTF replaces tdc before it knows whether the load will work. The clone is
            // taken first so the previous tables can be put back.
            TablesDetailsClassic tdcOld = tdc.Clone(); // for use if needed after file not all text

            // ChooseQTF(false) returns false on Cancel and when DoOpenQTF stops because
            // tdc.DoNotOpen is set. Both cases restore the copy taken above.
            if (!ChooseQTF(false))
                tdc = tdcOld.Clone();   // restore, since not all text
            // The display and status are refreshed on both paths, so they match whichever tdc is
            // now in place.
            ShowTableDetails();
            UpdateStatus();
        }

        private void MenuFileSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The bool result is ignored here. Tables without a path are routed by DoSaveQTF into
            // the Save As dialog.
            DoSaveQTF();
        }

        private void MenuFileSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // SaveNewQTF returns false when the tables fail AreTablesOK, when the dialog is
            // cancelled, or when the save fails. The display is then left as it was.
            if (!SaveNewQTF())
                return; // had to cancel

            ShowTableDetails();
            UpdateStatus();
        }

        private void MenuFileExit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The window closes only when AllChangesSaved reports that nothing is left to lose.
            if (AllChangesSaved())
                Close();
        }

        private void EditGlobal_Click(object sender, RoutedEventArgs e)
        {
            // The false argument tells WpfTablesOverall that this is not the check made just
            // before a run.
            ShowTablesGlobal(false);
        }

        private void MenuGlobalRenumber_Click(object sender, RoutedEventArgs e)
        {
            TablesDoRenumber();
        }

        private void MenuGlobalScan_Click(object sender, RoutedEventArgs e)
        {
            TablesScan(true);
        }

        private void MenuGlobalToReflect_Click(object sender, RoutedEventArgs e)
        {
            // Pdp.StrGlobalFormats is a project-wide value. It is borrowed for the export only,
            // and the saved copy is written back at the end of this method.
            string strFormatsSave = Pdp.StrGlobalFormats;
            // It is cleared first, so tables with no global formats export with an empty setting
            // rather than the project's one.
            Pdp.StrGlobalFormats = "";
            // The null check and Count check cover both a missing list and an empty one. Either
            // way the cleared value stays in place.
            if (tdc.Tdg.FsListGlobal != null && tdc.Tdg.FsListGlobal.Count > 0)
            { // current has entries, so use them
                Pdp.StrGlobalFormats = tdc.Tdg.FsListGlobal.ToString();
            }
            ExportReflect();
            // The message appears only when the value used is non-empty and differs from the
            // project's own. Matching formats produce no message.
            if (!String.IsNullOrEmpty(Pdp.StrGlobalFormats) && Pdp.StrGlobalFormats != strFormatsSave)
                System.Windows.MessageBox.Show(AllTexts.INF_Formats_Default + " " + Pdp.StrGlobalFormats,
                    AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
            // Restoring here means the export never changes the project-wide formats.
            Pdp.StrGlobalFormats = strFormatsSave;
        }

        private void MenuGlobalDefaultFormats_Click(object sender, RoutedEventArgs e)
        {
            // This copy is compared with the new value after the dialog to decide whether the
            // project is marked changed.
            string strFormatsSave = Pdp.StrGlobalFormats;   // to check changed
            // The dialog edits a clone, so the tables' own FsListGlobal is not touched. Clone is
            // called directly, so FsListGlobal must already be set.
            FormatSettingList fsListFormatsNow = tdc.Tdg.FsListGlobal.Clone();
            // FiDefaultsForTables is assigned from Pdp.FiDefaults each time this dialog opens.
            Pdp.FiDefaultsForTables = HandleFormats.CopyFormatArray(Pdp.FiDefaults);    // set if nothing there!
            WpfFormats winFormats = new(psMain, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.Global, fsListFormatsNow);

            // Setting the Win32 owner to mainClass.Handle keeps the formats dialog above the main
            // program window. The assignment is the only purpose of the helper.
            System.Windows.Interop.WindowInteropHelper helper = new(winFormats)
            {
                Owner = mainClass.Handle
            };

            winFormats.ShowDialog();            // Default Global formats

            // The list's text is read whatever the dialog returned, so the project value follows
            // the clone's contents after Cancel as well as OK.
            Pdp.StrGlobalFormats = fsListFormatsNow.ToString(); // in case Cancel there (could have set them to be later deleted)

            // An unchanged string skips both the project-changed flag and the message.
            if (strFormatsSave != Pdp.StrGlobalFormats)
            {
                CompanionTools.ProjectHasBeenChanged(pdMain, mainClass);
                System.Windows.MessageBox.Show(AllTexts.INF_Formats_Default + " " + Pdp.StrGlobalFormats,
                    AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void MenuGlobalList_Click(object sender, RoutedEventArgs e)
        {
            TablesListToSpreadsheet();
        }

        private void EditHideGroups_Click(object sender, RoutedEventArgs e)
        {
            HideGroups();
        }

        private void MenuEntriesShowFilters_Click(object sender, RoutedEventArgs e)
        {
            // The filters, variables and ZZZ show options all share this same rebuild of the entry
            // list.
            MakeEntryList();
        }

        private void MenuEntriesShowVariables_Click(object sender, RoutedEventArgs e)
        {
            MakeEntryList();
        }

        private void MenuEntriesShowZZZ_Click(object sender, RoutedEventArgs e)
        {
            MakeEntryList();
        }

        /// <summary>
        /// Each Add, Paste and Paste Special item passes one of After, Before, Top or Bottom to a
        /// shared routine. Only the routine chosen and the position differ between these handlers.
        /// </summary>
        private void MenuAddHeaderAfter_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialHeader(TableWhereToAdd.After);
        }

        private void MenuAddFooterAfter_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialFooter(TableWhereToAdd.After);
        }

        private void MenuAddStandardAfter_Click(object sender, RoutedEventArgs e)
        {
            AddTableStandard(TableWhereToAdd.After);
        }

        private void MenuAddCLTablesAfter_Click(object sender, RoutedEventArgs e)
        {
            AddCLTables(TableWhereToAdd.After);
        }
        private void MenuAddCLManipAfter_Click(object sender, RoutedEventArgs e)
        {
            AddCLManip(TableWhereToAdd.After);
        }
        private void MenuAddCLArithAfter_Click(object sender, RoutedEventArgs e)
        {
            AddTableArith(TableWhereToAdd.After);
        }
        private void MenuAddGridAfter_Click(object sender, RoutedEventArgs e)
        {
            AddTableGrid(TableWhereToAdd.After);
        }

        private void MenuAddHeaderBefore_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialHeader(TableWhereToAdd.Before);
        }

        private void MenuAddHeaderTop_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialHeader(TableWhereToAdd.Top);
        }

        private void MenuAddHeaderBottom_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialHeader(TableWhereToAdd.Bottom);
        }

        private void MenuAddFooterBefore_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialFooter(TableWhereToAdd.Before);
        }

        private void MenuAddFooterTop_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialFooter(TableWhereToAdd.Top);
        }

        private void MenuAddFooterBottom_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialFooter(TableWhereToAdd.Bottom);
        }

        private void MenuAddStandardBefore_Click(object sender, RoutedEventArgs e)
        {
            AddTableStandard(TableWhereToAdd.Before);
        }

        private void MenuAddStandardTop_Click(object sender, RoutedEventArgs e)
        {
            AddTableStandard(TableWhereToAdd.Top);
        }

        private void MenuAddStandardBottom_Click(object sender, RoutedEventArgs e)
        {
            AddTableStandard(TableWhereToAdd.Bottom);
        }

        private void MenuAddCLTablesBefore_Click(object sender, RoutedEventArgs e)
        {
            AddCLTables(TableWhereToAdd.Before);
        }

        private void MenuAddCLTablesTop_Click(object sender, RoutedEventArgs e)
        {
            AddCLTables(TableWhereToAdd.Top);
        }

        private void MenuAddCLTablesBottom_Click(object sender, RoutedEventArgs e)
        {
            AddCLTables(TableWhereToAdd.Bottom);
        }

        private void MenuAddCLManipBefore_Click(object sender, RoutedEventArgs e)
        {
            AddCLManip(TableWhereToAdd.Before);
        }

        private void MenuAddCLManipTop_Click(object sender, RoutedEventArgs e)
        {
            AddCLManip(TableWhereToAdd.Top);
        }

        private void MenuAddCLManipBottom_Click(object sender, RoutedEventArgs e)
        {
            AddCLManip(TableWhereToAdd.Bottom);
        }

        private void MenuAddArithBefore_Click(object sender, RoutedEventArgs e)
        {
            AddTableArith(TableWhereToAdd.Before);
        }

        private void MenuAddArithTop_Click(object sender, RoutedEventArgs e)
        {
            AddTableArith(TableWhereToAdd.Top);
        }

        private void MenuAddArithBottom_Click(object sender, RoutedEventArgs e)
        {
            AddTableArith(TableWhereToAdd.Bottom);
        }

        private void MenuAddGridBefore_Click(object sender, RoutedEventArgs e)
        {
            AddTableGrid(TableWhereToAdd.Before);
        }

        private void MenuAddGridTop_Click(object sender, RoutedEventArgs e)
        {
            AddTableGrid(TableWhereToAdd.Top);
        }

        private void MenuAddGridBottom_Click(object sender, RoutedEventArgs e)
        {
            AddTableGrid(TableWhereToAdd.Bottom);
        }

        private void MenuCut_Click(object sender, RoutedEventArgs e)
        {
            CutTables();
        }

        private void MenuCopy_Click(object sender, RoutedEventArgs e)
        {
            CopyTables();
        }

        private void MenuPaste_Click(object sender, RoutedEventArgs e)
        {
            // Plain Paste and its toolbar button both use After, like the plain Add items.
            PasteTables(TableWhereToAdd.After);
        }

        private void MenuPasteBefore_Click(object sender, RoutedEventArgs e)
        {
            PasteTables(TableWhereToAdd.Before);
        }

        private void MenuPasteTop_Click(object sender, RoutedEventArgs e)
        {
            PasteTables(TableWhereToAdd.Top);
        }

        private void MenuPasteBottom_Click(object sender, RoutedEventArgs e)
        {
            PasteTables(TableWhereToAdd.Bottom);
        }

        private void MenuPasteSpecial_Click(object sender, RoutedEventArgs e)
        {
            PasteSpecialTables(TableWhereToAdd.After);
        }

        private void MenuPasteSpecialBefore_Click(object sender, RoutedEventArgs e)
        {
            PasteSpecialTables(TableWhereToAdd.Before);
        }

        private void MenuPasteSpecialTop_Click(object sender, RoutedEventArgs e)
        {
            PasteSpecialTables(TableWhereToAdd.Top);
        }

        private void MenuPasteSpecialBottom_Click(object sender, RoutedEventArgs e)
        {
            PasteSpecialTables(TableWhereToAdd.Bottom);
        }

        private void MenuDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteTables();
        }

        private void MenuMoveUp_Click(object sender, RoutedEventArgs e)
        {
            MoveTablesUp();
        }

        private void MenuMoveDown_Click(object sender, RoutedEventArgs e)
        {
            MoveTablesDown();
        }

        private void MenuSelectSameColumn_Click(object sender, RoutedEventArgs e)
        {
            // Each column name is kept once. Syntax and special rows have no column to match and
            // are skipped.
            List<string> ls = [];
            foreach (TableClassic tab in TablesListView.SelectedItems)
            {
                if (!tab.IsSyntaxOrSpecial && !ls.Contains(tab.StrColName))
                    ls.Add(tab.StrColName);
            }
            // With nothing usable selected, the current selection is left as it is.
            if (ls.Count == 0) return;

            // Clearing and re-adding items raises selection changes one by one. The flag makes
            // those changes be ignored until the whole set is in place.
            drawingTablesList = true;   // don't respond to changes
            TablesListView.SelectedItems.Clear();
            // The scan covers every item, so the originally selected tables are selected again
            // along with any others that share their column. For example, selecting one table on
            // column Age selects every non-special table whose StrColName is Age.
            foreach (TableClassic tab in TablesListView.Items)
            {
                if (!tab.IsSyntaxOrSpecial && ls.Contains(tab.StrColName))
                    TablesListView.SelectedItems.Add(tab);
            }
            drawingTablesList = false;
            // A single refresh after the flag is cleared shows the final selection.
            ShowTablesNowSelected();
        }

        private void MenuSelectSameFilterExact_Click(object sender, RoutedEventArgs e)
        {
            List<string> ls = [];
            foreach (TableClassic tab in TablesListView.SelectedItems)
            {
                // The whole filter is compared as its spaced text, so two tables match only when
                // their filter text is identical. Tables without a filter never match.
                if (!tab.IsSyntaxOrSpecial && tab.DtcFilter != null &&
                    !ls.Contains(tab.DtcFilter.ToStringSpaced()))
                    ls.Add(tab.DtcFilter.ToStringSpaced());
            }
            if (ls.Count == 0) return;

            drawingTablesList = true;   // don't respond to changes
            TablesListView.SelectedItems.Clear();
            foreach (TableClassic tab in TablesListView.Items)
            {
                if (!tab.IsSyntaxOrSpecial && tab.DtcFilter != null &&
                    ls.Contains(tab.DtcFilter.ToStringSpaced()))
                    TablesListView.SelectedItems.Add(tab);
            }
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        private void MenuSelectSameFilterEntries_Click(object sender, RoutedEventArgs e)
        {
            List<string> ls = [];
            foreach (TableClassic tab in TablesListView.SelectedItems)
            {
                // Unlike the exact match, this gathers the individual entry names that the filter
                // tests refer to.
                if (!tab.IsSyntaxOrSpecial && tab.DtcFilter != null)
                {
                    foreach (DefTest def in tab.DtcFilter)
                    {
                        // A compare test counts as both kinds here, so it is cast to DefTestEntry
                        // to give its main entry and, below, to DefTestValueCompare to give its
                        // second entry.
                        if (def.TestRefersToEntry || def.TestRefersToEntryCompare)
                        {
                            DefTestEntry edt = (DefTestEntry)def;
                            if (!ls.Contains(edt.EntryName))
                                ls.Add(edt.EntryName);
                        }
                        if (def.TestRefersToEntryCompare)
                        {
                            DefTestValueCompare edc = (DefTestValueCompare)def;
                            if (!ls.Contains(edc.CompareEntryName))
                                ls.Add(edc.CompareEntryName);
                        }
                    }
                }
            }
            // No entry names in the selected filters means nothing to match, so the selection
            // stays as it is.
            if (ls.Count == 0) return;

            drawingTablesList = true;   // don't respond to changes
            TablesListView.SelectedItems.Clear();
            foreach (TableClassic tab in TablesListView.Items)
            {
                // A table is selected when any one of its filter tests names an entry from the
                // gathered set. It does not need to share the whole filter.
                if (!tab.IsSyntaxOrSpecial && tab.DtcFilter != null)
                {
                    foreach (DefTest def in tab.DtcFilter)
                    {
                        if (def.TestRefersToEntry || def.TestRefersToEntryCompare)
                        {
                            DefTestEntry edt = (DefTestEntry)def;
                            if (ls.Contains(edt.EntryName))
                                TablesListView.SelectedItems.Add(tab);
                        }
                        if (def.TestRefersToEntryCompare)
                        {
                            DefTestValueCompare edc = (DefTestValueCompare)def;
                            if (ls.Contains(edc.CompareEntryName))
                                TablesListView.SelectedItems.Add(tab);
                        }
                    }
                }
            }
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        private void MenuSelectSameRow_Click(object sender, RoutedEventArgs e)
        {
            List<string> ls = [];
            foreach (TableClassic tab in TablesListView.SelectedItems)
            {
                // Works like the same-column selection, but on the row name.
                if (!tab.IsSyntaxOrSpecial && !ls.Contains(tab.StrRowName))
                    ls.Add(tab.StrRowName);
            }
            if (ls.Count == 0) return;

            drawingTablesList = true;   // don't respond to changes
            TablesListView.SelectedItems.Clear();
            foreach (TableClassic tab in TablesListView.Items)
            {
                if (!tab.IsSyntaxOrSpecial && ls.Contains(tab.StrRowName))
                    TablesListView.SelectedItems.Add(tab);
            }
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        private void MenuSelectMainRow_Click(object sender, RoutedEventArgs e)
        {
            // Keys come from the entries selected in the main program, not from the tables list.
            List<string> ls = [];
            foreach (EntryListInfo eli in Pdp.EntryListInfoSelected)
            {
                if (!ls.Contains(eli.EntryGet.Name))
                    ls.Add(eli.EntryGet.Name);
            }

            // There is no empty check here, so with no entries selected in the main program this
            // clears the tables selection and selects nothing.
            drawingTablesList = true;   // don't respond to changes
            TablesListView.SelectedItems.Clear();
            foreach (TableClassic tab in TablesListView.Items)
            {
                if (!tab.IsSyntaxOrSpecial && ls.Contains(tab.StrRowName))
                    TablesListView.SelectedItems.Add(tab);
            }
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        private void MenuSelectMainNotRow_Click(object sender, RoutedEventArgs e)
        {
            List<string> ls = [];
            foreach (EntryListInfo eli in Pdp.EntryListInfoSelected)
            {
                if (!ls.Contains(eli.EntryGet.Name))
                    ls.Add(eli.EntryGet.Name);
            }

            // This is the inverse of the handler above. With no main entries selected, every
            // non-special table is selected.
            drawingTablesList = true;   // don't respond to changes
            TablesListView.SelectedItems.Clear();
            foreach (TableClassic tab in TablesListView.Items)
            {
                if (!tab.IsSyntaxOrSpecial && !ls.Contains(tab.StrRowName))
                    TablesListView.SelectedItems.Add(tab);
            }
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        private void MenuRunSelectedTables_Click(object sender, RoutedEventArgs e)
        {
            // The true argument runs only the selected tables, and false below runs all of them.
            RunTheTables(true);
        }

        private void MenuRunAllTables_Click(object sender, RoutedEventArgs e)
        {
            RunTheTables(false);
        }

        #endregion
        #region Tool bar buttons

        /// <summary>
        /// The toolbar buttons below repeat their menu items. Add and Paste buttons always use the
        /// After position.
        /// </summary>
        private void ToolFileSave_Click(object sender, RoutedEventArgs e)
        {
            DoSaveQTF();
        }

        private void ToolTablesGlobal_Click(object sender, RoutedEventArgs e)
        {
            ShowTablesGlobal(false);
        }

        private void ToolExportReflect_Click(object sender, RoutedEventArgs e)
        {
            // When the project is itself a reflect project, the button does nothing. Unlike the
            // menu item, this path does not swap in the tables' global formats.
            if (pdMain.Pdp.ProjectIsReflect)
                return;
            ExportReflect();
        }

        private void ToolRenumber_Click(object sender, RoutedEventArgs e)
        {
            TablesDoRenumber();
        }

        private void ToolScan_Click(object sender, RoutedEventArgs e)
        {
            TablesScan(true);
        }

        private void ToolHideGroups_Click(object sender, RoutedEventArgs e)
        {
            HideGroups();
        }

        private void ToolAddHeader_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialHeader(TableWhereToAdd.After);
        }

        private void ToolAddFooter_Click(object sender, RoutedEventArgs e)
        {
            AddSpecialFooter(TableWhereToAdd.After);
        }

        private void ToolAddTable_Click(object sender, RoutedEventArgs e)
        {
            AddTableStandard(TableWhereToAdd.After);
        }

        private void ToolAddCLTables_Click(object sender, RoutedEventArgs e)
        {
            AddCLTables(TableWhereToAdd.After);
        }
        private void ToolAddCLManip_Click(object sender, RoutedEventArgs e)
        {
            AddCLManip(TableWhereToAdd.After);
        }
        private void ToolAddArith_Click(object sender, RoutedEventArgs e)
        {
            AddTableArith(TableWhereToAdd.After);
        }
        private void ToolAddGrid_Click(object sender, RoutedEventArgs e)
        {
            AddTableGrid(TableWhereToAdd.After);
        }

        private void ToolCut_Click(object sender, RoutedEventArgs e)
        {
            CutTables();
        }

        private void ToolCopy_Click(object sender, RoutedEventArgs e)
        {
            CopyTables();
        }

        private void ToolPaste_Click(object sender, RoutedEventArgs e)
        {
            PasteTables(TableWhereToAdd.After);
        }

        private void ToolPasteSpecial_Click(object sender, RoutedEventArgs e)
        {
            PasteSpecialTables(TableWhereToAdd.After);
        }

        private void ToolDelete_Click(object sender, RoutedEventArgs e)
        {
            DeleteTables();
        }

        private void ToolMoveUp_Click(object sender, RoutedEventArgs e)
        {
            MoveTablesUp();
        }

        private void ToolMoveDown_Click(object sender, RoutedEventArgs e)
        {
            MoveTablesDown();
        }

        private void ToolRunTablesSelected_Click(object sender, RoutedEventArgs e)
        {
            RunTheTables(true);
        }

        private void ToolRunTables_Click(object sender, RoutedEventArgs e)
        {
            RunTheTables(false);
        }

        #endregion

        #region General ...

        private bool ChooseQTF(bool summaryWanted)
        {   // Open qtf file from any directory
            // The dialog is rebuilt on each loop pass, so a refused name does not carry into the
            // next try.
            OpenFileDialog qtfFile;

            // The loop ends only on Cancel, on the automatic first open, or on a name with no
            // reflect file beside it.
            while (true)
            {
                qtfFile = new()
                {
                    Title = AllTexts.INF_Tables_Open,
                    InitialDirectory = Pdp.ProjectDirectory,
                    Filter = "Tables file (qtf) | *.qtf",
                    DefaultExt = "qtf",
                    Multiselect = false,
                    CheckFileExists = false,
                    CheckPathExists = true,
                    ValidateNames = true
                };

                // For a summary the dialog offers the name topline. The automatic first open below
                // applies only when no summary is wanted.
                if (summaryWanted)
                    qtfFile.FileName = "topline";
                else if (tdc == null && Pdp.TablesFullPath != null && !IsReflectPresent(Pdp.TablesFullPath))
                {   // on the window's first open, the project's tables file (the one given at the start) is opened without asking
                    qtfFile.FileName = Pdp.TablesFullPath;
                    break;
                }
                if (qtfFile.ShowDialog() != true)
                {   // have chosen cancel
                    // On Cancel a summary still gets in-memory tables with default spread options
                    // and a topline set, but the method returns false so the caller knows no file
                    // was chosen.
                    if (summaryWanted)
                    {
                        tdc = new TablesDetailsClassic
                        {
                            Ftiut = FileTypeInUseTables.TablesClassic
                        };
                        tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;

                        tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, 
                            pdMain.Pdp.ProjectDirectory, PurposeCLRun.Classic);
                        // Sos starts as a clone of SosDefaults, so changes to the working options
                        // leave the defaults alone.
                        tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();
                        CodeHandleQTF.SetDefaultData(Pdp, tdc);

                        CreateTopline();
                    }
                    return false;
                }

                // A name with a .qrf or .qrfx file beside it is refused and the dialog is shown
                // again.
                if (!IsReflectPresent(qtfFile.FileName))
                    break;
                _ = System.Windows.MessageBox.Show(qtfFile.FileName + Environment.NewLine + AllTexts.ERR_File_IsReflect,
                    AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // A fresh TablesDetailsClassic is built, so nothing from the previous tables carries
            // into the new file.
            tdc = new TablesDetailsClassic
            {
                StrFullPath = qtfFile.FileName
            };
            tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
            // A missing file is first filled with defaults and written to disk, so the load in
            // DoOpenQTF always reads a real file.
            if (!File.Exists(qtfFile.FileName))
            { // qtf file doesn't exist
                tdc.StrCreatorProject = Pdp.ProjectName;
                tdc.StrFullPath = qtfFile.FileName;
                tdc.Ftiut = FileTypeInUseTables.TablesClassic;
                // A new summary file gets the topline tables. Any other new file gets the
                // project's global formats instead.
                if (summaryWanted)
                    CreateTopline();
                else
                    CodeHandleQTF.SetGlobalFormats(Pdp, tdc, Pdp.StrGlobalFormats);
                CodeHandleQTF.SetDefaultData(Pdp, tdc);

                tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, 
                    pdMain.Pdp.ProjectDirectory, PurposeCLRun.Classic);
                tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();

                // The save result is discarded, and the load below runs either way.
                _ = TablesFile.SaveQTF(this, Pdp, psMain, PurposeCLRun.Classic, tdc); // save blank qtf file
                // tdc is rebuilt with only the path, so DoOpenQTF fills it from the file just
                // written rather than keeping the in-memory copy.
                tdc = new TablesDetailsClassic
                {
                    StrFullPath = qtfFile.FileName,
                    Ftiut = FileTypeInUseTables.TablesClassic,
                };
                tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
            }

            return DoOpenQTF();
        }

        private void CreateTopline()
        {
            // The fixed global format string is checked at once. The check's result is discarded.
            tdc.Tdg.FsListGlobal = new FormatSettingList("LAB1/LBT2/LBB0/LBH0/NPHT/LBR0/CLW15/HAL/RLW50/SLA101/SLB101");
            _ = CheckTablesClass.CheckFormats(new EntryLog(AllTexts.INF_Global_Formats, null), Pdp,
                AllTexts.INF_Global_Formats, TableWhereFormat.Global, 0, tdc.Tdg.FsListGlobal);

            // The three syntax rows are added before any entry tables, so they always stay at the
            // top of the list.
            tdc.TcList.Add(new TableClassic(TableClassicType.Nothing)
            {
                StrSyntax = "% PTR = 'Base for this entry',"
            });
            tdc.TcList.Add(new TableClassic(TableClassicType.Nothing) 
            { 
                StrSyntax = "% PTC = ' ',"
            });
            tdc.TcList.Add(new TableClassic(TableClassicType.Nothing) 
            { 
                StrSyntax = "GLOBAL BT# unset,"
            });

            // Numbering starts at 3, the count of syntax rows already in TcList, and goes up by
            // one for each entry table added.
            int iTableNumber = 3;
            // Clearing tcShowingNow means no earlier table is treated as the one on show while the
            // list is rebuilt.
            tcShowingNow = null;

            // Selection events from each AddNewAndSelectTable call are held off until the loop
            // ends.
            drawingTablesList = true;
            foreach (Entry entry in Pdp.Entries)
                if (IsEntryValid(entry, false, false) && !entry.Name.ToUpper().StartsWith("ZZZ"))
                {
                    TableClassic tableClassic = new(Pdp, entry);
                    AddNewAndSelectTable(tableClassic, iTableNumber);
                    iTableNumber++;
                }
            drawingTablesList = false;
            ShowTablesNowSelected();
        }

        private bool IsReflectPresent(string strName)
        {
            // Passing null drops the extension. For example, tabs.qtf becomes tabs, and the method
            // then checks tabs.qrf and tabs.qrfx.
            string strNoExt = Path.ChangeExtension(strName, null);
            if (File.Exists(strNoExt + ".qrf"))
                return true;
            return File.Exists(strNoExt + ".qrfx");
        }

        private bool DoOpenQTF()
        {
            // The save button image is reset to BitmapFileSave whenever a file is opened.
            ImageToolFileSave.Source = (BitmapImage)Resources["BitmapFileSave"];
            // A failed load stops the open only when tdc.DoNotOpen is set. Otherwise the status,
            // checks and list still run on what was loaded.
            if (!TablesFile.LoadQTF(this, pdMain.Pdp, psMain, true, tdc))
                if (tdc.DoNotOpen)
                {
                    return false;
                }

            UpdateStatus();

            // The table check runs for its own effects on tdc. Its bool result is not used.
            _ = TablesFile.CheckClassicTables(this, Pdp, psMain, true, tdc);

            // The list is rebuilt last, once tdc holds the loaded and checked tables.
            MakeTablesList();
            return true;
        }

        private bool DoSaveQTF()
        {   // might finish having chosen new name
            // Tables that were never saved have no path, so Save turns into Save As.
            if (tdc.StrFullPath == null)
                return SaveNewQTF();

            // Each check can stop the save. The changed flag and the image are then left as they
            // were.
            if (!CheckBeforeSave())
                return false;
            if (!AreTablesOK(false))
                return false;

            if (!CodeHandleQTF.NowSaveQTF(this, psMain, pdMain.Pdp, PurposeCLRun.Classic, tdc))
                return false;

            // The flag and the image are reset only after NowSaveQTF reports success.
            tdc.HasBeenChanged = false;     // saved
            ImageToolFileSave.Source = (BitmapImage)Resources["BitmapFileSave"];
            return true;
        }

        private bool SaveNewQTF()
        {   // get new file name then save
            // The tables are checked before the dialog, so tables that fail the check never prompt
            // for a name.
            if (!AreTablesOK(false))
                return false;

            SaveFileDialog qtfFile;
            while (true)
            {
                qtfFile = new()
                {
                    Title = AllTexts.INF_Tables_Save,
                    InitialDirectory = Pdp.ProjectDirectory,
                    Filter = "Tables file (qtf) | *.qtf",
                    DefaultExt = "qtf",
                    OverwritePrompt = true,
                    RestoreDirectory = true
                };

                // Cancel leaves tdc and its path unchanged.
                if (qtfFile.ShowDialog() != true) { return false; }

                if (!IsReflectPresent(qtfFile.FileName))
                    break;
                _ = System.Windows.MessageBox.Show(qtfFile.FileName + Environment.NewLine + AllTexts.ERR_File_IsReflect,
                    AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // The new name is set before saving and stays in StrFullPath even if the save below
            // returns false.
            tdc.StrFullPath = qtfFile.FileName;
            if (!TablesFile.SaveQTF(this, Pdp, psMain, PurposeCLRun.Classic, tdc))
                return false;

            // After a successful save, the tables are reloaded from the new file, the same way
            // ChooseQTF reloads a newly created one.
            string strFullPath = tdc.StrFullPath;
            tdc = new TablesDetailsClassic
            {
                StrFullPath = strFullPath
            };
            tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
            // The reload result is ignored. True means only that the file was saved.
            _ = DoOpenQTF();
            return true;
        }

        private bool ShowTablesGlobal(bool beforeRun)
        {   // return false if fails
            try
            {
                // The dialog receives tdc itself, so any edits it makes apply directly to the
                // current tables.
                WpfTablesOverall winGlobal = new(psMain, pdMain.Pdp, tdc, beforeRun)
                {
                    Owner = this
                };

                // Any result other than true, including Cancel, reports failure and leaves
                // seenGlobal and the changed state untouched.
                if (winGlobal.ShowDialog() != true)
                    return false;

                seenGlobal = true;
                // After OK the tables are marked changed whether or not any setting actually
                // differs.
                SetChangedTrue();

                return true;
            }
            catch (Exception ex)
            {
                // An exception from creating or showing the dialog is reported to the user, and
                // the method then returns false.
                _ = System.Windows.MessageBox.Show(ex.Message,
                    AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        #endregion
    }
}
