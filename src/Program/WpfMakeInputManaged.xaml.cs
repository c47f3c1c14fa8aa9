/*
 * Collects the options for a data input file, stores them in the project's InputFileOptions and
 * writes the file with CreateInput.CreateInputFile. Window_Loaded creates Pdp.ifo when missing, so
 * SavePackage can use it. It proposes a file name: the saved one, else the project path with the
 * .qpsmrinp extension. Save uses the shown name; Save As asks for one first. Either closes the
 * window only when the file is written, recording the button in SaveUsed or SaveAsUsed and the
 * chosen data layout in hasDataCSV and hasDataFixed.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Answers > Make input file: sets the input options and writes the .qpsmrinp package
    /// through CreateInput.
    /// </summary>
    public partial class WpfMakeInputManaged : Window
    {
        /// <summary>
        /// Read by the caller after the window closes; a successful save closes at once, so only
        /// one of the pair is set.
        /// </summary>
        public bool SaveUsed;
        public bool SaveAsUsed;
        public bool hasDataCSV;
        public bool hasDataFixed;

        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;

        public WpfMakeInputManaged(ProjectSettings psMainIn, ProjectDetailsPortable PdpIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = PdpIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Pdp.ifo == null)
                Pdp.ifo = new InputFileOptions();
            InputFileOptions ifo = Pdp.ifo;
            TextBoxFile.Text = !string.IsNullOrWhiteSpace(ifo.StrInputFileName) ? ifo.StrInputFileName
                : Path.ChangeExtension(Pdp.FullPath ?? "Input", ".qpsmrinp");
            // The layout starts from the project's own data, with exactly one radio button of the
            // pair checked.
            RadioButtonCSV.IsChecked = Pdp.HasCSVData;
            RadioButtonFixed.IsChecked = !Pdp.HasCSVData;
            CheckBoxOneQuestion.IsChecked = ifo.OneQuestionOnScreen;
            CheckBoxEnterKey.IsChecked = ifo.UseEnterKey;
            CheckBoxResponseText.IsChecked = ifo.ShowResponseText;
            CheckBoxEntryList.IsChecked = ifo.ShowEntryList;
            CheckBoxTestMode.IsChecked = ifo.IsTestMode;
        }

        private void ButtonBrowse_Click(object sender, RoutedEventArgs e)
        {
            string strFile = AskFileName();
            if (strFile != null)
                TextBoxFile.Text = strFile;
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TextBoxFile.Text))
            {
                MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (SavePackage(TextBoxFile.Text))
            {
                SaveUsed = true;
                Close();
            }
        }

        private void ButtonSaveAs_Click(object sender, RoutedEventArgs e)
        {
            string strFile = AskFileName();
            if (strFile == null)
                return;
            TextBoxFile.Text = strFile;
            if (SavePackage(strFile))
            {
                SaveAsUsed = true;
                Close();
            }
        }

        private string AskFileName()
        {
            SaveFileDialog sfd = new SaveFileDialog
            {
                DefaultExt = "qpsmrinp",
                Filter = "Companion Input file|*.qpsmrinp",
                FileName = Path.GetFileName(TextBoxFile.Text),
                InitialDirectory = Pdp.ProjectDirectory
            };
            // Null means the dialog was cancelled; both callers then leave the text box and the
            // project as they were.
            return sfd.ShowDialog(this) == true ? sfd.FileName : null;
        }

        private bool SavePackage(string strFile)
        {
            try
            {
                InputFileOptions ifo = Pdp.ifo;
                // The options go into Pdp.ifo before the file is written, so they stay in the
                // project even when writing fails.
                ifo.StrInputFileName = strFile;
                ifo.OneQuestionOnScreen = CheckBoxOneQuestion.IsChecked == true;
                ifo.UseEnterKey = CheckBoxEnterKey.IsChecked == true;
                ifo.ShowResponseText = CheckBoxResponseText.IsChecked == true;
                ifo.ShowEntryList = CheckBoxEntryList.IsChecked == true;
                ifo.IsTestMode = CheckBoxTestMode.IsChecked == true;
                hasDataCSV = RadioButtonCSV.IsChecked == true;
                hasDataFixed = RadioButtonFixed.IsChecked == true;

                // The package keys are not saved with the project; the reader makes them the same way.
                Pdp.SetTempValues();
                return CreateInput.CreateInputFile(Pdp, strFile);
            }
            catch (Exception exc)
            {
                // Any exception is shown and turned into false, so the window stays open for
                // another try.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
    }
}
