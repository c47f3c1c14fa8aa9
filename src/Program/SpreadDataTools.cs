/*
 * Reads, locks, archives and writes spreadsheet-style data files described by a SpreadFileDetails
 * object that the methods share. ReadSpreadData detects the file type. For non-Excel types it
 * opens a read-only stream through OpenSpreadData, which also records the file's write time and
 * size, and it then loads the content into a data set. Before writing, LockSpreadData compares the
 * file's write time with the recorded time and swaps the read-only stream for a read/write one.
 * ArchiveSpreadData copies the open stream's bytes into a numbered file in a subfolder.
 * SaveVerbatimFile builds a temporary data set and writes it as CSV. Errors are reported to the
 * user through message boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public static class SpreadDataTools
    {

        #region Reading

        /// <summary>
        /// Returns true only when the file was opened if needed, the load log stayed empty, and the
        /// data set was loaded.
        /// </summary>
        public static bool ReadSpreadData(ProjectDetailsPortable Pdp, SpreadFileDetails sfd)
        {
            // See if it can be read in.
            sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);
            try
            {
                // XLS and XLSX files skip OpenSpreadData, so no stream, write time or size is
                // recorded for them here.
                sfd.CftSpread = HandleSpread.GetSpreadFileType(sfd.StrFullFileName);

                // Other programs use strange encoding so try with and without.
                if (sfd.CftSpread != CSVFileType.XLS && sfd.CftSpread != CSVFileType.XLSX)
                {
                    if (OpenSpreadData(Pdp, sfd) == false)
                    {
                        return false;
                    }
                }

                // Any entry written to the fresh load log during opening stops the load.
                if (sfd.ElLogSpread.HasContents)
                {
                    return false;
                }
                // Exceptions from the loaders reach the catch below, which shows the message and
                // returns false.
                LoadSpreadFileToDataSet(sfd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;

            }

            return true;
        }


        /// <summary>
        /// Keeps trying until a stream is opened or the user picks Cancel at the retry prompt. A
        /// successful open leaves sfd.FsSpread open for later locking and archiving.
        /// </summary>
        public static bool OpenSpreadData(ProjectDetailsPortable Pdp, SpreadFileDetails sfd)
        {
            // User is given a chance to enter.
            do
            {
                try
                {
                    // A missing file whose extension is shorter than three characters (including
                    // the dot), for example none or ".x", gets ".txt" for Unicode encoding and
                    // ".csv" otherwise.
                    if (!File.Exists(sfd.StrFullFileName))
                    {
                        string strExt = Path.GetExtension(sfd.StrFullFileName);

                        if (strExt == null || strExt.Length < 3)
                        {
                            if (sfd.EncodingSpread == Encoding.Unicode)
                            {
                                sfd.StrFullFileName = Path.ChangeExtension(sfd.StrFullFileName, ".txt");
                            }
                            else
                            {
                                sfd.StrFullFileName = Path.ChangeExtension(sfd.StrFullFileName, ".csv");
                            }
                        }
                    }

                    // An open event is added to the history file unless the details say not to.
                    if (!sfd.NoHistory)
                    {
                        HistoryFileLine hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Open);
                        hfl.strExtra2 = Environment.MachineName;
                        hfl.strExtra3 = Pdp.FullPath;
                        hfl.HistoryFileAdd();
                    }

                    // The stream is read-only but lets others read and write. That is why
                    // LockSpreadData later checks whether the file changed in the meantime.
                    sfd.FsSpread = new FileStream(sfd.StrFullFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                    if (sfd.FsSpread != null)
                    {
                        // The UTC write time saved here is the reference LockSpreadData compares
                        // against.
                        sfd.WhenLastChanged = File.GetLastWriteTimeUtc(sfd.StrFullFileName);
                        sfd.FileSize = sfd.FsSpread.Length;
                        // A file of three bytes or fewer only produces a warning and sets
                        // MessageEmpty. The open still counts as a success.
                        if (sfd.FileSize <= 3)
                        {
                            MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + Path.GetFileName(sfd.StrFullFileName), AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            sfd.MessageEmpty = true;
                        }
                        return true;
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            } while (MessageBox.Show(AllTexts.QUE_File_OpenRetry, AllTexts.INF_Banner_Question, MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) == DialogResult.Retry);

            // No way of returning a file so give up.
            return false;
        }


        /// <summary>
        /// Chooses a loader from the detected file type. Any type not listed, CSV included, goes to
        /// the CSV loader. The method returns true whenever the loader does not throw.
        /// </summary>
        public static bool LoadSpreadFileToDataSet(SpreadFileDetails sfd)
        {
            if (sfd.CftSpread == CSVFileType.QPS
             || sfd.CftSpread == CSVFileType.MRD)
            {
                // QPS MRD.
                HandleSpread.LoadQPSMRdaToDataSet(sfd);
            }
            else if (sfd.CftSpread == CSVFileType.XLS)
            {
                HandleSpread.LoadXLSToDataSet(sfd);
            }
            else if (sfd.CftSpread == CSVFileType.XLSX)
            {
                OpenXMLHandling.LoadXLSXToDataSet(sfd);
            }
            else if (sfd.CftSpread == CSVFileType.CX0 )
            {
                HandleSpread.LoadXMLToDataSet(sfd);
            }
            else
            {
                // CSV.
                HandleSpread.LoadCSVToDataSet(sfd);
            }

            return true;
        }

        #endregion


        #region File Writing

        /// <summary>
        /// Switches the file from shared read to exclusive write before saving. ReloadRequested is
        /// set only when the file changed on disk and the user agreed to reload.
        /// </summary>
        public static bool LockSpreadData(SpreadFileDetails sfd, out bool ReloadRequested)
        {
            ReloadRequested = false;

            if (sfd == null || sfd.StrFullFileName == null)
            {
                MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Once locked, or once locking has failed, later calls return at once without
            // prompting the user again.
            if (sfd.HasBeenLocked)
            {
                return true; ;
            }

            if (sfd.HasFailedToLock)
            {
                return true;
            }

            try
            {
                // A write time later than the one recorded at open means another program changed
                // the file.
                if (File.GetLastWriteTimeUtc(sfd.StrFullFileName) > sfd.WhenLastChanged)
                {
                    sfd.HasFailedToLock = true;
                    MessageBox.Show(sfd.StrFullFileName + " " + AllTexts.ERR_File_Modified, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ReloadRequested = true;
                        return false;
                    }
                    else
                    {
                        // No is no.
                        sfd.HasFailedToLock = true;
                    }
                }
                else
                {
                    do
                    {
                        // Attempt to go from read-only to read/write.
                        try
                        {
                            // The read/write stream lets others only read. It is opened before
                            // CloseAll releases the read-only stream, so the file stays held the
                            // whole time.
                            FileStream fsInUse = new FileStream(sfd.StrFullFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                            if (fsInUse != null)
                            {
                                sfd.CloseAll();
                                sfd.FsSpread = fsInUse;
                                sfd.HasBeenLocked = true;
                                HistoryFileLine hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Locked);
                                hfl.HistoryFileAdd();
                                return true;
                            }
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(sfd.StrFullFileName + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    } while (MessageBox.Show(AllTexts.QUE_File_OpenRetry, AllTexts.INF_Banner_Question, MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) == DialogResult.Retry);
                    // Reached when the user cancels the retry prompt, so later calls take the
                    // early return above.
                    sfd.HasFailedToLock = true;
                }
            }
            catch (Exception exs)
            {
                MessageBox.Show(sfd.StrFullFileName + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(exs.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Fail.
            MessageBox.Show(AllTexts.ERR_File_NoSave, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Paths that did not lock the file show the no-save message and then return true.
            return true;
        }


        /// <summary>
        /// Copies the current contents of the open stream into a numbered copy in an archive
        /// subfolder. Returns false if there is no open stream or the copy fails.
        /// </summary>
        public static bool ArchiveSpreadData(SpreadFileDetails sfd)
        {

            if (sfd == null || sfd.FsSpread == null)
            {
                return false;
            }

            string strArchivePath;


            // Make unique name.
            try
            {
                string strFolder = Path.GetDirectoryName(sfd.StrFullFileName);
                string strName = Path.GetFileNameWithoutExtension(sfd.StrFullFileName);
                string strExt = Path.GetExtension(sfd.StrFullFileName);
                if (strExt == null)
                {
                    strExt = "";
                }
                string strArchiveFolder = Path.Combine(strFolder, AllTexts.CON_Archive_Folder);
                if (!Directory.Exists(strArchiveFolder))
                {
                    Directory.CreateDirectory(strArchiveFolder);
                }

                // Existing copies are named name_N.ext. A name whose part after the underscore is
                // not a number, such as name_old.ext, is ignored.
                string[] fileList = Directory.GetFiles(strArchiveFolder, strName + "_*" + strExt);
                int intCounter = 0;
                foreach (string strElement in fileList)
                {
                    int intFile;
                    if (int.TryParse(Path.GetFileNameWithoutExtension(strElement).Remove(0, strName.Length + 1), out intFile))
                    {
                        if (intFile >= 0 && intFile <= int.MaxValue && intFile > intCounter)
                        {
                            intCounter = intFile;
                        }
                    }
                }

                // The next number is one above the highest found. With data_0003.csv and
                // data_0010.csv present, the copy is data_0011.csv, and with none present it is
                // data_0001.csv.
                intCounter++;
                string strArchiveName = strName + "_" + intCounter.ToString("0000") + strExt;
                strArchivePath = Path.Combine(strArchiveFolder, strArchiveName);
            }
            catch (Exception exc)
            {
                MessageBox.Show(AllTexts.ERR_File_Archive, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


            // Save to alternative file.
            try
            {
                // The stream is rewound because earlier reads may have moved its position. The
                // whole file is read into one buffer whose size is limited to the int range.
                sfd.FsSpread.Position = 0;
                int intFileSize = (int)sfd.FsSpread.Length;
                byte[] Data = new byte[intFileSize];
                sfd.FsSpread.Read(Data, 0, intFileSize);
                FileStream fs = new FileStream(strArchivePath, FileMode.Create, FileAccess.Write, FileShare.None);
                fs.Write(Data, 0, intFileSize);
                fs.Close();

                // The history entry records the archive file name against the original file.
                HistoryFileLine hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Archived);
                hfl.strExtra3 = Path.GetFileName(strArchivePath);
                hfl.HistoryFileAdd();
                return true;

            }
            catch (Exception exc)
            {
                MessageBox.Show(strArchivePath + " " + AllTexts.ERR_File_Archive, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        #endregion


        #region Output

        /// <summary>
        /// Writes the selected data as CSV to the output file, keeping the cursor on wait while it
        /// works. Unlike the other methods here, it returns true when it failed.
        /// </summary>
        public static bool SaveVerbatimFile(Form formOwner, DataRecordBlock drb, DataSelected dsSelected, List<string> listNames, SpreadFileDetails sfdOut, CSVSaveType cst)
        {
            long count = 0;
            bool failed = false;
            Cursor cPrev = formOwner.Cursor;
            formOwner.Cursor = Cursors.WaitCursor;
            try
            {
                SpreadFileDetails sfdNow = drb.sfdVerbatim;

                // Save history notice in advance.
                if (listNames == null)
                {
                    // The save is logged to history before writing, but only for a plain save with
                    // no name list.
                    HistoryFileLine hfl = new HistoryFileLine(sfdOut.StrFullFileName, AllTexts.CON_Data_Save);
                    hfl.HistoryFileAdd();
                }

                // Allocate logs.
                sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
                // The output details get new logs, which are then shared with the verbatim details
                // used for writing.
                sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);

                // Temporary data set based on preferences array.
                drb.VerbatimMakeData(dsSelected, listNames, sfdOut);

                // Create details if not set (so Save can work).
                if (drb.sfdVerbatim == null)
                {
                    // Default CSV details are created when none exist yet, so the CSV writer has a
                    // target.
                    drb.sfdVerbatim = new SpreadFileDetails(true);
                    drb.sfdVerbatim.CftSpread = CSVFileType.CSV;
                    drb.sfdVerbatim.Extracted = false;
                }
                drb.sfdVerbatim.StrFullFileName = sfdOut.StrFullFileName;
                drb.sfdVerbatim.DtInUse = sfdOut.DtInUse;
                drb.sfdVerbatim.DlLogSpread = sfdOut.DlLogSpread;
                drb.sfdVerbatim.ElLogSpread = sfdOut.ElLogSpread;

                // Write file.
                count = HandleSpread.SaveDataToCSV(drb.sfdVerbatim, cst);

                // Check reason for failure.
                if (count < 0)
                {
                    // A negative count from the writer means the file could not be opened for
                    // update; it is reset to 0 for the summary message.
                    count = 0;
                    MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + drb.sfdVerbatim.StrFullFileName, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // When a name list was given, the verbatim details in place before this call are
                // put back, so this temporary output does not replace them.
                if (listNames != null)
                {
                    drb.sfdVerbatim = sfdNow;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                failed = true;
            }
            // The cursor is restored after the try/catch, so it is restored even when the save
            // throws.
            formOwner.Cursor = cPrev;

            // The written-count summary is shown on every path, showing 0 after a failure.
            MessageBox.Show(count + AllTexts.INF_File_VerbatimWritten + sfdOut.StrFullFileName, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

            return failed;
        }

        #endregion
    }
}
