using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The data file part of a window: chooses a data file and reads it through FormDataOpen,
    /// putting its index at dfdl[0].
    /// </summary>
    public partial class UserControlDataRead : UserControl
    {
        public delegate void DataReadFinishedDelegate(object sender, CancelEventArgs cea);
        public delegate void DataReadNewFileDelegate(object sender, EventArgs ea);

        /// <summary>
        /// Raised when another file is chosen, before it is read.
        /// </summary>
        public event DataReadNewFileDelegate DataReadNewFile;
        /// <summary>
        /// Raised when a read ends; Cancel is set when nothing was read.
        /// </summary>
        public event DataReadFinishedDelegate DataReadFinished;

        /// <summary>
        /// The file chosen, read or not.
        /// </summary>
        public string strFullDataName;

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private Form formOwner;
        private DataFileDataList dfdl;
        private DataReadRequest drr;
        private DataFileOptions dfo;
        private bool busy;
        private bool loaded;

        public UserControlDataRead()
        {
            InitializeComponent();
            buttonChoose.Click += (s, e) => ChooseFile();
            buttonRead.Click += (s, e) => ReadAgainLoad();
        }

        /// <summary>
        /// Sets up the control; with AndOpenRawData the file in use is read again with the new
        /// options straight away.
        /// </summary>
        public void DataReadStart(Companion mainClassIn, ProjectDistinct pdMainIn, Form formOwnerIn,
            DataFileDataList dfdlIn, DataReadRequest drrIn, DataFileOptions dfoIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            formOwner = formOwnerIn;
            dfdl = dfdlIn;
            drr = drrIn;
            dfo = dfoIn ?? new DataFileOptions();
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            if (drr != DataReadRequest.None && !string.IsNullOrEmpty(strFullDataName))
            {
                ReadAgainLoad();
            }
            ShowState();
        }

        public bool IsBusyNow()
        {
            return busy;
        }

        public bool IsDataAvailable()
        {
            return loaded && dfdl != null && dfdl.Count > 0;
        }

        /// <summary>
        /// Reads the chosen file unless it is already read.
        /// </summary>
        public void AutomaticLoad()
        {
            if (!loaded && !string.IsNullOrEmpty(strFullDataName)) ReadAgainLoad();
        }

        /// <summary>
        /// Reads the chosen file again.
        /// </summary>
        public void ReadAgainLoad()
        {
            if (busy || mainClass == null || string.IsNullOrEmpty(strFullDataName)) return;
            busy = true;
            loaded = false;
            dfdl.Clear();
            dfo.StrReadNamedFile = strFullDataName;
            FormDataOpen formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.New, dfo);
            formDO.DataOpenFinished += (s, cea) =>
            {
                busy = false;
                loaded = !cea.Cancel;
                ShowState();
                DataReadFinished?.Invoke(this, cea);
            };
            formOwner?.AddOwnedForm(formDO);
            formDO.ShowDialog(formOwner);
        }

        private void ChooseFile()
        {
            if (busy || mainClass == null) return;
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.InitialDirectory = mainClass.GetProjectDirectory();
                ofd.Filter = "Data files|*.csv;*.dat;*.txt;*.qpd;*.asc|All files|*.*";
                ofd.CheckFileExists = true;
                ofd.RestoreDirectory = true;
                if (ofd.ShowDialog(this) != DialogResult.OK) return;
                strFullDataName = ofd.FileName;
            }
            loaded = false;
            DataReadNewFile?.Invoke(this, EventArgs.Empty);
            ShowState();
            ReadAgainLoad();
        }

        private void ShowState()
        {
            textBoxFile.Text = strFullDataName ?? "";
            buttonRead.Enabled = !busy && !string.IsNullOrEmpty(strFullDataName);
            labelStatus.Text = loaded ? Path.GetFileName(strFullDataName) : "";
        }
    }
}
