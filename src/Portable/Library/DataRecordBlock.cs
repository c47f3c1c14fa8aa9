/*
 * Keeps one data file's records in a DataTable keyed by file number, serial and duplicate number,
 * with ColumnsInData linking each entry index to its data column. MakeDataSet must run before the
 * other methods; MakeDataRow and the checks call it or guard against a null table. MakeDataRow
 * builds rows with free keys, the output methods copy chosen rows into text tables for spread
 * files, and CountDataResponses tallies answers per entry. Checking runs in order:
 * CheckDataPrepare sets the edit checks, the selection flag and the log and zeroes the counters,
 * then CheckDataBackground calls CheckSerialRaw per record and CheckQuestion per entry column,
 * which update the shared counters. Filters and definitions are evaluated by Evaluate and TestOne,
 * which recurse into filter entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The records of one data file as a DataTable, with the project they belong to.
    /// Columns 0-4 are file number, serial (long), duplicate number (int), selected flag (int) and
    /// input record index (int); then one column per question/variable, found by ColumnsInData.
    /// </summary>
    public class DataRecordBlock
    {
        /// <summary>
        /// Index of the first entry column: MakeDataSet adds five fixed columns first, so every
        /// non-zero value in ColumnsInData is at least 5.
        /// </summary>
        public const int ColumnFirstEntry = 5;

        public ProjectDetailsPortable PdpForData { get; set; }
        /// <summary>
        /// Null when no project is set; MakeDataSet then builds only the fixed columns and empty
        /// arrays.
        /// </summary>
        public EntryCollection EntryCollection => PdpForData?.Entries;
        public DataSet DataSet { get; set; }
        public DataTable DataTable { get; set; }
        /// <summary>Rows prepared for another output (uploads, merges).</summary>
        public DataTable DtModified { get; set; }
        /// <summary>Data column of each entry (base 0 entry index); 0 when the entry has no data.</summary>
        public int[] ColumnsInData { get; set; }
        public int FileNumber { get; set; }
        public string DataName { get; set; }
        public RawDataDetails RawDataDetails { get; set; }
        public SpreadFileDetails sfd { get; set; }
        public SpreadFileDetails sfdVerbatim { get; set; }
        public bool UsingVerbatimFile { get; set; }
        public DataLog dlLog { get; set; }
        public DataLog dlOpenScanLog { get; set; }
        /// <summary>
        /// One count per entry index, rebuilt by CountDataResponses; slots of entries without a
        /// data column stay null.
        /// </summary>
        public DataRecordAnswerCount[] dracArray { get; set; }
        public EntryDataInfoCollection edic { get; set; }
        /// <summary>
        /// Used by CheckQuestion whenever a check request carries None; CheckDataPrepare sets it
        /// and may add Clean.
        /// </summary>
        public DataEditChecks DataEditChecks { get; set; }
        public bool NeedsReloading { get; set; }
        public bool HasBeenChanged { get; set; }
        public bool CloseOrIneligible { get; set; }
        public bool HasDuplicateSerials { get; set; }

        // Counts of the last data check
        public long Faulty { get; set; }
        /// <summary>
        /// Raised only by CheckCodes, when a single-answer entry holds more than one code.
        /// </summary>
        public long ResponseMulti { get; set; }
        public long NotReferenced { get; set; }
        public long Hold { get; set; }
        public long Empty { get; set; }
        public long NotEmpty { get; set; }
        public long ValueOutOfRange { get; set; }
        public long ResponseOutOfRange { get; set; }
        public long ResponseInvalid { get; set; }
        public long ResponseFiltered { get; set; }
        public long ResponseRefused { get; set; }
        public long ResponseUnallocated { get; set; }
        public long ResponseSingleOnly { get; set; }

        /// <summary>
        /// Both logs exist from the start, so CheckSerialRaw can search dlOpenScanLog even before
        /// any open scan has run.
        /// </summary>
        public DataRecordBlock(ProjectDetailsPortable pdp)
        {
            PdpForData = pdp;
            dlLog = new DataLog(AllTexts.INF_Log_Inspect, "", 10000L);
            dlOpenScanLog = new DataLog(AllTexts.INF_Log_Scan, "", 10000L);
        }

        /// <summary>
        /// Makes an empty data set whose table has the fixed columns and one per entry with data.
        /// </summary>
        public void MakeDataSet()
        {
            DataSet = new DataSet(AllTexts.CON_Author_XML);
            // With no DataName the table is named "Data"; otherwise the name comes from the file
            // name.
            DataTable = new DataTable(string.IsNullOrEmpty(DataName) ? "Data" : GetDataName.FromFileName(DataName));
            DataTable.Columns.Add("FileNumber", typeof(int));
            DataTable.Columns.Add(AllTexts.CON_Serial_Show, typeof(long));
            DataTable.Columns.Add(AllTexts.CON_DataView_DuplicateNumber, typeof(int));
            // The default makes every new row start unselected, which the Selected filters
            // elsewhere treat as 0.
            DataTable.Columns.Add(AllTexts.CON_DataView_SelectedRow, typeof(int)).DefaultValue = 0;
            DataTable.Columns.Add("InputRecord", typeof(int));
            // Both arrays are sized by entry count, so entry index i maps straight to
            // ColumnsInData[i]; a 0 there means no column.
            int count = EntryCollection == null ? 0 : EntryCollection.Count;
            edic = EntryCollection == null ? new EntryDataInfoCollection() : new EntryDataInfoCollection(PdpForData);
            ColumnsInData = new int[count];
            dracArray = new DataRecordAnswerCount[count];
            for (int i = 0; i < count; i++)
            {
                Entry entry = EntryCollection[i];
                // Entries not exported, and later entries whose name is already a column, keep 0
                // and so get no column of their own.
                if (!entry.ExportIsNeeded || DataTable.Columns.Contains(entry.Name))
                    continue;
                // The index is taken before the add, so it equals the new column's index: the
                // first exported entry gets 5, the next 6.
                ColumnsInData[i] = DataTable.Columns.Count;
                DataTable.Columns.Add(entry.Name, DataGeneral.ColumnType(entry));
            }
            // Rows.Find in MakeDataRow relies on this three-part key of file number, serial and
            // duplicate.
            DataTable.PrimaryKey = new DataColumn[] { DataTable.Columns[0], DataTable.Columns[1], DataTable.Columns[2] };
            DataSet.Tables.Add(DataTable);
        }

        /// <summary>Forgets all records and files.</summary>
        public void ClearAll()
        {
            // Releases the open files and drops the table; ClearChecks then only zeroes the
            // counters because DataTable is already null.
            DataSet = null;
            DataTable = null;
            DtModified = null;
            ColumnsInData = null;
            dracArray = null;
            RawDataDetails?.Dispose();
            RawDataDetails = null;
            sfd?.CloseAll();
            sfd = null;
            sfdVerbatim?.CloseAll();
            sfdVerbatim = null;
            HasBeenChanged = false;
            HasDuplicateSerials = false;
            ClearChecks();
        }

        public void ClearChecks()
        {
            // Every check counter restarts at zero so a new check does not add to the last one.
            Faulty = ResponseMulti = NotReferenced = Hold = Empty = NotEmpty = ValueOutOfRange = 0;
            ResponseOutOfRange = ResponseInvalid = ResponseFiltered = ResponseRefused = 0;
            ResponseUnallocated = ResponseSingleOnly = 0;
            // Deleted rows are skipped; the row errors of the others are removed.
            if (DataTable != null)
                foreach (DataRow dr in DataTable.Rows)
                    if (dr.RowState != DataRowState.Deleted)
                        dr.ClearErrors();
        }

        /// <summary>The serial column and every entry column, for output.</summary>
        public List<int> ColumnsWithLocations()
        {
            // Column 1 is the serial; entry columns follow in entry order and entries without a
            // column (0) are left out.
            List<int> list = new List<int> { 1 };
            if (ColumnsInData != null)
                foreach (int col in ColumnsInData)
                    if (col > 0)
                        list.Add(col);
            return list;
        }

        /// <summary>
        /// A new row with the key (file number, serial, duplicate); the duplicate is raised when the
        /// serial is in use already.
        /// </summary>
        public DataRow MakeDataRow(object[] key, DataLog dataLog)
        {
            // The table is made on first use, so a block can take rows before MakeDataSet was
            // called.
            if (DataTable == null)
                MakeDataSet();
            DataRow dr = DataTable.NewRow();
            // A null file number in the key falls back to this block's FileNumber.
            dr[0] = key[0] ?? FileNumber;
            long serial = Convert.ToInt64(key[1]);
            // No third key part, or a null one, starts the duplicate number at 0.
            int dup = key.Length > 2 && key[2] != null ? Convert.ToInt32(key[2]) : 0;
            // The duplicate number rises until the key is free: serial 7 with duplicates 0 and 1
            // already present ends as 2 and marks HasDuplicateSerials. The row is not added here,
            // so the caller must add it before the next call.
            while (DataTable.Rows.Find(new object[] { dr[0], serial, dup }) != null)
            {
                dup++;
                HasDuplicateSerials = true;
            }
            // Logged only when a duplicate number was supplied and had to change; a collision on a
            // key without one is not logged.
            if (dup > 0 && key.Length > 2 && key[2] != null && Convert.ToInt32(key[2]) != dup)
                dataLog?.AddItem(DataLogItemTypes.SerialChanged, new RawSerialDetail(serial, dup), null, serial.ToString());
            dr[1] = serial;
            dr[2] = dup;
            // The new row starts unselected.
            dr[3] = 0;
            return dr;
        }

        /// <summary>The values of a row, ready for the input window.</summary>
        public InputRecordInfo DataRowToInputRecordInfo(DataRow dr, int indexBase1, DataLog dataLog, bool newRecord)
        {
            // One EntryValue per table column, fixed columns included, so value indexes match data
            // column indexes.
            InputRecordInfo iri = new InputRecordInfo
            {
                DataRow = dr,
                IndexBase1Start = indexBase1,
                NewRecord = newRecord,
                Rsd = new RawSerialDetail(GetCell.GetLongFromDR(dr[1]), GetCell.GetIntFromDR(dr[2])),
                IeiDataValues = new InputRecordInfo.EntryValue[dr.Table.Columns.Count]
            };
            for (int col = 0; col < iri.IeiDataValues.Length; col++)
            {
                // DBNull becomes null; start and current begin equal so later edits can be
                // compared with the start value.
                object o = dr[col] == DBNull.Value ? null : dr[col];
                iri.IeiDataValues[col] = new InputRecordInfo.EntryValue { ievStart = o, ievCurrent = o };
            }
            return iri;
        }

        /// <summary>
        /// Fills sfdOut.DtInUse with the chosen records as text: the serial, then one column per
        /// entry with data (headed by its CSV header or name).
        /// </summary>
        public void OutputCSVData(DataSelected dsSelected, bool wanBlankFields, SpreadFileDetails sfdOut)
        {
            // Needs DataTable and ColumnsInData from MakeDataSet; the output table has only string
            // columns.
            DataTable dt = new DataTable(DataTable.TableName);
            string serialName = string.IsNullOrWhiteSpace(PdpForData?.SerialCSVHeader) ? AllTexts.CON_Serial_Name : PdpForData.SerialCSVHeader;
            dt.Columns.Add(serialName, typeof(string));
            List<int> cols = new List<int>();
            List<Entry> entries = new List<Entry>();
            for (int i = 0; i < ColumnsInData.Length; i++)
            {
                if (ColumnsInData[i] <= 0) continue;
                Entry e = EntryCollection[i];
                string name = string.IsNullOrWhiteSpace(e.CSVHeader) ? e.Name : e.CSVHeader;
                // When a CSV header clashes with an existing column the entry name is used
                // instead.
                if (dt.Columns.Contains(name)) name = e.Name;
                dt.Columns.Add(name, typeof(string));
                cols.Add(ColumnsInData[i]);
                entries.Add(e);
            }
            foreach (DataRow dr in DataTable.Rows)
            {
                if (dr.RowState == DataRowState.Deleted) continue;
                // Selected keeps rows whose flag is non-zero, Unselected those with 0; other
                // choices keep every row.
                if (dsSelected == DataSelected.Selected && GetCell.GetIntFromDR(dr[3]) == 0) continue;
                if (dsSelected == DataSelected.Unselected && GetCell.GetIntFromDR(dr[3]) != 0) continue;
                DataRow drOut = dt.NewRow();
                drOut[0] = dr[1].ToString();
                for (int c = 0; c < cols.Count; c++)
                {
                    string s = DataConvert.DataToText(dr[cols[c]], entries[c]);
                    // An empty text becomes DBNull unless blank fields are wanted, so blank cells
                    // can be told from empty strings.
                    drOut[c + 1] = (s.Length == 0 && !wanBlankFields) ? (object)DBNull.Value : s;
                }
                dt.Rows.Add(drOut);
            }
            sfdOut.DtInUse = dt;
            // The set is made when missing and the table is added only when no table of that name
            // is in it.
            if (sfdOut.DsSpread == null)
                sfdOut.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            if (!sfdOut.DsSpread.Tables.Contains(dt.TableName))
                sfdOut.DsSpread.Tables.Add(dt);
        }

        /// <summary>
        /// Fills sfdOut.DtInUse with the text answers (serial plus the named or all text entries).
        /// </summary>
        public void VerbatimMakeData(DataSelected dsSelected, List<string> listNames, SpreadFileDetails sfdOut)
        {
            // Collects the open text answers: string columns of entries without a response list.
            DataTable dt = new DataTable(AllTexts.CON_File_Verbatim);
            dt.Columns.Add(AllTexts.CON_Serial_Name, typeof(string));
            List<int> cols = new List<int>();
            for (int i = 0; i < ColumnsInData.Length; i++)
            {
                Entry e = EntryCollection[i];
                if (ColumnsInData[i] <= 0 || DataTable.Columns[ColumnsInData[i]].DataType != typeof(string) || e.HasResponseFromList)
                    continue;
                // A null list takes every such entry; otherwise only the named ones.
                if (listNames != null && !listNames.Contains(e.Name))
                    continue;
                dt.Columns.Add(e.Name, typeof(string));
                cols.Add(ColumnsInData[i]);
            }
            foreach (DataRow dr in DataTable.Rows)
            {
                if (dr.RowState == DataRowState.Deleted) continue;
                // Only the Selected choice narrows the rows here.
                if (dsSelected == DataSelected.Selected && GetCell.GetIntFromDR(dr[3]) == 0) continue;
                DataRow drOut = dt.NewRow();
                drOut[0] = dr[1].ToString();
                for (int c = 0; c < cols.Count; c++)
                    drOut[c + 1] = dr[cols[c]];
                dt.Rows.Add(drOut);
            }
            sfdOut.DtInUse = dt;
        }

        /// <summary>
        /// Stamps the session's system entries (ZZZ…) that exist in the data: none are kept by
        /// this build, so nothing changes.
        /// </summary>
        public void SetSessionZZZ()
        {
        }

        /// <summary>Counts answers per entry into dracArray (texts too for VariablesOrQuestions).</summary>
        public void CountDataResponses(DataCountType dct)
        {
            // Rebuilt on every call, so counts never carry over from an earlier count.
            dracArray = new DataRecordAnswerCount[ColumnsInData.Length];
            for (int i = 0; i < ColumnsInData.Length; i++)
            {
                int col = ColumnsInData[i];
                if (col <= 0) continue;
                Entry e = EntryCollection[i];
                DataRecordAnswerCount drac = dracArray[i] = new DataRecordAnswerCount();
                foreach (DataRow dr in DataTable.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) continue;
                    object o = dr[col];
                    string s = o == DBNull.Value ? "" : o.ToString();
                    // Blank or whitespace-only cells count as empty and nothing more.
                    if (string.IsNullOrWhiteSpace(s)) { drac.Empty++; continue; }
                    drac.AnyValidValue++;
                    // For list entries each code of a multi-code answer is counted once; for other
                    // entries texts are kept only when the cell holds a string and the count type
                    // is VariablesOrQuestions.
                    if (e.HasResponseFromList)
                    {
                        foreach (int code in DataConvert.GetMultiIntFromDataQuick(s))
                        {
                            // TryGetValue leaves n at 0 for a code not yet seen, so the first
                            // sighting stores 1.
                            drac.ResponseCounts.TryGetValue(code, out long n);
                            drac.ResponseCounts[code] = n + 1;
                        }
                    }
                    else if (o is string && dct == DataCountType.VariablesOrQuestions)
                        drac.AddText(s.Trim());
                }
            }
        }

        /// <summary>
        /// Checks a proposed value for the entry of drqc by the edit checks asked for (drqc.Dec,
        /// else DataEditChecks): it must convert to the column type, list codes must be in the
        /// list (not refused, allocated, single-only alone, one code for single answers), values in
        /// the valid range, empty or filtered as asked. A fault is logged to drqc.DataLog and
        /// counted; with Clean the value is cleared instead of kept.
        /// </summary>
        public void CheckQuestion(DataRecordQuestionCheck drqc, ref object proposedValue, ref DataLogItemTypes status)
        {
            Entry e = drqc.Entry;
            if (e == null)
                return;
            // Checks named on the request override the block's own DataEditChecks.
            DataEditChecks dec = drqc.Dec != DataEditChecks.None ? drqc.Dec : DataEditChecks;
            // The value is checked in its text form, trimmed; null and DBNull give an empty text.
            string s = proposedValue == null || proposedValue == DBNull.Value ? "" : DataConvert.DataToText(proposedValue, e).Trim();
            DataLogItemTypes fault = DataLogItemTypes.None;
            DataLogItemTypes filtered = DataLogItemTypes.None;
            // The filter test runs only when a row is present, since filters read other cells of
            // the record.
            bool isFiltered = drqc.DataRow != null && IsFiltered(drqc, ref filtered);
            QueVarEntry qve = e as QueVarEntry;
            if (s.Length == 0)
            {
                proposedValue = DBNull.Value;
                // A blank is a fault only if Empty is asked, the record is not filtered out, the
                // entry is a QueVarEntry that disallows blanks, is not ZZZ and has an answer in
                // the data; other entry types count as blank-allowed.
                if ((dec & DataEditChecks.Empty) != 0 && !isFiltered && !(qve?.BlankAllowed ?? true) && !e.IsZZZ && e.HasAnswerInData)
                {
                    Empty++;
                    fault = DataLogItemTypes.NoItem;
                }
            }
            else
            {
                // A text that does not convert is an OutofRange fault and proposedValue keeps its
                // input form.
                object converted = DataConvert.TextToData(s, e);
                if (converted == null)
                    fault = DataLogItemTypes.OutofRange;
                else
                    proposedValue = converted;
                // A non-empty answer in a record a base filter excludes is a fault when
                // ResponseFiltered is asked.
                if (isFiltered && (dec & DataEditChecks.ResponseFiltered) != 0)
                {
                    ResponseFiltered++;
                    fault = DataLogItemTypes.Filtered;
                }
                // Only the first fault is reported, so codes are checked only when conversion and
                // filtering passed.
                if (fault == DataLogItemTypes.None && e.HasResponseFromList && qve?.ResponseList != null)
                    fault = CheckCodes(qve, DataConvert.GetMultiIntFromDataQuick(s), dec);
                if (fault == DataLogItemTypes.None && converted != null && !(converted is string) && e is QuestionEntry qe
                    && (dec & DataEditChecks.ValueOutOfRange) != 0)
                {
                    // Dates are compared as YYYYMMDD numbers, so valid-range bounds for date
                    // entries take that form too.
                    double v = ToDouble(converted is DateTime dtv ? DataConvertDT.DateTimeToYYYYMMDD(dtv) : converted);
                    // Bounds are parsed with the invariant culture; an empty or unparsable bound
                    // is simply not applied.
                    if (double.TryParse(qe.ValidRangeLow, NumberStyles.Float, CultureInfo.InvariantCulture, out double low) && v < low
                        || double.TryParse(qe.ValidRangeHigh, NumberStyles.Float, CultureInfo.InvariantCulture, out double high) && v > high)
                    {
                        ValueOutOfRange++;
                        fault = DataLogItemTypes.OutofRange;
                    }
                }
            }
            // Without a fault status is left as the caller set it.
            if (fault == DataLogItemTypes.None)
                return;
            status = fault;
            drqc.DataLog?.AddItem(fault, drqc.RawSerialDetail, e, s);
            // With Clean the faulty value is cleared and the block marked changed instead of
            // keeping the value.
            if ((dec & DataEditChecks.Clean) != 0)
            {
                proposedValue = DBNull.Value;
                HasBeenChanged = true;
            }
        }

        /// <summary>
        /// Returns the first fault in a fixed order: several codes on a single answer, then per
        /// code unknown, single-only alongside others, refused, and unallocated (blank response
        /// text).
        /// </summary>
        DataLogItemTypes CheckCodes(QueVarEntry qve, int[] codes, DataEditChecks dec)
        {
            // This test runs whatever checks are asked.
            if (codes.Length > 1 && qve.AnswerType == AnswerType.Single)
            {
                ResponseMulti++;
                return DataLogItemTypes.OutofRange;
            }
            foreach (int code in codes)
            {
                int index = qve.ResponseList.FindIndexOfNumber(code);
                if (index < 0)
                {
                    // Unknown codes are passed over when neither range nor invalid checks are
                    // asked.
                    if ((dec & (DataEditChecks.ResponseOutOfRange | DataEditChecks.ResponseInvalid)) == 0)
                        continue;
                    // With highest response 5, code 7 counts as out of range while a missing 3
                    // counts as invalid.
                    if (code > qve.ResponseList.HighestResponseNumber) ResponseOutOfRange++;
                    else ResponseInvalid++;
                    return DataLogItemTypes.OutofRange;
                }
                Response r = qve.ResponseList[index];
                if (r.SingleOnly && codes.Length > 1 && (dec & DataEditChecks.ResponseSingleOnly) != 0)
                {
                    ResponseSingleOnly++;
                    return DataLogItemTypes.OutofRange;
                }
                if (r.RefuseInput && (dec & DataEditChecks.ResponseRefused) != 0)
                {
                    ResponseRefused++;
                    return DataLogItemTypes.OutofRange;
                }
                if (string.IsNullOrWhiteSpace(r.Text) && (dec & DataEditChecks.ResponseUnallocated) != 0)
                {
                    ResponseUnallocated++;
                    return DataLogItemTypes.OutofRange;
                }
            }
            return DataLogItemTypes.None;
        }

        /// <summary>
        /// Checks every entry of the record of drqc; faulty cells get a column error (and are
        /// cleared with Clean). Faulty counts the records with a fault.
        /// </summary>
        public void CheckSerialRaw(DataRecordQuestionCheck drqc)
        {
            if (drqc.DataRow == null || ColumnsInData == null) return;
            bool faulty = false;
            // drqc is reused for every column, so the asked entry is saved here and restored
            // afterwards.
            Entry entryAsked = drqc.Entry;
            for (int i = 0; i < ColumnsInData.Length; i++)
            {
                int col = ColumnsInData[i];
                if (col <= 0) continue;
                drqc.Entry = EntryCollection[i];
                object value = drqc.DataRow[col];
                // A text the open could not convert is checked as it was in the file.
                if (value == DBNull.Value)
                    value = dlOpenScanLog.Items.Find(x => x.EntryName == drqc.Entry.Name && x.RawSerialDetail?.ToString() == drqc.RawSerialDetail?.ToString())?.Text ?? value;
                // Each entry starts from None, so a fault is seen only if CheckQuestion sets one.
                DataLogItemTypes status = DataLogItemTypes.None;
                CheckQuestion(drqc, ref value, ref status);
                if (status == DataLogItemTypes.None) continue;
                faulty = true;
                // The error text on the cell is the fault's name.
                drqc.DataRow.SetColumnError(col, status.ToString());
                // The cell is written only when Clean cleared the value and the cell was not
                // already empty.
                if (value == DBNull.Value && drqc.DataRow[col] != DBNull.Value)
                    drqc.DataRow[col] = DBNull.Value;
            }
            drqc.Entry = entryAsked;
            // Faulty counts records, not cells: a record with three faulty cells adds 1.
            if (faulty)
                Faulty++;
        }

        /// <summary>Prepares a check of all records.</summary>
        public void CheckDataPrepare(bool onlySelected, bool cleaning, DataEditChecks dec, DataLog dataLog)
        {
            // The flag is set here so CheckDataBackground skips unselected rows only when asked.
            checkSelectedOnly = onlySelected;
            DataEditChecks = dec;
            // Counters and row errors reset before the new check; Clean is added after setting the
            // checks so it is not lost.
            ClearChecks();
            if (cleaning)
                DataEditChecks |= DataEditChecks.Clean;
            // With no log given, a new one named after the data is made.
            dlLog = dataLog ?? new DataLog(AllTexts.INF_Log_Inspect, DataName ?? "", 10000L);
        }

        /// <summary>
        /// False until CheckDataPrepare runs, so every row is checked by default.
        /// </summary>
        bool checkSelectedOnly;

        /// <summary>Checks all (or the selected) records, as prepared by CheckDataPrepare.</summary>
        public void CheckDataBackground()
        {
            if (DataTable == null) return;
            foreach (DataRow dr in DataTable.Rows)
            {
                if (dr.RowState == DataRowState.Deleted || checkSelectedOnly && GetCell.GetIntFromDR(dr[3]) == 0) continue;
                // A fresh request per row with no entry; CheckSerialRaw sets the entry for each
                // column.
                DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(DataEditChecks, null,
                    new RawSerialDetail(GetCell.GetLongFromDR(dr[1]), GetCell.GetIntFromDR(dr[2])), dr, dlLog);
                CheckSerialRaw(drqc);
            }
        }

        /// <summary>
        /// True when the record passes the test definitions ('.' and binds before '+' or); found
        /// is set when a test refers to an entry missing from the data.
        /// </summary>
        public bool IsDefinitionTrue(DataRecordQuestionCheck drqc, string strAdd, DefTestCollection dtc, ref bool found, ref DataLogItemTypes dlit)
        {
            // No tests or no row counts as passing.
            if (dtc == null || dtc.Count == 0 || drqc.DataRow == null)
                return true;
            bool missing = false;
            bool result = Evaluate(dtc, drqc.DataRow, ref missing, 0);
            // found is only ever set, never cleared, so the caller starts it false.
            if (missing)
            {
                found = true;
                dlit = DataLogItemTypes.ContextErrorFormatted;
            }
            return result;
        }

        /// <summary>
        /// True when a base filter of the entry of drqc is not met by the record.
        /// </summary>
        public bool IsFiltered(DataRecordQuestionCheck drqc, ref DataLogItemTypes dlit)
        {
            // Only QueVarEntry entries with filters applied can be filtered out.
            if (!(drqc.Entry is QueVarEntry qve) || !qve.HasFiltersApplied || drqc.DataRow == null)
                return false;
            foreach (BaseFilter bf in qve.FiltersApplied.BaseList)
            {
                // Base names that do not resolve to a filter entry are skipped.
                if (!(PdpForData.FindEntry(bf.BaseName) is FilterEntry fe))
                    continue;
                bool missing = false;
                bool passes = Evaluate(fe.dtc, drqc.DataRow, ref missing, 0);
                // These filter types require the filter to be false, so the result is inverted.
                if (bf.FilterType == FilterTypes.NotFilter || bf.FilterType == FilterTypes.IsNot
                    || bf.FilterType == FilterTypes.QuestionFalse || bf.FilterType == FilterTypes.NotQuestion)
                    passes = !passes;
                // The first failing filter stops the loop and marks the record Filtered.
                if (!passes)
                {
                    dlit = DataLogItemTypes.Filtered;
                    return true;
                }
            }
            return false;
        }

        bool Evaluate(DefTestCollection dtc, DataRow dr, ref bool missing, int depth)
        {
            // Empty tests pass; past depth 20 recursion through nested filter entries stops and
            // counts as true.
            if (dtc == null || dtc.Count == 0 || depth > 20)
                return true;
            // The tests form a sum of products: term ANDs the tests since the last Or and any
            // collects finished terms, so "A . B + C" gives (A and B) or C.
            bool any = false, term = true;
            foreach (DefTest dt in dtc)
            {
                if (dt.TestType == DefTestTypes.Or)
                {
                    any |= term;
                    term = true;
                }
                else if (dt.TestType != DefTestTypes.And && dt.TestType != DefTestTypes.DefTestStartNewSet)
                    term &= TestOne(dt, dr, ref missing, depth);
            }
            // The last term joins the others here, because it is not followed by an Or.
            return any | term;
        }

        /// <summary>
        /// A filter entry yields its own bool result; an unknown name or one without a column
        /// yields DBNull and sets missing.
        /// </summary>
        object ValueOf(string name, DataRow dr, ref bool missing, int depth, out Entry entry)
        {
            entry = PdpForData.FindEntry(name);
            if (entry is FilterEntry fe)
                return Evaluate(fe.dtc, dr, ref missing, depth + 1);
            if (entry == null || !DataTable.Columns.Contains(entry.Name))
            {
                missing = true;
                return DBNull.Value;
            }
            return dr[entry.Name];
        }

        bool TestOne(DefTest dt, DataRow dr, ref bool missing, int depth)
        {
            // A fixed-state test returns its stored state whatever the record holds.
            if (dt.TestType == DefTestTypes.LState)
                return dt.StateTrue;
            // Tests that name no entry pass.
            if (!(dt is DefTestEntry dte))
                return true;
            object o = ValueOf(dte.EntryName, dr, ref missing, depth, out Entry entry);
            bool result;
            // A filter's result is used directly, inverted for the blank test.
            if (o is bool filterTrue)
                result = dt.TestType == DefTestTypes.DEFAULT_TEST_BLANK ? !filterTrue : filterTrue;
            else
            {
                // Null, DBNull and whitespace-only values all count as blank.
                bool blank = o == null || o == DBNull.Value || o.ToString().Trim().Length == 0;
                int[] codes = entry != null && entry.HasResponseFromList && !blank ? DataConvert.GetMultiIntFromDataQuick(o.ToString()) : new int[0];
                double value = blank ? double.NaN : entry != null && entry.HasResponseFromList ? (codes.Length > 0 ? codes[0] : double.NaN)
                    : o is DateTime dtv ? DataConvertDT.DateTimeToYYYYMMDD(dtv) : ToDouble(o);
                switch (dt)
                {
                    case DefTestValueCompare dtvc:
                        object o2 = ValueOf(dtvc.CompareEntryName, dr, ref missing, depth, out _);
                        double other = o2 == DBNull.Value ? double.NaN : ToDouble(o2);
                        // TestValueNotGreaterThan tests value > other and TestValueNotLessThan
                        // value < other; others test equality. A NaN on either side makes the
                        // result false before any negation.
                        result = dt.TestType == DefTestTypes.TestValueNotGreaterThan ? value > other
                            : dt.TestType == DefTestTypes.TestValueNotLessThan ? value < other : value == other;
                        break;
                    case DefTestCharacter dtc:
                        // The text match ignores case and surrounding spaces, and a blank value
                        // never matches.
                        result = !blank && string.Compare(o.ToString().Trim(), (dtc.TestString ?? "").Trim(), true) == 0;
                        break;
                    case DefTestValue dtvv:
                        bool Match(double v)
                        {
                            switch (dt.TestType)
                            {
                                case DefTestTypes.DEFAULT_TEST_VALUE_LESS: return v < dtvv.TestValueFloat;
                                case DefTestTypes.DEFAULT_TEST_VALUE_MORE: return v > dtvv.TestValueFloat;
                                case DefTestTypes.DEFAULT_TEST_VALUE_RANGE: return v >= dtvv.TestValueFloat && v <= dtvv.TestValueHighFloat;
                                default: return v == dtvv.TestValueFloat;
                            }
                        }
                        result = false;
                        // A multi-code answer matches if any code does: codes 2 and 5 against
                        // "more than 4" match through 5.
                        if (codes.Length > 0)
                            foreach (int code in codes) result |= Match(code);
                        else if (!blank)
                            result = Match(value);
                        break;
                    default:
                        switch (dt.TestType)
                        {
                            case DefTestTypes.DEFAULT_TEST_BLANK: result = blank; break;
                            case DefTestTypes.DEFAULT_TEST_SINGLE: result = codes.Length == 1; break;
                            case DefTestTypes.DEFAULT_TEST_MULTI: result = codes.Length > 1; break;
                            // True when any code is not in the response list.
                            case DefTestTypes.DEFAULT_TEST_UNDEFINED:
                                result = false;
                                if (entry is QueVarEntry qve && qve.ResponseList != null)
                                    foreach (int code in codes) result |= qve.ResponseList.FindIndexOfNumber(code) < 0;
                                break;
                            default: result = !blank; break;
                        }
                        break;
                }
            }
            // NegativeTest inverts the final result, blank and missing cases included.
            return dte.NegativeTest ? !result : result;
        }

        static double ToDouble(object o)
        {
            // Invariant culture; values that cannot convert, DBNull among them, give NaN, which
            // fails every comparison.
            try { return Convert.ToDouble(o, CultureInfo.InvariantCulture); }
            catch (Exception) { return double.NaN; }
        }
    }
}
