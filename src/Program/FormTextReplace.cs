/*
 * Runs a search-and-replace over the texts of the selected entries and over the response texts of
 * any QueVarEntry among them. The search settings are held in a BlockReplaceInfo, which fills the
 * dialog when it opens and takes the dialog's values back when OK is pressed. The OK handler
 * builds a single Regex and applies it to each selected entry. Each entry that changed is counted
 * and reported once.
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
    /// Replaces text in the names' texts and response texts of the selected entries.
    /// </summary>
    public partial class FormTextReplace : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private BlockReplaceInfo bri;

        public FormTextReplace(Companion mainClassIn, ProjectDistinct pdMainIn, BlockReplaceInfo briIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            // With no settings passed in, a new instance is used that starts with case ignored. A
            // passed-in instance is updated in place by OK.
            bri = briIn ?? new BlockReplaceInfo { IgnoreCase = true };
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            textBoxSearch.Text = bri.StrSearch;
            textBoxReplace.Text = bri.StrReplace;
            checkBoxIgnoreCase.Checked = bri.IgnoreCase;
            checkBoxRegular.Checked = bri.IsRegular;
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += (s, e) => Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An empty search does nothing, and the settings are not updated.
            if (string.IsNullOrEmpty(textBoxSearch.Text)) return;
            bri.StrSearch = textBoxSearch.Text;
            bri.StrReplace = textBoxReplace.Text;
            bri.IgnoreCase = checkBoxIgnoreCase.Checked;
            bri.IsRegular = checkBoxRegular.Checked;
            // In plain mode the text is escaped, so "a.b" matches only the literal "a.b".
            string pattern = bri.IsRegular ? bri.StrSearch : Regex.Escape(bri.StrSearch);
            Regex rx;
            // In regular-expression mode an invalid pattern, such as an unclosed "(", throws here
            // and is reported instead of being applied.
            try { rx = new Regex(pattern, bri.IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None); }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int changed = 0;
            for (int i = 0; i < pdMain.Pdp.EntryListInfoSelected.Count; i++)
            {
                Entry en = pdMain.Pdp.EntryListInfoSelected[i].EntryGet;
                bool has = false;
                // The IsMatch test comes first so that an entry without a match is neither
                // rewritten nor counted.
                if (en.Text != null && rx.IsMatch(en.Text))
                {
                    en.Text = rx.Replace(en.Text, bri.StrReplace ?? "");
                    has = true;
                }
                if (en is QueVarEntry qv && qv.ResponseList != null)
                {
                    foreach (Response r in qv.ResponseList)
                    {
                        if (r.Text != null && rx.IsMatch(r.Text))
                        {
                            r.Text = rx.Replace(r.Text, bri.StrReplace ?? "");
                            has = true;
                        }
                    }
                }
                // An entry is flagged as changed once, however many of its texts matched.
                if (has)
                {
                    changed++;
                    CompanionTools.EntryHasBeenChanged(pdMain, this, en);
                }
            }
            // Shows changed over selected entries, for example "3 / 10".
            labelResult.Text = changed.ToString() + " / " + pdMain.Pdp.EntryListInfoSelected.Count.ToString();
        }
    }
}
