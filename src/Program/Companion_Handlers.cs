/*
 * Routes the main window's menu items, toolbar buttons, status bar panels and entry list to the
 * Companion workers that do the jobs, and holds a few small workers of its own. Several menu items
 * share one worker and differ only in the arguments they pass, such as the reason and with-data
 * flag given to ExportProject. Toolbar buttons call the menu handlers, so changing a menu handler
 * also changes its button. Closing always passes through ProjectMayClose, which may ask the user
 * and save. FileNew, InputFileUse and FileOpen's chooser all rely on the project being closed, or
 * kept when the user cancels.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The main menu, toolbar, status bar and list handlers; each hands over to its worker.
    /// </summary>
    public partial class Companion
    {
        #region Menu handlers
        private void MenuFileNew_Click(object sender, EventArgs e)
        {
            FileNew();
        }

        private void MenuFileOpen_Click(object sender, EventArgs e)
        {
            FileOpen();
        }

        private void MenuFileClose_Click(object sender, EventArgs e)
        {
            FileClose();
        }

        private void MenuFileAbandon_Click(object sender, EventArgs e)
        {
            FileAbandon();
        }

        private void MenuFileLoadTripleS_Click(object sender, EventArgs e)
        {
            // Both TripleS load items run the same import; only this flag differs, and the Zero
            // item passes true.
            ImportTripleS(false);
        }

        private void MenuFileLoadTripleSZero_Click(object sender, EventArgs e)
        {
            ImportTripleS(true);
        }

        private void MenuFileLoadCSV_Click(object sender, EventArgs e)
        {
            ImportCSV();
        }

        private void MenuFileSave_Click(object sender, EventArgs e)
        {
            // Passes false; ProjectMayClose calls the same save with true and uses its result to
            // decide whether closing goes ahead.
            ProjectFileSave(false);
        }

        private void MenuFileSaveAs_Click(object sender, EventArgs e)
        {
            FileSaveAs();
        }

        private void MenuFileExportTripleS_Click(object sender, EventArgs e)
        {
            // Pairs a with-data reason with true. The definition-only Save items further down pair
            // no-data reasons with false.
            ExportProject(WhyOpeningDataFile.ExportTripleSwithData, true);
        }

        private void MenuItemFileSinglesSPSS_Click(object sender, EventArgs e)
        {
            ExportProject(WhyOpeningDataFile.ExportSPSSwithData, true);
        }

        private void MenuItemFileSpreadSPSS_Click(object sender, EventArgs e)
        {
            ExportProject(WhyOpeningDataFile.ExportSPSSwithDataReformat, true);
        }

        private void MenuItemFileExportToSingle_Click(object sender, EventArgs e)
        {
            // Goes through ReflectDataExport rather than ExportProject, with SpssU as the reason.
            ReflectDataExport(WhyOpeningDataFile.SpssU);
        }

        private void MenuFileSaveCL_Click(object sender, EventArgs e)
        {
            ExportCL();
        }

        private void MenuFileSaveTripleS_Click(object sender, EventArgs e)
        {
            // Definitions only: the no-data reason comes with false.
            ExportProject(WhyOpeningDataFile.ExportTripleS, false);
        }

        private void MenuFileSaveSPSS_Click(object sender, EventArgs e)
        {
            ExportProject(WhyOpeningDataFile.ExportSPSSnoData, false);
        }

        private void MenuFileSaveQuantum_Click(object sender, EventArgs e)
        {
            ExportQuantum();
        }

        private void MenuFileFolder_Click(object sender, EventArgs e)
        {
            FileFolder();
        }

        private void MenuFileExit_Click(object sender, EventArgs e)
        {
            // Close() raises the form's closing events, so any checks attached to them still run
            // before exit.
            Close();
        }

        private void MenuProjectGlobal_Click(object sender, EventArgs e)
        {
            // Passes false; the title panel of the lower status bar calls the same worker with
            // true.
            ProjectGlobal(false);
        }

        private void MenuProjectScan_Click(object sender, EventArgs e)
        {
            ProjectScan();
        }

        private void MenuProjectDataLocations_Click(object sender, EventArgs e)
        {
            ProjectDataLocations();
        }

        private void MenuProjectOutResponseTexts_Click(object sender, EventArgs e)
        {
            ProjectOutputResponseTexts();
        }

        private void MenuProjectGetResponseTexts_Click(object sender, EventArgs e)
        {
            ProjectUpdateResponseTexts();
        }

        private void MenuProjectOutputInterviewText_Click(object sender, EventArgs e)
        {
            // Same worker as the next item; the two differ only in the flag.
            ProjectOutputAllTexts(false);
        }

        private void MenuProjectOutputText_Click(object sender, EventArgs e)
        {
            ProjectOutputAllTexts(true);
        }

        private void MenuProjectInputText_Click(object sender, EventArgs e)
        {
            ProjectUpdateAllTexts();
        }

        private void MenuProjectPrintQuestionnaire_Click(object sender, EventArgs e)
        {
            ProjectQuestionnaire();
        }

        private void MenuItemProjectEntryList_Click(object sender, EventArgs e)
        {
            ProjectListEntries();
        }

        private void MenuItemViewSelected_Click(object sender, EventArgs e)
        {
            ProjectViewSelected();
        }

        private void MenuProjectClassicPrepare_Click(object sender, EventArgs e)
        {
            ProjectPrepareClassic();
            // The entry list is rebuilt after preparing, so it shows what the worker changed.
            EntryList();
        }

        private void MenuItemProjectRefresh_Click(object sender, EventArgs e)
        {
            ProjectReload();
            // Reloading replaces the entries, so the list has to be rebuilt afterwards.
            EntryList();
        }

        private void MenuItemInputTestSelected_Click(object sender, EventArgs e)
        {
            // The selected and all test items share one worker and differ only in this flag.
            TestDataInputFromMain(true);
        }

        private void MenuItemInputTestAll_Click(object sender, EventArgs e)
        {
            TestDataInputFromMain(false);
        }

        private void MenuItemInputUpdate_Click(object sender, EventArgs e)
        {
            InputUpdateData();
        }

        private void MenuItemInputCreate_Click(object sender, EventArgs e)
        {
            InputFileCreate();
        }

        private void MenuItemInputUse_Click(object sender, EventArgs e)
        {
            InputFileUse();
        }

        private void MenuItemAnswersExtract_Click(object sender, EventArgs e)
        {
            InputFileExtract();
        }

        private void MenuItemInputDownloadAll_Click(object sender, EventArgs e)
        {
            // The all and new download items share InputDownloadFiles and differ only in this
            // flag.
            InputDownloadFiles(false);
        }

        private void MenuItemInputDownloadNew_Click(object sender, EventArgs e)
        {
            InputDownloadFiles(true);
        }

        private void MenuItemInputCombine_Click(object sender, EventArgs e)
        {
            InputFileCombine();
        }

        private void MenuItemInputTextToResponse_Click(object sender, EventArgs e)
        {
            DataTextToVariables();
        }

        private void MenuItemInputMultiCombinations_Click(object sender, EventArgs e)
        {
            MultiCombinations();
        }

        private void MenuItemInputConvertFixed_Click(object sender, EventArgs e)
        {
            ConvertFixed();
        }

        private void MenuItemInputQIF_Click(object sender, EventArgs e)
        {
            // The same QIF worker serves the CATI menu, which passes QifUsage.ForCati.
            CatiCreateQIF(QifUsage.ForInput);
        }

        private void MenuItemDataRefresh_Click(object sender, EventArgs e)
        {
            DataRefreshData();
        }

        private void MenuDataCheck_Click(object sender, EventArgs e)
        {
            DataCheckData();
        }

        private void MenuItemDataConvert_Click(object sender, EventArgs e)
        {
            InputFileConvert();
        }

        private void MenuItemDataUpdate_Click(object sender, EventArgs e)
        {
            // Three items share DataViewData. Only this update item sets the first flag, and only
            // the view-selected item sets the second.
            DataViewData(true, false);
        }

        private void MenuItemDataMerge_Click(object sender, EventArgs e)
        {
            DataMergeData();
        }

        private void MenuDataWeight_Click(object sender, EventArgs e)
        {
            DataWeight();
        }

        private void MenuDataView_Click(object sender, EventArgs e)
        {
            DataViewData(false, false);
        }

        private void MenuDataViewSelected_Click(object sender, EventArgs e)
        {
            DataViewData(false, true);
        }

        private void MenuItemDataToAnother_Click(object sender, EventArgs e)
        {
            DataToAnother();
        }

        private void MenuDataExport_Click(object sender, EventArgs e)
        {
            DataExportOnly();
        }

        private void MenuExportCoding_Click(object sender, EventArgs e)
        {
            DataExportCodeFile();
        }

        private void MenuDataReadyList_Click(object sender, EventArgs e)
        {
            DataReadyList();
        }

        private void MenuEmptyDataReady_Click(object sender, EventArgs e)
        {
            DataEmptyList();
        }

        private void MenuItemCATICreateQuota_Click(object sender, EventArgs e)
        {
            CATICreateQuota();
        }

        private void MenuItemCatiViewQuota_Click(object sender, EventArgs e)
        {
            // View and edit quota share CATIViewQuota; only the edit item passes true.
            CATIViewQuota(false);
        }

        private void MenuItemCatiEditQuota_Click(object sender, EventArgs e)
        {
            CATIViewQuota(true);
        }

        private void MenuItemCATICreateSample_Click(object sender, EventArgs e)
        {
            CATICreateSample();
        }

        private void MenuItemCATIAddSample_Click(object sender, EventArgs e)
        {
            CATIAddSample();
        }

        private void MenuItemCatiSampleReport_Click(object sender, EventArgs e)
        {
            CatiSampleReport();
        }

        private void MenuItemRefreshSample_Click(object sender, EventArgs e)
        {
            CatiSampleRefresh();
        }

        private void MenuItemCatiCurrent_Click(object sender, EventArgs e)
        {
            // The copy and export items share CatiCurrentCopy; only the export item passes true.
            CatiCurrentCopy(false);
        }

        private void MenuItemCATICurrentExport_Click(object sender, EventArgs e)
        {
            CatiCurrentCopy(true);
        }

        private void MenuItemCatiLatestOutcomes_Click(object sender, EventArgs e)
        {
            // The latest and call outcome items share CatiOutcomeReports; only the call item
            // passes true.
            CatiOutcomeReports(false);
        }

        private void MenuItemCatiAppList_Click(object sender, EventArgs e)
        {
            CatiAppointmentList();
        }

        private void MenuItemCatiCallOutcomes_Click(object sender, EventArgs e)
        {
            CatiOutcomeReports(true);
        }

        private void MenuItemCatiSerialErrors_Click(object sender, EventArgs e)
        {
            // The errors list passes true and the full list passes false.
            CatiSerialList(true);
        }

        private void MenuItemCatiSerialFull_Click(object sender, EventArgs e)
        {
            CatiSerialList(false);
        }

        private void MenuItemCatiSampleEncrypt_Click(object sender, EventArgs e)
        {
            // Encrypt passes false and decrypt passes true to the same worker.
            CatiSampleEncrypt(false);
        }

        private void MenuItemCatiSampleDecrypt_Click(object sender, EventArgs e)
        {
            CatiSampleEncrypt(true);
        }

        private void MenuItemCatiGetKeys_Click(object sender, EventArgs e)
        {
            CatiGetKeys();
        }

        private void MenuItemCatiQIF_Click(object sender, EventArgs e)
        {
            CatiCreateQIF(QifUsage.ForCati);
        }

        private void MenuAnalysisQuickTables_Click(object sender, EventArgs e)
        {
            QuickTables();
        }

        private void MenuReportSummary_Click(object sender, EventArgs e)
        {
            DataViewSummary();
        }

        private void MenuReportDrill_Click(object sender, EventArgs e)
        {
            // Passes null to DataDrill; the drill toolbar button comes here too, so it does the
            // same.
            DataDrill(null);
        }

        private void MenuAnalysisUse_Click(object sender, EventArgs e)
        {
            AnalysisFileMake();
        }

        private void MenuAnalysisDefaultFormats_Click(object sender, EventArgs e)
        {
            AnalysisDefaultFormats();
        }

        private void MenuItemSpreadGlobalSet_Click(object sender, EventArgs e)
        {
            // Four items share AnalysisDefaultSpread: the first flag picks local over global, and
            // the second picks removing over setting.
            AnalysisDefaultSpread(false, false);
        }

        private void MenuItemSpreadGlobalRemove_Click(object sender, EventArgs e)
        {
            AnalysisDefaultSpread(false, true);
        }

        private void MenuItemSpreadLocalSet_Click(object sender, EventArgs e)
        {
            AnalysisDefaultSpread(true, false);
        }

        private void MenuItemSpreadLocalRemove_Click(object sender, EventArgs e)
        {
            AnalysisDefaultSpread(true, true);
        }

        private void MenuAnalysisOpenTables_Click(object sender, EventArgs e)
        {
            // The open-tables and summary items share AnalysisTablesOpen and differ only in the
            // flag.
            AnalysisTablesOpen(false);
        }

        private void MenuAnalysisSummaryQTF_Click(object sender, EventArgs e)
        {
            AnalysisTablesOpen(true);
        }

        private void MenuAnalysisRunTables_Click(object sender, EventArgs e)
        {
            AnalysisTablesRun();
        }

        private void MenuAnalysisReflectExport_Click(object sender, EventArgs e)
        {
            DataExportReflect();
        }

        private void menuCLWindow_Click(object sender, EventArgs e)
        {
            CLWindowOpen();
        }

        private void CLMenuManual_Click(object sender, EventArgs e)
        {
            CLManual();
        }

        private void MenuCLRunPP_Click(object sender, EventArgs e)
        {
            CLChooseAndRunPP();
        }

        private void MenuCLRunCL_Click(object sender, EventArgs e)
        {
            CLChooseAndRunCL();
        }

        private void MenuCLConvertCSV_Click(object sender, EventArgs e)
        {
            CLConvertCSV();
        }

        private void MenuDataRawEncoding_Click(object sender, EventArgs e)
        {
            DataRawEncodingCheck();
        }

        private void MenuDataRawView_Click(object sender, EventArgs e)
        {
            DataRawView();
        }

        private void MenuDataRawCSVView_Click(object sender, EventArgs e)
        {
            // Passes null to DataRawCSVView.
            DataRawCSVView(null);
        }

        private void MenuDataRawSpread_Click(object sender, EventArgs e)
        {
            DataRawSpread();
        }

        private void MenuRawCombineVerbatim_Click(object sender, EventArgs e)
        {
            RawCombineVerbatim();
        }

        private void MenuToolsActivate_Click(object sender, EventArgs e)
        {
            ToolsActivate();
        }

        private void MenuToolsViewLicences_Click(object sender, EventArgs e)
        {
            ToolsViewLicences();
        }

        private void MenuToolsOptions_Click(object sender, EventArgs e)
        {
            // Passes false to ToolsOptions.
            ToolsOptions(false);
        }

        private void MenuToolsMainWidths_Click(object sender, EventArgs e)
        {
            ToolsMainWidths();
        }

        private void MenuHelpContents_Click(object sender, EventArgs e)
        {
            HelpContents();
        }

        private void MenuHelpAbout_Click(object sender, EventArgs e)
        {
            HelpAbout();
        }

        private void MenuHelpUpdates_Click(object sender, EventArgs e)
        {
            InstallUpdateSyncWithInfo();
        }

        #endregion

        #region Toolbar, status bars, list

        /// <summary>
        /// Each toolbar button does the job of its menu item.
        /// </summary>
        private void ToolBarMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Each button is matched by reference against a toolbar field, in turn, and hands over
            // to the matching menu handler. A button that matches none does nothing.
            if (e.Button == toolBarFileOpen) MenuFileOpen_Click(sender, e);
            else if (e.Button == toolBarFileSave) MenuFileSave_Click(sender, e);
            else if (e.Button == toolBarCut) MenuEditCut_Click(sender, e);
            else if (e.Button == toolBarEditCopy) MenuEditCopy_Click(sender, e);
            else if (e.Button == toolBarEditPaste) MenuEditPaste_Click(sender, e);
            else if (e.Button == toolBarEditPasteSpecial) MenuEditPasteSpecial_Click(sender, e);
            else if (e.Button == toolBarMoveUp) MenuEditMoveUp_Click(sender, e);
            else if (e.Button == toolBarMoveDown) MenuEditMoveDown_Click(sender, e);
            else if (e.Button == toolBarEditUpdate) MenuEditUpdate_Click(sender, e);
            else if (e.Button == toolBarFindReplace) MenuEditTextReplace_Click(sender, e);
            else if (e.Button == toolBarBlockUpdate) MenuEditBlockResponses_Click(sender, e);
            else if (e.Button == toolBarInsertQuestion) MenuInsertQuestion_Click(sender, e);
            else if (e.Button == toolBarInsertFilter) MenuInsertFilter_Click(sender, e);
            else if (e.Button == toolBarInsertVariable) MenuInsertVariable_Click(sender, e);
            else if (e.Button == toolBarProjectGlobal) MenuProjectGlobal_Click(sender, e);
            else if (e.Button == toolBarProjectScan) MenuProjectScan_Click(sender, e);
            else if (e.Button == toolBarSelectedTest) MenuItemInputTestSelected_Click(sender, e);
            else if (e.Button == toolBarTestInput) MenuItemInputTestAll_Click(sender, e);
            else if (e.Button == toolBarMakeInput) MenuItemInputCreate_Click(sender, e);
            else if (e.Button == toolBarCheckData) MenuDataCheck_Click(sender, e);
            else if (e.Button == toolBarViewData) MenuDataView_Click(sender, e);
            else if (e.Button == toolBarExportData) MenuDataExport_Click(sender, e);
            else if (e.Button == toolBarDDD) MenuReportDrill_Click(sender, e);
            else if (e.Button == toolBarQuickTables) MenuAnalysisQuickTables_Click(sender, e);
            else if (e.Button == toolBarTablesSetup) MenuAnalysisOpenTables_Click(sender, e);
        }

        private void StatusBarMainTop_PanelClick(object sender, StatusBarPanelClickEventArgs e)
        {
            // Only the selected, locations and global panels act; a click on any other panel is
            // ignored.
            if (e.StatusBarPanel == statusBarPanelSelected) EditSelectChoose();
            else if (e.StatusBarPanel == statusBarPanelLocations) ProjectDataLocations();
            else if (e.StatusBarPanel == statusBarPanelGlobal) ProjectGlobal(false);
        }

        private void StatusBarMain_PanelClick(object sender, StatusBarPanelClickEventArgs e)
        {
            // The changed panel saves. The path panel opens the folder. The title panel calls
            // ProjectGlobal with true, unlike the menu item and the upper status bar, which pass
            // false.
            if (e.StatusBarPanel == statusBarPanelChanged) ProjectFileSave(false);
            else if (e.StatusBarPanel == statusBarPanelFullPath) FileFolder();
            else if (e.StatusBarPanel == statusBarPanelTitle) ProjectGlobal(true);
        }

        /// <summary>
        /// Selection changes come in bursts; the timer takes them in once they settle.
        /// </summary>
        private void ListViewEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while inEntryList is set, so changes made while that flag is on queue no
            // refresh.
            if (inEntryList) return;
            // Stopping and then starting restarts the interval, so a burst of changes yields a
            // single tick after the last one.
            timerSelected.Stop();
            timerSelected.Start();
        }

        private void TimerSelected_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each burst is handled once and not on every interval.
            timerSelected.Stop();
            ListViewItem lvi = listViewEntries.FocusedItem;
            // Only a focused item tagged with an Entry updates the highlight. Otherwise the
            // previous highlight stays, while the selection and the status bar are still
            // refreshed.
            if (lvi != null && lvi.Tag is Entry ent)
            {
                entryInListViewHighlighted = ent;
                // The item's second column holds the entry's base-1 number; Convert.ToInt32 throws
                // if that text is not a whole number.
                entryInListViewHighlightedBase1 = Convert.ToInt32(lvi.SubItems[1].Text);
                lviEntryInListViewHighlighted = lvi;
            }
            // The selection list is rebuilt before the status bar shows it.
            SetSelectedList(false);
            SelectedToStatus();
        }

        #endregion

        #region Workers the menus needed

        /// <summary>
        /// False when the user keeps the project open rather than lose unsaved changes.
        /// </summary>
        private bool ProjectMayClose()
        {
            // An unchanged project closes without asking.
            if (!pdMain.Pdp.HasChanged) return true;
            DialogResult dr = MessageBox.Show(AllTexts.QUE_Closing_Changed, AllTexts.INF_Banner_Question,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.Cancel) return false;
            // No closes without saving. Yes closes only when ProjectFileSave(true) returns true,
            // so a save that does not succeed keeps the project open.
            return dr == DialogResult.No || ProjectFileSave(true);
        }

        /// <summary>
        /// Closes the project and leaves an empty, unnamed one.
        /// </summary>
        private bool FileClose()
        {
            // Stops, leaving everything as it was, when the user keeps the project.
            if (!ProjectMayClose()) return false;
            // The watcher stops raising events before the project file is closed and cleared, so
            // it reports nothing about a project that is gone.
            if (fswQDF != null) fswQDF.EnableRaisingEvents = false;
            CompanionTools.CloseTheQDF(pdMain);
            pdMain.ClearAll();
            // With no path, no name and HasChanged false, the empty project counts as unchanged,
            // so a later close or new does not prompt.
            pdMain.Pdp.SetProjectFullPath(null);
            pdMain.Pdp.ProjectName = null;
            pdMain.Pdp.HasChanged = false;
            // Drops dead data files and marks all the others for reloading, so data read under the
            // closed project is not reused as it stands.
            dfdc.ClearDead();
            dfdc.AllNeedReloading();
            // The title, the reflect state, the entry list and the global status are redrawn for
            // the empty project.
            SetTitle();
            SetReflect();
            EntryList();
            GlobalToStatus();
            return true;
        }

        private void FileNew()
        {
            // The result is ignored: if the user cancels, the current project simply stays open.
            FileClose();
        }

        private void FileOpen()
        {
            // Uses the named argument closeCurrent; InputFileUse closes first itself and then
            // passes three positional flags.
            ChooseAndOpenProject(closeCurrent: true);
        }

        /// <summary>
        /// Drops the changes made since the last save by reading the file again.
        /// </summary>
        private void FileAbandon()
        {
            // There is nothing to drop when nothing has changed, and nothing to reread for a
            // project that has no path.
            if (!pdMain.Pdp.HasChanged || string.IsNullOrWhiteSpace(pdMain.Pdp.FullPath)) return;
            if (MessageBox.Show(AllTexts.QUE_Ask_Proceed, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The file is read again, and then the list is rebuilt from what was read.
            ProjectReload();
            EntryList();
        }

        private void FileFolder()
        {
            try
            {
                // Process.Start on a folder path opens it in the shell; any failure is shown as a
                // message instead of being thrown.
                Process.Start(GetProjectDirectory());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens an input package chosen by the user and starts keying data into it.
        /// </summary>
        private void InputFileUse()
        {
            // Each step can end the chain: a project the user kept, a cancelled choice, or a
            // package that is not an input package or not fit for data.
            if (!FileClose()) return;
            if (!ChooseAndOpenProject(true, false, false)) return;
            // Keying starts in Add mode, and only for an input package.
            if (pdMain.Pdp.ftiu == FileTypeInUse.QPSMRinput && !NotFitForData())
                DataInputData(pdMain.Pdp.ifo, false, DataInputMode.Add);
        }

        /// <summary>
        /// Reads a data file and writes an analysis file (.qpsmran) of the project and that data.
        /// </summary>
        private void AnalysisFileMake()
        {
            // The checks run in order: no entries, unsaved changes, then fitness for data. Each
            // returns true to stop.
            if (HasNoEntries() || NeedsSaving() || NotFitForData()) return;
            // The flag marks this read as one that makes an analysis file, since the ReadFile
            // reason alone does not say so.
            makingAnalysisFile = true;
            OpenDataFileGeneral(WhyOpeningDataFile.ReadFile);
        }

        /// <summary>
        /// Opens a data file chosen by the user in the raw spreadsheet window.
        /// </summary>
        private void DataRawSpread()
        {
            // A blank or cancelled choice opens nothing.
            string strFile = GetDataFileName(true);
            if (!string.IsNullOrWhiteSpace(strFile))
                OpenQPSMRdaWithNoProject(strFile);
        }

        /// <summary>
        /// Lists the data files read and kept ready for the next job.
        /// </summary>
        private void DataReadyList()
        {
            StringBuilder sb = new StringBuilder();
            // Null items are skipped by the ?. operator. Only data files with a loaded record
            // block are listed, each with its record count in brackets.
            foreach (DataFileData dfd in dfdc)
                if (dfd?.drb != null)
                    sb.AppendLine(dfd.strFullName + " (" + dfd.RecordsInData + ")");
            // An empty list gets the no-files message instead of a blank box.
            if (sb.Length == 0)
            {
                MessageBox.Show(AllTexts.ERR_Data_NoFiles, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            MessageBox.Show(sb.ToString(), AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion
    }
}
