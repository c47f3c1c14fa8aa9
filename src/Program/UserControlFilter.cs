/*
 * Lets the user edit an entry's filter test and its text, held in eui.euib.Dtc and
 * eui.euib.DefinitionText. UserControlFilterStart must be called first: until eui is set, the
 * change handlers and CheckDefinition do nothing and report no valid definition. Show and clear
 * calls fill the boxes while the showing counter holds back their events; user edits re-parse the
 * definition into a new DefTestCollection and raise FilterChanged, marked ResponseText or
 * FilterUse.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Edits a test definition (and its text) held in eui.euib.DefinitionText / Dtc; raises
    /// FilterChanged on each edit.
    /// </summary>
    public partial class UserControlFilter : UserControl
    {
        public event EventHandlerFilterUpdated FilterChanged;

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private FormEntryUpdate.EntryUpdateInfo eui;
        private int showing;

        public UserControlFilter()
        {
            InitializeComponent();
            textBoxText.TextChanged += textBoxText_TextChanged;
            textBoxDefinition.TextChanged += textBoxDefinition_TextChanged;
        }

        public void UserControlFilterStart(Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // An empty collection is supplied when eui has none, so Dtc is set from the start.
            if (eui.euib.Dtc == null) eui.euib.Dtc = new DefTestCollection();
        }

        /// <summary>
        /// Shows the text and definition held in eui.
        /// </summary>
        public void EntryUpdateShowFilter(EntryParts ep, bool alsoFront, bool switchTab)
        {
            showing++;
            textBoxText.Text = eui.euib.DefinitionText ?? "";
            textBoxDefinition.Text = eui.euib.Dtc == null ? "" : (eui.euib.Dtc.Syntax ?? eui.euib.Dtc.ToStringQDF());
            showing--;
            // Parses the shown definition so that Dtc and the status line match what is on screen.
            IsDefinitionOK();
        }

        /// <summary>
        /// Empties the boxes; with alsoData the definition held in eui is cleared too.
        /// </summary>
        public void ClearFilterDetails(bool alsoData)
        {
            showing++;
            textBoxText.Text = "";
            textBoxDefinition.Text = "";
            labelStatus.Text = "";
            showing--;
            // Without alsoData only the boxes are emptied, and eui keeps its definition until the
            // next edit re-parses it.
            if (alsoData && eui != null)
            {
                eui.euib.DefinitionText = "";
                eui.euib.Dtc = new DefTestCollection();
            }
        }

        public void SetFocusToDefinition()
        {
            textBoxDefinition.Select();
        }

        /// <summary>
        /// Parses and checks the definition against the project; true when it is complete.
        /// </summary>
        public bool IsDefinitionOK()
        {
            return CheckDefinition(out _);
        }

        /// <summary>
        /// True when the definition cannot be used; the fault is shown unless quiet.
        /// </summary>
        public bool IsDefinitionFaulty(bool quiet)
        {
            // An empty definition counts as not faulty, even though CheckDefinition returns false
            // for it.
            if (CheckDefinition(out EntryLog el) || textBoxDefinition.Text.Trim().Length == 0) return false;
            if (!quiet)
            {
                MessageBox.Show(labelStatus.Text.Length > 0 ? labelStatus.Text : AllTexts.ERR_Definition_Syntax, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetFocusToDefinition();
            }
            return true;
        }

        private bool CheckDefinition(out EntryLog el)
        {
            el = new EntryLog();
            if (eui == null) return false;
            // Each check builds a new collection from the trimmed box text and stores it in Dtc
            // whether or not it passes; only a passing one is marked DefStatus.Full, and the log
            // text goes to the status line.
            DefTestCollection dtc = new DefTestCollection(textBoxDefinition.Text.Trim());
            bool ok = dtc.Syntax.Length > 0 && CheckFilterClass.CheckBuildFilter(el, pdMain.Pdp, dtc);
            if (ok) dtc.DefinitionStatus = DefStatus.Full;
            eui.euib.Dtc = dtc;
            labelStatus.Text = ok ? "" : el.ToString();
            return ok;
        }

        private void textBoxText_TextChanged(object sender, EventArgs e)
        {
            if (showing > 0 || eui == null) return;
            // Only the text is stored; a text edit does not re-parse the definition.
            eui.euib.DefinitionText = textBoxText.Text;
            FilterChanged?.Invoke(this, new EventArgsFilterUpdated(FilterWhatChanged.ResponseText));
        }

        private void textBoxDefinition_TextChanged(object sender, EventArgs e)
        {
            if (showing > 0 || eui == null) return;
            // Re-parses on every keystroke, so Dtc and the status line follow the box as it is
            // typed.
            IsDefinitionOK();
            FilterChanged?.Invoke(this, new EventArgsFilterUpdated(FilterWhatChanged.FilterUse));
        }
    }
}
