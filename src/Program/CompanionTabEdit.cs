/*
 * Connects the Edit, Insert and context menu items of the Companion form to shared worker methods,
 * so the same action runs from either menu. Most Edit workers wrap one Entry* call in try/catch
 * and show any exception message in an error box under the request banner. Several commands first
 * pass CheckValidValue, confirm the project has entries and need a positive count from
 * SetSelectedList(true) before they open a form over pdMain. EditMultiToSingles rewrites the
 * project in place: it swaps each usable multiple-answer Question in the selection for
 * single-answer copies plus a Variable built over them, then reports, shows any log and marks the
 * project changed.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using VeldaTro.Britenix.Portable.Library;

#endregion

namespace VeldaTro.Britenix.Program
  {
  public partial class Companion
    {
    #region Edit menu handlers...

    private void MenuEditCut_Click(object sender, EventArgs e)
      {
      EditCut();  // do the work!
      }
    //
    private void MenuEditCopy_Click(object sender, EventArgs e)
      {
      EditCopy();  // do the work!
      }
    //
    private void MenuEditPaste_Click(object sender, EventArgs e)
      {
      // The plain paste items pass false for ifBefore; the matching "Before" items further down
      // pass true to the same worker.
      EditPaste(false);  // do the work!
      }
    //
    private void MenuEditPasteSpecial_Click(object sender, EventArgs e)
      {
      EditPasteSpecial(false);  // do the work!
      }
    //
    private void MenuEditPasteVariable_Click(object sender, EventArgs e)
      {
      EditPasteVariable(false);  // do the work!
      }
    //
    private void MenuEditPasteCombined_Click(object sender, EventArgs e)
      {
      EditPasteCombine(false);  // do the work!
      }
    //
    private void MenuEditPasteBefore_Click(object sender, EventArgs e)
      {
      // Same worker as the plain paste, with ifBefore set to true.
      EditPaste(true);  // do the work!
      }
    //
    private void MenuEditPasteSpecialBefore_Click(object sender, EventArgs e)
      {
      EditPasteSpecial(true);  // do the work!
      }
    //
    private void MenuEditPasteVariableBefore_Click(object sender, EventArgs e)
      {
      EditPasteVariable(true);  // do the work!
      }
    //
    private void MenuEditPasteCombineBefore_Click(object sender, EventArgs e)
      {
      EditPasteCombine(true);  // do the work!
      }
    //
    private void MenuEditDelete_Click(object sender, EventArgs e)
      {
      EditDelete();  // do the work!
      }
    //
    private void MenuEditUpdate_Click(object sender, EventArgs e)
      {
      EditUpdate();  // do the work!
      }
    //
    private void MenuEditMoveUp_Click(object sender, EventArgs e)
      {
      EntryMoveUp();  // do the work!
      }
    //
    private void MenuEditMoveDown_Click(object sender, EventArgs e)
      {
      EntryMoveDown();  // do the work!
      }
    //
    private void MenuEditToTop_Click(object sender, EventArgs e)
      {
      EntryMoveToTop();  // do the work!
      }
    //
    private void MenuEditToBottom_Click(object sender, EventArgs e)
      {
      EntryMoveToBottom();  // do the work!
      }
    //
    private void MenuEditRename_Click(object sender, EventArgs e)
      {
      EditRename();  // do the work!
      }
    //
    private void MenuItemEditConvertVtoQ_Click(object sender, EventArgs e)
      {
      EntryConvertVtoQ();  // do the work!
      }
    
    private void MenuEditSelectAll_Click(object sender, EventArgs e)
      {
      // inEntryList is set true here and false only after selection, status and focus are done, so
      // it stays raised for the whole bulk selection.
      inEntryList = true;
      // BeginUpdate and EndUpdate stop the ListView redrawing while every item is selected, so it
      // repaints once rather than once per item.
      listViewEntries.BeginUpdate();
      foreach (ListViewItem lvi in listViewEntries.Items)  lvi.Selected = true;
      listViewEntries.EndUpdate();
      // The project's entry count is passed after all items are selected, and the status line is
      // refreshed from the new selection.
      SetHighlightedInEntryList(pdMain.Pdp.Entries.Count, false, false);
      SelectedToStatus();
      listViewEntries.Focus();
      inEntryList = false;
      }
    private void MenuEditSelectChoose_Click(object sender, EventArgs e)
      {
      EditSelectChoose();
      }



    private void MenuEditTextReplace_Click(object sender, EventArgs e)
      {
      EditTextReplace();
      }



    private void MenuEditBlockResponses_Click(object sender, EventArgs e)
      {
      EditBlockResponses();
      }
    private void MenuEditMultiToSingles_Click(object sender, EventArgs e)
      {
      EditMultiToSingles();
      }



    private void MenuEditBlockFilters_Click(object sender, EventArgs e)
      {
      EditBlockFilters();
      }



    private void MenuEditRandomize_Click(object sender, EventArgs e)
      {
      EditRandomize();
      }



    private void MenuEditGroup_Click(object sender, EventArgs e)
      {
      EditGroup();
      }


    private void MenuEditHideGroups_Click(object sender, EventArgs e)
      {
      EditHideGroups();
      }


    private void MenuEditRemoveReferences_Click(object sender, EventArgs e)
      {
      EditRemoveReferences();
      }


    private void MenuItemEditChangeMarkers_Click(object sender, EventArgs e)
      {
      EditChangeIdentifiers();
      }
    //
    #endregion

    //---------------------------------------------------------------------
    #region Insert menu handlers...

    private void MenuInsertQuestion_Click(object sender, EventArgs e)
      {
      // InsertQuestion takes two flags: the first is true for the Before and From Text items, the
      // second only for From Text.
      InsertQuestion(false, false);  // do the work!
      }
    //
    private void MenuInsertQuestionBefore_Click(object sender, EventArgs e)
      {
      InsertQuestion(true, false);  // do the work!
      }
    //
    private void MenuInsertFromText_Click(object sender, EventArgs e)
      {
      InsertQuestion(true, true);  // do the work!
      }
    //
    private void MenuInsertFilter_Click(object sender, EventArgs e)
      {
      InsertFilter();
      }
    
    private void MenuItemInsertCreateFilters_Click(object sender, EventArgs e)
      {
      CreateFilters();
      }


    //
    private void MenuInsertVariable_Click(object sender, EventArgs e)
      {
      InsertVariable();
      }
        
    private void MenuItemInsertGrid_Click(object sender, EventArgs e)
      {
      // The grid item always passes -1 to MakeGridVariables.
      MakeGridVariables(-1);
      }
    #endregion
    //---------------------------------------------------------------------
    #region Context menu handlers...

    private void MenuContextView_Click(object sender, EventArgs e)
      {
      // View is reached only from the context menu. The other context items reuse the Edit and
      // Insert workers, and plain paste is the only Before variant offered there.
      EditView();  // do the work!
      }
    //
    private void MenuContextUpdate_Click(object sender, EventArgs e)
      {
      EditUpdate();  // do the work!
      }
    //
    private void MenuContextCut_Click(object sender, EventArgs e)
      {
      EditCut();  // do the work!
      }
    //
    private void MenuContextCopy_Click(object sender, EventArgs e)
      {
      EditCopy();  // do the work!
      }
    //
    private void MenuContextPaste_Click(object sender, EventArgs e)
      {
      EditPaste(false);  // do the work!
      }
    //
    private void MenuContextPasteSpecial_Click(object sender, EventArgs e)
      {
      EditPasteSpecial(false);  // do the work!
      }
    //
    private void MenuContextPasteVariables_Click(object sender, EventArgs e)
      {
      EditPasteVariable(false);  // do the work!
      }
    //
    private void MenuContextPasteCombine_Click(object sender, EventArgs e)
      {
      EditPasteCombine(false);  // do the work!
      }
    //
    private void MenuContextPasteBefore_Click(object sender, EventArgs e)
      {
      EditPaste(true);  // do the work!
      }
    //
    private void MenuContextDelete_Click(object sender, EventArgs e)
      {
      EditDelete();  // do the work!
      }
    //
    private void MenuContextRename_Click(object sender, EventArgs e)
      {
      EditRename();  // do the work!
      }
    //
    private void MenuContextQuestion_Click(object sender, EventArgs e)
      {
      InsertQuestion(false, false);  // do the work!
      }
    //
    private void MenuContextFilter_Click(object sender, EventArgs e)
      {
      InsertFilter();  // do the work!
      }
    //
    private void MenuContextVariable_Click(object sender, EventArgs e)
      {
      InsertVariable();  // do the work!
      }
    #endregion
    //---------------------------------------------------------------------
    #region Edit menu stuff...

    //
    private void EditCut()
      {
      // Cut is copy followed by delete. If EntryCopy returns false the method returns before
      // deleting, so the entries stay in the list. EntryDelete gets true here but false from
      // EditDelete.
      try
        {
        // Copy selected Entries to clipboard.
        if (EntryCopy() == false)  return;
        // Delete them from our list.
        EntryDelete(true);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditCopy()
      {
      // EntryCopy's bool result is ignored here; only an exception is reported.
      try
        {
        // Copy selected Entries to clipboard.
        EntryCopy();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditPaste(bool ifBefore)
      {
      // ifBefore comes from the menu item: true for the Before items, false otherwise.
      try
        {
        // Get data from clipboard.
        EntryPaste(ifBefore);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditPasteSpecial(bool ifBefore)
      {
      try
        {
        // Get data from clipboard.
        EntryPasteSpecial(ifBefore);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditPasteVariable(bool ifBefore)
      {
      try
        {
        // Get data from clipboard.
        EntryPasteAsVariables(ifBefore);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditPasteCombine(bool ifBefore)
      {
      try
        {
        // Get data from clipboard.
        EntryPasteCombine(ifBefore);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditView()
      {
      try
        {
        // Open the selected Entry; view it
        EntryView();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditUpdate()
      {
      // Both flags are passed as false from the Edit and context Update items.
      try
        {
        // Open the selected Entry; update it and reflect that update back.
        EntryUpdate(false, false);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditDelete()
      {
      // Passes false, unlike EditCut, which passes true after copying.
      try
        {
        // Delete selected Entries.
        EntryDelete(false);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditRename()
      {
      try
        {
        EntryRename();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditSelectChoose()
      {
      try
        {
        // With no entries the method returns quietly, with no dialog or message.
        if (HasNoEntries())  return;
        // escMain is created only on first use and then kept, so later calls hand the same
        // criteria object back to the dialog.
        if (escMain == null)  escMain = new EntrySelectionCriteria();
        FormEntrySelect fes = new FormEntrySelect(this, pdMain, escMain);
        // The criteria and list change only when the dialog ends with OK; any other result leaves
        // escMain and the selection as they were.
        if (fes.ShowDialog() == DialogResult.OK)
          {
          escMain = fes.esc;
          // The selected list is reset before ChangeSelectedList applies the new criteria to
          // pdMain.Pdp. The entry list is then rebuilt in full so the view matches.
          SetSelectedList(false);  // just reset it
          escMain.ChangeSelectedList(pdMain.Pdp);
          EntryList();  // extreme... but works!
          }
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    private void EditTextReplace()
      {
      // The value check sits outside the try block, so an exception it throws is not caught by
      // this method's handler.
      if (CheckValidValue(3036) == false)  return;
      try
        {
        if (HasNoEntries())  return;
        // A result of zero or less from SetSelectedList(true) ends the command before the form
        // opens.
        if (SetSelectedList(true) <= 0)  return;
        FormTextReplace ftr = new FormTextReplace(this, pdMain, briText);
        // The form is owned by this window and shown modelessly, so the user can go on working in
        // the main form while it is open.
        AddOwnedForm(ftr);
        ftr.Show();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    private void EditBlockResponses()
      {
      if (CheckValidValue(3007) == false)  return;
      try
        {
        if (HasNoEntries())  return;
        if (SetSelectedList(true) <= 0)  return;
        FormBlockResponses fbr = new FormBlockResponses(this, pdMain);
        // Unlike the text-replace and filter forms, this form is shown modally and is not added as
        // an owned form.
        fbr.ShowDialog();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    //
    private void EditMultiToSingles()
      {
      // Both checks run before the try block, and they return before any counting, dialog or final
      // report.
      if (HasNoEntries())  return;
      if (SetSelectedList(true) <= 0)  return;
      // shownHasErrors makes sure only the first unusable Question gets a message box; later ones
      // are skipped without one.
      bool shownHasErrors = false;
      int totalDone = 0;
      int totalPossible = 0;
      // el collects messages from CheckBuildFilter while the Variable definitions are built. It is
      // shown in a log form at the end only if it has contents.
      EntryLog el = new EntryLog("", "");  // hold info.
      try
        {
        // See if there's multi-punch questions selected.
        int iMax = pdMain.Pdp.EntryListInfoSelected.Count;
        // First pass: counts the selected multiple-answer Questions that have both a nonzero
        // DataWidth and a nonzero DataRepeats.
        for (int i = iMax - 1; i >= 0; --i)
          {
          // Get the current Compion-type entry.
          Entry entry = pdMain.Pdp.EntryListInfoSelected[i].EntryGet;
          if ((entry.EntryType == EntryTypes.Question) &&
              (entry.AnswerType == AnswerType.Multiple))
            {  // it's a multi-cell Question.
            QuestionEntry qe = (QuestionEntry)entry;
            if ((qe.DataWidth == 0) || (qe.DataRepeats == 0))
              {
              if (shownHasErrors == false)
                {
                MessageBox.Show(AllTexts.ERR_Entry_Unusable + " $" + qe.Name, 
                  AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                shownHasErrors = true;
                }
              continue;
              }
            // Here when can touch it.
            ++totalPossible;
            }
          }
        // Ask if to use all possible, or only those with data in 'em.
        bool useOnlyWithData = false;
        // The per-response question is asked only when the first pass found at least one
        // candidate. Otherwise totalPossible stays 0 and the nothing-to-do message follows.
        if (totalPossible > 0)
          {
          // Yes keeps only responses with text, No expands every repeat, and Cancel stops. The
          // default button is No.
          DialogResult dr = MessageBox.Show(AllTexts.QUE_Entry_PerResponse,
            AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel,
            MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
          if (dr == DialogResult.Cancel)  return;
          if (dr == DialogResult.Yes)
            {  // they said to check more carefully.
            useOnlyWithData = true;
            // The count is redone under the stricter rule. A Question counts only if at least one
            // response is not PrintOnly and has non-blank text.
            totalPossible = 0;
            for (int i = iMax - 1; i >= 0; --i)
              {
              // Get the current Compion-type entry.
              Entry entry = pdMain.Pdp.EntryListInfoSelected[i].EntryGet;
              if (entry.EntryType == EntryTypes.Question)
                {
                QuestionEntry qe = (QuestionEntry)entry;
                if ((qe.AnswerType == AnswerType.Multiple) &&
                    (qe.DataWidth != 0) && (qe.DataRepeats != 0))
                  {
                  if (useOnlyWithData == true)
                    {
                    int ctText = 0;
                    foreach (QuestionResponse qr in qe.ResponseList)
                      {
                      if (qr.PrintOnly)  continue;
                      if (string.IsNullOrWhiteSpace(qr.Text))  continue;
                      ++ctText;
                      }
                    if (ctText <= 0)
                      {
                      // After the first message, further Questions without usable responses are
                      // skipped silently.
                      if (shownHasErrors == true)  continue;
                      MessageBox.Show(AllTexts.ERR_Entry_Unusable + " $" + qe.Name, 
                        AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                      shownHasErrors = true;
                      continue;
                      }
                    }
                  // Here when can touch them.
                  ++totalPossible;
                  }
                }
              }
            }
          }
        // Returning here, or on Cancel or a No to the no-undo prompt, leaves the method at once.
        // The final report, log, SelectedHasChanged and ProjectHasBeenChanged are all skipped.
        if (totalPossible <= 0)
          {
          MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_User,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;  // Can't be anything touchable!!!
          }
        // The conversion cannot be undone, so the user confirms once more. The default button is
        // No.
        if (MessageBox.Show(AllTexts.QUE_Ask_NoUndo, AllTexts.INF_Banner_Question,
          MessageBoxButtons.YesNo, MessageBoxIcon.Question,
          MessageBoxDefaultButton.Button2) != DialogResult.Yes)
          return;
        // Third pass does the work. It walks the selection from last to first with the same iMax
        // as the counting passes.
        for (int i = iMax - 1; i >= 0; --i)
          {
          // Get the current Compion-type entry.
          EntryListInfo eli = pdMain.Pdp.EntryListInfoSelected[i];
          Entry entRaw = eli.EntryGet;
          if (entRaw.EntryType == EntryTypes.Question)
            {
            QuestionEntry entry = (QuestionEntry)entRaw;
            // Check each one for multis.
            if ((entry.AnswerType == AnswerType.Multiple) &&
                (entry.DataWidth != 0) && (entry.DataRepeats != 0))
              {
              if (useOnlyWithData == true)
                {
                int ctText = 0;
                foreach (QuestionResponse qr in entry.ResponseList)
                  {
                  if (qr.PrintOnly)  continue;
                  if (string.IsNullOrWhiteSpace(qr.Text))  continue;
                  ++ctText;
                  }
                // When more responses have text than the Question has repeats, the user chooses
                // for that Question: Yes converts it anyway and No skips it.
                if (ctText > entry.DataRepeats)
                  {
                  if (MessageBox.Show(AllTexts.ERR_Data_RespTooMany +
                    " $" + entry.Name + " " + AllTexts.QUE_Ask_Proceed,
                    AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                    { }
                  else  continue;
                  }
                else
                  { 
                  // Questions with no text responses are skipped here without a message; the
                  // counting pass already reported the first such Question.
                  if (ctText <= 0)  continue;
                  }
                }
              // Here when there's data to operate on.
              int elpos;
              // The entry's current 1-based position is found with LastKnownBase1 passed in. A
              // result of zero or less skips the Question, and it is not counted in totalDone.
              elpos = pdMain.Pdp.EntryFindEntryBase1(entry, eli.LastKnownBase1);
              if (elpos <= 0)  continue;  // not found... can't be!!
              // elposLast marks where the next new entry goes. Each insertion passes elposLast - 1
              // and then advances it, so the singles and then the Variable follow one another in
              // order.
              int elposLast = elpos;
              ++totalDone;
              // Each single takes the next slot of the old data area. For example, DataLocation
              // 10, DataWidth 2 and kept responses 1, 3 and 4 give Q_1 at 10, Q_3 at 12 and Q_4 at
              // 14.
              int newLocation = entry.DataLocation;
              int newWidth = entry.DataWidth;
              // Remove the old multi.
              pdMain.Pdp.RemoveEntryBase1(elpos);
              int[] responses;
              int iNum = 0;
              if (useOnlyWithData == true)
                {
                foreach (QuestionResponse qr in entry.ResponseList)
                  {
                  if (qr.PrintOnly)  continue;
                  if (string.IsNullOrWhiteSpace(qr.Text))  continue;
                  ++iNum;
                  }
                // The filtered responses are counted first so that the responses array is sized
                // exactly, then filled in a second loop.
                responses = new int[iNum];
                iNum = 0;
                foreach (QuestionResponse qr in entry.ResponseList)
                  {
                  if (qr.PrintOnly)  continue;
                  if (string.IsNullOrWhiteSpace(qr.Text))  continue;
                  // In the filtered case the name suffix and the stored number are the response's
                  // ResponseNumber, so gaps remain (Q_1, Q_3, Q_4).
                  responses[iNum++] = qr.ResponseNumber;
                  // Build the new simple Question stuff.
                  QuestionEntry qeSimple = (QuestionEntry)entry.Clone();
                  qeSimple.Name = entry.Name + "_" + qr.ResponseNumber;
                  qeSimple.AnswerType = AnswerType.Single;
                  qeSimple.DataLocation = newLocation;
                  qeSimple.DataRepeats = 0;
                  newLocation += newWidth;
                  // Add the new simple Question.
                  pdMain.Pdp.InsertEntry(elposLast - 1, qeSimple);
                  pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(elposLast, qeSimple);
                  ++elposLast;
                  }
                }
              else
                {  // no filtering.
                // Without filtering, one single is made per repeat, numbered 1 to DataRepeats. For
                // example, DataRepeats 3 gives Q_1, Q_2 and Q_3.
                responses = new int[entry.DataRepeats];
                for (int ir = 0; ir < entry.DataRepeats; ++ir)
                  {
                  responses[ir] = ir + 1;
                  // Build the new simple Question stuff.
                  QuestionEntry qeSimple = (QuestionEntry)entry.Clone();
                  qeSimple.Name = entry.Name + "_" + (ir + 1);
                  qeSimple.AnswerType = AnswerType.Single;
                  qeSimple.DataLocation = newLocation;
                  qeSimple.DataRepeats = 0;
                  newLocation += newWidth;
                  // Add the new simple Question.
                  pdMain.Pdp.InsertEntry(elposLast - 1, qeSimple);
                  pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(elposLast, qeSimple);
                  ++elposLast;
                  }
                }

              // Replace with variable.
              VariableEntry vEntry = pdMain.Pdp.MakeVariableFrom(entry, false, false);
              ((Entry)vEntry).Name = entRaw.Name;  // set the same as original Question.
              // Each Variable response gets a definition that ORs every new single. For example,
              // with responses {1,3} and variable response 2, the text is "$Q_1/2+$Q_3/2".
              foreach (VariableResponse vr in ((QueVarEntry)vEntry).ResponseList)
                {
                StringBuilder tw = new StringBuilder();
                foreach (int ip in responses)
                  {
                  if (tw.Length > 0)  tw.Append('+');
                  tw.Append("$" + entry.Name + "_" + ip + "/" + ((Response)vr).ResponseNumber);
                  }
                // Make the definition...
                vr.dtc = new DefTestCollection(tw.ToString());  // parse it.
                // Each parsed definition is checked and built against the project, and any
                // messages go into el.
                CheckFilterClass.CheckBuildFilter(el, pdMain.Pdp, vr.dtc);
                }

              // Insert it where old one was.
              pdMain.Pdp.InsertEntry(elposLast - 1, vEntry);
              pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(elposLast, vEntry);
              ++elposLast;
              }
            }
          }
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      // Final report on it.
      if (totalDone > 0)  MessageBox.Show(totalDone + " " + AllTexts.INF_Changes_Entries,
          AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
      else  MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      // Pop up the log?
      if (el.HasContents)
        {
        FormLog fl = new FormLog(this, el, null);
        AddOwnedForm(fl);
        fl.Show();
        }
      // The selection refresh and project-changed mark run whenever the method gets this far, even
      // if nothing was converted.
      SelectedHasChanged(false);
      CompanionTools.ProjectHasBeenChanged(pdMain, this);
      }
    //
    private void EditBlockFilters()
      {
      // The value check is outside the try block, as in the other form-opening commands.
      if (CheckValidValue(3049) == false)  return;
      try
        {
        if (HasNoEntries())  return;
        if (SetSelectedList(true) <= 0)  return;
        FormBlockFilters fbf = new FormBlockFilters(this, pdMain);
        AddOwnedForm(fbf);
        fbf.Show();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }


    //
    private void EditRandomize()
      {
      try
        {
        // Here the value check is inside the try block. RemindSortedOK(true) returning false also
        // stops the command before the form opens.
        if (CheckValidValue(3034) == false)  return;
        if (RemindSortedOK(true) == false)  return;
        FormRandomizeQuestions frq = new FormRandomizeQuestions(this, pdMain);
        AddOwnedForm(frq);
        frq.Show();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }

    
    //
    private void EditGroup()
      {
      try
        {
        // Grouping opens its form without any entry or selection check.
        FormGroupEntries fge = new FormGroupEntries(this, pdMain);
        AddOwnedForm(fge);
        fge.Show();
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }

    //
    private void EditHideGroups()
      {
      try
        {
        // With no entries the method returns before the dialog is created.
        if (HasNoEntries())  return;
        // Open the Hide Groups form as a modal dialog.
        WpfHideGroups whg = new WpfHideGroups(pdMain.Pdp, psMain, pdMain.Pdp.egc);
        // WindowInteropHelper sets the WinForms window handle as the owner of the WPF dialog, so
        // the dialog belongs to this form.
        System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(whg);
        wih.Owner = Handle;
        // ShowDialog returns a nullable bool, and GetValueOrDefault treats null as false. The
        // project is marked changed only when the dialog returns true.
        if (whg.ShowDialog().GetValueOrDefault() == true)
          CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }
      catch (Exception error)
        {
        MessageBox.Show(error.Message, AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    #endregion

    #region Insert menu stuff...
    #endregion

    //*************************************************************
    #region Context menu stuff...
    #endregion

    }
  }
