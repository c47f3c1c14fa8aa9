/*
 * Lets the user name the entry whose filtered questions and variables are to be selected. A combo
 * box offers every project entry name and starts from the name already in esc. OK writes the
 * trimmed name and the Filter reference type into esc and closes the form; a blank name leaves the
 * form open and esc unchanged, and Cancel also changes nothing.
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
    /// Sets the criteria that select entries in the main list: those filtered by a named entry.
    /// </summary>
    public partial class FormEntrySelect : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        /// <summary>
        /// The criteria, read by the caller after OK.
        /// </summary>
        public EntrySelectionCriteria esc;

        public FormEntrySelect(Companion mainClassIn, ProjectDistinct pdMainIn, EntrySelectionCriteria escIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            esc = escIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                comboBoxName.Items.Add(pdMain.Pdp.Entries[i].Name);
            }
            comboBoxName.Text = esc.sRefName ?? "";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonOK.Click += (s, e) =>
            {
                // Whitespace-only text counts as blank, and the typed text does not have to match
                // a listed name.
                if (comboBoxName.Text.Trim().Length == 0) return;
                esc.ertRefName = EntryReferenceTypes.Filter;
                esc.sRefName = comboBoxName.Text.Trim();
                DialogResult = DialogResult.OK;
                Close();
            };
        }

    }
}
