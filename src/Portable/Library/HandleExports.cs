/*
 * Prepares a project and its data for export, then writes SPSS syntax and a Quantum spec from
 * them. SuitableForExport checks entry names against the export name rule and logs faults.
 * ReformProject builds a new project holding entry copies made by Copy. ReformProjectMultis does
 * the same for the data as well, spreading each multi-answer column over numbered single columns,
 * and SetDataMaxSizes widens entries to fit the data. The two writers walk the entries that need
 * export and turn data locations, widths and repeats into variable ranges. Name and location
 * problems go to the EntryLog passed in, while file write errors reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Definition exports of the File menu: SPSS syntax (.sps) and Quantum spec (.run), with the
    /// reforming of the project and data they need (multi answers split into one column per code).
    /// </summary>
    public static class HandleExports
    {
        /// <summary>
        /// Export name rule: a letter or @ first, then up to 63 more letters, digits or the
        /// characters _ . @ # $, so 1 to 64 characters in all. "Q1_a" passes, while "1Q" and "Q 1"
        /// fail. The rule is used for entry names and for the SPSS serial name.
        /// </summary>
        static readonly Regex regexExportName = new Regex(@"^[A-Za-z@][A-Za-z0-9_.@#$]{0,63}$");

        /// <summary>
        /// Checks each entry to export has a name the target accepts; faults go to the log.
        /// </summary>
        public static bool SuitableForExport(EntryLog el, ProjectDetailsPortable Pdp, ExportToType ett)
        {
            // The set ignores case, so "Q1" and "q1" count as duplicates. A null name is checked
            // as an empty string.
            HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Entry e in Pdp.Entries)
            {
                // Entries that are not exported take no part in either check, so a hidden entry
                // may share a name with an exported one.
                if (!e.ExportIsNeeded)
                    continue;
                // With ExportToType.Nothing only the duplicate test runs.
                if (ett != ExportToType.Nothing && !regexExportName.IsMatch(e.Name ?? ""))
                    el.AddFault(e.Name, AllTexts.ERR_Name_Chars);
                if (!names.Add(e.Name ?? ""))
                    el.AddFault(e.Name, AllTexts.ERR_Name_Duplicate);
            }
            // The result reads el.HasErrors, not just this loop, so what the log already held
            // before the call also counts.
            return !el.HasErrors;
        }

        /// <summary>
        /// Makes a deep copy by writing e as XML to memory and reading it back. The result shares
        /// no objects with e and holds only what the serializer writes for Entry.
        /// </summary>
        static Entry Copy(Entry e)
        {
            XmlSerializer xs = new XmlSerializer(typeof(Entry));
            using (MemoryStream ms = new MemoryStream())
            {
                xs.Serialize(ms, e);
                // The stream is rewound before reading, because Deserialize would otherwise start
                // at the end of what was just written.
                ms.Position = 0;
                return (Entry)xs.Deserialize(ms);
            }
        }

        /// <summary>
        /// A copy of the project for export: entries with data, each a copy so the export can
        /// change them; entries with no answers are left out when the project asks (NoExportEmpty,
        /// using the counts of drb.CountDataResponses).
        /// </summary>
        public static ProjectDetailsPortable ReformProject(EntryLog el, string strQDFfile, ProjectDetailsPortable Pdp, WhyOpeningDataFile wodf, DataRecordBlock drb, ExportToType ett)
        {
            try
            {
                // The clone's entry list is emptied and refilled below with copies, so export
                // changes to pdpOut's entries leave Pdp's entries untouched.
                ProjectDetailsPortable pdpOut = Pdp.CloneForData(true);
                pdpOut.Entries.Clear();
                for (int i = 0; i < Pdp.Entries.Count; i++)
                {
                    Entry e = Pdp.Entries[i];
                    if (!e.ExportIsNeeded)
                        continue;
                    // drb.dracArray is indexed like Pdp.Entries, which is why the loop runs on i.
                    // A missing count array, an index past its end or a null slot keeps the entry.
                    // Only a count whose AnyValidValue is 0 drops it.
                    if (Pdp.NoExportEmpty && drb?.dracArray != null && i < drb.dracArray.Length
                        && drb.dracArray[i] != null && drb.dracArray[i].AnyValidValue == 0)
                        continue;
                    pdpOut.Entries.Add(Copy(e));
                }
                return pdpOut;
            }
            catch (Exception exc)
            {
                // Any failure, including one inside Copy, is logged against strQDFfile and gives
                // null, so callers must check the result.
                el.AddFault(strQDFfile, AllTexts.ERR_Save_Fail, exc);
                return null;
            }
        }

        /// <summary>Widens each entry of Pdp to the longest answer in drb (texts and numbers).</summary>
        public static void SetDataMaxSizes(EntryLog el, ProjectDetailsPortable Pdp, DataRecordBlock drb)
        {
            if (Pdp == null || drb?.DataTable == null)
                return;
            foreach (Entry e in Pdp.Entries)
            {
                // Only free answers held in a data column are measured. List answers and entries
                // of other types keep their sizes.
                if (!(e is QueVarEntry qve) || qve.HasResponseFromList || !drb.DataTable.Columns.Contains(e.Name))
                    continue;
                int col = drb.DataTable.Columns[e.Name].Ordinal;
                int max = 0;
                // Deleted rows are skipped because reading their fields throws. The length
                // measured is that of the text DataConvert.DataToText makes for the entry.
                foreach (DataRow dr in drb.DataTable.Rows)
                    if (dr.RowState != DataRowState.Deleted && dr[col] != DBNull.Value)
                        max = Math.Max(max, DataConvert.DataToText(dr[col], e).Length);
                // The space held is width times repeats, with repeats counted as at least 1. For
                // example, width 3 with repeats 2 holds 6: a longest answer of 8 sets width 8 and
                // repeats 1, while one of 5 changes nothing. Sizes therefore only grow.
                if (max > qve.DataWidth * Math.Max(qve.DataRepeats, 1))
                {
                    qve.DataWidth = max;
                    qve.DataRepeats = 1;
                }
            }
        }

        /// <summary>
        /// The project and data with each multi-answer entry split into single-answer entries
        /// Name_1 … Name_n (n = most codes given), the k-th holding the k-th code.
        /// </summary>
        public static void ReformProjectMultis(EntryLog el, string strQDFfile, ProjectDetailsPortable Pdp, WhyOpeningDataFile wodf, DataRecordBlock drb, out ProjectDetailsPortable pdpMulti, out DataRecordBlock drbMulti)
        {
            pdpMulti = null;
            drbMulti = null;
            if (Pdp == null)
                return;
            pdpMulti = Pdp.CloneForData(false);
            pdpMulti.Entries.Clear();
            Dictionary<string, int> splits = new Dictionary<string, int>();
            foreach (Entry e in Pdp.Entries)
            {
                // Entries that are not multi answers go in as the same objects, not copies, so
                // pdpMulti shares them with Pdp.
                if (e.AnswerType != AnswerType.Multiple || !(e is QueVarEntry qve))
                {
                    pdpMulti.Entries.Add(e);
                    continue;
                }
                // Starting at 1 gives at least Name_1, even when the data holds no codes or has no
                // column for the entry.
                int most = 1;
                if (drb?.DataTable != null && drb.DataTable.Columns.Contains(e.Name))
                    foreach (DataRow dr in drb.DataTable.Rows)
                        if (dr.RowState != DataRowState.Deleted)
                            most = Math.Max(most, DataConvert.GetMultiIntFromDataQuick(dr[e.Name].ToString()).Length);
                splits[e.Name] = most;
                for (int k = 1; k <= most; k++)
                {
                    QueVarEntry single = (QueVarEntry)Copy(e);
                    single.Name = e.Name + "_" + k;
                    single.AnswerType = AnswerType.Single;
                    single.DataRepeats = 1;
                    // The splits sit side by side from the multi's location. For example, location
                    // 20 with width 2 puts Name_1 at 20, Name_2 at 22 and Name_3 at 24. A location
                    // of 0 stays 0.
                    single.DataLocation = qve.DataLocation > 0 ? qve.DataLocation + (k - 1) * Math.Max(qve.DataWidth, 1) : 0;
                    pdpMulti.Entries.Add(single);
                }
            }
            // MakeDataSet must run before rows are added, because the loop below writes into
            // drbMulti.DataTable. With no source table the block is returned without rows.
            drbMulti = new DataRecordBlock(pdpMulti) { DataName = drb?.DataName };
            drbMulti.MakeDataSet();
            if (drb?.DataTable == null)
                return;
            foreach (DataRow dr in drb.DataTable.Rows)
            {
                if (dr.RowState == DataRowState.Deleted) continue;
                DataRow drNew = drbMulti.DataTable.NewRow();
                // Columns before ColumnFirstEntry are not entries and are copied by position.
                for (int c = 0; c < DataRecordBlock.ColumnFirstEntry; c++)
                    drNew[c] = dr[c];
                foreach (DataColumn dc in drb.DataTable.Columns)
                {
                    if (dc.Ordinal < DataRecordBlock.ColumnFirstEntry || dr[dc] == DBNull.Value) continue;
                    // A column named in splits is a multi answer and is spread out. Other entry
                    // columns are copied only if the new table has a column of the same name, and
                    // null fields are left out.
                    if (splits.TryGetValue(dc.ColumnName, out int n))
                    {
                        // Codes go out in order. A row with codes 3, 5, 9 gets Name_1 = "3",
                        // Name_2 = "5" and Name_3 = "9". A row with only 4 leaves Name_2 and
                        // Name_3 at the column default.
                        int[] codes = DataConvert.GetMultiIntFromDataQuick(dr[dc].ToString());
                        for (int k = 0; k < codes.Length && k < n; k++)
                            drNew[dc.ColumnName + "_" + (k + 1)] = codes[k].ToString();
                    }
                    else if (drbMulti.DataTable.Columns.Contains(dc.ColumnName))
                        drNew[dc.ColumnName] = dr[dc];
                }
                drbMulti.DataTable.Rows.Add(drNew);
            }
            // Marks every added row Unchanged, so the new table reports no pending edits.
            drbMulti.DataTable.AcceptChanges();
        }

        /// <summary>
        /// Makes an SPSS text literal: single quotes around the text, inner quotes doubled and line
        /// breaks turned into spaces. For example, It's becomes 'It''s', and null becomes ''.
        /// </summary>
        static string SpssText(string s)
        {
            return "'" + (s ?? "").Replace("'", "''").Replace("\r", " ").Replace("\n", " ") + "'";
        }

        /// <summary>
        /// Picks the SPSS input format and gives back the field width, which is width times repeats
        /// with each at least 1. For example, width 3 with repeats 2 gives width 6 and, for a coded
        /// answer, F6.0. A decimal number is at least F8, with DecimalPlaces after the point, or 2
        /// when e is not a QueVarEntry. Dates and times get fixed formats, and anything else
        /// becomes a string A&lt;width&gt;.
        /// </summary>
        static string SpssFormat(Entry e, out int width)
        {
            QueVarEntry qve = e as QueVarEntry;
            width = Math.Max(qve?.DataWidth ?? 1, 1) * Math.Max(qve?.DataRepeats ?? 1, 1);
            Type t = DataGeneral.ColumnType(e);
            if (e.HasResponseFromList || t == typeof(long))
                return "F" + Math.Max(width, 1) + ".0";
            if (t == typeof(double))
                return "F" + Math.Max(width, 8) + "." + Math.Max(qve?.DecimalPlaces ?? 2, 0);
            if (t == typeof(DateTime))
                return DataGeneral.IsTimeOnly(e) ? "TIME8" : "SDATE10";
            return "A" + Math.Max(width, 1);
        }

        /// <summary>
        /// Writes SPSS syntax reading strData (CSV with a header line, or fixed columns by the data
        /// locations) with variable and value labels.
        /// </summary>
        public static void SaveToSPSSFile(EntryLog el, string strSyntax, string strData, ProjectDetailsPortable Pdp, WhyOpeningDataFile wodf, Encoding encData, bool isCSV)
        {
            StringBuilder sb = new StringBuilder();
            // UTF-8 is named UTF8. Other encodings go by their upper-cased web name, and a null
            // encoding takes the name of Encoding.Default.
            string encName = encData is UTF8Encoding ? "UTF8" : (encData ?? Encoding.Default).WebName.ToUpperInvariant();
            string serial = string.IsNullOrWhiteSpace(Pdp.SerialCSVHeader) ? AllTexts.CON_Serial_Name : Pdp.SerialCSVHeader;
            // A serial name that fails the export name rule is replaced by "Serial", so the
            // variable list only holds names the rule accepts.
            serial = regexExportName.IsMatch(serial) ? serial : "Serial";
            sb.AppendLine("* Syntax for " + Path.GetFileName(strData) + ".");
            sb.AppendLine("GET DATA /TYPE=TXT /FILE=" + SpssText(strData) + " /ENCODING=" + SpssText(encName));
            if (isCSV)
                sb.AppendLine("  /ARRANGEMENT=DELIMITED /DELCASE=LINE /FIRSTCASE=2 /DELIMITERS=\",\" /QUALIFIER='\"'");
            else
                sb.AppendLine("  /ARRANGEMENT=FIXED /FIRSTCASE=1");
            sb.AppendLine("  /VARIABLES=");
            // In CSV mode the serial has format F, at least 8 wide. In fixed mode it is read from
            // LocationSerial to LocationSerialEnd.
            sb.AppendLine(isCSV ? "  " + serial + " F" + Math.Max(Pdp.WidthSerial, 8) + ".0"
                : "  " + serial + " " + Pdp.LocationSerial + "-" + Pdp.LocationSerialEnd + " F" + Math.Max(Pdp.WidthSerial, 1) + ".0");
            List<Entry> entries = new List<Entry>();
            foreach (Entry e in Pdp.Entries)
            {
                if (!e.ExportIsNeeded) continue;
                string format = SpssFormat(e, out int width);
                // Fixed columns run from the location over the whole width, so location 15 with
                // width 4 gives 15-18. In fixed mode, entries with no location are left out of the
                // list and so also out of the labels below.
                if (isCSV)
                    sb.AppendLine("  " + e.Name + " " + format);
                else if (e.DataLocation > 0)
                    sb.AppendLine("  " + e.Name + " " + e.DataLocation + "-" + (e.DataLocation + width - 1) + " " + format);
                else
                    continue;
                // Only variables declared above are collected, so the labels never name an
                // undeclared variable.
                entries.Add(e);
            }
            sb.AppendLine(".");
            sb.AppendLine("VARIABLE LABELS");
            foreach (Entry e in entries)
                sb.AppendLine("  " + e.Name + " " + SpssText(e.TextWithoutName ?? e.Name));
            sb.AppendLine(".");
            // The first list answer opens VALUE LABELS and each later one is separated by "/". The
            // closing "." is written only if some labels were written.
            bool first = true;
            foreach (Entry e in entries)
            {
                if (!(e is QueVarEntry qve) || !qve.HasResponseFromList || !qve.HasOnePlusResponses) continue;
                sb.AppendLine(first ? "VALUE LABELS" : "  /");
                first = false;
                sb.AppendLine("  " + e.Name);
                foreach (Response r in qve.ResponseList)
                    sb.AppendLine("    " + r.ResponseNumber + " " + SpssText(r.Text));
            }
            if (!first)
                sb.AppendLine(".");
            sb.AppendLine("EXECUTE.");
            // The syntax is written as UTF-8 with a byte order mark. Write errors are not caught
            // here.
            File.WriteAllText(strSyntax, sb.ToString(), new UTF8Encoding(true));
        }

        /// <summary>
        /// Writes a Quantum spec: the serial, then an axis per entry placed by its data location
        /// (codes per column for list answers, values for numbers).
        /// </summary>
        public static void SaveToQuantumFile(EntryLog el, string strFile, ProjectDetailsPortable Pdp)
        {
            StringBuilder sb = new StringBuilder();
            // The heading reads the serial from LocationSerial to LocationSerialEnd and is
            // followed by the ed and end lines.
            sb.AppendLine("struct;read=0;ser=c(" + Pdp.LocationSerial + "," + Pdp.LocationSerialEnd + ")");
            sb.AppendLine("ed");
            sb.AppendLine("end");
            foreach (Entry e in Pdp.Entries)
            {
                // Entries that are not exported, are of another type or have no answer in the data
                // get no axis.
                if (!e.ExportIsNeeded || !(e is QueVarEntry qve) || !qve.HasAnswerInData)
                    continue;
                // An unplaced entry is logged and skipped, and the rest of the spec is still
                // written.
                if (qve.DataLocation <= 0)
                {
                    el.AddFault(e.Name, AllTexts.ERR_Entry_Location);
                    continue;
                }
                int width = Math.Max(qve.DataWidth, 1);
                int repeats = Math.Max(qve.DataRepeats, 1);
                // This is the last column of the whole field. For example, location 30, width 2
                // and repeats 3 give 35.
                int end = qve.DataLocation + width * repeats - 1;
                // Axis names keep only ASCII letters and digits, lower-cased, so "Q1_a" becomes
                // "q1a".
                string name = Regex.Replace(e.Name ?? "", "[^A-Za-z0-9]", "").ToLowerInvariant();
                sb.AppendLine("l " + name);
                sb.AppendLine("ttl" + (e.TextWithoutName ?? e.Name));
                sb.AppendLine("n10Base");
                // List answers get one row per response and numbers get a sum and a mean. Anything
                // else gets one Answered row that compares the whole field with as many blanks as
                // it has columns.
                if (qve.HasResponseFromList && qve.HasOnePlusResponses)
                {
                    foreach (Response r in qve.ResponseList)
                    {
                        // With one repeat the row tests columns L to L+width-1. With several
                        // repeats it gives the range up to end with the width as a third value,
                        // for example c(30,35,2).
                        string fields = repeats == 1 ? "c(" + qve.DataLocation + "," + (qve.DataLocation + width - 1) + ")"
                            : "c(" + qve.DataLocation + "," + end + "," + width + ")";
                        sb.AppendLine("n01" + r.Text + ";c=" + fields + ".in.(" + r.ResponseNumber + ")");
                    }
                }
                else if (DataGeneral.ColumnType(e) == typeof(long) || DataGeneral.ColumnType(e) == typeof(double))
                {
                    // Numbers are summed over the whole field, and a mean row follows with at
                    // least 2 decimals.
                    sb.AppendLine("n25;inc=c(" + qve.DataLocation + "," + end + ")");
                    sb.AppendLine("n12Mean;dec=" + Math.Max(qve.DecimalPlaces, 2));
                }
                else
                    sb.AppendLine("n01Answered;c=c(" + qve.DataLocation + "," + end + ")u$" + new string(' ', end - qve.DataLocation + 1) + "$");
            }
            // The spec is written in Encoding.Default, not in UTF-8 as the SPSS syntax is.
            File.WriteAllText(strFile, sb.ToString(), Encoding.Default);
        }
    }
}
