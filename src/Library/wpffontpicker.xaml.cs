using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Dialog to select the font for the input window.
    /// </summary>
    public partial class WpfFontPicker : Window
    {
        /// <summary>
        /// Pdp is used only for the help call; the font and size shown come from ff and fs, not
        /// from the project.
        /// </summary>
        ProjectDetailsPortable Pdp;
        System.Windows.Media.FontFamily ff;
        double fs;
        ProjectSettings psMain;
        /// <summary>
        /// Counter above zero while the constructor or Loaded handler sets controls, so the
        /// slider's ValueChanged does not resize the sample mid-setup.
        /// </summary>
        int drawing;

        /// <summary>
        /// Inputs the given font family and font size.
        /// </summary>
        /// <param name="pdpIn">The current project.</param>
        /// <param name="psMainIn">The main program settings.</param>
        /// <param name="ffIn">Input font family.</param>
        /// <param name="fsIn">Input font size.</param>
        public WpfFontPicker(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, System.Windows.Media.FontFamily ffIn, double fsIn)
        {
            // Raised before InitializeComponent because building the slider from XAML can fire
            // ValueChanged before SampleText exists.
            drawing++;
            InitializeComponent();
            Pdp = pdpIn;
            psMain = psMainIn;
            ff = ffIn;
            fs = fsIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            // The typeface list and its caption stay hidden, so only family and size are chosen
            // here.
            familyTypefacesList.Visibility = System.Windows.Visibility.Hidden;
            TypeText.Visibility = System.Windows.Visibility.Hidden;

            // A size of zero or less means the caller has no size for this font family; the size
            // row is hidden and the slider gets 10 so it still holds a value in range.
            if (fsIn <= 0)
            {
                /// Hide font size - not used for this font family.
                StackPanelSize.Visibility = System.Windows.Visibility.Hidden;
                fs = 10;
            }
            this.Loaded += WpfFontPicker_Loaded;
            drawing--;
        }

        /// <summary>
        /// Performs initialisation of the font picker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WpfFontPicker_Loaded(object sender, RoutedEventArgs e)
        {
            drawing++;
            try
            {
                // Selection and scrolling wait for Loaded so the bound system font list is filled;
                // an ff not in that list leaves nothing selected.
                ListOfFamilies.SelectedItem = ff;
                ListOfFamilies.ScrollIntoView(ff);
                // Slider values are in points; the sample is drawn in device-independent pixels,
                // so 12 pt becomes 12 * 96 / 72 = 16.
                fontSizeSlider.Value = fs;
                // Size the sample text.
                SampleText.FontSize = fontSizeSlider.Value * 96.0 / 72.0;
            }
            catch { }
            // ValueChanged is suppressed while drawing is above zero, so the sample is sized
            // explicitly inside the try.
            drawing--;
        }

        /// <summary>
        /// Indicates the chosen font family.
        /// </summary>
        public System.Windows.Media.FontFamily TextFontFamily
        {
            // SampleText's family is bound to the selected list item, so this reports the current
            // choice.
            get
            {
                return SampleText.FontFamily;
            }
            set
            {
                SampleText.FontFamily = value;
            }
        }

        /// <summary>
        /// SampleText's style and weight are never changed here, so these return its defaults.
        /// </summary>
        public System.Windows.FontStyle TextFontStyle
        {
            get
            {
                return SampleText.FontStyle;
            }
        }
        public System.Windows.FontWeight TextFontWeight
        {
            get
            {
                return SampleText.FontWeight;
            }
        }
        /// <summary>
        /// Returned in points, unscaled, snapped to whole numbers between 6 and 72.
        /// </summary>
        public double TextFontSize
        {
            get
            {
                return fontSizeSlider.Value;
            }
        }

        /// <summary>
        /// Handles user selecting Windows default.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonDefaults_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Media.FontFamily ffDefault;
                // The message font may not match a list item by reference; then the selection may
                // not change.
                ffDefault = System.Windows.SystemFonts.MessageFontFamily;
                ListOfFamilies.SelectedItem = ffDefault;
                ListOfFamilies.ScrollIntoView(ListOfFamilies.SelectedItem);
                // Unlike the constructor and Loaded, this does not raise drawing, so ValueChanged
                // resizes the sample.
                fontSizeSlider.Value = 10;
            }
            catch { }
        }

        /// <summary>
        /// The OK button has been clicked so close the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Provide help on the font picker.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="erea"></param>
        private void Help_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs erea)
        {
            Pdp.DoHelpCall("font_picker");
            erea.Handled = true;
        }

        /// <summary>
        /// The user slider for font size has moved so handle change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fontSizeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Skipped during setup; Loaded sizes the sample itself.
            if (drawing <= 0)
            {
                // Size the sample text.
                SampleText.FontSize = fontSizeSlider.Value * 96.0 / 72.0;
            }
        }
    }
}
