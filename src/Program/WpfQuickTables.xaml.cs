/*
 * Builds quick cross-tabulations for the open project and runs them. The window lists candidate
 * row and column entries, pre-selects what is selected in the main window, and lets the user set
 * an overall filter, global formats, a respondent weight, a quantity entry and the data files. All
 * of these are gathered into tdc: its Tdg part holds the global settings that the text boxes and
 * dialogs edit, and its TcList holds the tables built from the two selections. Window_Loaded must
 * run before anything else, because it creates tdc and fills the lists. A run goes CreateTables,
 * global check, GetQuickName, SaveTheQTF, RunTheTables, and closing the window deletes that run's
 * output unless Keep is ticked. The drawing counter is raised while the code itself writes to
 * controls, so that change handlers which test it skip their checks.
 */
namespace VeldaTro.Britenix.Program
{
    using VeldaTro.Britenix.CL;
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public partial class WpfQuickTables : Window
    {
        /// <summary>
        /// The main program window. It supplies the current entry selection through
        /// SetSelectedList, owns the filter dialogs opened from here, and is brought back to the
        /// front when this window closes.
        /// </summary>
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// Copied from pdMain.Pdp in the constructor, so Pdp and pdMain.Pdp are the same object and
        /// the code uses both forms interchangeably.
        /// </summary>
        private readonly ProjectDetailsPortable Pdp;
        private readonly ProjectSettings psMain;

        /// <summary>
        /// Item sources for the two list views, filled by MakeRowsList and MakeColsList. The tables
        /// are built from the list views' SelectedItems, not from these collections.
        /// </summary>
        public ObservableCollection<Entry> QuickRows;
        public ObservableCollection<Entry> QuickCols;
        public List<Entry> QuickColsUse;
        public List<Entry> QuickRowsUse;

        /// <summary>
        /// Holds the last selection returned by the main window. Each call to RowsfromMain or
        /// ColsfromMain overwrites it.
        /// </summary>
        private EntryListInfoCollection elicSelected;
        /// <summary>
        /// The table set being built. Its Tdg part holds the global filter, formats, weight, data
        /// files and output options, and TcList holds one TableClassic per table. It is created in
        /// Window_Loaded, and the handlers that use it rely on that having run.
        /// </summary>
        private TablesDetailsClassic tdc;
        /// <summary>
        /// When not null, this entry is set as EntryWeight on every table that CreateTables builds.
        /// It is set by the quantity chooser and re-derived by QuickQuantityOK every time the
        /// Quantity text changes.
        /// </summary>
        private Entry entryQuantity;
        /// <summary>
        /// Full path of the script last run, ending in .stpn. DeleteLastOuput derives the output
        /// file names from it. It stays null until a run reaches CodeRunCL.
        /// </summary>
        private string strSetupJustRun;
        /// <summary>
        /// Numbers the filters created here: the count is added to CON_Filter_Added to form a name.
        /// It is raised before the dialog opens and lowered again if the dialog is cancelled, so
        /// names stay consecutive.
        /// </summary>
        private int filtersAdded;
        /// <summary>
        /// Suppression counter. While it is above zero, the handlers that test it return at once,
        /// so writes made by code do not start validation or dialogs. It is a counter and not a
        /// bool so that nested raise/lower pairs still leave it positive until the outermost pair
        /// ends. Every increment must be matched by a decrement.
        /// </summary>
        private int drawing;

        public WpfQuickTables()
        {
            // InitializeComponent can raise TextChanged and Click events while XAML builds the
            // controls. Holding drawing up during that call stops the guarded handlers from
            // running before tdc exists.
            this.drawing++;
            this.InitializeComponent();
            this.drawing--;
        }

        /// <summary>
        /// Constructor used by the main program. It chains to the parameterless constructor so the
        /// controls exist before fonts are applied. A failure here is reported in a message box,
        /// and the window is still constructed.
        /// </summary>
        public WpfQuickTables(Companion mainClassIn, ProjectDistinct pdMainIn, ProjectSettings psMainIn)
            : this()
        {
            try
            {
                this.pdMain = pdMainIn;
                this.Pdp = this.pdMain.Pdp;
                this.mainClass = mainClassIn;

                // Initialise the form and its controls

                this.psMain = psMainIn;

                // The general font is set for the whole window. The two list views then get the
                // list-view font and size, which replace the inherited values.
                this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
                this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);

                FontFamily listFamily = WpfHandleProjectSettings.GetFontFamilyListViewWpf(this.psMain);
                double listFontSize = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(this.psMain);

                this.RowsList.FontFamily = listFamily;
                this.RowsList.FontSize = listFontSize;
                this.ColsList.FontFamily = listFamily;
                this.ColsList.FontSize = listFontSize;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The collections are created and bound before MakeRowsList fills them. RowsfromMain needs
        /// QuickRows filled, because it can only select items already in the list.
        /// CheckHasWeightEntry has to run after the second tdc is built, because it writes the
        /// weight into that object.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs rea)
        {
            try
            {
                // No run has happened in this window yet, so there is no output to keep and the
                // Keep box stays hidden.
                this.strSetupJustRun = null;
                this.CheckBoxKeep.Visibility = Visibility.Hidden;

                // Set up the base TablesDetailsClassic for this session

                this.tdc = new TablesDetailsClassic();
                // Sos is given a Clone of SosDefaults, not the same reference. The spread options
                // dialog edits the table set's Tdg, which holds both.
                this.tdc.Tdg.OutputTXT = this.pdMain.Pdp.PreferTextTables;
                this.tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(this.psMain, this.pdMain.Pdp.ProjectDirectory, PurposeCLRun.QuickTables);
                this.tdc.Tdg.Sos = this.tdc.Tdg.SosDefaults.Clone();

                // Tell XAML wiring to use this object directly
                this.DataContext = this;

                // Initialise the two list views, QuickRows and QuickCols

                this.QuickRows = new ObservableCollection<Entry>();
                this.QuickCols = new ObservableCollection<Entry>();
                this.RowsList.ItemsSource = this.QuickRows;
                this.ColsList.ItemsSource = this.QuickCols;

                this.MakeRowsList();
                // Passing false pre-selects the rows that match the main-window selection, without
                // any message when nothing matches.
                this.RowsfromMain(false);
                this.MakeColsList();

                // A fresh TablesDetailsClassic replaces the one built above, this time carrying
                // the project name as creator and the Classic file type. The output and spread
                // option settings are therefore set again on this new object.
                this.tdc = new TablesDetailsClassic { StrCreatorProject = this.Pdp.ProjectName, Ftiut = FileTypeInUseTables.Classic };
                this.tdc.Tdg.OutputTXT = this.pdMain.Pdp.PreferTextTables;
                this.tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(this.psMain, this.pdMain.Pdp.ProjectDirectory, PurposeCLRun.QuickTables);
                this.tdc.Tdg.Sos = this.tdc.Tdg.SosDefaults.Clone();

                // Set the global formats from the panel, and the defaults from the project

                CodeHandleQTF.SetGlobalFormats(this.Pdp, this.tdc, this.Pdp.StrGlobalFormats);
                CodeHandleQTF.SetDefaultData(this.Pdp, this.tdc);

                // Add the weight entry if it exists

                this.CheckHasWeightEntry();
                this.UpdateStatus();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Closing cannot be cancelled here. Output of the last run is removed unless Keep is
        /// ticked, and the main window is then brought forward.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs cea)
        {
            // Clean up any earlier run
            this.DeleteLastOuput();

            // Bring the main window back to the front
            this.mainClass.BringToFront();
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            // Opens the help topic for this window. Handled stops the command from routing on to
            // parent elements.
            this.pdMain.Pdp.DoHelpCall("quick_tables");
            rea.Handled = true;
        }

        #region Click operations

        /// <summary>
        /// Opens the CSV options dialog modally on the same Tdg object that the run uses. Nothing
        /// is copied back afterwards, so any change must be made on that object by the dialog
        /// itself.
        /// </summary>
        private void ButtonCSVOptions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WpfCSVOptions fcso = new WpfCSVOptions(this.psMain, this.Pdp, PurposeCLRun.Tables, this.tdc.Tdg) { Owner = this };
                fcso.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ButtonSpreadOptions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WpfSpreadOptions fso = new WpfSpreadOptions(this.psMain, this.Pdp, PurposeCLRun.Tables, this.tdc.Tdg) { Owner = this };
                fso.ShowDialog();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Replaces the data file list, never appends to it. If the picker returns false, the
        /// previous list and label are left as they were. A null array gives an empty list, and the
        /// label then shows none selected.
        /// </summary>
        private void ButtonData_Click(object sender, RoutedEventArgs e)
        {
            string[] strRelativeData;

            // Get data files
            if (!CodeHandleQTF.GetDataFiles(this.Pdp, false, false, out strRelativeData))
            {
                return;
            }

            // Save the data file names
            this.tdc.Tdg.StrRelativeDataNames = new List<string>();
            if (strRelativeData != null)
            {
                for (int i = 0; i < strRelativeData.Length; i++)
                {
                    // Each chosen path is stored relative to the project, and that relative form
                    // is what UpdateStatus shows when only one file is chosen.
                    this.tdc.Tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(this.Pdp, strRelativeData[i]));
                }
            }

            this.UpdateStatus();
        }

        /// <summary>
        /// The order matters. CreateTables rebuilds TcList from the current selections, so the
        /// global check and the save see what is on screen now. GetQuickName reserves the file name
        /// only after the global check passes. RunTheTables runs only once the .qtf has been saved.
        /// </summary>
        private void ButtonRun_Click(object sender, RoutedEventArgs e)
        {
            this.CreateTables();

            if (!TablesFile.CheckGlobalBeforeRun(this.Pdp, this.tdc.Tdg))
            {
                return;
            }
            this.GetQuickName();

            if (!this.SaveTheQTF())
            {
                return;
            }
            this.RunTheTables();
        }

        #endregion Click operations

        #region Rows operations

        /// <summary>
        /// Any change in row selection recounts the tables, so the labels always match the lists.
        /// </summary>
        private void RowsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateStatus();
        }

        private void ButtonRowsClear_Click(object sender, RoutedEventArgs e)
        {
            this.RowsList.SelectedItems.Clear();
            this.UpdateStatus();
        }

        private void ButtonRowsMain_Click(object sender, RoutedEventArgs e)
        {
            this.RowsfromMain(true);
            this.UpdateStatus();
        }

        /// <summary>
        /// Row candidates are questions of the QandBlock type that have answers in the data and are
        /// not Info, plus visible grid questions whose names are not new-grid elements. The cursor
        /// is restored after the catch block, so it is reset even when an entry throws.
        /// </summary>
        private void MakeRowsList()
        {
            // Clear the list
            this.QuickRows.Clear();

            Cursor SaveCursor = Cursor;
            Cursor = Cursors.Wait;
            try
            {
                for (int i = 0; i < this.pdMain.Pdp.Entries.Count; i++)
                {
                    Entry entryNow = this.pdMain.Pdp.Entries[i];

                    if (entryNow.EntryType == EntryTypes.QandBlock)
                    {
                        // The cast expects each QandBlock entry to be a QuestionEntry. If it is
                        // not, the exception lands in the catch block below and QuickRows keeps
                        // only the entries added so far.
                        QuestionEntry qNow = (QuestionEntry)entryNow;

                        if (qNow.HasAnswerInData && qNow.AnswerType != AnswerType.Info)
                        {
                            this.QuickRows.Add(entryNow);
                        }
                    }
                    else if (entryNow.EntryType == EntryTypes.VisibleGridQuestion)
                    {
                        if (!CheckTablesClass.IsNewGridNameElement(entryNow.Name))
                        {
                            this.QuickRows.Add(entryNow);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            Cursor = SaveCursor;
        }

        /// <summary>
        /// The row selection is cleared before anything is matched, so a main window with nothing
        /// selected leaves no rows selected. Each entry from the main window is compared with ==
        /// against every QuickRows item, and entries that are not row candidates are ignored.
        /// </summary>
        private void RowsfromMain(bool messageIfNone)
        {
            // Get the items selected from main

            mainClass.SetSelectedList(messageIfNone, out this.elicSelected);

            // Clear selection
            this.RowsList.SelectedItems.Clear();

            if (this.elicSelected != null && this.elicSelected.Count > 0)
            {
                foreach (EntryListInfo eliNow in this.elicSelected)
                {
                    for (int i = 0; i < this.QuickRows.Count; i++)
                    {
                        if (eliNow.EntryGet == this.QuickRows[i])
                        {
                            this.RowsList.SelectedItems.Add(this.QuickRows[i]);
                        }
                    }
                }

                // The message appears only when the main window returned at least one entry and
                // none of them is a row candidate. For example, if three entries are selected in
                // main and two are candidates, two rows are selected and no message is shown.
                if (messageIfNone && this.RowsList.SelectedItems.Count == 0)
                {
                    MessageBox.Show(AllTexts.INF_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #endregion Rows operations

        #region Columns operations

        private void ColsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateStatus();
        }

        private void ButtonColsClear_Click(object sender, RoutedEventArgs e)
        {
            this.ColsList.SelectedItems.Clear();
            this.UpdateStatus();
        }

        private void ButtonColsMain_Click(object sender, RoutedEventArgs e)
        {
            this.ColsfromMain(true);
            this.UpdateStatus();
        }

        /// <summary>
        /// Column candidates are questions or variables that take their response from a list and
        /// whose names do not pass IsNewGridName. This test differs from the IsNewGridNameElement
        /// test used for rows, so the two lists can hold different grid entries.
        /// </summary>
        private void MakeColsList()
        {
            // Clear the list
            this.QuickCols.Clear();

            Cursor SaveCursor = Cursor;
            Cursor = Cursors.Wait;
            try
            {
                for (int i = 0; i < this.pdMain.Pdp.Entries.Count; i++)
                {
                    Entry entryNow = this.pdMain.Pdp.Entries[i];

                    if (entryNow.IsQuestionOrVariable && entryNow.HasResponseFromList && !CheckTablesClass.IsNewGridName(entryNow.Name))
                    {
                        this.QuickCols.Add(entryNow);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            Cursor = SaveCursor;
        }

        /// <summary>
        /// Works the same way as RowsfromMain, but against QuickCols and ColsList. It also
        /// overwrites elicSelected.
        /// </summary>
        private void ColsfromMain(bool messageIfNone)
        {
            // Get the items selected from main

            mainClass.SetSelectedList(messageIfNone, out this.elicSelected);

            // Clear selection
            this.ColsList.SelectedItems.Clear();

            if (this.elicSelected != null && this.elicSelected.Count > 0)
            {
                foreach (EntryListInfo eliNow in this.elicSelected)
                {
                    for (int i = 0; i < this.QuickCols.Count; i++)
                    {
                        if (eliNow.EntryGet == this.QuickCols[i])
                        {
                            this.ColsList.SelectedItems.Add(this.QuickCols[i]);
                        }
                    }
                }

                if (messageIfNone && this.ColsList.SelectedItems.Count == 0)
                {
                    MessageBox.Show(AllTexts.INF_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        #endregion Columns operations

        #region Filter operations

        /// <summary>
        /// Opens the overall filter dialog. The click is ignored while the code itself is setting
        /// controls.
        /// </summary>
        private void ButtonFilter_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing > 0)
            {
                return;
            }

            this.GetFilterOverallQ();
        }

        private void FilterDef_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.drawing > 0)
            {
                return;
            }

            // Every edit re-parses the filter. CheckFilterOKQ first clears the stored global
            // filter, so the stored filter always follows the current text.
            this.CheckFilterOKQ();
        }

        /// <summary>
        /// Runs the same checks as CheckFilterOKQ, but on a separate DefTestCollection. The stored
        /// global filter is not changed, and the log is shown only when the checks recorded
        /// something.
        /// </summary>
        private void ButtonFilterDef_Click(object sender, RoutedEventArgs e)
        {
            // Too difficult to work this out.
            if (this.FilterDef.Text.Length == 1 && this.FilterDef.Text.ToUpper(CultureInfo.CurrentCulture).IndexOfAny(new char[] { 'T', 'F', 'R' }) >= 0)
            {
                MessageBox.Show(AllTexts.ERR_Logic_TableTFR, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            EntryLog elFilter = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);

            DefTestCollection dtcFilter = new DefTestCollection(this.FilterDef.Text);
            // The reference, order and tidy checks run only if the syntax check produced at least
            // one test. Each check is given one past the project's entry count as its position
            // argument.
            CheckFilterClass.CheckBuildFilterSyntax(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, dtcFilter);

            if (dtcFilter.Count > 0)
            {
                CheckFilterClass.CheckBuildFilterRefs(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, dtcFilter, this.Pdp);
                CheckFilterClass.CheckBuildFilterOrder(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, false, dtcFilter);
                CheckFilterClass.CheckBuildFilterTidy(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, dtcFilter);
            }

            if (elFilter.HasContents)
            {
                Window wf = new WpfLog(this.Pdp, this.psMain, elFilter, null) { Owner = this };
                wf.ShowDialog();
            }
        }

        /// <summary>
        /// This handler has no drawing guard, so text written by code also lands in
        /// StrGlobalFilterText, including the square brackets added around it. SaveTheQTF uses
        /// FilterText as the title of every table.
        /// </summary>
        private void FilterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Just describes it
            this.tdc.Tdg.StrGlobalFilterText = this.FilterText.Text;
        }

        /// <summary>
        /// The dialog is pre-filled from the current global filter, or from an empty collection
        /// when there is none. If it is cancelled, nothing changes. If it is accepted, the filter
        /// is written back to the text boxes and to tdc.
        /// </summary>
        private void GetFilterOverallQ()
        {
            FormEntryUpdate.EntryUpdateInfo euib = new FormEntryUpdate.EntryUpdateInfo();
            euib.euib.FilterIsGlobal = true;
            euib.euib.StrNameForEntry = AllTexts.CON_Filter_Overall;
            euib.formOwner = null;

            if (this.tdc.Tdg.DtcGlobalFilter != null)
            {
                euib.euib.Dtc = this.tdc.Tdg.DtcGlobalFilter;

                // StrGlobalFilterText can hold the text with or without surrounding square
                // brackets, depending on which path wrote it last. Brackets are removed before the
                // text goes to the dialog. For example, "[abc]" becomes "abc", while "[" alone or
                // "ab]" stays as it is.
                string strNow = this.tdc.Tdg.StrGlobalFilterText;

                if (strNow != null)
                {
                    int iNow = strNow.Length;

                    if (iNow >= 2 && strNow[0] == '[' && strNow[iNow - 1] == ']')
                    {
                        strNow = strNow.Substring(1, iNow - 2);
                    }
                }

                euib.euib.DefinitionText = strNow;
            }
            else
            {
                euib.euib.Dtc = new DefTestCollection();
                euib.euib.DefinitionText = "";
            }

            WpfFilterDefinition ffd = new WpfFilterDefinition(this.psMain, null, this.Pdp, euib) { Owner = this };
            ffd.ShowDialog();
            if (!ffd.DialogResult.GetValueOrDefault())
            {
                return;
            }

            // FilterDef is written under drawing, so CheckFilterOKQ does not re-parse the
            // collection just returned. FilterText still reaches its handler, because that handler
            // has no guard.
            this.drawing++;
            this.FilterDef.Text = euib.euib.Dtc.ToStringQDF();
            if (string.IsNullOrWhiteSpace(euib.euib.DefinitionText))
            {
                this.FilterText.Text = "";
            }
            else
            {
                this.FilterText.Text = "[" + euib.euib.DefinitionText + "]";
            }

            this.drawing--;

            // Save into tdc

            this.tdc.Tdg.DtcGlobalFilter = euib.euib.Dtc;
            // This is set after the FilterText write, so the bracketed copy made by
            // FilterText_TextChanged is replaced by the plain definition text.
            this.tdc.Tdg.StrGlobalFilterText = euib.euib.DefinitionText;
        }

        /// <summary>
        /// Checks current filter definition
        /// </summary>
        /// <returns>True if OK</returns>
        private bool CheckFilterOKQ()
        {
            // The stored filter is reset first. This way the early returns for empty or
            // one-character text leave no filter from an earlier edit.
            this.tdc.Tdg.DtcGlobalFilter = null;
            this.tdc.Tdg.StrGlobalFilterText = "";

            string strDefinitionNow = this.FilterDef.Text;

            EntryLog elFilter = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);

            try
            {
                // Blank text means no filter. This counts as valid, so the status image is removed
                // and the log button is disabled.
                if (string.IsNullOrWhiteSpace(strDefinitionNow))
                {
                    this.ButtonFilterDefImage.Source = null;
                    this.ButtonFilterDef.IsEnabled = false;
                    return true;
                }

                // Any text that trims to a single character is marked faulty without parsing. For
                // example, " x " is faulty, while "xy" goes on to the checks.
                if (strDefinitionNow.Trim().Length == 1)
                {
                    this.ButtonFilterDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionFaulty");
                    this.ButtonFilterDef.IsEnabled = true;
                    return false;
                }

                // The collection is stored in tdc before it is checked. If the checks fail, the
                // faulty collection stays in DtcGlobalFilter and StrGlobalFilterText stays empty.
                this.tdc.Tdg.DtcGlobalFilter = new DefTestCollection(strDefinitionNow);

                CheckFilterClass.CheckBuildFilterSyntax(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, this.tdc.Tdg.DtcGlobalFilter);

                if (this.tdc.Tdg.DtcGlobalFilter.Count > 0)
                {
                    CheckFilterClass.CheckBuildFilterRefs(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, this.tdc.Tdg.DtcGlobalFilter, this.Pdp);
                    CheckFilterClass.CheckBuildFilterOrder(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, false, this.tdc.Tdg.DtcGlobalFilter);
                    CheckFilterClass.CheckBuildFilterTidy(elFilter, this.Pdp, "", this.Pdp.Entries.Count + 1, this.tdc.Tdg.DtcGlobalFilter);
                }

                // Only a DefOK status counts as valid. The log button is then disabled, and
                // FilterText shows the readable form in brackets. That write still reaches
                // FilterText_TextChanged, which copies it into StrGlobalFilterText.
                if (this.tdc.Tdg.DtcGlobalFilter.DefinitionStatus == DefStatus.DefOK)
                {
                    this.ButtonFilterDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionOK");
                    this.ButtonFilterDef.IsEnabled = false;
                    this.drawing++;
                    this.FilterText.Text = "[" + this.Pdp.TestDefinitionToText(this.tdc.Tdg.DtcGlobalFilter) + "]";
                    this.drawing--;
                    return true;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Reached when the checks fail or an exception is caught. The log button is enabled so
            // that ButtonFilterDef_Click can show what went wrong.
            this.ButtonFilterDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionFaulty");
            this.ButtonFilterDef.IsEnabled = true;
            return false;
        }

        #endregion Filter operations

        #region Formats operations

        private void ButtonFormats_Click(object sender, RoutedEventArgs e)
        {
            this.GetFormatsOverallQ();
        }

        /// <summary>
        /// The formats are rechecked on each edit unless code is writing the text.
        /// </summary>
        private void TextFormats_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.drawing > 0)
            {
                return;
            }

            this.CheckFormatsOverallQ(out _);
        }

        /// <summary>
        /// Re-runs the format check on the current text. The log window opens only if the check
        /// fails.
        /// </summary>
        private void ButtonFormatsDef_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckFormatsOverallQ(out EntryLog elOutput))
            {
                Window wf = new WpfLog(this.Pdp, this.psMain, elOutput, null) { Owner = this };
                wf.ShowDialog();
            }
        }

        /// <summary>
        /// A new empty list is created on the first use so the dialog has an object to fill. If the
        /// dialog is cancelled, that first-time list is set back to null. The project defaults are
        /// copied into FiDefaultsForTables before each dialog.
        /// </summary>
        private void GetFormatsOverallQ()
        {
            bool fsFirstTime = false;
            if (this.tdc.Tdg.FsListGlobal == null)
            {
                // May as well create it now
                this.tdc.Tdg.FsListGlobal = new FormatSettingList();
                fsFirstTime = true;
            }

            // Copy the formats stored in the project to the copy used here
            this.Pdp.FiDefaultsForTables = HandleFormats.CopyFormatArray(this.Pdp.FiDefaults);

            WpfFormats ffo = new WpfFormats(this.psMain, this.Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.Global, this.tdc.Tdg.FsListGlobal) { Owner = this };
            ffo.ShowDialog();
            if (!ffo.DialogResult.GetValueOrDefault())
            {
                if (fsFirstTime)
                {
                    // Scrub that one
                    this.tdc.Tdg.FsListGlobal = null;
                }

                return;
            }

            // See if any have been added

            if (this.tdc.Tdg.FsListGlobal.Count == 0)
            {
                this.TextFormats.Text = "";
            }
            else
            {
                this.TextFormats.Text = this.tdc.Tdg.FsListGlobal.ToString();
            }
        }

        /// <summary>
        /// The log is created on every call, so callers always get a non-null log. Blank text
        /// clears the global formats and returns true. Any other text is rebuilt into a new list
        /// and checked, and the result depends on its FormatStatus. If an exception is caught, the
        /// method returns false, and the log may hold no entries.
        /// </summary>
        private bool CheckFormatsOverallQ(out EntryLog elFormats)
        {
            elFormats = new EntryLog(AllTexts.INF_Global_Formats, null);

            try
            {
                if (string.IsNullOrWhiteSpace(this.TextFormats.Text))
                {
                    this.tdc.Tdg.FsListGlobal = null;
                    this.ButtonFormatsDefImage.Source = null;
                    return true;
                }

                // Build to check
                this.tdc.Tdg.FsListGlobal = new FormatSettingList(this.TextFormats.Text);

                CheckTablesClass.CheckFormats(elFormats, this.Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.Global, 0, this.tdc.Tdg.FsListGlobal);

                if (this.tdc.Tdg.FsListGlobal.FormatStatus == DefStatus.DefOK)
                {
                    this.ButtonFormatsDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionOK");
                    return true;
                }

                this.ButtonFormatsDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionFaulty");
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        #endregion Formats operations

        #region Weight operations

        private void ButtonWeight_Click(object sender, RoutedEventArgs e)
        {
            this.GetRespondentWeightQ();
        }

        /// <summary>
        /// If a weight entry is already known, the click only toggles Unweighted. Turning it on
        /// re-checks the text and shows the log when the check fails, while Unweighted stays false.
        /// If no weight entry is known, the chooser opens, and if it is cancelled the box keeps the
        /// state the click gave it.
        /// </summary>
        private void CheckBoxUseWeight_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing > 0)
            {
                return;
            }

            if (this.tdc.Tdg.EntryGlobalWeight != null)
            {
                // No need to pick the button, it's ready

                if (this.CheckBoxUseWeight.IsChecked.GetValueOrDefault())
                {
                    this.tdc.Tdg.Unweighted = false;

                    // Turning it on
                    if (!this.CheckRespondentWeightQ(out EntryLog elWeight))
                    {
                        Window wf = new WpfLog(this.Pdp, this.psMain, elWeight, null) { Owner = this };
                        wf.ShowDialog();
                        return;
                    }
                }
                else
                {
                    this.tdc.Tdg.Unweighted = true;
                    this.ButtonWeightDefImage.Source = null;
                }

                return;
            }

            // Need to pick weight choice now
            this.GetRespondentWeightQ();
        }

        /// <summary>
        /// After a successful check, the tick box follows the result. A valid numeric name ticks it
        /// and sets Unweighted to false. An empty text unticks it and sets Unweighted to true. A
        /// failed check leaves both as they were.
        /// </summary>
        private void TextRespondentWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.drawing > 0)
            {
                return;
            }

            if (this.CheckRespondentWeightQ(out _))
            {
                this.drawing++;
                this.CheckBoxUseWeight.IsChecked = this.tdc.Tdg.EntryGlobalWeight != null;
                this.tdc.Tdg.Unweighted = this.CheckBoxUseWeight.IsChecked == false;
                this.drawing--;
            }
        }

        private void ButtonWeightDef_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRespondentWeightQ(out EntryLog elWeight))
            {
                Window wf = new WpfLog(this.Pdp, this.psMain, elWeight, null) { Owner = this };
                wf.ShowDialog();
            }
        }

        /// <summary>
        /// The chooser is limited to integer and float entries and pre-selects the current weight
        /// name. The chosen name is written under drawing so the text handler skips its check. The
        /// check is then run once here, and the tick box is synced to the result.
        /// </summary>
        private void GetRespondentWeightQ()
        {
            // Start by checking that the original textbox Text can be assigned as a named Entry

            WpfEntryChoose.EntryChooseTypes typeIn = WpfEntryChoose.EntryChooseTypes.IntegerOrFloat;
            string strCheck = this.tdc.Tdg.StrGlobalWeightName;

            WpfEntryChoose ec = new WpfEntryChoose(this.psMain, this.Pdp, typeIn, 0, strCheck, null)
            {
                Owner = GetWindow(this)
            };

            bool? bResult = ec.ShowDialog();

            if (!bResult.GetValueOrDefault())
            {
                return;
            }

            this.drawing++;

            try
            {
                // Throws if the chooser closed with nothing selected. The catch block below
                // reports it, and drawing is still lowered after the catch.
                ListViewEntryChooseData lvEntryChoose = (ListViewEntryChooseData)ec.listViewEntryChoose.SelectedItems[0];

                this.TextRespondentWeight.Text = lvEntryChoose.Entry_Name;

                if (this.CheckRespondentWeightQ(out _))
                {
                    this.CheckBoxUseWeight.IsChecked = this.tdc.Tdg.EntryGlobalWeight != null;
                    this.tdc.Tdg.Unweighted = this.CheckBoxUseWeight.IsChecked == false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            this.drawing--;
        }

        /// <summary>
        /// Blank text clears the weight and returns true. A numeric or integer entry with that name
        /// is stored and returns true. Any other entry records a response-type fault, and an
        /// unknown name records a missing-entry fault. On either failure, the previously stored
        /// weight entry is left unchanged.
        /// </summary>
        private bool CheckRespondentWeightQ(out EntryLog elWeight)
        {
            elWeight = new EntryLog(AllTexts.INF_Global_Weight, null);

            try
            {
                if (string.IsNullOrWhiteSpace(this.TextRespondentWeight.Text))
                {
                    this.tdc.Tdg.StrGlobalWeightName = "";
                    this.tdc.Tdg.EntryGlobalWeight = null;
                    this.ButtonWeightDefImage.Source = null;
                    return true;
                }

                // The lookup uses the text exactly as typed, with no trimming.
                Entry entryFound = this.Pdp.Entries.GetEntry(this.TextRespondentWeight.Text);

                if (entryFound != null)
                {
                    // Its all systems go from here, says it exists
                    if (entryFound.AnswerType == AnswerType.Numeric || entryFound.AnswerType == AnswerType.Integer)
                    {
                        // Numeric or integer variable
                        this.tdc.Tdg.StrGlobalWeightName = entryFound.Name;
                        this.tdc.Tdg.EntryGlobalWeight = entryFound;
                        this.ButtonWeightDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionOK");
                        return true;
                    }
                    else
                    {
                        // has been found, but it's not a variable
                        elWeight.AddFault(this.TextRespondentWeight.Text, AllTexts.ERR_Entry_ResponseType);
                        this.ButtonWeightDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionFaulty");
                        return false;
                    }
                }

                // Entry not found
                elWeight.AddFault(this.TextRespondentWeight.Text, AllTexts.ERR_Entry_Missing);
                this.ButtonWeightDefImage.Source = (BitmapImage)this.FindResource("ImageDefinitionFaulty");
                return false;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// On load, an entry named CON_Weight_Name is taken as the weight: it is ticked and its
        /// name is shown. When there is no such entry, the box is unticked and the text cleared.
        /// All writes happen under drawing, so the weight handlers do not re-check. Unweighted is
        /// set only in the found branch.
        /// </summary>
        private void CheckHasWeightEntry()
        {
            this.drawing++;
            try
            {
                Entry entryFound = this.Pdp.Entries.GetEntry(AllTexts.CON_Weight_Name);
                if (entryFound != null)
                {
                    // We have it ready
                    this.tdc.Tdg.EntryGlobalWeight = entryFound;
                    this.tdc.Tdg.StrGlobalWeightName = entryFound.Name;
                    this.tdc.Tdg.Unweighted = false;
                    this.CheckBoxUseWeight.IsChecked = true;
                    this.TextRespondentWeight.Text = entryFound.Name;
                }
                else
                {
                    // None found
                    this.CheckBoxUseWeight.IsChecked = false;
                    this.TextRespondentWeight.Text = "";
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            this.drawing--;
        }

        #endregion Weight operations

        #region Quantity operations

        /// <summary>
        /// The chooser pre-selects the current text unless that text is blank or equal to
        /// INF_List_Varies. Quantity_TextChanged has no drawing guard, so writing the chosen name
        /// still runs QuickQuantityOK, which looks the name up again and sets entryQuantity from
        /// that lookup.
        /// </summary>
        private void ButtonQuantity_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing > 0)
            {
                return;
            }

            WpfEntryChoose.EntryChooseTypes typeIn = WpfEntryChoose.EntryChooseTypes.IntegerOrFloat;
            string strCheck = null;

            if (!string.IsNullOrWhiteSpace(this.Quantity.Text) && string.Compare(this.Quantity.Text, AllTexts.INF_List_Varies) != 0)
            {
                strCheck = this.Quantity.Text;
            }

            WpfEntryChoose ec = new WpfEntryChoose(this.psMain, this.Pdp, typeIn, 0, strCheck, null)
            {
                Owner = GetWindow(this)
            };

            bool? bResult = ec.ShowDialog();

            if (!bResult.GetValueOrDefault())
            {
                return;
            }

            ListViewEntryChooseData lvEntryChoose = (ListViewEntryChooseData)ec.listViewEntryChoose.SelectedItems[0];

            this.entryQuantity = lvEntryChoose.Entry;

            this.drawing++;
            this.Quantity.Text = this.entryQuantity.Name;
            this.drawing--;
        }

        private void Quantity_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.QuickQuantityOK();
        }

        /// <summary>
        /// Blank text means no quantity. A name that FindEntry resolves to an entry with a value
        /// response is accepted. Any other text is marked faulty, its check button is enabled, and
        /// entryQuantity is cleared, so CreateTables sets no EntryWeight.
        /// </summary>
        private void QuickQuantityOK()
        {
            string strNow = this.Quantity.Text;
            if (string.IsNullOrWhiteSpace(strNow))
            {
                this.ButtonQuantityCheckImage.Source = null;
                this.ButtonQuantityCheck.IsEnabled = false;
                this.entryQuantity = null;
                return;
            }

            // Check that the name is known
            Entry entryCheck = this.Pdp.FindEntry(strNow);

            if (entryCheck != null && entryCheck.HasResponseAsValue)
            {
                this.ButtonQuantityCheckImage.Source = (BitmapImage)this.FindResource("ImageDefinitionOK");
                this.ButtonQuantityCheck.IsEnabled = false;
                this.entryQuantity = entryCheck;
                return;
            }

            this.ButtonQuantityCheckImage.Source = (BitmapImage)this.FindResource("ImageDefinitionFaulty");
            this.ButtonQuantityCheck.IsEnabled = true;
            this.entryQuantity = null;
        }

        #endregion Quantity operations

        /// <summary>
        /// Refreshes the row, column, data-file and table-count labels. Each label turns bold when
        /// its count is zero. The table count follows the same cases as CreateTables, so the number
        /// shown matches what a run would build.
        /// </summary>
        private void UpdateStatus()
        {
            try
            {
                // Rows
                int iRow = this.RowsList.SelectedItems.Count;

                if (iRow == 0)
                {
                    this.LabelRowsSelected.Content = AllTexts.INF_Selected_None;
                    this.LabelRowsSelected.FontWeight = FontWeights.Bold;
                }
                else
                {
                    this.LabelRowsSelected.Content = iRow + " " + AllTexts.INF_List_Selected;
                    this.LabelRowsSelected.FontWeight = FontWeights.Normal;
                }

                // Columns
                int iCol = this.ColsList.SelectedItems.Count;

                if (iCol == 0)
                {
                    this.LabelColsSelected.Content = AllTexts.INF_Selected_None;
                    this.LabelColsSelected.FontWeight = FontWeights.Bold;
                }
                else
                {
                    this.LabelColsSelected.Content = iCol + " " + AllTexts.INF_List_Selected;
                    this.LabelColsSelected.FontWeight = FontWeights.Normal;
                }

                // Filedata
                int iFiles = this.tdc.Tdg.StrRelativeDataNames.Count;

                if (iFiles == 0)
                {
                    this.LabelDataFiles.Content = AllTexts.INF_Selected_None;
                    this.LabelDataFiles.FontWeight = FontWeights.Bold;
                }
                else if (iFiles == 1)
                {
                    this.LabelDataFiles.Content = this.tdc.Tdg.StrRelativeDataNames[0];
                    this.LabelDataFiles.FontWeight = FontWeights.Normal;
                }
                else
                {
                    this.LabelDataFiles.Content = this.tdc.Tdg.StrRelativeDataNames.Count + " " + AllTexts.INF_List_Selected;
                    this.LabelDataFiles.FontWeight = FontWeights.Normal;
                }

                int iNum = 0;

                // With both lists in use, each row that passes IsNewGridNameText adds one table,
                // and every other row adds one table per selected column. For example, three rows
                // (one of them a new-grid row) and four columns give 1 + 4 + 4 = 9 tables. With
                // only one list in use, its selection count is the total.
                if (this.RowsList.SelectedItems.Count > 0 && this.ColsList.SelectedItems.Count > 0)
                {
                    foreach (Entry entryNow in this.RowsList.SelectedItems)
                    {
                        if (CheckTablesClass.IsNewGridNameText(entryNow.Name))
                        {
                            iNum++;
                        }
                        else
                        {
                            iNum += this.ColsList.SelectedItems.Count;
                        }
                    }
                }
                else if (this.RowsList.SelectedItems.Count > 0)
                {
                    iNum += this.RowsList.SelectedItems.Count;
                }
                else if (this.ColsList.SelectedItems.Count > 0)
                {
                    iNum += this.ColsList.SelectedItems.Count;
                }

                if (iNum == 0)
                {
                    this.LabelTablesCount.Content = AllTexts.INF_Selected_None;
                    this.LabelTablesCount.FontWeight = FontWeights.Bold;
                }
                else
                {
                    this.LabelTablesCount.Content = iNum + " " + AllTexts.INF_Tables_Run;
                    this.LabelTablesCount.FontWeight = FontWeights.Normal;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// DeleteAll is set on the spread options and TcList is emptied, so each run starts from
        /// the current selections only. Tables are named "1", "2" and so on in the order they are
        /// added, with each name taken from the list count. For example, rows A and B with columns
        /// X and Y give 1 A×X, 2 A×Y, 3 B×X, 4 B×Y.
        /// </summary>
        private void CreateTables()
        {
            // Spreadsheet will remove old worksheet and add this new one
            this.tdc.Tdg.Sos.DeleteAll = true;
            this.tdc.TcList.Clear();

            try
            {
                if (this.RowsList.SelectedItems.Count > 0 && this.ColsList.SelectedItems.Count > 0)
                {
                    foreach (Entry entryRow in this.RowsList.SelectedItems)
                    {
                        if (CheckTablesClass.IsNewGridNameText(entryRow.Name))
                        {
                            // Rows that pass IsNewGridNameText give one Morecols table and ignore
                            // the selected columns. The column name is the fixed prefix followed
                            // by the row name from its seventh character on. A row name shorter
                            // than six characters makes Substring throw, and the catch block below
                            // reports it.
                            TableClassic tcNow = new TableClassic(TableClassicType.Morecols) { EntryRow = entryRow, StrRowName = entryRow.Name, StrColName = "VGRIDE" + entryRow.Name.Substring(6) };
                            tcNow.StrName = (this.tdc.TcList.Count + 1).ToString();
                            TableClassic tc = tcNow;
                            if (this.entryQuantity != null)
                            {
                                tc.EntryWeight = this.entryQuantity;
                            }

                            this.tdc.TcList.Add(tc);
                        }
                        else
                        {
                            foreach (Entry entryCol in this.ColsList.SelectedItems)
                            {
                                TableClassic tcNow = new TableClassic(TableClassicType.Standard) { EntryRow = entryRow, StrRowName = entryRow.Name, EntryCol = entryCol, StrColName = entryCol.Name };
                                tcNow.StrName = (this.tdc.TcList.Count + 1).ToString();
                                TableClassic tc = tcNow;
                                // Rows that take values or text as responses get a MaxRows of 100.
                                // Rows that take a list response keep the default of TableClassic.
                                if (entryRow.HasResponseAsValue || entryRow.HasResponseAsText)
                                {
                                    // A range, which to allow
                                    tc.MaxRows = 100;
                                }

                                if (this.entryQuantity != null)
                                {
                                    tc.EntryWeight = this.entryQuantity;
                                }

                                this.tdc.TcList.Add(tc);
                            }
                        }
                    }
                }
                else if (this.RowsList.SelectedItems.Count > 0)
                {
                    foreach (Entry entryRow in this.RowsList.SelectedItems)
                    {
                        if (CheckTablesClass.IsNewGridNameText(entryRow.Name))
                        {
                            TableClassic tcNow = new TableClassic(TableClassicType.Morecols) { EntryRow = entryRow, StrRowName = entryRow.Name, StrColName = "VGRIDE" + entryRow.Name.Substring(6) };
                            tcNow.StrName = (this.tdc.TcList.Count + 1).ToString();
                            TableClassic tc = tcNow;
                            if (this.entryQuantity != null)
                            {
                                tc.EntryWeight = this.entryQuantity;
                            }

                            this.tdc.TcList.Add(tc);
                        }
                        else
                        {
                            // With no columns selected, a standard table gets only the row entry
                            // and leaves EntryCol unset.
                            TableClassic tcNow = new TableClassic(TableClassicType.Standard) { EntryRow = entryRow, StrRowName = entryRow.Name };
                            tcNow.StrName = (this.tdc.TcList.Count + 1).ToString();
                            TableClassic tc = tcNow;
                            if (entryRow.HasResponseAsValue || entryRow.HasResponseAsText)
                            {
                                // A range, which to allow
                                tc.MaxRows = 100;
                            }

                            if (this.entryQuantity != null)
                            {
                                tc.EntryWeight = this.entryQuantity;
                            }

                            this.tdc.TcList.Add(tc);
                        }
                    }
                }
                else if (this.ColsList.SelectedItems.Count > 0)
                {
                    foreach (Entry entryCol in this.ColsList.SelectedItems)
                    {
                        // With no rows selected, each column gives a standard table with no row
                        // entry, and MaxRows is never set.
                        TableClassic tcNow = new TableClassic(TableClassicType.Standard) { EntryCol = entryCol, StrColName = entryCol.Name };
                        tcNow.StrName = (this.tdc.TcList.Count + 1).ToString();
                        TableClassic tc = tcNow;
                        if (this.entryQuantity != null)
                        {
                            tc.EntryWeight = this.entryQuantity;
                        }

                        this.tdc.TcList.Add(tc);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Picks the next free file number in the project folder. Names shorter than the 10
        /// characters of "Quick_FFFF", or whose four characters after the prefix do not parse as an
        /// integer, are skipped. For example, Quick_0007.qtf and Quick_0012.stpx give 13, and the
        /// new file is Quick_0013.qtf.
        /// </summary>
        private void GetQuickName()
        {
            // create the name where qtf should run
            string[] strFiles = Directory.GetFiles(this.Pdp.ProjectDirectory, "Quick_*");

            int intHigh = 0;
            foreach (string strNow in strFiles)
            {
                string strFile = Path.GetFileName(strNow);

                if (strFile.Length >= "Quick_FFFF".Length)
                {
                    if (int.TryParse(strFile.Substring(6, 4), out int iNow) && iNow > intHigh)
                    {
                        intHigh = iNow;
                    }
                }
            }

            // One higher
            intHigh++;

            // Past 8999, a warning is shown but the number is still used. Past 9999, the number
            // wraps to 0, giving Quick_0000.qtf.
            if (intHigh > 8999)
            {
                MessageBox.Show("You need to clear out all Quick_9* files", AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            if (intHigh > 9999)
            {
                intHigh = 0;
            }

            this.tdc.StrFullPath = Path.Combine(this.Pdp.ProjectDirectory, "Quick_" + intHigh.ToString("0000") + ".qtf");

            // Create it to prevent two quick runs grabbing same one
            File.Create(this.tdc.StrFullPath).Close();

            this.tdc.DtLastChangedQTF = File.GetLastWriteTimeUtc(this.tdc.StrFullPath);
        }

        /// <summary>
        /// Returns false with a message when no tables were built, and false when the
        /// classic-tables check or the save fails. On success, the changed flag is cleared.
        /// </summary>
        private bool SaveTheQTF()
        {
            // Check something to be saved!
            if (this.tdc.TcList.Count == 0)
            {
                MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            // In classic tables, the title must correspond to internalfilter name.
            // However Quick Tables includes the whole filter on the title.

            foreach (TableClassic tc in this.tdc.TcList)
            {
                // The title of every table is reset and then set to the displayed filter text,
                // which includes its square brackets. With no filter, titles are empty.
                tc.StrTitle = "";
                if (!string.IsNullOrWhiteSpace(this.FilterText.Text))
                {
                    tc.StrTitle = this.FilterText.Text;
                }
            }

            // Overall check
            if (!TablesFile.CheckClassicTables(this, this.Pdp, this.psMain, false, this.tdc))
            {
                return false;
            }

            // StrFullPath is already a full path from GetQuickName. Path.Combine returns a rooted
            // second argument unchanged, so the path stays the same here.
            this.tdc.StrFullPath = Path.Combine(this.Pdp.ProjectDirectory, this.tdc.StrFullPath);

            if (!CodeHandleQTF.NowSaveQTF(this, this.psMain, this.pdMain.Pdp, PurposeCLRun.Tables, this.tdc))
            {
                return false;
            }

            this.tdc.HasBeenChanged = false;

            return true;
        }

        /// <summary>
        /// The run has two phases. First the .stpx script is generated and preprocessed. If
        /// preprocessing fails, the log file is opened and the method returns. If it succeeds, the
        /// path switches to the .stpn file, which is what gets run. A non-empty save log stops the
        /// run before the second phase. Each phase restores the cursor in its finally block,
        /// including on the early return.
        /// </summary>
        private void RunTheTables()
        {
            string whatClipFile = System.IO.Path.ChangeExtension(this.tdc.StrFullPath, ".stpx");

            // Create that STP, using the full tdc, then produce a run file, then run it, and show the results

            EntryLog elSaveSTP = new EntryLog(AllTexts.INF_Log_Save, whatClipFile);
            Cursor cursOld = this.Cursor;
            this.Cursor = Cursors.Wait;
            try
            {
                // Output of the previous run is removed before a new one starts, unless Keep is
                // ticked.
                this.DeleteLastOuput();

                CreateSTP.SaveScriptAsString(
                    elSaveSTP, 
                    whatClipFile, 
                    this.pdMain.Pdp, 
                    PurposeCLRun.QuickTables, 
                    this.tdc, 
                    out string strWholeScript);

                CLDetails cld = new CLDetails
                { 
                    Pdp = this.pdMain.Pdp,
                    Tdc = this.tdc, 
                    StrScriptFullName = whatClipFile, 
                    StrWholeScript = strWholeScript 
                    }; 

                // The Unicode flag follows the project's file type. For other types, the default
                // is kept.
                if (this.Pdp.ftiu == FileTypeInUse.Unicode)
                {
                    cld.IsUnicode = true;
                }

                PP_Main.PP_Initialise(cld, false);

                if (!PP_Main.PP_NoCompile(cld))
                {
                    // Next must be defined
                    if (File.Exists(cld.StrLogFullName))
                    {
                        // The log path is put in quotes so the process start gets a path with
                        // spaces as a single name.
                        Process p0 = new Process { StartInfo = { FileName = "\"" + cld.StrLogFullName + "\"" } };
                        p0.Start();
                    }

                    this.Cursor = cursOld;
                    return;
                }

                whatClipFile = Path.ChangeExtension(whatClipFile, ".stpn");
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.Cursor = cursOld;
            }

            if (elSaveSTP.HasContents)
            {
                Window wf = new WpfLog(this.Pdp, this.psMain, elSaveSTP, null) { Owner = this };
                wf.ShowDialog();
                return;
            }

            cursOld = this.Cursor;
            this.Cursor = Cursors.Wait;
            try
            {
                CodeRunCL frc = new CodeRunCL();
                CLRunDetails clrdOut = default(CLRunDetails);

                frc.NowRunCL(this.mainClass, this.psMain, this, this.pdMain.Pdp, PurposeCLRun.QuickTables, whatClipFile, this.tdc, null, ref clrdOut);

                // The script that was run is recorded so DeleteLastOuput can find its output. The
                // Keep box appears only once a run has happened.
                this.strSetupJustRun = whatClipFile;
                this.CheckBoxKeep.Visibility = Visibility.Visible;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.Cursor = cursOld;
            }
        }

        /// <summary>
        /// Unless Keep is ticked, deletes the output files named after the last script with its
        /// extension removed. For example, Quick_0013.stpn gives "Quick_0013 Tables.xlsx", always
        /// tried, and "Quick_0013 Tables.txt", tried only when text tables are preferred. A failed
        /// delete is ignored, so a file that is open elsewhere does not stop a run or the close.
        /// </summary>
        private void DeleteLastOuput()
        {
            try
            {
                if (!this.CheckBoxKeep.IsChecked.GetValueOrDefault() && !string.IsNullOrWhiteSpace(this.strSetupJustRun))
                {
                    // Try to delete last lot
                    string strExt = Path.GetExtension(this.strSetupJustRun);

                    string strJustRun = this.strSetupJustRun.Substring(0, this.strSetupJustRun.Length - strExt.Length);

                    // Need to remove
                    if (this.Pdp.PreferTextTables)
                    {
                        string strTxt = strJustRun + " Tables.txt";
                        if (File.Exists(strTxt))
                        {
                            try
                            {
                                File.Delete(strTxt);
                            }
                            catch
                            {
                            }
                        }
                    }

                    string strOut = strJustRun + " Tables.xlsx";
                    if (File.Exists(strOut))
                    {
                        try
                        {
                            File.Delete(strOut);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the filter dialog for a new, numbered filter owned by the main window. When an
        /// entry is given, its name fills the first test. If the dialog is cancelled, the number is
        /// given back and false is returned. If it is accepted, a FilterEntry is built from the
        /// dialog's name, tests and text, and wrapped in EntryDataFigures with -1.
        /// </summary>
        private bool GetNewFilterDef(FilterOrDistinction fod, Entry entryToUse)
        {
            try
            {
                FormEntryUpdate.EntryUpdateInfo euibNow = new FormEntryUpdate.EntryUpdateInfo();
                this.filtersAdded++;
                euibNow.euib.StrNameForEntry = AllTexts.CON_Filter_Added + this.filtersAdded;
                DefTestCollection dtc = new DefTestCollection();
                euibNow.formOwner = this.mainClass;
                euibNow.euib.Dtc = dtc;
                euibNow.euib.DefinitionText = "";
                if (entryToUse != null)
                {
                    euibNow.euib.StrNameForFirstTest = entryToUse.Name;
                }

                WpfFilterDefinition ffd = new WpfFilterDefinition(this.psMain, this.pdMain, this.Pdp, euibNow) { Owner = this };
                ffd.ShowDialog();
                if (!ffd.DialogResult.GetValueOrDefault())
                {
                    this.filtersAdded--;
                    return false;
                }

                FilterEntry filterNew = new FilterEntry { Name = euibNow.euib.StrNameForEntry, dtc = euibNow.euib.Dtc, Text = euibNow.euib.DefinitionText };

                EntryDataFigures edfNew = new EntryDataFigures(filterNew, -1);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the filter dialog on an existing filter's tests and text. A filter with a positive
        /// ColumnInData is given a new numbered name, and any other filter keeps its own name. If
        /// the dialog is cancelled, a number taken here is given back. If the entry is not a
        /// FilterEntry, the cast throws and the catch block returns false.
        /// </summary>
        private bool UpdateFilterDef(EntryDataFigures edfFilter, FilterOrDistinction fod)
        {
            try
            {
                FormEntryUpdate.EntryUpdateInfo euibNow = new FormEntryUpdate.EntryUpdateInfo { formOwner = this.mainClass };

                FilterEntry filterNow = (FilterEntry)edfFilter.Entry;

                if (edfFilter.ColumnInData > 0)
                {
                    this.filtersAdded++;
                    euibNow.euib.StrNameForEntry = AllTexts.CON_Filter_Added + this.filtersAdded;
                }
                else
                {
                    euibNow.euib.StrNameForEntry = filterNow.Name;
                }

                euibNow.euib.Dtc = filterNow.dtc;
                euibNow.euib.DefinitionText = filterNow.Text;

                WpfFilterDefinition ffd = new WpfFilterDefinition(this.psMain, this.pdMain, this.Pdp, euibNow) { Owner = this };
                ffd.ShowDialog();
                if (!ffd.DialogResult.GetValueOrDefault())
                {
                    if (edfFilter.ColumnInData > 0)
                    {
                        this.filtersAdded--;
                    }

                    return false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }
    }
}
