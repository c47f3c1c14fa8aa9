/*
 * Menu handlers on the Companion form for data work: converting, combining, refreshing, checking,
 * viewing, merging, weighting and exporting data, building text variables, combinations and
 * copying data into another project. Most handlers run a chain of guards (HasNoEntries,
 * NeedsSaving, NotFitForData, and sometimes CheckValidValue with a number) and then open a form or
 * dialog, showing any exception's message in an error box. Four operations only validate and then
 * call OpenDataFileGeneral with a WhyOpeningDataFile reason. The Continue methods set
 * wodfInProgress back to ReadFile and work on the data block in dfdGeneral.drb. The
 * text-to-variables pair shares pdMain.Pdp.EntryListInfoSelected: the first phase checks the
 * selection, and the second reads it again before clearing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.CL;
using System.Windows;
using System.Data;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion : Form
    {
        /// <summary>
        /// Hands the project to DataRefresh with the ConvertingToFileFormat reason; the guards must
        /// all pass first.
        /// </summary>
        private void InputFileConvert()
        {
            // Each guard returns true when the operation must stop, so the first one that fails
            // ends the method and the later ones are not called.
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;

            try
            {
                DataRefresh DRef = new DataRefresh();
                DRef.RefreshOpen(this, pdMain, DataRefreshReason.ConvertingToFileFormat);
            }
            catch (Exception error)
            {
                // Errors raised while opening the refresh are reported by message text only, and
                // the method returns.
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void InputFileCombine()
        {
            // This needs CheckValidValue(3058) to pass before the common guards run.
            if (!CheckValidValue(3058)) return;
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;

            try
            {
                FormInputCombine finput = new FormInputCombine(this, pdMain);
                // Registering finput as owned by this form keeps it tied to the main window;
                // ShowDialog then blocks until the combine dialog closes.
                AddOwnedForm(finput);
                finput.ShowDialog();
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// First phase of turning text answers into variables. It finds each selected QuestionEntry
        /// whose AnswerType is QuestionText and looks for an entry named "V" plus the question name
        /// (question Q5 gives VQ5). It stops with an error if any such entry exists but is not a
        /// VariableEntry, or is a variable without HasResponseFromList. It asks before extending
        /// existing list variables, and otherwise opens the data file with the TextToVariables
        /// reason.
        /// </summary>
        private void DataTextToVariables()
        {
            if (HasNoEntries()) return;
            if (NotFitForData()) return;

            // SetSelectedList(true) returning 0 means nothing is selected to work on.
            if (SetSelectedList(true) == 0) return;

            try
            {
                // This counts every selected text question, whether or not a variable already
                // exists for it.
                int notNumberCount = 0;
                string hasResponseFromList = "";
                string notResponseFromList = "";
                foreach (EntryListInfo item in pdMain.Pdp.EntryListInfoSelected)
                {
                    QuestionEntry QE = item.EntryGet as QuestionEntry;
                    if (QE == null) continue;
                    if (QE.AnswerType != AnswerType.QuestionText) continue;
                    notNumberCount++;
                    string VariableName = "V" + QE.Name;
                    Entry EVariableExisting = pdMain.Pdp.FindEntry(VariableName);
                    // A missing variable is accepted here; the second phase creates it.
                    if (EVariableExisting == null) continue;
                    {
                        VariableEntry VE = EVariableExisting as VariableEntry;
                        if (VE != null)
                        {
                            if (VE.HasResponseFromList)
                                hasResponseFromList = hasResponseFromList + VariableName + " ";
                            else
                                notResponseFromList = notResponseFromList + VariableName + " ";
                        }
                        else
                            notResponseFromList = notResponseFromList + VariableName + " ";
                    }
                }
                // The error shows when the selection holds no QuestionText questions at all.
                if (notNumberCount == 0)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Each name is added with a trailing space, so a length above 1 means at least one
                // entry was collected. One conflicting entry blocks the whole run, and the message
                // lists every conflicting name.
                if (notResponseFromList.Length > 1)
                {
                    System.Windows.Forms.MessageBox.Show(notResponseFromList + Environment.NewLine + AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (hasResponseFromList.Length > 1)
                {
                    // Any answer other than Yes leaves existing list variables untouched and ends
                    // the operation.
                    if (System.Windows.Forms.MessageBox.Show(hasResponseFromList + Environment.NewLine + AllTexts.QUE_Variables_AddTo, AllTexts.INF_Banner_Question,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes) return;
                }
                // The data file is opened with the TextToVariables reason.
                OpenDataFileGeneral(WhyOpeningDataFile.TextToVariables);
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Second phase. It rebuilds the list of selected text-question names, counts responses in
        /// the data block, and then walks the data project's entries. For each matching question
        /// that has data columns, a dracArray slot, a positive AnyValidValue and TextValues, it
        /// creates or extends the "V" variable so that it has one response per distinct text value.
        /// </summary>
        private void DataTextToVariablesContinue()
        {
            // Resetting the reason means the state no longer names TextToVariables once this phase
            // has started.
            wodfInProgress = WhyOpeningDataFile.ReadFile;
            DataRecordBlock DRB = dfdGeneral.drb;

            int notNumberCount = 0;
            // The names are captured before the selection is cleared below, because the selection
            // is then reused to mark the variables that were changed.
            List<string> questionNames = new List<string>(); 
            foreach (EntryListInfo item in pdMain.Pdp.EntryListInfoSelected)
            {
                QuestionEntry QE = item.EntryGet as QuestionEntry;
                if (QE == null) continue;
                if (QE.AnswerType != AnswerType.QuestionText) continue;
                questionNames.Add(QE.Name);
                notNumberCount++;
            }

            // The selection is checked again here because it is read afresh in this phase.
            if (notNumberCount == 0)
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                listViewEntries.SelectedItems.Clear();
                pdMain.Pdp.EntryListInfoSelected.Clear();
                // Responses are counted with VariablesOrQuestions before the loop reads dracArray,
                // AnyValidValue and TextValues.
                DRB.CountDataResponses(DataCountType.VariablesOrQuestions);
                int added = 0;
                int updated = 0;
                // This log collects anything CheckBuildFilter reports for each new response.
                EntryLog elog = new EntryLog(AllTexts.INF_Log_Update, pdMain.Pdp.FullPath);
                // blockBase0 indexes DRB.PdpForData.Entries, DRB.ColumnsInData and DRB.dracArray
                // in parallel, so these must stay the same length and order.
                for (int blockBase0 = 0; blockBase0 < DRB.PdpForData.Entries.Count; blockBase0++)
                {
                    Entry EQ = DRB.PdpForData.Entries[blockBase0];
                    if (questionNames.Contains(EQ.Name) == false) continue;
                    // Questions with zero or negative columns in the data are skipped.
                    if (DRB.ColumnsInData[blockBase0] <= 0) continue;
                    QuestionEntry QE = EQ as QuestionEntry;
                    if (QE == null) continue;
                    if (QE.AnswerType != AnswerType.QuestionText) continue;
                    if (DRB.dracArray[blockBase0] == null) continue;
                    var anyValidValue = DRB.dracArray[blockBase0].AnyValidValue;
                    if (anyValidValue <= 0) continue;
                    if (DRB.dracArray[blockBase0].TextValues == null) continue;
                    // The distinct texts are copied into a new list and sorted, so responses are
                    // added in the sort order of DataRecordAnswerText, and removing matches below
                    // leaves the block's own collection as it was.
                    var ResponsesToAdd = new List<DataRecordAnswerText>(DRB.dracArray[blockBase0].TextValues.Values);
                    ResponsesToAdd.Sort();
                    string VariableName = "V" + QE.Name;
                    Entry EVariableExisting = pdMain.Pdp.FindEntry(VariableName);
                    VariableEntry VE;
                    // A new variable copies the question's text, is marked VariableText with
                    // IgnoreCase, and takes a clone of the question's filters. EntryFindEntryBase1
                    // gives the question's 1-based position, and using that value as a 0-based
                    // insert index places the variable just after the question. For example,
                    // question at position 4 → insert at index 4 → the variable is at position 5,
                    // which is zeroBase + 1.
                    if (EVariableExisting == null)
                    {
                        VE = new VariableEntry();
                        VE.Name = VariableName;
                        VE.Text = QE.Text;
                        VE.AnswerType = AnswerType.VariableText;
                        VE.ResponseListMake();
                        VE.IgnoreCase = true;
                        if (QE.FiltersApplied != null) VE.FiltersApplied = QE.FiltersApplied.Clone();
                        int zeroBase = pdMain.Pdp.EntryFindEntryBase1(QE.Name);
                        pdMain.Pdp.Entries.Insert(zeroBase, VE);
                        // The new variable is selected and highlighted by its 1-based position.
                        pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(zeroBase + 1, VE);
                        SetHighlightedInEntryList(zeroBase + 1, true, true);
                        added++;
                    }
                    else
                    {
                        // The first phase stopped on any same-named entry that was not a
                        // VariableEntry, which is what this cast relies on.
                        VE = (VariableEntry)EVariableExisting;
                        // leave out texts that already have a response
                        foreach (VariableResponse resItem in VE.ResponseList.Cast<VariableResponse>())
                        {
                            // Only responses with exactly one test, a non-negative
                            // DefTestCharacter, are matched. For each one, the first new text
                            // equal to its TestString, ignoring case, is dropped.
                            if (resItem.dtc.Count != 1) continue;
                            DefTestCharacter DTC = resItem.dtc[0] as DefTestCharacter;
                            if (DTC == null) continue;
                            DataRecordAnswerText found = null;
                            foreach(DataRecordAnswerText item in ResponsesToAdd)
                            {
                                if (string.Compare(item.StrFirst, DTC.TestString, true) == 0 && DTC.TestIsNegative == false)
                                    {
                                        found = item;
                                        break;
                                    }
                            }
                            if (found != null)
                                ResponsesToAdd.Remove(found);
                        }
                        // The variable counts as updated only when some texts are still new after
                        // matching.
                        if (ResponsesToAdd.Count > 0)
                        {
                            // Here the returned value is used directly as a 1-based position, and
                            // 0 or below means the variable was not found, so it is not selected
                            // or highlighted.
                            int zeroBase = pdMain.Pdp.EntryFindEntryBase1(VE);
                            if (zeroBase > 0)
                            {
                                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(zeroBase, VE);
                                SetHighlightedInEntryList(zeroBase, true, true);
                            }
                            updated++;
                        }
                    }
                    // Each remaining text becomes a response whose label is the text and whose
                    // single test is a positive character test on the question name for that text.
                    // ReplaceSyntax runs before CheckBuildFilter logs into elog.
                    foreach (DataRecordAnswerText item in ResponsesToAdd)
                    {
                        VariableResponse VR = new VariableResponse();
                        VR.Text = item.StrFirst;
                        VR.dtc = new DefTestCollection();
                        DefTestCharacter CETS = new DefTestCharacter(EQ.Name, false, item.StrFirst);
                        VR.dtc.Add(CETS);
                        VR.dtc.ReplaceSyntax();
                        CheckFilterClass.CheckBuildFilter(elog, pdMain.Pdp, VR.dtc);
                        VE.ResponseList.Add(VR);
                    }
                    // Response numbers are reallocated for every processed variable, even when no
                    // texts were added to it.
                    VE.AllocateResponseNumbers();
                }
                // When nothing was added or updated, the project is not marked changed.
                if (added == 0 && updated == 0)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                SelectedHasChanged(false);
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                // Additions and updates are reported in separate boxes, each with its count.
                if (added > 0)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.INF_Variables_Added + " = " + added.ToString(), AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                if (updated > 0)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.INF_Variables_Updated + " = " + updated.ToString(), AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// This opens the data file with the MultiCombinations reason; unlike most handlers it has
        /// no NeedsSaving guard.
        /// </summary>
        private void MultiCombinations()
        {
            if (HasNoEntries()) return;
            if (NotFitForData()) return;

            try
            {
                OpenDataFileGeneral(WhyOpeningDataFile.MultiCombinations);
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            return;
        }

        /// <summary>
        /// Clears the entry selection, then shows the WPF combinations dialog modally over the data
        /// block just read.
        /// </summary>
        private void MultiCombinationsContinue()
        {
            wodfInProgress = WhyOpeningDataFile.ReadFile;
            DataRecordBlock DRB = dfdGeneral.drb;

            listViewEntries.SelectedItems.Clear();
            // The null-conditional call tolerates a missing selection list; the other handlers
            // call Clear directly.
            pdMain.Pdp.EntryListInfoSelected?.Clear();

            var wpf = new WpfCombinations(this, psMain, pdMain, DRB);
            // WindowInteropHelper sets the WinForms handle as the WPF window's owner, so the
            // dialog stays tied to this form.
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(wpf) { Owner = this.Handle };
            wpf.ShowDialog();
            return;
        }

        /// <summary>
        /// The guards run inside the try, so exceptions they raise are reported as well.
        /// </summary>
        private void ConvertFixed()
        {
            try
            {
                if (HasNoEntries()) return;
                if (NeedsSaving()) return;
                if (NotFitForData()) return;
                // Switching the project to Fixed data location marks it changed. The second
                // NeedsSaving call then runs against that change, and the conversion dialog opens
                // only if that check passes.
                if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Fixed)
                {
                    pdMain.Pdp.DataLocationTreatment = DataLocationTreatments.Fixed;
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                }
                if (NeedsSaving()) return;
                var wpf = new WpfDataConvert(this, pdMain, psMain);
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(wpf) { Owner = this.Handle };
                wpf.ShowDialog();
                return;
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// This is the same path as InputFileConvert but with the Refresh reason.
        /// </summary>
        private void DataRefreshData()
        {
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;

            try
            {
                DataRefresh DRef = new DataRefresh();
                DRef.RefreshOpen(this, pdMain, DataRefreshReason.Refresh);
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void DataCheckData()
        {
            // Checking data needs CheckValidValue(3021).
            if (!CheckValidValue(3021))
                return;
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;

            try
            {
                FormCheckData FRichBoxData = new FormCheckData(this, pdMain);
                this.AddOwnedForm(FRichBoxData);
                // The check form is shown without blocking, and FileToCheckOpen is called only
                // after it is visible.
                FRichBoxData.Show();
                FRichBoxData.FileToCheckOpen();
                return;
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Viewing always needs CheckValidValue(3022), and allowing updates additionally needs
        /// 3024. The edit checks come from the project's RejectUnallocated setting, and the input
        /// options use DataInputType.Quantum with the updateAllowed flag. The view form is shown
        /// without blocking before FileToReadOpenDV(null) is called.
        /// </summary>
        private void DataViewData(bool updateAllowed, bool selectedOnly)
        {
            if (!CheckValidValue(3022))
                return;
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;
            if (updateAllowed) if (!CheckValidValue(3024))
                    return;

            try
            {
                DataEditChecks DE = DataGeneral.DataEditChecksNormal(pdMain.Pdp.RejectUnallocated);
                InputWindowOptions IWO = new InputWindowOptions(new InputFileOptions(DataInputType.Quantum), updateAllowed);
                FormDataView FDV = new FormDataView(this, pdMain, IWO, null, false, DE, selectedOnly, false);
                this.AddOwnedForm(FDV);
                FDV.Show();
                FDV.FileToReadOpenDV(null);
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void DataMergeData()
        {
            // Merging is gated by 3024, the same value that DataViewData checks when updates are
            // allowed.
            if (!CheckValidValue(3024))
                return;
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;

            try
            {
                FormDataMerge FDM = new FormDataMerge(this, pdMain);
                this.AddOwnedForm(FDM);
                FDM.Show();
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void DataWeight()
        {
            if (!CheckValidValue(3044)) return;
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;
            // Weighting also stops when RemindSortedOK(false) returns false.
            if (!RemindSortedOK(false))
                return;

            try
            {
                FormWeighting FRW = new FormWeighting(this, pdMain);
                this.AddOwnedForm(FRW);
                FRW.Show();
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// There is no try block here, so an exception from OpenDataFileGeneral is not caught in
        /// this method.
        /// </summary>
        private void DataToAnother()
        {
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;

            OpenDataFileGeneral(WhyOpeningDataFile.DataToAnother);
        }

        /// <summary>
        /// Copies the data just read into another project's layout. The user picks the target
        /// project, which is added to the recent list and loaded into a new ProjectDistinct. The
        /// save dialog is chosen by the target's BinaryDataFormat. Writing a file with the same
        /// name as the current data is refused, comparing without regard to case. Afterwards the
        /// user may open the target project.
        /// </summary>
        private void DataToAnotherContinue()
        {
            wodfInProgress = WhyOpeningDataFile.ReadFile;
            openFileDialogProject.InitialDirectory = GetProjectDirectory();
            if (openFileDialogProject.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            string ProjectName = openFileDialogProject.FileName;
            RecentList.AddToRecentList(psMain, ProjectName);
            // Load project file
            ProjectDistinct PDCurrent = new ProjectDistinct(System.Environment.UserName);
            // When loading fails, the method ends without a further message from here.
            if (LoadQDF(false, ProjectName, false, PDCurrent, false) == false)
            {
                return; // failed to load project
            }
            string SaveFile;
            if (PDCurrent.Pdp.BinaryDataFormat)
            {
                saveFileDialogDataBinary.InitialDirectory = PDCurrent.Pdp.ProjectDirectory;
                if (saveFileDialogDataBinary.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                SaveFile = saveFileDialogDataBinary.FileName;
            }
            else
            {
                saveFileDialogData.FilterIndex = 4; // tab sep
                saveFileDialogData.InitialDirectory = PDCurrent.Pdp.ProjectDirectory;
                if (saveFileDialogData.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                SaveFile = saveFileDialogData.FileName;
            }

            if (string.IsNullOrWhiteSpace(SaveFile)) return;

            if (string.Compare(SaveFile, dfdGeneral.drb.DataName, true) == 0)
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_SaveSame, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var PDToUse = PDCurrent.Pdp;

            DataReadFileSubType tFileSubType;
            // The output type comes from the save file's name; only QDataText, ReflectDataText and
            // ReflectBinary are written.
            var fileType = DataGeneral.GetFileTypeFromName(SaveFile, out tFileSubType);
            if (fileType == InputDataFileType.QDataText || fileType == InputDataFileType.ReflectDataText || fileType == InputDataFileType.ReflectBinary)
            {
                long written = 0;
                var DataLogSave = new DataLog(AllTexts.INF_Log_Save, SaveFile);
                try
                {
                    RawDataDetails writeRawData = new RawDataDetails(PDToUse);
                    // The current column map is copied so it can be put back after writing.
                    int[] ColumnsInDataStore = (int[])dfdGeneral.drb.ColumnsInData.Clone();
                    DataRecordBlock DRBPassedForSave = new DataRecordBlock(PDToUse);
                    DRBPassedForSave.MakeDataSet();
                    // For each target entry with ColumnsInData of 0 or more in a fresh block, the
                    // column is reset to -1 and then taken from the current project's entry of the
                    // same name. For example, if the target's entry 2 is Q7 and Q7 is at 1-based
                    // position 5 in this project, it gets current[4]; names not found stay -1.
                    for (int baseZero = 0; baseZero < PDToUse.Entries.Count; baseZero++)
                    {
                        if (DRBPassedForSave.ColumnsInData[baseZero] >= 0)
                        {
                            DRBPassedForSave.ColumnsInData[baseZero] = -1;
                            string FindName = PDToUse.Entries[baseZero].Name;
                            int BaIndex = pdMain.Pdp.Entries.EntryFindEntryBase1(FindName, 0);
                            if (BaIndex > 0)
                            {
                                DRBPassedForSave.ColumnsInData[baseZero] = dfdGeneral.drb.ColumnsInData[BaIndex - 1];
                            }
                        }
                    }
                    // The remapped array is installed on the current block so that
                    // OutputRawDataPlus writes the records in the target layout.
                    dfdGeneral.drb.ColumnsInData = DRBPassedForSave.ColumnsInData;
                    RawDataTypes ReturnType;
                    // Only when the file opens for writing are a history line added, all records
                    // written and the writer disposed; otherwise written stays 0.
                    if (writeRawData.RawDataOpenWrite(SaveFile, DataLogSave, PDToUse.DoUnicode, out ReturnType) == true)
                    {
                        HistoryFileLine HFL = new HistoryFileLine(SaveFile, AllTexts.CON_Data_Save);
                        HFL.HistoryFileAdd();
                        written = RawDataTools.OutputRawDataPlus(psMain, dfdGeneral.drb,
                            DataSelected.AllRecords, null, writeRawData, DataLogSave);
                        writeRawData.Dispose();
                    }
                    // A clone of the saved copy is put back so the current block keeps its own
                    // layout.
                    dfdGeneral.drb.ColumnsInData = (int[])ColumnsInDataStore.Clone();
                }
                catch (Exception error)
                {
                    System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The log window appears only if something was logged, and the record count is
                // shown even after an error.
                if (DataLogSave.HasContents == true)
                {
                    FormDataLog FRB = new FormDataLog(this, DataLogSave);
                    this.AddOwnedForm(FRB);
                    FRB.Show();
                }
                System.Windows.Forms.MessageBox.Show(written.ToString() +
                        AllTexts.INF_File_RecordsWritten +
                        SaveFile, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (fileType == InputDataFileType.XML)
            {
                // XML and Csv targets end here with a not-implemented message; any other type goes
                // straight on to the open-project question without writing.
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Not_Implemented, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (fileType == InputDataFileType.Csv)
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Not_Implemented, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Answering No keeps the current project open.
            if (System.Windows.Forms.MessageBox.Show(ProjectName + " " + AllTexts.QUE_Project_Open, AllTexts.INF_Banner_Question,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No) return;
            OpenAnotherProject(ProjectName, false);
        }

        private void DataExportOnly()
        {
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;

            try
            {
                // Reflect projects first read data only through ReadClassicIDF, under a wait
                // cursor that is restored on both outcomes. A false result ends quietly, and
                // non-Reflect projects pass null data to the export form.
                if (pdMain.Pdp.ProjectIsReflect)
                {
                    Cursor saveCursor = Cursor;
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    DataFileData ReflectDataOnly;
                    if (ReadClassicIDF.GetDataOnlyFromIDF(pdMain.Pdp, pdMain.Pdp.FullPath, out ReflectDataOnly) == false)
                    {
                        Cursor = saveCursor;
                        return;
                    }
                    Cursor = saveCursor;
                    FormDataExport FDE = new FormDataExport(this, pdMain, ReflectDataOnly);
                    this.AddOwnedForm(FDE);
                    FDE.Show();
                    return;
                }
                else
                {
                    FormDataExport FDE = new FormDataExport(this, pdMain, null);
                    this.AddOwnedForm(FDE);
                    FDE.Show();
                }
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            return;
        }

        /// <summary>
        /// Exporting a code file needs at least one selected entry whose HasResponseAsText is true;
        /// it then opens the data file with the DataExportOf reason.
        /// </summary>
        private void DataExportCodeFile()
        {
            if (HasNoEntries()) return;
            if (NeedsSaving()) return;
            if (NotFitForData()) return;
            if (SetSelectedList(true) == 0) return;
            try
            {
                int count = 0;
                foreach (EntryListInfo item in pdMain.Pdp.EntryListInfoSelected)
                {
                    {
                        if (item.EntryGet.HasResponseAsText)
                        {
                            count++;
                        }
                    }
                }
                if (count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                OpenDataFileGeneral(WhyOpeningDataFile.DataExportOf);
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
    }
}
