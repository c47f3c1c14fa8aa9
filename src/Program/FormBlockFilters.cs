/*
 * Fills a combo box with the name of every filter entry in the project. On OK, it adds a base
 * filter with the chosen name to each selected question or variable entry; the Not check box picks
 * QuestionFalse instead of QuestionTrue. An entry that already has a base with that name is
 * skipped. Each changed entry first keeps its applied filters for undo and is then reported
 * through CompanionTools.EntryHasBeenChanged.
 */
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
    /// Applies one filter entry to every selected question or variable.
    /// </summary>
    public partial class FormBlockFilters : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;

        public FormBlockFilters(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                if (pdMain.Pdp.Entries[i].EntryType == EntryTypes.Filter) comboBoxFilter.Items.Add(pdMain.Pdp.Entries[i].Name);
            }
            // With no filter entries the combo stays empty, so OK returns at once and the window
            // stays open until Cancel.
            if (comboBoxFilter.Items.Count > 0) comboBoxFilter.SelectedIndex = 0;
            buttonCancel.Click += (s, e) => Close();
            buttonOK.Click += buttonOK_Click;
        }

        /// <summary>
        /// The entries selected in the main list.
        /// </summary>
        private IEnumerable<Entry> Selected()
        {
            // Yields lazily from the live selection list; buttonOK_Click copies it with ToList so
            // the loop works on a snapshot taken before any entry is changed.
            for (int i = 0; i < pdMain.Pdp.EntryListInfoSelected.Count; i++)
                yield return pdMain.Pdp.EntryListInfoSelected[i].EntryGet;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (comboBoxFilter.SelectedItem == null) return;
            string name = (string)comboBoxFilter.SelectedItem;
            foreach (Entry en in Selected().ToList())
            {
                if (!(en is QueVarEntry qv)) continue;
                // Entries without a block get an empty one, so the duplicate check and AddBase
                // always have a list.
                if (qv.FiltersApplied == null) qv.FiltersApplied = new FiltersAppliedBlock();
                // Names are compared ignoring case: with filter "Adults" and an existing base
                // "adults", the entry is left unchanged and is not reported.
                if (qv.FiltersApplied.BaseList.Any(b => string.Compare(b.BaseName, name, true) == 0)) continue;
                // The undo copy is kept only once the duplicate check has passed, that is, only
                // for entries that will change.
                qv.KeepForUndo(EntryParts.FiltersApplied);
                qv.FiltersApplied.AddBase(new BaseFilter(checkBoxNot.Checked ? FilterTypes.QuestionFalse : FilterTypes.QuestionTrue, name));
                CompanionTools.EntryHasBeenChanged(pdMain, this, qv);
            }
            Close();
        }
    }
}
