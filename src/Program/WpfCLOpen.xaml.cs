/*
 * Shows a dialog that lists recently used CL script files from a recent-file list and lets the
 * user open one of them, or pick one with a file dialog. The chosen path goes to
 * MainClass.sProjectToOpen and is added to the recent list. ShowRecentList runs on load and from
 * the refresh and clean buttons. It reads the list, keeps only the latest occurrence of each path,
 * orders entries by read order, fills ProjectFileNames for the bound list view, and may rewrite
 * the list file in UTF-8 to compact, trim or convert it. ProjectFileName wraps one path so the
 * view can bind to its name, folder and extension.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Text;
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Program
{

    public partial class WpfCLOpen : Window
    {
        private Companion MainClass;
        private ProjectSettings PsMain;
        private ProjectDetailsPortable Pdp;
        private string StrFolder;

        /// <summary>
        /// Each item is a six-digit zero-padded read index followed by the full path, sorted oldest
        /// to newest; it stays null until a list with entries has been read.
        /// </summary>
        private ArrayList AlRecent;
        public ObservableCollection<ProjectFileName> ProjectFileNames;
        /// <summary>
        /// Path of the newest entry, without its prefix; the open handlers compare against it so
        /// they do not add the same newest path to the recent list again.
        /// </summary>
        private string StrLastOnList;
        /// <summary>
        /// True while ShowRecentList runs; the refresh and clean buttons check it so a click during
        /// a message box or log window cannot start a second pass.
        /// </summary>
        private bool Drawing;

        public WpfCLOpen()
        {
            InitializeComponent();
        }
        /// <summary>
        /// MainClass, Pdp, PsMain and StrFolder must be set through this constructor before the
        /// window loads, because ShowRecentList and the help command read them.
        /// </summary>
        public WpfCLOpen(Companion mainClassIn, ProjectDetailsPortable PdpIn, ProjectSettings psMainIn, string strFolderIn) : this()
        {
            MainClass = mainClassIn;
            Pdp = PdpIn;
            PsMain = psMainIn;
            StrFolder = strFolderIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(PsMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(PsMain);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This makes the binding work
            Drawing = false;
            DataContext = this;
            StrLastOnList = null;
            AlRecent = null;
            ShowRecentList(false);
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("cl_open_script");
            e.Handled = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With cleanUp true, entries whose file no longer exists are dropped, reported in a log
        /// window, and the list file is rewritten without them.
        /// </summary>
        private void ShowRecentList(bool cleanUp)
        {
            Drawing = true;
            try
            {
                // The list view is detached while ProjectFileNames is rebuilt and reattached in
                // the finally block, so it shows whatever was collected even after an error.
                ListViewProjects.ItemsSource = null;
                ProjectFileNames = new ObservableCollection<ProjectFileName>();
                List<string> alTooOld = new List<string>();

                // iRead counts lines read, iUnique counts distinct paths still in hsFiles, and
                // iMainScript counts entries kept after any cleanup; the rewrite rules below
                // compare these.
                int iRead = 0;
                int iUnique = 0;
                int iMainScript = 0;

                AlRecent = null;
                StrLastOnList = "";

                StreamReader sr = null;
                string strScript = "";
                bool oldFormat = false;
                Cursor crs = this.Cursor;
                this.Cursor = System.Windows.Input.Cursors.Wait;
                try
                {
                    // The newer list file is preferred; the older one is read with
                    // Encoding.Default and marks oldFormat, which forces a rewrite into the newer
                    // file further down.
                    if (File.Exists(MainClass.psMain.RecentFileComp))
                    {
                        strScript = MainClass.psMain.RecentFileComp;
                        sr = new StreamReader(strScript);
                    }
                    else if (File.Exists(MainClass.psMain.RecentFile))
                    {
                        oldFormat = true;
                        strScript = MainClass.psMain.RecentFile;
                        sr = new StreamReader(strScript, Encoding.Default);
                    }

                    if (sr != null)
                    {
                        Hashtable hsFiles = new Hashtable();
                        bool alert = false;
                        while (true)
                        {
                            string strLine = sr.ReadLine();
                            if (strLine == null) break;
                            //entry
                            iRead++;
                            try
                            {
                                // Path.Combine returns the line unchanged when it is already
                                // rooted, so only relative lines resolve against StrFolder; a bad
                                // line throws and only the first such error is shown.
                                string strTest = Path.Combine(StrFolder, strLine.Trim());
                                // A repeated path is removed and re-added so it carries its later
                                // read index; for lines A, B, A the values are 000002B and
                                // 000003A, so A sorts as newest.
                                if (hsFiles.ContainsKey(strTest))  //replacing out of order item
                                {
                                    hsFiles.Remove(strTest);
                                    iUnique--;
                                    //List Boxes have trouble with duplicated items
                                }
                                // Zero-padding to six digits makes the string sort below match
                                // read order.
                                hsFiles.Add(strTest, iRead.ToString("000000") + strTest);
                                iUnique++;
                            }
                            catch (Exception ex)
                            {
                                if (!alert)
                                {
                                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                                    alert = true;
                                }
                            }
                        }
                        if (hsFiles.Count > 0)
                        {
                            AlRecent = new ArrayList(hsFiles.Values);
                            AlRecent.Sort();
                            // After the sort the last item is the most recently read path;
                            // Remove(0, 6) strips the read-index prefix, as in every later use of
                            // AlRecent.
                            StrLastOnList = AlRecent[iUnique - 1].ToString().Remove(0, 6);

                            // Walking from the newest down lists newest first, and RemoveAt(i)
                            // only shifts items above i, so the indices still to visit stay valid.
                            for (int i = iUnique - 1; i >= 0; i--)
                            {
                                try
                                {
                                    string strTest = AlRecent[i].ToString().Remove(0, 6);
                                    if (cleanUp && !File.Exists(strTest))
                                    {
                                        AlRecent.RemoveAt(i);
                                        alTooOld.Add(strTest);
                                        continue;
                                    }
                                    iMainScript++;
                                    // The tag is the entry's 1-based position in the sorted list.
                                    ProjectFileName pf = new ProjectFileName(strTest, i + 1);
                                    string strTemp = pf.GetExtension;
                                    // Only extensions starting with ".stp", compared
                                    // case-sensitively, are shown; other surviving entries still
                                    // count in iMainScript and stay in AlRecent for the rewrite.
                                    if (strTemp != null && strTemp.StartsWith(".stp")) // CL scripts
                                    {
                                        ProjectFileNames.Add(pf);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (!alert)
                                    {
                                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                                        alert = true;
                                    }
                                }
                            }
                        }
                        if (ListViewProjects.Items.Count > 0)
                        {
                            ListViewProjects.SelectedItem = 0;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    this.Cursor = crs;
                    if (sr != null)
                    {
                        sr.Close();
                    }
                    ListViewProjects.ItemsSource = ProjectFileNames;
                }

                // A rewrite is considered only when the file produced entries.
                if (AlRecent != null && (AlRecent.Count > 0 || (cleanUp && alTooOld.Count > 0)))
                {
                    int iPerfectCount = iMainScript;

                    int iRecentFileListCount = 40; // normally

                    // Many lines compared with kept entries means duplicates or dropped lines; for
                    // example, 200 lines read with 50 kept exceeds 50 + 40, so the file is
                    // compacted.
                    if (iRead > iMainScript + iRecentFileListCount)
                    {
                        oldFormat = true; // Force rewrite of recent file list
                    }
                    int iRecentFileListMaxCount = 100; //allowed to build up to here
                    int iTooMuchExtra = 20;
                    // The list may grow to 120 kept entries before it is trimmed; for example, 130
                    // kept sets iPerfectCount to 100, while 110 kept leaves the file alone.
                    if (iMainScript > iRecentFileListMaxCount + iTooMuchExtra)
                    {
                        oldFormat = true;
                        iPerfectCount = iRecentFileListMaxCount;
                    }

                    if ((cleanUp && alTooOld.Count > 0) || oldFormat)
                    {
                        crs = this.Cursor;
                        this.Cursor = System.Windows.Input.Cursors.Wait;

                        StreamWriter sw = null;
                        try
                        {
                            // The file is overwritten, not appended, and written as UTF-8 with a
                            // byte order mark; reading an old-format list ends up here and
                            // converts it.
                            sw = new StreamWriter(MainClass.psMain.RecentFileComp, false, new UTF8Encoding(true, false)); // a fresh start (old one discarded)

                            if (sw != null)
                            {
                                // The newest iPerfectCount entries are written oldest first,
                                // keeping the read order; for example, 130 kept gives iStart 30
                                // and writes indices 30 to 129.
                                int iStart = iMainScript - iPerfectCount;
                                for (int i = iStart; i < iMainScript; i++)
                                {
                                    //remove tag
                                    string strWrite = AlRecent[i].ToString().Remove(0, 6);
                                    sw.WriteLine(strWrite);  //raw file list 
                                }
                            }

                            //warn about files not found
                            if (cleanUp && alTooOld.Count > 0)
                            {
                                // Paths dropped by cleanup are listed in a modal log window owned
                                // by this dialog.
                                EntryLog elLog = new EntryLog(AllTexts.INF_Log_Scan, strScript);
                                foreach (string strTooOld in alTooOld)
                                {
                                    elLog.AddInformation(strTooOld, AllTexts.INF_Not_Found);
                                }
                                if (elLog.HasContents)
                                {
                                    System.Windows.Window w = new WpfLog(Pdp, PsMain, elLog, null);
                                    w.Owner = this;
                                    w.ShowDialog();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        finally
                        {
                            this.Cursor = crs;
                            if (sw != null)
                            {
                                sw.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Reached after errors too, because the outer catch handles them, so the buttons do
            // not stay blocked.
            Drawing = false;
        }
        private void ButtonRefreshList_Click(object sender, RoutedEventArgs e)
        {
            if (!Drawing) ShowRecentList(false);
        }

        private void ButtonCleanList_Click(object sender, RoutedEventArgs e)
        {
            if (!Drawing) ShowRecentList(true);
        }

        private void ListViewProjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenSelectedProject();
        }

        private void ButtonOpenSelected_Click(object sender, RoutedEventArgs e)
        {
            OpenSelectedProject();
        }
        /// <summary>
        /// Acts only on a single selection; a missing file is reported and the dialog stays open so
        /// another entry can be picked.
        /// </summary>
        private void OpenSelectedProject()
        {
            if (ListViewProjects.SelectedItems.Count == 1)
            {
                ProjectFileName pf = (ProjectFileName)ListViewProjects.SelectedItem;
                if (!File.Exists(pf.FullFileName))
                {
                    MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + pf.FullFileName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                MainClass.sProjectToOpen = pf.FullFileName;
                this.DialogResult = true;
                // A path that is already the newest entry is not added again, so repeated opens do
                // not stack duplicate lines at the end of the list.
                if (MainClass.sProjectToOpen != StrLastOnList)
                {
                    RecentList.AddToRecentList(MainClass.psMain, MainClass.sProjectToOpen);
                }
                this.Close();
            }
        }

        private void ButtonChooseScript_Click(object sender, RoutedEventArgs e)
        {
            // CheckFileExists is false, so a typed name that does not exist is let through by the
            // dialog and then reported below with the program's own message.
            OpenFileDialog dlg = new OpenFileDialog
            {
                Title = AllTexts.INF_Open_Script,
                InitialDirectory = StrFolder,
                CheckFileExists = false,
                CheckPathExists = true,
                ValidateNames = true,
                RestoreDirectory = true,
                DefaultExt = "stpx",
                Filter = "CL script|*.stpx;*.stp;*.stpxu;*.stpu|Main CL script|*.stpx;*.stpxu"
            };
            if (dlg.ShowDialog() == true)
            {
                if (!File.Exists(dlg.FileName))
                {
                    MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + dlg.FileName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                MainClass.sProjectToOpen = dlg.FileName;
                this.DialogResult = true;
                if (MainClass.sProjectToOpen != StrLastOnList)
                {
                    RecentList.AddToRecentList(MainClass.psMain, MainClass.sProjectToOpen);
                }
                this.Close();
            }
        }
    }

    /// <summary>
    /// Holds one recent-list path and its position, with read-only properties that the list view
    /// binds to.
    /// </summary>
    public class ProjectFileName
    {
        public string  FullFileName { get; set; }
        public int Tag { get; set; }
        public ProjectFileName(string fileName, int tag)
        {
            FullFileName = fileName;
            Tag = tag;
        }
        public string GetName
        {
            get
            {
               return Path.GetFileName(FullFileName);
            }
        }
        public string GetPath
        {
            get
            {
                return Path.GetFullPath(FullFileName);
            }
        }
        public string GetExtension
        {
            get
            {
                return Path.GetExtension(FullFileName);
            }
        }
        /// <summary>
        /// Compares case-insensitively and accepts only .stpx, .stp and .stpu.
        /// </summary>
        public bool IsCL
        {
            get
            {
                string strExt = Path.GetExtension(FullFileName);
                if (string.Compare(strExt,".stpx", true) == 0 || string.Compare(strExt, ".stp", true) == 0 || string.Compare(strExt, ".stpu", true) == 0 ) { return true; };
                return false;
            }
        }
    }
}
