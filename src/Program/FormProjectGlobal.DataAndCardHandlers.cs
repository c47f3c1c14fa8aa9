/*
 * Event handlers for a project settings dialog. Each handler copies an edited control value into
 * the working settings object pdNewGlobal.Pdp and then reports the edit through GlobalChanged.
 * GlobalChanged sets globalHasChanged, records which tab changed and can redraw the controls
 * through ShowGlobal. The shared flag inGlobalShow stops feedback: while it is set, handlers do
 * nothing, so controls changed from code do not write back into the settings. Numeric boxes are
 * parsed by CompanionTools.ValueFromTextBox against a range, and only an accepted value is stored.
 * Changes to how data locations are treated go through GlobalChangedLocations, which asks for
 * confirmation and can reallocate the locations.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormProjectGlobal : Form
    {
        #region General

        /// <summary>
        /// HoursWaitForMeAPP works as a switch and a value together: 0 means private appointments
        /// are off, and N+1 means on with N hours entered. Checking the box starts it at 1, which
        /// is 0 hours. inGlobalShow is held while the controls are enabled or disabled. It is
        /// cleared again before GlobalChanged, because GlobalChanged ignores calls while the flag
        /// is set.
        /// </summary>
        private void checkBoxPrivateApps_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                inGlobalShow = true;
                if (checkBoxPrivateApps.Checked)
                {
                    labelHoursWait.Enabled = true;
                    textBoxHours.Enabled = true;
                    pdNewGlobal.Pdp.HoursWaitForMeAPP = 1;
                }
                else
                {
                    textBoxHours.Enabled = false;
                    labelHoursWait.Enabled = false;
                    pdNewGlobal.Pdp.HoursWaitForMeAPP = 0;
                }
                inGlobalShow = false;
                GlobalChanged(ProjectGlobalTabs.CATI, true);
            }
        }

        private void textBoxHours_TextChanged(object sender, EventArgs e)
        {
            int iHoursWaitForMe;

            // Hours are accepted in the range 0 to 240 and stored plus one, so 0 stays free to
            // mean off. For example, typing 24 stores 25. Input that is out of range or unparsable
            // leaves the stored value as it was.
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxHours, false, 0, 240, out iHoursWaitForMe, false))
            {
                pdNewGlobal.Pdp.HoursWaitForMeAPP = iHoursWaitForMe + 1;
                GlobalChanged(ProjectGlobalTabs.CATI, false);
            }
        }

        private void checkBoxPhoneHide_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                // This only marks the change and does not ask for a redraw.
                pdNewGlobal.Pdp.PhoneNumbersHide = checkBoxPhoneHide.Checked;
                GlobalChanged(ProjectGlobalTabs.CATI, false);
            }
        }

        private void buttonRangeApp_Click(object sender, EventArgs e)
        {
            // Only Appointment and Deadline are passed from these buttons, so both branches of
            // GetRangeFromZZZSR are reachable here.
            if (!inGlobalShow)
                GetRangeFromZZZSR(SelectRangeType.Appointment);
        }

        private void buttonRangeDead_Click(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                GetRangeFromZZZSR(SelectRangeType.Deadline);
        }

        /// <summary>
        /// Opens FormSelectRange on the current appointment or deadline range, seeded from the
        /// ZZZSR0 entry of the main project, and writes the result back into the working settings.
        /// Any other range type returns before anything is shown or changed.
        /// </summary>
        void GetRangeFromZZZSR(SelectRangeType srt)
        {
            long lRangeFrom, lRangeTo;

            if (srt == SelectRangeType.Appointment)
            {
                lRangeFrom = pdNewGlobal.Pdp.ResponseAppStart;
                lRangeTo = pdNewGlobal.Pdp.ResponseAppEnd;
            }
            else if (srt == SelectRangeType.Deadline)
            {
                lRangeFrom = pdNewGlobal.Pdp.ResponseDeadStart;
                lRangeTo = pdNewGlobal.Pdp.ResponseDeadEnd;
            }
            else
                return;

            int m0 = pdMain.Pdp.Entries.EntryFindEntryBase1("ZZZSR0", 0);
            // EntryFindEntryBase1 gives a 1-based position, so 0 or less means the entry is
            // absent. In that case an error is shown and the range is left untouched.
            if (m0 <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Global_NoZZZSR0, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The position is converted to a 0-based index, and the entry is expected to be a
            // QueVarEntry.
            QueVarEntry queVar = (QueVarEntry)pdMain.Pdp.Entries[m0 - 1];

            FormSelectRange fsr = new FormSelectRange(mainClass, pdMain, srt, false, lRangeFrom, lRangeTo, queVar);

            // Cancelling the dialog does not keep the old range. It sets both ends to 0, which
            // clears the range.
            if (fsr.ShowDialog() != DialogResult.OK)
            {
                lRangeFrom = 0;
                lRangeTo = 0;
            }
            else
            {
                lRangeFrom = fsr.From;
                lRangeTo = fsr.To;
                // The range is normalised so that it starts at 1 or more and never ends before it
                // starts. For example, From 0 and To 0 become 1 and 1, and From 5 and To 3 become
                // 5 and 5.
                if (lRangeFrom <= 1)
                    lRangeFrom = 1;

                if (lRangeTo < lRangeFrom)
                    lRangeTo = lRangeFrom;
            }

            if (srt == SelectRangeType.Appointment)
            {
                // The long values are cast to int to fit the settings fields.
                pdNewGlobal.Pdp.ResponseAppStart = (int)lRangeFrom;
                pdNewGlobal.Pdp.ResponseAppEnd = (int)lRangeTo;
            }
            else if (srt == SelectRangeType.Deadline)
            {
                pdNewGlobal.Pdp.ResponseDeadStart = (int)lRangeFrom;
                pdNewGlobal.Pdp.ResponseDeadEnd = (int)lRangeTo;
            }

            GlobalChanged(ProjectGlobalTabs.CATI, true);
        }

        #endregion General

        #region Rawdata

        private void checkBoxHasData_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                // This handler reads checkBoxHasCSVData, not a box with the handler's own name.
                pdNewGlobal.Pdp.HasCSVData = checkBoxHasCSVData.Checked;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void radioButtonLocationsAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            // A radio group raises CheckedChanged on both the button losing the check and the one
            // gaining it. Only the newly checked button acts, so GlobalChangedLocations runs once
            // per switch. The same pattern is used by the format and card-type radio buttons
            // below.
            if (!inGlobalShow)
                if (radioButtonLocationsAutomatic.Checked)
                    GlobalChangedLocations();
        }

        private void radioButtonLocationsManual_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButtonLocationsManual.Checked)
                    GlobalChangedLocations();
        }

        private void radioButtonLocationsFrozen_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButtonLocationsFrozen.Checked)
                    GlobalChangedLocations();
        }

        private void radioButtonCharacter_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButtonCharacter.Checked)
                {
                    // Inside this branch the button is checked, so this always stores false,
                    // meaning character format. radioButtonBinary stores true.
                    pdNewGlobal.Pdp.BinaryDataFormat = !radioButtonCharacter.Checked;
                    GlobalChanged(ProjectGlobalTabs.RawData, false);
                }
        }

        private void radioButtonBinary_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButtonBinary.Checked)
                {
                    pdNewGlobal.Pdp.BinaryDataFormat = radioButtonBinary.Checked;
                    GlobalChanged(ProjectGlobalTabs.RawData, false);
                }
        }

        private void radioButtonOne_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButtonOne.Checked)
                {
                    // Choosing one card per record stores CardDataFormat false. The redraw
                    // refreshes the controls that depend on the card mode.
                    pdNewGlobal.Pdp.CardDataFormat = !radioButtonOne.Checked;
                    GlobalChanged(ProjectGlobalTabs.RawData, true);
                }
        }

        private void radioButtonMultiple_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButtonMultiple.Checked)
                {
                    // Only when switching from single-card mode are RecordLength and WidthCard
                    // reset to 80 and 2. If the mode is already multiple, the existing values are
                    // kept.
                    if (!pdNewGlobal.Pdp.CardDataFormat)
                    {
                        pdNewGlobal.Pdp.RecordLength = 80;
                        pdNewGlobal.Pdp.WidthCard = 2;
                    }
                    pdNewGlobal.Pdp.CardDataFormat = radioButtonMultiple.Checked;
                    // This goes through GlobalChangedLocations rather than GlobalChanged, so that
                    // under Automatic treatment the locations are reallocated for the new layout.
                    GlobalChangedLocations();
                }
        }

        private void textBoxCodeOrder_TextChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                string sDCO = textBoxCodeOrder.Text.Trim();

                // An invalid order is not stored. The box is tinted with the faulty colour and the
                // last valid order stays in the settings until the text validates again.
                if (CheckEntryClass.DataCodeOrderOK(sDCO))
                {
                    textBoxCodeOrder.BackColor = SystemColors.Window;
                    pdNewGlobal.Pdp.DataCodeOrder = sDCO;
                    GlobalChanged(ProjectGlobalTabs.RawData, false);
                }
                else
                    textBoxCodeOrder.BackColor = HandleProjectSettings.GetColorFaulty(mainClass.psMain);
            }
        }

        private void textBoxTotal_TextChanged(object sender, EventArgs e)
        {
            int iRecLen;
            // The total record length is taken from here only in single-card mode. In multi-card
            // mode RecordLength is set from textBoxCardLength instead.
            if (!inGlobalShow && !pdNewGlobal.Pdp.CardDataFormat
                && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxTotal, false, 1, Int32.MaxValue, out iRecLen, false))
            {
                pdNewGlobal.Pdp.RecordLength = iRecLen;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void checkBoxHasJob_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                if (checkBoxHasJob.Checked)
                {
                    // Enabling a job field keeps any existing name. Otherwise it puts in the
                    // placeholder "?" at location 1, so an enabled job always has a name.
                    // Disabling it sets JobName to null.
                    if (pdNewGlobal.Pdp.JobName == null || pdNewGlobal.Pdp.JobName == "")
                    {
                        pdNewGlobal.Pdp.JobName = "?";
                        pdNewGlobal.Pdp.LocationJob = 1;
                    }
                }
                else
                {
                    pdNewGlobal.Pdp.JobName = null;
                }
                GlobalChanged(ProjectGlobalTabs.RawData, true);
            }
        }

        private void textBoxJobName_TextChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                pdNewGlobal.Pdp.JobName = textBoxJobName.Text;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void textBoxLocationJob_TextChanged(object sender, EventArgs e)
        {
            int iLocJob;

            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxLocationJob, false, 1, Int32.MaxValue, out iLocJob, false))
            {
                pdNewGlobal.Pdp.LocationJob = iLocJob;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void textBoxSerialCSVHeader_TextChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                pdNewGlobal.Pdp.SerialCSVHeader = textBoxSerialCSVHeader.Text;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void textBoxSerialWidth_TextChanged(object sender, EventArgs e)
        {
            int iSerialWidth;
            // The serial width may be 0 to 15. If it is wider than the current record length, the
            // record is grown to match and the controls are redrawn. For example, RecordLength 10
            // with width 12 gives RecordLength 12.
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxSerialWidth, false, 0, 15, out iSerialWidth, false))
            {
                pdNewGlobal.Pdp.WidthSerial = iSerialWidth;
                if (pdNewGlobal.Pdp.RecordLength < iSerialWidth)
                {
                    pdNewGlobal.Pdp.RecordLength = iSerialWidth;
                    GlobalChanged(ProjectGlobalTabs.RawData, true);
                }
                else
                    GlobalChanged(ProjectGlobalTabs.RawData, false);

                // A width of 0 also clears LocationSerial. This happens after GlobalChanged, so
                // any redraw from that call still shows the old location.
                if (iSerialWidth == 0)
                    pdNewGlobal.Pdp.LocationSerial = 0;
            }
        }

        private void textBoxCardWidth_TextChanged(object sender, EventArgs e)
        {
            int iCardWidth;

            // The card width may be 1 to 9.
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxCardWidth, false, 1, 9, out iCardWidth, false))
            {
                pdNewGlobal.Pdp.WidthCard = iCardWidth;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void textBoxLocationSerial_TextChanged(object sender, EventArgs e)
        {
            int iLocationSerial;

            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxLocationSerial, false, 1, Int32.MaxValue, out iLocationSerial, false))
            {
                pdNewGlobal.Pdp.LocationSerial = iLocationSerial;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void textBoxLocationCard_TextChanged(object sender, EventArgs e)
        {
            int iLocationCard;

            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxLocationCard, false, 1, Int32.MaxValue, out iLocationCard, false))
            {
                pdNewGlobal.Pdp.LocationCard = iLocationCard;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        #endregion Rawdata

        #region Card Types

        private void radioButton2Digit_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButton2Digit.Checked)
                {
                    pdNewGlobal.Pdp.DigitsForCard = 2;
                    GlobalChanged(ProjectGlobalTabs.CardTypes, false);
                }
        }

        private void radioButton3Digit_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
                if (radioButton3Digit.Checked)
                {
                    // Three-digit card numbers need a warning and then an explicit Yes. Any other
                    // answer checks radioButton2Digit, whose own handler runs because inGlobalShow
                    // is clear and stores 2.
                    MessageBox.Show(AllTexts.WAR_Classic_No, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (MessageBox.Show(AllTexts.QUE_Classic_No, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        radioButton2Digit.Checked = true;
                    else
                    {
                        pdNewGlobal.Pdp.DigitsForCard = 3;
                        GlobalChanged(ProjectGlobalTabs.CardTypes, false);
                    }
                }
        }

        private void textBoxCardLength_TextChanged(object sender, EventArgs e)
        {
            int iCardLength;

            // In card mode the length entered here becomes RecordLength. Its upper bound is
            // DigitsForCardDivisor minus one, so the bound follows the digit setting chosen above.
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxCardLength, false, 10, pdNewGlobal.Pdp.DigitsForCardDivisor - 1, out iCardLength, false))
            {
                pdNewGlobal.Pdp.RecordLength = iCardLength;
                GlobalChanged(ProjectGlobalTabs.CardTypes, false);
            }
        }

        private void textBoxCardNew_TextChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                // This only validates the box for visual feedback. The parsed number is not stored
                // by this handler.
                CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxCardNew, false, 1, 999);
            }
        }

        private void buttonAddCard_Click(object sender, EventArgs e)
        {
            GlobalAddCard();
        }

        private void listViewCardTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The flag is held for the whole method so that setting checkBoxFixed.Checked does not
            // reach checkBoxFixed_CheckedChanged and rewrite the card type. It is cleared without
            // restoring any earlier value.
            inGlobalShow = true;
            if (listViewCardTypes.SelectedItems.Count > 0)
            {
                CardNumber cNum = (CardNumber)listViewCardTypes.SelectedItems[0].Tag;
                checkBoxFixed.Checked = (cNum.CardType == CardTypes.Fixed);
                // Under Frozen treatment, card types cannot be switched or deleted. With no
                // selection, both controls are disabled as well.
                if (pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.Frozen)
                {
                    checkBoxFixed.Enabled = false;
                    buttonDeleteCard.Enabled = false;
                }
                else
                {
                    checkBoxFixed.Enabled = true;
                    buttonDeleteCard.Enabled = true;
                }
            }
            else
            {
                checkBoxFixed.Enabled = false;
                buttonDeleteCard.Enabled = false;
            }
            inGlobalShow = false;
        }

        private void checkBoxFixed_CheckedChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                // This relies on a selected row, which the enable rules above provide. The index
                // is captured before the redraw so that the same row can be selected again
                // afterwards.
                int iSel = listViewCardTypes.SelectedIndices[0];
                CardNumber cNum = (CardNumber)listViewCardTypes.SelectedItems[0].Tag;
                // The CardNumber in the row's Tag is changed in place, so the edit affects the
                // settings object the row refers to.
                if (checkBoxFixed.Checked)
                    cNum.CardType = CardTypes.Fixed;
                else
                    cNum.CardType = CardTypes.Variable;
                GlobalChanged(ProjectGlobalTabs.CardTypes, true);
                listViewCardTypes.Items[iSel].Selected = true;
            }
        }

        private void buttonDeleteCard_Click(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                int iSel = listViewCardTypes.SelectedIndices[0];
                if (iSel >= 0)
                {
                    // The list rows are assumed to be in the same order as CardNumberCollection,
                    // so the row index is used to remove the card.
                    pdNewGlobal.Pdp.CardNumberCollection.RemoveAt(iSel);
                    GlobalChanged(ProjectGlobalTabs.CardTypes, true);
                    // If the last card was removed, the selection moves back one row. For example,
                    // with 3 cards, deleting index 2 leaves 2 cards and selects index 1. If the
                    // collection becomes empty, iSel is -1 and nothing is selected.
                    if (iSel >= pdNewGlobal.Pdp.CardNumberCollection.Count)
                        iSel--;
                    if (iSel >= 0)
                        listViewCardTypes.Items[iSel].Selected = true;
                }
            }
        }
        #endregion Card Types

        #region Texts

        private void textBoxDescription_TextChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                // The description box feeds ProjectTitle, and the title box below feeds
                // AnalysisTitle.
                pdNewGlobal.Pdp.ProjectTitle = textBoxDescription.Text;
                GlobalChanged(ProjectGlobalTabs.Texts, false);
            }
        }

        private void textBoxTitle_TextChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                pdNewGlobal.Pdp.AnalysisTitle = textBoxTitle.Text;
                GlobalChanged(ProjectGlobalTabs.Texts, false);
            }
        }

        private void textBoxFooter_TextChanged(object sender, EventArgs e)
        {
            if (!inGlobalShow)
            {
                pdNewGlobal.Pdp.Footer = textBoxFooter.Text;
                GlobalChanged(ProjectGlobalTabs.Texts, false);
            }
        }

        #endregion Texts

        #region Showing

        /// <summary>
        /// Applies the treatment chosen by the checked radio button. Each real change of treatment
        /// asks for confirmation: moving to Frozen, to Automatic, or to Manual from Frozen or
        /// Automatic. If the user cancels, ShowGlobal puts the controls back from the unchanged
        /// settings, and the method returns without marking anything as changed.
        /// </summary>
        void GlobalChangedLocations()
        {
            if (!inGlobalShow)
            {
                DataLocationTreatments dltOld = pdNewGlobal.Pdp.DataLocationTreatment;
                if (radioButtonLocationsFrozen.Checked)
                {
                    if (dltOld != DataLocationTreatments.Frozen)
                        if (MessageBox.Show(AllTexts.INF_Location_Frozen, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
                        {
                            ShowGlobal();
                            return;
                        }
                    pdNewGlobal.Pdp.DataLocationTreatment = DataLocationTreatments.Frozen;
                }
                else if (radioButtonLocationsManual.Checked)
                {
                    // Moving from Manual to Manual asks nothing. This happens when the
                    // multiple-card handler calls this method without a change of treatment.
                    if (dltOld == DataLocationTreatments.Frozen)
                    {
                        if (MessageBox.Show(AllTexts.INF_Location_FrozenManual, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
                        {
                            ShowGlobal();
                            return;
                        }
                    }
                    else if (dltOld == DataLocationTreatments.Automatic)
                    {
                        if (MessageBox.Show(AllTexts.INF_Location_AutoManual, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
                        {
                            ShowGlobal();
                            return;
                        }
                    }
                    pdNewGlobal.Pdp.DataLocationTreatment = DataLocationTreatments.Manual;
                }
                else
                {
                    if (dltOld != DataLocationTreatments.Automatic)
                        if (MessageBox.Show(AllTexts.INF_Location_Automatic, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.OK)
                        {
                            ShowGlobal();
                            return;
                        }
                    pdNewGlobal.Pdp.DataLocationTreatment = DataLocationTreatments.Automatic;
                }
                // The locations are reallocated when leaving Automatic, and on every call that
                // ends in Automatic. For example, Automatic to Manual reallocates, Manual to
                // Frozen does not, and Automatic staying Automatic does.
                if ((dltOld == DataLocationTreatments.Automatic && pdNewGlobal.Pdp.DataLocationTreatment != DataLocationTreatments.Automatic)
                    || pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.Automatic)
                    pdNewGlobal.Pdp.DataLocationsGlobalAllocate();
                GlobalChanged(ProjectGlobalTabs.RawData, true);
            }
        }
        /// <summary>
        /// This is the single point where edits are recorded. It sets the dirty flag, remembers the
        /// last tab edited and redraws only when ShowChanged is true. It does nothing while
        /// inGlobalShow is set, which is why handlers that hold the flag clear it before calling
        /// here.
        /// </summary>
        void GlobalChanged(ProjectGlobalTabs pgtChanged, bool ShowChanged = false)
        {
            if (!inGlobalShow)
            {
                globalHasChanged = true;
                pgtLast = pgtChanged;
                if (ShowChanged)
                    ShowGlobal();
            }
        }

        #endregion Showing
    }

}
