/*
 * Shows a list of entries handed in by the caller and returns the ones the user selects. The
 * constructor stores the collection and applies the general font from ProjectSettings. On load,
 * the list view is bound to that collection and the count label is primed. Each selection change
 * updates the use button and the count label. Pressing the use button copies the selected items
 * into eleToAdd and closes with DialogResult true; Cancel closes with false, leaving eleToAdd as
 * the empty list created on load.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfEntriesChoose.xaml
    /// </summary>
    public partial class WpfEntriesChoose : Window
    {
        private ProjectDetailsPortable Pdp;
        private ProjectSettings psMain;
        private bool fromCL;
        /// <summary>
        /// Original label text read at load; the selected count is shown in front of it.
        /// </summary>
        private string strSelected;
        public System.Collections.ObjectModel.ObservableCollection<EntryListExport> eleNotSelected;
        public List<EntryListExport> eleToAdd;

        public WpfEntriesChoose()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent has created
        /// ListViewEntries before its font is set below.
        /// </summary>
        public WpfEntriesChoose(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, bool fromCLIn, ObservableCollection<EntryListExport> eleNotSelectedIn) 
            : this()
        {
            this.Pdp = pdpIn;
            this.psMain = psMainIn;
            this.fromCL = fromCLIn;
            this.eleNotSelected = eleNotSelectedIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);
            this.ListViewEntries.FontFamily = this.FontFamily;
            this.ListViewEntries.FontSize = this.FontSize;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            // Must be read before the next assignment overwrites the label; reading it later would
            // capture a text that already starts with a count.
            this.strSelected = this.LabelSelected.Content.ToString();
            this.eleToAdd = new List<EntryListExport>();
            this.LabelSelected.Content = "0" + this.strSelected;
            this.ListViewEntries.ItemsSource = eleNotSelected;
            this.SetButtons();
        }

        private void SetButtons()
        {
            // The use button is enabled only while at least one item is selected. With three items
            // selected, the label becomes "3" followed by strSelected.
            this.ButtonUseSelected.IsEnabled = this.ListViewEntries.SelectedItems.Count > 0;
            this.LabelSelected.Content = this.ListViewEntries.SelectedItems.Count.ToString() + this.strSelected;
        }


        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs erea)
        {
            // Passes this dialog's help key and marks the command handled so it does not route
            // further.
            this.Pdp.DoHelpCall("entries_choose");
            erea.Handled = true;
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void ListViewItem_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void ListViewItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void ExportEntryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SetButtons();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void ButtonUseSelected_Click(object sender, RoutedEventArgs e)
        {
            // Builds a fresh list each time. SelectedItems is untyped, so each item is cast back
            // to EntryListExport. With nothing selected the list stays empty, although the
            // disabled button normally prevents that case.
            this.eleToAdd = new List<EntryListExport>();
            if (this.ListViewEntries.SelectedItems.Count > 0)
            {
                foreach(object o in this.ListViewEntries.SelectedItems)
                {
                    this.eleToAdd.Add((EntryListExport)o); 
                }
            }
            this.DialogResult = true;
            this.Close();
        }
    }
}
