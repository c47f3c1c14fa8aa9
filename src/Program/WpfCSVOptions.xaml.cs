/*
 * Lets the user edit the CSV/TXT output flags and decimal places held in the TablesDetailsGlobal
 * passed in. Window_Loaded copies each value into a check box or combo, and ButtonOK_Click copies
 * them all back before setting a true DialogResult. Closing the window any other way leaves the
 * object exactly as it was. Ticking round figures disables the three decimal combos but does not
 * clear their choices.
 */
using System.Windows;
using System.Windows.Controls;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The CSV/TXT output options of the tables (tdg); they are changed only on OK.
    /// </summary>
    public partial class WpfCSVOptions : Window
    {
        /// <summary>
        /// First item of each decimals combo; it stands for the stored value zero, meaning the
        /// tables' own setting applies.
        /// </summary>
        private const string StrNotSet = "As tables";
        private ProjectSettings psMain;
        private TablesDetailsGlobal tdg;

        public WpfCSVOptions(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, PurposeCLRun posIn, TablesDetailsGlobal tdgIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            tdg = tdgIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CheckInfoLines.IsChecked = tdg.OutputInfoLines;
            CheckColumnIdentifiers.IsChecked = tdg.ColumnIdentifiersAsRow;
            CheckZeroFormats.IsChecked = tdg.UseZeroFormats;
            CheckMarkersOwnColumn.IsChecked = tdg.MarkersInOwnColumn;
            CheckEmptyMarkersBlank.IsChecked = tdg.MarkersEmptyAsBlank;
            CheckRoundFigures.IsChecked = tdg.RoundFigures;
            FillDecimals(ComboDecimalsFigures, tdg.DecimalsForFigures);
            FillDecimals(ComboDecimalsPercents, tdg.DecimalsForPercentages);
            FillDecimals(ComboDecimalsStats, tdg.DecimalsForStats);
            // Run once directly so the combos' enabled state follows the loaded value, even when
            // setting IsChecked above raised no event.
            CheckRoundFigures_Changed(null, null);
        }

        /// <summary>
        /// The stored decimals are offset by one (0 = not set), which is the combo index.
        /// </summary>
        private static void FillDecimals(ComboBox cb, int stored)
        {
            // Items are "As tables" and then "0" to "6", eight in all, so the item index is the
            // stored value.
            cb.Items.Add(StrNotSet);
            for (int i = 0; i <= 6; i++)
                cb.Items.Add(i.ToString());
            // For example, stored 3 selects "2" decimals, while a value below zero or above 7
            // falls back to "As tables".
            cb.SelectedIndex = stored < 0 || stored >= cb.Items.Count ? 0 : stored;
        }

        private void CheckRoundFigures_Changed(object sender, RoutedEventArgs e)
        {
            // The handler can run before the combo fields are assigned; returning then avoids a
            // null reference.
            if (ComboDecimalsFigures == null) return;
            // Rounding on disables the combos; their selections are still written back on OK.
            bool decimalsUsed = CheckRoundFigures.IsChecked != true;
            ComboDecimalsFigures.IsEnabled = decimalsUsed;
            ComboDecimalsPercents.IsEnabled = decimalsUsed;
            ComboDecimalsStats.IsEnabled = decimalsUsed;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            tdg.OutputInfoLines = CheckInfoLines.IsChecked == true;
            tdg.ColumnIdentifiersAsRow = CheckColumnIdentifiers.IsChecked == true;
            tdg.UseZeroFormats = CheckZeroFormats.IsChecked == true;
            tdg.MarkersInOwnColumn = CheckMarkersOwnColumn.IsChecked == true;
            tdg.MarkersEmptyAsBlank = CheckEmptyMarkersBlank.IsChecked == true;
            tdg.RoundFigures = CheckRoundFigures.IsChecked == true;
            // The combo index is stored as is, which keeps the offset-by-one form that
            // FillDecimals reads.
            tdg.DecimalsForFigures = ComboDecimalsFigures.SelectedIndex;
            tdg.DecimalsForPercentages = ComboDecimalsPercents.SelectedIndex;
            tdg.DecimalsForStats = ComboDecimalsStats.SelectedIndex;
            DialogResult = true;
        }
    }
}
