/*
 * Turns a set of same-typed entries into two new derived variables and inserts both into the
 * project: a `VGRIDE_` variable with one response per source entry, and a `VGRIDT_` variable
 * carrying the shared answer list or value. MakeGridVariables first collects the entries, either
 * from the name stem of a single selected entry or from the whole multiple selection. It checks
 * their type, response count and data width, picks an unused name, and strips the text common to
 * all entries. It then builds and inserts both variables, resets the selection and marks the
 * project changed. Two guard methods refuse question entries in reflect projects, and a nested
 * comparer orders ListView rows by name, by number or by text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Linq;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class Companion : Form
    {
        /// <summary>
        /// wherePlaceBase1 is a base-1 insertion point; zero or less means the call comes from CL,
        /// so the selection is rebuilt first, and any negative value also makes both new entries be
        /// appended at the end rather than inserted.
        /// </summary>
        internal void MakeGridVariables(int wherePlaceBase1)
        {
            // called by CL
            if (HasNoEntries())
                return;
            // The inner if has no braces, so the method only returns when SetSelectedList finds
            // nothing; otherwise it carries on with the rebuilt selection.
            if (wherePlaceBase1 <= 0) // Assume from CL
                if (SetSelectedList(true) <= 0)
                    return;
            // Is any font changed to a grid name?  If so adapt...
            string gridName = null;
            // dataWidth ends as the largest DataWidth among the grid entries, and
            // numberOfResponses as the first entry's response count; both stay zero when no entry
            // supplies them.
            int dataWidth = 0;
            int textStart = 0;
            int textEnd = 0;
            int numberOfResponses = 0;
            EntryCollection entriesGrid;
            List<string> texts;

            // With one entry selected, the grid rows are found from that entry's name stem rather
            // than from the selection.
            if (pdMain.Pdp.EntryListInfoSelected.Count == 1)
            {
                // We assume grid items follow the specified name...
                string lookFor = pdMain.Pdp.EntryListInfoSelected[0].EntryGet.Name;
                // Example: "Q5_3" gives separator index 2 and stem "Q5"; a name with no separator
                // (-1) or one starting with a separator (index 0) has no usable stem and stops
                // here.
                int lastSeparator = lookFor.LastIndexOfAny(new char[] { '%', '_', '.' });
                if (lastSeparator < 1 || lastSeparator == lookFor.Length) // Letter in string not valid
                {
                    MessageBox.Show(AllTexts.ERR_Grid_Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return; // Stop
                }
                string lookingFor = lookFor.Substring(0, lastSeparator);
                // The out parameters supply both the grid entries and their texts, which are used
                // below exactly as the multiple-selection path fills them.
                CreateSTP.GetGridRowEntries(pdMain.Pdp, lookingFor, out entriesGrid, out texts);
                // Use given grid name in Q.VGRIDE_ variable... 
                gridName = "VGRIDE_" + lookingFor;
                // A taken name is reported and cleared so the numbered fallback further down picks
                // a free one.
                if (pdMain.Pdp.EntryFindEntryBase1(gridName) > 0)
                {
                    MessageBox.Show(AllTexts.ERR_Name_Duplicate + Environment.NewLine + gridName, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    gridName = null;
                }
            }
            else
            {
                // Or the grid items could be anywhere, so get the selected items...
                entriesGrid = new EntryCollection();
                texts = new List<string>();
                AnswerType prevType = AnswerType.None;
                // Every selected entry must have a list, value or text answer; one that has none
                // stops the whole operation.
                foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
                {
                    Entry ee = eli.EntryGet;
                    if (!ee.HasResponseFromList && !ee.HasResponseAsValue && !ee.HasResponseAsText)
                    {
                        MessageBox.Show(AllTexts.ERR_Grid_Type + Environment.NewLine
                            + ee.Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return; // Grid only for single choice valid (text or value not valid)
                    }
                    // Point to the grid name...
                    if (entriesGrid.Count == 0) // First one selected is first row item...
                    {
                        prevType = ee.AnswerType;
                        gridName = "VGRIDE_" + ee.Name;
                        if (pdMain.Pdp.EntryFindEntryBase1(gridName) > 0) // Name already exists... abandon...
                            gridName = null;
                        if (ee.HasResponseFromList)
                            numberOfResponses = ee.NumberOfResponses();
                        QueVarEntry qVar = ee as QueVarEntry;
                        if (qVar != null)
                        {
                            dataWidth = qVar.DataWidth;
                        }
                    }
                    // A type mismatch always stops the method; the message is skipped only when a
                    // list-answered entry follows a single or multiple choice entry, e.g. mixing
                    // single choice and MR choice returns silently.
                    if (ee.AnswerType != prevType) // each entry must be of same type...
                    {
                        if (!(ee.HasResponseFromList && (prevType == AnswerType.MR_Choice || prevType == AnswerType.Single_Choice)))
                        {
                            MessageBox.Show(AllTexts.ERR_Grid_Type + Environment.NewLine
                                + ee.Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return;
                    }
                    // Check number of responses is the same for any given entry
                    if (ee.HasResponseFromList)
                        if (ee.NumberOfResponses() != numberOfResponses)
                        {
                            MessageBox.Show(AllTexts.ERR_Grid_Responses + Environment.NewLine
                                + ee.Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                    QueVarEntry qve = ee as QueVarEntry;
                    if (qve != null)
                        if (qve.DataWidth > dataWidth)
                        {
                            dataWidth = qve.DataWidth;
                        }

                    entriesGrid.Add(ee);
                    texts.Add(ee.TextWithoutName);
                }
            }
            // Tries VGRIDE_1, VGRIDE_2 and so on up to 9999, taking the first name not already in
            // the project.
            if (string.IsNullOrWhiteSpace(gridName))
            {
                // If here, we are using text from CL, or from multiple selection...
                // Find a suitable name....
                for (int namei = 1; namei < 10000; namei++)
                {
                    string possibleName = "VGRIDE_" + namei.ToString();
                    if (pdMain.Pdp.EntryFindEntryBase1(possibleName) <= 0)
                    {
                        gridName = possibleName;
                        break;
                    }
                }
            }
            // The QV entry needs to have the column number...
            // But is an axis possible?  Necessarily same number of rows?

            ParseGeneral.ScanTexts(texts, out string beginTexts, out string endTexts);
            // These lengths are cut from every text: "Rate: price (x)" (15 chars) with begin
            // length 6 and end length 4 gives Substring(6, 5) = "price".
            textStart = beginTexts.Length;
            textEnd = endTexts.Length;

            // Identifiers are offered only for 26 or fewer columns, and the user can still decline
            // them.
            bool colLetters = entriesGrid.Count <= 26;
            if (colLetters)
            {
                DialogResult dr = MessageBox.Show(AllTexts.QUE_Identifiers_Wanted, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                if (dr != DialogResult.Yes)
                    colLetters = false;
            }

            // Each response of this variable stands for one grid entry, in selection or row order.
            VariableEntry letterEntry = new VariableEntry()
            {
                Name = gridName,
                Text = "..."
            };
            letterEntry.ResponseList = new ResponseCollection();
            for (int ei = 0; ei < entriesGrid.Count; ei++)
            {
                Entry ee = entriesGrid[ei];
                string responseText = texts[ei].Substring(textStart, texts[ei].Length - textStart - textEnd).Trim();
                // An empty remainder becomes a single space so the response text is never blank.
                if (responseText == "")
                    responseText = " "; // not a blank text!
                // Only the first response receives the "...\" prefix.
                if (ei == 0)
                    responseText = "...\\" + responseText;
                // The lower-cased column name for position ei + 1 is appended on a new line in
                // brackets.
                if (colLetters)
                {
                    responseText = responseText + Environment.NewLine +"("
                        + ExcelCellNames.GetExcelColumnName(ei + 1).ToLower() + ")";
                }

                VariableResponse vr = new VariableResponse
                {
                    Text = responseText
                };
                DefTestEntry dte;
                // Value-answered entries are tested by value, all others by response; the
                // collection is marked as custom code before its syntax is replaced.
                if (ee.HasResponseAsValue)
                    dte = new DefTestEntry(ee.Name, true, DefTestTypes.Value);
                else
                    dte = new DefTestEntry(ee.Name, true, DefTestTypes.Response);
                vr.dtc = new DefTestCollection(dte)
                {
                    DefinitionStatus = DefStatus.IsCustomCode
                };
                vr.dtc.ReplaceSyntax();
                letterEntry.ResponseList.Add(vr);
            }
            // Numbers are allocated once, after all responses are in the list.
            letterEntry.AllocateResponseNumbers();

            // Substring(7) drops the seven characters of "VGRIDE_", so VGRIDE_Q5 becomes
            // VGRIDT_Q5; the text joins the shared start and end around "...".
            VariableEntry labelEntry = new VariableEntry()
            {
                Name = "VGRIDT_" + gridName.Substring(7), // 'VGRIDE_AAA' to 'VGRIDT_AAA'
                Text = beginTexts + " ... " + endTexts,
                AnswerType = entriesGrid[0].AnswerType
            }; 
            // The label variable copies its content from the first grid entry only: for list
            // answers each response is cloned with an LState test, and for value answers an
            // arithmetic constant is used instead.
            QueVarEntry quea = entriesGrid[0] as QueVarEntry;
            if (quea != null)
            {
                if (quea.HasResponseFromList)
                {
                    labelEntry.ResponseList = new ResponseCollection();
                    foreach (Response rese in quea.ResponseList)
                    {
                        VariableResponse vr = rese.CloneAsVariableResponse();
                        DefTest dt = new DefTest(DefTestTypes.LState);
                        vr.dtc = new DefTestCollection(dt);
                        vr.dtc.ReplaceSyntax();
                        labelEntry.ResponseList.Add(vr);
                    }
                    labelEntry.AllocateResponseNumbers();
                }
                else if (quea.HasResponseAsValue)
                {
                    DefArithValueConstant dac = new DefArithValueConstant(new MRdouble(GeneralTypes.MRdouble));
                    labelEntry.dac = new DefArithCollection(dac);
                    labelEntry.dac.ReplaceSyntax();
                }
            }

            // The width is set only when the cast succeeds; otherwise dataWidth is discarded.
            QueVarEntry aqve = labelEntry as QueVarEntry;
            if (aqve != null)
                aqve.DataWidth = dataWidth;

            // Insert the two new entries...
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
            int whereLetterBase1, whereLabelBase1; // Two entries created
            // WhereToPutQuestionBase1 adjusts the requested position, and a result outside
            // 0..Count makes the entry be appended; AddEntry's result plus one gives the base-1
            // position.
            if (wherePlaceBase1 >= 0)
            {
                whereLetterBase1 = wherePlaceBase1;
                whereLetterBase1 = pdMain.Pdp.Entries.WhereToPutQuestionBase1(whereLetterBase1);
                if (whereLetterBase1 < 0 || whereLetterBase1 > pdMain.Pdp.Entries.Count)
                    whereLetterBase1 = pdMain.Pdp.AddEntry(letterEntry, true) + 1;
                else
                    pdMain.Pdp.InsertEntry(whereLetterBase1 - 1, letterEntry);
            }
            else
            {
                whereLetterBase1 = pdMain.Pdp.AddEntry(letterEntry, true) + 1;
            }
            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(whereLetterBase1, letterEntry);
            SetHighlightedInEntryList(whereLetterBase1, true, true);

            // The label position is computed again from the original wherePlaceBase1, after the
            // letter entry has already been inserted or appended.
            if (wherePlaceBase1 >= 0)
            {
                whereLabelBase1 = wherePlaceBase1;
                whereLabelBase1 = pdMain.Pdp.Entries.WhereToPutQuestionBase1(whereLabelBase1);
                if (whereLabelBase1 < 0 || whereLabelBase1 > pdMain.Pdp.Entries.Count)
                    whereLabelBase1 = pdMain.Pdp.AddEntry(labelEntry, true) + 1;
                else
                    pdMain.Pdp.InsertEntry(whereLabelBase1 - 1, labelEntry);
            }
            else
            {
                whereLabelBase1 = pdMain.Pdp.AddEntry(labelEntry, true) + 1;
            }

            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(whereLabelBase1, labelEntry);
            SetHighlightedInEntryList(whereLabelBase1, true, true);

            // After both inserts, the selection change is published and the project is flagged as
            // changed before the selection is cleared and the entry view is refreshed.
            SelectedHasChanged(false);
            CompanionTools.ProjectHasBeenChanged(pdMain, this);
            pdMain.Pdp.EntryListInfoSelected.Clear();
            EntryUpdate(false, false);
        }

        /// <summary>
        /// In reflect projects, returns false with a message at the first selected entry of
        /// question type; outside reflect projects it always returns true.
        /// </summary>
        private bool AllowSelectedEntriesReflect()
        { // Reflect projects allowed only for answer lists...
            if (pdMain.Pdp.ProjectIsReflect)
                for (int i = pdMain.Pdp.EntryListInfoSelected.Count - 1; i >= 0; i--)
                {
                    if (pdMain.Pdp.EntryListInfoSelected[i].EntryGet.EntryType == EntryTypes.Questions)
                    {
                        MessageBox.Show(AllTexts.ERR_Reflect_NotQuestions, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
            return true;
        }

        /// <summary>
        /// Same rule as for the selection, applied to every entry of the clipboard project.
        /// </summary>
        private bool AllowClipEntriesReflect(ProjectDetailsPortable PdpClip)
        {
            if (pdMain.Pdp.ProjectIsReflect)
                foreach (Entry ee in PdpClip.Entries)
                {
                    if (ee.EntryType == EntryTypes.Questions)
                    {
                        MessageBox.Show(AllTexts.ERR_Reflect_NotQuestions, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
            return true;
        }

        /// <summary>
        /// A ListView comparer whose column and numeric mode are set through the two properties
        /// before sorting.
        /// </summary>
        private class ListViewEntries_ItemSorter : System.Collections.IComparer
        {
            private int lvSortColumn;
            internal int ListViewSortColumn
            {
                set
                {
                    lvSortColumn = value;
                }
                get
                {
                    return lvSortColumn;
                }
            }
            private bool lvIsNumeric;
            /// <summary>
            /// Write-only; the numeric mode can be set but is read only inside Compare.
            /// </summary>
            internal bool ListViewIsNumeric
            {
                set
                {
                    lvIsNumeric = value;
                }
            }

            // Implement the IComparer interface.
            public int Compare(object objectA, object objectB)
            {
                ListViewItem itemA = (ListViewItem)objectA;
                ListViewItem itemB = (ListViewItem)objectB;
                // Rows without a Tag sort after tagged rows, and two untagged rows are equal.
                if (itemA.Tag == null && itemB.Tag == null)
                    return 0;
                if (itemA.Tag == null) return 1;
                if (itemB.Tag == null) return -1;

                // Sort entries that by the name...
                if (lvSortColumn == 0)
                {
                    // Column 0 compares item names with StringMixed.DoCompare instead of plain
                    // string order.
                    return StringMixed.DoCompare(itemA.Text, itemB.Text);
                }

                // Use the ListViewItem.ListViewSubItem[].Text.
                string textA, textB;
                // Column 1 always sorts numerically. An empty cell becomes Int32.MaxValue and the
                // not-applicable text becomes MaxValue minus 1, so "3", "n/a" and "" sort as 3,
                // then n/a, then empty. Any other non-numeric text makes Convert.ToInt32 throw a
                // FormatException.
                if (lvSortColumn == 1 || lvIsNumeric) // CcNumber or NoOfResponses
                {
                    string notApplicable = AllTexts.INF_List_NotApplicable;
                    textA = itemA.SubItems[lvSortColumn].Text;
                    textB = itemB.SubItems[lvSortColumn].Text;
                    int numberA = Int32.MaxValue;
                    int numberB = Int32.MaxValue;
                    if (textA != null && textA != "")
                    {
                        if (textA == notApplicable) numberA--;
                        else numberA = Convert.ToInt32(textA);
                    }
                    if (textB != null && textB != "")
                    {
                        if (textB == notApplicable) numberB--;
                        else numberB = Convert.ToInt32(textB);
                    }
                    return numberA.CompareTo(numberB);
                }

                textA = itemA.SubItems[lvSortColumn].Text;
                textB = itemB.SubItems[lvSortColumn].Text;
                // Empty cells sort after filled ones, and two empty cells are equal; the rest uses
                // the culture-sensitive string.Compare.
                if (textA == null || textA == "") // A is empty but maybe B not...
                {
                    if (textB == null || textB == "") return 0; // Both empty...
                }
                if (textA == null || textA == "") return 1; // Only A empty...
                if (textB == null || textB == "") return -1; // Only B empty...
                
                return string.Compare(
                    itemA.SubItems[lvSortColumn].Text,
                    itemB.SubItems[lvSortColumn].Text);
            }
        }

        /// <summary>
        /// Explicit values keep each member's number fixed even if the members are reordered.
        /// </summary>
        public enum QifUsage
        {
            ForInput = 0,
            ForCati = 1,
        }

        /// <summary>
        /// Each option has a fixed explicit value, so stored or passed numbers keep their meaning
        /// if members are reordered.
        /// </summary>
        public enum StartCompanionOptions
        {
            OpenProject = 0,
            OpenTables = 1,
            Export = 2,
            DataFile = 3,
            CLWindow = 4,
        }

// End of Companion class
    }
}
