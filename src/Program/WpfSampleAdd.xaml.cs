/*
 * Merges an additional sample file into an existing sample and writes the combined rows back out
 * as raw sample data. The user first picks a QIF file, which must name a sample whose .asc and
 * .qsp files exist. The user then reads the existing sample and after that the additional one,
 * each through a FormDataOpen window. The isAdditionalSample flag decides whether the
 * DataOpenNewFile and DataOpenFinished callbacks fill the existing fields or the additional ones.
 * After both reads pass the duplicate-serial checks, ButtonDoAdd appends the additional rows to
 * the existing block, locks and archives the raw file, and writes every row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Microsoft.Win32;


using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfSampleAdd.xaml
    /// </summary>
    public partial class WpfSampleAdd : Window
    {
        /// <summary>
        /// Set once in the constructor; psMain and Pdp are taken from mainClass and pdMain rather
        /// than passed separately.
        /// </summary>
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;

        /// <summary>
        /// Rebuilt for each read and filled by FormDataOpen; its first entry is an index into
        /// mainClass.dfdc.
        /// </summary>
        private DataFileDataList dfdl;
        private DataFileData dfdExisting;
        private DataFileData dfdAdd;

        /// <summary>
        /// The existing block also receives the merged rows in ButtonDoAdd_Click, so it is the one
        /// written out.
        /// </summary>
        private DataRecordBlock drbExisting;
        private DataRecordBlock drbAdd;
        private FormDataOpen formDO;

        /// <summary>
        /// Serials are read from column index 1 of each row; addSerials is checked against
        /// existingSerials to find overlaps.
        /// </summary>
        private HashSet<long> existingSerials;
        private HashSet<long> addSerials;

        /// <summary>
        /// Folder of the chosen QIF file, used as the location of the INVADE upload CSV.
        /// </summary>
        private string strFolderQIF;
        private string strIndexFile;
        private string strSampleFile;
        /// <summary>
        /// Assigned only in SampleIdentifier_TextChanged and passed to OutputRawDataPlus.
        /// </summary>
        private string strInvadeFile;

        /// <summary>
        /// isAdditionalSample routes the shared read callbacks; loadedExisting and loadedAdd gate
        /// the merge; loadedID must be true before an INVADE merge is allowed.
        /// </summary>
        private bool isInvade;
        private bool isAdditionalSample;
        private bool loadedExisting;
        private bool loadedAdd;
        private bool loadedID;
        // =============================================================
        public WpfSampleAdd(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            // InitializeComponent runs first so the window's font can be set from the project
            // settings afterwards.
            InitializeComponent();

            this.mainClass = mainClassIn;
            this.pdMain = pdMainIn;

            this.psMain = mainClass.psMain;
            this.Pdp = pdMain.Pdp;

            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }
        // =============================================================
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A study name is required only when the campaign dials through INVADE; without it the
            // user is told and the window closes.
            if (string.IsNullOrWhiteSpace(Pdp.strStudyName)
                && Pdp.NeedsDialler
                && (Pdp.SocketToUse == SocketCATI.Invade))
            {
                MessageBox.Show(AllTexts.ERR_Study_Missing, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
                this.Close();
            }

            LabelStudy.Content = Pdp.strStudyName;
            // In INVADE mode the identifier controls stay enabled and loadedID starts false, so a
            // usable identifier has to be set. Otherwise the controls are disabled and loadedID is
            // true, so the ID check in ButtonDoAdd_Click passes.
            if (Pdp.NeedsDialler && (Pdp.SocketToUse == SocketCATI.Invade))
            {
                isInvade = true;
                LabelStudy.Content = Pdp.strStudyName + " (campaign is using INVADE)";
            }
            else
            {
                LabelID.IsEnabled = false;
                SampleIdentifier.IsEnabled = false;
                loadedID = true;
            }

            // Only the existing-sample button starts usable: Add is enabled after the existing
            // sample is read, and DoAdd after both samples are read.
            ButtonAdd.IsEnabled = false;
            ButtonDoAdd.IsEnabled = false;
        }
        // ==================================================================
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Hands focus back to the owning window as this one closes.
            if (this.Owner != null)
                this.Owner.Activate();
        }
        // =============================================================
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("sample_add");
            e.Handled = true;
        }
        // =========================================================
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // provides a return to the calling window
            DialogResult = false;
            Close();
        }
        // =========================================================
        private void ButtonExisting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog
                {
                    Title = AllTexts.INF_Open_Input,
                    Filter = "Classic Input QIF file | *.qif",
                    DefaultExt = "qif",
                    Multiselect = false,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    ValidateNames = true
                };
                // Starts browsing in the project folder, or in its Input subfolder when that
                // folder exists.
                dialog.InitialDirectory = Pdp.ProjectDirectory;
                string strInput = Path.Combine(Pdp.ProjectDirectory, "Input");
                if (Directory.Exists(strInput))
                    dialog.InitialDirectory = strInput;

                if (!dialog.ShowDialog().GetValueOrDefault())
                    return;

                string strFile = dialog.FileName;
                strFolderQIF = Path.GetDirectoryName(strFile);

                // Must follow the assignment of strFolderQIF. Setting SampleIdentifier.Text raises
                // TextChanged, which builds strInvadeFile from that folder.
                if (isInvade)
                    SetSampleID();

                // A null result ends the click without any message.
                DetailsQIF dq = HandleQIF.ReadFileQIF(strFile);
                if (dq == null) return;

                // The project path comparison ignores case. On a mismatch the user may go on, and
                // the other project is then loaded only to compare study names. A different study
                // aborts the click.
                if (string.Compare(Pdp.FullPath, dq.StrProject, true) != 0)
                {
                    if (MessageBox.Show(AllTexts.QUE_Project_NotSame, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        return;

                    ProjectDistinct pdOther = new ProjectDistinct(Environment.UserName);
                    GeneralProject.SetProjectFullPath(pdOther.Pdp, dq.StrProject);
                    pdOther.FileStreamQDF = new FileStream(dq.StrProject, FileMode.Open, FileAccess.Read, FileShare.Read);
                    StreamReader srOther = new StreamReader(pdOther.FileStreamQDF, Encoding.Default);
                    QDFParsingClass.LoadFromProjectFile(new EntryLog(AllTexts.INF_Log_Load, dq.StrProject), srOther, pdOther);
                    if (pdOther.Pdp.strStudyName != Pdp.strStudyName)
                    {
                        MessageBox.Show(AllTexts.ERR_Study_NotSame, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }

                if (string.IsNullOrWhiteSpace(dq.StrSample))
                {
                    MessageBox.Show(AllTexts.ERR_QIF_NoSample, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                // Both companion files sit beside the QIF's sample path, for example
                // C:\s\panel.dat gives C:\s\panel.asc and C:\s\panel.qsp. Only the .asc is read,
                // but the .qsp must also exist.
                strSampleFile = Path.ChangeExtension(dq.StrSample, ".asc");
                if (!File.Exists(strSampleFile))
                {
                    MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strSampleFile, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                strIndexFile = Path.ChangeExtension(dq.StrSample, ".qsp");
                if (!File.Exists(strIndexFile))
                {
                    MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strIndexFile, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                // Clears any earlier existing read before the new one starts. The read runs in
                // FormDataOpen, and its results arrive through the callbacks.
                ButtonDoAdd.IsEnabled = false;
                ButtonExisting.IsEnabled = false;
                loadedExisting = false;
                isAdditionalSample = false;
                if (drbExisting != null)
                    drbExisting.ClearAll();
                FileToReadOpenSample(strSampleFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
        }
        // =========================================================
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // Every button is disabled while the read runs. DataOpenFinished or NoAddYet
            // re-enables them.
            loadedAdd = false;
            ButtonDoAdd.IsEnabled = false;
            ButtonExisting.IsEnabled = false;
            ButtonAdd.IsEnabled = false;

            // The null file name pairs with useSaveAsWindow in FileToReadOpenSample, where the
            // file is chosen in FormDataOpen.
            isAdditionalSample = true;
            FileToReadOpenSample(null);
        }
        // =========================================================
        private void SampleIdentifier_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Builds the upload name from the study, a fixed infix and the identifier; for example
            // study S1 and text 3 give S1_Upload_Add_3.csv. loadedID becomes true only when the
            // text is non-blank, the QIF folder is known and that file does not exist yet. An
            // existing file still leaves its path in strInvadeFile.
            if (!string.IsNullOrWhiteSpace(SampleIdentifier.Text) && (strFolderQIF != null))
            {
                strInvadeFile = Path.Combine(strFolderQIF, Pdp.strStudyName + "_Upload_Add_" + SampleIdentifier.Text + ".csv");
                if (!File.Exists(strInvadeFile))
                {
                    loadedID = true;
                    return;
                }
            }
            loadedID = false;
        }
        // =========================================================
        private void ButtonDoAdd_Click(object sender, RoutedEventArgs e)
        {
            // Both reads must have passed their checks; otherwise the click does nothing.
            if (!loadedExisting
                || !loadedAdd)
                return;

            if (isInvade && !loadedID)
            {
                MessageBox.Show(AllTexts.ERR_Sample_NoSampleID, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            ButtonDoAdd.IsEnabled = false;

            // Each additional row has its selected-row column set to 99 and is then appended by
            // value through ItemArray, because a DataRow cannot belong to two tables. The
            // additional block is cleared afterwards.
            foreach (DataRow dr in drbAdd.DataTable.Rows)
            {
                dr[AllTexts.CON_DataView_SelectedRow] = 99;
                drbExisting.DataTable.Rows.Add(dr.ItemArray);
            }
            drbAdd.ClearAll();

            // The lock flag is cleared before LockRawFile is called on the existing file. If
            // locking fails, the existing sample is released through NoExistingYet and the merge
            // stops.
            RawFileDetails rfd = drbExisting.RawDataDetails.FirstRawFile();
            rfd.HasFailedToLock = false; // just make sure!

            bool blnErrorOpenExcel;
            bool blnAlreadyLocked;
            if (!RawDataTools.LockRawFile(drbExisting, dfdExisting.Idft, out blnErrorOpenExcel, out blnAlreadyLocked))
            {
                MessageBox.Show(AllTexts.ERR_File_LockFail + Environment.NewLine + strSampleFile, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Hand);
                NoExistingYet();
                return;
            }

            // A failure while archiving is only shown to the user; the write below still goes
            // ahead.
            Cursor cursorSave = this.Cursor;
            this.Cursor = Cursors.Wait;
            try
            {
                RawDataTools.ArchiveRawData(rfd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                this.Cursor = cursorSave;
            }
            // ==== ok everything ready for writing 
            dfdExisting.drs = DataReadStatus.DoneSuccessfully;

            RawDataDetails rddOutput = drbExisting.RawDataDetails;

            // dlInput is used only by the preamble step. Output messages go to dlOutput.
            DataLog dlInput = new DataLog(AllTexts.INF_Log_Save, strSampleFile, 10000L);
            rddOutput.RawDataWritePreamble(rfd, dlInput);

            drbExisting.SetSessionZZZ();
            rddOutput.drr = DataRefreshReason.RawSample;

            DataLog dlOutput = new DataLog(AllTexts.INF_Log_Save, rddOutput.FullFileName, 10000L);

            cursorSave = this.Cursor;
            this.Cursor = Cursors.Wait;
            // ==== main routine

            long lngWritten = 0;
            try
            {
                // Writes all rows of the merged block, passing the INVADE upload path when one was
                // set. If this throws, lngWritten stays 0, and 0 is what the message below
                // reports.
                lngWritten = RawDataTools.OutputRawDataPlus(psMain, drbExisting, DataSelected.allrows, strInvadeFile, rddOutput, dlOutput);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                this.Cursor = cursorSave;
            }
            // ==== show anything in quarantine or logdlOutput
            if (dlOutput.HasContents)
            {
                FormDataLog fdl = new FormDataLog(mainClass, dlOutput);
                mainClass.AddOwnedForm(fdl);
                fdl.Show();
            }

            MessageBox.Show(lngWritten.ToString() + AllTexts.INF_File_RecordsWritten + rddOutput.FullFileName, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            // rddOutput is disposed before the window closes.
            rddOutput.Dispose();
            this.Close();
        }
        // =========================================================================
        private void SetSampleID()
        {
            // Tries identifiers 1 to 999 and uses the first one without an upload file; for
            // example, if _1 and _2 exist, the text becomes 3. If all 999 exist, the text is left
            // as it was.
            for (int intI = 1; intI < 1000; intI++)
            {
                if (!File.Exists(Path.Combine(strFolderQIF, Pdp.strStudyName + "_Upload_Add_" + intI.ToString() + ".csv")))
                {
                    SampleIdentifier.Text = intI.ToString();
                    return;
                }
            }
        }
        // =========================================================================
        private void FileToReadOpenSample(string strFileName)
        {
            try
            {
                // A fresh list is made for each read, so index 0 in DataOpenNewFile always refers
                // to the file just opened.
                dfdl = new DataFileDataList();
                DataFileOptions dfo = new DataFileOptions(DataEditChecks.none, true, true)
                {
                    Dnr = DataNotReferenced.skip,
                    BuildingSampleForCATI = true
                };
                // The existing sample is read from the named .asc file; the additional sample goes
                // through FormDataOpen's save-as window instead.
                if (!isAdditionalSample)
                {
                    dfo.StrReadNamedFile = strFileName;
                    formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.useSaveAsFile, dfo);
                }
                else
                {
                    formDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.useSaveAsWindow, dfo);
                }

                mainClass.AddOwnedForm(formDO);
                // The handlers are attached before Show so neither callback is missed;
                // DataOpenFinished detaches them.
                formDO.DataOpenNewFile += new FormDataOpen.DataOpenNewFileDelegate(this.DataOpenNewFile);
                formDO.DataOpenFinished += new FormDataOpen.DataOpenFinishedDelegate(this.DataOpenFinished);
                formDO.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        // =========================================================================
        private void DataOpenNewFile(object sender, EventArgs e)
        {
            try
            {
                // Looks up the opened file in mainClass.dfdc and stores it in the existing or
                // additional fields according to isAdditionalSample.
                int intI = dfdl[0];
                if (!isAdditionalSample)
                {
                    dfdExisting = mainClass.dfdc[intI];
                    drbExisting = dfdExisting.drb;
                }
                else
                {
                    dfdAdd = mainClass.dfdc[intI];
                    drbAdd = dfdAdd.drb;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
        }
        // =========================================================================
        private void DataOpenFinished(object sender, CancelEventArgs cea)
        {
            // This method will be called when the thread is finished.
            try
            {
                // Detaching here means a later read cannot deliver its callbacks to this window
                // twice.
                formDO.DataOpenNewFile -= new FormDataOpen.DataOpenNewFileDelegate(this.DataOpenNewFile);
                formDO.DataOpenFinished -= new FormDataOpen.DataOpenFinishedDelegate(this.DataOpenFinished);
                formDO = null;

                // On cancel the half-read file is released, and dead entries are cleared from
                // mainClass.dfdc.
                if (cea.Cancel)
                {
                    if (!isAdditionalSample)
                    {
                        NoExistingYet();
                    }
                    else
                    {
                        NoAddYet();
                    }
                    mainClass.dfdc.ClearDead();
                    return;
                }

                // A read that produced no rows is rejected and released the same way as a cancel.
                DataRecordBlock drbRead = isAdditionalSample ? drbAdd : drbExisting;
                if (drbRead.DataTable.Rows.Count <= 0)
                {
                    MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + drbRead.DataName, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Hand);
                    if (!isAdditionalSample)
                    {
                        NoExistingYet();
                    }
                    else
                    {
                        NoAddYet();
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            try
            {
                List<string> loutput = new List<string>();
                if (!isAdditionalSample)
                {
                    LabelExistingFolder.Content = Path.GetDirectoryName(dfdExisting.strFullName);
                    LabelExistingName.Content = Path.GetFileName(dfdExisting.strFullName);
                    LabelExistingRecords.Content = drbExisting.DataTable.Rows.Count.ToString();

                    // Finds the ZZZSST and ZZZSTR columns by uppercase name prefix; if several
                    // names match, the last one found wins.
                    EntryDataInfo ediSession = null;
                    EntryDataInfo ediZZZSTR = null;
                    foreach (EntryDataInfo edi in drbExisting.edic)
                    {
                        string strItemName = edi.entry.Name.ToUpper();
                        if (strItemName.StartsWith("ZZZ"))
                        {
                            if (strItemName.StartsWith("ZZZSST"))
                            {
                                ediSession = edi;
                            }
                            else if (strItemName.StartsWith("ZZZSTR"))
                            {
                                ediZZZSTR = edi;
                            }
                        }
                    }

                    int intUsedCount = 0;
                    existingSerials = new HashSet<long>();
                    foreach (DataRow dr in drbExisting.DataTable.Rows)
                    {
                        // The serial must be boxed as a long; any other type throws and is
                        // reported by the catch below.
                        long lngIn = (long)dr[1];
                        if (existingSerials.Contains(lngIn))
                        {
                            // Only repeat occurrences are listed, so serials 5, 7, 5, 5 list 5
                            // twice.
                            loutput.Add(lngIn.ToString());
                        }
                        else
                        {
                            existingSerials.Add(lngIn);
                        }

                        // Counts a row once for each of the two columns that holds a value above
                        // zero, so one row can count twice.
                        if ((ediSession != null) && (GetCell.GetIntFromDR(dr[ediSession.columnInData]) > 0))
                        {
                            intUsedCount++;
                        }

                        if ((ediZZZSTR != null) && (GetCell.GetIntFromDR(dr[ediZZZSTR.columnInData]) > 0))
                        {
                            intUsedCount++;
                        }
                    }

                    // A count of zero means no row has either value set; the user decides whether
                    // to go on with such a sample.
                    if (intUsedCount == 0)
                    {
                        if (MessageBox.Show(AllTexts.QUE_Sample_NotUsed, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            NoExistingYet();
                            return;
                        }
                    }
                    loadedExisting = true;
                }
                else
                {
                    LabelAddFolder.Content = Path.GetDirectoryName(dfdAdd.strFullName);
                    LabelAddName.Content = Path.GetFileName(dfdAdd.strFullName);
                    LabelAddRecords.Content = drbAdd.DataTable.Rows.Count.ToString();

                    addSerials = new HashSet<long>();
                    foreach (DataRow dr in drbAdd.DataTable.Rows)
                    {
                        long lngIn = (long)dr[1];
                        if (addSerials.Contains(lngIn))
                        {
                            loutput.Add(lngIn.ToString());
                        }
                        else
                        {
                            addSerials.Add(lngIn);
                        }
                    }
                }

                // This is enabled before the duplicate checks; a rejected read then calls
                // NoExistingYet or NoAddYet, which re-enable their own buttons.
                ButtonAdd.IsEnabled = true;

                // The duplicate list is written under a relative name, so it lands in the
                // process's current folder. It is then passed to Process.Start quoted so the
                // name's spaces stay intact.
                if (loutput.Count > 0)
                {
                    MessageBox.Show(AllTexts.WAR_Sample_Duplicates + " " + loutput.Count.ToString() + Environment.NewLine + (isAdditionalSample ? drbAdd.DataName : drbExisting.DataName), AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Hand);
                    if (!isAdditionalSample)
                    {
                        string strFile = "Duplicate serials found in existing sample file.txt";
                        File.WriteAllLines(strFile, loutput);
                        ProcessStartInfo startInfo = new ProcessStartInfo()
                        {
                            FileName = "\"" + strFile + "\""
                        };
                        Process.Start(startInfo);
                        NoExistingYet();
                    }
                    else
                    {
                        string strFile = "Duplicate serials found in additional sample file.txt";
                        File.WriteAllLines(strFile, loutput);
                        ProcessStartInfo startInfo = new ProcessStartInfo()
                        {
                            FileName = "\"" + strFile + "\""
                        };
                        Process.Start(startInfo);
                        NoAddYet();
                    }
                    return;
                }
                else
                {
                    if (isAdditionalSample)
                    {
                        // Runs only when the additional file has no internal duplicates; for
                        // example, existing 1, 2, 3 and additional 3, 4 list 3 and reject the
                        // additional file.
                        loutput = new List<string>();
                        foreach (long item in addSerials)
                        {
                            if (existingSerials.Contains(item))
                            {
                                loutput.Add(item.ToString());
                            }
                        }

                        if (loutput.Count > 0)
                        {
                            MessageBox.Show(AllTexts.WAR_Sample_DuplicatesAdd + " " + loutput.Count.ToString() + Environment.NewLine + drbAdd.DataName, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Hand);
                            string strFile = "Duplicate serials found in existing and additional.txt";
                            File.WriteAllLines(strFile, loutput);
                            ProcessStartInfo startInfo = new ProcessStartInfo()
                            {
                                FileName = "\"" + strFile + "\""
                            };
                            Process.Start(startInfo);
                            NoAddYet();
                            return;
                        }
                        else
                        {
                            loadedAdd = true;
                        }
                    }
                }

                // Both checks passing is the only path that enables the merge button.
                if (loadedAdd
                    && loadedExisting)
                {
                    ButtonDoAdd.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return;
        }
        // =========================================================================
        private void NoExistingYet()
        {
            // This releases the file and resets its block. ButtonExisting is enabled again, and
            // loadedExisting is cleared here.
            loadedExisting = false;
            // dfdExisting itself stays assigned; only its block reference is dropped.
            if (dfdExisting != null)
            {
                CompanionTools.StopUsingFile(dfdExisting, true);
                dfdExisting.drs = DataReadStatus.DoneSuccessfully;
                drbExisting = null;
            }
            ButtonExisting.IsEnabled = true;
        }
        // =========================================================================
        private void NoAddYet()
        {
            // Mirrors NoExistingYet but leaves loadedAdd alone; ButtonAdd_Click resets that flag
            // before each read.
            if (dfdAdd != null)
            {
                CompanionTools.StopUsingFile(dfdAdd, true);
                dfdAdd.drs = DataReadStatus.DoneSuccessfully;
                drbAdd = null;
            }
            ButtonAdd.IsEnabled = true;
        }
    }
}
