/*
 * Copies the values of the one tab named by pgtLast from the form's controls into pdNewGlobal.Pdp
 * and checks them, returning true only when nothing was rejected. A disabled control is mostly
 * skipped, so its stored value is kept. On an error the user gets a message box, the switch
 * usually stops early through break, and the tab in pgtLast is selected with the offending text
 * box focused. After the tab's own checks, the study name may also be checked and cleaned when the
 * Invade dialler socket is in use or the FTP tab is selected. inGlobalCheck is raised for the
 * whole run and lowered on both return paths.
 */
using System;
using System.Windows.Forms;


using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;





namespace VeldaTro.Britenix.Program
{
	public partial class FormProjectGlobal : Form
		{
		///<summary>Checks all global data entries</summary>
		///<returns>'true' if everything OK</returns>
		private bool GlobalFlagsOK()
			{
			// Set on entry and cleared on each of the two returns at the end, so the flag stays up
			// while message boxes and focus changes run.
			inGlobalCheck=true;

			// Receives each number parsed by CompanionTools.ValueFromTextBox; it is reused by
			// every numeric field in every case.
			int ins;

			string strChecked;

			// Stays true unless some check fails; a failure then sends the code down the
			// tab-selecting branch at the end instead of returning true.
			bool boolNoErrors=true;

			// Remembers the last text box that failed, so that the error path can focus it and
			// select its text; it stays null for check-box or FTP failures.
			TextBox fontBadControl=null;

			// Only the tab the user last worked on is read, so one call never copies or checks the
			// controls of any other tab.
			switch (this.pgtLast) {
				case ProjectGlobalTabs.General:
					this.pdNewGlobal.Pdp.strStudyName=this.textBoxStudyName.Text;

					if (this.comboBoxEntryLength.Enabled) {
						try {
							// If SelectedItem is null or not an integer, the empty catch swallows
							// the exception and EntryNameMax keeps its previous value.
							this.pdNewGlobal.Pdp.EntryNameMax=Int32.Parse(this.comboBoxEntryLength.SelectedItem.ToString());
							} catch { }
						}

					this.pdNewGlobal.Pdp.NamesUpper=this.checkBoxUpperNames.Checked;
					this.pdNewGlobal.Pdp.AllowEmptyTexts=this.checkBoxAllowEmptyTexts.Checked;
					this.pdNewGlobal.Pdp.IgnoreCarryForward=this.checkBoxIgnoreCarry.Checked;
					this.pdNewGlobal.Pdp.IgnoreAmbiguous=this.checkBoxIgnoreAmbiguous.Checked;
					this.pdNewGlobal.Pdp.IgnoreReject=this.checkBoxIgnoreReject.Checked;
					this.pdNewGlobal.Pdp.FarEast=this.checkBoxEastAsian.Checked;
					this.pdNewGlobal.Pdp.IndividualForNew=this.checkBoxIndividualNew.Checked;
					this.pdNewGlobal.Pdp.PasteAsMulti=this.checkBoxPasteAsMulti.Checked;

					// This and the other Enabled guards leave the stored setting as it was
					// whenever the control has been switched off on the form.
					if (this.checkBoxNoScanBeforeSave.Enabled) {
						this.pdNewGlobal.Pdp.NoScanBeforeSave=this.checkBoxNoScanBeforeSave.Checked;
						}
					this.pdNewGlobal.Pdp.ZeroFillResponses=this.checkBoxZeroFillResponses.Checked;
					this.pdNewGlobal.Pdp.MultiFixedResponses=this.checkBoxMultiFixed.Checked;
					if (this.checkBoxNoExportUnallocated.Enabled) {
						this.pdNewGlobal.Pdp.NoExportUnallocated=this.checkBoxNoExportUnallocated.Checked;
						}
					if (this.checkBoxNoExportEmpty.Enabled) {
						this.pdNewGlobal.Pdp.NoExportEmpty=this.checkBoxNoExportEmpty.Checked;
						}

					if (this.checkBoxQuestionNames.Enabled) {
						this.pdNewGlobal.Pdp.QuestionNames=this.checkBoxQuestionNames.Checked;
						}
					if (this.checkBoxOldLabelsCL.Enabled) {
						this.pdNewGlobal.Pdp.OldStyleLabelsSTP=this.checkBoxOldLabelsCL.Checked;
						}

					// CL tables preferences
					if (this.checkBoxPreferTXT.Enabled) {
						this.pdNewGlobal.Pdp.PreferTextTables=this.checkBoxPreferTXT.Checked;
						}
					if (this.checkBoxTablesNoBOM.Enabled) {
						this.pdNewGlobal.Pdp.TablesNoBOM=this.checkBoxTablesNoBOM.Checked;
						}
					if (this.textBoxMaxCharsTables.Enabled) {
						// Accepts only values from 20 to 4000, the bounds passed here; on failure
						// the break leaves the switch, so none of the settings below this point on
						// the tab are copied.
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxMaxCharsTables, false, 20, 4000, out ins, false)) {
							fontBadControl=this.textBoxMaxCharsTables;
							MessageBox.Show(AllTexts.ERR_Global_MaxCharsCL, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.MaxCharsCL=ins;
						}

					if (this.textBoxMaxCharsIdentifiers.Enabled) {
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxMaxCharsIdentifiers, false, 0, 4, out ins, false)) {
							fontBadControl=this.textBoxMaxCharsIdentifiers;
							MessageBox.Show(AllTexts.ERR_Global_MaxIdentifiers, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.MaxCharsIdentifiers=ins;
						}

					if (this.checkBoxMarkerSep.Enabled) {
						this.pdNewGlobal.Pdp.MarkerSep=this.checkBoxMarkerSep.Checked;
						}

					if (this.checkBoxAveragesAsQuestion.Enabled) {
						this.pdNewGlobal.Pdp.MeansAsQuestion=this.checkBoxAveragesAsQuestion.Checked;
						}

					// Unlike the checks above it, a bad minimum does not break, because it is the
					// last check in this case anyway.
					if (this.checkBoxMinimum.Enabled) {
						if (this.checkBoxMinimum.Checked) {
							if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxMinimum, false, 1, Int32.MaxValue, out ins, false)) {
								fontBadControl=this.textBoxMinimum;
								MessageBox.Show(AllTexts.ERR_Global_MinShow, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
								boolNoErrors=false;
								}
							else {
								this.pdNewGlobal.Pdp.MinimumToShow=ins;
								}
							}
						else {
							// An unchecked or disabled minimum is stored as 0, so 0 stands for no
							// minimum, while a real minimum must be at least 1.
							this.pdNewGlobal.Pdp.MinimumToShow=0;
							}
						}
					else {
						this.pdNewGlobal.Pdp.MinimumToShow=0;
						}
					break;

				case ProjectGlobalTabs.RawData:
					this.pdNewGlobal.Pdp.HasCSVData=this.checkBoxHasCSVData.Checked;

					if (this.radioButtonBinary.Enabled) {
						this.pdNewGlobal.Pdp.BinaryDataFormat=this.radioButtonBinary.Checked;
						}
					if (this.radioButtonMultiple.Enabled) {
						this.pdNewGlobal.Pdp.CardDataFormat=this.radioButtonMultiple.Checked;
						}

					// The code order text must pass CheckEntryClass.DataCodeOrderOK before it
					// replaces DataCodeOrder; a rejected string is never stored.
					if (this.textBoxCodeOrder.Enabled) {
						strChecked=this.textBoxCodeOrder.Text;
						if (!CheckEntryClass.DataCodeOrderOK(strChecked)) {
							fontBadControl=this.textBoxCodeOrder;
							MessageBox.Show(AllTexts.ERR_Global_CodeOrder, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.DataCodeOrder=strChecked;
						}

					// RecordLength is stored here before the location checks below, which use it
					// for their upper bounds; moving this block after them would check against the
					// old length.
					if (this.textBoxTotal.Enabled) {
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxTotal, false, 1, Int32.MaxValue, out ins, false)) {
							fontBadControl=this.textBoxTotal;
							MessageBox.Show(AllTexts.ERR_Global_RecordLength, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.RecordLength=ins;
						}

					if (this.checkBoxHasJob.Enabled) {
						if (this.checkBoxHasJob.Checked) {
							this.pdNewGlobal.Pdp.JobName=this.textBoxJobName.Text.Trim();	// RecordLength is already set if TextBoxTotal checked above if enabled
							}
						else {
							this.pdNewGlobal.Pdp.JobName="";
							}
						}

					if (this.textBoxSerialCSVHeader.Enabled) {
						this.pdNewGlobal.Pdp.SerialCSVHeader=this.textBoxSerialCSVHeader.Text.Trim();
						}

					if (this.textBoxSerialWidth.Enabled) {
						// The serial width may be 0 to 15; it is stored before the serial location
						// check, which subtracts it from the record length.
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxSerialWidth, false, 0, 15, out ins, false)) {
							fontBadControl=this.textBoxSerialWidth;
							MessageBox.Show(AllTexts.ERR_Global_Serial, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.WidthSerial=ins;
						// A zero width means no serial field, so its location is reset to 0 as
						// well; the later location check can still overwrite it if that box is
						// enabled.
						if (ins==0) {
							this.pdNewGlobal.Pdp.LocationSerial=0;
							}
						}

					if (this.textBoxCardWidth.Enabled) {
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxCardWidth, false, 1, Int32.MaxValue, out ins, false)) {
							fontBadControl=this.textBoxCardWidth;
							MessageBox.Show(AllTexts.ERR_Global_Card, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.WidthCard=ins;
						}

					// The job location is checked only while the job option is both enabled and
					// ticked, since JobName is empty otherwise.
					if (this.checkBoxHasJob.Enabled && this.checkBoxHasJob.Checked && this.textBoxLocationJob.Enabled) {
						// With absolute location treatment there is no upper bound beyond
						// Int32.MaxValue.
						int rl=Int32.MaxValue;
						if (this.pdNewGlobal.Pdp.DataLocationTreatment!=DataLocationTreatments.Absolute) {
							// The job name must fit inside the record: with RecordLength 80 and a
							// job name of length 3, the last allowed start is 80-3+1 = 78.
							rl=this.pdNewGlobal.Pdp.RecordLength-General.TextLength(this.pdNewGlobal.Pdp.JobName)+1;
							}
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxLocationJob, false, 1, rl, out ins, false)) {
							fontBadControl=this.textBoxLocationJob;
							MessageBox.Show(AllTexts.ERR_Global_Job, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.LocationJob=ins;
						}

					if (this.textBoxLocationSerial.Enabled) {
						int rl=Int32.MaxValue;
						if (this.pdNewGlobal.Pdp.DataLocationTreatment!=DataLocationTreatments.Absolute) {
							// Same bound for the serial: with RecordLength 80 and WidthSerial 5
							// the location may be 1 to 76, so the field ends at column 80.
							rl=this.pdNewGlobal.Pdp.RecordLength-this.pdNewGlobal.Pdp.WidthSerial+1;
							}
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxLocationSerial, false, 1, rl, out ins, false)) {
							fontBadControl=this.textBoxLocationSerial;
							MessageBox.Show(AllTexts.ERR_Global_Serial, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.LocationSerial=ins;
						}

					if (this.textBoxLocationCard.Enabled) {
						int rl=Int32.MaxValue;
						if (this.pdNewGlobal.Pdp.DataLocationTreatment!=DataLocationTreatments.Absolute) {
							// Same bound for the card field, using WidthCard stored just above;
							// with RecordLength 80 and WidthCard 2 the card may start at 1 to 79.
							rl=this.pdNewGlobal.Pdp.RecordLength-this.pdNewGlobal.Pdp.WidthCard+1;
							}
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxLocationCard, false, 1, rl, out ins, false)) {
							fontBadControl=this.textBoxLocationCard;
							MessageBox.Show(AllTexts.ERR_Global_Card, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.LocationCard=ins;
						}
					break;

				case ProjectGlobalTabs.Input:
					this.pdNewGlobal.Pdp.ClassicInput=this.checkBoxClassicInput.Checked;
					this.pdNewGlobal.Pdp.RejectUnallocated=this.checkBoxUnallocated.Checked;
					this.pdNewGlobal.Pdp.UseAllDigits=this.checkBoxUseAllDigits.Checked;

					this.pdNewGlobal.Pdp.LocationsInInput=this.checkBoxShowLocations.Checked;
					this.pdNewGlobal.Pdp.BackupEveryRecord=this.checkBoxBackupEveryRecord.Checked;

					this.pdNewGlobal.Pdp.UsesExecute=this.checkBoxUseExecute.Checked;
					// The execute file is stored even when it is blank; the blank value is then
					// reported as an error, but the switch is not left early.
					if (this.pdNewGlobal.Pdp.UsesExecute) {
						string stringExecute=this.textBoxExecuteFile.Text.Trim();
						this.pdNewGlobal.Pdp.StrExecuteFile=stringExecute;
						if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrExecuteFile)) {
							MessageBox.Show(AllTexts.ERR_Global_ExecuteA, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							}
						}
					break;

				case ProjectGlobalTabs.FTP:
					this.pdNewGlobal.Pdp.UsesDownload=this.checkBoxUseDownload.Checked;
					// Download settings are only read and checked while downloads are switched on;
					// the ticked state itself is always stored.
					if (this.pdNewGlobal.Pdp.UsesDownload) {
						string strCheckIt=this.textBoxURLForFTPDown.Text.Trim();
						string strUser=this.textBoxUserForFTPDown.Text.Trim();
						string strPassword=this.textBoxPasswordForFTPDown.Text.Trim();
						string strFolder=this.textBoxFolderForFTPDown.Text.Trim();
						// URL, user and folder go through Scramble.ScrambleText and the password
						// through Scramble.ScrambleTwo before storage; the folder's backslashes
						// become forward slashes first.
						this.pdNewGlobal.Pdp.StrDownloadURL=Scramble.ScrambleText(strCheckIt);
						this.pdNewGlobal.Pdp.StrDownloadUser=Scramble.ScrambleText(strUser);
						this.pdNewGlobal.Pdp.StrDownloadPassword=Scramble.ScrambleTwo(strPassword);
						this.pdNewGlobal.Pdp.StrDownloadFolder=Scramble.ScrambleText(strFolder.Replace('\\','/'));
						// The emptiness test runs on the stored scrambled values, not on the raw
						// text; the folder is not required. A failure here breaks out, so the
						// upload part below is skipped as well.
						if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrDownloadURL) ||
							string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrDownloadUser) ||
							string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrDownloadPassword)) {
							MessageBox.Show(AllTexts.ERR_Global_DownloadFTP, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						// The joined URL, user, password and folder act as a key for the last
						// checked combination. It is updated before the network check, so the same
						// combination is not checked again on a later call, whatever the result
						// was.
						if (strCheckIt+"/"+strUser+"/"+strPassword+"/"+strFolder!=this.strDownloadChecked) {
							this.strDownloadChecked=strCheckIt+"/"+strUser+"/"+strPassword+"/"+strFolder;
							Cursor csFtpSaved=this.Cursor;
							this.Cursor=Cursors.WaitCursor;
							try {
								// UsesDownloadSFTP picks the SFTP check, which also gets the
								// folder; otherwise the FTPS check runs without it.
								if (this.pdNewGlobal.Pdp.UsesDownloadSFTP) {
									if (!HandleSFTP.SftpCheckSiteAccess(".qpsmrinp", "Input distributing", strCheckIt, strUser, strPassword, strFolder)) {
										boolNoErrors=false;
										}
									}
								else {
									if (!HandleFTPS.FtpsCheckSiteAccess(".qpsmrinp", "Input distributing", strCheckIt, strUser, strPassword)) {
										boolNoErrors=false;
										}
									}
								} 
							catch (Exception exf) {
								MessageBox.Show(exf.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
								} 
							finally {
								// The saved cursor is put back in finally, so the wait cursor does
								// not remain after a failed or throwing check.
								this.Cursor=csFtpSaved;
								}
							}
						}

					this.pdNewGlobal.Pdp.UsesUpload=this.checkBoxUseUpload.Checked;
					// Upload follows the same steps as download, but the folder keeps its
					// backslashes, and a missing field does not break, so the remaining steps
					// still run.
					if (this.pdNewGlobal.Pdp.UsesUpload) {
						string strCheckIt=this.textBoxURLForFTP.Text.Trim();
						string strUser=this.textBoxUserForFTP.Text.Trim();
						string strPassword=this.textBoxPasswordForFTP.Text.Trim();
						string strFolder=this.textBoxFolderForFTP.Text.Trim();
						this.pdNewGlobal.Pdp.StrUploadURL=Scramble.ScrambleText(strCheckIt);
						this.pdNewGlobal.Pdp.StrUploadUser=Scramble.ScrambleText(strUser);
						this.pdNewGlobal.Pdp.StrUploadPassword=Scramble.ScrambleTwo(strPassword);
						this.pdNewGlobal.Pdp.StrUploadFolder=Scramble.ScrambleText(strFolder);

						if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrUploadURL) ||
							string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrUploadUser) ||
							string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrUploadPassword)) {
							MessageBox.Show(AllTexts.ERR_Global_UploadFTP, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							}
						else if (strCheckIt+"/"+strUser+"/"+strPassword+"/"+strFolder!=this.strUploadChecked) {
							this.strUploadChecked=strCheckIt+"/"+strUser+"/"+strPassword+"/"+strFolder;
							Cursor csFtpSaved=this.Cursor;
							this.Cursor=Cursors.WaitCursor;
							try {
								if (this.pdNewGlobal.Pdp.UsesUploadSFTP) {
									if (!HandleSFTP.SftpCheckSiteAccess(".csv", "Data collecting", strCheckIt, strUser, strPassword, strFolder)) {
										boolNoErrors=false;
										}
									}
								else {
									if (!HandleFTPS.FtpsCheckSiteAccess(".csv", "Data collecting", strCheckIt, strUser, strPassword)) {
										boolNoErrors=false;
										}
									}
								} 
							catch (Exception exf) {
								MessageBox.Show(exf.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
								} 
							finally {
								this.Cursor=csFtpSaved;
								}
							}
						}
					break;

				case ProjectGlobalTabs.CATI:
					this.pdNewGlobal.Pdp.NeedsDialler=this.checkBoxDialler.Checked;
					// Address and port are required only when a dialler is needed; both are
					// trimmed before being stored and tested.
					if (this.pdNewGlobal.Pdp.NeedsDialler) {
						this.pdNewGlobal.Pdp.strDiallerAddress=this.textBoxDiallerAddress.Text.Trim();
						this.pdNewGlobal.Pdp.strDiallerPort=this.textBoxDiallerPort.Text.Trim();
						if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.strDiallerAddress) ||
							string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.strDiallerPort)) {
							MessageBox.Show(AllTexts.ERR_Global_Dialler, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}

						// If neither radio button is checked, SocketToUse keeps its previous
						// value, and the test below rejects it if that value is still X.
						if (this.radioButtonInvadePDS.Checked) {
							this.pdNewGlobal.Pdp.SocketToUse=SocketCATI.I;
							}
						else if (this.radioButtonNativePDS.Checked) {
							this.pdNewGlobal.Pdp.SocketToUse=SocketCATI.N;
							}
						if (this.pdNewGlobal.Pdp.SocketToUse==SocketCATI.X) {
							MessageBox.Show(AllTexts.ERR_Global_Dialler, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}

						// The stored flag is the inverse of the check box, so a ticked box means
						// the button is shown and a wait time is required.
						this.pdNewGlobal.Pdp.HideButtonPDS=!this.checkBoxAvailablePDS.Checked;
						if (!this.pdNewGlobal.Pdp.HideButtonPDS) {
							// The wait must be 10 to 600, the bounds passed here.
							if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxSecondsWait, false, 10, 600, out ins, false)) {
								fontBadControl=this.textBoxSecondsWait;
								MessageBox.Show(AllTexts.ERR_Global_SecondsWait, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
								boolNoErrors=false;
								break;
								}
							this.pdNewGlobal.Pdp.SecondsWaitForPDS=ins;
							}

						this.pdNewGlobal.Pdp.NeedsCallEndInfo=this.checkBoxInputCallEnd.Checked;
						}
					this.pdNewGlobal.Pdp.HideButtonAddSerial=!this.checkBoxAvailableAddSerial.Checked;
					this.pdNewGlobal.Pdp.HideButtonNotTried=!this.checkBoxAvailableNotTried.Checked;
					this.pdNewGlobal.Pdp.HideButtonSample=!this.checkBoxAvailableSample.Checked;

					if (this.checkBoxPrivateApps.Checked) {
						// The hour count may be 0 to 240 and is stored plus one, so that 0 can
						// mean the option is off: entering 24 stores 25, and entering 0 stores 1.
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxHours, false, 0, 240, out ins, false)) {
							fontBadControl=this.textBoxHours;
							MessageBox.Show(AllTexts.ERR_Global_HoursWait, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.HoursWaitForMeAPP=ins+1;
						}
					else {
						this.pdNewGlobal.Pdp.HoursWaitForMeAPP=0;
						}

					this.pdNewGlobal.Pdp.PhoneNumbersHide=this.checkBoxPhoneHide.Checked;
					break;

				case ProjectGlobalTabs.CardTypes:
					if (this.textBoxCardLength.Enabled) {
						// The upper bound comes from DigitsForCardDivisor: if it were 100, the
						// card length could be 10 to 99. The valid value replaces RecordLength.
						if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxCardLength, false, 10, this.pdNewGlobal.Pdp.DigitsForCardDivisor-1, out ins, false)) {
							fontBadControl=this.textBoxCardLength;
							MessageBox.Show(AllTexts.ERR_Global_RecordLength, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							boolNoErrors=false;
							break;
							}
						this.pdNewGlobal.Pdp.RecordLength=ins;
						}
					break;

				case ProjectGlobalTabs.Texts:
					// Each text is copied exactly as typed, without trimming, and only from
					// enabled boxes.
					if (this.textBoxDescription.Enabled) {
						this.pdNewGlobal.Pdp.ProjectTitle=this.textBoxDescription.Text;
						}
					if (this.textBoxTitle.Enabled) {
						this.pdNewGlobal.Pdp.AnalysisTitle=this.textBoxTitle.Text;
						}
					if (this.textBoxFooter.Enabled) {
						this.pdNewGlobal.Pdp.Footer=this.textBoxFooter.Text;
						}
					break;
				}
			// The study name check runs only when the tab itself passed its checks.
			if (boolNoErrors) {
				// Because && binds tighter than ||, this reads as "dialler with socket I" or "FTP
				// tab selected". The second part tests the selected tab, not pgtLast.
				if (this.pdNewGlobal.Pdp.NeedsDialler && this.pdNewGlobal.Pdp.SocketToUse==SocketCATI.I
						||
					this.tabControlGlobal.SelectedTab==this.tabPageFTP) {
					if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.strStudyName)) {
						MessageBox.Show(AllTexts.ERR_Global_StudyMissing, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
						// A missing study name sends the user to the General tab, whichever tab
						// was being checked.
						this.pgtLast=ProjectGlobalTabs.General;
						boolNoErrors=false;
						}
					else {
						string strUpdate="";
						bool anyChange=false;
						// Rebuilds the name from letters, digits and underscores. Any other
						// character is dropped and marks the name as changed.
						for (int i=0;i<this.pdNewGlobal.Pdp.strStudyName.Length;i++) {
							if (Char.IsLetterOrDigit(this.pdNewGlobal.Pdp.strStudyName[i]) || this.pdNewGlobal.Pdp.strStudyName[i]=='_') {
								strUpdate+=this.pdNewGlobal.Pdp.strStudyName[i].ToString();
								}
							else if (!this.pdNewGlobal.Pdp.NeedsDialler && this.pdNewGlobal.Pdp.strStudyName[i]==' ') {
								strUpdate+=this.pdNewGlobal.Pdp.strStudyName[i].ToString();
								}
							else {
								anyChange=true;
								}
							}
						// A cleaned name is written to both the settings and the text box and
						// flagged through globalHasChanged. The call still fails, so the user sees
						// the corrected name on the General tab before going on.
						if (anyChange) {
							this.globalHasChanged=true;
							this.pdNewGlobal.Pdp.strStudyName=strUpdate;
							MessageBox.Show(AllTexts.ERR_Global_StudyFaulty+Environment.NewLine+strUpdate, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
							this.textBoxStudyName.Text=strUpdate;
							this.pgtLast=ProjectGlobalTabs.General;
							boolNoErrors=false;
							}
						}
					}
				}
			// On any failure, the tab in pgtLast is selected by its fixed index from 0 to 6. This
			// depends on the tab pages keeping that order in tabControlGlobal.
			if (!boolNoErrors) {
				switch (pgtLast) {
					case ProjectGlobalTabs.General:
						tabControlGlobal.SelectedIndex=0;
						break;

					case ProjectGlobalTabs.RawData:
						tabControlGlobal.SelectedIndex=1;
						break;

					case ProjectGlobalTabs.Input:
						tabControlGlobal.SelectedIndex=2;
						break;

					case ProjectGlobalTabs.FTP:
						tabControlGlobal.SelectedIndex=3;
						break;

					case ProjectGlobalTabs.CATI:
						tabControlGlobal.SelectedIndex=4;
						break;

					case ProjectGlobalTabs.CardTypes:
						tabControlGlobal.SelectedIndex=5;
						break;

					case ProjectGlobalTabs.Texts:
						tabControlGlobal.SelectedIndex=6;
						break;
					}
				if (fontBadControl!=null) {		// Focuses at the problematic spot
					fontBadControl.Focus();
					fontBadControl.SelectAll();
					}
				// The flag is cleared here as well as before the final return, so no failure path
				// leaves it set.
				inGlobalCheck=false;
				return false;
				}
			inGlobalCheck=false;
			return true;
			}
		}
	}
