/*
 * Shows a CSV file in a read-only grid. ShowFile runs on Load and uses unsaved in-memory data, the
 * given file, or a file the user opens. It feeds each line of a file through SplitCSV into a table
 * that widens as rows need more columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows a CSV file as it is, one row a line, split into its columns.
    /// </summary>
    public partial class FormRawCSV : Form
    {
        private Companion mainClass;
        private ProjectDetailsPortable pdp;
        private SpreadFileDetails sfd;

        public FormRawCSV(Companion mainClassIn, ProjectDetailsPortable pdpIn, SpreadFileDetails sfdIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdp = pdpIn;
            sfd = sfdIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            buttonClose.Click += (s, e) => Close();
            Load += (s, e) => ShowFile();
        }

        private void ShowFile()
        {
            // Data made in memory and not saved yet (an export) is shown as it is.
            if (sfd?.DtInUse != null && !File.Exists(sfd.StrFullFileName)) { dataGridViewRaw.DataSource = sfd.DtInUse; return; }
            string file = sfd == null ? null : sfd.StrFullFileName;
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                using (OpenFileDialog ofd = new OpenFileDialog { Filter = "CSV|*.csv;*.txt|All files|*.*", InitialDirectory = mainClass.GetProjectDirectory() })
                {
                    // Cancelling the dialog closes the form, since there is nothing to show.
                    if (ofd.ShowDialog(this) != DialogResult.OK) { Close(); return; }
                    file = ofd.FileName;
                }
            }
            labelFile.Text = file;
            DataTable dt = new DataTable();
            foreach (string line in File.ReadLines(file))
            {
                List<string> cells = SplitCSV(line);
                while (dt.Columns.Count < cells.Count) dt.Columns.Add((dt.Columns.Count + 1).ToString());
                dt.Rows.Add(cells.Cast<object>().ToArray());
            }
            dataGridViewRaw.DataSource = dt;
        }

        /// <summary>
        /// Splits one CSV line at commas outside double quotes.
        /// </summary>
        internal static List<string> SplitCSV(string line)
        {
            List<string> cells = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"')
                {
                    // Inside quotes, a doubled quote stands for one quote. Any other quote opens
                    // or closes a quoted run and is not kept, so a,"b,c","d""e" splits into a, b,c
                    // and d"e.
                    if (quoted && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                    else quoted = !quoted;
                }
                else if (c == ',' && !quoted) { cells.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            // The last cell is always added, so an empty line gives one empty cell and a trailing
            // comma gives a trailing empty cell.
            cells.Add(sb.ToString());
            return cells;
        }
    }
}
