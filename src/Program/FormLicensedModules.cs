/*
 * Shows the rows of a module table whose number, held in the first column, appears in the given
 * list. The list view is filled when the form loads, with one column per table column.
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
    /// Lists the modules (rows of the module table) whose numbers a licence holds.
    /// </summary>
    public partial class FormLicensedModules : Form
    {
        private Companion mainClass;
        private DataTable dtModules;
        private int[] numbers;

        public FormLicensedModules(Companion mainClassIn, string strTitle, DataTable dtModulesIn, int[] numbersIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            dtModules = dtModulesIn;
            // A null list becomes empty, so no rows are shown rather than failing.
            numbers = numbersIn ?? new int[0];
            labelLicence.Text = strTitle;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            buttonOK.DialogResult = DialogResult.OK;
            Load += (s, e) => ShowModules();
        }

        /// <summary>
        /// The first column holds the module number; every column is shown.
        /// </summary>
        private void ShowModules()
        {
            if (dtModules == null) return;
            foreach (DataColumn dc in dtModules.Columns) listViewModules.Columns.Add(dc.ColumnName, 120);
            foreach (DataRow dr in dtModules.Rows)
            {
                // The first cell is converted to text and parsed as a number; with numbers {3, 7},
                // a row holding "7" is shown, while rows holding "12" or a non-numeric text are
                // skipped.
                if (!int.TryParse(Convert.ToString(dr[0]), out int n) || Array.IndexOf(numbers, n) < 0) continue;
                ListViewItem lvi = new ListViewItem(Convert.ToString(dr[0]));
                for (int i = 1; i < dtModules.Columns.Count; i++) lvi.SubItems.Add(Convert.ToString(dr[i]));
                listViewModules.Items.Add(lvi);
            }
        }
    }
}
