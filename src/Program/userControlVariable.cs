/*
 * Edits one variable entry inside an entry-update form. The constructor keeps the companion, the
 * project and the shared update-info object, and the Load handler wires up the list views, the
 * filter and arithmetic sub-controls and drag-drop. Control events funnel into
 * EntryUpdateVariable, which copies one part of the form onto eui.euib.VeShowing, snapshots it for
 * undo, resets data locations when needed, and refreshes response lines, tab images and form
 * enables. The shared flag eui.euib.InEntryShow marks that the form is being filled from the
 * entry, and while it is set the handlers do not write back. Response and applied-filter editing
 * is driven by toolbar buttons and context menus that map onto the response and filter methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable IDE1006

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
	{
	public partial class UserControlVariable : UserControl
		{
		/// <summary>
		/// The three references are stored before InitializeComponent so anything built afterwards
		/// can reach them; the font comes from mainClass.psMain, so mainClass must already be
		/// assigned.
		/// </summary>
		public UserControlVariable (Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
			{
			mainClass = mainClassIn;
			pdMain = pdMainIn;
			eui = euiIn;
			InitializeComponent ();
			Font = HandleProjectSettings.GetFontGeneral (mainClass.psMain);
			helpProviderCompanion = mainClass.helpProviderCompanion;
			}

		private void UserControlVariable_Load (object sender, EventArgs e)
			{
			listViewVariableResponses.SmallImageList = mainClass.imageListEntryType;
			listViewVariableResponses.Font = HandleProjectSettings.GetFontListView (mainClass.psMain);
			listViewVariableResponsesFull.SmallImageList = mainClass.imageListEntryType;
			listViewVariableResponsesFull.Font = HandleProjectSettings.GetFontListView (mainClass.psMain);
			listViewFiltersApplied.SmallImageList = mainClass.imageListEntryType;
			listViewFiltersApplied.Font = HandleProjectSettings.GetFontListView (mainClass.psMain);
			// -1 means no response currently has focus.
			indexResponseWithFocus = -1;
			indexResponseWithFocusDisplay = -2; // -1 = header when full; changed when active response is set
			// A failure starting the filter sub-control is reported in a message box and does not
			// stop the rest of the setup below.
			try
				{
				userControlFilterVR.UserControlFilterStart (mainClass, pdMain, eui);
				userControlFilterVR.FilterChanged +=
						new EventHandlerFilterUpdated (UserControlVariable_FilterChanged);
				}
			catch (Exception excep)
				{
				MessageBox.Show (excep.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			UCArithmeticCreate ();
			listViewVariableResponses.DoubleClick += new EventHandler (listViewVariableResponses_DoubleClick);
			panelVVBottom.SizeChanged += new EventHandler (panelVVBottom_SizeChanged);
			panelVVBottom.LocationChanged += new EventHandler (panelVVBottom_LocationChanged);
			// When the project wants upper-case names, typing in the name box is forced to upper
			// case.
			if (pdMain.Pdp.NamesUpper)
				textBoxVariableName.CharacterCasing = CharacterCasing.Upper;
			// A brand-new entry starts with the caret in the name box.
			if (eui.euib.NewThisEntry)
				textBoxVariableName.Select ();
			listViewFiltersApplied.DragEnter += new DragEventHandler (listViewFiltersApplied_DragEnter);
			listViewFiltersApplied.DragDrop += new DragEventHandler (listViewFiltersApplied_DragDrop);
			}

		// normal

		private void UserControlVariable_FilterChanged (object sender, EventArgsFilterUpdated eafu)
			{
			FilterUpdatedDo (eafu.fcw);
			}

		private void UserControlVariable_ehArithmeticUpdated (object sender, EventArgsArithmeticUpdated eaau)
			{
			ArithmeticUpdatedDo (eaau.au);
			}

		/// <summary>
		/// Ignored while the entry is being shown. Otherwise the chosen tab is remembered, and
		/// entering the variable tab re-shows the active response.
		/// </summary>
		private void tabControlVariable_SelectedIndexChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			IsDefinitionFaulty (true);
			tabIndexVariableLast = tabControlVariable.SelectedIndex;
			if (tabControlVariable.SelectedIndex == tabControlVariable.TabPages.IndexOf (tabPageVariableVariable))
				EntryUpdateShowVariable (EntryParts.VELResponseOne, true, false);
			}

		/// <summary>
		/// The arithmetic sub-control is resized whenever the bottom panel changes size or
		/// position.
		/// </summary>
		private void panelVVBottom_SizeChanged (object sender, EventArgs e)
			{
			UCArithmeticSize ();
			}

		private void panelVVBottom_LocationChanged (object sender, EventArgs e)
			{
			UCArithmeticSize ();
			}

		/// <summary>
		/// No InEntryShow check is needed here because EntryUpdateVariable returns at once while
		/// that flag is set.
		/// </summary>
		private void textBoxVariableName_TextChanged (object sender, EventArgs e)
			{
			EntryUpdateVariable (EntryParts.Name, null);
			}

		private void comboBoxVariableResponseType_SelectedIndexChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			EntryUpdateVariable (EntryParts.AnswerType, null);
			// After the answer type is stored, the whole entry is re-shown, and focus is then put
			// back on the combo.
			EntryUpdateShowVariable (EntryParts.Zero, true, false); // so will update tree-nodes, etc
			comboBoxVariableResponseType.Focus ();
			}

		/// <summary>
		/// All four check boxes map to VELMisc, which re-reads every one of them, so a change to
		/// any one stores all four flags again.
		/// </summary>
		private void checkBoxVariableSample_CheckedChanged (object sender, EventArgs e)
			{
			EntryUpdateVariable (EntryParts.VELMisc, null);
			}

		private void checkBoxVariableQuota_CheckedChanged (object sender, EventArgs e)
			{
			EntryUpdateVariable (EntryParts.VELMisc, null);
			}

		private void checkBoxIgnoreCase_CheckedChanged (object sender, EventArgs e)
			{
			EntryUpdateVariable (EntryParts.VELMisc, null);
			}

		private void checkBoxAllowForward_CheckedChanged (object sender, EventArgs e)
			{
			EntryUpdateVariable (EntryParts.VELMisc, null);
			}

		private void checkBoxDataLocation_CheckedChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			EntryUpdateVariable (EntryParts.VELDataLocation, null);
			EntryUpdateShowVariable (EntryParts.Zero, true, false); // so will update tree-nodes, etc
			if (checkBoxDataLocation.Checked)
				textBoxDataLocation.Focus ();
			}

		/// <summary>
		/// Width and repeats share VELWidthRepeats, which re-reads both boxes together.
		/// </summary>
		private void textBoxWidth_TextChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			EntryUpdateVariable (EntryParts.VELWidthRepeats, null);
			}

		private void textBoxRepeats_TextChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			EntryUpdateVariable (EntryParts.VELWidthRepeats, null);
			}

		private void textBoxDecimalPlaces_TextChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			EntryUpdateVariable (EntryParts.VELDecimalPlaces, null);
			}

		private void textBoxDataLocation_TextChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			// Only acts when CompanionTools.ValueFromTextBox accepts the text with bounds 1 and
			// int.MaxValue; other text leaves the stored location as it was.
			if (CompanionTools.ValueFromTextBox (mainClass.psMain, textBoxDataLocation, false, 1, int.MaxValue))
				{
				// The caret is saved because re-showing the entry refreshes this box; restoring it
				// after Focus keeps typing at the same place.
				int selStart = textBoxDataLocation.SelectionStart;
				int selLength = textBoxDataLocation.SelectionLength;
				EntryUpdateVariable (EntryParts.VELDataLocation, null);
				EntryUpdateShowVariable (EntryParts.Zero, true, false); // so will update tree-nodes, etc
				// this will get lost, because 'refreshed', but at least the cursor is left in OK place
				textBoxDataLocation.Focus (); // kill any selection
				textBoxDataLocation.SelectionStart = selStart;
				textBoxDataLocation.SelectionLength = selLength;
				}
			}

		private void textBoxVariableText_TextChanged (object sender, EventArgs e)
			{
			EntryUpdateVariable (EntryParts.VELText, null);
			}

		private void listViewVariableResponses_SelectedIndexChanged (object sender, EventArgs e)
			{
			if (eui.euib.InEntryShow)
				return;
			// The active response must be set before the re-show, because the re-show displays
			// whichever response is active.
			GetVResponsesSelectedFront (); // sets ResponseActive &c
			EntryUpdateShowVariable (EntryParts.VELResponseOne, false, false);
			}

		private void listViewVariableResponses_DoubleClick (object sender, EventArgs e)
			{
			GetVResponsesSelectedFront (); // sets ResponseActive &c
			// Same path as a single selection, but with the third flag true; there is no
			// InEntryShow check here.
			EntryUpdateShowVariable (EntryParts.VELResponseOne, false, true);
			}

		private void listViewFiltersApplied_DragEnter (object sender, DragEventArgs dea)
			{
			// The drop is refused unless the data holds a single FilterEntry or an entry
			// collection with at least one filter entry. Formats are keyed by the type's full-name
			// string.
			dea.Effect = DragDropEffects.None;
			if (dea.Data.GetDataPresent (typeof (FilterEntry).ToString ()))
				dea.Effect = DragDropEffects.Copy;
			else if (dea.Data.GetDataPresent (typeof (EntryCollection).ToString ()))
				{
				EntryCollection entryList =
						(EntryCollection) dea.Data.GetData (typeof (EntryCollection).ToString ());
				bool filterFound = false;
				foreach (Entry entry in entryList)
					if (entry.EntryType == EntryTypes.FilterEntry)
						{
						filterFound = true;
						break;
						}
				if (filterFound)
					dea.Effect = DragDropEffects.Copy;
				}
			}

		private void listViewFiltersApplied_DragDrop (object sender, DragEventArgs dea)
			{
			try
				{
				// Each dropped filter becomes a BaseFilter of type FQuestion carrying the filter's
				// name, appended to the showing entry's FiltersApplied. AddFilterStart and
				// AddFilterEnd bracket the additions.
				if (dea.Data.GetDataPresent (typeof (FilterEntry).ToString ()))
					{
					AddFilterStart ();
					FilterEntry fe = (FilterEntry) dea.Data.GetData (typeof (FilterEntry).ToString ());
					BaseFilter bf = new BaseFilter (FilterTypes.FQuestion, fe.Name);
					((QueVarEntry) eui.euib.VeShowing).FiltersApplied.AddBase (bf);
					AddFilterEnd ();
					}
				else if (dea.Data.GetDataPresent (typeof (EntryCollection).ToString ()))
					{
					AddFilterStart ();
					EntryCollection entryList =
							(EntryCollection) dea.Data.GetData (typeof (EntryCollection).ToString ());
					bool filterFound = false;
					// Entries in the collection that are not filter entries are skipped.
					foreach (Entry entry in entryList)
						if (entry.EntryType == EntryTypes.FilterEntry)
							{
							FilterEntry fe = (FilterEntry) entry;
							BaseFilter bf = new BaseFilter (FilterTypes.FQuestion, fe.Name);
							((QueVarEntry) eui.euib.VeShowing).FiltersApplied.AddBase (bf);
							filterFound = true;
							}
					if (filterFound)
						AddFilterEnd ();
					}
				}
			catch (Exception excep)
				{
				// Any error during the drop is shown to the user; filters already added before the
				// error stay added.
				MessageBox.Show (excep.Message, AllTexts.INF_Banner_Screen,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

		private void toolBarFiltersApplied_ButtonClick (object sender, ToolBarButtonClickEventArgs e)
			{
			if (e.Button == toolBarButtonAFQuestion)
				AddFilterApplication (FiltersAppliedImages.Question);
			else if (e.Button == toolBarButtonAFNotQuestion)
				AddFilterApplication (FiltersAppliedImages.NotQuestion);
			else if (e.Button == toolBarButtonAFSelectAll)
				FilterApplicationSelectAll ();
			else if (e.Button == toolBarButtonAFCut)
				{
				// Cut deletes only when the copy reports success, so a failed copy loses nothing.
				if (FilterApplicationCopy ())
					FilterApplicationDelete ();
				}
			else if (e.Button == toolBarButtonAFCopy)
				FilterApplicationCopy ();
			else if (e.Button == toolBarButtonAFPaste)
				FilterApplicationPaste ();
			}

		private void menuContextVFAdd_Click (object sender, EventArgs e)
			{
			AddFilterApplication (FiltersAppliedImages.Question);
			}

		private void menuContextVFSelectAll_Click (object sender, EventArgs e)
			{
			FilterApplicationSelectAll ();
			}

		private void menuContextVFCut_Click (object sender, EventArgs e)
			{
			if (FilterApplicationCopy ())
				FilterApplicationDelete ();
			}

		private void menuContextVFCopy_Click (object sender, EventArgs e)
			{
			FilterApplicationCopy ();
			}

		private void menuContextVFPaste_Click (object sender, EventArgs e)
			{
			FilterApplicationPaste ();
			}

		private void menuContextVFDelete_Click (object sender, EventArgs e)
			{
			FilterApplicationDelete ();
			}

		private void listViewFiltersApplied_SelectedIndexChanged (object sender, EventArgs e)
			{
			}

		private void textBoxBaseText_TextChanged (object sender, EventArgs e)
			{
			EntryUpdateVariable (EntryParts.VELBaseText, null);
			}

		private void toolBarVariableResponses_ButtonClick (object sender, ToolBarButtonClickEventArgs e)
			{
			// The Insert and Paste flags choose the side: true means before the selection, false
			// means after.
			if (e.Button == toolBarButtonVRAdd)
				VResponsesAdd ();
			else if (e.Button == toolBarButtonVRIns)
				VResponseInsert (false);
			else if (e.Button == toolBarButtonVRInsBefore)
				VResponseInsert (true);
			else if (e.Button == toolBarButtonVRReverse)
				VResponsesReverse ();
			else if (e.Button == toolBarButtonVRSelectAll)
				VResponseSelectAll ();
			else if (e.Button == toolBarButtonVRCut)
				{
				if (VResponsesCopy ())
					VResponsesDelete ();
				}
			else if (e.Button == toolBarButtonVRCopy)
				VResponsesCopy ();
			else if (e.Button == toolBarButtonVRPaste)
				VResponsesPaste (false);
			else if (e.Button == toolBarButtonVRFirst)
				VResponseFirst ();
			else if (e.Button == toolBarButtonVRPrevious)
				VResponsePrevious ();
			else if (e.Button == toolBarButtonVRNext)
				VResponseNext ();
			else if (e.Button == toolBarButtonVRLast)
				VResponseLast ();
			else if (e.Button == toolBarButtonVRMoveUp)
				VResponseMoveUp ();
			else if (e.Button == toolBarButtonVRMoveDown)
				VResponseMoveDown ();
			else if (e.Button == toolBarButtonVRFalse)
				VResponseAllFalse ();
			}

		private void listViewVariableResponsesFull_SelectedIndexChanged (object sender, EventArgs e)
			{
			// Changes made while the entry is being shown are ignored; otherwise the selected
			// responses are read from the full list and the active response is re-shown.
			if (!eui.euib.InEntryShow)
				{
				IsDefinitionFaulty (true);
				GetVResponsesSelected (true, false, false);
				EntryUpdateShowVResponse ();
				}
			}

		private void menuContextVRInsertBefore_Click (object sender, EventArgs e)
			{
			VResponseInsert (true);
			}

		private void menuContextVRInsertAfter_Click (object sender, EventArgs e)
			{
			VResponseInsert (false);
			}

		private void menuContextVRSelectAll_Click (object sender, EventArgs e)
			{
			VResponseSelectAll ();
			}

		private void menuContextVRCut_Click (object sender, EventArgs e)
			{
			if (VResponsesCopy ())
				VResponsesDelete ();
			}

		private void menuContextVRCopy_Click (object sender, EventArgs e)
			{
			VResponsesCopy ();
			}

		private void menuContextVRDelete_Click (object sender, EventArgs e)
			{
			VResponsesDelete ();
			}

		private void menuContextVRPasteBefore_Click (object sender, EventArgs e)
			{
			VResponsesPaste (true);
			}

		private void menuContextVRPasteAfter_Click (object sender, EventArgs e)
			{
			VResponsesPaste (false);
			}

		// variable

		internal void EntryUpdateVariable (EntryParts entryPart, object ObjectChanged = null)
			{
			// Returns without doing anything while the entry is being shown or when no variable
			// entry is showing, so filling the form never counts as an edit.
			if (eui.euib.InEntryShow || eui.euib.VeShowing == null)
				return;
			try
				{
				// The entry is marked changed, and for single-response parts the active response
				// is recorded as the one that changed. KeepForUndo runs before the switch alters
				// anything, so the snapshot holds the value as it was before the edit.
				eui.euib.ChangedThisEntry = true;
				if (Entry.EntryPartIsResponseOne (entryPart))
					eui.euib.VeShowing.ResponseThatChanged = eui.euib.ResponseActive;
				eui.euib.VeShowing.KeepForUndo (entryPart);
				switch (entryPart)
					{
					case EntryParts.AnswerType:
						// The combo's items are in the order of ComboAnswerTypes.
						eui.euib.VeShowing.AnswerType = ComboAnswerTypes[comboBoxVariableResponseType.SelectedIndex];
						break;

					case EntryParts.VELDataLocation: // StoreInData
						// Unticking clears the location to 0. Ticking an entry that has no
						// location assigns the next free location after the last one used and
						// seeds width and repeats from the answer type.
						VariableEntry ve = eui.euib.VeShowing;
						// changed store-in-data
						bool PreviouslyStored = ve.StoreInData;
						ve.StoreInData = checkBoxDataLocation.Checked;
						if (!ve.StoreInData) // then don't set location
							ve.DataLocation = 0;
						if (!PreviouslyStored && ve.StoreInData && ve.DataLocation == 0)
							{
							// For example, if LocationLastUsed returns 120, the search starts at
							// 121, and NextFreeDataLocation may move start further on through the
							// ref argument.
							int start = pdMain.Pdp.LocationLastUsed () + 1;
							pdMain.Pdp.NextFreeDataLocation (1, ref start);
							ve.DataLocation = start;
							switch (ve.AnswerType)
								{
								case AnswerType.QTSingle:
									// The width is the digit count of the response count: 12
									// responses gives "12", so width 2. With no list the width is
									// 1.
									if (ve.ResponseList == null)
										ve.DataWidth = 1;
									else
										ve.DataWidth = ve.ResponseList.Count.ToString ().Length;
									break;

								case AnswerType.QTMultiple:
									if (ve.ResponseList == null)
										{
										ve.DataWidth = 1;
										ve.DataRepeats = 9;
										}
									else
										{
										// Multiple answers get one repeat per response. In card
										// format the repeats are capped so they fit between the
										// card end and the record length. For example,
										// RecordLength 80, LocationCardEnd 10 and width 2 give
										// availLen 70, so at most 35 repeats. Outside card format
										// the cap is 100.
										ve.DataWidth = ve.ResponseList.Count.ToString ().Length;
										ve.DataRepeats = ve.ResponseList.Count;
										if (pdMain.Pdp.CardDataFormat)
											{
											int availLen = pdMain.Pdp.RecordLength - pdMain.Pdp.LocationCardEnd;
											if (ve.DataRepeats > availLen / ve.DataWidth)
												ve.DataRepeats = availLen / ve.DataWidth;
											}
										else if (ve.DataRepeats > 100)
											ve.DataRepeats = 100;
										}
									break;

								case AnswerType.QTDate:
									ve.DataWidth = 15; // assume YYMMDD HHMMSS
									break;

								case AnswerType.QTTime:
									ve.DataWidth = 9; // assume HHMMSSMMM
									break;
								} // switch
							} // stored, previously not
						// Locations are recalculated whenever storing was switched on or off.
						if (PreviouslyStored != eui.euib.VeShowing.StoreInData)
							pdMain.Pdp.EntryLocsReset (eui.euib.EntryShowing, eui.euib.EliShowing.LastKnownBase1);
						// If the location box is enabled and holds a valid number that differs
						// from the current location, that number is applied and the locations are
						// recalculated again.
						if (eui.euib.VeShowing.StoreInData && textBoxDataLocation.Enabled &&
								CompanionTools.ValueFromTextBox (mainClass.psMain, textBoxDataLocation, false, 1,
									int.MaxValue, out int dataLocation, false) && dataLocation != eui.euib.EntryShowing.DataLocation)
							{
							eui.euib.EntryShowing.DataLocation = dataLocation; // internally checks against others in load
							pdMain.Pdp.EntryLocsReset (eui.euib.EntryShowing, eui.euib.EliShowing.LastKnownBase1);
							}
						break;

					case EntryParts.VELMisc:
						eui.euib.VeShowing.AllowForward = checkBoxAllowForward.Checked;
						eui.euib.VeShowing.UseForSample = checkBoxVariableSample.Checked;
						// With a dialler on the Quoted socket, using the variable for sampling
						// forces the quota box on. If the box was unticked, setting Checked raises
						// its CheckedChanged, which runs this case again nested before the outer
						// pass continues; both passes store the same flags.
						if (pdMain.Pdp.NeedsDialler && pdMain.Pdp.SocketToUse == SocketCATI.Quoted && eui.euib.VeShowing.UseForSample)
							checkBoxVariableQuota.Checked = true;
						eui.euib.VeShowing.UseForQuota = checkBoxVariableQuota.Checked;
						eui.euib.VeShowing.IgnoreCase = checkBoxIgnoreCase.Checked;
						break;

					// Filter and single-response parts return here, so the shared refresh at the
					// end is skipped. ChangedThisEntry and the undo snapshot have already been
					// applied by then.
					case EntryParts.VELFilter:
						return;

				case EntryParts.VELBaseText:
					// Non-empty text creates the filters block if needed. Empty text clears the
					// base text and drops the whole block once it also has no bases, so an entry
					// with neither keeps FiltersApplied null.
					if (textBoxBaseText.Text.Length > 0)
						{
						if (eui.euib.VeShowing.FiltersApplied == null)
							eui.euib.VeShowing.FiltersApplied = new FiltersAppliedBlock ();
						eui.euib.VeShowing.FiltersApplied.BaseText = textBoxBaseText.Text;
						}
					else if (eui.euib.VeShowing.FiltersApplied != null)
						{
						eui.euib.VeShowing.FiltersApplied.BaseText = null;
						if (eui.euib.VeShowing.FiltersApplied.BaseCount == 0)
							eui.euib.VeShowing.FiltersApplied = null;
						}
					break;

					case EntryParts.Name:
						// A read-only name is left untouched.
						if (textBoxVariableName.ReadOnly)
							break;
						if (textBoxVariableName.Text.IndexOfAny (EntryConstants.IllegalCharsInNames) >= 0)
							{
							// Illegal characters are stripped one at a time, and the caret moves
							// left for each one removed before it. For example, "AB#C" with the
							// caret at 4 becomes "ABC" with the caret at 3.
							int selStart = textBoxVariableName.SelectionStart;
							string tName = textBoxVariableName.Text;
							while (true)
								{
								int strPos = tName.IndexOfAny (EntryConstants.IllegalCharsInNames);
								if (strPos < 0)
									break;
								tName = tName.Remove (strPos, 1);
								if ((strPos) < selStart)
									selStart--;
								}
							// InEntryShow is raised around the write-back so the TextChanged it
							// raises returns at the guard instead of re-entering this case.
							eui.euib.InEntryShow = true;
							textBoxVariableName.Text = tName;
							textBoxVariableName.SelectionStart = selStart;
							eui.euib.InEntryShow = false;
							}
						eui.euib.VeShowing.Name = textBoxVariableName.Text;
						eui.statusBarPanelName.Text = eui.euib.VeShowing.Name;
						break;

					case EntryParts.VELWidthRepeats:
						// Each box is parsed within bounds taken from the entry itself, and only
						// values that actually changed are stored. Text that does not parse leaves
						// the old value. Locations are recalculated once if either value changed.
						bool drNeedsReset = false;
						if (textBoxWidth.Enabled && CompanionTools.ValueFromTextBox (mainClass.psMain, textBoxWidth, false,
								eui.euib.VeShowing.GetMinWidthClassic (), eui.euib.VeShowing.GetMaxWidthForSetting (), out int w, false))
							{
							if (w != eui.euib.VeShowing.DataWidth)
								{
								eui.euib.VeShowing.DataWidth = w;
								drNeedsReset = true;
								}
							}
						if (textBoxRepeats.Enabled && CompanionTools.ValueFromTextBox (mainClass.psMain, textBoxRepeats,
								false, 1, eui.euib.VeShowing.GetMaxRepeatsClassic (), out int dr, false))
							{
							if (dr != eui.euib.VeShowing.DataRepeats)
								{
								eui.euib.VeShowing.DataRepeats = dr;
								drNeedsReset = true;
								}
							}
						if (drNeedsReset)
							pdMain.Pdp.EntryLocsReset (eui.euib.VeShowing, eui.euib.EliShowing.LastKnownBase1);
						break;

					case EntryParts.VELDecimalPlaces:
						// Decimal places run from 1 to DataWidth - 2, so a width of 8 allows at
						// most 6.
						if (textBoxDecimalPlaces.Enabled &&
								CompanionTools.ValueFromTextBox (mainClass.psMain, textBoxDecimalPlaces, true,
									1, eui.euib.VeShowing.DataWidth - 2, out int dp, false) &&
								dp != eui.euib.VeShowing.DecimalPlaces)
							eui.euib.VeShowing.DecimalPlaces = dp;
						break;

					case EntryParts.VELResponseOne:
						return;

					case EntryParts.VELScoringValues:
						VariableToolScoreValuesSet ();
						break;

					case EntryParts.VELText:
						// The text and the name are mirrored into the owner form's status bar.
						eui.euib.VeShowing.Text = textBoxVariableText.Text;
						eui.statusBarPanelText.Text = eui.euib.VeShowing.Text;
						break;
					} // switch entryPart
				if (Entry.EntryPartIsResponseOne (entryPart))
					{
					// Single-response parts that reach here redraw the selected response line in
					// both lists, highlighting every cell of the row in the full list.
					SetResponseLine ((VariableResponse) eui.euib.ResponseActive, lviResponseSelected);
					foreach (ListViewItem.ListViewSubItem lvsiResp in lviResponseSelected.SubItems)
						lvsiResp.BackColor = HandleProjectSettings.GetColorHighlight (mainClass.psMain);
					listViewVariableResponsesFull.Invalidate (true);
					SetResponseLineFront ((VariableResponse) eui.euib.ResponseActive, lviResponseSelectedFront);
					listViewVariableResponses.Invalidate (true);
					}
				// Every part that reaches here updates the tab images and the form enables, then
				// reports the change to the project.
				TabsVariableImages (entryPart);
				((FormEntryUpdate) eui.formOwner).EntryUpdateSetEnables ();
				// outside eui if EntryParts.AnswerType (e.g. move-entry, array-resize)
				CompanionTools.EntryHasBeenChanged (pdMain, eui.formOwner, eui.euib.VeShowing);
				}
			catch (Exception excep)
				{
				// Errors are shown in a message box, and any fields already assigned before the
				// error keep their new values.
				MessageBox.Show (excep.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
	}
