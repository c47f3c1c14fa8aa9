using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// What WpfInputMain does with its record, apart from the window (no WPF type): the entries asked
    /// and their values; in data input (Iwo.UsingDataInput) a new record for each interview, answers
    /// checked, filtered entries passed over and the data file written at the end of the interview.
    /// </summary>
    public class InputInterview
    {
        private readonly StartUpInputDetails sdi;
        /// <summary>The entries asked (base 0 indexes), in project order.</summary>
        public readonly List<int> EntriesAsked = new List<int>();

        /// <summary>
        /// On an update the records of the chosen data file are read first, so that the new ones are
        /// added to them; a file that cannot be read throws.
        /// </summary>
        public InputInterview(StartUpInputDetails sdiIn)
        {
            sdi = sdiIn;
            for (int i = 0; i < sdi.Pdp.Entries.Count; i++)
            {
                Entry en = sdi.Pdp.Entries[i];
                // A variable defined by tests (valued at EndRecord) or by arithmetic (left to the CL engine) is not asked.
                if (!en.IsQuestionOrVariable || en is VariableEntry ve && (ve.dac?.Count > 0 || TestsOf(ve).Any()))
                    continue;
                if (sdi.Iwo != null && sdi.Iwo.SelectedOnly && sdi.Iwo.EcToTest != null && !sdi.Iwo.EcToTest.Contains(en))
                    continue;
                EntriesAsked.Add(i);
            }
            // The data file chosen belongs to an update alone: a test, on the same project's input
            // options after an update, writes its own file.
            if (sdi.Iwo.Ifo.IsTestMode)
                sdi.Iwo.Ifo.StrDataFileName = null;
            string strFile = sdi.Iwo.Ifo.StrDataFileName;
            if (sdi.Iwo.UsingDataInput && File.Exists(strFile))
            {
                EntryLog el = new EntryLog(AllTexts.INF_Log_Load, strFile);
                if (!CodeReadData.ReadDataFile(true, false, new ProjectDistinct { Pdp = sdi.Pdp, ppiList = sdi.PpiList }, strFile, false, el, out DataFileData dfd))
                    throw new IOException(string.Join(Environment.NewLine, el.Lines));
                sdi.Drb = dfd.drb;
            }
        }

        /// <summary>
        /// Starts an interview: a new row of the data with the next serial, made into the current
        /// record as FormDataView.DataNewRecordInput does.
        /// </summary>
        public void StartRecord()
        {
            long serial = 1;
            foreach (DataRow dr in sdi.Drb.DataTable.Rows)
                serial = Math.Max(serial, GetCell.GetLongFromDR(dr[1]) + 1);
            DataRow drNew = sdi.Drb.MakeDataRow(new object[] { sdi.Drb.FileNumber, serial, 0 }, sdi.Drb.dlLog);
            drNew[4] = sdi.IriAll.Count;
            sdi.Iwi.Pdp = sdi.Drb.PdpForData;
            sdi.Iwi.SerialCurrent = serial;
            sdi.Iwi.IriCurrent = sdi.Drb.DataRowToInputRecordInfo(drNew, 0, sdi.Drb.dlLog, true);
            sdi.Iwi.IriCurrent.DtStartSerial = DateTime.Now;
            sdi.IriAll.Add(sdi.Iwi.IriCurrent);
        }

        /// <summary>The record's value of the entry, null when the record has no place for it.</summary>
        public InputRecordInfo.EntryValue GetValue(int indexEntry)
        {
            InputRecordInfo iri = sdi.Iwi?.IriCurrent;
            int[] cols = sdi.Drb?.ColumnsInData;
            if (iri?.IeiDataValues == null || cols == null || indexEntry >= cols.Length)
                return null;
            int col = cols[indexEntry];
            if (col < 0 || col >= iri.IeiDataValues.Length)
                return null;
            return iri.IeiDataValues[col] ?? (iri.IeiDataValues[col] = new InputRecordInfo.EntryValue());
        }

        /// <summary>
        /// The position in EntriesAsked after (step 1) or before (step -1) position, passing over in
        /// data input the entries whose filter the record does not pass; -1 or Count at either end.
        /// </summary>
        public int NextAsked(int position, int step)
        {
            DataLogItemTypes dlit = DataLogItemTypes.None;
            do
                position += step;
            while (position >= 0 && position < EntriesAsked.Count && sdi.Iwo.UsingDataInput
                && sdi.Drb.IsFiltered(new DataRecordQuestionCheck(sdi.Dec, sdi.Pdp.Entries[EntriesAsked[position]], null, sdi.Iwi.IriCurrent.DataRow, null), ref dlit));
            return position;
        }

        /// <summary>
        /// The position the window starts at: the entry it was opened on (IndexBase1AtStart, when it
        /// continues from there) if that is asked, else the first NextAsked gives; Count when none is.
        /// </summary>
        public int FirstAsked()
        {
            int start = sdi.Imiu == InputModeInUse.ContinueFromHere ? EntriesAsked.IndexOf(sdi.IndexBase1AtStart - 1) : -1;
            return start >= 0 ? start : NextAsked(-1, 1);
        }

        /// <summary>
        /// Keeps the answer to the entry and returns "", or the fault that refuses it: in data input
        /// the answer is checked by the entry's own rules and the edit checks Dec, and goes into the
        /// record's row too.
        /// </summary>
        public string KeepAnswer(int indexEntry, string strAnswer)
        {
            InputRecordInfo.EntryValue ev = GetValue(indexEntry);
            if (ev == null)
                return "";
            object value = strAnswer.Length == 0 ? null : strAnswer;
            if (sdi.Iwo.UsingDataInput)
            {
                Entry en = sdi.Pdp.Entries[indexEntry];
                DataLogItemTypes status = ((QueVarEntry)en).IsValidValue(strAnswer);
                if (status == DataLogItemTypes.Okay)
                {
                    status = DataLogItemTypes.None;
                    sdi.Drb.CheckQuestion(new DataRecordQuestionCheck(sdi.Dec, en, sdi.Iwi.IriCurrent.Rsd, sdi.Iwi.IriCurrent.DataRow, null), ref value, ref status);
                }
                if (status != DataLogItemTypes.None)
                    return DataLogItem.GetRealError(status);
                sdi.Iwi.IriCurrent.DataRow[sdi.Drb.ColumnsInData[indexEntry]] = value;
                ev.ievCurrent = value == DBNull.Value ? null : value;
                return "";
            }
            string strOld = ev.ievCurrent == null ? "" : ev.ievCurrent.ToString();
            if (strOld == strAnswer)
                return "";
            ev.ievCurrent = value;
            sdi.ChangedData = true;
            return "";
        }

        /// <summary>The responses of the variable defined by tests.</summary>
        private static IEnumerable<VariableResponse> TestsOf(VariableEntry ve)
        {
            return ve.ResponseList == null ? Enumerable.Empty<VariableResponse>() : ve.ResponseList.OfType<VariableResponse>().Where(vr => vr.dtc?.Count > 0);
        }

        /// <summary>
        /// Ends the interview: gives each variable defined by tests the response(s) whose definition
        /// the record passes, adds the record and writes the data file, the chosen one on an update
        /// (in the project's layout when fixed-format), else the one named from the input's start-up
        /// details, made as a new CSV the first time. ChangedData is set when written.
        /// </summary>
        public void EndRecord()
        {
            DataRow dr = sdi.Iwi.IriCurrent.DataRow;
            for (int i = 0; i < sdi.Drb.ColumnsInData.Length; i++)
            {
                if (sdi.Drb.ColumnsInData[i] <= 0 || !(sdi.Pdp.Entries[i] is VariableEntry ve) || !TestsOf(ve).Any())
                    continue;
                bool found = false;
                DataLogItemTypes dlit = DataLogItemTypes.None;
                int[] codes = TestsOf(ve).Where(vr => sdi.Drb.IsDefinitionTrue(new DataRecordQuestionCheck(dr, null), "", vr.dtc, ref found, ref dlit)).Select(vr => vr.ResponseNumber).ToArray();
                if (ve.AnswerType == AnswerType.Single)
                    codes = codes.Take(1).ToArray();
                dr[sdi.Drb.ColumnsInData[i]] = codes.Length == 0 ? (object)DBNull.Value : DataConvert.PutMultiToData(codes);
            }
            sdi.Drb.DataTable.Rows.Add(dr);
            if (sdi.Drb.sfd != null)
            {
                sdi.Drb.OutputCSVData(DataSelected.All, false, sdi.Drb.sfd);
                sdi.ChangedData |= HandleSpread.SaveDataToCSV(sdi.Drb.sfd, CSVSaveType.NewCSVData) >= 0;
            }
            else if (string.IsNullOrEmpty(sdi.Iwo.Ifo.StrDataFileName))
            {
                InputTools.CreateNewDataFileFTP(sdi);
                sdi.ChangedData |= sdi.Drb.sfd != null;
            }
            else if (sdi.Iwo.Ifo.Idft == InputDataFileType.FixedByte || sdi.Iwo.Ifo.Idft == InputDataFileType.FixedChar)
            {
                // Written back in the project's layout, as the plain Triple-S export writes its .asc.
                RawDataDetails rdd = new RawDataDetails(sdi.Pdp);
                DataLog dl = new DataLog(AllTexts.INF_Log_Save, sdi.Iwo.Ifo.StrDataFileName, 10000);
                if (rdd.RawDataOpenWrite(sdi.Iwo.Ifo.StrDataFileName, dl, false, out _))
                {
                    new HistoryFileLine(sdi.Iwo.Ifo.StrDataFileName, AllTexts.CON_Data_Save).HistoryFileAdd();
                    sdi.ChangedData |= OutputRaw.OutputRawData(sdi.Drb.DataTable, sdi.Drb.ColumnsInData, DataSelected.All, rdd, dl) > 0;
                }
            }
            else
                sdi.ChangedData |= InputTools.CreateNewDataFile(sdi, sdi.Iwo.Ifo.StrDataFileName) && sdi.Drb.sfd != null;
        }
    }
}
