/*
 * Fills the global-settings tabs from pdNewGlobal.Pdp. It first blanks every tab, then sets each
 * group's Enabled, Checked and Text values region by region. Four flags worked out once at the
 * start (job present, card format, frozen locations, manual-or-frozen locations) decide which
 * raw-data and card-type controls can be edited. ShowReservedSerials and ShowGlobalRanges are
 * called during the fill to populate their own groups. Most regions have their own try block, so a
 * failure is reported under that region's caption and the later regions still load.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using static VeldaTro.Britenix.Portable.Library.AllTexts;
#pragma warning disable CS0168 // Variable is declared but never used

namespace VeldaTro.Britenix.Program
{
    public partial class FormProjectGlobal : Form
    {
        #region "Show"
        /// <summary>
        /// Rebuilds the whole global screen from pdNewGlobal.Pdp. It mostly reads the settings
        /// object, but it does write to it in two cases: it creates an empty card collection when
        /// none exists, and it fills in a default upload folder when that is blank.
        /// </summary>
        void ShowGlobal()
        {
            // Stays true for the whole fill and is cleared only by the last statement, so anything
            // that reads it while controls are being set sees true.
            inGlobalShow = true;
            Exception er;
            // ClearControls reports failure by returning an Exception rather than throwing it.
            // Each failing tab gets its own message box, and the loop still goes on to the
            // remaining tabs.
            foreach (object ap in tabControlGlobal.TabPages)
            {
                er = CompanionTools.ClearControls(((TabPage)ap).Controls);
                if (er != null)
                {
                    MessageBox.Show(er.Message, INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            bool hasJob;
            bool itsCard;
            bool fixedLocs;
            bool manualLocs;
            // A job counts as present only when JobName is neither null nor empty; a name made
            // only of spaces still counts as a job.
            hasJob = (pdNewGlobal.Pdp.JobName != null) && (pdNewGlobal.Pdp.JobName != "");
            itsCard = pdNewGlobal.Pdp.CardDataFormat;
            fixedLocs = pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.Frozen;
            // manualLocs is also true for Frozen, so here it means "not automatic". Any code that
            // must tell Manual from Frozen has to test fixedLocs as well.
            manualLocs = (pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.Manual) | fixedLocs;
            #region "Texts"
            try
            {
                labelStudyName.Enabled = true;
                textBoxStudyName.Enabled = true;

                labelEntryLength.Enabled = true;
                comboBoxEntryLength.Enabled = true;

                checkBoxUpperNames.Enabled = true;

                // These three boxes, and the zero-fill and multi-fixed boxes below, take their
                // enabled state from pdMain rather than pdNewGlobal, so the main project's
                // ProjectIsReflect flag governs them.
                checkBoxPasteAsMulti.Enabled = !pdMain.Pdp.ProjectIsReflect;
                checkBoxIndividualNew.Enabled = !pdMain.Pdp.ProjectIsReflect;
                checkBoxNoScanBeforeSave.Enabled = !pdMain.Pdp.ProjectIsReflect;

                checkBoxAllowEmptyTexts.Enabled = true;

                checkBoxIgnoreCarry.Enabled = true;
                checkBoxIgnoreAmbiguous.Enabled = true;
                checkBoxIgnoreReject.Enabled = true;

                checkBoxEastAsian.Enabled = true;

                checkBoxZeroFillResponses.Enabled = !pdMain.Pdp.ProjectIsReflect;
                checkBoxMultiFixed.Enabled = !pdMain.Pdp.ProjectIsReflect;

                checkBoxNoExportUnallocated.Enabled = true;
                checkBoxNoExportEmpty.Enabled = true;

                checkBoxDialler.Enabled = true;

                checkBoxQuestionNames.Enabled = true;
                checkBoxOldLabelsCL.Enabled = true;
                labelMaxCharsTables.Enabled = true;
                checkBoxPreferTXT.Enabled = true;
                checkBoxTablesNoBOM.Enabled = true;
                textBoxMaxCharsTables.Enabled = true;
                textBoxMaxCharsIdentifiers.Enabled = true;
                checkBoxMarkerSep.Enabled = true;
                checkBoxAveragesAsQuestion.Enabled = true;
                checkBoxMinimum.Enabled = true;




                textBoxStudyName.Text = pdNewGlobal.Pdp.strStudyName;
                int i;
                // The combo is matched on the exact text of EntryNameMax. A value missing from the
                // list, say 37 when the list holds 8, 16 and 32, selects the last item instead. An
                // empty list gives index -1, which clears the selection.
                i = comboBoxEntryLength.FindStringExact(pdNewGlobal.Pdp.EntryNameMax.ToString());
                if (i < 0)
                {
                    i = comboBoxEntryLength.Items.Count - 1;
                }
                comboBoxEntryLength.SelectedIndex = i;

                checkBoxUpperNames.Checked = pdNewGlobal.Pdp.NamesUpper;

                checkBoxIndividualNew.Checked = pdNewGlobal.Pdp.IndividualForNew;
                checkBoxPasteAsMulti.Checked = pdNewGlobal.Pdp.PasteAsMulti;
                checkBoxZeroFillResponses.Checked = pdNewGlobal.Pdp.ZeroFillResponses;
                checkBoxMultiFixed.Checked = pdNewGlobal.Pdp.MultiFixedResponses;
                checkBoxNoScanBeforeSave.Checked = pdNewGlobal.Pdp.NoScanBeforeSave;
                checkBoxNoExportUnallocated.Checked = pdNewGlobal.Pdp.NoExportUnallocated;
                checkBoxNoExportEmpty.Checked = pdNewGlobal.Pdp.NoExportEmpty;

                checkBoxAllowEmptyTexts.Checked = pdNewGlobal.Pdp.AllowEmptyTexts;

                checkBoxIgnoreCarry.Checked = pdNewGlobal.Pdp.IgnoreCarryForward;
                checkBoxIgnoreAmbiguous.Checked = pdNewGlobal.Pdp.IgnoreAmbiguous;
                checkBoxIgnoreReject.Checked = pdNewGlobal.Pdp.IgnoreReject;

                checkBoxEastAsian.Checked = pdNewGlobal.Pdp.FarEast;

                checkBoxQuestionNames.Checked = pdNewGlobal.Pdp.QuestionNames;
                checkBoxOldLabelsCL.Checked = pdNewGlobal.Pdp.OldStyleLabelsSTP;
                checkBoxMarkerSep.Checked = pdNewGlobal.Pdp.MarkerSep;
                checkBoxAveragesAsQuestion.Checked = pdNewGlobal.Pdp.MeansAsQuestion;
                checkBoxPreferTXT.Checked = pdNewGlobal.Pdp.PreferTextTables;
                checkBoxTablesNoBOM.Checked = pdNewGlobal.Pdp.TablesNoBOM;
                textBoxMaxCharsTables.Text = pdNewGlobal.Pdp.MaxCharsCL.ToString();
                // The identifier limit decides the separator box. A limit of 0 forces it unticked
                // and locked, and anything above 1 forces it ticked and locked. Only 1 or a
                // negative value leaves it editable, keeping the MarkerSep value set a few lines
                // above.
                int op;
                op = pdNewGlobal.Pdp.MaxCharsIdentifiers;
                textBoxMaxCharsIdentifiers.Text = op.ToString();
                if (op == 0)
                {
                    checkBoxMarkerSep.Checked = false;
                    checkBoxMarkerSep.Enabled = false;
                }
                else
                {
                    if (op > 1)
                    {
                        checkBoxMarkerSep.Checked = true;
                        checkBoxMarkerSep.Enabled = false;
                    }
                    else
                    {
                        checkBoxMarkerSep.Enabled = true;
                    }
                }
                // A positive MinimumToShow ticks the box and shows the number. Zero or less means
                // the feature is off, so the box is unticked and the text box is blanked and
                // locked.
                if (pdNewGlobal.Pdp.MinimumToShow > 0)
                {
                    checkBoxMinimum.Checked = true;
                    textBoxMinimum.Text = pdNewGlobal.Pdp.MinimumToShow.ToString();
                    textBoxMinimum.Enabled = true;
                }
                else
                {
                    checkBoxMinimum.Checked = false;
                    textBoxMinimum.Text = "";
                    textBoxMinimum.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Each region's catch appends its own suffix to the banner caption, so the message
                // names the part that failed; the Inputs and Apps regions reuse the Controls
                // suffix.
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            #endregion
            #region "RawData"
            try
            {
                groupBoxRawData.Enabled = true;
                groupBoxRawStructure.Enabled = true;
                groupBoxLocations.Enabled = true;

                checkBoxHasCSVData.Enabled = true;

                // With frozen locations, the automatic option and all layout fields are locked,
                // but Manual and Frozen stay selectable so the treatment can still be changed.
                radioButtonLocationsAutomatic.Enabled = !fixedLocs;
                radioButtonLocationsManual.Enabled = true;
                radioButtonLocationsFrozen.Enabled = true;

                radioButtonCharacter.Enabled = !fixedLocs;
                radioButtonBinary.Enabled = !fixedLocs;
                radioButtonOne.Enabled = !fixedLocs;
                radioButtonMultiple.Enabled = !fixedLocs;
                labelCodeOrder.Enabled = true;
                textBoxCodeOrder.Enabled = !fixedLocs;
                // Record length is edited in textBoxTotal only for single-record data. For card
                // data the same RecordLength appears in textBoxCardLength on the card-types tab
                // instead.
                textBoxTotal.Enabled = !itsCard;
                checkBoxHasJob.Enabled = !fixedLocs;
                textBoxJobName.Enabled = !fixedLocs & hasJob;
                // The job and serial location boxes open only for Manual locations. For example,
                // Manual with a job enables textBoxLocationJob, while Frozen with a job leaves it
                // locked because !fixedLocs is false even though manualLocs is true.
                textBoxLocationJob.Enabled = !fixedLocs & manualLocs & hasJob;
                labelCSVHeader.Enabled = true;
                textBoxSerialCSVHeader.Enabled = true;
                labelSerialWidth.Enabled = true;
                textBoxSerialWidth.Enabled = !fixedLocs;
                labelLocationSerial.Enabled = true;
                textBoxLocationSerial.Enabled = !fixedLocs & manualLocs;
                textBoxCardWidth.Enabled = !fixedLocs & itsCard;
                textBoxLocationCard.Enabled = !fixedLocs & manualLocs & itsCard;

                checkBoxHasCSVData.Checked = pdNewGlobal.Pdp.HasCSVData;
                // Character/binary and one/multiple are each a pair of radio buttons driven by a
                // single boolean, so exactly one of each pair is ticked.
                radioButtonCharacter.Checked = pdNewGlobal.Pdp.BinaryDataFormat == false;
                radioButtonBinary.Checked = pdNewGlobal.Pdp.BinaryDataFormat;
                radioButtonOne.Checked = itsCard == false;
                radioButtonMultiple.Checked = itsCard;
                // Frozen must be tested first because manualLocs is also true when locations are
                // frozen; testing manualLocs first would tick Manual for a frozen project.
                if (fixedLocs)
                {
                    radioButtonLocationsFrozen.Checked = true;
                }
                else
                {
                    if (manualLocs)
                    {
                        radioButtonLocationsManual.Checked = true;
                    }
                    else
                    {
                        radioButtonLocationsAutomatic.Checked = true;
                    }
                }
                textBoxCodeOrder.Text = pdNewGlobal.Pdp.DataCodeOrder;
                // The total label and record length are written only for non-card data; for card
                // data this code does not touch them.
                if (!itsCard)
                {
                    labelTotal.Enabled = true;
                    textBoxTotal.Text = pdNewGlobal.Pdp.RecordLength.ToString();
                }
                checkBoxHasJob.Checked = hasJob;
                // The job label, name and location are written only when hasJob is true.
                if (hasJob)
                {
                    labelJobName.Enabled = true;
                    textBoxJobName.Text = pdNewGlobal.Pdp.JobName;
                    labelLocationJob.Enabled = true;
                    textBoxLocationJob.Text = pdNewGlobal.Pdp.LocationJob.ToString();
                }
                textBoxSerialCSVHeader.Text = pdNewGlobal.Pdp.SerialCSVHeader;
                textBoxSerialWidth.Text = pdNewGlobal.Pdp.WidthSerial.ToString();
                textBoxLocationSerial.Text = pdNewGlobal.Pdp.LocationSerial.ToString();
                // Card width and card location are written only for card data, matching the
                // enabled states set above.
                if (itsCard)
                {
                    labelCardWidth.Enabled = true;
                    textBoxCardWidth.Text = pdNewGlobal.Pdp.WidthCard.ToString();
                    labelLocationCard.Enabled = true;
                    textBoxLocationCard.Text = pdNewGlobal.Pdp.LocationCard.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_RawData, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            #endregion
            #region "Inputs"
            try
            {
                checkBoxClassicInput.Enabled = true;
                checkBoxUnallocated.Enabled = true;
                checkBoxUseAllDigits.Enabled = true;
                checkBoxShowLocations.Enabled = true;
                checkBoxBackupEveryRecord.Enabled = true;

                checkBoxClassicInput.Checked = pdNewGlobal.Pdp.ClassicInput;
                checkBoxUnallocated.Checked = pdNewGlobal.Pdp.RejectUnallocated;
                checkBoxUseAllDigits.Checked = pdNewGlobal.Pdp.UseAllDigits;
                checkBoxShowLocations.Checked = pdNewGlobal.Pdp.LocationsInInput;
                checkBoxBackupEveryRecord.Checked = pdNewGlobal.Pdp.BackupEveryRecord;
                // The reserved serial ranges sit on this tab and are filled by their own helper,
                // which reports its own errors.
                ShowReservedSerials();
                checkBoxUseExecute.Enabled = true;
                checkBoxUseExecute.Checked = pdNewGlobal.Pdp.UsesExecute;
                // The execute file name is shown only while UsesExecute is on. Otherwise the box
                // and its label are blanked and disabled, so no stale name is left visible.
                if (pdNewGlobal.Pdp.UsesExecute)
                {
                    textBoxExecuteFile.Enabled = true;
                    textBoxExecuteFile.Text = pdNewGlobal.Pdp.StrExecuteFile;
                    labelExecuteFile.Enabled = true;
                }
                else
                {
                    textBoxExecuteFile.Enabled = false;
                    textBoxExecuteFile.Text = "";
                    labelExecuteFile.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            #endregion
            #region "Downloads"
            checkBoxUseDownload.Enabled = true;
            checkBoxUseDownload.Checked = pdNewGlobal.Pdp.UsesDownload;
            // The folder label is hidden here and turned back on by either the SFTP download
            // branch or the SFTP upload branch below. It therefore shows whenever at least one of
            // the two uses SFTP, provided the upload region runs after this one.
            labelFolderVersion.Visible = false;
            if (pdNewGlobal.Pdp.UsesDownload)
            {
                checkBoxDownloadSSH.Enabled = true;
                textBoxURLForFTPDown.Enabled = true;
                textBoxUserForFTPDown.Enabled = true;
                textBoxPasswordForFTPDown.Enabled = true;
                buttonShowDownloadPassword.Enabled = true;
                buttonShowDownloadPassword.Visible = true;
                checkBoxDownloadSSH.Checked = pdNewGlobal.Pdp.UsesDownloadSFTP;
                // The stored URL, user and folder are passed through Scramble.UnscrambleText for
                // display, while the password goes through Scramble.UnscrambleTwo.
                textBoxURLForFTPDown.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrDownloadURL);
                textBoxUserForFTPDown.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrDownloadUser);
                textBoxPasswordForFTPDown.Text = Scramble.UnscrambleTwo(pdNewGlobal.Pdp.StrDownloadPassword);
                labelURLforFTPDown.Enabled = true;
                labelUserForFTPDown.Enabled = true;
                labelPasswordForFTPDown.Enabled = true;
                // A folder is shown only for SFTP downloads. Backslashes in the stored folder
                // become forward slashes for display, so in\data appears as in/data.
                if (pdNewGlobal.Pdp.UsesDownloadSFTP)
                {
                    labelFolderVersion.Visible = true;
                    labelFolderVersion.Enabled = true;
                    textBoxFolderForFTPDown.Enabled = true;
                    labelFolderForFTPDown.Enabled = true;
                    textBoxFolderForFTPDown.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrDownloadFolder).Replace('\\', '/');
                }
            }
            else
            {
                // With downloads off, every field is blanked as well as disabled, so switching the
                // option on later starts from empty boxes.
                checkBoxDownloadSSH.Enabled = false;
                textBoxURLForFTPDown.Enabled = false;
                textBoxUserForFTPDown.Enabled = false;
                textBoxPasswordForFTPDown.Enabled = false;
                buttonShowDownloadPassword.Enabled = false;
                buttonShowDownloadPassword.Visible = false;
                textBoxFolderForFTPDown.Enabled = false;
                textBoxURLForFTPDown.Text = "";
                textBoxUserForFTPDown.Text = "";
                textBoxPasswordForFTPDown.Text = "";
                textBoxFolderForFTPDown.Text = "";
                labelURLforFTPDown.Enabled = false;
                labelUserForFTPDown.Enabled = false;
                labelPasswordForFTPDown.Enabled = false;
            }
            #endregion
            #region "Uploads"
            checkBoxUseUpload.Enabled = true;
            checkBoxUseUpload.Checked = pdNewGlobal.Pdp.UsesUpload;
            if (pdNewGlobal.Pdp.UsesUpload)
            {
                checkBoxUploadSSH.Enabled = true;
                textBoxURLForFTP.Enabled = true;
                textBoxUserForFTP.Enabled = true;
                textBoxPasswordForFTP.Enabled = true;
                buttonShowUploadPassword.Enabled = true;
                buttonShowUploadPassword.Visible = true;
                checkBoxUploadSSH.Checked = pdNewGlobal.Pdp.UsesUploadSFTP;
                textBoxURLForFTP.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrUploadURL);
                textBoxUserForFTP.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrUploadUser);
                textBoxPasswordForFTP.Text = Scramble.UnscrambleTwo(pdNewGlobal.Pdp.StrUploadPassword);
                labelURLforFTP.Enabled = true;
                labelUserForFTP.Enabled = true;
                labelPasswordForFTP.Enabled = true;
                if (pdNewGlobal.Pdp.UsesUploadSFTP)
                {
                    labelFolderVersion.Visible = true;
                    labelFolderVersion.Enabled = true;
                    textBoxFolderForFTP.Enabled = true;
                    labelFolderForFTP.Enabled = true;
                    // An SFTP upload with a blank folder gets a default made from "Data_" plus the
                    // study name; for example, study ABC gives Data_ABC. The scrambled value is
                    // written back into the settings and globalHasChanged is set, so simply
                    // showing the screen can mark the global settings as changed.
                    if (string.IsNullOrWhiteSpace(pdNewGlobal.Pdp.StrUploadFolder))
                    {
                        pdNewGlobal.Pdp.StrUploadFolder = Scramble.ScrambleText("Data_" + pdNewGlobal.Pdp.strStudyName);
                        globalHasChanged = true;
                    }
                    // As with downloads, backslashes in the stored upload folder are shown as
                    // forward slashes.
                    textBoxFolderForFTP.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrUploadFolder).Replace('\\', '/');
                }
            }
            else
            {
                checkBoxUploadSSH.Enabled = false;
                textBoxURLForFTP.Enabled = false;
                textBoxUserForFTP.Enabled = false;
                textBoxPasswordForFTP.Enabled = false;
                buttonShowUploadPassword.Enabled = false;
                buttonShowUploadPassword.Visible = false;
                textBoxFolderForFTP.Enabled = false;
                textBoxURLForFTP.Text = "";
                textBoxUserForFTP.Text = "";
                textBoxPasswordForFTP.Text = "";
                textBoxFolderForFTP.Text = "";
                labelURLforFTP.Enabled = false;
                labelUserForFTP.Enabled = false;
                labelPasswordForFTP.Enabled = false;
            }
            #endregion
            #region "Apps"
            try
            {
                checkBoxAvailableAddSerial.Enabled = true;
                checkBoxAvailableNotTried.Enabled = true;
                checkBoxAvailableSample.Enabled = true;
                checkBoxPrivateApps.Enabled = true;
                checkBoxPhoneHide.Enabled = true;


                // The dialler flag governs the whole dialler block. When it is on, address, port,
                // socket choice, PDS button and call-end options are filled and enabled. When it
                // is off, all of them are cleared and disabled, and both socket radio buttons are
                // left unticked.
                if (pdNewGlobal.Pdp.NeedsDialler)
                {
                    checkBoxDialler.Checked = true;
                    textBoxDiallerAddress.Text = pdNewGlobal.Pdp.strDiallerAddress;
                    textBoxDiallerAddress.Enabled = true;
                    labelDiallerAddress.Enabled = true;
                    textBoxDiallerPort.Text = pdNewGlobal.Pdp.strDiallerPort;
                    textBoxDiallerPort.Enabled = true;
                    labelDiallerPort.Enabled = true;

                    radioButtonNativePDS.Enabled = true;
                    radioButtonInvadePDS.Enabled = true;
                    // Only SocketCATI.Invade selects the Invade button; any other socket value
                    // falls back to Native.
                    if (pdNewGlobal.Pdp.SocketToUse == SocketCATI.Invade)
                    {
                        radioButtonNativePDS.Checked = false;
                        radioButtonInvadePDS.Checked = true;
                    }
                    else
                    {
                        radioButtonNativePDS.Checked = true;
                        radioButtonInvadePDS.Checked = false;
                    }
                    // The Available boxes are the inverse of the stored Hide flags; for example,
                    // HideButtonPDS false ticks checkBoxAvailablePDS. The wait-seconds field can
                    // be edited and shows its value only while the PDS button is available.
                    checkBoxAvailablePDS.Checked = !pdNewGlobal.Pdp.HideButtonPDS;
                    checkBoxAvailablePDS.Enabled = true;
                    if (!pdNewGlobal.Pdp.HideButtonPDS)
                    {
                        labelSecondsWait.Enabled = true;
                        textBoxSecondsWait.Enabled = true;
                        textBoxSecondsWait.Text = pdNewGlobal.Pdp.SecondsWaitForPDS.ToString();
                    }
                    else
                    {
                        labelSecondsWait.Enabled = false;
                        textBoxSecondsWait.Enabled = false;
                        textBoxSecondsWait.Text = "";
                    }
                    checkBoxInputCallEnd.Checked = pdNewGlobal.Pdp.NeedsCallEndInfo;
                    checkBoxInputCallEnd.Enabled = true;
                }
                else
                {
                    checkBoxDialler.Checked = false;
                    textBoxDiallerAddress.Text = "";
                    textBoxDiallerAddress.Enabled = false;
                    labelDiallerAddress.Enabled = false;
                    textBoxDiallerPort.Text = "";
                    textBoxDiallerPort.Enabled = false;
                    labelDiallerPort.Enabled = false;

                    radioButtonNativePDS.Enabled = false;
                    radioButtonInvadePDS.Enabled = false;
                    radioButtonNativePDS.Checked = false;
                    radioButtonInvadePDS.Checked = false;

                    checkBoxAvailablePDS.Checked = false;
                    checkBoxAvailablePDS.Enabled = false;

                    labelSecondsWait.Enabled = false;
                    textBoxSecondsWait.Enabled = false;
                    textBoxSecondsWait.Text = "";

                    checkBoxInputCallEnd.Checked = false;
                    checkBoxInputCallEnd.Enabled = false;
                }



                // The same inversion applies to the other three buttons, and these are set
                // whatever the dialler setting is.
                checkBoxAvailableAddSerial.Checked = !pdNewGlobal.Pdp.HideButtonAddSerial;
                checkBoxAvailableNotTried.Checked = !pdNewGlobal.Pdp.HideButtonNotTried;
                checkBoxAvailableSample.Checked = !pdNewGlobal.Pdp.HideButtonSample;

                // The stored hours value is one more than the displayed value, and 0 means private
                // apps are off. A stored 1 shows 0 hours, and a stored 25 shows 24.
                if (pdNewGlobal.Pdp.HoursWaitForMeAPP > 0)
                {
                    textBoxHours.Enabled = true;
                    labelHoursWait.Enabled = true;
                    checkBoxPrivateApps.Checked = true;
                    textBoxHours.Text = (pdNewGlobal.Pdp.HoursWaitForMeAPP - 1).ToString();
                }
                else
                {
                    checkBoxPrivateApps.Checked = false;
                    textBoxHours.Text = "";
                }

                checkBoxPhoneHide.Checked = pdNewGlobal.Pdp.PhoneNumbersHide;

                labelSetRanges.Enabled = true;
                buttonRangeApp.Enabled = true;
                buttonRangeDead.Enabled = true;
                labelRangeApp.Enabled = true;
                labelRangeDead.Enabled = true;


                // The range labels are filled by their own helper after their buttons have been
                // enabled.
                ShowGlobalRanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            #endregion
            #region "CardTypes"
            try
            {
                // Non-card projects only get a notice on this tab; none of the card controls below
                // are set for them.
                if (!itsCard)
                {
                    labelNotCardTypes.Visible = true;
                }
                else
                {
                    labelNotCardTypes.Visible = false;
                    radioButton2Digit.Enabled = !fixedLocs;
                    radioButton3Digit.Enabled = !fixedLocs;

                    labelCardLength.Enabled = true;
                    textBoxCardLength.Enabled = !fixedLocs;

                    // Adding card numbers needs manualLocs, which here includes Frozen as well as
                    // Manual.
                    labelCardNew.Enabled = manualLocs;
                    textBoxCardNew.Enabled = manualLocs;
                    buttonAddCard.Enabled = manualLocs;

                    listViewCardTypes.SmallImageList = imageListCardTypes;
                    listViewCardTypes.Items.Clear();
                    listViewCardTypes.Show();

                    // The card list can be edited only for Manual locations, not Frozen or
                    // Automatic.
                    listViewCardTypes.Enabled = !fixedLocs & manualLocs;

                    // The list was cleared just above, so nothing is selected at this point and
                    // both selection-dependent controls start disabled.
                    checkBoxFixed.Enabled = manualLocs && listViewCardTypes.SelectedIndices.Count > 0 && listViewCardTypes.SelectedIndices[0] >= 0;
                    buttonDeleteCard.Enabled = !fixedLocs & manualLocs && listViewCardTypes.SelectedIndices.Count > 0 && listViewCardTypes.SelectedIndices[0] >= 0;

                    // A DigitsForCard of 3 selects three digits; any other value, including 0,
                    // selects two.
                    if (pdNewGlobal.Pdp.DigitsForCard == 3)
                    {
                        radioButton3Digit.Checked = true;
                    }
                    else
                    {
                        radioButton2Digit.Checked = true;
                    }
                    textBoxCardLength.Text = pdNewGlobal.Pdp.RecordLength.ToString();
                    // A missing card collection is replaced with an empty one on the settings
                    // object itself, and Sort is called on that stored collection before it is
                    // listed.
                    if (pdNewGlobal.Pdp.CardNumberCollection == null)
                    {
                        pdNewGlobal.Pdp.CardNumberCollection = new CardNumberCollection();
                    }
                    pdNewGlobal.Pdp.CardNumberCollection.Sort();

                    // next ends up one above the largest card number, starting from 1, and
                    // pre-fills the new-card box. Cards 1, 2 and 5 give 6, and an empty collection
                    // gives 1.
                    short next;
                    next = 1;
                    ListViewItem lviCard;
                    foreach (CardNumber cn in pdNewGlobal.Pdp.CardNumberCollection)
                    {
                        lviCard = new ListViewItem(cn.CardNumberValue.ToString())
                        {
                            Tag = cn
                        };
                        // Image 0 marks fixed-list cards and image 1 marks every other card type;
                        // each item's Tag holds its CardNumber for later lookup.
                        if (cn.CardType == CardTypes.FixedList)
                        {
                            lviCard.ImageIndex = 0;
                        }
                        else
                        {
                            lviCard.ImageIndex = 1;
                        }
                        listViewCardTypes.Items.Add(lviCard);
                        if (cn.CardNumberValue >= next)
                        {
                            next = (short)(cn.CardNumberValue + 1);
                        }
                    }
                    textBoxCardNew.Text = next.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_CardTypes, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            #endregion
            // The description, title and footer texts are filled last; inGlobalShow is cleared
            // only after this block.
            try
            {
                labelDescription.Enabled = true;
                textBoxDescription.Enabled = true;
                labelTitle.Enabled = true;
                textBoxTitle.Enabled = true;
                labelFooter.Enabled = true;
                textBoxFooter.Enabled = true;

                // ProjectTitle goes into the description box and AnalysisTitle into the title box.
                textBoxDescription.Text = pdNewGlobal.Pdp.ProjectTitle;
                textBoxTitle.Text = pdNewGlobal.Pdp.AnalysisTitle;
                textBoxFooter.Text = pdNewGlobal.Pdp.Footer;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_Texts, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            inGlobalShow = false;

        }

        /// <summary>
        /// Shows the app and dead response ranges as "start - end"; for example, start 10 and end
        /// 20 give "10 - 20". A start of 1 or less counts as unset and shows strNotSet, whatever
        /// the end value is.
        /// </summary>
        void ShowGlobalRanges()
        {
            try
            {
                if (pdNewGlobal.Pdp.ResponseAppStart <= 1)
                {
                    labelRangeApp.Text = strNotSet;
                }
                else
                {
                    labelRangeApp.Text = pdNewGlobal.Pdp.ResponseAppStart.ToString() + " - " + pdNewGlobal.Pdp.ResponseAppEnd.ToString();
                }
                if (pdNewGlobal.Pdp.ResponseDeadStart <= 1)
                {
                    labelRangeDead.Text = strNotSet;
                }
                else
                {
                    labelRangeDead.Text = pdNewGlobal.Pdp.ResponseDeadStart.ToString() + " - " + pdNewGlobal.Pdp.ResponseDeadEnd.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Serial widths of five or less all return 99999, so a width of 3 still gives 99999. Wider
        /// serials hand the width to General.GetMaxLong.
        /// </summary>
        long GetMaxSerial()
        {
            if (pdNewGlobal.Pdp.WidthSerial <= 5)
            {
                return 99999;
            }
            else
            {
                return General.GetMaxLong(pdNewGlobal.Pdp.WidthSerial);
            }
        }
        #endregion

        /// <summary>
        /// Reserved serials are read as three from/to pairs: sample at positions 0 and 1, program
        /// at 2 and 3, and user at 4 and 5. A null list or one with fewer than six entries unticks
        /// the box, then disables and blanks every range field.
        /// </summary>
        void ShowReservedSerials()
        {
            try
            {
                checkBoxReserve.Enabled = true;
                List<long> res;
                res = pdNewGlobal.Pdp.ReservedSerials;
                bool ticked = res != null && res.Count >= 6;
                checkBoxReserve.Checked = ticked;
                textBoxSampleFrom.Enabled = ticked;
                textBoxSampleTo.Enabled = ticked;
                textBoxProgramFrom.Enabled = ticked;
                textBoxProgramTo.Enabled = ticked;
                textBoxUserFrom.Enabled = ticked;
                textBoxUserTo.Enabled = ticked;
                labelSerialFrom.Enabled = ticked;
                labelSerialTo.Enabled = ticked;
                labelReserveSample.Enabled = ticked;
                labelReserveProgram.Enabled = ticked;
                labelReserveUser.Enabled = ticked;
                labelReserveLeave.Enabled = ticked;
                if (ticked)
                {
                    // A pair is shown only when both ends are positive. For example, [1000, 1999,
                    // 0, 0, 5000, 5999] fills sample and user and leaves program blank. Entries
                    // beyond the sixth are ignored.
                    if (res[0] > 0 && res[1] > 0)
                    {
                        textBoxSampleFrom.Text = res[0].ToString();
                        textBoxSampleTo.Text = res[1].ToString();
                    }
                    else
                    {
                        textBoxSampleFrom.Text = "";
                        textBoxSampleTo.Text = "";
                    }
                    if (res[2] > 0 && res[3] > 0)
                    {
                        textBoxProgramFrom.Text = res[2].ToString();
                        textBoxProgramTo.Text = res[3].ToString();
                    }
                    else
                    {
                        textBoxProgramFrom.Text = "";
                        textBoxProgramTo.Text = "";
                    }
                    if (res[4] > 0 && res[5] > 0)
                    {
                        textBoxUserFrom.Text = res[4].ToString();
                        textBoxUserTo.Text = res[5].ToString();
                    }
                    else
                    {
                        textBoxUserFrom.Text = "";
                        textBoxUserTo.Text = "";
                    }
                }
                else
                {
                    textBoxSampleFrom.Text = "";
                    textBoxSampleTo.Text = "";
                    textBoxProgramFrom.Text = "";
                    textBoxProgramTo.Text = "";
                    textBoxUserFrom.Text = "";
                    textBoxUserTo.Text = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, INF_Banner_Screen + INF_Separator_Text + INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        void CheckReservedSerials()
        {
            List<long> res;
            res = pdNewGlobal.Pdp.ReservedSerials;
            if (res != null && res.Count >= 6)
            {
            }
        }

    }
}
