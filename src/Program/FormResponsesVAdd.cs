/*
 * Turns the lines typed in the text box into new variable responses, one per non-blank line, and
 * leaves them in rcToAdd for the caller to read once the dialog has closed. The dialog title adds
 * the name passed in, and the result is OK only when at least one response was made.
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
    /// Makes new variable responses from texts typed one a line.
    /// </summary>
    public partial class FormResponsesVAdd : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private string strName;
        private int useIndex;
        /// <summary>
        /// The new responses, read by the caller after OK.
        /// </summary>
        public ResponseCollection rcToAdd = new ResponseCollection();

        public FormResponsesVAdd(Companion mainClassIn, ProjectDistinct pdMainIn, string strNameIn, int useIndexIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            strName = strNameIn;
            useIndex = useIndexIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            Text = Text + " " + strName;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += (s, e) =>
            {
                // Lines are trimmed and blank ones dropped: "  Red ", "" and "Blue" give two
                // responses, "Red" and "Blue", in that order.
                foreach (string line in textBoxTexts.Lines.Select(l => l.Trim()).Where(l => l.Length > 0))
                {
                    // Each response gets only its text and an empty test collection; no response
                    // number is set here.
                    rcToAdd.Add(new VariableResponse { Text = line, dtc = new DefTestCollection() });
                }
                // With no usable lines the result is Cancel, so the caller adds nothing.
                DialogResult = rcToAdd.Count > 0 ? DialogResult.OK : DialogResult.Cancel;
                Close();
            };
        }

    }
}
