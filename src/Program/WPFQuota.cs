/*
 * Shows a quota CSV file as a list of Quota rows and, when editing is allowed, lets the user
 * change the state or counts of the selected rows and write them back. ReadCSVtoClass opens the
 * file through a SpreadFileDetails instance, reads it into a DataTable and turns each row into a
 * Quota held in QuotaList, which feeds the list view. Each change in AdjustFigure first reloads
 * the file with an exclusive lock. It then applies the change to the fresh rows by position and
 * saves through SaveClassToCSV, which closes the file and so releases the lock. Quota clamps its
 * counts and percentages and derives the display strings and icon number the view binds to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using System.IO;
using VeldaTro.Britenix.Portable.Library;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Serialization;
using System.Windows.Xps.Packaging;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Data;
using System.Deployment.Application;
using System.Xml.Serialization;
using System.Threading;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WPFQuota.xaml
    /// </summary>
    public partial class WpfQuota : Window
    {
        #region Properties
        ProjectSettings psMain = null;
        ProjectDistinct pdMain = null;
        /// <summary>
        /// Full path of the quota CSV, used for every reload and save and for the name of the Excel
        /// view file.
        /// </summary>
        string QuotaFile;
        /// <summary>
        /// Set once by the constructor; it only decides whether the three row panels are enabled on
        /// load.
        /// </summary>
        bool editAllowed = false;
        /// <summary>
        /// Replaced, not cleared, on every read, so Quota objects held from before a reload are no
        /// longer in the list.
        /// </summary>
        public ObservableCollection<Quota> QuotaList;
        ProjectDetailsPortable Pdp = null;
        /// <summary>
        /// State of the most recent open of the file; a locked read leaves its stream open here
        /// until CloseCSV is called on it.
        /// </summary>
        SpreadFileDetails sfd = null;
        /// <summary>
        /// Positions (WhereInList values) of the rows selected when a change was requested, kept
        /// across the reload in AdjustFigure.
        /// </summary>
        List<int> selectedRows;
        #endregion
        /// <summary>
        /// Only builds the XAML content; every field keeps its default until the other constructor
        /// sets it.
        /// </summary>
        public WpfQuota()
        {
            InitializeComponent();
        }
        #region Constructors
        /// <summary>
        /// Chains to the parameterless constructor so the XAML controls exist before fonts are set;
        /// pdMainIn must not be null because its Pdp is read here.
        /// </summary>
        public WpfQuota(ProjectDistinct pdMainIn, ProjectSettings psIn, string QuotaFileIn, bool EditAllowedIn)
            : this()
        {
            pdMain = pdMainIn;
            psMain = psIn;
            QuotaFile = QuotaFileIn;
            editAllowed = EditAllowedIn;
            Pdp = pdMain.Pdp;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        #endregion
        #region Form Handling

        /// <summary>
        /// Loads without locking so the file stays shared while it is viewed; Row1SP to Row3SP are
        /// enabled only when editing was allowed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtFilePath.Text = QuotaFile;

            ReadCSVtoClass(false);

            if (editAllowed)
            {
                Row1SP.IsEnabled = true;
                Row2SP.IsEnabled = true;
                Row3SP.IsEnabled = true;
            }
        }

        /// <summary>
        /// Marks the command handled so it is not routed further once the help topic is requested.
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("quota_file_view");
            e.Handled = true;
        }

        #endregion
        #region Class & DataSet Manipulation

        /// <summary>
        /// Returns true only when the file was read and converted to the list, otherwise shows a
        /// message and returns false. With LockFile true the file is opened read-write with no
        /// sharing and the stream is left open, so the caller must end with CloseCSV, directly or
        /// through SaveClassToCSV; with false it is opened read-only, sharing reads and writes, and
        /// closed after reading.
        /// </summary>
        private bool ReadCSVtoClass(bool LockFile)
        {
            bool Success = false;
            try
            {
                Regex rgxSeparator;
                // Lets the window's bindings resolve against its own members such as QuotaList.
                this.DataContext = this;
                sfd = new SpreadFileDetails(true)
                    {
                        StrFullFileName = QuotaFile,
                        CftSpread = CSVFileType.QuotaV2
                    };

                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);

                for (int i = 0; i < 10; i++)
                {
                    if (LockFile)
                        sfd.FsSpread = new FileStream(sfd.StrFullFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                    else
                        sfd.FsSpread = new FileStream(sfd.StrFullFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    if (sfd.FsSpread != null)
                    {
                        Success = true;
                        break;
                    }
                    else
                        Thread.Sleep(100);
                }
                if (!Success)
                {
                    MessageBox.Show(AllTexts.ERR_File_Open + Environment.NewLine + System.IO.Path.GetFileName(sfd.StrFullFileName), AllTexts.INF_Banner_Request,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // A file of 20 bytes or fewer is reported as empty and the window is asked to
                // close.
                if (sfd.FsSpread.Length <= 20)
                {
                    MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + System.IO.Path.GetFileName(sfd.StrFullFileName)
                        , AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Warning);
                    this.Close();
                }

                // Builds the splitter from the separator held by sfd and stores it back on sfd for
                // ReadDataCSV to use.
                HandleSpread.MakeRegexCSVSplit(sfd.StrSeparator, out rgxSeparator);
                sfd.RegexCSVSplit = rgxSeparator;

                sfd.DsSpread = new DataSet(AllTexts.CON_Author_XML);
                // The table is named from the file name and receives the rows from ReadDataCSV;
                // ConvertDataTabletoClass reads it by column header.
                sfd.DtInUse = new DataTable(GetDataName.FromFileName(sfd.StrFullFileName));
                sfd.DsSpread.Tables.Add(sfd.DtInUse);

                sfd.TrSpread = new StreamReader(sfd.FsSpread);
                HandleSpread.ReadDataCSV(sfd);
                // A locked read keeps the stream open so the same file can be written back while
                // no one else holds it.
                if (!LockFile)
                    HandleSpread.CloseCSV(sfd);

                // Any notes logged while reading are shown modally before the list is rebuilt.
                if (sfd.ElLogSpread.HasContents)
                {
                    WpfLog wLog = new WpfLog(Pdp, psMain, sfd.ElLogSpread);
                    wLog.Owner = this;
                    wLog.ShowDialog();
                }
                ConvertDataTabletoClass(sfd.DtInUse);
                return true;
            }

            catch (Exception ex)
            {
                // Any exception, including a failed open or a missing column, ends here as a
                // message and a false result.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            return false;
        }

        /// <summary>
        /// Builds a new list in file order, and WhereInList records each row's position from 0,
        /// which AdjustFigure uses to find the same rows after a reload. Columns are looked up by
        /// header text, so a file lacking one of these headers throws. The Quota setters clamp the
        /// numbers, so -5 in Wanted loads as 0 and 130 in Finished % loads as 100.
        /// </summary>
        private void ConvertDataTabletoClass(DataTable dt)
        {
            QuotaList = new ObservableCollection<Quota>();
            int ItemCount = 0;
            foreach (DataRow dr in dt.Rows)
            {
                Quota q = new Quota
                {
                    WhereInList = ItemCount++,
                    Column1 = dr["Quota V2"].GetStringFromDR(),
                    Entry = dr["Entry"].GetStringFromDR(),
                    Response = dr["Response"].GetStringFromDR(),
                    Description = dr["Description"].GetStringFromDR(),
                    Wanted = dr["Wanted"].GetIntFromDR(),
                    Saved = dr["Saved"].GetIntFromDR(),
                    Rejected = dr["Rejected"].GetIntFromDR(),
                    Finished = dr["Finished"].GetIntFromDR(),
                    FinishedPerc = dr["Finished %"].GetIntFromDR(),
                    Progress = dr["Progress"].GetIntFromDR(),
                    ProgressPerc = dr["Progress %"].GetIntFromDR()
                };
                // Only the exact upper-case texts ALL, TARGET and NONE pick those states; anything
                // else, blank or "all" included, becomes Off, while Column1 keeps its text until
                // SetColumn1 rewrites it.
                if (q.Column1 == "ALL") q.IU = InUse.All;
                else if (q.Column1 == "TARGET") q.IU = InUse.Target;
                else if (q.Column1 == "NONE") q.IU = InUse.None;
                else q.IU = InUse.Off;

                QuotaList.Add(q);
            }
            // Rebinding replaces the view's items, which also drops the previous selection.
            LvqList.ItemsSource = QuotaList;
        }

        /// <summary>
        /// Writes the in-memory list over the file through the stream held in sfd, and closes sfd
        /// in every case so a lock taken by ReadCSVtoClass(true) is released even when saving
        /// fails.
        /// </summary>
        private void SaveClassToCSV()
        {
            try
            {
                DataSet dsSave = ConvertClassToDataSet();
                // Only the table is swapped; file name, type, separator and stream stay from the
                // last read.
                sfd.DtInUse = dsSave.Tables[0];
                sfd.EncodingSpread = Encoding.Default;
                // A negative result from SaveDataToCSV is treated as failure.
                if (HandleSpread.SaveDataToCSV(sfd, CSVSaveType.Normal) < 0L)
                    MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + sfd.StrFullFileName, AllTexts.INF_Banner_Unable,
                        MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            finally
            {
                HandleSpread.CloseCSV(sfd);
            }
        }

        /// <summary>
        /// Rebuilds a table with the same header texts ConvertDataTabletoClass reads, in this
        /// column order, so a saved file can be read back; the percentage columns are copied as
        /// stored, not recalculated.
        /// </summary>
        private DataSet ConvertClassToDataSet()
        {
            DataSet QuotaDataSet = new DataSet();
            DataTable dtQuota = new DataTable("Quota");
            QuotaDataSet.Tables.Add(dtQuota);

            dtQuota.Columns.Add("Quota V2", typeof(String));
            dtQuota.Columns.Add("Entry", typeof(String));
            // Response is read as text and written into a text column.
            dtQuota.Columns.Add("Response", typeof(String));
            dtQuota.Columns.Add("Description", typeof(String));
            dtQuota.Columns.Add("Wanted", typeof(int));
            dtQuota.Columns.Add("Saved", typeof(int));
            dtQuota.Columns.Add("Rejected", typeof(int));
            dtQuota.Columns.Add("Finished", typeof(int));
            dtQuota.Columns.Add("Finished %", typeof(int));
            dtQuota.Columns.Add("Progress", typeof(int));
            dtQuota.Columns.Add("Progress %", typeof(int));

            // Rows are written in list order, which keeps WhereInList positions valid for the next
            // read.
            foreach (Quota q in QuotaList)
            {
                DataRow dr = dtQuota.NewRow();
                dr["Quota V2"] = q.Column1;
                dr["Entry"] = q.Entry;
                dr["Response"] = q.Response;
                dr["Description"] = q.Description;
                dr["Wanted"] = q.Wanted;
                dr["Saved"] = q.Saved;
                dr["Rejected"] = q.Rejected;
                dr["Finished"] = q.Finished;
                dr["Finished %"] = q.FinishedPerc;
                dr["Progress"] = q.Progress;
                dr["Progress %"] = q.ProgressPerc;

                dtQuota.Rows.Add(dr);
            }
            return QuotaDataSet;
        }
        #endregion
        #region Menu DoCommand Handling

        /// <summary>
        /// Reloads without locking; the selection is lost because the list is rebuilt.
        /// </summary>
        private void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            ReadCSVtoClass(false);
        }

        private void BtnPlus1_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(1, InUse.NotSet);
        }

        private void BtnPlus10_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(10, InUse.NotSet);
        }

        private void BtnPlus100_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(100, InUse.NotSet);
        }

        private void BtnMinus1_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(-1, InUse.NotSet);
        }

        private void BtnMinus10_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(-10, InUse.NotSet);
        }

        private void BtnMinus100_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(-100, InUse.NotSet);
        }

        /// <summary>
        /// State buttons pass 0, so only IU changes; count buttons pass NotSet, so only the checked
        /// counter changes.
        /// </summary>
        private void BtnTarget_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(0, InUse.Target);
        }

        public void BtnOff_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(0, InUse.Off);
        }

        private void BtnAccept_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(0, InUse.All);
        }

        private void BtnIneligible_Click(object sender, RoutedEventArgs e)
        {
            AdjustFigure(0, InUse.None);
        }

        /// <summary>
        /// Applies one change to the selected rows against the latest file content. Positions are
        /// taken first because the reload replaces every Quota object; then the file is read
        /// locked, changed by position and saved, which closes it. For example, with Saved checked
        /// and a row at Saved 30, the -100 button stores 0 because the setter clamps negatives.
        /// </summary>
        private void AdjustFigure(int AdjustValue, InUse IU)
        {
            if (LvqList.SelectedItems.Count == 0)
                return;
            selectedRows = new List<int>();
            foreach (Quota q in LvqList.SelectedItems)
            {
                selectedRows.Add(q.WhereInList);
            }

            // A failed read has already shown its own message.
            if (!ReadCSVtoClass(true))
                return;
            // If the file now has fewer rows than a saved position, the lock is dropped and
            // nothing is written.
            if (selectedRows.Any(r => r >= QuotaList.Count))
            {
                HandleSpread.CloseCSV(sfd);
                return;
            }

            foreach (int i in selectedRows)
            {
                // Positions assume the file still has the rows in the same order as when the
                // selection was made; fewer rows end the change above without saving.
                LvqList.SelectedItems.Add(LvqList.Items[i]);
            }

            // SetColumn1 keeps the first column's text in step with the new state so that state is
            // what gets saved.
            if (IU != InUse.NotSet)
            {
                foreach (int i in selectedRows)
                {
                    QuotaList[i].IU = IU;
                    QuotaList[i].SetColumn1();
                }
            }
            if (AdjustValue != 0)
            {
                foreach (int i in selectedRows)
                {
                    // Only the first checked radio button is used; if none is checked the counts
                    // stay as read but the file is still saved.
                    if (rbWanted.IsChecked == true)
                        QuotaList[i].Wanted += AdjustValue;
                    else if (rbSaved.IsChecked == true)
                        QuotaList[i].Saved += AdjustValue;
                    else if (rbFinished.IsChecked == true)
                        QuotaList[i].Finished += AdjustValue;
                    else if (rbProgress.IsChecked == true)
                        QuotaList[i].Progress += AdjustValue;
                }
            }
            SaveClassToCSV();
        }

        /// <summary>
        /// Exports the list as held in memory, without rereading the file, to a workbook named
        /// after the quota file, e.g. Quota.csv gives "Quota View.xlsx", then asks for it to be
        /// opened.
        /// </summary>
        private void BtnViewFile_Click(object sender, RoutedEventArgs e)
        {
            DataSet dsView = ConvertClassToDataSet();
            String strSaveFilename = System.IO.Path.GetFileNameWithoutExtension(QuotaFile) + " View.xlsx";
            OpenXMLHandling.CreateExcelDocument(dsView, strSaveFilename);
            OpenXMLHandling.ViewFileInExcel(psMain, strSaveFilename);
        }

        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        private void LvqList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }

    /// <summary>
    /// One row of the quota file: count setters store negatives as 0, percentage setters also cap
    /// at 100, and the read-only properties derive the text and icon number the list view binds to.
    /// </summary>
    public class Quota
    {
        int wanted;
        int saved;
        int finished;
        int progress;
        /// <summary>
        /// Position of the row in the file at load time, set by ConvertDataTabletoClass.
        /// </summary>
        public int WhereInList { get; set; }
        /// <summary>
        /// Raw text of the column headed "Quota V2", which carries the row state as ALL, TARGET,
        /// NONE or other text.
        /// </summary>
        public String Column1 { get; set; }
        public String Entry { get; set; }
        public String Response { get; set; }
        public String Description { get; set; }
        public int Wanted
        {
            get
            {
                return wanted;
            }
            set
            {
                if (value < 0)
                    wanted = 0;
                else
                    wanted = value;
            }
        }
        public int Saved
        {
            get
            {
                return saved;
            }
            set
            {
                if (value < 0)
                    saved = 0;
                else
                    saved = value;
            }
        }
        private int rejected;

        public int Rejected
        {
            get { return rejected; }
            set
            {
                if (value < 0)
                    rejected = 0;
                else
                    rejected = value;
            }
        }

        public int Finished
        {
            get
            {
                return finished;
            }
            set
            {
                if (value < 0)
                    finished = 0;
                else
                    finished = value;
            }
        }
        int finishedPerc;
        public int FinishedPerc
        {
            get
            {
                return finishedPerc;
            }
            set
            {
                if (value < 0)
                    finishedPerc = 0;
                else if (value > 100)
                    finishedPerc = 100;
                else
                    finishedPerc = value;
            }
        }
        public int Progress
        {
            get
            {
                return progress;
            }
            set
            {
                if (value < 0)
                    progress = 0;
                else
                    progress = value;
            }
        }
        int progressPerc;
        public int ProgressPerc
        {
            get
            {
                return progressPerc;
            }
            set
            {
                if (value < 0)
                    progressPerc = 0;
                else if (value > 100)
                    progressPerc = 100;
                else
                    progressPerc = value;
            }
        }

        /// <summary>
        /// Sum of the three counters, leaving out Wanted and Rejected; e.g. Saved 40, Finished 5
        /// and Progress 10 give 55.
        /// </summary>
        public int Total
        {
            get
            {
                return Saved + Finished + Progress;
            }
        }

        /// <summary>
        /// Not clamped, so more saved than wanted shows a negative, e.g. Wanted 10 and Saved 12
        /// give "-2".
        /// </summary>
        public String NeededShow
        {
            get
            {
                return (Wanted - Saved).ToString();
            }
        }

        public String WantedShow { get { return Wanted.ToString(); } }
        public String SavedShow { get { return Saved.ToString(); } }
        public String FinishedShow { get { return Finished.ToString(); } }
        public String FinishedShowPerc { get { return FinishedPerc.ToString() + "%"; } }
        public String ProgressShow { get { return Progress.ToString(); } }
        public String ProgressShowPerc { get { return ProgressPerc.ToString() + "%"; } }
        public String RejectedShow { get { return Rejected.ToString(); } }

        /// <summary>
        /// Integer division happens before the result becomes double, so Saved 2 of Wanted 3 gives
        /// 66, not 66.67; a Wanted of 0 gives 0 instead of dividing.
        /// </summary>
        public double PercDone
        {
            get
            {
                if (Wanted > 0)
                    return Saved * 100 / Wanted;
                return 0;
            }
        }

        public InUse IU { get; set; }

        /// <summary>
        /// State checks come first, so the count rules apply only when IU is none of None, All, Off
        /// or Target. Then, for Wanted 100: Saved 100 gives 5; Saved 60 with Finished plus Progress
        /// of 40 gives 4; Saved 80 alone gives 3, 60 gives 2, 30 gives 1 and 10 gives 0.
        /// </summary>
        public int WhichIcon
        {
            get
            {
                if (IU == InUse.None) return 9;
                if (IU == InUse.All) return 8;
                if (IU == InUse.Off) return 7;
                if (IU == InUse.Target) return 6;
                if (Saved >= Wanted) return 5;
                if (Total >= Wanted) return 4;
                if (PercDone >= 75) return 3;
                if (PercDone >= 50) return 2;
                if (PercDone >= 25) return 1;
                return 0;

            }
        }
        /// <summary>
        /// Reverses the mapping in ConvertDataTabletoClass; every state other than All, Target and
        /// None, NotSet included, writes "OFF", which reads back as Off.
        /// </summary>
        public void SetColumn1()
        {
            if (IU == InUse.All)
            {
                Column1 = "ALL";
            }
            else if (IU == InUse.Target)
            {
                Column1 = "TARGET";
            }
            else if (IU == InUse.None)
                Column1 = "NONE";
            else
                Column1 = "OFF";

        }
    }
}
