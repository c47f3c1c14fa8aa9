/*
 * Lists each question that takes its response from a list, checked where its responses are already
 * randomized. Apply writes each changed check back to its question, keeping undo data and
 * reporting the change for each entry, then closes.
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
    /// Sets which questions show their responses in random order.
    /// </summary>
    public partial class FormRandomizeQuestions : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;

        public FormRandomizeQuestions(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                if (pdMain.Pdp.Entries[i] is QuestionEntry qe && qe.HasResponseFromList)
                    checkedListBoxQuestions.Items.Add(qe.Name, qe.RandomizeResponses);
            }
            // Close leaves every question as it was.
            buttonCancel.Click += (s, e) => Close();
            buttonOK.Click += buttonOK_Click;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < checkedListBoxQuestions.Items.Count; i++)
            {
                // Items are looked up again by name, and names no longer found or no longer
                // questions are skipped.
                int ix = pdMain.Pdp.Entries.EntryFindEntryBase1((string)checkedListBoxQuestions.Items[i], 0);
                if (ix <= 0 || !(pdMain.Pdp.Entries[ix - 1] is QuestionEntry qe)) continue;
                bool on = checkedListBoxQuestions.GetItemChecked(i);
                // Unchanged questions are skipped, so undo data and change notices come only from
                // real changes.
                if (qe.RandomizeResponses == on) continue;
                qe.KeepForUndo(EntryParts.Checkboxes);
                qe.RandomizeResponses = on;
                CompanionTools.EntryHasBeenChanged(pdMain, this, qe);
            }
            Close();
        }
    }
}
