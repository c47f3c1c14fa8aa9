using System;
using System.Data;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Writes the project's texts to a sheet (Name, Number, Text: one row for an entry's text with
    /// no number, one row per response with its number) so they can be edited outside the program,
    /// and reads an edited sheet back. Every text changed is logged; an empty log means no change.
    /// </summary>
    public static class ProjectAllTexts
    {
        /// <summary>
        /// Update reads the columns by position (0, 1, 2), not by these names, so a sheet must keep
        /// this order; the names serve only the output and the fault text.
        /// </summary>
        private const string ColName = "Name";
        private const string ColNumber = "Number";
        private const string ColText = "Text";

        /// <summary>Only the response texts.</summary>
        public static void OutputAllResponseTexts(ProjectDetailsPortable Pdp, ref DataSet dsProject)
        {
            // No entry-text rows are written here, only one row per response.
            dsProject = MakeDataSet(Pdp, false, true);
        }

        /// <summary>The entry texts, and with All the response texts as well.</summary>
        public static void OutputAllTexts(Companion mainClass, ProjectDetailsPortable Pdp, EntryLog elLog, out DataSet dsProject, bool All)
        {
            // With All false only the entry-text rows are written.
            dsProject = MakeDataSet(Pdp, true, All);
        }

        public static void UpdateResponseTexts(Companion mainClass, ProjectDistinct pdMain, EntryLog elLog, DataSet dsIn)
        {
            Update(mainClass, pdMain, elLog, dsIn, false);
        }

        public static void UpdateAllTexts(Companion mainClass, ProjectDistinct pdMain, EntryLog elLog, DataSet dsIn)
        {
            Update(mainClass, pdMain, elLog, dsIn, true);
        }

        /// <summary>
        /// Entries keep project order, and an entry's text row comes before its responses. For an
        /// entry Q1 with text "Age" and responses 1 "Young" and 2 "Old" the rows are (Q1, "", Age),
        /// (Q1, 1, Young), (Q1, 2, Old). A null text is written as "".
        /// </summary>
        private static DataSet MakeDataSet(ProjectDetailsPortable Pdp, bool entryTexts, bool responseTexts)
        {
            DataTable dt = new DataTable(AllTexts.CON_Text_File);
            dt.Columns.Add(ColName, typeof(string));
            dt.Columns.Add(ColNumber, typeof(string));
            dt.Columns.Add(ColText, typeof(string));
            foreach (Entry e in Pdp.Entries)
            {
                if (entryTexts)
                    dt.Rows.Add(e.Name, "", e.Text ?? "");
                if (responseTexts && e is QueVarEntry qve && qve.ResponseList != null)
                {
                    foreach (Response r in qve.ResponseList)
                        dt.Rows.Add(e.Name, r.ResponseNumber.ToString(), r.Text ?? "");
                }
            }
            DataSet ds = new DataSet(AllTexts.CON_Author_XML);
            ds.Tables.Add(dt);
            return ds;
        }

        // Rows whose entry or response is not in the project are logged as faults and skipped.
        private static void Update(Companion mainClass, ProjectDistinct pdMain, EntryLog elLog, DataSet dsIn, bool entryTexts)
        {
            // Only the first table is read; any further tables are ignored.
            if (dsIn == null || dsIn.Tables.Count == 0)
            {
                elLog.AddFault(AllTexts.CON_Text_File, AllTexts.ERR_File_Empty);
                return;
            }
            DataTable dt = dsIn.Tables[0];
            if (dt.Columns.Count < 3)
            {
                elLog.AddFault(AllTexts.CON_Text_File, AllTexts.ERR_Missing_Type + " " + ColName + ", " + ColNumber + ", " + ColText);
                return;
            }
            bool changed = false;
            foreach (DataRow row in dt.Rows)
            {
                // Name and number are trimmed, but the text is taken as written, so added leading
                // or trailing spaces count as a change. A DBNull cell becomes "".
                string name = row[0]?.ToString().Trim() ?? "";
                string number = row[1]?.ToString().Trim() ?? "";
                string text = row[2] == DBNull.Value ? "" : row[2].ToString();
                // Rows with a blank name are skipped without a fault.
                if (name.Length == 0)
                    continue;
                Entry e = pdMain.Pdp.Entries.GetEntry(name);
                if (e == null)
                {
                    elLog.AddFault(name, AllTexts.ERR_Entry_Missing);
                    continue;
                }
                // A row with no number holds an entry text. On a response-only update it is
                // skipped silently rather than logged.
                if (number.Length == 0)
                {
                    // A null text counts as "", so an empty cell does not turn a null into "" or
                    // log a change.
                    if (entryTexts && (e.Text ?? "") != text)
                    {
                        e.Text = text;
                        elLog.AddInformation(name, AllTexts.INF_Logic_Changed);
                        changed = true;
                    }
                    continue;
                }
                Response r = null;
                // A number that is not an integer, or an entry that is not a QueVarEntry, is
                // logged as a missing entry, the same as an unknown response number.
                if (int.TryParse(number, out int iNumber) && e is QueVarEntry qve && qve.ResponseList != null)
                    r = qve.ResponseList.GetResponseNumber(iNumber);
                if (r == null)
                {
                    elLog.AddFault(name + " " + number, AllTexts.ERR_Entry_Missing);
                    continue;
                }
                if ((r.Text ?? "") != text)
                {
                    r.Text = text;
                    elLog.AddInformation(name + " " + number, AllTexts.INF_Logic_Changed);
                    changed = true;
                }
            }
            // The change event is raised once after all rows, and only when at least one text
            // changed.
            if (changed)
                pdMain.Pdp.ProjectChangedPostEvent(true, mainClass);
        }
    }
}
