/*
 * Builds a four-column table of entry, answer text, count and a blank code, with one block of rows
 * for each chosen entry. It then saves the table as CSV and tells the user either how many rows
 * were written or that the file could not be updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Writes a coding file: each distinct text answer of the chosen entries with its count and an
    /// empty code column to fill in.
    /// </summary>
    public static class CodeExportCoding
    {
        public static void ExportCodingFile(Companion mainClass, string strFileName, List<string> entryNames, DataRecordBlock drb)
        {
            DataTable dt = new DataTable("Coding");
            dt.Columns.Add("Entry", typeof(string));
            dt.Columns.Add("Text", typeof(string));
            dt.Columns.Add("Count", typeof(string));
            dt.Columns.Add("Code", typeof(string));
            foreach (string name in entryNames)
            {
                // A name that is not a column of the data is skipped without notice.
                if (!drb.DataTable.Columns.Contains(name))
                    continue;
                HashtableStringCount hsc = new HashtableStringCount();
                foreach (DataRow dr in drb.DataTable.Rows)
                {
                    // Deleted rows and DB nulls are passed over. Text is trimmed, so answers that
                    // differ only in outer blanks are counted together, and blank answers are
                    // dropped.
                    if (dr.RowState == DataRowState.Deleted || dr[name] == DBNull.Value) continue;
                    string text = dr[name].ToString().Trim();
                    if (text.Length > 0)
                        hsc.IncludeOrAdd(new ListStringCount(text, 1));
                }
                foreach (ListStringCount lsc in new ListStringCountCollection(hsc, true))
                    dt.Rows.Add(name, lsc.Identifier, lsc.Count.ToString(), null);
            }
            SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = strFileName, DtInUse = dt };
            // A negative count means the save failed, and then the error box names the file.
            long count = HandleSpread.SaveDataToCSV(sfd, CSVSaveType.Standard);
            if (count < 0)
                MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + strFileName, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                MessageBox.Show(mainClass, count + AllTexts.INF_File_RowsWritten + strFileName, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
