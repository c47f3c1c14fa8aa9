/*
 * Menu actions on the main form that work on the open project held in pdMain.Pdp: encrypting or
 * decrypting sample spreadsheets, importing keys from another project, building QIF files, opening
 * analysis windows, exporting code combinations, editing default formats and spreadsheet options,
 * running tables through a generated script, and writing an analysis file. Most actions first run
 * the same guards (HasNoEntries, NeedsSaving, NotFitForData and sometimes CheckValidValue) and
 * stop at the first one that fails. They then open a WPF window whose owner is set to this form's
 * handle through WindowInteropHelper, either modal or modeless with keyboard interop. Any action
 * that edits project settings follows the edit with CompanionTools.ProjectHasBeenChanged.
 * DataViewCombinationsContinue and AnalysisFileMakeContinue read the record block from
 * dfdGeneral.drb, so that block must already be loaded when they are called.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
    public partial class Companion : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads a sample spreadsheet, encrypts or decrypts it with the project's keys, and saves
        /// the result as Excel or CSV. The steps run in this order: a permission check for
        /// decryption, a key check, reading the file, showing the read log, checking columns,
        /// choosing or creating keys, asking for the password, transforming the data, and saving.
        /// Errors not caught inside are reported by the outer catch.
        /// </summary>
        void CatiSampleEncrypt(bool Decrypt)            //DECRYPT or ENCRYPT
        {
            // Only decryption needs the Sample_Sensitive permission, so encryption never reaches
            // this check.
            if ((Decrypt) && (!CheckValidValue((int)HandleHelps.SubjectCodes.Sample_Sensitive))) { return; }

            try
            {
                // Decryption cannot work without a stored password key, so it stops here before
                // any file dialog opens.
                if ((Decrypt) && (string.IsNullOrWhiteSpace(pdMain.Pdp.StrPasswordKey)))
                {
                    MessageBox.Show(AllTexts.ERR_Sample_NoKey, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                openFileDialogSampleData.InitialDirectory = GetProjectDirectory();
                if (openFileDialogSampleData.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SpreadFileDetails sfdIn = new SpreadFileDetails(false);
                    sfdIn.StrFullFileName = openFileDialogSampleData.FileName;

                    bool Ans = false;

                    // The cursor is saved and restored around the read. An exception is reported
                    // but leaves Ans false, so the log dialog below still opens.
                    System.Windows.Forms.Cursor localCursor = this.Cursor;
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    try { Ans = SpreadDataTools.ReadSpreadData(pdMain.Pdp, sfdIn); }
                    catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }

                    this.Cursor = localCursor;

                    // The log opens when the read failed or wrote any log entries, and only OK
                    // lets the run go on. A failed read with an empty log therefore still asks,
                    // and a clean read with no entries skips the dialog.
                    if ((!Ans) || (sfdIn.ElLogSpread.HasContents))
                    {
                        FormLog flUpdate = new FormLog(this, sfdIn.ElLogSpread, AllTexts.QUE_Ask_Proceed);
                        if (flUpdate.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }
                    }

                    HandleSample.CreateSampleStrings(pdMain.Pdp);

                    SampleDataColumns sdcIn = new SampleDataColumns();
                    // The columns that were found are stored in sdcIn, which is used later for
                    // ColKey and by both sample builders.
                    if (!HandleSample.SampleDataCheckColumns(pdMain.Pdp, sfdIn, sdcIn)) { return; } //This will return True if there ARE some columns

                    // CreateNewKeys marks keys made during this run, which triggers the
                    // project-changed call and the closing new-key message. KeyHasBeenImported
                    // means both keys were already present, which lets encryption skip the
                    // password box.
                    bool CreateNewKeys = false;
                    bool KeyHasBeenImported = false;
                    // When both keys exist, they are reused for either direction. Decrypting with
                    // only a password key and no project key falls through both branches and
                    // leaves both flags false.
                    if ((!string.IsNullOrWhiteSpace(pdMain.Pdp.StrProjectKey)) && (!string.IsNullOrWhiteSpace(pdMain.Pdp.StrPasswordKey)))
                    {
                        //Already have a password for this project
                        MessageBox.Show(AllTexts.INF_Sample_UseKey + "\n" + AllTexts.INF_Sample_Identifier + pdMain.Pdp.StrKeyIdentifier, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        KeyHasBeenImported = true;
                    }
                    else //This will either be for neither,
                        if (!Decrypt) //Always making new keys for an encryption
                    {
                        CreateNewKeys = true;
                        // Every encryption without both keys gets a fresh random hex string,
                        // converted to Base64, as its project key. Because the password key is set
                        // to null and KeyHasBeenImported stays false, the password box below
                        // always opens in this case.
                        string hexKey = HandleRandom.GetRandomHex(16);
                        pdMain.Pdp.StrProjectKey = HandleRandom.HexToBase64(hexKey);
                        pdMain.Pdp.StrPasswordKey = null;
                    }


                    // A ColKey of zero or less means no record key column was found. Decryption
                    // cannot match records without it.
                    if ((Decrypt) && (sdcIn.ColKey <= 0))
                    {
                        MessageBox.Show(AllTexts.ERR_Sample_NoRecordKey, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Cases: encryption with reused keys skips the prompt. Encryption with new
                    // keys, and every decryption (even with reused keys), calls AskPassword, and a
                    // false result stops the run.
                    if ((!Decrypt) && (KeyHasBeenImported)) {  } //Skip the password box
                    else
                    {
                        // The password window is reached in a method apart, so this runs where WPF is missing (Mono).
                        if (!AskPassword(Decrypt)) { return; } //False or null?
                    }


                    localCursor = this.Cursor;
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    System.Data.DataTable dtOut = null;
                    try
                    {
                        // Decryption builds the output table only and leaves the project settings
                        // as they are.
                        if (Decrypt) { dtOut = HandleSample.MakeDecryptedSample(pdMain.Pdp, sfdIn, sdcIn); }
                        else
                        {
                            // Newly made keys mark the project as changed before the encrypted
                            // table is built.
                            if (CreateNewKeys)
                            {
                                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                            }
                            dtOut = HandleSample.MakeEncryptedSample(pdMain.Pdp, sfdIn, sdcIn);

                            //This part decides where to put the positioning file - it is similar to applying design changes
                            if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.EqualOrigin)
                            {
                                // DataLocationsExtend may change the project. A true result marks
                                // it changed, and any log entries open in a modeless window owned
                                // by this form so the save dialog still follows.
                                EntryLog elDnD = new EntryLog(AllTexts.INF_Log_Locations, pdMain.Pdp.FullPath);
                                if (CompanionTools.DataLocationsExtend(elDnD, pdMain, true))
                                    CompanionTools.ProjectHasBeenChanged(pdMain, this);

                                if (elDnD.HasContents)
                                {
                                    FormLog flX = new FormLog(this, elDnD, null);
                                    this.AddOwnedForm(flX);
                                    flX.Show();
                                }
                            }
                            // This post-change event runs after every encryption, whether or not
                            // keys were created.
                            pdMain.Pdp.ProjectChangedPostEvent(true, this);
                        }
                        // A null table, or one with no rows or no columns, ends the run without
                        // opening the save dialog.
                        if ((dtOut == null) || (dtOut.Rows.Count <= 0) || (dtOut.Columns.Count <= 0))
                        { return; }
                    }
                    catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); this.Cursor = localCursor; return; }

                    this.Cursor = localCursor;

                    // The output is written only if the user accepts the save dialog. Otherwise
                    // the built table is dropped.
                    saveFileDialogSampleData.InitialDirectory = GetProjectDirectory();
                    if (saveFileDialogSampleData.ShowDialog() == DialogResult.OK)
                    {
                        localCursor = this.Cursor;
                        this.Cursor = Cursors.WaitCursor;
                        try
                        {
                            string strFileName = saveFileDialogSampleData.FileName;
                            // FilterIndex is 1-based, so 1 is the first filter in the dialog. That
                            // filter writes an Excel file and opens it, and any other filter
                            // writes CSV.
                            if (saveFileDialogSampleData.FilterIndex == 1) //Excel type
                            {
                                OpenXMLHandling.CreateExcelDocument(dtOut, strFileName);
                                OpenXMLHandling.ViewFileInExcel(psMain, strFileName);
                            }
                            else
                            {
                                DataSet dsOut = new DataSet();
                                // The CSV writer works from a SpreadFileDetails, so the single
                                // output table is wrapped in a new DataSet together with its own
                                // save log.
                                dsOut.Tables.Add(dtOut);
                                SpreadFileDetails sfdOut = new SpreadFileDetails(true);
                                sfdOut.StrFullFileName = strFileName;
                                sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, strFileName);
                                sfdOut.DsSpread = dsOut;
                                // The table index is taken from the worksheet chosen in the input
                                // file, not from the output.
                                sfdOut.DtInUse = sfdOut.DsSpread.Tables[sfdIn.WhichWorksheet];
                                // A negative result from SaveDataToCSV counts as failure. It
                                // reports the problem and returns before the new-key message.
                                if ((HandleSpread.SaveDataToCSV(sfdOut,  CSVSaveType.WithQuotesDuplicate)) < 0)
                                { MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + sfdIn.StrFullFileName, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
                            }
                        }
                        catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }

                        this.Cursor = localCursor;;
                        // The new-key notice appears only after the save dialog was accepted. It
                        // appears even when writing threw, because the catch above only reports
                        // the error.
                        if (CreateNewKeys)
                        { MessageBox.Show(AllTexts.INF_Sample_NewKey, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Shows the password window modally with this form as its owner. ShowDialog returns a
        /// nullable bool, so only an explicit true counts; false and null (window closed) both
        /// return false.
        /// </summary>
        bool AskPassword(bool Decrypt)
        {
            WpfPassword wp = new WpfPassword(pdMain.Pdp, psMain, Decrypt);
            WindowInteropHelper helper = new WindowInteropHelper(wp) { Owner = this.Handle };
            return wp.ShowDialog() == true;
        }

        /// <summary>
        /// Copies the project key, password key and key identifier from another project file into
        /// the open project. The file is loaded into a separate ProjectDistinct created for the
        /// current user name, so the open project is touched only by the three assignments at the
        /// end.
        /// </summary>
        void CatiGetKeys()
        {
            openFileDialogProject.InitialDirectory = GetProjectDirectory();
            if (openFileDialogProject.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return ; }
            string strOpenFileName = openFileDialogProject.FileName;

            // The chosen file is added to the recent list before loading, so it stays listed even
            // if the load fails.
            RecentList.AddToRecentList(psMain, strOpenFileName);
            ProjectDistinct pdGetKeys = new ProjectDistinct(System.Environment.UserName);

            if (!LoadQDF(false, strOpenFileName, false, pdGetKeys, false)) { return; }
            // A missing project key aborts before anything is copied. The password key and
            // identifier are copied as they are, even if empty.
            if( string.IsNullOrWhiteSpace(pdGetKeys.Pdp.StrProjectKey))
            {
                MessageBox.Show(AllTexts.ERR_Sample_NoKey, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            pdMain.Pdp.StrProjectKey = pdGetKeys.Pdp.StrProjectKey;
            pdMain.Pdp.StrPasswordKey = pdGetKeys.Pdp.StrPasswordKey;
            pdMain.Pdp.StrKeyIdentifier = pdGetKeys.Pdp.StrKeyIdentifier;
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }

        /// <summary>
        /// Sets the data location treatment to CATI and then opens the QIF window. The third window
        /// argument is true only when quFor is QifUsage.ForCati.
        /// </summary>
        void CatiCreateQIF(QifUsage quFor)
        {
            try
            {
                if (HasNoEntries()) { return; }
                if (NotFitForData()) { return; }

                // The project is marked changed only when the treatment actually differed, so a
                // project already set to CATI is not marked.
                if(pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.CATI)
                {
                    pdMain.Pdp.DataLocationTreatment = DataLocationTreatments.CATI ;
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                }

                if (NeedsSaving()) { return; }   //Must save now

                WpfMakeQIF helpWindow = new WpfMakeQIF(pdMain.Pdp, psMain, quFor == QifUsage.ForCati);
                WindowInteropHelper helper = new WindowInteropHelper(helpWindow) { Owner = this.Handle };
                helpWindow.ShowDialog();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Opens the quick tables window modelessly. The || chain stops at the first guard that
        /// returns true, so later guards, such as NotFitForData, are skipped once an earlier one
        /// fails.
        /// </summary>
        void QuickTables()
        {
            try
            {

                if ((HasNoEntries()) || (NeedsSaving()) || (NotFitForData())) { return; }

                WpfQuickTables helpQuick = new WpfQuickTables(this, pdMain, psMain);
                WindowInteropHelper helper = new WindowInteropHelper(helpQuick) { Owner = this.Handle };

                // A modeless WPF window shown from a Windows Forms message loop needs this call
                // for its keyboard input to work.
                System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(helpQuick);
                helpQuick.Show();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Opens the data summary form modelessly after the guards and the sort reminder, then
        /// tells it to open its data.
        /// </summary>
        void DataViewSummary()
        {
            try
            {
                if ((HasNoEntries()) || (NeedsSaving()) || (NotFitForData())) { return; }
                if(!RemindSortedOK(false)) { return; } //If it comes back false, do not proceed

                FormDataSummary frmOpen = new FormDataSummary(this, pdMain, null);
                this.AddOwnedForm(frmOpen);
                frmOpen.Show();
                // Invoke runs the delegate synchronously on this form's thread, so
                // FileToReadOpenDS runs after Show has returned.
                MethodInvoker openFileSumm = new MethodInvoker(() => frmOpen.FileToReadOpenDS());
                this.Invoke(openFileSumm);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        void MenuReportCombinations_Click(object sender, EventArgs e)
        {
            // Starts opening a data file with CombinationsCross recorded as the reason for opening
            // it.
            this.OpenDataFileGeneral(WhyOpeningDataFile.CombinationsCross);
        }
        
        void DataViewCombinationsContinue()
        {
            // The reason is cleared first, so it stays cleared even when the user cancels the
            // entry chooser below.
            wodfInProgress = WhyOpeningDataFile.None;
            DataRecordBlock localDRB = dfdGeneral.drb;

            try
            {
                FormEntryChoose frmEntries = new FormEntryChoose(this, pdMain, FormEntryChoose.EntryChooseTypes.AnyMulti, null, null);
                if (frmEntries.ShowDialog() != DialogResult.OK) { return; }

                DataSet ds = new DataSet("Combinations");
                foreach (ListViewItem lvi in frmEntries.listViewEntryChoose.SelectedItems)
                {
                    // Each item's Tag is a 1-based entry number. Entries is read with Tag - 1, and
                    // Calculate receives Index - 1, the same 0-based position. For example, Tag 3
                    // reads Entries[2] and passes 2.
                    int Index = (int)lvi.Tag;
                    Entry enThis = pdMain.Pdp.Entries[(int)lvi.Tag - 1];

                    QueVarEntry qv = (QueVarEntry)enThis;
                    // Entries without at least one response get no worksheet. Each one kept
                    // becomes a table named after the entry and is filled by
                    // CodeCombinations.Calculate from the loaded record block.
                    if (!qv.HasOnePlusResponses) { continue; }

                    ds.Tables.Add(enThis.Name);
                    CodeCombinations.Calculate(localDRB, qv, Index - 1, ds.Tables[enThis.Name]);
                }

                // The suggested name is the project file name plus " Combinations.xlsx". For
                // example, Survey.qpj gives "Survey Combinations.xlsx" in the project directory.
                string InName = Path.GetFileNameWithoutExtension(pdMain.Pdp.FullPath);

                saveFileDialogOpenXML.InitialDirectory = GetProjectDirectory();
                saveFileDialogOpenXML.FileName = InName + " Combinations.xlsx";

                if (saveFileDialogOpenXML.ShowDialog() != DialogResult.OK) { return; } //This is the saving of a different file

                string strFileName = saveFileDialogOpenXML.FileName;
                // A result of zero or more counts as success, and only then is the file opened in
                // Excel.
                if (OpenXMLHandling.CreateExcelDocument(new DataTableOptions(), ds, strFileName) >= 0)
                { OpenXMLHandling.ViewFileInExcel(psMain, strFileName); }
            }
            catch ( Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Lets the user edit the project's global table formats and reports when the stored format
        /// string changes.
        /// </summary>
        void AnalysisDefaultFormats()
        {
            // The old string is kept so the comparison below can tell whether anything changed.
            string strFormatsStored = pdMain.Pdp.StrGlobalFormats;

            FormatSettingList outputFormats = CheckTablesClass.GetProjectFormats(pdMain.Pdp);  //Read from the QPJ, unless we're in a QDF - Note: This does not change the QPJ/QDF, ditto for formats below

            // FiDefaultsForTables is replaced by a copy of FiDefaults before the window opens.
            pdMain.Pdp.FiDefaultsForTables = HandleFormats.CopyFormatArray(pdMain.Pdp.FiDefaults);

            WpfFormats helpWindow = new WpfFormats(psMain, pdMain.Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.TableTotal, outputFormats);
            WindowInteropHelper helper = new WindowInteropHelper(helpWindow) { Owner = this.Handle };
            helpWindow.ShowDialog();

            // The list is written back whatever result the dialog returns.
            pdMain.Pdp.StrGlobalFormats = outputFormats.ToString();

            // Only a change marks the project. An empty or whitespace result reports that no
            // formats are set, and anything else is shown in the message.
            if (strFormatsStored != pdMain.Pdp.StrGlobalFormats)
            {
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                if (string.IsNullOrWhiteSpace(pdMain.Pdp.StrGlobalFormats))
                { MessageBox.Show(AllTexts.INF_Formats_None, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                else { MessageBox.Show(AllTexts.INF_Formats_Default + " " + pdMain.Pdp.StrGlobalFormats, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information); }
            }
        }

        /// <summary>
        /// Edits or deletes the default spreadsheet options file. When local is true the file is in
        /// the project directory, which needs an open project; otherwise it is in the application
        /// settings folder. When remove is true the file is deleted and no window opens.
        /// </summary>
        internal void AnalysisDefaultSpread(bool local, bool remove)
        {
            try
            {
                string strDefaultPlace = "";
                if (local)
                {
                    if (string.IsNullOrWhiteSpace(pdMain.Pdp.ProjectDirectory))
                    {
                        MessageBox.Show(AllTexts.ERR_Project_NotOpen, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    strDefaultPlace = pdMain.Pdp.ProjectDirectory;
                }
                else { strDefaultPlace = psMain.SettingsFolder; }

                // Path.ChangeExtension replaces any text after the last dot in the combined name,
                // so both text parts together make up the base name.
                string strDefaultFullFile = Path.ChangeExtension(Path.Combine(strDefaultPlace, (AllTexts.CON_Default_Default + " " + AllTexts.CON_Spreadsheet_Options)), ".xml"); //Always XML even is the SPD itself is TXT

                // Removal reports whether the file existed and then returns, whichever branch ran.
                if( remove)
                {
                    if (File.Exists(strDefaultFullFile))
                    {
                        File.Delete(strDefaultFullFile);
                        MessageBox.Show(AllTexts.INF_File_Deleted + Environment.NewLine + strDefaultFullFile, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else { MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + strDefaultFullFile, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Information); }
                    return;
                }

                // Options are loaded in this order: this location's own file; then, for local
                // only, the settings-folder file; otherwise the defaults.
                TablesDetailsClassic localTablesDetails = new TablesDetailsClassic();
                localTablesDetails.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
                if (File.Exists(strDefaultFullFile)) { localTablesDetails.Tdg.Sos = HandleSpreadOptions.LoadSpreadOptions(strDefaultFullFile); }
                else if (local) //Else see if the application wide settings exist, otherwise everything is left as default
                {
                    // Saving always targets strDefaultFullFile. A local edit seeded from the
                    // settings-folder file therefore creates a project-level file and leaves the
                    // settings file unchanged.
                    string strAppFile = Path.ChangeExtension(Path.Combine(psMain.SettingsFolder, (AllTexts.CON_Default_Default + " " + AllTexts.CON_Spreadsheet_Options)), ".xml");
                    if (File.Exists(strAppFile)) { localTablesDetails.Tdg.Sos = HandleSpreadOptions.LoadSpreadOptions(strAppFile); }
                }

                WpfSpreadOptions wsoSpeadOptions = new WpfSpreadOptions(psMain, pdMain.Pdp, PurposeCLRun.FormatSpreadDefaults, localTablesDetails.Tdg);
                WindowInteropHelper helper = new WindowInteropHelper(wsoSpeadOptions) { Owner = this.Handle };
                // Only a true result saves. Cancelling leaves any existing file as it was.
                if (wsoSpeadOptions.ShowDialog() == true)
                { TablesFile.SaveSpreadOptions(localTablesDetails.Tdg.Sos, strDefaultFullFile, false); }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Runs the guards and the CL_Normal value check, refreshes the selected list, then opens
        /// the tables window.
        /// </summary>
        void AnalysisTablesOpen(bool summary)
        {
            if ((HasNoEntries()) || (NeedsSaving()) || (NotFitForData())) { return; }
            if ((!CheckValidValue((int)HandleHelps.SubjectCodes.CL_Normal))) { return; }
            SetSelectedList(false);
            AnalysisTablesShow(summary);
        }

        // The tables window is reached in a method apart, so the checks above run where WPF is missing (Mono).
        void AnalysisTablesShow(bool summary)
        {
            // The tables window is modeless and owned by this form. Thread.Sleep(0) gives up the
            // rest of the thread's time slice before Show.
            WpfTablesWindow helpTables = new WpfTablesWindow(this, pdMain, psMain, summary);
            WindowInteropHelper helper2 = new WindowInteropHelper(helpTables) { Owner = this.Handle };
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(helpTables);

            Thread.Sleep(0);
            helpTables.Show();
        }

        /// <summary>
        /// Loads a tables file, lets the user review it, saves it if changed, writes a script file
        /// beside it, and runs that script. Each stage can stop the sequence before the next.
        /// </summary>
        void AnalysisTablesRun()
        {
            if ((HasNoEntries()) || (NeedsSaving()) || (NotFitForData())) { return; }
            if ((!CheckValidValue((int)HandleHelps.SubjectCodes.CL_Normal))) { return; }

            openFileDialogTables.InitialDirectory = GetProjectDirectory();
            if (openFileDialogTables.ShowDialog() != DialogResult.OK) { return; }

            string strOpenFileName = openFileDialogTables.FileName;
            if (string.IsNullOrWhiteSpace(strOpenFileName)) { return; }

            // For example, C:\Work\Tables.qtz becomes C:\Work\Tables.stpx, in the same folder with
            // the same base name.
            string strOutFileStpx = Path.ChangeExtension(strOpenFileName, ".stpx");    //This does the trick even if the extension if QTZ (QTF) etc.
            string strFolder = Path.GetDirectoryName(strOpenFileName);   //This should be able to default back to the last ones used, is none then back to App. Settings

            TablesDetailsClassic tdOverall = new TablesDetailsClassic();
            tdOverall.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;
            // Defaults are taken from the folder of the chosen file. Sos starts as a Clone of them
            // instead of sharing the SosDefaults reference.
            tdOverall.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, strFolder, PurposeCLRun.QPreTables);
            tdOverall.Tdg.Sos = tdOverall.Tdg.SosDefaults.Clone();
            tdOverall.StrFullPath = strOpenFileName;

            // The nested if has no braces, so it returns only when LoadQTF fails and DoNotOpen is
            // set. A failed load with DoNotOpen false still goes on to the checks.
            if (!TablesFile.LoadQTF(this, pdMain.Pdp, psMain, false, tdOverall))  //Trusting this option is ok
                if (tdOverall.DoNotOpen) { return; }

            TablesFile.CheckClassicTables(this, pdMain.Pdp, psMain, true, tdOverall);

            //At this point things are ok to proceed
            WpfTablesOverall helpRun = new WpfTablesOverall(psMain, pdMain.Pdp, tdOverall, true);
            WindowInteropHelper helper = new WindowInteropHelper(helpRun) { Owner = this.Handle };
            // Any result other than true closes the loaded tables file and stops.
            if (helpRun.ShowDialog() != true)
            {
                TablesFile.CloseTheQTF(tdOverall);
                return;
            }

            // A changed set of tables must save successfully before the script is written. A
            // failed save ends the run.
            if (tdOverall.HasBeenChanged)
            { if(!CodeHandleQTF.NowSaveQTF(this, psMain, pdMain.Pdp, PurposeCLRun.QPreTables, tdOverall)) { return; } }

            // All messages from writing the script go to this log. Any content makes the method
            // show the log and return, so the run below happens only when the log stayed empty.
            EntryLog elCreate = new EntryLog(AllTexts.INF_Log_Save, strOutFileStpx);
            System.Windows.Forms.Cursor localCursor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                string strScript=null;
                CreateSTP.SaveScriptAsString(elCreate, strOutFileStpx, pdMain.Pdp, PurposeCLRun.QPreTables, tdOverall, out strScript);

                // Encoding.UTF8 writes a byte order mark at the start of the file when used with
                // File.WriteAllText.
                Encoding encodingToJavaCS = Encoding.UTF8;
                File.WriteAllText(strOutFileStpx, strScript, encodingToJavaCS);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally { this.Cursor = localCursor; }

            if (elCreate.HasContents)
            {
                FormLog displayLog = new FormLog(this, elCreate, null);
                this.AddOwnedForm(displayLog);
                displayLog.Show();
                return;
            }


            localCursor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // Runs the script at strOutFileStpx with the tables details. detailsNew is passed
                // by reference for the run to fill.
                CodeRunCL localService = new CodeRunCL();
                CLRunDetails detailsNew = new CLRunDetails();
                localService.NowRunCL(this, psMain, null, pdMain.Pdp, PurposeCLRun.QPreTables, strOutFileStpx, tdOverall, null, ref detailsNew);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally { this.Cursor = localCursor; }
        }

        /// <summary>
        /// Opens the data drill window for the given record block once the guards pass.
        /// </summary>
        void DataDrill(DataRecordBlock drbIn)
        {
            try
            {
                if ((HasNoEntries()) || (NeedsSaving()) || (NotFitForData())) { return; }

                WpfDataDrill helpDrill = new WpfDataDrill(this, this, pdMain, psMain, drbIn);
                WindowInteropHelper helper = new WindowInteropHelper(helpDrill) { Owner = this.Handle };

                // When this form is visible, the window is modeless. When it is hidden, the window
                // is modal and shown in the taskbar, and this form closes as soon as that window
                // returns.
                if (this.Visible)
                {
                    System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(helpDrill);
                    helpDrill.Show();
                }
                else //This is how it was called from other program codes
                {
                    helpDrill.ShowInTaskbar = true;
                    helpDrill.ShowDialog();
                    this.Close();
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Writes an analysis file header as indented UTF-8 XML to the chosen path, adds it to the
        /// recent list, and offers to open it as a project.
        /// </summary>
        void AnalysisFileMakeContinue()
        {
            // The reason is cleared before anything else, so it stays cleared on every exit path,
            // including a cancelled save.
            wodfInProgress = WhyOpeningDataFile.None;
            try
            {
                DataRecordBlock localDRB = dfdGeneral.drb;


                saveFileDialogAnalysis.InitialDirectory = GetProjectDirectory();
                if (saveFileDialogAnalysis.ShowDialog() == DialogResult.OK)
                {
                    string strFullNamePath = saveFileDialogAnalysis.FileName;
                    Cursor localCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;

                    try
                    {
                        // The file name stored in the project is the chosen path without its
                        // folder or extension.
                        pdMain.Pdp.afo.StrFileName = Path.GetFileNameWithoutExtension(strFullNamePath);
                        AnalysisFileHeader afhOut = CompanionTools.CreateAnalysisFileHeader(pdMain, localDRB);

                        // The header is serialized with XmlSerializer into an XmlTextWriter that
                        // is closed before the recent list is updated.
                        XmlTextWriter xmlWriterProject = new XmlTextWriter(strFullNamePath, Encoding.UTF8) { Formatting = Formatting.Indented };
                        XmlSerializer oSLSave = new XmlSerializer(typeof(AnalysisFileHeader));
                        oSLSave.Serialize(xmlWriterProject, afhOut);
                        xmlWriterProject.Close();

                        RecentList.AddToRecentList(psMain, strFullNamePath);
                        this.Cursor = localCursor;
                    }
                    catch (Exception ex)
                    {
                        this.Cursor = localCursor;
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // The question is asked even when writing failed, because the inner catch only
                    // restores the cursor and reports the error.
                    if (MessageBox.Show(strFullNamePath + AllTexts.QUE_File_UseNow, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    { OpenAnotherProject(strFullNamePath, false); }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }


        void CLManual()
        {
            try
            {
                // Opens the table of contents of the help file CL.chm, and reports any exception
                // in a message box.
                System.Windows.Forms.Help.ShowHelp(this, "CL.chm", HelpNavigator.TableOfContents);
            }
            catch ( Exception ex) { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Runs the chosen CL file through CLRunInternalPP and reports the output file name. An out
        /// parameter is always assigned when the call returns normally, so cld can be read in both
        /// branches.
        /// </summary>
        void CLChooseAndRunPP()
        {
            openFileDialogCL.InitialDirectory = GetProjectDirectory();
            if (openFileDialogCL.ShowDialog() != DialogResult.OK) { return; }
            string strOpenFileName = openFileDialogCL.FileName;
            if (string.IsNullOrWhiteSpace(strOpenFileName)) { return; }

            CLDetails cld;
            if (CLRunInternalPP(strOpenFileName , out cld))
            { MessageBox.Show(AllTexts.INF_File_Saved + cld.StrPPOutFullName, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information); }
            else
            { MessageBox.Show(AllTexts.ERR_File_Failed + cld.StrPPOutFullName, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    }
}
