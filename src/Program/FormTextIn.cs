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
    /// Fills the new question shown in FormEntryUpdate from pasted text: the first line is its text, each further line a response.
    /// </summary>
    public partial class FormTextIn : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private FormEntryUpdate formEU;

        public FormTextIn(Companion mainClassIn, FormEntryUpdate formEUIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            formEU = formEUIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            if (Clipboard.ContainsText()) textBoxText.Text = Clipboard.GetText();
            buttonCancel.Click += (s, e) => Close();
            buttonOK.Click += buttonOK_Click;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string[] lines = textBoxText.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            if (lines.Length == 0) return;
            // The callers (Insert > From text, New > Use text) have already made the question shown.
            QuestionEntry qe = formEU.eui.euib.QeShowing;
            if (qe == null) return;
            formEU.eui.euib.ChangedThisEntry = true;
            qe.Text = lines[0];
            qe.ResponseList = new ResponseCollection();
            for (int i = 1; i < lines.Length; i++) qe.ResponseList.Add(new QuestionResponse { Text = lines[i], ResponseNumber = i });
            formEU.usercontrolQ.EntryUpdateShowQuestion(EntryParts.NotSpecified, true, true);
            CompanionTools.EntryHasBeenChanged(pdMain, formEU, qe);
            Close();
        }
    }
}
