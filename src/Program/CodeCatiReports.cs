/*
 * Builds report tables from up to three data files named in a DetailsQIF: Main, Partial and
 * Sample. Each file is read through CodeReadData.ReadDataFile only if it exists, and the serial in
 * column 1 of each input row, cast to long, is what ties the files together. GetCurrentCati merges
 * the three files into one DataRecordBlock with one row per serial, and GetLatestStatusCati and
 * GetCallOutcomesCati count a block passed to them in that layout. GetSerialsCati and
 * GetAppointmentsCati instead build one report row per input row. The four report methods resolve
 * the ZZZ columns through GetEntryDetailsCati first; all five public methods set a wait cursor
 * that their finally block restores, show any exception in a message box, and return false on
 * failure.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Holds only static methods and no fields, so no state carries from one call to the next; any
    /// link between reports goes through the DataRecordBlock a caller passes in.
    /// </summary>
    internal class CodeCatiReports
    {

        /// <summary>
        /// Merges Main, Partial and Sample into drbCurrent by serial, with a fixed priority. Main
        /// rows go in first, and a serial repeated within Main keeps its last row. A Partial serial
        /// already taken from Main keeps the Main row. A Sample serial already in Main or Partial
        /// keeps that row. Within Partial or within Sample, a repeat keeps its last row. Duplicates
        /// are logged as faults, and the log window opens at the end if anything was logged.
        /// Returns false when ZZZSST is missing or an exception occurs.
        /// </summary>
        internal static bool GetCurrentCati(Companion mainClass, ProjectDistinct pdMain, DetailsQIF dqif, out DataRecordBlock drbCurrent)
        {
            // The out parameter is assigned before anything can fail, so callers always receive a
            // block, even when false is returned. The input files are read with the same pdMain,
            // and their rows are copied whole through ItemArray, so the source and merged tables
            // are expected to share one column layout.
            drbCurrent = new DataRecordBlock(pdMain.Pdp);
            bool bRes = false;

            // Collects the messages from all three file reads and from the merge into one log,
            // shown only once the method has finished.
            EntryLog el = new EntryLog(AllTexts.INF_Log_Load, dqif.StrInputFile);
            // The cursor is restored in finally, so an early return or an exception inside the try
            // still puts back whatever cursor was showing before.
            Cursor CursorSave = mainClass.Cursor;
            mainClass.Cursor = Cursors.WaitCursor;
            try
            {
                // MakeDataSet builds the empty merged table; it starts with no rows, so the row
                // counts taken later are exactly the rows added by this method.
                drbCurrent.MakeDataSet();

                // The column index is taken from the merged table and later used to read Sample
                // rows (dr[iColZZZSST]), which relies on the Sample table placing ZZZSST at the
                // same position.
                int iColZZZSST = drbCurrent.DataTable.Columns.IndexOf("ZZZSST");
                // Without ZZZSST, the Sample rules below cannot be applied, so the method stops
                // before reading any file. The return goes through finally and restores the
                // cursor, but it skips the log window at the end.
                if (iColZZZSST < 0)
                {
                    MessageBox.Show(AllTexts.ERR_ZZZ_Missing + Environment.NewLine + "ZZZSST", AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                DataFileData dfdMain = null;
                DataFileData dfdPartial = null;
                DataFileData dfdSample = null;
                // Each file is optional; a missing file leaves its DataFileData null, and the
                // matching merge loop below is skipped by its guard.
                if (File.Exists(dqif.StrMain))
                {
                    CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrMain, true, el, out dfdMain);
                }
                if (File.Exists(dqif.StrPartial))
                {
                    CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrPartial, true, el, out dfdPartial);
                }
                if (File.Exists(dqif.StrSample))
                {
                    CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrSample, true, el, out dfdSample);
                }

                // Note that we need a dictionary of serials to be able to tell which ones are duplicated.
                Dictionary<long, int> dictSerials = new Dictionary<long, int>();

                // These two counters mark where the Main rows end and where the Partial rows end
                // in the merged table. Together with the row index kept per serial, they tell
                // which file first supplied a serial.
                int counterMain;
                int counterPartial;

                // The loop runs only when the file was read, reported at least one record and
                // produced a table; otherwise Main contributes nothing.
                if ((dfdMain != null) && (dfdMain.RecordsInData > 0) && (dfdMain.drb != null) && (dfdMain.drb.DataTable != null))
                {
                    foreach (DataRow dr in dfdMain.drb.DataTable.Rows)
                    {
                        // A cast failure, such as a non-long value or DBNull in column 1, throws
                        // and lands in the catch, which ends the merge and makes the method return
                        // false.
                        long lSerial = (long)dr[1];
                        int indexForSerial;
                        if (dictSerials.TryGetValue(lSerial, out indexForSerial))
                        {
                            // This current serial has been seen in the Main File before. Log a fault.
                            el.AddFault(indexForSerial, lSerial.ToString(), Path.GetFileName(dqif.StrMain), AllTexts.ERR_Duplicate_Serial);
                            // But we do replace the previous serial so that the last one is the one kept.
                            drbCurrent.DataTable.Rows[indexForSerial].ItemArray = dr.ItemArray;
                        }
                        else
                        {
                            // The index is taken before Add, so it equals the new row's position.
                            // For example, with 3 rows already merged, the serial maps to 3 and
                            // the row is added at index 3.
                            dictSerials.Add(lSerial, drbCurrent.DataTable.Rows.Count);
                            drbCurrent.DataTable.Rows.Add(dr.ItemArray);
                        }
                    }
                }

                // Rows added from the Main file are counted, so that a serial duplicated within the
                // Partial file keeps its last one, while a serial already in the Main file keeps the Main row.
                counterMain = drbCurrent.DataTable.Rows.Count;
                // Example: Main adds 5 rows, so counterMain is 5. A Partial serial found at index
                // 2 came from Main: a fault is logged and row 2 is left alone. A Partial serial
                // first added at index 6 and seen again is overwritten.
                if ((dfdPartial != null) && (dfdPartial.RecordsInData > 0) && (dfdPartial.drb != null) && (dfdPartial.drb.DataTable != null))
                {
                    foreach (DataRow dr in dfdPartial.drb.DataTable.Rows)
                    {
                        // The serial comes from column 1, the same as in Main, so one dictionary
                        // covers all three files.
                        long lSerial = (long)dr[1];
                        int indexForSerial;
                        if (dictSerials.TryGetValue(lSerial, out indexForSerial))
                        {
                            // This current serial has been seen in the Main or Partial File before. Log a fault.
                            el.AddFault(indexForSerial, lSerial.ToString(), Path.GetFileName(dqif.StrPartial), AllTexts.ERR_Duplicate_Serial);
                            // A duplicate within the Partial file replaces the previous one so that the last one is kept.
                            if (indexForSerial >= counterMain)
                            {
                                // Only rows at or past counterMain came from the Partial file, so
                                // only those are replaced by a later Partial repeat.
                                drbCurrent.DataTable.Rows[indexForSerial].ItemArray = dr.ItemArray;
                            }
                        }
                        else
                        {
                            // A serial new to both Main and Partial is appended and remembered, so
                            // the Sample loop will see it as already present.
                            dictSerials.Add(lSerial, drbCurrent.DataTable.Rows.Count);
                            drbCurrent.DataTable.Rows.Add(dr.ItemArray);
                        }
                    }
                }

                // Rows added from the Main and Partial files are counted, so that a serial already
                // in them keeps that row, while a serial duplicated within the Sample file keeps its last one.
                counterPartial = drbCurrent.DataTable.Rows.Count;
                // The Sample loop never replaces a Main or Partial row; it only adds serials that
                // neither of those files holds, or replaces rows it added itself.
                if ((dfdSample != null) && (dfdSample.RecordsInData > 0) && (dfdSample.drb != null) && (dfdSample.drb.DataTable != null))
                {
                    foreach (DataRow dr in dfdSample.drb.DataTable.Rows)
                    {
                        // The same column 1 serial as in the other two files is read here.
                        long lSerial = (long)dr[1];
                        int indexForSerial;
                        if (dictSerials.TryGetValue(lSerial, out indexForSerial))
                        {
                            // An index at or past counterPartial means the earlier row came from
                            // Sample itself. Otherwise the serial came from Main or Partial, and a
                            // fault is logged only when this Sample row's ZZZSST is not 1. Either
                            // way, the Main or Partial row stays.
                            if (indexForSerial >= counterPartial)
                            {
                                // The serial was seen before in the Sample file itself. Log a fault and
                                // keep the last one.
                                el.AddFault(indexForSerial, lSerial.ToString(), Path.GetFileName(dqif.StrSample), AllTexts.ERR_Duplicate_Serial);
                                drbCurrent.DataTable.Rows[indexForSerial].ItemArray = dr.ItemArray;
                            }
                            else if (GetCell.GetIntFromDR(dr[iColZZZSST]) != 1)
                            {
                                // The serial is in the Main or Partial file, but the Sample file's ST is not 'Contacted'.
                                el.AddFault(indexForSerial, lSerial.ToString(), Path.GetFileName(dqif.StrSample), AllTexts.ERR_Duplicate_Serial);
                            }
                        }
                        else
                        {
                            // If this is the odd special case where the ST in the Sample File is 'Contacted' we raise
                            // a warning and this is where it is actually lost.
                            if (GetCell.GetIntFromDR(dr[iColZZZSST]) == 1)
                            {
                                // A Sample serial that neither Main nor Partial holds but whose
                                // ZZZSST is 1 raises a warning; the row is still appended below
                                // like any other new serial.
                                el.AddWarning(indexForSerial, lSerial.ToString(), Path.GetFileName(dqif.StrSample), AllTexts.WAR_Serial_Lost);
                            }
                            // New Sample serials are registered as well, so a later repeat in the
                            // Sample file reaches the replace branch above.
                            dictSerials.Add(lSerial, drbCurrent.DataTable.Rows.Count);
                            drbCurrent.DataTable.Rows.Add(dr.ItemArray);
                        }
                    }
                }

                // Reached only after all three files have merged without an exception.
                bRes = true;
            }
            catch (Exception ex)
            {
                // On an exception, the rows merged so far stay in drbCurrent, but the false result
                // tells the caller not to use them.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mainClass.Cursor = CursorSave;
            }

            // The log is shown without blocking and is owned by mainClass, after both success and
            // a caught exception. It is not shown after the early ZZZSST return, because that
            // return leaves the method earlier.
            if (el.HasContents)
            {
                FormLog formLog = new FormLog(mainClass, el, null);
                mainClass.AddOwnedForm(formLog);
                formLog.Show();
            }
            return bRes;
        }

        /// <summary>
        /// Lists every input row from all three files without merging them, sorted by serial, then
        /// checks each serial's group of rows. A group that breaks a rule gets the error text on
        /// every one of its rows and adds one to faults. The fixed columns are serial, File, Error
        /// and Status, plus Progress when ZZZLQN exists. After them come ZZZSTR, the sample and
        /// quota variables, and the numbered ZZZ groups that exist as entries.
        /// </summary>
        internal static bool GetSerialsCati(Companion mainClass, ProjectDistinct pdMain, DetailsQIF dqif, out DataTable dtReport, out int faults)
        {
            // The table is named after the input file; the name is kept here, but the table object
            // is replaced after sorting.
            dtReport = new DataTable(Path.GetFileNameWithoutExtension(dqif.StrInputFile));
            faults = 0;
            bool bRes = false;

            // The log collects messages from the file reads only; the serial checks write into the
            // Error column instead.
            EntryLog el = new EntryLog(AllTexts.INF_Log_Load, dqif.StrInputFile);
            Cursor CursorSave = mainClass.Cursor;
            mainClass.Cursor = Cursors.WaitCursor;
            try
            {
                // An empty block is built only for its column layout, which GetEntryDetailsCati
                // and FindCatiReportColumn use to map entries to data columns.
                DataRecordBlock drbMain = new DataRecordBlock(pdMain.Pdp);
                drbMain.MakeDataSet();

                EntryDetailsCati edc;
                // When a required column is missing, GetEntryDetailsCati has already shown its
                // message. Returning here restores the cursor but skips the log window, and no
                // file has been read yet.
                if (!GetEntryDetailsCati(pdMain.Pdp, drbMain, out edc))
                {
                    return false;
                }

                DataFileData dfdMain = null;
                DataFileData dfdPartial = null;
                DataFileData dfdSample = null;
                // A missing file leaves its DataFileData null, and the matching loop below is
                // skipped.
                if (File.Exists(dqif.StrMain))
                {
                    CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrMain, true, el, out dfdMain);
                }
                if (File.Exists(dqif.StrPartial))
                {
                    CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrPartial, true, el, out dfdPartial);
                }
                if (File.Exists(dqif.StrSample))
                {
                    CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrSample, true, el, out dfdSample);
                }

                // Create the columns for the report.
                dtReport.Columns.Add(AllTexts.CON_Serial_Show, typeof(long));
                // Positions 0 to 3 are fixed, and the loops below write to them by index.
                // Progress, when present, is always at 4. FindCatiReportColumn takes each later
                // column's index from the current column count, so it has to run after these adds.
                dtReport.Columns.Add("File", typeof(string));
                dtReport.Columns.Add("Error", typeof(string));
                dtReport.Columns.Add("Status", typeof(string));
                // Progress is added only when the data has a ZZZLQN column; each loop checks the
                // same condition before writing to index 4.
                if (edc.ColZZZLQN >= 0)
                {
                    dtReport.Columns.Add("Progress", typeof(string));
                }

                List<CatiSerialColumn> cscList = new List<CatiSerialColumn>();
                // The call order sets the report's column order: ZZZSTR first, then the sample and
                // quota variables in entry order, then the numbered groups.
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZSTR", cscList, dtReport);
                for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
                {
                    VeldaTro.Britenix.Portable.Library.Entry e = pdMain.Pdp.Entries[i];
                    if (e is QueVarEntry qve)
                    {
                        if (qve.UseForSample || qve.UseForQuota)
                        {
                            FindCatiReportColumn(pdMain.Pdp, drbMain, qve.Name, cscList, dtReport);
                        }
                    }
                }
                // Runs for suffixes 0 to 9; any name that is not an entry is skipped by
                // FindCatiReportColumn, so no column is added for it.
                for (int i = 0; i < 10; i++)
                {
                    string sI = i.ToString();
                    FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZUN" + sI, cscList, dtReport);
                    FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZDT" + sI, cscList, dtReport);
                    FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZTM" + sI, cscList, dtReport);
                    FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZSR" + sI, cscList, dtReport);
                    FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZLR" + sI, cscList, dtReport);
                }

                if ((dfdMain != null) && (dfdMain.RecordsInData > 0) && (dfdMain.drb != null) && (dfdMain.drb.DataTable != null))
                {
                    foreach (DataRow drInput in dfdMain.drb.DataTable.Rows)
                    {
                        DataRow drReport = dtReport.NewRow();
                        // Each report row carries its source file's name, which the check pass
                        // below reads back to decide which count to increase.
                        drReport[0] = (long)drInput[1];
                        drReport[1] = "Main";
                        // The Error column starts empty and is filled only by the group check
                        // after sorting.
                        drReport[2] = "";
                        // Main and Partial rows show the text of their ZZZEND response, while
                        // Sample rows further down show ZZZSST. The check pass therefore sees the
                        // contacted and failed texts only on Sample rows.
                        int colSST = GetCell.GetIntFromDR(drInput[edc.ColZZZEND]);
                        drReport[3] = GetTextFromSingle(edc.EntryZZZEND, colSST);
                        if (edc.ColZZZLQN >= 0)
                        {
                            drReport[4] = FindProgress(pdMain.Pdp, drInput, edc);
                        }

                        // Each extra column is filled the same way: coded SingleHot values become
                        // response text, and other values are copied as they are.
                        foreach (CatiSerialColumn csc in cscList)
                        {
                            AddCatiReportColumn(drInput, drReport, csc); 
                        }

                        dtReport.Rows.Add(drReport);
                    }
                }
                // Partial rows are built like Main rows, with ZZZEND as their Status.
                if ((dfdPartial != null) && (dfdPartial.RecordsInData > 0) && (dfdPartial.drb != null) && (dfdPartial.drb.DataTable != null))
                {
                    foreach (DataRow drInput in dfdPartial.drb.DataTable.Rows)
                    {
                        DataRow drReport = dtReport.NewRow();
                        drReport[0] = (long)drInput[1];
                        drReport[1] = "Partial";
                        int colSST = GetCell.GetIntFromDR(drInput[edc.ColZZZEND]);
                        drReport[3] = GetTextFromSingle(edc.EntryZZZEND, colSST);
                        if (edc.ColZZZLQN >= 0)
                        {
                            drReport[4] = FindProgress(pdMain.Pdp, drInput, edc);
                        }

                        foreach (CatiSerialColumn csc in cscList)
                        {
                            AddCatiReportColumn(drInput, drReport, csc);
                        }

                        dtReport.Rows.Add(drReport);
                    }
                }

                // For Sample rows, Status comes from ZZZSST, and the check pass compares it with
                // the texts in edc.StrContacted and edc.StrFailed.
                if ((dfdSample != null) && (dfdSample.RecordsInData > 0) && (dfdSample.drb != null) && (dfdSample.drb.DataTable != null))
                {
                    foreach (DataRow drInput in dfdSample.drb.DataTable.Rows)
                    {
                        DataRow drReport = dtReport.NewRow();
                        drReport[0] = (long)drInput[1];
                        drReport[1] = "Sample";
                        drReport[2] = "";
                        int colZZZSST = GetCell.GetIntFromDR(drInput[edc.ColZZZSST]);
                        drReport[3] = GetTextFromSingle(edc.EntryZZZSST, colZZZSST);
                        if (edc.ColZZZLQN >= 0)
                        {
                            drReport[4] = FindProgress(pdMain.Pdp, drInput, edc);
                        }

                        foreach (CatiSerialColumn csc in cscList)
                        {
                            AddCatiReportColumn(drInput, drReport, csc);
                        }

                        dtReport.Rows.Add(drReport);
                    }
                }

                // The sort is ascending by serial, then descending by File, so within one serial
                // the Sample rows come first, then Partial, then Main. ToTable copies the rows in
                // that order into a new table, which replaces dtReport.
                dtReport.DefaultView.Sort = AllTexts.CON_Serial_Show + " ASC, File DESC";
                dtReport = dtReport.DefaultView.ToTable();

                // Count actual serials and check each one for correctness.
                long lastSerial = -1;
                // Index of the current group's first row; the rows from here up to the next serial
                // change are the ones that get the group's error text.
                int first = -1;
                CatiSampleStatus lastSttRow = 0;
                // Per-serial counts: [0] Sample rows, [1] Partial rows, [2] Main rows. They are
                // reset at each new serial.
                int[] counts = new int[3] { 0, 0, 0 };
                for (int i = 0; i < dtReport.Rows.Count; i++)
                {
                    DataRow dr = dtReport.Rows[i];
                    long thisSerial = GetCell.GetLongFromDR(dr[0]);
                    // Before the new group starts, the finished group is checked and its counts
                    // and status are cleared.
                    if (thisSerial != lastSerial)
                    {
                        string strError;
                        if ((i > 0) && GetFaultFromCounts(lastSttRow, counts, out strError))
                        {
                            faults++;
                            // Example: a serial whose rows sit at positions 4, 5 and 6 is checked
                            // when row 7 has a new serial, so first is 4, i is 7, and rows 4 to 6
                            // get the text.
                            for (int j = first; j < i; j++)
                            {
                                dtReport.Rows[j][2] = strError.Trim();
                            }
                        }
                        lastSerial = thisSerial;
                        first = i;
                        counts[0] = 0;
                        counts[1] = 0;
                        counts[2] = 0;
                        lastSttRow = 0;
                    }
                    string strFile = GetCell.GetStringFromDR(dr[1]);
                    if (strFile == "Sample")
                    {
                        counts[0]++;
                        // The Status text is compared rather than a code, because the report holds
                        // only response text. When a serial has several Sample rows, the last one
                        // processed sets the status.
                        string sttDisplay = GetCell.GetStringFromDR(dr[3]);
                        if (sttDisplay == edc.StrContacted)
                        {
                            lastSttRow = CatiSampleStatus.sttContacted;
                        }
                        else if (sttDisplay == edc.StrFailed)
                        {
                            lastSttRow = CatiSampleStatus.sttFailed;
                        }
                        else
                        {
                            lastSttRow = CatiSampleStatus.sttOther;
                        }
                    }
                    else if (strFile == "Partial")
                    {
                        counts[1]++;
                    }
                    else if (strFile == "Main")
                    {
                        counts[2]++;
                    }
                }
                // The last group has no following serial to trigger its check, so it is checked
                // after the loop. With no rows at all, first stays -1 and the write loop does
                // nothing.
                string strError1;
                if (GetFaultFromCounts(lastSttRow, counts, out strError1))
                {
                    faults++;
                    for (int j = first; j < dtReport.Rows.Count; j++)
                    {
                        dtReport.Rows[j][2] = strError1.Trim();
                    }
                }

                bRes = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mainClass.Cursor = CursorSave;
            }

            if (el.HasContents)
            {
                FormLog formLog = new FormLog(mainClass, el, null);
                mainClass.AddOwnedForm(formLog);
                formLog.Show();
            }
            return bRes;
        }

        /// <summary>
        /// Lists the rows of the Partial file only, one report row per record, sorted by the Date
        /// and then the Time column. ZZZLQN, ZZZSTR, ZZZADT, ZZZATM, ZZZUNF, ZZZCOM and ZZZDET get
        /// the column headings Progress, Tries, Date, Time, For, Comment and Details. ZZZPRI keeps
        /// its own name, and the sample and quota variables follow. If ZZZADT or ZZZATM is not an
        /// entry, its column does not exist, setting the sort throws, and the catch turns that into
        /// a false return.
        /// </summary>
        internal static bool GetAppointmentsCati(Companion mainClass, ProjectDistinct pdMain, DetailsQIF dqif, out DataTable dtReport)
        {
            dtReport = new DataTable(Path.GetFileNameWithoutExtension(dqif.StrInputFile));
            bool bRes = false;

            EntryLog el = new EntryLog(AllTexts.INF_Log_Load, dqif.StrInputFile);
            Cursor CursorSave = mainClass.Cursor;
            mainClass.Cursor = Cursors.WaitCursor;
            try
            {
                // The empty block gives the column layout used to map entries to data columns.
                DataRecordBlock drbMain = new DataRecordBlock(pdMain.Pdp);
                drbMain.MakeDataSet();

                DataFileData dfdAppointments = null;
                // The file is read before the entry check, so read messages can reach the log; if
                // the check then fails, the early return skips the log window.
                if (File.Exists(dqif.StrPartial))
                {
                    CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrPartial, true, el, out dfdAppointments);
                }

                EntryDetailsCati edc;
                if (!GetEntryDetailsCati(pdMain.Pdp, drbMain, out edc))
                {
                    return false;
                }
                // Only column 0 is added here; every other column goes through
                // FindCatiReportColumn and so has a matching CatiSerialColumn in this list.
                List<CatiSerialColumn> cscList = new List<CatiSerialColumn>();

                // Create the columns for the report.
                dtReport.Columns.Add(AllTexts.CON_Serial_Show, typeof(long));
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZLQN", cscList, dtReport); // yes, we create the "Progress" column now.
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZSTR", cscList, dtReport);
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZADT", cscList, dtReport);
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZATM", cscList, dtReport);
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZPRI", cscList, dtReport);
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZUNF", cscList, dtReport);
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZCOM", cscList, dtReport);
                FindCatiReportColumn(pdMain.Pdp, drbMain, "ZZZDET", cscList, dtReport);
                for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
                {
                    VeldaTro.Britenix.Portable.Library.Entry e = pdMain.Pdp.Entries[i];
                    if (e is QueVarEntry qve)
                    {
                        if (qve.UseForSample || qve.UseForQuota)
                        {
                            FindCatiReportColumn(pdMain.Pdp, drbMain, qve.Name, cscList, dtReport);
                        }
                    }
                }

                if ((dfdAppointments != null) && (dfdAppointments.RecordsInData > 0) && (dfdAppointments.drb != null) && (dfdAppointments.drb.DataTable != null))
                {
                    foreach (DataRow drAppointments in dfdAppointments.drb.DataTable.Rows)
                    {
                        DataRow drReport = dtReport.NewRow();
                        drReport[0] = (long)drAppointments[1];
                        foreach (CatiSerialColumn csc in cscList)
                        {
                            // The name comparison ignores case; the ZZZLQN column gets the
                            // FindProgress percentage instead of the raw cell.
                            if (string.Compare(csc.Entry.Name, "ZZZLQN", true) == 0)
                            {
                                drReport[csc.ColumnReport] = FindProgress(pdMain.Pdp, drAppointments, edc);
                            }
                            else
                            {
                                AddCatiReportColumn(drAppointments, drReport, csc);
                            }
                        }

                        dtReport.Rows.Add(drReport);
                    }
                }

                // These are the renamed headings of ZZZADT and ZZZATM. ToTable copies the sorted
                // rows into a new table, which replaces dtReport.
                dtReport.DefaultView.Sort = "Date ASC, Time ASC";
                dtReport = dtReport.DefaultView.ToTable();

                bRes = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mainClass.Cursor = CursorSave;
            }

            if (el.HasContents)
            {
                FormLog formLog = new FormLog(mainClass, el, null);
                mainClass.AddOwnedForm(formLog);
                formLog.Show();
            }
            return bRes;
        }

        /// <summary>
        /// Counts the rows of drbCurrent by their ZZZEND value. There is one Total row, then one
        /// row per response of each sample or quota variable that has responses, with a blank row
        /// between groups. Counts has one slot per numeric column: [0] Total, [1] No status for
        /// ZZZEND 0, [2] Total status for any positive value, and [2 + value] for values 1 to 5. A
        /// value of 6 or more indexes past the array, and the exception makes the method return
        /// false.
        /// </summary>
        internal static bool GetLatestStatusCati(Companion mainClass, ProjectDistinct pdMain, DetailsQIF dqif, DataRecordBlock drbCurrent, out DataTable dtReport)
        {
            dtReport = new DataTable(Path.GetFileNameWithoutExtension(dqif.StrInputFile));
            bool bRes = false;

            Cursor CursorSave = mainClass.Cursor;
            mainClass.Cursor = Cursors.WaitCursor;
            try
            {
                EntryDetailsCati edc;
                // The ZZZEND column index comes from drbCurrent itself, so the table passed in
                // needs that column.
                if (!GetEntryDetailsCati(pdMain.Pdp, drbCurrent, out edc))
                {
                    return false;
                }

                // Create the columns for the report.
                dtReport.Columns.Add("Entry", typeof(string));
                dtReport.Columns.Add("Response", typeof(string));
                dtReport.Columns.Add("Total", typeof(int));
                dtReport.Columns.Add("No status", typeof(int));
                dtReport.Columns.Add("Total status", typeof(int));
                dtReport.Columns.Add("Completed", typeof(int));
                dtReport.Columns.Add("Out of quota", typeof(int));
                dtReport.Columns.Add("Ineligible", typeof(int));
                dtReport.Columns.Add("Aborted", typeof(int));
                dtReport.Columns.Add("Appointment", typeof(int));

                List<ReportRowDetailsCati> rrsList = new List<ReportRowDetailsCati>();
                // The size is the column count minus Entry and Response, which is 8, so Counts
                // lines up with report columns 2 to 9.
                ReportRowDetailsCati rrsTotal = new ReportRowDetailsCati(dtReport.Columns.Count - 2)
                {
                    StrEntryName = "Total",
                    StrResponse = "",
                    ResponseNumber = 0,
                    ColForRow = -1
                };
                rrsList.Add(rrsTotal);

                // Report rows follow entry order. Only sample or quota variables with at least one
                // response get rows, one per response.
                for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
                {
                    VeldaTro.Britenix.Portable.Library.Entry e = pdMain.Pdp.Entries[i];

                    if (e is QueVarEntry qve)
                    {
                        if (qve.UseForSample || qve.UseForQuota)
                        {
                            if (qve.HasOnePlusResponses)
                            {
                                foreach (Response r in qve.ResponseList)
                                {
                                    ReportRowDetailsCati rrsThis = new ReportRowDetailsCati(dtReport.Columns.Count - 2)
                                    {
                                        StrEntryName = qve.Name,
                                        StrResponse = r.Text,
                                        ResponseNumber = r.ResponseNumber,
                                        ColForRow = drbCurrent.ColumnsInData[i]
                                    };
                                    rrsList.Add(rrsThis);
                                }
                            }
                        }
                    }
                }

                // Now count.
                foreach (DataRow drInput in drbCurrent.DataTable.Rows)
                {
                    // Read once per data row, because every selected report row uses it.
                    int colSST = GetCell.GetIntFromDR(drInput[edc.ColZZZEND]);
                    foreach (ReportRowDetailsCati rrsThis in rrsList)
                    {
                        bool bChosen = false;
                        if (rrsThis.ColForRow < 0)
                        {
                            bChosen = true;
                        }
                        else
                        {
                            int chosen = GetCell.GetIntFromDR(drInput[rrsThis.ColForRow]);
                            if (chosen == rrsThis.ResponseNumber)
                            {
                                bChosen = true;
                            }
                        }
                        if (bChosen)
                        {
                            rrsThis.Counts[0]++;
                            // Zero goes to No status and positive values to Total status plus
                            // their own column. Negative values are counted only in Total.
                            // Example: ZZZEND 3 increases Counts[2] and Counts[5], the Ineligible
                            // column.
                            if (colSST == 0) { rrsThis.Counts[1]++; }
                            else if (colSST > 0) 
                            {
                                rrsThis.Counts[2]++;
                                rrsThis.Counts[2 + colSST]++;
                            }
                        }
                    }
                }

                // -2 is never a ColForRow, so no blank row comes before the first row. After that,
                // a blank row is added each time ColForRow changes: between Total and the first
                // variable, and between variables.
                int colChange = -2;
                foreach (ReportRowDetailsCati rrsThis in rrsList)
                {
                    if ((colChange > -2) && (rrsThis.ColForRow != colChange))
                    {
                        DataRow drReport1 = dtReport.NewRow();
                        dtReport.Rows.Add(drReport1);
                    }
                    colChange = rrsThis.ColForRow;

                    DataRow drReport = dtReport.NewRow();
                    drReport[0] = rrsThis.StrEntryName;
                    drReport[1] = rrsThis.StrResponse;
                    // Counts[i] goes to report column i + 2, after Entry and Response.
                    for (int i = 0; i < rrsThis.Counts.Length; i++)
                    {
                        drReport[i + 2] = rrsThis.Counts[i];
                    }
                    dtReport.Rows.Add(drReport);
                }

                bRes = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mainClass.Cursor = CursorSave;
            }
            return bRes;
        }

        /// <summary>
        /// Counts call outcomes across the ten ZZZSR and ZZZLR slots of each row in drbCurrent. It
        /// makes one column per distinct outcome text, drawn from ZZZSR0's response list and from
        /// the text found in any ZZZLR column. In each slot, a coded ZZZSR value is turned into
        /// text through ZZZSR0's responses, and the ZZZLR text is used when that text is blank.
        /// Each recognised slot counts once, so Total counts outcomes, not rows.
        /// </summary>
        internal static bool GetCallOutcomesCati(Companion mainClass, ProjectDistinct pdMain, DetailsQIF dqif, DataRecordBlock drbCurrent, out DataTable dtReport)
        {
            dtReport = new DataTable(Path.GetFileNameWithoutExtension(dqif.StrInputFile));
            bool bRes = false;

            Cursor CursorSave = mainClass.Cursor;
            mainClass.Cursor = Cursors.WaitCursor;
            try
            {
                EntryDetailsCati edc;
                // The column positions come from drbCurrent, so its layout is the one that counts.
                if (!GetEntryDetailsCati(pdMain.Pdp, drbCurrent, out edc))
                {
                    return false;
                }

                // Recall that ZZZSR0 and ZZZLR are the columns in the Partial file that we use. Get the list of responses to ZZZSR0.
                SortedSet<string> setResponses = new SortedSet<string>();
                // ZZZSR0's responses serve as the outcome list for all ten ZZZSR slots. If ZZZSR0
                // is not an entry, EntryZZZSR0 is null, the check fails, and only ZZZLR texts can
                // become columns.
                if ((edc.EntryZZZSR0 is QuestionEntry qe) && (qe as QueVarEntry).HasOnePlusResponses)
                {
                    foreach (Response r in (qe as QueVarEntry).ResponseList)
                    {
                        if (!string.IsNullOrWhiteSpace(r.Text))
                        {
                            // Blank response texts are skipped, so they never become a column and
                            // cannot be counted.
                            setResponses.Add(r.Text);
                        }
                    }
                }
                // Count the data in the ZZZLR columns of the current data.
                if (edc.HasZZZLR)
                {
                    // Every row and slot is scanned before the columns are created, so each ZZZLR
                    // text found anywhere in the data already has a column when counting starts.
                    foreach (DataRow drInput in drbCurrent.DataTable.Rows)
                    {
                        for (int col = 0; col < 10; col++)
                        {
                            if (edc.ColZZZLR[col] > 0) // ignore zero because it will be a question in the wrong place.
                            {
                                string strZZZLR = GetCell.GetStringFromDR(drInput[edc.ColZZZLR[col]]);
                                if (!string.IsNullOrWhiteSpace(strZZZLR))
                                {
                                    setResponses.Add(strZZZLR);
                                }
                            }
                        }
                    }
                }

                // Create the columns for the report.
                dtReport.Columns.Add("Entry", typeof(string));
                dtReport.Columns.Add("Response", typeof(string));
                dtReport.Columns.Add("Total", typeof(int));
                // Maps each outcome text to a 1-based position that matches Counts, because
                // Counts[0] is Total. Example: texts A and B give columns Entry, Response, Total,
                // A, B; Counts has length 3, and B maps to 2.
                Dictionary<string, int> dictColumns = new Dictionary<string, int>();
                int colcount = 0;
                foreach (string s in setResponses)
                {
                    dtReport.Columns.Add(s, typeof(int));
                    dictColumns.Add(s, ++colcount);
                }

                List<ReportRowDetailsCati> rrsList = new List<ReportRowDetailsCati>();
                // The size is the column count minus Entry and Response, which is 1 plus the
                // number of outcome texts.
                ReportRowDetailsCati rrsTotal = new ReportRowDetailsCati(dtReport.Columns.Count - 2)
                {
                    StrEntryName = "Total",
                    StrResponse = "",
                    ResponseNumber = 0,
                    ColForRow = -1
                };
                rrsList.Add(rrsTotal);
                // Builds the same entry and response rows as the latest status report, so both
                // reports group their rows the same way.
                for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
                {
                    VeldaTro.Britenix.Portable.Library.Entry e = pdMain.Pdp.Entries[i];

                    if (e is QueVarEntry qve)
                    {
                        if (qve.UseForSample || qve.UseForQuota)
                        {
                            if (qve.HasOnePlusResponses)
                            {
                                foreach (Response r in qve.ResponseList)
                                {
                                    ReportRowDetailsCati rrsThis = new ReportRowDetailsCati(dtReport.Columns.Count - 2)
                                    {
                                        StrEntryName = qve.Name,
                                        StrResponse = r.Text,
                                        ResponseNumber = r.ResponseNumber,
                                        ColForRow = drbCurrent.ColumnsInData[i]
                                    };
                                    rrsList.Add(rrsThis);
                                }
                            }
                        }
                    }
                }

                // Now count.
                foreach (DataRow drInput in drbCurrent.DataTable.Rows)
                {
                    // Each of the ten slots is looked at on its own; a missing column has index -1
                    // and fails the > 0 checks.
                    for (int col = 0; col < 10; col++)
                    {
                        string strResponseOutcome = "";
                        if (edc.ColZZZSR[col] > 0)
                        {
                            int clnumSR = GetCell.GetIntFromDR(drInput[edc.ColZZZSR[col]]);
                            if (clnumSR > 0)
                            {
                                // A code greater than ZZZSR0's response count turns into "?",
                                // which is counted only if "?" is one of the collected outcome
                                // texts.
                                strResponseOutcome = GetTextFromSingle(edc.EntryZZZSR0, clnumSR);
                            }
                        }
                        if (string.IsNullOrWhiteSpace(strResponseOutcome) && (edc.ColZZZLR[col] > 0))
                        {
                            strResponseOutcome = GetCell.GetStringFromDR(drInput[edc.ColZZZLR[col]]);
                        }
                        int colcntSR = 0;
                        if (!string.IsNullOrWhiteSpace(strResponseOutcome))
                        {
                            // TryGetValue leaves colcntSR at 0 for text with no column, so that
                            // slot is skipped.
                            dictColumns.TryGetValue(strResponseOutcome, out colcntSR);
                        }
                        if (colcntSR > 0)
                        {
                            foreach (ReportRowDetailsCati rrsThis in rrsList)
                            {
                                bool bChosen = false;
                                if (rrsThis.ColForRow < 0)
                                {
                                    bChosen = true;
                                }
                                else
                                {
                                    int chosen = GetCell.GetIntFromDR(drInput[rrsThis.ColForRow]);
                                    if (chosen == rrsThis.ResponseNumber)
                                    {
                                        bChosen = true;
                                    }
                                }
                                // A selected report row adds one to Total and one to the outcome's
                                // own column for each slot, so a data row with three outcomes adds
                                // three to Total.
                                if (bChosen)
                                {
                                    rrsThis.Counts[0]++;
                                    if (colcntSR > 0) { rrsThis.Counts[colcntSR]++; }
                                }
                            }
                        }
                    }
                }

                // Adds a blank row each time ColForRow changes after the first report row, the
                // same as in the latest status report.
                int colChange = -2;
                foreach (ReportRowDetailsCati rrsThis in rrsList)
                {
                    if ((colChange > -2) && (rrsThis.ColForRow != colChange))
                    {
                        DataRow drReport1 = dtReport.NewRow();
                        dtReport.Rows.Add(drReport1);
                    }
                    colChange = rrsThis.ColForRow;

                    DataRow drReport = dtReport.NewRow();
                    drReport[0] = rrsThis.StrEntryName;
                    drReport[1] = rrsThis.StrResponse;
                    for (int i = 0; i < rrsThis.Counts.Length; i++)
                    {
                        drReport[i + 2] = rrsThis.Counts[i];
                    }
                    dtReport.Rows.Add(drReport);
                }

                bRes = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mainClass.Cursor = CursorSave;
            }
            return bRes;
        }

        /// <summary>
        /// Builds the error text for one serial from its Sample, Partial and Main counts and its
        /// last Sample status, then returns true when the text is not empty. Each label ends with a
        /// space, and the caller trims the result. Example: one contacted Sample row and no Main or
        /// Partial row gives "LOST ". Two Main rows and no Sample row give "DUPLICATES
        /// SAMPLE_MISSING ". A failed Sample status always adds SAMPLE_STATUS.
        /// </summary>
        private static bool GetFaultFromCounts(CatiSampleStatus css, int[] counts, out string strError)
        {
            strError = "";
            // Main and Partial count together, so one row in each file already counts as a
            // duplicate.
            int countDataOld = counts[1] + counts[2];
            if ((counts[0] > 1) || (countDataOld > 1))
            {
                strError = "DUPLICATES ";
            }
            if ((countDataOld == 0) && (css == CatiSampleStatus.sttContacted))
            {
                strError += "LOST ";
            }
            if (((countDataOld > 0) && (css == CatiSampleStatus.sttOther)) || (css == CatiSampleStatus.sttFailed))
            {
                strError += "SAMPLE_STATUS ";
            }
            if ((countDataOld > 0) && (counts[0] == 0))
            {
                strError += "SAMPLE_MISSING ";
            }
            return (strError != "");
        }
        /// <summary>
        /// Collects the ZZZ column positions and entries the reports need. ZZZSST and ZZZEND are
        /// required; without them the user gets a message and false is returned. ZZZLQN, ZZZSR0 to
        /// ZZZSR9 and ZZZLR0 to ZZZLR9 are optional, with index -1 when missing. It then walks the
        /// entries to set QuestionsStart, QuestionsReal and RealNumbers, which FindProgress uses to
        /// turn the last answered question into a percentage.
        /// </summary>
        private static bool GetEntryDetailsCati(ProjectDetailsPortable Pdp, DataRecordBlock drbMain, out EntryDetailsCati edc)
        {
            edc = new EntryDetailsCati() 
            { 
                RealNumbers = new List<int>(),
                QuestionsStart = 1,
                ColZZZSST = drbMain.DataTable.Columns.IndexOf("ZZZSST")
            };
            if (edc.ColZZZSST < 0)
            {
                MessageBox.Show(AllTexts.ERR_ZZZ_Missing + Environment.NewLine + "ZZZSST", AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            edc.EntryZZZSST = Pdp.FindEntry("ZZZSST");
            // The texts of ZZZSST responses 1 and 2, which GetSerialsCati compares with each
            // Sample row's Status text.
            edc.StrContacted = GetTextFromSingle(edc.EntryZZZSST, 1);
            edc.StrFailed = GetTextFromSingle(edc.EntryZZZSST, 2);

            edc.ColZZZEND = drbMain.DataTable.Columns.IndexOf("ZZZEND");
            if (edc.ColZZZEND < 0)
            {
                MessageBox.Show(AllTexts.ERR_ZZZ_Missing + Environment.NewLine + "ZZZEND", AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            edc.EntryZZZEND = Pdp.FindEntry("ZZZEND");

            // ZZZLQN is optional.
            edc.ColZZZLQN = drbMain.DataTable.Columns.IndexOf("ZZZLQN");
            edc.EntryZZZLQN = null;
            if (edc.ColZZZLQN >= 0)
            {
                edc.EntryZZZLQN = Pdp.FindEntry("ZZZLQN");
            }

            for (int i = 0; i < 10; i++)
            {
                edc.ColZZZSR[i] = drbMain.DataTable.Columns.IndexOf("ZZZSR" + i.ToString());
                edc.ColZZZLR[i] = drbMain.DataTable.Columns.IndexOf("ZZZLR" + i.ToString());
                // Index 0 does not count as present here, the same as in the ZZZLR checks of
                // GetCallOutcomesCati.
                if (edc.ColZZZLR[i] > 0)
                {
                    edc.HasZZZLR = true;
                }
            }
            edc.EntryZZZSR0 = null;
            // ZZZSR0 is looked up only when its column exists; its responses decode all ten ZZZSR
            // slots.
            if (edc.ColZZZSR[0] >= 0)
            {
                edc.EntryZZZSR0 = Pdp.FindEntry("ZZZSR0");
            }

            edc.QuestionsReal = 0;
            // Each sample variable or TELNUM entry moves QuestionsStart past itself and clears the
            // counts, so the questions are taken to start after the last such entry. The first
            // QueVarEntry starting with ZZZEND that is not a sample entry ends the walk.
            for (int i = 0; i < Pdp.Entries.Count; i++)
            {
                VeldaTro.Britenix.Portable.Library.Entry e = Pdp.Entries[i];
                string strUC = e.Name.ToUpper();

                if (e is QueVarEntry qve)
                {
                    // It is assumed that the questions start after the last sample variable
                    // or telephone number.
                    bool bDidCount = false;
                    if (qve.UseForSample || qve.UseForQuota)
                    {
                        // If it is a specifically sample variable, note it.
                        if (qve.UseForSample)
                        {
                            bDidCount = true;
                        }
                    }
                    if (strUC.StartsWith("TELNUM"))
                    {
                        bDidCount = true;
                    }
                    if (bDidCount)
                    {
                        // For 0-based index i, the entry's 1-based position is i + 1, so i + 2 is
                        // the 1-based position of the entry after it.
                        edc.QuestionsStart = i + 2; // one because base+1, one to get actual start.
                        edc.QuestionsReal = 0;
                        edc.RealNumbers.Clear();
                        continue; // to next entry.
                    }
                    else if (strUC.StartsWith("ZZZEND"))
                    {
                        // reached the end of questions. We stop.
                        break;
                    }    
                }

                // Count the questions, both ones in "Questions" section and after "Questions"
                // section but not counting the ZZZ... variables.
                bool bThisIsReal = false;
                if (e is QuestionEntry qe)
                {
                    bThisIsReal = true;
                    // Computed entries with SuspendInput set do not count as real questions.
                    if ((qe.AnswerType == AnswerType.Computed) && (qe as QueVarEntry).SuspendInput)
                    {
                        bThisIsReal = false;
                    }
                    if (strUC.StartsWith("ZZZ")) // they may already be counted because they come before ZZZEND.
                    {
                        bThisIsReal = false;
                    }
                }

                // Before the first real question, non-real entries keep moving QuestionsStart
                // forward and add nothing to RealNumbers. So RealNumbers stays empty while
                // QuestionsReal is 0, and FindProgress never divides by zero.
                if (bThisIsReal)
                {
                    edc.QuestionsReal++;
                }
                else if (edc.QuestionsReal == 0)
                {
                    // No real question has been seen yet, so the questions start after this entry.
                    edc.QuestionsStart = i + 2; // one because base+1, one to get actual start.
                    continue;
                }
                // If we didn't continue above, add the count of REAL questions per Base 1 + Offset.
                edc.RealNumbers.Add(edc.QuestionsReal);
            }
            return true;
        }

        /// <summary>
        /// Returns the share of real questions answered up to the last answered question, as
        /// whole-number percent text. It returns "" for a blank cell or a position at or before
        /// QuestionsStart, and "100%" at or past the end of RealNumbers. Example: QuestionsStart 5,
        /// RealNumbers [1, 1, 2, 3] and QuestionsReal 3; position 7 gives 2 * 100 / 3 = 66 with
        /// integer division, so "66%".
        /// </summary>
        private static string FindProgress(ProjectDetailsPortable Pdp, DataRow dr, EntryDetailsCati edc)
        {
            // Note that ZZZLQN can get values 0 (no questionnaire data yet), negative values (QNR is "not visited"
            // or "partial visited" or "full visited") or positive values (base 1 + offset for the name of the last
            // question answered).
            string strLQN = GetCell.GetStringFromDR(dr[edc.ColZZZLQN]);
            if (string.IsNullOrWhiteSpace(strLQN))
            {
                return "";
            }
            // A name that resolves to 0 or less falls under the next check and gives an empty
            // result.
            int lqn = Pdp.EntryFindEntryBase1(strLQN);
            if (lqn <= edc.QuestionsStart)
            {
                return "";
            }
            if (lqn >= edc.QuestionsStart + edc.RealNumbers.Count)
            {
                return "100%";
            }
            int ret = (edc.RealNumbers[lqn - edc.QuestionsStart] * 100) / edc.QuestionsReal;
            return ret.ToString() + "%";
        }

        /// <summary>
        /// Adds one report column for the entry named strName and records in a CatiSerialColumn the
        /// entry, its data column, and the report column index. Names that are not entries are
        /// skipped silently. The report index is the column count before the add, so it is the new
        /// column's position. Adding a name already in the table throws DuplicateNameException,
        /// which the calling report's catch turns into a false return.
        /// </summary>
        private static void FindCatiReportColumn(ProjectDetailsPortable Pdp, DataRecordBlock drb, string strName, List<CatiSerialColumn> cscList, DataTable dt)
        {
            int iEntry = Pdp.EntryFindEntryBase1(strName);
            if (iEntry <= 0)
            {
                return;
            }
            VeldaTro.Britenix.Portable.Library.Entry e = Pdp.Entries[iEntry - 1];
            // ColumnsInData is indexed by the 0-based entry index, which is why both lookups
            // subtract one from the 1-based result.
            int colData = drb.ColumnsInData[iEntry - 1];

            CatiSerialColumn csc = new CatiSerialColumn(e, colData, dt.Columns.Count);
            // These fixed ZZZ names get readable headings. GetAppointmentsCati sorts on "Date" and
            // "Time", so those two headings must not change.
            if (strName == "ZZZLQN")
            {
                strName = "Progress";
            }
            else if (strName == "ZZZSTR")
            {
                strName = "Tries";
            }
            else if (strName == "ZZZADT")
            {
                strName = "Date";
            }
            else if (strName == "ZZZATM")
            {
                strName = "Time";
            }
            else if (strName == "ZZZUNF")
            {
                strName = "For";
            }
            else if (strName == "ZZZCOM")
            {
                strName = "Comment";
            }
            else if (strName == "ZZZDET")
            {
                strName = "Details";
            }

            // SingleHot columns are created as strings because AddCatiReportColumn writes the
            // response text instead of the code; other columns take the type of their data column.
            if (e.AnswerType == AnswerType.SingleHot)
            {
                dt.Columns.Add(strName, typeof(string));
            }
            else
            {
                dt.Columns.Add(strName, drb.DataTable.Columns[colData].DataType);
            }
            cscList.Add(csc);
        }
        /// <summary>
        /// Copies one cell from a data row into its report column. SingleHot codes are turned into
        /// response text, and other values are copied as they are, including DBNull.
        /// </summary>
        private static void AddCatiReportColumn(DataRow dr, DataRow drReport, CatiSerialColumn csc)
        {
            if (csc.Entry.AnswerType == AnswerType.SingleHot)
            {
                int response = GetCell.GetIntFromDR(dr[csc.ColumnData]);
                drReport[csc.ColumnReport] = GetTextFromSingle(csc.Entry, response);
            }
            else
            {
                drReport[csc.ColumnReport] = dr[csc.ColumnData];
            }
        }
        // This function should only be called with a SingleHot Entry and a response.
        private static string GetTextFromSingle(VeldaTro.Britenix.Portable.Library.Entry entry, int response)
        {
            if (response == 0)
            {
                return "";
            }
            else if (response > 0)
            {
                if ((entry is QueVarEntry qve) && (response <= qve.ResponseList.Count))
                {
                    return qve.ResponseList[response - 1].Text.Trim();
                }
            }
            return "?";
        }

    }
}
