/*
 * Shows an options dialog where the user edits a copy of the project settings: fonts, highlight
 * colours, helper programs, the projects folder and the recent-files list. The constructor clones
 * the current settings into psNew, and SetContents copies psNew into the controls while isDrawing
 * is raised. Each button handler changes psNew through a picker or file dialog and then shows the
 * stored value again in its text box. OK passes psNew to SaveSettings and closes only if that
 * reports no error. Cancel simply drops psNew, and no shown code writes back to psMain.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;


namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// This AM the options window. It configures the user experience by altering the appearance etc.
    /// </summary>
    public partial class WpfOptions : Window
    {
        #region CONSTANTS AND VARIABLES

        // Instances
        private readonly ProjectDetailsPortable Pdp;
        /// <summary>
        /// Read only once, when the dialog loads, to produce the editable clone; the dialog never
        /// changes it.
        /// </summary>
        private readonly ProjectSettings psMain; // These are the current project settings as they stand now
        /// <summary>
        /// Every edit goes here. The Defaults button replaces the whole object, so no handler may
        /// keep its own reference to it.
        /// </summary>
        private ProjectSettings psNew; // This will track any changes to the settings made in the dialog box

        // The following is to control actions on the form when the controls are being altered in code
        private bool isDrawing;
        /// <summary>
        /// When true, the dialog opens on the tab at index 1 instead of the first tab.
        /// </summary>
        private readonly bool setClassic;
        #endregion CONSTANTS AND VARIABLES


        #region INITIALIZATION
        // Constructor
        public WpfOptions(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, Boolean SetClassicIn)
        {
            // The fields are set before InitializeComponent and WpfOptions_Load because loading
            // reads Pdp and psMain at once.
            Pdp = pdpIn;
            psMain = psMainIn;
            setClassic = SetClassicIn;
            // Must run before WpfOptions_Load, since SetContents writes to the named controls that
            // this call creates.
            InitializeComponent();
            WpfOptions_Load();
        }

        /// <summary>
        /// The clone has to exist before SetThisFont and SetContents run, because both read only
        /// psNew.
        /// </summary>
        private void WpfOptions_Load()
        {
            // This is the last function called on loading the options form.
            // All functions are now defined so we can call them.
            psNew = psMain.Clone();

            // Set the font of this dialog from the settings just read in 
            SetThisFont();

            // Configure the controls etc on this form
            SetContents();

            // The tab is chosen after SetContents, so the controls are already filled when that
            // tab appears.
            if ( setClassic)
            {
                tabMain.SelectedIndex = 1;
            }
        }
        #endregion INITIALIZATION


        #region FUNCTIONS
        /// <summary>
        /// Copies every value from psNew into the controls and sets isDrawing, which makes each
        /// handler return at once. Any exception is swallowed, so one failing value leaves the
        /// controls after it unfilled, but no error is shown.
        /// </summary>
        private void SetContents()
        {
            isDrawing = true;

            try
            {
                // The four controls for the classic program are disabled when the project is a
                // Reflect project, so that path can't be changed for such projects.
                UseClassic.IsEnabled = !Pdp.ProjectIsReflect;
                BrowseClassic.IsEnabled = !Pdp.ProjectIsReflect;
                TitleClassic.IsEnabled = !Pdp.ProjectIsReflect;
                textBoxClassic.IsEnabled = !Pdp.ProjectIsReflect;

                // New brushes are built on each call, so a swatch never shares a brush with one
                // shown before a reset.
                SolidColorBrush SCBHighlight = new SolidColorBrush();
                SolidColorBrush SCBFaulty = new SolidColorBrush();
                SolidColorBrush SCBProgram = new SolidColorBrush();

                SCBHighlight.Color = WpfHandleProjectSettings.GetColorHighlight(psNew);
                SCBFaulty.Color = WpfHandleProjectSettings.GetColorFaulty(psNew);
                SCBProgram.Color = WpfHandleProjectSettings.GetColourProgram(psNew);

                textBoxRecentFile.Text = psNew.RecentFileComp;
                textBoxProjectsFolder.Text = psNew.ProjectFolder;
                textBoxFontGeneral.Text = psNew.FontGeneralAsString;
                textBoxFontListView.Text = psNew.FontListViewAsString;

                textBoxFontGeneralWpf.Text = psNew.FontGeneralAsStringWpf;
                textBoxFontListViewWpf.Text = psNew.FontListViewAsStringWpf;

                textHighlight.Background = SCBHighlight;
                textFaulty.Background = SCBFaulty;
                textProgram.Foreground = SCBProgram;

                // Unlike the three program paths below, this one has no placeholder: an empty
                // value shows as an empty box.
                textBoxEditHTML.Text = psNew.ProgramEditHTML;
                // An empty or whitespace path shows the INF_Use_Latest text, but psNew keeps the
                // empty value. The controls therefore show a label that is not stored.
                if (string.IsNullOrWhiteSpace(psNew.ProgramClassic))
                {
                    textBoxClassic.Text = AllTexts.INF_Use_Latest;
                }
                else
                {
                    textBoxClassic.Text = psNew.ProgramClassic;
                }

                // Same rule as the classic program, but with the INF_Use_Default text.
                if (string.IsNullOrWhiteSpace(psNew.ProgramViewHTML))
                {
                    textBoxViewHTML.Text = AllTexts.INF_Use_Default;
                }
                else
                {
                    textBoxViewHTML.Text = psNew.ProgramViewHTML;
                }

                // Same placeholder rule as the HTML viewer.
                if (string.IsNullOrWhiteSpace(psNew.ProgramEditXLSX))
                {
                    textBoxEditXLSX.Text = AllTexts.INF_Use_Default;
                }
                else
                {
                    textBoxEditXLSX.Text = psNew.ProgramEditXLSX;
                }
            }
            catch
            {
                // Not needed 
            }

            // This reset comes after the try/catch, so a failed fill still lets the handlers act
            // again.
            isDrawing = false;
        }
        #endregion FUNCTIONS


        #region EVENTS

        /// <summary>
        /// Opens the help page for this dialog. Marking the event handled stops the routed command
        /// from reaching handlers further up.
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            Pdp.DoHelpCall("options_settings");
            rea.Handled = true;
        }

        /// <summary>
        /// SaveSettings reports a failure by returning an Exception rather than throwing it; null
        /// means the save worked.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Save all settings, or tell the user why we can't and keep this dialog open.
            Exception exc = WpfHandleProjectSettings.SaveSettings(psNew);
            // On failure the message is shown and the dialog stays open with psNew unchanged, so
            // the user can correct the settings or cancel.
            if (exc != null)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Runs only after a save that succeeded, so the caller sees true only when the
            // settings were written.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Nothing is saved, and psNew is discarded along with the window.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Just cancel 
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Replaces all edits with freshly created settings. A WpfGetScale window is built on the
        /// new object, shown and closed at once, and only then are the font and controls refreshed
        /// from it. Unlike the other buttons, this one does not check isDrawing.
        /// </summary>
        private void ButtonDefaults_Click(object sender, RoutedEventArgs e)
        {
            psNew = WpfHandleProjectSettings.Create();
            WpfGetScale wfs = new WpfGetScale(psNew);
            wfs.Show();
            wfs.Close();

            SetThisFont();
            SetContents();
        }

        /// <summary>
        /// Resets the general font to the system message font at size 9 without asking the rest of
        /// the program.
        /// </summary>
        private void ButtonDefaultGeneral_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            // No need to communication with the main program to get the defaults 
            WpfHandleProjectSettings.StoreFontGeneral(psNew, SystemFonts.MessageFontFamily, 9);

            textBoxFontGeneral.Text = psNew.FontGeneralAsString;

            // SetThisFont reads the Wpf general font, so the dialog's own font comes from that
            // setting and not from the one just stored.
            SetThisFont();
        }


        /// <summary>
        /// Opens the font picker with the current general family and size. The font changes only
        /// when the picker returns true, and any exception leaves psNew as it was.
        /// </summary>
        private void ButtonFontGeneral_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                FontFamily fam = WpfHandleProjectSettings.GetFontFamilyGeneral(psNew);
                double sz = WpfHandleProjectSettings.GetFontSizeGeneral(psNew);
                WpfFontPicker wfp = new WpfFontPicker(Pdp, psNew, fam, sz) { Owner = this };
                if (wfp.ShowDialog() == true)
                {
                    WpfHandleProjectSettings.StoreFontGeneral(psNew, wfp.TextFontFamily, wfp.TextFontSize);
                    textBoxFontGeneral.Text = psNew.FontGeneralAsString;
                    SetThisFont();
                }
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// SetThisFont is not called here, since the dialog's own font does not depend on the list
        /// font.
        /// </summary>
        private void ButtonDefaultList_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            // No need to communication with the main program to get the defaults - set to match above 
            WpfHandleProjectSettings.StoreFontListView(psNew, SystemFonts.MessageFontFamily, 9);

            // The text box shows the string read back from psNew, not the raw picker values.
            textBoxFontListView.Text = psNew.FontListViewAsString;
        }

        private void ButtonFontListView_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                FontFamily fam = WpfHandleProjectSettings.GetFontFamilyListView(psNew);
                double sz = WpfHandleProjectSettings.GetFontSizeListView(psNew);
                WpfFontPicker wfp = new WpfFontPicker(Pdp, psNew, fam, sz) { Owner = this };
                if (wfp.ShowDialog() == true)
                {
                    WpfHandleProjectSettings.StoreFontListView(psNew, wfp.TextFontFamily, wfp.TextFontSize);
                    textBoxFontListView.Text = psNew.FontListViewAsString;
                }
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// Clears the stored Wpf general font to an empty string. SetThisFont then reads family and
        /// size back from that cleared setting, whatever the getters give for empty.
        /// </summary>
        private void ButtonDefaultGeneralWpf_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            psNew.FontGeneralAsStringWpf = "";
            textBoxFontGeneralWpf.Text = "";

            SetThisFont();
        }


        /// <summary>
        /// As with the list font below, this size is scaled by 72/96 before opening the picker,
        /// so the picker gets the stored size in points.
        /// </summary>
        private void ButtonFontGeneralWpf_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                // Multiplies by 72 before dividing by 96, so a stored 16 gives 16*72/96 = 12 for
                // the picker. The picker's result is then stored without the reverse factor.
                double sz = WpfHandleProjectSettings.GetFontSizeGeneralWpf(psNew) * 72 / 96;
                FontFamily fam = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psNew);

                WpfFontPicker wfp = new WpfFontPicker(Pdp, psNew, fam, sz) { Owner = this };

                if (wfp.ShowDialog() == true)
                {
                    WpfHandleProjectSettings.StoreFontGeneralWpf(psNew, wfp.TextFontFamily, wfp.TextFontSize);
                    // The dialog font is refreshed at once because SetThisFont reads this Wpf
                    // general setting.
                    textBoxFontGeneralWpf.Text = psNew.FontGeneralAsStringWpf;
                    SetThisFont();
                }
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// Clears only the setting and its text box. The dialog font is left alone because it does
        /// not use the list font.
        /// </summary>
        private void ButtonDefaultListWpf_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            psNew.FontListViewAsStringWpf = "";
            textBoxFontListViewWpf.Text = "";
        }

        private void ButtonFontListViewWpf_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                // Scaled by 72/96 before opening the picker, so a stored 16 opens as 16. The size
                // the picker returns is stored as is.
                double sz = WpfHandleProjectSettings.GetFontSizeListViewWpf(psNew) * 72 / 96;
                // The family is read without any scaling; only the size gets the 72/96 factor.
                FontFamily fam = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psNew);

                WpfFontPicker wfp = new WpfFontPicker(Pdp, psNew, fam, sz) { Owner = this };
                // Only an accepted picker changes psNew. On cancel, the setting and the text box
                // keep their old values.
                if (wfp.ShowDialog() == true)
                {
                    WpfHandleProjectSettings.StoreFontListViewWpf(psNew, wfp.TextFontFamily, wfp.TextFontSize);
                    textBoxFontListViewWpf.Text = psNew.FontListViewAsStringWpf;
                }
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// Opens the colour picker on the current highlight colour. After storing, the colour is
        /// read back from psNew rather than taken from the picker, so the swatch shows exactly what
        /// was saved.
        /// </summary>
        private void ButtonHighlight_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                Color cl = WpfHandleProjectSettings.GetColorHighlight(psNew);
                WpfColourPicker cpf = new WpfColourPicker(Pdp, psNew, cl) { Owner = this };

                if (cpf.ShowDialog() == true)
                {
                    WpfHandleProjectSettings.StoreColorHighlight(psNew, cpf.GetSelectedColour());
                    SolidColorBrush SCB = new SolidColorBrush();
                    SCB.Color = WpfHandleProjectSettings.GetColorHighlight(psNew);
                    textHighlight.Background = SCB;
                }
            }
            catch
            {
                // Not needed
            }
        }

        /// <summary>
        /// Same flow as the highlight colour, but for the faulty colour and its swatch background.
        /// </summary>
        private void ButtonFaulty_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                Color cl = WpfHandleProjectSettings.GetColorFaulty(psNew);
                WpfColourPicker cpf = new WpfColourPicker(Pdp, psNew, cl) { Owner = this };

                if (cpf.ShowDialog() == true)
                {
                    WpfHandleProjectSettings.StoreColorFaulty(psNew, cpf.GetSelectedColour());
                    SolidColorBrush SCB = new SolidColorBrush();
                    SCB.Color = WpfHandleProjectSettings.GetColorFaulty(psNew);
                    textFaulty.Background = SCB;
                }
            }
            catch
            {
                // Not needed
            }
        }

        /// <summary>
        /// Same flow as the highlight colour, except the program colour is applied to the sample
        /// text's foreground, not its background.
        /// </summary>
        private void ButtonProgram_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                Color cl = WpfHandleProjectSettings.GetColourProgram(psNew);
                WpfColourPicker cpf = new WpfColourPicker(Pdp, psNew, cl) { Owner = this };

                if (cpf.ShowDialog() == true)
                {
                    WpfHandleProjectSettings.StoreColourProgram(psNew, cpf.GetSelectedColour());
                    SolidColorBrush SCB = new SolidColorBrush();
                    SCB.Color = WpfHandleProjectSettings.GetColourProgram(psNew);
                    textProgram.Foreground = SCB;
                }
            }
            catch
            {
                // Not needed
            }
        }

        /// <summary>
        /// Stores an empty path and shows INF_Use_Latest, matching what SetContents shows for an
        /// empty classic path.
        /// </summary>
        private void ButtonLatestClassic_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            psNew.ProgramClassic = "";
            textBoxClassic.Text = AllTexts.INF_Use_Latest;
        }

        /// <summary>
        /// Lets the user pick the classic program's executable, starting in the 32-bit Program
        /// Files folder.
        /// </summary>
        private void ButtonClassic_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                string archFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86); // This should be the most likely place to find the program

                OpenFileDialog openF = new OpenFileDialog
                {
                    Title = TitleClassic.Text,
                    InitialDirectory = archFolder,
                    DefaultExt = ".exe",
                    Filter = AllTexts.INF_File_Executable + "|*.exe"
                };

                // Start at the most appropriate sub-folder if it exists
                string strTestPath = System.IO.Path.Combine(openF.InitialDirectory, AllTexts.CON_Author_Name);
                // Moves into the CON_Author_Name subfolder only if it exists; otherwise the dialog
                // opens in Program Files.
                if (Directory.Exists(strTestPath))
                {
                    openF.InitialDirectory = strTestPath;
                }

                // Set the default and make any existing file the default.
                if (psNew.ProgramClassic != null)
                {
                    openF.FileName = psNew.ProgramClassic;
                }

                // RestoreDirectory puts the process's current directory back after the dialog, so
                // browsing here does not change later relative paths.
                openF.RestoreDirectory = true;
                // ShowDialog returns a nullable bool, and comparing with true treats both false
                // and null as a cancel.
                if (openF.ShowDialog() != true)
                {
                    // Activate brings this window back to the front after the file dialog on both
                    // paths, cancel and accept.
                    Activate();
                    return;
                }
                Activate();

                psNew.ProgramClassic = openF.FileName;
                textBoxClassic.Text = psNew.ProgramClassic;
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// Same as the classic reset, but shows INF_Use_Default.
        /// </summary>
        private void ButtonDefaultHTML_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            psNew.ProgramViewHTML = "";
            textBoxViewHTML.Text = AllTexts.INF_Use_Default;
        }


        /// <summary>
        /// Same flow as the classic program, but it starts in the native Program Files folder and
        /// has no subfolder step.
        /// </summary>
        private void ButtonViewHTML_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                string archFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); // This should be the most likely place to find the program

                OpenFileDialog openF = new OpenFileDialog
                {
                    Title = TitleBrowser.Text,
                    InitialDirectory = archFolder,
                    DefaultExt = ".exe",
                    Filter = AllTexts.INF_File_Executable + "|*.exe"
                };

                // Set the default and make any existing file the default.
                if (psNew.ProgramViewHTML != null)
                {
                    openF.FileName = psNew.ProgramViewHTML;
                }

                openF.RestoreDirectory = true;
                if (openF.ShowDialog() != true)
                {
                    Activate();
                    return;
                }
                Activate();

                psNew.ProgramViewHTML = openF.FileName;
                textBoxViewHTML.Text = psNew.ProgramViewHTML;
            }
            catch
            {
                // Not needed 
            }
        }


        /// <summary>
        /// Same browse flow, for the HTML editor path.
        /// </summary>
        private void ButtonEditHTML_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                string archFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); // This should be the most likely place to find the program

                OpenFileDialog openF = new OpenFileDialog
                {
                    Title = TitleEditHTML.Text,
                    InitialDirectory = archFolder,
                    DefaultExt = ".exe",
                    Filter = AllTexts.INF_File_Executable + "|*.exe"
                };

                // Set the default and make any existing file the default.
                if (psNew.ProgramEditHTML != null)
                {
                    openF.FileName = psNew.ProgramEditHTML;
                }

                openF.RestoreDirectory = true;
                if (openF.ShowDialog() != true)
                {
                    Activate();
                    return;
                }
                Activate();

                psNew.ProgramEditHTML = openF.FileName;
                textBoxEditHTML.Text = psNew.ProgramEditHTML;
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// Clears the spreadsheet editor path and shows the default placeholder.
        /// </summary>
        private void ButtonDefaultXLSX_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            psNew.ProgramEditXLSX = "";
            textBoxEditXLSX.Text = AllTexts.INF_Use_Default;
        }


        /// <summary>
        /// Same browse flow, for the spreadsheet editor path.
        /// </summary>
        private void ButtonEditXLSX_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                string archFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles); // This should be the most likely place to find the program

                OpenFileDialog openF = new OpenFileDialog
                {
                    Title = TitleSpreadsheet.Text,
                    InitialDirectory = archFolder,
                    DefaultExt = ".exe",
                    Filter = AllTexts.INF_File_Executable + "|*.exe"
                };

                // Set the default and make any existing file the default.
                if (psNew.ProgramEditXLSX != null)
                {
                    openF.FileName = psNew.ProgramEditXLSX;
                }

                openF.RestoreDirectory = true;
                if (openF.ShowDialog() != true)
                {
                    Activate();
                    return;
                }
                Activate();

                psNew.ProgramEditXLSX = openF.FileName;
                textBoxEditXLSX.Text = psNew.ProgramEditXLSX;
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// A save dialog serves as a folder picker. The user accepts a file named
        /// CON_Projects_HereName, and only its folder is kept.
        /// </summary>
        private void ButtonProjectsFolder_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                SaveFileDialog openF = new SaveFileDialog
                {
                    Title = TitleProjectFolder.Text,
                    InitialDirectory = psNew.ProjectFolder,
                    DefaultExt = ".",
                    Filter = " |" + AllTexts.CON_Projects_HereName
                };

                // A blank projects folder proposes the name inside the Personal folder; otherwise
                // the name is placed under RecentFolderComp.
                if (string.IsNullOrWhiteSpace(psNew.ProjectFolder))
                {
                    openF.FileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), AllTexts.CON_Projects_HereName);
                }
                else
                {
                    openF.FileName = System.IO.Path.Combine(psNew.RecentFolderComp, AllTexts.CON_Projects_HereName);
                }

                openF.RestoreDirectory = true;
                // No overwrite prompt is shown, because the chosen name is never written and may
                // already exist.
                openF.OverwritePrompt = false;
                if (openF.ShowDialog() != true)
                {
                    Activate();
                    return;
                }
                Activate();

                // Keeps only the folder part: choosing CON_Projects_HereName inside folder F
                // stores F.
                psNew.ProjectFolder = System.IO.Path.GetDirectoryName(openF.FileName);
                textBoxProjectsFolder.Text = psNew.ProjectFolder;
            }
            catch
            {
                // Not needed 
            }
        }

        /// <summary>
        /// Picks the text file that holds the recent-files list, keeping its full path.
        /// </summary>
        private void ButtonRecentFile_Click(object sender, RoutedEventArgs e)
        {
            if (isDrawing)
            {
                return;
            }

            try
            {
                SaveFileDialog openF = new SaveFileDialog
                {
                    Title = TitleRecent.Text,
                    InitialDirectory = psNew.ProjectFolder,
                    DefaultExt = ".txt",
                    Filter = AllTexts.INF_File_Text + "|*.txt"
                };

                // A blank setting proposes the bare name CON_Project_RecentComp plus ".txt", in
                // the dialog's initial folder, which is the projects folder.
                if (string.IsNullOrWhiteSpace(psNew.RecentFileComp))
                {
                    openF.FileName = AllTexts.CON_Project_RecentComp + ".txt";
                }
                else
                {
                    openF.FileName = psNew.RecentFileComp;
                }

                openF.RestoreDirectory = true;
                // An existing list file is a normal choice, so overwriting is not questioned.
                openF.OverwritePrompt = false;
                if (openF.ShowDialog() != true)
                {
                    Activate();
                    return;
                }
                Activate();

                psNew.RecentFileComp = openF.FileName;
                textBoxRecentFile.Text = psNew.RecentFileComp;
            }
            catch
            {
                // Not needed 
            }
        }
        #endregion EVENTS


        /// <summary>
        /// Applies the Wpf general font from psNew to this window, with the size taken from the
        /// scaled getter. If either getter throws, the window keeps its current font.
        /// </summary>
        private void SetThisFont()
        {
            try
            {
                FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psNew);
                FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psNew);
            }
            catch
            {
                // Not needed 
            }
        }
    }
}
