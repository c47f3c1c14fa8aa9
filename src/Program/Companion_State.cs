/*
 * Builds and runs the main window. The constructor loads the settings, falling back to default
 * fonts under the saved settings when loading throws FileNotFoundException. It then creates the
 * project holder, subscribes to the project's events and lays out the controls. On load the
 * handler applies fonts, column widths, title, licences and module list, then acts on the start
 * option: open tables, export and close, open a data file, start the command-line window, or open
 * a project. Only the tables, data-file and default paths go on to redraw the entry list and
 * status panels. The Has…, NeedsSaving, NotFitForData and RemindSortedOK checks show a message and
 * return a flag that commands stop on; they share pdMain.Pdp and the list sorter, whose column 1
 * means questionnaire order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The main form's start, its state and the small checks its commands share.
    /// </summary>
    public partial class Companion : Form
    {
        /// <summary>
        /// Loaded in the constructor before InitializeComponent; the load handler reads fonts and
        /// column widths from it, and GetProjectDirectory falls back to its ProjectFolder.
        /// </summary>
        internal ProjectSettings psMain;
        /// <summary>
        /// Read by the Export start and set to the start file by the CLWindow start; with no value,
        /// Export lets the user choose a project.
        /// </summary>
        internal string sProjectToOpen;
        internal DataFileDataCollection dfdc = new DataFileDataCollection();
        internal InputWindowPosition inputWindowPos;

        private DataFileData dfdGeneral;
        private DataFileDataList dfdlGeneral;
        private WhyOpeningDataFile wodfInProgress = WhyOpeningDataFile.None;
        private bool makingAnalysisFile;
        private BackgroundWorker bwConvertCSV;
        private object wpfProgress;

        /// <summary>
        /// The progress window of the tables conversion; held as object so the form loads where
        /// WPF is missing (Mono).
        /// </summary>
        private WpfProgress WpfP
        {
            // Reading the property before any value is stored gives null, since a null object
            // casts to null.
            get { return (WpfProgress)wpfProgress; }
            set { wpfProgress = value; }
        }

        private FileSystemWatcher fswQDF;
        private DateTime dtAskedReloadQDF;
        private bool isAskingReloadQDF;
        private EntrySelectionCriteria escMain;
        private BlockReplaceInfo briText = new BlockReplaceInfo();
        /// <summary>
        /// Column 1 holds each entry's position, so sorting on it gives questionnaire order;
        /// RemindSortedOK treats any other column as a changed order.
        /// </summary>
        private ListViewEntries_ItemSorter lveis = new ListViewEntries_ItemSorter { ListViewSortColumn = 1 };
        private ListViewItem lviEntryInListViewHighlighted;
        private string strCSVToConvert;
        private TablesDetailsClassic tdcToConvert;
        private bool enabledNow = true;
        private bool visibleNow = true;

        /// <summary>
        /// Both are set once here and acted on only in the load handler, after the window exists.
        /// </summary>
        private readonly StartCompanionOptions startOption;
        private readonly string startFile;

        /// <summary>
        /// The main window, opened for what Main found on the command line.
        /// </summary>
        public Companion(StartCompanionOptions option, string file)
        {
            // Settings come first: every window reads its fonts from psMain.
            try
            {
                psMain = WpfHandleProjectSettings.LoadSettings();
            }
            catch (FileNotFoundException)
            {
                // No WPF assemblies (Mono): the WinForms defaults, with the fonts named, under the saved settings.
                psMain = HandleProjectSettings.Create();
                // The font string is the message-box family name, a comma and size 9; the list
                // view gets the same font.
                psMain.FontGeneralAsString = SystemFonts.MessageBoxFont.FontFamily.Name + ",9";
                psMain.FontListViewAsString = psMain.FontGeneralAsString;
                // The saved settings are loaded on top of these defaults, so a saved font replaces
                // the one named here.
                psMain = WpfHandleProjectSettings.LoadSettings(psMain);
            }
            // WatchProject subscribes to pdMain.Pdp's events, so the holder must exist before that
            // call.
            pdMain = new ProjectDistinct(Environment.UserName);
            startOption = option;
            startFile = file;
            WatchProject();

            // The layout below runs after InitializeComponent, so it overrides whatever the
            // designer set for these properties.
            InitializeComponent();

            // The layout of the main parts, whatever the designer's resources hold.
            ClientSize = new Size(900, 560);
            MinimumSize = new Size(400, 300);
            StartPosition = FormStartPosition.CenterScreen;
            toolBarMain.Dock = DockStyle.Top;
            toolBarMain.Appearance = ToolBarAppearance.Flat;
            toolBarMain.ShowToolTips = true;
            statusBarMainTop.Dock = DockStyle.Bottom;
            statusBarMain.Dock = DockStyle.Bottom;
            listViewEntries.Dock = DockStyle.Fill;
            listViewEntries.FullRowSelect = true;
            listViewEntries.ColumnClick += ListViewEntries_ColumnClick;
            // The help file is looked for next to the executable, whatever the working directory.
            helpProviderCompanion.HelpNamespace = Path.Combine(Application.StartupPath, "Companion.chm");
            FormClosing += Companion_FormClosing;
        }

        /// <summary>
        /// Any failure in the setup block is shown, and the start option below still runs.
        /// </summary>
        private void Companion_load(object sender, EventArgs e)
        {
            try
            {
                SetMainFonts();
                HandleProjectSettings.SetMainWindowWidths(listViewEntries, psMain.MainWindowColumnWidths);
                SetTitle();
                ReadInstalledLicences();
                LoadModuleList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            switch (startOption)
            {
                case StartCompanionOptions.OpenTables:
                    // The tables file's project is the .qdf of the same name, or one the user picks.
                    string sProject = Path.ChangeExtension(startFile, ".qdf");
                    // When the project is neither found nor chosen, the tables are not opened, and
                    // the list and status are still redrawn below.
                    if (File.Exists(sProject) ? OpenProjectFile(sProject) : ChooseAndOpenProject())
                    {
                        // The full path is stored so that a relative command-line path still
                        // resolves later.
                        pdMain.Pdp.TablesFullPath = Path.GetFullPath(startFile);
                        try
                        {
                            AnalysisTablesOpen(false);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    break;
                case StartCompanionOptions.Export:
                    // The export runs only once a project is open; the form closes either way.
                    if (sProjectToOpen != null ? OpenProjectFile(sProjectToOpen) : ChooseAndOpenProject())
                        CodeRunDataExport.DoExportNow(true, pdMain, startFile);
                    BeginInvoke((Action)Close); // Closed once shown: Mono cannot close a form in its Load.
                    // Returning here skips the list and status redraw, as the window is about to
                    // close.
                    return;
                case StartCompanionOptions.DataFile:
                    OpenQPSMRdaWithNoProject(startFile);
                    break;
                case StartCompanionOptions.CLWindow:
                    // The start file is kept as the project to open, and the return below skips
                    // the list redraw.
                    sProjectToOpen = startFile;
                    try
                    {
                        // The window starts only when CheckValidValue accepts the two flags
                        // combined; a thrown error is shown rather than ending the load.
                        if (CheckValidValue(EntryData.EN_ScriptingAvailable | EntryData.EN_EntryBuilderAvailable))
                            CLWindowStart(startFile);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                default:
                    // With no start file the user picks a project; otherwise the start file is
                    // opened as one.
                    if (string.IsNullOrEmpty(startFile))
                        ChooseAndOpenProject();
                    else
                        OpenProjectFile(startFile);
                    break;
            }
            // Reached by the tables, data-file and default starts, so the list and status match
            // whatever project ended up open.
            SetReflect();
            EntryList();
            GlobalToStatus();
        }

        /// <summary>
        /// Unsaved changes: Cancel keeps the window open, No closes without saving, and Yes closes
        /// only when the save succeeds.
        /// </summary>
        private void Companion_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (pdMain.Pdp.HasChanged)
            {
                DialogResult dr = MessageBox.Show(AllTexts.QUE_Closing_Changed, AllTexts.INF_Banner_Question,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // For example, Yes followed by a failed save sets Cancel, and the window stays
                // open with the changes.
                if (dr == DialogResult.Cancel || (dr == DialogResult.Yes && !ProjectFileSave(true)))
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Reached only when the close goes ahead.
            CompanionTools.CloseTheQDF(pdMain);
        }

        /// <summary>
        /// For example, a project named "Survey" in a 64-bit process gives "Survey - " followed by
        /// the company name, short program name, " 64" and the full version.
        /// </summary>
        private void SetTitle()
        {
            Text = AllTexts.CON_Company_Name + " " + AllTexts.CON_Program_Short;
            // Pointers are 8 bytes only in a 64-bit process.
            if (IntPtr.Size == 8) Text += " 64";
            Text += " " + EntryConstants.ProgramVersionFull;
            if (!string.IsNullOrEmpty(pdMain.Pdp.ProjectName))
                Text = pdMain.Pdp.ProjectName + " - " + Text;
        }

        /// <summary>
        /// Fills the Module table from the ModuleList resource (an XML copy of the table).
        /// </summary>
        private void LoadModuleList()
        {
            // Clearing first stops a second load from adding the rows again.
            dsModuleList.Clear();
            using (StringReader sr = new StringReader(Properties.Resources.ModuleList))
                dsModuleList.ReadXml(sr, System.Data.XmlReadMode.IgnoreSchema);
        }

        #region Checks shared by the commands

        /// <summary>
        /// Each of these four checks returns false when the value is present, or shows its message
        /// and returns true so the calling command stops.
        /// </summary>
        private bool HasNoEntries()
        {
            if (pdMain.Pdp.Entries.Count > 0) return false;
            MessageBox.Show(AllTexts.ERR_Entry_Missing, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return true;
        }

        private bool HasNoName()
        {
            if (!string.IsNullOrWhiteSpace(pdMain.Pdp.ProjectName)) return false;
            MessageBox.Show(AllTexts.ERR_Name_Missing, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return true;
        }

        private bool HasNoStudy()
        {
            if (!string.IsNullOrWhiteSpace(pdMain.Pdp.strStudyName)) return false;
            MessageBox.Show(AllTexts.ERR_Global_StudyMissing, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return true;
        }

        private bool HasNoUpload()
        {
            if (!string.IsNullOrWhiteSpace(pdMain.Pdp.StrUploadURL)) return false;
            MessageBox.Show(AllTexts.ERR_Global_UploadFTP, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return true;
        }

        /// <summary>
        /// True when the project has unsaved changes or no file yet; offers to save it first.
        /// </summary>
        private bool NeedsSaving()
        {
            // A saved project that has a file path needs nothing, so the command goes on.
            if (!pdMain.Pdp.HasChanged && !string.IsNullOrWhiteSpace(pdMain.Pdp.FullPath)) return false;
            // Declining the save returns true, which stops the caller.
            if (MessageBox.Show(AllTexts.QUE_File_NotSaved, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
                return true;
            // After a save, true remains when the save failed or the project still shows changes.
            return !ProjectFileSave(false) || pdMain.Pdp.HasChanged;
        }

        /// <summary>
        /// Scans the project; true (with the log shown) when faults keep it from matching data.
        /// </summary>
        private bool NotFitForData()
        {
            EntryLog elLog = new EntryLog(AllTexts.INF_Log_Scan, pdMain.Pdp.FullPath);
            CheckEntryClass.CheckBuildAll(false, elLog, pdMain.Pdp);
            // Only errors block matching with data; a log with nothing but other items lets the
            // command go on.
            if (!elLog.HasErrors) return false;
            FormLog fLog = new FormLog(this, elLog, null);
            // The log is owned by this window but shown without blocking, so the user can fix
            // entries while it is open.
            AddOwnedForm(fLog);
            fLog.Show();
            return true;
        }

        /// <summary>
        /// Scans the project before it is written; faults are shown and the user decides.
        /// </summary>
        private bool PrepareForSave(bool noScan)
        {
            // With noScan the save goes on without checking.
            if (noScan) return true;
            EntryLog elLog = new EntryLog(AllTexts.INF_Log_Scan, pdMain.Pdp.FullPath);
            CheckEntryClass.CheckBuildAll(false, elLog, pdMain.Pdp);
            // Any log content, not only errors, brings up the dialog; OK there means the save goes
            // on.
            if (!elLog.HasContents) return true;
            FormLog fLog = new FormLog(this, elLog, AllTexts.QUE_Save_Go);
            return fLog.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// A project meant for the classic engine is prepared for it before it is saved.
        /// </summary>
        private bool CheckClassic()
        {
            // Only projects marked for classic input need the preparation; the others pass
            // straight through.
            if (!pdMain.Pdp.ClassicInput) return true;
            return ProjectPrepareClassic();
        }

        /// <summary>
        /// The list shows the entries sorted by another column than their order: the user confirms
        /// going on, and with resort the list goes back to the questionnaire order.
        /// </summary>
        private bool RemindSortedOK(bool resort)
        {
            // In questionnaire order there is nothing to confirm.
            if (lveis.ListViewSortColumn == 1) return true;
            if (MessageBox.Show(AllTexts.QUE_Selected_Order, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            if (resort)
            {
                // Sorting back on column 1 restores questionnaire order before the command runs.
                lveis.ListViewSortColumn = 1;
                listViewEntries.Sort();
            }
            return true;
        }

        internal string GetProjectDirectory()
        {
            // A project directory is used only when it is set and still exists; otherwise the
            // settings folder is used.
            if (!string.IsNullOrWhiteSpace(pdMain.Pdp.ProjectDirectory) && Directory.Exists(pdMain.Pdp.ProjectDirectory))
                return pdMain.Pdp.ProjectDirectory;
            return psMain.ProjectFolder;
        }

        #endregion

        #region Entry list and status

        /// <summary>
        /// Rebuilds the selected list from the list view; returns how many are selected.
        /// </summary>
        internal int SetSelectedList(bool messageIfNone)
        {
            EntryListInfoCollection elic = new EntryListInfoCollection();
            // Only items tagged with an Entry count; the number comes from subitem 1, the position
            // EntryListItem writes.
            foreach (ListViewItem lvi in listViewEntries.SelectedItems)
                if (lvi.Tag is Entry ent)
                    elic.Add(new EntryListInfo(Convert.ToInt32(lvi.SubItems[1].Text), ent));
            // The project's selection is replaced even when nothing is selected, which leaves it
            // empty.
            pdMain.Pdp.EntryListInfoSelected = elic;
            if (elic.Count == 0 && messageIfNone)
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return elic.Count;
        }

        internal int SetSelectedList(bool messageIfNone, out EntryListInfoCollection elicSelected)
        {
            int n = SetSelectedList(messageIfNone);
            // The caller gets a copy from CloneList rather than the project's own collection.
            elicSelected = pdMain.Pdp.EntryListInfoSelected.CloneList();
            return n;
        }

        /// <summary>
        /// Makes the entry at base-1 position the highlighted one: remembered, focused in the list
        /// when focus, and scrolled into view when ensureVisible.
        /// </summary>
        internal void SetHighlightedInEntryList(int base1, bool focus, bool ensureVisible)
        {
            // The position is base 1: 3 in a project of 5 entries picks Entries[2]; 0 or 6 returns
            // with nothing changed.
            if (base1 <= 0 || base1 > pdMain.Pdp.Entries.Count) return;
            entryInListViewHighlighted = pdMain.Pdp.Entries[base1 - 1];
            entryInListViewHighlightedBase1 = base1;
            int iE = FindEntryInMainList(entryInListViewHighlighted);
            // The entry stays remembered as highlighted even when the list view has no item for
            // it.
            if (iE < 0) return;
            ListViewItem lvi = listViewEntries.Items[iE];
            lviEntryInListViewHighlighted = lvi;
            if (focus) lvi.Focused = true;
            if (ensureVisible) lvi.EnsureVisible();
        }

        /// <summary>
        /// The entries or the selection changed in code: the list is drawn again with the
        /// selection kept in the project; fromList first takes the selection from the list.
        /// </summary>
        internal void SelectedHasChanged(bool fromList)
        {
            // Taking the selection from the list first keeps the user's choice when the list is
            // rebuilt.
            if (fromList) SetSelectedList(false);
            EntryList();
        }

        /// <summary>
        /// Follows the project's change and reload requests (again whenever pdMain.Pdp is replaced).
        /// </summary>
        private void WatchProject()
        {
            // Removing each handler before adding it stops a repeat call on the same project from
            // subscribing twice; removing a handler that was never added does nothing.
            pdMain.Pdp.EhProjectChanged -= Pdp_ProjectChanged;
            pdMain.Pdp.EhProjectChanged += Pdp_ProjectChanged;
            pdMain.Pdp.EhReloadRequested -= Pdp_ReloadRequested;
            pdMain.Pdp.EhReloadRequested += Pdp_ReloadRequested;
            pdMain.Pdp.EhEntryChanged -= Pdp_EntryChanged;
            pdMain.Pdp.EhEntryChanged += Pdp_EntryChanged;
        }

        private void Pdp_ProjectChanged(object sender, EventArgsBool e)
        {
            ChangedToStatus();
        }

        private void Pdp_EntryChanged(object sender, EventArgsEntryChanged e)
        {
            EntryList();
        }

        private void Pdp_ReloadRequested(object sender, EventArgs e)
        {
            // The project is reloaded before the list is drawn, so the list shows the reloaded
            // entries.
            ProjectReload();
            EntryList();
        }

        /// <summary>
        /// Subitems are added in column order: position, text, type, responses, width, repeats,
        /// location, filter, two empty columns, settings. SetSelectedList reads the position back
        /// from subitem 1.
        /// </summary>
        private void EntryListItem(Entry ent, int iItem, ListViewItem lvi)
        {
            lvi.Tag = ent;
            lvi.ImageIndex = CompanionTools.GetImageIndexForEntry(ent);
            lvi.SubItems.Add(iItem.ToString());
            lvi.SubItems.Add(CompanionTools.TextToDisplay(ent.Text));
            lvi.SubItems.Add(ent.ToStringType());
            // Entries without a response list show the not-applicable text instead of a count.
            lvi.SubItems.Add(ent.HasResponseFromList ? ent.NumberOfResponses().ToString() : AllTexts.INF_List_NotApplicable);
            QueVarEntry qve = ent as QueVarEntry;
            // Width, repeats and filter apply only to QueVarEntry; other entries leave these
            // columns empty.
            lvi.SubItems.Add(qve != null ? qve.DataWidth.ToString() : "");
            lvi.SubItems.Add(qve != null ? qve.DataRepeats.ToString() : "");
            lvi.SubItems.Add(ent.HasAnswerInData ? ent.DataLocation.ToString() : "");
            lvi.SubItems.Add(qve != null && qve.HasFiltersApplied ? qve.FiltersApplied.BaseText : "");
            // The two empty subitems keep the settings text in the last column.
            lvi.SubItems.Add("");
            lvi.SubItems.Add("");
            lvi.SubItems.Add(CompanionTools.EntrySettingsAsText(pdMain.Pdp, ent));
        }

        private void SelectedToStatus()
        {
            statusBarPanelSelected.Text = AllTexts.INF_List_Selected + " " + listViewEntries.SelectedItems.Count;
        }

        private void ChangedToStatus()
        {
            // Null path and name show as empty panels rather than throwing.
            statusBarPanelChanged.Text = pdMain.Pdp.HasChanged ? AllTexts.INF_Changes_Entries : "";
            statusBarPanelFullPath.Text = pdMain.Pdp.FullPath ?? "";
            statusBarPanelTitle.Text = pdMain.Pdp.ProjectName ?? "";
        }

        private void GlobalToStatus()
        {
            statusBarPanelLocations.Text = pdMain.Pdp.DataLocationTreatment.ToString();
            statusBarPanelGlobal.Text = pdMain.Pdp.ProjectTitle ?? "";
            // The panel shows whether names are kept in upper case.
            statusBarPanelLetters.Text = pdMain.Pdp.NamesUpper ? "ABC" : "abc";
        }

        private void ListViewEntries_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            lveis.ListViewSortColumn = e.Column;
            // Columns 4 to 6 hold responses, width and repeats, compared as numbers so that 10
            // sorts after 9.
            lveis.ListViewIsNumeric = e.Column == 4 || e.Column == 5 || e.Column == 6;
            // The sorter is set on every click, and Sort applies the new column at once.
            listViewEntries.ListViewItemSorter = lveis;
            listViewEntries.Sort();
        }

        #endregion
    }
}
