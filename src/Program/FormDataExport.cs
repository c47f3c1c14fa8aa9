/*
 * Runs a four-step export wizard: pick a data file, pick which records (all or a filter), pick the
 * output kind, then build and order the list of entries to write. The data file arrives in one of
 * two ways. It is either given to the constructor, or it comes from userControlDataReadExport
 * through its DataReadNewFile and DataReadFinished events. Each filter or file change restarts
 * timerFilter, whose tick counts the matching records and gates the Finish button. The entry list
 * elecToUse is rebuilt by MakeEntryListUse from project entries, using the settings held in eti.
 * On Finish, CreateExportDetails copies all the choices into ded, and CreateDataNow produces the
 * file or window that eoNow names. The flags showInProgress and loadDetailsInProgress stop list,
 * selection and radio events from re-entering while the code itself is changing controls.
 */
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// form to control the exporing raw data files
    /// </summary>
    public partial class FormDataExport : Form
    {
        #region Variables

        /// <summary>
        /// the main form in use
        /// </summary>
        private readonly Companion mainClass;
        /// <summary>
        /// the current project
        /// </summary>
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// the data file if the form is open in context
        /// </summary>
        private readonly DataFileData dfdAtStart;
        /// <summary>
        /// classic input was turned on to be able to see any data files
        /// </summary>
        private readonly bool keepClassicInput;

        /// <summary>
        /// the string for the original records in the input file
        /// </summary>
        private readonly string strRecordsIn;
        /// <summary>
        /// the string for the records to use for export
        /// </summary>
        private readonly string strRecordsUse;
        /// <summary>
        /// the string for the entries to export
        /// </summary>
        private readonly string strEntriesOut;
        /// <summary>
        /// string for details folder
        /// </summary>
        private readonly string strDetailsFolder;
        /// <summary>
        /// string for details file
        /// </summary>
        private readonly string strDetailsFile;
        /// <summary>
        /// the string for the entries selected
        /// </summary>
        private readonly string strEntriesSelected;

        /// <summary>
        /// the data file to read
        /// </summary>
        private DataFileDataList dfdl;

        /// <summary>
        /// the raw data file to be used
        /// </summary>
        private DataFileData dfd;

        /// <summary>
        /// definition details for the filter
        /// </summary>
        private FormEntryUpdate.EntryUpdateInfo eui;
        /// <summary>
        /// type of export type info
        /// </summary>
        private ExportTypeInfo eti;
        /// <summary>
        /// read from input file
        /// </summary>
        private EntryDataInfoCollection edic;
        /// <summary>
        /// the details to export
        /// </summary>
        private DataExportDetails ded;
        /// <summary>
        /// the overall option to export identified
        /// </summary>
        private ExportOverall eoNow;
        /// <summary>
        /// the entries to use to export
        /// </summary>
        private EntryListExportCollection elecToUse;
        /// <summary>
        /// the entries selected
        /// </summary>
        private EntryListExportCollection elecSelected;
        /// <summary>
        /// the last tab page
        /// </summary>
        private TabPage tabpageLast;
        /// <summary>
        /// normal label font
        /// </summary>
        private Font fontNormal;
        /// <summary>
        /// bold label font
        /// </summary>
        private Font fontBold;
        /// <summary>
        /// offset of entry to keep at top
        /// </summary>
        private int keepEntryVisible;

        /// <summary>
        /// if data file conversion in progress
        /// </summary>
        private bool dataFileOutBusy;
        /// <summary>
        /// if records to use are being counted
        /// </summary>
        private bool countingRecords;
        /// <summary>
        /// if immediate records to use been counted
        /// </summary>
        private bool countedRecords;
        /// <summary>
        /// load details in progress
        /// </summary>
        private bool loadDetailsInProgress;
        /// <summary>
        /// if immediate activities should be ignored
        /// </summary>
        private bool showInProgress;
        /// <summary>
        /// if export type has been setup with default
        /// </summary>
        private bool exportTypeSet;

        /// <summary>
        /// full name if details loaded or saved
        /// </summary>
        private string strDetailsFull;

        #endregion Variables

        #region Forms

        /// <summary>
        /// initializes a new instance of the <see cref="FormDataExport" /> class.
        /// </summary>
        /// <param name="mainClassIn">main window</param>
        /// <param name="pdMainIn">current project</param>
        /// <param name="dfdAtStartIn">data file if at the start</param>
        public FormDataExport(Companion mainClassIn, ProjectDistinct pdMainIn, DataFileData dfdAtStartIn)
        {
            // Must run first: the lines below read designer label texts and controls that only
            // exist after this call.
            InitializeComponent();

            this.mainClass = mainClassIn;
            this.pdMain = pdMainIn;
            this.dfdAtStart = dfdAtStartIn;

            // The form font comes from the main window's project settings, so the designer font is
            // replaced before any fonts are cloned in Load.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            // From here on, the field refers to the main window's help provider rather than the
            // instance the designer created.
            helpProviderCompanion = mainClass.helpProviderCompanion;

            // The project's ClassicInput setting is saved here and switched off for the life of
            // the form; Closing_Click writes the saved value back.
            keepClassicInput = pdMain.Pdp.ClassicInput;
            pdMain.Pdp.ClassicInput = false;

            // The designer texts are kept as templates whose first character is a placeholder;
            // later code replaces it with a count via Substring(1), so "? records in file" with
            // 120 rows becomes "120 records in file".
            strRecordsIn = this.labelRecordsIn.Text;
            strRecordsUse = this.labelRecordsUse.Text;
            strEntriesOut = this.labelEntriesOut.Text;
            strEntriesSelected = this.labelSelectedEntries.Text;
            strDetailsFolder = this.labelDetailsFolder.Text;
            strDetailsFile = this.labelDetailsFile.Text;

            // The folder and file labels stay blank until an export details file is loaded or
            // saved; the prefixes are kept in strDetailsFolder and strDetailsFile.
            labelDetailsFolder.Text = "";
            labelDetailsFile.Text = "";
        }

        /// <summary>
        /// start the select data form
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void FormDataExport_Load(object sender, EventArgs e)
        {
            // Load resets all working state, so nothing depends on field initialisers.
            exportTypeSet = false;
            keepEntryVisible = -1;
            showInProgress = false;
            dataFileOutBusy = false;
            dfd = null;

            // Two fresh collections are created. ded starts out sharing elecToUse, but
            // MakeEntryListUse later replaces elecToUse with a new collection, so ded.elec is
            // refreshed again in CreateExportDetails and in buttonFinish_Click.
            elecToUse = new EntryListExportCollection();
            elecSelected = new EntryListExportCollection();
            ded = new DataExportDetails() { elec = elecToUse };

            // With no sorter, the list view keeps items in elecToUse order, which is the export
            // order that MoveUpOrDown edits.
            listViewExportEntries.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            listViewExportEntries.ListViewItemSorter = null;
            // ShowEntriesToExport picks images from this list by the numeric EntryType, and uses
            // index 26 for the serial row.
            listViewExportEntries.SmallImageList = mainClass.imageListEntryType;

            // Normal and bold copies of the step-label font let MoveToTab mark the current wizard
            // step in the left panel.
            fontNormal = (Font)labelData.Font.Clone();
            fontBold = new Font(fontNormal, FontStyle.Bold);

            // A null last page tells the first MoveToTab call that there is no earlier step label
            // to un-bold.
            tabpageLast = null;

            // Hidden because the designer starts with radioButtonAll checked;
            // radioButtonFilter_CheckedChanged shows it.
            userControlFilterExport.Visible = false;

            // eui carries the record filter, starting with an empty DefTestCollection. The filter
            // control edits it, and ShowRecordsToUse, ScanDataForSizes and the export calls read
            // it through eui.euib.Dtc.
            eui = new FormEntryUpdate.EntryUpdateInfo() { formOwner = this };
            eui.euib.Dtc = new DefTestCollection();
            eui.euib.FilterIsGlobal = true;

            // Starts with NormalExcel to match radioButtonReadableOpenXML, which the designer
            // checks. The checked state is set before the handler is attached, so no handler runs
            // for it.
            eoNow = ExportOverall.NormalExcel;
            eti = new ExportTypeInfo(this, eoNow);

            // Only when the form is opened with a data file is csGeneralZZZ switched on, which
            // makes MakeEntryListUse keep question entries flagged IsZZZ.
            if (dfdAtStart != null)
            {
                eti.etei.csGeneralZZZ = CheckState.Checked;
            }

            // Both user controls must receive eui and eti before MakeEntryListUse runs below,
            // since that method reads eti.etei and eti.ethi.
            userControlFilterExport.UserControlFilterStart(mainClass, pdMain, eui);
            userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
            // edic is indexed in step with pdMain.Pdp.Entries; MakeEntryListUse and
            // MakeEntryListAdd read columnInData at the same 0-based index as the entry.
            edic = new EntryDataInfoCollection(pdMain.Pdp);

            {
                EntryListInfoCollection elic;
                // The first list is built from every project entry, then filtered by the default
                // type settings in eti.
                pdMain.Pdp.GetEntryListInfoAll(out elic);
                MakeEntryListUse(elic);
            }

            // After a read completes, DataReadFinished takes the index of the file from dfdl[0]
            // and looks it up in mainClass.dfdc.
            dfdl = new DataFileDataList();
            DataFileOptions dfo = new DataFileOptions()
            {
                MayNeedReload = true
            };
            // The reader control starts with no read request; a file is loaded only when the user
            // picks one or moves off the data page.
            userControlDataReadExport.DataReadStart(mainClass, pdMain, this, dfdl, DataReadRequest.None, dfo);
            // The first move happens before SelectedIndexChanged is attached, so the file-name
            // check in tabControlExport_SelectedIndexChanged does not run at start-up.
            MoveToTab(tabPageData);

            // These handlers are attached only after setup, so building the first list does not
            // trigger them. Closing_Click removes each one.
            tabControlExport.SelectedIndexChanged +=
                new System.EventHandler(tabControlExport_SelectedIndexChanged);
            userControlFilterExport.FilterChanged +=
                new EventHandlerFilterUpdated(userControlFilterExport_FilterChanged);
            userControlExportTypeGlobal.ExportTypesChanged +=
                new UserControlExportType.InvokeExportTypesChanged(userControlExportTypeGlobal_ExportTypesChanged);
            userControlExportTypeGlobal.ExportHowChanged +=
                new UserControlExportType.InvokeExportHowChanged(userControlExportTypeGlobal_ExportHowChanged);
            // Project entry changes can force a data reload through pdMain_ehEntryChanged and
            // timerReload.
            pdMain.Pdp.EhEntryChanged += new EventHandlerEntryChanged(pdMain_ehEntryChanged);
            this.Closing += new CancelEventHandler(this.Closing_Click);

            // In context, the given file is used directly and the reader control is disabled, so
            // the user cannot switch to another file.
            if (dfdAtStart != null)
            {
                dfd = dfdAtStart;

                userControlDataReadExport.Enabled = false;
                // If there is no data table, the count stays 0 and the label reads "0 records in
                // file"; ded.StrDataFile and UsingVerbatimFile are then left unchanged.
                int dataRows = 0;
                if (dfd.drb != null && dfd.drb.DataTable != null)
                {
                    dataRows = dfd.drb.DataTable.Rows.Count;
                    // The data file is stored relative to the project, so a saved export details
                    // file does not hold an absolute path.
                    ded.StrDataFile = GeneralProject.GetRelativeToProject(pdMain.Pdp, dfd.strFullName);
                    ded.UsingVerbatimFile = dfd.drb.UsingVerbatimFile;
                }
                this.labelRecordsIn.Text = dataRows.ToString() + strRecordsIn.Substring(1);

                // Starts the delayed record count; Finish stays disabled until it completes.
                this.StartTimerFilter();
            }
            else
            {
                // The reader events are attached only when no file was given. Closing_Click
                // removes them under the same dfdAtStart == null test.
                userControlDataReadExport.DataReadNewFile +=
                    new UserControlDataRead.DataReadNewFileDelegate(userControlDataReadExport_DataReadNewFile);
                userControlDataReadExport.DataReadFinished +=
                    new UserControlDataRead.DataReadFinishedDelegate(
                    userControlDataReadExport_DataReadFinished);
            }
        }

        /// <summary>
        /// form closing
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void Closing_Click(object sender, CancelEventArgs e)
        {
            // This block is the counterpart of the else branch in Load: only the reader-control
            // path attached these events and took a view on dfd.
            if (dfdAtStart == null)
            {
                userControlDataReadExport.DataReadNewFile -=
                    new UserControlDataRead.DataReadNewFileDelegate(userControlDataReadExport_DataReadNewFile);
                userControlDataReadExport.DataReadFinished -=
                    new UserControlDataRead.DataReadFinishedDelegate(
                    userControlDataReadExport_DataReadFinished);

                if (dfd != null)
                {
                    // Releases this form's view of the file, then asks the main collection to drop
                    // files no longer in use.
                    dfd.HowManyViewing--;
                    mainClass.dfdc.ClearDead();
                }
            }

            tabControlExport.SelectedIndexChanged -=
                new System.EventHandler(tabControlExport_SelectedIndexChanged);
            userControlFilterExport.FilterChanged -=
                new EventHandlerFilterUpdated(userControlFilterExport_FilterChanged);
            userControlExportTypeGlobal.ExportTypesChanged -=
                new UserControlExportType.InvokeExportTypesChanged(userControlExportTypeGlobal_ExportTypesChanged);
            userControlExportTypeGlobal.ExportHowChanged -=
                new UserControlExportType.InvokeExportHowChanged(userControlExportTypeGlobal_ExportHowChanged);
            pdMain.Pdp.EhEntryChanged -= new EventHandlerEntryChanged(pdMain_ehEntryChanged);
            // The handler removes itself as its last event detachment, so a second close does not
            // run the clean-up again.
            this.Closing -= new CancelEventHandler(this.Closing_Click);

            // Restores the ClassicInput value saved in the constructor.
            pdMain.Pdp.ClassicInput = keepClassicInput;
            // Returns focus to the window that owns this form.
            Owner.Activate();
        }

        /// <summary>
        /// entry changed in the project
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="ea">event</param>
        private void pdMain_ehEntryChanged(
            object sender,
            EventArgsEntryChanged ea)
        {
            // A reload is needed only when the current file's read progress is EntryChanged. The
            // reload goes through a timer so that a burst of entry changes leads to one reload.
            if (dfd != null && dfd.drp == DataReadProgress.EntryChanged)
            {
                StartTimerReload();
            }
        }
        #endregion forms

        #region Events

        /// <summary>
        /// start timer to reload data (avoiding script issues)
        /// </summary>
        private void StartTimerReload()
        {               // start timer

            // Restarting the timer pushes the tick back a full 200 ms interval, so events that
            // arrive close together collapse into one reload.
            if (this.timerReload.Enabled)
            {       // if in progress
                this.timerReload.Stop();
            }

            this.timerReload.Start();
        }

        /// <summary>
        /// timer to reload the data once nothing else is in progress
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void timerReload_Tick(object sender, EventArgs e)
        {
            // While the reader is busy or an export is running, the tick returns without stopping
            // the timer. It therefore retries every 200 ms until the form is idle.
            if (this.userControlDataReadExport.IsBusyNow() || dataFileOutBusy)
            {
                return;
            }

            // Also waits while export details are being loaded or the entry list is being redrawn,
            // so the reload does not interleave with those changes.
            if (loadDetailsInProgress || showInProgress)
            {
                return;
            }

            // Stops first, so only one reload starts, then rereads the current file through the
            // reader control.
            timerReload.Stop();
            this.userControlDataReadExport.ReadAgainLoad();
        }

        /// <summary>
        /// Starts the timer for filters.
        /// </summary>
        private void StartTimerFilter()
        {               // start timer
            // Clearing countedRecords makes SetButtons disable Finish until timerFilter_Tick has
            // produced a fresh count.
            this.countedRecords = false;

            // Restarting the timer delays the count until 200 ms after the last filter change, so
            // a run of typing changes causes one count.
            if (this.timerFilter.Enabled)
            {       // if in progress
                this.timerFilter.Stop();
            }

            // SetButtons runs before the timer starts, so Finish is disabled at once rather than
            // after the delay.
            SetButtons();
            this.timerFilter.Start();
        }

        /// <summary>
        /// timer to automatically calculate records to process - to be able to show informational messages
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void timerFilter_Tick(object sender, EventArgs e)
        {
            // The timer is used one-shot: it is stopped on every tick.
            timerFilter.Stop();

            // If a count is still marked as running, another count is scheduled instead of
            // starting a second one.
            if (this.countingRecords)
            {
                this.StartTimerFilter();
                return;
            }

            // The flags bracket ShowRecordsToUse: countingRecords blocks overlapping counts, and
            // countedRecords becomes true only after the count returns, even if the count showed
            // an error.
            countedRecords = false;
            this.countingRecords = true;
            ShowRecordsToUse();
            this.countingRecords = false;
            countedRecords = true;

            // Now that countedRecords is true, SetButtons can enable Finish if the other
            // conditions also hold.
            this.SetButtons();
        }

        /// <summary>
        /// The export tab selection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tabControlExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Leaving the data page without a chosen file shows an error and returns before
            // MoveToTab, so the step labels are not updated for the clicked tab.
            if (tabControlExport.SelectedTab != tabPageData)
            {
                if (dfdAtStart == null)
                {
                    if (string.IsNullOrWhiteSpace(userControlDataReadExport.strFullDataName))
                    {
                        MessageBox.Show(
                            AllTexts.ERR_File_NotOpen,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }
                    // AutomaticLoad asks the reader control to load the named file;
                    // buttonNext_Click does the same before leaving the data page.
                    userControlDataReadExport.AutomaticLoad();
                }
            }
            // MoveToTab assigns the tab that is already selected, which updates the bold step
            // label and the buttons without raising this event again.
            MoveToTab(tabControlExport.SelectedTab);
        }

        /// <summary>
        /// Data read new file
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void userControlDataReadExport_DataReadNewFile(object sender, EventArgs e)
        {
            // A new file is being chosen, so the view on the old one is released and the record
            // count label goes back to its "?" template.
            if (dfd != null)
            {
                dfd.HowManyViewing--;
            }

            dfd = null;
            this.labelRecordsIn.Text = strRecordsIn;

            SetButtons();
        }

        /// <summary>
        /// process DataReadFinished event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="cea">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void userControlDataReadExport_DataReadFinished(
            object sender,
            CancelEventArgs cea)
        {
            // A cancelled read leaves the form with no data: dfd is cleared and SetButtons
            // disables Finish.
            if (cea.Cancel)
            {
                dfd = null;
                this.labelRecordsIn.Text = strRecordsIn;

                SetButtons();
                return;
            }

            try
            {
                // dfdl[0] is the index that the reader control stored for the file it read. Any
                // failure here, including an empty dfdl, is caught below and shown in a message
                // box.
                int index = dfdl[0];
                dfd = mainClass.dfdc[index];

                int dataRows = 0;
                // A missing table gives a count of 0 and leaves ded.StrDataFile as it was.
                if (dfd != null && dfd.drb != null && dfd.drb.DataTable != null)
                {
                    dataRows = dfd.drb.DataTable.Rows.Count;
                    ded.StrDataFile = GeneralProject.GetRelativeToProject(pdMain.Pdp, dfd.strFullName);
                    ded.UsingVerbatimFile = dfd.drb.UsingVerbatimFile;
                }
                this.labelRecordsIn.Text = dataRows.ToString() + strRecordsIn.Substring(1);

                // A new file means the record count must be redone against its rows.
                this.StartTimerFilter();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// process FilterChanged event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eafu">The <see cref="EventArgsFilterUpdated" /> instance containing the event data.</param>
        private void userControlFilterExport_FilterChanged(object sender, EventArgsFilterUpdated eafu)
        {
            // A change that touches only FilterWhatChanged.Data leaves the definition unchanged,
            // so no recount is started; any other change restarts timerFilter.
            if (eafu.fcw != FilterWhatChanged.Data)
            {   // if not only the data preferences have changed
                this.StartTimerFilter();
            }
        }

        /// <summary>
        /// process the ExportTypesChanged event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eaet">The <see cref="EventArgsExportType" /> instance containing the event data.</param>
        private void userControlExportTypeGlobal_ExportTypesChanged(object sender, EventArgsExportType eaet)
        {
            // Ignored while LoadDataExportDetails runs, because it sets eti and elecToUse from the
            // file itself.
            if (loadDetailsInProgress)
            {
                return;
            }

            {
                // The list is rebuilt from the entries already in it, not from all project
                // entries. An entry dropped earlier by the type settings therefore does not come
                // back here.
                EntryListInfoCollection elic;
                GetListNow(out elic);
                MakeEntryListUse(elic);
            }
        }

        /// <summary>
        /// process the ExportHowChanged event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eaet">The <see cref="EventArgsExportType" /> instance containing the event data.</param>
        private void userControlExportTypeGlobal_ExportHowChanged(object sender, EventArgsExportType eaet)
        {
            // Skipped during a details load for the same reason as ExportTypesChanged.
            if (loadDetailsInProgress)
            {
                return;
            }

            // Reapplies the global how settings to every listed entry.
            EntryListHowChanged();
        }

        /// <summary>
        /// click the load list button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonLoadList_Click(object sender, EventArgs e)
        {
            // loadDetailsInProgress makes the output radio handlers return early when
            // LoadDataExportDetails sets their Checked state. exportTypeSet stops a later radio
            // change from resetting the list to all project entries. LoadDataExportDetails catches
            // its own errors, so the flag is always cleared below.
            loadDetailsInProgress = true;
            this.exportTypeSet = true;
            this.LoadDataExportDetails();
            loadDetailsInProgress = false;
        }

        /// <summary>
        /// click the cancel button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Cancel does nothing while the reader control is reading or an export is running, so
            // the form cannot close in the middle of either.
            if (this.userControlDataReadExport.IsBusyNow())
            {
                return;
            }

            if (dataFileOutBusy)
            {
                return;
            }

            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// click the previous button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            // Steps back one page in wizard order; on the data page nothing happens, and
            // SetButtons keeps Previous disabled there.
            if (tabControlExport.SelectedTab == tabPageFilter)
            {
                MoveToTab(tabPageData);
                return;
            }
            else if (tabControlExport.SelectedTab == tabPageOutput)
            {
                MoveToTab(tabPageFilter);
                return;
            }
            else if (tabControlExport.SelectedTab == tabPageEntries)
            {
                MoveToTab(tabPageOutput);
                return;
            }
        }

        /// <summary>
        /// click the next button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Leaving the data page needs a chosen file unless one was given at start; the check
            // and the load match tabControlExport_SelectedIndexChanged.
            if (tabControlExport.SelectedTab == tabPageData)
            {
                if (dfdAtStart == null)
                {
                    if (string.IsNullOrWhiteSpace(userControlDataReadExport.strFullDataName))
                    {
                        MessageBox.Show(
                            AllTexts.ERR_File_NotOpen,
                            AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }
                    userControlDataReadExport.AutomaticLoad();
                }
                // MoveToTab sets SelectedTab, which raises SelectedIndexChanged and runs the file
                // check and AutomaticLoad a second time through that handler.
                MoveToTab(tabPageFilter);
                return;
            }
            else if (tabControlExport.SelectedTab == tabPageFilter)
            {
                MoveToTab(tabPageOutput);
                return;
            }
            else if (tabControlExport.SelectedTab == tabPageOutput)
            {
                // The entries page is last; SetButtons disables Next there, so there is no branch
                // for it.
                MoveToTab(tabPageEntries);
                return;
            }
        }

        /// <summary>
        /// click the finish button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonFinish_Click(object sender, EventArgs e)
        {
            // Without a loaded file, Finish does nothing.
            if (dfd != null)
            {
                // elecToUse may have been replaced since ded was built, so ded takes the current
                // list before any checks read it.
                ded.elec = elecToUse;

                // For database and OpenXML inputs read without the verbatim file, the code checks
                // whether any included entry is a verbatim question and, if so, asks the user what
                // to do.
                if (dfd.Idft == InputDataFileType.Sqldb ||
                    dfd.Idft == InputDataFileType.SqldbSample ||
                    dfd.Idft == InputDataFileType.OpenXML)
                {
                    if (!dfd.drb.UsingVerbatimFile)
                    {
                        bool needVerbatim = false;
                        foreach (EntryListExport ele in elecToUse)
                        {
                            if (ele.includeEntry && ele.GetEntry.AnswerType == AnswerType.QuestionVerbatim)
                            {
                                needVerbatim = true;
                            }
                        }
                        if (needVerbatim)
                        {
                            DialogResult r = MessageBox.Show(
                                    AllTexts.QUE_Data_NoVerbatim,
                                    AllTexts.INF_Banner_Question,
                                    MessageBoxButtons.YesNoCancel,
                                    MessageBoxIcon.Question);
                            // Yes rereads the data with AndOpenRawData and returns, so the user
                            // must press Finish again after the reload. Cancel stops. No goes on
                            // and exports without the verbatim data.
                            if (r == DialogResult.Yes)
                            {
                                DataFileOptions dfo = new DataFileOptions()
                                {
                                    MayNeedReload = true
                                };
                                userControlDataReadExport.DataReadStart(
                                    mainClass,
                                    pdMain,
                                    this,
                                    dfdl,
                                    DataReadRequest.AndOpenRawData,
                                    dfo);
                                return;
                            }
                            else if (r == DialogResult.Cancel)
                            {
                                return;
                            }
                        }
                    }
                }

                // UseDataNow decides whether the data can be used: Inconsistent stops, CanProceed
                // exports, and NeedsOpenRawData rereads the raw data. Any other answer falls
                // through and does nothing.
                UseDataAnswer udi = dfd.UseDataNow(false);
                if (udi == UseDataAnswer.Inconsistent)
                {
                    return;
                }

                if (udi == UseDataAnswer.CanProceed)
                {
                    Cursor oldCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    try
                    {
                        // CreateExportDetails must fill ded before ScanDataForSizes reads it with
                        // the filter. An error in this block is shown, and the export below is
                        // still attempted.
                        this.CreateExportDetails();
                        CodeRunDataExport.ScanDataForSizes(
                            dfd,
                            ded,
                            eui.euib.Dtc);
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    this.Cursor = oldCursor;

                    // dataFileOutBusy makes Cancel and timerReload_Tick hold off, and makes
                    // SetButtons keep Finish disabled, while CreateDataNow runs.
                    this.dataFileOutBusy = true;
                    oldCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    try
                    {
                        this.CreateDataNow();
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    this.Cursor = oldCursor;
                    SetButtons();
                    this.dataFileOutBusy = false;
                    return;
                }
                else if (udi == UseDataAnswer.NeedsOpenRawData)
                {
                    DataFileOptions dfo = new DataFileOptions()
                    {
                        MayNeedReload = true
                    };
                    userControlDataReadExport.DataReadStart(
                        mainClass,
                        pdMain,
                        this,
                        dfdl,
                        DataReadRequest.AndOpenRawData,
                        dfo);
                    return;
                }
            }
        }

        /// <summary>
        /// click the save details button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Saving is allowed from any page; SetButtons enables it once the filter is valid and
            // the list has at least one entry.
            SaveDataExportDetails();
        }

        /// <summary>
        /// change in all records selected
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonAll_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons raise CheckedChanged on every switch, so each handler acts only
            // for the button that became checked.
            if (radioButtonAll.Checked)
            {
                userControlFilterExport.Visible = false;
                this.StartTimerFilter();
                return;
            }
        }

        /// <summary>
        /// change in filter records selected
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonFilter_CheckedChanged(object sender, EventArgs e)
        {
            // The filter control is shown and given focus, and a recount starts. IsFilterOK now
            // depends on the definition being valid.
            if (radioButtonFilter.Checked)
            {
                userControlFilterExport.Visible = true;
                userControlFilterExport.SetFocusToDefinition();
                this.StartTimerFilter();
                return;
            }
        }

        /// <summary>
        /// Handles the change in normal excel output button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonReadableOpenXML_CheckedChanged(object sender, EventArgs e)
        {
            // LoadDataExportDetails sets these radio buttons itself, and this guard keeps that
            // from rebuilding eti or the list.
            if (loadDetailsInProgress)
            {
                return;
            }

            // Only the newly checked button acts; the one being unchecked in panel1 also raises
            // CheckedChanged.
            if (radioButtonReadableOpenXML.Checked)
            {
                eoNow = ExportOverall.NormalExcel;
                // A new ExportTypeInfo for the new output kind replaces the old one, so the type
                // and how settings chosen for the previous kind are not kept. The export control
                // is restarted to show it.
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);

                EntryListInfoCollection elic;
                // On the first output change, the list starts from all project entries. After
                // that, or after a details load, the current list is filtered by the new settings
                // instead.
                if (!this.exportTypeSet)
                {
                    pdMain.Pdp.GetEntryListInfoAll(out elic);
                    this.exportTypeSet = true;
                }
                else
                {
                    GetListNow(out elic);
                }
                // MakeEntryListUse rebuilds every row, including each entry's own how settings,
                // from the new eti.
                MakeEntryListUse(elic);
                SetButtons();
            }
        }

        /// <summary>
        /// Handles the change in portable excel output button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonPortableOpenXML_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard as the other output radios, so a details load can set this button without
            // side effects.
            if (loadDetailsInProgress)
            {
                return;
            }

            if (radioButtonPortableOpenXML.Checked)
            {
                // PortableExcel is one of the two kinds for which MakeEntryListUse strips non-data
                // entries from the incoming list.
                eoNow = ExportOverall.PortableExcel;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);

                EntryListInfoCollection elic;
                if (!this.exportTypeSet)
                {
                    pdMain.Pdp.GetEntryListInfoAll(out elic);
                    this.exportTypeSet = true;
                }
                else
                {
                    GetListNow(out elic);
                }
                MakeEntryListUse(elic);
                SetButtons();
            }
        }

        /// <summary>
        /// Handles the change in normal csv output button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonReadableCSV_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during a details load.
            if (loadDetailsInProgress)
            {
                return;
            }

            if (radioButtonReadableCSV.Checked)
            {
                // NormalCSV output goes through CreateExportedData and is shown in FormRawCSV,
                // with no file dialog.
                eoNow = ExportOverall.NormalCSV;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);

                EntryListInfoCollection elic;
                if (!this.exportTypeSet)
                {
                    pdMain.Pdp.GetEntryListInfoAll(out elic);
                    this.exportTypeSet = true;
                }
                else
                {
                    GetListNow(out elic);
                }
                MakeEntryListUse(elic);
                SetButtons();
            }
        }

        /// <summary>
        /// Handles the change in portable csv output button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonPortableCSV_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during a details load.
            if (loadDetailsInProgress)
            {
                return;
            }

            if (radioButtonPortableCSV.Checked)
            {
                // PortableCSV also strips non-data entries in MakeEntryListUse and
                // MakeEntryListAdd.
                eoNow = ExportOverall.PortableCSV;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);

                EntryListInfoCollection elic;
                if (!this.exportTypeSet)
                {
                    pdMain.Pdp.GetEntryListInfoAll(out elic);
                    this.exportTypeSet = true;
                }
                else
                {
                    GetListNow(out elic);
                }
                MakeEntryListUse(elic);
                SetButtons();
            }
        }

        /// <summary>
        /// Handles the change in data listing csv output button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonDataListingCSV_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during a details load.
            if (loadDetailsInProgress)
            {
                return;
            }

            if (radioButtonDataListingCSV.Checked)
            {
                // ListCSV is the only kind that CreateDataNow builds with
                // CodeRunDataList.MakeListSpread instead of CreateExportedData.
                eoNow = ExportOverall.ListCSV;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);

                EntryListInfoCollection elic;
                if (!this.exportTypeSet)
                {
                    pdMain.Pdp.GetEntryListInfoAll(out elic);
                    this.exportTypeSet = true;
                }
                else
                {
                    GetListNow(out elic);
                }
                MakeEntryListUse(elic);
                SetButtons();
            }
        }

        /// <summary>
        /// Handles the change in readable text output button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonReadableTXT_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during a details load.
            if (loadDetailsInProgress)
            {
                return;
            }

            if (radioButtonReadableTXT.Checked)
            {
                // NormalText output is written as a UTF-8 file chosen through a save dialog in
                // CreateDataNow.
                eoNow = ExportOverall.NormalText;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);

                EntryListInfoCollection elic;
                if (!this.exportTypeSet)
                {
                    pdMain.Pdp.GetEntryListInfoAll(out elic);
                    this.exportTypeSet = true;
                }
                else
                {
                    GetListNow(out elic);
                }
                MakeEntryListUse(elic);
                SetButtons();
            }
        }

        /// <summary>
        /// Handles the change in portable text output button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void radioButtonPortableTXT_CheckedChanged(object sender, EventArgs e)
        {
            // Ignored during a details load.
            if (loadDetailsInProgress)
            {
                return;
            }

            if (radioButtonPortableTXT.Checked)
            {
                // PortableText also takes the text-file path in CreateDataNow, but unlike the
                // portable Excel and CSV kinds it keeps non-data entries.
                eoNow = ExportOverall.PortableText;
                eti = new ExportTypeInfo(this, eoNow);
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);

                EntryListInfoCollection elic;
                if (!this.exportTypeSet)
                {
                    pdMain.Pdp.GetEntryListInfoAll(out elic);
                    this.exportTypeSet = true;
                }
                else
                {
                    GetListNow(out elic);
                }
                MakeEntryListUse(elic);
                SetButtons();
            }
        }

        /// <summary>
        /// button to set all entries selected
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonAll_Click(object sender, EventArgs e)
        {
            // Replaces the whole list with every project entry, filtered by the current eti type
            // settings.
            EntryListInfoCollection elic;
            pdMain.Pdp.GetEntryListInfoAll(out elic);
            MakeEntryListUse(elic);
            SetButtons();
        }

        /// <summary>
        /// button to set main window selected entries
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonMainSelected_Click(object sender, EventArgs e)
        {
            // Replaces the whole list with the entries selected in the main window, filtered the
            // same way.
            EntryListInfoCollection elic;
            mainClass.SetSelectedList(true, out elic);
            MakeEntryListUse(elic);
            SetButtons();
        }

        /// <summary>
        /// Adds the entries in the main window to the list
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonMainAdd_Click(object sender, EventArgs e)
        {
            // Appends rather than replaces; see MakeEntryListAdd for the rules.
            this.MakeEntryListAdd();
            SetButtons();
        }

        /// <summary>
        /// button to set one of the listbox entries
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void listViewExportEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ShowEntriesToExport sets item selection itself, which raises this event; the guard
            // keeps those programmatic changes from re-entering.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                ShowEntrySettings();
            }
        }

        /// <summary>
        /// button to select multi-code as single for selected multi-coded entries
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonSingle_Click(object sender, EventArgs e)
        {
            // Each list-editing button first rebuilds elecSelected from the list view, so the
            // change applies to what is selected on screen now.
            if (!this.showInProgress)
            {
                GetSelectedEntries();

                ChangeMulti(ExportMultiType.Single);
            }
        }

        /// <summary>
        /// button to select multi-code as every for selected multi-coded entries
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonEvery_Click(object sender, EventArgs e)
        {
            // Same pattern as Single, with the Every multi-coded mode.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                ChangeMulti(ExportMultiType.Every);
            }
        }

        /// <summary>
        /// button to select multi-code as spread for selected multi-coded entries
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonSpread_Click(object sender, EventArgs e)
        {
            // Same pattern as Single, with the Spread multi-coded mode.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                ChangeMulti(ExportMultiType.Spread);
            }
        }

        /// <summary>
        /// button to select responses as text for selected entries
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonText_Click(object sender, EventArgs e)
        {
            // Checked in ChangeAsText means responses are exported as text.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                ChangeAsText(CheckState.Checked);
            }
        }

        /// <summary>
        /// button to select responses as values for selected entries
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void buttonValue_Click(object sender, EventArgs e)
        {
            // Unchecked in ChangeAsText means responses are exported as values.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                ChangeAsText(CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Move items up in entry list
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            // false means move toward the top of the list.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                MoveUpOrDown(false);
            }
        }

        /// <summary>
        /// Move items down in entry list
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            // true makes MoveUpOrDown reverse the lists, apply the upward move, and reverse back.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                MoveUpOrDown(true);
            }
        }

        /// <summary>
        /// remove entries from the list
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Removes every selected row, including the serial row if it is selected.
            if (!this.showInProgress)
            {
                GetSelectedEntries();
                RemoveEntriesFromList();
            }
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// Moves to tab.
        /// </summary>
        /// <param name="tabpageNew">The tabpage.</param>
        private void MoveToTab(TabPage tabpageNew)
        {
            // The label of the page being left goes back to the normal font before the new page is
            // marked.
            if (tabpageLast != null)
            {
                if (tabpageLast == tabPageData)
                {
                    labelData.Font = fontNormal;
                }
                else if (tabpageLast == tabPageFilter)
                {
                    labelFilter.Font = fontNormal;
                }
                else if (tabpageLast == tabPageOutput)
                {
                    labelOutput.Font = fontNormal;
                }
                else if (tabpageLast == tabPageEntries)
                {
                    labelEntries.Font = fontNormal;
                }
            }

            // Once Load has attached the handler, this raises SelectedIndexChanged when the page
            // differs. The handler calls MoveToTab again for the same page, and that inner call
            // assigns the already-selected tab, so the nesting stops there.
            tabControlExport.SelectedTab = tabpageNew;

            // Called after the page change, because Previous and Next depend on which page is
            // selected.
            SetButtons();

            if (tabControlExport.SelectedTab == tabPageData)
            {
                labelData.Font = fontBold;
            }
            else if (tabControlExport.SelectedTab == tabPageFilter)
            {
                labelFilter.Font = fontBold;
            }
            else if (tabControlExport.SelectedTab == tabPageOutput)
            {
                labelOutput.Font = fontBold;
            }
            else if (tabControlExport.SelectedTab == tabPageEntries)
            {
                labelEntries.Font = fontBold;
            }

            // Remembered so the next call can un-bold this step's label.
            tabpageLast = tabpageNew;
        }

        /// <summary>
        /// Sets the enabled status for the buttons.
        /// </summary>
        private void SetButtons()
        {
            // The serial row counts, so a list holding only the serial row still counts as
            // non-empty.
            bool listNotEmpty = elecToUse != null && elecToUse.Count > 0;

            buttonPrevious.Enabled = (tabControlExport.SelectedTab != tabPageData);
            buttonNext.Enabled = (tabControlExport.SelectedTab != tabPageEntries);
            // Finish needs a valid filter, a finished record count, no running export and a
            // non-empty list. When the file came from the reader control, that control must also
            // report data available. Save needs only the filter and the list.
            if (dfdAtStart != null)
            {
                buttonFinish.Enabled =
                    (IsFilterOK() && countedRecords && !dataFileOutBusy) && listNotEmpty;
            }
            else
            {
                buttonFinish.Enabled =
                    (userControlDataReadExport.IsDataAvailable() && IsFilterOK() && countedRecords && !dataFileOutBusy) && listNotEmpty;
            }
            buttonSave.Enabled = IsFilterOK() && listNotEmpty;
        }

        /// <summary>
        /// check filter definitions if need be
        /// </summary>
        /// <returns>if filter well defined</returns>
        private bool IsFilterOK()
        {
            // With all records chosen, any filter definition is ignored; otherwise the filter
            // control must accept its definition.
            if (radioButtonAll.Checked)
            {
                return true;
            }
            return radioButtonFilter.Checked && userControlFilterExport.IsDefinitionOK();
        }

        /// <summary>
        /// get list required based on settings
        /// </summary>
        /// <param name="elicToUse">entry list</param>
        private void GetListNow(out EntryListInfoCollection elicToUse)
        {
            // Only the entry reference of each row is carried over; each row's own how settings
            // are dropped, and MakeEntryListUse rebuilds them from eti.ethi.
            elicToUse = new EntryListInfoCollection();
            foreach (EntryListExport ele in elecToUse)
            {
                EntryListInfo eli = new EntryListInfo();
                eli.EntryGet = ele.GetEntry;
                elicToUse.Add(eli);
            }
        }

        /// <summary>
        /// make the entry list from the entry collection given
        /// </summary>
        /// <param name="elicToUse">entry list</param>
        private void MakeEntryListUse(EntryListInfoCollection elicToUse)
        {
            // Resets the count label to its template until ShowHowManyEntries writes the new
            // count.
            labelEntriesOut.Text = strEntriesOut;

            // The previous guard value is saved and restored, so a caller that already holds
            // showInProgress keeps it after this returns.
            bool oldShow = showInProgress;
            showInProgress = true;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Portable Excel and CSV exports carry data entries only. RemoveAllNonData changes
                // the collection passed in.
                if (eoNow == ExportOverall.PortableExcel ||
                    eoNow == ExportOverall.PortableCSV)
                {
                    elicToUse.RemoveAllNonData();
                }

                // A new collection replaces the old one, so ded.elec and elecSelected still refer
                // to the old rows until they are refreshed.
                elecToUse = new EntryListExportCollection();
                ExportTypeEntryInfo etei = eti.etei;
                ExportTypeHowInfo ethi = eti.ethi;

                // When serial output is chosen, a serial row goes first. It is built by the
                // project, titled with the chosen header, placed at column 1 and marked
                // DataConstants.Serial, which ShowHowManyEntries and ShowEntriesToExport treat
                // separately.
                if (etei.csGeneralSerial == CheckState.Checked)
                {
                    VariableEntry evSerial = pdMain.Pdp.MakeSerialEntry();
                    evSerial.Text = eti.etei.strSerialHeader;
                    ExportTypeHowInfo ethiSerial = ethi.Clone();

                    EntryListExport eleSerial = new EntryListExport(0, DataConstants.Serial, evSerial, 1, ethiSerial);
                    elecToUse.Add(eleSerial);
                }

                for (int i = 0; i < elicToUse.Count; i++)
                {
                    // The entry's current 1-based position is found by the entry or its name and
                    // stored back for later lookups. A result of 0 or less means the entry is no
                    // longer in the project and is skipped.
                    elicToUse[i].LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                        elicToUse[i].EntryGet,
                        elicToUse[i].LastKnownBase1);
                    int index1 = elicToUse[i].LastKnownBase1;
                    if (index1 > 0)
                    {
                        Entry entry = pdMain.Pdp.Entries[index1 - 1];
                        // columnInData is read from edic at the same 0-based index. A column of 0
                        // or less means the entry has no data in the file, and it is skipped.
                        int col = edic[index1 - 1].columnInData;
                        if (col > 0)
                        {
                            // Each row gets its own copy of the how settings, so ChangeMulti and
                            // ChangeAsText on one row leave the others alone.
                            ExportTypeHowInfo etepNew = ethi.Clone();

                            bool use = false;
                            // For a question, the general ZZZ or question switch decides first,
                            // then the switch for its answer type. Answer types not listed here
                            // leave use false.
                            if (entry.EntryType == EntryTypes.Question)
                            {
                                if (entry.IsZZZ)
                                {
                                    use = etei.csGeneralZZZ == CheckState.Checked;
                                }
                                else
                                {
                                    use = etei.csGeneralQuestion == CheckState.Checked;
                                }
                                if (use)
                                {
                                    use = false;
                                    if (entry.AnswerType == AnswerType.QuestionSingle)
                                    {
                                        use = etei.csQSingle == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionMulti)
                                    {
                                        use = etei.csQMulti == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionInteger)
                                    {
                                        use = etei.csQInteger == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionFloat)
                                    {
                                        use = etei.csQFloat == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionCharacter)
                                    {
                                        use = etei.csQCharacter == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionVerbatim)
                                    {
                                        use = etei.csQVerbatim == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionDate)
                                    {
                                        use = etei.csQDate == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionTime)
                                    {
                                        use = etei.csQTime == CheckState.Checked;
                                    }
                                }
                            }
                            else if (entry.EntryType == EntryTypes.Variable)
                            {
                                use = etei.csGeneralVariable == CheckState.Checked;
                                if (use)
                                {
                                    use = false;
                                    if (entry.AnswerType == AnswerType.QuestionSingle)
                                    {
                                        use = etei.csVSingle == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionMulti)
                                    {
                                        use = etei.csVMulti == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionInteger)
                                    {
                                        use = etei.csVInteger == CheckState.Checked;
                                    }
                                    else if (entry.AnswerType == AnswerType.QuestionFloat)
                                    {
                                        use = etei.csVFloat == CheckState.Checked;
                                    }
                                }
                            }
                            else if (entry.EntryType == EntryTypes.Filter)
                            {
                                // Filter entries are split into on-hold and other filters, each
                                // with its own switch. Entry types matched by no branch are never
                                // used.
                                if (((FilterEntry)entry).FilterEntryType == FilterEntryTypes.OnHold)
                                {
                                    use = etei.csGeneralHold == CheckState.Checked;
                                }
                                else
                                {
                                    use = etei.csGeneralFilter == CheckState.Checked;
                                }
                            }
                            if (use)
                            {
                                // Column widths and multi-coded layout are worked out from the
                                // entry before the row is added.
                                SetColumnsForEntry(entry, etepNew);
                                EntryListExport ele = new EntryListExport(0, DataConstants.NoConstant, entry, col, etepNew);
                                elecToUse.Add(ele);
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // After an error, the rows added so far are kept as the new list.
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = oldCursor;

            ShowHowManyEntries();
            // -1 means the redrawn list is not scrolled to any row.
            keepEntryVisible = -1;
            showInProgress = oldShow;

            // Runs after the guard is restored. ShowEntriesToExport sets its own guard and finally
            // calls ShowEntrySettings, which acts only if the restored value is false.
            ShowEntriesToExport();
        }

        /// <summary>
        /// add the main window selected entries to the entry list
        /// </summary>
        private void MakeEntryListAdd()
        {
            // Entries are taken from the main window selection and appended. The etei type
            // switches are not applied here, unlike in MakeEntryListUse.
            labelEntriesOut.Text = strEntriesOut;

            bool oldShow = showInProgress;
            showInProgress = true;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                EntryListInfoCollection elicToUse;
                mainClass.SetSelectedList(true, out elicToUse);

                // The same data-only rule as MakeEntryListUse for portable Excel and CSV.
                if (eoNow == ExportOverall.PortableExcel ||
                    eoNow == ExportOverall.PortableCSV)
                {
                    elicToUse.RemoveAllNonData();
                }

                ExportTypeHowInfo ethi = eti.ethi;

                for (int i = 0; i < elicToUse.Count; i++)
                {
                    elicToUse[i].LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                        elicToUse[i].EntryGet,
                        elicToUse[i].LastKnownBase1);
                    int index1 = elicToUse[i].LastKnownBase1;
                    if (index1 > 0)
                    {
                        Entry entry = pdMain.Pdp.Entries[index1 - 1];

                        // Duplicates are found by entry reference, so an entry already in the list
                        // is not added again.
                        bool isNew = true;
                        foreach (EntryListExport ele in elecToUse)
                        {
                            if (ele.GetEntry == entry)
                            {
                                isNew = false;
                                break;
                            }
                        }

                        if (isNew)
                        {
                            int col = edic[index1 - 1].columnInData;
                            if (col > 0)
                            {
                                ExportTypeHowInfo etepNew = ethi.Clone();

                                SetColumnsForEntry(entry, etepNew);
                                EntryListExport ele = new EntryListExport(0, DataConstants.NoConstant, entry, col, etepNew);
                                elecToUse.Add(ele);
                                // keepEntryVisible is set to the index of the last added row, so
                                // the redraw scrolls to it.
                                keepEntryVisible = elecToUse.Count - 1;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            ShowHowManyEntries();
            ShowEntriesToExport();

            this.Cursor = oldCursor;

            showInProgress = oldShow;
        }

        /// <summary>
        /// Entries the list how changed.
        /// </summary>
        private void EntryListHowChanged()
        {
            // Every row is overwritten with a fresh copy of the global how settings. Text or value
            // and multi-coded choices made for single rows are therefore lost.
            labelEntriesOut.Text = strEntriesOut;

            bool oldShow = showInProgress;
            showInProgress = true;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                ExportTypeHowInfo ethi = eti.ethi;
                foreach (EntryListExport ele in elecToUse)
                {
                    ele.ethi = ethi.Clone();
                    // A row without an entry keeps the copied settings, but its columns are not
                    // recalculated.
                    if (ele.GetEntry != null)
                    {
                        SetColumnsForEntry(ele.GetEntry, ele.ethi);
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            ShowHowManyEntries();
            ShowEntriesToExport();

            this.Cursor = oldCursor;

            showInProgress = oldShow;
        }

        /// <summary>
        /// Sets the columns for entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="ethi">The ethei.</param>
        private void SetColumnsForEntry(
            Entry entry,
            ExportTypeHowInfo ethi)
        {
            // -1 is the default for entries that are not multi-coded and for multi-coded entries
            // with no fixed column count.
            int multiColumns = -1;
            if (entry.IsQuestionOrVariable)
            {
                QueVarEntry qve = (QueVarEntry)entry;
                if (qve.HasResponseFromList)
                {
                    // Unless the user fixed the response size, the digits come from
                    // EntryExportLength, which may be -1.
                    if (ethi.csResponseSize != CheckState.Checked)
                    {
                        ethi.responseDigits = EntryExportLength(qve);
                    }
                    // Column counts matter only for multi-coded entries not exported as Single. A
                    // user-set count wins. Every counts the responses that are not print-only and
                    // have non-blank text, but only when csResponseUnallocated is Unchecked. Other
                    // modes use DataRepeats for questions that have it. For example, Every over 5
                    // responses, one print-only and one with blank text, gives 3.
                    if (qve.AnswerType == AnswerType.QuestionMulti && ethi.Emt != ExportMultiType.Single)
                    {
                        if (ethi.csMultiSetColumns == CheckState.Checked)
                        {
                            multiColumns = ethi.multiColumns;
                        }
                        else if (ethi.Emt == ExportMultiType.Every)
                        {
                            multiColumns = 0;
                            foreach (Response r in qve.ResponseList)
                            {
                                if (!(r.PrintOnly) && ethi.csResponseUnallocated == CheckState.Unchecked && !string.IsNullOrWhiteSpace(r.Text))
                                {
                                    multiColumns++;
                                }
                            }
                        }
                        else if (qve.EntryType == EntryTypes.Question && qve.DataRepeats > 0)
                        {
                            multiColumns = qve.DataRepeats;
                        }
                        else
                        {
                            multiColumns = -1;
                        }
                    }
                    // A count of 0, such as Every with csResponseUnallocated checked, is raised to
                    // 1, so at least one column is written.
                    if (multiColumns == 0)
                    {
                        multiColumns = 1;
                    }
                }
            }
            ethi.multiColumns = multiColumns;
            if (entry.IsQuestionOrVariable)
            {
                QueVarEntry qve = (QueVarEntry)entry;
                // Value-type entries get their digits from EntryExportLength unless the user fixed
                // them. For float entries that length is cut by 2 when it is 3 or more: a width of
                // 8 gives 6 digits, while a width of 2 stays 2. Decimals become -1 unless set by
                // the user.
                if (qve.HasResponseAsValue)
                {
                    if (qve.AnswerType == AnswerType.QuestionInteger
                        && ethi.csValueSetDigits != CheckState.Checked)
                    {
                        ethi.valueDigits = EntryExportLength(qve);
                    }
                    if (qve.AnswerType == AnswerType.QuestionFloat)
                    {
                        if (ethi.csValueSetDigits != CheckState.Checked)
                        {
                            ethi.valueDigits = EntryExportLength(qve);
                            if (ethi.valueDigits >= 3)
                            {
                                ethi.valueDigits -= 2;
                            }
                        }
                        if (ethi.csValueSetDecimals != CheckState.Checked)
                        {
                            ethi.valueDecimals = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Displays how many of the entries are to be exported
        /// </summary>
        private void ShowHowManyEntries()
        {
            // The serial row adds a prefix instead of a count, and rows with includeEntry false
            // are not counted. With a serial row and 12 included entries, the label reads the
            // short serial text, " + ", then "12 entries".
            string strSerial = "";
            int total = 0;
            foreach (EntryListExport ele in elecToUse)
            {
                if (ele.dc == DataConstants.Serial)
                {
                    strSerial = strSerial + AllTexts.INF_Serial_Short + " + ";
                }
                else if (ele.includeEntry)
                {
                    total++;
                }
            }
            this.labelEntriesOut.Text = strSerial + total.ToString() + strEntriesOut.Substring(1);
        }

        /// <summary>
        /// Returns the export length of an entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>export length</returns>
        private int EntryExportLength(Entry entry)
        {
            // A question with a positive DataWidth uses that width. Otherwise an entry with a
            // response list uses the digits needed for its highest response number. Anything else
            // returns -1, which callers store as the digit count.
            if (entry.IsQuestionOrVariable)
            {
                QueVarEntry qve = (QueVarEntry)entry;
                if (qve.EntryType == EntryTypes.Question && qve.DataWidth > 0)
                {
                    return qve.DataWidth;
                }
                else if (qve.HasResponseFromList)
                {
                    return General.DigitsNeeded(qve.ResponseList.HighestResponseNumber);
                }
            }
            return -1; // skip
        }

        /// <summary>
        /// Show what entries are set for export
        /// </summary>
        private void ShowEntriesToExport()
        {
            // The list view is rebuilt from elecToUse, and elecSelected decides which rows are
            // selected again.
            bool oldShow = showInProgress;
            showInProgress = true;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            // Only rows with includeEntry set are shown, so list view positions can differ from
            // positions in elecToUse.
            listViewExportEntries.Items.Clear();
            listViewExportEntries.BeginUpdate();
            try
            {
                foreach (EntryListExport ele in elecToUse)
                {
                    if (ele.includeEntry)
                    {
                        Entry entry = ele.GetEntry;
                        // The row object is kept in Tag, and GetSelectedEntries maps selected
                        // items back to rows through it.
                        ListViewItem li = new ListViewItem(entry.Name, 0) { Tag = ele };
                        if (ele.dc == DataConstants.Serial)
                        {
                            li.ImageIndex = 26;
                        }
                        else
                        {
                            li.ImageIndex = (int)entry.EntryType;
                        }
                        // The Seq column shows the entry's 1-based position in the project, found
                        // by name.
                        li.SubItems.Add(pdMain.Pdp.EntryFindEntryBase1(entry.Name).ToString());
                        li.SubItems.Add(CompanionTools.TextToDisplay(entry.Text));
                        string STRType = string.Empty;
                        // The type column is filled only for entries with a response list: text or
                        // value, plus the multi-coded mode for multi answers.
                        if (entry.HasResponseFromList)
                        {
                            if (ele.ethi.csResponseAsText == CheckState.Checked)
                            {
                                STRType = AllTexts.INF_Export_Text;
                            }
                            else
                            {
                                STRType = AllTexts.INF_Export_Value;
                            }
                            if (entry.AnswerType == AnswerType.QuestionMulti)
                            {
                                if (ele.ethi.Emt == ExportMultiType.Single)
                                {
                                    STRType += " (Single)";
                                }
                                else if (ele.ethi.Emt == ExportMultiType.Every)
                                {
                                    STRType += " (Every)";
                                }
                                else if (ele.ethi.Emt == ExportMultiType.Spread)
                                {
                                    STRType += " (Spread)";
                                }
                            }
                        }
                        li.SubItems.Add(STRType);
                        if (elecToUse != null)
                        {
                            // Selection is matched by row reference, so the same rows stay
                            // selected after the list is rebuilt.
                            foreach (EntryListExport eleS in elecSelected)
                            {
                                if (eleS == ele)
                                {
                                    li.Selected = true;
                                }
                            }
                        }
                        listViewExportEntries.Items.Add(li);
                    }
                }
                // Clamps the row to keep in view: with 10 rows and keepEntryVisible 12, row 9 is
                // scrolled into view.
                if (keepEntryVisible >= listViewExportEntries.Items.Count)
                {
                    keepEntryVisible = listViewExportEntries.Items.Count - 1;
                }
                if (keepEntryVisible >= 0)
                {
                    listViewExportEntries.Items[keepEntryVisible].EnsureVisible();
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            listViewExportEntries.EndUpdate();
            // elecSelected is rebuilt from what is now selected on screen.
            GetSelectedEntries();

            this.Cursor = oldCursor;

            showInProgress = oldShow;

            // ShowEntrySettings returns at once if the caller still holds the guard, as
            // ChangeMulti, ChangeAsText, MoveUpOrDown and RemoveEntriesFromList do.
            ShowEntrySettings();
        }

        /// <summary>
        /// Change how multi-coded questions are exported
        /// </summary>
        /// <param name="emt">The type of multi   </param>
        private void ChangeMulti(ExportMultiType emt)
        {
            if (elecSelected != null)
            {
                bool oldShow = showInProgress;
                showInProgress = true;
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    foreach (EntryListExport ele in elecSelected)
                    {
                        Entry entry = ele.GetEntry;
                        // Only multi-coded entries change; other selected rows keep their
                        // settings.
                        if (entry != null && entry.AnswerType == AnswerType.QuestionMulti)
                        {
                            ele.ethi.Emt = emt;
                        }
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                ShowEntriesToExport();
                this.Cursor = oldCursor;
                showInProgress = oldShow;
            }
        }

        /// <summary>
        /// Change questions to answer as text or values
        /// </summary>
        /// <param name="csText">The export answer as text or not.</param>
        private void ChangeAsText(CheckState csText)
        {
            if (elecSelected != null)
            {
                // keepEntryVisible ends on the last selected response row, unless some row
                // actually changed, in which case it is the first such row. With selected rows at
                // 3, 5 and 8 where only 5 changes, it is 5; if none change, it is 8.
                keepEntryVisible = -1;
                int keepEntryPartial = -1;
                bool oldShow = showInProgress;
                showInProgress = true;
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    foreach (EntryListExport ele in elecSelected)
                    {
                        Entry entry = ele.GetEntry;
                        if (entry != null && entry.HasResponseFromList)
                        {
                            keepEntryVisible = elecToUse.IndexOf(ele);
                            if (keepEntryPartial < 0 && ele.ethi.csResponseAsText != csText)
                            {
                                keepEntryPartial = elecToUse.IndexOf(ele);
                            }
                            if (csText == CheckState.Checked)
                            {
                                ele.ethi.csResponseAsText = CheckState.Checked;
                            }
                            else
                            {
                                ele.ethi.csResponseAsText = CheckState.Unchecked;
                            }
                        }
                    }
                    if (keepEntryPartial >= 0)
                    {
                        keepEntryVisible = keepEntryPartial;
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                ShowEntriesToExport();
                this.Cursor = oldCursor;
                showInProgress = oldShow;
            }
        }

        /// <summary>
        /// Move entry up or down in the list
        /// </summary>
        /// <param name="ifDown">if should move down</param>
        private void MoveUpOrDown(bool ifDown)
        {
            // Works in place on elecToUse; the list view is then redrawn from it.
            bool oldShow = showInProgress;
            showInProgress = true;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                keepEntryVisible = -1;
                if (elecToUse != null)
                {
                    // Moving down reuses the upward algorithm on reversed lists. elecSelected
                    // stays reversed, but ShowEntriesToExport rebuilds it from the screen.
                    if (ifDown)
                    {
                        elecToUse.Reverse();
                        elecSelected.Reverse();
                    }

                    int keepFixLine = -1;
                    // elecSelected follows list view order, so each selected row swaps with the
                    // row above unless it sits just below keepFixLine, the last row that must not
                    // move. For A B C D with B and C selected, the result is B C A D. With A and C
                    // selected, A stays and the result is A C B D.
                    foreach (EntryListExport ele in elecSelected)
                    {
                        int index = elecToUse.IndexOf(ele);
                        if (keepEntryVisible < 0)
                        {
                            keepEntryVisible = index;
                        }
                        if (index > keepFixLine + 1)
                        {
                            EntryListExport eleTemp = elecToUse[index];
                            elecToUse[index] = elecToUse[index - 1];
                            elecToUse[index - 1] = eleTemp;
                            keepFixLine = index - 1;
                        }
                        else
                        {
                            keepFixLine = index;
                        }
                    }
                    // elecToUse is reversed back. The scroll target is converted as Count minus
                    // the reversed index: with 4 rows and a first reversed index of 1, it becomes
                    // 3.
                    if (ifDown)
                    {
                        elecToUse.Reverse();
                        if (keepEntryVisible >= 0)
                        {
                            keepEntryVisible = elecToUse.Count - keepEntryVisible;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowHowManyEntries();
            ShowEntriesToExport();

            this.Cursor = oldCursor;

            showInProgress = oldShow;
        }

        /// <summary>
        /// Remove the entry from the list of entries to be exported
        /// </summary>
        private void RemoveEntriesFromList()
        {
            bool oldShow = showInProgress;
            showInProgress = true;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // keepEntryVisible is set to two past the index of the last removed row, and
                // ShowEntriesToExport clamps it. Removing the row at index 4 gives 6.
                keepEntryVisible = -1;
                if (elecToUse != null)
                {
                    foreach (EntryListExport ele in elecSelected)
                    {
                        if (elecToUse.Contains(ele))
                        {
                            keepEntryVisible = elecToUse.IndexOf(ele) + 2;
                            elecToUse.Remove(ele);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowHowManyEntries();
            ShowEntriesToExport();

            this.Cursor = oldCursor;

            showInProgress = oldShow;
        }

        /// <summary>
        /// get the entries selected for one or more changes
        /// </summary>
        private void GetSelectedEntries()
        {
            // Always a new collection, so elecSelected is never null after this, even when nothing
            // is selected.
            elecSelected = new EntryListExportCollection();
            foreach (ListViewItem li in this.listViewExportEntries.SelectedItems)
            {
                if (li.Tag != null)
                {
                    elecSelected.Add((EntryListExport)(li.Tag));
                }
            }

            // With 3 rows selected the label reads "3 selected:"; it is hidden when the list is
            // empty.
            labelSelectedEntries.Visible = this.listViewExportEntries.Items.Count > 0;
            labelSelectedEntries.Text = elecSelected.Count.ToString() + this.strEntriesSelected.Substring(1);
        }

        /// <summary>
        /// Shows the entry settings
        /// </summary>
        private void ShowEntrySettings()
        {
            // Returns when a caller is still rebuilding the list, so buttons are not set from
            // half-built state.
            if (showInProgress)
            {
                return;
            }

            bool oldShow = showInProgress;
            showInProgress = true;
            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // set the elecSelected above

                bool selected = false;
                bool containsResponses = false;
                bool containsMulti = false;
                ExportMultiType commonMulti = ExportMultiType.None;

                // selected is true whenever elecSelected exists, even if it holds no rows.
                if (elecSelected != null)
                {
                    selected = true;
                    foreach (EntryListExport ele in elecSelected)
                    {
                        Entry entry = ele.GetEntry;
                        if (entry != null && entry.HasResponseFromList)
                        {
                            containsResponses = true;
                            if (entry.AnswerType == AnswerType.QuestionMulti)
                            {
                                if (containsMulti)
                                {
                                    if (ele.ethi.Emt != commonMulti)
                                    {
                                        commonMulti = ExportMultiType.None;
                                    }
                                }
                                else
                                {
                                    commonMulti = ele.ethi.Emt;
                                    containsMulti = true;
                                }
                            }
                        }
                    }
                }

                // Remove and move need a selection; the multi-coded buttons need a selected
                // multi-coded response entry; Text and Value need any selected entry with a
                // response list.
                buttonRemove.Enabled = selected;
                buttonMoveUp.Enabled = selected;
                buttonMoveDown.Enabled = selected;
                labelMove.Enabled = selected;

                buttonSingle.Enabled = containsMulti;
                buttonEvery.Enabled = containsMulti;
                buttonSpread.Enabled = containsMulti;

                buttonText.Enabled = containsResponses;
                buttonValue.Enabled = containsResponses;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.Cursor = oldCursor;

            showInProgress = oldShow;
        }

        /// <summary>
        /// Show how many records there are to process
        /// </summary>
        private void ShowRecordsToUse()
        {
            // The label keeps its "?" template if there is no data or the filter definition is not
            // valid.
            this.labelRecordsUse.Text = strRecordsUse;

            if ((dfdAtStart == null) && !userControlDataReadExport.IsDataAvailable())
            {
                return;
            }

            if (!IsFilterOK())
            {
                return;
            }

            int numData = 0;
            if (dfd != null && dfd.drb != null && dfd.drb.DataTable != null)
            {
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    DataRecordBlock drb = dfd.drb;
                    DataTable dtIn = drb.DataTable;

                    // With a filter, each row is tested against the definition, and only rows
                    // where IsDefinitionTrue returns true are counted. Without a filter, all rows
                    // are counted.
                    if (radioButtonFilter.Checked)
                    {           // check data
                        DataLog dl = new DataLog("", "", 100);
                        foreach (DataRow dr in dtIn.Rows)
                        {
                            // Columns 1 and 2 of each row are read as long and int to build
                            // RawSerialDetail. A row that does not cast throws, the error is
                            // shown, and the partial count is written to the label.
                            RawSerialDetail rsd = new RawSerialDetail((long)dr[1], (int)dr[2]);
                            DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(
                                dfd.dec,
                                null,
                                rsd,
                                dr,
                                dl);
                            DataLogItemTypes dlit = DataLogItemTypes.NoItem;
                            {
                                bool flag = false;
                                if (drb.IsDefinitionTrue(
                                    drqc,
                                    string.Empty,
                                    eui.euib.Dtc,
                                    ref flag,
                                    ref dlit))
                                {
                                    numData++;
                                }
                            }
                        }
                    }
                    else
                    {
                        numData = dtIn.Rows.Count;
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                this.Cursor = oldCursor;
            }
            this.labelRecordsUse.Text = numData.ToString() + strRecordsUse.Substring(1);
        }

        /// <summary>
        /// create the export data
        /// </summary>
        private void CreateDataNow()
        {
            // ListCSV uses the list builder and every other kind uses the general exporter. Both
            // return the number of records finished and the SpreadFileDetails used below.
            long numFinished = 0;
            DataLog dl = new DataLog("", "", 100);
            SpreadFileDetails sfd = null;

            Cursor oldCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (eoNow == ExportOverall.ListCSV)
                {
                    numFinished = CodeRunDataList.MakeListSpread(
                        pdMain.Pdp,
                        ded,
                        dfd.drb,
                        eui.euib.Dtc,
                        out dl,
                        out sfd);
                }
                else
                {
                    numFinished = CodeRunDataExport.CreateExportedData(
                        ded,
                        dfd,
                        eui.euib.Dtc,
                        out dl,
                        out sfd);
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = oldCursor;

            // Messages gathered during the export open in a separate owned log window.
            if (dl.HasContents)
            {
                FormDataLog formLog = new FormDataLog(mainClass, dl);
                this.AddOwnedForm(formLog);
                formLog.Show();
            }

            // If nothing was exported, the user is told, and no file is asked for.
            if (numFinished <= 0)
            {
                MessageBox.Show(
                    AllTexts.INF_Log_Nothing,
                    AllTexts.INF_Banner_Completed,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            string fileSave = null;
            // Only Excel and text output ask for a file name. CSV kinds go straight to FormRawCSV
            // at the end.
            if (eoNow == ExportOverall.PortableExcel ||
                eoNow == ExportOverall.NormalExcel ||
                eoNow == ExportOverall.PortableText ||
                eoNow == ExportOverall.NormalText)
            {
                try
                {
                    // The default file name is the data file name without its extension, followed
                    // by the exported text and the new extension.
                    string strRoot = Path.GetFileNameWithoutExtension(dfd.strFullName);
                    SaveFileDialog sfdtemp = new SaveFileDialog
                    {
                        Title = AllTexts.INF_File_Create,
                        CheckPathExists = true,
                        ValidateNames = true
                    };
                    // If the data file path has no directory part, the project directory is
                    // offered instead.
                    if (Path.GetDirectoryName(dfd.strFullName) != null)
                    {
                        sfdtemp.InitialDirectory = Path.GetDirectoryName(dfd.strFullName);
                    }
                    else
                    {
                        sfdtemp.InitialDirectory = pdMain.Pdp.ProjectDirectory;
                    }
                    if (eoNow == ExportOverall.PortableExcel || eoNow == ExportOverall.NormalExcel)
                    {
                        sfdtemp.Filter = "Spreadsheet|*.xlsx";
                        sfdtemp.DefaultExt = "xlsx";
                        if (dfd != null)
                        {
                            sfdtemp.FileName = strRoot + " " + AllTexts.INF_Data_Exported + ".xlsx";
                        }
                        else
                        {
                            sfdtemp.FileName = sfd.DtInUse.TableName + " " + AllTexts.INF_Data_Exported + ".xlsx";
                        }
                    }
                    else if (eoNow == ExportOverall.PortableText || eoNow == ExportOverall.NormalText)
                    {
                        sfdtemp.Filter = "Text file|*.txt";
                        sfdtemp.DefaultExt = "txt";
                        if (dfd != null)
                        {
                            sfdtemp.FileName = strRoot + " " + AllTexts.INF_Data_Exported + ".txt";
                        }
                        else
                        {
                            sfdtemp.FileName = sfd.DtInUse.TableName + " " + AllTexts.INF_Data_Exported + ".txt";
                        }
                    }
                    // Cancelling the dialog ends the export; the data built above is not kept.
                    if (sfdtemp.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    fileSave = sfdtemp.FileName;
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // ded.eo equals eoNow here, because CreateExportDetails copied it. The text is rebuilt
            // by CreateExportedText, written as UTF-8, and then opened by starting a process with
            // the quoted file name.
            if (ded.eo == ExportOverall.PortableText || ded.eo == ExportOverall.NormalText)
            {
                oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    DataLog dlNull;
                    StringBuilder sbText;
                    CodeRunDataExport.CreateExportedText(
                        ded,
                        dfd,
                        eui.euib.Dtc,
                        out dlNull,
                        out sbText);
                    System.IO.File.WriteAllText(fileSave, sbText.ToString(), Encoding.UTF8);

                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = "\"" + fileSave + "\"";
                        p.Start();
                    }
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                this.Cursor = oldCursor;
            }
            else if (eoNow == ExportOverall.PortableExcel || eoNow == ExportOverall.NormalExcel)
            {
                oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // All columns of the table in use are written, with strings turned into
                    // numbers where possible, and the new workbook is then opened through the main
                    // window's settings.
                    DataTableOptions dto = new DataTableOptions
                    {
                        Dtos = DataTableOutputScope.AllMultiSelected,
                        ColumnsOut = new List<int>(),
                        StringsToNumbers = true
                    };
                    for (int i = 0; i < sfd.DtInUse.Columns.Count; i++)
                    {
                        dto.ColumnsOut.Add(i);
                    }
                    OpenXMLHandling.CreateExcelDocument(dto, sfd.DsSpread, fileSave);
                    OpenXMLHandling.ViewFileInExcel(mainClass.psMain, fileSave);
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                this.Cursor = oldCursor;
            }
            else
            {
                // CSV kinds are shown in a non-modal FormRawCSV owned by this form, with the data
                // marked as changed.
                sfd.HasBeenChanged = true;
                FormRawCSV formExport = new FormRawCSV(mainClass, pdMain.Pdp, sfd);
                this.AddOwnedForm(formExport);
                formExport.Show();
            }
        }

        /// <summary>
        /// save the details
        /// </summary>
        private void SaveDataExportDetails()
        {
            // The dialog opens in the project directory and offers the name of the last loaded or
            // saved details file.
            this.saveFileDialogList.InitialDirectory = mainClass.GetProjectDirectory();
            this.saveFileDialogList.FileName = Path.GetFileName(strDetailsFull);
            if (saveFileDialogList.ShowDialog() == DialogResult.OK)
            {       // if there is a valid input filename
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                labelDetailsFolder.Text = "";
                labelDetailsFile.Text = "";

                // ded is refreshed from the current wizard state before it is written.
                this.CreateExportDetails();

                System.Xml.XmlTextWriter tr = null;
                try
                {
                    string strKeepDataFile = ded.StrDataFile;
                    // A form opened with a data file leaves the file name out of the saved
                    // details. The name is written back into ded after serialising.
                    if (dfdAtStart != null)
                    {
                        ded.StrDataFile = null;
                    }

                    tr = new System.Xml.XmlTextWriter(saveFileDialogList.FileName, Encoding.UTF8)
                    {
                        Formatting = System.Xml.Formatting.Indented
                    };
                    // The whole DataExportDetails object is written as indented UTF-8 XML;
                    // LoadDataExportDetails reads such files through
                    // CodeRunDataExport.ReadExportFile.
                    XmlSerializer serEPE = new XmlSerializer(typeof(DataExportDetails));
                    serEPE.Serialize(tr, ded);
                    if (dfdAtStart != null)
                    {
                        ded.StrDataFile = strKeepDataFile;
                    }

                    strDetailsFull = saveFileDialogList.FileName;
                    this.labelDetailsFolder.Text = this.strDetailsFolder + Path.GetDirectoryName(strDetailsFull);
                    this.labelDetailsFile.Text = this.strDetailsFile + Path.GetFileName(strDetailsFull);
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.Cursor = oldCursor;
                // The writer is closed after the try block, so it is also closed when serialising
                // failed.
                if (tr != null)
                {
                    tr.Close();
                }
            }
        }

        /// <summary>
        /// create the export details based on the current filter info
        /// </summary>
        private void CreateExportDetails()
        {
            // Copies every wizard choice into ded, which is used both for export and for saving.
            ded.useFilter = radioButtonFilter.Checked;
            ded.strFilterSyntax = eui.euib.Dtc.ToStringQDF();
            ded.strFilterText = eui.euib.DefinitionText;
            // The list itself is shared, not copied, so later edits to elecToUse also show in
            // ded.elec.
            ded.elec = elecToUse;
            ded.eo = eoNow;
            ded.AddQuestionText = checkBoxIncludeQuestions.Checked;
            // With no file, or a file without a name, StrDataFile is null; otherwise it is stored
            // relative to the project.
            if (dfd == null || string.IsNullOrWhiteSpace(dfd.strFullName))
            {
                ded.StrDataFile = null;
            }
            else
            {
                ded.StrDataFile = GeneralProject.GetRelativeToProject(pdMain.Pdp, dfd.strFullName);
            }
            // etei and ethi are copied so that later changes in the export control do not alter
            // ded.
            ded.etei = eti.etei.Clone();
            ded.ethi = eti.ethi.Clone();
        }

        /// <summary>
        /// loade the details
        /// </summary>
        private void LoadDataExportDetails()
        {
            try
            {
                DefTestCollection dtcNew = new DefTestCollection();
                this.openFileDialogList.InitialDirectory = mainClass.GetProjectDirectory();
                if (openFileDialogList.ShowDialog() == DialogResult.OK)
                {    // if there is a valid input filename
                    labelDetailsFolder.Text = "";
                    labelDetailsFile.Text = "";

                    string strName = openFileDialogList.FileName;

                    EntryLog elNull;
                    // The file is read into a new ded and a new filter collection, which replace
                    // the current ones. eti takes copies of the loaded settings, and the loaded
                    // entry list becomes elecToUse as it is, without the type filtering of
                    // MakeEntryListUse.
                    CodeRunDataExport.ReadExportFile(
                        true,
                        pdMain.Pdp,
                        strName,
                        out ded,
                        out dtcNew,
                        out elNull);
                    eti.etei = ded.etei.Clone();
                    eti.ethi = ded.ethi.Clone();
                    elecToUse = ded.elec;
                }
                else
                {
                    // Cancelling the dialog leaves every setting as it was.
                    return;
                }

                // Setting this to true raises radioButtonFilter_CheckedChanged, which shows the
                // filter control and starts a recount.
                radioButtonFilter.Checked = ded.useFilter;
                eui.euib.Dtc = dtcNew;
                eui.euib.DefinitionText = ded.strFilterText;
                // The filter control is refreshed to show the loaded definition, then a recount
                // runs against it.
                userControlFilterExport.EntryUpdateShowFilter(EntryParts.General, true, true);
                this.StartTimerFilter();

                // Saved kinds are mapped back to radio buttons: both CSV header variants fold into
                // their base kind, RawListCSV becomes ListCSV, and any unknown kind becomes
                // NormalExcel. eoNow is set here because the radio handlers return early during a
                // load.
                if (ded.eo == ExportOverall.NormalExcel)
                {
                    eoNow = ExportOverall.NormalExcel;
                    radioButtonReadableOpenXML.Checked = true;
                }
                else if (ded.eo == ExportOverall.PortableExcel)
                {
                    eoNow = ExportOverall.PortableExcel;
                    radioButtonPortableOpenXML.Checked = true;
                }
                else if (ded.eo == ExportOverall.NormalCSV || ded.eo == ExportOverall.NormalCSVnoHdr)
                {
                    eoNow = ExportOverall.NormalCSV;
                    radioButtonReadableCSV.Checked = true;
                }
                else if (ded.eo == ExportOverall.PortableCSV || ded.eo == ExportOverall.PortableCSVnoHdr)
                {
                    eoNow = ExportOverall.PortableCSV;
                    radioButtonPortableCSV.Checked = true;
                }
                else if (ded.eo == ExportOverall.RawListCSV || ded.eo == ExportOverall.ListCSV)
                {
                    eoNow = ExportOverall.ListCSV;
                    radioButtonDataListingCSV.Checked = true;
                }
                else if (ded.eo == ExportOverall.NormalText)
                {
                    eoNow = ExportOverall.NormalText;
                    radioButtonReadableTXT.Checked = true;
                }
                else if (ded.eo == ExportOverall.PortableText)
                {
                    eoNow = ExportOverall.PortableText;
                    radioButtonPortableTXT.Checked = true;
                }
                else
                {
                    eoNow = ExportOverall.NormalExcel;
                    radioButtonReadableOpenXML.Checked = true;
                }

                checkBoxIncludeQuestions.Checked = ded.AddQuestionText;

                strDetailsFull = openFileDialogList.FileName;
                this.labelDetailsFolder.Text = this.strDetailsFolder + Path.GetDirectoryName(strDetailsFull);
                this.labelDetailsFile.Text = this.strDetailsFile + Path.GetFileName(strDetailsFull);

                // The export control is restarted with the loaded settings, and the list is
                // redrawn from the loaded rows without scrolling.
                userControlExportTypeGlobal.UserControlExportStart(mainClass, pdMain, eti);
                this.ShowHowManyEntries();
                keepEntryVisible = -1;
                this.ShowEntriesToExport();

                // Finish and Save are enabled again according to the loaded filter and list.
                this.SetButtons();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Methods
    }
}
