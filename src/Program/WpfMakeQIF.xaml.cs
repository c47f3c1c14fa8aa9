/*
 * Builds a QIF input configuration file, its QSN serial-number file and a folder of supporting
 * files from an open project, and can reload an existing QIF so it can be edited. Window_Loaded
 * fills the fields from the project, and QIFOpen_Click can replace them through ReadFileQIFLocal.
 * Both save buttons follow the same order: GatherInfoPart1 checks the controls and fills a
 * QifDetails, strStoreFolder is set, GatherInfoPart2 checks that the sample and quota files exist,
 * then WriteQIFAndQSN and CopyFiles write into strStoreFolder. The isDrawing flag keeps the
 * checkbox handlers quiet while code sets controls.
 */
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WForms = System.Windows.Forms; // for folder browser


namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfMakeQIF.xaml
    /// </summary>

    public partial class WpfMakeQIF : Window
    {
        #region Private

        /// <summary>
        /// Project being exported. It supplies the directory, names, data format, serial width and
        /// reserved range, and the entries scanned for verbatim and picture files.
        /// </summary>
        private readonly ProjectDetailsPortable Pdp;
        private readonly ProjectSettings psMain;
        /// <summary>
        /// Set when the project is a telephone (CATI) study. Window_Loaded uses it to choose
        /// between disabling the sample and quota controls or hiding them.
        /// </summary>
        private readonly bool IsCati;

        private string strOpenedFolder;   // if opened from a file, this is where it came from
        private string strStoreFolder;    // where it will be saved

        /// <summary>
        /// True while code is filling controls. HasSample_Checked and HasQuota_Checked do nothing
        /// while it is set, so loading a file does not open browse dialogs or clear the paths it
        /// has just set.
        /// </summary>
        private bool isDrawing;

        #endregion

        #region Constructor
        
        /// <summary>
        /// The designer-created parts are built here, and the parameterised constructor chains to
        /// this one before it assigns the readonly fields.
        /// </summary>
        public WpfMakeQIF()
        {
            InitializeComponent();
        }

        //********************************************

        public WpfMakeQIF(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, bool IsCatiIn) : this()
        {
            // These three values are readonly and set only here. Window_Loaded and every save path
            // dereference Pdp, so the window needs this constructor rather than the parameterless
            // one.
            Pdp = pdpIn;
            psMain = psMainIn;
            IsCati = IsCatiIn;

            // Font family and size come from the shared project settings. That way this dialog
            // matches the size of the rest of the program's windows.
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        #endregion

        /// <summary>
        /// isDrawing is set for the whole fill, so the programmatic changes below do not trigger
        /// the sample and quota handlers.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            isDrawing = true;

            // For CATI the sample and quota controls stay visible but locked, and the input type
            // is forced to telephone.
            if (IsCati)
            {
                // it is CATI, so most file names are known
                QIFSample.IsEnabled = false;
                SampleBrowse.IsEnabled = false;
                QIFQuota.IsEnabled = false;
                QuotaBrowse.IsEnabled = false;
                RadioTelephone.IsChecked = true;
            }
            else
            {
                // Outside CATI the sample and quota rows and their checkboxes are removed from the
                // layout entirely. GatherInfoPart2 still reads HasSample and HasQuota, which stay
                // unchecked unless a loaded QIF sets them.
                QIFSample.Visibility = Visibility.Collapsed;
                SampleBrowse.Visibility = Visibility.Collapsed;
                QIFQuota.Visibility = Visibility.Collapsed;
                QuotaBrowse.Visibility = Visibility.Collapsed;
                HasQuota.Visibility = Visibility.Collapsed;
                HasSample.Visibility = Visibility.Collapsed;
            }

            // Only the file name is shown, and only when it ends in ".asc" or ".cba". For example,
            // "C:\Proj\Survey.asc" shows "Survey.asc", while a ".txt" path leaves the field empty.
            if (!string.IsNullOrWhiteSpace(Pdp.DataFullPath))
            {
                string strTmp = Path.GetFileName(Pdp.DataFullPath);
                if ((strTmp.EndsWith(".asc")) || strTmp.EndsWith(".cba"))
                    QIFMain.Text = strTmp;
            }

            QIFQuota.Text = Pdp.QuotaFullPath;
            // The default serial file takes its name from the project file. For example,
            // "C:\Proj\Survey.qdf" gives "Survey.qsn".
            QIFSerial.Text = Path.GetFileNameWithoutExtension(Pdp.FullPath) + ".qsn";
            QIFTitle.Text = Pdp.ProjectTitle;

            QIFPath.Content = "";
            QIFName.Content = "";

            isDrawing = false;

            // The handler is attached after loading, so any close from now on, including the
            // title-bar close, reports false to the caller.
            this.Closing += Closing_Click;
        }

        /// <summary>
        /// Sets a false dialog result on every close. The save buttons never set true and only show
        /// a message, so ShowDialog always returns false.
        /// </summary>
        private void Closing_Click(object sender, CancelEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Cancel sets the result before closing. Closing_Click then sets the same false value
        /// again.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // "make_qif" is the help topic key passed to the project's help lookup. Marking the
            // event handled stops the command from reaching other handlers.
            Pdp.DoHelpCall("make_qif");
            e.Handled = true;
        }

        #region Event_handlers

        /// <summary>
        /// Checking the box enables the sample path and opens the browse dialog at once if no path
        /// is set yet. Unchecking disables the controls and clears the path, so a stale name cannot
        /// be saved later.
        /// </summary>
        private void HasSample_Checked(object sender, RoutedEventArgs e)
        {
            if (!isDrawing)
            {
                if ((bool)HasSample.IsChecked)
                {
                    QIFSample.IsEnabled = true;
                    SampleBrowse.IsEnabled = true;
                    // If the user cancels that dialog while the text is still empty,
                    // SampleBrowse_Click unchecks HasSample again.
                    if (string.IsNullOrEmpty(QIFSample.Text))
                        SampleBrowse_Click(this, new RoutedEventArgs());
                }
                else
                {
                    QIFSample.IsEnabled = false;
                    SampleBrowse.IsEnabled = false;
                    QIFSample.Text = "";
                }
            }
        }

        //********************************************

        private void HasQuota_Checked(object sender, RoutedEventArgs e)
        {
            // Works like HasSample_Checked, but for the quota file. When the path is empty,
            // QuotaBrowse_Click may uncheck the box itself, either because no study name is set or
            // because the dialog was cancelled.
            if (!isDrawing)
            {
                if ((bool)HasQuota.IsChecked)
                {
                    QIFQuota.IsEnabled = true;
                    QuotaBrowse.IsEnabled = true;
                    if (string.IsNullOrEmpty(QIFQuota.Text))
                        QuotaBrowse_Click(this, new RoutedEventArgs());
                }
                else
                {
                    QIFQuota.IsEnabled = false;
                    QuotaBrowse.IsEnabled = false;
                    QIFQuota.Text = "";
                }
            }
        }

        //********************************************

        private void QIFOpen_Click(object sender, RoutedEventArgs e)
        {
            // Lets the user pick an existing .qif file and hands it to ReadFileQIFLocal, which
            // refills every field. The file must exist.
            OpenFileDialog dlgFile = new OpenFileDialog
            {
                Title = AllTexts.INF_Open_Input,
                Filter = "Classic Input QIF file | *.qif",
                DefaultExt = "qif",
                Multiselect = false,
                CheckFileExists = true,
                CheckPathExists = true,
                ValidateNames = true
            };

            dlgFile.InitialDirectory = Pdp.ProjectDirectory;
            // The dialog opens in the project's "Input" subfolder when it exists, because
            // SaveHere_Click writes there. Otherwise it opens in the project directory.
            string strTmp = Path.Combine(Pdp.ProjectDirectory, "Input");
            if (Directory.Exists(strTmp))
                dlgFile.InitialDirectory = strTmp;

            if (dlgFile.ShowDialog() == true)
            {
                string strFilePath = dlgFile.FileName;
                ReadFileQIFLocal(strFilePath);
                return;
            }
        }

        //********************************************

        private void SaveHere_Click(object sender, RoutedEventArgs e)
        {
            // Saves into the project's own "Input" subfolder and creates it if needed. A failure
            // in GatherInfoPart1 or GatherInfoPart2 has already shown its own message.
            if (!GatherInfoPart1(out QifDetails qifFile))
                return;

            strStoreFolder = Path.Combine(Pdp.ProjectDirectory, "Input");
            if (!Directory.Exists(strStoreFolder))
                Directory.CreateDirectory(strStoreFolder);

            // This must come after strStoreFolder is set. GatherInfoPart2 calls FindFiles, which
            // resolves destination names against strStoreFolder, so running it earlier would check
            // a stale or null folder.
            if (!GatherInfoPart2(qifFile))
                return;

            try
            {
                WriteQIFAndQSN(qifFile);
                CopyFiles(qifFile);

                MessageBox.Show(AllTexts.INF_File_Saved + Environment.NewLine + strStoreFolder, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_System, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //********************************************

        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Lets the user choose the destination folder. The steps are in the same order as
            // SaveHere_Click, and the folder dialog sits between the two validation passes so that
            // missing type, title or serial problems are reported before the user is asked for a
            // folder.
            try
            {
                // gather information
                if (!GatherInfoPart1(out QifDetails qifFile))
                    return;

                // where to save
                WForms.FolderBrowserDialog folderDlg = new WForms.FolderBrowserDialog { Description = AllTexts.INF_QIF_Folder, ShowNewFolderButton = true };
                // The dialog starts in the folder the QIF was last opened from, so re-saving an
                // edited file returns to the same place.
                if (!string.IsNullOrWhiteSpace(strOpenedFolder))
                    folderDlg.SelectedPath = strOpenedFolder;
                else
                    folderDlg.SelectedPath = Pdp.ProjectDirectory;

                WForms.DialogResult result = folderDlg.ShowDialog();
                if (result != WForms.DialogResult.OK)
                    return;

                // Choosing the project directory itself is refused. Files are copied from there,
                // so source and destination would be the same folder. The test is an exact string
                // comparison of the two paths.
                if (folderDlg.SelectedPath == Pdp.ProjectDirectory)
                {
                    MessageBox.Show(AllTexts.ERR_QIF_NotProjectFolder, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                strStoreFolder = folderDlg.SelectedPath;

                // As in SaveHere_Click, the sample and quota checks run only after strStoreFolder
                // holds the chosen folder.
                if (!GatherInfoPart2(qifFile))
                    return;

                if (qifFile != null)
                {
                    WriteQIFAndQSN(qifFile);
                    CopyFiles(qifFile);
                }

                MessageBox.Show(AllTexts.INF_File_Saved + Environment.NewLine + strStoreFolder, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_System, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Reads a QIF file line by line into the controls. It returns true on success, and false
        /// for a missing or empty file or an exception, after showing a message in the latter two
        /// cases. isDrawing is reset on every exit path.
        /// </summary>
        private bool ReadFileQIFLocal(string strFilePath)
        {
            try
            {
                // isDrawing stays set for the whole load, because setting HasSample and HasQuota
                // below would otherwise run their handlers and possibly open browse dialogs.
                isDrawing = true;

                if (!File.Exists(strFilePath))
                {
                    isDrawing = false;
                    return false;
                }

                // Recorded before the contents are checked. It is later compared with
                // strStoreFolder to detect saving back into the same folder, and it is used to
                // locate the QSN file below.
                strOpenedFolder = Path.GetDirectoryName(strFilePath);

                string[] astrLines = File.ReadAllLines(strFilePath);
                // A file with no lines, or whose first line is empty, is rejected as empty.
                if ((astrLines.Length == 0) || (astrLines[0].Length <= 0))
                {
                    MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + strFilePath, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    isDrawing = false;
                    return false;
                }

                QIFPath.Content = Path.GetDirectoryName(strFilePath);
                QIFName.Content = Path.GetFileName(strFilePath);

                // backwards compatability
                if (astrLines.Length == 12)
                    ChkLogUsage.IsChecked = true;

                // Every field is reset to its default before parsing, so values missing from the
                // file do not keep whatever was shown before.
                QIFTitle.Text = "";
                QIFMain.Text = QIFMain.Text = Pdp.DataFullPath;
                HasSample.IsChecked = false;
                QIFSample.Text = "";
                HasQuota.IsChecked = false;
                QIFQuota.Text = "";
                QIFNext.Text = "";
                QIFSerial.Text = Path.GetFileNameWithoutExtension(Pdp.FullPath) + ".qsn";
                // A file of exactly 12 lines switches usage logging on even without a LogUsage
                // line. The LogUsage line checked in the loop can also switch it on.
                ChkLogUsage.IsChecked = (astrLines.Length == 12);
                ChkFullNames.IsChecked = false;

                // Each line is tested against every known prefix, and the value after the prefix
                // is copied into the matching control. Lines that match no prefix are ignored. If
                // a prefix appears twice, the later line wins.
                for (int i = 0; i < astrLines.Length; i++)
                {
                    string strLine = astrLines[i];

                    if (strLine.StartsWith(QIFconstants.StrInputType))
                    {
                        if (strLine.Contains(QIFconstants.StrPaper))
                            RadioPaper.IsChecked = true;
                        else if (strLine.Contains(QIFconstants.StrCAPI))
                            RadioCAPI.IsChecked = true;
                        else if (strLine.Contains(QIFconstants.StrTelephone))
                            RadioTelephone.IsChecked = true;
                    }

                    if (strLine.StartsWith(QIFconstants.StrTitle))
                    {
                        QIFTitle.Text = strLine.Substring(QIFconstants.StrTitle.Length);
                    }

                    if (strLine.StartsWith(QIFconstants.StrMainDataFile))
                    {
                        QIFMain.Text = strLine.Substring(QIFconstants.StrMainDataFile.Length);
                    }

                    // Only a HasSample line ending with the yes marker re-enables the sample
                    // controls. Any other value leaves them as reset above.
                    if (strLine.StartsWith(QIFconstants.StrHasSample) && strLine.EndsWith(QIFconstants.StrYes))
                    {
                        HasSample.IsChecked = true;
                        QIFSample.IsEnabled = true;
                        SampleBrowse.IsEnabled = true;
                    }

                    if (strLine.StartsWith(QIFconstants.StrSampleFile))
                    {
                        QIFSample.Text = strLine.Substring(QIFconstants.StrSampleFile.Length);
                    }

                    if (strLine.StartsWith(QIFconstants.StrHasQuotas) && strLine.EndsWith(QIFconstants.StrYes))
                    {
                        HasQuota.IsChecked = true;
                        QIFQuota.IsEnabled = true;
                        QuotaBrowse.IsEnabled = true;
                    }

                    if (strLine.StartsWith(QIFconstants.StrQuotaFile))
                    {
                        QIFQuota.Text = strLine.Substring(QIFconstants.StrQuotaFile.Length);
                    }

                    // The serial method line can select Issue or Choose. If neither marker is
                    // present, both radio buttons keep their earlier state.
                    if (strLine.StartsWith(QIFconstants.StrSerialMethod))
                    {
                        if (strLine.Contains(QIFconstants.StrIssue))
                            Issue.IsChecked = true;

                        if (strLine.Contains(QIFconstants.StrRemember))
                            Choose.IsChecked = true;
                    }

                    if (strLine.StartsWith(QIFconstants.StrSerialFile))
                    {
                        QIFSerial.Text = strLine.Substring(QIFconstants.StrSerialFile.Length);
                    }

                    // The Local marker means names are stored as full paths, which is the same
                    // meaning ChkFullNames gives to InputLoc when saving.
                    if (strLine.StartsWith(QIFconstants.StrInputLocation) && strLine.Contains(QIFconstants.StrLocal))
                        ChkFullNames.IsChecked = true;

                    if (strLine.StartsWith(QIFconstants.StrLogUsage) && strLine.EndsWith(QIFconstants.StrYes))
                        ChkLogUsage.IsChecked = true;
                }

                // load the serial number file
                string strSerialFile = Path.Combine(strOpenedFolder, QIFSerial.Text);

                // The QSN file is looked for next to the opened QIF. If QIFSerial holds a rooted
                // path, Path.Combine uses that path as it is.
                if (File.Exists(strSerialFile))
                {
                    // data file should have already been read
                    string strNextBit = File.ReadAllText(strSerialFile);

                    // The QSN file stores the last serial, and the field shows the next one. For
                    // example, a file holding either prefix followed by "250" shows "251". The
                    // trailing newline that WriteQIFAndQSN writes is accepted because integer
                    // parsing allows trailing white space, while a non-numeric value leaves the
                    // field blank.
                    if (!string.IsNullOrEmpty(strNextBit))
                    {
                        // QSN file lines are different
                        if (strNextBit.StartsWith(QIFconstants.StrLastSerialUsed))
                        {
                            // need next one
                            if (long.TryParse(strNextBit.Substring(QIFconstants.StrLastSerialUsed.Length), out long iValue))
                                QIFNext.Text = (iValue + 1).ToString();
                            else
                                QIFNext.Text = "";
                        }
                        else if (strNextBit.StartsWith(QIFconstants.StrLastIssuedSerial))
                        {
                            // need next one
                            if (long.TryParse(strNextBit.Substring(QIFconstants.StrLastIssuedSerial.Length), out long iValue))
                                QIFNext.Text = (iValue + 1).ToString();
                            else
                                QIFNext.Text = "";
                        }
                    }
                }

                // Reached only after a full parse. Exceptions fall through to the reset and false
                // return below.
                isDrawing = false;
                return true;

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_System, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Shared exit for the exception path, so isDrawing is cleared here too.
            isDrawing = false;
            return false;
        }

        //********************************************

        private bool GatherInfoPart1(out QifDetails qifFile)
        {
            // Builds a QifDetails from the controls and returns false after showing a message at
            // the first missing or invalid value. The project file name is set before any check,
            // so qifFile is never null even when false is returned.
            qifFile = new QifDetails
            {
                strProjectFile = Path.GetFileName(Pdp.FullPath)
            };

            try
            {
                // One of the three input-type radio buttons must be checked. The chosen one
                // decides the Type written on the InputType line.
                if ((bool)RadioCAPI.IsChecked)
                {
                    qifFile.Type = QIFconstants.StrCAPI;
                }
                else if ((bool)RadioPaper.IsChecked)
                {
                    qifFile.Type = QIFconstants.StrPaper;
                }
                else if ((bool)RadioTelephone.IsChecked)
                {
                    qifFile.Type = QIFconstants.StrTelephone;
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_QIF_TypeMissing, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (!string.IsNullOrEmpty(QIFTitle.Text))
                {
                    qifFile.Title = QIFTitle.Text;
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_QIF_TitleMissing, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // The data file extension is forced to match the project format. For example,
                // "Main.dat" becomes "Main.cba" for binary projects and "Main.asc" otherwise, and
                // the corrected name is also written back into the text box. An empty field leaves
                // DataFile unset.
                if (!string.IsNullOrEmpty(QIFMain.Text))
                {
                    if (Pdp.BinaryDataFormat)
                    {
                        if (!(QIFMain.Text.EndsWith(".cba")))
                        {
                            QIFMain.Text = Path.ChangeExtension(QIFMain.Text, ".cba");
                        }
                    }
                    else if (!(QIFMain.Text.EndsWith(".asc")))
                    {
                        QIFMain.Text = Path.ChangeExtension(QIFMain.Text, ".asc");
                    }
                    qifFile.DataFile = QIFMain.Text;
                }

                // One of the two serial methods is required. Issue maps to the issue marker and
                // Choose maps to the remember marker.
                if ((bool)Issue.IsChecked)
                {
                    qifFile.SerialMethod = QIFconstants.StrIssue;
                }
                else if ((bool)Choose.IsChecked)
                {
                    qifFile.SerialMethod = QIFconstants.StrRemember;
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_QIF_SerialMethod, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (string.IsNullOrEmpty(QIFSerial.Text))
                {
                    MessageBox.Show(AllTexts.ERR_QIF_MissingQSN, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (!(QIFSerial.Text.EndsWith(".qsn")))
                    QIFSerial.Text = Path.ChangeExtension(QIFSerial.Text, ".qsn");

                qifFile.SerialFile = QIFSerial.Text;

                // The field holds the next serial, while the QSN file stores the one before it. An
                // empty field stores 0, so the next serial is 1, and "101" stores 100.
                if (string.IsNullOrEmpty(QIFNext.Text))
                {
                    qifFile.QSNLastSerial = 0;
                }
                else
                {
                    // what is value to save in the QSN file?
                    if (long.TryParse(QIFNext.Text, out long iValue))
                    {
                        // A positive serial width is required. The next serial must be above 0 and
                        // below the limit that General.GetMaxLong returns for that width,
                        // otherwise it is rejected.
                        if (Pdp.WidthSerial > 0)
                        {
                            if ((iValue > 0) && (iValue < General.GetMaxLong(Pdp.WidthSerial)))
                                qifFile.QSNLastSerial = iValue - 1;
                            else
                            {
                                MessageBox.Show(AllTexts.ERR_QIF_SerialFaulty, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show(AllTexts.ERR_Serial_Width, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show(AllTexts.ERR_QIF_SerialFaulty, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }

                // ReservedSerials[2] and [3] act as inclusive lower and upper bounds, and the
                // check applies only when both are non-zero. For example, with 900 and 999, a next
                // serial of 950 is refused, while 899 or 1000 passes.
                if ((Pdp.ReservedSerials != null) && (Pdp.ReservedSerials[2] != 0) && (Pdp.ReservedSerials[3] != 0) &&
                            (qifFile.QSNLastSerial + 1 >= Pdp.ReservedSerials[2]) && (qifFile.QSNLastSerial + 1 <= Pdp.ReservedSerials[3]))
                {
                    MessageBox.Show(AllTexts.ERR_QIF_SerialRange, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // The full-names checkbox decides the InputLocation marker, Local or Remote, that
                // ReadFileQIFLocal maps back to the checkbox.
                if ((bool)ChkFullNames.IsChecked)
                    qifFile.InputLoc = QIFconstants.StrLocal;
                else
                    qifFile.InputLoc = QIFconstants.StrRemote;

                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_System, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        //********************************************

        private bool GatherInfoPart2(QifDetails qifFile)
        {
            // is there a sample file selected?
            qifFile.HasSample = QIFconstants.StrNo;
            // Checks the sample and quota choices against the files actually present, either in
            // the project directory or in strStoreFolder, so strStoreFolder must be set first.
            // Both flags start as the no marker with empty paths, so an unchecked box writes "no"
            // and an empty name.
            qifFile.SampleFile = "";
            if ((bool)HasSample.IsChecked)
            {
                if (!string.IsNullOrEmpty(QIFSample.Text))
                {
                    // Sample files must end in " Sample.asc" or "_Sample.asc". Any other name, or
                    // an empty name with the box checked, is rejected before any file lookup.
                    if ((QIFSample.Text.EndsWith(" Sample.asc")) || (QIFSample.Text.EndsWith("_Sample.asc")))
                    {
                        FindFiles(QIFSample.Text, out bool foundInProject, out bool foundInDestination);
                        if (!foundInProject && !foundInDestination)
                        {
                            MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + Path.GetFileName(QIFSample.Text), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }

                        qifFile.HasSample = QIFconstants.StrYes;
                        qifFile.SampleFile = QIFSample.Text;

                    }
                    else
                    {
                        MessageBox.Show(AllTexts.ERR_QIF_SampleName, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }

                    // Each sample needs a companion ".qsp" file with the same base name. For
                    // example, "Survey Sample.asc" needs "Survey Sample.qsp" in the project or
                    // destination folder.
                    string strTmpName = Path.ChangeExtension(qifFile.SampleFile, ".qsp");
                    FindFiles(strTmpName, out bool foundInProject2, out bool foundInDestination2);
                    if (!foundInProject2 && !foundInDestination2)
                    {
                        MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + Path.GetFileName(strTmpName), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_QIF_SampleName, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }

            // quota file
            qifFile.HasQuotas = QIFconstants.StrNo;
            // Quota defaults to no and an empty path.
            qifFile.QuotaFile = "";
            // Unlike the sample, a checked quota box with a blank path is accepted and simply
            // saved as no quota.
            if ((bool)HasQuota.IsChecked && !string.IsNullOrWhiteSpace(QIFQuota.Text))
            {
                FindFiles(QIFQuota.Text, out bool foundInProject, out bool foundInDestination);
                if (!foundInProject && !foundInDestination)
                {
                    MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + Path.GetFileName(QIFQuota.Text), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                qifFile.QuotaFile = QIFQuota.Text;
                qifFile.HasQuotas = QIFconstants.StrYes;
            }

            return true;
        }

        //********************************************

        private bool WriteQIFAndQSN(QifDetails QifDetails)
        {
            // Writes the QIF lines in a fixed order, then writes the QSN file into strStoreFolder.
            // It returns false after showing a message if an exception occurs. The caller ignores
            // the return value and goes on to CopyFiles.
            try
            {
                // set up new stuff
                List<string> List = new List<string>
                {
                    QIFconstants.StrProjectFile + QifDetails.strProjectFile,
                    QIFconstants.StrInputType + QifDetails.Type,
                    QIFconstants.StrTitle + QifDetails.Title
                };

                // With full names checked, each path is written as entered. Otherwise only the
                // file name is kept, so the QIF refers to files beside it.
                if ((bool)ChkFullNames.IsChecked)
                    List.Add(QIFconstants.StrMainDataFile + QifDetails.DataFile);
                else
                    List.Add(QIFconstants.StrMainDataFile + Path.GetFileName(QifDetails.DataFile));

                List.Add(QIFconstants.StrHasSample + QifDetails.HasSample);
                if ((bool)ChkFullNames.IsChecked)
                    List.Add(QIFconstants.StrSampleFile + QifDetails.SampleFile);
                else
                    List.Add(QIFconstants.StrSampleFile + Path.GetFileName(QifDetails.SampleFile));

                List.Add(QIFconstants.StrHasQuotas + QifDetails.HasQuotas);
                if ((bool)ChkFullNames.IsChecked)
                    List.Add(QIFconstants.StrQuotaFile + QifDetails.QuotaFile);
                else
                    List.Add(QIFconstants.StrQuotaFile + Path.GetFileName(QifDetails.QuotaFile));

                List.Add(QIFconstants.StrSerialMethod + QifDetails.SerialMethod);
                if ((bool)ChkFullNames.IsChecked)
                    List.Add(QIFconstants.StrSerialFile + QifDetails.SerialFile);
                else
                    List.Add(QIFconstants.StrSerialFile + Path.GetFileName(QifDetails.SerialFile));

                List.Add(QIFconstants.StrInputLocation + QifDetails.InputLoc);

                // The LogUsage line is added only when the box is checked. No "no" value is ever
                // written for it.
                if (ChkLogUsage.IsChecked == true)
                    List.Add(QIFconstants.StrLogUsage + QIFconstants.StrYes);

                // write QIF file
                string strQifPath = Path.ChangeExtension(GetDestinationName(Pdp.ProjectName), ".qif");

                // The QIF takes its name from the project name and is placed in strStoreFolder. It
                // is written with the system default encoding, replacing any existing file.
                File.WriteAllLines(strQifPath, List, Encoding.Default);

                // write QSN File
                FindFiles(QifDetails.SerialFile, out bool foundInProject, out bool foundInDestination);
                // An existing QSN file in the destination is kept unchanged, with a warning, when
                // saving back to the folder the QIF was opened from. In any other folder the user
                // is asked before it is overwritten.
                bool SerialsCheck = true;
                if (foundInDestination)
                {
                    // does the file exist in the destination?
                    if (strStoreFolder == strOpenedFolder)
                    {
                        SerialsCheck = false;
                        MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.SerialFile), AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else if (MessageBox.Show(AllTexts.QUE_QIF_QSN + Environment.NewLine + GetDestinationName(QifDetails.SerialFile),
                                                        AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        SerialsCheck = false;
                    }
                }
                if (SerialsCheck)
                {
                    // The prefix records which serial method was chosen, and the value is
                    // QSNLastSerial, which is one less than the next serial shown in the form.
                    string strSetIssueFlag = "";
                    if ((bool)Issue.IsChecked)
                        strSetIssueFlag = QIFconstants.StrLastIssuedSerial + QifDetails.QSNLastSerial.ToString();
                    else
                        strSetIssueFlag = QIFconstants.StrLastSerialUsed + QifDetails.QSNLastSerial.ToString();

                    // A single line plus newline is written, which is the layout ReadFileQIFLocal
                    // parses back.
                    File.WriteAllText(GetDestinationName(QifDetails.SerialFile), strSetIssueFlag + Environment.NewLine);
                }

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_System, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        //********************************************

        private void CopyFiles(QifDetails QifDetails)
        {
            // Copies the sample, quota, data and verbatim files from the project directory into
            // strStoreFolder, then the project file and picture files. Any exception stops the
            // remaining copies and shows one message. Files already at the destination follow the
            // same rule as the QSN file: a warning with no copy for the same folder, otherwise a
            // yes/no question.
            try
            {
                // sample
                if (QifDetails.HasSample == QIFconstants.StrYes)
                {
                    // A sample is copied only when a non-empty copy exists in the project
                    // directory, as FindFiles decides.
                    FindFiles(QifDetails.SampleFile, out bool foundInProject, out bool foundInDestination);
                    if (foundInProject)
                    {
                        bool SampleCheck = true;
                        if (foundInDestination)
                        {
                            // does the file exist in the destination?
                            if (strStoreFolder == strOpenedFolder)
                            {
                                SampleCheck = false;
                                MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.SampleFile), AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else if (MessageBox.Show(AllTexts.QUE_QIF_Sample + Environment.NewLine + GetDestinationName(QifDetails.SampleFile),
                                                    AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            {
                                SampleCheck = false;
                            }
                        }
                        if (SampleCheck)
                        {
                            // The .asc and .qsp files are copied together, and only if the .qsp is
                            // in the project. If it is missing, neither file is copied and an
                            // error is shown.
                            string strTmpFile = Path.ChangeExtension(QifDetails.SampleFile, ".qsp");
                            FindFiles(strTmpFile, out bool foundInProject2, out bool foundInDestination2);
                            if (foundInProject2)
                            {
                                File.Copy(GetNameInProject(QifDetails.SampleFile), GetDestinationName(QifDetails.SampleFile), true);
                                File.Copy(GetNameInProject(strTmpFile), GetDestinationName(strTmpFile), true);
                            }
                            else
                            {
                                MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + GetNameInProject(strTmpFile), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                }

                // quota
                if (QifDetails.HasQuotas == QIFconstants.StrYes)
                {
                    // The quota file is copied only when found non-empty in the project, and an
                    // existing destination copy is guarded by the same prompt.
                    FindFiles(QifDetails.QuotaFile, out bool foundInProject, out bool foundInDestination);
                    if (foundInProject)
                    {
                        bool QuotaCheck = true;
                        if (foundInDestination)
                        {
                            // does the file exist in the destination?
                            if (strStoreFolder == strOpenedFolder)
                            {
                                QuotaCheck = false;
                                MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.QuotaFile), AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else if (MessageBox.Show(AllTexts.QUE_QIF_Quota + Environment.NewLine + GetDestinationName(QifDetails.QuotaFile),
                                                    AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            {
                                QuotaCheck = false;
                            }
                        }
                        if (QuotaCheck)
                        {
                            File.Copy(GetNameInProject(QifDetails.QuotaFile), GetDestinationName(QifDetails.QuotaFile), true);
                        }
                    }
                }

                // data
                FindFiles(QifDetails.DataFile, out bool foundDataInProject, out bool foundDataInDestination);
                // A data file found in the project is copied under the same prompt rules. When it
                // is neither in the project nor at the destination, an empty file is created at
                // the destination, as long as a name was given.
                if (foundDataInProject)
                {
                    bool DataCheck = true;
                    if (foundDataInDestination)
                    {
                        // does the file exist in the destination?
                        if (strStoreFolder == strOpenedFolder)
                        {
                            DataCheck = false;
                            MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.DataFile), AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else if (MessageBox.Show(AllTexts.QUE_QIF_Main + Environment.NewLine + GetDestinationName(QifDetails.DataFile),
                                                AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            DataCheck = false;
                        }
                    }

                    if (DataCheck)
                    {
                        File.Copy(GetNameInProject(QifDetails.DataFile), GetDestinationName(QifDetails.DataFile), true);
                    }
                }
                else if (!foundDataInDestination && !string.IsNullOrWhiteSpace(QifDetails.DataFile))
                {
                    // create an empty file, it is a new project
                    File.Create(GetDestinationName(QifDetails.DataFile)).Close();
                }

                // VerbatimCopy
                if (Pdp.Entries.HasVerbatimEntries())
                {
                    // The verbatim file name comes from the data file's base name. For example,
                    // "Survey.asc" gives "Survey Verbatim.csv".
                    string strVerbatim = Path.GetFileNameWithoutExtension(QifDetails.DataFile) + " Verbatim.csv";
                    FindFiles(strVerbatim, out bool foundInProject, out bool foundInDestination);
                    // When the verbatim file is in neither place, a new one is written containing
                    // only a header row. UTF8Encoding(true) adds a byte order mark at the start.
                    if (foundInProject)
                    {
                        bool VerbatimCheck = true;
                        if (foundInDestination)
                        {
                            // does the file exist in the destination?
                            if (strStoreFolder == strOpenedFolder)
                            {
                                VerbatimCheck = false;
                                MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(strVerbatim), AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else if (MessageBox.Show(AllTexts.QUE_QIF_Main + Environment.NewLine + GetDestinationName(strVerbatim),
                                                    AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                            {
                                VerbatimCheck = false;
                            }
                        }

                        if (VerbatimCheck)
                        {
                            File.Copy(GetNameInProject(strVerbatim), GetDestinationName(strVerbatim), true);
                        }
                    }
                    else if (!foundInDestination)
                    {
                        // create an empty file, it is a new project
                        File.WriteAllText(GetDestinationName(strVerbatim), "Serial,<Date>,<Time>,<User>,<Which>,Entry,Value,<Verbatim>,<VerbatimEntry>" + Environment.NewLine, new UTF8Encoding(true));
                    }
                }

                // project file
                File.Copy(Pdp.FullPath, GetDestinationName(Pdp.ProjectName + ".qdf"), true);

                // any image files, in their default locations
                for (int i = 0; i < Pdp.Entries.Count; i++)
                {
                    // After the project file is copied, always overwriting and named after
                    // ProjectName with ".qdf", every picture-type question with a picture path has
                    // that image copied into the destination under its bare file name, overwriting
                    // any existing copy.
                    Entry entry = Pdp.Entries[i];
                    if (entry.AnswerType == AnswerType.Picture)
                    {
                        QuestionEntry Qe = entry as QuestionEntry;
                        // The as-cast yields null for picture entries that are not QuestionEntry,
                        // and those entries are skipped.
                        if ((Qe != null) && !string.IsNullOrWhiteSpace(Qe.strPictureFullPath))
                        {
                            // where does it need to be?
                            string strDest = GetDestinationName(Path.GetFileName(Qe.strPictureFullPath));

                            // copy it to there
                            File.Copy(Qe.strPictureFullPath, strDest, true);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_System, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //********************************************

        private void FindFiles(string strFileToCheck, out bool foundInProject, out bool foundInDestination)
        {
            // Both flags start false and stay false for a blank name or an exception, so callers
            // treat a failed check as "not found".
            foundInProject = false;
            foundInDestination = false;

            if (string.IsNullOrWhiteSpace(strFileToCheck))
                return;

            try
            {
                string strNameInProject = GetNameInProject(strFileToCheck);
                // A project copy counts only if it exists and is non-empty. GetNameInProject
                // returns null for full rooted names, which also gives false here.
                if (!string.IsNullOrWhiteSpace(strNameInProject) && File.Exists(strNameInProject) && (new FileInfo(strNameInProject).Length > 0))
                    foundInProject = true;

                // At the destination, existence alone counts, even for an empty file.
                if (File.Exists(GetDestinationName(strFileToCheck)))
                    foundInDestination = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show("Name check failed." + Environment.NewLine + exc.Message, AllTexts.INF_Banner_System, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        //********************************************

        private string GetNameInProject(string strFileToCheck)
        {
            // if it is a full path, with full names, leave it as is.
            if ((bool)ChkFullNames.IsChecked && Path.IsPathRooted(strFileToCheck))
                return null;

            // With full names checked, a rooted path has no project counterpart and null is
            // returned. Otherwise the directory part is dropped and the file name is looked up in
            // the project directory, so "D:\Other\Q.csv" becomes Q.csv in the project.
            return Path.Combine(Pdp.ProjectDirectory, Path.GetFileName(strFileToCheck));
        }

        //********************************************

        private string GetDestinationName(string strFileToCheck)
        {
            // Joins the name onto strStoreFolder. Because Path.Combine returns a rooted second
            // argument as it is, a full path stored with full names points at itself instead of
            // into the destination folder.
            return Path.Combine(strStoreFolder, strFileToCheck);
        }

        #endregion

        #region OpenFileDialogClasses 

        private void SampleBrowse_Click(object sender, RoutedEventArgs e)
        {
            // Only .asc files can be picked. The stored form, full path or file name only, follows
            // ChkFullNames at the moment of picking.
            OpenFileDialog dlgFile = new OpenFileDialog
            {
                Title = AllTexts.INF_Sample_Open,
                InitialDirectory = Pdp.ProjectDirectory,
                Filter = "Sample data file| *.asc",
                DefaultExt = "asc",
                Multiselect = false,
                CheckFileExists = true,
                CheckPathExists = true,
                ValidateNames = true
            };

            if ((bool)dlgFile.ShowDialog())
            {
                if ((bool)ChkFullNames.IsChecked)
                    QIFSample.Text = dlgFile.FileName;
                else
                    QIFSample.Text = Path.GetFileName(dlgFile.FileName);
            }
            else
            {
                // A cancelled dialog unchecks the box only if no sample was already set, so an
                // existing choice survives a cancel.
                if (string.IsNullOrWhiteSpace(QIFSample.Text))
                    HasSample.IsChecked = false;
            }
        }

        //********************************************

        private void QuotaBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The dialog suggests the quota file name "<project> Quota.csv".
            string strFileName = Pdp.ProjectName + " Quota.csv";
            // Dialler projects use "<study>_Quota.csv" instead and need a study name. Without one
            // the quota box is unchecked and no dialog opens.
            if (Pdp.NeedsDialler)
            {
                string strStudyName = Pdp.strStudyName;
                if(string.IsNullOrWhiteSpace(strStudyName))
                {
                    MessageBox.Show(AllTexts.ERR_Study_Missing, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    HasQuota.IsChecked = false;
                    return;
                }

                strFileName = strStudyName + "_Quota.csv";
            }

            OpenFileDialog dlgFile = new OpenFileDialog
            {
                Title = AllTexts.INF_Quota_Open,
                InitialDirectory = Pdp.ProjectDirectory,
                FileName = strFileName,
                Filter = "Quota file | *.csv",
                DefaultExt = "csv",
                Multiselect = false,
                CheckFileExists = true,
                CheckPathExists = true,
                ValidateNames = true
            };

            if ((bool)dlgFile.ShowDialog())
            {
                if ((bool)ChkFullNames.IsChecked)
                    QIFQuota.Text = dlgFile.FileName;
                else
                    QIFQuota.Text = Path.GetFileName(dlgFile.FileName);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(QIFQuota.Text))
                    HasQuota.IsChecked = false;
            }
        }

        //********************************************

        private void SerialBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The file does not have to exist, so a new QSN name can be typed and WriteQIFAndQSN
            // will create it.
            OpenFileDialog dlgFile = new OpenFileDialog
            {
                Title = AllTexts.INF_Serial_FileOpen,
                InitialDirectory = Pdp.ProjectDirectory,
                Filter = "Serial number file | *.qsn",
                DefaultExt = "qsn",
                Multiselect = false,
                CheckFileExists = false,
                CheckPathExists = true,
                ValidateNames = true
            };

            if ((bool)dlgFile.ShowDialog())
            {
                if ((bool)ChkFullNames.IsChecked)
                    QIFSerial.Text = dlgFile.FileName;
                else
                    QIFSerial.Text = Path.GetFileName(dlgFile.FileName);
            }
        }

        //********************************************

        private void DataBrowse_Click(object sender, RoutedEventArgs e)
        {
            // The file does not have to exist. If the chosen name is missing from the project,
            // CopyFiles creates an empty data file at the destination.
            OpenFileDialog dlgFile = new OpenFileDialog
            {
                Title = AllTexts.INF_Data_Main,
                InitialDirectory = Pdp.ProjectDirectory,
                Multiselect = false,
                CheckFileExists = false,
                CheckPathExists = true,
                ValidateNames = true
            };

            if (Pdp.BinaryDataFormat)
            {
                dlgFile.Filter = "Main data file| *.cba";
                dlgFile.DefaultExt = "cba";
            }
            else
            {
                dlgFile.Filter = "Main data file| *.asc";
                dlgFile.DefaultExt = "asc";
            }

            if ((bool)dlgFile.ShowDialog())
            {
                // As with the other browse buttons, ChkFullNames decides whether the full path or
                // only the file name is stored. GatherInfoPart1 later corrects the extension to
                // match the data format.
                if ((bool)ChkFullNames.IsChecked)
                    QIFMain.Text = dlgFile.FileName;
                else
                    QIFMain.Text = Path.GetFileName(dlgFile.FileName);
            }
        }
        #endregion
    }
}
