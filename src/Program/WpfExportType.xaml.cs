/*
 * Lets the user choose an export format, the output layout (entry or record), text or value
 * output, the multi-value layout and whether question text is added, all held in the
 * DataExportDetails ded. ShowNow maps ded onto the radio buttons and check boxes and enables only
 * the controls that apply to the current format. GetChoiceNow reads the controls back into ded and
 * then calls ShowNow, so the dialog redraws after every change. The click handlers call
 * GetChoiceNow only when drawing is zero or less, and ShowNow and GetChoiceNow raise drawing while
 * they run. Choices made by clicking are already written to ded, so Cancel closes without
 * rewriting it, while OK reads the controls once more.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;

using System.Windows.Input;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfExportType.xaml
    /// </summary>
    public partial class WpfExportType : Window
    {
        /// <summary>
        /// Export settings read on load and rewritten by GetChoiceNow; public, so the caller can
        /// read them after the dialog closes.
        /// </summary>
        public DataExportDetails ded;
        private ProjectDetailsPortable Pdp;
        private ProjectSettings psMain;
        private bool fromCL;
        public int MaxMultiSpread;
        /// <summary>
        /// Nesting counter. While it is above zero, the click handlers return without acting. Each
        /// method raises and lowers it in pairs, so it returns to zero once they finish.
        /// </summary>
        private int drawing;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Text view of MaxMultiSpread. Text that does not parse as an int is ignored and the old
        /// value kept. A change is signalled only when the number differs, so setting "3" while the
        /// value is 3 raises nothing.
        /// </summary>
        public string strMaxMultiSpread
        {
            get { return MaxMultiSpread.ToString(); }

            set
            {
                if (int.TryParse(value, out int c))
                {
                    if (MaxMultiSpread != c)
                    {
                        MaxMultiSpread = c;
                        this.OnStartPropertyChanged("strMaxMultiSpread");
                    }
                }
            }
        }

        protected void OnStartPropertyChanged(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public WpfExportType()
        {
            // Held above zero while the XAML is loaded, so the click handlers do nothing during
            // construction.
            this.drawing++;
            this.InitializeComponent();
            this.drawing--;
        }

        public WpfExportType(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, bool fromCLIn, DataExportDetails dedIn)
            : this()
        {
            this.Pdp = pdpIn;
            this.psMain = psMainIn;
            this.fromCL = fromCLIn;
            this.ded = dedIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            this.ShowNow();
        }


        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs erea)
        {
            this.Pdp.DoHelpCall("export_type_new");
            erea.Handled = true;
        }

      
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.GetChoiceNow();
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Works in two passes. The first pass sets the question-text check boxes by format, and
        /// the second sets the format, layout and multi radio buttons. For example, with
        /// Export_Entry_csvCSV the row box is cleared and disabled, the column box follows
        /// AddQuestionText, Entry and CSV or CSVDisplay are checked, and text/value and multi
        /// buttons are disabled with Single checked.
        /// </summary>
        private void ShowNow()
        {
            this.drawing++;
            try
            {
                // The plain-text formats support neither question-text option, so both boxes are
                // cleared and disabled.
                if (this.ded.eo == ExportOverall.Export_Fine_txt || this.ded.eo == ExportOverall.Export_Fine_val_txt)
                {
                    this.CheckBoxTextRow.IsChecked = false;
                    this.CheckBoxTextRow.IsEnabled = false;
                    this.CheckBoxTextColumn.IsEnabled = false;
                    this.CheckBoxTextColumn.IsChecked = false;
                }
                else if (this.ded.eo == ExportOverall.Export_Entry_xlsxCSV || this.ded.eo == ExportOverall.Export_Entry_csvCSV)
                {
                    // Entry layouts can only add question text as a column.
                    this.CheckBoxTextRow.IsEnabled = false;
                    this.CheckBoxTextRow.IsChecked = false;
                    this.CheckBoxTextColumn.IsEnabled = true;
                    this.CheckBoxTextColumn.IsChecked = this.ded.AddQuestionText;
                }
                else
                {
                    // The remaining formats (record csv and xlsx) can only add question text as a
                    // row.
                    this.CheckBoxTextRow.IsEnabled = true;
                    this.CheckBoxTextRow.IsChecked = this.ded.AddQuestionText;
                    this.CheckBoxTextColumn.IsEnabled = false;
                    this.CheckBoxTextColumn.IsChecked = false;
                }

                if (this.ded.eo == ExportOverall.Export_Entry_xlsxCSV)
                {
                    this.RadioButtonEntry.IsChecked = true;
                    this.RadioButtonXLSX.IsChecked = true;

                    this.EnableforResps(false, false);
                    this.RadioButtonSingle.IsChecked = true;
                }

                // Starts a separate chain. Export_Entry_xlsxCSV matches none of its branches, so
                // the block above is all that applies to it.
                if (this.ded.eo == ExportOverall.Export_Entry_csvCSV)
                {
                    this.RadioButtonEntry.IsChecked = true;
                    if (this.ded.CSVDisplayOnly) this.RadioButtonCSVDisplay.IsChecked = true;
                    else this.RadioButtonCSV.IsChecked = true;

                    this.EnableforResps(false, false);
                    this.RadioButtonSingle.IsChecked = true;
                }
                else if (this.ded.eo == ExportOverall.Export_Fine_txt || this.ded.eo == ExportOverall.Export_Fine_val_txt)
                {
                    this.RadioButtonTXT.IsChecked = true;
                    this.RadioButtonRecord.IsChecked = true;
                    // TXT allows text or value but not the multi layouts. SetEMT is not called
                    // here, so Single, Every and Spread keep whatever checked state they had.
                    this.EnableforResps(true, false);
                    this.RadioButtonText.IsChecked = (this.ded.eo == ExportOverall.Export_Fine_txt);
                    this.RadioButtonValue.IsChecked = (this.ded.eo == ExportOverall.Export_Fine_val_txt);
                }
                else if (this.ded.eo == ExportOverall.Export_Fine_csv || this.ded.eo == ExportOverall.Export_Fine_val_csv)
                {
                    if (this.ded.CSVDisplayOnly) this.RadioButtonCSVDisplay.IsChecked = true;
                    else this.RadioButtonCSV.IsChecked = true;
                    this.RadioButtonRecord.IsChecked = true;
                    this.EnableforResps(true, true);
                    this.RadioButtonText.IsChecked = (this.ded.eo == ExportOverall.Export_Fine_csv);
                    this.RadioButtonValue.IsChecked = (this.ded.eo == ExportOverall.Export_Fine_val_csv);

                    // Restores the multi layout from ded.ethi.Emt, which GetChoiceNow sets from
                    // the same buttons.
                    this.SetEMT();
                }
                else if (this.ded.eo == ExportOverall.Export_Fine_xlsx || this.ded.eo == ExportOverall.Export_Fine_val_xlsx)
                {
                    this.RadioButtonXLSX.IsChecked = true;
                    this.RadioButtonRecord.IsChecked = true;
                    this.EnableforResps(true, true);
                    this.RadioButtonText.IsChecked = (this.ded.eo == ExportOverall.Export_Fine_xlsx);
                    this.RadioButtonValue.IsChecked = (this.ded.eo == ExportOverall.Export_Fine_val_xlsx);

                    this.SetEMT();
                }
            }
            catch (Exception e)
            {
                // The error is only shown. The method then continues and lowers drawing, so the
                // counter stays balanced.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            this.drawing--;
        }

        /// <summary>
        /// resps enables the text/value pair and multi enables the Single, Every and Spread group.
        /// </summary>
        private void EnableforResps(bool resps, bool multi)
        {
            this.RadioButtonText.IsEnabled = resps;
            this.RadioButtonValue.IsEnabled = resps;

            this.RadioButtonSingle.IsEnabled = multi;
            this.RadioButtonEvery.IsEnabled = multi;
            this.RadioButtonSpread.IsEnabled = multi;
        }

        /// <summary>
        /// Checks the format buttons in order: XLSX, then CSV or CSVDisplay, then TXT. If none is
        /// checked, ded is left as it was. Entry layouts keep the existing ethi and force Emt to
        /// Single. Record layouts replace ethi with a new ExportTypeHowInfo built from the new eo
        /// and the multi buttons. For example, clicking Value while CSV and Record are checked
        /// gives Export_Fine_val_csv with a rebuilt ethi.
        /// </summary>
        private void GetChoiceNow()
        {
            this.drawing++;
            try
            {
                if (this.RadioButtonXLSX.IsChecked == true)
                {
                    if (this.RadioButtonEntry.IsChecked == true)
                    {
                        this.ded.eo = ExportOverall.Export_Entry_xlsxCSV;
                        this.ded.AddQuestionText = this.CheckBoxTextColumn.IsChecked == true;
                        this.ded.ethi.Emt = ExportMultiType.Single;
                    }
                    else
                    {
                        this.ded.AddQuestionText = this.CheckBoxTextRow.IsChecked == true;
                        if (this.RadioButtonText.IsChecked == true) this.ded.eo = ExportOverall.Export_Fine_xlsx;
                        else this.ded.eo = ExportOverall.Export_Fine_val_xlsx;

                        this.ded.ethi = new ExportTypeHowInfo(this.ded.eo) { Emt = this.GetEMT() };
                    }
                }
                else if (this.RadioButtonCSV.IsChecked == true || this.RadioButtonCSVDisplay.IsChecked == true)
                {
                    // Only the CSV branch writes CSVDisplayOnly; choosing XLSX or TXT leaves its
                    // last value in ded.
                    this.ded.CSVDisplayOnly = (this.RadioButtonCSVDisplay.IsChecked == true);
                    if (this.RadioButtonEntry.IsChecked == true)
                    {
                        this.ded.eo = ExportOverall.Export_Entry_csvCSV;
                        this.ded.AddQuestionText = this.CheckBoxTextColumn.IsChecked == true;
                        this.ded.ethi.Emt = ExportMultiType.Single;
                    }
                    else
                    {
                        this.ded.AddQuestionText = this.CheckBoxTextRow.IsChecked == true;

                        if (this.RadioButtonText.IsChecked == true) this.ded.eo = ExportOverall.Export_Fine_csv;
                        else this.ded.eo = ExportOverall.Export_Fine_val_csv;
                        this.ded.ethi = new ExportTypeHowInfo(this.ded.eo) { Emt = this.GetEMT() };
                    }
                }
                else if (this.RadioButtonTXT.IsChecked == true)
                {
                    // The TXT branch does not write AddQuestionText; ShowNow then clears and
                    // disables both question-text boxes for these formats.
                    if (this.RadioButtonText.IsChecked == true) this.ded.eo = ExportOverall.Export_Fine_txt;
                    else this.ded.eo = ExportOverall.Export_Fine_val_txt;

                    this.ded.ethi = new ExportTypeHowInfo(this.ded.eo) { Emt = this.GetEMT() };
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Lowered before the redraw, so ShowNow takes the counter from zero to one and back.
            this.drawing--;
            // Redraws so the enabled states match the new format. For example, switching from
            // record XLSX to TXT disables Single, Every and Spread.
            this.ShowNow();
        }

        private ExportMultiType GetEMT()
        {
            // Every takes precedence over Spread, and Single is the result when neither is
            // checked.
            if (this.RadioButtonEvery.IsChecked == true) return ExportMultiType.Every;
            if (this.RadioButtonSpread.IsChecked == true) return ExportMultiType.Spread;
            else return ExportMultiType.Single;
        }

        private void SetEMT()
        {
            if (this.ded.ethi.Emt == ExportMultiType.Every) this.RadioButtonEvery.IsChecked = true;
            else if (this.ded.ethi.Emt == ExportMultiType.Spread) this.RadioButtonSpread.IsChecked = true;
            else this.RadioButtonSingle.IsChecked = true;
        }

        private void RadioButtonText_Click(object sender, RoutedEventArgs e)
        {
            // Each handler acts only on a click that leaves its control checked. Clearing a
            // question-text box therefore does not write to ded immediately; the cleared state is
            // read on the next GetChoiceNow call, such as the one made by OK.
            if (this.drawing <= 0)
            {
                if (RadioButtonText.IsChecked == true) this.GetChoiceNow(); ;
            }
        }

        private void RadioButtonXLSX_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonXLSX.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonCSV_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonCSV.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonCSVDisplay_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonCSVDisplay.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonTXT_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonTXT.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonRecord_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonRecord.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonEntry_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonEntry.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void CheckBoxTextRow_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.CheckBoxTextRow.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void CheckBoxTextColumn_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.CheckBoxTextColumn.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonValue_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonValue.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonSingle_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonSingle.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonEvery_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonEvery.IsChecked == true) this.GetChoiceNow();
            }
        }

        private void RadioButtonSpread_Click(object sender, RoutedEventArgs e)
        {
            if (this.drawing <= 0)
            {
                if (this.RadioButtonSpread.IsChecked == true) this.GetChoiceNow();
            }
        }
    }
}
