/*
 * Lists the table names of the spreadsheet's data set and on OK stores the chosen index in
 * sfd.WhichWorksheet. Cancel leaves it unchanged.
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
    /// Chooses which worksheet of a spreadsheet file is used (sfd.WhichWorksheet).
    /// </summary>
    public partial class FormRawCSVType : Form
    {
        private Companion mainClass;
        private SpreadFileDetails sfd;

        public FormRawCSVType(Companion mainClassIn, SpreadFileDetails sfdIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            sfd = sfdIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            foreach (DataTable dt in sfd.DsSpread.Tables) listBoxSheets.Items.Add(dt.TableName);
            // The stored index is clamped into range, so 5 with three sheets selects the third
            // sheet and a negative value selects the first.
            if (listBoxSheets.Items.Count > 0) listBoxSheets.SelectedIndex = Math.Max(0, Math.Min(sfd.WhichWorksheet, listBoxSheets.Items.Count - 1));
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += (s, e) =>
            {
                // No selection (-1) is stored as 0.
                sfd.WhichWorksheet = Math.Max(0, listBoxSheets.SelectedIndex);
                DialogResult = DialogResult.OK;
                Close();
            };
        }

    }
}
