/*
 * Edits the spreadsheet output options held in tdg.Sos through a modal WPF dialog. DrawContents
 * copies the options into the controls, and MakeChanges copies them back. Several handlers also
 * write tdg.Sos directly: typing the main sheet name, picking a font, loading a file and restoring
 * defaults. The drawing counter marks programmatic updates so that TextMainSheet_TextChanged
 * ignores them. The logo is held as DataContractSerializer bytes of a System.Drawing.Bitmap, and
 * ShowLogoFromBytes decodes them for the preview.
 */
namespace VeldaTro.Britenix.Program
{
    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public partial class WpfSpreadOptions : Window
    {
        /// <summary>
        /// Only RunMultiTab2 and RunMultiTab3 change the form: DrawContents disables CheckGlobalSig
        /// for them.
        /// </summary>
        private PurposeCLRun pos;
        private ProjectDetailsPortable Pdp;
        private ProjectSettings psMain;
        /// <summary>
        /// Holds the live options in Sos and a snapshot in SosDefaults. Handlers write into this
        /// shared object, so a load, a default restore, a font choice or main sheet typing is
        /// already in place even when the dialog ends with Cancel.
        /// </summary>
        private TablesDetailsGlobal tdg;
        /// <summary>
        /// Nesting counter, above zero while code rather than the user is setting control values;
        /// TextMainSheet_TextChanged and ButtonGlobalFont_Click act only when it is zero or below.
        /// </summary>
        private int drawing = 0;

        private enum RoundType
        {
            None = 0,
            AsTables = 1,
            Chosen = 2
        }

        /// <summary>
        /// Working copy of the serialized logo, kept apart from tdg.Sos.LogoAsBytes until
        /// MakeChanges copies it back.
        /// </summary>
        private byte[] logoAsBytes;

        #region form preparation

        /// <summary>
        /// InitializeComponent runs inside the drawing guard because building the XAML can raise
        /// TextChanged before tdg is assigned.
        /// </summary>
        public WpfSpreadOptions(ProjectSettings psMainIn,
                            ProjectDetailsPortable pdpIn,
                            PurposeCLRun posIn,
                            TablesDetailsGlobal tdgIn)
        {
            ++drawing;
            InitializeComponent();

            psMain = psMainIn;
            Pdp = pdpIn;
            pos = posIn;
            tdg = tdgIn;

            // Makes the window itself the binding source for the SpreadsheetOptions element.
            SpreadsheetOptions.DataContext = this;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            --drawing;
        }

        /// <summary>
        /// Controls are filled once the window is loaded; DrawContents is called again whenever
        /// tdg.Sos is replaced.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DrawContents();
        }

        private void DrawContents()
        {
            ++drawing;
            TextMainSheet.Text = tdg.Sos.StrMainSheet;
            // The form asks about separate sheets while the options store the opposite flag, so
            // the value is inverted here and again in MakeChanges.
            CheckSeparateSheets.IsChecked = !tdg.Sos.SpreadSingleSheet;
            CheckDeleteCSV.IsChecked = tdg.Sos.DeleteCSV;
            CheckOutputHideLink.IsChecked = tdg.Sos.HideContentsLink;

            CheckHeaderEvery.IsChecked = tdg.Sos.HeaderOnEverySheet;
            CheckFooterEvery.IsChecked = tdg.Sos.FooterOnEverySheet;
            CheckMarkersMerge.IsChecked = tdg.Sos.MarkersMergeWithCells;
            CheckKeepEmptyMarkers.IsChecked = tdg.Sos.MarkersKeepEmpty;
            CheckBlankLines.IsChecked = tdg.Sos.KeepBlankLines;

            CheckFiguresOnly.IsChecked = tdg.Sos.ExtraFiguresOnly;
            CheckPercentsOnly.IsChecked = tdg.Sos.ExtraPercentsOnly;
            CheckPercentsWithSigs.IsChecked = tdg.Sos.ExtraPercentsWithSigs;

            CheckFiguresOnlyAll.IsChecked = tdg.Sos.ExtraFiguresOnlyAll;
            CheckPercentsOnlyAll.IsChecked = tdg.Sos.ExtraPercentsOnlyAll;
            CheckPercentsWithSigsAll.IsChecked = tdg.Sos.ExtraPercentsWithSigsAll;

            CheckChartFigures.IsChecked = tdg.Sos.ExtraChartFigures;
            CheckChartPercents.IsChecked = tdg.Sos.ExtraChartPercents;

            CheckGlobalSig.IsChecked = tdg.Sos.SigNoticeAsGlobalFooter;
            CheckRemoveInfo.IsChecked = tdg.Sos.RemoveInfoLines;
            CheckRemoveMarkersTotal.IsChecked = tdg.Sos.RemoveMarkersAgainstTotal;
            LabelGlobalFont.Content = tdg.Sos.StrFontToUse;

            CheckLogoPrint.IsChecked = tdg.Sos.LogoWhenPrint;

            // Copies the array so that changing or replacing the logo in the dialog leaves tdg.Sos
            // untouched until MakeChanges.
            if (tdg.Sos.LogoAsBytes != null)
            {
                logoAsBytes = new byte[tdg.Sos.LogoAsBytes.Length];
                tdg.Sos.LogoAsBytes.CopyTo(logoAsBytes, 0);
            }
            else logoAsBytes = null;

            // The logo button follows the print checkbox, and the preview needs both the checkbox
            // and stored bytes; with no bytes the previous image stays shown.
            ButtonLogo.IsEnabled = CheckLogoPrint.IsChecked.GetValueOrDefault();
            if (CheckLogoPrint.IsChecked.GetValueOrDefault() && logoAsBytes != null)
                ShowLogoFromBytes(logoAsBytes);

            if (pos == PurposeCLRun.RunMultiTab2 || pos == PurposeCLRun.RunMultiTab3)
                CheckGlobalSig.IsEnabled = false;

            --drawing;
        }

        /// <summary>
        /// Returns focus to the owning window as this dialog closes.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (Owner != null)
                Owner.Activate();
        }

        /// <summary>
        /// Opens the help topic for this dialog and marks the command handled so it does not bubble
        /// further.
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("spreadsheet_options");
            e.Handled = true;
        }

        #endregion form preparation

        #region buttons

        /// <summary>
        /// Stores the current form values as the project's default options file and also makes them
        /// the snapshot that ButtonDefault_Click restores.
        /// </summary>
        private void ButtonSaveForThis_Click(object sender, RoutedEventArgs e)
        {
            MakeChanges();
            // The name is two text constants joined by a space, placed in the project directory,
            // with its extension forced to .xml.
            string fileToSave = Path.ChangeExtension(Path.Combine(Pdp.ProjectDirectory, AllTexts.CON_Default_Default + " " + AllTexts.CON_Spreadsheet_Options), ".xml");

            TablesFile.SaveSpreadOptions(tdg.Sos, fileToSave, false);
            tdg.SosDefaults = tdg.Sos.Clone();
        }

        /// <summary>
        /// Clones the snapshot so later edits to tdg.Sos cannot alter SosDefaults.
        /// </summary>
        private void ButtonDefault_Click(object sender, RoutedEventArgs e)
        {
            tdg.Sos = tdg.SosDefaults.Clone();
            DrawContents();
        }

        /// <summary>
        /// Replaces tdg.Sos with options read from a file whose name ends in "Spreadsheet
        /// Options.xml", then redraws; any exception from the dialog or the load is shown in a
        /// message box.
        /// </summary>
        private void ButtonLoad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog OpenFileDlg = new()
                {
                    Title = AllTexts.INF_Open_SpreadOptions,
                    InitialDirectory = Pdp.ProjectDirectory,
                    DefaultExt = "xml",
                    Filter = "Spreadsheet options|*Spreadsheet Options.xml",
                    Multiselect = false,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    ValidateNames = true,
                    RestoreDirectory = true
                };

                // Pre-fills the dialog with the last path saved from this dialog, when there is
                // one.
                if (!string.IsNullOrWhiteSpace(tdg.Sos.StrSavedOptions))
                    OpenFileDlg.FileName = tdg.Sos.StrSavedOptions;

                if (OpenFileDlg.ShowDialog().GetValueOrDefault())
                {
                    tdg.Sos = HandleSpreadOptions.LoadSpreadOptions(OpenFileDlg.FileName);
                    DrawContents();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Saves the current form values to a file chosen by the user. Names must end in
        /// "Spreadsheet Options.xml", so the dialog reopens until the name fits or the user
        /// cancels.
        /// </summary>
        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                while (true)
                {
                    SaveFileDialog SaveFileDlg = new()
                    {
                        Title = AllTexts.INF_Save_SpreadOptions,
                        InitialDirectory = Pdp.ProjectDirectory,
                        DefaultExt = "Spreadsheet Options.xml",
                        Filter = "Spreadsheet options|*Spreadsheet Options.xml",
                        CheckFileExists = false,
                        CheckPathExists = true,
                        ValidateNames = true,
                        RestoreDirectory = true,
                        OverwritePrompt = true
                    };

                    if (!string.IsNullOrWhiteSpace(tdg.Sos.StrSavedOptions))
                        SaveFileDlg.FileName = tdg.Sos.StrSavedOptions;

                    if (!SaveFileDlg.ShowDialog().GetValueOrDefault())
                        break;

                    // Forces the .xml extension, so "Q1 Spreadsheet Options" becomes "Q1
                    // Spreadsheet Options.xml" and passes the check below.
                    string filePath = Path.ChangeExtension(SaveFileDlg.FileName, ".xml");
                    // Recorded before the name check, so a rejected name is offered again when the
                    // dialog reopens.
                    tdg.Sos.StrSavedOptions = filePath;
                    // EndsWith here is case-sensitive, so "q1 spreadsheet options.xml" is
                    // rejected.
                    if (filePath.EndsWith("Spreadsheet Options.xml"))
                    {
                        MakeChanges();
                        TablesFile.SaveSpreadOptions(tdg.Sos, filePath, false);
                        break;
                    }
                    else MessageBox.Show(AllTexts.ERR_Spread_NameError, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Closes without MakeChanges, so only the control values are dropped; direct writes to
        /// tdg.Sos remain.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Copies the controls into tdg.Sos before reporting success to the caller.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            MakeChanges();
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Writes every control value back into tdg.Sos. StrFontToUse and StrSavedOptions are not
        /// set here because their handlers already store them.
        /// </summary>
        private void MakeChanges()
        {
            tdg.Sos.StrMainSheet = TextMainSheet.Text;
            tdg.Sos.SpreadSingleSheet = !CheckSeparateSheets.IsChecked.GetValueOrDefault();
            tdg.Sos.DeleteCSV = CheckDeleteCSV.IsChecked.GetValueOrDefault();
            tdg.Sos.MarkersMergeWithCells = CheckMarkersMerge.IsChecked.GetValueOrDefault();
            tdg.Sos.MarkersKeepEmpty = CheckKeepEmptyMarkers.IsChecked.GetValueOrDefault();
            tdg.Sos.SigNoticeAsGlobalFooter = CheckGlobalSig.IsChecked.GetValueOrDefault();
            tdg.Sos.RemoveInfoLines = CheckRemoveInfo.IsChecked.GetValueOrDefault();
            tdg.Sos.RemoveMarkersAgainstTotal = CheckRemoveMarkersTotal.IsChecked.GetValueOrDefault();
            tdg.Sos.KeepBlankLines = CheckBlankLines.IsChecked.GetValueOrDefault();

            tdg.Sos.ExtraFiguresOnly = CheckFiguresOnly.IsChecked.GetValueOrDefault();
            tdg.Sos.ExtraPercentsOnly = CheckPercentsOnly.IsChecked.GetValueOrDefault();
            tdg.Sos.ExtraPercentsWithSigs = CheckPercentsWithSigs.IsChecked.GetValueOrDefault();

            tdg.Sos.ExtraFiguresOnlyAll = CheckFiguresOnlyAll.IsChecked.GetValueOrDefault();
            tdg.Sos.ExtraPercentsOnlyAll = CheckPercentsOnlyAll.IsChecked.GetValueOrDefault();
            tdg.Sos.ExtraPercentsWithSigsAll = CheckPercentsWithSigsAll.IsChecked.GetValueOrDefault();

            tdg.Sos.ExtraChartFigures = CheckChartFigures.IsChecked.GetValueOrDefault();
            tdg.Sos.ExtraChartPercents = CheckChartPercents.IsChecked.GetValueOrDefault();

            tdg.Sos.LogoWhenPrint = CheckLogoPrint.IsChecked.GetValueOrDefault();
            // Without logo bytes the print flag is forced off, whatever the checkbox shows, and
            // the stored LogoAsBytes is left as it was.
            if (logoAsBytes != null)
            {
                tdg.Sos.LogoAsBytes = new byte[logoAsBytes.Length];
                logoAsBytes.CopyTo(tdg.Sos.LogoAsBytes, 0);
            }
            else tdg.Sos.LogoWhenPrint = false;

            tdg.Sos.HideContentsLink = CheckOutputHideLink.IsChecked.GetValueOrDefault();

            tdg.Sos.HeaderOnEverySheet = CheckHeaderEvery.IsChecked.GetValueOrDefault();
            tdg.Sos.FooterOnEverySheet = CheckFooterEvery.IsChecked.GetValueOrDefault();
        }

        #endregion buttons

        /// <summary>
        /// Blocks any typed text that int.TryParse rejects, so "7" is accepted while "a", "." or
        /// "-" are dropped.
        /// </summary>
        public void Preview_WholeNumbers(object sender, TextCompositionEventArgs e)
        {
            if (!int.TryParse(e.Text, out _))
                e.Handled = true;
        }

        /// <summary>
        /// With separate sheets chosen there is no single main sheet, so its label and text box are
        /// disabled.
        /// </summary>
        private void CheckSeparateSheets_Click(object sender, RoutedEventArgs e)
        {
            if (CheckSeparateSheets.IsChecked.GetValueOrDefault())
            {
                LabelMainSheet.IsEnabled = false;
                TextMainSheet.IsEnabled = false;
            }
            else
            {
                LabelMainSheet.IsEnabled = true;
                TextMainSheet.IsEnabled = true;
            }
        }

        /// <summary>
        /// Handles user edits only. When the typed name is corrected, the rewrite runs inside the
        /// drawing guard so this handler is not re-entered, and a beep signals the change.
        /// </summary>
        private void TextMainSheet_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing <= 0)
            {
                int CaretPosition = TextMainSheet.CaretIndex;
                // When CorrectSheetName reports a change, it supplies the replacement text and an
                // adjusted caret position so typing continues at the right place.
                if (ClassSheetName.CorrectSheetName(TextMainSheet.Text, out string NewText, ref CaretPosition))
                {
                    ++drawing;
                    TextMainSheet.Text = NewText;
                    TextMainSheet.CaretIndex = CaretPosition;
                    --drawing;
                    System.Media.SystemSounds.Beep.Play();
                }
                // A non-blank name switches the options to a single sheet; MakeChanges later
                // resets SpreadSingleSheet from CheckSeparateSheets.
                tdg.Sos.StrMainSheet = TextMainSheet.Text;
                if (!string.IsNullOrWhiteSpace(tdg.Sos.StrMainSheet))
                    tdg.Sos.SpreadSingleSheet = true;
            }
        }

        /// <summary>
        /// Resets the font to the value from ClassSheetName.GetExcelDefaultFont and updates the
        /// label at once.
        /// </summary>
        private void ButtonGlobalDefault_Click(object sender, RoutedEventArgs e)
        {
            tdg.Sos.StrFontToUse = ClassSheetName.GetExcelDefaultFont();
            LabelGlobalFont.Content = tdg.Sos.StrFontToUse;
        }

        /// <summary>
        /// Opens the font picker seeded with the current font name. The result is stored only when
        /// the picker returns true, and any exception leaves the font unchanged without a message.
        /// </summary>
        private void ButtonGlobalFont_Click(object sender, RoutedEventArgs e)
        {
            if (drawing <= 0)
            {
                try
                {
                    WpfFontPicker wfp;
                    wfp = new WpfFontPicker(Pdp, psMain, new System.Windows.Media.FontFamily(tdg.Sos.StrFontToUse), 0.0f)
                    {
                        Owner = this
                    };

                    if (wfp.ShowDialog().GetValueOrDefault())
                    {
                        tdg.Sos.StrFontToUse = wfp.TextFontFamily.ToString();
                        LabelGlobalFont.Content = tdg.Sos.StrFontToUse;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens the visuals dialog on the same tdg, so it works on the same options object as this
        /// window.
        /// </summary>
        private void ButtonVisuals_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WpfSpreadVisuals wsv = new(psMain, Pdp, PurposeCLRun.RunSpreadSheetsOptions, tdg)
                {
                    Owner = this
                };
                wsv.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Keeps the logo button usable only while printing the logo is chosen.
        /// </summary>
        private void CheckLogoPrint_Checked(object sender, RoutedEventArgs e)
        {
            ButtonLogo.IsEnabled = CheckLogoPrint.IsChecked.GetValueOrDefault();
        }

        /// <summary>
        /// Loads an image file into a Bitmap and serializes it with DataContractSerializer. The
        /// resulting bytes become the working logo and are previewed at once; errors are shown in a
        /// message box.
        /// </summary>
        private void ButtonLogo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog OpenFileDlg = new()
                {
                    Title = AllTexts.INF_Logo_FileOpen,
                    InitialDirectory = Pdp.ProjectDirectory,
                    Filter = "Image files|*.jpg;*.jpeg;*.tif;*.tiff;*.gif;*.bmp;*.png",
                    DefaultExt = "png",
                    Multiselect = false,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    ValidateNames = true
                };

                if (OpenFileDlg.ShowDialog().GetValueOrDefault())
                {
                    // The bytes are the serializer's form of the Bitmap object, not the original
                    // file, so ShowLogoFromBytes must read them with the same serializer type.
                    DataContractSerializer dcs = new(typeof(Bitmap));

                    Bitmap bm = new(OpenFileDlg.FileName);

                    MemoryStream stream = new();
                    dcs.WriteObject(stream, bm);

                    logoAsBytes = stream.ToArray();
                    stream.Close();

                    ShowLogoFromBytes(logoAsBytes);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(AllTexts.ERR_Folder_Create + Environment.NewLine + psMain.SettingsFolder + Environment.NewLine + ex.Message,
                    AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Turns the serialized bytes back into a Bitmap and shows it in ImageLogo.
        /// </summary>
        private void ShowLogoFromBytes(byte[] logoAsBytes)
        {
            DataContractSerializer dcs = new(typeof(Bitmap));
            MemoryStream stream2 = new(logoAsBytes);
            Bitmap bmp = (Bitmap)dcs.ReadObject(stream2);

            // Integer halving of the pixel size: a 401 by 200 image gets a box of 200 by 100.
            ImageLogo.Height = bmp.Height / 2;
            ImageLogo.Width = bmp.Width / 2;

            // Converts through a GDI bitmap handle so the System.Drawing image can be shown by a
            // WPF Image control.
            BitmapSource bms = Imaging.CreateBitmapSourceFromHBitmap(
                bmp.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            ImageLogo.Source = bms;
        }
    } // End class.
} // End namespace.
