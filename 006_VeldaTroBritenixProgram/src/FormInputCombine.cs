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
    /// Answers > Combine: reads several data files of the project and writes their records, one after another, to one CSV file.
    /// </summary>
    public partial class FormInputCombine : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private InputCombineFileInfoList icfil = new InputCombineFileInfoList();

        public FormInputCombine(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            listViewFiles.Columns.Add("File", 320);
            listViewFiles.Columns.Add("Records", 80);
            buttonAdd.Click += buttonAdd_Click;
            buttonRemove.Click += (s, e) =>
            {
                foreach (ListViewItem lvi in listViewFiles.SelectedItems.Cast<ListViewItem>().ToList())
                {
                    icfil.RemoveAll(f => f.lvi == lvi);
                    listViewFiles.Items.Remove(lvi);
                }
            };
            buttonCancel.Click += (s, e) => Close();
            buttonOK.Click += buttonOK_Click;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            InputCombineFileInfo icfi = new InputCombineFileInfo
            {
                dfdl = new DataFileDataList(),
                dfo = new DataFileOptions(DataEditChecks.IgnoreEditChecksAll, false, true)
            };
            FormDataOpen formDO = new FormDataOpen(mainClass, pdMain, icfi.dfdl, DataReadRequest.New, icfi.dfo);
            icfi.FormDO = formDO;
            formDO.DataOpenNewFile += (s, ea) =>
            {
                icfi.dfd = mainClass.dfdc[icfi.dfdl[0]];
                icfi.drb = icfi.dfd.drb;
            };
            formDO.DataOpenFinished += (s, cea) =>
            {
                if (cea.Cancel || icfi.drb == null) return;
                icfi.lvi = new ListViewItem(icfi.dfd.strFullName);
                icfi.lvi.SubItems.Add(icfi.drb.DataTable.Rows.Count.ToString());
                listViewFiles.Items.Add(icfi.lvi);
                icfil.Add(icfi);
            };
            formDO.ShowDialog(this);
        }

        private static string Quote(string s)
        {
            return s.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }

        /// <summary>
        /// Columns are matched by name; the columns of the first file set the layout.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (icfil.Count < 2) return;
            string file;
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = "CSV|*.csv", DefaultExt = "csv", InitialDirectory = mainClass.GetProjectDirectory() })
            {
                if (sfd.ShowDialog(this) != DialogResult.OK) return;
                file = sfd.FileName;
            }
            List<string> cols = icfil[0].drb.DataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            int rows = 0;
            using (StreamWriter sw = new StreamWriter(file, false, Encoding.UTF8))
            {
                sw.WriteLine(string.Join(",", cols.Select(Quote)));
                foreach (InputCombineFileInfo icfi in icfil)
                {
                    DataTable dt = icfi.drb.DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        sw.WriteLine(string.Join(",", cols.Select(c => dt.Columns.Contains(c) ? Quote(Convert.ToString(dr[c])) : "")));
                        rows++;
                    }
                }
            }
            labelStatus.Text = rows.ToString() + " " + AllTexts.INF_File_Records + " " + file;
        }
    }
}
