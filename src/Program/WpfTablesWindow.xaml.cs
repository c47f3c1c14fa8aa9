/*
 * Sets up table definitions for a project in a WPF window, with lists of entry groups, entries and
 * tables, and edits the current TablesDetailsClassic definition held in tdc. The constructor
 * stores the project objects and applies font settings. Window_Loaded then builds the working
 * state, the group and entry lists and an optional level combo, and either accepts what ChooseQTF
 * loads or creates a default definition before filling the tables list. The flags drawingTables
 * and drawingTablesList make the selection handlers ignore changes while lists are being rebuilt.
 * Closing the window and File New both go through AllChangesSaved, which offers to save a changed
 * definition first.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfTablesWindow : Window
    {
        /// <summary>
        /// Main program object, which Window_Closing brings to the front once the window is allowed
        /// to close.
        /// </summary>
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// Set from pdMain.Pdp in the constructor, so Pdp and pdMain.Pdp reach the same project
        /// details.
        /// </summary>
        private readonly ProjectDetailsPortable Pdp;
        private readonly ProjectSettings psMain;
        /// <summary>
        /// When true, Window_Loaded unchecks MenuEntriesShowZZZ and does not create a default
        /// definition if ChooseQTF returns false.
        /// </summary>
        private readonly bool summary;

        /// <summary>
        /// Bound to GroupsList in Window_Loaded and set to null in Window_Closing.
        /// </summary>
        public ObservableCollection<EntryGroup> TablesGroups;
        public ObservableCollection<EntryDataFigures> TablesEntries;
        public List<EntryDataFigures> TablesListUse;

        internal bool UsedHideGroups;

        /// <summary>
        /// Current table definition. It can still be null in summary mode, so AllChangesSaved and
        /// Window_Closing test it before use.
        /// </summary>
        private TablesDetailsClassic tdc;
        /// <summary>
        /// Filled by SortSelectedTables with the selected tables, and set to null when nothing is
        /// selected.
        /// </summary>
        private TableClassic[] tcSelected;
        private BackgroundWorker workerTables;
        private List<BuildCellGridRef> bcgrList;

        private SpreadOptionsSettings SosGlobal;

        private Point pointDragEntryStart;
        private EntryCollection ecDragged;
        private EntryGroupCollection egcDragged;
        /// <summary>
        /// Holds Pdp.egc.Clone() taken in Window_Loaded. It stays null when the project has no
        /// groups, and null or empty hides all of the group controls.
        /// </summary>
        private EntryGroupCollection egcKeep;

        /// <summary>
        /// Starts at -1. When it is 0 or more, it indexes Pdp.Entries to pick the question whose
        /// responses fill ComboLevel.
        /// </summary>
        private int indexOfLevel;

        private TableStyleBrushes tsb;
        private TableStyleSizes tss;

        // Used to remember text colours
        private SolidColorBrush scbNormal;
        private SolidColorBrush scbDefault;

        // Use to get table types
        private ExcelTableInfo xti;

        private TableClassic tcShowingNow;

        /// <summary>
        /// Level mode: No by default, AllowNotUse when a non-reflect project has a level question,
        /// and Yes when a reflect project has one.
        /// </summary>
        private TableUseLevel tul;

        /// <summary>
        /// Copy of the window title as it stood when the window loaded.
        /// </summary>
        private string strTitleKeep;
        private string strTableShowingName;
        private int caretColsEntry;
        private int caretColText;
        private int caretRowsEntry;
        private int caretRowText;
        private int caretFilterText;
        private int lastTableNumberUsed;
        /// <summary>
        /// Set to 1 when tul is Yes and 0 otherwise, at the end of the level setup in
        /// Window_Loaded.
        /// </summary>
        private int lastSelectedLevel;

        private bool dragStartLogged;
        private bool fromFilterDef;
        private bool fromArithDef;
        private bool seenGlobal;
        /// <summary>
        /// True while TablesListView_SelectionChanged removes items itself, so the changes it makes
        /// do not run the handler again.
        /// </summary>
        private bool drawingTablesList;
        /// <summary>
        /// True while Window_Loaded builds the entry list and level combo, so
        /// EntriesList_SelectionChanged does nothing during that time.
        /// </summary>
        private bool drawingTables;
        private bool onlyNewGridTablesSelected;
        private bool anyNewGridTablesSelected;

        private bool textIsLockedCol;
        private bool textIsLockedRow;
        private bool textIsLockedFilt;

        private bool changedEntryCol;
        private bool changedEntryRow;
        private bool changedDefFilt;

        public WpfTablesWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs first and the named
        /// controls exist before fonts are assigned to them.
        /// </summary>
        public WpfTablesWindow(Companion mainClassIn, ProjectDistinct pdMainIn, ProjectSettings psMainIn, bool summaryIn)
            : this()
        {
            pdMain = pdMainIn;
            Pdp = pdMain.Pdp;
            mainClass = mainClassIn;
            psMain = psMainIn;
            summary = summaryIn;

            // Set up the main window scaling
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            // Set up the child list view scaling
            FontFamily ffListView = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            double sizeListView = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);

            // The three list views take the list-view font family and size rather than the general
            // window font set above.
            GroupsList.FontFamily = ffListView;
            GroupsList.FontSize = sizeListView;
            EntriesList.FontFamily = ffListView;
            EntriesList.FontSize = sizeListView;
            TablesListView.FontFamily = ffListView;
            TablesListView.FontSize = sizeListView;
        }

        /// <summary>
        /// Runs once the window has loaded. Setup order matters here: tsb and tss must be sized
        /// before any list is drawn, and drawingTables must be set before MakeEntryList so the
        /// selection handler stays quiet while the list is built.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs rea)
        {

            // Reflect projects cannot be exported to reflect, so both the tool and the menu item
            // for that are hidden.
            if (pdMain.Pdp.ProjectIsReflect)
            {
                ToolExportReflect.Visibility = Visibility.Hidden;
                MenuGlobalToReflect.Visibility = Visibility.Hidden;
            }

            strTitleKeep = Title;

            if (Pdp.egc != null)
            {
                egcKeep = Pdp.egc.Clone();
            }

            // Variable to kick off the naming list of tables
            lastTableNumberUsed = 0;

            // This code is never explicitly set (no user event) - used by other items

            indexOfLevel = -1;

            // Handle excel template info for changing table label 

            xti = new ExcelTableInfo();

            // Default options
            SosGlobal = new SpreadOptionsSettings();

            // Set up styles and reduced font sizes

            tsb = new TableStyleBrushes();
            tss = new TableStyleSizes();

            // Sizes the table styles from the default spread options, scaled by the DPI scale in
            // the project settings.
            CreateSizes(tss, SosGlobal, psMain.DpiScale);

            // Stick with standard colouring for fonts
            scbNormal = SystemColors.WindowTextBrush;
            scbDefault = new SolidColorBrush(Colors.Chocolate);

            // Binding source for showing details
            DataContext = this;

            // Pretty much the master list of available tables
            TablesGroups = new ObservableCollection<EntryGroup>();
            TablesEntries = new ObservableCollection<EntryDataFigures>();

            // The list fonts are assigned again here, using the same getters the constructor uses.
            FontFamily ff = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            GroupsList.FontFamily = ff;
            EntriesList.FontFamily = ff;
            TablesListView.FontFamily = ff;

            double size = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            GroupsList.FontSize = size;
            EntriesList.FontSize = size;
            TablesListView.FontSize = size;

            // The two observable collections become the items sources, so filling them through
            // MakeGroupList and MakeEntryList updates the lists on screen.
            GroupsList.ItemsSource = TablesGroups;
            EntriesList.ItemsSource = TablesEntries;

            // Master list of tables
            TablesListView.ItemsSource = null;

            bcgrList = new List<BuildCellGridRef>();

            // Every definition button starts disabled.
            ButtonNameCheck.IsEnabled = false;
            ButtonArithmeticDef.IsEnabled = false;
            ButtonColCheck.IsEnabled = false;
            ButtonWhichColumn.IsEnabled = false;
            ButtonRowCheck.IsEnabled = false;
            ButtonMaxRows.IsEnabled = false;
            ButtonFilterDef.IsEnabled = false;
            ButtonFormatsDef.IsEnabled = false;
            ButtonQuantityCheck.IsEnabled = false;

            textIsLockedCol = false;
            textIsLockedRow = false;
            textIsLockedFilt = false;

            changedEntryCol = false;
            changedEntryRow = false;
            changedDefFilt = false;

            StatusProgress.Visibility = Visibility.Hidden;

            // Created with progress reporting and cancellation enabled. No work or event handlers
            // are attached to it here.
            workerTables = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            // With no groups, the groups row is allowed to shrink to zero height and the list, its
            // splitter and the hide-groups controls are hidden or disabled.
            if ((egcKeep == null) || (egcKeep.Count == 0))
            {
                RowDefGroupsList.MinHeight = 0;
                GroupsList.Visibility = Visibility.Hidden;
                GroupsSplitter.Visibility = Visibility.Hidden;
                ToolHideGroups.Visibility = Visibility.Hidden;
                EditHideGroups.IsEnabled = false;
            }
            else
            {
                MakeGroupList();
            }

            // Hide questionnaires that have an R at their head

            if (summary)
            {
                MenuEntriesShowZZZ.IsChecked = false;
            }

            drawingTables = true;
            MakeEntryList();
            tul = TableUseLevel.No;

            // Only a QuestionEntry fills the combo. In a non-reflect project the first item is the
            // do-not-use text, followed by one item per response, built from the response number,
            // a dot and the text; for example, response 3 with text Other gives "3. Other".
            if (indexOfLevel >= 0)
            {
                // Set up question data
                QuestionEntry q = Pdp.Entries[indexOfLevel] as QuestionEntry;
                if (q != null)
                {
                    if (!Pdp.ProjectIsReflect)
                    {
                        ComboLevel.Items.Add(AllTexts.INF_Level_DoNotUse);
                        tul = TableUseLevel.AllowNotUse;
                    }
                    else
                    {
                        tul = TableUseLevel.Yes;
                    }

                    LevelSet.Visibility = Visibility.Visible;
                    ComboLevel.SelectedIndex = 0;

                    foreach (Response r in q.ResponseList)
                    {
                        int k = r.ResponseNumber;
                        string stringRes = k + ". " + r.Text;
                        ComboLevel.Items.Add(stringRes);
                    }
                }
            }
            // With tul Yes there is no do-not-use item at the start of the combo, and the starting
            // value here becomes 1 instead of 0.
            lastSelectedLevel = 0;
            if (tul == TableUseLevel.Yes)
                lastSelectedLevel++;

            drawingTables = false;

            // If ChooseQTF returns false, a tdc marked DoNotOpen closes the window straight away.
            // Otherwise a non-summary window gets a new default definition, and the tables list is
            // built either way.
            if (!ChooseQTF(summary))
            {
                if (tdc != null)
                {
                    if (tdc.DoNotOpen)
                    {
                        Close();
                        return;
                    }
                }

                if (!summary)
                {
                    tdc = new TablesDetailsClassic
                    {
                        StrCreatorProject = Pdp.ProjectName,
                        Ftiut = FileTypeInUseTables.QtfExcelOpen
                    };

                    // Set up default settings

                    tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
                    // Defaults come from the project settings and directory. Sos is then set from
                    // SosDefaults.Clone(), not from SosDefaults itself.
                    tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, pdMain.Pdp.ProjectDirectory, PurposeCLRun.ReflectXml);
                    tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();
                    CodeHandleQTF.SetGlobalFormats(Pdp, tdc, Pdp.StrGlobalFormats);
                    CodeHandleQTF.SetDefaultData(Pdp, tdc);
                }

                // This also runs in summary mode, where tdc may still be null at this point.
                MakeTablesList();
            }

            // Runs on every path through the method that does not close the window.
            UpdateStatus();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs cea)
        {
            // You have to test this first - there is no return value from the function
            if (!AllChangesSaved())
            {
                // Cancelling the close keeps the window open when the user picks Cancel or a save
                // fails.
                cea.Cancel = true;
                return;
            }

            // Closes the Excel document held by xti, if there is one, and clears the reference.
            if (xti.XlDocument != null)
            {
                xti.XlDocument.Close();
                xti.XlDocument = null;
            }

            // Drops the lists, the definition's table list and any drag state once the close has
            // been accepted.
            TablesGroups = null;
            TablesEntries = null;
            if (tdc != null)
                tdc.TcList = null;
            TablesListUse = null;
            ecDragged = null;
            egcDragged = null;

            mainClass.BringToFront();
        }

        /// <summary>
        /// Returns true when there is no definition, it has no changes, the user answers No, or the
        /// save succeeds. It returns false on Cancel or when the chosen save fails. A definition
        /// with no path yet goes through SaveNewQTF; one with a path goes through DoSaveQTF.
        /// </summary>
        private bool AllChangesSaved()
        {
            if (tdc != null)
            {
                if (tdc.HasBeenChanged)
                {
                    MessageBoxResult mr = MessageBox.Show(AllTexts.QUE_Closing_Changed + Environment.NewLine + System.IO.Path.GetFileName(tdc.StrFullPath), AllTexts.INF_Banner_Question, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    if (mr == MessageBoxResult.Cancel)
                        return false;

                    if (mr == MessageBoxResult.Yes)
                    {
                        if (string.IsNullOrWhiteSpace(tdc.StrFullPath))
                        {
                            return SaveNewQTF();
                        }

                        return DoSaveQTF();
                    }
                }
            }

            return true;
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the "tables_setup" help topic and marks the command handled so it does not
            // route any further.
            Pdp.DoHelpCall("tables_setup");
            e.Handled = true;
        }

        private void EntriesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored while Window_Loaded builds the entries list.
            if (!drawingTables)
            {
                // Enable / disable context menu for new grid entires 
                bool qre = false;
                bool ngn = false;

                SortSelectedEntries();

                // Sorts the selected entries into new-grid names and other entries, which decides
                // which context menu items are shown.
                foreach (object obj in EntriesList.SelectedItems)
                {
                    if (CheckTablesClass.IsNewGridName(((EntryDataFigures)obj).Entry_Name))
                        ngn = true;
                    else
                        qre = true;
                }

                // The handler relies on the fixed order of SourceListContext items: grid,
                // standard, new grid, then both. For example, selecting one new-grid entry and one
                // standard entry shows only item 3, and an empty selection hides all four.
                ContextMenu cm = FindResource("SourceListContext") as ContextMenu;
                MenuItem miEGrid = cm.Items[0] as MenuItem;
                MenuItem miEStandard = cm.Items[1] as MenuItem;
                MenuItem miEGridnew = cm.Items[2] as MenuItem;
                MenuItem miEBoth = cm.Items[3] as MenuItem;

                if (ngn & qre)
                {
                    miEGrid.Visibility = Visibility.Hidden;
                    miEStandard.Visibility = Visibility.Hidden;
                    miEGridnew.Visibility = Visibility.Hidden;
                    miEBoth.Visibility = Visibility.Visible;
                }
                else if (qre && !ngn)
                {
                    miEGrid.Visibility = Visibility.Visible;
                    miEStandard.Visibility = Visibility.Visible;
                    miEGridnew.Visibility = Visibility.Hidden;
                    miEBoth.Visibility = Visibility.Hidden;
                }
                else if (!qre && ngn)
                {
                    miEGrid.Visibility = Visibility.Hidden;
                    miEStandard.Visibility = Visibility.Hidden;
                    miEGridnew.Visibility = Visibility.Visible;
                    miEBoth.Visibility = Visibility.Hidden;
                }
                else
                {
                    miEGrid.Visibility = Visibility.Hidden;
                    miEStandard.Visibility = Visibility.Hidden;
                    miEGridnew.Visibility = Visibility.Hidden;
                    miEBoth.Visibility = Visibility.Hidden;
                }
            }
        }

        // This checks every table selected, and doesn't allow grids or arithmetic
        // to be selected along with anything else
        private void TablesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped while this handler is removing items itself.
            if (!drawingTablesList)
            {
                List<TableClassic> tcl = new List<TableClassic>();
                // A single selection is never questioned, even when it is arithmetic or an old
                // grid. Only selections of two or more items are checked.
                if (TablesListView.SelectedItems.Count > 1)
                {
                    foreach (TableClassic tc in TablesListView.SelectedItems)
                    {
                        if (tc.IsArithmetic || tc.IsOldGrid)
                        {
                            tcl.Add(tc);
                        }
                    }
                }

                if (tcl.Count > 0)
                {
                    if (MessageBox.Show(AllTexts.QUE_Table_GridArith, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        // Removing the items changes the selection again, so drawingTablesList
                        // stays true for the whole loop.
                        drawingTablesList = true;
                        foreach (TableClassic tc1 in tcl)
                        {
                            TablesListView.SelectedItems.Remove(tc1);
                        }

                        drawingTablesList = false;
                        // If exactly one table is left, it is made the SelectedItem as well.
                        if (TablesListView.SelectedItems.Count == 1)
                        {
                            TablesListView.SelectedItem = TablesListView.SelectedItems[0];
                        }
                    }
                }

                // Shows details for the selection as it now stands, whether or not any items were
                // removed.
                ShowTableDetails();
            }
        }

        // Called when the items from EntriesList are selected - an editing event
        private EntryCollection SortSelectedEntries()
        {
            // Returns an empty collection when nothing is selected.
            EntryCollection ecWork = new EntryCollection();

            if (EntriesList.SelectedItems.Count == 1)
            {
                ecWork.Add(((EntryDataFigures)EntriesList.SelectedItem).Entry);
            }
            else if (EntriesList.SelectedItems.Count > 1)
            {
                EntryDataFigures[] edf = new EntryDataFigures[EntriesList.SelectedItems.Count];
                EntriesList.SelectedItems.CopyTo(edf, 0);

                // Unless MenuGlobalUseOrder is checked, the selection is reordered to match list
                // position; for example, items at positions 5 and 2 come back as 2 then 5. When it
                // is checked, the order from SelectedItems is kept.
                if (MenuGlobalUseOrder.IsChecked == false)
                {
                    edf = edf.OrderBy(element => EntriesList.Items.IndexOf(element)).ToArray();
                }

                foreach (EntryDataFigures edf1 in edf)
                {
                    ecWork.Add(edf1.Entry);
                }
            }

            return ecWork;

        }

        // Called when any one of the tables in the list is selected  - an editing event
        private int SortSelectedTables()
        {
            // Returns the number of selected tables and keeps tcSelected in step with it: null for
            // 0, one element for 1, otherwise the full list.
            if (TablesListView.SelectedItems.Count == 0)
            {
                tcSelected = null;
                return 0;
            }

            if (TablesListView.SelectedItems.Count == 1)
            {
                tcSelected = new TableClassic[1];
                tcSelected[0] = (TableClassic)TablesListView.SelectedItem;
                return 1;
            }

            tcSelected = new TableClassic[TablesListView.SelectedItems.Count];
            TablesListView.SelectedItems.CopyTo(tcSelected, 0);

            // Uses the same ordering rule as SortSelectedEntries, driven by MenuGlobalUseOrder.
            if (MenuGlobalUseOrder.IsChecked == false)
            {
                tcSelected = tcSelected.OrderBy(element => TablesListView.Items.IndexOf(element)).ToArray();
            }

            return tcSelected.Length;
        }

        //*************************************************************************************************
        //*************************************************************************************************
        // File Menu controls
        //*************************************************************************************************
        //*************************************************************************************************

        private void MenuFileNew_Click(object sender, RoutedEventArgs e)
        {
            // Stops here if the user cancels or a save of the current definition fails.
            if (!AllChangesSaved())
                return;

            // The old definition and global flag are kept so they can be put back if naming the
            // new one is abandoned.
            TablesDetailsClassic tdcOld = tdc;
            bool seenGlobalOld = seenGlobal;

            // Built the same way as the default definition in Window_Loaded.
            tdc = new TablesDetailsClassic
            {
                StrCreatorProject = Pdp.ProjectName,
                Ftiut = FileTypeInUseTables.QtfExcelOpen
            };

            // Set up default settings

            tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
            tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, pdMain.Pdp.ProjectDirectory, PurposeCLRun.ReflectXml);
            tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();
            CodeHandleQTF.SetGlobalFormats(Pdp, tdc, Pdp.StrGlobalFormats);
            CodeHandleQTF.SetDefaultData(Pdp, tdc);

            // A new definition starts with seenGlobal cleared.
            seenGlobal = false;

            // A new definition must get a file name before it is used. If the user backs out, the
            // previous definition is put back so it matches the lists still shown.
            if (!SaveNewQTF())
            {
                tdc = tdcOld;
                seenGlobal = seenGlobalOld;
                return;
            }

            // The lists and status are rebuilt only after the new definition has a file name.
            MakeTablesList();
            ShowTableDetails();
            UpdateStatus();
        }
    }
}
