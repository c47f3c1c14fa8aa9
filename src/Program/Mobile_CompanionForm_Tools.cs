/*
 * Supplies WinForms helpers for survey data: small status icons, an occurrence-count phrase, grid
 * columns typed to each entry's answer type, and routines that write, open, lock and archive raw
 * data files. The column builders each return a new column whose DataPropertyName is the entry
 * name, so the bound DataTable needs columns with those names. For raw files, OpenRawData fills a
 * RawFileDetails with encoding, stream, last-write time and size; LockRawData or LockRawFile later
 * compares that time with the file on disk before swapping in a stream that blocks other writers;
 * ArchiveRawData copies whatever stream is held. Failures in the open, lock and archive routines
 * are shown in message boxes rather than thrown.
 */
namespace VeldaTro.Britenix.Program
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using VeldaTro.Britenix.Portable.Library;
    using System.Data;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Holds 16 by 16 copies of the system information, warning and error icons, built once by the
    /// static constructor. Because the three assignments run in order inside one try, a failure
    /// leaves that field and every later one null, so users of these fields must allow for null.
    /// </summary>
    public class IconConstants
    {
        public static readonly Icon iconInformation;
        public static readonly Icon iconWarning;
        public static readonly Icon iconError;

        /// <summary>
        /// Each icon is drawn to a bitmap, scaled by the Bitmap constructor to 16 by 16, then
        /// wrapped as an Icon through a native icon handle from GetHicon.
        /// </summary>
        static IconConstants()
        {
            /*
             * Create resized icons to Color16x16
             */
            try
            {
                iconInformation = Icon.FromHandle(new Bitmap(SystemIcons.Information.ToBitmap(), 16, 16).GetHicon());
                iconWarning = Icon.FromHandle(new Bitmap(SystemIcons.Warning.ToBitmap(), 16, 16).GetHicon());
                iconError = Icon.FromHandle(new Bitmap(SystemIcons.Error.ToBitmap(), 16, 16).GetHicon());
            }
            catch
            {
                /* some standard icons may not be available */
            }
        }
    }

    public static class TextHandle
    {
        /// <summary>
        /// Widens to long so int and long counts share the same wording.
        /// </summary>
        public static string OccurrencesDot(int Times)
        { return OccurrencesDot((long)Times); }
        /// <summary>
        /// Builds a phrase that always ends in a full stop and a space. Zero and one use their own
        /// texts; any other value, negatives included, puts the number before the plural text, so 5
        /// gives "5" + INF_Occurrence_More + ". ".
        /// </summary>
        public static string OccurrencesDot(long Times)
        {
            if (Times == 0) return AllTexts.INF_Occurrence_Zero + ". ";
            if (Times == 1) return AllTexts.INF_Occurrence_One + ". ";
            return Times.ToString() + AllTexts.INF_Occurrence_More + ". ";
        }
    }

    /// <summary>
    /// Each builder sets AutoSizeMode None, so the column keeps its set Width until the user drags
    /// it, and FillWeight 1 has no effect unless the grid switches the column to fill mode.
    /// </summary>
    public static class GridViewLayout
    {
        /// <summary>
        /// Read-only long column for the serial number. MaxInputLength 18 allows up to
        /// 999,999,999,999,999,999, which always fits in a long.
        /// </summary>
        public static DataGridViewTextBoxColumn GetColumnSerial()
        {
            return new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
               ,
                DataPropertyName = AllTexts.CON_Serial_Show
               ,
                HeaderText = AllTexts.HDR_Data_Serial
               ,
                Width = 60
            ,
                MinimumWidth = 30
            ,
                MaxInputLength = 18
            ,
                ReadOnly = true
            ,
                SortMode = DataGridViewColumnSortMode.Automatic
               ,
                FillWeight = 1
               ,
                ValueType = typeof(long)
            };
        }

        /// <summary>
        /// Read-only int column bound to the duplicate-number field; 10 characters is the digit
        /// count of int.MaxValue.
        /// </summary>
        public static DataGridViewTextBoxColumn GetColumnWhich()
        {
            return new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
               ,
                DataPropertyName = AllTexts.CON_DataView_DuplicateNumber
               ,
                HeaderText = AllTexts.HDR_Data_DuplicateNumber
               ,
                Width = 40
            ,
                MinimumWidth = 20
            ,
                MaxInputLength = 10
            ,
                ReadOnly = true
            ,
                SortMode = DataGridViewColumnSortMode.Automatic
               ,
                FillWeight = 1
               ,
                ValueType = typeof(int)
            };
        }

        /// <summary>
        /// Read-only column for a filter flag. Being a text box column, the bool values show as
        /// text rather than check boxes; the tooltip carries the filter's name and text.
        /// </summary>
        public static DataGridViewTextBoxColumn GetColumnFilter(FilterEntry fe)
        {
            return new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None
               ,
                DataPropertyName = fe.Name
               ,
                HeaderText = fe.Name
               ,
                Width = 40
            ,
                MinimumWidth = 20
            ,
                Resizable = DataGridViewTriState.True
            ,
                ReadOnly = true
            ,
                SortMode = DataGridViewColumnSortMode.Automatic
               ,
                ToolTipText = fe.NameAndText
               ,
                FillWeight = 1
               ,
                ValueType = typeof(bool)
            };
        }

        /// <summary>
        /// Question columns are editable except for dates and times. The switch sets the type on
        /// both the column and its cell template, and sets input limits only for the integer kinds:
        /// 10 characters for int and 18 for long.
        /// </summary>
        public static DataGridViewTextBoxColumn GetColumnQuestion(QuestionEntry qe)
        {
            DataGridViewTextBoxColumn dgvc = new DataGridViewTextBoxColumn();
            dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgvc.DataPropertyName = qe.Name;
            dgvc.HeaderText = qe.Name;
            dgvc.Width = 50;
            dgvc.MinimumWidth = 20;
            dgvc.Resizable = DataGridViewTriState.True;
            dgvc.SortMode = DataGridViewColumnSortMode.Automatic;
            dgvc.ToolTipText = qe.NameAndText;
            dgvc.FillWeight = 1;

            switch (qe.AnswerType)
            {
                case AnswerType.INTEGER:
                    dgvc.ValueType = typeof(int);
                    dgvc.CellTemplate.ValueType = typeof(int);
                    dgvc.MaxInputLength = 10;
                    break;
                case AnswerType.STRING:
                    dgvc.ValueType = typeof(string);
                    dgvc.CellTemplate.ValueType = typeof(string);
                    break;
                case AnswerType.LONG:
                    dgvc.ValueType = typeof(long);
                    dgvc.CellTemplate.ValueType = typeof(long);
                    dgvc.MaxInputLength = 18;
                    break;
                case AnswerType.DATE:
                    dgvc.ValueType = typeof(DateTime);
                    // "d" and "T" are the standard short date and long time formats of the current
                    // culture; these columns are made read-only, so such values are shown but not
                    // typed in the grid.
                    dgvc.DefaultCellStyle.Format = "d";
                    dgvc.ReadOnly = true;
                    dgvc.CellTemplate.ValueType = typeof(DateTime);
                    break;
                case AnswerType.TIME:
                    dgvc.ValueType = typeof(DateTime);
                    dgvc.DefaultCellStyle.Format = "T";
                    dgvc.ReadOnly = true;
                    dgvc.CellTemplate.ValueType = typeof(DateTime);
                    break;
                case AnswerType.DOUBLE:
                    dgvc.ValueType = typeof(double);
                    // With DecimalPlaces 2 the format is "n2", so 1234.5 shows as 1,234.50 where
                    // the culture groups with commas; with 0 or fewer places no format is set and
                    // the default number text is used.
                    if (qe.DecimalPlaces > 0)
                    {
                        dgvc.DefaultCellStyle.Format = "n" + qe.DecimalPlaces.ToString();
                    }
                    dgvc.CellTemplate.ValueType = typeof(double);
                    break;
                // Alphabet and case ID answers are held as plain strings with no input length
                // limit.
                case AnswerType.ALPHABET:
                    dgvc.ValueType = typeof(string);
                    dgvc.CellTemplate.ValueType = typeof(string);
                    break;
                case AnswerType.CASEID:
                    dgvc.ValueType = typeof(string);
                    dgvc.CellTemplate.ValueType = typeof(string);
                    break;
                // An unhandled answer type only shows an error; the column is still returned, with
                // no value type set by this switch.
                default:
                    MessageBox.Show(AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
            return dgvc;
        }

        /// <summary>
        /// Variable columns are always read-only and only cover integer, string, case ID, long and
        /// double; any other answer type, dates and times included, reaches the default error but
        /// the column is still returned.
        /// </summary>
        public static DataGridViewTextBoxColumn GetColumnVariable(VariableEntry ve)
        {
            DataGridViewTextBoxColumn dgvc = new DataGridViewTextBoxColumn();
            dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dgvc.DataPropertyName = ve.Name;
            dgvc.HeaderText = ve.Name;
            dgvc.Width = 40;
            dgvc.MinimumWidth = 20;
            dgvc.Resizable = DataGridViewTriState.True;
            dgvc.SortMode = DataGridViewColumnSortMode.Automatic;
            dgvc.ReadOnly = true;
            dgvc.ToolTipText = ve.NameAndText;
            dgvc.FillWeight = 1;

            switch (ve.AnswerType)
            {
                case AnswerType.INTEGER:
                    dgvc.ValueType = typeof(int);
                    dgvc.CellTemplate.ValueType = typeof(int);
                    break;
                case AnswerType.STRING:
                case AnswerType.CASEID:
                    dgvc.ValueType = typeof(string);
                    dgvc.CellTemplate.ValueType = typeof(string);
                    break;
                case AnswerType.LONG:
                    dgvc.ValueType = typeof(long);
                    dgvc.CellTemplate.ValueType = typeof(long);
                    break;
                case AnswerType.DOUBLE:
                    dgvc.ValueType = typeof(double);
                    if (ve.DecimalPlaces > 0)
                    {
                        dgvc.DefaultCellStyle.Format = "n" + ve.DecimalPlaces.ToString();
                    }
                    dgvc.CellTemplate.ValueType = typeof(double);
                    break;
                default:
                    MessageBox.Show(AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
            return dgvc;
        }

    }

    public class RawDataTools
    {
        /// <summary>
        /// Writes the raw data through OutputRaw.OutputRawData and returns the count it reports.
        /// The output base name picks extra steps: a " Partial" ending asks whether to write fixed
        /// length; a " Sample" or "_Sample" ending collects sample flags, may rewrite the sample
        /// index, and for a dialler project using DialHand may also build and save a CSV upload.
        /// Returns 0 without writing anything if that project has no study name.
        /// </summary>
        public static long OutputRawDataPlus(ProjectSettings psMain, DataRecordBlock drb, DataSelected dsSelected, string strAdd, RawDataDetails rddOut, DataLog dlLog)
        {
            DataTable dt = drb.DataTable;
            int[] iPlaceInData = drb.ColumnsInData;

            string strFileNameOut = rddOut.FullFileName;
            string strFileNameOutBase = Path.GetFileNameWithoutExtension(strFileNameOut);

            // The check uses the name without its extension and is case-sensitive, so "Trading
            // Partial.asc" matches but "Trading partial.asc" does not.
            if (strFileNameOutBase.EndsWith(" Partial"))
            {
                /* prompt as to whether or not to write a fixed length layout file */
                if (MessageBox.Show(AllTexts.QUE_Raw_IsPartial, AllTexts.INF_Banner_Question,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                { rddOut.FixedLength = true; }
            }

            bool fIsSample = strFileNameOutBase.EndsWith(" Sample")
                    || strFileNameOutBase.EndsWith("_Sample");
            long[] iSampled = null;
            if (fIsSample)
            {
                // One slot per data row plus one; the array goes to OutputRawData and then to
                // WriteSampleIndex, and stays null when the file is not a sample.
                iSampled = new long[dt.Rows.Count + 1];
            }

            /* prepare a new file name for csv extract */
            string strFileNameCSV = "";
            // Outside this case strFileNameCSV stays empty, which later skips the whole upload
            // step.
            if (fIsSample && drb.PdpForData != null
                && drb.PdpForData.NeedsDialler && drb.PdpForData.SocketToUse == SocketCATI.DialHand)
            {
                string strStudyName = drb.PdpForData.strStudyName;
                if (string.IsNullOrWhiteSpace(strStudyName))
                {
                    MessageBox.Show(AllTexts.ERR_Study_Missing, AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                // A non-empty strAdd does two things: it names the CSV file and, further down,
                // limits the upload to rows whose selected flag is 99. With strAdd empty the file
                // is "<study>_Upload.csv" in the project directory and every row is written.
                if (!string.IsNullOrWhiteSpace(strAdd))
                {
                    strFileNameCSV = strAdd;
                }
                else
                {
                    strFileNameCSV = Path.Combine(drb.PdpForData.ProjectDirectory, strStudyName + "_Upload.csv");
                }
            }

            /* write the raw data file */
            long lRecordsWritten = OutputRaw.OutputRawData(dt, iPlaceInData, dsSelected, rddOut, dlLog, iSampled);

            if (fIsSample)
            {
                // Extract and Recode update the sample index without asking; for any other refresh
                // reason the user decides.
                bool fUpdateSampleIndex = (rddOut.drr == DataRefreshReason.Extract || rddOut.drr == DataRefreshReason.Recode);
                if (!fUpdateSampleIndex)
                {
                    if (MessageBox.Show(AllTexts.QUE_Raw_IsSample, AllTexts.INF_Banner_Question,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        fUpdateSampleIndex = true;
                    }
                }
                if (fUpdateSampleIndex)
                {
                    /* update the case.info file to flag which cases are in the sample */
                    HandleSampleIndex.WriteSampleIndex(psMain, drb, rddOut, iSampled);
                }

                // The upload is built only for Extract, even when a CSV name was prepared.
                if (rddOut.drr == DataRefreshReason.Extract && !string.IsNullOrWhiteSpace(strFileNameCSV))
                {
                    /* check for the standard columns */
                    List<IntString> lisSampleFields = new List<IntString> { new IntString(1, "RecordID") };
                    // Each IntString pairs a DataTable column index with its upload column name,
                    // and the list order becomes the CSV column order, starting with RecordID
                    // taken from column 1. The loop assumes Entries and iPlaceInData line up by
                    // index; a place of 0 or less means the entry has no data column and is
                    // skipped.
                    for (int i = 0; i < drb.PdpForData.Entries.Count; i++)
                    {
                        int j = iPlaceInData[i];
                        if (j > 0)
                        {
                            Entry entry = drb.PdpForData.Entries[i];
                            // Telnum and Telnum_1 both map to TelNum, compared without regard to
                            // case; if both are present, only the first one found is used.
                            if ((string.Compare(entry.Name, "Telnum", true) == 0)
                                || (string.Compare(entry.Name, "Telnum_1", true) == 0))
                            {
                                if (!lisSampleFields.Exists(f => f.StrText == "TelNum"))
                                {
                                    lisSampleFields.Add(new IntString(j, "TelNum"));
                                }
                            }
                            else if (string.Compare(entry.Name, "Telnum_2", true) == 0)
                            {
                                lisSampleFields.Add(new IntString(j, "SecondaryTelNum"));
                            }
                            else if (string.Compare(entry.Name, "Telnum_3", true) == 0)
                            {
                                lisSampleFields.Add(new IntString(j, "TertiaryTelNum"));
                            }
                            else
                            {
                                // Other entries join only when they are question entries marked
                                // UseForSample, under their own names.
                                QuestionEntry qe = entry as QuestionEntry;
                                if (qe != null && qe.UseForSample)
                                {
                                    lisSampleFields.Add(new IntString(j, entry.Name));
                                }
                            }
                        }
                    }
                    /* prepare a table that only has the right columns in it, and only the right rows */
                    drb.DtModified = new DataTable("Upload");
                    // Each upload column takes its data type from the source column, so values
                    // copy over without conversion.
                    foreach (IntString isField in lisSampleFields)
                    {
                        drb.DtModified.Columns.Add(isField.StrText).DataType = drb.DataTable.Columns[isField.Value].DataType;
                    }
                    // Rows are kept either because no strAdd was given or because the selected-row
                    // field holds 99.
                    foreach (DataRow dr in drb.DataTable.Rows)
                    {
                        if (string.IsNullOrWhiteSpace(strAdd) || ((int)(dr[AllTexts.CON_DataView_SelectedRow]) == 99))
                        {
                            DataRow dr2 = drb.DtModified.NewRow();
                            for (int i = 0; i < lisSampleFields.Count; i++)
                            {
                                // Cell i of the new row comes from the source column recorded at
                                // position i of the field list.
                                dr2[i] = dr[lisSampleFields[i].Value];
                            }
                            drb.DtModified.Rows.Add(dr2);
                        }
                    }
                    /* prepare file write instructions */
                    EntryLog el = new EntryLog(AllTexts.INF_Log_Save, strFileNameCSV);
                    // drb.DtModified is replaced on each call and handed to the CSV writer, which
                    // is told not to write a UTF-8 byte order mark.
                    SpreadFileDetails sfd = new SpreadFileDetails(false)
                    {
                        StrFullFileName = strFileNameCSV
                        ,
                        ElLogSpread = el
                        ,
                        DtInUse = drb.DtModified
                    ,
                        OutputUTF8BOM = false
                    };
                    /* and call the method to output data to a CSV file */
                    if (HandleSpread.SaveDataToCSV(sfd, CSVSaveType.FilteredOnly) < 0)
                    {
                        // A negative result from SaveDataToCSV means the file could not be
                        // written; the log check still follows.
                        MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + sfd.StrFullFileName,
                            AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Errors in the log get an error text; otherwise the user sees the row count
                    // and file name.
                    if (el.ErrorsCount > 0)
                    {
                        MessageBox.Show(AllTexts.ERR_File_Create + Environment.NewLine + strFileNameCSV,
                                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(drb.DtModified.Rows.Count.ToString() + AllTexts.INF_File_RowsWritten + strFileNameCSV,
                                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            // The count from the raw write is returned whatever happened to the sample index or
            // CSV upload.
            return lRecordsWritten;
        }

        /// <summary>
        /// Loops until a stream is opened or the user cancels a retry prompt after an exception. On
        /// success it may change FullFileName's extension and sets Encoding, StreamRawData,
        /// WhenLastChanged and FileSize, and it returns true even for an empty file, flagging that
        /// through MessageEmpty.
        /// </summary>
        static public bool OpenRawData(ProjectDetailsPortable Pdp, RawFileDetails rfd, bool ForInputData)
        {
            do
            {
                try
                {
                    // Encoding.Default is the fallback; it is replaced only by a byte order mark,
                    // or by bytes that read as UTF-8 with allSmall left false.
                    rfd.Encoding = Encoding.Default; // As set by the operating system
                    // The whole file is read into memory only to find its encoding; the stream
                    // used for loading is opened separately below.
                    if (File.Exists(rfd.FullFileName))
                    {
                        Byte[] bytsInData = File.ReadAllBytes(rfd.FullFileName);

                        InputDataFileEncoding idfePresent = default(InputDataFileEncoding);
                        int iByteOrderLength = 0; /* how many bytes used at start to indicate encoding */
                        // A non-zero byte order length means a byte order mark was found, and the
                        // encoding it names is used.
                        Encoding encodingIndicated = CheckEncoding.CheckFileBOM(bytsInData, bytsInData.Length, out iByteOrderLength, out idfePresent);
                        if (iByteOrderLength > 0)
                        {
                            rfd.Encoding = encodingIndicated;
                        }
                        else
                        {
                            bool allSmall = false;
                            if (CheckEncoding.AreBytesUTF8(bytsInData, bytsInData.Length, out allSmall))
                            {
                                if (!allSmall)
                                {
                                    rfd.Encoding = Encoding.UTF8;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a missing file, an extension shorter than three characters counting
                        // the dot, such as "" or ".a", is replaced by ".cba" for binary projects
                        // or ".asc" otherwise; ".as" and ".asc" are kept.
                        string strExt = Path.GetExtension(rfd.FullFileName);
                        if (strExt == null || strExt.Length < 3)
                        {
                            if (Pdp.BinaryDataFormat)
                                rfd.FullFileName = Path.ChangeExtension(rfd.FullFileName, ".cba");
                            else
                                rfd.FullFileName = Path.ChangeExtension(rfd.FullFileName, ".asc");
                        }
                    }
                    // The open is recorded with the machine name and project path before the
                    // stream is opened, so it is logged even if opening then fails.
                    new HistoryFileLine(rfd.FullFileName, AllTexts.CON_Data_Open)
                    {
                        strExtra2 = Environment.MachineName
                        ,
                        strExtra3 = Pdp.FullPath
                    }.HistoryFileAdd();

                    /* open a filestream, so that is can be locked for CAPI editing */
                    if (rfd.FileName.EndsWith(" Partial.asc"))
                    {
                        /* allow writing of * Partial.asc file while data are read in */
                        rfd.StreamRawData = new FileStream(rfd.FullFileName, FileMode.OpenOrCreate,
                                        FileAccess.Read, FileShare.ReadWrite, 1);
                    }
                    else
                    {
                        rfd.StreamRawData = new FileStream(rfd.FullFileName, FileMode.OpenOrCreate,
                                        FileAccess.Read, FileShare.ReadWrite);
                    }
                    if (rfd.StreamRawData != null)
                    {
                        // This UTC time is what LockRawData later compares against to spot changes
                        // made by others since opening.
                        rfd.WhenLastChanged = File.GetLastWriteTimeUtc(rfd.FullFileName);
                        rfd.FileSize = rfd.StreamRawData.Length;
                        // Three bytes or fewer, such as a file holding only a UTF-8 byte order
                        // mark, counts as no data. A file opened for new input gets an information
                        // message, any other an error, but both return true.
                        if (rfd.FileSize <= 3)
                        {
                            if (ForInputData)
                            { /* being opened to load a CAPI new dataset from scratch */
                                MessageBox.Show(AllTexts.ERR_File_NoDataYet + Environment.NewLine + rfd.FullFileName,
                                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + rfd.FullFileName,
                                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            rfd.MessageEmpty = true;
                        }
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, from reading bytes to opening the stream, is shown and then
                    // leads to the retry prompt below.
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            while (MessageBox.Show(AllTexts.QUE_File_OpenRetry, AllTexts.INF_Banner_Question,
                    MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) == DialogResult.Retry);
            return false;
        }

        /// <summary>
        /// Returns false only when there is no file to lock or the user asks for a reload. In every
        /// other case it returns true, even when the lock fails; a failure sets HasFailedToLock so
        /// later calls pass straight through without prompts, and the user is told that saving is
        /// not possible.
        /// </summary>
        static public bool LockRawData(RawFileDetails rfd, out bool ReloadRequested)
        {
            ReloadRequested = false;
            if (rfd == null || rfd.FullFileName == null)  /* not sure if this should be possible, but has arisen */
            {
                MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Already locked, or held in memory, needs no file lock.
            if (rfd.HasBeenLocked || rfd.IsInMemory)
            {
                return true;
            }
            if (rfd.HasFailedToLock)
            {
                return true; /* quieter - just carry on */
            }
            try
            { /* if the file has changed since the time this was opened, then raise a question */
                // A later write time than the one stored at open means the file changed on disk,
                // so locking it could lose those changes.
                if (File.GetLastWriteTimeUtc(rfd.FullFileName) > rfd.WhenLastChanged)
                {
                    rfd.HasFailedToLock = true;
                    MessageBox.Show(rfd.FullFileName + " " + AllTexts.ERR_File_Modified, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // False with ReloadRequested set tells the caller to reload the data
                        // rather than carry on.
                        ReloadRequested = true;
                        return false;
                    }
                    else
                    {
                        rfd.HasFailedToLock = true; /* so no more prompts */
                    }
                }
                else
                {
                    do
                    {
                        try
                        {
                            // Read and write access shared only for reading lets others keep
                            // reading but blocks other writers; the open fails if another handle
                            // already has write access.
                            Stream streamLocked = new FileStream(rfd.FullFileName, FileMode.Open,
                                FileAccess.ReadWrite, FileShare.Read);
                            if (streamLocked != null)
                            {
                                // The old read stream is closed before being replaced, and a
                                // BinaryReader is built over the new stream with the encoding
                                // found at open.
                                rfd.CloseAll();
                                rfd.StreamRawData = streamLocked;
                                rfd.BinaryReader = new BinaryReader(rfd.StreamRawData, rfd.Encoding);
                                rfd.HasBeenLocked = true;
                                new HistoryFileLine(rfd.FullFileName, AllTexts.CON_Data_Locked).HistoryFileAdd();
                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(rfd.FullFileName + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    while (MessageBox.Show(AllTexts.QUE_File_OpenRetry, AllTexts.INF_Banner_Question,
                            MessageBoxButtons.RetryCancel, MessageBoxIcon.Question) == DialogResult.Retry);
                    // Reached after the user cancels the retry prompt, so no further lock attempts
                    // or prompts follow.
                    rfd.HasFailedToLock = true; /* so no more prompts */
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(rfd.FullFileName + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached after any failed lock; the caller still gets true, with saving reported as
            // not possible.
            MessageBox.Show(AllTexts.ERR_File_NoSave, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// Copies the bytes of the currently open stream into a numbered backup in the archive
        /// folder beside the data file. The number is one above the highest found, shown with four
        /// digits: with Trading_0003.asc and Trading_0007.asc present the new file is
        /// Trading_0008.asc, and with none it is Trading_0001.asc. Names whose suffix is not a
        /// number are ignored.
        /// </summary>
        static public bool ArchiveRawData(RawFileDetails rfd)
        {
            if ((rfd == null) || (rfd.StreamRawData == null))
            {
                return false;
            }
            string strFileName = ""; /* name of backup file */
            try
            {
                /* key strings - target directory */
                string strFileDir = Path.GetDirectoryName(rfd.FullFileName);

                /* key strings - base file name, no extension */
                string strFileBase = Path.GetFileNameWithoutExtension(rfd.FullFileName);

                /* key strings - extension (.asc or .cba) starts with a fullstop */
                string strFileExt = Path.GetExtension(rfd.FullFileName);
                if (strFileExt == null) strFileExt = "";

                /* full path name of the directory that Archive will be written to */
                string strFileTarget = Path.Combine(strFileDir, AllTexts.CON_Archive_Folder);

                if (!Directory.Exists(strFileTarget))
                    Directory.CreateDirectory(strFileTarget);

                string[] previousBackups = Directory.GetFiles(strFileTarget, strFileBase + "_*" + strFileExt);
                int i = 0;
                foreach (string pB in previousBackups)
                {
                    // Removing the base name and the underscore leaves just the suffix, such as
                    // "0007" from "Trading_0007".
                    if (int.TryParse(Path.GetFileNameWithoutExtension(pB).Remove(0, strFileBase.Length + 1), out int backupID))
                    {
                        if (backupID > i)
                            i = backupID;
                    }
                }
                // Past 9999 the "0000" format simply prints more digits, such as 10000.
                i++;
                /* name of the new backup file, e.g. Trading_0001.asc */
                string strFileBackUp = strFileBase + "_" + i.ToString("0000") + strFileExt;
                strFileName = Path.Combine(strFileTarget, strFileBackUp);
            }
            catch (Exception ex)
            {
                MessageBox.Show(AllTexts.ERR_File_Archive, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            /* file name determined OK - can now try to copy the file */
            try
            {
                // The stream is read from its start whatever its current position, and its
                // position is left after the bytes read, so a later reader must set it again.
                rfd.StreamRawData.Position = 0;
                int iBuffer = (int)rfd.StreamRawData.Length;
                byte[] bytsInData = new byte[iBuffer];
                rfd.StreamRawData.Read(bytsInData, 0, iBuffer);
                // FileMode.Create overwrites a file of the same name, and FileShare.None keeps
                // others out until the copy is written.
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    fs.Write(bytsInData, 0, iBuffer);
                }
                // The history line records the data file with the backup's file name.
                new HistoryFileLine(rfd.FullFileName, AllTexts.CON_Data_Archived)
                {
                    strExtra3 = Path.GetFileName(strFileName)
                }.HistoryFileAdd();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(strFileName + " " + AllTexts.ERR_File_Archive, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Chooses what to lock from the input file type. Formatted and verbatim types lock the
        /// first raw file, then the verbatim spreadsheet if one is in use; ExtraFile locks drb.sfd;
        /// any other type returns false. Both reload flags start false and a set flag comes with a
        /// false result.
        /// </summary>
        public static bool LockRawFile(DataRecordBlock drb,
            InputDataFileType idft, out bool reloadRequested, out bool reloadRequestedVerbatim)
        {
            reloadRequested = false;
            reloadRequestedVerbatim = false;
            if (drb == null)
            {
                return false;
            }
            if (idft == InputDataFileType.FormattedFile || idft == InputDataFileType.VerbatimFile
                || idft == InputDataFileType.FormattedFileAndVerbatim)
            {
                if (drb.RawDataDetails == null)
                {
                    return false;
                }
                RawFileDetails rfd = drb.RawDataDetails.FirstRawFile();
                if (rfd == null)
                {
                    return false;
                }
                // The result is taken from HasBeenLocked below, not from LockRawData's return, so
                // a file LockRawData lets through without locking, in memory or after a failed
                // lock, gives false here.
                LockRawData(rfd, out reloadRequested);
                if (reloadRequested)
                {
                    return false;
                }
                if (drb.UsingVerbatimFile)
                {
                    if (drb.sfdVerbatim != null)
                    {
                        SpreadDataTools.LockSpreadData(drb.sfdVerbatim, out reloadRequestedVerbatim);
                        if (reloadRequestedVerbatim)
                        {
                            return false;
                        }
                        // A failed verbatim lock closes and drops the verbatim file and tells the
                        // user, but the result still depends only on the raw file.
                        if (!drb.sfdVerbatim.HasBeenLocked)
                        {
                            drb.UsingVerbatimFile = false;
                            drb.sfdVerbatim.CloseAll();
                            drb.sfdVerbatim = null;
                            MessageBox.Show(AllTexts.ERR_Verbatim_LockFailed, AllTexts.INF_Banner_Request,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                return rfd.HasBeenLocked;
            }
            if (idft == InputDataFileType.ExtraFile)
            {
                if (drb.sfd == null)
                {
                    return false;
                }
                SpreadDataTools.LockSpreadData(drb.sfd, out reloadRequested);
                return drb.sfd.HasBeenLocked;
            }
            return false;
        }
    }
}
