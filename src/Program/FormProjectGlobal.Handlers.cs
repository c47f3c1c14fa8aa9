/*
 * Handles the events of the project's global settings dialog. Load sets up a working set of global
 * settings in pdNewGlobal, fills the controls while inGlobalShow is set, and hooks up the closing
 * and password-reveal handlers. Each control handler copies its control's value into
 * pdNewGlobal.Pdp and reports the affected tab through GlobalChanged. Nothing reaches pdMain until
 * the user accepts, either with OK or by answering Yes when the form closes. Accepting first runs
 * GlobalFlagsOK and then passes pdNewGlobal to pdMain.GlobalReplace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
    public partial class FormProjectGlobal : Form {
        private void FormProjectGlobal_Load(object sender, EventArgs e) {
            // Applies the list-view font from the program settings before anything is shown, then
            // asks for a repaint.
            listViewCardTypes.Font=HandleProjectSettings.GetFontListView(mainClass.psMain);
            Invalidate();
            // Keeps the label's initial text in strNotSet.
            strNotSet=labelRangeApp.Text;
            // inGlobalShow stays set while ShowGlobal fills the controls, so the change events
            // raised by that filling do not write into pdNewGlobal or mark the settings as
            // changed.
            inGlobalShow=true;
            inGlobalCheck=false;
            globalHasChanged=false;
            pgtLast=FormProjectGlobal.ProjectGlobalTabs.Unknown;
            strUploadChecked="";
            strDownloadChecked="";
            // All edits go to this working object, and pdMain is untouched until GlobalReplace is
            // called on accept.
            pdNewGlobal=pdMain.CloneGlobal();
            // When the caller asked for the texts, the Texts tab is selected before the controls
            // are filled.
            if (showTexts) {
                tabControlGlobal.SelectedIndex=tabControlGlobal.TabPages.IndexOf(tabPageTexts);
            }
            ShowGlobal();
            // These handlers are attached here in code, after ShowGlobal has run.
            Closing+=Closing_Click;
            buttonShowDownloadPassword.MouseDown+=buttonShowDownloadPassword_MouseDown;
            buttonShowDownloadPassword.MouseUp+=buttonShowDownloadPassword_MouseUp;
            buttonShowUploadPassword.MouseDown+=buttonShowUploadPassword_MouseDown;
            buttonShowUploadPassword.MouseUp+=buttonShowUploadPassword_MouseUp;
        }
        /// <summary>
        /// Runs on every close, including the Close calls from the OK and Cancel buttons. Those
        /// buttons clear globalHasChanged first, so the question is only asked when the form is
        /// closed some other way with edits pending.
        /// </summary>
        private void Closing_Click(object sender,System.ComponentModel.CancelEventArgs e) {
            if (globalHasChanged) {
                DialogResult drMessage=MessageBox.Show(AllTexts.QUE_Closing_Global,AllTexts.INF_Banner_Question,MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
                // Cancel keeps the form open and the edits in place.
                if (drMessage==DialogResult.Cancel) { e.Cancel=true; return; }
                if (drMessage==DialogResult.Yes) {
                    // Yes applies the same steps as OK, but only when GlobalFlagsOK passes. If it
                    // fails, the close is cancelled so the user can correct the settings. No lets
                    // the form close and drops the edits.
                    if (GlobalFlagsOK()==false) { e.Cancel=true; return; }
                    DialogResult=DialogResult.OK;
                    pdMain.GlobalReplace(pdNewGlobal);
                    pdMain.Pdp.EntryLocsGlobalChanged();
                    CompanionTools.ProjectHasBeenChanged(pdMain,this);
                }
            }
        }
        /// <summary>
        /// Clears globalHasChanged so Closing_Click lets the form close without asking about
        /// unsaved edits.
        /// </summary>
        private void ButtonCancel_Click(object sender,EventArgs e) {
            DialogResult=DialogResult.Cancel;
            globalHasChanged=false;
            Close();
        }
        /// <summary>
        /// When nothing changed, the dialog closes with Cancel. Otherwise it validates, applies and
        /// post-processes the new settings in a fixed order before closing.
        /// </summary>
        private void ButtonOK_Click(object sender,EventArgs e) {
            if (globalHasChanged) {
                // A failed check returns without closing, so the form stays open with the edits
                // intact.
                if (GlobalFlagsOK()==false) return;
                DialogResult=DialogResult.OK;
                pdMain.GlobalReplace(pdNewGlobal);
                // Cleared right after the replace, so the Close call below does not ask again in
                // Closing_Click.
                globalHasChanged=false;
                pdMain.Pdp.EntryLocsGlobalChanged();
                // Data locations are allocated here only while their treatment is still Undone.
                if (pdMain.Pdp.DataLocationTreatment==DataLocationTreatments.Undone) pdMain.Pdp.DataLocationsAllocate(0);
                /* Can't do this inside HandleInputJson.NeedsJSONToProject,
                 * as we don't need LocationSerial or WidthSerial,
                 * and ResponseKeysSet calls DataLocationsAllocate again..
                 * So keep it here.
                 ******************************************************************/
                pdMain.Pdp.ResponseKeysSet();

                CompanionTools.ProjectHasBeenChanged(pdMain,this);
                // A rescan runs only if a handler asked for one (checkBoxMultiFixed sets
                // scanNeeded when switched on) and the data locations are no longer Undone.
                if (scanNeeded&&pdMain.Pdp.DataLocationTreatment!=DataLocationTreatments.Undone) mainClass.ProjectScan();
                // A serial with a zero location or a zero width gets a warning, but the dialog
                // still closes with OK.
                if (pdMain.Pdp.LocationSerial==0||pdMain.Pdp.WidthSerial==0) {
                    MessageBox.Show(AllTexts.WAR_Serial_None,AllTexts.INF_Banner_Warning,MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                }
            } else DialogResult=DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Switching tabs runs the flag check, unless inGlobalCheck shows a check is already under
        /// way.
        /// </summary>
        private void tabControlGlobal_SelectedIndexChanged(object sender,EventArgs e) {
            if (inGlobalCheck==false) GlobalFlagsOK();
        }
        /// <summary>
        /// The download password is shown in plain text only while the button is held down. MouseUp
        /// masks it again.
        /// </summary>
        private void buttonShowDownloadPassword_MouseDown(object sender,MouseEventArgs e) {
            textBoxPasswordForFTPDown.UseSystemPasswordChar=false;
            textBoxPasswordForFTPDown.Refresh();
        }

        private void buttonShowDownloadPassword_MouseUp(object sender,MouseEventArgs e) {
            textBoxPasswordForFTPDown.UseSystemPasswordChar=true;
            textBoxPasswordForFTPDown.Refresh();
        }

        /// <summary>
        /// Same press-and-hold reveal for the upload password box.
        /// </summary>
        private void buttonShowUploadPassword_MouseDown(object sender,MouseEventArgs e) {
            textBoxPasswordForFTP.UseSystemPasswordChar=false;
            textBoxPasswordForFTP.Refresh();
        }

        private void buttonShowUploadPassword_MouseUp(object sender,MouseEventArgs e) {
            textBoxPasswordForFTP.UseSystemPasswordChar=true;
            textBoxPasswordForFTP.Refresh();
        }
        /*****************************************************
         * Tab for general settings
         *****************************************************/
        private void textBoxStudyName_TextChanged(object sender,EventArgs e) {
            // Unlike the other handlers, this one also does nothing while inGlobalCheck is set.
            if (inGlobalShow==false&&inGlobalCheck==false) {
                pdNewGlobal.Pdp.strStudyName=textBoxStudyName.Text;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }

        /// <summary>
        /// The selected item's text is parsed as an int, and a failed parse leaves EntryNameMax
        /// unchanged. The catch also swallows any exception, such as from a null SelectedItem.
        /// GlobalChanged is still called in both cases.
        /// </summary>
        private void comboBoxEntryLength_SelectedIndexChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                try {
                    if (int.TryParse(comboBoxEntryLength.SelectedItem.ToString(),out int value)
                        &&value>=int.MinValue&&value<=int.MaxValue) {
                        pdNewGlobal.Pdp.EntryNameMax=value;
                    }
                } catch { }
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxUpperNames_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.NamesUpper=checkBoxUpperNames.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxAllowEmptyTexts_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.AllowEmptyTexts=checkBoxAllowEmptyTexts.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxIgnoreCarry_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.IgnoreCarryForward=checkBoxIgnoreCarry.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxIgnoreAmbiguous_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.IgnoreAmbiguous=checkBoxIgnoreAmbiguous.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxIgnoreReject_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.IgnoreReject=checkBoxIgnoreReject.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxEastAsian_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.FarEast=checkBoxEastAsian.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxIndividualNew_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.IndividualForNew=checkBoxIndividualNew.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxPasteAsMulti_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.PasteAsMulti=checkBoxPasteAsMulti.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxNoScanBeforeSave_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.NoScanBeforeSave=checkBoxNoScanBeforeSave.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        /// <summary>
        /// This handler reads checkBoxUseAllDigits and writes the same UseAllDigits property as
        /// checkBoxUseAllDigits_CheckedChanged, but reports it on the General tab.
        /// </summary>
        private void checkBoxInputAllDigits_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.UseAllDigits=checkBoxUseAllDigits.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxZeroFillResponses_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.ZeroFillResponses=checkBoxZeroFillResponses.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxMultiFixed_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.MultiFixedResponses=checkBoxMultiFixed.Checked;
                // Only switching this on requests a rescan. Switching it off leaves scanNeeded as
                // it was.
                if (pdNewGlobal.Pdp.MultiFixedResponses) scanNeeded=true;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxNoExportUnallocated_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.NoExportUnallocated=checkBoxNoExportUnallocated.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxNoExportEmpty_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.NoExportEmpty=checkBoxNoExportEmpty.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxQuestionNames_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.QuestionNames=checkBoxQuestionNames.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxOldLabelsCL_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.OldStyleLabelsSTP=checkBoxOldLabelsCL.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }

        /// <summary>
        /// The value is stored only when ValueFromTextBox accepts the text with bounds 20 and 4000.
        /// Otherwise MaxCharsCL keeps its previous value.
        /// </summary>
        private void textBoxMaxCharsTables_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false
                &&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxMaxCharsTables,false,20,4000,out int value,false)) {
                pdNewGlobal.Pdp.MaxCharsCL=value;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        /// <summary>
        /// The identifier width, accepted with bounds 0 and 4, also decides the marker-separator
        /// box. With 0 it is forced off and disabled, with 2 to 4 it is forced on and disabled, and
        /// only with 1 is the choice left to the user.
        /// </summary>
        private void textBoxMaxCharsIdentifiers_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&CompanionTools.ValueFromTextBox(mainClass.psMain,
                                           textBoxMaxCharsIdentifiers,false,0,4,out int value,false)) {
                pdNewGlobal.Pdp.MaxCharsIdentifiers=value;
                if (value==0) {
                    // With inGlobalShow set, checkBoxMarkerSep_CheckedChanged skips its body while
                    // the box is changed here, so MarkerSep is not written by that event.
                    inGlobalShow=true;
                    checkBoxMarkerSep.Checked=false;
                    checkBoxMarkerSep.Enabled=false;
                    inGlobalShow=false;
                } else if (value>1) {
                    inGlobalShow=true;
                    checkBoxMarkerSep.Checked=true;
                    checkBoxMarkerSep.Enabled=false;
                    inGlobalShow=false;
                } else {
                    inGlobalShow=true;
                    checkBoxMarkerSep.Enabled=true;
                    inGlobalShow=false;
                }
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }

        private void checkBoxMarkerSep_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.MarkerSep=checkBoxMarkerSep.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxAveragesAsQuestion_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.MeansAsQuestion=checkBoxAveragesAsQuestion.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }

        /// <summary>
        /// The checkbox switches the minimum between 1 (on) and 0 (off). The text box below only
        /// accepts 1 upward, so 0 can only come from this box.
        /// </summary>
        private void checkBoxMinimum_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                if (checkBoxMinimum.Checked) pdNewGlobal.Pdp.MinimumToShow=1;
                else pdNewGlobal.Pdp.MinimumToShow=0;
                GlobalChanged(ProjectGlobalTabs.General,true);
            }
        }
        private void textBoxMinimum_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false
                &&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxMinimum,false,1,int.MaxValue,out int value,false)) {
                pdNewGlobal.Pdp.MinimumToShow=value;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }

        private void checkBoxPreferTXT_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.PreferTextTables=checkBoxPreferTXT.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        private void checkBoxTablesNoBOM_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.TablesNoBOM=checkBoxTablesNoBOM.Checked;
                GlobalChanged(ProjectGlobalTabs.General);
            }
        }
        /*****************************************************
         * Tab for ProjectInput
         *****************************************************/
        private void checkBoxClassicInput_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.ClassicInput=checkBoxClassicInput.Checked;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /// <summary>
        /// Checking this also ticks checkBoxNoExportUnallocated. That box's own handler runs,
        /// because inGlobalShow is false, and it stores NoExportUnallocated. Unchecking this box
        /// leaves the export box as it is.
        /// </summary>
        private void checkBoxUnallocated_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.RejectUnallocated=checkBoxUnallocated.Checked;
                if (checkBoxUnallocated.Checked) {
                    checkBoxNoExportUnallocated.Checked=true; // This call will set pdNewGlobal.Pdp.NoExportUnallocated on its own
                    inGlobalShow=false;
                }
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        private void checkBoxUseAllDigits_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.UseAllDigits=checkBoxUseAllDigits.Checked;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        private void checkBoxShowLocations_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.LocationsInInput=checkBoxShowLocations.Checked;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }

        private void checkBoxBackupEveryRecord_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.BackupEveryRecord=checkBoxBackupEveryRecord.Checked;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /// <summary>
        /// Reserving serials needs a serial width of at least 5. Below that, an error is shown and
        /// the box is unticked. Unticking re-enters this handler with Checked false, which clears
        /// ReservedSerials and refreshes the display before the outer call returns.
        /// </summary>
        private void checkBoxReserve_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                if (checkBoxReserve.Checked) {
                    if (pdNewGlobal.Pdp.WidthSerial<5) {
                        MessageBox.Show(AllTexts.ERR_Serial_Width,AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK,MessageBoxIcon.Hand);
                        pdNewGlobal.Pdp.ReservedSerials=null;
                        checkBoxReserve.Checked=false;
                        return;
                    }
                    // InputTools.SetReservedSerials builds the reserved list from the serial
                    // width.
                    InputTools.SetReservedSerials(pdNewGlobal.Pdp.WidthSerial,out List<long> lngReserved);
                    pdNewGlobal.Pdp.ReservedSerials=lngReserved;
                } else pdNewGlobal.Pdp.ReservedSerials=null;
                GlobalChanged(ProjectGlobalTabs.Input);
                // The six range boxes are refreshed with inGlobalShow set, so their TextChanged
                // handlers do not write their own text back into ReservedSerials.
                inGlobalShow=true;
                ShowReservedSerials();
                inGlobalShow=false;
            }
        }
        /// <summary>
        /// The six range boxes map onto ReservedSerials by index: sample from/to are 0 and 1,
        /// program from/to are 2 and 3, user from/to are 4 and 5. Each is stored only when
        /// ValueFromTextBox accepts it with bounds 1 and GetMaxSerial().
        /// </summary>
        private void textBoxSampleFrom_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxSampleFrom,true,1,GetMaxSerial(),out long value,false)) {
                pdNewGlobal.Pdp.ReservedSerials[0]=value;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /// <summary>
        /// Upper end of the sample range, stored at index 1.
        /// </summary>
        private void textBoxSampleTo_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxSampleTo,true,1,GetMaxSerial(),out long value,false)) {
                pdNewGlobal.Pdp.ReservedSerials[1]=value;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /// <summary>
        /// Lower end of the program range, stored at index 2.
        /// </summary>
        private void textBoxProgramFrom_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxProgramFrom,true,1,GetMaxSerial(),out long value,false)) {
                pdNewGlobal.Pdp.ReservedSerials[2]=value;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /// <summary>
        /// Upper end of the program range, stored at index 3.
        /// </summary>
        private void textBoxProgramTo_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxProgramTo,true,1,GetMaxSerial(),out long value,false)) {
                pdNewGlobal.Pdp.ReservedSerials[3]=value;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /// <summary>
        /// Lower end of the user range, stored at index 4.
        /// </summary>
        private void textBoxUserFrom_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxUserFrom,true,1,GetMaxSerial(),out long value,false)) {
                pdNewGlobal.Pdp.ReservedSerials[4]=value;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /// <summary>
        /// Upper end of the user range, stored at index 5.
        /// </summary>
        private void textBoxUserTo_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxUserTo,true,1,GetMaxSerial(),out long value,false)) {
                pdNewGlobal.Pdp.ReservedSerials[5]=value;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        private void checkBoxUseExecute_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.UsesExecute=checkBoxUseExecute.Checked;
                GlobalChanged(ProjectGlobalTabs.Input,true);
            }
        }
        private void textBoxExecuteFile_TextChanged(object sender,EventArgs e) {
            // The file name is only stored while UsesExecute is on. Typing here with the option
            // off changes nothing.
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesExecute) {
                pdNewGlobal.Pdp.StrExecuteFile=textBoxExecuteFile.Text;
                GlobalChanged(ProjectGlobalTabs.Input);
            }
        }
        /**********************************************
         * FTP settings
         **********************************************/
        private void checkBoxUseDownload_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.UsesDownload=checkBoxUseDownload.Checked;
                GlobalChanged(ProjectGlobalTabs.FTP,true);
            }
        }
        private void checkBoxDownloadSSH_CheckedChanged(object sender,EventArgs e) {
            // The SFTP choice for download only counts while download is enabled.
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesDownload) {
                pdNewGlobal.Pdp.UsesDownloadSFTP=checkBoxDownloadSSH.Checked;
                GlobalChanged(ProjectGlobalTabs.FTP,true);
            }
        }
        private void textBoxURLForFTPDown_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesDownload) {
                // Scramble the URL for use in the download FTP
                pdNewGlobal.Pdp.StrDownloadURL=Scramble.ScrambleText(textBoxURLForFTPDown.Text);
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        private void textBoxUserForFTPDown_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesDownload) {
                // Scramble the user name for use in the download FTP
                pdNewGlobal.Pdp.StrDownloadUser=Scramble.ScrambleText(textBoxUserForFTPDown.Text);
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        private void textBoxPasswordForFTPDown_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesDownload) {
                // For the password we use a different algorithm
                pdNewGlobal.Pdp.StrDownloadPassword=Scramble.ScrambleTwo(textBoxPasswordForFTPDown.Text);
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        private void textBoxFolderForFTPDown_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesDownload) {
                // Scramble the folder for use in the download FTP
                pdNewGlobal.Pdp.StrDownloadFolder=Scramble.ScrambleText(textBoxFolderForFTPDown.Text.Replace('\\','/'));
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        private void checkBoxUseUpload_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.UsesUpload=checkBoxUseUpload.Checked;
                GlobalChanged(ProjectGlobalTabs.FTP,true);
            }
        }
        /// <summary>
        /// The SFTP choice for upload only counts while upload is enabled.
        /// </summary>
        private void checkBoxUploadSSH_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesUpload) {
                pdNewGlobal.Pdp.UsesUploadSFTP=checkBoxUploadSSH.Checked;
                // Only a blank upload folder is replaced, so a folder the user has already entered
                // is kept. For a study named S1, the stored folder is Data_S1, scrambled.
                if (pdNewGlobal.Pdp.UsesUploadSFTP&&string.IsNullOrWhiteSpace(pdNewGlobal.Pdp.StrUploadFolder)) {
                    // If UsesUploadSFTP is being set for the first time, change UploadFolder to SFTP template
                    pdNewGlobal.Pdp.StrUploadFolder=Scramble.ScrambleText("Data_"+pdNewGlobal.Pdp.strStudyName);
                    globalHasChanged=true;
                }
                GlobalChanged(ProjectGlobalTabs.FTP,true);
            }
        }
        private void textBoxURLForFTP_TextChanged_1(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesUpload) {
                // Scramble the URL for use in the upload FTP
                pdNewGlobal.Pdp.StrUploadURL=Scramble.ScrambleText(textBoxURLForFTP.Text);
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        private void textBoxUserForFTP_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesUpload) {
                // Scramble the user name for use in the upload FTP
                pdNewGlobal.Pdp.StrUploadUser=Scramble.ScrambleText(textBoxUserForFTP.Text);
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        private void textBoxPasswordForFTP_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesUpload) {
                // For the password we use a different algorithm
                pdNewGlobal.Pdp.StrUploadPassword=Scramble.ScrambleTwo(textBoxPasswordForFTP.Text);
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        private void textBoxFolderForFTP_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.UsesUpload) {
                // Scramble the folder for use in the upload FTP
                pdNewGlobal.Pdp.StrUploadFolder=Scramble.ScrambleText(textBoxFolderForFTP.Text.Replace('\\','/'));
                GlobalChanged(ProjectGlobalTabs.FTP);
            }
        }
        /****************************************
         * CATI settings
         ****************************************/
        private void checkBoxDialler_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.NeedsDialler=checkBoxDialler.Checked;
                // Turning the dialler on always unhides the PDS button. Turning it off leaves
                // HideButtonPDS as it was.
                if (pdNewGlobal.Pdp.NeedsDialler) {
                    pdNewGlobal.Pdp.HideButtonPDS=false;
                }
                GlobalChanged(ProjectGlobalTabs.CATI,true);
            }
        }
        private void textBoxDiallerAddress_TextChanged(object sender,EventArgs e) {
            // The address and port are only stored while a dialler is needed.
            if (inGlobalShow==false&&pdNewGlobal.Pdp.NeedsDialler) {
                pdNewGlobal.Pdp.strDiallerAddress=textBoxDiallerAddress.Text;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        private void textBoxDiallerPort_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.NeedsDialler) {
                pdNewGlobal.Pdp.strDiallerPort=textBoxDiallerPort.Text;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        /// <summary>
        /// CheckedChanged fires for the button losing its check as well as the one gaining it. The
        /// Checked test ensures only the newly selected socket type is written.
        /// </summary>
        private void radioButtonNativePDS_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.NeedsDialler&&radioButtonNativePDS.Checked) {
                pdNewGlobal.Pdp.SocketToUse=SocketCATI.PDSSimplest;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        private void radioButtonInvadePDS_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.NeedsDialler&&radioButtonInvadePDS.Checked) {
                pdNewGlobal.Pdp.SocketToUse=SocketCATI.PDSInvader;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        /// <summary>
        /// The Available boxes are stored inverted: ticking one clears the matching Hide flag.
        /// </summary>
        private void checkBoxAvailablePDS_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.HideButtonPDS=!checkBoxAvailablePDS.Checked;
                GlobalChanged(ProjectGlobalTabs.CATI,true);
            }
        }
        /// <summary>
        /// The wait is accepted only within bounds 10 and 600, in line with the property name's
        /// seconds. Text outside that range leaves the stored value unchanged.
        /// </summary>
        private void textBoxSecondsWait_TextChanged(object sender,EventArgs e) {
            if (inGlobalShow==false
                &&CompanionTools.ValueFromTextBox(mainClass.psMain,textBoxSecondsWait,false,10,600,out int value,false)) {
                pdNewGlobal.Pdp.SecondsWaitForPDS=value;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        /// <summary>
        /// Call-end info only counts while a dialler is needed.
        /// </summary>
        private void checkBoxInputCallEnd_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false&&pdNewGlobal.Pdp.NeedsDialler) {
                pdNewGlobal.Pdp.NeedsCallEndInfo=checkBoxInputCallEnd.Checked;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        /// <summary>
        /// Like the PDS box, these three Available boxes store the inverse of their check in the
        /// matching Hide flag, and they are not tied to the dialler setting.
        /// </summary>
        private void checkBoxAvailableAddSerial_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.HideButtonAddSerial=!checkBoxAvailableAddSerial.Checked;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        private void checkBoxAvailableNotTried_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.HideButtonNotTried=!checkBoxAvailableNotTried.Checked;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
        private void checkBoxAvailableSample_CheckedChanged(object sender,EventArgs e) {
            if (inGlobalShow==false) {
                pdNewGlobal.Pdp.HideButtonSample=!checkBoxAvailableSample.Checked;
                GlobalChanged(ProjectGlobalTabs.CATI);
            }
        }
    }
}
