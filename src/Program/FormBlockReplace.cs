/*
 * Edits a BlockReplaceInfo owned by the caller. The constructor copies its four settings into the
 * controls, and OK writes them back and ends with DialogResult.OK, so the caller reads bri after
 * ShowDialog. Cancel ends with DialogResult.Cancel and leaves bri as it was.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Asks for the search and replace settings of a block replace (the caller does the replacing).
    /// </summary>
    public partial class FormBlockReplace : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private BlockReplaceInfo bri;

        public FormBlockReplace(Companion mainClassIn, ProjectDistinct pdMainIn, BlockReplaceInfo briIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            bri = briIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            textBoxSearch.Text = bri.StrSearch;
            textBoxReplace.Text = bri.StrReplace;
            checkBoxIgnoreCase.Checked = bri.IgnoreCase;
            checkBoxRegular.Checked = bri.IsRegular;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += buttonOK_Click;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An empty search text leaves the window open and bri unchanged.
            if (string.IsNullOrEmpty(textBoxSearch.Text)) return;
            if (checkBoxRegular.Checked)
            {
                // The Regex is built only to test the pattern. An invalid one such as "a(" throws
                // ArgumentException, its message is shown, and the window stays open for
                // correction. When Regular is off, the text is not checked.
                try { new Regex(textBoxSearch.Text); }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Written only after every check passes, so a rejected OK never leaves bri partly
            // updated.
            bri.StrSearch = textBoxSearch.Text;
            bri.StrReplace = textBoxReplace.Text;
            bri.IgnoreCase = checkBoxIgnoreCase.Checked;
            bri.IsRegular = checkBoxRegular.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
