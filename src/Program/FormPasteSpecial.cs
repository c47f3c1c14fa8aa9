/*
 * Pastes a clipboard project's entries into the main project. The constructor counts the clipboard
 * names that the main project already has. OK walks the clipboard entries in order and settles
 * each clash by the chosen option. It inserts each entry at a running position taken from the
 * highlighted entry and gathers the inserted entries as the new selection. It then marks the
 * project changed and refreshes the list.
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
    /// Pastes the clipboard entries with a choice for those whose names are already in the project: replace them, paste renamed copies, or keep the project's ones (optionally taking the texts).
    /// </summary>
    public partial class FormPasteSpecial : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private ProjectDistinct pdClip;
        private bool ifBefore;

        public FormPasteSpecial(Companion mainClassIn, ProjectDistinct pdMainIn, ProjectDistinct pdClipIn, bool ifBeforeIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            pdClip = pdClipIn;
            ifBefore = ifBeforeIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            // Counts the clipboard entries whose names the main project already has, so five
            // entries with two clashes show "5 / 2".
            int n = pdClip.Pdp.Entries.Count, dup = 0;
            for (int i = 0; i < n; i++) if (pdMain.Pdp.EntryFindEntryBase1(pdClip.Pdp.Entries[i].Name) > 0) dup++;
            labelCount.Text = n.ToString() + " / " + dup.ToString();
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += buttonOK_Click;
        }

        /// <summary>
        /// Returns the name with the first free suffix from _1 upward, so "Q" with "Q_1" taken
        /// gives "Q_2".
        /// </summary>
        private string FreeName(string name)
        {
            int k = 1;
            string s;
            do { s = name + "_" + (k++).ToString(); } while (pdMain.Pdp.EntryFindEntryBase1(s) > 0);
            return s;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Pasted at the highlighted entry, as a plain paste is.
            int h = mainClass.GetHighlightedEntryBase1();
            // Pasting after the highlighted entry means one place further on. A position outside
            // 1..Count becomes 0, which appends at the end.
            if (!ifBefore && h > 0) h++;
            if (h < 0 || h > pdMain.Pdp.Entries.Count) h = 0;
            // Cleared first so that only the entries pasted here end up selected.
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

            for (int i = 0; i < pdClip.Pdp.Entries.Count; i++)
            {
                Entry et = pdClip.Pdp.Entries[i];
                int base1Old = pdMain.Pdp.EntryFindEntryBase1(et.Name);
                if (base1Old > 0)
                {
                    if (radioButtonNew.Checked)
                    {
                        if (checkBoxTexts.Checked)
                        {
                            Entry old = pdMain.Pdp.Entries[base1Old - 1];
                            // The old text is kept for undo before it is overwritten, and the
                            // clipboard entry itself is not pasted.
                            old.KeepForUndo(EntryParts.Text);
                            old.Text = et.Text;
                        }
                        continue;
                    }
                    if (radioButtonRename.Checked)
                    {
                        et.Name = FreeName(et.Name);
                    }
                    else
                    {
                        // When replacing, the old entry is removed and the new one goes into its
                        // place. Later entries follow it from there.
                        pdMain.Pdp.RemoveEntryBase1(base1Old);
                        h = base1Old;
                    }
                }
                // An h of 0 or less appends at the end.
                if (h <= 0)
                {
                    pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(pdMain.Pdp.AddEntry(et, true) + 1, et);
                }
                else
                {
                    pdMain.Pdp.InsertEntry(h - 1, et);
                    pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(h, et);
                    // Moves on so the next clipboard entry lands after this one, which keeps the
                    // clipboard order.
                    h++;
                }
            }
            pdMain.Pdp.DataLocs.DataLocsChanged();
            CompanionTools.ProjectHasBeenChanged(pdMain, mainClass);
            mainClass.EntryList();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
