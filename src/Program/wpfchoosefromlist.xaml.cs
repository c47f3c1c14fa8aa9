/*
 * Shows a list of strings and returns the one the user picks. The options are added to
 * ListViewOptions when the window loads, and OK copies the selected item into strValueToReturn and
 * closes with DialogResult true.
 */
using System.Windows;
using VeldaTro.Britenix.Portable.Library;
using System.Windows.Input;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// WpfChooseFromList.xaml gives an enumerated list for the user to choose from.
    /// </summary>
    public partial class WpfChooseFromList : Window
    {
        private ProjectDetailsPortable Pdp;
        private readonly string[] optionList;
        /// <summary>
        /// Stays empty unless OK is pressed with an item selected, so Cancel or closing the window
        /// also leaves an empty string.
        /// </summary>
        public string strValueToReturn;

        #region Initialisation

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="PdpIn"></param>
        /// <param name="psIn"></param>
        /// <param name="optionListIn">The list of options to choose from</param>
        public WpfChooseFromList(ProjectDetailsPortable PdpIn, ProjectSettings psIn, string[] optionListIn)
        {
            InitializeComponent();
            Pdp = PdpIn;
            optionList = optionListIn;
            DataContext = this;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psIn);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psIn);
            strValueToReturn = "";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The raw strings are added as items, so SelectedItem.ToString gives back the option
            // itself.
            foreach (string option in optionList)
                ListViewOptions.Items.Add(option);
        }

        #endregion Initialisation

        #region Event code

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {            
            // With nothing selected, OK does nothing and the window stays open.
            if (ListViewOptions.SelectedItem == null)
                return;
            strValueToReturn = ListViewOptions.SelectedItem.ToString();
            DialogResult = true;
            Close();
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("choose_from_list");
            e.Handled = true;
        }

        #endregion Event code

        private void ListViewOptions_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }
    }
}
