/*
 * Edits the response list of the variable entry shown in this control: it pastes responses or only
 * their texts from the clipboard, moves the list-view selection, reorders selected responses,
 * resets their definitions and feeds the score-values tool. The editing commands follow one order.
 * EntryUpdateVariable first pulls the control's state into the entry, then the ResponseList of
 * eui.euib.VeShowing is changed, VResponsesTidy renumbers, EntryUpdateShowVariable redraws and
 * CompanionTools.EntryHasBeenChanged reports the change. The fields rcSelected and
 * indexResponseWithFocus are shared between the methods, and list-view item indices are used
 * directly as ResponseList indices. Most methods catch exceptions and show them in a message box
 * instead of passing them on.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
	/// <summary>User control for variables</summary>
	public partial class UserControlVariable : UserControl
	{
		#region Methods - private - Model - Responses

		/// <summary>
		/// Paste a ResponseList and its category definitions to the current entry - variables.
		/// </summary>
		/// <param name="ifBefore">Is paste before?</param>
		internal void VResponsesPaste(bool ifBefore)
		{
			try
			{
				IsDefinitionFaulty();
				this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

				// The insert position comes from the focused response, shifted one down when
				// pasting after it. With no focus it stays -1, which later makes the paste append
				// to the end.
				int newIndex = -1;
				if (this.indexResponseWithFocus >= 0)
				{
					newIndex = this.indexResponseWithFocus;
					if (!ifBefore) newIndex++;
				}
				else
					eui.euib.VeShowing.ResponseListMake();

				// A position past the last item counts as appending. For example, focus 2 with
				// ifBefore false gives 3: with 5 items the responses are inserted at 3, but with 3
				// items they are appended.
				bool isAmongExisting = false;
				if (newIndex >= 0 && newIndex < this.listViewVariableResponsesFull.Items.Count)
					isAmongExisting = true;

				// rcSelected is rebuilt so that it ends up holding exactly the pasted responses.
				rcSelected = new ResponseCollection();
				if (CompanionTools.ClipboardObjectPresent(typeof(ClipboardResponses)))
				{
					ClipboardResponses cb =
						(ClipboardResponses)
						CompanionTools.ClipboardObjectGet(typeof(ClipboardResponses), General.GetExtraTypes());
					ResponseCollection rcClipboard = cb.rc;
					// A clipboard object whose collection is null is rejected before the entry is
					// touched.
					if (rcClipboard is null)
					{
						_ = MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// The control's current edits are written to the entry before its ResponseList
					// is changed, so they are not lost when the list is redrawn.
					EntryUpdateVariable(EntryParts.ResponsesOnly);
					if  (eui.euib.VeShowing.ResponseList is null)
						eui.euib.VeShowing.ResponseList = new ResponseCollection();

					// This first pass only checks the definitions of the converted responses and
					// gathers problems in one log. Its clones are not kept, so the log can be
					// shown before anything is inserted.
					EntryLog el = new EntryLog("", "");
					foreach (Response t in rcClipboard)
					{
						VariableResponse vr = t.CloneAsVariableResponse();
						// Question responses are converted with the clipboard's entry name rather
						// than plainly cloned.
						if (t.EntryType == EntryTypes.Question)
							vr = ((QuestionResponse)t).TurnIntoVariableResponse(cb.EntryName);
						VResponseCheckDefinition(vr.dtc, el);
					}

					if (el.HasContents)
					{
						FormLog fl = new FormLog(this.mainClass, el, null);
						eui.formOwner.AddOwnedForm(fl);
						fl.Show();
					}

					// Inserting at newIndex++ keeps the pasted order. For example, 2 responses
					// pasted at 3 land at 3 and 4, and the focus moves to 4, the last one pasted.
					if (isAmongExisting)
					{
						foreach (Response r in rcClipboard)
						{
							VariableResponse vr = r.CloneAsVariableResponse();
							if (r.EntryType == EntryTypes.Question)
								vr = ((QuestionResponse)r).TurnIntoVariableResponse(cb.EntryName);
							VResponseCheckDefinition(vr.dtc, el);

							eui.euib.VeShowing.ResponseList.Insert(newIndex++, vr);
							rcSelected.Add(vr);
						}
						this.indexResponseWithFocus = newIndex - 1;
					}
					else
					{
						foreach (Response r in rcClipboard)
						{
							VariableResponse vr = r.CloneAsVariableResponse();
							if (r.EntryType == EntryTypes.Question)
								vr = ((QuestionResponse)r).TurnIntoVariableResponse(cb.EntryName);
							VResponseCheckDefinition(vr.dtc, el);

							eui.euib.VeShowing.ResponseList.Add(vr);
							rcSelected.Add(vr);
						}
						this.indexResponseWithFocus = eui.euib.VeShowing.ResponseList.Count - 1;
					}

					// Renumbering, redrawing and marking the entry as changed run only after a
					// successful clipboard read.
					VResponsesTidy();
					EntryUpdateShowVariable(EntryParts.ResponsesOnly, true);
					CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
				}
				else
					_ = MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Paste text from the Clipboard into the ResponseList of the current
		/// entry - variables.
		/// </summary>
		internal void VResponsesPasteText()
		{
			try
			{
				IsDefinitionFaulty();
				eui.euib.VeShowing.ResponseListMake();
				this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

				// The selected count decides whether the texts can be paired one-to-one. The loop
				// below indexes rcSelected up to this count.
				int countSelected = GetVResponsesSelected(false, false, false);

				if (CompanionTools.ClipboardObjectPresent(typeof(ClipboardResponses)))
				{
					ResponseCollection rcClipboard =
						((ClipboardResponses)
						CompanionTools.ClipboardObjectGet(typeof(ClipboardResponses), General.GetExtraTypes())).rc;
					// An empty clipboard collection is rejected as well, so there is never a
					// zero-length text paste.
					if (rcClipboard is null || rcClipboard.Count == 0)
					{
						_ = MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// With nothing selected and a clipboard exactly as long as the whole list, the
					// whole list is selected implicitly. For example, 4 responses with 4 on the
					// clipboard select all 4, but 3 on the clipboard end in the count error.
					if (rcClipboard.Count != countSelected && countSelected == 0 && rcClipboard.Count == eui.euib.VeShowing.ResponseList.Count)
					{
						VResponseSelectAll();
						countSelected = GetVResponsesSelected(false, false, false);
					}

					if (rcClipboard.Count != countSelected)
					{
						_ = MessageBox.Show(AllTexts.ERR_Clipboard_Number, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// Only the Text of each selected response is replaced, pairing the items by
					// position. Definitions and other fields stay as they were.
					EntryUpdateVariable(EntryParts.ResponsesOnly);
					for (int i = 0; i < countSelected; i++)
						rcSelected[i].Text = rcClipboard[i].Text;

					EntryUpdateShowVariable(EntryParts.ResponsesOnly, true);
					CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
				}
				else
					_ = MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Move to first Response - variables.
		/// </summary>
		internal void VResponseFirst()
		{
			IsDefinitionFaulty();
			this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

			// Clearing first leaves the first item as the only one selected.
			ClearVResponsesSelected();
			if (eui.euib.VeShowing.ResponseList != null && this.listViewVariableResponsesFull.Items.Count > 0)
			{
				this.listViewVariableResponsesFull.Items[0].Selected = true;
				this.listViewVariableResponsesFull.EnsureVisible(0);
			}

			// The selection is re-read with all three flags set. The returned count is not needed
			// here.
			_ = GetVResponsesSelected(true, true, true);
		}

		/// <summary>
		/// Move to previous Response - variables.
		/// </summary>
		internal void VResponsePrevious()
		{
			IsDefinitionFaulty();
			this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

			if (eui.euib.VeShowing.ResponseList != null && this.listViewVariableResponsesFull.Items.Count > 0)
			{
				// The new item is one above the first selected item, clamped at 0. For example,
				// selections 3 and 5 give 2, and with no selection the first item is chosen.
				int toShow = 0;
				if (this.listViewVariableResponsesFull.SelectedIndices.Count > 0)
				{
					toShow = this.listViewVariableResponsesFull.SelectedIndices[0] - 1;
					if (toShow < 0) toShow = 0;
				}

				ClearVResponsesSelected();
				this.listViewVariableResponsesFull.Items[toShow].Selected = true;
				this.listViewVariableResponsesFull.EnsureVisible(toShow);
			}

			_ = GetVResponsesSelected(true, true, true);
		}

		/// <summary>
		/// Move to next Response - variables.
		/// </summary>
		internal void VResponseNext()
		{
			IsDefinitionFaulty();
			this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

			if (eui.euib.VeShowing.ResponseList != null && this.listViewVariableResponsesFull.Items.Count > 0)
			{
				// The new item is one below the last selected item, clamped to the end. For
				// example, with 5 items and selections 1 and 4 the result is 5, clamped to 4. With
				// no selection the last item is chosen.
				int toShow = this.listViewVariableResponsesFull.Items.Count - 1;
				if (this.listViewVariableResponsesFull.SelectedIndices.Count > 0)
				{
					toShow = this.listViewVariableResponsesFull.SelectedIndices[this.listViewVariableResponsesFull.SelectedIndices.Count - 1] + 1;
					if (toShow >= this.listViewVariableResponsesFull.Items.Count)
						toShow = this.listViewVariableResponsesFull.Items.Count - 1;
				}

				ClearVResponsesSelected();
				this.listViewVariableResponsesFull.Items[toShow].Selected = true;
				this.listViewVariableResponsesFull.EnsureVisible(toShow);
			}

			_ = GetVResponsesSelected(true, true, true);
		}

		/// <summary>
		/// Move to last Response - variables.
		/// </summary>
		internal void VResponseLast()
		{
			IsDefinitionFaulty();
			this.tabControlVariable.SelectedIndex = this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableResponses);

			// Clearing first leaves the last item as the only one selected.
			ClearVResponsesSelected();
			if (eui.euib.VeShowing.ResponseList != null && this.listViewVariableResponses.Items.Count > 0)
			{
				int toShow = this.listViewVariableResponses.Items.Count - 1;
				this.listViewVariableResponsesFull.Items[toShow].Selected = true;
				this.listViewVariableResponsesFull.EnsureVisible(toShow);
			}

			_ = GetVResponsesSelected(true, true, true);
		}

		/// <summary>
		/// Moves all selected Responses up in the ResponseList - variables.
		/// </summary>
		internal void VResponseMoveUp()
		{
			// Nothing is moved when no response is selected. The same call also refreshes the
			// selection state the later steps read.
			if (GetVResponsesSelected(false, false, false) <= 0)
			{
				_ = MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			IsDefinitionFaulty();
			EntryUpdateVariable(EntryParts.ResponsesOnly);

			bool entryChanged = false;
			try
			{
				// A selected block at the top cannot move up, so scanning starts past it. i+2 also
				// skips the unselected item that ended the block. For example, with 0 and 1
				// selected the scan starts at 3, and with no leading block it starts at 1.
				int firstStart = 1;
				for (int i = 0; i < this.listViewVariableResponsesFull.Items.Count; i++)
				{
					if (!this.listViewVariableResponsesFull.Items[i].Selected) break;
					firstStart = i + 2;
				}

				// Scanning upward while reading the list view's unchanged selection moves every
				// selected item up one place. For example, with 2 and 3 selected in [0,1,2,3,4],
				// the list becomes [0,2,1,3,4] and then [0,2,3,1,4].
				for (int i = firstStart; i < this.listViewVariableResponsesFull.Items.Count; i++)
				{
					if (this.listViewVariableResponsesFull.Items[i].Selected)
					{
						Response r = eui.euib.VeShowing.ResponseList[i];
						eui.euib.VeShowing.ResponseList.RemoveAt(i);
						eui.euib.VeShowing.ResponseList.Insert(i - 1, r);
						entryChanged = true;
					}
				}
			}
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// When no item could move, such as when all selected items are already at the top, the
			// code beeps instead of redrawing. After an exception, any moves already made are
			// still tidied and shown.
			if (entryChanged)
			{
				VResponsesTidy();
				EntryUpdateShowVariable(EntryParts.ResponsesOnly, true);
				CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
			}
            else
                System.Media.SystemSounds.Beep.Play();
		}

		/// <summary>
		/// Moves all selected Responses down in the ResponseList - variables.
		/// </summary>
		internal void VResponseMoveDown()
		{
			if (GetVResponsesSelected(false, false, false) <= 0)
			{
				_ = MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			IsDefinitionFaulty();
			EntryUpdateVariable(EntryParts.ResponsesOnly);

			bool entryChanged = false;
			try
			{
				// This mirrors the move up. A selected block at the bottom is skipped, and i-2
				// also passes the unselected item that ended it. For example, with 5 items and
				// only 4 selected the scan starts at 2.
				int firstStart = this.listViewVariableResponsesFull.Items.Count - 2;
				for (int i = this.listViewVariableResponsesFull.Items.Count - 1; i >= 0; i--)
				{
					if (!this.listViewVariableResponsesFull.Items[i].Selected) break;
					firstStart = i - 2;
				}

				// Scanning downward means that moving an item to i+1 never disturbs an item not
				// yet visited.
				for (int i = firstStart; i >= 0; i--)
				{
					if (this.listViewVariableResponsesFull.Items[i].Selected)
					{
						Response r = eui.euib.VeShowing.ResponseList[i];
						eui.euib.VeShowing.ResponseList.RemoveAt(i);
						eui.euib.VeShowing.ResponseList.Insert(i + 1, r);
						entryChanged = true;
					}
				}
			}
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (entryChanged)
			{
				VResponsesTidy();
				EntryUpdateShowVariable(EntryParts.ResponsesOnly, true);
				CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
			}
			else
				System.Media.SystemSounds.Beep.Play();
		}

		/// <summary>
		/// Make all selected Responses false - variable.
		/// </summary>
		internal void VResponseAllFalse()
		{
			// The check fills the selection, and rcSelected is then iterated as VariableResponse
			// items.
			if (GetVResponsesSelected(false, false, false) <= 0)
			{
				_ = MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			try
			{
				EntryUpdateVariable(EntryParts.ResponsesOnly);
				ProjectDetailsPortable pdp = this.pdMain.Pdp;

				foreach (VariableResponse vr in rcSelected)
				{
					// Each selected response gets a new definition collection, which then goes
					// through syntax, reference, order and tidy checks. Each response uses its own
					// log, and those logs are not shown.
					vr.dtc = new DefTestCollection("f");
					EntryLog el = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);
					CheckFilterClass.CheckBuildFilterSyntax(el, pdp, "", pdp.Entries.Count + 1, vr.dtc);
					CheckFilterClass.CheckBuildFilterRefs(el, pdp, "", pdp.Entries.Count + 1, vr.dtc, pdp);
					CheckFilterClass.CheckBuildFilterOrder(el, pdp, "", pdp.Entries.Count + 1, false, vr.dtc);
					CheckFilterClass.CheckBuildFilterTidy(el, pdp, "", pdp.Entries.Count + 1, vr.dtc);
				}
			}
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Tidying, redrawing and marking the entry as changed run even after an exception in
			// the loop.
			VResponsesTidy();
			EntryUpdateShowVariable(EntryParts.ResponsesOnly, true);
			CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
		}

		/// <summary>
		/// Makes sure everything is OK after button press.
		/// </summary>
		internal void VResponsesTidy()
		{
			// Numbers are only allocated for a list that is not null and not empty. The
			// response-analysis tool is updated in every case.
			if (eui.euib.VeShowing.ResponseList != null && eui.euib.VeShowing.ResponseList.Count > 0)
				eui.euib.VeShowing.AllocateResponseNumbers();
			VariableToolResponseAnalysisSet();
		}

		/// <summary>
		/// Check a DefTestCollection in a pasted VariableResponse.
		/// </summary>
		/// <param name="dtc">The DefTestCollection</param>
		/// <param name="elFilter">EntryLog for logging (conversion) failures</param>
		private void VResponseCheckDefinition(DefTestCollection dtc, EntryLog elFilter)
		{
			// A failing check is reported and swallowed, so a paste goes on with the next
			// response. Problems that the check itself finds go into elFilter.
			try
			{ CheckFilterClass.CheckBuildFilter(elFilter, this.pdMain.Pdp, dtc); }
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion //Methods - private - Model - Responses

		#region Methods - private - CallBack - Tools - ScoreValues

		/// <summary>
		/// Displays the current ScoreValues tool - variables.
		/// </summary>
		internal void VariableToolScoreValuesSet()
		{
			try
			{
				if (!(eui.WpfTsvObject is null)) { ScoreValuesSet(); }	// apart, so this runs where WPF is missing (Mono)
				void ScoreValuesSet()
				{
					// The tool is always cleared and always sent new settings. It is only marked
					// in use, and given the entry's name and responses, when the shown entry has a
					// response list.
					WpfToolScoreValues.ToolScoreValues tsvUse = eui.Tsv;
					tsvUse.ClearAll();
					if (!(eui.euib.VeShowing is null) && eui.euib.VeShowing.HasResponseFromList)
					{
						tsvUse.isInUse = true;
						tsvUse.StrAppliesTo = eui.euib.VeShowing.Name;
						tsvUse.Rc = eui.euib.VeShowing.ResponseList;
						tsvUse.EntryInUse = eui.euib.VeShowing;
					}
					eui.WpfTsv.NewSettings(eui.Tsv);
				}
			}
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Receives an event when the WpfToolScoreValues user control changes (the variable entry has been changed by the user) - variables.
		/// </summary>
		/// <param name="tsv">The current ToolScoreValues</param>
		internal void VariableToolScoreValuesChanged(WpfToolScoreValues.ToolScoreValues tsv)
		{
			try
			{
				// Responses changed through the tool are pulled into the entry, redrawn with the
				// extra flag set and reported as a change to the entry.
				EntryUpdateVariable(EntryParts.ResponsesOnly);
				EntryUpdateShowVariable(EntryParts.ResponsesOnly, true, true);
				CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.VeShowing);
			}
			catch (Exception eT)
			{
				_ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion //Methods - private - CallBack - Tools - ScoreValues
	}
}
