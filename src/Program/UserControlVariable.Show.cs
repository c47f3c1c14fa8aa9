/*
 * Fills the variable editor's controls from the entry in eui.euib.VeShowing, either for the whole
 * entry or for just one part of it given as an EntryParts value. EntryUpdateShowVariable is the
 * entry point: it sets the shared InEntryShow flag, updates the tab icons through
 * TabsVariableImages, may pick a tab with TabsVariableWhichTab, and then refreshes only the
 * sections tied to the requested part. For list responses it rebuilds the short front list and the
 * full list, marking the items found in rcSelected. When exactly one response is selected,
 * EntryUpdateShowVResponse copies that response's definition into eui.euib for the filter control,
 * and SetResponseLine redraws its row. Errors are reported in message boxes and do not stop the
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlVariable : System.Windows.Forms.UserControl
    {
        #region Update Entry Variable

        /// <summary>
        /// Redraws the editor for entryPart, with Undefined meaning the whole entry. AlsoFront
        /// controls whether the short response list on the front tab is rebuilt, and SwitchTab
        /// moves the tab control to the page that owns the part. It returns without doing anything
        /// while another refresh is running or when no variable is being shown.
        /// </summary>
        internal void EntryUpdateShowVariable(EntryParts entryPart, bool AlsoFront, bool SwitchTab = false)
        {
            // InEntryShow stays set from just below until the end of this method, so any call that
            // arrives while a refresh is in progress returns here at once.
            if (eui.euib.InEntryShow)									// Don't get caught in a change loop !
                return;
            else if (eui.euib.VeShowing == null)
                return;

            // The flag is only cleared after the outer catch at the end, so an exception raised
            // during the refresh still leaves the method callable again.
            eui.euib.InEntryShow = true;
            // After these two mappings, only Undefined and RepliesList need to be tested below for
            // these cases.
            if (entryPart == EntryParts.NotSpecified) entryPart = EntryParts.Undefined;	// callers ask for the whole entry by either name
            if (entryPart == EntryParts.Responses) entryPart = EntryParts.RepliesList;	// and for the responses by either name

            try
            {
                // Tab icons are updated first, for the same part, before any control is filled.
                TabsVariableImages(entryPart);

                // A whole-entry refresh first clears every tab page and both top and bottom
                // panels. ClearControls returns an exception instead of throwing one, so a failure
                // on one page is shown and the loop still goes on to the next page.
                if (entryPart == EntryParts.Undefined)		// Clear all controls for new entry ?
                {
                    foreach (TabPage tp in this.tabControlVariable.TabPages)			// Trim off any settings that are now suddenly not relevant ;
                    {
                        Exception eClear = CompanionTools.ClearControls(tp.Controls);

                        if (eClear != null)
                        {
                            MessageBox.Show(eClear.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    Exception eClear1 = CompanionTools.ClearControls(this.panelVVTop.Controls);				// With variables, can be disabled if not allowed ;

                    if (eClear1 != null)
                    {
                        MessageBox.Show(eClear1.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    Exception eClear2 = CompanionTools.ClearControls(this.panelVVBottom.Controls);

                    if (eClear2 != null)
                    {
                        MessageBox.Show(eClear2.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // TabsVariableWhichTab returns -1 for parts that have no tab of their own, such as
                // Undefined. It then falls back to the last used tab, and then to the variable
                // tab. For example, RepliesScores maps to the responses tab.
                if (SwitchTab)
                {
                    int iTab = this.TabsVariableWhichTab(entryPart);

                    if (iTab == -1)
                    {
                        iTab = this.tabIndexVariableLast;

                        if (iTab == -1)
                            iTab = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableVariable);
                    }

                    // The responses tab is only kept when the variable takes responses from a
                    // list; otherwise the variable tab is selected instead.
                    if (iTab == this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses) &&
                        !eui.euib.VeShowing.HasResponseFromList)
                        iTab = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableVariable);

                    this.tabControlVariable.SelectedIndex = iTab;
                }

                // Both panels are enabled on every call, but the single controls are only enabled
                // in the sections below that match the part.
                this.panelVVTop.Enabled = true;														// Allowing for locking ;
                this.panelVVBottom.Enabled = true;

                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.Name_text))
                {
                    this.labelVariableName.Enabled = true;
                    this.textBoxVariableName.Enabled = true;

                    this.textBoxVariableName.Text = eui.euib.VeShowing.Name;

                    // The name can only be edited while the entry is new; an existing entry shows
                    // its name read-only.
                    this.textBoxVariableName.ReadOnly = !eui.euib.NewThisEntry;
                }

                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.AnswerType))
                {
                    this.labelVariableResponseType.Enabled = true;
                    this.comboBoxVariableResponseType.Enabled = true;
                    // The item of the answer type in ComboAnswerTypes; a type not offered selects none.
                    this.comboBoxVariableResponseType.SelectedIndex = Array.IndexOf(ComboAnswerTypes, eui.euib.VeShowing.AnswerType);		// As 1..5 ;
                }

                // AllowForward is also refreshed for ValueUndefinedAsZero. Every cast to
                // QueVarEntry assumes the shown entry is of that type; any other type throws
                // InvalidCastException, which the outer catch reports.
                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.AnswerType) ||
                    (entryPart == EntryParts.ValueUndefinedAsZero))
                {
                    this.checkBoxAllowForward.Enabled = true;
                    this.checkBoxAllowForward.Checked = ((QueVarEntry)eui.euib.VeShowing).AllowForward;

                    // The sample and quota check boxes only apply to integer answers.
                    if (eui.euib.VeShowing.AnswerType == AnswerType.NumberInteger)				// Settings for useQuota As an example ;
                    {
                        this.checkBoxVariableSample.Enabled = true;
                        this.checkBoxVariableQuota.Enabled = true;

                        this.checkBoxVariableSample.Checked = ((QueVarEntry)eui.euib.VeShowing).UseForSample;

                        // With a dialler using the Predictor socket, a variable used for sample is
                        // forced into quota use. This writes to the entry itself, before the quota
                        // check box reads the value back.
                        if (pdMain.Pdp.NeedsDialler && pdMain.Pdp.SocketToUse == SocketCATI.Predictor &&
                            ((QueVarEntry)eui.euib.VeShowing).UseForSample)
                        {
                            ((QueVarEntry)eui.euib.VeShowing).UseForQuota = true;       // Must have for dialler ;
                        }

                        this.checkBoxVariableQuota.Checked = ((QueVarEntry)eui.euib.VeShowing).UseForQuota;
                    }

                    // Ignore case is only offered for answers chosen from a response list.
                    if(eui.euib.VeShowing.HasResponseFromList)
                    {
                        this.checkBoxIgnoreCase.Enabled = true;
                        this.checkBoxIgnoreCase.Checked = ((QueVarEntry)eui.euib.VeShowing).IgnoreCase;
                    }
                }

                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.StoreInData))
                {
                    this.checkBoxDataLocation.Enabled = true;
                    this.checkBoxDataLocation.Checked = eui.euib.VeShowing.StoreInData;

                    // The back colour is reset before the text is set and checked again, so no
                    // colour from an earlier check is left behind.
                    this.textBoxDataLocation.ResetBackColor();

                    if (eui.euib.VeShowing.StoreInData)
                    {
                        this.labelLocation.Enabled = true;

                        // The data location is editable for a new entry when the treatment is
                        // Asked, or for any entry when it is Changable. Any other case does not
                        // enable it here.
                        if (eui.euib.NewThisEntry && pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Asked)
                        {
                            this.textBoxDataLocation.Enabled = true;
                        }
                        else if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Changable)
                        {
                            this.textBoxDataLocation.Enabled = true;
                        }

                        int n;
                        this.textBoxDataLocation.Text = eui.euib.EntryShowing.DataLocation.ToString();
                        // The shown location is checked against the range 1 to Int32.MaxValue; the
                        // parsed value n is not used by this method.
                        CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxDataLocation, false, 1, Int32.MaxValue, out n, false);
                    }
                }

                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.DataDetails))
                {
                    this.textBoxWidth.ResetBackColor();
                    this.textBoxRepeats.ResetBackColor();

                    // Width applies to variables stored in data and to the Entries answer type. It
                    // is editable unless the entry already exists and the location treatment is
                    // Asked.
                    if (eui.euib.VeShowing.StoreInData || eui.euib.VeShowing.AnswerType == AnswerType.Entries)
                    {
                        this.labelWidth.Enabled = true;

                        if (eui.euib.NewThisEntry || pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Asked)
                        {
                            this.textBoxWidth.Enabled = true;
                        }

                        int n;
                        this.textBoxWidth.Text = ((QueVarEntry)eui.euib.VeShowing).DataWidth.ToString();
                        // The allowed width range comes from the entry itself, through
                        // GetMinWidthClassic and GetMaxWidthForSetting.
                        CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxWidth, false, eui.euib.VeShowing.GetMinWidthClassic(), eui.euib.VeShowing.GetMaxWidthForSetting(), out n, false);

                        if (eui.euib.VeShowing.AnswerType == AnswerType.NumberList)
                        {
                            if (eui.euib.NewThisEntry || pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Asked)
                            {
                                this.labelRepeats.Enabled = true;
                                this.textBoxRepeats.Enabled = true;
                            }

                            this.textBoxRepeats.Text = ((QueVarEntry)eui.euib.VeShowing).DataRepeats.ToString();

                            // Repeats are only checked against 1 to GetMaxRepeatsClassic once a
                            // width greater than zero is set.
                            if (((QueVarEntry)eui.euib.VeShowing).DataWidth > 0)
                            {
                                CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxRepeats, false, 1, eui.euib.VeShowing.GetMaxRepeatsClassic(), out n, false);
                            }
                        }
                    }

                    // Whether repeats are visible depends only on the NumberList answer type,
                    // whatever StoreInData says.
                    if (eui.euib.VeShowing.AnswerType != AnswerType.NumberList)
                    {
                        this.labelRepeats.Visible = false;
                        this.textBoxRepeats.Visible = false;
                    }
                    else
                    {
                        this.labelRepeats.Visible = true;
                        this.textBoxRepeats.Visible = true;
                    }
                }

                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.DataDetailsDecimals))
                {
                    this.textBoxDecimalPlaces.ResetBackColor();

                    if (eui.euib.VeShowing.AnswerType == AnswerType.NumberFloating)
                    {
                        this.labelDecimalPlaces.Visible = true;
                        this.textBoxDecimalPlaces.Visible = true;

                        this.labelDecimalPlaces.Enabled = true;
                        this.textBoxDecimalPlaces.Enabled = true;

                        // The decimals text is only filled in when decimals are set, and is
                        // checked against 1 to DataWidth minus 2. For example, a width of 8 allows
                        // 1 to 6 places.
                        if (((QueVarEntry)eui.euib.VeShowing).DecimalPlaces > 0)
                        {
                            int n;
                            this.textBoxDecimalPlaces.Text = ((QueVarEntry)eui.euib.VeShowing).DecimalPlaces.ToString();
                            CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxDecimalPlaces, true, 1,
                                ((QueVarEntry)eui.euib.VeShowing).DataWidth - 2, out n, false);
                        }
                    }
                    else
                    {
                        this.labelDecimalPlaces.Visible = false;
                        this.textBoxDecimalPlaces.Visible = false;
                    }
                }

                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.Text) ||
                    (entryPart == EntryParts.BaseText))
                {
                    this.labelVariableText.Enabled = true;
                    this.textBoxVariableText.Enabled = true;

                    this.textBoxVariableText.Text = eui.euib.VeShowing.Text;

                    // A variable whose response is a value hides the plain text box; its text is
                    // then shown through the arithmetic control further below.
                    if (!eui.euib.VeShowing.HasResponseAsValue)
                    {
                        this.labelVariableText.Visible = true;
                        this.textBoxVariableText.Visible = true;
                    }
                    else
                    {
                        this.labelVariableText.Visible = false;
                        this.textBoxVariableText.Visible = false;
                    }
                }

                if ((entryPart == EntryParts.Undefined) || (entryPart == EntryParts.RepliesList))
                {
                    if (eui.euib.VeShowing.HasResponseFromList)				// 'Checkbox' and Variables ;
                    {
                        this.listViewVariableResponses.Visible = true;
                    }
                    else
                    {
                        this.listViewVariableResponses.Visible = false;
                    }

                    // The front list is only rebuilt when AlsoFront is true. Each response found
                    // in rcSelected is marked selected, and the last match is kept in
                    // lviResponseSelectedFront for later single-line updates.
                    if (AlsoFront && eui.euib.VeShowing.HasResponseFromList)
                    {
                        this.listViewVariableResponses.Items.Clear();

                        if (((QueVarEntry)eui.euib.VeShowing).ResponseList != null && ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count > 0)
                        {
                            foreach (VariableResponse r in ((QueVarEntry)eui.euib.VeShowing).ResponseList)
                            {
                                ListViewItem lvi = new ListViewItem();

                                if (this.rcSelected != null)
                                {
                                    foreach (Response s in this.rcSelected)
                                    {
                                        if (s == r)
                                        {
                                            lvi.Selected = true;
                                            this.lviResponseSelectedFront = lvi;
                                        }
                                    }
                                }

                                this.SetResponseLineFront(r, lvi);

                                this.listViewVariableResponses.Items.Add(lvi);
                            }
                        }

                        this.listViewVariableResponses.Show();
                        this.listViewVariableResponses.Enabled = true;
                    }
                }

                // A part about one response only redraws the remembered front row, and only when
                // exactly one response is selected. The row kept is the one from the most recent
                // rebuild of the front list.
                if (Entry.EntryPartIsResponseOne(entryPart))
                {
                    if (AlsoFront && eui.euib.VeShowing.HasResponseFromList && eui.euib.ResponseActive != null && this.rcSelected != null)
                    {
                        if (this.rcSelected.Count == 1)
                            this.SetResponseLineFront((VariableResponse)eui.euib.ResponseActive, this.lviResponseSelectedFront);
                    }
                }
 
                // These parts can change the arithmetic. A missing collection is first created on
                // the entry. After that, a clone goes into eui.euib together with the text and
                // UndefinedAsZero, so the arithmetic control shows and edits that copy and not the
                // entry's own collection.
                if (entryPart == EntryParts.Undefined || entryPart == EntryParts.BaseCalced || entryPart == EntryParts.Text ||
                    entryPart == EntryParts.BaseText || entryPart == EntryParts.ValueUndefinedAsZero)			// Variable can have arithmetic ;
                {
                    if (eui.euib.VeShowing.HasResponseAsValue)
                    {
                        if (eui.euib.VeShowing.dac == null)
                            eui.euib.VeShowing.dac = new DefArithCollection();

                        eui.euib.Dac = eui.euib.VeShowing.dac.Clone();
                        eui.euib.DefinitionText = eui.euib.VeShowing.Text;
                        eui.euib.UndefinedAsZero = ((QueVarEntry)eui.euib.VeShowing).UndefinedAsZero;

                        this.usercontrolA.Enabled = true;
                        this.usercontrolA.Visible = true;

                        this.usercontrolA.EntryUpdateShowArithmetic(EntryParts.Undefined, true, true);
                    }
                    else
                    {
                        this.usercontrolA.Visible = false;
                    }
                }

                // FilterBasesReplace only refreshes the base text; the filter list itself is
                // rebuilt just for Undefined and FiltersApplied.
                if (entryPart == EntryParts.Undefined || entryPart == EntryParts.FiltersApplied || entryPart == EntryParts.FilterBasesReplace)
                {
                    this.panelVFBaseText.Enabled = true;
                    this.toolBarFiltersApplied.Show();
                    this.toolBarFiltersApplied.Enabled = true;

                    this.labelBaseText.Enabled = true;
                    this.textBoxBaseText.Enabled = true;

                    if (((QueVarEntry)eui.euib.VeShowing).FiltersApplied != null)
                        this.textBoxBaseText.Text = ((QueVarEntry)eui.euib.VeShowing).FiltersApplied.BaseText;
                    else
                        this.textBoxBaseText.Text = null;

                    if ((entryPart == EntryParts.Undefined || entryPart == EntryParts.FiltersApplied))
                    {
                        this.listViewFiltersApplied.Show();
                        this.listViewFiltersApplied.Items.Clear();
                        this.listViewFiltersApplied.Enabled = true;

                        if (((QueVarEntry)eui.euib.VeShowing).HasFiltersApplied)
                        {
                            for (int i = 0; i < ((QueVarEntry)eui.euib.VeShowing).FiltersApplied.BaseCount; i++)
                            {
                                BaseFilter bf = ((QueVarEntry)eui.euib.VeShowing).FiltersApplied.BaseList[i];
                                // Tag holds the filter's 1-based position. Image 0 is kept unless
                                // the base entry is found below.
                                ListViewItem lvi = new ListViewItem(bf.BaseName) { Tag = i + 1, ImageIndex = 0 };

                                // The lookup result is stored back into the filter and used as a
                                // 1-based index, with 0 or below meaning no entry. For example, 3
                                // reads Entries[2].
                                bf.LastBase1 = pdMain.Pdp.Entries.EntryFindEntryBase1(bf.BaseName, bf.LastBase1);

                                Entry entfound = null;

                                if (bf.LastBase1 > 0)
                                {
                                    entfound = (Entry)pdMain.Pdp.Entries[bf.LastBase1 - 1];

                                    lvi.ImageIndex = (int)entfound.EntryType;
                                }

                                // Each of the four filter types gets its own state image, from 1
                                // to 4; any other type gets none.
                                if (bf.FilterType == FilterTypes.Is)
                                    lvi.StateImageIndex = 1;
                                else if (bf.FilterType == FilterTypes.IsNot)
                                    lvi.StateImageIndex = 2;
                                else if (bf.FilterType == FilterTypes.Includes)
                                    lvi.StateImageIndex = 3;
                                else if (bf.FilterType == FilterTypes.IncludesNot)
                                    lvi.StateImageIndex = 4;

                                // The description is built from a negation prefix plus a question
                                // or responses word. For example, IncludesNot gives INF_Logic_Not,
                                // a space, then INF_Base_Responses.
                                StringBuilder sb = new StringBuilder();

                                if (bf.FilterType == FilterTypes.IsNot || bf.FilterType == FilterTypes.IncludesNot)
                                {
                                    sb.Append(AllTexts.INF_Logic_Not + " ");
                                }

                                if (bf.FilterType == FilterTypes.Is || bf.FilterType == FilterTypes.IsNot)
                                {
                                    sb.Append(AllTexts.INF_Base_Question);
                                }

                                if (bf.FilterType == FilterTypes.Includes || bf.FilterType == FilterTypes.IncludesNot)
                                {
                                    sb.Append(AllTexts.INF_Base_Responses);
                                }

                                lvi.SubItems.Add(sb.ToString());

                                // The third column holds the base entry's text, and is only added
                                // when that entry was found.
                                if (entfound != null)
                                    lvi.SubItems.Add(entfound.Text);

                                this.listViewFiltersApplied.Items.Add(lvi);
                            }
                        }
                    }
                }

                // The scores part only refreshes the score tool and rebuilds nothing else.
                if (entryPart == EntryParts.RepliesScores)
                {
                    this.VariableToolScoreValuesSet();
                }

                // The full list is rebuilt for the whole entry, or for RepliesList when the
                // answers come from a list, whether AlsoFront is set or not.
                if (entryPart == EntryParts.Undefined || (entryPart == EntryParts.RepliesList && eui.euib.VeShowing.HasResponseFromList))	// With or without front show ;
                {
                    this.panelVRDefinition.Visible = eui.euib.VeShowing.HasResponseFromList;

                    if (eui.euib.VeShowing.HasResponseFromList)
                    {
                        this.toolBarVariableResponses.Show();
                        this.toolBarVariableResponses.Enabled = true;

                        this.listViewVariableResponsesFull.Enabled = true;

                        int count = 0;

                        // The inner catch lets EndUpdate run even when filling the list fails, so
                        // the list view is not left in update mode.
                        this.listViewVariableResponsesFull.BeginUpdate();

                        try
                        {
                            this.listViewVariableResponsesFull.Items.Clear();

                            if (((QueVarEntry)eui.euib.VeShowing).ResponseList != null && ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count > 0)
                            {
                                foreach (VariableResponse r in ((QueVarEntry)eui.euib.VeShowing).ResponseList)
                                {
                                    ListViewItem lvi = new ListViewItem();

                                    if (this.rcSelected != null)
                                    {
                                        foreach (Response s in this.rcSelected)
                                        {
                                            if (s == r)
                                            {
                                                lvi.Selected = true;
                                                count++;
                                                // Items.Count is read before the Add below, so it
                                                // equals the index this item is about to get.
                                                this.indexResponseWithFocus = this.listViewVariableResponsesFull.Items.Count;
                                                this.lviResponseSelected = lvi;
                                            }
                                        }
                                    }

                                    this.SetResponseLine(r, lvi);

                                    this.listViewVariableResponsesFull.Items.Add(lvi);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        this.listViewVariableResponsesFull.EndUpdate();

                        this.listViewVariableResponsesFull.Show();

                        this.indexResponseWithFocusDisplay = -2;
                        this.SetVResponseFocus(true, true);
                        this.SetVResponseFocusHighlight();

                        // count is the number of rows matched against rcSelected. The active
                        // response is only set when exactly one row matched.
                        if (count == 1)
                        {
                            eui.euib.ResponseActive = this.rcSelected[0];
                        }

                        this.VariableToolResponseAnalysisSet();
                        this.VariableToolScoreValuesSet();
                        
                        // Shows the definition of the single selected response in the filter
                        // control, or clears that control.
                        this.EntryUpdateShowVResponse();
                    }
                }

                // A part about one response refreshes the definition panel when there is a
                // response list, then always refreshes the analysis and score tools.
                if (Entry.EntryPartIsResponseOne(entryPart))                                        // Update def font highlights ;
                {
                    if (eui.euib.VeShowing.HasResponseFromList)
                    {
                        this.EntryUpdateShowVResponse();
                    }

                    this.VariableToolResponseAnalysisSet();
                    this.VariableToolScoreValuesSet();
                }
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            eui.euib.InEntryShow = false;
        }

        /// <summary>
        /// Fills the definition panel for the one selected response. The caller's InEntryShow value
        /// is saved and restored rather than cleared, because this runs from inside
        /// EntryUpdateShowVariable while the flag is set; clearing it would reopen the guard too
        /// early.
        /// </summary>
        private void EntryUpdateShowVResponse()
        {
            bool old = eui.euib.InEntryShow;

            eui.euib.InEntryShow = true;

            try
            {
                // With exactly one selection, the response becomes active and a clone of its tests
                // goes into eui.euib.Dtc for the filter control; its row is then redrawn. Any
                // other selection count disables and clears the filter control.
                if (this.rcSelected != null && this.rcSelected.Count == 1)
                {
                    eui.euib.ResponseActive = rcSelected[0];
                    eui.euib.Dtc = ((VariableResponse)eui.euib.ResponseActive).dtc.Clone();
                    eui.euib.DefinitionText = eui.euib.ResponseActive.Text;

                    this.panelVRDefinition.Enabled = true;
                    this.userControlFilterVR.Enabled = true;

                    this.userControlFilterVR.EntryUpdateShowFilter(EntryParts.Undefined, true, true);

                    this.lviResponseSelected.SubItems.Clear();
                    this.SetResponseLine((VariableResponse)eui.euib.ResponseActive, this.lviResponseSelected);
                }
                else
                {
                    this.userControlFilterVR.Enabled = false;
                    this.userControlFilterVR.ClearFilterDetails(true);
                }
            }
            catch
            {
                ;
            }

            eui.euib.InEntryShow = old;
        }

        /// <summary>
        /// Sets the tab icons. A part with no tab (-1) updates both the filters and responses
        /// icons, while a part on one of those tabs updates only that tab's icon.
        /// </summary>
        private void TabsVariableImages(EntryParts entryPart)
        {
            if (entryPart == EntryParts.Undefined)
                this.tabPageVariableVariable.ImageIndex = 3;

            int tab = this.TabsVariableWhichTab(entryPart);

            if (tab == -1 || tab == this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableFilters))
            {
                // Filters icon: 1 when FiltersApplied exists, 0 otherwise.
                if (((QueVarEntry)eui.euib.VeShowing).FiltersApplied != null)
                    this.tabPageVariableFilters.ImageIndex = 1;
                else
                    this.tabPageVariableFilters.ImageIndex = 0;
            }

            if (tab == -1 || tab == this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses))
            {

                // Responses icon: 0 without a response list, 1 when the list has entries, 2 when
                // it is empty or null.
                if (eui.euib.VeShowing.HasResponseFromList)
                {
                    bool somethingthere = false;

                    if (((QueVarEntry)eui.euib.VeShowing).ResponseList != null && ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count > 0)
                        somethingthere = true;

                    if (somethingthere)
                        this.tabPageVariableResponses.ImageIndex = 1;
                    else
                        this.tabPageVariableResponses.ImageIndex = 2;
                }
                else
                    this.tabPageVariableResponses.ImageIndex = 0;
            }


        }

        /// <summary>
        /// Maps a part to the index of the tab page that shows it. Parts not listed, Undefined
        /// among them, give -1. IndexOf also gives -1 if the page is not in TabPages.
        /// </summary>
        internal int TabsVariableWhichTab(EntryParts entryPart)
        {
            int tab = -1;

            switch (entryPart)
            {
                case EntryParts.AnswerType:
                case EntryParts.BaseText:
                case EntryParts.BaseCalced:
                case EntryParts.StoreInData:
                case EntryParts.DataDetailsDecimals:
                case EntryParts.ValueUndefinedAsZero:
                case EntryParts.Name_text:
                case EntryParts.DataDetails:
                case EntryParts.Text:
                    tab = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableVariable);
                    break;
                case EntryParts.FiltersApplied:
                case EntryParts.FilterBasesReplace:
                    tab = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableFilters);
                    break;
                case EntryParts.RepliesList:
                case EntryParts.RepliesStyle:
                case EntryParts.RepliesSortOutput:
                case EntryParts.WhereToPutRight:
                case EntryParts.WhereToPutBelow:
                case EntryParts.RepliesAnalysis:
                case EntryParts.RepliesScores:
                    tab = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);
                    break;
            }

            return tab;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Rebuilds one row of the full response list, and does nothing if the response or the row
        /// is null. Focused rows get the project highlight colour, and other rows get the list's
        /// back colour.
        /// </summary>
        private void SetResponseLine(VariableResponse vr, ListViewItem lviToChange)
        {
            if (vr == null || lviToChange == null)
                return;

            if (lviToChange.Focused)
                lviToChange.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
            else
                lviToChange.BackColor = this.listViewVariableResponsesFull.BackColor;

            lviToChange.SubItems.Clear();
            // Turning off UseItemStyleForSubItems lets each sub-item keep the back colour set at
            // the end of this method.
            lviToChange.UseItemStyleForSubItems = false;

            // SubItems is cleared first, so the row text becomes the first column and the four Add
            // calls fill the next ones. For example, response 7 shows "/7" and has a Tag of 7.
            lviToChange.Text = "/" + ((Response)vr).ResponseNumber.ToString();
            lviToChange.Tag = ((Response)vr).ResponseNumber;

            // Icon 16 is used for a definition holding a single If test; otherwise 15 for integer
            // answers and 14 for all others.
            if (vr.dtc != null && vr.dtc.Count == 1 && vr.dtc[0].TestType == DefTestTypes.If)
            {
                lviToChange.ImageIndex = 16;    // Colour and selected ;
            }
            else if (eui.euib.VeShowing.AnswerType == AnswerType.NumberInteger)
            {
                lviToChange.ImageIndex = 15;    // Coded ;
            }
            else
            {
                lviToChange.ImageIndex = 14;    // List ;
            }

            lviToChange.SubItems.Add(((Response)vr).Text);
            lviToChange.SubItems.Add(((Response)vr).ScoreAsText);
            lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(vr, false));
            // The definition column is empty when the response has no tests.
            lviToChange.SubItems.Add(vr.dtc?.ToStringSpaced() ?? string.Empty);

            // For highlight ;

            if (lviToChange.Focused)
            {
                // The loop also covers the first sub-item, so the whole row gets the same colour
                // as the item.
                foreach (ListViewItem.ListViewSubItem lvsi in lviToChange.SubItems)
                {
                    lvsi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
                }
            }
            else
            {
                foreach (ListViewItem.ListViewSubItem lvsi in lviToChange.SubItems)
                {
                    lvsi.BackColor = this.listViewVariableResponsesFull.BackColor;
                }
            }
        }

        #endregion
    }
}
