using System;
using System.IO;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	/// <summary>Class for the Companion main form.</summary>
	public partial class Companion : Form
	{
		// Change Identifier Values.

		private void EditChangeIdentifiers()
		{
			// Do nothing if no entries (not possible with a selection list).

			if (HasNoEntries() || SetSelectedList(true) <= 0)
			{
				return;
			}

			// Disallow if project is not liable to changes.

			if (!AllowSelectedEntriesReflect()) { return; }	// permission denied

			// For all too many or too few values.

			EntryLog el = new EntryLog("", "");
			bool anyTooFewDetected = false;

			try
			{
				// Walking the selection from last to first means the edits never disturb the
				// positions of selected items still to be visited.
				for (int s = pdMain.Pdp.EntryListInfoSelected.Count - 1; s >= 0; s--)	// goes backwards for a update against selection
				{
					Entry et = pdMain.Pdp.EntryListInfoSelected[s].EntryGet;			// note: deleted entries are not available in the detailed list anyway

					if (et.IsQuestionOrVariable && et.HasResponseFromList)
					{
						QueVarEntry qve = (QueVarEntry)et;
						if (qve.HasOnePlusResponses)
						{
							for (int j = 0; j < qve.ResponseList.Count; j++)
							{
								Response r = qve.ResponseList[j];

								if (!String.IsNullOrWhiteSpace(r.Text))
								{
									// A single-letter label "(a)" takes three characters and a
									// two-letter label "(aa)" takes four, so those lengths are the
									// minimum before the indexes n - 3 or n - 4 can be read.
									int n = r.Text.Length;					// should be at least three or four (for "(a)" or "(aa)")

									if (n >= 3 && r.Text[n - 3] == '(' && r.Text[n - 1] == ')' && Char.IsLetter(r.Text[n - 2]))
									{
										anyTooFewDetected = true;

										// One found label is enough to raise the question, so the
										// scan of this entry's responses stops early.
										break;
									}
									else if (pdMain.Pdp.MaxCharsIdentifiers == 0 || pdMain.Pdp.MaxCharsIdentifiers > 1)
									{
										if (n >= 4 && r.Text[n - 4] == '(' && r.Text[n - 1] == ')' && Char.IsLetter(r.Text[n - 2]) && Char.IsLetter(r.Text[n - 3]))
										{
											anyTooFewDetected = true;

											break;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception exc)	// just in case
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Cancel has already returned, so No leaves this false and the labels removed below
			// lead on to relabelling.
			bool doRemove = false;

			if (anyTooFewDetected)
			{
				DialogResult dr = MessageBox.Show(AllTexts.QUE_Idents_Remove, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				if (dr == DialogResult.Cancel)
				{
					return;
				}

				if (dr == DialogResult.Yes) { doRemove = true; }
			}

			// This pass always runs, even when no label was found or the user answered No, so
			// existing labels are stripped before any new ones are added.
			try	// removing questions
			{
				for (int s = pdMain.Pdp.EntryListInfoSelected.Count - 1; s >= 0; s--)	// goes backwards for a update against selection
				{
					Entry et = pdMain.Pdp.EntryListInfoSelected[s].EntryGet;			// note: deleted entries are not available in the detailed list anyway

					if (et.IsQuestionOrVariable && et.HasResponseFromList)
					{
						QueVarEntry qve = (QueVarEntry)et;
						if (qve.HasOnePlusResponses)
						{
							for (int j = 0; j < qve.ResponseList.Count; j++)
							{
								Response r = qve.ResponseList[j];

								if (!String.IsNullOrWhiteSpace(r.Text))
								{
									int n = r.Text.Length;		// should be at least three or four (for "(a)" or "(aa)")

									if (n >= 3 && r.Text[n - 3] == '(' && r.Text[n - 1] == ')' && Char.IsLetter(r.Text[n - 2]))
									{
										r.Text = r.Text.Substring(0, n - 3);	// remove "(a)"
										// After this, n is the length of the shortened text, so
										// the newline test below looks at the new end of the text.
										n -= 3; // "(a)"

										int m = Environment.NewLine.Length;
										// The newline added together with the label when labelling
										// is dropped too; for example "Yes" + NewLine + "(b)"
										// becomes "Yes" again.
										if (n >= m && r.Text.Substring(n - m, m) == Environment.NewLine)
										{
											r.Text = r.Text.Substring(0, n - m);	// remove also end-line if no more identifiers left on line
										}
									}
									else if (pdMain.Pdp.MaxCharsIdentifiers == 0 || pdMain.Pdp.MaxCharsIdentifiers > 1)
									{
										if (n >= 4 && r.Text[n - 4] == '(' && r.Text[n - 1] == ')' && Char.IsLetter(r.Text[n - 2]) && Char.IsLetter(r.Text[n - 3]))
										{
											r.Text = r.Text.Substring(0, n - 4);	// remove "(aa)"
											n -= 4;	// "(aa)"

											int m = Environment.NewLine.Length;
											if (n >= m && r.Text.Substring(n - m, m) == Environment.NewLine)
											{
												r.Text = r.Text.Substring(0, n - m);	// remove also end-line if no more identifiers left on line
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception exc)	// just in case
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// When the identifier limit is zero, only removal is done and relabelling is always
			// skipped.
			if (doRemove || pdMain.Pdp.MaxCharsIdentifiers == 0)
			{
				if (el.HasContents)
				{
					FormLog formlog = new FormLog(this, el, null);
					AddOwnedForm(formlog);
					formlog.Show();
				}

				CompanionTools.ProjectHasBeenChanged(pdMain, this);
				return;
			}

			// Carry on to replace numeric with alphabetic.

			if (MessageBox.Show(AllTexts.INF_Identifiers_Replace, AllTexts.INF_Banner_Information, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
			{
				if (anyTooFewDetected) { CompanionTools.ProjectHasBeenChanged(pdMain, this); }
				return;
			}

			DialogResult dr1 = MessageBox.Show(AllTexts.QUE_Labels_Restart, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (dr1 == DialogResult.Cancel)
			{
				if (anyTooFewDetected) { CompanionTools.ProjectHasBeenChanged(pdMain, this); }
				return;
			}

			bool restartOnPage = dr1 == DialogResult.Yes;

			try
			{
				for (int s = pdMain.Pdp.EntryListInfoSelected.Count - 1; s >= 0; s--)	// goes backwards for a update against selection
				{
					Entry et = pdMain.Pdp.EntryListInfoSelected[s].EntryGet;			// note: deleted entries are not available in the detailed list anyway

					if (et.IsQuestionOrVariable && et.HasResponseFromList)
					{
						QueVarEntry qve = (QueVarEntry)et;
						if (qve.HasOnePlusResponses)
						{
							// nTotal is only ever added to and is never read here.
							int nTotal = 0;
							int n = 0;

							bool textForResponses = false;
							for (int j = 0; j < qve.ResponseList.Count; j++)
							{
								Response r = qve.ResponseList[j];

								if (!String.IsNullOrWhiteSpace(r.Text))
								{
									// The first non-blank response starts a run, and every later
									// response containing a backslash starts a new one; a run ends
									// just before the next response that contains a backslash.
									if (!textForResponses || r.Text.Contains("\\"))
									{
										textForResponses = true;

										// lengthNotOnPage counts the non-blank responses in the
										// run, including the first one; a run of a single response
										// gets no label.
										int lengthNotOnPage = 1;
										for (int jj = j + 1; jj < qve.ResponseList.Count; jj++)
										{
											Response rr = qve.ResponseList[jj];

											if (!String.IsNullOrWhiteSpace(rr.Text))
											{
												if (rr.Text.Contains("\\")) { break; }
												lengthNotOnPage++;
											}
										}

										if (lengthNotOnPage > 1)
										{
											// With at most one identifier character only "a" to
											// "z" exist, so a run of more than 26 is logged as a
											// fault and left without labels.
											if (lengthNotOnPage > 26 && pdMain.Pdp.MaxCharsIdentifiers <= 1)
											{
												el.AddFault(qve.Name, AllTexts.ERR_Identifier_TooMany);
												nTotal += lengthNotOnPage;
											}
											else
											{
												// Count the alphabetic index.

												if (restartOnPage || n + lengthNotOnPage > 26 && pdMain.Pdp.MaxCharsIdentifiers <= 1)
												{
													n = 0;
												}

												for (int jj = j; jj < qve.ResponseList.Count; jj++)
												{
													Response rr = qve.ResponseList[jj];

													if (!String.IsNullOrWhiteSpace(rr.Text))
													{
														// The first response of the run may itself contain
														// the backslash, so only later responses end the
														// labelling.
														if (jj != j && rr.Text.Contains("\\")) { break; }

														// The column-name sequence goes on past "z" to "aa",
														// "ab" and so on, which is why the two-letter labels
														// above are recognised.
														string s1 = ExcelCellNames.GetExcelColumnName(++n).ToLower();	// "a" to "z"
														rr.Text += Environment.NewLine + "(" + s1 + ")";
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// Assume that any changes need to be saved now.

				CompanionTools.ProjectHasBeenChanged(pdMain, this);
			}
			catch (Exception exc)	// just in case
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (el.HasContents)
			{
				FormLog formlog = new FormLog(this, el, null);
				AddOwnedForm(formlog);
				formlog.Show();
			}
		}


		// Remove to all references.

		private void EditRemoveReferences()
		{
			if (!CheckValidValue(3008)) { return; }

			// Do nothing if no entries (not possible with a selection list).
			// Set up a new log window with a reference to the filename against which the edits are being made.

			EntryLog el = new EntryLog(AllTexts.INF_Log_Update, pdMain.Pdp.FullPath);		// add text and entry-specific reference

			Cursor cp = Cursor;
			Cursor = Cursors.WaitCursor;

			try
			{
				// The selection is built inside the try, so the finally block still restores the
				// cursor when this returns early.
				if (HasNoEntries() || SetSelectedList(true) <= 0) { return; }		// no operation permission

				// Every entry in the project is checked, not just the selected ones, because any
				// filter or variable may refer to a selected item.
				for (int base1 = 1; base1 <= pdMain.Pdp.Entries.Count; base1++)
				{
					bool changedOccurred = false;		// a general update flag

					Entry et = pdMain.Pdp.Entries[base1 - 1];		// moves through all entries during the test

					string tidyName = et.Name;		// updated if any fault is found: used by the logging code

					// Remove all references to the deleted questions (go through all entries, every fault gathered steadily):

					switch (et.EntryType)
					{
						case EntryTypes.Filter:
						{
							try	// no filters for any of the invalid type checks
							{
								FilterEntry fe = (FilterEntry)et;

								if (pdMain.Pdp.EntryListInfoSelected.TestDefinitionDeleteReferences(fe.dtc))
								{
									if (fe.dtc.TidyUpDefinition())
									{
										fe.dtc.ReplaceSyntax();
									}

									el.AddInformation(base1, tidyName, fe.dtc.ToStringSpaced(), AllTexts.INF_Logic_Changed);
									changedOccurred = true;
								}
							}
							catch (Exception exc)
							{
								el.AddFault(base1, tidyName, null, AllTexts.ERR_Check_Fail, exc);
							}

							break;
						}

						case EntryTypes.Question:
						{
							QuestionEntry qe = (QuestionEntry)et;

							tidyName = qe.Name;		// updated if any-sub element is found to have been changed: for the logging

							try
							{
								// The discarded reads make any exception from these properties get
								// logged as a check fault against this question or response.
								_ = qe.Instruct;		// may throw exception

								if (qe.RoutingAfter != null)
								{
									_ = qe.RoutingAfter.RoutingType;	// the quantity qe.RoutingType will only be allowed if there are no if-expressions
								}

								// Question/Response might not have any responses to test:
								// Hence the checks for null are not done explicitly (unlike before).
								// Filters are only permitted at responses in this version: "undefine...".

								if (qe.HasResponseFromList && qe.HasOnePlusResponses)
								{
									for (int j = 1; j <= qe.ResponseList.Count; j++)	// moves through all responses during the test
									{
										// tidyName is changed before each response is tested, so a
										// fault is logged against "name/j" with j counted from 1.
										tidyName = qe.Name + "/" + j.ToString();		// updated if any-sub element is found to have been changed: for the logging

										QuestionResponse qr = (QuestionResponse)qe.ResponseList[j - 1];		// test sub-sub-element at each response

										if (qr.RoutingAfter != null)
										{
											_ = qr.RoutingAfter.RoutingType;		// the quantity qr.RoutingType will only be allowed if there are no if-expressions
										}

										_ = qr.BaseFilter;		// may throw exception
									}
								}
							}
							catch (Exception exc)
							{
								el.AddFault(base1, tidyName, null, AllTexts.ERR_Check_Fail, exc);
							}

							break;
						}

						case EntryTypes.Variable:
						{
							VariableEntry ve = (VariableEntry)et;

							tidyName = ve.Name;		// updated if any-sub element is found to have been changed: for the logging

							// Main DefinitionCommand:

							if (ve.HasResponseAsValue)
							{
								try
								{
									if (ve.dac != null && ve.dac.TidyUpDefinition())
									{
										ve.dac.ReplaceSyntax();
									}
								}
								catch (Exception exc)
								{
									el.AddFault(base1, tidyName, null, AllTexts.ERR_Arith_Syntax, exc);
								}
							}

							// Question/Response might not have any responses to test:
							// Hence the checks for null are not done explicitly (unlike before).
							// Filters are only permitted at responses in this version: "undefine...".

							if (ve.HasResponseFromList && ve.HasOnePlusResponses)
							{
								for (int j = 1; j <= ve.ResponseList.Count; j++)	// moves through all responses during the test
								{
									VariableResponse vr = (VariableResponse)ve.ResponseList[j - 1];		// test sub-sub-element at each response

									tidyName = ve.ToString() + "/" + j.ToString();		// updated if any-sub element is found to have been changed: for the logging

									try	// sub-tests
									{
										if (pdMain.Pdp.EntryListInfoSelected.TestDefinitionDeleteReferences(vr.dtc))
										{
											if (vr.dtc.TidyUpDefinition())
											{
												vr.dtc.ReplaceSyntax();
											}

											el.AddInformation(base1, tidyName, vr.dtc.ToStringSpaced(), AllTexts.INF_Logic_Changed);

											changedOccurred = true;
										}
									}
									catch (Exception exc)
									{
										el.AddFault(base1, tidyName, null, AllTexts.ERR_Definition_Syntax, exc);
									}
								}
							}

							break;
						}
					}

					// An entry is marked changed only when its references were rewritten; tidy-up
					// alone on a variable's main definition does not set this flag.
					if (changedOccurred)
					{
						CompanionTools.EntryHasBeenChanged(pdMain, this, et);
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = cp;
			}

			if (el.HasContents)
			{
				FormLog formlog = new FormLog(this, el, null);
				AddOwnedForm(formlog);
				formlog.Show();
			}
		}


		// Copy entries to the clip in QDF format.

		private bool EntryCopy()
		{
			if (HasNoEntries() || SetSelectedList(true) <= 0)	// note: list is in the correct order for inserting post-move, and leaves items selected
			{
				return(false);
			}

			int base1Prvs = -1;
			bool orderDisturbance = false;

			// The copy keeps selection order; if the list positions are not in ascending order the
			// user is asked first, and refusing empties the clipboard.
			foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
			{
				if (eli.LastKnownBase1 < base1Prvs)
				{
					orderDisturbance = true;
					break;
				}

				base1Prvs = eli.LastKnownBase1;
			}

			if (orderDisturbance)
			{
				if (MessageBox.Show(AllTexts.QUE_Selected_Order, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					Clipboard.SetDataObject("");	// empty clipboard

					return(false);
				}
			}

			// Make a string canvas of the program command descriptions:

			StringWriter sw = new StringWriter();
			string s;

			sw.WriteLine(AllTexts.CON_Clipboard_Entries);

			foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
			{
				QDFParsingClass.SaveEntryToQDF(pdMain.Pdp, sw, eli.EntryGet);
			}

			// The "Z " line closes the clipboard text after the saved entries.
			sw.WriteLine("Z ");

			s = sw.ToString();

			Clipboard.SetDataObject(s, true);	// 2014-09-16: the boolean is said to mean "Do you want the data to persist after your application exits?".

			// Keep selections and follow on with paste if done straight away.

			int last1 = pdMain.Pdp.EntryListInfoSelected[pdMain.Pdp.EntryListInfoSelected.Count - 1].LastKnownBase1;	// after copy so this is visible after paste

			SetHighlightedInEntryList(last1, true, true);	// note: this ensures that the list scrollbar is updated before later moves of the list

			return(true);
		}


		// Delete the selected (or only the highlighted) entry:
		// This is followed by a selection-based updates at the treeview and the entrylist.

		private void EntryDelete(bool doingCut)		// both cut and delete
		{
			if (!CheckValidValue(3006)) { return; }

			if (HasNoEntries()) { return; }		// none in the first place

			// A cut uses the selection already made for the copy, while a plain delete may build
			// it again.
			int countDeletes = SetSelectedList(!doingCut);

			if (!AllowSelectedEntriesReflect()) { return; }		// permission denied

			if (countDeletes <= 0) { return; }	// did not go ahead

			if (!doingCut && countDeletes > 1)
			{
				if (MessageBox.Show(countDeletes.ToString() + " " + AllTexts.QUE_Delete_Go, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}
			}

			// The entries are not going to be visible once deleted.

			Entry etPrvs = null;

			// The entry just above the first selected one is remembered before deletion, so the
			// highlight can move to it afterwards; when there is none, etPrvs stays null.
			int base1Below = pdMain.Pdp.EntryListInfoSelected[0].LastKnownBase1 - 1;

			if (base1Below > 0 && base1Below < pdMain.Pdp.Entries.Count)
			{
				etPrvs = pdMain.Pdp.Entries[base1Below - 1];		// entry prvs
			}

			// Go backwards:

			for (int eli = pdMain.Pdp.EntryListInfoSelected.Count - 1; eli >= 0; eli--)
			{
				EntryListInfo e = pdMain.Pdp.EntryListInfoSelected[eli];

				int base1 = pdMain.Pdp.EntryFindEntryBase1(e.EntryGet, e.LastKnownBase1);
				if (base1 > 0)
				{
					pdMain.Pdp.RemoveEntryBase1(base1);
				}
			}

			// Force refresh of selections next time.

			pdMain.Pdp.EntryListInfoSelected = null;					// since not selected anymore
			SelectedHasChanged(false);

			// After delete try to select the previous entry:

			int base1Retained = pdMain.Pdp.EntryFindEntryBase1(etPrvs);
			SetHighlightedInEntryList(base1Retained, true, true);

			CompanionTools.ProjectHasBeenChanged(pdMain, this);
		}


		// Visual obscured.

		internal int GetHighlightedEntryBase1()
		{
			return(pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted, entryInListViewHighlightedBase1));		// encapsulated
		}


		// Paste the entries

		private void EntryPaste(bool ifBefore)
		{
			if (!EntryPasteGetClip(out ProjectDistinct pdClip) )	// may have been informed of problems
			{
				return;
			}

			if (!AllowClipEntriesReflect(pdClip.Pdp)) return;	// permission is denied if the project is not liable to changes.

			// Find out which entries have duplicated names.

			int n = 0;

			try
			{
				// Name matches are counted before anything changes, so the user can pick replace,
				// paste special or cancel.
				foreach (Entry et in pdClip.Pdp.Entries)
				{
					if (pdMain.Pdp.EntryFindEntryBase1(et.Name) > 0)
					{
						n++;
					}
				}
			}
			catch (Exception exc)	// just in case
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			// If some then ask the question "Keep or Replace" before proceeding.

			if (n > 0)
			{
				DialogResult dr = MessageBox.Show(TextHandle.OccurrencesDot(n) + AllTexts.QUE_Duplicate_Names, AllTexts.INF_Banner_Question,
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dr == DialogResult.No)
				{
					EntryPasteSpecial(ifBefore);
					return;
				}
				else if (dr == DialogResult.Cancel)
				{
					return;
				}
			}

			// Allocate a new (empty) list for selection tracking:

			pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

			// Get the highlighted entry.

			int h = GetHighlightedEntryBase1();
			// For "after", the insert point moves one past the highlighted entry; a value of 0
			// means append.
			if (h > 0 && !ifBefore) { h++; }	// insert after

			// A position beyond the end, or a negative one, falls back to append.
			if (h < 0 || h > pdMain.Pdp.Entries.Count) { h = 0; }	// append

			foreach (Entry et in pdClip.Pdp.Entries)
			{
				if (n > 0)		// "replace"
				{
					// While replacing, program entries from the clip are never pasted; when
					// inserting in place the insert point still moves on by one.
					if (et is ProgramEntry && n > 0)	// drop/ignore programs if overwriting questions (non-permissible)
					{
						if (h == 0) {  continue; }	// drop/ignore as they are just removed

						h++;	// insert in place without replacing

						continue;
					}

					// The entry remove and keep-base1 finds via entry name to cater for case variations:

					int base1Old = pdMain.Pdp.EntryFindEntryBase1(et.Name);

					if (base1Old > 0)
					{
						// A matching entry is removed and the new one is put in its place; for
						// example an old entry at position 5 is removed and the pasted one goes in
						// at 5.
						pdMain.Pdp.RemoveEntryBase1(base1Old);

						h = base1Old;	// replace!
					}
				}

				if (h <= 0)
				{
					// AddEntry's return value plus one gives the position of the new entry for the
					// selection; h is then set to 0 again so the next entries are also appended.
					h = pdMain.Pdp.AddEntry(et, true) + 1;	// base-1 after add

					pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(h, et);
					h = 0;	// append new entries
				}
				else
				{
					pdMain.Pdp.InsertEntry(h - 1, et);		// insert after

					pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(h, et);
					h++;	// insert now in line
				}
			}

			// Data locations are always marked changed here, because replacements can move or drop
			// existing entries.
			pdMain.Pdp.DataLocs.DataLocsChanged();	// also from "Paste Special" because of intricacy with replacements

			// Updating of entry list and treeview will follow (selections exist).

			SelectedHasChanged(false);

			// Updating for save-question:

			CompanionTools.ProjectHasBeenChanged(pdMain, this);

			// Updating the Data Locations:

			if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Warn)
			{
				EntryLog el = new EntryLog(AllTexts.INF_Log_Locations, pdMain.Pdp.FullPath);

				if (CompanionTools.DataLocationsExtend(el, pdMain, true))	// may have settled some items automatically
				{
					CompanionTools.ProjectHasBeenChanged(pdMain, this);
				}

				if (el.HasContents)
				{
					FormLog formlog = new FormLog(this, el, null);
					AddOwnedForm(formlog);
					formlog.Show();
				}
			}

			return;
		}


		// Paste the entries with Special Binding (in the case of a name conflict)

		private void EntryPasteSpecial(bool ifBefore)
		{
			if (!EntryPasteGetClip(out ProjectDistinct pdClip))	// may have been informed of problems
			{
				return;
			}

			if (!AllowClipEntriesReflect(pdClip.Pdp)) return;		// permission is denied if the project is not liable to changes.

			// Show the window to manage the Special: Paste Options:

			try
			{
				FormPasteSpecial form = new FormPasteSpecial(this, pdMain, pdClip, ifBefore);

				form.ShowDialog();		// also handles the out-of-range checks
			}
			catch (Exception exc)	// just in case
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		// Paste the entries

		private void EntryPasteAsVariables(bool ifBefore)
		{
			if (!EntryPasteGetClip(out ProjectDistinct pdClip))	// may have been informed of problems
			{
				return;
			}

			if (!CheckValidValue(3033)) { return; }	// note: not adding to the log of pasted entries in this version

			// Allocate a new (empty) list for selection tracking:

			pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

			// Get the highlighted entry.
			// Note: if not ifBefore then add after (like "Paste Before").

			int h = GetHighlightedEntryBase1();
			if (h > 0 && !ifBefore) { h++; }	// insert after

			if (h < 0 || h > pdMain.Pdp.Entries.Count) { h = 0; }	// append

			if (h <= 0)
			{
				foreach (Entry eClip in pdClip.Pdp.Entries)
				{
					// Clip entries that cannot be turned into a variable come back as null and are
					// skipped without notice.
					VariableEntry ve = pdMain.Pdp.MakeVariableFrom(eClip, false, false);
					if (ve != null)
					{
						h = pdMain.Pdp.AddEntry(ve, true) + 1;	// append: add and get base-1 after the add, and make "after-highlight" base-1
						pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(h, ve);
					}
				}

				// Only the append branch marks data locations as changed.
				pdMain.Pdp.DataLocs.DataLocsChanged();
			}
			else
			{
				foreach (Entry eClip in pdClip.Pdp.Entries)
				{
					VariableEntry ve = pdMain.Pdp.MakeVariableFrom(eClip, false, false);
					if (ve != null)
					{
						pdMain.Pdp.InsertEntry(h - 1, ve);
						pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(h, ve);
						h++;	// insert now in line
					}
				}
			}

			// Data Locations are updated when "not listed" is requested.
			// Updating of entry list and treeview will follow (selections exist).

			SelectedHasChanged(false);

			// Updating for save-question:

			CompanionTools.ProjectHasBeenChanged(pdMain, this);
		}
	}
}
