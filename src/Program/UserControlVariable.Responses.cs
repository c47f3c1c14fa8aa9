using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Deployment.Application;

namespace VeldaTro.Britenix.Program
{
	public partial class UserControlVariable : UserControl
	{
		// Responses ***
		//
		// Summary report of responses back in variable
		private void SetResponseLineFront(VariableResponse vr, ListViewItem lviToChange)
		{
			if (vr is null || lviToChange is null)
			{
				return;
			}
			// Clear also drops the item's own first column, so Text is set after it. The four Adds
			// then fill the later columns in this order.
			lviToChange.SubItems.Clear();
			lviToChange.Text = "/" + vr.ResponseNumber.ToString();
			lviToChange.Tag = vr.ResponseNumber;
			// A single confirm test takes its icon before the numeric check, so a numeric variable
			// with one still shows image 16.
			if (vr.dtc != null && vr.dtc.Count == 1 && vr.dtc[0].TestType == DefTestTypes.tesConfirm)
			{
				lviToChange.ImageIndex = 16;
			}
			else if (eui.euib.VeShowing.AnswerType == AnswerType.Numeric)
			{
				lviToChange.ImageIndex = 15;
			}
			else
			{
				lviToChange.ImageIndex = 14;
			}
			lviToChange.SubItems.Add(vr.Text);                                      // Second column to be ridealonged in Details screen
			lviToChange.SubItems.Add(vr.ScoreAsText);								// Third column to be ridealonged in Details screen
			lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(vr, false));
			lviToChange.SubItems.Add(vr.dtc?.ToStringSpaced() ?? string.Empty);
		}

		internal void ClearVResponsesSelected(bool clearFromList = true)
		{
			try
			{
				indexResponseWithFocus = -1;
				eui.euib.ResponseActive = null;
				rcSelected = null;
				lviResponseSelected = null;
				lviResponseSelectedFront = null;
				if (clearFromList)
				{
					listViewVariableResponsesFull.SelectedItems.Clear();	// Cancel all selected, from pesky if not needed
				}
			}
			catch { }
		}
		private void GetVResponsesSelectedFront()
		{
			// Clear out list of selected - by setting Null

			bool hold = eui.euib.InEntryShow;
			eui.euib.InEntryShow = true;
			indexResponseWithFocus = -1;
			try
			{
				// Passing false keeps the list view's own selection, which the loop below reads.
				ClearVResponsesSelected(false);                                     // Leave lviSelected lists intact
				QueVarEntry qve = (QueVarEntry)eui.euib.VeShowing;

				if (qve.HasResponseFromList && qve.ResponseList != null)
				{
					// Cautious in case indices are not close enough to be defined
					foreach (ListViewItem lvi in listViewVariableResponses.SelectedItems)
					{
						// Loop through those that are selected in and then verify response
						int index = lvi.Index;
						if (index >= 0 && index < qve.ResponseList.Count)
						{
							if (rcSelected is null)
							{
								rcSelected = new ResponseCollection();
								lviResponseSelected = listViewVariableResponsesFull.Items[index];
								lviResponseSelectedFront = listViewVariableResponses.Items[index];

							}
							rcSelected.Add(qve.ResponseList[index]);
							//
							eui.euib.ResponseActive = rcSelected[0];					// In these circumstances there can be only one
							indexResponseWithFocus = index;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// This is restored whether or not the loop threw, since the catch does not rethrow.
			eui.euib.InEntryShow = hold;

			VariableToolResponseAnalysisSet();
		}
		internal int GetVResponsesSelected(bool setFocus, bool ensureVisible, bool focusToDef)
		{
			// Get what is said to be selected in.List

			int count = 0;

			try
			{
				// Save in case we do not want position to be reset
				int saveX = indexResponseWithFocus;
				ClearVResponsesSelected(false);                                     // Leave lviSelected lists intact				
				QueVarEntry qve = (QueVarEntry)eui.euib.VeShowing;

				if (qve.HasResponseFromList && qve.ResponseList != null)
				{
					foreach (int index in listViewVariableResponsesFull.SelectedIndices)
					{
						// Hopefully gives us in order
						if (index >= 0 && index < qve.ResponseList.Count)
						{
							if (rcSelected is null)
							{
								rcSelected = new ResponseCollection();
								// Both items are taken at the same index, so both list views must
								// hold their rows in ResponseList order.
								lviResponseSelected = listViewVariableResponsesFull.Items[index];
								lviResponseSelectedFront = listViewVariableResponses.Items[index];

							}
							rcSelected.Add(qve.ResponseList[index]);
							//
							count++;
							// The clear above reset focus to -1, so this keeps the highest
							// selected index. Selections 2, 5 and 3 give 5.
							if (index > indexResponseWithFocus)
							{
								indexResponseWithFocus = index;
							}
						}
					}
				}

				// Just pick the last
				if (setFocus)
				{
					SetVResponseFocus(ensureVisible, focusToDef);
					SetVResponseFocusHighlight();
				}
				else
				{
					// Nothing changes, reset as it was
					indexResponseWithFocus = saveX;
				}
				// With none or several selected, ResponseActive stays null from the clear above.
				if (count == 1)
				{
					eui.euib.ResponseActive = rcSelected[0];        // In these circumstances there can be only one
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			VariableToolResponseAnalysisSet();

			return count;
		}
		internal bool MoveToVResponse(VariableResponse responseNeeded)
		{
			// Designed for moving around - used by Analysis
			// Returns True if shifted

			try
			{
				int found = ((QueVarEntry)eui.euib.VeShowing).ResponseFindIndexOf(responseNeeded);
				// Returns false, with state unchanged, when the response already has the focus.
				// Any exception is swallowed and also yields false.
				if (found != indexResponseWithFocus)
				{
					indexResponseWithFocus = found;
					eui.euib.ResponseActive = responseNeeded;
					rcSelected = new ResponseCollection { responseNeeded };
					lviResponseSelected = listViewVariableResponsesFull.Items[indexResponseWithFocus];
					lviResponseSelectedFront = listViewVariableResponses.Items[indexResponseWithFocus];
					VariableToolResponseAnalysisSet();
					return true;
				}
			}
			catch { }

			return false;
		}
		private void SetVResponseFocus(bool ensureVisible, bool focusToDef)
		{
			// This is only place to setup focus - with this we can guarentee focus
			// If first time in, this is formAnalysis handover and we focus on Definition to make using screen easier

			try
			{
				if (listViewVariableResponsesFull.Items.Count > 0)
				{
					// Defaults to the last row when the stored focus is -1 or past the end of
					// ResponseList.
					int focusIndex = listViewVariableResponsesFull.Items.Count - 1;

					if (((QueVarEntry)eui.euib.VeShowing).ResponseList != null && indexResponseWithFocus >= 0 && indexResponseWithFocus < ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count)
					{
						focusIndex = indexResponseWithFocus;
					}

					listViewVariableResponsesFull.Items[focusIndex].Focused = true;
					if (ensureVisible)
					{
						listViewVariableResponsesFull.EnsureVisible(focusIndex);		// Reestablish focus, if tab changed with no responses
					}
					if (focusToDef)
					{
						userControlFilterVR.SetFocusToDefinition();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void SetVResponseFocusHighlight()
		{
			// Rectify the sometimes invisible colours from list view - uses InEntryShow to read from List not control

			bool hold = eui.euib.InEntryShow;
			eui.euib.InEntryShow = true;
			try
			{
				int count = listViewVariableResponsesFull.Items.Count;
				// indexResponseWithFocusDisplay records the row currently painted, so nothing is
				// repainted while the focus has not moved.
				if (count > 0 && indexResponseWithFocus != indexResponseWithFocusDisplay)
				{
					ListViewItem lvi = null;
					if (indexResponseWithFocusDisplay >= 0 && indexResponseWithFocusDisplay < count)
					{
						lvi = listViewVariableResponsesFull.Items[indexResponseWithFocusDisplay];
					}
					else
					{
						// If the previously painted row is unknown or gone, the last row is reset
						// instead. This matches the fallback below, which paints the last row and
						// records -1.
						lvi = listViewVariableResponsesFull.Items[count - 1];
					}
					if (lvi != null)
					{
						lvi.BackColor = listViewVariableResponsesFull.BackColor;
						foreach (ListViewItem.ListViewSubItem s in lvi.SubItems)
						{
							s.BackColor = listViewVariableResponsesFull.BackColor;
						}
					}

					lvi = null;
					if (indexResponseWithFocus >= 0 && indexResponseWithFocus < count)
					{
						lvi = listViewVariableResponsesFull.Items[indexResponseWithFocus];
						indexResponseWithFocusDisplay = indexResponseWithFocus;
					}
					else
					{
						lvi = listViewVariableResponsesFull.Items[count - 1];		// You never know
						indexResponseWithFocusDisplay = -1;
					}
					if (lvi != null)
					{
						// Without this, the item style overrides the subitem colours and only the
						// first column shows the highlight.
						lvi.UseItemStyleForSubItems = false;
						lvi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
						foreach (ListViewItem.ListViewSubItem s in lvi.SubItems)
						{
							s.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			eui.euib.InEntryShow = hold;
		}
		internal bool VResponsesAdd()
		{
			// Only use when starting from scratch
			// From main response screen to add in new responses
			try
			{
				IsDefinitionFaulty(true);
				tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
				//
				int useIndex = -1;
				bool useResult = false;
				// Focus on the last row counts as no insert point, so the new responses are
				// appended, as with no focus. With five rows, focus 2 inserts from 3 and focus 4
				// appends.
				if (indexResponseWithFocus >= 0 && indexResponseWithFocus < listViewVariableResponsesFull.Items.Count - 1)
				{
					useIndex = indexResponseWithFocus + 1;
					useResult = true;
				}
				else
				{
					((QueVarEntry)eui.euib.VeShowing).ResponseListMake();	// Make now for dialog
				}
				if (useIndex < 0)
				{
					useIndex = ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count;	// Unless somone has been playing with the code - is null
				}

				FormResponsesVAdd newFormResponses = new FormResponsesVAdd(mainClass, pdMain, eui.euib.VeShowing.Name, useIndex);
				// Always start off with a question
				if (newFormResponses.ShowDialog() == DialogResult.OK)
				{
					// returns the new one, we can safely change any washed selected - just set
					// not used for anything at present
					// we need to select all the new ones that we have added into list - always ao some selected

					EntryUpdateVariable(EntryParts.Responses, null);
					rcSelected = new ResponseCollection();
					foreach (VariableResponse vr in newFormResponses.rcToAdd)
					{
						// Insert advances useIndex, keeping several returned responses in the
						// dialog's order.
						if (useResult)
						{
							((QueVarEntry)eui.euib.VeShowing).ResponseList.Insert(useIndex++, vr);
						}
						else
						{
							((QueVarEntry)eui.euib.VeShowing).ResponseList.Add(vr);
						}
						rcSelected.Add(vr);
					}
					// Normally from dialog will only have one on, but occasional doodler
					if (useResult)
					{
						indexResponseWithFocus = useIndex;
					}
					else
					{
						indexResponseWithFocus = ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count - 1;
					}

					VResponsesTidy();
					EntryUpdateShowVariable(EntryParts.Responses, true, false);
					SetVResponseFocus(true, true);
					CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		internal bool VResponsesAddBy()
		{
			// Only use when starting from scratch
			// From main response screen to add by finding a Meq
			try
			{
				IsDefinitionFaulty(true);
				tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);

				int useIndex = -1;
				bool useResult = false;
				// Same rule as VResponsesAdd: focus on the last row appends rather than inserts.
				if (indexResponseWithFocus >= 0 && indexResponseWithFocus < listViewVariableResponsesFull.Items.Count - 1)
				{
					useIndex = indexResponseWithFocus + 1;
					useResult = true;
				}
				else
				{
					((QueVarEntry)eui.euib.VeShowing).ResponseListMake();   // Make now for dialog
				}
				if (useIndex < 0)
				{
					// Unless someone has been playing with code - should always be set +ve if not null
					useIndex = ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count;
				}

				FormResponsesVBy newFormResponses = new FormResponsesVBy(mainClass, pdMain, eui.euib.VeShowing.Name, useIndex);
				if (newFormResponses.ShowDialog() == DialogResult.OK)
				{
					// returns the new one, we can safely change any washed selected - just set
					// not used for anything at present
					// we need to select all the new ones that we have added into list - always ao some selected

					EntryUpdateVariable(EntryParts.Responses, null);
					rcSelected = new ResponseCollection();
					foreach (VariableResponse vr in newFormResponses.rcToAdd)
					{
						// if dec out of range should be valid
						if (useResult)
						{
							((QueVarEntry)eui.euib.VeShowing).ResponseList.Insert(useIndex++, vr);
						}
						else
						{
							((QueVarEntry)eui.euib.VeShowing).ResponseList.Add(vr);
						}
						rcSelected.Add(vr);
					}
					// Normally from dialog will only have one on, but occasional doodler
					if (useResult)
					{
						indexResponseWithFocus = useIndex;
					}
					else
					{
						indexResponseWithFocus = ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count - 1;
					}

					VResponsesTidy();
					EntryUpdateShowVariable(EntryParts.Responses, true, false);
					SetVResponseFocus(true, true);
					CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		internal bool VResponseInsert(bool ifBefore)
		{
			// Strictly speaking ShowDialog is available for a question that is VORC|TEXT
			// I.E. pseudo question
			// but there is no real reason why as there is not user cli client code to run diaglog suite
			try
			{
				IsDefinitionFaulty(true);
				tabControlVariable.SelectedIndex = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);

				if (((QueVarEntry)eui.euib.VeShowing).ResponseList is null)       // If not actually made
				{
					((QueVarEntry)eui.euib.VeShowing).ResponseListMake();
				}
				int index = -1;
				// With ifBefore the focused row is the position, otherwise the row after it. With
				// five rows and focus 4, "after" gives 5, which fails the range check below, so
				// the blank response is appended.
				if (indexResponseWithFocus >= 0)
				{
					index = indexResponseWithFocus;
					if (!ifBefore)
					{
						index++;
					}
				}
				bool useResult = false;
				if (index >= 0 && index < listViewVariableResponsesFull.Items.Count)
				{
					useResult = true;
				}

				EntryUpdateVariable(EntryParts.Responses, null);
				rcSelected = new ResponseCollection();
				VariableResponse vr = new VariableResponse();
				if (useResult)
				{
					((QueVarEntry)eui.euib.VeShowing).ResponseList.Insert(index, vr);
					indexResponseWithFocus = index;
				}
				else
				{
					((QueVarEntry)eui.euib.VeShowing).ResponseList.Add(vr);
					indexResponseWithFocus = ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count - 1;
				}
				rcSelected.Add(vr);

				VResponsesTidy();
				EntryUpdateShowVariable(EntryParts.Responses, true, false);       // In updating changes numbers
				EntryUpdateShowVResponse();
				SetVResponseFocus(true, true);
				CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		internal void VResponsesReverse()
		{
			int count = GetVResponsesSelected(false, false, false);
			// Fewer than two selected leaves nothing to swap, so the no-selection error is
			// reported.
			if (count < 2)
			{
				MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				IsDefinitionFaulty(true);

				EntryUpdateVariable(EntryParts.Responses, null);

				{
					// Loop through count forwards, count backwards
					int i1 = 0;
					int i2 = count - 1;

					// Swaps the outermost selected pair and moves inward. Only selected rows
					// change place: with rows 1, 3 and 6 selected, 1 swaps with 6 and 3 stays put.
					// This relies on rcSelected being in ascending row order.
					while (i1 < i2)
					{											// Change as if Start < End else Loop must end
						int index1 = VResponseFindOne((VariableResponse)rcSelected[i1]);
						int index2 = VResponseFindOne((VariableResponse)rcSelected[i2]);
						if (index1 >= 0 && index2 >= 0)
						{
							// called from inside loop
							VariableResponse vrBottom = (VariableResponse)((QueVarEntry)eui.euib.VeShowing).ResponseList[index1];
							((QueVarEntry)eui.euib.VeShowing).ResponseList[index1] = ((QueVarEntry)eui.euib.VeShowing).ResponseList[index2];
							((QueVarEntry)eui.euib.VeShowing).ResponseList[index2] = vrBottom;
						}
						i1++;
						i2--;
					}
				}

				VResponsesTidy();
				EntryUpdateShowVariable(EntryParts.Responses, true, false);
				CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private int VResponseFindOne(VariableResponse vrFind)
		{
			// Returns the index to the response in the cached list
			int index = 0;
			foreach (Response vr in ((QueVarEntry)eui.euib.VeShowing).ResponseList)
			{
				// Comparison is by reference, so two responses with equal content are still
				// distinct. A result of -1 means this object is not in the list.
				if ((object)vr == (object)vrFind)
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		internal void VResponseSelectAll()
		{
			IsDefinitionFaulty(true);
			// List must update selected
			bool hold = eui.euib.InEntryShow;
			// The selection loop runs with InEntryShow set and inside BeginUpdate/EndUpdate. The
			// selection is read once afterwards by GetVResponsesSelected.
			eui.euib.InEntryShow = true;
			listViewVariableResponsesFull.BeginUpdate();		// Tell it to shut up
			foreach (ListViewItem lvi in listViewVariableResponsesFull.Items)
			{
				lvi.Selected = true;
			}
			listViewVariableResponsesFull.EndUpdate();
			eui.euib.InEntryShow = hold;
			GetVResponsesSelected(true, false, false);			// Needs configuring
			EntryUpdateShowVResponse();
		}
		internal bool VResponsesCopy()
		{
			// This also fills rcSelected, which is what goes to the clipboard.
			if (GetVResponsesSelected(false, false, false) <= 0)
			{
				MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// Caution:- Form won't be doing a data update/get, so be sure focus is away from text boxes

			IsDefinitionFaulty(true);

			return CompanionTools.ClipboardObjectOut(
								 new ClipboardResponses(eui.euib.VeShowing.Name, rcSelected)
								 , General.GetExtraTypes());
		}
		internal void VResponsesDelete()
		{
			// This fills rcSelected in ascending row order, which the focus calculation below
			// depends on.
			if (GetVResponsesSelected(false, false, false) <= 0)
			{
				MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Caution:- Form won't be doing a data update/get, so be sure focus is away from text boxes
			EntryUpdateVariable(EntryParts.Responses, null);

			// Will be invalid afterwards
			indexResponseWithFocus = -1;

			// Index through in order - this works since the selected ones are in natural order
			VariableResponse lastSelected = (VariableResponse)rcSelected[rcSelected.Count - 1];
			// The search runs from the end and compares references, so focus starts at the last
			// position holding that exact object.
			for (int i = ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count - 1; i >= 0; i--)
			{
				if ((object)((QueVarEntry)eui.euib.VeShowing).ResponseList[i] == (object)lastSelected)
				{
					indexResponseWithFocus = i;
					break;
				}
			}

			// Remove last to first
			// each time we must remove one more to go down index count
			foreach (VariableResponse vr in rcSelected)
			{
				for (int i = ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count - 1; i >= 0; i--)
				{
					if ((object)((QueVarEntry)eui.euib.VeShowing).ResponseList[i] == (object)vr)
					{
						((QueVarEntry)eui.euib.VeShowing).ResponseList.RemoveAt(i);
						// Start from the last selected row and step down once per removal. This
						// leaves the focus on the nearest surviving row above it. Rows 0-9 with 2,
						// 5 and 7 selected give 7 - 3 = 4, which is old row 6.
						indexResponseWithFocus--;
						break;
					}
				}
			}
			// If every row at or above the last selected one is removed (for example, 0 and 1
			// selected), the count drops below zero and focus is cleared.
			if (indexResponseWithFocus < 0 || indexResponseWithFocus >= ((QueVarEntry)eui.euib.VeShowing).ResponseList.Count)
			{
				indexResponseWithFocus = -1;
			}
			// An empty list goes back to null, which is the state the add and insert paths rebuild
			// with ResponseListMake.
			if (((QueVarEntry)eui.euib.VeShowing).ResponseList.Count == 0)
			{
				((QueVarEntry)eui.euib.VeShowing).ResponseList = null;
			}
			rcSelected = null;

			VResponsesTidy();
			EntryUpdateShowVariable(EntryParts.Responses, true, false);
			CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
		}
	}
}
