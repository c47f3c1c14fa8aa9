/*
 * Exports the open project to SPSS syntax or Triple-S output, either against a data file that
 * already exists or after data is loaded and the project is reshaped to fit it. ExportProject runs
 * the guards. When the current data layout cannot be used, or the caller asks for data, it hands
 * the same request to OpenDataFileGeneral and stops. Otherwise it takes an existing CSV data file
 * and goes straight to ExportWithDataFinal. ExportWithDataContinue works on the data block in
 * dfdGeneral.drb: it reforms the project, saves a new qdf with its data, then writes the syntax or
 * opens the new project. The shared wodfInProgress field is set back to DoNothing, and problems
 * are collected in EntryLog objects shown in modeless FormLog windows.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion :Form
    {
        /// <summary>
        /// Entry point for the export commands. Wodf selects the target and AndData asks for fresh
        /// data first. Each of the four guards ends the export when it fails, and the first failure
        /// stops the rest. On the existing-data path only ExportSPSSnoData and ExportTripleS reach
        /// a save dialog. Other Wodf values with AndData false pass the checks and then end without
        /// writing anything.
        /// </summary>
        private void ExportProject(WhyOpeningDataFile Wodf, bool AndData)
        {
            ExportToType ettExportTo;
            EntryLog edlLog;
            bool blNewData;
            string strDataFile;
            bool blCSV;

            if(!CheckValidValue(BadValue.NoResponseDefinition))
                return;

            if(HasNoEntries())
                return;

            if(NeedsSaving())
                return;

            if(NotFitForData())
                return;

            // Maps the request to the target that SuitableForExport understands; any other Wodf,
            // such as ExportTripleSwithData, stays Nothing.
            ettExportTo = ExportToType.Nothing;

            if(Wodf == WhyOpeningDataFile.ExportSPSSwithData || Wodf == WhyOpeningDataFile.ExportSPSSnoData ||        Wodf == WhyOpeningDataFile.ExportSPSSwithDataReformat)
                ettExportTo = ExportToType.ExportSPSS;

            if(Wodf == WhyOpeningDataFile.ExportTripleS)
                ettExportTo = ExportToType.ExportTripleS;

            #region check project suits the data
            // blNewData becomes true when the project cannot be exported against its current data
            // layout: card format, binary format, or a failed suitability check. The binary check
            // is skipped once the card check has fired, so only one stop message appears.
            blNewData = false;
            if(!AndData)
            {
                if(pdMain.Pdp.CardDataFormat)
                {
                    MessageBox.Show(AllTexts.ERR_Global_Cards,
                        AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                    blNewData = true;
                }
                if(!blNewData && pdMain.Pdp.BinaryDataFormat)
                {
                    MessageBox.Show(AllTexts.ERR_Global_Binary,
                        AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                    blNewData = true;
                }
                if(!blNewData)
                {
                    // SuitableForExport writes its reasons into edlLog. The log window is
                    // modeless, so the user can still read it while answering the question below.
                    edlLog = new EntryLog(AllTexts.INF_Log_Save,pdMain.Pdp.ProjectName);
                    if(!HandleExports.SuitableForExport(edlLog,pdMain.Pdp,ettExportTo))
                    {
                        FormLog fLog;

                        fLog = new FormLog(this,edlLog);
                        AddOwnedForm(fLog);
                        fLog.Show();
                        blNewData = true;
                    }
                }
                // The default button is No, so pressing Enter cancels; any answer but Yes ends the
                // export here.
                if(blNewData && MessageBox.Show(AllTexts.QUE_Export_NewData,
                    AllTexts.INF_Banner_Question,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;
            }
            #endregion
            #region ExportWithData
            // Loading data takes over from here: OpenDataFileGeneral gets the same Wodf, and this
            // method returns without touching wodfInProgress.
            if(blNewData | AndData)
            {
                OpenDataFileGeneral(Wodf);
                return;
            }
            #endregion
            #region Export using existing data
            // Existing-data path: a blank or cancelled choice of data file ends the export.
            strDataFile = GetDataFileName(false);
            if(strDataFile == null || strDataFile.Trim().Length == 0)
                return;

            // The data file must be usable as CSV. An .xlsx file is refused outright. A .csv file
            // is refused if any question uses AnswerType.OutputText, and any other extension
            // passes. For example, Survey.csv with one OutputText question sets blCSV false and
            // shows the format error.
            blCSV = true;
            if(Path.GetExtension(strDataFile).ToLower() == ".xlsx")
                blCSV = false;
            else if(Path.GetExtension(strDataFile).ToLower() == ".csv")
            {
                foreach(Entry eMain in pdMain.Pdp.Entries)
                {
                    if(eMain is QuestionEntry)
                    {
                        QuestionEntry qmMain;

                        qmMain = (QuestionEntry)eMain;
                        if(qmMain.AnswerType == AnswerType.OutputText)
                        {
                            blCSV = false;
                            break;
                        }
                    }
                }
            }
            if(!blCSV)
            {
                MessageBox.Show(AllTexts.ERR_Export_DataFormat + Environment.NewLine +
                    Path.GetFileName(strDataFile),
                    AllTexts.INF_Banner_Selection,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                return;
            }

            // Only the SPSS dialog is pointed at the project directory; saveFileDialogXML keeps
            // whatever directory it already had.
            saveFileDialogSPS.InitialDirectory = GetProjectDirectory();
            if(Wodf == WhyOpeningDataFile.ExportSPSSnoData)
            {
                // The default name swaps the project name's extension, so Survey.qdf becomes
                // Survey.sps; a name without an extension just gains one.
                saveFileDialogSPS.FileName = Path.ChangeExtension(pdMain.Pdp.ProjectName,".sps");
                if(saveFileDialogSPS.ShowDialog() == DialogResult.OK)
                {
                    string strFile;
                    strFile = saveFileDialogSPS.FileName;
                    ExportWithDataFinal(pdMain.Pdp,Wodf,strFile,strDataFile);
                }
            }
            if(Wodf == WhyOpeningDataFile.ExportTripleS)
            {
                saveFileDialogXML.FileName = Path.ChangeExtension(pdMain.Pdp.ProjectName,".xml");
                if(saveFileDialogXML.ShowDialog() == DialogResult.OK)
                {
                    string strFile;
                    strFile = saveFileDialogXML.FileName;
                    ExportWithDataFinal(pdMain.Pdp,Wodf,strFile,strDataFile);
                }
            }
            #endregion

            // Reached only when the existing-data path runs to the end; every earlier return in
            // this method leaves wodfInProgress as it was.
            wodfInProgress = WhyOpeningDataFile.DoNothing;
        }

        /// <summary>
        /// Second half of an export with data, working on the block held in dfdGeneral.drb. It asks
        /// for a new qdf name and derives the data file name from it. It then reforms the project
        /// around the data and saves the qdf and its data. Finally it writes SPSS syntax or
        /// Triple-S output, or opens the new project.
        /// </summary>
        private void ExportWithDataContinue(WhyOpeningDataFile Wodf)
        {
            // Cleared first, so the pending request is dropped even if the user cancels a dialog
            // below.
            wodfInProgress = WhyOpeningDataFile.DoNothing;

            DataRecordBlock drbUse;
            bool blExportToCSV;

            drbUse = dfdGeneral.drb;
            // All three SPSS requests produce CSV data. ExportTripleSwithData also gets a .csv
            // file below, and every other request gets .asc.
            blExportToCSV = (Wodf == WhyOpeningDataFile.ExportSPSSwithDataReformat ||
                Wodf == WhyOpeningDataFile.ExportSPSSwithData || 
                Wodf == WhyOpeningDataFile.ExportSPSSnoData);

            string strQDFfile;
            string strDataFile;

            SaveFileDialog sfdQuest;
            #region choose qdf file name
            try
            {
                sfdQuest = new SaveFileDialog();
                sfdQuest.Title = AllTexts.INF_Save_ExportedQDF;
                sfdQuest.Filter = "Questionnaire definition file|*.qdf";
                sfdQuest.RestoreDirectory = true;
                sfdQuest.InitialDirectory = GetProjectDirectory();
                sfdQuest.DefaultExt = "qdf";
                sfdQuest.FilterIndex = 1;
                // The default name comes from the project file: Survey.qdf gives "Survey
                // Exported.qdf", or "Survey Singles.qdf" for ExportTripleSwithData.
                sfdQuest.FileName = Path.GetFileNameWithoutExtension(pdMain.Pdp.FullPath) + " Exported.qdf";

                if(Wodf == WhyOpeningDataFile.ExportTripleSwithData)
                {
                    sfdQuest.FileName = Path.GetFileNameWithoutExtension(pdMain.Pdp.FullPath) + " Singles"+ ".qdf";
                }
                if(sfdQuest.ShowDialog() != DialogResult.OK)
                    return;

                strQDFfile = sfdQuest.FileName;
                // The data file sits beside the qdf with the same base name, so "Survey
                // Exported.qdf" pairs with "Survey Exported.csv" or "Survey Exported.asc".
                if(blExportToCSV || Wodf == WhyOpeningDataFile.ExportTripleSwithData)
                    strDataFile = Path.ChangeExtension(strQDFfile,".csv");                    
                else
                    strDataFile = Path.ChangeExtension(strQDFfile,".asc");

                // Only the data file is checked here; SaveFileDialog prompts for an existing qdf
                // by default. The default button is No.
                if(File.Exists(strDataFile))
                    if(MessageBox.Show(Path.GetFileName(strDataFile) + " " +AllTexts.QUE_Data_Overwrite,
                        AllTexts.INF_Banner_Question,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;
            }
            catch(Exception errMsg)
            {
                MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }
            #endregion

            // The finally block below restores this cursor, so every exit from the export region
            // resets it, including an exception.
            Cursor cRestore;

            cRestore = Cursor;
            Cursor = Cursors.WaitCursor;

            #region export
            try
            {
                ExportToType ettExportTo;
                EntryLog edlLog;
                ProjectDetailsPortable pdpUse;
                ProjectDetailsPortable pdpMulti;
                DataRecordBlock drbMulti;

                // Same mapping as in ExportProject, extended with ExportJustSingles for
                // ExportTripleSwithData.
                ettExportTo = ExportToType.Nothing;
                if(blExportToCSV)
                    ettExportTo = ExportToType.ExportSPSS;
                else if(Wodf == WhyOpeningDataFile.ExportTripleS)
                    ettExportTo = ExportToType.ExportTripleS;
                else if(Wodf == WhyOpeningDataFile.ExportTripleSwithData)
                    ettExportTo = ExportToType.ExportJustSingles;                    

                // Responses in the data block are counted afresh when NoExportEmpty is set or CSV
                // is being written; otherwise the block is used as it stands.
                if(pdMain.Pdp.NoExportEmpty | blExportToCSV)
                    drbUse.CountDataResponses(DataCountType.CountDataResponses);

                edlLog = new EntryLog(AllTexts.INF_Log_Save,strQDFfile);
                // The reform runs in order. ReformProject builds the export project, and
                // SetDataMaxSizes sizes its items from the data. ReformProjectMultis then yields
                // the final project pdpMulti with its matching block drbMulti. All three share
                // edlLog, which is shown before the null check, so the reasons for a failed reform
                // stay visible.
                pdpUse = HandleExports.ReformProject(edlLog,strQDFfile,pdMain.Pdp,Wodf,drbUse,ettExportTo);
                HandleExports.SetDataMaxSizes(edlLog,pdpUse,drbUse);
                HandleExports.ReformProjectMultis(edlLog,strQDFfile,pdpUse,Wodf,drbUse,out pdpMulti,out drbMulti);
                if(edlLog.HasContents)
                {
                    FormLog fLogReform;

                    fLogReform = new FormLog(this,edlLog);
                    AddOwnedForm(fLogReform);
                    fLogReform.Show();
                }

                // A null project means the reform failed; nothing is saved.
                if(pdpUse == null)
                {
                    Cursor = cRestore;
                    return;
                }
                #region pdpMulti
                bool blResult;

                edlLog = new EntryLog(AllTexts.INF_Log_Save,strQDFfile);
                // Allocation runs from position 0 under the Remove treatment. The treatment is
                // then set to ForceDataChange, so that is the one in force when SaveAnotherQDF
                // writes the project.
                pdpMulti.DataLocationTreatment = DataLocationTreatments.Remove;
                pdpMulti.DataLocationsAllocate(0);
                pdpMulti.DataLocationTreatment = DataLocationTreatments.ForceDataChange;
                pdpMulti.DataFullPath = strDataFile;

                // The qdf is written first; if that fails, no data or syntax file is produced.
                blResult = SaveAnotherQDF(strQDFfile,pdpMulti,0,edlLog);
                if(edlLog.HasContents)
                {
                    FormLog fLogSave;

                    fLogSave = new FormLog(this,edlLog);
                    AddOwnedForm(fLogSave);
                    fLogSave.Show();
                }

                if(!blResult)
                {
                    Cursor = cRestore;
                    return;
                }

                #endregion
                #region ExportSPSS
                if(blExportToCSV)
                {
                    // CSV export: the rows come from drbMulti, and the syntax file takes the qdf
                    // name with .sps, for example "Survey Exported.sps".
                    HandleCSV.DataSaveToCSV(this,pdMain,drbMulti,true,strDataFile);

                    string strSyntax;
 
                    strSyntax = Path.ChangeExtension(strQDFfile,".sps");
                    ExportWithDataFinal(pdpMulti,Wodf,strSyntax,strDataFile);

                    Cursor = cRestore;
                    return;
                }
                #endregion
                #region ExportTripleSwithData
                if(Wodf == WhyOpeningDataFile.ExportTripleSwithData)
                {
                    // Singles export: after the CSV is written, the new qdf is opened as the
                    // current project and no syntax file is made.
                    HandleCSV.DataSaveToCSV(this,pdMain,drbMulti,true,strDataFile);
                    OpenAnotherProject(strQDFfile,false);
                    Cursor = cRestore;
                    return;
                }
                #endregion
                #region save data if necessary
                {
                    // Remaining requests write the data in raw form to the .asc file. The history
                    // line and the rows are written only when RawDataOpenWrite succeeds; its log
                    // is shown either way.
                    RawDataDetails rddUse;
                    DataLog dlLog;
                    RawDataTypes rdtUse;

                    rddUse = new RawDataDetails(pdpMulti);
                    dlLog = new DataLog(AllTexts.INF_Log_Save,strDataFile,10000);
                    if(rddUse.RawDataOpenWrite(strDataFile,dlLog,true,out rdtUse))
                    {
                        HistoryFileLine hflAdd;

                        hflAdd = new HistoryFileLine(strDataFile,AllTexts.CON_Data_Save);
                        hflAdd.HistoryFileAdd();
                        OutputRaw.OutputRawData(drbMulti.DataTable,drbMulti.ColumnsInData,DataSelected.AllData,rddUse,dlLog);
                        rddUse.Dispose();
                    }
                    if(dlLog.HasContents)
                    {
                        FormDataLog fDataLog;

                        fDataLog = new FormDataLog(this,dlLog);
                        AddOwnedForm(fDataLog);
                        fDataLog.Show();
                    }

                }
                #endregion

                if(Wodf == WhyOpeningDataFile.ExportTripleSwithData)
                {
                    OpenAnotherProject(strQDFfile,false);
                    Cursor = cRestore;
                    return;
                }

                string strFull;
                strFull = null;

                // For ExportTripleS the output file takes the qdf name with .xml, for example
                // "Survey Exported.xml".
                if(Wodf == WhyOpeningDataFile.ExportTripleS)
                    strFull = Path.ChangeExtension(strQDFfile,".xml");
                else if(blExportToCSV)
                    strFull = Path.ChangeExtension(strQDFfile,".sps");

                ExportWithDataFinal(pdpMulti,Wodf,strFull,strDataFile);

            }
            catch(Exception errMsg)
            {
                MessageBox.Show(errMsg.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor = cRestore;
            }
            #endregion
        }

        /// <summary>
        /// Writes the definition file for an export that refers to StrData. The data file's
        /// encoding is detected first and passed to the SPSS writer. The writer also gets whether
        /// the data is CSV, judged by a case-insensitive .csv ending. ExportTripleS goes to the
        /// Triple-S writer instead. Failures are added to the log rather than shown, and the log
        /// window appears only when it has entries.
        /// </summary>
        private void ExportWithDataFinal(ProjectDetailsPortable PdpUse, WhyOpeningDataFile Wodf,string StrSyntax,string StrData)
        {
            EntryLog edlLog;
            Encoding encFormat;
            string strEncodingType;
            InputDataFileEncoding eEncoding;
            int intStartSize;
            bool blCSV;

            edlLog = new EntryLog(AllTexts.INF_Log_Save,StrSyntax);
            
            try
            {
                blCSV = (StrData.ToUpper().EndsWith(".CSV"));
                bool blExportToSPSSTripleS;
                blExportToSPSSTripleS = (Wodf == WhyOpeningDataFile.ExportSPSSnoData
                    || Wodf == WhyOpeningDataFile.ExportSPSSwithData
                    || Wodf == WhyOpeningDataFile.ExportSPSSwithDataReformat);
                // Only encFormat is used afterwards; the other values returned through out are
                // discarded.
                encFormat = CheckEncoding.GetFileEncoding(StrData,out intStartSize, out strEncodingType, out eEncoding);

                if(blExportToSPSSTripleS)
                    HandleExports.SaveToSPSSFile(edlLog,StrSyntax,StrData,PdpUse, Wodf,encFormat,blCSV);

                if(Wodf == WhyOpeningDataFile.ExportTripleS)
                    TripleSDo.SaveToTripleS12File(edlLog,StrSyntax,PdpUse);

                // The two confirmations name the written file and the data file it refers to; both
                // are skipped if a writer throws.
                MessageBox.Show(AllTexts.INF_File_Saved + StrSyntax,
                    AllTexts.INF_Banner_Completed,
                    MessageBoxButtons.OK,MessageBoxIcon.Information);
                MessageBox.Show(AllTexts.INF_File_DataReferred + StrData,
                    AllTexts.INF_Banner_Completed,
                    MessageBoxButtons.OK,MessageBoxIcon.Information);
            }
            catch(Exception errMsg)
            {
                edlLog.AddFault(StrSyntax,AllTexts.ERR_Save_Fail,errMsg);
            }

            if(edlLog.HasContents)
            {
                FormLog fLog;

                fLog = new FormLog(this,edlLog);
                AddOwnedForm(fLog);
                fLog.Show();
            }
        }

        /// <summary>
        /// Rebuilds the definitions of PdpUse. AddAllToDict runs before CheckBuildDefsAll. A thrown
        /// exception is recorded as a fault in the load log named after strFullName, and the log is
        /// shown only when it has entries.
        /// </summary>
        private void RebuildDefinitions(ProjectDetailsPortable PdpUse,string strFullName)
        {
            EntryLog edlLog;

            PdpUse.Entries.AddAllToDict();
            edlLog = new EntryLog(AllTexts.INF_Log_Load,strFullName);
            try
            {
                CheckDefinitionsClass.CheckBuildDefsAll(edlLog,PdpUse);
            }
            catch(Exception errMsg)
            {
                edlLog.AddFault(strFullName,AllTexts.ERR_Check_Fail,errMsg);
            }
            if(edlLog.HasContents)
            {
                FormLog fLog;

                fLog = new FormLog(this,edlLog);
                AddOwnedForm(fLog);
                fLog.Show();
            }
        }

     }
}
