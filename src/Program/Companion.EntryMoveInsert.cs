/*
 * Handles the entry-list commands of the main form: pasting clipboard text as one combined
 * variable, opening the update, rename and filter forms, moving selected entries, converting
 * variables to questions and inserting new entries. Most commands first pass guards such as
 * CheckValidValue, HasNoEntries, RemindSortedOK and SetSelectedList, then change
 * pdMain.Pdp.Entries, and end with SelectedHasChanged and CompanionTools.ProjectHasBeenChanged so
 * the list and project state follow. Entry places are handled base-1 throughout, so each index
 * into the zero-based Entries list subtracts one. The inEntryList flag keeps the move and convert
 * commands from running inside one another.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion : Form
    {
        /// <summary>
        /// Paired with the next field: PlaceNewEntry passes both to EntryFindEntryBase1, and a
        /// result of zero or less there makes the new entry go at the end.
        /// </summary>
        internal Entry entryInListViewHighlighted;
        internal int entryInListViewHighlightedBase1;
        /// <summary>
        /// Set true while a move or convert command runs; those commands return at once if it is
        /// already set, and reset it after their try/catch so a thrown exception does not leave it
        /// set.
        /// </summary>
        private bool inEntryList;
        private ProjectDistinct pdMain;
        /// <summary>
        /// Each item's Tag holds its Entry and SubItems[1] holds the entry's base-1 place in
        /// pdMain.Pdp.Entries, which the move commands read to index the list.
        /// </summary>
        internal ListView listViewEntries;


        /// <summary>
        /// Builds one new response variable whose responses stand for the clipboard's entries,
        /// places it before or after the highlighted entry or at the end, and then opens the update
        /// form on it.
        /// </summary>
        private void EntryPasteCombine(bool ifBefore)
        {
            ProjectDistinct pdClip;
            if (!EntryPasteGetClip(out pdClip))
                return;
            if (!CheckValidValue(3033))
                return;                                 // variable

            VariableEntry veCombined = new VariableEntry()
            {
                AnswerType = AnswerType.Response,
            };
            string nameAdd = AllTexts.CON_Combined_Name;
            string prefix = AllTexts.CON_Variable_Prefix;
            if (pdMain.Pdp.NamesUpper)
            {
                nameAdd = nameAdd.ToUpper();
                prefix = prefix.ToUpper();
            }
            // Tries suffix 1, 2, 3 and so on until the built name is unused; if prefix+name+"1"
            // and "2" are taken, the name ends in 3, and it is used for both Name and Text.
            int suffix = 1;
            for (; ; )
            {
                string nameTry = prefix + nameAdd + suffix.ToString();
                if (!pdMain.Pdp.Entries.IsNameUsed(nameTry))
                {
                    veCombined.Name = nameTry;
                    veCombined.Text = nameTry;
                    break;
                }
                suffix++;
            }
            veCombined.ResponseListMake();

            // Fixed entries give one response tested against the value 1 as an integer;
            // list-answer entries give one response per non-blank response; value answers give one
            // ResponseValue test, kept real only for ValueReal; ValueList entries give one
            // EntryValueFromList test; any other entry adds nothing.
            foreach (Entry eWhat in pdClip.Pdp.Entries)
            {
                if (eWhat.EntryType == EntryTypes.Fixed)
                {
                    VariableResponse vrFixed = new VariableResponse() { Text = eWhat.Text };
                    DefTestValue dtvFixed = new DefTestValue(eWhat.Name, false, DefTestTypes.FixedEntry, 1d);
                    dtvFixed.DefToInteger();
                    vrFixed.dtc = new DefTestCollection(dtvFixed);
                    veCombined.ResponseList.Add(vrFixed);
                }
                else if (eWhat.IsQuestionOrVariable)             // not Title or Filter
                {
                    QueVarEntry qveWhat = (QueVarEntry)eWhat;
                    if (qveWhat.HasResponseFromList)
                    {
                        if (qveWhat.HasOnePlusResponses)
                        {
                            // Only the first non-blank response gets the entry text and header in
                            // front, and only when it does not already contain the header; blank
                            // responses are skipped and do not use up the flag.
                            bool first = true;
                            foreach (Response r in qveWhat.ResponseList)
                            {
                                if (!string.IsNullOrWhiteSpace(r.Text))
                                {
                                    VariableResponse vResponse = pdMain.Pdp.MakeVariableResponseFrom(eWhat, r);
                                    if (first)
                                    {
                                        first = false;
                                        if (!r.Text.Contains(AllTexts.CON_Text_Header))
                                            vResponse.Text = qveWhat.Text + AllTexts.CON_Text_Header + r.Text;
                                    }
                                    veCombined.ResponseList.Add(vResponse);
                                }
                            }
                        }
                    }
                    else if (qveWhat.HasResponseAsValue)
                    {
                        VariableResponse vrValue = new VariableResponse() { Text = eWhat.Text };
                        DefTestValue dtvValue = new DefTestValue(eWhat.Name, false, DefTestTypes.ResponseValue, 0d);
                        if (qveWhat.AnswerType != AnswerType.ValueReal)
                            dtvValue.DefToInteger();
                        vrValue.dtc = new DefTestCollection(dtvValue);
                        veCombined.ResponseList.Add(vrValue);
                    }
                    else if (qveWhat.AnswerType == AnswerType.ValueList)
                    {
                        VariableResponse vrList = new VariableResponse() { Text = eWhat.Text };
                        DefTestEntry dteList = new DefTestEntry(eWhat.Name, true, DefTestTypes.EntryValueFromList);
                        vrList.dtc = new DefTestCollection(dteList);
                        veCombined.ResponseList.Add(vrList);
                    }
                }
            }

            // Numbers are allocated after every response is added so they cover the whole combined
            // list.
            veCombined.AllocateResponseNumbers();
            // The selection is reset so it holds only the new variable, which EntryUpdate then
            // works on.
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

            // Base-1 place of the highlighted entry, plus one when pasting after it; zero or less,
            // or past Count, means append. With 10 entries and entry 4 highlighted, after gives 5
            // and InsertEntry(4) puts it there; with entry 10 highlighted, after gives 11, which
            // is past Count, so it is appended.
            int place = GetHighlightedEntryBase1();
            if (place > 0 && !ifBefore)
                place++;
            if (place < 0 || place > pdMain.Pdp.Entries.Count)
                place = 0;
            if (place <= 0)
            {
                // AddEntry's return plus one is recorded as the new entry's base-1 place.
                place = pdMain.Pdp.AddEntry(veCombined, true) + 1;
                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(place, veCombined);
            }
            else
            {
                pdMain.Pdp.InsertEntry(place - 1, veCombined);
                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(place, veCombined);
            }

            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);

            EntryUpdate(false, false);
        }


        /// <summary>
        /// Parses clipboard text into a clone of the main project, checks it against the main
        /// project, and returns false whenever the user or the content stops the paste; pdClip is
        /// assigned even then.
        /// </summary>
        private bool EntryPasteGetClip(out ProjectDistinct pdClip)
        {
            pdClip = pdMain.CloneGlobal();
            pdClip.Pdp.EntryListInfoSelected = null;
            if (!CheckValidValue(3006))
                return false;

            if (!RemindSortedOK(true))
                return false;

            // Unicode text is preferred, then plain text; with neither the user is told and
            // nothing is parsed.
            DataObject doFromClip = (DataObject)Clipboard.GetDataObject();
            System.IO.StringReader stringReader;
            if (doFromClip.GetDataPresent(DataFormats.UnicodeText))
                stringReader = new System.IO.StringReader(doFromClip.GetData(DataFormats.UnicodeText).ToString());
            else if (doFromClip.GetDataPresent(DataFormats.Text))
                stringReader = new System.IO.StringReader(doFromClip.GetData(DataFormats.Text).ToString());
            else
            {
                MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            string headerLine = AllTexts.CON_Clipboard_Name;
            EntryLog contentErrors = new EntryLog(AllTexts.INF_Log_Load, headerLine);
            try
            {
                // Parse and check faults are caught into the log instead of thrown, so both stages
                // run and every problem shows in one log; the reader is closed whether or not
                // parsing threw.
                pdClip.Pdp.IsClipboard = true;
                QDFParsingClass.LoadFromProjectFile(contentErrors, stringReader, pdClip);
            }
            catch (Exception ex)
            {
                contentErrors.AddFault(headerLine, AllTexts.ERR_Scan_Fail, ex);
            }
            stringReader.Close();
            try
            {
                CheckEntryClass.CheckBuildAll(true, contentErrors, pdClip.Pdp, pdMain.Pdp);
            }
            catch (Exception ex)
            {
                contentErrors.AddFault(headerLine, AllTexts.ERR_Check_Fail, ex);
            }
            // Any log content stops the paste unless the user answers OK in the log form.
            if (contentErrors.HasContents)
            {
                FormLog formLog = new FormLog(this, contentErrors, AllTexts.QUE_Paste_Go);
                if (formLog.ShowDialog() != DialogResult.OK)
                    return false;
            }

            // Checked after the log so a paste that parsed to no entries is refused even when the
            // user chose to go on.
            if (pdClip.Pdp.Entries.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Selects the current list when there are entries; any exception is shown to the user
        /// rather than thrown.
        /// </summary>
        private void EntryView()
        {
            try
            {
                if (!HasNoEntries())
                    SetSelectedList(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Opens the entry update form without blocking, as an owned form, so the main window stays
        /// usable; for a new entry EntryList is called after the form is shown. Each guard returns
        /// quietly when it fails.
        /// </summary>
        private void EntryUpdate(bool newEntry, bool fromText)
        {
            if (!CheckValidValue(3006))
                return;
            try
            {
                if (HasNoEntries())
                    return;
                if (SetSelectedList(true) <= 0)
                    return;
                if (!AllowSelectedEntriesReflect())
                    return;
                FormEntryUpdate.EntryUpdateInfo entryUpdateInfo = new FormEntryUpdate.EntryUpdateInfo();
                FormEntryUpdate formEntryUpdate = new FormEntryUpdate(this, pdMain, entryUpdateInfo, newEntry, fromText);
                AddOwnedForm(formEntryUpdate);
                formEntryUpdate.Show();
                if (newEntry)
                    EntryList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Same guards as EntryUpdate, but the rename form is shown modally, so the method returns
        /// only after it closes.
        /// </summary>
        private void EntryRename()
        {
            if (!CheckValidValue(3006))
                return;
            try
            {
                if (HasNoEntries())
                    return;
                if (SetSelectedList(true) <= 0)
                    return;
                if (!AllowSelectedEntriesReflect())
                    return;
                FormRenameEntries formRename = new FormRenameEntries(this, pdMain);
                formRename.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Moves each selected row one place up; if nothing moves, the user hears a beep instead of
        /// a refresh.
        /// </summary>
        private void EntryMoveUp()
        {
            if (inEntryList)
                return;
            if (!CheckValidValue(3006))
                return;
            if (HasNoEntries())
                return;
            if (!RemindSortedOK(true))
                return;

            if (SetSelectedList(true) <= 0)
                return;

            inEntryList = true;
            bool allMoved = false;
            try
            {
                // Skips the run of selected rows at the top, which cannot rise. With rows 0 and 1
                // selected and row 2 not, stop becomes 2 then 3 and the loop breaks at row 2; with
                // row 0 unselected stop stays 1.
                int stop = 1;
                for (int i = 0; i < listViewEntries.Items.Count; i++)
                {
                    if (!listViewEntries.Items[i].Selected)
                        break;
                    stop = i + 2;
                }
                // Ascending order makes a block of selected rows rise together: each is removed
                // from its own place and inserted at the place of the row above it, using the
                // numbers shown before any move.
                for (int i = stop; i < listViewEntries.Items.Count; i++)
                {
                    if (!listViewEntries.Items[i].Selected)
                        continue;
                    Entry entry = (Entry)listViewEntries.Items[i].Tag;
                    int before = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);
                    int after = Convert.ToInt32(listViewEntries.Items[i - 1].SubItems[1].Text);
                    pdMain.Pdp.Entries.RemoveAt(before - 1);
                    pdMain.Pdp.Entries.Insert(after - 1, entry);
                    // Set as soon as one entry moves, so an exception part way through still
                    // refreshes the list for the moves already made.
                    allMoved = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            inEntryList = false;
            if (allMoved)
            {
                SelectedHasChanged(true);
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                return;
            }
            System.Media.SystemSounds.Beep.Play();
        }


        /// <summary>
        /// Mirror of EntryMoveUp, working from the bottom and inserting each selected entry at the
        /// place of the row below it.
        /// </summary>
        private void EntryMoveDown()
        {
            if (inEntryList)
                return;
            if (!CheckValidValue(3006))
                return;
            if (HasNoEntries())
                return;
            if (!RemindSortedOK(true))
                return;

            if (SetSelectedList(true) <= 0)
                return;

            inEntryList = true;
            bool allMoved = false;
            try
            {
                // Skips the run of selected rows at the bottom. With 5 rows, rows 4 and 3 selected
                // and row 2 not, stop becomes 2 then 1, so the move loop starts at row 1.
                int stop = listViewEntries.Items.Count - 2;
                for (int i = listViewEntries.Items.Count - 1; i >= 0; i--)
                {
                    if (!listViewEntries.Items[i].Selected)
                        break;
                    stop = i - 2;
                }
                for (int i = stop; i >= 0; i--)
                {
                    if (!listViewEntries.Items[i].Selected)
                        continue;
                    Entry entry = (Entry)listViewEntries.Items[i].Tag;
                    int before = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);
                    int after = Convert.ToInt32(listViewEntries.Items[i + 1].SubItems[1].Text);
                    pdMain.Pdp.Entries.RemoveAt(before - 1);
                    pdMain.Pdp.Entries.Insert(after - 1, entry);
                    allMoved = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            inEntryList = false;
            if (allMoved)
            {
                SelectedHasChanged(true);
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                return;
            }
            System.Media.SystemSounds.Beep.Play();
        }


        /// <summary>
        /// Moves every selected entry to the top, keeping their order among themselves.
        /// </summary>
        private void EntryMoveToTop()
        {
            if (inEntryList)
                return;
            if (!CheckValidValue(3006))
                return;
            if (HasNoEntries())
                return;
            if (!RemindSortedOK(true))
                return;

            if (SetSelectedList(true) <= 0)
                return;

            inEntryList = true;
            try
            {
                EntryCollection saved = new EntryCollection();
                // Walking up from the bottom means each removal leaves the base-1 numbers of the
                // rows still to visit valid; saved ends up in bottom-to-top order.
                for (int i = listViewEntries.Items.Count - 1; i >= 0; i--)
                {
                    if (!listViewEntries.Items[i].Selected)
                        continue;
                    Entry entry = (Entry)listViewEntries.Items[i].Tag;
                    int loc = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);
                    saved.Add(entry);
                    pdMain.Pdp.Entries.RemoveAt(loc - 1);
                }
                // Inserting each saved entry at 0 in bottom-to-top order leaves the topmost
                // selected one first: saved [e5, e2] gives e5 then e2 in front, so e2, e5.
                for (int i = 0; i < saved.Count; i++)
                    pdMain.Pdp.Entries.Insert(0, saved[i]);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            inEntryList = false;

            // Refreshes even when nothing moved; scrolling to the first row is wrapped so an empty
            // list does not raise an error.
            SelectedHasChanged(true);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
            try
            {
                listViewEntries.Items[0].EnsureVisible();
            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// Moves every selected entry to the end, keeping their order among themselves.
        /// </summary>
        private void EntryMoveToBottom()
        {
            if (inEntryList)
                return;
            if (!CheckValidValue(3006))
                return;
            if (HasNoEntries())
                return;
            if (!RemindSortedOK(true))
                return;

            if (SetSelectedList(true) <= 0)
                return;

            inEntryList = true;
            try
            {
                EntryCollection saved = new EntryCollection();
                for (int i = listViewEntries.Items.Count - 1; i >= 0; i--)
                {
                    if (!listViewEntries.Items[i].Selected)
                        continue;
                    Entry entry = (Entry)listViewEntries.Items[i].Tag;
                    int loc = Convert.ToInt32(listViewEntries.Items[i].SubItems[1].Text);
                    saved.Add(entry);
                    pdMain.Pdp.Entries.RemoveAt(loc - 1);
                }
                // Removal ran bottom to top, so reversing restores the on-screen order: saved [e5,
                // e2] becomes [e2, e5] before being appended.
                saved.Reverse();
                pdMain.Pdp.Entries.AddRange(saved);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            inEntryList = false;

            SelectedHasChanged(true);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
            try
            {
                listViewEntries.Items[pdMain.Pdp.Entries.Count - 1].EnsureVisible();
            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// Replaces each selected variable stored in data with an equivalent question at the same
        /// place; variables not stored in data are left and reported one message at a time.
        /// </summary>
        private void EntryConvertVtoQ()
        {
            if (inEntryList)
                return;
            if (HasNoEntries())
                return;
            if (!RemindSortedOK(true))
                return;

            if (SetSelectedList(true) <= 0)
                return;

            inEntryList = true;
            try
            {
                int notStored = 0;
                // Walks the selection from its end, so questions added to the selection below are
                // appended behind the index being walked and are never visited.
                for (int i = pdMain.Pdp.EntryListInfoSelected.Count - 1; i >= 0; i--)
                {
                    EntryListInfo eli = pdMain.Pdp.EntryListInfoSelected[i];
                    // Finds where the entry now sits, starting from its last known base-1 place; a
                    // result of zero or less means it is gone and it is skipped.
                    int loc = pdMain.Pdp.EntryFindEntryBase1(eli.EntryGet, eli.LastKnownBase1);
                    if (loc > 0)
                    {
                        Entry entry = eli.EntryGet;
                        if (entry.EntryType == EntryTypes.Variable)
                        {
                            VariableEntry ve = (VariableEntry)entry;
                            if (ve.StoreInData)
                            {
                                QuestionEntry qeNew = ve.ConvertToQuestion();
                                // Response numbers and keys are set only when the new question has
                                // responses.
                                if (qeNew.ResponseList != null && qeNew.ResponseList.Count > 0)
                                {
                                    qeNew.AllocateResponseNumbers();
                                    qeNew.AllocateResponseKeys(pdMain.Pdp.UseAllDigits);
                                }
                                pdMain.Pdp.RemoveEntryBase1(loc);
                                pdMain.Pdp.InsertEntry(loc - 1, qeNew);
                                pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(loc, qeNew);
                            }
                            else
                            {
                                notStored++;
                                // The number in the message is a running count of refused
                                // variables, so the user sees 1, 2 and so on across the messages.
                                MessageBox.Show(AllTexts.ERR_Entry_VtoQ + " " + notStored.ToString(), AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            inEntryList = false;

            SelectedHasChanged(true);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
            try
            {
                listViewEntries.Items[pdMain.Pdp.Entries.Count - 1].EnsureVisible();
            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// Adds a new question before or after the highlighted entry and opens the update form on
        /// it; projects marked as reflect refuse questions.
        /// </summary>
        private void InsertQuestion(bool ifBefore, bool fromText)
        {
            if (!CheckValidValue(3009))
                return;
            try
            {
                // With no entries yet the entry list is shown first, so the new question has a
                // list to appear in.
                if (pdMain.Pdp.Entries.Count <= 0)      // first entry
                    EntryList();
                if (!RemindSortedOK(true))
                    return;
                if (pdMain.Pdp.ProjectIsReflect)
                {
                    MessageBox.Show(AllTexts.ERR_Reflect_NotQuestions, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                QuestionEntry qeNew = new QuestionEntry();
                if (pdMain.Pdp.IndividualForNew)
                    qeNew.IndividualLocations = true;
                // Starts one past the last used location and lets NextFreeDataLocation move it on
                // for a width of 1.
                int loc = pdMain.Pdp.LocationLastUsed() + 1;
                pdMain.Pdp.NextFreeDataLocation(1, ref loc);
                qeNew.DataLocation = loc;

                PlaceNewEntry(ifBefore, qeNew);
                EntryUpdate(true, fromText);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Filters always go after the highlighted entry, or at the end when none is found.
        /// </summary>
        private void InsertFilter()
        {
            if (!CheckValidValue(3029))           // filter
                return;
            try
            {
                FilterEntry feNew = new FilterEntry();
                PlaceNewEntry(false, feNew);
                EntryUpdate(true, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Opens the filter creation form without blocking, as an owned form of this window.
        /// </summary>
        private void CreateFilters()
        {
            if (HasNoEntries())
                return;
            try
            {
                FormCreateFilters formCreateFilters = new FormCreateFilters(this, pdMain);
                AddOwnedForm(formCreateFilters);
                formCreateFilters.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Variables always go after the highlighted entry, or at the end when none is found.
        /// </summary>
        private void InsertVariable()
        {
            bool ifBefore = false;
            if (!CheckValidValue(3033))
                return;                             // variable
            try
            {
                if (pdMain.Pdp.Entries.Count <= 0)      // first entry
                    EntryList();
                if (!RemindSortedOK(true))
                    return;
                VariableEntry veNew = new VariableEntry();
                PlaceNewEntry(ifBefore, veNew);
                EntryUpdate(true, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Puts a new entry into the project, makes it the only selected and highlighted entry, and
        /// marks the project changed.
        /// </summary>
        private void PlaceNewEntry(bool ifBefore, Entry entryNew)
        {
            // With no highlighted entry found, the place is Count+1, past the end; otherwise after
            // adds one to the highlighted place.
            int place = pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted, entryInListViewHighlightedBase1);
            if (place <= 0)
                place = pdMain.Pdp.Entries.Count + 1;
            else if (!ifBefore)
                place += 1;
            // Questions may be moved by WhereToPutQuestionBase1 from the asked place to one that
            // entry list allows.
            if (entryNew.EntryType == EntryTypes.Question)
                place = pdMain.Pdp.Entries.WhereToPutQuestionBase1(place);
            // A place past Count appends and records Count as its base-1 place: with 6 entries and
            // entry 6 highlighted, after gives 7, so the new entry is added as entry 7 and place
            // becomes 7.
            if (place < 0 || place > pdMain.Pdp.Entries.Count)
            {
                pdMain.Pdp.AddEntry(entryNew, false);
                place = pdMain.Pdp.Entries.Count;
            }
            else
                pdMain.Pdp.InsertEntry(place - 1, entryNew);

            // The selection is rebuilt to hold only the new entry before it is highlighted and the
            // list refreshed.
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(place, entryNew);

            SetHighlightedInEntryList(place, true, true);
            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
        }
    }
}
