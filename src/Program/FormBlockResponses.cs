/*
 * Offers every question or variable that has at least one response as a source. On OK, it replaces
 * the response list of each selected question or variable of the same entry type with clones of
 * the source's responses. Each target keeps its responses for undo before the replacement and is
 * reported through EntryHasBeenChanged. OK ends with DialogResult.OK even when no entry changed.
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
    /// Copies the responses of one question or variable to every selected one.
    /// </summary>
    public partial class FormBlockResponses : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;

        public FormBlockResponses(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                if (pdMain.Pdp.Entries[i] is QueVarEntry qv && qv.HasOnePlusResponses) comboBoxFrom.Items.Add(qv.Name);
            }
            if (comboBoxFrom.Items.Count > 0) comboBoxFrom.SelectedIndex = 0;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += buttonOK_Click;
        }

        /// <summary>
        /// The entries selected in the main list.
        /// </summary>
        private IEnumerable<Entry> Selected()
        {
            for (int i = 0; i < pdMain.Pdp.EntryListInfoSelected.Count; i++)
                yield return pdMain.Pdp.EntryListInfoSelected[i].EntryGet;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (comboBoxFrom.SelectedItem == null) return;
            // The search returns a 1-based position, so a result of 3 means Entries[2]; 0 or less
            // is treated as not found, and OK then does nothing.
            int ix = pdMain.Pdp.Entries.EntryFindEntryBase1((string)comboBoxFrom.SelectedItem, 0);
            if (ix <= 0) return;
            QueVarEntry from = (QueVarEntry)pdMain.Pdp.Entries[ix - 1];
            foreach (Entry en in Selected().ToList())
            {
                // Skips the source itself, entries that are not questions or variables, and
                // entries whose EntryType differs from the source's.
                if (!(en is QueVarEntry to) || ReferenceEquals(to, from) || to.EntryType != from.EntryType) continue;
                to.KeepForUndo(EntryParts.Responses);
                // The target gets its own new collection instead of sharing the source's list, and
                // its previous responses are dropped.
                to.ResponseList = new ResponseCollection();
                foreach (Response r in from.ResponseList) to.ResponseList.Add(r.Clone());
                CompanionTools.EntryHasBeenChanged(pdMain, this, to);
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
