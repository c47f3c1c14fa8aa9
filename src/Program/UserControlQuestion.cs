/*
 * Copies edits made in the question-editing controls into the question being shown
 * (eui.euib.QeShowing), and fills the response-detail controls from the active response. The
 * shared flag eui.euib.InEntryShow prevents feedback loops: while it is set, EntryUpdateQuestion
 * and ChangeInstruct return at once, so text and check changes made by code are not written back
 * as user edits. EntryUpdateShowResponse raises the flag while it fills controls.
 * EntryUpdateQuestion marks the entry changed, calls KeepForUndo for the part, and writes that
 * part in a switch on EntryParts; it then refreshes the response rows and image tabs, updates the
 * owner form's enables and reports the change. ChangeInstruct first calls EntryUpdateQuestion with
 * Instructions, which only does the changed-flag and undo steps, then writes the instruction text
 * or colour itself and redisplays the question.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// Fills the response text, supplemental, location and code controls from ResponseActive
        /// when exactly one response row is selected; otherwise it disables them and empties them.
        /// InEntryShow is held true for the whole fill so the change events raised by setting Text
        /// and Checked do not call back into EntryUpdateQuestion.
        /// </summary>
        private void EntryUpdateShowResponse() // happens only for UpdateResponse
        {
            // The previous value is saved and restored at the end rather than forced to false, so
            // a caller that had already raised the flag still has it raised afterwards.
            bool inEntryShowBefore = this.eui.euib.InEntryShow;
            this.eui.euib.InEntryShow = true;
            try
            {
                // Needs an active response, a non-null selection and a selection count of exactly
                // one; a count of zero or of two or more takes the disable branch.
                if (this.eui.euib.ResponseActive != null && this.rcSelected != null && this.rcSelected.Count == 1)
                {
                    // enable
                    this.SetResponseLine((QuestionResponse)this.eui.euib.ResponseActive, this.lviResponseSelected);
                    // The response text box stays editable for any single selected response; only
                    // the other controls below depend on further conditions.
                    this.textBoxResponseText.Enabled = true;
                    this.textBoxResponseText.Text = this.eui.euib.ResponseActive.Text;
                    // Rule for the supplemental box. It is disabled when HasOnePlusResponses is
                    // false. Otherwise it is enabled when the active response already has
                    // RejectSupplemental set, or when the active response is the last item in
                    // ResponseList. With five responses, the fifth is always editable, while an
                    // unflagged second response is not. A flag can therefore be cleared on any
                    // response, but newly set only on the last one.
                    if (this.eui.euib.QeShowing.HasOnePlusResponses == false)
                    {
                        this.checkBoxSupplemental.Enabled = false;
                    }
                    else if (this.eui.euib.ResponseActive.RejectSupplemental == true || this.eui.euib.ResponseActive == this.eui.euib.QeShowing.ResponseList[this.eui.euib.QeShowing.ResponseList.Count - 1])
                    {
                        this.checkBoxSupplemental.Enabled = true;
                    }
                    else
                    {
                        this.checkBoxSupplemental.Enabled = false;
                    }
                    // Checked is set whatever the enabled state, so a disabled box still shows the
                    // stored flag.
                    this.checkBoxSupplemental.Checked = this.eui.euib.ResponseActive.RejectSupplemental;

                    // Location and code boxes only apply when the question has
                    // IndividualLocations; without it they are disabled and emptied.
                    if (this.eui.euib.QeShowing.IndividualLocations == true)
                    {
                        this.labelResponseLocation.Enabled = true;
                        // Editable cases are a new entry under EmbeddedAuto, or any entry under
                        // EmbeddedUser. An existing entry under EmbeddedAuto, or any other
                        // treatment, leaves both boxes disabled but still filled.
                        if (this.eui.euib.NewThisEntry == true && this.Pdp.DataLocationTreatment == DataLocationTreatments.EmbeddedAuto)
                        {
                            this.textBoxResponseLocation.Enabled = true;
                            this.textBoxResponseCode.Enabled = true;
                        }
                        else if (this.Pdp.DataLocationTreatment == DataLocationTreatments.EmbeddedUser)
                        {
                            this.textBoxResponseLocation.Enabled = true;
                            this.textBoxResponseCode.Enabled = true;
                        }
                        else
                        {
                            this.textBoxResponseLocation.Enabled = false;
                            this.textBoxResponseCode.Enabled = false;
                        }
                        // The location is read through DataLocationGet, given the question's
                        // DataLocation, and the code through DataCodeAsCharUser. Both are shown
                        // even when the boxes are disabled.
                        this.textBoxResponseLocation.Text = ((QuestionResponse)this.eui.euib.ResponseActive).DataLocationGet(this.eui.euib.QeShowing.DataLocation).ToString();
                        this.textBoxResponseCode.Text = ((QuestionResponse)this.eui.euib.ResponseActive).DataCodeAsCharUser.ToString();
                    }
                    else
                    {
                        this.textBoxResponseLocation.Enabled = false;
                        this.textBoxResponseCode.Enabled = false;
                        // Setting a TextBox Text to null leaves it showing an empty string.
                        this.textBoxResponseLocation.Text = null;
                        this.textBoxResponseCode.Text = null;
                    }
                }
                else
                {
                    // disable
                    this.NotSingleResponse();
                    // NotSingleResponse only disables these controls, so their contents are
                    // cleared here separately.
                    this.textBoxResponseText.Text = null;
                    this.checkBoxSupplemental.Checked = false;
                    this.textBoxResponseLocation.Text = null;
                    this.textBoxResponseCode.Text = null;
                }
            }
            catch (Exception e1)
            {
                // The error is reported and not rethrown; the flag restore below sits outside the
                // try, so it runs whether or not an exception was caught.
                MessageBox.Show(e1.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.eui.euib.InEntryShow = inEntryShowBefore;
        }

        /// <summary>
        /// Disables the four single-response controls but leaves their contents unchanged; callers
        /// clear the values themselves when needed.
        /// </summary>
        private void NotSingleResponse()
        {
            this.textBoxResponseText.Enabled = false;
            this.checkBoxSupplemental.Enabled = false;
            this.textBoxResponseLocation.Enabled = false;
            this.textBoxResponseCode.Enabled = false;
        }

        /// <summary>
        /// Writes the changed part named by QeKPpart into the shown question. Most parts read their
        /// new value from the form's controls; ObjectChanged is only used, by cast, for Additional,
        /// ProgCodeEqv, EntryPreSelect and RoutingAfter. Parts that return from inside the switch
        /// skip the refresh and change notice that follow it.
        /// </summary>
        private void EntryUpdateQuestion(EntryParts QeKPpart, object ObjectChanged) // happens only for changes made to the question - no array etc
        {
            // Ignores the event while controls are being filled by code, or when no question is
            // shown.
            if (this.eui.euib.InEntryShow || this.eui.euib.QeShowing == null)
            {
                return;
            }
            try
            {
                // The entry is marked changed before the part is handled. This also happens for
                // parts that return early and for inputs that later fail validation.
                this.eui.euib.ChangedThisEntry = true;
                // For response parts, the active response is recorded as ResponseThatChanged
                // before KeepForUndo runs for the same part.
                if (Entry.EntryPartIsResponseOne(QeKPpart) == true)
                {
                    this.eui.euib.QeShowing.ResponseThatChanged = this.eui.euib.ResponseActive;
                }
                // KeepForUndo is called before any new value is written, so it runs against the
                // question as it was before this change.
                this.eui.euib.QeShowing.KeepForUndo(QeKPpart);

                // intValue is the shared out target of each ValueFromTextBox call below; it is
                // only used after a successful parse.
                int intValue;
                AnswerType oldType;
                AnswerType newType;
                switch (QeKPpart)
                {
                    // The caller supplies the whole collection, and it replaces the question's
                    // list as is.
                    case EntryParts.Additional:
                        this.eui.euib.QeShowing.AdditionalTextList = (AdditionalTextCollection)ObjectChanged;
                        break;

                    case EntryParts.DataLocation:
                        // A disabled box is ignored. The parsed value must lie in 1..int.MaxValue,
                        // and locations are only reset when the number really differs, so retyping
                        // the same value does not reallocate.
                        if (this.textBoxLocation.Enabled == true)
                        {
                            if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxLocation, false, 1, int.MaxValue, out intValue, false) == true)
                            {
                                if (intValue != this.eui.euib.QeShowing.DataLocation)
                                {
                                    this.eui.euib.QeShowing.DataLocation = intValue;
                                    // Locations are recomputed for the question using
                                    // LastKnownBase1 from the shown entry-list item.
                                    this.Pdp.EntryLocsReset(this.eui.euib.QeShowing, this.eui.euib.EliShowing.LastKnownBase1);
                                }
                            }
                        }
                        break;

                    case EntryParts.DataLocationPlacement:
                        // Reads the placement only when the radio group is enabled; with neither
                        // Begin nor End checked, the placement falls back to Before.
                        if (this.radioButtonBegin.Enabled == true)
                        {
                            if (this.radioButtonBegin.Checked == true)
                            {
                                this.eui.euib.QeShowing.DataLocationPlacement = DataLocationPlacements.Begin;
                            }
                            else if (this.radioButtonEnd.Checked == true)
                            {
                                this.eui.euib.QeShowing.DataLocationPlacement = DataLocationPlacements.End;
                            }
                            else
                            {
                                this.eui.euib.QeShowing.DataLocationPlacement = DataLocationPlacements.Before; ;
                            }
                        }
                        break;

                    case EntryParts.Checkboxes:
                        // One part covers every check box and the case radios, so each change
                        // re-reads all of them. A disabled box leaves its stored value untouched.
                        if (this.checkBoxSuspend.Enabled == true)
                        {
                            this.eui.euib.QeShowing.SuspendInput = this.checkBoxSuspend.Checked;
                        }
                        if (this.checkBoxBlank.Enabled == true)
                        {
                            this.eui.euib.QeShowing.BlankAllowed = this.checkBoxBlank.Checked;
                        }
                        if (this.checkBoxMoveOnFull.Enabled == true)
                        {
                            this.eui.euib.QeShowing.MoveOnFull = this.checkBoxMoveOnFull.Checked;
                        }
                        // Ticking randomize copies the name box into StrRandomName and enables the
                        // box. Unticking clears the name in both the question and the box. When
                        // the randomize box is disabled, only the name box is cleared and
                        // disabled; the question's stored randomize settings stay as they were.
                        if (this.checkBoxRandomize.Enabled == true)
                        {
                            if (this.checkBoxRandomize.Checked == true)
                            {
                                this.eui.euib.QeShowing.RandomizeResponses = true;
                                this.eui.euib.QeShowing.StrRandomName = this.textBoxRandomize.Text;
                                this.textBoxRandomize.Enabled = true;
                            }
                            else
                            {
                                this.eui.euib.QeShowing.RandomizeResponses = false;
                                this.eui.euib.QeShowing.StrRandomName = null;
                                this.textBoxRandomize.Text = null;
                                this.textBoxRandomize.Enabled = false;
                            }
                        }
                        else
                        {
                            this.textBoxRandomize.Text = null;
                            this.textBoxRandomize.Enabled = false;
                        }
                        // The sample flag is read whether or not the box is enabled.
                        this.eui.euib.QeShowing.UseForSample = this.checkBoxQuestionSample.Checked;
                        // With a dialler that takes its socket from the sample, ticking sample
                        // also ticks quota. This must happen before UseForQuota is read just
                        // below, so both flags end up true.
                        if (this.Pdp.NeedsDialler == true && this.Pdp.SocketToUse == SocketCATI.Use_from_sample_for_cq)
                        {
                            if (this.eui.euib.QeShowing.UseForSample == true)
                            {
                                checkBoxQuestionQuota.Checked = true;
                            }
                        }
                        this.eui.euib.QeShowing.UseForQuota = this.checkBoxQuestionQuota.Checked;

                        this.eui.euib.QeShowing.AnswerLock = this.checkBoxAnswerLock.Checked; // checkBoxAnswerLock
                        // When recording is ticked and both the minutes box and RecordMaxSecs are
                        // empty, a default is chosen by type: Group 180 seconds, Check 120 and any
                        // other type 60.
                        if (this.checkBoxRecord.Checked == true) // checkBoxRecord
                        {
                            if (this.textBoxMaxTime.Text == "" && this.eui.euib.QeShowing.RecordMaxSecs == 0)
                            {
                                if (this.eui.euib.QeShowing.AnswerType == AnswerType.Group)
                                {
                                    this.eui.euib.QeShowing.RecordMaxSecs = 180;
                                }
                                else if (this.eui.euib.QeShowing.AnswerType == AnswerType.Check)
                                {
                                    this.eui.euib.QeShowing.RecordMaxSecs = 120;
                                }
                                else
                                {
                                    this.eui.euib.QeShowing.RecordMaxSecs = 60;
                                }
                                // The box shows the seconds divided by SECS_IN_MIN using integer
                                // division, so only whole units appear.
                                this.textBoxMaxTime.Text = (eui.euib.QeShowing.RecordMaxSecs / Constants.SECS_IN_MIN).ToString();
                                this.textBoxMaxTime.Enabled = true;
                                this.labelMaxTime.Enabled = true;
                            }
                            else if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxMaxTime, true, 1, 20, out intValue, false) == true)
                            {
                                // Otherwise the box must parse within 1..20. The stored seconds
                                // are that value times SECS_IN_MIN; a failed parse leaves
                                // RecordMaxSecs as it was.
                                this.eui.euib.QeShowing.RecordMaxSecs = intValue * Constants.SECS_IN_MIN;
                            }
                        }
                        else
                        {
                            // Unticking zeroes the seconds and empties the box, which meets both
                            // conditions for the default branch when recording is ticked again.
                            this.eui.euib.QeShowing.RecordMaxSecs = 0;
                            this.textBoxMaxTime.Text = "";
                        }
                        if (this.radioButtonUpper.Enabled == true)
                        {
                            // Upper and lower are written as a pair, so this code never leaves
                            // both set; with neither radio checked, both are false.
                            if (this.radioButtonUpper.Checked == true) // radioButtonUpper
                            {
                                this.eui.euib.QeShowing.CaseUpper = true;
                                this.eui.euib.QeShowing.CaseLower = false;
                            }
                            else if (this.radioButtonLower.Checked == true)
                            {
                                this.eui.euib.QeShowing.CaseLower = true;
                                this.eui.euib.QeShowing.CaseUpper = false;
                            }
                            else
                            {
                                this.eui.euib.QeShowing.CaseUpper = false;
                                this.eui.euib.QeShowing.CaseLower = false;
                            }
                        }
                        break;

                    // These parts only get the changed flag and KeepForUndo; returning here also
                    // skips the refresh and the EntryHasBeenChanged call after the switch.
                    case EntryParts.Format:
                    case EntryParts.Filters:
                        return;

                    case EntryParts.BaseText:
                        // Non-empty base text creates FiltersApplied when needed. Empty text
                        // clears BaseText, and the block itself is dropped when BaseCount is also
                        // 0, so the question is not left holding a block with neither value.
                        if (this.textBoxBaseText.Text.Length > 0)
                        {
                            if (this.eui.euib.QeShowing.FiltersApplied == null)
                            {
                                this.eui.euib.QeShowing.FiltersApplied = new FiltersAppliedBlock();
                            }
                            this.eui.euib.QeShowing.FiltersApplied.BaseText = this.textBoxBaseText.Text;
                        }
                        else if (this.eui.euib.QeShowing.FiltersApplied != null)
                        {
                            this.eui.euib.QeShowing.FiltersApplied.BaseText = null;
                            if (this.eui.euib.QeShowing.FiltersApplied.BaseCount == 0)
                            {
                                this.eui.euib.QeShowing.FiltersApplied = null;
                            }
                        }
                        break;

                    case EntryParts.Instructions:
                        // Instruction data is written by ChangeInstruct after its call here; this
                        // path only supplies the changed flag and KeepForUndo.
                        return;
                    
                    case EntryParts.Name:
                        // A read-only name box is ignored. The set of illegal characters depends
                        // on whether recording is ticked.
                        if (this.textBoxQuestionName.ReadOnly == false)
                        {
                            char[] illegalChars = EntryConstants.IllegalCharsInNames;
                            if (this.checkBoxRecord.Checked == true)
                            {
                                illegalChars = EntryConstants.IllegalCharsInNamesRecord;
                            }
                            if (this.textBoxQuestionName.Text.IndexOfAny(illegalChars) >= 0)
                            {
                                // Every illegal character is removed, and the caret moves back one
                                // place for each removal before it. With an illegal character at
                                // index 1 of a four-character name and the caret at 4, the result
                                // has three characters and the caret at 3; removals at or after
                                // the caret leave it in place.
                                int selectionStart = this.textBoxQuestionName.SelectionStart;
                                string text = this.textBoxQuestionName.Text;
                                int ii;

                                while (true)
                                {
                                    ii = text.IndexOfAny(illegalChars);
                                    if (ii < 0)
                                    {
                                        break;
                                    }
                                    text = text.Remove(ii, 1);
                                    if (ii < selectionStart)
                                    {
                                        selectionStart--;
                                    }
                                }
                                // The flag wraps the Text write so the text-changed event it
                                // raises is stopped by the guard at the top. Setting it back to
                                // false matches its value on entry, which the guard ensured was
                                // false.
                                this.eui.euib.InEntryShow = true;
                                this.textBoxQuestionName.Text = text;
                                this.textBoxQuestionName.SelectionStart = selectionStart;
                                this.eui.euib.InEntryShow = false;
                            }
                            // The cleaned text is stored, then shown in the status bar and pushed
                            // to the question tool grid.
                            this.eui.euib.QeShowing.Name = this.textBoxQuestionName.Text;
                            eui.statusBarPanelName.Text = this.eui.euib.QeShowing.Name;
                            this.QuestionToolMakeGridSet(); // make changes to the question tool grid
                        }
                        break;

                    case EntryParts.CSVHeader:
                        // Stored without validation, then returns, so the refresh after the switch
                        // does not run.
                        this.eui.euib.QeShowing.CSVHeader = this.textBoxCSVHeader.Text;
                        return;

                    case EntryParts.Pictures:
                        return;

                    case EntryParts.ProcessRecord:
                        // An empty or whitespace-only path is stored as null rather than as the
                        // text.
                        if (string.IsNullOrWhiteSpace(this.textBoxExe.Text) == false)
                        {
                            this.eui.euib.QeShowing.strProcessRecord = this.textBoxExe.Text;
                        }
                        else
                        {
                            this.eui.euib.QeShowing.strProcessRecord = null;
                        }
                        break;

                    case EntryParts.ProgCodeEqv:
                        this.eui.euib.QeShowing.strCodeToEntryName = (string)ObjectChanged;
                        break;

                    case EntryParts.EntryPreSelect:
                        this.eui.euib.QeShowing.EntryPreSelect = (EntryPreSelectBlock)ObjectChanged;
                        break;

                    case EntryParts.ResponseList:
                        // No write happens here; only the changed flag and KeepForUndo apply.
                        return;

                    case EntryParts.ResponseRejectionSupp:
                        // Only acts when the box is enabled, under the rule in
                        // EntryUpdateShowResponse.
                        if (this.checkBoxSupplemental.Enabled == true)
                        {
                            bool changedOver = false;
                            if (this.eui.euib.ResponseActive.RejectSupplemental != this.checkBoxSupplemental.Checked)
                            {
                                // Records whether the flag really flips, so repeating the same
                                // value does not call ResponsesTidy.
                                changedOver = true;
                            }
                            this.eui.euib.ResponseActive.RejectSupplemental = this.checkBoxSupplemental.Checked;
                            if (this.eui.euib.ResponseActive.RejectSupplemental)
                            {
                                // Setting supplemental clears RejectEmbedded, so this path never
                                // leaves both flags set on one response.
                                this.eui.euib.ResponseActive.RejectEmbedded = false;
                            }
                            if (changedOver)
                            {
                                this.ResponsesTidy();
                            }
                        }
                        break;

                    case EntryParts.ResponseLocationList:
                        // Location and code are validated separately; if one fails to parse, the
                        // other is still written.
                        if (this.textBoxResponseLocation.Enabled == true)
                        {
                            // The location must parse within 1..int.MaxValue and is stored through
                            // DataLocationSet, given the question's DataLocation.
                            if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxResponseLocation, false, 1, int.MaxValue, out intValue, false) == true)
                            {
                                ((QuestionResponse)this.eui.euib.ResponseActive).DataLocationSet(this.eui.euib.QeShowing.DataLocation, intValue);
                            }
                        }

                        if (this.textBoxResponseCode.Enabled == true)
                        {
                            char charLocal;
                            // The code is parsed according to the project's DataCodeOrder and
                            // stored only on success.
                            if (CompanionTools.CodeFromTextBox(this.mainClass.psMain, this.Pdp.DataCodeOrder, this.textBoxResponseCode, out charLocal, false) == true)
                            {
                                ((QuestionResponse)this.eui.euib.ResponseActive).DataCodeAsCharUser = charLocal;
                            }
                        }
                        break;

                    case EntryParts.ResponseText:
                        if (this.textBoxResponseText.Enabled == true)
                        {
                            // DictResponseTexts is cleared on every response text change, before
                            // the new text is stored.
                            this.eui.euib.QeShowing.DictResponseTexts = null;
                            this.eui.euib.ResponseActive.Text = this.textBoxResponseText.Text;
                            // Pictures may have changed scale as a result
                            this.QuestionToolScoreValuesSet();
                        }
                        break;

                    case EntryParts.Type:
                        // The combo index is offset by one to give the type, so index 0 becomes
                        // (AnswerType)1. The new type is written first and put back if the change
                        // is refused.
                        oldType = this.eui.euib.QeShowing.AnswerType;
                        newType = (AnswerType)(comboBoxQuestionResponseType.SelectedIndex + 1);
                        this.eui.euib.QeShowing.AnswerType = newType;
                        if (newType != oldType)
                        {
                            bool changeAllowed = true;
                            // Once the project has CSV data and the entry is not new, only these
                            // conversions are accepted: Numeric to Text, Logical to Radio or
                            // Check, Check to Group, and Group to Check. For example, Text to
                            // Numeric is refused. New entries, or projects without CSV data,
                            // accept any change.
                            if (this.Pdp.HasCSVData == true && this.eui.euib.NewThisEntry == false)
                            {
                                changeAllowed = false; // default is to stop the change
                                if (oldType == AnswerType.Numeric)
                                {
                                    if (newType == AnswerType.Text)
                                    {
                                        changeAllowed = true;
                                    }
                                }
                                else if (oldType == AnswerType.Logical)
                                {
                                    if (newType == AnswerType.Radio || newType == AnswerType.Check)
                                    {
                                        changeAllowed = true;
                                    }
                                }
                                else if (oldType == AnswerType.Check)
                                {
                                    if (newType == AnswerType.Group)
                                    {
                                        changeAllowed = true;
                                    }
                                }
                                else if (oldType == AnswerType.Group)
                                {
                                    if (newType == AnswerType.Check)
                                    {
                                        changeAllowed = true;
                                    }
                                }
                            }
                            if (changeAllowed == false)
                            {
                                this.eui.euib.QeShowing.AnswerType = oldType;
                                MessageBox.Show(AllTexts.ERR_Change_Type, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // Leaves the Type case but still runs the code after the switch,
                                // with the old type restored.
                                break;
                            }

                            // response list
                            if (oldType == AnswerType.Numeric || oldType == AnswerType.Text)
                            {
                                // Crossing from Numeric or Text to any other type drops the
                                // response list, after keeping it for undo. Numeric to Text, or
                                // Radio to Check, keeps the list.
                                if (newType != AnswerType.Numeric && newType != AnswerType.Text)
                                {
                                    if (this.eui.euib.QeShowing.ResponseList != null)
                                    {
                                        this.eui.euib.QeShowing.KeepForUndo(EntryParts.ResponseList);
                                        this.eui.euib.QeShowing.ResponseList = null;
                                    }
                                }
                            }
                            // The reverse crossing, from a list type to Numeric or Text, drops the
                            // list in the same way.
                            if (oldType != AnswerType.Numeric && oldType != AnswerType.Text)
                            {
                                if (newType == AnswerType.Numeric || newType == AnswerType.Text)
                                {
                                    if (this.eui.euib.QeShowing.ResponseList != null)
                                    {
                                        this.eui.euib.QeShowing.KeepForUndo(EntryParts.ResponseList);
                                        this.eui.euib.QeShowing.ResponseList = null;
                                    }
                                }
                            }
                            // Date gets width 8 and Time width 6; every other new type keeps the
                            // current width.
                            if (newType == AnswerType.Date)
                            {
                                this.eui.euib.QeShowing.DataWidth = 8;
                            }
                            else if (newType == AnswerType.Time)
                            {
                                this.eui.euib.QeShowing.DataWidth = 6;
                            }

                            // allocate locs
                            if ((oldType == AnswerType.Array || oldType == AnswerType.Group) && (newType != AnswerType.Array && newType != AnswerType.Group))
                            {
                                // Leaving Array or Group for another type moves the question to a
                                // new location. The search starts one past the last used location,
                                // so a last used of 120 starts at 121, and NextFreeDataLocation
                                // may move it further through the ref argument.
                                int newLoc = this.Pdp.LocationLastUsed() + 1;
                                this.Pdp.NextFreeDataLocation(SpecialCodeBehaviours.Micro_non, ref newLoc);
                                this.eui.euib.QeShowing.DataLocation = newLoc;
                            }
                        }
                        break;

                    case EntryParts.Widths:
                        // The individual-locations toggle, width and repeats can each mark a
                        // change, but EntryLocsReset runs only once at the end.
                        bool locsNeedReallocating = false;
                        if (this.checkBoxIndividualLocations.Enabled == true)
                        {
                            if (this.checkBoxIndividualLocations.Checked != this.eui.euib.QeShowing.IndividualLocations)
                            {
                                this.eui.euib.QeShowing.IndividualLocations = this.checkBoxIndividualLocations.Checked;
                                locsNeedReallocating = true;
                                // When individual locations are turned on for a question that has
                                // responses, the list is kept for undo, replaced by its clone, and
                                // then given response locations.
                                if (this.eui.euib.QeShowing.IndividualLocations == true && this.eui.euib.QeShowing.ResponseList != null)
                                {
                                    this.eui.euib.QeShowing.KeepForUndo(EntryParts.ResponseList);
                                    this.eui.euib.QeShowing.ResponseList = this.eui.euib.QeShowing.ResponseList.Clone();
                                    this.Pdp.AllocateResponseLocations(this.eui.euib.QeShowing);
                                }
                            }
                        }
                        if (this.textBoxWidth.Enabled == true)
                        {
                            // Width must lie between GetMinWidthClassic and GetMaxWidthForSetting;
                            // a failed parse or an unchanged value does not trigger reallocation.
                            if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxWidth, false, this.eui.euib.QeShowing.GetMinWidthClassic(), this.eui.euib.QeShowing.GetMaxWidthForSetting(), out intValue, false) == true)
                            {
                                if (intValue != this.eui.euib.QeShowing.DataWidth)
                                {
                                    this.eui.euib.QeShowing.DataWidth = intValue;
                                    locsNeedReallocating = true;
                                }
                            }
                        }
                        if (this.textBoxRepeats.Enabled == true)
                        {
                            // Repeats must lie between 1 and GetMaxRepeatsClassic.
                            if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRepeats, false, 1, this.eui.euib.QeShowing.GetMaxRepeatsClassic(), out intValue, false) == true)
                            {
                                if (intValue != this.eui.euib.QeShowing.DataRepeats)
                                {
                                    this.eui.euib.QeShowing.DataRepeats = intValue;
                                    locsNeedReallocating = true;
                                }
                            }
                        }
                        if (locsNeedReallocating == true)
                        {
                            this.Pdp.EntryLocsReset(this.eui.euib.QeShowing, this.eui.euib.EliShowing.LastKnownBase1);
                        }
                        break;

                    case EntryParts.DecimalPlaces:
                        if (this.textBoxDecimalPlaces.Enabled == true)
                        {
                            // The upper limit is two less than the data width, so a width of 6
                            // allows 1 to 4 decimal places.
                            if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxDecimalPlaces, true, 1, this.eui.euib.QeShowing.DataWidth - 2, out intValue, false) == true)
                            {
                                if (intValue != this.eui.euib.QeShowing.DecimalPlaces)
                                {
                                    this.eui.euib.QeShowing.DecimalPlaces = intValue;
                                }
                            }
                        }
                        break;

                    case EntryParts.Question:
                        // The question text is stored, then copied to the status bar and the
                        // question tool grid.
                        this.eui.euib.QeShowing.Text = this.textBoxQuestionText.Text;
                        this.eui.statusBarPanelText.Text = this.eui.euib.QeShowing.Text;
                        this.QuestionToolMakeGridSet(); // make changes to the question tool grid
                        break;

                    case EntryParts.RoutingAfter:
                        // The caller supplies the routing block, which replaces the question's
                        // block as is.
                        this.eui.euib.QeShowing.RoutingAfter = (RoutingAfterBlock)ObjectChanged;
                        break;

                    default:
                        break;
                }
                // For response parts, the selected row is redrawn in both the full and the front
                // list. Every subitem of the full-list row is painted in the project highlight
                // colour, and Invalidate(true) repaints each list along with its child controls.
                if (Entry.EntryPartIsResponseOne(QeKPpart) == true)
                {
                    this.SetResponseLine((QuestionResponse)this.eui.euib.ResponseActive, this.lviResponseSelected);
                    foreach (ListViewItem.ListViewSubItem lviItem in this.lviResponseSelected.SubItems)
                    {
                        lviItem.BackColor = HandleProjectSettings.GetColorHighlight(this.mainClass.psMain);
                        ;
                    }
                    this.listViewQuestionResponsesFull.Invalidate(true);

                    this.SetResponseLineFront((QuestionResponse)this.eui.euib.ResponseActive, this.lviResponseSelectedFront);
                    this.listViewQuestionResponses.Invalidate(true);
                }

                // Runs for every part that reached the end of the switch, including a refused type
                // change.
                this.TabsQuestionImages(QeKPpart);

                ((FormEntryUpdate)this.eui.formOwner).EntryUpdateSetEnables();

                CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
            }
            catch (Exception e2)
            {
                // An exception is reported in a message box and not rethrown; values already
                // written before the failure stay in the question.
                MessageBox.Show(e2.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles instruction edits. When colorChanged is true, colorNew is applied; otherwise the
        /// instruction text box is read. The question's Instruct block holds a Text and an ARGB,
        /// and it is removed once both are empty. Returns false only when the guard stops it, and
        /// true otherwise, even after a caught exception.
        /// </summary>
        private bool ChangeInstruct(bool colorChanged, System.Drawing.Color colorNew)
        {
            if (this.eui.euib.InEntryShow || this.eui.euib.QeShowing == null)
            {
                return false;
            }
            // The changed flag and KeepForUndo come from this call; its Instructions case returns
            // before any refresh, and the flag is raised only after the call so the guard there
            // does not stop it.
            this.EntryUpdateQuestion(EntryParts.Instructions, null);
            this.eui.euib.InEntryShow = true;
            try
            {
                if (colorChanged)
                {
                    // Color.Empty means the colour was removed.
                    if (colorNew != Color.Empty)
                    {
                        // ToArgb gives a signed 32-bit value, and X8 formats it as eight hex
                        // digits in two's complement. Opaque red, for example, gives FFFF0000.
                        string ARGB = (colorNew.ToArgb()).ToString("X8");
                        if (this.eui.euib.QeShowing.Instruct != null)
                        {
                            this.eui.euib.QeShowing.Instruct.ARGB = ARGB;
                        }
                        else
                        {
                            this.eui.euib.QeShowing.Instruct = new TextColourBlock(null, ARGB);
                        }
                    }
                    else
                    {
                        if (this.eui.euib.QeShowing.Instruct != null)
                        {
                            // Clearing the colour keeps the block only while the instruction text
                            // box still has visible text.
                            this.eui.euib.QeShowing.Instruct.ARGB = null;
                            if (string.IsNullOrWhiteSpace(this.textBoxInstructions.Text))
                            {
                                this.eui.euib.QeShowing.Instruct = null;
                            }

                        }
                    }
                }
                else
                {
                    // Blank text is still copied into an existing block. The block is dropped only
                    // when it has no colour, so a coloured block can remain with blank text.
                    if (string.IsNullOrWhiteSpace(this.textBoxInstructions.Text))
                    {
                        if (this.eui.euib.QeShowing.Instruct != null)
                        {
                            this.eui.euib.QeShowing.Instruct.Text = this.textBoxInstructions.Text;
                            if (this.eui.euib.QeShowing.Instruct.ARGB == null)
                            {
                                this.eui.euib.QeShowing.Instruct = null;
                            }
                        }
                    }
                    else
                    {
                        if (this.eui.euib.QeShowing.Instruct != null)
                        {
                            this.eui.euib.QeShowing.Instruct.Text = this.textBoxInstructions.Text;
                        }
                        else
                        {
                            // A new block is created holding the text and no colour.
                            this.eui.euib.QeShowing.Instruct = new TextColourBlock(this.textBoxInstructions.Text, null);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reset to false, which matches its value on entry, since the guard returned early
            // otherwise. This happens before EntryUpdateShowQuestion, so its control updates run
            // with the flag down.
            this.eui.euib.InEntryShow = false;
            this.EntryUpdateShowQuestion(EntryParts.Instructions, true, false);
            CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.QeShowing); // do it here cos it's on another form too
            // Reached after both normal and caught-exception paths.
            return true;
        }
    }
}
