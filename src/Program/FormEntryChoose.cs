/*
 * Fills a list with the project's entries that fit the requested EntryChooseTypes, can leave one
 * name out and preselect another, and closes with OK only once something is selected. Fits decides
 * which entries belong for each kind, and Load builds the list from the options the constructor
 * stored. Each row's Tag holds the entry's one-based position in pdMain.Pdp.Entries, so the caller
 * can get from a selected row back to its entry.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Lists the project's entries of one kind so the user can choose one (several for AnyMulti);
    /// the caller reads listViewEntryChoose.SelectedItems after OK.
    /// </summary>
    public partial class FormEntryChoose : Form
    {
        /// <summary>
        /// The kinds that Fits does not name (WithResponses, WithResponsesCount, both grid kinds,
        /// WithResponsesForTables and AnyMulti) all fall to its default case: questions or
        /// variables with list responses.
        /// </summary>
        public enum EntryChooseTypes
        {
            AnyWithData, WithResponses, WithResponsesCount, WithResponsesNewGrid, WithResponsesOldGrid,
            WithResponsesForTables, IntegerOrFloat, FiltersOnly, AnyMulti, AnyQuestionAfter,
            AnyForWeightTargets, AnyUsableInLogic, AnyUsableInArithmetic
        }

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private EntryChooseTypes ect;
        private string strSelect;
        private string strExclude;

        public FormEntryChoose(Companion mainClassIn, ProjectDistinct pdMainIn, EntryChooseTypes ectIn)
            : this(mainClassIn, pdMainIn, ectIn, null, null)
        {
        }

        /// <param name="strSelectIn">Name shown selected at the start, or null.</param>
        /// <param name="strExcludeIn">Name left out of the list (the entry being edited), or null.</param>
        public FormEntryChoose(Companion mainClassIn, ProjectDistinct pdMainIn, EntryChooseTypes ectIn,
            string strSelectIn, string strExcludeIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            ect = ectIn;
            strSelect = strSelectIn;
            strExclude = strExcludeIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            // Only AnyMulti allows more than one selection; every other kind keeps the list
            // single-select.
            listViewEntryChoose.MultiSelect = ect == EntryChooseTypes.AnyMulti;
            listViewEntryChoose.Columns.Add("Name", 120);
            listViewEntryChoose.Columns.Add("Text", 280);
            listViewEntryChoose.SmallImageList = mainClass.imageListEntryType;
            listViewEntryChoose.DoubleClick += (s, e) => buttonOK.PerformClick();
            buttonOK.Click += buttonOK_Click;
            buttonCancel.DialogResult = DialogResult.Cancel;
            Load += FormEntryChoose_Load;
        }

        private void FormEntryChoose_Load(object sender, EventArgs e)
        {
            // The list view gets its own font from the project settings, separate from the form
            // font set in the constructor.
            listViewEntryChoose.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            listViewEntryChoose.BeginUpdate();
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                Entry en = pdMain.Pdp.Entries[i];
                // Both the exclude name and the select name are compared without regard to case.
                if (strExclude != null && string.Compare(en.Name, strExclude, true) == 0) continue;
                if (!Fits(en)) continue;
                // The image index is the entry type's numeric value, so the images in
                // imageListEntryType must be in the same order as EntryTypes.
                ListViewItem lvi = new ListViewItem(en.Name, (int)en.EntryType);
                lvi.SubItems.Add(en.Text);
                // Stored as one more than the loop index, so the first entry carries 1.
                lvi.Tag = i + 1;
                listViewEntryChoose.Items.Add(lvi);
                if (strSelect != null && string.Compare(en.Name, strSelect, true) == 0)
                {
                    lvi.Selected = true;
                    lvi.EnsureVisible();
                }
            }
            listViewEntryChoose.EndUpdate();
        }

        /// <summary>
        /// Whether an entry belongs in the list for the kind asked for.
        /// </summary>
        private bool Fits(Entry en)
        {
            switch (ect)
            {
                case EntryChooseTypes.FiltersOnly:
                    return en.EntryType == EntryTypes.Filter;
                case EntryChooseTypes.AnyWithData:
                    return en.HasAnswerInData;
                case EntryChooseTypes.IntegerOrFloat:
                case EntryChooseTypes.AnyUsableInArithmetic:
                    // IntegerOrFloat and AnyUsableInArithmetic share one test: a question or
                    // variable whose response is a value.
                    return en.IsQuestionOrVariable && en.HasResponseAsValue;
                case EntryChooseTypes.AnyQuestionAfter:
                    return en.EntryType == EntryTypes.Question;
                case EntryChooseTypes.AnyForWeightTargets:
                    // Weight targets take filters and demographics whatever their responses, plus
                    // questions or variables with either list or value responses.
                    return en.EntryType == EntryTypes.Filter || en.EntryType == EntryTypes.Demographic
                        || (en.IsQuestionOrVariable && (en.HasResponseFromList || en.HasResponseAsValue));
                case EntryChooseTypes.AnyUsableInLogic:
                    return en.IsQuestionOrVariable || en.EntryType == EntryTypes.Filter;
                default:
                    return en.IsQuestionOrVariable && en.HasResponseFromList;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // With nothing selected, OK does nothing and the form stays open; a double-click also
            // reaches this point through PerformClick.
            if (listViewEntryChoose.SelectedItems.Count == 0) return;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
