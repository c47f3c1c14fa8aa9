/*
 * Combines records from several loaded data files into one new data file, keeping only the records
 * that pass a filter the user builds. Each Add opens FormDataOpen with a fresh scratch list, and
 * its finish handler moves the chosen entry's index in mainClass.dfdc into dfdlPrepare and the
 * list view. Filter edits restart a 200 ms timer whose tick recounts the passing records, while
 * the doingPrepare flag makes buttons and ticks back off during a count or combine. Use now and
 * Save as both run CombineIntoOneFile, which leaves the new entry's index in the caller's list;
 * Save as also writes it to a raw file. Closing the form releases the source files.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Represents a form to prepare data by combining multiple data files with filtering.
    /// </summary>
    public partial class FormDataPrepare : Form
    {
        /// <summary>
        /// Gives access to mainClass.dfdc, the shared collection whose integer indexes every list
        /// in this form stores instead of DataFileData objects.
        /// </summary>
        readonly Companion mainClass;
        readonly ProjectDistinct pdMain;
        /// <summary>
        /// The caller's list, which CombineIntoOneFile empties and then fills with the single index
        /// of the combined entry, so the caller finds the result here.
        /// </summary>
        readonly DataFileDataList dfdl;
        /// <summary>
        /// Holds the filter definition (euib.Dtc) that the filter control edits and that
        /// CountSelected and CombineIntoOneFile read.
        /// </summary>
        private FormEntryUpdate.EntryUpdateInfo eui;
        private DataFileData dfdPrepare;
        /// <summary>
        /// Scratch list handed to FormDataOpen on each Add; only its first index is read
        /// afterwards.
        /// </summary>
        private DataFileDataList dfdlAdd;
        /// <summary>
        /// Indexes of every added source file, in the order added; counts, filtering, combining and
        /// release all walk this list.
        /// </summary>
        private DataFileDataList dfdlPrepare;
        /// <summary>
        /// Busy flag, true while records are counted or combined; the buttons ignore clicks and the
        /// timer reschedules while it is set.
        /// </summary>
        private bool doingPrepare;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormDataPrepare"/> class.
        /// </summary>
        /// <param name="mainClassIn">The main application class.</param>
        /// <param name="pdMainIn">The main project distinct.</param>
        /// <param name="dfdlIn">The data file data list.</param>
        public FormDataPrepare(Companion mainClassIn, ProjectDistinct pdMainIn, DataFileDataList dfdlIn)
        {
            this.InitializeComponent();
            this.mainClass = mainClassIn;

            this.pdMain = pdMainIn;
            this.dfdl = dfdlIn;

            // The font comes from the project settings rather than the designer, so the form
            // matches the rest of the application.
            this.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
            // From here on the field refers to the main class's help provider rather than the one
            // the designer created.
            this.helpProviderCompanion = this.mainClass.helpProviderCompanion;
        }

        #region Handle Changes Anywhere Else

        private void FormDataPrepare_Load(object sender, EventArgs e)
        {
            // Starts each showing with no source files.
            this.dfdlPrepare = new DataFileDataList();

            this.listViewPrepareFiles.Items.Clear();
            this.eui = new FormEntryUpdate.EntryUpdateInfo
            {
                formOwner = this
            };

            // An empty test collection means no filter, so every record counts until the user adds
            // tests.
            this.eui.euib.Dtc = new DefTestCollection();
            this.eui.euib.FilterIsGlobal = true;

            // The filter control receives the same eui, so the tests it edits are the ones the
            // counting loops read.
            this.userControlFilterPrepare.UserControlFilterStart(this.mainClass, this.pdMain, this.eui);
            this.userControlFilterPrepare.EntryUpdateShowFilter(EntryParts.Filter, true, true);

            // Subscribed only after the control has been started and shown.
            this.userControlFilterPrepare.FilterChanged += this.userControlFilterPrepare_FilterChanged;

            // Hooked here so that source files are released however the form closes: Use now,
            // Cancel or the window's close box.
            this.Closing += this.Closing_Click;

            this.BringToFront();

            return;
        }

        private void Closing_Click(object sender, CancelEventArgs e)
        {
            // Only the source files are released; the combined entry is not in dfdlPrepare, so it
            // stays in dfdc for the caller.
            this.StopUsingFiles();
            return;
        }
        #endregion

        private void StartTimerFilter()
        {
            // Stopping first makes Start begin a fresh interval, so a burst of filter edits yields
            // one count, 200 ms after the last edit.
            if (this.timerFilter.Enabled)
            {
                this.timerFilter.Stop();
            }

            // Restart timer
            this.timerFilter.Start();
            return;
        }
        private void timerFilter_Tick(object sender, EventArgs e)
        {
            // Stopped at once so each Start gives a single tick.
            this.timerFilter.Stop();
            // If a count or combine is running, the recount is put off by another interval rather
            // than run alongside it.
            if (this.doingPrepare)
            {
                this.StartTimerFilter();
                return;
            }

            this.CountSelected();
            return;
        }

        private void formDO_DataOpenFinished(object sender, System.ComponentModel.CancelEventArgs cea)
        {
            // FormDataOpen is expected to have put the opened entry's index first in the scratch
            // list.
            int dataFileZero = this.dfdlAdd[0];
            DataFileData dfdZero = this.mainClass.dfdc[dataFileZero];
            // On cancel, the view count taken for the entry is given back, and ClearDead is left
            // to remove entries no longer in use.
            if (cea.Cancel)
            {
                if(dfdZero != null)
                {
                    dfdZero.HowManyViewing--;
                    dfdZero = null;
                }
                this.mainClass.dfdc.ClearDead();
                return;
            }

            try
            {
                ListViewItem lvi = new ListViewItem(Path.GetFileName(dfdZero.strFullName));
                string directoryPart = Path.GetDirectoryName(dfdZero.strFullName);
                // The comparison ignores case, so a file in the project directory shows the
                // project-folder text instead of its path.
                if(string.Compare(directoryPart, this.pdMain.Pdp.ProjectDirectory, true) == 0)
                {
                    lvi.SubItems.Add(AllTexts.INF_Project_Folder);
                }
                else
                {
                    lvi.SubItems.Add(directoryPart);
                }
                // The third column shows the file's full row count before any filtering.
                lvi.SubItems.Add(dfdZero.drb.DataTable.Rows.Count.ToString());
                this.listViewPrepareFiles.Items.Add(lvi);
                // The index is added only after the list item, so a failure while building the
                // item leaves the file out of the prepare list.
                this.dfdlPrepare.Add(dataFileZero);
                this.PrepareRefreshCounts();
                this.CountSelected();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Prepare methods

        private void userControlFilterPrepare_FilterChanged(object sender, EventArgsFilterUpdated eafu)
        {
            // Breakdown changes do not affect which records pass, so they do not trigger a
            // recount.
            if(eafu.fcw != FilterWhatChanged.WhatBreakdown)
            {
                this.StartTimerFilter();
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (this.doingPrepare)
            {
                return;
            }

            this.AddDataFile();
        }

        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            if (this.doingPrepare)
            {
                return;
            }

            this.PrepareSaveAs();
        }

        private void buttonUse_Click(object sender, EventArgs e)
        {
            if (this.doingPrepare)
            {
                return;
            }

            // The dialog closes with OK only when the combine succeeded; on failure the form stays
            // open with its files.
            if (this.CombineIntoOneFile() == false)
            {
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the ButtonCancel control.
        /// Closes the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Cancel is ignored while work runs, so the form cannot close mid-combine.
            if (this.doingPrepare)
            {
                return;
            }

            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void AddDataFile()
        {
            // A new list on each Add, so the finish handler's index 0 is always this open's file.
            this.dfdlAdd = new DataFileDataList();
            // Source files are opened without edit checks and must be loaded whole.
            DataFileOptions dfo = new DataFileOptions(DataEditChecks.NoChecks, false, true)
            {
                MustBeWhole = true
            };

            FormDataOpen formDO = new FormDataOpen(this.mainClass, this.pdMain, this.dfdlAdd, DataReadRequest.AddFile, dfo);
            this.AddOwnedForm(formDO);

            formDO.DataOpenFinished += this.formDO_DataOpenFinished;
            // Modal, so DataOpenFinished fires before ShowDialog returns and the list view is up
            // to date afterwards.
            formDO.ShowDialog();
        }

        /// <summary>
        /// Totals every added file unfiltered; for example, files of 120 and 80 rows show 2 files
        /// and 200 records.
        /// </summary>
        private void PrepareRefreshCounts()
        {
            int fileCount = 0;
            long recordCount = 0;

            foreach (int itemID in this.dfdlPrepare)
            {
                DataFileData dfd = this.mainClass.dfdc[itemID];
                ++fileCount;
                recordCount += dfd.drb.DataTable.Rows.Count;
            }

            this.textBoxFilesSelected.Text = fileCount.ToString();
            this.textBoxRecordsSelected.Text = recordCount.ToString();
        }

        private void CountSelected()
        {
            // With an unusable filter definition the previous total is left on screen.
            if (this.userControlFilterPrepare.IsDefinitionOK() == false)
            {
                return;
            }

            this.doingPrepare = true;
            long countRecord = 0;
            try
            {
                DataLog dlPrepareCombine = new DataLog("", "", 1000L);
                foreach (int itemID in this.dfdlPrepare)
                {
                    DataFileData dfd = this.mainClass.dfdc[itemID];
                    foreach (DataRow dr in dfd.drb.DataTable.Rows)
                    {
                        // With no tests, every row counts; with the 120 and 80 row files above,
                        // the total is 200.
                        if (this.eui.euib.Dtc.Count > 0)
                        {
                            DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dr, dlPrepareCombine);
                            DataLogItemTypes dlit = DataLogItemTypes.Everything;
                            bool bFiltered = true;

                            // Rows the definition rejects are skipped; bFiltered and dlit are
                            // passed by reference but their results are not used here.
                            if (dfd.drb.IsDefinitionTrue(drqc, "", this.eui.euib.Dtc, ref bFiltered, ref dlit) == false)
                            {
                                continue;
                            }
                        }

                        ++countRecord;
                    }
                }
            }
            catch (Exception ee)
            {
                // After an error the count reached so far is still shown.
                MessageBox.Show(ee.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            this.textBoxTotalSelected.Text = countRecord.ToString();

            this.doingPrepare = false;
            return;
        }

        private bool CombineIntoOneFile()
        {
            // A blank or whitespace-only title stops the combine before anything in dfdl or dfdc
            // changes.
            if (string.IsNullOrWhiteSpace(this.textBoxTitle.Text))
            {
                MessageBox.Show(AllTexts.ERR_Prepare_Name, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (this.userControlFilterPrepare.IsDefinitionFaulty(true))
            {
                return false;
            }

            // Show that we cannot access this button while doing the work
            this.buttonAdd.Enabled = false;

            long countRecord = 0;
            bool combineOK = true;
            this.doingPrepare = true;
            this.userControlFilterPrepare.Enabled = false;

            try
            {
                // The caller's list is emptied before the new entry is added, so it ends holding
                // only the combined entry's index.
                this.dfdl.Clear();

                // Read before Add, so it is the index the new entry takes when Add appends at the
                // end of the collection.
                int dataFileCount = this.mainClass.dfdc.Count;
                this.dfdPrepare = new DataFileData(this.textBoxTitle.Text, DataEditChecks.NoChecks)
                {
                    IsLoadingNow = true,
                    drs = DataReadStatus.Reading,
                    rdp = RawDataProgress.ReadingRaw,
                    drp = DataReadProgress.ReadingData,
                    dcp = DataCheckProgress.RecordCheck,
                };

                try
                {
                    // The view count is taken before the entry joins the collection, so ClearDead
                    // elsewhere keeps it.
                    this.dfdPrepare.HowManyViewing++;
                    this.mainClass.dfdc.Add(this.dfdPrepare);
                    this.dfdl.Add(dataFileCount);

                    // Create a new data record block based on the project distinct
                    this.dfdPrepare.drb = new DataRecordBlock(this.pdMain.Pdp)
                    {
                        DataName = this.textBoxTitle.Text
                    };

                    // Make a table based on the project distinct
                    this.dfdPrepare.drb.MakeDataSet();

                    // One log serves all checks in this combine and is not shown afterwards.
                    DataLog dlPrepareCombine = new DataLog("", "", 1000L);
                    foreach (int itemID in this.dfdlPrepare)
                    {
                        DataFileData dfd = this.mainClass.dfdc[itemID];

                        foreach (DataRow dr in dfd.drb.DataTable.Rows)
                        {
                            if (this.eui.euib.Dtc.Count > 0)
                            {
                                DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dr, dlPrepareCombine);
                                DataLogItemTypes dlit = DataLogItemTypes.Everything;
                                bool bFiltered = true;

                                if (dfd.drb.IsDefinitionTrue(drqc, "", this.eui.euib.Dtc, ref bFiltered, ref dlit) == false)
                                {
                                    continue;
                                }
                            }

                            // ItemArray copies the values into a new row, so source rows stay in
                            // their own tables; the values go by column position, so the source
                            // columns must line up with those MakeDataSet built.
                            this.dfdPrepare.drb.DataTable.Rows.Add(dr.ItemArray);
                            ++countRecord;
                        }
                    }
                }
                catch (Exception ee)
                {
                    combineOK = false;
                    MessageBox.Show(ee.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Cleared even when the copy failed part way, so the entry no longer reports
                // loading.
                this.dfdPrepare.IsLoadingNow = false;

            }
            catch (Exception ee)
            {
                combineOK = false;
                MessageBox.Show(ee.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Shows the number of rows actually copied, which can differ from the last timer count
            // if the copy stopped early.
            this.textBoxTotalSelected.Text = countRecord.ToString();

            // The flag and controls are reset on every path, success or failure.
            this.doingPrepare = false;
            this.userControlFilterPrepare.Enabled = true;
            this.buttonAdd.Enabled = true;
            return combineOK;
        }

        private void PrepareSaveAs()
        {
            // Returns with nothing done when mainClass.CheckValidValue rejects the code it is
            // given.
            if (this.mainClass.CheckValidValue(3023) == false)
            {
                return;
            }

            bool bSaveAsOK = false;
            // The project's data format chooses which save dialog, and so which file types, are
            // offered.
            bool bDataFormatBinary = this.pdMain.Pdp.BinaryDataFormat;

            SaveFileDialog sfdSaveAs = null;
            RawDataDetails rdd = null;
            DataLog dl = null;
            try
            {
                if (bDataFormatBinary)
                {
                    sfdSaveAs = this.saveFileDialogRawBinary;
                }
                else
                {
                    sfdSaveAs = this.saveFileDialogRawCharacter;
                }

                sfdSaveAs.InitialDirectory = this.mainClass.GetProjectDirectory();

                if (sfdSaveAs.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                if (sfdSaveAs.FileName == null || sfdSaveAs.FileName.Length == 0)
                {
                    return;
                }

                rdd = new RawDataDetails(this.pdMain.Pdp);
                DataLog dlRaw = new DataLog(AllTexts.INF_Log_Save, sfdSaveAs.FileName, 10000L);
                // The output file is opened before combining, so a bad name or type ends the save
                // before the combine work is done.
                if (rdd.RawDataOpenWrite(sfdSaveAs.FileName, dlRaw, false, out RawDataTypes returnRawType))
                {
                    if (bDataFormatBinary)
                    {
                        // Warns when the extension chosen does not give one of the raw types of
                        // the project's format family.
                        if (returnRawType != RawDataTypes.BinaryNMR &&
                            returnRawType != RawDataTypes.BinaryQuantum &&
                            returnRawType != RawDataTypes.BinaryIBM)
                        {
                            MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        if (returnRawType != RawDataTypes.CharacterASC &&
                            returnRawType != RawDataTypes.CharacterUNI)
                        {
                            MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    bSaveAsOK = true;
                }

                // The log window is shown without blocking, next to any messages that follow.
                if (dlRaw.HasContents)
                {
                    FormDataLog formData = new FormDataLog(this.mainClass, dlRaw);
                    this.AddOwnedForm(formData);
                    formData.Show();
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (bSaveAsOK == false)
            {
                return;
            }

            // If the combine fails, the opened output is disposed and nothing is written.
            if (this.CombineIntoOneFile() == false)
            {
                rdd.Dispose();
                rdd = null;
                return;
            }

            // Save into raw data 
            dl = new DataLog(AllTexts.INF_Log_Save, rdd.FullFileName, 10000L);

            Cursor crsrPrevious = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            long rowsOut = 0;
            try
            {
                HistoryFileLine hflSave = new HistoryFileLine(rdd.FullFileName, AllTexts.CON_Data_Save);
                // The save is entered in the file history before the rows are written.
                hflSave.HistoryFileAdd();

                // Writes every row of the combined block; rowsOut stays 0 if this throws.
                rowsOut = RawDataTools.OutputRawDataPlus(this.mainClass.psMain, this.dfdPrepare.drb, DataSelected.All, null, rdd, dl);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The cursor is restored even if writing threw.
                this.Cursor = crsrPrevious;
            }

            if (dl.HasContents)
            {
                FormDataLog formData = new FormDataLog(this.mainClass, dl);
                this.AddOwnedForm(formData);
                formData.Show();
            }

            // Reports the written row count and the output file's full name.
            MessageBox.Show(rowsOut.ToString() + AllTexts.INF_File_RecordsWritten + rdd.FullFileName, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Information);

            rdd.Dispose();
            rdd = null;
        }

        #endregion

        #region Stopping and changing files
        private void StopUsingFiles()
        {
            foreach (int itemNumber in this.dfdlPrepare)
            {
                DataFileData dfd = this.mainClass.dfdc[itemNumber];
                // Entries may already be gone from the collection, so missing ones are skipped.
                if (dfd != null)
                {
                    CompanionTools.StopUsingFile(dfd, false);
                }
            }
            // Called after the loop so that entries released above and now unused are removed in
            // one pass.
            this.mainClass.dfdc.ClearDead();
        }
        #endregion

        #region Stop and form taking shape
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's container is disposed; it holds the filter timer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
