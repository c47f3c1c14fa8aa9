/*
 * Lets the user rename the columns of a DataTable passed in by the caller, either by typing a new
 * name for the selected column or by taking names by position from a spreadsheet or CSV file. On
 * load the current names are copied into the parallel arrays oldNames and newNames, and every edit
 * writes only to newNames. ChangesList rebuilds the list view from both arrays, showing a new name
 * only where it differs from the old one. The drawing counter is shared by all handlers: while it
 * is above zero, the selection and text-change handlers and ShowChangeArea do nothing, so changes
 * the program makes to the controls do not loop back into editing. Apply runs ChangesOK, which
 * rejects names that clash when case is ignored, and only then ChangesDo renames the table's
 * columns and closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Text;
using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
    /*-TS--------------------------------------------------------------------------------------------------------------
     * Introduction : The Form (dialogue box) for renaming columns in a Table.
     */
    //+YS-------------------------------------------------------------------------------------------------------------
    //General comments
    //-----------------
    //This Class is a Dialogue box which is used to change the names of the Columns in a Table.
    //Members of newNames[] are compared with members of oldNames[] as a check whether a
    //changed Column Name has been entered.
    //-YS-------------------------------------------------------------------------------------------------------------
    public partial class FormRenameColumns : Form
    {
        /// <summary>
        /// Supplies the fonts, the help provider and the starting folder for the file dialog.
        /// </summary>
        private Companion mainClass;                                      // This is an important class in the application.
        private ProjectDetailsPortable pdp;                               // Class which holds details of the Project.
        /// <summary>
        /// The caller's table, whose columns ChangesDo renames in place, so the caller sees the
        /// result through the same object.
        /// </summary>
        private System.Data.DataTable dt;

        /// <summary>
        /// Column count taken on load; both name arrays have this length and every loop over names
        /// is bounded by it.
        /// </summary>
        private int numberOfColumns;
        /// <summary>
        /// Indexed by column position; holds the names as they were on load and is not written
        /// afterwards.
        /// </summary>
        private string[] oldNames;
        /// <summary>
        /// Pending names, same indexing as oldNames; an empty entry is treated as unchanged by
        /// ShowChangeArea, ChangesOK and ChangesDo.
        /// </summary>
        private string[] newNames;
        /// <summary>
        /// Index of the column being edited, or -1 when none is selected; typed text is stored in
        /// newNames at this index.
        /// </summary>
        private int toBeChanged;
        /// <summary>
        /// A counter rather than a flag, so nested raises and lowers balance out; handlers check
        /// drawing &lt;= 0 before reacting.
        /// </summary>
        private int drawing;
        //-TS-------------------------------------------------------------------------------------------------------------
        //Constructor
        //-YS-------------------------------------------------------------------------------------------------------------
        public FormRenameColumns(Companion mainClassIn,ProjectDetailsPortable PdpIn, System.Data.DataTable dtIn)
        {
            // Raised around InitializeComponent so events fired while the controls are built are
            // ignored.
            drawing++;
            this.InitializeComponent();
            //  drawing is to prevent unneeded handling of text changes while the screen is being opened or otherwise
            //  worked on as a whole.
            mainClass = mainClassIn;                                    // The main class of the application.

            pdp = PdpIn;
            dt = dtIn;

            // The dialog's font follows the project settings; the list view gets its own font on
            // load.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            this.helpProviderCompanion = mainClass.helpProviderCompanion;
            drawing--;
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------------  FormRenameColumns_Load
        //When Started gets the current Column Names of the Table.
        //-YS-------------------------------------------------------------------------------------------------------------
        private void FormRenameColumns_Load(object sender, EventArgs e)
        {
            listViewChanges.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);

            // No column is being edited until ChangesList selects the first one.
            toBeChanged = -1;
            numberOfColumns = dt.Columns.Count;
            // Both arrays start as copies of the current names, so the list first shows no pending
            // changes.
            oldNames = new string[numberOfColumns];
            newNames = new string[numberOfColumns];
            for (int i = 0; i < numberOfColumns; i++)
            {
                DataColumn dtc = dt.Columns[i];
                oldNames[i] = dtc.ColumnName;
                newNames[i] = dtc.ColumnName;
            }
            // ChangesList leaves toBeChanged at 0, so ShowChangeArea then shows the first column
            // with focus on the list.
            this.ChangesList();
            this.ShowChangeArea(false);
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------  Control listViewChanges Index
        //Records which Column is selected and shows it in the change area.
        //-YS-------------------------------------------------------------------------------------------------------------
        private void listViewChanges_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while the program itself changes the selection, as the Up and Down buttons
            // do.
            if (drawing <= 0)
            {
                // MultiSelect is off, so at most one item is selected; with none selected
                // toBeChanged stays -1 and ShowChangeArea clears and disables the text box.
                toBeChanged = -1;
                if (listViewChanges.SelectedItems.Count == 1)
                {
                    toBeChanged = listViewChanges.SelectedIndices[0];
                }
                this.ShowChangeArea(false);
            }
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------  Button buttonDown Click
        //-YS-------------------------------------------------------------------------------------------------------------
        private void buttonDown_Click(object sender, EventArgs e)
        {
            // Raised so selecting the neighbouring item does not run the selection handler, which
            // would put focus on the list; ShowChangeArea is called afterwards with focus to the
            // text box instead.
            drawing++;
            try
            {
                // With nothing selected the index falls back to 0 without selecting an item, and
                // ShowChangeArea still shows the first column.
                toBeChanged = 0;
                if (listViewChanges.SelectedItems.Count > 0)
                {
                    toBeChanged = listViewChanges.SelectedIndices[0];
                    // Clamped at the last item: with 5 items, index 2 moves to 3, while index 4
                    // stays 4 and is simply reselected.
                    if (toBeChanged < (listViewChanges.Items.Count - 1))
                    {
                        toBeChanged += 1;
                    }
                    listViewChanges.Items[toBeChanged].Selected = true;
                    listViewChanges.EnsureVisible(toBeChanged);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Lowered before ShowChangeArea, which returns at once while drawing is above zero.
            drawing--;
            this.ShowChangeArea(true);
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------------------ Button buttonUp Click
        //-YS-------------------------------------------------------------------------------------------------------------
        private void buttonUp_Click(object sender, EventArgs e)
        {
            drawing++;
            try
            {
                // Mirrors buttonDown_Click, moving the selection up one and stopping at index 0.
                toBeChanged = 0;
                if (listViewChanges.SelectedItems.Count > 0)
                {
                    toBeChanged = listViewChanges.SelectedIndices[0];
                    if (toBeChanged > 0)
                    {
                        toBeChanged -= 1;
                    }
                    listViewChanges.Items[toBeChanged].Selected = true;
                    listViewChanges.EnsureVisible(toBeChanged);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            drawing--;
            this.ShowChangeArea(true);
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //---------------------------------------------------------------------------------------------  Button buttonGetFile Click
        //Takes the new Column Names from a file.
        //-YS-------------------------------------------------------------------------------------------------------------
        private void buttonGetFile_Click(object sender, EventArgs e)
        {
            this.GetFromFile();
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------ TextBox textNameNew TextChanged
        //First checks that the text is not under change because the program is changing it.
        //Removes forbidden characters and records the new name for the selected Column.
        //-YS-------------------------------------------------------------------------------------------------------------
        private void textNameNew_TextChanged(object sender, EventArgs e)
        {
            // Skips text set by the program, such as ShowChangeArea filling in the selected
            // column's name.
            if (drawing <= 0)
            {
                // With no column selected the text box is disabled, so typed text has nowhere to
                // go.
                if (toBeChanged >= 0)
                {
                    //Remove all Forbidden characters for the External files names from the User input
                    string strNew = textNameNew.Text;
                    int positionBad;
                    bool changeMade = false;
                    // Removes one forbidden character per pass until none remain; text with two of
                    // them takes two passes, and changeMade records that the box must be
                    // rewritten.
                    while ((positionBad = strNew.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
                    {
                        strNew = strNew.Remove(positionBad, 1);
                        changeMade = true;
                    }
                    ListViewItem lvi = listViewChanges.Items[toBeChanged];
                    // Stored even when empty; an empty entry is read later as the original name.
                    newNames[toBeChanged] = strNew;
                    // Writing the cleaned text back raises TextChanged again, which the raised
                    // counter turns into a no-op.
                    drawing++;
                    try
                    {
                        if (changeMade)
                        {
                            textNameNew.Text = strNew;
                        }
                        // The second list column shows a name only when it differs from the
                        // original, so typing the original back blanks that cell; this compare is
                        // case-sensitive, so a change of case alone counts as a change.
                        if (string.Compare(strNew, oldNames[toBeChanged]) != 0)
                        {
                            lvi.SubItems[1].Text = strNew;
                        }
                        else
                        {
                            lvi.SubItems[1].Text = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    drawing--;
                }
            }
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //---------------------------------------------------------------------------------------------  Button buttonApply Click
        //Checks the new names and, if they are acceptable, applies them to the Table.
        //-YS-------------------------------------------------------------------------------------------------------------
        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Nothing is renamed unless the whole set of names passes; on failure the dialog stays
            // open with the list rebuilt.
            if (this.ChangesOK())
            {
                this.ChangesDo();
            }
        }
        //+TS--------------------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------- Button buttonCancel Click
        //Sets the return string to indicate closed without an action.
        //-YS--------------------------------------------------------------------------------------------------------------
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Closing with Cancel leaves the table's names as they were, since only ChangesDo
            // writes to the table.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------------- GetFromFile
        //-YS-------------------------------------------------------------------------------------------------------------
        private void GetFromFile()
        {
            // Collects the file name, type, log and loaded data set, and is closed by CloseAll
            // after the names are copied.
            SpreadFileDetails sfd = new SpreadFileDetails(false);
            try
            {
                openFileDialogCSV.InitialDirectory = mainClass.GetProjectDirectory();
                // Cancelling the file dialog leaves newNames and the list untouched.
                if ((openFileDialogCSV.ShowDialog() != DialogResult.OK)
                    || (openFileDialogCSV.FileName == null))
                {
                    return;
                }
                sfd.StrFullFileName = openFileDialogCSV.FileName;

                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfd.StrFullFileName);

                // Only simple CSV files are opened here before loading, and a failed open returns
                // without changing names; other types go straight to LoadSpreadFileToDataSet.
                sfd.CftSpread = HandleSpread.GetSpreadFileType(sfd.StrFullFileName);
                if (sfd.CftSpread == CSVFileType.CSVSimple)
                {
                    if (!SpreadDataTools.OpenSpreadData(pdp, sfd))
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The wait cursor covers only the load into the data set; the earlier cursor comes
            // back even if loading fails, because the catch does not rethrow.
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                SpreadDataTools.LoadSpreadFileToDataSet(sfd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = cursor;
            try
            {
                // If loading wrote anything to the log, the user sees it and must answer OK to go
                // on; any other answer returns without copying names.
                if ((sfd.ElLogSpread.HasContents) && (new FormLog(mainClass, sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed).ShowDialog() != DialogResult.OK))
                {
                    return;
                }

                if ((sfd.DsSpread != null) && (sfd.DsSpread.Tables != null))
                {
                    // With more than one table in the data set FormRawCSVType is shown first;
                    // sfd.WhichWorksheet then picks the table used.
                    if (sfd.DsSpread.Tables.Count > 1)
                    {
                        FormRawCSVType frsct = new FormRawCSVType(mainClass, sfd);
                        DialogResult result = frsct.ShowDialog();
                    }
                    sfd.DtInUse = sfd.DsSpread.Tables[sfd.WhichWorksheet];
                    // Names are copied by position: with a 4-column table and a 3-column file,
                    // columns 1 to 3 take the file's names and column 4 keeps its pending name,
                    // while extra file columns are ignored.
                    for (int i = 0; i < numberOfColumns; i += 1)
                    {
                        if (i < sfd.DtInUse.Columns.Count)
                        {
                            newNames[i] = sfd.DtInUse.Columns[i].ColumnName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            sfd.CloseAll();
            // Rebuilds the list so the copied names show in the second column, and reselects the
            // first column.
            this.ChangesList();
        }

        //+TS-------------------------------------------------------------------------------------------------------------
        //------------------------------------------------------------------------------------------------------- ChangesList
        //Fills the List with the old Column Names and any changed names, preventing
        //updates to the screen while the List is being changed.
        //-YS-------------------------------------------------------------------------------------------------------------
        private void ChangesList()
        {
            // The sorter is removed so items stay in column order, which keeps each list index
            // equal to its column index as the handlers assume.
            listViewChanges.BeginUpdate();
            listViewChanges.ListViewItemSorter = null;
            Cursor cursor = listViewChanges.Cursor;
            listViewChanges.Cursor = Cursors.WaitCursor;
            // Raised so clearing and refilling the list does not reach the selection handler.
            drawing++;
            try
            {
                listViewChanges.Items.Clear();
                for (int i = 0; i < numberOfColumns; i++)
                {
                    // The first cell is always the original name; the second holds the pending
                    // name only where it differs.
                    ListViewItem lvi = new ListViewItem(oldNames[i], 0);
                    if (string.Compare(newNames[i], oldNames[i]) != 0)
                    {
                        lvi.SubItems.Add(newNames[i]);
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }
                    listViewChanges.Items.Add(lvi);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // In finally so the counter, painting and cursor are restored even if filling the
                // list fails.
                drawing--;
                listViewChanges.EndUpdate();
                listViewChanges.Cursor = cursor;
            }
            //Ensure that a legal column is selected
            {
                // Runs after drawing is lowered and makes the first column the one being edited;
                // the table needs at least one column here.
                listViewChanges.Items[0].Selected = true;
                toBeChanged = 0;
            }
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------------------------ShowChangeArea
        /// <summary>
        /// Updates the screen with the data from the selected field and then sets the focus as
        /// requested.
        /// </summary>
        /// <param name="SetFocusToNew">If true the Focus is set in the text field, if false the focus is set in the 
        /// List of Options.</param>
        //-YS-------------------------------------------------------------------------------------------------------------
        private void ShowChangeArea(bool SetFocusToNew)
        {
            // Does nothing while another update is in progress, so callers lower drawing before
            // calling it.
            if (drawing > 0)
            {
                return;
            }
            drawing++;
            try
            {
                if (toBeChanged < 0)
                {
                    labelNameOld.Text = "";
                    textNameNew.Text = "";
                    textNameNew.Enabled = false;
                }
                else
                {
                    // Columns are numbered from 1 for the user, so toBeChanged 0 shows as column
                    // 1.
                    labelNameOld.Text = AllTexts.INF_File_Column + " " + (toBeChanged + 1).ToString() + " " + AllTexts.INF_New_Name;
                    // An empty pending name is replaced by the original and stored, so a selected
                    // column never opens with a blank box.
                    if (newNames[toBeChanged] == "")
                    {
                        newNames[toBeChanged] = oldNames[toBeChanged];
                    }
                    // Set while drawing is raised, so textNameNew_TextChanged ignores it and does
                    // not record the name again.
                    textNameNew.Text = newNames[toBeChanged];
                    textNameNew.Select();
                    textNameNew.Enabled = true;
                    if (SetFocusToNew)
                    {
                        textNameNew.Focus();
                    }
                    else
                    {
                        listViewChanges.Select();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            drawing--;
        }

        //+TS-------------------------------------------------------------------------------------------------------------
        //---------------------------------------------------------------------------------------------------------- ChangesOK
        //-YS-------------------------------------------------------------------------------------------------------------
        private bool ChangesOK()
        {
            try
            {
                // Empty pending names become the originals before the duplicate check, and this
                // stays in newNames even if the check fails.
                for (int i = 0; i < numberOfColumns; i += 1)
                {
                    if ((newNames[i] == null) || (newNames[i] == ""))
                    {
                        newNames[i] = oldNames[i];
                    }
                }
                StringBuilder strErr = new StringBuilder();
                // Each pair of columns is compared once, ignoring case, so Name and NAME clash; a
                // name shared by three columns is listed three times, once for each of the pairs
                // (1,2), (1,3) and (2,3).
                for (int i = 0; i < numberOfColumns; i += 1)
                {
                    string str1 = newNames[i];
                    for (int j = i + 1; j < numberOfColumns; j += 1)
                    {
                        string str2 = newNames[j];
                        if (string.Compare(str1, str2, true) == 0)
                        {
                            strErr.Append(" " + str1);
                        }
                    }
                }
                if (strErr.Length > 0)
                {
                    MessageBox.Show(strErr.ToString() + Environment.NewLine + AllTexts.ERR_Rename_Duplicate,
                                    AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Rebuilds the list with the names as they now stand, including blanks just
                    // filled back in, and selects the first column.
                    this.ChangesList();
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Any failure counts as not OK, so ChangesDo does not run.
                return false;
            }
            return true;
        }
        //+TS-------------------------------------------------------------------------------------------------------------
        //---------------------------------------------------------------------------------------------------------- ChangesDo
        //-YS-------------------------------------------------------------------------------------------------------------
        private void ChangesDo()
        {
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            bool changes = false;
            try
            {
                // Changed Columns first get temporary unique names and then their new names, so
                // names swapped between Columns do not clash. If a rename throws partway
                // through, the earlier renames stay on the Table and the dialog stays open.
                for (int i = 0; i < numberOfColumns; i += 1)
                {
                    // The same test is used in both passes, so the same columns that get a
                    // temporary name get their final name.
                    if ((newNames[i] != null) && (newNames[i] != "") && (newNames[i] != oldNames[i]))
                    {
                        changes = true;
                        // Format N gives 32 hex digits with no hyphens, a new value each call, so
                        // the temporary names do not collide with each other in practice.
                        dt.Columns[i].ColumnName = Guid.NewGuid().ToString("N");
                    }
                }
                for (int i = 0; i < numberOfColumns; i += 1)
                {
                    if ((newNames[i] != null) && (newNames[i] != "") && (newNames[i] != oldNames[i]))
                    {
                        dt.Columns[i].ColumnName = newNames[i];
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = cursor;
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.Cursor = cursor;
            // OK tells the caller the table changed; if every name matched its original the dialog
            // returns Cancel even though Apply was pressed.
            if (changes)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            this.Close();
        }
    }
}
