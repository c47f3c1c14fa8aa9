/*
 * Writes a project's answers to raw data files and reads them back into a DataTable. Writing goes
 * through RawDataOpenWrite or RawDataWritePreamble, then per row MakeRecord builds a sparse map
 * from column to word, RecordBytes lays it out, and WriteRecord appends it. Reading goes through
 * ReadAll, which takes from Records one column-to-word function per record and decodes the serial
 * and each entry as the inverse of MakeRecord. Both directions share the CharFlag word convention
 * and the RawDataType chosen from the file extension, and CloseOut runs before each new output
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A raw (card image) data file laid out by the project's data locations: one record per line
    /// (.asc locale text, .uni Unicode text) or per block of 2-byte columns (.cba fixed, .cbe with
    /// a column count in front). The serial is at LocationSerial (width WidthSerial); each entry at
    /// its DataLocation, DataWidth columns per answer, DataRepeats answers. Columns count from 1.
    /// In binary columns list codes are punches (code n: column (n-1)/12, punch (n-1)%12); other
    /// characters are held as 0x8000 + character.
    /// </summary>
    public class RawDataDetails : IDisposable
    {
        /// <summary>
        /// A word with this bit set holds a character in its low 15 bits; without it the word is a
        /// punch mask where bit p is punch p+1.
        /// </summary>
        const int CharFlag = 0x8000;

        public ProjectDetailsPortable Pdp { get; set; }
        public string FullFileName { get; set; }
        public DataRefreshReason drr { get; set; } = DataRefreshReason.Nothing;
        public RawDataTypes RawDataType { get; set; } = RawDataTypes.LineAscii;
        public bool FixedLength { get; set; }
        public bool HasBeenChanged { get; set; }
        /// <summary>Faults found by the last read.</summary>
        public DataLog DataLogCurrent { get; set; }
        public List<RawFileDetails> RawFiles { get; set; } = new List<RawFileDetails>();
        /// <summary>
        /// The stream that WriteRecord appends to; ownStreamOut says whether CloseOut may dispose
        /// it or must only flush it, leaving it to the RawFileDetails it came from.
        /// </summary>
        Stream streamOut;
        bool ownStreamOut;

        public RawDataDetails(ProjectDetailsPortable pdp)
        {
            Pdp = pdp;
        }

        /// <summary>
        /// The three binary layouts store two bytes per column; the text layouts store one
        /// character per column on a line.
        /// </summary>
        public bool IsBinary => RawDataType == RawDataTypes.LineQpsBinary || RawDataType == RawDataTypes.LineMrdBinary
            || RawDataType == RawDataTypes.LineIbm;
        public bool IsFixedLineSize => RawDataType != RawDataTypes.LineMrdBinary;

        public RawFileDetails FirstRawFile()
        {
            return RawFiles.Count > 0 ? RawFiles[0] : null;
        }

        /// <summary>The layout for a file name.</summary>
        public static RawDataTypes GetRawDataType(string strFile)
        {
            // An unknown or missing extension, or a null name, falls back to LineAscii.
            switch ((Path.GetExtension(strFile ?? "") ?? "").ToLowerInvariant())
            {
                case ".cba": return RawDataTypes.LineQpsBinary;
                case ".cbe": return RawDataTypes.LineMrdBinary;
                case ".cbi": return RawDataTypes.LineIbm;
                case ".uni": return RawDataTypes.CharacterUNI;
                default: return RawDataTypes.LineAscii;
            }
        }

        Encoding TextEncoding(string strFile)
        {
            // Only .uni files are read and written as UTF-16 little-endian; every other file uses
            // the platform default encoding.
            return string.Compare(Path.GetExtension(strFile), ".uni", true) == 0 ? Encoding.Unicode : Encoding.Default;
        }

        /// <summary>
        /// Opens the file for writing (new file); false with a log item when it cannot be opened.
        /// </summary>
        public bool RawDataOpenWrite(string strFile, DataLog dl, bool wantingRead, out RawDataTypes rdt)
        {
            rdt = GetRawDataType(strFile);
            RawDataType = rdt;
            FullFileName = strFile;
            try
            {
                CloseOut();
                // FileMode.Create empties an existing file, so a failed write afterwards leaves it
                // truncated; FileShare.Read still lets others read it meanwhile.
                streamOut = new FileStream(strFile, FileMode.Create, wantingRead ? FileAccess.ReadWrite : FileAccess.Write, FileShare.Read);
                ownStreamOut = true;
                return true;
            }
            catch (Exception exc)
            {
                dl?.AddItem(DataLogItemTypes.InternalFailure, new RawSerialDetail(0), null, exc.Message);
                return false;
            }
        }

        /// <summary>
        /// Prepares to write over the file read before: through its locked stream when it is
        /// writable, else by opening the file anew.
        /// </summary>
        public void RawDataWritePreamble(RawFileDetails rfdBackup, DataLog dl)
        {
            CloseOut();
            RawDataType = GetRawDataType(FullFileName);
            // The locked input stream is reused only when it can be written and both names resolve
            // to the same full path, compared ignoring case.
            if (rfdBackup != null && rfdBackup.StreamRawData != null && rfdBackup.StreamRawData.CanWrite
                && string.Compare(Path.GetFullPath(rfdBackup.FullFileName), Path.GetFullPath(FullFileName), true) == 0)
            {
                streamOut = rfdBackup.StreamRawData;
                streamOut.Position = 0;
                streamOut.SetLength(0);
                // Not owned, so CloseOut will flush this stream but leave it open for the
                // RawFileDetails that holds it.
                ownStreamOut = false;
            }
            else
                RawDataOpenWrite(FullFileName, dl, false, out _);
        }

        /// <summary>The record of one data row, as bytes of the file's layout.</summary>
        public byte[] MakeRecord(DataRow dr, int[] iPlaceInData, DataLog dl)
        {
            // Only columns that receive something are stored; every other column becomes a space
            // or a zero word in RecordBytes.
            Dictionary<int, int> cols = new Dictionary<int, int>();     // column (1-based) -> char or punches
            RawSerialDetail rsd = new RawSerialDetail(GetCell.GetLongFromDR(dr[1]), GetCell.GetIntFromDR(dr[2]));
            // The record is at least RecordLength columns long and grows to the last column
            // written.
            int last = Math.Max(Pdp.RecordLength, 0);
            // The serial is right-aligned and zero-padded, e.g. serial 42 with WidthSerial 5 gives
            // "00042".
            PutText(cols, Pdp.LocationSerial, Math.Max(Pdp.WidthSerial, 1), rsd.Serial.ToString().PadLeft(Math.Max(Pdp.WidthSerial, 1), '0'), true, ref last);
            for (int i = 0; i < iPlaceInData.Length; i++)
            {
                int col = iPlaceInData[i];
                // Entries with no place in the row, a null answer or no data location are left
                // blank in the record.
                if (col <= 0 || dr[col] == DBNull.Value || !(Pdp.Entries[i] is QueVarEntry qve) || qve.DataLocation <= 0)
                    continue;
                int width = Math.Max(qve.DataWidth, 1), repeats = Math.Max(qve.DataRepeats, 1);
                object o = dr[col];
                if (qve.HasResponseFromList)
                {
                    int[] codes = DataConvert.GetMultiIntFromDataQuick(o.ToString());
                    if (IsBinary)
                    {
                        foreach (int code in codes)
                        {
                            // Each column holds 12 punches, so with width 2 and 1 repeat codes 1
                            // to 24 fit; larger codes are logged and dropped.
                            if (code < 1 || code > width * repeats * 12)
                            {
                                dl?.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, qve, code.ToString());
                                continue;
                            }
                            // Code 14 goes to column DataLocation + 1, punch 2 (bit value 2),
                            // since 13 / 12 is 1 and 13 % 12 is 1.
                            int c = qve.DataLocation + (code - 1) / 12;
                            cols.TryGetValue(c, out int punches);
                            // A column already holding a character is replaced by this punch alone
                            // rather than mixed with it.
                            cols[c] = (punches & CharFlag) != 0 ? 1 << ((code - 1) % 12) : punches | 1 << ((code - 1) % 12);
                            last = Math.Max(last, c);
                        }
                        continue;
                    }
                    // In text layouts each code takes its own width-wide slot, so codes beyond the
                    // repeat count are logged and not written.
                    if (codes.Length > repeats)
                        dl?.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, qve, o.ToString());
                    for (int k = 0; k < codes.Length && k < repeats; k++)
                    {
                        string s = codes[k].ToString();
                        if (s.Length > width)
                            dl?.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, qve, s);
                        else
                            PutText(cols, qve.DataLocation + k * width, width, s, true, ref last);
                    }
                    continue;
                }
                string text;
                bool right = true;
                switch (o)
                {
                    // Decimals use fixed places when DecimalPlaces is set, otherwise the
                    // round-trip form, both culture-invariant.
                    case double d: text = d.ToString(qve.DecimalPlaces > 0 ? "F" + qve.DecimalPlaces : "R", CultureInfo.InvariantCulture); break;
                    // Times are written as six digits HHMMSS and dates as eight digits YYYYMMDD.
                    case DateTime dt: text = DataGeneral.IsTimeOnly(qve) ? DataConvertDT.DateTimeToHHMMSS(dt).ToString("D6") : DataConvertDT.DateTimeToYYYYMMDD(dt).ToString("D8"); break;
                    case string str: text = str; right = false; break;
                    default: text = Convert.ToString(o, CultureInfo.InvariantCulture); break;
                }
                // Too-long numbers and dates are logged and left out, since cutting them would
                // change the value; text is logged and cut to the field width.
                if (text.Length > width * repeats)
                {
                    dl?.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, qve, text);
                    if (right) continue;
                    text = text.Substring(0, width * repeats);
                }
                PutText(cols, qve.DataLocation, width * repeats, text, right, ref last);
            }
            return RecordBytes(cols, last);
        }

        /// <summary>
        /// Numbers are right-aligned and text left-aligned in the field; spaces are not stored, so
        /// a later write can fill them without clearing.
        /// </summary>
        static void PutText(Dictionary<int, int> cols, int start, int width, string text, bool right, ref int last)
        {
            if (start <= 0) return;
            string field = right ? text.PadLeft(width) : text.PadRight(width);
            for (int k = 0; k < width; k++)
                if (field[k] != ' ')
                    cols[start + k] = CharFlag | field[k];
            // The record end moves out to the field's last column even when the field is all
            // spaces.
            last = Math.Max(last, start + width - 1);
        }

        byte[] RecordBytes(Dictionary<int, int> cols, int last)
        {
            if (IsBinary)
            {
                // Only .cbe records carry a little-endian 16-bit column count in front of their
                // 2-byte columns.
                int extra = RawDataType == RawDataTypes.LineMrdBinary ? 2 : 0;
                byte[] b = new byte[extra + last * 2];
                if (extra > 0) { b[0] = (byte)last; b[1] = (byte)(last >> 8); }
                foreach (KeyValuePair<int, int> kv in cols)
                {
                    int word = kv.Value;
                    // A space held as a character is written as an empty column, the same as a
                    // column never written.
                    if ((word & CharFlag) != 0 && (char)(word & 0x7FFF) == ' ') word = 0;
                    b[extra + (kv.Key - 1) * 2] = (byte)word;
                    b[extra + (kv.Key - 1) * 2 + 1] = (byte)(word >> 8);
                }
                return b;
            }
            // In a text line a punched column cannot be shown, so it appears as '*'.
            char[] line = new string(' ', last).ToCharArray();
            foreach (KeyValuePair<int, int> kv in cols)
                line[kv.Key - 1] = (kv.Value & CharFlag) != 0 ? (char)(kv.Value & 0x7FFF) : '*';
            return TextEncoding(FullFileName).GetBytes(new string(line) + "\r\n");
        }

        /// <summary>Writes one record made by MakeRecord.</summary>
        public void WriteRecord(byte[] record)
        {
            // Without an earlier open, the file is opened here, and any failure is not logged.
            if (streamOut == null)
                RawDataOpenWrite(FullFileName, null, false, out _);
            // A Unicode text file gets its 2-byte byte order mark once, before the first record.
            if (streamOut.Position == 0 && !IsBinary && TextEncoding(FullFileName) == Encoding.Unicode)
                streamOut.Write(Encoding.Unicode.GetPreamble(), 0, 2);
            streamOut.Write(record, 0, record.Length);
            HasBeenChanged = false;
        }

        /// <summary>
        /// Reads all records of the file into drb's table (made when missing); faults go to the log.
        /// Returns the records read.
        /// </summary>
        public long ReadAll(RawFileDetails rfd, DataRecordBlock drb, EntryLog el)
        {
            FullFileName = rfd.FullFileName;
            RawDataType = GetRawDataType(FullFileName);
            if (drb.DataTable == null)
                drb.MakeDataSet();
            // A fresh log per read, so faults from earlier reads are dropped.
            DataLogCurrent = new DataLog(AllTexts.INF_Log_Load, FullFileName, 10000L);
            Stream s = rfd.StreamRawData;
            s.Position = 0;
            long count = 0;
            foreach (Func<int, int> column in Records(s))
            {
                string serialText = ColumnsText(column, Pdp.LocationSerial, Math.Max(Pdp.WidthSerial, 1)).Trim();
                // A blank or non-numeric serial gives serial 0, since TryParse sets it to 0 on
                // failure.
                long.TryParse(serialText, out long serial);
                object[] key = { drb.FileNumber, serial, 0 };
                DataRow dr = drb.MakeDataRow(key, null);
                for (int i = 0; i < drb.ColumnsInData.Length; i++)
                {
                    int col = drb.ColumnsInData[i];
                    if (col <= 0 || !(Pdp.Entries[i] is QueVarEntry qve) || qve.DataLocation <= 0)
                        continue;
                    int width = Math.Max(qve.DataWidth, 1), repeats = Math.Max(qve.DataRepeats, 1);
                    string text;
                    if (qve.HasResponseFromList)
                    {
                        List<int> codes = new List<int>();
                        if (IsBinary)
                        {
                            for (int c = 0; c < width * repeats; c++)
                            {
                                int w = column(qve.DataLocation + c);
                                // Character columns inside a list field are skipped; each set bit
                                // p of column c gives code c * 12 + p + 1, undoing MakeRecord.
                                if ((w & CharFlag) != 0) continue;
                                for (int p = 0; p < 12; p++)
                                    if ((w & (1 << p)) != 0) codes.Add(c * 12 + p + 1);
                            }
                        }
                        else
                            for (int k = 0; k < repeats; k++)
                                if (int.TryParse(ColumnsText(column, qve.DataLocation + k * width, width).Trim(), out int code))
                                    codes.Add(code);
                        text = DataConvert.PutMultiToData(codes.ToArray());
                    }
                    else
                    {
                        text = ColumnsText(column, qve.DataLocation, width * repeats);
                        // Text columns keep leading spaces, as left-aligned text may start with
                        // them; other types are trimmed on both sides.
                        text = drb.DataTable.Columns[col].DataType == typeof(string) ? text.TrimEnd() : text.Trim();
                        if (drb.DataTable.Columns[col].DataType == typeof(DateTime) && text.Length > 0)
                        {
                            // A time-only entry's HHMMSS digits are turned into "HH:mm:ss" text
                            // before TextToData; dates stay as read.
                            if (DataGeneral.IsTimeOnly(qve) && int.TryParse(text, out int hms) && DataConvertDT.HHMMSSToDateTime(hms, out DateTime t))
                                text = t.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                    }
                    object o = DataConvert.TextToData(text, qve);
                    // An unrecognised answer leaves the column unset; the warning numbers records
                    // from 1, counting only non-blank lines or binary records.
                    if (o == null)
                    {
                        el?.AddWarning((int)count + 1, qve.Name, text, AllTexts.ERR_Data_NotRecognised);
                        DataLogCurrent.AddItem(DataLogItemTypes.OutofRange, new RawSerialDetail(serial), qve, text);
                    }
                    else
                        dr[col] = o;
                }
                drb.DataTable.Rows.Add(dr);
                count++;
            }
            // Marks all new rows unchanged, so a freshly read file shows no edits.
            drb.DataTable.AcceptChanges();
            return count;
        }

        static string ColumnsText(Func<int, int> column, int start, int width)
        {
            if (start <= 0) return "";
            StringBuilder sb = new StringBuilder(width);
            for (int k = 0; k < width; k++)
            {
                int w = column(start + k);
                if ((w & CharFlag) != 0) sb.Append((char)(w & 0x7FFF));
                else if (w == 0) sb.Append(' ');
                else
                {
                    // a single punch 1-9 or 10 (0) reads as that digit
                    int p = Array.IndexOf(new[] { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512 }, w);
                    // Several punches, or punches 11 and 12, have no single digit and read as '*'.
                    sb.Append(p < 0 ? '*' : (char)('0' + (p + 1) % 10));
                }
            }
            return sb.ToString();
        }

        IEnumerable<Func<int, int>> Records(Stream s)
        {
            if (IsBinary)
            {
                BinaryReader br = new BinaryReader(s);
                int fixedColumns = Math.Max(Pdp.RecordLength, 1);
                while (s.Position < s.Length)
                {
                    // .cbe records give their own column count; other binary layouts take
                    // RecordLength columns, at least 1.
                    int n = RawDataType == RawDataTypes.LineMrdBinary ? br.ReadUInt16() : fixedColumns;
                    byte[] b = br.ReadBytes(n * 2);
                    // Columns past the bytes read, including a short last record, read as 0, an
                    // empty column.
                    yield return c => c >= 1 && c * 2 <= b.Length ? b[(c - 1) * 2] | b[(c - 1) * 2 + 1] << 8 : 0;
                }
                yield break;
            }
            StreamReader sr = new StreamReader(s, TextEncoding(FullFileName), true);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                // Blank lines are skipped, so they make no record; columns past a line's end read
                // as a space.
                if (line.Trim().Length == 0) continue;
                string l = line;
                yield return c => c >= 1 && c <= l.Length ? CharFlag | l[c - 1] : CharFlag | ' ';
            }
        }

        /// <summary>
        /// Start (Identifier, 1-based) and width (Count) of each entry held in character columns;
        /// negative Count for variables not stored in the data.
        /// </summary>
        public static ListLongCountCollection GetCharacterQuestionsList(ProjectDetailsPortable Pdp)
        {
            ListLongCountCollection llcc = new ListLongCountCollection();
            foreach (Entry e in Pdp.Entries)
            {
                // List answers are left out here, as they may be held as punches rather than
                // characters.
                if (!(e is QueVarEntry qve) || qve.DataLocation <= 0 || qve.HasResponseFromList)
                    continue;
                long width = Math.Max(qve.DataWidth, 1) * Math.Max(qve.DataRepeats, 1);
                if (e is VariableEntry ve && !ve.StoreInData)
                    width = -width;
                llcc.Add(new ListLongCount(qve.DataLocation, width));
            }
            // The list is put in ListLongCount's own order, not the order of Pdp.Entries.
            llcc.Sort();
            return llcc;
        }

        void CloseOut()
        {
            if (streamOut != null)
            {
                streamOut.Flush();
                // Only a stream this class opened is disposed; a borrowed one stays with its
                // RawFileDetails.
                if (ownStreamOut)
                    streamOut.Dispose();
            }
            streamOut = null;
        }

        public void Dispose()
        {
            // Only the output stream is closed; the streams in RawFiles stay open until their
            // CloseAll.
            CloseOut();
        }
    }
}
