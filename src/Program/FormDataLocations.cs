/*
 * Lists one row for each question or variable that has an answer in the data: name, start, width,
 * repeat count, last position and text. The rows are built when the window loads. Copy puts them
 * on the clipboard as tab-separated lines, one per row, with fields in column order.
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
    /// Project > Data locations: where each entry sits in the data (start, width, repeats, end).
    /// </summary>
    public partial class FormDataLocations : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;

        public FormDataLocations(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            // Six columns: Text is 220 pixels wide and the rest are 60. This order must match the
            // order in which ShowLocations adds subitems, or values land under the wrong headings.
            foreach (string c in new[] { "Entry", "Start", "Width", "Repeats", "End", "Text" }) listViewLocations.Columns.Add(c, c == "Text" ? 220 : 60);
            buttonClose.Click += (s, e) => Close();
            buttonCopy.Click += (s, e) => Clipboard.SetText(string.Join(Environment.NewLine, listViewLocations.Items.Cast<ListViewItem>()
                .Select(l => string.Join("\t", l.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(si => si.Text)))));
            Load += (s, e) => ShowLocations();
        }

        private void ShowLocations()
        {
            // Suspends redrawing while the rows are rebuilt; EndUpdate at the end shows them all
            // at once.
            listViewLocations.BeginUpdate();
            listViewLocations.Items.Clear();
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                if (!(pdMain.Pdp.Entries[i] is QueVarEntry qv) || !qv.HasAnswerInData) continue;
                // A repeat count of 0 or less is shown and used as 1, so an entry that occurs once
                // still spans its width.
                int repeats = Math.Max(1, qv.DataRepeats);
                ListViewItem lvi = new ListViewItem(qv.Name);
                lvi.SubItems.Add(qv.DataLocation.ToString());
                lvi.SubItems.Add(qv.DataWidth.ToString());
                lvi.SubItems.Add(repeats.ToString());
                // Last position used: start + width × repeats − 1. For example, start 10, width 3
                // and 4 repeats give 10 + 12 − 1 = 21, covering positions 10 to 21 inclusive.
                lvi.SubItems.Add((qv.DataLocation + qv.DataWidth * repeats - 1).ToString());
                lvi.SubItems.Add(qv.Text);
                listViewLocations.Items.Add(lvi);
            }
            listViewLocations.EndUpdate();
        }
    }
}
