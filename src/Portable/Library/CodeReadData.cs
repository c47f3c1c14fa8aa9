/*
 * Loads one data file into a new record block. ReadDataFile creates the DataFileData and picks a
 * path by the file type taken from its name. Spreadsheet-style files go to ReadDataFileCSV, which
 * matches input columns to entries, assigns serials, converts each cell with
 * DataConvert.TextToData and appends rows. Raw files go to ReadDataFileRaw, which hands an open
 * stream to RawDataDetails and may be followed by ReadVerbatim. Problems are logged in the shared
 * EntryLog as faults or warnings, and the caller learns of failure through the bool result rather
 * than through exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Reads a data file into a DataRecordBlock: CSV by column headers (entry CSV header or name),
    /// raw .asc/.uni/.cba/.cbe by the project's data locations.
    /// </summary>
    public static class CodeReadData
    {
        /// <summary>
        /// Reads the file into a new DataFileData; false (with faults in el) when it cannot be read.
        /// noHistory leaves the open out of the file history; wantRecords logs an empty file.
        /// </summary>
        public static bool ReadDataFile(bool noHistory, bool wantRecords, ProjectDistinct pdMain, string strFileName, bool useVerbatim, EntryLog el, out DataFileData dfd)
        {
            // IsLoadingNow stays true for the whole read, so DataFileData reports the records as
            // unavailable until the finally block clears it on every exit, including early returns
            // and exceptions.
            dfd = new DataFileData(strFileName, DataEditChecks.None) { NoHistory = noHistory, IsLoadingNow = true };
            dfd.drb = new DataRecordBlock(pdMain.Pdp) { DataName = strFileName };
            try
            {
                if (!File.Exists(strFileName))
                {
                    el.AddFault(strFileName, AllTexts.ERR_File_Open, new FileNotFoundException(strFileName));
                    return false;
                }
                // The open is recorded before the type is known, so an unrecognised file still
                // appears in the history.
                if (!noHistory)
                    new HistoryFileLine(strFileName, AllTexts.CON_Data_Open).HistoryFileAdd();
                InputDataFileType idft = DataGeneral.GetFileTypeFromName(strFileName, out _);
                dfd.Idft = idft;
                // Text, CSV and Excel files all take the spreadsheet path; LoadSpreadFile tells
                // them apart later by the spread file type.
                if (idft == InputDataFileType.CSV || idft == InputDataFileType.Txt || idft == InputDataFileType.Excel)
                {
                    dfd.drb.sfd = new SpreadFileDetails(false) { StrFullFileName = strFileName, NoHistory = true, ElLogSpread = el };
                    ReadDataFileCSV(true, pdMain, el, dfd, false);
                }
                else if (idft == InputDataFileType.Common || idft == InputDataFileType.Unicode || idft == InputDataFileType.Bits || idft == InputDataFileType.Dat)
                {
                    ReadDataFileRaw(pdMain, el, dfd);
                    // After a raw read, a Dat file is reported as Common.
                    if (idft == InputDataFileType.Dat)
                        dfd.Idft = InputDataFileType.Common;
                    if (useVerbatim)
                        ReadVerbatim(pdMain, el, dfd);
                }
                else
                {
                    el.AddFault(strFileName, AllTexts.ERR_Data_NotRecognised, new NotSupportedException(Path.GetExtension(strFileName)));
                    return false;
                }
                // An empty file earns only a warning, so on its own it does not make the result
                // false.
                if (wantRecords && dfd.RecordsInData == 0)
                    el.AddWarning(0, strFileName, "", AllTexts.ERR_File_Empty);
                // HasErrors covers the whole log passed in, so errors already in el before this
                // call also give false.
                return !el.HasErrors;
            }
            catch (Exception exc)
            {
                el.AddFault(strFileName, AllTexts.ERR_Load_Fail, exc);
                return false;
            }
            finally
            {
                dfd.IsLoadingNow = false;
            }
        }

        /// <summary>
        /// Reads dfd.drb.sfd (loading the file when its table is not there yet) into dfd.drb.
        /// Columns that name no entry are logged unless skipNotReferenced; closeFile closes the
        /// file afterwards (its write time is kept for a later lock).
        /// </summary>
        public static void ReadDataFileCSV(bool closeFile, ProjectDistinct pdMain, EntryLog el, DataFileData dfd, bool skipNotReferenced)
        {
            DataRecordBlock drb = dfd.drb;
            SpreadFileDetails sfd = drb.sfd;
            if (sfd.ElLogSpread == null)
                sfd.ElLogSpread = el;
            if (string.IsNullOrEmpty(sfd.StrFullFileName))
                sfd.StrFullFileName = dfd.strFullName;
            // The file is loaded only when no input table is held yet, so a caller that has
            // already loaded sfd avoids a second read.
            if (sfd.DtInUse == null)
                LoadSpreadFile(sfd);
            if (drb.DataTable == null)
                drb.MakeDataSet();
            drb.DataName = sfd.StrFullFileName;
            DataTable dtIn = sfd.DtInUse;
            if (dtIn == null)
            {
                el.AddFault(sfd.StrFullFileName, AllTexts.ERR_File_Empty);
                return;
            }

            // Match columns: the serial column, then entries by CSV header or name.
            int serialCol = -1;
            // target[c] is the block column for input column c, with 0 meaning unmatched;
            // entries[c] is the entry used to convert that column's text.
            int[] target = new int[dtIn.Columns.Count];
            Entry[] entries = new Entry[dtIn.Columns.Count];
            string serialHeader = pdMain.Pdp.SerialCSVHeader;
            for (int c = 0; c < dtIn.Columns.Count; c++)
            {
                string name = dtIn.Columns[c].ColumnName.Trim();
                // The first column matching a serial header wins. Without a header line, the
                // serial is at the Triple-S serial column, or at the first column when there are
                // no Triple-S settings (c = 0 gives c + 1 == 1).
                if (serialCol < 0 && (Same(name, serialHeader) || Same(name, AllTexts.CON_Serial_Name) || Same(name, "Serial")
                    || (sfd.HeaderLine == 0 && c + 1 == (sfd.PdpForTripleS != null ? sfd.PdpForTripleS.columnCSVSerial : 1))))
                {
                    serialCol = c;
                    continue;
                }
                // The loop stops at the first matching entry and considers only entries with a
                // positive data column in the block.
                for (int i = 0; i < drb.ColumnsInData.Length && target[c] == 0; i++)
                {
                    Entry e = drb.EntryCollection[i];
                    // A Triple-S CSV file is headerless: its entries are placed by column number.
                    if (drb.ColumnsInData[i] > 0 && (Same(name, e.CSVHeader) || Same(name, e.Name)
                        || (sfd.PdpForTripleS != null && e is QuestionEntry qe && qe.ColumnCSV == c + 1)))
                    {
                        target[c] = drb.ColumnsInData[i];
                        entries[c] = e;
                    }
                }
                if (target[c] == 0)
                    drb.NotReferenced++;
                if (target[c] == 0 && !skipNotReferenced)
                    el.AddWarning(sfd.HeaderLine, sfd.StrFullFileName, name, AllTexts.ERR_Data_NotRecognised);
            }

            // New serials continue above the highest serial already in column 1: existing serials
            // 4 and 9 make nextSerial 10, and an empty block gives 1.
            long nextSerial = 1;
            foreach (DataRow dr in drb.DataTable.Rows)
                nextSerial = Math.Max(nextSerial, GetCell.GetLongFromDR(dr[1]) + 1);
            long rowNumber = sfd.DataStartRow - 1;
            foreach (DataRow drIn in dtIn.Rows)
            {
                rowNumber++;
                long serial;
                string serialText = serialCol >= 0 && drIn[serialCol] != DBNull.Value ? drIn[serialCol].ToString().Trim() : "";
                // A blank or non-integer serial takes nextSerial; it is warned about only when the
                // file has a serial column.
                if (!long.TryParse(serialText, NumberStyles.Integer, CultureInfo.InvariantCulture, out serial))
                {
                    serial = nextSerial;
                    if (serialCol >= 0)
                        el.AddWarning((int)rowNumber, AllTexts.CON_Serial_Name, serialText, AllTexts.ERR_Data_NotRecognised);
                }
                // nextSerial stays above every serial seen, so input serials 5 then blank give 5
                // and 6.
                nextSerial = Math.Max(nextSerial, serial + 1);
                // Each row starts as file number, serial and 0 in column 2; ReadVerbatim later
                // matches only rows whose column 2 is 0.
                DataRow dr = drb.MakeDataRow(new object[] { drb.FileNumber, serial, 0 }, null);
                for (int c = 0; c < target.Length; c++)
                {
                    if (target[c] <= 0 || drIn[c] == DBNull.Value)
                        continue;
                    string text = drIn[c].ToString();
                    object o = DataConvert.TextToData(text, entries[c]);
                    // Text that does not convert is logged both as a warning and as an
                    // out-of-range scan log item, and the cell is left unwritten.
                    if (o == null)
                    {
                        el.AddWarning((int)rowNumber, entries[c].Name, text, AllTexts.ERR_Data_NotRecognised);
                        drb.dlOpenScanLog.AddItem(DataLogItemTypes.OutofRange, new RawSerialDetail(serial, GetCell.GetIntFromDR(dr[2])), entries[c], text);
                    }
                    else
                        dr[target[c]] = o;
                }
                drb.DataTable.Rows.Add(dr);
            }
            drb.DataTable.AcceptChanges();
            dfd.Idft = InputDataFileType.CSV;
            dfd.drs = DataReadStatus.ReadOK;
            dfd.drp = DataReadProgress.IsLoaded;
            if (closeFile)
            {
                sfd.CloseAll();
                sfd.DtInUse = null;
                sfd.DsSpread = null;
            }
        }

        static bool Same(string a, string b)
        {
            // The comparison ignores case under the invariant culture and trims b; a null or blank
            // b never matches, so an unset header cannot pair with a blank column name.
            return !string.IsNullOrWhiteSpace(b) && string.Compare(a, b.Trim(), true, CultureInfo.InvariantCulture) == 0;
        }

        /// <summary>Opens the spread file read-only (shared) and loads it by its type.</summary>
        static void LoadSpreadFile(SpreadFileDetails sfd)
        {
            if (sfd.CftSpread == CSVFileType.Unknown)
                sfd.CftSpread = HandleSpread.GetSpreadFileType(sfd.StrFullFileName);
            sfd.WhenLastChanged = File.GetLastWriteTimeUtc(sfd.StrFullFileName);
            if (sfd.CftSpread == CSVFileType.XLSX)
            {
                VeldaTro.Britenix.Library.OpenXMLHandling.LoadXLSXToDataSet(sfd);
                return;
            }
            // Shared read-write access lets the file be read while another process has it open for
            // writing.
            sfd.FsSpread = new FileStream(sfd.StrFullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            sfd.FileSize = sfd.FsSpread.Length;
            HandleSpread.CheckCSVEncoding(sfd);
            if (sfd.CftSpread == CSVFileType.CX0)
                HandleSpread.LoadXMLToDataSet(sfd);
            else
                HandleSpread.LoadCSVToDataSet(sfd);
        }

        /// <summary>Reads a raw data file by the project's data locations.</summary>
        public static void ReadDataFileRaw(ProjectDistinct pdMain, EntryLog el, DataFileData dfd)
        {
            DataRecordBlock drb = dfd.drb;
            RawFileDetails rfd = new RawFileDetails { FullFileName = dfd.strFullName };
            // The stream is opened here and closed in the finally block below whether or not
            // ReadAll throws.
            rfd.StreamRawData = new FileStream(rfd.FullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            rfd.WhenLastChanged = File.GetLastWriteTimeUtc(rfd.FullFileName);
            rfd.FileSize = rfd.StreamRawData.Length;
            RawDataDetails rdd = new RawDataDetails(pdMain.Pdp);
            rdd.RawFiles.Add(rfd);
            drb.RawDataDetails = rdd;
            try
            {
                rdd.ReadAll(rfd, drb, el);
            }
            finally
            {
                rfd.CloseAll();
            }
            // The status is set only when ReadAll returns; an exception leaves it for ReadDataFile
            // to catch.
            dfd.drs = DataReadStatus.ReadOK;
            dfd.drp = DataReadProgress.IsLoaded;
        }

        /// <summary>
        /// Adds the texts of the verbatim file beside raw data ("name File verbatim.csv"), matched
        /// by serial.
        /// </summary>
        static void ReadVerbatim(ProjectDistinct pdMain, EntryLog el, DataFileData dfd)
        {
            DataRecordBlock drb = dfd.drb;
            // The name is built beside the data file: for wave.asc it is wave, a space,
            // CON_File_Verbatim and .csv in the same folder.
            string strVerbatim = Path.Combine(Path.GetDirectoryName(dfd.strFullName) ?? "",
                Path.GetFileNameWithoutExtension(dfd.strFullName) + " " + AllTexts.CON_File_Verbatim + ".csv");
            if (!File.Exists(strVerbatim))
                return;
            SpreadFileDetails sfdV = new SpreadFileDetails(false) { StrFullFileName = strVerbatim, ElLogSpread = el };
            LoadSpreadFile(sfdV);
            sfdV.CloseAll();
            if (sfdV.DtInUse == null || sfdV.DtInUse.Columns.Count < 2)
                return;
            // Rows are indexed by serial, using only those with 0 in column 2; a later row with
            // the same serial replaces an earlier one.
            Dictionary<long, DataRow> rows = new Dictionary<long, DataRow>();
            foreach (DataRow dr in drb.DataTable.Rows)
                if (GetCell.GetIntFromDR(dr[2]) == 0)
                    rows[GetCell.GetLongFromDR(dr[1])] = dr;
            foreach (DataRow drIn in sfdV.DtInUse.Rows)
            {
                // The first column holds the serial; rows whose serial is not a number or is not
                // in the block are skipped.
                if (!long.TryParse(drIn[0].ToString(), out long serial) || !rows.TryGetValue(serial, out DataRow dr))
                    continue;
                for (int c = 1; c < sfdV.DtInUse.Columns.Count; c++)
                {
                    string name = sfdV.DtInUse.Columns[c].ColumnName;
                    // Only columns that exist in the block under the same name and hold strings
                    // are copied.
                    if (drb.DataTable.Columns.Contains(name) && drb.DataTable.Columns[name].DataType == typeof(string))
                        dr[name] = drIn[c];
                }
            }
            drb.DataTable.AcceptChanges();
            drb.sfdVerbatim = sfdV;
            drb.UsingVerbatimFile = true;
        }
    }
}
