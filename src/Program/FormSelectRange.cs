/*
 * Asks for a From and To number pair for an entry, starting from the values the caller passes in.
 * When fromOnly is set the To box is disabled and To is made equal to From. The caller reads the
 * public From and To after OK.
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
    /// Asks for a range of numbers (From to To) for an entry.
    /// </summary>
    public partial class FormSelectRange : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        /// <summary>
        /// From and To keep the caller's values until OK is clicked, so after Cancel they are
        /// unchanged.
        /// </summary>
        public long From;
        public long To;

        public FormSelectRange(Companion mainClassIn, ProjectDistinct pdMainIn, SelectRangeType srt, bool fromOnly, long fromIn, long toIn, QueVarEntry queVar)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            From = fromIn;
            To = toIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            labelEntry.Text = queVar == null ? "" : queVar.Name + " " + queVar.Text;
            // The boxes keep their default minimum of 0, and setting Value below Minimum throws,
            // so negative starting values are shown as 0; for example -5 appears as 0.
            numericUpDownFrom.Maximum = numericUpDownTo.Maximum = long.MaxValue;
            numericUpDownFrom.Value = Math.Max(0, From);
            numericUpDownTo.Value = Math.Max(0, To);
            numericUpDownTo.Enabled = !fromOnly;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += (s, e) =>
            {
                From = (long)numericUpDownFrom.Value;
                // With fromOnly, a From of 3 yields the range 3 to 3.
                To = fromOnly ? From : (long)numericUpDownTo.Value;
                DialogResult = DialogResult.OK;
                Close();
            };
        }

    }
}
