/*
 * Project-level commands of the main form: editing global settings, scanning entries, viewing data
 * locations, and moving response and question texts to and from spreadsheet files. Most commands
 * share one pattern: guard checks, then a wait cursor around the work, then an EntryLog that
 * collects problems and is shown in a modeless FormLog when it has entries. The output commands
 * build a DataSet from the project and save it as an Excel workbook or a separated text file,
 * depending on the chosen filter. The update command reads such a file back and applies it through
 * ProjectAllTexts.UpdateResponseTexts.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion :Form
    {
        /// <summary>
        /// Opens the global settings dialog modally, passing ShowTexts to it; only OK refreshes the
        /// status display and the entry list.
        /// </summary>
        private void ProjectGlobal(bool ShowTexts)
        {
            try
            {
                FormProjectGlobal fpgUpdate;

                fpgUpdate = new FormProjectGlobal(this,pdMain,ShowTexts);
                if(fpgUpdate.ShowDialog() == DialogResult.OK)
                {
                    GlobalToStatus();
                    EntryList();
                }
            }
            catch(Exception errMsg)
            {
                MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Runs CheckBuildAll over the project with false as its first argument, then refreshes the
        /// entry list whether or not problems were found. The log window appears when the log has
        /// entries, otherwise an empty-log message. The finally block restores the cursor even
        /// after an exception.
        /// </summary>
        internal void ProjectScan()
        {
            Cursor cRestore;

            cRestore = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                EntryLog edlLog;

                edlLog = new EntryLog(AllTexts.INF_Log_Scan,pdMain.Pdp.FullPath);
                CheckEntryClass.CheckBuildAll(false,edlLog,pdMain.Pdp);

                EntryList();
                if(edlLog.HasContents)
                {
                    FormLog fLog;
                    fLog = new FormLog(this,edlLog);
                    AddOwnedForm(fLog);
                    fLog.Show();
                }
                else
                    MessageBox.Show(AllTexts.INF_Log_Empty,AllTexts.INF_Banner_Completed,
                        MessageBoxButtons.OK,MessageBoxIcon.Information);

            }
            catch(Exception errMsg)
            {
                MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = cRestore;
            }
        }

        /// <summary>
        /// There is nothing to view when DataLocs is null or empty. This check runs before the wait
        /// cursor is set, so the early return needs no restore.
        /// </summary>
        private void ProjectDataLocations()
        {
            if(pdMain.Pdp.DataLocs == null || pdMain.Pdp.DataLocs.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_View_Empty,
                    AllTexts.INF_Banner_User,
                    MessageBoxButtons.OK,MessageBoxIcon.Stop);
                return;
            }
            Cursor cRestore;

            cRestore = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                FormDataLocations fLocs;

                // The locations window is modeless and owned by this form, so the wait cursor
                // covers only its construction.
                fLocs = new FormDataLocations(this,pdMain);
                AddOwnedForm(fLocs);
                fLocs.Show();
            }
            catch(Exception errMsg)
            {
                MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = cRestore;
            }
        }

        /// <summary>
        /// Builds a DataSet of response texts and saves it where the user chooses. dsProject starts
        /// null and is filled through ref; if it is still null after the call, no save dialog
        /// appears.
        /// </summary>
        private void ProjectOutputResponseTexts()
        {
            if(HasNoEntries())
                return;
            if(!CheckValidValue(BadValue.NoTextsOutput))
                return;

            try
            {
                DataSet dsProject;
                EntryLog edlLog;

                dsProject = null;
                edlLog = new EntryLog(AllTexts.INF_Log_Scan,pdMain.Pdp.FullPath);
                Cursor cRestore;

                cRestore = Cursor;
                Cursor = Cursors.WaitCursor;
                // An exception here is reported but does not end the method; the null check below
                // decides whether anything is saved.
                try
                {
                    ProjectAllTexts.OutputAllResponseTexts(pdMain.Pdp,ref dsProject);
                }
                catch(Exception errMsg)
                {
                    MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
                Cursor = cRestore;
                
                if(dsProject != null)
                {
                    saveFileDialogOutputTexts.InitialDirectory = GetProjectDirectory();

                    // The default file name is set only for a named project; otherwise the dialog
                    // keeps its previous name.
                    if(pdMain.Pdp.IsProjectNamed())
                        saveFileDialogOutputTexts.FileName = pdMain.Pdp.ProjectName + " " + AllTexts.CON_Text_File;
                    if(saveFileDialogOutputTexts.ShowDialog() == DialogResult.OK)
                    {
                        cRestore = Cursor;
                        Cursor = Cursors.WaitCursor;

                        try
                        {
                            string strFile;
                            strFile = saveFileDialogOutputTexts.FileName;
                            // FilterIndex is 1-based, so 1 is the dialog's first filter, which
                            // writes an Excel workbook through Open XML and opens it. Any other
                            // filter writes separated text from one table of the DataSet.
                            if(saveFileDialogOutputTexts.FilterIndex == 1)
                            {
                                OpenXMLHandling.CreateExcelDocument(dsProject,strFile);
                                OpenXMLHandling.ViewFileInExcel(psMain,strFile);
                            }
                            else
                            {
                                SpreadFileDetails sdSave;

                                sdSave = new SpreadFileDetails(false);
                                sdSave.StrFullFileName = strFile;
                                sdSave.ElLogSpread = edlLog;
                                sdSave.DsSpread = dsProject;
                                // The table written is the one at index WhichWorksheet, and save
                                // problems go into the same log as the scan.
                                sdSave.DtInUse = sdSave.DsSpread.Tables[sdSave.WhichWorksheet];
                                // A negative result means the file could not be written. The
                                // return here leaves before the cursor is restored and before the
                                // log window below is shown.
                                if(HandleSpread.SaveDataToCSV(sdSave,CSVSaveType.TextSeparated) < 0)
                                {
                                    MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine +
                                        sdSave.StrFullFileName
                                        ,AllTexts.INF_Banner_Unable,MessageBoxButtons.OK,MessageBoxIcon.Error);
                                    return;
                                }
                            }
                        }
                        catch(Exception errMsg)
                        {
                            MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK,MessageBoxIcon.Error);
                        }
                        Cursor = cRestore;                 
                    }
                }
                if(edlLog.HasContents)
                {
                    FormLog fLogShow;

                    fLogShow = new FormLog(this,edlLog);
                    AddOwnedForm(fLogShow);
                    fLogShow.Show();
                }

            }
            catch(Exception errMsg)
            {
                MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }       
        /// <summary>
        /// Reads a spreadsheet of edited response texts back into the project in two stages.
        /// ReadSpreadData first loads the file into sdSpread. If it fails or logs anything, the log
        /// is shown modally with a proceed question, and only OK continues. UpdateResponseTexts
        /// then applies sdSpread.DsSpread and keeps its own log. When nothing was logged, an
        /// information message appears instead.
        /// </summary>
        private void ProjectUpdateResponseTexts()
        {
            if(!CheckValidValue(BadValue.NoTextsUpdate))
                return;

            openFileDialogResponseTexts.InitialDirectory = GetProjectDirectory();
            if(openFileDialogResponseTexts.ShowDialog() == DialogResult.OK)
            {
                SpreadFileDetails sdSpread;
                bool blSuccess;

                sdSpread = new SpreadFileDetails(false);
                sdSpread.StrFullFileName = openFileDialogResponseTexts.FileName;
                blSuccess = false;
                Cursor cRestore;

                cRestore = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // If ReadSpreadData throws, blSuccess stays false and the proceed question
                    // below is still asked.
                    blSuccess = SpreadDataTools.ReadSpreadData(pdMain.Pdp,sdSpread);
                 }
                catch(Exception errMsg)
                {
                    MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
                Cursor = cRestore;
                if(!blSuccess || sdSpread.ElLogSpread.HasContents)
                {
                    FormLog fLogShow;

                    // This log window is modal, unlike the others, because its answer decides
                    // whether the update goes ahead.
                    fLogShow = new FormLog(this,sdSpread.ElLogSpread,AllTexts.QUE_Ask_Proceed);
                    if(fLogShow.ShowDialog() != DialogResult.OK)
                        return;
                }
                cRestore = Cursor;
                Cursor = Cursors.WaitCursor;
                EntryLog edlLog;

                edlLog = new EntryLog(AllTexts.INF_Log_Load,sdSpread.StrFullFileName);
                try
                {
                    ProjectAllTexts.UpdateResponseTexts(this,pdMain,edlLog,sdSpread.DsSpread);
                }
                catch(Exception errMsg)
                {
                    MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
                Cursor = cRestore;                 
                if(edlLog.HasContents)
                {
                    FormLog fLog;
                    fLog = new FormLog(this,edlLog);
                    AddOwnedForm(fLog);
                    fLog.Show();
                }
                else
                    MessageBox.Show(AllTexts.INF_Log_Nothing
                        ,AllTexts.INF_Banner_Completed,MessageBoxButtons.OK,MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same flow as ProjectOutputResponseTexts. The DataSet comes from OutputAllTexts instead,
        /// which also writes into edlLog and receives All unchanged.
        /// </summary>
        private void ProjectOutputAllTexts(bool All)
        {
            if(HasNoEntries())
                return;
            if(!CheckValidValue(BadValue.NoTextsOutput))
                return;

            try
            {
                DataSet dsProject;
                EntryLog edlLog;

                dsProject = null;
                edlLog = new EntryLog(AllTexts.INF_Log_Scan,pdMain.Pdp.FullPath);
                Cursor cRestore;

                cRestore = Cursor;
                Cursor = Cursors.WaitCursor;
                try
                {
                    // dsProject keeps the null set above if the call throws before assigning it,
                    // and the check below then skips saving.
                    ProjectAllTexts.OutputAllTexts(this,pdMain.Pdp,edlLog,out dsProject,All);
                }
                catch(Exception errMsg)
                {
                    MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
                Cursor = cRestore;
                
                if(dsProject != null)
                {
                    saveFileDialogOutputTexts.InitialDirectory = GetProjectDirectory();

                    if(pdMain.Pdp.IsProjectNamed())
                        saveFileDialogOutputTexts.FileName = pdMain.Pdp.ProjectName + " " + AllTexts.CON_Text_File;
                    if(saveFileDialogOutputTexts.ShowDialog() == DialogResult.OK)
                    {
                        cRestore = Cursor;
                        Cursor = Cursors.WaitCursor;

                        try
                        {
                            string strFile;
                            strFile = saveFileDialogOutputTexts.FileName;
                            if(saveFileDialogOutputTexts.FilterIndex == 1)
                            {
                                OpenXMLHandling.CreateExcelDocument(dsProject,strFile);
                                OpenXMLHandling.ViewFileInExcel(psMain,strFile);
                            }
                            else
                            {
                                SpreadFileDetails sdSave;

                                sdSave = new SpreadFileDetails(false);
                                sdSave.StrFullFileName = strFile;
                                sdSave.ElLogSpread = edlLog;
                                sdSave.DsSpread = dsProject;
                                sdSave.DtInUse = sdSave.DsSpread.Tables[sdSave.WhichWorksheet];
                                // Here a failed text save is reported without returning, so the
                                // cursor is still restored and the log still shown.
                                if(HandleSpread.SaveDataToCSV(sdSave,CSVSaveType.TextSeparated) < 0)
                                {
                                    MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine +
                                        sdSave.StrFullFileName
                                        ,AllTexts.INF_Banner_Unable,MessageBoxButtons.OK,MessageBoxIcon.Error);
                                }
                            }
                        }
                        catch(Exception errMsg)
                        {
                            MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK,MessageBoxIcon.Error);
                        }
                        Cursor = cRestore;                        
                    }
                }
                if(edlLog.HasContents)
                {
                    FormLog fLogShow;

                    fLogShow = new FormLog(this,edlLog);
                    AddOwnedForm(fLogShow);
                    fLogShow.Show();
                }

            }
            catch(Exception errMsg)
            {
                MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

    }
}
