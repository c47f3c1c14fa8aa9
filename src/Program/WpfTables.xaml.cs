using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Runtime.CompilerServices;

using System.Media;


using System.Windows.Interop;

using System.Runtime.InteropServices;
using DocumentFormat.OpenXml.Spreadsheet;

using VeldaTro.Britenix.Portable.Library;
using Comp=VeldaTro.Britenix.Portable.Library.CheckTablesClass;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Authors WPF windows showing tables and main window where most of the linking instructions 
    /// for tables are entered. This is does nothing without tdc, which is the tables classic data
    /// for tables already. A new one is constructed on first entry.
    /// The same window is used to show new overlay tables, ie., those that build overlay sets of responses
    /// for something like "more often than once a day".
    /// The same window is also used to enter notes: syntax, header or footer.
    /// Unlike off line tables, there is no way specified how to order the tables, although alphabetically might
    /// be considered a reasonable default.

    /// </summary>
    public partial class WpfTablesWindow : Window
    {
        /// <summary>
        /// when trans[osting is checked, carry out the instruction for the selected tables where possible
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBoxTranspose_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            // The defaults are copied, then overlaid with the global format list, so the
            // table-level overrides below are measured against what a table would get with no
            // settings of its own.
            FormatInfo[] fiCurr = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
            if (tdc.Tdg.FsListGlobal != null) HandleFormats.FormatArrayUpdateFromList(fiCurr, tdc.Tdg.FsListGlobal);
            bool colTrans = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.ColumnTranspose);
            bool rowTrans = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.RowTranspose);
            bool percentTotals = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.PercentTotals);
            bool rowPercentOverCat = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.PercentRowOverCategory);

            // start off with no change, then set it if anything actually changed:

            bool anyChange = false;
            
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsNewGrid)
                {
                    // The table's effective values are read before anything is written. Each is
                    // the global default overridden by the table's own format list, and the four
                    // swaps below depend on these being the values from before the change.
                    bool colTransTable = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.ColumnTranspose,tc.FsList);
                    bool rowTransTable = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.RowTranspose, tc.FsList);
                    bool percentTotalsTable = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.PercentTotals, tc.FsList);
                    bool rowPercentOverCatTable = HandleFormats.GetFormatValueBoolean(fiCurr, FormatID.PercentRowOverCategory, tc.FsList);
                

                    // A table is transposed only if it has row responses. Tables already in the
                    // requested state skip the format swap through the continue, so clicking twice
                    // never swaps the formats back.
                    if (tc.Transpose && CheckBoxTranspose.IsChecked == false)
                    {
                        tc.Transpose = false;
                        anyChange = true;
                    } else if (!tc.Transpose && CheckBoxTranspose.IsChecked == true && tc.IsRowResponses)
                    {
                        tc.Transpose = true;
                        anyChange = true;
                    }else continue;

                    // On a transposed table the column and row settings swap places: the table's
                    // own row-transpose value becomes its column-transpose value, and the override
                    // is removed when that swapped value already equals the global column default.
                    // For example, with the global column default false and the table's row value
                    // true, the table keeps its own column-transpose entry set to true.
                    if (colTrans == rowTransTable) HandleFormats.RemoveFormatValue(FormatID.ColumnTranspose, tc.FsList);
                    else
                    {
                        // The format list is created only when a value actually has to be stored.
                        // Removal needs no list, so tables with no overrides stay without one.
                        tc.CreateFormatListForTable();
                        HandleFormats.AddFormatValueBoolean(FormatID.ColumnTranspose, rowTransTable, tc.FsList);
                    }

                    // The same swap from the other side: the table's column-transpose value
                    // becomes its row-transpose value, stored only when it differs from the global
                    // row default.
                    if (rowTrans == colTransTable) HandleFormats.RemoveFormatValue(FormatID.RowTranspose, tc.FsList);
                    else
                    {
                        tc.CreateFormatListForTable();
                        HandleFormats.AddFormatValueBoolean(FormatID.RowTranspose, colTransTable, tc.FsList);
                    }

                    // Percent totals and row percent over category also trade places under
                    // transposition. The old table value of one is written into the other, and the
                    // entry is dropped when it matches the global default.
                    if (rowPercentOverCat == percentTotalsTable) HandleFormats.RemoveFormatValue(FormatID.PercentRowOverCategory, tc.FsList);
                    else
                    {
                        tc.CreateFormatListForTable();
                        HandleFormats.AddFormatValueBoolean(FormatID.PercentRowOverCategory, percentTotalsTable, tc.FsList);
                    }

                    // This completes the percent swap. Both percent values were read before any
                    // writes, so the order of these four blocks does not change the result.
                    if (percentTotals == rowPercentOverCatTable) HandleFormats.RemoveFormatValue(FormatID.PercentTotals, tc.FsList);
                    else
                    {
                        tc.CreateFormatListForTable();
                        HandleFormats.AddFormatValueBoolean(FormatID.PercentTotals, rowPercentOverCatTable, tc.FsList);
                    }
                }
            }

            if (anyChange) ShowTableDetails();
            RefreshTablesList(anyChange);
        }

        /// <summary>
        /// given use of sheet name, correct format when proposed sheet found in given string and flash if changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SheetName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            string newSheet;

            int newPos=SheetName.CaretIndex;

            // CorrectSheetName may change the text and caret position. The beep tells the user the
            // text was altered.
            if (ClassSheetName.CorrectSheetName(SheetName.Text, out newSheet, ref newPos))
            {   // found problem and corrected ...
                // Setting Text raises this handler again, and the flag makes that nested call
                // return at once. The corrected text is still applied to the tables below, because
                // this call carries on.
                drawingTables = true; // prevent change recursion
                SheetName.Text = newSheet;
                SheetName.CaretIndex = newPos;
                drawingTables = false;
                SystemSounds.Beep.Play();
            }

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                // Only sheet tables carry a sheet name. Other selected tables ignore the text.
                if (tc.Tct == TableClassicType.Sheet && String.Compare(SheetName.Text, tc.StrSheet) != 0)
                {
                    anyChanged = true;
                    tc.StrSheet = SheetName.Text;
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// update the header text for a special table if that is what se of tables is being asked to do
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HeaderText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                // Header text is stored only on header tables, in the same field that footnote
                // tables use for their footer text.
                if (tc.Tct == TableClassicType.HeaderInfo && String.Compare(HeaderText.Text, tc.StrSpecial) != 0)
                {
                    anyChanged = true;
                    tc.StrSpecial = HeaderText.Text;
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// update the hooter text for a special table if that is what se of tables is being asked to do
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FooterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.Tct == TableClassicType.Footnote && String.Compare(FooterText.Text, tc.StrSpecial) != 0)
                {
                    anyChanged = true;
                    tc.StrSpecial = FooterText.Text;
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// update the hooter text for a syntax table if that is what se of tables is being asked to do
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SyntaxText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                // The comparison is case sensitive, so a change in case alone still counts as a
                // change.
                if (tc.IsSyntax && String.Compare(SyntaxText.Text, tc.StrSyntax) != 0)
                {
                    anyChanged = true;
                    tc.StrSyntax = SyntaxText.Text;
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// use the table names only if valid and if any of the tables are standard tables, that is not
        /// overlay, syntax or special
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Name checking runs before the drawing guard, so duplicate or missing names are
            // reported even while the list is being redrawn. Any status other than OK stops the
            // rename.
            TablePartStatus tpsNameChecked = CheckNameOK(); // checks duplication or missing

            if (drawingTables || !AreTablesSelected() || tpsNameChecked!=TablePartStatus.OK) return;

            bool anyChanged = false;
            int overlayCount = -1;
            string strOld="";
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                // The old name is taken before the rename, because the overlays that follow are
                // matched on the name they had before the change.
                strOld = tc.StrName; // since may change for overlays
                tc.StrName = TableName.Text;
                // With several tables selected, only the last one's position is kept, so only the
                // overlays following that table are renamed.
                overlayCount = tdc.TcList.IndexOf(tc);
                anyChanged = true;
            }
            if (overlayCount >= 0)
            {
                // Overlay tables follow their parent directly in TcList and carry the same name.
                // The walk stops at the first entry that is not an overlay, or whose name differs
                // ignoring case, so only that run is renamed.
                for (int i = overlayCount + 1; i < tdc.TcList.Count;i++)
                {
                    if (!tdc.TcList[i].IsOverlay) break;
                    if (String.Compare(tdc.TcList[i].StrName, strOld, true) != 0) break;
                    tdc.TcList[i].StrName = TableName.Text;
                }
            }
            if (anyChanged)
            {
                // Overlay numbering is rebuilt after any rename, and its result becomes the last
                // table number used.
                lastTableNumberUsed = tdc.TablesSetOverlays();
                RefreshTablesList(anyChanged);
            }
        }

        /// <summary>
        /// if overlay a check is made for the formats here, which also implies all the formats should also
        /// be tables by syntax: display this any others clash, then an error
        /// otherwise remane this check as an overlay and reset the formats here to be their correct
        /// syntax
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Overlay_Checked(object sender, RoutedEventArgs e)
        {
            // Only a tick acts here, and only when formats are present. Unticking is handled by
            // Overlay_Click.
            if (Overlay.IsChecked != true  || !AreTablesSelected()) return;

            string strFormats = Formats.Text;
            if (!String.IsNullOrWhiteSpace(strFormats))
            {
                bool anyChanged = false;
                var LogStarter=new EntryLog();
                foreach (TableClassic tc in TablesListView.SelectedItems)
                {
                    if (!tc.IsSyntaxOrSpecial)
                    {
                        // A new list is parsed for each table, so the selected tables never share
                        // one FormatSettingList.
                        FormatSettingList fsListNew = new FormatSettingList(strFormats);
                        // A table takes the new overlay formats only when the check returns false.
                        // The list is then stored back as text, so its syntax matches what was
                        // parsed.
                        if (!Comp.CheckFormats(new EntryLog(AllTexts.INF_Log_TableFormats),
                                                Pdp,  tc.StrName, TableWhereFormat.AfterOverlay, 0, fsListNew)
                            )
                        {
                            tc.FsList = fsListNew;
                            fsListNew.FormatStatus = DefStatus.Overlay;
                            tc.FsList.StrFormatSyntax = tc.FsList.ToString(); // back to text
                            anyChanged=true;
                        }
                    }
                }
                RefreshTablesList(anyChanged);
            }
        }

        /// <summary>
        /// if level changed, update the level selected given that there is a hidden top level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (drawingTables || tul == TableUseLevel.No) return;

            int newLevelSelected = ComboLevel.SelectedIndex;
            // The last selected level is recorded even when no tables are selected, so later
            // tables can take it.
            lastSelectedLevel = newLevelSelected;
            // When levels are in use, combo index 0 stands for level 1, because the hidden top
            // level 0 means no level. For example, index 2 is stored as level 3.
            if (tul==TableUseLevel.Yes) lastSelectedLevel++; // top level of 0 implies no level

            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial)
                {
                    // Arithmetic tables keep their own level and are skipped.
                    if (!tc.IsArithmetic)
                    {
                        if (tc.TrailerLevel != lastSelectedLevel)
                        {
                            anyChanged = true;
                            tc.TrailerLevel = lastSelectedLevel;
                        }
                    }
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// use the arithmetic syntax window to gain the arithmetic statment to be used
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonArithmetic_Click(object sender, RoutedEventArgs e)
        {
            if (!AreTablesSelected()) return;
            List<TableClassic> tcList = new List<TableClassic>();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial) tcList.Add(tc);
            }
            // The arithmetic dialog opens only when at least one standard table is selected.
            if (tcList.Count == 0) return;
            WpfArithmetic wpArith = new WpfArithmetic(psMain,Pdp, tdc, tcList, ArithmeticDef.Text);
            wpArith.Owner = this;
            wpArith.ShowDialog();
            if (wpArith.DialogResult != true) return;
            // Setting the text runs ArithmeticDef_TextChanged, which applies the definition to the
            // tables.
            ArithmeticDef.Text = wpArith.StrNewSyntax; // will show update via TextChanged(..)
        }

        /// <summary>
        /// given definition for the arithmetic use, set this up in the tacArithmetic for the table if found in 
        /// overall list, otherwise add it as new:
        /// if the table is one being asked to change, that is, whereever there is a new (not previous)
        /// set, then adjust the columns and row display parts to the original first statement if it
        /// has to be changed; in fact this will account for most of the times a change is made to 
        /// arithmetic
        ///  ie., not only when the user indicates a change they warts.....
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ArithmeticDef_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!AreTablesSelected() ) return;
            TableArithCollection tac;
            int colSize, rowSize;
            
            if (CheckArithOK(out tac, out colSize,out rowSize)==TablePartStatus.OK)
            {
                // something is either new or changed is for the first time ....

                if (!drawingTables && AreTablesSelected())
                {
                    bool anyChanged = false;

                    foreach (TableClassic tc in TablesListView.SelectedItems)
                    {
                        if (tc.IsArithmetic)
                        {
                            // The table is replaced when it has no arithmetic yet or when its
                            // syntax text differs, ignoring case. Only those tables pick up the
                            // new column and row details.
                            if (tc.TacArithmetic == null || String.Compare(ArithmeticDef.Text, tc.TacArithmetic.DefinitionArithSyntax,true) != 0)
                            {
                                anyChanged = true;
                                int beforeColSize, beforeRowSize;
                                // The size of the first table in the old arithmetic must be taken
                                // before TacArithmetic is overwritten. Afterwards only the new
                                // sizes would be left to compare.
                                SizeOfFirstTableInArith(tc.TacArithmetic, out beforeColSize, out beforeRowSize);
                                tc.TacArithmetic = tac;
                                // change of size on update please:
                                TableClassic tcFirst =FindFirstTableInArith(tac);

                                if (tcFirst != null)
                                {
                                    // The column question is copied from the first table in the
                                    // arithmetic only when its response count changed, or when the
                                    // table has no column name yet. A column name the user chose
                                    // for an unchanged size is kept.
                                    if (colSize != beforeColSize || String.IsNullOrWhiteSpace(tc.StrColName))
                                    {
                                        tc.StrColText = tcFirst.StrColText;
                                        tc.StrColName = tcFirst.StrColName;
                                        tc.EntryCol = tcFirst.EntryCol;
                                    }
                                    // The same rule applies to rows: the row question and its text
                                    // are copied from the first table when its size changed or the
                                    // table has none.
                                    if (rowSize != beforeRowSize || String.IsNullOrWhiteSpace(tc.StrRowName))
                                    {
                                        tc.StrRowText = tcFirst.StrRowText;
                                        tc.StrRowName = tcFirst.StrRowName;
                                        tc.EntryRow = tcFirst.EntryRow;
                                    }
                                }
                            }
                        }
                    }
                    if (anyChanged)
                    {
                        // The flag stays set while the details are redrawn, so the redraw does not
                        // undo the definition being entered. It is cleared straight afterwards.
                        fromArithDef = true; // prevent chaos of loss of definition
                        ShowTableDetails(); // just refresh the lot
                        fromArithDef = false;
                    }
                    RefreshTablesList(anyChanged);
                }
            }
        }

        /// <summary>
        /// firn the tables contained in tac ve recurrzc. and set the size of the columns or done displayed
        /// </summary>
        /// <param name="tac"></param>
        /// <param name="colSize"></param>
        /// <param name="rowSize"></param>
        void SizeOfFirstTableInArith(TableArithCollection tac, out int colSize, out int rowSize)
        {
            // -1 means there is no arithmetic or no table was found. 0 means a table was found but
            // has no entry on that side, as with a plain numeric reference such as "33".
            colSize = rowSize = -1;
            if (tac == null) return;
            TableClassic tc=FindFirstTableInArith(tac);
            if (tc == null) return;
            colSize=rowSize=0;// in first table, or since we went back to the first table
            // and found it had no set parts, like "33" for numeric table ....
            if (tc.EntryCol!=null)colSize = tc.EntryCol.NumberOfResponses();
            if (tc.EntryRow!=null)rowSize = tc.EntryRow.NumberOfResponses();
        }

        /// <summary>
        /// given a TableArithCollection (possible recursive construct of TableArith items), find the first table
        /// contained in the construct
        /// </summary>
        /// <param name="tac"></param>
        /// <returns>the tableClassic which first found, or null if no table found in the construct</returns>
        TableClassic FindFirstTableInArith(TableArithCollection tac)
        {
            TableArithTable taTable;
            // The first table reference in the collection wins. Only standard tables are matched,
            // by name and ignoring case. Items that are not table references are passed over.
            foreach (TableArith taArith in tac)
            {
                taTable = taArith as TableArithTable;
                if (taTable != null)
                {
                    foreach (TableClassic tc in tdc.TcList)
                    {
                        if (tc.IsStandard)
                        {
                            if (String.Compare(tc.StrName, taTable.TableName,true) == 0)
                            {
                                return tc;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// check for specific overlay settings for the checks ticked on/off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Overlay_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables) return;

            // still works out in case where some tables are overlay but not others:
            SetOverlay(Overlay.IsChecked);
        }

        /// <summary>
        /// changed title text when allowd to:
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial && String.Compare(TitleText.Text, tc.StrTitle) != 0)
                {
                    anyChanged = true;
                    tc.StrTitle = TitleText.Text;
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// changed footnote when allowd to:
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FootnoteText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial
                    && String.Compare(FootnoteText.Text, tc.StrFootnote) != 0)
                {
                    anyChanged = true;
                    tc.StrFootnote = FootnoteText.Text;
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// bring up the WpfEntryChoose window to find which entry should be used in columns for the selected tables
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonColumn_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            // Only new grid entries are offered when only new grid tables are selected. An
            // arithmetic table whose first table has columns is limited to entries with that
            // response count instead.
            WpfEntryChoose.EntryChooseTypes ee = onlyNewGridTablesSelected ?
                                WpfEntryChoose.EntryChooseTypes.WithResponsesNewGrid :
                                WpfEntryChoose.EntryChooseTypes.WithResponsesForTables;

            int colSize=0;
            if (tcShowingNow != null && tcShowingNow.IsArithmetic)
            {
                int rowSize;
                SizeOfFirstTableInArith(tcShowingNow.TacArithmetic,out colSize, out rowSize);
                if(colSize>0)ee = WpfEntryChoose.EntryChooseTypes.WithResponsesCount;
            }

            string initialEntry =null;
            // The placeholder shown when the selection has mixed values is not passed on as a
            // starting entry.
            if (!String.IsNullOrWhiteSpace(ColsEntry.Text)
                && String.Compare(ColsEntry.Text, AllTexts.INF_List_Varies) != 0)
            {
                initialEntry = ColsEntry.Text;
            }

            WpfEntryChoose wec = new WpfEntryChoose(psMain,Pdp, ee, colSize,initialEntry,null);
            wec.Owner = Window.GetWindow(this);
            if (wec.ShowDialog() != true) return;

            // A dialog result of true is taken to mean one item is selected, and only the first
            // selected item is used.
            ListViewEntryChooseData leecd = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];
            // to update current entry and anything else in tc:
            bool anyChanged = false;
            var LogStarter=new EntryLog();
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial && String.Compare(leecd.Entry_Name, tc.StrColName, true) != 0)
                {
                    // and similar for an overlay:
                    if (tc.IsGrid)
                    {
                        // A grid table switches only to a valid new grid name. A new grid name is
                        // never given to a non-grid table as a plain column entry.
                        anyChanged |= ChangeToNewGrid(tc, leecd.Entry_Name);
                    }
                    else
                    {
                        if (!Comp.IsNewGridName(leecd.Entry_Name))
                        {
                            anyChanged = true;
                            tc.StrColName = leecd.Entry_Name;
                            tc.EntryCol = leecd.Entry;
                            tc.StrColText = textIsLockedCol ? ColText.Text : null;
                            SetFilterForCL(LogStarter, tc,null);
                        }
                    }
                }
            }
            if (anyChanged)
            {
                changedEntryCol = true;
                ShowTableDetails();
                // The locked text is kept in each changed table in the loop above, so
                // ShowTableDetails shows it again.
                if (textIsLockedCol)
                {
                    string strOld = ColText.Text;
                    ColText.Text = strOld;
                }
            }
            RefreshTablesList(anyChanged); // perhaps shows overlay expansion
        }

        /// <summary>
        /// if columns changed and is an Entry that is known when allowed to, up date the change, after
        /// checking the change is possible and the problem involves the sorce string
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColsEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry eTest;
            TablePartStatus ps = CheckColsOK(out eTest);

            if (!drawingTables && AreTablesSelected())
            {
                // A missing data entry is still accepted, and then clears the column entry. A new
                // grid name only affects grid tables.
                if (ps == TablePartStatus.OK || ps == TablePartStatus.DataMissing ||ps==TablePartStatus.NewGrid)
                {
                    bool anyChanged = false;
                    var LogStarter=new EntryLog();
                    foreach (TableClassic tc in TablesListView.SelectedItems)
                    {
                        if (!tc.IsSyntaxOrSpecial)
                        {
                            if (String.Compare(ColsEntry.Text, tc.StrColName, true) != 0)
                            {
                                if (tc.IsNewGrid)
                                {
                                    if(ps== TablePartStatus.NewGrid)
                                    {
                                        if(eTest!=null)
                                            anyChanged = ChangeToNewGrid(tc, eTest.Name);
                                    }
                                }
                                else
                                {
                                    if (ps == TablePartStatus.NewGrid)
                                    {
                                        if (tc.IsGrid) anyChanged = ChangeToNewGrid(tc, eTest.Name);
                                    }
                                    else
                                    {
                                        anyChanged = true;
                                        if (eTest != null)
                                        {
                                            tc.StrColName = eTest.Name;
                                            tc.EntryCol = eTest;
                                        }
                                        else
                                        {
                                            tc.StrColName = null;
                                            tc.EntryCol = null;
                                        }
                                        // When the column text is locked, the typed text is kept.
                                        // Otherwise it is cleared, so the entry's own text is
                                        // used.
                                        if (textIsLockedCol)
                                        {
                                            tc.StrColText = ColText.Text;
                                        }
                                        else
                                            tc.StrColText = null;
                                        
                                       SetFilterForCL(LogStarter, tc);
                                       
                                    }
                                }
                            }
                        }
                        
                    }
                    if (anyChanged)
                    {
                        changedEntryCol = true;
                        ShowTableDetails();
                    }
                    RefreshTablesList(anyChanged); 
                }
            }

        }

        /// <summary>
        /// keep for now, but as all new grids are same entry bank, this is equally applicable to them:
        /// all are forbidden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonLockCol_Click(object sender, RoutedEventArgs e)
        {
            textIsLockedCol = !textIsLockedCol;
            if (textIsLockedCol)
            {
                buttonLockImageCol.Source = (BitmapImage)FindResource("ImageEditLockOn");
            }
            else
            {
                buttonLockImageCol.Source = (BitmapImage)FindResource("ImageEditLockOff");
            }
        }

        /// <summary>
        /// given that strNewName ic chosen for the new grid list, check that it is a legal new grip
        /// and if it is, always set the row and column details.
        /// </summary>
        /// <param name="tcChange"></param>
        /// <param name="strNewName"></param>
        bool ChangeToNewGrid(TableClassic tcChange, string strNewName)
        {
            Entry eCol, eRow;
            if (Comp.IsNewGridName(strNewName) && Comp.GetNewGridEntries(Pdp, strNewName, out eCol, out eRow))
            {
                // change is needed from the old grid, which implied that the current entry was an old grid entry
                tcChange.StrColText = null;
                tcChange.StrRowText = null;
                // A new grid takes both its column and row entries from the grid name. Any text
                // the user set is cleared on both sides.
                tcChange.StrColName = eCol.Name; // doesn't really matter what it is
                tcChange.EntryCol = eCol; // as 'all entries'
                tcChange.StrRowName = eRow.Name;
                // The row entry is changed through ChangeRowEntry rather than set directly, so the
                // table's own handling of the row change also runs.
                tcChange.ChangeRowEntry(Pdp, eRow); // handle the row entry change too

                var LogStarter = new EntryLog(AllTexts.INF_Log_Save, "");

                // The filters are reset after both entries change, because they depend on the row
                // and column entries together.
                SetFilterForCL(LogStarter, tcChange); // whack in the RowKnown bits
                return true;
            }
            return false;

        }

        /// <summary>
        /// given tables selected, add another table right next to the last table selected allowing a new table
        /// to be entered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonNextTableColumn_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables) return;

            int j = GetInsertIndex(TableWhereToAdd.After);
            // Special and syntax tables are skipped. Running past the end of the list beeps and
            // leaves the selection as it was.
            for (;;) // pick the next value that is a standard table
            {
                if (j >= tdc.TcList.Count)
                {
                    SystemSounds.Beep.Play();
                    return;
                }
                if (tdc.TcList[j].IsSyntaxOrSpecial) j++;
                else break;
            }
            // The selection is cleared first, so only the single next table stays selected for
            // entering its columns.
            TablesListView.SelectedItems.Clear();
            TablesListView.SelectedItem = tdc.TcList[j];
            RefreshTablesList(false);
            ShowTableDetails();
            ColsEntry.Focus();
            ColsEntry.SelectAll();
        }

        /// <summary>
        /// update the title text when the user is allowed to , and has not failed to get to it with the arithmetic syntax dialogue
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial)
                {
                    anyChanged = true;
                    tc.StrColText = ColText.Text;
                }
            }
            if (anyChanged) ShowTableDetails();
            
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// whether single column when selected by the user:
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SingleColumn_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables) return;

            SetSingleColumn(SingleColumn.IsChecked);
        }

        /// <summary>
        /// change header text when allowed to and for old grid type changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColHeaderText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                // Header text applies only to old grid tables.
                if (tc.IsOldGrid)
                {
                    anyChanged = true;
                    tc.StrColHeaderText = ColHeaderText.Text;
                }
            }
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// whether use column filter from the entries when allowed to, and not forced off or on by the nature
        /// of the input tables as "where/when question ability" cannot move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UseColFilter_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate check state comes from a mixed selection and changes nothing.
            if (UseColFilter.IsChecked == null) return;
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            var LogStarter=new EntryLog();
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial)
                {
                    if (UseColFilter.IsChecked == true)
                    {
                        // Ticking moves only tables whose filter is Cannot to Can, so a table
                        // already at Up stays at Up.
                        if (tc.TcfCols == TableClassicFilters.Cannot)
                        {
                            anyChanged = true;
                            tc.TcfCols = TableClassicFilters.Can;
                            SetFilterForCL(LogStarter, tc);
                        }
                    }
                    else if (UseColFilter.IsChecked == false && tc.TcfCols != TableClassicFilters.Cannot)
                    {
                        anyChanged = true;
                        tc.TcfCols = TableClassicFilters.Cannot;
                        SetFilterForCL(LogStarter, tc);
                    }
                }
            }
            if (anyChanged) ShowTableDetails();
            
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// whether the entries column are to be displayed in the filter title, if those columns are to bed
        /// used as select in a table switch - not a good idea unlesd cleaned where empty
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowColFilter_Click(object sender, RoutedEventArgs e)
        {
            if (ShowColFilter.IsChecked == null) return;
            if (drawingTables || !AreTablesSelected()) return;

            bool anyChanged = false;
            var LogStarter=new EntryLog();

            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (!tc.IsSyntaxOrSpecial)
                {
                    if (ShowColFilter.IsChecked == true)
                    {
                        // Up means the filter is used and also shown. Unticking drops it back to
                        // Can, which keeps the filter in use.
                        if (tc.TcfCols != TableClassicFilters.Up)
                        {
                            anyChanged = true;
                            tc.TcfCols = TableClassicFilters.Up;
                            SetFilterForCL(LogStarter, tc);
                        }
                    }
                    else if (ShowColFilter.IsChecked == false && tc.TcfCols == TableClassicFilters.Up)
                    {
                        anyChanged = true;
                        tc.TcfCols = TableClassicFilters.Can;
                        SetFilterForCL(LogStarter, tc);
                    }
                }
            }
            if (anyChanged) ShowTableDetails();
            RefreshTablesList(anyChanged);
        }

        /// <summary>
        /// update which column within an entry being used if being asked what it is - come back to this one when multi variables of entries allowed in a table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WhichColumn_TextChanged(object sender, TextChangedEventArgs e)
        {
            int newBankCol;
            TablePartStatus ps = CheckWhichColumnOK(out newBankCol);
            if (!drawingTables && AreTablesSelected() && ps == TablePartStatus.OK)
            {
                bool anyChanged = false;

                foreach (TableClassic tc in TablesListView.SelectedItems)
                {
                    // The bank column applies only to tables that already have a column entry and
                    // are not arithmetic.
                    if (!tc.IsSyntaxOrSpecial && !tc.IsArithmetic && tc.EntryCol != null && tc.BankCol != newBankCol)
                    {
                        anyChanged = true;
                        tc.BankCol = newBankCol;
                    }
                }
                RefreshTablesList(anyChanged);
            }

        }

        /// <summary>
        /// given rows is being settable, bring up a WpfEntryChoose window to find the row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonRow_Click(object sender, RoutedEventArgs e)
        {
            if (drawingTables || !AreTablesSelected()) return;

            WpfEntryChoose.EntryChooseTypes ee = WpfEntryChoose.EntryChooseTypes.AnyWithData;
            int rowSize = 0;

            // An old grid row is chosen from old grid entries. An arithmetic table with rows is
            // limited to entries with the first table's row count.
            if (tcShowingNow != null && tcShowingNow.IsOldGrid)
            {
                ee = WpfEntryChoose.EntryChooseTypes.WithResponsesOldGrid;
            }
            else if (tcShowingNow != null && tcShowingNow.IsArithmetic)
            {
                int colSize;
                SizeOfFirstTableInArith(tcShowingNow.TacArithmetic, out colSize, out rowSize);
                if (rowSize > 0) ee = WpfEntryChoose.EntryChooseTypes.WithResponsesCount;
                else ee = WpfEntryChoose.EntryChooseTypes.WithResponses;
            }

            string initialEntry = null;
            if (!String.IsNullOrWhiteSpace(RowsEntry.Text)
                && String.Compare(RowsEntry.Text, AllTexts.INF_List_Varies) != 0)
            {
                initialEntry = RowsEntry.Text;
               // set stem for old grid name:
                int l = initialEntry.Length;
                if (tcShowingNow != null && tcShowingNow.IsOldGrid)
                {
                    foreach (Entry entry in Pdp.Entries)
                    {
                        // For an old grid, the typed stem is widened to the first entry that
                        // continues it with '%' or '_' and has at least one more character. For
                        // example, "Q5" becomes "Q5_1".
                        if (entry.HasResponseFromList && entry.Name.StartsWith(initialEntry, StringComparison.CurrentCultureIgnoreCase) && entry.Name.Length >= l + 2)
                        {
                            if (entry.Name[l] == '%' || entry.Name[l] == '_')
                            {
                                initialEntry = entry.Name;
                                break;
                            }
                        }
                    }
                }
            }

            WpfEntryChoose wec = new WpfEntryChoose(psMain,Pdp, ee,rowSize, initialEntry, null);
            wec.Owner = Window.GetWindow(this);
            if (wec.ShowDialog() != true) return;

            ListViewEntryChooseData leecd = (ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0];
            bool anyChanged = false;

            // For a grid table only the text box is set. Its TextChanged handler applies the
            // change, so the loop below is skipped.
            if (tcShowingNow != null && tcShowingNow.IsGrid)
            {
                RowsEntry.Text = leecd.Entry_Name;
                return;
            }

            var LogStarter=new EntryLog();
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                // not syntax table option selected
                if (!tc.IsSyntaxOrSpecial && !tc.IsNewGrid && String.Compare(leecd.Entry_Name, tc.StrRowName, true) != 0)
                {
                    // when changing actual entry change known by table:
                    anyChanged = true;
                    tc.ChangeRowEntry(Pdp, leecd.Entry);
                    tc.StrRowText = textIsLockedRow ? RowText.Text : null;

                    SetFilterForCL(LogStarter, tc);
                }
            }
            if (anyChanged)
            {
                changedEntryRow = true;
                ShowTableDetails();
                if (textIsLockedRow)
                {
                    // The locked text is kept in each changed table in the loop above, so
                    // ShowTableDetails shows it again.
                    string strOld = RowText.Text;
                    RowText.Text = strOld;
                }

            }
            RefreshTablesList(anyChanged); // perhaps shows a source text choice only ....
        }
    }
}
