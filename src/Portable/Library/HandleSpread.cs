/*
 * Moves table data between delimited text and a DataTable, keeping all read and write state in a
 * SpreadFileDetails. Reading starts at LoadCSVToDataSet or LoadStringToDataSet and runs through
 * ReadDataCSV, which pulls whole records from ReadCSVLineAsString, guesses the separator from the
 * first record, splits each record with SplitLine and fills DtInUse with text columns. The reader
 * is made on first use and kept in TrSpread; it reads from a string, from the open stream after
 * CheckCSVEncoding picks an encoding, or from the file name. The separator and encoding found are
 * stored back in sfd, and SaveData writes with them, into the open stream when it can write or
 * else into a new file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Reads and writes spreadsheet-style text files (CSV, tab separated) through a
    /// SpreadFileDetails. Fields may be quoted with '"' (doubled inside) and then hold separators
    /// and line breaks.
    /// </summary>
    public static class HandleSpread
    {
        /// <summary>The layout of a file, from its extension.</summary>
        public static CSVFileType GetSpreadFileType(string strFileName)
        {
            // Matching ignores case. No extension, or an unknown one, means CSV, and both .txt and
            // .tab mean tab separated.
            switch ((Path.GetExtension(strFileName ?? "") ?? "").ToLowerInvariant())
            {
                case ".xlsx": return CSVFileType.XLSX;
                case ".xls": return CSVFileType.XLS;
                case ".txt": case ".tab": return CSVFileType.classicTabDelim;
                case ".qps": return CSVFileType.QPS;
                case ".mrd": return CSVFileType.MRD;
                case ".rda": return CSVFileType.QpsmRda;
                case ".cx0": return CSVFileType.CX0;
                case ".asc": return CSVFileType.FixedAscii;
                default: return CSVFileType.CSV;
            }
        }

        /// <summary>A regex splitting a line at separators outside quotes.</summary>
        public static void MakeRegexCSVSplit(string strSeparator, out Regex rgx)
        {
            string sep = Regex.Escape(string.IsNullOrEmpty(strSeparator) ? "," : strSeparator);
            // The lookahead accepts a separator only when an even number of quotes follows it up
            // to the end of the line, which means it lies outside quotes. For example, a,"b,c",d
            // splits at the first and last commas only. The separator is escaped so that ";" or
            // "|" match literally, and an empty separator means a comma.
            rgx = new Regex(sep + "(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)", RegexOptions.Compiled);
        }

        /// <summary>
        /// Makes the reader for the open stream, taking the encoding from a byte order mark, else
        /// UTF-8 when the start of the file is valid UTF-8, else EncodingSpread.
        /// </summary>
        public static bool CheckCSVEncoding(SpreadFileDetails sfd)
        {
            if (sfd.FsSpread == null)
                return false;
            sfd.FsSpread.Position = 0;
            // At most 64 KiB is sampled, and the position is reset afterwards so the reader starts
            // at byte 0.
            byte[] start = new byte[Math.Min(sfd.FsSpread.Length, 65536)];
            int read = sfd.FsSpread.Read(start, 0, start.Length);
            sfd.FsSpread.Position = 0;
            // The starting guess is the encoding already set. A plain ASCII file is valid UTF-8
            // and so is read as UTF-8.
            Encoding enc = sfd.EncodingSpread ?? Encoding.Default;
            if (read >= 2 && ((start[0] == 0xFF && start[1] == 0xFE) || (start[0] == 0xFE && start[1] == 0xFF))
                || read >= 3 && start[0] == 0xEF && start[1] == 0xBB && start[2] == 0xBF)
                enc = Encoding.UTF8;        // the reader detects the BOM itself
            else if (IsUtf8(start, read))
                enc = Encoding.UTF8;
            // The choice is stored, so SaveData later writes with the same encoding.
            sfd.EncodingSpread = enc;
            // leaveOpen keeps FsSpread open when the reader is disposed. Byte order mark detection
            // is on, so a UTF-16 mark overrides the UTF-8 passed in.
            sfd.TrSpread = new StreamReader(sfd.FsSpread, enc, true, 65536, leaveOpen: true);
            return true;
        }

        /// <summary>
        /// Checks the first n bytes as UTF-8. A decode error still counts as UTF-8 only when it
        /// lies in the last 3 bytes of a full 65536-byte sample, where a multi-byte character may
        /// have been cut. The same error in a shorter sample means the file is not UTF-8.
        /// </summary>
        static bool IsUtf8(byte[] b, int n)
        {
            try
            {
                // The decoder throws on bad bytes, so the count succeeds only if the whole sample
                // decodes.
                new UTF8Encoding(false, true).GetCharCount(b, 0, n);
                return true;
            }
            catch (DecoderFallbackException exc)
            {
                // A character cut off at the end of the sample is still UTF-8.
                return exc.Index >= n - 3 && n == b.Length && n == 65536;
            }
        }

        /// <summary>Closes the file and its reader.</summary>
        public static void CloseCSV(SpreadFileDetails sfd)
        {
            // Closing is left to SpreadFileDetails.CloseAll.
            sfd.CloseAll();
        }

        /// <summary>Completes a write: closes the file.</summary>
        public static void FinishOffCSV(SpreadFileDetails sfd)
        {
            // SaveData has already disposed its writer, so a finished write only needs sfd's
            // handles closed.
            sfd.CloseAll();
        }

        static TextReader Reader(SpreadFileDetails sfd)
        {
            // The reader is made once and kept, so each call continues where the last one stopped.
            // Text in StrFromString, or a clipboard load, comes before the open stream, which
            // comes before opening StrFullFileName by name.
            if (sfd.TrSpread == null)
            {
                if (sfd.FromClipboard || sfd.StrFromString != null)
                    sfd.TrSpread = new StringReader(sfd.StrFromString ?? "");
                else if (sfd.FsSpread != null)
                    CheckCSVEncoding(sfd);
                else
                    sfd.TrSpread = new StreamReader(sfd.StrFullFileName, sfd.EncodingSpread ?? Encoding.Default, true);
            }
            return sfd.TrSpread;
        }

        /// <summary>
        /// The next record's text (a quoted field may run over lines), or null at the end;
        /// ipos counts the records read.
        /// </summary>
        public static string ReadCSVLineAsString(SpreadFileDetails sfd, ref long ipos)
        {
            TextReader tr = Reader(sfd);
            string line = tr.ReadLine();
            if (line == null)
                return null;
            StringBuilder sb = new StringBuilder(line);
            while (CountQuotes(sb) % 2 != 0)
            {
                string more = tr.ReadLine();
                if (more == null) break;
                sb.Append('\n').Append(more);
            }
            // ipos counts records, not physical lines, and is 1 for the first record after this
            // step. HeaderLine and DataStartRow are compared with it.
            ipos++;
            return sb.ToString();
        }

        static int CountQuotes(StringBuilder sb)
        {
            int n = 0;
            for (int i = 0; i < sb.Length; i++)
                if (sb[i] == '"') n++;
            return n;
        }

        /// <summary>The fields of the next record, or null at the end.</summary>
        public static StringCollection ReadCSVRow(SpreadFileDetails sfd, ref long ipos)
        {
            string line = ReadCSVLineAsString(sfd, ref ipos);
            if (line == null)
                return null;
            StringCollection sc = new StringCollection();
            sc.AddRange(GetColumnsFromLine(sfd, line));
            return sc;
        }

        /// <summary>The fields of the next record with spaces trimmed, or null at the end.</summary>
        public static StringCollection ReadCSVLineStrip(SpreadFileDetails sfd, ref long ipos)
        {
            StringCollection sc = ReadCSVRow(sfd, ref ipos);
            if (sc != null)
                for (int i = 0; i < sc.Count; i++)
                    sc[i] = sc[i].Trim();
            return sc;
        }

        /// <summary>Splits one record into fields, removing quotes.</summary>
        public static string[] GetColumnsFromLine(SpreadFileDetails sfd, string strLine)
        {
            // An empty separator means a comma.
            return SplitLine(strLine, string.IsNullOrEmpty(sfd.StrSeparator) ? "," : sfd.StrSeparator);
        }

        /// <summary>
        /// Splits a record while honouring quotes. A quote outside quotes opens a quoted part
        /// anywhere in a field and is dropped, and inside a quoted part "" gives a single quote.
        /// For example, x,"y,""z""" gives x and y,"z". The last field is always added, so an empty
        /// line gives one empty field and a,b, gives three fields.
        /// </summary>
        static string[] SplitLine(string line, string sep)
        {
            List<string> fields = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool inQuotes = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                        else inQuotes = false;
                    }
                    else sb.Append(c);
                }
                else if (c == '"')
                    inQuotes = true;
                else if (string.CompareOrdinal(line, i, sep, 0, sep.Length) == 0)
                {
                    fields.Add(sb.ToString());
                    sb.Clear();
                    // Skips the rest of a multi-character separator.
                    i += sep.Length - 1;
                }
                else
                    sb.Append(c);
            }
            fields.Add(sb.ToString());
            return fields.ToArray();
        }

        static string GuessSeparator(SpreadFileDetails sfd, string firstLine)
        {
            // Explicit settings come first, then file types known to be tab separated, then the
            // first record. Tabs without commas mean tab, semicolons without commas mean semicolon
            // (tabs are checked first), and anything else means comma.
            if (sfd.UseTheseSettings && !string.IsNullOrEmpty(sfd.StrSeparator))
                return sfd.StrSeparator;
            if (sfd.CftSpread == CSVFileType.classicTabDelim || sfd.CftSpread == CSVFileType.SpreadsheetClip
                || sfd.CftSpread == CSVFileType.QpsmRda || sfd.CftSpread == CSVFileType.QPS || sfd.CftSpread == CSVFileType.MRD)
                return "\t";
            if (firstLine != null)
            {
                if (firstLine.Contains("\t") && !firstLine.Contains(",")) return "\t";
                if (firstLine.Contains(";") && !firstLine.Contains(",")) return ";";
            }
            return ",";
        }

        /// <summary>
        /// Reads the file (from its open stream) into DsSpread/DtInUse as text columns: row
        /// HeaderLine names the columns, rows from DataStartRow on are data.
        /// </summary>
        public static void LoadCSVToDataSet(SpreadFileDetails sfd)
        {
            // Each load makes a fresh set and a table named after the file. Errors are logged, and
            // rows read before a failure stay in the table.
            sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            sfd.DtInUse = new DataTable(GetDataName.FromFileName(sfd.StrFullFileName));
            sfd.DsSpread.Tables.Add(sfd.DtInUse);
            try
            {
                ReadDataCSV(sfd);
            }
            catch (Exception exc)
            {
                sfd.ElLogSpread?.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, exc);
            }
        }

        /// <summary>Reads the records of the file into the existing sfd.DtInUse.</summary>
        public static void ReadDataCSV(SpreadFileDetails sfd)
        {
            DataTable dt = sfd.DtInUse;
            long ipos = 0;
            string line;
            string sep = null;
            // A table that already has columns keeps them, and the header record is then skipped
            // rather than read as data.
            bool haveColumns = dt.Columns.Count > 0;
            sfd.BwSpread?.ReportProgress(0);
            while ((line = ReadCSVLineAsString(sfd, ref ipos)) != null)
            {
                if (sep == null)
                {
                    // The separator is guessed from the first record only, even when that record
                    // is not the header. It is stored in sfd for later saves.
                    sep = GuessSeparator(sfd, line);
                    sfd.StrSeparator = sep;
                }
                string[] fields = SplitLine(line, sep);
                if (ipos == sfd.HeaderLine && !haveColumns)
                {
                    foreach (string f in fields)
                        AddColumn(dt, f.Trim());
                    haveColumns = true;
                    continue;
                }
                // With HeaderLine 1 and DataStartRow 2, record 1 names the columns and records 2
                // onward become rows. Records before DataStartRow are dropped.
                if (ipos < sfd.DataStartRow || ipos == sfd.HeaderLine)
                    continue;
                // Blank records are skipped, though they were still counted in ipos.
                if (line.Trim().Length == 0)
                    continue;
                // A row longer than the header adds unnamed columns such as Column4, and a shorter
                // row leaves its remaining fields at the default. Empty fields become DBNull, not
                // an empty string.
                while (dt.Columns.Count < fields.Length)
                    AddColumn(dt, "");
                DataRow dr = dt.NewRow();
                for (int i = 0; i < fields.Length; i++)
                    dr[i] = fields[i].Length == 0 ? (object)DBNull.Value : fields[i];
                dt.Rows.Add(dr);
            }
            sfd.BwSpread?.ReportProgress(100);
        }

        /// <summary>
        /// A blank name becomes Column plus the next column number, and repeated names get _2, _3,
        /// so a header Age,Age,Age gives Age, Age_2 and Age_3. Every column holds strings.
        /// </summary>
        static void AddColumn(DataTable dt, string name)
        {
            if (name.Length == 0)
                name = "Column" + (dt.Columns.Count + 1);
            string unique = name;
            for (int n = 2; dt.Columns.Contains(unique); n++)
                unique = name + "_" + n;
            dt.Columns.Add(unique, typeof(string));
        }

        /// <summary>Reads text held in sfd.StrFromString (e.g. from the clipboard), tab separated.</summary>
        public static void LoadStringToDataSet(SpreadFileDetails sfd)
        {
            // Setting TrSpread first makes Reader use the string. Tab is forced unless the caller
            // set its own settings, and setting UseTheseSettings makes GuessSeparator keep the
            // tab. The reader is dropped afterwards so a later load makes a new one.
            sfd.TrSpread = new StringReader(sfd.StrFromString ?? "");
            if (!sfd.UseTheseSettings)
            {
                sfd.StrSeparator = "\t";
                sfd.UseTheseSettings = true;
            }
            LoadCSVToDataSet(sfd);
            sfd.TrSpread = null;
        }

        /// <summary>A QPSMR data file: tab separated text.</summary>
        public static void LoadQPSMRdaToDataSet(SpreadFileDetails sfd)
        {
            // The tab separator comes from GuessSeparator only when sfd.CftSpread is QpsmRda or
            // another tab-separated type.
            LoadCSVToDataSet(sfd);
        }

        /// <summary>An XML data set file.</summary>
        public static void LoadXMLToDataSet(SpreadFileDetails sfd)
        {
            sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            try
            {
                if (sfd.FsSpread != null)
                {
                    sfd.FsSpread.Position = 0;
                    sfd.DsSpread.ReadXml(sfd.FsSpread);
                }
                else
                    sfd.DsSpread.ReadXml(sfd.StrFullFileName);
                // WhichWorksheet picks the table by index, and an index past the last table leaves
                // DtInUse null.
                sfd.DtInUse = sfd.DsSpread.Tables.Count > sfd.WhichWorksheet ? sfd.DsSpread.Tables[sfd.WhichWorksheet] : null;
            }
            catch (Exception exc)
            {
                sfd.ElLogSpread?.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail, exc);
            }
        }

        /// <summary>Old binary Excel files cannot be read: a fault is logged.</summary>
        public static void LoadXLSToDataSet(SpreadFileDetails sfd)
        {
            sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
            // DtInUse is cleared so callers see no table.
            sfd.DtInUse = null;
            sfd.ElLogSpread?.AddFault(sfd.StrFullFileName, AllTexts.ERR_Load_Fail,
                new NotSupportedException(".xls"));
        }

        /// <summary>
        /// Writes sfd.DtInUse (header line, then rows) to the file: through the open stream when it
        /// is writable (a locked file), else to a new file. Returns the rows written, or -1 when
        /// the file cannot be opened.
        /// </summary>
        public static long SaveDataToCSV(SpreadFileDetails sfd, CSVSaveType cst)
        {
            string sep = string.IsNullOrEmpty(sfd.StrSeparator) ? "," : sfd.StrSeparator;
            // Text-separated saves turn a comma separator into a tab but keep any other separator.
            // WithQuotesDuplicate quotes every field.
            if (cst == CSVSaveType.TextSeparated && sep == ",")
                sep = "\t";
            return SaveData(sfd, sep, cst == CSVSaveType.WithQuotesDuplicate);
        }

        /// <summary>Writes a QPSMR data file: tab separated text.</summary>
        public static long SaveDataToQPSMRda(SpreadFileDetails sfd, CSVSaveType cst)
        {
            // Always writes tabs, quoting only where needed.
            return SaveData(sfd, "\t", false);
        }

        static long SaveData(SpreadFileDetails sfd, string sep, bool quoteAll)
        {
            DataTable dt = sfd.DtInUse;
            // With no table nothing is written and the result is 0, not -1.
            if (dt == null)
                return 0;
            Stream stream;
            bool own = false;
            try
            {
                // A writable open stream is rewound, truncated and written in place, which keeps
                // the file held. The old reader is dropped because its buffered text no longer
                // matches the file.
                if (sfd.FsSpread != null && sfd.FsSpread.CanWrite)
                {
                    sfd.TrSpread = null;
                    stream = sfd.FsSpread;
                    stream.Position = 0;
                    stream.SetLength(0);
                }
                else
                {
                    // Otherwise a new file replaces any old one, shared for reading only. Errors
                    // while opening give -1.
                    stream = new FileStream(sfd.StrFullFileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                    own = true;
                }
            }
            catch (Exception)
            {
                return -1;
            }
            Encoding enc = sfd.EncodingSpread ?? Encoding.UTF8;
            // UTF-8 output follows OutputUTF8BOM for the byte order mark; other encodings are used
            // as they are.
            if (enc is UTF8Encoding)
                enc = new UTF8Encoding(sfd.OutputUTF8BOM);
            long count = 0;
            // When the stream belongs to sfd, leaveOpen keeps it open after the writer is
            // disposed. A stream opened here is closed with the writer.
            using (StreamWriter sw = new StreamWriter(stream, enc, 65536, leaveOpen: !own))
            {
                sw.NewLine = sfd.StrNewLine ?? "\r\n";
                StringBuilder sb = new StringBuilder();
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    if (c > 0) sb.Append(sep);
                    sb.Append(Quote(dt.Columns[c].ColumnName, sep, quoteAll));
                }
                // The header line is always written and is not counted.
                sw.WriteLine(sb.ToString());
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) continue;
                    sb.Clear();
                    for (int c = 0; c < dt.Columns.Count; c++)
                    {
                        if (c > 0) sb.Append(sep);
                        object o = dr[c];
                        // DBNull leaves the field empty. Values use the invariant culture, so 1.5
                        // is written as 1.5 in any locale.
                        if (o != DBNull.Value)
                            sb.Append(Quote(Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture), sep, quoteAll));
                    }
                    sw.WriteLine(sb.ToString());
                    count++;
                }
            }
            // sfd's stream stays open, so it is flushed to push the written text to the file.
            if (!own)
                sfd.FsSpread.Flush();
            // The result counts the data rows written, excluding deleted rows and the header.
            sfd.HasBeenChanged = false;
            return count;
        }

        /// <summary>
        /// A field is quoted when always is set, or when it holds the separator, a quote or a line
        /// break, or starts or ends with a space that a trimming read would lose. Inner quotes are
        /// doubled, so say "hi" becomes "say ""hi""". An empty text is quoted only when always is
        /// set.
        /// </summary>
        static string Quote(string s, string sep, bool always)
        {
            if (always || s.Contains(sep) || s.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0
                || (s.Length > 0 && (s[0] == ' ' || s[s.Length - 1] == ' ')))
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            return s;
        }
    }
}
