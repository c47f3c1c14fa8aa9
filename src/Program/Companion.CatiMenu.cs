/*
 * Menu handlers of the main form for data export and for CATI quota, sample and report work, each
 * starting with guard checks (entries present, project saved, a valid value) before opening a
 * dialog, writing a file or starting a command-line run. The CATI reports share CatiOpenQif, which
 * picks a .qif input file and parses it into the DetailsQIF whose file paths steer the later
 * steps. Reports are built as DataTables, saved as .xlsx beside the input file, then opened in
 * Excel. Failures are mostly caught and shown in a message box, while file-writing steps collect
 * problems in an EntryLog shown in a FormLog window.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion
    {
        #region Data

        /// <summary>
        /// Picks the entries with text responses and exports a coding CSV for them from the data
        /// block already held in dfdGeneral.
        /// </summary>
        private void DataExportCodeFileContinue()
        {
            // The pending reason for opening a data file is reset first, so it is cleared even
            // when the method leaves early below.
            wodfInProgress = WhyOpeningDataFile.None;
            DataRecordBlock drb = dfdGeneral.drb;

            List<string> lstS = new List<string>();
            string strPlus = null;

            // lngNo counts the entries with text responses. strPlus becomes the first such name,
            // with "_Plus" appended once when there are two or more. For example, text entries Q1,
            // Q5 and Q7 give "Q1_Plus", while Q1 alone gives "Q1". Every such name goes into lstS.
            long lngNo = 0;
            foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
            {
                if (eli.EntryGet.HasResponseAsText)
                {
                    lngNo++;
                    if (lngNo == 1)
                    {
                        strPlus = eli.EntryGet.Name;
                    }
                    else if (lngNo == 2)
                    {
                        strPlus += "_Plus";
                    }
                    lstS.Add(eli.EntryGet.Name);
                }
            }

            // With no text-response entry selected there is nothing to code, so the user is told
            // and no dialog opens.
            if (lngNo == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            try
            {
                // The suggested name is the data file's name plus strPlus plus "_Coding.csv", in
                // the data file's own folder. For data "Wave2.csv" and strPlus "Q1_Plus" it is
                // "Wave2 Q1_Plus_Coding.csv".
                string strFileC = Path.GetFileNameWithoutExtension(drb.DataName) + " " + strPlus + "_Coding.csv";
                strFileC = Path.Combine(Path.GetDirectoryName(drb.DataName), strFileC);

                SaveFileDialog sfd = new SaveFileDialog
                {
                    Title = AllTexts.INF_Save_Coding,
                    Filter = "Coding file|*Coding.csv",
                    RestoreDirectory = true,
                    InitialDirectory = Path.GetDirectoryName(drb.DataName),
                    DefaultExt = "csv",
                    FileName = strFileC
                };

                // Nothing is written if the dialog is cancelled. The list of names and the data
                // block are handed to the exporter unchanged.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    CodeExportCoding.ExportCodingFile(this, sfd.FileName, lstS, drb);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Builds a view-type table definition for the project's data file and hands it to
        /// CodeReflectExport, logging problems against the project's control file path.
        /// </summary>
        private void DataExportReflect()
        {
            // Each guard returns silently here; any message is left to the check itself.
            if (!CheckValidValue(AllTexts.AppNo))
            {
                return;
            }
            else if (HasNoEntries() || NeedsSaving() || NotFitForData())
            {
                return;
            }

            // An empty or whitespace result means no data file is available, so nothing is
            // exported.
            string strData = GetDataFileName(false);
            if (string.IsNullOrWhiteSpace(strData))
            {
                return;
            }

            // export reflect file
            TablesDetailsClassic tdc = new TablesDetailsClassic
            {
                Ftiut = FileTypeInUseTables.View
            };

            // Text-table output and the spread options follow the project's preferences for a
            // reflect export, and Sos starts as a clone of those defaults.
            tdc.Tdg.OutputTXT = pdMain.Pdp.PreferTextTables;

            tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(psMain, pdMain.Pdp.ProjectDirectory, PurposeCLRun.ReflectExport);
            tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();

            tdc.Tdg.StrRelativeDataNames.Add(strData);
            // The data file's type is judged only from its name; just the CSV case changes the
            // definition, and every other type leaves IsDataAsCSV unset.
            DataReadFileSubType dfst = DataReadFileSubType.Zero;
            if (DataGeneral.GetFileTypeFromName(strData, out dfst) == InputDataFileType.CSV)
            {
                tdc.Tdg.IsDataAsCSV = true;
            }
            string strFileC = Path.ChangeExtension(pdMain.Pdp.FullPath, AllTexts.EXT_40_File_Control);           // = "*.stpx";
            EntryLog el = new EntryLog(AllTexts.INF_Log_Save, strFileC);

            // The previous cursor is saved so it can be put back after the export, whether or not
            // the export threw.
            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                CodeReflectExport.DoExport(this, psMain, null, pdMain, tdc, el);
            }
            catch (Exception ex)
            {
                // An exception is not shown directly. It is added to the log, so it reaches the
                // user through the log window below.
                el.AddFault(strFileC, AllTexts.ERR_Save_Fail, ex);
            }
            Cursor = c;

            // The log window is modeless and owned by this form, and it opens only when the export
            // or its failure left entries in the log.
            if (el.HasContents)
            {
                FormLog fl = new FormLog(this, el, null);
                AddOwnedForm(fl);
                fl.Show();
                return;
            }
        }

        /// <summary>
        /// Clears the data-file list held in dfdc in three steps: dead items first, then the list
        /// itself, then every item is marked as needing reload.
        /// </summary>
        private void DataEmptyList()
        {
            dfdc.ClearDead();
            dfdc.EmptyList();
            dfdc.AllNeedReloading();
        }

        /// <summary>
        /// Writes a control file beside the project, with the project path and extension ".stpx",
        /// asking for an SSS or SPSS export, then runs the command-line tool on it.
        /// </summary>
        private void ReflectDataExport(WhyOpeningDataFile wodf)
        {
            string strFile = Path.ChangeExtension(pdMain.Pdp.FullPath, ".stpx");

            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;

            StreamWriter sw = null;
            try
            {
                // The file is overwritten, not appended to. It is written as UTF-8 with a byte
                // order mark, and invalid characters do not throw.
                sw = new StreamWriter(strFile, false, new UTF8Encoding(true, false));

                sw.WriteLine("start control,");
                sw.WriteLine("* QPSMR Companion export,");
                sw.WriteLine("unicode,");
                sw.WriteLine("x,");

                // Sss gives "export=sss"; Spss, SpssU and SpssD all give "export=spss". Any other
                // reason writes the control block with no export line.
                if (wodf == WhyOpeningDataFile.Sss)
                {
                    sw.WriteLine("export=sss,");
                }
                else if (wodf == WhyOpeningDataFile.Spss || wodf == WhyOpeningDataFile.SpssU || wodf == WhyOpeningDataFile.SpssD)
                {
                    sw.WriteLine("export=spss,");
                }

                sw.WriteLine("finish control,");
                sw.WriteLine();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Closing in finally releases the file even when a write fails. The null check
                // covers a constructor that threw before sw was set.
                sw?.Close();
                Cursor = c;
            }

            // The command-line run is a second step with its own wait cursor and error message. It
            // runs on the control file path even if the write step above reported an error.
            c = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                CodeRunCL crc = new CodeRunCL();
                CLRunDetails cli = default;
                crc.NowRunCL(this, psMain, null, pdMain.Pdp, PurposeCLRun.DataExport, strFile, null, null, ref cli);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                Cursor = c;
            }
        }

        #endregion

        #region CATI

        /// <summary>
        /// Builds the quota table from the project, saves it as a CSV chosen by the user, then
        /// shows either the save log or the quota editor.
        /// </summary>
        private void CATICreateQuota()
        {
            if (HasNoEntries() || NeedsSaving())
            {
                return;
            }
            else if (!CheckValidValue(3071))
            {
                return;
            }

            try
            {
                // An empty quota table stops here with a message, before any file dialog.
                CreateQuota.CreateQuotaDataTable(pdMain.Pdp, out DataTable dtable);
                if (dtable.Rows.Count == 0)
                {
                    MessageBox.Show(AllTexts.ERR_Quota_None, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // The default name is "<project> Quota.csv", or "<study>_Quota.csv" when a dialler
                // is needed. Project "Brand" gives "Brand Quota.csv", and study "S12" gives
                // "S12_Quota.csv". Without a study the method stops.
                string strFileQuota = pdMain.Pdp.ProjectName + " Quota.csv";
                if (pdMain.Pdp.NeedsDialler)
                {
                    if (HasNoStudy())
                    {
                        return;
                    }
                    strFileQuota = pdMain.Pdp.strStudyName + "_Quota.csv";
                }
                saveFileDialogQuota.InitialDirectory = GetProjectDirectory();
                saveFileDialogQuota.FileName = strFileQuota;

                if (saveFileDialogQuota.ShowDialog() == DialogResult.OK)
                {
                    strFileQuota = saveFileDialogQuota.FileName;
                    EntryLog el = new EntryLog(AllTexts.INF_Log_Save, strFileQuota);
                    SpreadFileDetails sfd = new SpreadFileDetails(true)
                    {
                        StrFullFileName = strFileQuota,
                        ElLogSpread = el,
                        DtInUse = dtable
                    };

                    // A negative outcome from the CSV writer means the file could not be opened or
                    // updated, so neither the log nor the editor is shown.
                    long lngOutcome = HandleSpread.SaveDataToCSV(sfd, CSVSaveType.Quota);
                    if (lngOutcome < 0)
                    {
                        MessageBox.Show(AllTexts.ERR_File_OpenUpdate + Environment.NewLine + sfd.StrFullFileName, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    // Any log content is shown instead of the editor. The quota editor opens only
                    // after a save that logged nothing.
                    if (el.HasContents)
                    {
                        FormLog fl = new FormLog(this, el, null);
                        AddOwnedForm(fl);
                        fl.Show();
                    }
                    else
                    {
                        // The quota editor opens with editing allowed. The interop helper makes
                        // this WinForms form the owner of the modal WPF window, so it stays above
                        // the form.
                        var pot = new WpfQuota(pdMain, psMain, strFileQuota, true);
                        var wih = new System.Windows.Interop.WindowInteropHelper(pot)
                        {
                            Owner = Handle
                        };
                        _ = pot.ShowDialog();
                    }
                }
            }
            catch (Exception ef)
            {
                MessageBox.Show(ef.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Lets the user pick an existing quota CSV and opens it in the quota editor, editable only
        /// when EditAllowed is true.
        /// </summary>
        private void CATIViewQuota(bool EditAllowed)
        {
            if (HasNoEntries() || NeedsSaving())
            {
                return;
            }
            else if (!CheckValidValue(3073))
            {
                return;
            }

            try
            {
                // The suggested file name follows the same project-or-study rule as
                // CATICreateQuota, so a file just created there is offered by default.
                string strFileQuota = pdMain.Pdp.ProjectName + " Quota.csv";
                if (pdMain.Pdp.NeedsDialler)
                {
                    if (HasNoStudy())
                    {
                        return;
                    }
                    strFileQuota = pdMain.Pdp.strStudyName + "_Quota.csv";
                }
           
                openFileDialogQuota.InitialDirectory = GetProjectDirectory();
                openFileDialogQuota.FileName = strFileQuota;

                if (openFileDialogQuota.ShowDialog() == DialogResult.OK)
                {
                    strFileQuota = openFileDialogQuota.FileName;
                    var pot = new WpfQuota(pdMain, psMain, strFileQuota, EditAllowed);
                    var wih = new System.Windows.Interop.WindowInteropHelper(pot)
                    {
                        Owner = Handle
                    };
                    _ = pot.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        
        /// <summary>
        /// Recreates the sample by starting a data refresh with the SampleRecreate reason. The
        /// refresh itself does the work.
        /// </summary>
        private void CATICreateSample()
        {
            if (HasNoEntries() || NeedsSaving())
            {
                return;
            }
            else if (!CheckValidValue(3062))
            {
                return;
            }

            try
            {
                DataRefresh dr = new DataRefresh();
                dr.RefreshOpen(this, pdMain, DataRefreshReason.SampleRecreate);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Opens the add-sample window as a modal dialog owned by this form.
        /// </summary>
        private void CATIAddSample()
        {
            if (HasNoEntries() || NeedsSaving())
            {
                return;
            }
            else if (!CheckValidValue(3062))
            {
                return;
            }

            try
            {
                var pot = new WpfSampleAdd(this, pdMain);
                var wih = new System.Windows.Interop.WindowInteropHelper(pot)
                {
                    Owner = Handle
                };
                _ = pot.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Reads a sample index file chosen by the user and builds a report from it, asking whether
        /// to include the sample list.
        /// </summary>
        private void CatiSampleReport()
        {
            if (HasNoEntries() || NeedsSaving())
            {
                return;
            }
            
            openFileDialogSampleIndex.InitialDirectory = GetProjectDirectory();
            if (openFileDialogSampleIndex.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string strIndexFile = openFileDialogSampleIndex.FileName;
            if (string.IsNullOrWhiteSpace(strIndexFile))
            {
                return;
            }

            // The index is read twice into the same DataSet and details object. This first pass
            // uses true and fills sid so its Encrypted setting is known before the questions
            // below.
            DataSet dsRef = new DataSet();
            SampleIndexDetails sid = new SampleIndexDetails
            {
                StrFileName = strIndexFile
            };
            if (!HandleSampleIndex.ReadSampleIndex(sid, pdMain.Pdp, dsRef, true))
            {
                return;
            }

            // Yes includes the list, No leaves it out, and Cancel stops with no report.
            DialogResult dr = MessageBox.Show(AllTexts.QUE_Sample_List, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.Cancel)
            {
                return;
            }

            sid.IncludeList = dr == DialogResult.Yes;
            sid.ShowNumbers = true;
            // When a listed sample is encrypted, numbers are hidden unless the password is
            // accepted. The sample strings are prepared before the password is asked.
            if (sid.IncludeList && sid.Encrypted != PreventSampleDataAccess.None)
            {
                sid.ShowNumbers = false;
                HandleSample.CreateSampleStrings(pdMain.Pdp);

                // The password window is reached in a method apart (AskPassword), so this runs where WPF is missing (Mono).
                if (AskPassword(true))
                {
                    sid.ShowNumbers = true;
                }
            }

            // The second read runs with the choices now set in sid, and a failed read ends the
            // method without a report.
            if (!HandleSampleIndex.ReadSampleIndex(sid, pdMain.Pdp, dsRef, false))
            {
                return;
            }

            HandleSampleIndex.CreateSampleIndexReport(psMain, sid, dsRef);
        }

        /// <summary>
        /// Reloads the sample file named in a chosen .qif input file and saves it back as raw data
        /// through a SampleRefresh data refresh.
        /// </summary>
        private void CatiSampleRefresh()
        {
            if (!CheckValidValue(3078))
            {
                return;
            }

            if (!CatiOpenQif(out string strFileQIF, out DetailsQIF dqif))
            {
                return;
            }

            // The sample path comes from the .qif file, and a missing file is reported with an
            // information icon rather than an error icon.
            if (!File.Exists(dqif.StrSample))
            {
                MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + dqif.StrSample, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            EntryLog el = new EntryLog(AllTexts.INF_Log_Load, dqif.StrSample);

            Cursor c = Cursor;
            Cursor = Cursors.WaitCursor;

            DataFileData dfd = null;
            try
            {
                // A read failure is shown in a message box. dfd then stays null and the method
                // stops below.
                CodeReadData.ReadDataFile(false, true, pdMain, dqif.StrSample, true, el, out dfd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            Cursor = c;

            if (dfd == null)
            {
                return;
            }

            // The refresh is opened first and then has its data replaced with the sample just
            // read, forced to raw type. The reason is set on the raw details too, before
            // DataSaveRaw writes back to the same sample path.
            DataRefresh dr = new DataRefresh();
            dr.RefreshOpen(this, pdMain, DataRefreshReason.SampleRefresh);
            dr.dfd = dfd;
            dr.drb = dfd.drb;
            dr.dfd.Idft = InputDataFileType.Raw;
            RawDataDetails rdDetails = dr.drb.RawDataDetails;
            rdDetails.drr = DataRefreshReason.SampleRefresh;
            dr.DataSaveRaw(psMain, rdDetails, dqif.StrSample);
        }
        
        /// <summary>
        /// Gets the current CATI data for a chosen .qif file and either opens it in the export form
        /// or saves it straight to CSV or XLSX.
        /// </summary>
        private void CatiCurrentCopy(bool export)
        {
            if (!CatiOpenQif(out string strFileQIF, out DetailsQIF dqif))
            {
                return;
            }
            if (CodeCatiReports.GetCurrentCati(this, pdMain, dqif, out DataRecordBlock drb))
            {
                // The default output is "<input name> Current data.csv" beside the .qif input
                // file. For input "Job7.qif" it is "Job7 Current data.csv".
                string strDirectory = Path.GetDirectoryName(dqif.StrInputFile);
                string strFileFirst = Path.GetFileNameWithoutExtension(dqif.StrInputFile);
                string strFileFull = Path.Combine(strDirectory, strFileFirst + " Current data.csv");

                // The main, partial, sample and quota files named by the .qif are passed to the
                // CSV chooser along with the proposed name.
                List<string> lstFiles = new List<string>()
                {
                    dqif.StrMain,
                    { dqif.StrPartial },
                    { dqif.StrSample },
                    { dqif.StrQuota }
                };

                if (export)
                {
                    // For export the rows are sorted by the serial column ascending. The table is
                    // replaced by a copy built from the sorted view, and the first three columns
                    // become its primary key.
                    drb.DataTable.DefaultView.Sort = AllTexts.CON_Serial_Show + " ASC";
                    drb.DataTable = drb.DataTable.DefaultView.ToTable();
                    drb.DataTable.PrimaryKey = new DataColumn[] { drb.DataTable.Columns[0], drb.DataTable.Columns[1], drb.DataTable.Columns[2] };

                    DataFileData dfdFile = new DataFileData(strFileFull, DataEditChecks.Zero)
                    {
                        drb = drb,
                        Idft = InputDataFileType.CSV,
                    };

                    // The export form is modeless and owned by this form, and it takes over from
                    // here with the data held as a CSV-type file.
                    FormDataExport form = new FormDataExport(this, pdMain, dfdFile);
                    AddOwnedForm(form);
                    form.Show();
                    return;
                }
                else
                {
                    // The chooser may change strFileFull through ref. A false result or a null sfd
                    // means no save.
                    if (!HandleCSV.ChooseCSV(this, Path.GetDirectoryName(dqif.StrInputFile), InputDataFileType.CSV, lstFiles,
                        ref strFileFull, out SpreadFileDetails sfd))
                    {
                        return;
                    }

                    if (sfd == null)
                    {
                        return;
                    }

                    // can save it ourselves
                    if (sfd.CftSpread == CSVFileType.XLSX)
                    {
                        HandleCSV.DataSaveOpenXML(pdMain.Pdp, drb, DataSelected.All, strFileFull);
                    }
                    else
                    {
                        HandleCSV.DataSaveCSV(this, drb, DataSelected.All, false, sfd);
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds the serial report for a chosen .qif file and saves it as "Serial full list.xlsx"
        /// or, for errors only, "Serial error list.xlsx", then opens it in Excel.
        /// </summary>
        private void CatiSerialList(bool errorsOnly)
        {
            if (!CatiOpenQif(out string strFileQIF, out DetailsQIF dqif))
            {
                return;
            }
            if (CodeCatiReports.GetSerialsCati(this, pdMain, dqif, out DataTable dtReport, out int errors))
            {
                string strDirectory = Path.GetDirectoryName(dqif.StrInputFile);
                string strFileFirst = Path.GetFileNameWithoutExtension(dqif.StrInputFile);

                // After AcceptChanges every row is Unchanged, so Delete in the loop below only
                // marks rows. The Rows collection then stays intact while it is being enumerated.
                dtReport.AcceptChanges();

                string strFileFull;
                if (errorsOnly)
                {
                    // With no errors an errors-only report would be empty, so a message is shown
                    // and no file is written.
                    if (errors == 0)
                    {
                        MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    strFileFull = Path.Combine(strDirectory, strFileFirst + " Serial error list.xlsx");

                    // keep all that have errors
                    foreach (DataRow dr in dtReport.Rows)
                    {
                        string strErrText = GetCell.GetStringFromDR(dr[2]);
                        if (string.IsNullOrWhiteSpace(strErrText))
                        {
                            dr.Delete();
                        }
                    }
                }
                else
                {
                    strFileFull = Path.Combine(strDirectory, strFileFirst + " Serial full list.xlsx");
                    // The full list is still written when errors exist; the count is only reported
                    // first.
                    if (errors > 0)
                    {
                        MessageBox.Show(errors + " " + AllTexts.INF_Serial_Problems, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }

                // This second AcceptChanges removes the rows marked deleted, so only kept rows
                // reach the workbook.
                dtReport.AcceptChanges();
                DataTableOptions dto = new DataTableOptions
                {
                    DefaultColumnWidth = 10
                };
                OpenXMLHandling.CreateExcelDocument(dtReport, strFileFull);
                OpenXMLHandling.ViewFileInExcel(psMain, strFileFull);
            }
        }
        
        /// <summary>
        /// Builds the appointment report for a chosen .qif file and saves it as "&lt;input name&gt;
        /// Appointment list.xlsx" beside the input file, then opens it in Excel.
        /// </summary>
        private void CatiAppointmentList()
        {
            if (!CheckValidValue(3063))
            {
                return;
            }

            if (!CatiOpenQif(out string strFileQIF, out DetailsQIF dqif))
            {
                return;
            }
            if (CodeCatiReports.GetAppointmentsCati(this, pdMain, dqif, out DataTable dtReport))
            {
                string strDirectory = Path.GetDirectoryName(dqif.StrInputFile);
                string strFileFirst = Path.GetFileNameWithoutExtension(dqif.StrInputFile);

                string strFileFull = Path.Combine(strDirectory, strFileFirst + " Appointment list.xlsx");

                dtReport.AcceptChanges();
                DataTableOptions dto = new DataTableOptions
                {
                    DefaultColumnWidth = 10
                };
                OpenXMLHandling.CreateExcelDocument(dtReport, strFileFull);
                OpenXMLHandling.ViewFileInExcel(psMain, strFileFull);
            }
        }
        
        /// <summary>
        /// Reads the current CATI data for a chosen .qif file and reports either every call outcome
        /// or only the latest status per record, each to its own workbook.
        /// </summary>
        private void CatiOutcomeReports(bool allCalls)
        {
            if (!CatiOpenQif(out string strFileQIF, out DetailsQIF dqif))
            {
                return;
            }

            // Both reports are built from the same current-data block, so no report is made when
            // it cannot be read.
            if (!CodeCatiReports.GetCurrentCati(this, pdMain, dqif, out DataRecordBlock drb))
            {
                return;
            }

            DataTable dtReport = null;
            string strFileFull = null;

            string strDirectory = Path.GetDirectoryName(dqif.StrInputFile);
            string strFileFirst = Path.GetFileNameWithoutExtension(dqif.StrInputFile);

            if (allCalls)
            {
                strFileFull = Path.Combine(strDirectory, strFileFirst + " Call outcomes.xlsx");
                if (!CodeCatiReports.GetCallOutcomesCati(this, pdMain, dqif, drb, out dtReport))
                {
                    return;
                }
            }
            else
            {
                strFileFull = Path.Combine(strDirectory, strFileFirst + " Latest outcomes.xlsx");
                if (!CodeCatiReports.GetLatestStatusCati(this, pdMain, dqif, drb, out dtReport))
                {
                    return;
                }
            }

            dtReport.AcceptChanges();
            DataTableOptions dto = new DataTableOptions
            {
                DefaultColumnWidth = 10
            };
            OpenXMLHandling.CreateExcelDocument(dtReport, strFileFull);
            OpenXMLHandling.ViewFileInExcel(psMain, strFileFull);
        }
        
        /// <summary>
        /// Shared entry step for the CATI reports: runs the entry and saving guards, lets the user
        /// pick one existing .qif file, and parses it.
        /// </summary>
        private bool CatiOpenQif(out string strFileQIF, out DetailsQIF dqif)
        {
            // Both outputs are set before any return, so callers always get a defined value even
            // on false.
            strFileQIF = "";
            dqif = null;

            if (HasNoEntries() || NeedsSaving())
            {
                return false;
            }

            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Title = AllTexts.INF_Open_Input,
                    InitialDirectory = GetProjectDirectory(),
                    DefaultExt = "qif",
                    Filter = "Input file|*.qif",
                    Multiselect = false,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    ValidateNames = true,
                    RestoreDirectory = true
                };

                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                strFileQIF = openFileDialog.FileName;
                // True is returned only when a file was chosen and the parser gave a non-null
                // result. A null result returns false without a message.
                dqif = HandleQIF.ReadFileQIF(strFileQIF);

                if (dqif == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the dialog or the parser are shown here, and false is returned,
                // so callers need no handler of their own.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }
        #endregion
    }
}
