/*
 * Shows, for one data file, how many records answer each project entry that is a column of the
 * file's table, and, for entries with list responses, how many give each response. The file comes
 * either from the constructor, and then Load fills the list, or from FileToReadOpenDS, which opens
 * a file and fills the list once opening finishes. ShowSummary rebuilds the whole list each time,
 * and Add writes one row with its percentage.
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
    /// Analysis > Summary: for each entry in the data, how many records answer it and, for list answers, how many give each response.
    /// </summary>
    public partial class FormDataSummary : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private DataFileData dfd;
        private DataFileDataList dfdl;

        public FormDataSummary(Companion mainClassIn, ProjectDistinct pdMainIn, DataFileData dfdIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            dfd = dfdIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            foreach (string c in new[] { "Entry", "Response", "Text", "Count", "%" }) listViewSummary.Columns.Add(c, c == "Text" ? 200 : 70);
            buttonClose.Click += (s, e) => Close();
            // Copies every list row as its cells joined by tabs, with rows joined by newlines, so
            // it pastes into a grid as one row per line.
            buttonCopy.Click += (s, e) => Clipboard.SetText(string.Join(Environment.NewLine, listViewSummary.Items.Cast<ListViewItem>()
                .Select(l => string.Join("\t", l.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(si => si.Text)))));
            // If no file was passed in, the list stays empty until FileToReadOpenDS supplies one.
            Load += (s, e) => { if (dfd != null) ShowSummary(); };
        }

        /// <summary>
        /// Opens the data file to summarise through FormDataOpen.
        /// </summary>
        internal void FileToReadOpenDS()
        {
            dfdl = new DataFileDataList();
            FormDataOpen formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.Normal,
                new DataFileOptions(DataEditChecks.IgnoreEditChecksAll, false, true));
            AddOwnedForm(formDO);
            // The opened file is looked up in mainClass.dfdc through the first item FormDataOpen
            // puts in dfdl.
            formDO.DataOpenNewFile += (s, e) => dfd = mainClass.dfdc[dfdl[0]];
            formDO.DataOpenFinished += (s, cea) => { if (!cea.Cancel && dfd != null) ShowSummary(); };
            formDO.Show();
        }

        private void ShowSummary()
        {
            DataTable dt = dfd.drb.DataTable;
            int n = dt.Rows.Count;
            labelFile.Text = dfd.strFullName + "  (" + n.ToString() + ")";
            listViewSummary.BeginUpdate();
            listViewSummary.Items.Clear();
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                Entry en = pdMain.Pdp.Entries[i];
                if (!dt.Columns.Contains(en.Name)) continue;
                // Null and whitespace-only cells become an empty string, so they count as
                // unanswered.
                List<string> values = dt.Rows.Cast<DataRow>().Select(dr => dr.IsNull(en.Name) ? "" : dr[en.Name].ToString().Trim()).ToList();
                int answered = values.Count(v => v.Length > 0);
                // The entry row's percentage is of all records, so 150 answered out of 200 gives
                // 75.0.
                Add(en.Name, "", en.Text, answered, n);
                if (en is QueVarEntry qv && qv.HasResponseFromList && qv.ResponseList != null)
                {
                    foreach (Response r in qv.ResponseList)
                    {
                        // A record counts once for each response number its value contains, so the
                        // response counts can add up to more than the answered count.
                        int count = values.Count(v => DataConvert.GetMultiIntFromDataQuick(v).Contains(r.ResponseNumber));
                        // Response percentages are of answered records, so 30 out of 150 gives
                        // 20.0.
                        Add("", r.ResponseNumber.ToString(), r.Text, count, answered);
                    }
                }
            }
            listViewSummary.EndUpdate();
        }

        private void Add(string name, string code, string text, int count, int of)
        {
            ListViewItem lvi = new ListViewItem(name);
            lvi.SubItems.Add(code);
            lvi.SubItems.Add(text);
            lvi.SubItems.Add(count.ToString());
            // With a zero denominator (an empty file, or an entry that no record answered), the %
            // cell is left blank instead of dividing by zero.
            lvi.SubItems.Add(of > 0 ? (100d * count / of).ToString("0.0") : "");
            listViewSummary.Items.Add(lvi);
        }
    }
}
