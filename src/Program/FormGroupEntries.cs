/*
 * Lets the user tick project entries and add them to, or remove them from, a group typed by name.
 * The constructor adds one list item per entry in the order of pdMain.Pdp.Entries, so list index i
 * and entry index i always mean the same entry; ShowGroup and buttonOK_Click both depend on this.
 * Typing a name re-ticks the list from each entry's current groups, and OK then applies only the
 * differences.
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
    /// Puts the ticked entries into a named entry group.
    /// </summary>
    public partial class FormGroupEntries : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;

        public FormGroupEntries(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            // Items must be added in entry order and never sorted, because the handlers below look
            // up the entry by the item's index.
            for (int i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                checkedListBoxEntries.Items.Add(pdMain.Pdp.Entries[i].Name, false);
            }
            buttonCancel.Click += (s, e) => Close();
            buttonOK.Click += buttonOK_Click;
            textBoxGroup.TextChanged += (s, e) => ShowGroup();
        }

        private void ShowGroup()
        {
            string g = textBoxGroup.Text.Trim();
            for (int i = 0; i < checkedListBoxEntries.Items.Count; i++)
            {
                Entry en = pdMain.Pdp.Entries[i];
                // An empty name clears every tick, and names compare without case, so typing "age"
                // ticks the entries already in group "Age".
                checkedListBoxEntries.SetItemChecked(i, g.Length > 0 && en.EntryGroupCollection != null
                    && en.EntryGroupCollection.Any(eg => string.Compare(eg.strGroupName, g, true) == 0));
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string g = textBoxGroup.Text.Trim();
            // With no group name nothing changes and the form stays open.
            if (g.Length == 0) return;
            for (int i = 0; i < checkedListBoxEntries.Items.Count; i++)
            {
                Entry en = pdMain.Pdp.Entries[i];
                // A missing collection is created first so that the lookup and Add below cannot
                // meet null.
                if (en.EntryGroupCollection == null) en.EntryGroupCollection = new EntryGroupCollection();
                EntryGroup has = en.EntryGroupCollection.FirstOrDefault(eg => string.Compare(eg.strGroupName, g, true) == 0);
                bool on = checkedListBoxEntries.GetItemChecked(i);
                // Entries whose tick already matches their membership are skipped, so only entries
                // that really change are passed to EntryHasBeenChanged.
                if (on == (has != null)) continue;
                // The group object comes from the project through GetEntryGroup, while removal
                // takes out the matched object itself.
                if (on) en.EntryGroupCollection.Add(pdMain.Pdp.GetEntryGroup(g, true));
                else en.EntryGroupCollection.Remove(has);
                CompanionTools.EntryHasBeenChanged(pdMain, this, en);
            }
            Close();
        }
    }
}
