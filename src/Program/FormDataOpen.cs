using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Opens a data file for the project: asks for the file (unless the caller's list or options
    /// name it), reads it, adds it to the open files and tells the caller through its events.
    /// </summary>
    public partial class FormDataOpen : Form
    {
        public delegate void DataOpenFinishedDelegate(object sender, CancelEventArgs cea);
        public delegate void DataOpenNewFileDelegate(object sender, EventArgs ea);

        /// <summary>
        /// Raised once the file is read and its index is at dfdl[0].
        /// </summary>
        public event DataOpenNewFileDelegate DataOpenNewFile;
        public event DataOpenNewFileDelegate DataOpenProgress;
        /// <summary>
        /// Raised once when the window ends; Cancel is set when no file was read.
        /// </summary>
        public event DataOpenFinishedDelegate DataOpenFinished;

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private DataFileDataList dfdl;
        private DataReadRequest drr;
        private DataFileOptions dfo;
        private bool finished;
        private bool readOK;

        public FormDataOpen(Companion mainClassIn, ProjectDistinct pdMainIn, DataFileDataList dfdlIn,
            DataReadRequest drrIn, DataFileOptions dfoIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            dfdl = dfdlIn;
            drr = drrIn;
            dfo = dfoIn ?? new DataFileOptions();
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            Shown += FormDataOpen_Shown;
            FormClosed += (s, e) => Finish();
            buttonCancel.Click += (s, e) => Close();
        }

        /// <summary>
        /// Requests that read again the file already at dfdl[0]; the others open a file into a
        /// new slot.
        /// </summary>
        private bool IsReread
        {
            get
            {
                return dfdl.Count > 0 && drr != DataReadRequest.New && drr != DataReadRequest.Normal
                    && drr != DataReadRequest.AddFile && drr != DataReadRequest.PromptForNamedFile;
            }
        }

        private void FormDataOpen_Shown(object sender, EventArgs e)
        {
            DataFileData dfdSlot;
            if (IsReread)
            {
                dfdSlot = mainClass.dfdc[dfdl[0]];
            }
            else
            {
                // The slot is taken before the file is chosen, so the caller always finds its
                // file at dfdl[0], with the caller's viewing claim on it, even after a cancel.
                dfdSlot = new DataFileData(null, dfo.Dec);
                dfdSlot.HowManyViewing++;
                dfdl.Clear();
                dfdl.Add(mainClass.dfdc.Count);
                mainClass.dfdc.Add(dfdSlot);
            }

            string strFile = FileToRead(dfdSlot);
            if (string.IsNullOrEmpty(strFile))
            {
                Close();
                return;
            }

            labelFile.Text = strFile;
            labelStatus.Text = AllTexts.INF_Log_Load;
            progressBarRead.MarqueeAnimationSpeed = 30;
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            EntryLog el = new EntryLog(AllTexts.INF_Log_Load, strFile);
            dfdSlot.IsLoadingNow = true;
            try
            {
                readOK = ReadFile(strFile, el, dfdSlot);
            }
            catch (Exception ex)
            {
                el.AddFault(ex.Message);
                readOK = false;
            }
            dfdSlot.IsLoadingNow = false;
            Cursor = c;
            progressBarRead.MarqueeAnimationSpeed = 0;

            if (readOK)
            {
                DataOpenNewFile?.Invoke(this, EventArgs.Empty);
                DataOpenProgress?.Invoke(this, EventArgs.Empty);
            }

            // A read with faults keeps the window open with its log; otherwise it closes at once.
            if (!readOK || el.HasErrors)
            {
                labelStatus.Text = readOK ? dfdSlot.RecordsInData.ToString() + " " + AllTexts.INF_File_Records : AllTexts.ERR_File_NotOpen;
                textBoxLog.Text = el.ToString();
                buttonCancel.Text = "Close";
                return;
            }
            Close();
        }

        /// <summary>
        /// The file named by the options, the file of a re-read, or one the user chooses.
        /// </summary>
        private string FileToRead(DataFileData dfdSlot)
        {
            if (!string.IsNullOrEmpty(dfo.StrReadNamedFile) && drr != DataReadRequest.PromptForNamedFile)
            {
                return dfo.StrReadNamedFile;
            }

            if (IsReread && !string.IsNullOrEmpty(dfdSlot.strFullName))
            {
                return dfdSlot.strFullName;
            }

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = Text;
                ofd.InitialDirectory = mainClass.GetProjectDirectory();
                if (!string.IsNullOrEmpty(dfo.StrReadNamedFile))
                {
                    ofd.FileName = Path.GetFileName(dfo.StrReadNamedFile);
                }
                ofd.Filter = "Data files|*.csv;*.dat;*.txt;*.qpd;*.asc|All files|*.*";
                ofd.CheckFileExists = true;
                ofd.RestoreDirectory = true;
                return ofd.ShowDialog(this) == DialogResult.OK ? ofd.FileName : null;
            }
        }

        /// <summary>
        /// Reads the file and puts what was read into the slot.
        /// </summary>
        private bool ReadFile(string strFile, EntryLog el, DataFileData dfdSlot)
        {
            // A check request checks the records already read, which its window shows.
            if (drr == DataReadRequest.DataCheck && dfdSlot.drb != null)
            {
                CheckRecords(dfdSlot);
                return true;
            }
            if (!CodeReadData.ReadDataFile(false, true, pdMain, strFile, true, el, out DataFileData dfd) || dfd == null)
            {
                return false;
            }

            dfdSlot.strFullName = strFile;
            dfdSlot.drb = dfd.drb;
            dfdSlot.Idft = dfd.Idft;
            dfdSlot.dec = dfo.Dec;
            dfdSlot.drs = dfd.drs;
            dfdSlot.drp = DataReadProgress.IsLoaded;
            return true;
        }

        /// <summary>
        /// Runs the edit checks of the options on every (or the selected) record.
        /// </summary>
        private void CheckRecords(DataFileData dfdSlot)
        {
            bool cleaning = (dfo.Dec & DataEditChecks.Clean) != 0;
            dfdSlot.drb.CheckDataPrepare(dfdSlot.MainWindowSelected, cleaning, dfo.Dec, null);
            dfdSlot.drb.CheckDataBackground();
            dfdSlot.dcp = cleaning ? DataCheckProgress.Cleaned : DataCheckProgress.Checked;
        }

        private void Finish()
        {
            if (finished) return;
            finished = true;
            DataOpenFinished?.Invoke(this, new CancelEventArgs(!readOK));
        }
    }
}
