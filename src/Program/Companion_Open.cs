using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Opening projects and the general data file.
    /// </summary>
    public partial class Companion : Form
    {
        /// <summary>
        /// Asks for a project through FormProjectOpen and opens it; false when none was chosen.
        /// </summary>
        private bool ChooseAndOpenProject(bool inputOnly = false, bool analysisOnly = false, bool reflectOnly = false, bool closeCurrent = false)
        {
            sProjectToOpen = null;
            FormProjectOpen fpo = new FormProjectOpen(this, psMain.ProjectFolder, inputOnly, analysisOnly, reflectOnly);
            if (fpo.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(sProjectToOpen) || (closeCurrent && !FileClose()))
                return false;
            return OpenProjectFile(sProjectToOpen);
        }

        /// <summary>
        /// Opens a project, input, analysis or Reflect file by its extension; a CL script goes to
        /// a CL window of its own.
        /// </summary>
        private bool OpenProjectFile(string sFilePath)
        {
            if (string.IsNullOrWhiteSpace(sFilePath)) return false;
            if (!File.Exists(sFilePath))
            {
                MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + sFilePath, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            string sExt = Path.GetExtension(sFilePath).ToLowerInvariant();
            bool opened;
            if (sExt == ".qpsmrpr")
                opened = OpenQPSMRpr(sFilePath);
            else if (sExt == ".qpsmrinp")
                opened = OpenQPSMRinp(sFilePath);
            else if (sExt == ".qpsmran")
                opened = OpenQPSMRan(sFilePath);
            else if (sExt.StartsWith(".stp"))
            {
                OpenAnotherProject(sFilePath, true);
                return false;
            }
            else
                opened = OpenQDF(false, sFilePath, pdMain, sExt == ".qrfx" || sExt == ".qrf");
            if (opened)
            {
                RecentList.AddToRecentList(psMain, sFilePath);
                SetTitle();
                SetReflect();
                EntryList();
                GlobalToStatus();
            }
            return opened;
        }

        /// <summary>
        /// Opens a .qdf (or Reflect) file as the main project, locks it and watches it.
        /// </summary>
        internal bool OpenQDF(bool dataEntryOnly, string sFilePath, ProjectDistinct pdOpen, bool isReflect)
        {
            if (!LoadQDF(dataEntryOnly, sFilePath, false, pdOpen, isReflect))
                return false;
            if (pdOpen == pdMain)
            {
                CompanionTools.LockTheQDF(pdMain, out bool reload);
                WatchQDF(sFilePath);
                dfdc.AllNeedReloading();
            }
            return true;
        }

        /// <summary>
        /// Reads a .qdf into pdLoad; the log is shown unless other windows are open on the project,
        /// and the list is drawn again when pdLoad is the main project.
        /// </summary>
        private bool LoadQDF(bool dataEntryOnly, string sFilePath, bool isOwnedOpen, ProjectDistinct pdLoad, bool isReflect)
        {
            EntryLog elLog = new EntryLog(AllTexts.INF_Log_Load, sFilePath);
            try
            {
                CompanionTools.CloseTheQDF(pdLoad);
                pdLoad.ClearAll();
                GeneralProject.SetProjectFullPath(pdLoad.Pdp, sFilePath);
                using (StreamReader sr = new StreamReader(sFilePath, Encoding.Default, true))
                    QDFParsingClass.LoadFromProjectFile(elLog, sr, pdLoad);
                GeneralProject.SetProjectFullPath(pdLoad.Pdp, sFilePath);
                if (string.IsNullOrWhiteSpace(pdLoad.Pdp.ProjectName))
                    pdLoad.Pdp.ProjectName = Path.GetFileNameWithoutExtension(sFilePath);
                pdLoad.Pdp.ProjectIsReflect = isReflect;
                pdLoad.Pdp.DataEntryOnly = dataEntryOnly;
                pdLoad.Pdp.ftiu = FileTypeInUse.ProjectFile;
                pdLoad.Pdp.DtLastChangedQDF = File.GetLastWriteTimeUtc(sFilePath);
                pdLoad.Pdp.HasChanged = false;
            }
            catch (Exception ex)
            {
                elLog.AddFault(sFilePath, AllTexts.ERR_Load_Fail, ex);
            }
            if (elLog.HasContents && !isOwnedOpen)
            {
                FormLog fLog = new FormLog(this, elLog, null);
                AddOwnedForm(fLog);
                fLog.Show();
            }
            if (pdLoad == pdMain && IsHandleCreated)
                EntryList();
            return !elLog.HasErrors;
        }

        /// <summary>
        /// Opens a packaged project (.qpsmrpr, gzip XML) as the main project.
        /// </summary>
        internal bool OpenQPSMRpr(string sFilePath)
        {
            if (!CompanionTools.LoadQPSMRpr(sFilePath, out ProjectDistinct pdRead))
                return false;
            CompanionTools.CloseTheQDF(pdMain);
            pdMain.Pdp = pdRead.Pdp;
            WatchProject();
            pdMain.Pdp.DtLastChangedQDF = File.GetLastWriteTimeUtc(sFilePath);
            pdMain.Pdp.HasChanged = false;
            WatchQDF(sFilePath);
            dfdc.AllNeedReloading();
            return true;
        }

        /// <summary>
        /// Opens an input package (.qpsmrinp) for keying data only.
        /// </summary>
        private bool OpenQPSMRinp(string sFilePath)
        {
            bool ok = PackageHandling.ReadQPSMRinp(sFilePath, out ProjectDetailsPortable Pdp, out var ppiList,
                out InputFileDefinition ifd, out InputFileCheck ifc, out InputFileOptions ifo);
            if (!ok) return false;
            CompanionTools.CloseTheQDF(pdMain);
            pdMain.Pdp = Pdp;
            pdMain.Pdp.ProjectDirectory = Path.GetDirectoryName(Path.GetFullPath(sFilePath));
            WatchProject();
            pdMain.ppiList = ppiList;
            pdMain.Pdp.ftiu = FileTypeInUse.QPSMRinput;
            pdMain.Pdp.DataEntryOnly = true;
            pdMain.Pdp.HasChanged = false;
            return true;
        }

        /// <summary>
        /// Opens the project held in an analysis file (.qpsmran).
        /// </summary>
        private bool OpenQPSMRan(string sFilePath)
        {
            AnalysisFileHeader afh;
            using (XmlReader xr = XmlReader.Create(sFilePath, new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit }))
                afh = (AnalysisFileHeader)new XmlSerializer(typeof(AnalysisFileHeader)).Deserialize(xr);
            if (!CompanionTools.GetAnalysisFileHeader(afh, out AnalysisFileOptions afo, out ProjectDistinct pdRead, out System.Data.DataSet ds))
                return false;
            CompanionTools.CloseTheQDF(pdMain);
            pdMain.Pdp = pdRead.Pdp;
            WatchProject();
            pdMain.Pdp.afo = afo;
            pdMain.Pdp.HasChanged = false;
            return true;
        }

        /// <summary>
        /// Starts another copy of the program on the file (a CL script in a CL window when
        /// asClScript), so this one can carry on or exit.
        /// </summary>
        internal void OpenAnotherProject(string sFilePath, bool asClScript)
        {
            try
            {
                string args = (asClScript ? Program.ArgCLWindow + " " : "") + "\"" + sFilePath + "\"";
                Process.Start(new ProcessStartInfo(Application.ExecutablePath, args) { UseShellExecute = false });
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the CL window on a script at start; the program ends when it closes.
        /// </summary>
        private void CLWindowStart(string sScript)
        {
            WpfCLWindow clWindow = new WpfCLWindow(this, pdMain.Pdp, psMain, sScript);
            WindowState = FormWindowState.Minimized;
            ShowInTaskbar = false;
            clWindow.ShowDialog();
            Close();
        }

        #region Project file watcher

        private void WatchQDF(string sFilePath)
        {
            if (fswQDF != null) fswQDF.Dispose();
            fswQDF = new FileSystemWatcher(Path.GetDirectoryName(Path.GetFullPath(sFilePath)), Path.GetFileName(sFilePath))
            {
                NotifyFilter = NotifyFilters.LastWrite,
                SynchronizingObject = this
            };
            fswQDF.Changed += FswQDF_Changed;
            dtAskedReloadQDF = File.GetLastWriteTimeUtc(sFilePath);
            fswQDF.EnableRaisingEvents = true;
        }

        /// <summary>
        /// The project file was written by someone else: offer to reload it (once per change).
        /// </summary>
        private void FswQDF_Changed(object sender, FileSystemEventArgs e)
        {
            if (isAskingReloadQDF) return;
            DateTime dtNow = File.GetLastWriteTimeUtc(e.FullPath);
            if (dtNow <= dtAskedReloadQDF) return;
            isAskingReloadQDF = true;
            dtAskedReloadQDF = dtNow;
            if (MessageBox.Show(e.FullPath + Environment.NewLine + AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ProjectReload();
                EntryList();
            }
            isAskingReloadQDF = false;
        }

        #endregion

        #region General data file

        /// <summary>
        /// Reads a data file through FormDataOpen into dfdGeneral, then goes on with the job that
        /// asked (wodf).
        /// </summary>
        private void OpenDataFileGeneral(WhyOpeningDataFile wodf)
        {
            wodfInProgress = wodf;
            dfdlGeneral = new DataFileDataList();
            DataFileOptions dfo = new DataFileOptions(DataEditChecks.none, false, true)
            {
                StrReadNamedFile = pdMain.Pdp.DataFullPath
            };
            FormDataOpen fdo = new FormDataOpen(this, pdMain, dfdlGeneral, DataReadRequest.PromptForNamedFile, dfo);
            fdo.DataOpenNewFile += OpenDataFileGeneral_NewFile;
            fdo.DataOpenFinished += OpenDataFileGeneral_Finished;
            // The job is done once the handler above returns: the viewing claim FormDataOpen took
            // for it is given back, so Data > Empty list can let the file go.
            fdo.DataOpenFinished += (s, e) => dfdc[dfdlGeneral[0]].HowManyViewing--;
            AddOwnedForm(fdo);
            fdo.Show();
        }

        private void OpenDataFileGeneral_NewFile(object sender, EventArgs e)
        {
            dfdGeneral = dfdc[dfdlGeneral[0]];
        }

        private void OpenDataFileGeneral_Finished(object sender, CancelEventArgs cea)
        {
            if (cea.Cancel || dfdGeneral == null)
            {
                wodfInProgress = WhyOpeningDataFile.None;
                makingAnalysisFile = false;
                dfdc.ClearDead();
                return;
            }
            if (makingAnalysisFile)
            {
                makingAnalysisFile = false;
                AnalysisFileMakeContinue();
                return;
            }
            switch (wodfInProgress)
            {
                case WhyOpeningDataFile.TextToVariables: DataTextToVariablesContinue(); break;
                case WhyOpeningDataFile.MultiCombinations: MultiCombinationsContinue(); break;
                case WhyOpeningDataFile.CombinationsCross: DataViewCombinationsContinue(); break;
                case WhyOpeningDataFile.DataToAnother: DataToAnotherContinue(); break;
                case WhyOpeningDataFile.DataExportOf: DataExportCodeFileContinue(); break;
                case WhyOpeningDataFile.ExportTripleS:
                case WhyOpeningDataFile.ExportTripleSwithData:
                case WhyOpeningDataFile.ExportSPSSnoData:
                case WhyOpeningDataFile.ExportSPSSwithData:
                case WhyOpeningDataFile.ExportSPSSwithDataReformat:
                    ExportWithDataContinue(wodfInProgress); break;
                default: wodfInProgress = WhyOpeningDataFile.None; break;
            }
        }

        #endregion
    }
}
