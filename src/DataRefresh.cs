/*
 * Reopens a project data file through FormDataOpen and writes its records out again, either back
 * over the same file or, for verbatim and CATI sample runs, to a file the user names. RefreshOpen
 * stores the reason and starts the open. The form's DataOpenNewFile event fills the shared fields
 * dfd, drb and the open time. DataOpenFinished then picks the output type and calls DataSaveRaw,
 * DataSaveCSV or DataSaveOpenXML. A save that runs to the end finishes in
 * DataRefreshStopUsingFile, which logs how long the file was in use and releases it. A failed lock
 * can trigger a reload that runs the same open-and-save sequence again.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace VeldaTro.Britenix
{
    namespace Program
    {
        using VeldaTro.Britenix.Library;
        using Library = VeldaTro.Britenix.Portable.Library;

        #region DataRefresh

        public class DataRefresh
        {
            /// <summary>
            /// Edit-check mode for the open. FileToReadOpen sets it to ignore all checks, and
            /// VerbatimReload and RawFileReadAgain pass the same value into their DataFileOptions.
            /// </summary>
            internal Library.DataEditChecks dec;

            /// <summary>
            /// Record block of the current file, cached from dfd.drb when DataOpenNewFile fires.
            /// The save methods read from it, so it only holds the right block after that event.
            /// </summary>
            internal Library.DataRecordBlock drb;
            private Companion mainClass;
            private Library.ProjectDistinct pdMain;

            /// <summary>
            /// Why the refresh was started. RefreshOpen consumes Open and turns it into Nothing.
            /// Verbatim and CATIsample write to a new file the user chooses. Any other reason
            /// writes back over the input file. Nothing is the only reason that takes the file lock
            /// before writing.
            /// </summary>
            private Library.DataRefreshReason drr;
            /// <summary>
            /// List of data file numbers filled by FormDataOpen; only its first entry is read. It
            /// is created in FileToReadOpen, so the reload methods that assign dfdl[0] need that
            /// method to have run first.
            /// </summary>
            private Library.DataFileDataList dfdl;
            private FormDataOpen formDO;

            // when the file was opened
            private DateTime dtWhenOpened;
            /// <summary>
            /// File number taken from dfdl[0] on DataOpenNewFile. It is written back into dfdl[0]
            /// before a reload so that the same file is reopened.
            /// </summary>
            private int dataFileNumber;
            /// <summary>
            /// Current data file. It becomes null once DataRefreshStopUsingFile releases it, and
            /// that method checks for null so it does not log or release the file twice.
            /// </summary>
            internal Library.DataFileData dfd;

            #region DataRefresh

            /// <summary>
            /// Entry point that stores the owner, the project and the reason for the later
            /// handlers. A reason of Open only resets drr to Nothing: no form is shown and dfdl
            /// stays unset. Every other reason starts the open dialog straight away.
            /// </summary>
            public void RefreshOpen(Companion mainClassIn,
                                    Library.ProjectDistinct pdMainIn, Library.DataRefreshReason drrIn)
            {
                mainClass = mainClassIn;
                pdMain = pdMainIn;
                drr = drrIn;

                if (drr == Library.DataRefreshReason.Open)
                {
                    drr = Library.DataRefreshReason.Nothing;
                    return;
                }

                FileToReadOpen();
            }

            #endregion

            #region FileToReadOpen

            /// <summary>
            /// Starts a fresh open with a new file list, all edit checks off, and a non-modal
            /// FormDataOpen owned by the main window. The method returns as soon as the form is
            /// shown. The rest of the refresh happens in the two event handlers attached here. If
            /// building the form fails, the error appears in a message box and nothing is opened.
            /// </summary>
            private void FileToReadOpen()
            {
                try
                {
                    dfdl = new Library.DataFileDataList();

                    dec = Library.DataEditChecks.IgnoreEditChecksAll;

                    // For CATI sample builds, BuildingSampleForCATI is true and Dnr is switched
                    // from NotReferenced back to Nothing just below. All other reasons keep
                    // NotReferenced.
                    var dfo = new Library.DataFileOptions(dec, false, true)
                                {Dnr = Library.DataNotReferenced.NotReferenced, BuildingSampleForCATI = drr == Library.DataRefreshReason.CATIsample};

                    if (drr == Library.DataRefreshReason.CATIsample)
                    {
                        dfo.Dnr = Library.DataNotReferenced.Nothing;
                    }

                    formDO = new FormDataOpen(mainClass, pdMain, dfdl, Library.DataReadRequest.New, dfo);
                    mainClass.AddOwnedForm(formDO);

                    formDO.DataOpenNewFile += FormDO_DataOpenNewFile;
                    formDO.DataOpenFinished += FormDO_DataOpenFinished;

                    formDO.Show();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            #region FormDO_DataOpenNewFile

            /// <summary>
            /// Runs once the form has loaded a file. It reads the file number from the first list
            /// entry, looks the file up in the companion's collection, and caches its record block.
            /// It also stamps the open time that DataRefreshStopUsingFile later turns into an
            /// in-use duration.
            /// </summary>
            private void FormDO_DataOpenNewFile(object sender, EventArgs e)
            {
                try
                {
                    dataFileNumber = dfdl[0];
                    dfd = mainClass.dfdc[dataFileNumber];

                    drb = dfd.drb;
                    dtWhenOpened = DateTime.Now;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            #endregion

            #region FormDO_DataOpenFinished

            /// <summary>
            /// Runs when the open form finishes and drives the whole save. Both handlers are
            /// detached first, so a reload can attach fresh ones to a new form. Removing
            /// DataOpenNewFile does nothing when it was never added, as after VerbatimReload.
            /// Cancelling releases the file. Otherwise the output target is chosen from drr and
            /// passed to one of the DataSave methods.
            /// </summary>
            private void FormDO_DataOpenFinished(object sender, System.ComponentModel.CancelEventArgs cea)
            {
                formDO.DataOpenNewFile -= FormDO_DataOpenNewFile;
                formDO.DataOpenFinished -= FormDO_DataOpenFinished;
                formDO = null;

                if (cea.Cancel)
                {
                    DataRefreshStopUsingFile();
                    return;
                }

                // An empty table is saved only if the user answers Yes. Any other answer releases
                // the file and stops.
                if (dfd.drb.DataTable.Rows.Count <= 0)
                {
                    if (MessageBox.Show(Library.AllTexts.QUE_Save_Empty, Library.AllTexts.INF_Banner_Question,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) !=
                        DialogResult.Yes)
                    {
                        DataRefreshStopUsingFile();
                        return;
                    }
                }

                try
                {
                    // Name of the file that was read, taken from the raw details if present, else
                    // from the spreadsheet details, and left empty when neither is set. The
                    // file-to-file branch writes over this name, and a new output must differ from
                    // it.
                    var strFileNameInitial = "";
                    if (drb.RawDataDetails != null)
                    {
                        var rdd = (Library.RawDataDetails) drb.RawDataDetails;
                        strFileNameInitial = rdd.FullFileName;
                    }
                    else if (drb.sfd != null)
                    {
                        var sfd = drb.sfd;
                        strFileNameInitial = sfd.StrFullFileName;
                    }

                    if (drr == Library.DataRefreshReason.Verbatim ||
                        drr == Library.DataRefreshReason.CATIsample)

                    {
                        var strFileNameOut = (string) null;
                        var blnForceCSV = false;

                        if (drr == Library.DataRefreshReason.CATIsample)
                        {
                            // Dialler samples on the Roy socket are named from the study name plus
                            // an underscore, so study ABC gives ABC_Sample.asc. All other samples
                            // use the project name plus a space, so Wave1 gives Wave1 Sample.asc.
                            // The suffix check further down accepts both forms.
                            if (drb.PdpForData.NeedsDialler && drb.PdpForData.SocketToUse == Library.SocketCATI.Roy)
                            {
                                var strStudy = drb.PdpForData.strStudyName;

                                if (string.IsNullOrWhiteSpace(strStudy))
                                {
                                    MessageBox.Show(Library.AllTexts.ERR_Study_Missing, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    // Without a study name no sample file name can be built, so
                                    // the save stops here.
                                    return;
                                }

                                strFileNameOut = strStudy + "_Sample.asc";
                            }
                            else
                            {
                                strFileNameOut = drb.PdpForData.ProjectName + " Sample.asc";
                            }
                        }

                        // Binary projects offer binary formats and preselect filter 4, CBA.
                        // Character projects offer character formats and preselect ASC for samples
                        // or CSV otherwise. In both lists, filter 1 is UTF8 CSV and filter 2 is
                        // Classic CSV.
                        if (pdMain.Pdp.BinaryDataFormat)
                        {
                            var sfdDiag = new SaveFileDialog
                                          {
                                              Filter =
                                                  "Comma separated value UTF8|*.csv|Comma separated value Classic|*.csv|Excel / OpenXML|*.xlsx|VeldaTro binary CBA|*.cba|Quantum binary CBE|*.cbe|IBM binary CSI|*.csii",
                                              RestoreDirectory = true,
                                              InitialDirectory = mainClass.GetProjectDirectory(),
                                              FileName = strFileNameOut,
                                              DefaultExt = "cba",
                                              FilterIndex = 4
                                          };

                            // Cancelling the save dialog releases the file, just as cancelling the
                            // open form does.
                            if (sfdDiag.ShowDialog() != DialogResult.OK)
                            {
                                DataRefreshStopUsingFile();
                                return;
                            }

                            strFileNameOut = sfdDiag.FileName;

                            // Choosing filter 1 (UTF8 CSV) sets blnForceCSV. Later, this swaps the
                            // Classic CSV spreadsheet details for the ones built with false.
                            // Choosing filter 2 leaves the flag false.
                            if (sfdDiag.FilterIndex == 1)
                            {
                                blnForceCSV = true;
                            }
                        }
                        else
                        {
                            var sfdDiag = new SaveFileDialog
                                          {
                                              Filter =
                                                  "Comma separated value UTF8|*.csv|Comma separated value Classic|*.csv|Excel / OpenXML|*.xlsx|Character Classic|*.asc|Character UTF8|*.uni",
                                              RestoreDirectory = true,
                                              InitialDirectory = mainClass.GetProjectDirectory(),
                                              FileName = strFileNameOut
                                          };
                            if (drr == Library.DataRefreshReason.CATIsample)
                            {
                                sfdDiag.DefaultExt = ".asc";
                                sfdDiag.FilterIndex = 4;
                            }
                            else
                            {
                                sfdDiag.DefaultExt = ".csv";
                                sfdDiag.FilterIndex = 1;
                            }

                            if (sfdDiag.ShowDialog() != DialogResult.OK)
                            {
                                DataRefreshStopUsingFile();
                                return;
                            }

                            strFileNameOut = sfdDiag.FileName;

                            if (sfdDiag.FilterIndex == 1)
                            {
                                blnForceCSV = true;
                            }
                        }

                        if ((strFileNameOut == null) || (strFileNameOut.Length == 0))
                        {
                            return;
                        }

                        // The comparison ignores case, so C:\Data\a.DAT and c:\data\A.dat count as
                        // the same file. Writing the new output over the file that was just read
                        // is refused.
                        if (string.Compare(strFileNameOut, strFileNameInitial, true) == 0)
                        {
                            MessageBox.Show(Library.AllTexts.ERR_File_SaveSame, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        if (drr == Library.DataRefreshReason.CATIsample)
                        {
                            // EndsWith here is case-sensitive, so a name ending in " sample.asc"
                            // is rejected.
                            if (!strFileNameOut.EndsWith(" Sample.asc") && !strFileNameOut.EndsWith("_Sample.asc"))
                            {
                                MessageBox.Show(Library.AllTexts.ERR_QIF_SampleName, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }

                        #region Verbatim and Sample

                        Library.DataReadFileSubType edot = default;

                        // The output type is worked out from the chosen file name's extension, not
                        // from the dialog's filter index.
                        switch (Library.DataGeneral.GetFileTypeFromName(strFileNameOut, out edot))
                        {
                            case Library.InputDataFileType.RawDataTextFile:

                            case Library.InputDataFileType.RawDataFixedFile:

                            case Library.InputDataFileType.SPSSFile:

                                {
                                    // A new RawDataDetails carries the reason, and DataSaveRaw
                                    // opens it for writing at the chosen name.
                                    var rddOut = new Library.RawDataDetails(drb.PdpForData) {drr = drr};

                                    DataSaveRaw(mainClass.psMain, rddOut, strFileNameOut);
                                }

                                break;

                            case Library.InputDataFileType.SpreadFile:

                                {
                                    // Classic CSV details are the default. blnForceCSV replaces
                                    // them with the details built with false, so Classic CSV
                                    // applies only while that flag is false.
                                    var sfdOut = new Library.SpreadFileDetails(true)
                                                 {CftSpread = Library.CSVFileType.ClassicCSV};

                                    if (blnForceCSV)
                                    {
                                        sfdOut = new Library.SpreadFileDetails(false);
                                    }
                                    sfdOut.StrFullFileName = strFileNameOut;

                                    sfdOut.DlLogSpread = new Library.DataLog(Library.AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
                                    sfdOut.ElLogSpread = new Library.EntryLog(Library.AllTexts.INF_Log_Save, sfdOut.StrFullFileName);

                                    DataSaveCSV(sfdOut);
                                }

                                break;

                            case Library.InputDataFileType.OpenXMLSpread:

                                DataSaveOpenXML(strFileNameOut);
                                break;
                        }

                        #endregion
                    }
                    else
                    {
                        #region File to File

                        // File to file: the output type follows the type the file was read as, and
                        // each writer targets the input's own name or details, writing over the
                        // source.
                        switch (dfd.Idft)
                        {
                            case Library.InputDataFileType.RawDataTextFile:

                            case Library.InputDataFileType.RawDataFixedFile:

                            case Library.InputDataFileType.SPSSFile:
                            {
                                var rddOut = (Library.RawDataDetails) drb.RawDataDetails;

                                DataSaveRaw(mainClass.psMain, rddOut, strFileNameInitial);
                            }
                                break;

                            case Library.InputDataFileType.SpreadFile:

                                DataSaveCSV(drb.sfd);
                                break;

                            case Library.InputDataFileType.OpenXMLSpread:

                                DataSaveOpenXML(strFileNameInitial);
                                break;
                        }

                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            #endregion

            #region DataRefreshStopUsingFile

            /// <summary>
            /// Releases the current file. The seconds since the open are truncated for the history
            /// entry, so 125.7 s is logged as 125. Because dfd is then set to null, a second call
            /// skips the log and the release. Dead entries are cleared from the collection on every
            /// call.
            /// </summary>
            private void DataRefreshStopUsingFile()
            {
                if (dfd != null)
                {
                    var end = DateTime.Now;
                    var ts = end.Subtract(dtWhenOpened);

                    var sec = (int) ts.TotalSeconds;

                    var hfl = new Library.HistoryFileLine(dfd.strFullName, Library.AllTexts.CON_Data_Close)
                              {strValue = sec.ToString()};
                    hfl.HistoryFileAdd();

                    CompanionTools.StopUsingFile(dfd, false);

                    dfd = null;
                }

                mainClass.dfdc.ClearDead();
            }

            #endregion

            #endregion

            #region DataSaveRaw

            /// <summary>
            /// Writes raw-format output. With drr Nothing it first takes the file lock and archives
            /// the raw input, plus the verbatim spreadsheet if one is in use, then writes back over
            /// the input. For samples and verbatim it opens a new file instead. It returns false
            /// without releasing the file when locking or setup fails. Otherwise it releases the
            /// file at the end and returns true only if no step flagged an error.
            /// </summary>
            internal bool DataSaveRaw(Library.ProjectSettings psMain, Library.RawDataDetails rddOut, string strFileNameOut)
            {
                var blnErrors = false;

                if (drr == Library.DataRefreshReason.Nothing)
                {
                    if (!LockRawFileNow())
                    {
                        return false;
                    }
                }

                #region Archive input file if required

                // First raw file of the output details. In file-to-file mode it is what gets
                // archived and is also passed to RawDataWritePreamble.
                var rfd = rddOut.FirstRawFile();

                if (drr == Library.DataRefreshReason.Nothing)
                {
                    var cs = mainClass.Cursor;
                    mainClass.Cursor = Cursors.WaitCursor;

                    try
                    {
                        RawDataTools.ArchiveRawData(rfd);

                        if (drb.UsingVerbatimFile)
                        {
                            SpreadDataTools.ArchiveSpreadData(dfd.drb.sfdVerbatim);
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        blnErrors = true;
                    }
                    finally
                    {
                        mainClass.Cursor = cs;
                    }

                    dfd.drs = Library.DataReadStatus.Partial;
                }

                #endregion

                // Data locations and the session stamp are updated before the writer is set up,
                // whatever the reason.
                CompanionTools.FixDataLocations(pdMain, mainClass);
                drb.SetSessionZZZ();

                var blnSetupOK = false;

                #region Create and setup output file

                try
                {
                    var hfl = new Library.HistoryFileLine(strFileNameOut, Library.AllTexts.CON_Data_Save);
                    hfl.HistoryFileAdd();

                    var dlOut = new Library.DataLog(Library.AllTexts.INF_Log_Save, strFileNameOut, 10000);

                    if (drr == Library.DataRefreshReason.CATIsample || drr == Library.DataRefreshReason.Verbatim)
                    {
                        // For a new file, the returned raw type is checked against the project
                        // format. Binary projects expect CBA, CBE or CSII; character projects
                        // expect DAT or CAP. A mismatch only shows a message: setup still counts
                        // as successful once the file has opened.
                        if (rddOut.RawDataOpenWrite(strFileNameOut, dlOut, false, out var rdt))
                        {
                            if (pdMain.Pdp.BinaryDataFormat)
                            {
                                if (rdt != Library.RawDataTypes.CBA && rdt != Library.RawDataTypes.CBE && rdt != Library.RawDataTypes.CSII)
                                {
                                    MessageBox.Show(Library.AllTexts.ERR_Raw_Extension, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                if (rdt != Library.RawDataTypes.DAT && rdt != Library.RawDataTypes.CAP)
                                {
                                    MessageBox.Show(Library.AllTexts.ERR_Raw_Extension, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                            }

                            blnSetupOK = true;
                        }

                        if (dlOut.HasContents)
                        {
                            var fdl = new FormDataLog(mainClass, dlOut);
                            mainClass.AddOwnedForm(fdl);
                            fdl.Show();
                        }
                    }
                    else
                    {
                        // Writing back over the input only needs the preamble built from the first
                        // raw file.
                        rddOut.RawDataWritePreamble(rfd, dlOut);
                        blnSetupOK = true;
                    }
                }
                catch (Exception ex)
                {
                    // An exception during setup ends the save with false.
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                #endregion

                if (!blnSetupOK)
                {
                    return false;
                }

                #region Write output file

                #region Setup logs

                // A fresh data log, named after the details' own file name, collects the messages
                // from the record write.
                var dl = new Library.DataLog(Library.AllTexts.INF_Log_Save, rddOut.FullFileName, 10000);
                #endregion

                var csOut = mainClass.Cursor;
                mainClass.Cursor = Cursors.WaitCursor;

                long lngSaved = 0L;

                try
                {
                    // Writes all records and returns the count shown in the summary. If an
                    // exception occurs, the summary reports 0.
                    lngSaved = RawDataTools.OutputRawDataPlus(psMain, drb, Library.DataSelected.All, null, rddOut, dl);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    blnErrors = true;
                }
                finally
                {
                    mainClass.Cursor = csOut;
                }

                if (dl.HasContents)
                {
                    FormDataLog fdl = new FormDataLog(mainClass, dl);
                    mainClass.AddOwnedForm(fdl);
                    fdl.Show();
                }

                MessageBox.Show(lngSaved + Library.AllTexts.INF_File_RecordsWritten + rddOut.FullFileName, Library.AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

                rddOut.Dispose();

                #endregion

                #region Save verbatim file

                // When the record block carries a verbatim spreadsheet, it is saved beside the
                // output as a CSV. The name is the output base name, a space, the verbatim label
                // and .csv, so C:\Proj\Wave1.dat gives C:\Proj\Wave1 <label>.csv.
                if (dfd.drb.UsingVerbatimFile)
                {
                    var sfdOut = new Library.SpreadFileDetails(false)
                                 {
                                     CftSpread = Library.CSVFileType.ClassicCSV,
                                     StrFullFileName = Path.GetDirectoryName(strFileNameOut) + Path.DirectorySeparatorChar +
                                                       Path.GetFileNameWithoutExtension(strFileNameOut) + @" " + Library.AllTexts.CON_File_Verbatim + @".csv"
                                 };

                    var esst = Library.CSVSaveType.Standard;

                    // Sample and verbatim runs write this CSV in CATIhack mode and file-to-file
                    // runs use Standard. DataSaveCSV follows the same rule.
                    if (drr == Library.DataRefreshReason.CATIsample || drr == Library.DataRefreshReason.Verbatim)
                    {
                        esst = Library.CSVSaveType.CATIhack;
                    }

                    if (!SpreadDataTools.SaveVerbatimFile(mainClass, dfd.drb, Library.DataSelected.All, null, sfdOut, esst))
                    {
                        blnErrors = true;
                    }

                    if (sfdOut.ElLogSpread.HasContents)
                    {
                        var fl = new FormLog(mainClass, sfdOut.ElLogSpread);
                        mainClass.AddOwnedForm(fl);
                        fl.Show();
                    }

                    if (sfdOut.DlLogSpread.HasContents)
                    {
                        var fdl = new FormDataLog(mainClass, sfdOut.DlLogSpread);
                        mainClass.AddOwnedForm(fdl);
                        fdl.Show();
                    }

                    // The saved notice appears only if no earlier step flagged an error.
                    if (!blnErrors)
                    {
                        MessageBox.Show(Library.AllTexts.INF_File_Saved + @" " + sfdOut.StrFullFileName, Library.AllTexts.INF_Banner_Question, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    sfdOut.CloseAll();
                }

                #endregion

                #region Done File to File

                DataRefreshStopUsingFile();

                return (!blnErrors);

                #endregion
            }

            #endregion

            #region DataSaveCSV

            /// <summary>
            /// Writes spreadsheet output through the details passed in. Locking happens only for
            /// drr Nothing, but archiving runs for every reason against sfdOut itself. Logs are
            /// recreated here, replacing any the caller set. Returns false when locking fails.
            /// Otherwise it releases the file and returns true unless archiving or saving threw.
            /// </summary>
            private bool DataSaveCSV(Library.SpreadFileDetails sfdOut)
            {
                var blnErrors = false;

                if (drr == Library.DataRefreshReason.Nothing)
                {
                    if (!LockRawFileNow())
                    {
                        return false;
                    }
                }

                #region Archive input file if required

                var cs = mainClass.Cursor;
                mainClass.Cursor = Cursors.WaitCursor;

                try
                {
                    SpreadDataTools.ArchiveSpreadData(sfdOut);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    blnErrors = true;
                }
                finally
                {
                    mainClass.Cursor = cs;
                }

                // These steps run even when archiving failed.
                dfd.drs = Library.DataReadStatus.Partial;
                CompanionTools.FixForCSVData(pdMain, mainClass);
                dfd.drb.SetSessionZZZ();

                #endregion

                #region Setup logs

                sfdOut.DlLogSpread = new Library.DataLog(Library.AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
                sfdOut.ElLogSpread = new Library.EntryLog(Library.AllTexts.INF_Log_Save, sfdOut.StrFullFileName);

                #endregion

                #region Save CSV

                cs = mainClass.Cursor;
                mainClass.Cursor = Cursors.WaitCursor;

                long lngSaved = 0L;

                try
                {
                    var hfl = new Library.HistoryFileLine(sfdOut.StrFullFileName, Library.AllTexts.CON_Data_Save);
                    hfl.HistoryFileAdd();

                    dfd.drb.OutputCSVData(Library.DataSelected.All, false, sfdOut);

                    var esst = Library.CSVSaveType.Standard;

                    if (drr == Library.DataRefreshReason.CATIsample || drr == Library.DataRefreshReason.Verbatim)
                    {
                        esst = Library.CSVSaveType.CATIhack;
                    }
                    // QPSResp details go to SaveDataToQPSMRda, and every other CSV type goes to
                    // SaveDataToCSV. A negative result from SaveDataToCSV means the file could not
                    // be opened for update: the count is reset to 0 and a message is shown, while
                    // blnErrors stays false.
                    if (sfdOut.CftSpread == Library.CSVFileType.QPSResp)
                    {
                        lngSaved = Library.HandleSpread.SaveDataToQPSMRda(sfdOut, esst);
                    }
                    else
                    {
                        lngSaved = Library.HandleSpread.SaveDataToCSV(sfdOut, esst);
                        if (lngSaved < 0)
                        {
                            lngSaved = 0;
                            MessageBox.Show(Library.AllTexts.ERR_File_OpenUpdate + Environment.NewLine + sfdOut.StrFullFileName, Library.AllTexts.INF_Banner_Unable,
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    blnErrors = true;
                }
                finally
                {
                    mainClass.Cursor = cs;
                }

                if (sfdOut.ElLogSpread.HasContents)
                {
                    var fl = new FormLog(mainClass, sfdOut.ElLogSpread);
                    mainClass.AddOwnedForm(fl);
                    fl.Show();
                }

                if (sfdOut.DlLogSpread.HasContents)
                {
                    var fdl = new FormDataLog(mainClass, sfdOut.DlLogSpread);
                    mainClass.AddOwnedForm(fdl);
                    fdl.Show();
                }

                // Removes an index file beside the output, named by appending _index to the
                // lower-cased extension, so C:\Data\Wave1.CSV gives C:\Data\Wave1.csv_index. This
                // delete sits outside any try here, so an I/O exception goes to the caller's
                // handler before the summary and the release.
                var strIndex = Path.ChangeExtension(sfdOut.StrFullFileName, Path.GetExtension(sfdOut.StrFullFileName).ToLower() + "_index");

                if (File.Exists(strIndex))
                {
                    File.Delete(strIndex);
                }

                MessageBox.Show(lngSaved + Library.AllTexts.INF_File_RecordsWritten + sfdOut.StrFullFileName, Library.AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

                #endregion

                #region Done File to File

                sfdOut.CloseAll();

                DataRefreshStopUsingFile();

                return (!blnErrors);

                #endregion
            }

            #endregion

            #region DataSaveOpenXML

            /// <summary>
            /// Writes the visible columns that have locations, taken from the record block's data
            /// set, to an Excel workbook. If the write throws, the error is shown and the summary
            /// still reports the count, which is then 0. The file is released in every case, and
            /// nothing is returned to the caller.
            /// </summary>
            private void DataSaveOpenXML(string strFileNameOut)
            {
                try
                {
                    #region Save OpenXML

                    long lngSaved = 0L;

                    try
                    {
                        var hfl = new Library.HistoryFileLine(strFileNameOut, Library.AllTexts.CON_Data_Save);
                        hfl.HistoryFileAdd();

                        var dto = new DataTableOptions() {Dtos = Library.DataTableOutputScope.Visible, ColumnsOut = drb.ColumnsWithLocations()};

                        lngSaved = OpenXMLHandling.CreateExcelDocument(dto, drb.DataSet, strFileNameOut);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    MessageBox.Show(lngSaved + Library.AllTexts.INF_File_RecordsWritten + strFileNameOut, Library.AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    #endregion
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                DataRefreshStopUsingFile();
            }

            #endregion

            #region Lock Raw File

            /// <summary>
            /// Tries to lock the input before an in-place write. When the lock fails, the lock call
            /// may ask for the data, the verbatim file or both to be reloaded; both can run, data
            /// first. Every failing case returns false, so the calling save stops.
            /// </summary>
            internal bool LockRawFileNow()
            {
                if (RawDataTools.LockRawFile(dfd.drb, dfd.Idft, out var blnReload, out var blnVerReload))
                {
                    return true;
                }

                if (blnReload)
                {
                    DataReload();
                }

                if (blnVerReload)
                {
                    VerbatimReload();
                }

                return false;
            }

            #region DataReload

            /// <summary>
            /// If a file is still held, rereads that file; if none is held, starts a new open from
            /// scratch.
            /// </summary>
            private void DataReload()
            {
                if (dfd != null)
                {
                    RawFileReadAgain();
                    return;
                }

                FileToReadOpen();
            }

            #endregion

            #region VerbatimReload

            /// <summary>
            /// Reopens the remembered file modally with an Edit request. Only DataOpenFinished is
            /// attached, so this path does not refresh dfd, drb or the open time. The save flow in
            /// FormDO_DataOpenFinished runs again when the form raises that event. It needs dfdl
            /// from an earlier FileToReadOpen.
            /// </summary>
            private void VerbatimReload()
            {
                var dfo = new Library.DataFileOptions(dec, false, true);

                dfdl[0] = dataFileNumber;

                formDO = new FormDataOpen(mainClass, pdMain, dfdl, Library.DataReadRequest.Edit, dfo);
                mainClass.AddOwnedForm(formDO);

                formDO.DataOpenFinished += FormDO_DataOpenFinished;
                formDO.ShowDialog();
            }

            #endregion

            #region RawFileReadAgain

            /// <summary>
            /// Releases the current file, then reopens the same file number non-modally with an
            /// EditAgain request and both handlers attached. DataOpenNewFile therefore refills dfd
            /// and the open time before the save flow runs again. It returns false on both the
            /// normal and the error path.
            /// </summary>
            public bool RawFileReadAgain()
            {
                try
                {
                    DataRefreshStopUsingFile();

                    var dfo = new Library.DataFileOptions(dec, false, true);

                    dfdl[0] = dataFileNumber;

                    formDO = new FormDataOpen(mainClass, pdMain, dfdl, Library.DataReadRequest.EditAgain, dfo);
                    mainClass.AddOwnedForm(formDO);
                    formDO.DataOpenNewFile += FormDO_DataOpenNewFile;
                    formDO.DataOpenFinished += FormDO_DataOpenFinished;
                    formDO.Show();

                    return false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            #endregion

            #endregion
        }

        #endregion
    }
}
