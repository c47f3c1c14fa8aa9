using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The sample index (case.info beside the project): an XML table of the serials written to
    /// each sample file, with when and whether its numbers were encrypted.
    /// </summary>
    public static class HandleSampleIndex
    {
        public const string IndexFileName = "case.info";
        const string TableName = "Cases";

        /// <summary>
        /// Adds or updates one row per serial in iSampled (from index 1; 0 is unused) for the
        /// sample file just written.
        /// </summary>
        public static void WriteSampleIndex(ProjectSettings ps, DataRecordBlock drb, RawDataDetails rddOut, long[] iSampled)
        {
            // A null list writes nothing, and no index file is created.
            if (iSampled == null)
                return;
            try
            {
                ProjectDetailsPortable pdp = drb.PdpForData;
                // The index sits in the project directory, or beside the sample file when the
                // project has none.
                string strDir = pdp != null && !string.IsNullOrWhiteSpace(pdp.ProjectDirectory)
                    ? pdp.ProjectDirectory : Path.GetDirectoryName(rddOut.FullFileName);
                string strIndex = Path.Combine(strDir, IndexFileName);
                DataSet ds = new DataSet("SampleIndex");
                // Reading with the schema brings back the column types and the Serial primary key
                // that Rows.Find needs.
                if (File.Exists(strIndex))
                    ds.ReadXml(strIndex, XmlReadMode.ReadSchema);
                DataTable dt = ds.Tables.Contains(TableName) ? ds.Tables[TableName] : NewTable(ds);
                bool encrypted = pdp != null && !string.IsNullOrWhiteSpace(pdp.StrProjectKey);
                string strSample = Path.GetFileName(rddOut.FullFileName);
                // Index 0 is never read, and a zero serial is passed over.
                for (int i = 1; i < iSampled.Length; i++)
                {
                    if (iSampled[i] == 0)
                        continue;
                    // A serial already indexed keeps one row, overwritten, so it shows only the
                    // latest sample file. A new row gets just its Serial here.
                    DataRow dr = dt.Rows.Find(iSampled[i]) ?? dt.Rows.Add(iSampled[i]);
                    dr["SampleFile"] = strSample;
                    // Local time, as the clock gives it.
                    dr["DateSampled"] = DateTime.Now;
                    dr["Encrypted"] = encrypted;
                }
                ds.WriteXml(strIndex, XmlWriteMode.WriteSchema);
            }
            catch (Exception exc)
            {
                // Faults are shown, not thrown. The index keeps whatever was last written.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        static DataTable NewTable(DataSet ds)
        {
            DataTable dt = ds.Tables.Add(TableName);
            DataColumn dcSerial = dt.Columns.Add("Serial", typeof(long));
            dt.Columns.Add("SampleFile", typeof(string));
            dt.Columns.Add("DateSampled", typeof(DateTime));
            dt.Columns.Add("Encrypted", typeof(bool));
            // Serial is the key: one row per serial, and Find looks rows up by it.
            dt.PrimaryKey = new[] { dcSerial };
            return dt;
        }

        /// <summary>
        /// Reads sid.StrFileName into dsRef. The first pass also sets sid.Encrypted; a later pass
        /// drops the Telnum columns when the numbers are not to be shown.
        /// </summary>
        public static bool ReadSampleIndex(SampleIndexDetails sid, ProjectDetailsPortable Pdp, DataSet dsRef, bool firstPass)
        {
            try
            {
                // Rows and tables are both cleared, so a file with a different layout is not
                // merged into the last one read.
                dsRef.Clear();
                dsRef.Tables.Clear();
                dsRef.ReadXml(sid.StrFileName, XmlReadMode.ReadSchema);
                // A file without the Cases table counts as empty.
                if (!dsRef.Tables.Contains(TableName))
                {
                    MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + sid.StrFileName, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                DataTable dt = dsRef.Tables[TableName];
                if (firstPass)
                {
                    sid.Encrypted = PreventSampleDataAccess.None;
                    // One row marked true is enough to ask for the password. Missing or DBNull
                    // values count as not encrypted.
                    if (dt.Columns.Contains("Encrypted"))
                        foreach (DataRow dr in dt.Rows)
                            if (dr["Encrypted"] is bool b && b)
                                sid.Encrypted = PreventSampleDataAccess.Password;
                    return true;
                }
                if (!sid.ShowNumbers)
                    for (int i = dt.Columns.Count - 1; i >= 0; i--)
                        if (dt.Columns[i].ColumnName.StartsWith("Telnum", StringComparison.OrdinalIgnoreCase))
                            dt.Columns.RemoveAt(i);
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        /// <summary>
        /// Writes "&lt;index&gt; Report.csv": the count of cases per sample file, then the list of
        /// cases when asked for.
        /// </summary>
        public static void CreateSampleIndexReport(ProjectSettings ps, SampleIndexDetails sid, DataSet dsRef)
        {
            try
            {
                DataTable dt = dsRef.Tables[TableName];
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("SampleFile,Cases");
                // Null or DBNull file names become "" and are counted together.
                foreach (var g in System.Linq.Enumerable.GroupBy(System.Linq.Enumerable.Cast<DataRow>(dt.Rows), r => Convert.ToString(r["SampleFile"])))
                    sb.AppendLine(Quote(g.Key) + "," + System.Linq.Enumerable.Count(g));
                if (sid.IncludeList)
                {
                    sb.AppendLine();
                    string[] names = new string[dt.Columns.Count];
                    for (int i = 0; i < names.Length; i++)
                        names[i] = Quote(dt.Columns[i].ColumnName);
                    sb.AppendLine(string.Join(",", names));
                    foreach (DataRow dr in dt.Rows)
                    {
                        string[] values = new string[dt.Columns.Count];
                        for (int i = 0; i < values.Length; i++)
                            values[i] = Quote(Convert.ToString(dr[i]));
                        sb.AppendLine(string.Join(",", values));
                    }
                }
                // For example "C:\p\case.info" gives "C:\p\case Report.csv".
                string strReport = Path.ChangeExtension(sid.StrFileName, null) + " Report.csv";
                // The encoder writes a byte order mark before the text.
                File.WriteAllText(strReport, sb.ToString(), new UTF8Encoding(true));
                MessageBox.Show(AllTexts.INF_File_Saved + strReport, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        static string Quote(string s)
        {
            // Only fields with a comma or a quote are wrapped. Inner quotes are doubled, so a"b
            // becomes "a""b".
            return s != null && (s.Contains(",") || s.Contains("\"")) ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }
    }
}
