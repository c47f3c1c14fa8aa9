/*
 * Edits the filters applied to the variable entry on show (eui.euib.VeShowing.FiltersApplied) and
 * copies edits from the filter and arithmetic definition editors back onto that entry. Each list
 * edit runs in the same order: EntryUpdateVariable for FiltersApplied before the change, then the
 * change, then BasesTidy, EntryUpdateShowVariable to redraw, and
 * CompanionTools.EntryHasBeenChanged to notify. FiltersApplied is null when there are no filters:
 * adding creates the block, and deleting the last entry or deleting all sets it back to null. Copy
 * and paste use the clipboard, holding either the whole FiltersAppliedBlock or a
 * BaseFilterCollection of selected entries, and paste drops entries typed Filter or NotFilter. The
 * two UpdatedDo handlers save definitions and text and record undo for runs of definition edits.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlVariable : UserControl
    {
        #region sections
        #region filtersApplied
        /// <summary>
        /// Returns false if the chooser is cancelled or any step throws, and true once the new
        /// entry is added. Question gives a Question filter and NotQuestion a NotQuestion filter,
        /// named after the chosen item.
        /// </summary>
        internal bool AddFilterApplication(FiltersAppliedImages fai)
        {
            try
            {
                // only show question or not_question
                FormEntryChoose.EntryChooseTypes ect = FormEntryChoose.EntryChooseTypes.FiltersOnly;
                // The chooser is limited to filters and gets the shown entry's name for both name
                // arguments.
                FormEntryChoose fec = new FormEntryChoose(mainClass, pdMain, ect, eui.euib.VeShowing.Name, eui.euib.VeShowing.Name);
                if (fec.ShowDialog() != System.Windows.Forms.DialogResult.OK)//cancelled
                    return false;

                // This runs only after OK, so a cancelled dialog leaves the entry unchanged.
                AddFilterStart();

                // Takes the first selected item. If nothing is selected the indexer throws, and
                // the catch below reports it.
                string name = fec.listViewEntryChoose.SelectedItems[0].Text;

                BaseFilter baseC = null;
                if (fai == FiltersAppliedImages.Question)
                    baseC = new BaseFilter(FilterTypes.Question, name);
                else if (fai == FiltersAppliedImages.NotQuestion)
                    baseC = new BaseFilter(FilterTypes.NotQuestion, name);

                eui.euib.VeShowing.FiltersApplied.AddBase(baseC);

                AddFilterEnd();
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is shown as a message and turned into a false
                // result.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the block when it is null so that AddBase has a target. EntryUpdateVariable must
        /// run first, before the entry changes.
        /// </summary>
        private void AddFilterStart()
        {
            EntryUpdateVariable(EntryParts.FiltersApplied, null);
            if (eui.euib.VeShowing.FiltersApplied == null)
                eui.euib.VeShowing.FiltersApplied = new FiltersAppliedBlock();
        }

        /// <summary>
        /// Finishes an add: tidies the list, redraws the filters part and signals the change.
        /// </summary>
        private void AddFilterEnd()
        {
            pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);
            EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
            // updates the FiltersAppliedBlock through this event
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        internal void FilterApplicationSelectAll()
        {
            foreach (var v in listViewFiltersApplied.Items)
                ((ListViewItem)v).Selected = true;
        }

        /// <summary>
        /// With nothing selected, shows an error and returns false. With every row selected, the
        /// whole block goes to the clipboard. Otherwise only clones of the selected entries go,
        /// packed into a BaseFilterCollection. This relies on list rows matching BaseList positions
        /// one for one.
        /// </summary>
        internal bool FilterApplicationCopy()
        {
            if (listViewFiltersApplied.SelectedItems.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User,
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // select all
            if (listViewFiltersApplied.SelectedItems.Count == listViewFiltersApplied.Items.Count)
                return CompanionTools.ClipboardObjectOut(eui.euib.VeShowing.FiltersApplied, General.GetExtraTypes());

            BaseFilterCollection bfc = new BaseFilterCollection();

            // add only those selected
            foreach (int i in listViewFiltersApplied.SelectedIndices)
            {
                // A clone is copied so later edits to the entry do not change what was put on the
                // clipboard.
                BaseFilter bf = eui.euib.VeShowing.FiltersApplied.BaseList[i].Clone();
                bfc.Add(bf);
            }
            return CompanionTools.ClipboardObjectOut(bfc, General.GetExtraTypes());
        }

        /// <summary>
        /// Removes the selected rows from BaseList, or shows an error when none are selected.
        /// </summary>
        internal void FilterApplicationDelete()
        {
            if (listViewFiltersApplied.SelectedItems.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User,
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            EntryUpdateVariable(EntryParts.FiltersApplied, null);

            // Each RemoveAt moves the later entries down by one, so the offset maps the original
            // indices, which must come in ascending order. For example, selections 1 and 3 remove
            // index 1, then index 3-1=2, which is the original entry 3.
            int offset = 0;
            foreach (int i in listViewFiltersApplied.SelectedIndices)
            {
                eui.euib.VeShowing.FiltersApplied.BaseList.RemoveAt(i-offset);
                offset++;
            }

            pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);
            // An emptied block is set to null, the same state that DeleteAll leaves.
            if (eui.euib.VeShowing.FiltersApplied.BaseList.Count == 0)
                eui.euib.VeShowing.FiltersApplied = null;

            EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
            // updates the FiltersAppliedBlock through this event
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        /// <summary>
        /// Accepts a whole FiltersAppliedBlock first, and only if none is present looks for a
        /// BaseFilterCollection. Any other clipboard content, or a failed read, gives the
        /// unusable-clipboard message, and exceptions are shown.
        /// </summary>
        internal void FilterApplicationPaste()
        {
            try
            {
                // check contents works
                if (CompanionTools.ClipboardObjectPresent(typeof(FiltersAppliedBlock)))
                {
                    // we know we have this object so extract it
                    FiltersAppliedBlock fabDest = (FiltersAppliedBlock)CompanionTools.ClipboardObjectGet
                        (typeof(FiltersAppliedBlock), General.GetExtraTypes());

                    // A null result means the clipboard content could not be read back as a block.
                    if (fabDest == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // remove any ones that aren't filters
                    if (fabDest.BaseCount > 0)
                        for (int i=fabDest.BaseCount-1;i>=0;i--)
                        {
                            // The loop runs from the end so that RemoveAt does not shift entries
                            // still to be visited.
                            BaseFilter bf = fabDest.BaseList[i];
                            if (bf.FilterType == FilterTypes.Filter || bf.FilterType == FilterTypes.NotFilter)
                                fabDest.BaseList.RemoveAt(i);
                        }

                    // do we already have some?
                    EntryUpdateVariable(EntryParts.FiltersApplied, null);

                    // if so, should we replace or add to what we have
                    bool add = false;
                    // If the entry already has filters, Yes replaces them and No adds to them.
                    // With no existing filters the pasted block replaces the current state without
                    // asking, as a clone.
                    if (eui.euib.VeShowing.HasFiltersApplied)
                        if (MessageBox.Show(AllTexts.QUE_Paste_Replace, AllTexts.INF_Banner_Question,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            add = true;

                    // add to existing ones present
                    if (add)
                    {
                        // Appends the pasted entries after the existing ones. BasesTidy below is
                        // applied to the merged list.
                        foreach (BaseFilter bf in fabDest.BaseList)
                            if (bf.FilterType != FilterTypes.Filter && bf.FilterType != FilterTypes.NotFilter)
                                eui.euib.VeShowing.FiltersApplied.AddBase(bf);
                    }
                    // replace
                    else
                        eui.euib.VeShowing.FiltersApplied = fabDest.Clone();

                    pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);
                    EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
                    // updates the FiltersAppliedBlock through this event
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                }
                // check contents works
                else if (CompanionTools.ClipboardObjectPresent(typeof(BaseFilterCollection)))
                {
                    // we know we have this object so extract it
                    BaseFilterCollection bfc = (BaseFilterCollection)CompanionTools.ClipboardObjectGet
                        (typeof(BaseFilterCollection), General.GetExtraTypes());

                    if (bfc == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    EntryUpdateVariable(EntryParts.FiltersApplied, null);

                    // The collection branch never asks about replacing. It always appends,
                    // creating the block first if needed.
                    if (eui.euib.VeShowing.FiltersApplied == null)
                        eui.euib.VeShowing.FiltersApplied = new FiltersAppliedBlock();

                    // add to existing ones present
                    foreach (BaseFilter bf in bfc)
                        // not filters here only questions
                        if (bf.FilterType != FilterTypes.Filter && bf.FilterType != FilterTypes.NotFilter)
                            eui.euib.VeShowing.FiltersApplied.AddBase(bf);

                    pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);
                    EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
                    // updates the FiltersAppliedBlock through this event
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                }
                else
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows an error if there is nothing to delete. Otherwise clears the whole block by
        /// setting it to null.
        /// </summary>
        internal void FilterApplicationDeleteAll()
        {
            if (eui.euib.VeShowing.FiltersApplied == null)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            EntryUpdateVariable(EntryParts.FiltersApplied, null);
            eui.euib.VeShowing.FiltersApplied = null;
            EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
            // updates the FiltersAppliedBlock through this event
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }
        #endregion
        #region eventUpdated
        /// <summary>
        /// Runs when the response filter editor reports a change. It maps the kind of change to an
        /// EntryParts value, saves it to the active response and then repaints that response's
        /// rows. A change kind not listed leaves ep as None, so only the undo step, the repaint and
        /// the notification apply.
        /// </summary>
        private void FilterUpdatedDo(FilterWhatChanged fwc)
        {
            // Skipped while the entry is being shown, so filling the controls is not taken as an
            // edit, and skipped when there is no entry.
            if (eui.euib.InEntryShow || eui.euib.VeShowing == null) return;

            EntryParts ep = EntryParts.None;
            if (fwc == FilterWhatChanged.FilterUse)
                ep = EntryParts.VariableFilterUse;
            else if (fwc == FilterWhatChanged.DataTypeChanged)
                ep = EntryParts.ResponsesDefinition;
            else if (fwc == FilterWhatChanged.ResponseText)
                ep = EntryParts.ResponsesText;

            eui.euib.VeShowing.ResponseThatChanged = eui.euib.ResponseActive;
            // The active response is cast directly, so any other type throws here.
            VariableResponse vr = (VariableResponse)eui.euib.ResponseActive;

            // undo happens here so it happens for all responses
            if (vr.dtc.DefinitionStatus == DefStatus.Full ||
                vr.dtc.DefinitionStatus == DefStatus.None)
            {
                // Undo is kept once per run of definition edits but for every text edit. Trace:
                // the stored definition is Full and the flag is false, so undo is kept and the
                // flag is set. If the editor's definition is also Full it is saved and the flag
                // cleared, so the next edit keeps undo again. If it is incomplete, the flag stays
                // set and later edits keep no undo until a Full save.
                if (!eui.euib.DefinitionUndoDone || ep == EntryParts.ResponsesText)
                {
                    eui.euib.VeShowing.KeepForUndo(ep);
                    eui.euib.DefinitionUndoDone = true;
                }
            }

            // only for definition
            if (ep == EntryParts.VariableFilterUse || ep == EntryParts.ResponsesDefinition)
            {
                // save changes
                if (eui.euib.Dtc.DefinitionStatus == DefStatus.Full)
                {
                    // A clone is stored so that further editor changes do not alter the saved
                    // response until they are saved again.
                    vr.dtc = eui.euib.Dtc.Clone();
                    eui.euib.DefinitionUndoDone = false;
                }
            }

            // save response text change
            if (ep == EntryParts.VariableFilterUse || ep == EntryParts.ResponsesText)
                vr.Text = eui.euib.DefinitionText;

            // Rewrites the selected row in the full list view and gives all its cells the
            // project's highlight colour.
            SetResponseLine(vr, lviResponseSelected);
            foreach (ListViewItem.ListViewSubItem lvsi in lviResponseSelected.SubItems)
            {
                lvsi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
            }
            listViewVariableResponsesFull.Invalidate(true);

            // The shorter response list shows the same response and is refreshed as well.
            SetResponseLineFront(vr, lviResponseSelectedFront);
            listViewVariableResponses.Invalidate(true);

            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        /// <summary>
        /// Does the same as FilterUpdatedDo for the variable's own arithmetic definition (dac), its
        /// text and its UndefinedAsZero flag. It uses the same undo rule: text edits always keep
        /// undo, while other edits keep it only when the flag is clear.
        /// </summary>
        private void ArithmeticUpdatedDo(ArithmeticUpdated au)
        {
            if (eui.euib.InEntryShow || eui.euib.VeShowing == null) return;

            // what has changed
            EntryParts ep = EntryParts.None;
            if (au.wcLast == ArithmeticUpdated.WhatChanged.ArithmeticAndText)
                ep = EntryParts.Arithmetic;
            else if (au.wcLast == ArithmeticUpdated.WhatChanged.Definition)
                ep = EntryParts.Definition;
            else if (au.wcLast == ArithmeticUpdated.WhatChanged.Text)
                ep = EntryParts.VariableText;
            else if (au.wcLast == ArithmeticUpdated.WhatChanged.InputFlags)
                ep = EntryParts.UndefinedAsZero;

            // undo
            if (eui.euib.VeShowing.dac.DefinitionStatus == DefStatus.Full ||
                eui.euib.VeShowing.dac.DefinitionStatus == DefStatus.None)
            {
                if (!eui.euib.DefinitionUndoDone || ep == EntryParts.VariableText)
                {
                    eui.euib.VeShowing.KeepForUndo(ep);
                    eui.euib.DefinitionUndoDone = true;
                }
            }

            // only for definition
            if (ep == EntryParts.Arithmetic || ep == EntryParts.Definition)
            {
                // save changes
                if (eui.euib.Dac.DefinitionStatus == DefStatus.Full)
                {
                    // The editor's definition is saved as a clone only when it is Full. Saving
                    // clears the flag so the next edit keeps undo again.
                    eui.euib.VeShowing.dac = eui.euib.Dac.Clone();
                    eui.euib.DefinitionUndoDone = false;
                }
            }

            // save text
            if (ep == EntryParts.Arithmetic || ep == EntryParts.VariableText)
                eui.euib.VeShowing.Text = eui.euib.DefinitionText;

            // An input-flags change copies only UndefinedAsZero and leaves the definition and text
            // untouched.
            if (ep == EntryParts.UndefinedAsZero)
                eui.euib.VeShowing.UndefinedAsZero = eui.euib.UndefinedAsZero;

            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }
        #endregion
        #endregion
    }
}
