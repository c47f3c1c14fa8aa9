/*
 * Keeps the variable editor's shared state and moves response settings both ways between the
 * selected responses and the response-analysis tool window. VariableToolResponseAnalysisSet folds
 * every response in rcSelected into the shared ToolResponseAnalysis held in eui.tra and hands it
 * to eui.formTRA. The first response sets each value, and any later response that disagrees turns
 * that value Indeterminate. VariableToolResponseAnalysisChanged goes the other way: it writes each
 * Checked or Unchecked state onto every selected response, leaves Indeterminate ones alone, then
 * redisplays the entry and marks it changed if anything differs. The arithmetic editor is built
 * into the bottom panel of the variable tab and sized to fill it.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Core piece of the variable editor: the designer's controls, the shared state and the
    /// members the other pieces and FormEntryUpdate use.
    /// </summary>
    public partial class UserControlVariable
    {
        /// <summary>The answer types in the order of the type combo's items.</summary>
        internal static readonly AnswerType[] ComboAnswerTypes = { AnswerType.Single, AnswerType.Multiple, AnswerType.Integer, AnswerType.Number, AnswerType.Text };

        #region Designer controls
        /// <summary>
        /// Released in Dispose, and only when disposing is true.
        /// </summary>
        internal System.ComponentModel.IContainer components;
        /// <summary>
        /// Its IsDefinitionFaulty is consulted only while the responses tab is selected and exactly
        /// one response is selected.
        /// </summary>
        internal UserControlFilter userControlFilterVR;
        internal System.Windows.Forms.TabPage tabPageVariableVariable;
        internal System.Windows.Forms.Panel panelVVBottom;
        internal System.Windows.Forms.ListView listViewVariableResponses;
        internal System.Windows.Forms.ColumnHeader columnHeaderResponse;
        internal System.Windows.Forms.ColumnHeader columnHeaderText;
        internal System.Windows.Forms.ColumnHeader columnHeaderScore;
        internal System.Windows.Forms.ColumnHeader columnHeaderAnalysis;
        internal System.Windows.Forms.ColumnHeader columnHeaderDef;
        internal System.Windows.Forms.Splitter splitterVV;
        internal System.Windows.Forms.Panel panelVVTop;
        internal System.Windows.Forms.CheckBox checkBoxAllowForward;
        internal System.Windows.Forms.TextBox textBoxDecimalPlaces;
        internal System.Windows.Forms.Label labelDecimalPlaces;
        internal System.Windows.Forms.Label labelLocation;
        internal System.Windows.Forms.TextBox textBoxDataLocation;
        internal System.Windows.Forms.Label labelWidth;
        internal System.Windows.Forms.TextBox textBoxWidth;
        internal System.Windows.Forms.Label labelRepeats;
        internal System.Windows.Forms.TextBox textBoxRepeats;
        internal System.Windows.Forms.CheckBox checkBoxDataLocation;
        internal System.Windows.Forms.CheckBox checkBoxIgnoreCase;
        internal System.Windows.Forms.CheckBox checkBoxVariableQuota;
        internal System.Windows.Forms.CheckBox checkBoxVariableSample;
        internal System.Windows.Forms.Label labelVariableName;
        internal System.Windows.Forms.TextBox textBoxVariableName;
        internal System.Windows.Forms.Label labelVariableResponseType;
        internal System.Windows.Forms.ComboBox comboBoxVariableResponseType;
        internal System.Windows.Forms.Label labelVariableText;
        internal System.Windows.Forms.TextBox textBoxVariableText;
        internal System.Windows.Forms.TabPage tabPageVariableFilters;
        internal System.Windows.Forms.ListView listViewFiltersApplied;
        internal System.Windows.Forms.ColumnHeader columnHeaderEntryFilter;
        internal System.Windows.Forms.ColumnHeader columnHeaderEntryFilterHow;
        internal System.Windows.Forms.ColumnHeader columnHeaderEntryFiltertext;
        internal System.Windows.Forms.ContextMenu contextMenuVF;
        internal System.Windows.Forms.MenuItem menuContextVFAdd;
        internal System.Windows.Forms.MenuItem menuItem5;
        internal System.Windows.Forms.MenuItem menuContextVFSelectAll;
        internal System.Windows.Forms.MenuItem menuItem2;
        internal System.Windows.Forms.MenuItem menuContextVFCut;
        internal System.Windows.Forms.MenuItem menuContextVFCopy;
        internal System.Windows.Forms.MenuItem menuContextVFPaste;
        internal System.Windows.Forms.MenuItem menuItem9;
        internal System.Windows.Forms.MenuItem menuContextVFDelete;
        internal System.Windows.Forms.Splitter splitterVF;
        internal System.Windows.Forms.Panel panelVFBaseText;
        internal System.Windows.Forms.Label labelBaseText;
        internal System.Windows.Forms.TextBox textBoxBaseText;
        internal System.Windows.Forms.ToolBar toolBarFiltersApplied;
        internal System.Windows.Forms.ToolBarButton toolBarAFSep1;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFQuestion;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFNotQuestion;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFSep3;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFSelectAll;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFSep2;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFCut;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFCopy;
        internal System.Windows.Forms.ToolBarButton toolBarAFSep4;
        internal System.Windows.Forms.ToolBarButton toolBarButtonAFPaste;
        internal System.Windows.Forms.ImageList imageListFiltersApplied;
        internal System.Windows.Forms.TabPage tabPageVariableResponses;
        internal System.Windows.Forms.ListView listViewVariableResponsesFull;
        internal System.Windows.Forms.ColumnHeader columnHeaderQRResp;
        internal System.Windows.Forms.ColumnHeader columnHeaderQRText;
        internal System.Windows.Forms.ColumnHeader columnHeaderQRScore;
        internal System.Windows.Forms.ColumnHeader columnHeaderQRAnalysis;
        internal System.Windows.Forms.ColumnHeader columnHeaderQRDef;
        internal System.Windows.Forms.ContextMenu contextMenuVR;
        internal System.Windows.Forms.MenuItem menuContextVRInsertBefore;
        internal System.Windows.Forms.MenuItem menuContextVRInsertAfter;
        internal System.Windows.Forms.MenuItem menuItem4;
        internal System.Windows.Forms.MenuItem menuContextVRSelectAll;
        internal System.Windows.Forms.MenuItem menuItem7;
        internal System.Windows.Forms.MenuItem menuContextVRCut;
        internal System.Windows.Forms.MenuItem menuContextVRCopy;
        internal System.Windows.Forms.MenuItem menuContextVRDelete;
        internal System.Windows.Forms.MenuItem menuItem6;
        internal System.Windows.Forms.MenuItem menuContextVRPasteBefore;
        internal System.Windows.Forms.MenuItem menuContextVRPasteAfter;
        internal System.Windows.Forms.MenuItem menuItem1;
        internal System.Windows.Forms.Splitter splitterVR;
        internal System.Windows.Forms.Panel panelVRDefinition;
        internal System.Windows.Forms.ToolBar toolBarVariableResponses;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSepB;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRAdd;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep0;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRIns;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRInsBefore;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep1;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRReverse;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep3;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSelectAll;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep4;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRCut;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRCopy;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep5;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRPaste;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep6;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRMoveUp;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRMoveDown;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep7;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRFirst;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRPrevious;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRNext;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRLast;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRSep8;
        internal System.Windows.Forms.ToolBarButton toolBarButtonVRFalse;
        internal System.Windows.Forms.ImageList imageListToolResponses;
        internal System.Windows.Forms.TabControl tabControlVariable;
        internal System.Windows.Forms.ImageList imageListTabVariable;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Drawing.SizeF AutoScaleDimensions;
        internal System.Windows.Forms.Padding Margin;
        internal System.Drawing.Size Size;
        #endregion

        /// <summary>
        /// Passed to the arithmetic editor when it is created.
        /// </summary>
        internal Companion mainClass;
        /// <summary>
        /// Passed to the arithmetic editor and to CompanionTools.EntryHasBeenChanged when a tool
        /// change alters a response.
        /// </summary>
        internal ProjectDistinct pdMain;
        /// <summary>
        /// Carries the entry being shown (euib.VeShowing), the tool window (formTRA), the settings
        /// object it displays (tra) and the owner form used when marking the entry changed.
        /// </summary>
        internal FormEntryUpdate.EntryUpdateInfo eui;
        /// <summary>
        /// The responses selected in the full list; null when none.
        /// </summary>
        internal ResponseCollection rcSelected;
        internal ListViewItem lviResponseSelected;
        internal ListViewItem lviResponseSelectedFront;
        internal int indexResponseWithFocus;
        internal int indexResponseWithFocusDisplay;
        internal int tabIndexVariableLast;
        /// <summary>
        /// Stays null until UCArithmeticCreate runs, which is why UCArithmeticSize and
        /// IsDefinitionFaulty test it before use.
        /// </summary>
        internal UserControlArithmetic usercontrolA;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, not from finalization, and
        /// then always lets the base class release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The arithmetic editor sits in the bottom panel of the variable tab.
        /// </summary>
        private void UCArithmeticCreate()
        {
            // The editor starts hidden, and IsDefinitionFaulty ignores it for as long as it stays
            // hidden.
            usercontrolA = new UserControlArithmetic(mainClass, pdMain, eui) { Visible = false };
            // Subscribes before the control joins the panel, so no arithmetic update is raised
            // without this handler attached.
            usercontrolA.ehArithmeticUpdated += UserControlVariable_ehArithmeticUpdated;
            panelVVBottom.Controls.Add(usercontrolA);
            // Sizes the editor once, to the panel as it is now; to follow later panel resizes,
            // UCArithmeticSize has to be called again.
            UCArithmeticSize();
        }

        private void UCArithmeticSize()
        {
            // Lets callers resize safely before the arithmetic editor has been created.
            if (usercontrolA == null) return;
            usercontrolA.Location = new System.Drawing.Point(0, 0);
            // Filling the client area from the top-left corner makes the editor cover the whole
            // bottom panel.
            usercontrolA.Size = panelVVBottom.ClientSize;
        }

        internal void SetFocusToName()
        {
            // Select moves focus to the name box, so typing goes straight into the variable name.
            textBoxVariableName.Select();
        }

        internal void EntryUpdateUndoVariable(EntryParts ep)
        {
            // Redisplays the given parts after an undo, passing true for both flags, whereas the
            // tool-change path below passes false as the last argument.
            EntryUpdateShowVariable(ep, true, true);
        }

        /// <summary>
        /// True when the arithmetic or the response definition being edited cannot be used; the
        /// fault is shown unless quiet.
        /// </summary>
        internal bool IsDefinitionFaulty(bool quiet = true)
        {
            // With no update info or no entry on show there is nothing to check, so the definition
            // counts as usable.
            if (eui == null || eui.euib.VeShowing == null) return false;
            // A hidden arithmetic editor is skipped, so its contents cannot block the entry.
            if (usercontrolA != null && usercontrolA.Visible && usercontrolA.IsDefinitionFaulty(quiet)) return true;
            // The response definition is checked only on the responses tab with exactly one
            // response selected; with none or several selected, the method returns false.
            if (tabControlVariable.SelectedTab == tabPageVariableResponses && rcSelected != null && rcSelected.Count == 1)
                return userControlFilterVR.IsDefinitionFaulty(quiet);
            return false;
        }

        /// <summary>
        /// Does nothing unless the tool window is open, because formTRA is null otherwise.
        /// </summary>
        internal void VariableToolResponseAnalysisSet()
        {
            try
            {
                if (eui.formTRA != null)
                {
                    ToolResponseAnalysis traUse = eui.tra;

                    // Clears the shared settings first, so with no entry shown or no selection the
                    // window receives whatever ClearAll leaves.
                    traUse.ClearAll();

                    // Marks whether the first selected response has been copied in; every later
                    // response is only compared against what was copied.
                    bool BeenFirst = false;

                    if (eui.euib.VeShowing != null && rcSelected != null)
                    {
                        traUse.isInUse = true;

                        // howMany records how many responses are selected, so the window knows
                        // when its values cover several.
                        traUse.howMany = rcSelected.Count;
                        traUse.sAppliesTo = eui.euib.VeShowing.Name;

                        // Once two scores differ, the score text stays null and is never compared
                        // again, even if later scores match one another.
                        bool BeenIfDifferent = false;

                        foreach (VariableResponse QR in rcSelected)
                        {


                                // The first response is copied directly, so every state here is
                                // Checked or Unchecked and never Indeterminate.
                                if (!BeenFirst)
                                {
                                    traUse.ResponseAppliesTo = QR.ResponseNumber;

                                    // A score counts as present only when its text is non-null and
                                    // non-empty.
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
                                    // RankLevel is copied as a number; a disagreement later
                                    // replaces it with -1.
                                    traUse.RankLevel = QR.RankLevel;
                                    if (QR.PageThrow) traUse.csNewPage = CheckState.Checked; else traUse.csNewPage = CheckState.Unchecked;
                                    if (QR.BaseForFollowing) traUse.csBase = CheckState.Checked; else traUse.csBase = CheckState.Unchecked;
                                    if (QR.NoFigures) traUse.csNoFigures = CheckState.Checked; else traUse.csNoFigures = CheckState.Unchecked;
                                    if (QR.Sum) traUse.csSum = CheckState.Checked; else traUse.csSum = CheckState.Unchecked;
                                    if (QR.Ignore) traUse.csIgnore = CheckState.Checked; else traUse.csIgnore = CheckState.Unchecked;


                                    BeenFirst = true;
                                }
                                else
                                {
                                    // Score 

                                    if (QR.ScoreAsText != null && QR.ScoreAsText.Length > 0)
                                    {
                                        // Mixed presence of a score makes the box Indeterminate.
                                        // For example, with no score on the first response and "5"
                                        // on the second, the state becomes Indeterminate and the
                                        // text becomes "5", since none was held yet.
                                        if (traUse.csScore == CheckState.Unchecked) traUse.csScore = CheckState.Indeterminate;
                                        if (!BeenIfDifferent)
                                        {
                                            if (traUse.sScoreAsText == null) traUse.sScoreAsText = QR.ScoreAsText;
                                            else
                                            {
                                                // The comparison ignores case, so "x" and "X" count
                                                // as the same score here, while the write-back path
                                                // compares with case.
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
                                        // This covers the reverse mix: the first response had a
                                        // score and this one has none.
                                        if (traUse.csScore == CheckState.Checked) traUse.csScore = CheckState.Indeterminate;
                                    }

                                    // Other bits

                                    if (traUse.csSuppress == CheckState.Checked && QR.Suppress == false) traUse.csSuppress = CheckState.Indeterminate;
                                    else if (traUse.csSuppress == CheckState.Unchecked && QR.Suppress == true) traUse.csSuppress = CheckState.Indeterminate;

                                    if (traUse.csZero == CheckState.Checked && QR.ZeroSuppress == false) traUse.csZero = CheckState.Indeterminate;
                                    else if (traUse.csZero == CheckState.Unchecked && QR.ZeroSuppress == true) traUse.csZero = CheckState.Indeterminate;

                                    if (traUse.csRankStart == CheckState.Checked && QR.RankBegin == false) traUse.csRankStart = CheckState.Indeterminate;
                                    else if (traUse.csRankStart == CheckState.Unchecked && QR.RankBegin == true) traUse.csRankStart = CheckState.Indeterminate;

                                    if (traUse.csRankFinish == CheckState.Checked && QR.RankEnd == false) traUse.csRankFinish = CheckState.Indeterminate;
                                    else if (traUse.csRankFinish == CheckState.Unchecked && QR.RankEnd == true) traUse.csRankFinish = CheckState.Indeterminate;

                                    // Levels 2, 2, 3 end as -1. A later level of 2 still differs
                                    // from -1, so the value stays -1, which
                                    // VariableToolResponseAnalysisChanged reads as "leave each
                                    // level alone".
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

                    // traUse is the same object as eui.tra, so the window receives the values
                    // gathered above.
                    eui.formTRA.NewSettings(eui.tra);                // Show settings in window
                }
            }
            catch (Exception ax)
            {
                // Any exception is shown in a message box and not rethrown, so the editor carries
                // on.
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Applies the tool window's settings to the selected responses; tra.wcLast decides whether
        /// the score or the flags are written.
        /// </summary>
        internal void VariableToolResponseAnalysisChanged(ToolResponseAnalysis tra)
        {
            try
            {
                // If only one entry selected, just change that particular response
                // If more than one selected, must clone them all, but apply current checkbox settings across them all


                if (rcSelected != null)
                {
                    // Set only when some response really ends with a different value, so the entry
                    // is not marked changed by a no-op edit.
                    bool hasBeenChanged = false;

                    if (rcSelected.Count == 1)
                    {
                        // With one response selected, only the part named by wcLast is passed to
                        // EntryUpdateVariable, and any other wcLast value makes no call here. This
                        // happens before the response is modified below.
                        if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score)
                        {
                            EntryUpdateVariable(EntryParts.Score, null);
                        }
                        else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings)
                        {
                            EntryUpdateVariable(EntryParts.Settings, null);
                        }
                    }
                    else if (rcSelected.Count > 1)
                    {
                        // With several responses selected, AllWithoutText is passed whatever
                        // wcLast says.
                        EntryUpdateVariable(EntryParts.AllWithoutText, null);

                        // However, must clone any selected response to make sure that it has not got an Embedded Condition

                        for (int q = 0; q < eui.euib.VeShowing.ResponseList.Count; q++)
                        {
                            // Compares each entry response with each selected one using ==. A
                            // match is cloned, and the clone is stored both in rcSelected and in
                            // the entry's ResponseList, so the edits below land on the copy the
                            // entry now holds. The cost grows with the product of the two counts.
                            for (int p = 0; p < rcSelected.Count; p++)
                            {
                                if (rcSelected[p] == eui.euib.VeShowing.ResponseList[q])
                                {
                                    // Make sure we are sending a clone

                                    rcSelected[p] = rcSelected[p].Clone();

                                    // Put the clone into the Entry 

                                    eui.euib.VeShowing.ResponseList[q] = rcSelected[p];
                                }
                            }
                        }
                    }

                    // Multiple Responses being changed

                    if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score)
                    {
                        // An Indeterminate score state matches neither branch, so each response
                        // keeps its own score.
                        foreach (VariableResponse QR in rcSelected)
                        {
                            string hold = QR.ScoreAsText;

                            if (tra.csScore == CheckState.Checked)
                            {
                                QR.ScoreAsText = tra.sScoreAsText;

                                // string.Compare with no ignore-case flag is case-sensitive, so
                                // changing only the case of a score does mark the entry changed.
                                if (string.Compare(QR.ScoreAsText, hold) != 0)      // Dirty if changed
                                {
                                    hasBeenChanged = true;
                                }
                            }
                            else if (tra.csScore == CheckState.Unchecked)
                            {
                                // Clearing marks the entry changed only when the response had a
                                // non-empty score before.
                                QR.ScoreAsText = null;

                                if (hold != null && hold.Length > 0)                // Dirty if changed
                                {
                                    hasBeenChanged = true;
                                }
                            }
                        }


                        // The parts redisplayed depend on the selection count, matching the parts
                        // passed to EntryUpdateVariable above.
                        if (rcSelected.Count == 1)
                        {
                            EntryUpdateShowVariable(EntryParts.Score, true, false);
                        }
                        else if (rcSelected.Count > 1)
                        {
                            EntryUpdateShowVariable(EntryParts.AllWithoutText, true, false);
                        }
                    }
                    else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings)
                    {
                        foreach (VariableResponse QR in rcSelected)
                        {
                            // A change is detected by comparing FlagsResponse before and after, so
                            // only edits that show in FlagsResponse mark the entry changed; a
                            // RankLevel edit counts only if it is reflected there.
                            ResponseFlags flagsBefore = QR.FlagsResponse;

                            // Each flag is written only for Checked or Unchecked. Indeterminate
                            // leaves every response's own value as it was.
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

                            // The -1 that VariableToolResponseAnalysisSet stores for mixed levels
                            // fails this test, so differing levels survive a settings change.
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

                            // Sum and Ignore are cleared on every settings change, whatever the
                            // tool's csSum and csIgnore hold.
                            QR.Sum = false;                                 // Just not used any more!
                            QR.Ignore = false;

                            if (QR.FlagsResponse != flagsBefore)
                            {
                                hasBeenChanged = true;
                            }
                        }

                        // As with the score, one selection redisplays only the settings, and
                        // several redisplay everything but the text.
                        if (rcSelected.Count == 1)
                        {
                            EntryUpdateShowVariable(EntryParts.Settings, true, false);
                        }
                        else if (rcSelected.Count > 1)
                        {
                            EntryUpdateShowVariable(EntryParts.AllWithoutText, true, false);
                        }
                    }

                    // Runs once after all responses are processed, and only if at least one
                    // response actually changed.
                    if (hasBeenChanged) CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                }
            }
            catch (Exception ax)
            {
                // As in VariableToolResponseAnalysisSet, a failure is reported in a message box
                // and swallowed, so a partly applied change may remain.
                MessageBox.Show(ax.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
