/*
 * Keeps the question editor's response list and its floating tool windows in step with the entry
 * being shown (eui.euib.QeShowing) and the responses currently selected (rcSelected). The
 * navigation and tidy methods move the list selection or rebuild numbering and keys, then refresh
 * the tools. Each "Set" method clears its tool object, fills it from the entry or selection, and
 * passes it to its window with NewSettings. The "Changed" methods go the other way: they write the
 * tool's values back into the selected responses, redisplay, and mark the entry as changed. Every
 * tool method catches any exception and shows its message in a box instead of letting it escape.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using static VeldaTro.Britenix.Program.WpfToolMakeGrid;
using static VeldaTro.Britenix.Program.WpfToolScoreValues;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// Moves the selection in the full response list one step down and refreshes the
        /// selected-response state from it. With 5 items and item 2 selected, item 3 becomes the
        /// only selection. With item 4 selected, the step would reach 5, so it is held at 4. With
        /// nothing selected, the last item is chosen.
        /// </summary>
        internal void ResponseNext()
        {
            tabControlQuestion.SelectedIndex = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);

            // Both checks are needed before indexing: with an empty list there is no item to
            // select, and without a response list the entry has nothing to move through.
            if (eui.euib.QeShowing.ResponseList != null && listViewQuestionResponsesFull.Items.Count > 0)
            {
                // This default of the last item applies only when nothing is selected.
                int index = listViewQuestionResponsesFull.Items.Count - 1;
                if (listViewQuestionResponsesFull.SelectedIndices.Count > 0)
                {
                    // Steps from the last selected index, so a multi-selection of items 1 to 3
                    // moves to item 4.
                    index = listViewQuestionResponsesFull.SelectedIndices[listViewQuestionResponsesFull.SelectedIndices.Count - 1] + 1;
                    // Keeps the index in range, so repeated calls at the bottom stay on the last
                    // item instead of throwing.
                    if (index >= listViewQuestionResponsesFull.Items.Count) index = listViewQuestionResponsesFull.Items.Count - 1;
                }

                // Clears the old selection first so that only the new item remains selected.
                ClearResponsesSelected(true);
                listViewQuestionResponsesFull.Items[index].Selected = true;
                listViewQuestionResponsesFull.EnsureVisible(index);
            }

            // Runs even when nothing was selected above, so the selected-response state is always
            // rebuilt from the list after the call.
            GetResponsesSelected(true, true);
        }

        /// <summary>
        /// Jumps the selection to the last response and rebuilds the selected-response state,
        /// clearing any selection first even when the list turns out to be empty.
        /// </summary>
        internal void ResponseLast()
        {
            tabControlQuestion.SelectedIndex = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
            ClearResponsesSelected(true);


            // The item count comes from listViewQuestionResponses, but the selection is made in
            // listViewQuestionResponsesFull at that index.
            if (eui.euib.QeShowing.ResponseList != null && listViewQuestionResponses.Items.Count > 0)
            {
                int index = listViewQuestionResponses.Items.Count - 1;
                listViewQuestionResponsesFull.Items[index].Selected = true;
                listViewQuestionResponsesFull.EnsureVisible(index);
            }

            GetResponsesSelected(true, true);
        }

        /// <summary>
        /// Switches whether response keys start at zero and reallocates them at once. ZeroStart
        /// must be set before AllocateResponseKeys runs so that the new keys use the new starting
        /// point.
        /// </summary>
        internal void ResponsesStartAtZero(bool ZeroIsSet)
        {
            eui.euib.QeShowing.ZeroStart = ZeroIsSet;
            eui.euib.QeShowing.AllocateResponseKeys(Pdp.UseAllDigits);

            // Affects some parts of the display

            EntryUpdateShowQuestion(EntryParts.AllWithoutText, true, false);
            // After the display is refreshed, the entry is flagged as changed unconditionally,
            // even if the setting already had this value.
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
        }

        /// <summary>
        /// Rebuilds the response numbering after edits. The cached response text dictionary is
        /// dropped, numbers and keys are reallocated, and where data locations follow question
        /// group and subquestion, locations are reallocated too. Both response tools are then
        /// refreshed.
        /// </summary>
        internal void ResponsesTidy()
        {
            // We tidy up the codes

            eui.euib.QeShowing.DictResponseTexts = null;


            // An absent or empty response list skips all the reallocation, but the text dictionary
            // is still cleared and both tools are still refreshed.
            if (eui.euib.QeShowing.ResponseList != null && eui.euib.QeShowing.ResponseList.Count > 0)
            {
                // Numbers are allocated before keys, and keys before any locations; the calls run
                // in that order.
                eui.euib.QeShowing.AllocateResponseNumbers();
                eui.euib.QeShowing.AllocateResponseKeys(Pdp.UseAllDigits);

                // Response locations are reallocated only under this one data location treatment;
                // under any other treatment, existing locations are left alone.
                if (Pdp.DataLocationTreatment == DataLocationTreatments.QuestionGroupAndSubQuestion)
                {
                    Pdp.AllocateResponseLocations(eui.euib.QeShowing);
                }
            }

            // Update analysis tool because keys may have changed

            QuestionToolResponseInputSet();
            QuestionToolResponseAnalysisSet();
        }

        /// <summary>
        /// Passes the showing entry to the make-grid tool and shows the settings in its window. It
        /// does nothing when no make-grid window object exists.
        /// </summary>
        internal void QuestionToolMakeGridSet()
        {
            try
            {
                // The local function is only called when the window object exists, so the
                // no-window case skips every WPF call.
                if (eui.WpfTmgObject != null) { MakeGridSet(); }	// apart, so this runs where WPF is missing (Mono)
                void MakeGridSet()
                {
                    ToolMakeGrid tmgUse = eui.Tmg;                   // Brings settings into window             

                    // With no entry showing, EntryInUse is not cleared, so the tool keeps whatever
                    // entry it was given before.
                    if (eui.euib.QeShowing != null)
                    {
                        tmgUse.EntryInUse = eui.euib.QeShowing;
                    }

                    eui.WpfTmg.NewSettings(eui.Tmg);
                }
            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Resets the score-values tool and loads it with the showing entry's name, its response
        /// list and the entry itself, but only when that entry takes its responses from a list.
        /// </summary>
        internal void QuestionToolScoreValuesSet()
        {
            try
            {
                if (eui.WpfTsvObject != null) { ScoreValuesSet(); }	// apart, so this runs where WPF is missing (Mono)
                void ScoreValuesSet()
                {
                    ToolScoreValues tsvUse = eui.Tsv;

                    // Clearing first means an entry without list responses is sent to the window
                    // as an empty, unused tool instead of carrying over the previous entry's
                    // values.
                    tsvUse.ClearAll();

                    if (eui.euib.QeShowing != null && eui.euib.QeShowing.HasResponseFromList)
                    {
                        tsvUse.isInUse = true;

                        tsvUse.StrAppliesTo = eui.euib.QeShowing.Name;
                        tsvUse.Rc = eui.euib.QeShowing.ResponseList;

                        tsvUse.EntryInUse = eui.euib.QeShowing;
                    }

                    // NewSettings is called in both cases, so the window always matches the
                    // current entry, even when that means showing a cleared tool.
                    eui.WpfTsv.NewSettings(eui.Tsv);                // Show settings in window
                }
            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Handles an edit made in the score-values window. The tsv argument is not read. The
        /// method calls EntryUpdateQuestion for every part except the text, redisplays those parts,
        /// and flags the entry as changed whether or not anything differs.
        /// </summary>
        internal void QuestionToolScoreValuesChanged(ToolScoreValues tsv)
        {
            try
            {
                EntryUpdateQuestion(EntryParts.AllWithoutText, null);

                // Affects some parts of the display

                EntryUpdateShowQuestion(EntryParts.AllWithoutText, true, true);
                CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Fills the response-analysis tool from the selected responses and shows it, but only when
        /// that window exists. Each flag becomes a three-state check: Checked or Unchecked when
        /// every selected response agrees, and Indeterminate as soon as one disagrees. For example,
        /// Suppress values true, true, false give Checked, then Checked, then Indeterminate.
        /// </summary>
        internal void QuestionToolResponseAnalysisSet()
        {
            try
            {
                if (eui.formTRA != null)
                {
                    ToolResponseAnalysis traUse = eui.tra;

                    // Clearing first leaves the tool blank and unused when no entry is showing or
                    // nothing is selected. NewSettings below still runs in that case.
                    traUse.ClearAll();

                    bool BeenFirst = false;

                    if (eui.euib.QeShowing != null && rcSelected != null)
                    {
                        // With an empty selection, isInUse is still set and howMany is 0, while
                        // the check states stay as ClearAll left them.
                        traUse.isInUse = true;

                        traUse.howMany = rcSelected.Count;
                        traUse.sAppliesTo = eui.euib.QeShowing.Name;

                        // Set once two selected scores differ, so later scores are no longer
                        // compared and the cleared score text is not filled in again.
                        bool BeenIfDifferent = false;

                        foreach (QuestionResponse QR in rcSelected)
                        {


                                // The first selected response sets the initial state of every
                                // field, including the response number the tool reports it applies
                                // to.
                                if (!BeenFirst)
                                {
                                    traUse.ResponseAppliesTo = QR.ResponseNumber;

                                    // A score counts only when its text is non-empty; a null or
                                    // empty score both give Unchecked with no text.
                                    if (QR.ScoreAsText != null && QR.ScoreAsText.Length > 0)
                                    {
                                        traUse.csScore = CheckState.Checked;
                                        traUse.sScoreAsText = QR.ScoreAsText;
                                    }
                                    else
                                    {
                                        traUse.csScore = CheckState.Unchecked;
                                        traUse.sScoreAsText = null;
                                    }

                                    if (QR.Suppress) traUse.csSuppress = CheckState.Checked; else traUse.csSuppress = CheckState.Unchecked;
                                    if (QR.ZeroSuppress) traUse.csZero = CheckState.Checked; else traUse.csZero = CheckState.Unchecked ;
                                    if (QR.RankBegin) traUse.csRankStart = CheckState.Checked; else traUse.csRankStart = CheckState.Unchecked;
                                    if (QR.RankEnd) traUse.csRankFinish = CheckState.Checked; else traUse.csRankFinish = CheckState.Unchecked;
                                    traUse.RankLevel = QR.RankLevel;
                                    if (QR.PageThrow) traUse.csNewPage = CheckState.Checked; else traUse.csNewPage = CheckState.Unchecked;
                                    if (QR.BaseForFollowing) traUse.csBase = CheckState.Checked; else traUse.csBase = CheckState.Unchecked;
                                    if (QR.NoFigures) traUse.csNoFigures = CheckState.Checked; else traUse.csNoFigures = CheckState.Unchecked;
                                    if (QR.Sum) traUse.csSum = CheckState.Checked; else traUse.csSum = CheckState.Unchecked;
                                    if (QR.Ignore) traUse.csIgnore = CheckState.Checked; else traUse.csIgnore = CheckState.Unchecked;


                                    // Once the first response has been seen, later responses can
                                    // only move a field from Checked or Unchecked to
                                    // Indeterminate; Indeterminate never returns to a definite
                                    // state.
                                    BeenFirst = true;
                                }
                                else
                                {
                                    // Score 

                                    if (QR.ScoreAsText != null && QR.ScoreAsText.Length > 0)
                                    {
                                        // A scored response after unscored ones gives
                                        // Indeterminate, and if no text is held yet, this
                                        // response's text is adopted. Scores "", "2" end as
                                        // Indeterminate with text "2".
                                        if (traUse.csScore == CheckState.Unchecked) traUse.csScore = CheckState.Indeterminate;
                                        if (!BeenIfDifferent)
                                        {
                                            if (traUse.sScoreAsText == null) traUse.sScoreAsText = QR.ScoreAsText;
                                            else
                                            {
                                                // The comparison ignores case, so "a" and "A" count
                                                // as the same score. Scores "1", "2" end as
                                                // Indeterminate with no text, and a later "1" is not
                                                // taken back.
                                                if (string.Compare(QR.ScoreAsText, traUse.sScoreAsText, true) != 0)
                                                {
                                                    traUse.csScore = CheckState.Indeterminate;
                                                    traUse.sScoreAsText = null;
                                                    BeenIfDifferent = true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An unscored response after scored ones gives
                                        // Indeterminate but keeps the text already held. Scores
                                        // "1", "" end as Indeterminate with text "1".
                                        if (traUse.csScore == CheckState.Checked) traUse.csScore = CheckState.Indeterminate;
                                    }

                                    // Other bits

                                    if (traUse.csSuppress == CheckState.Checked && QR.Suppress == false) traUse.csSuppress = CheckState.Indeterminate;
                                    else if (traUse.csSuppress == CheckState.Unchecked && QR.Suppress == true) traUse.csSuppress = CheckState.Indeterminate;

                                    // Each remaining flag follows the same pattern: it turns
                                    // Indeterminate only when its current definite state disagrees
                                    // with this response.
                                    if (traUse.csZero == CheckState.Checked && QR.ZeroSuppress == false) traUse.csZero = CheckState.Indeterminate;
                                    else if (traUse.csZero == CheckState.Unchecked && QR.ZeroSuppress == true) traUse.csZero = CheckState.Indeterminate;

                                    if (traUse.csRankStart == CheckState.Checked && QR.RankBegin == false) traUse.csRankStart = CheckState.Indeterminate;
                                    else if (traUse.csRankStart == CheckState.Unchecked && QR.RankBegin == true) traUse.csRankStart = CheckState.Indeterminate;

                                    if (traUse.csRankFinish == CheckState.Checked && QR.RankEnd == false) traUse.csRankFinish = CheckState.Indeterminate;
                                    else if (traUse.csRankFinish == CheckState.Unchecked && QR.RankEnd == true) traUse.csRankFinish = CheckState.Indeterminate;

                                    // After a mismatch the level stays at -1, because every later
                                    // level differs from -1. The Changed method uses this value to
                                    // leave each level alone.
                                    if (traUse.RankLevel != QR.RankLevel) traUse.RankLevel = -1;               // Can't string a -ve value, so use that

                                    if (traUse.csNewPage == CheckState.Checked && QR.PageThrow == false) traUse.csNewPage = CheckState.Indeterminate;
                                    else if (traUse.csNewPage == CheckState.Unchecked && QR.PageThrow == true) traUse.csNewPage = CheckState.Indeterminate;

                                    if (traUse.csBase == CheckState.Checked && QR.BaseForFollowing == false) traUse.csBase = CheckState.Indeterminate;
                                    else if (traUse.csBase == CheckState.Unchecked && QR.BaseForFollowing == true) traUse.csBase = CheckState.Indeterminate;

                                    if (traUse.csNoFigures == CheckState.Checked && QR.NoFigures == false) traUse.csNoFigures = CheckState.Indeterminate;
                                    else if (traUse.csNoFigures == CheckState.Unchecked && QR.NoFigures == true) traUse.csNoFigures = CheckState.Indeterminate;

                                    if (traUse.csSum == CheckState.Checked && QR.Sum == false) traUse.csSum = CheckState.Indeterminate;
                                    else if (traUse.csSum == CheckState.Unchecked && QR.Sum == true) traUse.csSum = CheckState.Indeterminate;

                                    if (traUse.csIgnore == CheckState.Checked && QR.Ignore == false) traUse.csIgnore = CheckState.Indeterminate;
                                    else if (traUse.csIgnore == CheckState.Unchecked && QR.Ignore == true) traUse.csIgnore = CheckState.Indeterminate;
                            }
                        }
                    }

                    // The window is sent the tool object even when it was only cleared, so it
                    // never shows a previous selection's values.
                    eui.formTRA.NewSettings(eui.tra);                // Show settings in window
                }
            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Writes the response-analysis tool's values back into the selected responses. Only the
        /// group named by wcLast, score or settings, is applied. Checked sets a value on every
        /// selected response, Unchecked clears it, and Indeterminate leaves each response as it
        /// was. The entry is flagged as changed only if some response actually differs afterwards.
        /// </summary>
        internal void QuestionToolResponseAnalysisChanged(ToolResponseAnalysis tra)
        {
            try
            {
                // If only one entry selected, just change that particular response
                // If more than one selected, must clone them all, but apply current checkbox settings across them all


                if (rcSelected != null)
                {
                    // Becomes true only while the score or settings values are being applied
                    // below, not because of the EntryUpdateQuestion calls that come before.
                    bool hasBeenChanged = false;

                    // With one response selected, only the changed part is passed to
                    // EntryUpdateQuestion. With several, every part except the text is, and then
                    // the selected responses are cloned. An empty selection skips both.
                    if (rcSelected.Count == 1)
                    {
                        if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score)
                        {
                            EntryUpdateQuestion(EntryParts.Score, null);
                        }
                        else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings)
                        {
                            EntryUpdateQuestion(EntryParts.Settings, null);
                        }
                    }
                    else if (rcSelected.Count > 1)
                    {
                        // This call is made before the tool's values are written into the
                        // responses further down.
                        EntryUpdateQuestion(EntryParts.AllWithoutText, null);

                        // However, must clone any selected response to make sure that it has not got an Embedded Condition

                        for (int q = 0; q < eui.euib.QeShowing.ResponseList.Count; q++)
                        {
                            // Responses are matched by reference. Once a response has been
                            // replaced by its clone it no longer matches any later list item, so
                            // each selected response is cloned at most once.
                            for (int p = 0; p < rcSelected.Count; p++)
                            {
                                // A match puts the same clone into both rcSelected and the entry's
                                // response list, so the edits below reach the entry.
                                if (rcSelected[p] == eui.euib.QeShowing.ResponseList[q])
                                {
                                    // Make sure we are sending a clone

                                    rcSelected[p] = rcSelected[p].Clone();

                                    // Put the clone into the Entry 

                                    eui.euib.QeShowing.ResponseList[q] = rcSelected[p];
                                }
                            }
                        }
                    }

                    // Multiple Responses being changed

                    if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score)
                    {
                        // Unlike the case-insensitive compare in QuestionToolResponseAnalysisSet,
                        // the dirty check here is case-sensitive, so changing only the case of a
                        // score still counts as a change.
                        foreach (QuestionResponse QR in rcSelected)
                        {
                            string hold = QR.ScoreAsText;

                            if (tra.csScore == CheckState.Checked)
                            {
                                QR.ScoreAsText = tra.sScoreAsText;

                                if (string.Compare(QR.ScoreAsText, hold) != 0)      // Dirty if changed
                                {
                                    hasBeenChanged = true;
                                }
                            }
                            else if (tra.csScore == CheckState.Unchecked)
                            {
                                // Clearing counts as a change only when a non-empty score was
                                // there before; replacing an empty string with null does not.
                                QR.ScoreAsText = null;

                                if (hold != null && hold.Length > 0)                // Dirty if changed
                                {
                                    hasBeenChanged = true;
                                }
                            }
                        }


                        // One response needs only its score part redisplayed, while several need
                        // every part but the text. An empty selection redisplays nothing.
                        if (rcSelected.Count == 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.Score, true, false);
                        }
                        else if (rcSelected.Count > 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.AllWithoutText, true, false);
                        }
                    }
                    else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings)
                    {
                        // Applies each three-state flag to every selected response in turn. For
                        // example, csSuppress Indeterminate with csZero Checked leaves each
                        // Suppress as it was and sets ZeroSuppress to true on all of them.
                        foreach (QuestionResponse QR in rcSelected)
                        {
                            // This snapshot taken before the edits is the only basis for deciding
                            // below whether the response changed.
                            ResponseFlags flagsBefore = QR.FlagsResponse;

                            if (tra.csSuppress == CheckState.Checked)
                            {
                                QR.Suppress = true;
                            }
                            else if (tra.csSuppress == CheckState.Unchecked)
                            {
                                QR.Suppress = false;
                            }

                            if (tra.csZero == CheckState.Checked)
                            {
                                QR.ZeroSuppress = true;
                            }
                            else if (tra.csZero == CheckState.Unchecked)
                            {
                                QR.ZeroSuppress = false;
                            }

                            if (tra.csRankStart == CheckState.Checked)
                            {
                                QR.RankBegin = true;
                            }
                            else if (tra.csRankStart == CheckState.Unchecked)
                            {
                                QR.RankBegin = false;
                            }

                            if (tra.csRankFinish == CheckState.Checked)
                            {
                                QR.RankEnd = true;
                            }
                            else if (tra.csRankFinish == CheckState.Unchecked)
                            {
                                QR.RankEnd = false;
                            }

                            // A level of -1, set when the selected levels differed, leaves each
                            // response's own level in place.
                            if (tra.RankLevel >= 0)                       // Set by the tool if need be
                            {
                                QR.RankLevel = tra.RankLevel;
                            }

                            if (tra.csNewPage == CheckState.Checked)
                            {
                                QR.PageThrow = true;
                            }
                            else if (tra.csNewPage == CheckState.Unchecked)
                            {
                                QR.PageThrow = false;
                            }

                            if (tra.csBase == CheckState.Checked)
                            {
                                QR.BaseForFollowing = true;
                            }
                            else if (tra.csBase == CheckState.Unchecked)
                            {
                                QR.BaseForFollowing = false;
                            }

                            if (tra.csNoFigures == CheckState.Checked)
                            {
                                QR.NoFigures = true;
                            }
                            else if (tra.csNoFigures == CheckState.Unchecked)
                            {
                                QR.NoFigures = false;
                            }

                            // These two are cleared on every apply, whatever the tool shows, so
                            // applying settings can change a response even when all its other
                            // checks are Indeterminate.
                            QR.Sum = false;                                 // Just not used any more!
                            QR.Ignore = false;

                            // Whether a response changed depends only on whether FlagsResponse
                            // differs from the snapshot taken before the edits.
                            if (QR.FlagsResponse != flagsBefore)
                            {
                                hasBeenChanged = true;
                            }
                        }

                        if (rcSelected.Count == 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.Settings, true, false);
                        }
                        else if (rcSelected.Count > 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.AllWithoutText, true, false);
                        }
                    }

                    // If wcLast is neither Score nor Settings, nothing is applied or redisplayed,
                    // and the entry is not flagged.
                    if (hasBeenChanged) CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                }
            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Fills the response-input tool from the selected responses and shows it, but only when
        /// that window exists. Flags merge as in the analysis tool. Filter and routing are Checked
        /// only when each selected response has one and they all match the first, which is kept as
        /// the sample shown.
        /// </summary>
        internal void QuestionToolResponseInputSet()
        {
            try
            {
                if (eui.formTRI != null)
                {
                    ToolResponseInput triUse = eui.tri;

                    triUse.ClearAll();

                    // The two "different" flags work separately. Once a mismatch is found for one
                    // of them, its sample stays null and later responses are no longer compared
                    // for it.
                    bool BeenFirst = false, BeenIfDifferentFilter= false, BeenIfDifferentRouting = false;

                    if (eui.euib.QeShowing != null && rcSelected != null)
                    {
                        triUse.isInUse = true;

                        triUse.howMany = rcSelected.Count;

                        triUse.sAppliesTo = eui.euib.QeShowing.Name;

                        foreach (QuestionResponse QR in rcSelected)
                        {
                            if (!BeenFirst)
                            {
                                triUse.ResponseAppliesTo = QR.ResponseNumber;

                                if (QR.SingleOnly) triUse.csSingle = CheckState.Checked; else triUse.csSingle = CheckState.Unchecked;
                                if (QR.FixedPosition) triUse.csFixed = CheckState.Checked; else triUse.csFixed = CheckState.Unchecked;
                                if (QR.IgnoreFilter) triUse.csIgnore = CheckState.Checked; else triUse.csIgnore = CheckState.Unchecked;
                                if (QR.RejectEmbedded) triUse.csEmbedded = CheckState.Checked; else triUse.csEmbedded = CheckState.Unchecked;
                                if (QR.SuspendInput) triUse.csSuspend = CheckState.Checked; else triUse.csSuspend = CheckState.Unchecked;
                                if (QR.RefuseInput) triUse.csRefuse = CheckState.Checked; else triUse.csRefuse = CheckState.Unchecked;

                                // A base filter counts only when its type is InputAllowed; a
                                // filter of any other type is treated as if there were none.
                                if (QR.BaseFilter != null && QR.BaseFilter.FilterType == FilterTypes.InputAllowed)
                                {
                                    triUse.csFilter = CheckState.Checked;
                                    triUse.bfResponse = QR.BaseFilter;
                                }
                                else triUse.csFilter = CheckState.Unchecked;

                                // Routing counts only when it is present and its type is not None.
                                if (QR.RoutingAfter != null && QR.RoutingAfter.RoutingType != RoutingTypes.None)
                                {
                                    triUse.csRouting = CheckState.Checked;
                                    triUse.rabResponse = QR.RoutingAfter;
                                }
                                else triUse.csRouting = CheckState.Unchecked;

                                BeenFirst = true;
                            }
                            else
                            {
                                if (triUse.csSingle == CheckState.Checked && QR.SingleOnly == false) triUse.csSingle = CheckState.Indeterminate;
                                else if (triUse.csSingle == CheckState.Unchecked && QR.SingleOnly == true) triUse.csSingle = CheckState.Indeterminate;

                                if (triUse.csFixed == CheckState.Checked && QR.FixedPosition == false) triUse.csFixed = CheckState.Indeterminate;
                                else if (triUse.csFixed == CheckState.Unchecked && QR.FixedPosition == true) triUse.csFixed = CheckState.Indeterminate;

                                if (triUse.csIgnore == CheckState.Checked && QR.IgnoreFilter == false) triUse.csIgnore = CheckState.Indeterminate;
                                else if (triUse.csIgnore == CheckState.Unchecked && QR.IgnoreFilter == true) triUse.csIgnore = CheckState.Indeterminate;

                                if (triUse.csEmbedded == CheckState.Checked && QR.RejectEmbedded == false) triUse.csEmbedded = CheckState.Indeterminate;
                                else if (triUse.csEmbedded == CheckState.Unchecked && QR.RejectEmbedded == true) triUse.csEmbedded = CheckState.Indeterminate;

                                if (triUse.csSuspend == CheckState.Checked && QR.SuspendInput == false) triUse.csSuspend = CheckState.Indeterminate;
                                else if (triUse.csSuspend == CheckState.Unchecked && QR.SuspendInput == true) triUse.csSuspend = CheckState.Indeterminate;

                                if (triUse.csRefuse == CheckState.Checked && QR.RefuseInput == false) triUse.csRefuse = CheckState.Indeterminate;
                                else if (triUse.csRefuse == CheckState.Unchecked && QR.RefuseInput == true) triUse.csRefuse = CheckState.Indeterminate;

                                // Filters are matched by BaseName alone, ignoring case, so two
                                // filters with the same base name count as equal.
                                if (QR.BaseFilter != null && QR.BaseFilter.FilterType == FilterTypes.InputAllowed)
                                {
                                    if (triUse.csFilter == CheckState.Unchecked) triUse.csFilter = CheckState.Indeterminate;
                                    if (!BeenIfDifferentFilter)
                                    {
                                        if (triUse.bfResponse == null) triUse.bfResponse = QR.BaseFilter;
                                        else
                                        {
                                            // Filter names "Base" and "base" match, while "Base"
                                            // and "Other" give Indeterminate and drop the sample.
                                            if (string.Compare(QR.BaseFilter.BaseName, triUse.bfResponse.BaseName, true) != 0)
                                            {
                                                triUse.csFilter = CheckState.Indeterminate;
                                                triUse.bfResponse = null;
                                                BeenIfDifferentFilter = true;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (triUse.csFilter == CheckState.Checked) triUse.csFilter = CheckState.Indeterminate;
                                }

                                // Two routings match first on type. For the FilterScript and
                                // EnteredText types they must also have the same RoutingText,
                                // ignoring case. Any other type matches on type alone.
                                if (QR.RoutingAfter != null && QR.RoutingAfter.RoutingType != RoutingTypes.None)
                                {
                                    if (triUse.csRouting == CheckState.Unchecked) triUse.csRouting = CheckState.Indeterminate;
                                    if (!BeenIfDifferentRouting)
                                    {
                                        if (triUse.rabResponse == null) triUse.rabResponse = QR.RoutingAfter;
                                        else
                                        {
                                            // A type mismatch gives Indeterminate at once, so the
                                            // text check below runs only for routings of the same
                                            // type.
                                            if (QR.RoutingAfter.RoutingType != triUse.rabResponse.RoutingType)
                                            {
                                                triUse.csRouting = CheckState.Indeterminate;
                                                triUse.rabResponse = null;
                                                BeenIfDifferentRouting = true;
                                            }
                                            else
                                            {
                                                // FilterScript "x" and FilterScript "X" match and
                                                // keep Checked, but FilterScript "x" and
                                                // FilterScript "y" give Indeterminate with no
                                                // sample.
                                                if (QR.RoutingAfter.RoutingType == RoutingTypes.FilterScript)
                                                {
                                                    if (string.Compare(QR.RoutingAfter.RoutingText, triUse.rabResponse.RoutingText, true) != 0)
                                                    {
                                                        triUse.csRouting = CheckState.Indeterminate;
                                                        triUse.rabResponse = null;
                                                        BeenIfDifferentRouting = true;
                                                    }
                                                }
                                                else if (QR.RoutingAfter.RoutingType == RoutingTypes.EnteredText)
                                                {
                                                    if (string.Compare(QR.RoutingAfter.RoutingText, triUse.rabResponse.RoutingText, true) != 0)
                                                    {
                                                        triUse.csRouting = CheckState.Indeterminate;
                                                        triUse.rabResponse = null;
                                                        BeenIfDifferentRouting = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (triUse.csRouting == CheckState.Checked) triUse.csRouting = CheckState.Indeterminate;
                                }
                            }
                        }
                    }

                    // The window is sent the tool object even when no entry or selection filled
                    // it, so it shows a cleared state.
                    eui.formTRI.NewSettings(eui.tri);                // Show settings in window
                }
            }
            catch (Exception ax)
            {
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
