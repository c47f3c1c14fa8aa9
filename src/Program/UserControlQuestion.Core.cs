/*
 * Edits a question entry: the question tab's fields, its response list and its list of applied
 * filters, all working on eui.euib.QeShowing. Control events go to EntryUpdateQuestion unless
 * eui.euib.InEntryShow is set; each show saves the flag, sets it and restores it, so nested shows
 * keep the outer state. Every edit follows the same order: EntryUpdateQuestion with the part, the
 * change to the entry, ResponsesTidy or BasesTidy, EntryUpdateShowQuestion to refresh and
 * CompanionTools.EntryHasBeenChanged. The response selection lives in rcSelected,
 * indexResponseWithFocus and the two item fields, rebuilt from the full list by
 * GetResponsesSelected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Core piece of the question editor: constructor, shared state, showing the question and
    /// the response and filter list handling (in the shape of UserControlVariable's).
    /// </summary>
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// The companion, the project and the form's update info; eui.euib holds the question
        /// shown, the active response and the InEntryShow flag every handler here checks.
        /// </summary>
        internal Companion mainClass;
        internal ProjectDistinct pdMain;
        internal FormEntryUpdate.EntryUpdateInfo eui;
        /// <summary>
        /// The responses selected in the full list; null when none.
        /// </summary>
        internal ResponseCollection rcSelected;
        /// <summary>
        /// The item of the first selected response in the full list and, at the same index, in the
        /// front list; both lists are built in ResponseList order, so one index fits both.
        /// </summary>
        internal ListViewItem lviResponseSelected;
        internal ListViewItem lviResponseSelectedFront;
        /// <summary>
        /// Index in ResponseList of the response with the focus, -1 for none; inserts and pastes
        /// are placed around it.
        /// </summary>
        internal int indexResponseWithFocus = -1;
        /// <summary>
        /// Index whose item now carries the highlight colour, so SetResponseFocusHighlight repaints
        /// only on change; starting at -2, not -1, lets the first call paint even when nothing has
        /// the focus.
        /// </summary>
        internal int indexResponseWithFocusDisplay = -2;
        /// <summary>
        /// The tab the user last chose; tab changes made during a show are not recorded.
        /// </summary>
        internal int tabIndexQuestionLast;

        internal ProjectDetailsPortable Pdp
        {
            get { return pdMain.Pdp; }
        }

        public UserControlQuestion(Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            // InitializeComponent must come before UserControlQuestion_Start, which adds columns
            // and handlers to the designer's controls.
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            InitializeComponent();
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            UserControlQuestion_Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the lists and the answer types and ties the controls to EntryUpdateQuestion.
        /// </summary>
        private void UserControlQuestion_Start()
        {
            // Both response lists get the same five columns, matching the number, text, score,
            // analysis and key written by SetResponseLine and SetResponseLineFront.
            foreach (ListView lv in new[] { listViewQuestionResponses, listViewQuestionResponsesFull })
            {
                lv.SmallImageList = mainClass.imageListEntryType;
                lv.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
                lv.Columns.Add("", 50);
                lv.Columns.Add("Text", 220);
                lv.Columns.Add("Score", 50);
                lv.Columns.Add("Analysis", 80);
                lv.Columns.Add("Key", 60);
            }
            // The front list allows one selection, which GetResponsesSelectedFront relies on.
            listViewQuestionResponses.MultiSelect = false;
            listViewFiltersApplied.SmallImageList = mainClass.imageListEntryType;
            listViewFiltersApplied.Columns.Add("Entry", 100);
            listViewFiltersApplied.Columns.Add("How", 120);
            listViewFiltersApplied.Columns.Add("Text", 260);
            // Item i stands for the AnswerType of value i + 1 (EntryUpdateQuestion relies on it).
            int maxType = Enum.GetValues(typeof(AnswerType)).Cast<int>().Max();
            // Lists values 1 up to the largest AnswerType; with a largest value of 5 there are
            // five names and index 2 stands for type 3.
            for (int v = 1; v <= maxType; v++)
            {
                comboBoxQuestionResponseType.Items.Add(Entry.AnswerTypeName((AnswerType)v));
            }
            // With NamesUpper set, names are upper-cased as typed.
            if (Pdp.NamesUpper) textBoxQuestionName.CharacterCasing = CharacterCasing.Upper;

            // Each control reports its own entry part; width, repeats and individual locations
            // share EntryParts.Widths, and the option boxes and texts share EntryParts.Checkboxes.
            textBoxQuestionName.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.Name, s);
            textBoxQuestionText.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.Question, s);
            comboBoxQuestionResponseType.SelectedIndexChanged += (s, a) => EntryUpdateQuestion(EntryParts.Type, s);
            textBoxInstructions.TextChanged += (s, a) => ChangeInstruct(false, Color.Empty);
            textBoxBaseText.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.BaseText, s);
            textBoxCSVHeader.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.CSVHeader, s);
            textBoxExe.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.ProcessRecord, s);
            textBoxLocation.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.DataLocation, s);
            textBoxWidth.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.Widths, s);
            textBoxRepeats.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.Widths, s);
            textBoxDecimalPlaces.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.DecimalPlaces, s);
            checkBoxIndividualLocations.CheckedChanged += (s, a) => EntryUpdateQuestion(EntryParts.Widths, s);
            // Checking one radio button unchecks its partner and raises CheckedChanged on both;
            // acting only on the one now checked gives a single update.
            radioButtonBegin.CheckedChanged += (s, a) => { if (radioButtonBegin.Checked) EntryUpdateQuestion(EntryParts.DataLocationPlacement, s); };
            radioButtonEnd.CheckedChanged += (s, a) => { if (radioButtonEnd.Checked) EntryUpdateQuestion(EntryParts.DataLocationPlacement, s); };
            foreach (CheckBox cb in new[] { checkBoxSuspend, checkBoxBlank, checkBoxMoveOnFull, checkBoxRandomize, checkBoxQuestionSample,
                checkBoxQuestionQuota, checkBoxAnswerLock, checkBoxRecord })
            {
                cb.CheckedChanged += (s, a) => EntryUpdateQuestion(EntryParts.Checkboxes, s);
            }
            radioButtonUpper.CheckedChanged += (s, a) => EntryUpdateQuestion(EntryParts.Checkboxes, s);
            radioButtonLower.CheckedChanged += (s, a) => EntryUpdateQuestion(EntryParts.Checkboxes, s);
            textBoxRandomize.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.Checkboxes, s);
            textBoxMaxTime.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.Checkboxes, s);
            textBoxResponseText.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.ResponseText, s);
            checkBoxSupplemental.CheckedChanged += (s, a) => EntryUpdateQuestion(EntryParts.ResponseRejectionSupp, s);
            textBoxResponseLocation.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.ResponseLocationList, s);
            textBoxResponseCode.TextChanged += (s, a) => EntryUpdateQuestion(EntryParts.ResponseLocationList, s);

            // Selection changes made by a show are skipped; otherwise the selection is read
            // without moving the focus, then the response panel and input tool are refreshed.
            listViewQuestionResponsesFull.SelectedIndexChanged += (s, a) =>
            {
                if (eui.euib.InEntryShow) return;
                GetResponsesSelected(false, false);
                EntryUpdateShowResponse();
                QuestionToolResponseInputSet();
            };
            // The front list only sets the selection, without changing the response panel.
            listViewQuestionResponses.SelectedIndexChanged += (s, a) =>
            {
                if (eui.euib.InEntryShow) return;
                GetResponsesSelectedFront();
            };
            // Opens the responses tab on the same response: index i in the front list is index i
            // in the full list, and selecting it there with focus and scrolling shows it in the
            // panel.
            listViewQuestionResponses.DoubleClick += (s, a) =>
            {
                int i = listViewQuestionResponses.SelectedIndices.Count > 0 ? listViewQuestionResponses.SelectedIndices[0] : -1;
                tabControlQuestion.SelectedTab = tabPageQuestionResponses;
                if (i >= 0 && i < listViewQuestionResponsesFull.Items.Count)
                {
                    ClearResponsesSelected(true);
                    listViewQuestionResponsesFull.Items[i].Selected = true;
                    GetResponsesSelected(true, true);
                    EntryUpdateShowResponse();
                }
            };
            // Only tab changes made by the user are remembered.
            tabControlQuestion.SelectedIndexChanged += (s, a) =>
            {
                if (eui.euib.InEntryShow) return;
                tabIndexQuestionLast = tabControlQuestion.SelectedIndex;
            };
        }

        internal void SetFocusToName()
        {
            textBoxQuestionName.Select();
        }

        #region Show

        /// <summary>
        /// Fills the controls from QeShowing. Control events raised meanwhile are ignored through
        /// InEntryShow.
        /// </summary>
        internal void EntryUpdateShowQuestion(EntryParts entryPart, bool AlsoFront, bool SwitchTab = false)
        {
            QuestionEntry qe = eui.euib.QeShowing;
            if (qe == null) return;
            // The flag is saved and restored rather than reset, so a show called during another
            // show leaves it set.
            bool hold = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;
            try
            {
                // These four parts mean refresh everything; any other part refreshes only its own
                // block below.
                bool all = entryPart == EntryParts.Undefined || entryPart == EntryParts.NotSpecified || entryPart == EntryParts.AllWithoutText || entryPart == EntryParts.ALL;
                if (all || entryPart == EntryParts.Name || entryPart == EntryParts.Question || entryPart == EntryParts.Name_text)
                {
                    textBoxQuestionName.Text = qe.Name ?? "";
                    textBoxQuestionText.Text = qe.Text ?? "";
                }
                if (all || entryPart == EntryParts.Type)
                {
                    // The combo holds types from value 1, so type 3 selects index 2; a type
                    // outside the list leaves nothing selected.
                    int ix = (int)qe.AnswerType - 1;
                    comboBoxQuestionResponseType.SelectedIndex = ix >= 0 && ix < comboBoxQuestionResponseType.Items.Count ? ix : -1;
                }
                if (all || entryPart == EntryParts.Instructions)
                {
                    textBoxInstructions.Text = qe.Instruct == null ? "" : qe.Instruct.Text ?? "";
                }
                if (all || entryPart == EntryParts.BaseText || entryPart == EntryParts.FiltersApplied)
                {
                    textBoxBaseText.Text = qe.FiltersApplied == null ? "" : qe.FiltersApplied.BaseText ?? "";
                }
                if (all || entryPart == EntryParts.CSVHeader) textBoxCSVHeader.Text = qe.CSVHeader ?? "";
                if (all || entryPart == EntryParts.ProcessRecord) textBoxExe.Text = qe.strProcessRecord ?? "";
                // Location, width, repeats and decimal places are refreshed together since their
                // controls share one group; decimal places can be edited only for numeric answers.
                if (all || entryPart == EntryParts.DataLocation || entryPart == EntryParts.Widths || entryPart == EntryParts.DecimalPlaces
                    || entryPart == EntryParts.DataLocationPlacement)
                {
                    textBoxLocation.Text = qe.DataLocation.ToString();
                    textBoxWidth.Text = qe.DataWidth.ToString();
                    textBoxRepeats.Text = qe.DataRepeats.ToString();
                    textBoxDecimalPlaces.Text = qe.DecimalPlaces.ToString();
                    textBoxDecimalPlaces.Enabled = qe.AnswerType == AnswerType.Numeric;
                    checkBoxIndividualLocations.Checked = qe.IndividualLocations;
                    // Any placement other than End shows as Begin.
                    radioButtonBegin.Checked = qe.DataLocationPlacement != DataLocationPlacements.End;
                    radioButtonEnd.Checked = qe.DataLocationPlacement == DataLocationPlacements.End;
                }
                if (all || entryPart == EntryParts.Checkboxes)
                {
                    checkBoxSuspend.Checked = qe.SuspendInput;
                    checkBoxBlank.Checked = qe.BlankAllowed;
                    checkBoxMoveOnFull.Checked = qe.MoveOnFull;
                    checkBoxRandomize.Checked = qe.RandomizeResponses;
                    textBoxRandomize.Text = qe.StrRandomName ?? "";
                    textBoxRandomize.Enabled = qe.RandomizeResponses;
                    checkBoxQuestionSample.Checked = qe.UseForSample;
                    checkBoxQuestionQuota.Checked = qe.UseForQuota;
                    checkBoxAnswerLock.Checked = qe.AnswerLock;
                    checkBoxRecord.Checked = qe.RecordMaxSecs > 0;
                    // The time is held in seconds and shown divided by Constants.SECS_IN_MIN; zero
                    // or less means no recording, so the box is emptied and disabled.
                    textBoxMaxTime.Text = qe.RecordMaxSecs > 0 ? (qe.RecordMaxSecs / Constants.SECS_IN_MIN).ToString() : "";
                    textBoxMaxTime.Enabled = labelMaxTime.Enabled = qe.RecordMaxSecs > 0;
                    radioButtonUpper.Checked = qe.CaseUpper;
                    radioButtonLower.Checked = qe.CaseLower;
                }
                if (all || entryPart == EntryParts.FiltersApplied || entryPart == EntryParts.AppliedTab || entryPart == EntryParts.FilterBasesReplace)
                {
                    ShowFiltersApplied();
                }
                // A type change is included because the answer type decides HasResponseFromList
                // and so whether the full list is enabled.
                if (all || entryPart == EntryParts.Responses || entryPart == EntryParts.ResponsesOnly || entryPart == EntryParts.ResponsesTab
                    || entryPart == EntryParts.ResponseList || entryPart == EntryParts.Type || Entry.EntryPartIsResponseOne(entryPart))
                {
                    ShowResponses(AlsoFront);
                }
                if (SwitchTab)
                {
                    // Parts not tied to one tab give -1 and leave the tab as it is.
                    int tab = TabsQuestionWhichTab(entryPart);
                    if (tab >= 0) tabControlQuestion.SelectedIndex = tab;
                }
                // Tab images are refreshed on every show, whatever part was asked for.
                TabsQuestionImages(EntryParts.Undefined);
            }
            catch (Exception e1)
            {
                // Errors while filling are reported, not thrown, so the flag below is still
                // restored.
                MessageBox.Show(e1.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            eui.euib.InEntryShow = hold;
            // The response panel is shown after the flag is restored.
            EntryUpdateShowResponse();
        }

        private void ShowResponses(bool alsoFront)
        {
            QuestionEntry qe = eui.euib.QeShowing;
            bool hasList = qe.HasResponseFromList;
            // The full list can be used only when the question takes its answer from a list.
            listViewQuestionResponsesFull.Enabled = hasList;
            listViewQuestionResponsesFull.BeginUpdate();
            listViewQuestionResponses.BeginUpdate();
            try
            {
                // The full list is always rebuilt; the front list only when alsoFront is set, so
                // without it the front lines may lag behind.
                listViewQuestionResponsesFull.Items.Clear();
                if (alsoFront) listViewQuestionResponses.Items.Clear();
                if (qe.ResponseList != null)
                {
                    foreach (Response r in qe.ResponseList)
                    {
                        ListViewItem lvi = new ListViewItem();
                        SetResponseLine((QuestionResponse)r, lvi);
                        listViewQuestionResponsesFull.Items.Add(lvi);
                        if (alsoFront)
                        {
                            ListViewItem lviFront = new ListViewItem();
                            SetResponseLineFront((QuestionResponse)r, lviFront);
                            listViewQuestionResponses.Items.Add(lviFront);
                        }
                    }
                }
                // The selection is put back by reference, so responses keep their selection after
                // moves, inserts or renumbering; responses no longer in the list are skipped.
                if (rcSelected != null)
                {
                    foreach (Response r in rcSelected)
                    {
                        // Selecting items raises SelectedIndexChanged, which the handlers ignore
                        // while InEntryShow is set by the calling show.
                        int i = ResponseFindOne((QuestionResponse)r);
                        if (i >= 0) listViewQuestionResponsesFull.Items[i].Selected = true;
                    }
                    if (rcSelected.Count > 0)
                    {
                        int i = ResponseFindOne((QuestionResponse)rcSelected[0]);
                        if (i >= 0)
                        {
                            lviResponseSelected = listViewQuestionResponsesFull.Items[i];
                            // The front item is taken only when the front list is long enough at
                            // that index.
                            if (i < listViewQuestionResponses.Items.Count) lviResponseSelectedFront = listViewQuestionResponses.Items[i];
                        }
                    }
                }
            }
            finally
            {
                listViewQuestionResponsesFull.EndUpdate();
                listViewQuestionResponses.EndUpdate();
            }
        }

        private void ShowFiltersApplied()
        {
            QuestionEntry qe = eui.euib.QeShowing;
            listViewFiltersApplied.Items.Clear();
            // With no filters the list is simply left empty.
            if (!qe.HasFiltersApplied) return;
            for (int i = 0; i < qe.FiltersApplied.BaseCount; i++)
            {
                BaseFilter bf = qe.FiltersApplied.BaseList[i];
                // Tag holds the 1-based position in BaseList; image 0 stays when the named entry
                // cannot be found.
                ListViewItem lvi = new ListViewItem(bf.BaseName) { Tag = i + 1, ImageIndex = 0 };
                // LastBase1 is a 1-based index hint kept on the filter and refreshed here; 0 means
                // the name was not found, giving no entry and no text column.
                bf.LastBase1 = Pdp.Entries.EntryFindEntryBase1(bf.BaseName, bf.LastBase1);
                Entry entfound = bf.LastBase1 > 0 ? Pdp.Entries[bf.LastBase1 - 1] : null;
                if (entfound != null) lvi.ImageIndex = (int)entfound.EntryType;
                StringBuilder sb = new StringBuilder();
                // Negative filter types get the Not prefix; Is and IsNot are shown as question
                // filters, Includes and IncludesNot as response filters.
                if (bf.FilterType == FilterTypes.IsNot || bf.FilterType == FilterTypes.IncludesNot) sb.Append(AllTexts.INF_Logic_Not + " ");
                if (bf.FilterType == FilterTypes.Is || bf.FilterType == FilterTypes.IsNot) sb.Append(AllTexts.INF_Base_Question);
                if (bf.FilterType == FilterTypes.Includes || bf.FilterType == FilterTypes.IncludesNot) sb.Append(AllTexts.INF_Base_Responses);
                lvi.SubItems.Add(sb.ToString());
                if (entfound != null) lvi.SubItems.Add(entfound.Text);
                listViewFiltersApplied.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Fills one full-list line: number, text, score, analysis settings and key.
        /// </summary>
        private void SetResponseLine(QuestionResponse qr, ListViewItem lviToChange)
        {
            if (qr == null || lviToChange == null) return;
            // Clearing the subitems and then setting Text leaves one subitem, so the four added
            // after it make the five columns.
            lviToChange.SubItems.Clear();
            // Needed for the per-subitem back colours set below to show.
            lviToChange.UseItemStyleForSubItems = false;
            lviToChange.Text = "/" + qr.ResponseNumber.ToString();
            lviToChange.Tag = qr.ResponseNumber;
            // Image 16 marks a response with routing after it, 14 one without.
            lviToChange.ImageIndex = qr.RoutingAfter != null && qr.RoutingAfter.RoutingType != RoutingTypes.None ? 16 : 14;
            lviToChange.SubItems.Add(qr.Text);
            lviToChange.SubItems.Add(qr.ScoreAsText);
            lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(qr, false));
            lviToChange.SubItems.Add(qr.InputKey ?? "");
            // A line with the focus keeps the highlight colour when rewritten; others get the
            // list's own background.
            Color back = lviToChange.Focused ? HandleProjectSettings.GetColorHighlight(mainClass.psMain) : listViewQuestionResponsesFull.BackColor;
            foreach (ListViewItem.ListViewSubItem lvsi in lviToChange.SubItems) lvsi.BackColor = back;
        }

        /// <summary>
        /// Fills one line of the summary list on the question tab.
        /// </summary>
        private void SetResponseLineFront(QuestionResponse qr, ListViewItem lviToChange)
        {
            if (qr == null || lviToChange == null) return;
            lviToChange.SubItems.Clear();
            lviToChange.Text = "/" + qr.ResponseNumber.ToString();
            lviToChange.Tag = qr.ResponseNumber;
            // The front list always uses image 14 and never paints a highlight.
            lviToChange.ImageIndex = 14;
            lviToChange.SubItems.Add(qr.Text);
            lviToChange.SubItems.Add(qr.ScoreAsText);
            lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(qr, false));
            lviToChange.SubItems.Add(qr.InputKey ?? "");
        }

        /// <summary>
        /// Marks the tabs: filters present, responses present or missing.
        /// </summary>
        private void TabsQuestionImages(EntryParts entryPart)
        {
            QuestionEntry qe = eui.euib.QeShowing;
            if (qe == null) return;
            // Filters tab: image 1 with a filter block, 0 without. Responses tab: 1 when a
            // list-based question has responses, 2 when it has none, 0 when it takes no list.
            tabPageQuestionFilters.ImageIndex = qe.FiltersApplied != null ? 1 : 0;
            if (qe.HasResponseFromList)
                tabPageQuestionResponses.ImageIndex = qe.ResponseList != null && qe.ResponseList.Count > 0 ? 1 : 2;
            else
                tabPageQuestionResponses.ImageIndex = 0;
        }

        /// <summary>
        /// The tab showing an entry part; -1 when no single tab.
        /// </summary>
        internal int TabsQuestionWhichTab(EntryParts entryPart)
        {
            // Maps each part to the tab holding its controls; ALL and other general parts fall
            // through to -1.
            switch (entryPart)
            {
                case EntryParts.Name:
                case EntryParts.Question:
                case EntryParts.Type:
                case EntryParts.Instructions:
                case EntryParts.BaseText:
                case EntryParts.CSVHeader:
                case EntryParts.ProcessRecord:
                case EntryParts.DataLocation:
                case EntryParts.DataLocationPlacement:
                case EntryParts.Widths:
                case EntryParts.DecimalPlaces:
                case EntryParts.Checkboxes:
                    return tabControlQuestion.TabPages.IndexOf(tabPageQuestionQuestion);
                case EntryParts.FiltersApplied:
                case EntryParts.FilterBasesReplace:
                case EntryParts.AppliedTab:
                    return tabControlQuestion.TabPages.IndexOf(tabPageQuestionFilters);
                case EntryParts.Responses:
                case EntryParts.ResponsesOnly:
                case EntryParts.ResponsesTab:
                case EntryParts.ResponseList:
                case EntryParts.ResponseText:
                case EntryParts.ResponseRejectionSupp:
                case EntryParts.ResponseLocationList:
                case EntryParts.RoutingAfter:
                case EntryParts.Score:
                case EntryParts.Settings:
                    return tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
            }
            return -1;
        }

        #endregion

        #region Responses

        /// <summary>
        /// Appends the responses given, or asks for their texts when none are given.
        /// </summary>
        internal bool ResponsesAdd(ResponseCollection rcIn)
        {
            ResponseCollection rcNew = rcIn;
            // With no responses given, a dialog asks for them; only each text is copied into a new
            // QuestionResponse, and a cancelled dialog changes nothing.
            if (rcNew == null)
            {
                FormResponsesVAdd fra = new FormResponsesVAdd(mainClass, pdMain, eui.euib.QeShowing.Name, 0);
                if (fra.ShowDialog() != DialogResult.OK) return false;
                rcNew = new ResponseCollection();
                foreach (Response r in fra.rcToAdd) rcNew.Add(new QuestionResponse { Text = r.Text });
            }
            // An empty set returns false before anything is changed.
            if (rcNew.Count == 0) return false;
            tabControlQuestion.SelectedTab = tabPageQuestionResponses;
            EntryUpdateQuestion(EntryParts.Responses, null);
            if (eui.euib.QeShowing.ResponseList == null) eui.euib.QeShowing.ResponseListMake();
            // The added responses become the selection and the last of them gets the focus.
            rcSelected = new ResponseCollection();
            foreach (Response r in rcNew)
            {
                eui.euib.QeShowing.ResponseList.Add(r);
                rcSelected.Add(r);
            }
            indexResponseWithFocus = eui.euib.QeShowing.ResponseList.Count - 1;
            ResponsesTidy();
            EntryUpdateShowQuestion(EntryParts.Responses, true, false);
            EntryUpdateShowResponse();
            SetResponseFocus(true, true);
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
            return true;
        }

        /// <summary>
        /// Appends a response that keeps its code in the data but is not offered at input.
        /// </summary>
        internal void ResponsesReserve()
        {
            // One empty response with SuspendInput set, added through ResponsesAdd.
            ResponsesAdd(new ResponseCollection { new QuestionResponse { Text = "", SuspendInput = true } });
        }

        /// <summary>
        /// Inserts the responses on the clipboard before or after the one with the focus.
        /// </summary>
        internal void ResponsesPaste(bool ifBefore)
        {
            if (!CompanionTools.ClipboardObjectPresent(typeof(ClipboardResponses))) return;
            // QuestionResponse items are pasted as clones; other Response kinds become a new
            // QuestionResponse carrying only their Text.
            ClipboardResponses cb = (ClipboardResponses)CompanionTools.ClipboardObjectGet(typeof(ClipboardResponses), General.GetExtraTypes());
            if (cb == null || cb.rc == null)
            {
                MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            InsertResponses(cb.rc.Cast<Response>().Select(r => r is QuestionResponse qr ? (Response)qr.Clone() : new QuestionResponse { Text = r.Text }).ToList(), ifBefore);
        }

        /// <summary>
        /// Makes a response from each line of text on the clipboard.
        /// </summary>
        internal void ResponsesPasteText()
        {
            if (!Clipboard.ContainsText()) return;
            // Splits on CRLF or LF, trims each line and drops blank ones; for example "Yes\r\n\r\n
            // No \n" gives the two responses "Yes" and "No".
            List<Response> list = Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                .Select(l => l.Trim()).Where(l => l.Length > 0).Select(l => (Response)new QuestionResponse { Text = l }).ToList();
            // Lines of text always go after the response with the focus, or at the end when none
            // has it.
            InsertResponses(list, false);
        }

        private void InsertResponses(List<Response> list, bool ifBefore)
        {
            if (list.Count == 0) return;
            tabControlQuestion.SelectedTab = tabPageQuestionResponses;
            EntryUpdateQuestion(EntryParts.Responses, null);
            if (eui.euib.QeShowing.ResponseList == null) eui.euib.QeShowing.ResponseListMake();
            // With the focus on 3, before gives 3 and after gives 4; with no focus the responses
            // go at the end, and the clamp keeps an after-last insert at the end.
            int index = indexResponseWithFocus >= 0 ? indexResponseWithFocus + (ifBefore ? 0 : 1) : eui.euib.QeShowing.ResponseList.Count;
            if (index > eui.euib.QeShowing.ResponseList.Count) index = eui.euib.QeShowing.ResponseList.Count;
            rcSelected = new ResponseCollection();
            foreach (Response r in list)
            {
                // Increasing the index keeps the pasted order; focus 1, after, two responses: they
                // land at 2 and 3 and the focus ends on 3.
                eui.euib.QeShowing.ResponseList.Insert(index++, r);
                rcSelected.Add(r);
            }
            indexResponseWithFocus = index - 1;
            ResponsesTidy();
            EntryUpdateShowQuestion(EntryParts.Responses, true, false);
            EntryUpdateShowResponse();
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
        }

        /// <summary>
        /// Takes the settings changed in the response input panel into the selected responses.
        /// </summary>
        internal void QuestionToolResponseInputChanged(ToolResponseInput tri)
        {
            // With nothing selected the tool change is dropped.
            if (rcSelected == null || rcSelected.Count == 0) return;
            EntryUpdateQuestion(EntryParts.Settings, null);
            foreach (Response r in rcSelected)
            {
                QuestionResponse qr = (QuestionResponse)r;
                // Only the kind of setting the tool last changed is applied: filter or routing are
                // set from the tool's object when Checked and removed otherwise.
                if (tri.wcLast == ToolResponseInput.WhatChanged.Filter)
                {
                    // The same BaseFilter object from the tool is assigned to every selected
                    // response.
                    qr.BaseFilter = tri.csFilter == CheckState.Checked ? tri.bfResponse : null;
                }
                else if (tri.wcLast == ToolResponseInput.WhatChanged.Routing)
                {
                    qr.RoutingAfter = tri.csRouting == CheckState.Checked ? tri.rabResponse : null;
                }
                else
                {
                    // Indeterminate leaves each response's own value; Checked or Unchecked sets it
                    // on all selected responses.
                    if (tri.csSingle != CheckState.Indeterminate) qr.SingleOnly = tri.csSingle == CheckState.Checked;
                    if (tri.csFixed != CheckState.Indeterminate) qr.FixedPosition = tri.csFixed == CheckState.Checked;
                    if (tri.csIgnore != CheckState.Indeterminate) qr.IgnoreFilter = tri.csIgnore == CheckState.Checked;
                    if (tri.csEmbedded != CheckState.Indeterminate) qr.RejectEmbedded = tri.csEmbedded == CheckState.Checked;
                    if (tri.csSuspend != CheckState.Indeterminate) qr.SuspendInput = tri.csSuspend == CheckState.Checked;
                    if (tri.csRefuse != CheckState.Indeterminate) qr.RefuseInput = tri.csRefuse == CheckState.Checked;
                }
            }
            EntryUpdateShowQuestion(EntryParts.Settings, true, false);
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
        }

        internal void ClearResponsesSelected(bool clearFromList = true)
        {
            try
            {
                // Resets the focus, active response, selection and both items; with clearFromList
                // the full list's selection is cleared too.
                indexResponseWithFocus = -1;
                eui.euib.ResponseActive = null;
                rcSelected = null;
                lviResponseSelected = null;
                lviResponseSelectedFront = null;
                if (clearFromList)
                {
                    listViewQuestionResponsesFull.SelectedItems.Clear();    // Cancel all selected, from pesky if not needed
                }
            }
            catch { }
        }

        private void GetResponsesSelectedFront()
        {
            // Clear out list of selected - by setting Null

            bool hold = eui.euib.InEntryShow;
            // Set while the selection is rebuilt, since clearing and reading the lists can raise
            // selection events.
            eui.euib.InEntryShow = true;
            indexResponseWithFocus = -1;
            try
            {
                ClearResponsesSelected(false);                                     // Leave lviSelected lists intact
                QueVarEntry qve = eui.euib.QeShowing;

                if (qve.HasResponseFromList && qve.ResponseList != null)
                {
                    // Cautious in case indices are not close enough to be defined
                    foreach (ListViewItem lvi in listViewQuestionResponses.SelectedItems)
                    {
                        // Loop through those that are selected in and then verify response
                        int index = lvi.Index;
                        if (index >= 0 && index < qve.ResponseList.Count)
                        {
                            if (rcSelected is null)
                            {
                                rcSelected = new ResponseCollection();
                                // The full list item is taken at the same index as the front one.
                                lviResponseSelected = listViewQuestionResponsesFull.Items[index];
                                lviResponseSelectedFront = listViewQuestionResponses.Items[index];

                            }
                            rcSelected.Add(qve.ResponseList[index]);
                            //
                            eui.euib.ResponseActive = rcSelected[0];                    // In these circumstances there can be only one
                            indexResponseWithFocus = index;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            eui.euib.InEntryShow = hold;

            // The analysis tool is refreshed after the flag is restored, even when an error was
            // shown.
            QuestionToolResponseAnalysisSet();
        }

        internal int GetResponsesSelected(bool setFocus, bool ensureVisible, bool focusToDef = false)
        {
            // Get what is said to be selected in.List

            int count = 0;

            try
            {
                // Save in case we do not want position to be reset
                int saveX = indexResponseWithFocus;
                // Clearing sets indexResponseWithFocus to -1, so the loop below leaves it on the
                // highest selected index.
                ClearResponsesSelected(false);                                     // Leave lviSelected lists intact                
                QueVarEntry qve = eui.euib.QeShowing;

                if (qve.HasResponseFromList && qve.ResponseList != null)
                {
                    foreach (int index in listViewQuestionResponsesFull.SelectedIndices)
                    {
                        // Hopefully gives us in order
                        if (index >= 0 && index < qve.ResponseList.Count)
                        {
                            // Built in the order SelectedIndices gives; selected 2 and 5 give
                            // rcSelected holding responses 2 and 5, a count of 2 and a focus
                            // candidate of 5.
                            if (rcSelected is null)
                            {
                                rcSelected = new ResponseCollection();
                                lviResponseSelected = listViewQuestionResponsesFull.Items[index];
                                lviResponseSelectedFront = listViewQuestionResponses.Items[index];

                            }
                            rcSelected.Add(qve.ResponseList[index]);
                            //
                            count++;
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
                    // Only with setFocus does the focus move to the highest selected response and
                    // its highlight get repainted.
                    SetResponseFocus(ensureVisible, focusToDef);
                    SetResponseFocusHighlight();
                }
                else
                {
                    // Nothing changes, reset as it was
                    indexResponseWithFocus = saveX;
                }
                // With one selected it becomes the active response; with several the active
                // response stays null from the clear above.
                if (count == 1)
                {
                    eui.euib.ResponseActive = rcSelected[0];        // In these circumstances there can be only one
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            QuestionToolResponseAnalysisSet();

            // The count covers only indices inside ResponseList.
            return count;
        }

        internal bool MoveToResponse(QuestionResponse responseNeeded)
        {
            // Designed for moving around - used by Analysis
            // Returns True if shifted

            try
            {
                int found = eui.euib.QeShowing.ResponseFindIndexOf(responseNeeded);
                // Nothing changes when the response already has the focus; the list's own
                // selection is not touched.
                if (found != indexResponseWithFocus)
                {
                    indexResponseWithFocus = found;
                    eui.euib.ResponseActive = responseNeeded;
                    rcSelected = new ResponseCollection { responseNeeded };
                    // A response not in the list gives -1, the item lookup throws, and the catch
                    // returns false.
                    lviResponseSelected = listViewQuestionResponsesFull.Items[indexResponseWithFocus];
                    lviResponseSelectedFront = listViewQuestionResponses.Items[indexResponseWithFocus];
                    QuestionToolResponseAnalysisSet();
                    return true;
                }
            }
            catch { }

            return false;
        }

        private void SetResponseFocus(bool ensureVisible, bool focusToDef)
        {
            // This is only place to setup focus - with this we can guarentee focus
            // If first time in, this is formAnalysis handover and we focus on Definition to make using screen easier

            try
            {
                if (listViewQuestionResponsesFull.Items.Count > 0)
                {
                    // The focus falls back to the last item when indexResponseWithFocus is out of
                    // range.
                    int focusIndex = listViewQuestionResponsesFull.Items.Count - 1;

                    if (eui.euib.QeShowing.ResponseList != null && indexResponseWithFocus >= 0 && indexResponseWithFocus < eui.euib.QeShowing.ResponseList.Count)
                    {
                        focusIndex = indexResponseWithFocus;
                    }

                    listViewQuestionResponsesFull.Items[focusIndex].Focused = true;
                    if (ensureVisible)
                    {
                        listViewQuestionResponsesFull.EnsureVisible(focusIndex);        // Reestablish focus, if tab changed with no responses
                    }
                    if (focusToDef)
                    {
                        // Also moves keyboard focus into the response text box.
                        textBoxResponseText.Select();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetResponseFocusHighlight()
        {
            // Rectify the sometimes invisible colours from list view - uses InEntryShow to read from List not control

            bool hold = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;
            try
            {
                int count = listViewQuestionResponsesFull.Items.Count;
                // Runs only when the focus index differs from the painted one.
                if (count > 0 && indexResponseWithFocus != indexResponseWithFocusDisplay)
                {
                    ListViewItem lvi = null;
                    // The old painted item is reset to the list's background; when its index is no
                    // longer valid the last item is reset instead.
                    if (indexResponseWithFocusDisplay >= 0 && indexResponseWithFocusDisplay < count)
                    {
                        lvi = listViewQuestionResponsesFull.Items[indexResponseWithFocusDisplay];
                    }
                    else
                    {
                        lvi = listViewQuestionResponsesFull.Items[count - 1];
                    }
                    if (lvi != null)
                    {
                        lvi.BackColor = listViewQuestionResponsesFull.BackColor;
                        foreach (ListViewItem.ListViewSubItem s in lvi.SubItems)
                        {
                            s.BackColor = listViewQuestionResponsesFull.BackColor;
                        }
                    }

                    lvi = null;
                    // Focus 4 with 2 painted: item 2 goes back to normal, item 4 gets the
                    // highlight and 4 is stored; with no focus the last item is highlighted and -1
                    // stored.
                    if (indexResponseWithFocus >= 0 && indexResponseWithFocus < count)
                    {
                        lvi = listViewQuestionResponsesFull.Items[indexResponseWithFocus];
                        indexResponseWithFocusDisplay = indexResponseWithFocus;
                    }
                    else
                    {
                        lvi = listViewQuestionResponsesFull.Items[count - 1];        // You never know
                        indexResponseWithFocusDisplay = -1;
                    }
                    if (lvi != null)
                    {
                        // Per-subitem colours only show with item style turned off.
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

        internal bool ResponseInsert(bool ifBefore)
        {
            // Strictly speaking ShowDialog is available for a question that is VORC|TEXT
            // I.E. pseudo question
            // but there is no real reason why as there is not user cli client code to run diaglog suite
            try
            {
                tabControlQuestion.SelectedIndex = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);

                if (eui.euib.QeShowing.ResponseList is null)       // If not actually made
                {
                    eui.euib.QeShowing.ResponseListMake();
                }
                // Focus 3 before gives 3, after gives 4; no focus gives -1.
                int index = -1;
                if (indexResponseWithFocus >= 0)
                {
                    index = indexResponseWithFocus;
                    if (!ifBefore)
                    {
                        index++;
                    }
                }
                bool useResult = false;
                // Only an index inside the list is inserted at; -1 or one past the end appends, so
                // with five responses and focus 4 after, the new response goes to the end with
                // focus 4 after appending becomes 5.
                if (index >= 0 && index < listViewQuestionResponsesFull.Items.Count)
                {
                    useResult = true;
                }

                EntryUpdateQuestion(EntryParts.Responses, null);
                rcSelected = new ResponseCollection();
                // The new response starts empty and becomes the only selected one.
                QuestionResponse vr = new QuestionResponse();
                if (useResult)
                {
                    eui.euib.QeShowing.ResponseList.Insert(index, vr);
                    indexResponseWithFocus = index;
                }
                else
                {
                    eui.euib.QeShowing.ResponseList.Add(vr);
                    indexResponseWithFocus = eui.euib.QeShowing.ResponseList.Count - 1;
                }
                rcSelected.Add(vr);

                ResponsesTidy();
                EntryUpdateShowQuestion(EntryParts.Responses, true, false);       // In updating changes numbers
                EntryUpdateShowResponse();
                SetResponseFocus(true, true);
                CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private int ResponseFindOne(QuestionResponse vrFind)
        {
            // Returns the index to the response in the cached list
            int index = 0;
            // Returns the position by reference, not by value.
            foreach (Response vr in eui.euib.QeShowing.ResponseList)
            {
                // Casting both sides to object makes this a reference comparison, whatever == the
                // response types define.
                if ((object)vr == (object)vrFind)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        internal void ResponseSelectAll()
        {
            // List must update selected
            bool hold = eui.euib.InEntryShow;
            // The selection loop runs with InEntryShow set and inside BeginUpdate/EndUpdate. The
            // selection is read once afterwards by GetResponsesSelected.
            eui.euib.InEntryShow = true;
            listViewQuestionResponsesFull.BeginUpdate();        // Tell it to shut up
            foreach (ListViewItem lvi in listViewQuestionResponsesFull.Items)
            {
                lvi.Selected = true;
            }
            listViewQuestionResponsesFull.EndUpdate();
            eui.euib.InEntryShow = hold;
            // With every item selected the focus goes to the highest index, the last response.
            GetResponsesSelected(true, false, false);            // Needs configuring
            EntryUpdateShowResponse();
        }

        internal bool ResponsesCopy()
        {
            // Refreshes the selection from the list without moving the focus; nothing selected is
            // an error.
            if (GetResponsesSelected(false, false, false) <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Caution:- Form won't be doing a data update/get, so be sure focus is away from text boxes


            return CompanionTools.ClipboardObjectOut(
                                 new ClipboardResponses(eui.euib.QeShowing.Name, rcSelected)
                                 , General.GetExtraTypes());
        }

        internal void ResponsesDelete()
        {
            if (GetResponsesSelected(false, false, false) <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Caution:- Form won't be doing a data update/get, so be sure focus is away from text boxes
            EntryUpdateQuestion(EntryParts.Responses, null);

            // Will be invalid afterwards
            indexResponseWithFocus = -1;

            // Index through in order - this works since the selected ones are in natural order
            QuestionResponse lastSelected = (QuestionResponse)rcSelected[rcSelected.Count - 1];
            // The focus is set to the position of the last selected response before removal.
            for (int i = eui.euib.QeShowing.ResponseList.Count - 1; i >= 0; i--)
            {
                if ((object)eui.euib.QeShowing.ResponseList[i] == (object)lastSelected)
                {
                    indexResponseWithFocus = i;
                    break;
                }
            }

            // Remove last to first
            // each time we must remove one more to go down index count
            foreach (QuestionResponse vr in rcSelected)
            {
                // Each removal lowers the focus by one; selecting 2 and 3 of six moves the focus
                // from 3 to 1, the response just before the removed run.
                for (int i = eui.euib.QeShowing.ResponseList.Count - 1; i >= 0; i--)
                {
                    if ((object)eui.euib.QeShowing.ResponseList[i] == (object)vr)
                    {
                        eui.euib.QeShowing.ResponseList.RemoveAt(i);
                        indexResponseWithFocus--;
                        break;
                    }
                }
            }
            // Removing only the first response takes the focus to -1, which stays -1 here.
            if (indexResponseWithFocus < 0 || indexResponseWithFocus >= eui.euib.QeShowing.ResponseList.Count)
            {
                indexResponseWithFocus = -1;
            }
            // An emptied list is set to null rather than kept empty.
            if (eui.euib.QeShowing.ResponseList.Count == 0)
            {
                eui.euib.QeShowing.ResponseList = null;
            }
            rcSelected = null;

            ResponsesTidy();
            EntryUpdateShowQuestion(EntryParts.Responses, true, false);
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
        }

        internal void ResponseFirst()
        {
            this.tabControlQuestion.SelectedIndex = this.tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses);

            // Clearing the selection first means the first response ends up the only one selected.
            ClearResponsesSelected();
            if (eui.euib.QeShowing.ResponseList != null && this.listViewQuestionResponsesFull.Items.Count > 0)
            {
                this.listViewQuestionResponsesFull.Items[0].Selected = true;
                this.listViewQuestionResponsesFull.EnsureVisible(0);
            }

            // Sets the focus with scrolling and moves keyboard focus into the response text box.
            _ = GetResponsesSelected(true, true, true);
        }

        internal void ResponsePrevious()
        {
            this.tabControlQuestion.SelectedIndex = this.tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses);

            if (eui.euib.QeShowing.ResponseList != null && this.listViewQuestionResponsesFull.Items.Count > 0)
            {
                int toShow = 0;
                // One before the first selected response, floored at 0; with no selection the
                // first response is chosen.
                if (this.listViewQuestionResponsesFull.SelectedIndices.Count > 0)
                {
                    toShow = this.listViewQuestionResponsesFull.SelectedIndices[0] - 1;
                    if (toShow < 0) toShow = 0;
                }

                ClearResponsesSelected();
                this.listViewQuestionResponsesFull.Items[toShow].Selected = true;
                this.listViewQuestionResponsesFull.EnsureVisible(toShow);
            }

            _ = GetResponsesSelected(true, true, true);
        }

        internal void ResponseMoveUp()
        {
            if (GetResponsesSelected(false, false, false) <= 0)
            {
                _ = MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            EntryUpdateQuestion(EntryParts.ResponsesOnly, null);

            bool entryChanged = false;
            try
            {
                // Skips the run of selected responses already at the top, which cannot move: with
                // the first two selected, the scan starts at 3, since index 2 is the unselected
                // one that stopped the run.
                int firstStart = 1;
                for (int i = 0; i < this.listViewQuestionResponsesFull.Items.Count; i++)
                {
                    if (!this.listViewQuestionResponsesFull.Items[i].Selected) break;
                    firstStart = i + 2;
                }

                // The list items keep their selected flags while ResponseList changes, so a
                // selected block moves up as one: a,b,c,d,e with c and d selected becomes
                // a,c,d,b,e.
                for (int i = firstStart; i < this.listViewQuestionResponsesFull.Items.Count; i++)
                {
                    if (this.listViewQuestionResponsesFull.Items[i].Selected)
                    {
                        Response r = eui.euib.QeShowing.ResponseList[i];
                        eui.euib.QeShowing.ResponseList.RemoveAt(i);
                        eui.euib.QeShowing.ResponseList.Insert(i - 1, r);
                        entryChanged = true;
                    }
                }
            }
            catch (Exception eT)
            {
                _ = MessageBox.Show(eT.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Nothing moved when every selected response was already at the top, which beeps
            // instead.
            if (entryChanged)
            {
                ResponsesTidy();
                // ShowResponses reselects rcSelected by reference, so the selection follows the
                // moved responses.
                EntryUpdateShowQuestion(EntryParts.ResponsesOnly, true);
                CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
            }
            else
                System.Media.SystemSounds.Beep.Play();
        }

        internal void ResponseMoveDown()
        {
            if (GetResponsesSelected(false, false, false) <= 0)
            {
                _ = MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            EntryUpdateQuestion(EntryParts.ResponsesOnly, null);

            bool entryChanged = false;
            try
            {
                // Mirrors ResponseMoveUp from the end: with five responses and only the last
                // selected, the scan starts at 2.
                int firstStart = this.listViewQuestionResponsesFull.Items.Count - 2;
                for (int i = this.listViewQuestionResponsesFull.Items.Count - 1; i >= 0; i--)
                {
                    if (!this.listViewQuestionResponsesFull.Items[i].Selected) break;
                    firstStart = i - 2;
                }

                // Walking down from the end moves a selected block down by one as a whole.
                for (int i = firstStart; i >= 0; i--)
                {
                    if (this.listViewQuestionResponsesFull.Items[i].Selected)
                    {
                        Response r = eui.euib.QeShowing.ResponseList[i];
                        eui.euib.QeShowing.ResponseList.RemoveAt(i);
                        eui.euib.QeShowing.ResponseList.Insert(i + 1, r);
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
                ResponsesTidy();
                EntryUpdateShowQuestion(EntryParts.ResponsesOnly, true);
                CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
            }
            else
                System.Media.SystemSounds.Beep.Play();
        }

        internal bool AddFilterApplication(FiltersAppliedImages fai)
        {
            try
            {
                // only show question or not_question
                FormEntryChoose.EntryChooseTypes ect = FormEntryChoose.EntryChooseTypes.FiltersOnly;
                // The chooser is limited to filters; a cancelled dialog returns false with nothing
                // changed.
                FormEntryChoose fec = new FormEntryChoose(mainClass, pdMain, ect, eui.euib.QeShowing.Name, eui.euib.QeShowing.Name);
                if (fec.ShowDialog() != System.Windows.Forms.DialogResult.OK)//cancelled
                    return false;

                AddFilterStart();

                // The first selected entry's name is the one added.
                string name = fec.listViewEntryChoose.SelectedItems[0].Text;

                BaseFilter baseC = null;
                if (fai == FiltersAppliedImages.Question)
                    baseC = new BaseFilter(FilterTypes.Question, name);
                else if (fai == FiltersAppliedImages.NotQuestion)
                    baseC = new BaseFilter(FilterTypes.NotQuestion, name);

                eui.euib.QeShowing.FiltersApplied.AddBase(baseC);

                AddFilterEnd();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ensures the question has a filter block before a base is added to it.
        /// </summary>
        private void AddFilterStart()
        {
            EntryUpdateQuestion(EntryParts.FiltersApplied, null);
            if (eui.euib.QeShowing.FiltersApplied == null)
                eui.euib.QeShowing.FiltersApplied = new FiltersAppliedBlock();
        }

        private void AddFilterEnd()
        {
            // BasesTidy runs on the block before the question is refreshed and reported changed.
            pdMain.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);
            EntryUpdateShowQuestion(EntryParts.FiltersApplied, true, false);
            // updates the FiltersAppliedBlock through this event
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
        }

        internal void FilterApplicationSelectAll()
        {
            foreach (var v in listViewFiltersApplied.Items)
                ((ListViewItem)v).Selected = true;
        }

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
                return CompanionTools.ClipboardObjectOut(eui.euib.QeShowing.FiltersApplied, General.GetExtraTypes());

            BaseFilterCollection bfc = new BaseFilterCollection();

            // add only those selected
            foreach (int i in listViewFiltersApplied.SelectedIndices)
            {
                BaseFilter bf = eui.euib.QeShowing.FiltersApplied.BaseList[i].Clone();
                bfc.Add(bf);
            }
            return CompanionTools.ClipboardObjectOut(bfc, General.GetExtraTypes());
        }

        internal void FilterApplicationDelete()
        {
            if (listViewFiltersApplied.SelectedItems.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User,
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            
            EntryUpdateQuestion(EntryParts.FiltersApplied, null);

            int offset = 0;
            // SelectedIndices come in ascending order, so each removal shifts later ones down by
            // one; selected 1 and 3 remove index 1, then index 2, which held the original 3.
            foreach (int i in listViewFiltersApplied.SelectedIndices)
            {
                eui.euib.QeShowing.FiltersApplied.BaseList.RemoveAt(i-offset);
                offset++;
            }

            pdMain.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);
            // A block left without bases is set to null.
            if (eui.euib.QeShowing.FiltersApplied.BaseList.Count == 0)
                eui.euib.QeShowing.FiltersApplied = null;

            EntryUpdateShowQuestion(EntryParts.FiltersApplied, true, false);
            // updates the FiltersAppliedBlock through this event
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
        }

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
                            BaseFilter bf = fabDest.BaseList[i];
                            if (bf.FilterType == FilterTypes.Filter || bf.FilterType == FilterTypes.NotFilter)
                                fabDest.BaseList.RemoveAt(i);
                        }

                    // do we already have some?
                    EntryUpdateQuestion(EntryParts.FiltersApplied, null);

                    // if so, should we replace or add to what we have
                    bool add = false;
                    // With filters already present the user chooses: Yes replaces them, any other
                    // answer appends the pasted bases.
                    if (eui.euib.QeShowing.HasFiltersApplied)
                        if (MessageBox.Show(AllTexts.QUE_Paste_Replace, AllTexts.INF_Banner_Question,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            add = true;

                    // add to existing ones present
                    if (add)
                    {
                        foreach (BaseFilter bf in fabDest.BaseList)
                            if (bf.FilterType != FilterTypes.Filter && bf.FilterType != FilterTypes.NotFilter)
                                eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                    }
                    // replace
                    else
                        eui.euib.QeShowing.FiltersApplied = fabDest.Clone();

                    pdMain.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);
                    EntryUpdateShowQuestion(EntryParts.FiltersApplied, true, false);
                    // updates the FiltersAppliedBlock through this event
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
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

                    EntryUpdateQuestion(EntryParts.FiltersApplied, null);

                    // A pasted collection is always appended, making a block first when the
                    // question has none.
                    if (eui.euib.QeShowing.FiltersApplied == null)
                        eui.euib.QeShowing.FiltersApplied = new FiltersAppliedBlock();

                    // add to existing ones present
                    foreach (BaseFilter bf in bfc)
                        // not filters here only questions
                        if (bf.FilterType != FilterTypes.Filter && bf.FilterType != FilterTypes.NotFilter)
                            eui.euib.QeShowing.FiltersApplied.AddBase(bf);

                    pdMain.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);
                    EntryUpdateShowQuestion(EntryParts.FiltersApplied, true, false);
                    // updates the FiltersAppliedBlock through this event
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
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

        internal void FilterApplicationDeleteAll()
        {
            // With no filters there is nothing to delete, which is reported as nothing selected.
            if (eui.euib.QeShowing.FiltersApplied == null)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            EntryUpdateQuestion(EntryParts.FiltersApplied, null);
            eui.euib.QeShowing.FiltersApplied = null;
            EntryUpdateShowQuestion(EntryParts.FiltersApplied, true, false);
            // updates the FiltersAppliedBlock through this event
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
        }
        #endregion
    }
}
