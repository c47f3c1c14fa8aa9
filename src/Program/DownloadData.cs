/*
 * Downloads CSV data files for a study from an SFTP or FTPS site and merges them, optionally onto
 * a previously downloaded data file. It then drops duplicate records, writes one combined CSV and
 * opens an Excel report of per-file counts and serial numbers. DownloadDataFiles fills one
 * DownloadDataInfo and passes it through private static steps in a fixed order: session columns,
 * old file, listing and download, reading, combining and duplicate removal, saving, and the
 * report. Each step reads fields that earlier steps set, such as the column indexes, DfdList and
 * the per-file count arrays, so the order can't be changed freely. Failures are shown to the user
 * in message boxes rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class DownloadData
    {
        /// <summary>
        /// Entry point for one download session. A non-empty strOldDataFile sets NewFiles, meaning
        /// the downloaded records are appended to that earlier file; otherwise the combined table
        /// starts empty from the project design. Returns early, without saving, when the old file
        /// can't be read, when DownloadFiles finds nothing to read, or when the user declines a
        /// re-download.
        /// </summary>
        public static void DownloadDataFiles(Companion MainClassIn, ProjectDistinct PDMainIn, ProjectSettings ps, string strOldDataFile)
        {
            try
            {
                DownloadDataInfo ddi = new DownloadDataInfo()
                {
                    MainClass = MainClassIn,
                    PdMain = PDMainIn,
                    Pdp = PDMainIn.Pdp,
                    Ps = ps,
                    StrOldDataFile = strOldDataFile,
                    NewFiles = !string.IsNullOrEmpty(strOldDataFile)
                };

                DateTime dtStart = DateTime.Now;
                // Both stamps come from the same start time, so the text list of fetched names and
                // the report share one suffix; D8 and D6 keep leading zeros, e.g. a time of
                // 9:05:03 gives "090503".
                ddi.StrDate = DataConvertDT.DateTimeToYYYYMMDD(dtStart).ToString("D8");
                ddi.StrTime = DataConvertDT.DateTimeToHHMMSS(dtStart).ToString("D6");

                // Get site details
                ddi.GetSiteDetails();

                // Create a download folder if required
                ddi.StrDownloadPath = Path.Combine(ddi.Pdp.ProjectDirectory, AllTexts.CON_Download_Folder + "_" + ddi.Pdp.strStudyName);
                // The download folder is per study, under the project directory; GetFiles uses it
                // to tell already-downloaded files from new ones by name alone.
                if (!Directory.Exists(ddi.StrDownloadPath))
                {
                    Directory.CreateDirectory(ddi.StrDownloadPath);
                }

                // Get the basic details of the session and the previously downloaded data file (new files only)
                GetSessionInfo(ddi);
                // A missing sequence, date or time column only warns here; the session continues,
                // but IsDuplicate then treats no pair of rows as duplicates.
                if ((ddi.DcSequ < 0) || (ddi.DcDate < 0) || (ddi.DcTime < 0))
                {
                    MessageBox.Show(AllTexts.WAR_ZZZ_Missing, AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                // In append mode the old file's table replaces the empty design table as
                // DrbCombine, so its rows come first and win over any later copy during duplicate
                // removal.
                if (ddi.NewFiles)
                {
                    if (!ReadOldFile(ddi))
                    {
                        return;
                    }
                }
                // Download the new files (if any, also check for previously downloaded files)
                if (!DownloadFiles(ddi))
                {
                    return;
                }

                // Combine files and then remove duplicates
                CombineFiles(ddi);

                // Write the new file
                SaveNewDataFile(ddi);

                // Build the report
                BuildReport(ddi);
            }
            catch (Exception excep)
            {
                // Several steps catch and show their own exceptions and then let the next step
                // run; this handler covers the rest, such as a listing failure in GetFiles, and
                // ends the session.
                MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds an empty table from the project design and records where the key columns sit.
        /// </summary>
        private static void GetSessionInfo(DownloadDataInfo ddi)
        {
            // Make a dataset from the design
            ddi.DrbCombine = new DataRecordBlock(ddi.Pdp);
            ddi.DrbCombine.MakeDataSet();

            // Columns 0, 1 and 4 are taken as fixed positions for the file number, the serial and
            // the duplicate flag; the ZZZ columns are looked up by name and get -1 when the design
            // lacks them, which later code checks before using them.
            ddi.DcSeri = 1;
            ddi.DcFile = 0;
            ddi.DcDupl = 4;
            ddi.DcSequ = ddi.DrbCombine.DataTable.Columns.IndexOf("ZZZSEQ");
            ddi.DcDate = ddi.DrbCombine.DataTable.Columns.IndexOf("ZZZDTS");
            ddi.DcTime = ddi.DrbCombine.DataTable.Columns.IndexOf("ZZZTMS");
            ddi.DcUser = ddi.DrbCombine.DataTable.Columns.IndexOf("ZZZUNS");
            ddi.DcComp = ddi.DrbCombine.DataTable.Columns.IndexOf("ZZZCNS");
        }
        /// <summary>
        /// Loads the previously downloaded data file and makes its record block the combined table,
        /// so new rows are added after the old ones. Read errors are listed in a non-modal log
        /// window owned by the main form; any exception is shown and returns false, which stops the
        /// session.
        /// </summary>
        private static bool ReadOldFile(DownloadDataInfo ddi)
        {
            // Read the previously downloaded file
            try
            {
                string strFileName = ddi.StrOldDataFile;
                EntryLog ELFile1 = new EntryLog(AllTexts.INF_Log_Load, strFileName);
                if (CodeReadData.ReadDataFile(false, false, ddi.PdMain, strFileName, false, ELFile1, out DataFileData DFD1))
                {
                    ddi.DfdOld = DFD1;
                }
                if (ELFile1.HasErrors)
                {
                    FormLog DisplayErrorsForm = new FormLog(ddi.MainClass, ELFile1, null);
                    ddi.MainClass.AddOwnedForm(DisplayErrorsForm);
                    DisplayErrorsForm.Show();
                }

                // copy the columns
                ddi.DrbCombine = DFD1.drb;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lists the site, downloads what is needed, writes the list of fetched names and reads the
        /// files into DfdList; returns false when the user declines or there is nothing to read.
        /// </summary>
        private static bool DownloadFiles(DownloadDataInfo ddi)
        {
            // Get the list of files
            GetFiles(ddi);

            // Check that any new files
            bool bDownloadAll = false;
            // Only when not appending: files already in the download folder lead to a full
            // re-download offer, and answering No ends the session. When appending, such files are
            // skipped silently and only new ones are fetched.
            if (!ddi.NewFiles && (ddi.OldFileNames.Count > 0))
            {
                // Option to re-download everything
                MessageBox.Show(AllTexts.WAR_Download_Before, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                if (MessageBox.Show(AllTexts.QUE_Download_All, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return false;
                }
                bDownloadAll = true;
            }

            // Example: appending with three files on the site, all already local, leaves
            // NewFileNames empty and ends here with an error.
            if (!bDownloadAll && (ddi.NewFileNames.Count == 0))
            {
                // No new .csv files found!
                MessageBox.Show(AllTexts.ERR_Data_NoNewFound, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Download the files
            DownloadNewFiles(ddi);

            // Write a file with the file names retrieved
            string strVerFile = AllTexts.CON_Downloaded_File + "_" + ddi.StrDate + "_" + ddi.StrTime + ".txt";
            // The text file lists only files whose download succeeded, named with the session
            // stamp so each run keeps its own list.
            File.WriteAllLines(Path.Combine(ddi.StrDownloadPath, strVerFile), ddi.DownloadedFileNames);

            // Old names are added only after downloading, so they are read from their existing
            // local copies; the old list is then emptied.
            if (bDownloadAll)
            {
                foreach (string strFile in ddi.OldFileNames)
                {
                    ddi.NewFileNames.Add(strFile);
                }
                ddi.OldFileNames = new List<string>();
            }

            // Read the new files
            ReadNewFiles(ddi);

            // One slot per read file plus slot 0 for rows whose file column holds 0, which the
            // report treats as the previously downloaded file; e.g. two files read give arrays of
            // length 3.
            ddi.RecordsTotal = new int[ddi.DfdList.Count + 1];
            ddi.RecordsDuplicate = new int[ddi.DfdList.Count + 1];
            ddi.RecordsUsed = new int[ddi.DfdList.Count + 1];
            return true;
        }
        /// <summary>
        /// Asks the site for its .csv list and sorts names that start with the study name and an
        /// underscore into OldFileNames (same name already in the download folder) or NewFileNames;
        /// other names are ignored. The SFTP listing is also given the folder, the FTPS listing is
        /// not.
        /// </summary>
        private static void GetFiles(DownloadDataInfo ddi)
        {
            // Now change to the wait cursor
            Cursor CurrentCursor = ddi.MainClass.Cursor;
            ddi.MainClass.Cursor = Cursors.WaitCursor;

            // Get a list of all the subdirectories and files
            List<string> strFileNames;
            if (ddi.Pdp.UsesUploadSFTP)
            {
                strFileNames = HandleSFTP.SftpGetSiteList(".csv", "Data collecting", ddi.StrUrl, ddi.StrUser, ddi.StrPass, ddi.StrFolder);
            }
            else
            {
                strFileNames = HandleFTPS.FtpsGetSiteList(".csv", "Data collecting", ddi.StrUrl, ddi.StrUser, ddi.StrPass);
            }

            // Find the existing files and the new files and add to lists
            foreach (string strFullFileName in strFileNames)
            {
                string strJustFileName = Path.GetFileName(strFullFileName);
                if (strJustFileName.StartsWith(ddi.Pdp.strStudyName + "_"))
                {
                    if (File.Exists(Path.Combine(ddi.StrDownloadPath, strJustFileName)))
                    {
                        ddi.OldFileNames.Add(strFullFileName);
                    }
                    else
                    {
                        ddi.NewFileNames.Add(strFullFileName);
                    }
                }
            }

            // Restore cursor now we're done.
            ddi.MainClass.Cursor = CurrentCursor;
        }
        /// <summary>
        /// Fetches each new file into the download folder under its bare name; only successful
        /// downloads go into DownloadedFileNames. The SFTP call gets the remote name and the local
        /// path, the FTPS call only the local path and site details.
        /// </summary>
        private static void DownloadNewFiles(DownloadDataInfo ddi)
        {
            Cursor CurrentCursor = ddi.MainClass.Cursor;
            ddi.MainClass.Cursor = Cursors.WaitCursor;

            foreach (string strNewFile in ddi.NewFileNames)
            {
                string strJustFileName = Path.GetFileName(strNewFile);
                if (!string.IsNullOrEmpty(strJustFileName))
                {
                    string strFullFileName = Path.Combine(ddi.StrDownloadPath, strJustFileName);
                    bool bOK;
                    if (ddi.Pdp.UsesUploadSFTP)
                    {
                        bOK = HandleSFTP.SftpDownloadFile(strNewFile, strFullFileName, ddi.StrUrl, ddi.StrUser, ddi.StrPass);

                    }
                    else
                    {
                        bOK = HandleFTPS.FtpsDownloadFile(strFullFileName, ddi.StrUrl, ddi.StrUser, ddi.StrPass);
                    }
                    if (bOK)
                    {
                        ddi.DownloadedFileNames.Add(strNewFile);
                    }
                }
            }
            ddi.MainClass.Cursor = CurrentCursor;
        }
        /// <summary>
        /// Reads each listed file from the download folder; successful reads are appended to
        /// DfdList in order, so a file that fails to read shifts later file numbers down and gets
        /// no report sheet. An exception stops the loop but keeps the files already read.
        /// </summary>
        private static void ReadNewFiles(DownloadDataInfo ddi)
        {
            Cursor CurrentCursor = ddi.MainClass.Cursor;
            ddi.MainClass.Cursor = Cursors.WaitCursor;

            // Read the new files
            try
            {
                foreach (string strNewFile in ddi.NewFileNames)
                {
                    string strJustFileName = Path.GetFileName(strNewFile);
                    string strFullFileName = Path.Combine(ddi.StrDownloadPath, strJustFileName);
                    EntryLog ELFile1 = new EntryLog(AllTexts.INF_Log_Load, strFullFileName);
                    // The log window appears only when the read fails with errors; a successful
                    // read shows none, unlike ReadOldFile, which checks HasErrors either way.
                    if (CodeReadData.ReadDataFile(true, false, ddi.PdMain, strFullFileName, false, ELFile1, out DataFileData DFD1))
                    {
                        ddi.DfdList.Add(DFD1);
                    }
                    else if (ELFile1.HasErrors)
                    {
                        FormLog DisplayErrorsForm = new FormLog(ddi.MainClass, ELFile1, null);
                        ddi.MainClass.AddOwnedForm(DisplayErrorsForm);
                        DisplayErrorsForm.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ddi.MainClass.Cursor = CurrentCursor;
        }
        /// <summary>
        /// Copies every row of each read file into the combined table, first stamping the file
        /// column with its 1-based position in DfdList.
        /// </summary>
        private static void CombineFiles(DownloadDataInfo ddi)
        {
            // Fill in file details and combine
            for (int i = 0; i < ddi.DfdList.Count; i++)
            {
                try
                {
                    if (ddi.DfdList[i].drb.DataTable != null)
                    {
                        foreach (DataRow dr in ddi.DfdList[i].drb.DataTable.Rows)
                        {
                            // The stamp is written to the source row and then its values are
                            // copied, since a DataRow cannot be added to a second table; an
                            // exception skips only the rest of that file.
                            dr[ddi.DcFile] = i + 1;

                            // Add new row to combined data
                            ddi.DrbCombine.DataTable.Rows.Add(dr.ItemArray);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            RemoveDuplicates(ddi);
        }
        /// <summary>
        /// Works in two passes: the first flags each row that matches any earlier row in the
        /// combined order, so the first copy (old file first, then files in DfdList order) is kept;
        /// the second counts rows, records serial info and deletes flagged rows. With n rows the
        /// first pass makes n(n-1)/2 comparisons.
        /// </summary>
        private static void RemoveDuplicates(DownloadDataInfo ddi)
        {
            try
            {
                DataTable dt = ddi.DrbCombine.DataTable;

                for (int outer = 0; outer < dt.Rows.Count; outer++)
                {
                    for (int inner = outer + 1; inner < dt.Rows.Count; inner++)
                    {
                        // Check for dupliate
                        if (IsDuplicate(ddi, dt.Rows[outer], dt.Rows[inner]))
                        {
                            // Example: rows from files 1 and 2 with equal sequence, date and time
                            // give the file 2 row the flag 1; the file 1 row stays.
                            dt.Rows[inner][ddi.DcDupl] = 1;
                        }
                    }
                }
                // Walking backwards keeps the remaining indexes valid while rows are deleted.
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow dr = dt.Rows[i];

                    // Create serial number info
                    DownloadSerialInfo dsi = new DownloadSerialInfo()
                    {
                        FileNumber = dr[ddi.DcFile].GetIntFromDR(),
                        SerialNow = dr[ddi.DcSeri].GetLongFromDR(),
                        SerialOriginal = (ddi.DcSequ < 0) ? dr[ddi.DcSeri].GetLongFromDR() : dr[ddi.DcSequ].GetLongFromDR()
                    };
                    // The file column value indexes the count arrays directly, so it must lie
                    // between 0 and DfdList.Count. SerialOriginal comes from the ZZZSEQ column
                    // when present, otherwise it equals the current serial.
                    ddi.RecordsTotal[dsi.FileNumber]++;

                    // Work out if it is a duplicate
                    if (dr[ddi.DcDupl].GetIntFromDR() != 0)
                    {
                        ddi.RecordsDuplicate[dsi.FileNumber]++;
                        dsi.Rejected = true;
                        // Deleted rows still get a DownloadSerialInfo marked Rejected so the
                        // report lists them.
                        dt.Rows[i].Delete();
                    }

                    // Save serial data for report
                    ddi.DsiSerials.Add(dsi);
                }
                // Commits the deletions so Rows.Count, read next by SaveNewDataFile, excludes
                // them; the sort then orders serials by file, then current serial, then original
                // serial.
                dt.AcceptChanges();
                ddi.DsiSerials.Sort();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Two rows match when sequence, date and time are equal, and also user and computer when
        /// those columns exist; a missing sequence, date or time column means nothing is a
        /// duplicate.
        /// </summary>
        private static bool IsDuplicate(DownloadDataInfo ddi, DataRow dr1, DataRow dr2)
        {
            // Check for columns needed
            if ((ddi.DcSequ < 0) || (ddi.DcDate < 0) || (ddi.DcTime < 0))
            {
                return false;
            }

            // Different sequence number
            if (dr1[ddi.DcSequ].GetLongFromDR() !=
                dr2[ddi.DcSequ].GetLongFromDR())
            {
                return false;
            }

            // Different date
            if (dr1[ddi.DcDate].GetDateTimeFromDR() !=
                dr2[ddi.DcDate].GetDateTimeFromDR())
            {
                return false;
            }

            // Different time
            if (dr1[ddi.DcTime].GetDateTimeFromDR() !=
                dr2[ddi.DcTime].GetDateTimeFromDR())
            {
                return false;
            }

            // Different user
            if ((ddi.DcUser > 0) &&
                (dr1[ddi.DcUser].GetStringFromDR() !=
                 dr2[ddi.DcUser].GetStringFromDR()))
            {
                return false;
            }

            // Different computer
            if ((ddi.DcComp > 0) &&
                (dr1[ddi.DcComp].GetStringFromDR() !=
                 dr2[ddi.DcComp].GetStringFromDR()))
            {
                return false;
            }

            // It is a duplicate
            return true;
        }
        /// <summary>
        /// Writes the combined table to &lt;study&gt;_Downloaded.csv in the project directory
        /// through the spreadsheet helpers: the data are loaded into Sfd, any existing file of that
        /// name is archived, then the file is saved and finished. TotalRecords is taken after
        /// duplicate removal and reused by the report.
        /// </summary>
        private static void SaveNewDataFile(DownloadDataInfo ddi)
        {
            // Write the new file - through spreadsheet structure for full compatibility
            try
            {
                ddi.TotalRecords = ddi.DrbCombine.DataTable.Rows.Count;
                ddi.Sfd.StrFullFileName = Path.Combine(ddi.Pdp.ProjectDirectory, ddi.Pdp.strStudyName + "_Downloaded.csv");
                ddi.Sfd.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, ddi.Sfd.StrFullFileName, 10000);
                ddi.Sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, ddi.Sfd.StrFullFileName);

                ddi.DrbCombine.OutputCSVData(DataSelected.All, false, ddi.Sfd);

                //Arvhive the file if it already exists
                if (File.Exists(ddi.Sfd.StrFullFileName))
                {
                    SpreadDataTools.ArchiveSpreadData(ddi.Sfd);
                }

                // Write the spreadsheet
                if (HandleSpread.SaveDataToCSV(ddi.Sfd, CSVSaveType.Data) < 0)
                {
                    MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + ddi.Sfd.StrFullFileName, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    HandleSpread.FinishOffCSV(ddi.Sfd);
                }

                // Display completion message
                MessageBox.Show(ddi.TotalRecords
                    + AllTexts.INF_File_RecordsWritten
                    + ddi.Sfd.StrFullFileName, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Fills RecordsUsed as total minus rejected per slot, builds the summary and per-file
        /// sheets into one DataSet, writes it as an .xlsx named with the session stamp and opens
        /// it.
        /// </summary>
        private static void BuildReport(DownloadDataInfo ddi)
        {

            try
            {
                // Work out the records used per file
                for (int i = 0; i < ddi.RecordsTotal.Length; i++)
                {
                    // Example: a file with 120 rows, 5 flagged as duplicates, reports 115
                    // included.
                    ddi.RecordsUsed[i] = ddi.RecordsTotal[i] - ddi.RecordsDuplicate[i];
                }

                // Build report
                ddi.ReportFile = new DataSet();
                BuildMainReport(ddi);
                BuildFileReports(ddi);

                // Create excel version
                string strReportFileName = Path.Combine(ddi.Pdp.ProjectDirectory, ddi.Pdp.strStudyName + "_" + ddi.StrDate + "_" + ddi.StrTime + "_Report.xlsx");
                OpenXMLHandling.CreateExcelDocument(new DataTableOptions() { DefaultColumnWidth = 10 }, ddi.ReportFile, strReportFileName);
                OpenXMLHandling.ViewFileInExcel(ddi.Ps, strReportFileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds the summary sheet. It has one unnumbered row for the old file when appending and
        /// one row per read file, then a blank row and the total after duplicate removal. In append
        /// mode it then lists the names skipped because they were already in the download folder.
        /// </summary>
        private static void BuildMainReport(DownloadDataInfo ddi)
        {
            // Create counting table and columns
            try
            {
                DataTable dtCount = new DataTable("File list");
                DataColumn dc1 = new DataColumn("Number", typeof(int));
                DataColumn dc2 = new DataColumn("Name", typeof(string));
                DataColumn dc3 = new DataColumn("Total", typeof(int));
                DataColumn dc4 = new DataColumn("Included", typeof(int));
                DataColumn dc5 = new DataColumn("Rejected", typeof(int));
                dtCount.Columns.Add(dc1);
                dtCount.Columns.Add(dc2);
                dtCount.Columns.Add(dc3);
                dtCount.Columns.Add(dc4);
                dtCount.Columns.Add(dc5);

                // Fill table with counts
                if (ddi.NewFiles && (ddi.DfdOld != null))
                {
                    // Old (previously downloaded) file
                    dtCount.Rows.Add(new object[] {
                        DBNull.Value,
                        Path.GetFileName(ddi.DfdOld.strFullName),
                        ddi.RecordsTotal[0],
                        ddi.RecordsUsed[0],
                        ddi.RecordsDuplicate[0] });
                }
                // Entry i of DfdList uses count slot i + 1, matching the file number stamped in
                // CombineFiles.
                for (int i = 0; i < ddi.DfdList.Count; i++)
                {
                    // Each data file
                    dtCount.Rows.Add(new object[] { i + 1,
                        Path.GetFileName(ddi.DfdList[i].strFullName),
                        ddi.RecordsTotal[i + 1],
                        ddi.RecordsUsed[i + 1],
                        ddi.RecordsDuplicate[i + 1]
                    });
                }

                // Add total line
                dtCount.Rows.Add(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });
                dtCount.Rows.Add(new object[] { DBNull.Value, "Total records now", DBNull.Value, ddi.TotalRecords.ToString(), DBNull.Value });

                if (ddi.NewFiles && (ddi.DfdOld != null) && (ddi.OldFileNames.Count > 0))
                {
                    // Blank line
                    dtCount.Rows.Add(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });
                    dtCount.Rows.Add(new object[] { DBNull.Value, "Files downloaded previously:", DBNull.Value, DBNull.Value, DBNull.Value });
                    for (int i = 0; i < ddi.OldFileNames.Count; i++)
                    {
                        dtCount.Rows.Add(new object[] { DBNull.Value, Path.GetFileName(ddi.OldFileNames[i]), DBNull.Value, DBNull.Value, DBNull.Value });
                    }
                }

                // Add to report
                ddi.ReportFile.Tables.Add(dtCount);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds the serial sheets: "Previous" for file number 0 when appending, then "F1", "F2"
        /// and so on for each read file that has rows. Because DsiSerials is sorted, each sheet
        /// lists serials in ascending order. Rejected holds a marker for deleted duplicates, and
        /// Original is filled only when the sequence value differs from the serial.
        /// </summary>
        private static void BuildFileReports(DownloadDataInfo ddi)
        {
            try
            {
                if (ddi.NewFiles && (ddi.DfdOld != null))
                {
                    // Create serial numbers table
                    DataTable dtSerOld = new DataTable("Previous");
                    DataColumn dc1 = new DataColumn("Serial", typeof(int));
                    dtSerOld.Columns.Add(dc1);

                    DataColumn dc2 = new DataColumn("Rejected", typeof(string));
                    dtSerOld.Columns.Add(dc2);

                    DataColumn dc3 = new DataColumn("Original", typeof(string));
                    dtSerOld.Columns.Add(dc3);

                    // Fill table with serial numbers
                    for (int i = 0; i < ddi.DsiSerials.Count; i++)
                    {
                        DownloadSerialInfo dsi = ddi.DsiSerials[i];

                        // Only process old data
                        if (dsi.FileNumber == 0)
                        {
                            object[] values = new object[3];
                            values[0] = dsi.SerialNow;
                            if (dsi.Rejected)
                            {
                                values[1] = AllTexts.CON_Download_Rejected;
                            }
                            if (dsi.SerialOriginal != dsi.SerialNow)
                            {
                                values[2] = dsi.SerialOriginal;
                            }
                            dtSerOld.Rows.Add(values);
                        }
                    }

                    // Add to report
                    ddi.ReportFile.Tables.Add(dtSerOld);
                }

                // Work through serial numbers for data files
                for (int f = 1; f <= ddi.DfdList.Count; f++)
                {
                    // Create serial numbers table
                    DataTable dtSerF = new DataTable("F" + f.ToString());
                    DataColumn dc1 = new DataColumn("Serial", typeof(int));
                    dtSerF.Columns.Add(dc1);

                    DataColumn dc2 = new DataColumn("Rejected", typeof(string));
                    dtSerF.Columns.Add(dc2);

                    DataColumn dc3 = new DataColumn("Original", typeof(string));
                    dtSerF.Columns.Add(dc3);

                    // Fill table with serial numbers
                    int iRows = 0;
                    for (int i = 0; i < ddi.DsiSerials.Count; i++)
                    {
                        DownloadSerialInfo dsi = ddi.DsiSerials[i];
                        if (dsi.FileNumber == f)
                        {
                            iRows++;
                            object[] values = new object[3];
                            values[0] = dsi.SerialNow;
                            if (dsi.Rejected)
                            {
                                values[1] = AllTexts.CON_Download_Rejected;
                            }
                            if (dsi.SerialOriginal != dsi.SerialNow)
                            {
                                values[2] = dsi.SerialOriginal;
                            }
                            dtSerF.Rows.Add(values);
                        }
                    }

                    // Add to report
                    if (iRows > 0)
                    {
                        ddi.ReportFile.Tables.Add(dtSerF);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Has the shape of RemoteCertificateValidationCallback and accepts a server certificate
        /// only when the TLS check reported no policy errors.
        /// </summary>
        public static bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
