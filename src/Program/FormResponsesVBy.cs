/*
 * Makes one variable response for each value from From to To inclusive, going up by Step, and
 * leaves them in rcToAdd for the caller once the dialog has closed. Each response text is the
 * prefix followed by the value. The result is OK only when at least one response was made.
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
    /// Makes new variable responses for a range of values, From to To in steps.
    /// </summary>
    public partial class FormResponsesVBy : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private string strName;
        private int useIndex;
        /// <summary>
        /// The new responses, read by the caller after OK.
        /// </summary>
        public ResponseCollection rcToAdd = new ResponseCollection();

        public FormResponsesVBy(Companion mainClassIn, ProjectDistinct pdMainIn, string strNameIn, int useIndexIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            strName = strNameIn;
            useIndex = useIndexIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            Text = Text + " " + strName;
            // All three boxes allow values up to 1,000,000; From and To keep the control's default
            // minimum of 0.
            numericUpDownFrom.Maximum = numericUpDownTo.Maximum = numericUpDownBy.Maximum = 1000000;
            numericUpDownFrom.Value = 1;
            numericUpDownTo.Value = 10;
            // Step is at least 1, so the loop always moves forward and ends.
            numericUpDownBy.Minimum = 1;
            numericUpDownBy.Value = 1;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += (s, e) =>
            {
                // From 1, To 10, Step 3 gives the values 1, 4, 7 and 10; a From above To gives no
                // responses.
                for (decimal v = numericUpDownFrom.Value; v <= numericUpDownTo.Value; v += numericUpDownBy.Value)
                {
                    // With prefix "Size " the value 4 becomes the text "Size 4".
                    rcToAdd.Add(new VariableResponse { Text = textBoxPrefix.Text + v.ToString(), dtc = new DefTestCollection() });
                }
                // An empty range closes with Cancel, so the caller adds nothing.
                DialogResult = rcToAdd.Count > 0 ? DialogResult.OK : DialogResult.Cancel;
                Close();
            };
        }

    }
}
