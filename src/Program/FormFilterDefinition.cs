/*
 * Edits the filter definition held in eui.euib. The box starts with its saved syntax, or with the
 * text ToStringQDF rebuilds when no syntax is kept. OK checks the new text against the project
 * before storing it, and nothing in eui changes unless the check passes, so Cancel or a failed
 * check keeps the earlier definition.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Asks for a filter definition; after OK the checked definition is in euInfo.euib.Dtc and its
    /// text in DefinitionText.
    /// </summary>
    public partial class FormFilterDefinition : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private FormEntryUpdate.EntryUpdateInfo eui;

        public FormFilterDefinition(Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            textBoxDefinition.Text = eui.euib.Dtc == null ? "" : (eui.euib.Dtc.Syntax ?? eui.euib.Dtc.ToStringQDF());
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += buttonOK_Click;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            EntryLog el = new EntryLog();
            DefTestCollection dtc = new DefTestCollection(textBoxDefinition.Text.Trim());
            // Empty text skips the check because || stops early; either failure shows the log in
            // labelStatus and keeps the form open.
            if (dtc.Syntax.Length == 0 || !CheckFilterClass.CheckBuildFilter(el, pdMain.Pdp, dtc))
            {
                labelStatus.Text = el.ToString();
                return;
            }
            dtc.DefinitionStatus = DefStatus.Full;
            eui.euib.Dtc = dtc;
            eui.euib.DefinitionText = dtc.Syntax;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
