/*
 * Lets the user tick which entry groups to hide. It works on GroupChoice copies of each group's
 * HideGroup flag, so no group changes until OK. OK copies back only the flags that differ and sets
 * DialogResult to whether any did.
 */
using System.Collections.Generic;
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Chooses the entry groups whose entries the main list hides. Returns true when changed.
    /// </summary>
    public partial class WpfHideGroups : Window
    {
        private readonly EntryGroupCollection egc;
        private readonly List<GroupChoice> choices = new List<GroupChoice>();

        public WpfHideGroups(ProjectDetailsPortable Pdp, ProjectSettings psMain, EntryGroupCollection egcIn)
        {
            InitializeComponent();
            egc = egcIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            foreach (EntryGroup eg in egc)
                choices.Add(new GroupChoice { Group = eg, Hide = eg.HideGroup });
            ListGroups.ItemsSource = choices;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            bool changed = false;
            foreach (GroupChoice gc in choices)
                if (gc.Group.HideGroup != gc.Hide)
                {
                    gc.Group.HideGroup = gc.Hide;
                    changed = true;
                }
            // Setting DialogResult closes the modal window either way; false tells the caller
            // nothing changed.
            DialogResult = changed;
        }

        /// <summary>
        /// Row model bound to ListGroups; Name reads through to the group, and Hide holds the
        /// unsaved tick.
        /// </summary>
        private class GroupChoice
        {
            public EntryGroup Group { get; set; }
            public string Name => Group.NameAsString;
            public bool Hide { get; set; }
        }
    }
}
