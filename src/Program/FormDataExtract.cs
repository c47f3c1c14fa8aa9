/*
 * Runs a dialog that builds a reduced copy of a DataTable. Rows can be filtered on one column's
 * value, sorted on a column and de-duplicated, and columns can be dropped by a name prefix or
 * picked in a list. The constructor hands the caller an empty clone of the input table straight
 * away, and on OK DoExtract removes unwanted columns from that clone and fills it with the chosen
 * rows. Settings are edited on a copy of the passed DataExtractDetails and copied back only after
 * a successful extract. The drawing counter makes every control handler ignore events raised while
 * the form itself is setting controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormDataExtract : Form
    {
        private Companion mainClass;
        /// <summary>
        /// Source table; it is only read, never changed, and supplies the rows that DoExtract
        /// copies.
        /// </summary>
        private DataTable dt;
        /// <summary>
        /// Clone of dt that the caller already holds through the constructor's out parameter. Until
        /// DoExtract removes columns it has the same columns in the same order as dt, so handlers
        /// and Draw methods index it and dt interchangeably.
        /// </summary>
        private DataTable dtExtracted;
        /// <summary>
        /// Caller's settings object; it is overwritten only by CopyTo after DoExtract succeeds.
        /// </summary>
        private DataExtractDetails ded;
        /// <summary>
        /// Working copy of ded that every handler edits, so Cancel or a failed extract leaves ded
        /// untouched.
        /// </summary>
        private DataExtractDetails dedNew;
        /// <summary>
        /// Column count of dt, taken once in Load; every column loop uses it, including DoExtract's
        /// loops that run after columns have been removed from dtExtracted.
        /// </summary>
        private int columnsIn;
        /// <summary>
        /// Counter rather than flag so nested guarded sections unwind correctly; handlers act only
        /// while it is zero or below, which stops programmatic changes to Checked, SelectedIndex or
        /// Text from re-entering the handlers.
        /// </summary>
        private int drawing = 0;

        public FormDataExtract(Companion mainClassIn, DataTable dtIn, DataExtractDetails dedIn, out DataTable dtExtractedOut)
        {
            // Raised around InitializeComponent so events fired while the designer sets up
            // controls are ignored.
            this.drawing++;
            InitializeComponent();
            this.mainClass = mainClassIn;
            this.dt = dtIn;
            this.ded = dedIn;
            // DataTable.Clone copies the schema without rows, giving an empty table with dt's
            // columns.
            this.dtExtracted = this.dt.Clone();
            // The caller receives this reference now; the rows and column removals made later by
            // DoExtract are visible through it without another hand-off.
            dtExtractedOut = this.dtExtracted;
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            this.helpProviderCompanion = mainClass.helpProviderCompanion;
            this.drawing--;
        }

        // set up form

        private void FormDataExtract_Load(object sender, EventArgs e)
        {
            // All edits go to this clone, so the original is unchanged unless OK succeeds.
            this.dedNew = this.ded.Clone();
            // set controls
            this.drawing++;
            this.checkBoxFilter.Checked = this.dedNew.SelectRows;
            this.labelFilter.Visible = this.dedNew.SelectRows;
            this.comboBoxFilter.Visible = this.dedNew.SelectRows;
            this.comboBoxContents.Visible = this.dedNew.SelectRows;

            this.checkBoxSort.Checked = this.dedNew.SortRows;
            this.comboBoxSort.Visible = this.dedNew.SortRows;

            this.checkBoxNotStart.Checked = this.dedNew.NotStartWith;
            this.textBoxNotStart.Visible = this.dedNew.NotStartWith;
            this.textBoxNotStart.Text = this.dedNew.strNotStartWith;
            this.checkBoxSelect.Checked = this.dedNew.SelectColumns;
            // With column selection off, a null list makes DrawList mark every column as selected.
            if(!this.dedNew.SelectColumns)
            {
                this.dedNew.scSelected = null;
            }
            this.checkBoxRemove.Checked = this.dedNew.RemoveDuplicates;

            this.columnsIn = this.dt.Columns.Count;
            // Lowered before the Draw calls; each of them raises and lowers the counter itself.
            this.drawing--;
            // Must run before DrawRowsList, which reads the comboBoxFilter.SelectedIndex that
            // DrawRowsColumn restores from the saved filter column.
            this.DrawRowsColumn();
            this.DrawRowsSort();
            this.DrawRowsList();
            this.DrawList();
        }

        // respond to buttons

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Keeps the dialog open when DoExtract returns false, so the user can change settings and
        /// try again.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if(this.dedNew.NotStartWith)
            {
                // An empty prefix is treated as no exclusion, matching DrawList, which also shows
                // every column for an empty prefix. DoExtract calls StartsWith with the prefix; a
                // null prefix would throw, and with an empty one every name matches, so every
                // column would be dropped.
                if(this.dedNew.strNotStartWith == null || this.dedNew.strNotStartWith == "")
                {
                    this.dedNew.NotStartWith = false;
                }
            }
            // Captures the current list selection into dedNew so it is saved with the other
            // settings.
            this.SetSelectedList();
            if(this.DoExtract())
            {
                // Settings are copied back only after the table was filled without error.
                this.dedNew.CopyTo(this.ded);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        // respond to controls

        private void checkBoxFilter_CheckedChanged(object sender, EventArgs e)
        {
            // The combo boxes are refilled only when the box is checked; when unchecked they are
            // just hidden and their values stay in dedNew.
            if(this.drawing <= 0)
            {
                this.comboBoxFilter.Visible = this.checkBoxFilter.Checked;
                this.labelFilter.Visible = this.checkBoxFilter.Checked;
                this.comboBoxContents.Visible = this.checkBoxFilter.Checked;
                this.dedNew.SelectRows = this.checkBoxFilter.Checked;
                if(this.checkBoxFilter.Checked)
                {
                    this.DrawRowsColumn();
                    this.DrawRowsList();
                }
            }
        }

        private void comboBoxFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the choose-one entry, so item i maps to column i - 1; choosing the
            // placeholder leaves the stored column unchanged.
            if(this.drawing <= 0 && this.comboBoxFilter.SelectedIndex > 0)
            {
                this.dedNew.strFilterColumn = this.dtExtracted.Columns[this.comboBoxFilter.SelectedIndex - 1].ColumnName;
                this.DrawRowsList();
            }
        }

        private void comboBoxContents_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(this.drawing <= 0)
            {
                // The placeholder at index 0 clears the value; DoExtract then skips row filtering,
                // because it needs strFilterContents to be non-null.
                if(this.comboBoxContents.SelectedIndex > 0)
                {
                    this.dedNew.strFilterContents = this.comboBoxContents.SelectedItem.ToString();
                }
                else
                {
                    this.dedNew.strFilterContents = null;
                }
            }
        }

        private void checkBoxSort_CheckedChanged(object sender, EventArgs e)
        {
            if(this.drawing <= 0)
            {
                this.comboBoxSort.Visible = this.checkBoxSort.Checked;
                this.dedNew.SortRows = this.checkBoxSort.Checked;
                if(this.checkBoxSort.Checked)
                {
                    this.DrawRowsSort();
                }
            }
        }

        private void comboBoxSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same mapping as the filter combo: item i is column i - 1, and the placeholder is
            // ignored.
            if(this.drawing <= 0 && this.comboBoxSort.SelectedIndex > 0)
            {
                this.dedNew.strSortColumn = this.dtExtracted.Columns[this.comboBoxSort.SelectedIndex - 1].ColumnName;
            }
        }

        private void checkBoxNotStart_CheckedChanged(object sender, EventArgs e)
        {
            if(this.drawing <= 0)
            {
                this.textBoxNotStart.Visible = this.checkBoxNotStart.Checked;
                this.dedNew.NotStartWith = this.checkBoxNotStart.Checked;
                // Rebuilds the column list so columns with the prefix disappear from it or come
                // back.
                this.DrawList();
            }
        }

        private void textBoxNotStart_TextChanged(object sender, EventArgs e)
        {
            if(this.drawing <= 0)
            {
                this.dedNew.strNotStartWith = this.textBoxNotStart.Text;
                // Each keystroke rebuilds the list, with the selection restored from
                // dedNew.scSelected.
                this.DrawList();
            }
        }

        private void checkBoxSelect_CheckedChanged(object sender, EventArgs e)
        {
            if(this.drawing <= 0)
            {
                this.dedNew.SelectColumns = this.checkBoxSelect.Checked;
                this.DrawList();
            }
        }

        private void listViewSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(this.drawing <= 0)
            {
                // Picking a column implies column selection, so the box is ticked. The raised
                // counter stops checkBoxSelect_CheckedChanged from running DrawList, which would
                // clear the list in the middle of this selection change.
                if(!this.checkBoxSelect.Checked)
                {
                    this.drawing++;
                    this.checkBoxSelect.Checked = true;
                    this.drawing--;
                }
                this.SetSelectedList();
            }
        }

        private void checkBoxRemove_CheckedChanged(object sender, EventArgs e)
        {
            if(this.drawing <= 0)
            {
                this.dedNew.RemoveDuplicates = this.checkBoxRemove.Checked;
            }
        }

        // handle controls

        private void SetSelectedList()
        {
            // An empty list, for example when the prefix excludes every column, stores null, which
            // DrawList later reads as select all.
            if(this.listViewSelect.Items != null && this.listViewSelect.Items.Count > 0)
            {
                // A fresh collection holding only the names of the selected items; the previous
                // selection is discarded.
                this.dedNew.scSelected = new System.Collections.Specialized.StringCollection();
                foreach(ListViewItem lvi in this.listViewSelect.Items)
                {
                    if(lvi.Selected)
                    {
                        this.dedNew.scSelected.Add(lvi.Text);
                    }
                }
            }
            else
            {
                this.dedNew.scSelected = null;
            }
        }

        /// <summary>
        /// Fills comboBoxFilter with a placeholder and then every column name, and selects the
        /// saved filter column. Example: columns A, B, C with saved column B give items
        /// [choose-one, A, B, C] and SelectedIndex 2.
        /// </summary>
        private void DrawRowsColumn()
        {
            // rows: select
            this.drawing++;
            this.comboBoxFilter.Items.Clear();
            this.comboBoxFilter.SuspendLayout();
            this.comboBoxFilter.Items.Add(AllTexts.INF_List_ChooseOne);
            this.comboBoxFilter.SelectedIndex = 0;
            try
            {
                Boolean found = false;
                for(int columnCounter = 0; columnCounter < this.columnsIn; columnCounter++)
                {
                    this.comboBoxFilter.Items.Add(this.dtExtracted.Columns[columnCounter].ColumnName);
                    if(this.dedNew.strFilterColumn != null && this.dedNew.strFilterColumn != "" && this.dtExtracted.Columns[columnCounter].ColumnName == this.dedNew.strFilterColumn)
                    {
                        this.comboBoxFilter.SelectedIndex = columnCounter + 1;
                        found = true;
                    }
                }
                // A saved column name that no longer exists in the table is dropped, so DoExtract
                // will not filter on it.
                if(!found)
                {
                    this.dedNew.strFilterColumn = null;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.comboBoxFilter.ResumeLayout();
            this.drawing--;
        }

        /// <summary>
        /// Same scheme as DrawRowsColumn for the sort column: the placeholder at 0, then column i
        /// at item i + 1, and a saved name that is not found is cleared.
        /// </summary>
        private void DrawRowsSort()
        {
            // rows: sort
            this.drawing++;
            this.comboBoxSort.Items.Clear();
            this.comboBoxSort.SuspendLayout();
            this.comboBoxSort.Items.Add(AllTexts.INF_List_ChooseOne);
            this.comboBoxSort.SelectedIndex = 0;
            try
            {
                Boolean found = false;
                for(int columnCounter = 0; columnCounter < this.columnsIn; columnCounter++)
                {
                    this.comboBoxSort.Items.Add(this.dtExtracted.Columns[columnCounter].ColumnName);
                    if(this.dedNew.strSortColumn != null && this.dedNew.strSortColumn != "" && this.dtExtracted.Columns[columnCounter].ColumnName == this.dedNew.strSortColumn)
                    {
                        this.comboBoxSort.SelectedIndex = columnCounter + 1;
                        found = true;
                    }
                }
                if(!found)
                {
                    this.dedNew.strSortColumn = null;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.comboBoxSort.ResumeLayout();
            this.drawing--;
        }

        /// <summary>
        /// Lists the values of the chosen filter column in comboBoxContents and reselects the saved
        /// value. When the placeholder is chosen in comboBoxFilter, the contents combo is left
        /// empty.
        /// </summary>
        private void DrawRowsList()
        {
            this.drawing++;
            this.comboBoxContents.Items.Clear();
            if(this.comboBoxFilter.SelectedIndex > 0)
            {
                Cursor cursorOld = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                // get items and show
                ListStringCountCollection newList = this.GetListFromColumn(this.dedNew.strFilterColumn);

                this.comboBoxContents.SuspendLayout();
                this.comboBoxContents.Items.Add(AllTexts.INF_List_ChooseOne);
                this.comboBoxContents.SelectedIndex = 0;
                try
                {
                    foreach(ListStringCount lsc in newList)
                    {
                        this.comboBoxContents.Items.Add(lsc.Identifier);
                        if(this.dedNew.strFilterContents != null && this.dedNew.strFilterContents != "" && lsc.Identifier == this.dedNew.strFilterContents)
                        {
                            this.comboBoxContents.SelectedIndex = this.comboBoxContents.Items.Count - 1;
                        }
                    }
                    // If no listed value matched the saved one, the placeholder is still selected
                    // and the saved value is cleared, so no stale filter survives.
                    if(this.comboBoxContents.SelectedIndex == 0)
                    {
                        this.dedNew.strFilterContents = null;
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.comboBoxContents.ResumeLayout();
                this.Cursor = cursorOld;
            }
            this.drawing--;
        }

        /// <summary>
        /// The column index is looked up in dtExtracted but used on dt's rows. That works only
        /// while the two have the same column order, which holds until DoExtract removes columns.
        /// Each row that is not detached adds its cell text with a count of 1 through IncludeOrAdd,
        /// and the returned collection is built from that table.
        /// </summary>
        private ListStringCountCollection GetListFromColumn(String ColumnName)
        {
            int columnNumber = this.dtExtracted.Columns.IndexOf(ColumnName);
            HashtableStringCount hsc = new HashtableStringCount();
            foreach(DataRow dr in this.dt.Rows)
            {
                if(dr.RowState != DataRowState.Detached)
                {
                    ListStringCount lsc = new ListStringCount(dr[columnNumber].ToString(), 1);
                    hsc.IncludeOrAdd(lsc);
                }
            }
            return new ListStringCountCollection(hsc, true);
        }

        /// <summary>
        /// Rebuilds listViewSelect with one item per column, in table order, leaving out names that
        /// start with the prefix when exclusion is on and the prefix is non-empty. DoExtract relies
        /// on this exact order and filtering to map list items back to columns.
        /// </summary>
        private void DrawList()
        {
            // from http://msdn.microsoft.com/en-us/library/742sahw7(v=VS.100).aspx
            this.drawing++;
            this.listViewSelect.Items.Clear();
            this.listViewSelect.SuspendLayout();
            try
            {
                for(int columnCounter = 0; columnCounter < this.columnsIn; columnCounter++)
                {
                    if(!this.dedNew.NotStartWith ||
                        this.dedNew.strNotStartWith == null ||
                        this.dedNew.strNotStartWith.Length <= 0 ||
                        this.dtExtracted.Columns[columnCounter].ColumnName.StartsWith(this.dedNew.strNotStartWith) == false)
                    {
                        ListViewItem lviColumn = new ListViewItem(this.dtExtracted.Columns[columnCounter].ColumnName);
                        // With no saved list every shown column starts selected; otherwise only
                        // the names found in scSelected are selected.
                        if(this.dedNew.scSelected == null)
                        {
                            lviColumn.Selected = true;
                        }
                        else
                        {
                            foreach(String s in this.dedNew.scSelected)
                            {
                                if(s == this.dtExtracted.Columns[columnCounter].ColumnName)
                                {
                                    lviColumn.Selected = true;
                                    break;
                                }
                            }
                        }
                        this.listViewSelect.Items.Add(lviColumn);
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.listViewSelect.ResumeLayout();
            this.drawing--;
        }

        // extract rows and columns

        private Boolean DoExtract()
        {
            // Runs in four stages: decide which columns to keep, remove the others from
            // dtExtracted, pick the source row numbers with filtering, de-duplication and optional
            // sorting, then copy the kept cells of those rows.
            try
            {
                Boolean[] columnNumberKeep = new Boolean[this.columnsIn];
                // set all to select at start
                for(int columnCounter = 0; columnCounter < this.columnsIn; columnCounter++)
                {
                    columnNumberKeep[columnCounter] = true;
                    // A prefix match drops the column. The OK handler has already turned exclusion
                    // off for an empty prefix, so an enabled prefix is non-empty here.
                    if(this.dedNew.NotStartWith && this.dtExtracted.Columns[columnCounter].ColumnName.StartsWith(this.dedNew.strNotStartWith))
                    {
                        columnNumberKeep[columnCounter] = false;
                    }
                }
                if(this.checkBoxSelect.Checked)
                {
                    // listColumn walks the list items in step with the columns not excluded by
                    // prefix, because DrawList added exactly those columns in the same order.
                    // Example: columns A, x_B, C with prefix x_ give list [A, C], so list item 1
                    // decides column 2.
                    int listColumn = 0;
                    for(int columnCounter = 0; columnCounter < this.columnsIn; columnCounter++)
                    {
                        if(columnNumberKeep[columnCounter])
                        {
                            if(this.listViewSelect.Items[listColumn].Selected == false)
                            {
                                columnNumberKeep[columnCounter] = false;
                            }
                            listColumn++;
                        }
                    }
                }
                int columnsOut = 0;
                for(int columnCounter = 0; columnCounter < this.columnsIn; columnCounter++)
                {
                    if(columnNumberKeep[columnCounter])
                    {
                        columnsOut++;
                    }
                }
                int[] columnNumberOut = new Int32[columnsOut];
                // Nothing has been removed from dtExtracted yet, so returning here leaves its
                // schema intact for another attempt.
                if(columnsOut == 0)
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // remove columns
                for(int columnCounter = this.columnsIn - 1; columnCounter >= 0; columnCounter--)
                {
                    if(!columnNumberKeep[columnCounter])
                    {
                        // remove this column
                        this.dtExtracted.Columns.Remove(this.dtExtracted.Columns[columnCounter]);
                    }
                }
                // columnNumberOut maps each output position to its input column index. Example:
                // keep flags [true, false, true] give [0, 2].
                columnsOut = 0;
                for(int columnCounter = 0; columnCounter < this.columnsIn; columnCounter++)
                {
                    if(columnNumberKeep[columnCounter])
                    {
                        columnNumberOut[columnsOut] = columnCounter;
                        columnsOut++;
                    }
                }

                // extract and add rows
                bool doSelectRows = false;
                int filterColumnNumber = -1;
                // Row filtering needs the option on, a named column that exists in dt and a
                // non-null value; otherwise every row passes.
                if(this.dedNew.SelectRows && this.dedNew.strFilterColumn != null && this.dedNew.strFilterColumn != "" && this.dedNew.strFilterContents != null)
                {
                    filterColumnNumber = dt.Columns.IndexOf(this.dedNew.strFilterColumn);
                    if(filterColumnNumber >= 0)
                    {
                        doSelectRows = true;
                    }
                }
                bool doSortRows = false;
                int sortColumnNumber = -1;
                if(this.dedNew.SortRows && this.dedNew.strSortColumn != null && this.dedNew.strSortColumn != "")
                {
                    sortColumnNumber = dt.Columns.IndexOf(this.dedNew.strSortColumn);
                    if(sortColumnNumber >= 0)
                    {
                        doSortRows = true;
                    }
                }
                bool doRemoveDuplicates = this.dedNew.RemoveDuplicates;
                // currentInput always holds a full row of dt, so it is sized by the input column
                // count.
                object[] currentInput = new object[this.columnsIn];
                object[] currentOutput = new object[columnsOut];
                Collection<Int32> rowsToCopy = null;
                SortedList<String, Int32> duplicatesList = null;
                StringBuilder sbRow = null;
                if(doRemoveDuplicates)
                {
                    sbRow = new StringBuilder();
                    duplicatesList = new SortedList<String, Int32>();
                }
                // Counts every row of dt.Rows, including skipped ones, so each stored value is the
                // row's index in dt.Rows for the copy loop.
                Int32 inputRowNumber = 0;

                if(doSortRows)
                {
                    KeyedListStringInts newList = new KeyedListStringInts();
                    foreach(DataRow dr in dt.Rows)
                    {
                        // do not count deleted rows
                        if(dr.RowState == DataRowState.Detached)
                        {
                            inputRowNumber++;
                            continue;
                        }
                        // check rows, if required
                        if(doSelectRows && dr[filterColumnNumber].ToString() != this.dedNew.strFilterContents)
                        {
                            inputRowNumber++;
                            continue;
                        }
                        // check duplicates, if required
                        if(doRemoveDuplicates)
                        {
                            // use stringbuilder to copy output row into for comparison
                            sbRow.Length = 0;
                            dr.ItemArray.CopyTo(currentInput, 0);
                            for(Int32 currentOutputColumnCounter = 0; currentOutputColumnCounter < columnsOut; currentOutputColumnCounter++)
                            {
                                if(currentInput[columnNumberOut[currentOutputColumnCounter]] != System.DBNull.Value)
                                {
                                    sbRow.AppendLine((String)currentInput[columnNumberOut[currentOutputColumnCounter]]);
                                }
                                else
                                {
                                    sbRow.AppendLine();
                                }
                            }
                            // Only the first row with a given key is kept; later rows with the
                            // same kept cells are skipped.
                            if(duplicatesList.ContainsKey(sbRow.ToString()))
                            {
                                inputRowNumber++;
                                continue;
                            }
                            duplicatesList.Add(sbRow.ToString(), 0);
                        }
                        // The sort-column text is paired with the row index; the row order used
                        // below is taken from the collection built from these pairs.
                        ListStringInts lsiToAdd = new ListStringInts(dr[sortColumnNumber].ToString(), inputRowNumber++);
                        newList.IncludeOrAdd(lsiToAdd);
                    }
                    ListStringIntsCollection lsic = new ListStringIntsCollection(newList, true);
                    rowsToCopy = lsic.GetInts();
                }
                // no sorting, copy rows in actual order
                else
                {
                    // Without sorting, row numbers are stored in the order the rows are
                    // enumerated.
                    rowsToCopy = new Collection<Int32>();
                    foreach(DataRow dr in dt.Rows)
                    {
                        // do not count deleted rows
                        if(dr.RowState == DataRowState.Detached)
                        {
                            inputRowNumber++;
                            continue;
                        }
                        // check rows, if required
                        if(doSelectRows && dr[filterColumnNumber].ToString() != this.dedNew.strFilterContents)
                        {
                            inputRowNumber++;
                            continue;
                        }
                        // check duplicates, if required
                        if(doRemoveDuplicates)
                        {
                            // use stringbuilder to copy output row into for comparison
                            sbRow.Length = 0;
                            dr.ItemArray.CopyTo(currentInput, 0);
                            for(Int32 currentOutputColumnCounter = 0; currentOutputColumnCounter < columnsOut; currentOutputColumnCounter++)
                            {
                                if(currentInput[columnNumberOut[currentOutputColumnCounter]] != System.DBNull.Value)
                                {
                                    sbRow.AppendLine((String)currentInput[columnNumberOut[currentOutputColumnCounter]]);
                                }
                                else
                                {
                                    sbRow.AppendLine();
                                }
                            }
                            if(duplicatesList.ContainsKey(sbRow.ToString()))
                            {
                                inputRowNumber++;
                                continue;
                            }
                            duplicatesList.Add(sbRow.ToString(), 0);
                        }
                        rowsToCopy.Add(inputRowNumber++);
                    }
                }

                // now copy rows
                foreach(Int32 inputRow in rowsToCopy)
                {
                    dt.Rows[inputRow].ItemArray.CopyTo(currentInput, 0);
                    for(Int32 currentOutputColumnCounter = 0; currentOutputColumnCounter < columnsOut; currentOutputColumnCounter++)
                    {
                        currentOutput[currentOutputColumnCounter] = currentInput[columnNumberOut[currentOutputColumnCounter]];
                    }
                    this.dtExtracted.Rows.Add(currentOutput);
                }
                // Marks the added rows as unchanged, so the caller receives a table with no
                // pending changes.
                this.dtExtracted.AcceptChanges();
                return true;
            }
            catch(Exception ex)
            {
                // Any failure is reported and false is returned, which keeps the dialog open and
                // leaves ded as it was.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
    }
}
