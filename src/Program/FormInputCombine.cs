/*
 * Gathers data files one at a time through FormDataOpen and writes all their records into a single
 * CSV file. Each added file becomes an InputCombineFileInfo in icfil, linked to its row in the
 * list view by lvi, which is how Remove finds it. A file is only added after FormDataOpen raises
 * DataOpenNewFile, which sets its data file and reader, and then DataOpenFinished without
 * cancelling.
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
    /// Answers > Combine: reads several data files of the project and writes their records, one after another, to one CSV file.
    /// </summary>
    public partial class FormInputCombine : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        /// <summary>
        /// Kept in the order files were added; that order sets the order of records in the output,
        /// and the first item sets the columns.
        /// </summary>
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
                // The selection is copied to a list first, because removing items from the list
                // view changes SelectedItems while it is being enumerated.
                foreach (ListViewItem lvi in listViewFiles.SelectedItems.Cast<ListViewItem>().ToList())
                {
                    // The item is matched by reference to the ListViewItem created for it when it
                    // was added.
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
            // The first key in the file's data list is used to look up its details in
            // mainClass.dfdc, which also supply the reader.
            formDO.DataOpenNewFile += (s, ea) =>
            {
                icfi.dfd = mainClass.dfdc[icfi.dfdl[0]];
                icfi.drb = icfi.dfd.drb;
            };
            formDO.DataOpenFinished += (s, cea) =>
            {
                // A cancelled open, or one that never produced a reader, adds nothing, so every
                // item in icfil has a reader and a list row.
                if (cea.Cancel || icfi.drb == null) return;
                icfi.lvi = new ListViewItem(icfi.dfd.strFullName);
                icfi.lvi.SubItems.Add(icfi.drb.DataTable.Rows.Count.ToString());
                listViewFiles.Items.Add(icfi.lvi);
                icfil.Add(icfi);
            };
            formDO.ShowDialog(this);
        }

        /// <summary>
        /// Each file's records go out as data CSV (serial and entry texts); the columns of the
        /// first file set the layout and the others are matched to it by name.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Fewer than two files does nothing, without a message.
            if (icfil.Count < 2) return;
            string file;
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = "CSV|*.csv", DefaultExt = "csv", InitialDirectory = mainClass.GetProjectDirectory() })
            {
                if (sfd.ShowDialog(this) != DialogResult.OK) return;
                file = sfd.FileName;
            }
            SpreadFileDetails sfdOut = new SpreadFileDetails(false) { StrFullFileName = file };
            sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, file, 10000L);
            sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, file);
            // The first file's output fills sfdOut.DtInUse; the later files' rows are appended to
            // that same table, so the single save below writes them all.
            icfil[0].drb.OutputCSVData(DataSelected.All, false, sfdOut);
            DataTable dtAll = sfdOut.DtInUse;
            foreach (InputCombineFileInfo icfi in icfil.Skip(1))
            {
                SpreadFileDetails sfdNext = new SpreadFileDetails(false);
                icfi.drb.OutputCSVData(DataSelected.All, false, sfdNext);
                foreach (DataRow dr in sfdNext.DtInUse.Rows)
                {
                    DataRow drAll = dtAll.NewRow();
                    // Columns are matched by name. For example, if the first file has Serial, Q1
                    // and Q2 and a later one has Serial, Q2 and Q3, its rows keep Serial and Q2,
                    // leave Q1 empty, and lose Q3.
                    foreach (DataColumn dc in dtAll.Columns)
                        if (sfdNext.DtInUse.Columns.Contains(dc.ColumnName)) drAll[dc.ColumnName] = dr[dc.ColumnName];
                    dtAll.Rows.Add(drAll);
                }
            }
            // The returned record count is shown in the status line, and the output's resources
            // are closed only after the save.
            long rows = HandleSpread.SaveDataToCSV(sfdOut, CSVSaveType.ResponseTexts);
            sfdOut.CloseAll();
            labelStatus.Text = rows.ToString() + " " + AllTexts.INF_File_Records + " " + file;
        }
    }
}
