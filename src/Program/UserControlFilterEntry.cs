/*
 * Edits one filter entry: the name, text and definition boxes and the store-in-data check box
 * write straight into the entry being shown, and the definition is checked whenever it is shown or
 * edited. EntryUpdateShowFilterEntry fills the controls while a counter makes Changed ignore the
 * change events this raises. Changed records undo, copies the one edited part into the entry and
 * reports the change. IsDefinitionFaulty serves both paths and any caller that needs a pass or
 * fail answer.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Edits a filter entry (name, text, definition, store in data) inside FormEntryUpdate.
    /// </summary>
    public partial class UserControlFilterEntry : UserControl
    {
        /// <summary>
        /// The companion, the project and the form's update info; eui.euib says which entry is
        /// shown and whether a show is running.
        /// </summary>
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private FormEntryUpdate.EntryUpdateInfo eui;
        /// <summary>
        /// Above zero while EntryUpdateShowFilterEntry fills the controls, so Changed leaves the
        /// entry alone.
        /// </summary>
        private int showing;

        public UserControlFilterEntry(Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            InitializeComponent();
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // The control uses the companion's shared help provider in place of its own designer
            // one.
            helpProviderCompanion = mainClass.helpProviderCompanion;
            // With NamesUpper set, the box upper-cases names as they are typed, so Changed stores
            // them upper-cased.
            if (pdMain.Pdp.NamesUpper) textBoxName.CharacterCasing = CharacterCasing.Upper;
            textBoxName.TextChanged += (s, e) => Changed(EntryParts.Name);
            textBoxText.TextChanged += (s, e) => Changed(EntryParts.Text);
            textBoxDefinition.TextChanged += (s, e) => Changed(EntryParts.Definition);
            checkBoxStore.CheckedChanged += (s, e) => Changed(EntryParts.StoreInData);
        }

        private FilterEntry Fe
        {
            // Null when the entry shown is not a FilterEntry; every method here returns early in
            // that case.
            get { return eui.euib.EntryShowing as FilterEntry; }
        }

        internal void EntryUpdateShowFilterEntry(EntryParts ep, bool alsoFront, bool switchTab)
        {
            if (Fe == null) return;
            // Set before the four assignments below, whose TextChanged and CheckedChanged events
            // would otherwise write the values back into the entry.
            showing++;
            textBoxName.Text = Fe.Name ?? "";
            textBoxText.Text = Fe.Text ?? "";
            // Shows the stored Syntax when present and falls back to the collection's ToStringQDF
            // text.
            textBoxDefinition.Text = Fe.dtc == null ? "" : (Fe.dtc.Syntax ?? Fe.dtc.ToStringQDF());
            checkBoxStore.Checked = Fe.StoreInData;
            showing--;
            // Runs quietly, only updating labelStatus, so an entry with a bad definition opens
            // without a message box.
            IsDefinitionFaulty(true);
        }

        internal void EntryUpdateUndoFilterEntry(EntryParts ep)
        {
            EntryUpdateShowFilterEntry(ep, true, true);
        }

        internal void SetFocusToName()
        {
            textBoxName.Select();
        }

        /// <summary>
        /// True when the definition cannot be used; the fault is shown unless quiet.
        /// </summary>
        internal bool IsDefinitionFaulty(bool quiet)
        {
            EntryLog el = new EntryLog();
            DefTestCollection dtc = new DefTestCollection(textBoxDefinition.Text.Trim());
            // An empty definition counts as faulty even before CheckBuildFilter is asked; any
            // fault text it logs goes into labelStatus.
            bool ok = dtc.Syntax.Length > 0 && CheckFilterClass.CheckBuildFilter(el, pdMain.Pdp, dtc);
            labelStatus.Text = ok ? "" : el.ToString();
            if (!ok && !quiet)
            {
                // Falls back to a general syntax message when the log gave no text.
                MessageBox.Show(labelStatus.Text.Length > 0 ? labelStatus.Text : AllTexts.ERR_Definition_Syntax, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxDefinition.Select();
            }
            return !ok;
        }

        private void Changed(EntryParts ep)
        {
            // Guards against both this control's own show counter and the form-wide InEntryShow
            // flag.
            if (showing > 0 || Fe == null || eui.euib.InEntryShow) return;
            eui.euib.ChangedThisEntry = true;
            // Undo is kept before the entry changes, so it holds the value from before this edit.
            Fe.KeepForUndo(ep);
            switch (ep)
            {
                // Names are stored trimmed and text as typed.
                case EntryParts.Name: Fe.Name = textBoxName.Text.Trim(); break;
                case EntryParts.Text: Fe.Text = textBoxText.Text; break;
                case EntryParts.StoreInData: Fe.StoreInData = checkBoxStore.Checked; break;
                default:
                    // The definition is always stored, even when faulty; only a valid one is built
                    // by CheckBuildFilter and marked DefStatus.Full.
                    DefTestCollection dtc = new DefTestCollection(textBoxDefinition.Text.Trim());
                    if (!IsDefinitionFaulty(true))
                    {
                        CheckFilterClass.CheckBuildFilter(new EntryLog(), pdMain.Pdp, dtc);
                        dtc.DefinitionStatus = DefStatus.Full;
                    }
                    Fe.dtc = dtc;
                    break;
            }
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, Fe);
        }
    }
}
