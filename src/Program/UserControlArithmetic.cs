/*
 * Lets the user edit an entry's arithmetic definition, its text and an undefined-as-zero flag,
 * writing each into eui.euib as it changes. EntryUpdateShowArithmetic fills the boxes from
 * eui.euib while the showing counter holds back their events, then parses the definition quietly.
 * Edits reach Changed, which copies the text and flag back, re-parses only when the definition box
 * changed, and raises ehArithmeticUpdated.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public delegate void EventHandlerArithmeticUpdated(object sender, EventArgsArithmeticUpdated eaau);

    /// <summary>
    /// Edits a variable's arithmetic (eui.euib.Dac), its text (DefinitionText) and the undefined
    /// as zero flag; raises ehArithmeticUpdated on each edit.
    /// </summary>
    public partial class UserControlArithmetic : UserControl
    {
        public event EventHandlerArithmeticUpdated ehArithmeticUpdated;

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private FormEntryUpdate.EntryUpdateInfo eui;
        /// <summary>
        /// Above zero while the boxes are filled from code, so Changed ignores the TextChanged and
        /// CheckedChanged events that the filling raises; being a counter, such calls can nest.
        /// </summary>
        private int showing;

        public UserControlArithmetic(Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            InitializeComponent();
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            textBoxText.TextChanged += (s, e) => Changed(ArithmeticUpdated.WhatChanged.Text);
            textBoxDefinition.TextChanged += (s, e) => Changed(ArithmeticUpdated.WhatChanged.Definition);
            checkBoxUndefinedAsZero.CheckedChanged += (s, e) => Changed(ArithmeticUpdated.WhatChanged.InputFlags);
        }

        internal void EntryUpdateShowArithmetic(EntryParts ep, bool alsoFront, bool switchTab)
        {
            showing++;
            textBoxText.Text = eui.euib.DefinitionText ?? "";
            // A stored Syntax is shown as it was typed; only when there is none is the parsed form
            // printed back through ToStringQDF.
            textBoxDefinition.Text = eui.euib.Dac == null ? "" : (eui.euib.Dac.Syntax ?? eui.euib.Dac.ToStringQDF());
            checkBoxUndefinedAsZero.Checked = eui.euib.UndefinedAsZero;
            showing--;
            IsDefinitionFaulty(true);
        }

        /// <summary>
        /// Parses and checks the arithmetic into eui.euib.Dac; true when it cannot be used.
        /// </summary>
        internal bool IsDefinitionFaulty(bool quiet)
        {
            EntryLog el = new EntryLog();
            DefArithCollection dac = new DefArithCollection(textBoxDefinition.Text.Trim());
            string name = eui.euib.EntryShowing == null ? "" : eui.euib.EntryShowing.Name;
            // When no listed entry is being shown, the check is given the position after the last
            // entry: 12 entries give 13.
            int base1 = eui.euib.EliShowing == null ? pdMain.Pdp.Entries.Count + 1 : eui.euib.EliShowing.LastKnownBase1;
            bool ok = dac.Syntax.Length > 0 && CheckDefinitionsClass.CheckBuildArith(el, pdMain.Pdp, name, base1, dac);
            if (ok) dac.DefinitionStatus = DefStatus.Full;
            // Dac is replaced on every check, faulty or not; only a definition that passes the
            // check gets DefStatus.Full.
            eui.euib.Dac = dac;
            labelStatus.Text = ok ? "" : el.ToString();
            if (!ok && !quiet)
            {
                MessageBox.Show(labelStatus.Text.Length > 0 ? labelStatus.Text : AllTexts.ERR_Definition_Syntax, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxDefinition.Select();
            }
            // An empty definition is not reported as faulty, though Dac is still replaced with an
            // empty collection.
            return !ok && dac.Syntax.Length > 0;
        }

        private void Changed(ArithmeticUpdated.WhatChanged wc)
        {
            if (showing > 0) return;
            eui.euib.DefinitionText = textBoxText.Text;
            eui.euib.UndefinedAsZero = checkBoxUndefinedAsZero.Checked;
            if (wc == ArithmeticUpdated.WhatChanged.Definition) IsDefinitionFaulty(true);
            ehArithmeticUpdated?.Invoke(this, new EventArgsArithmeticUpdated(this, new ArithmeticUpdated { wcLast = wc }));
        }
    }
}
