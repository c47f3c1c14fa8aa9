using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Class to show a details of an open window to allow data be changed.
    /// </summary>
    public partial class FormDataMerge : Form
    {
        private readonly Companion mainClass;                   // Access to the main class
        private readonly ProjectDistinct pdMain;                // Access to the project distinct structure

        private string strRecordsMain;                          // Ends in colon and space to blank so number can be added
        private string strRecordsMerge;                         // Ends in colon and space to blank so number can be added
        private string strRecordsNow;                           // Ends in colon and space to blank so number can be added
        private FormDataOpen formDO;                            // Form to show details of the load
        private DataFileDataList dfdl;                          // List of opened files
        private DataFileData dfd;                               // Details of the opened file
        private DateTime dtWhenOpened;                          // When the data one was opened

        private DataRecordBlock drb;                            // Definition and access to data being written to
        private SpreadFileDetails sfd;                          // Access to datbase being loaded

        private TypeOfMerge tom;                                // The type of merge from the file
        private int columnIsEntry;                              // Which column in the merge file is Entry (-1 if no)
        private int columnIsValue;                              // Which column in the merge file is Value (-1 if no)

        private int howManyMergeFiles;                          // The total number of merge files selected
        private int thisMergeFile;                              // The next merge file to handle (index 1)
        private string[] strMergeFiles;                         // The full file names
        private string strMainFileName;                         // The main file name (used if saved)
        private string strMergeFileName;                        // The merge file name (used in log contents)
        private bool hasMergedData;                             // Data has been merged (so do need to keep window open)

        private List<MergeColumnDetails> mcdList;               // The columns involved in the merge
        private List<MergeEntryValue> mevList;                  // The entry contents to be merged
        private Dictionary<string, long> rowList;               // Merge rows unique text against merge row id
        private RowUsed[] usedRowList;                          // Merge rows use type

        private MergeColumnDetails mcdOther;                    // The column ID for the merge if not serial
        private MergeColumnDetails mcdSerial;                   // The serial merge column
        private bool ignoreCase;                                // When checking IDs

        /// <summary>
        /// New window.
        /// </summary>
        /// <param name="mainClassIn">Access to the main class.</param>
        /// <param name="pdMainIn">Access to the project distinct structure.</param>
        public FormDataMerge( Companion mainClassIn, ProjectDistinct pdMainIn )
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion; // Set up help provider
        }

        /// <summary>
        /// Called as the window is opening.
        /// </summary>
        private void FormDataMerge_Load( object sender, EventArgs e )
        {
            strRecordsMain = labelMergeMainFileRecords.Text;
            strRecordsMerge = labelMergeFileRecords.Text;
            strRecordsNow = labelMergeRecordsNow.Text;
            // Special response numbers are loaded once when the window opens, before any entry is
            // checked.
            pdMain.Pdp.Entries.GetAllSpecialResponseNumbers();

            dtWhenOpened = DateTime.Now; // Used when writing histories
            // Closing is hooked in here, not in the designer, so the handler is only added once
            // the window has loaded.
            Closing += Closing_Click;

            DisplayAtStartup();
        }

        /// <summary>
        /// Control when closing from X top right.
        /// </summary>
        private void Closing_Click( object sender, CancelEventArgs e )
        {
            // Closing while the open window is still loading closes that window and cancels this
            // close, so loading stops first.
            if ( ( dfd != null ) && ( dfd.IsLoadingNow ) && ( formDO != null ) )
            {
                formDO.Close();
                formDO = null;
                e.Cancel = true;
                return;
            }

            Owner.Activate();
        }

        /// <summary>
        /// From the Form Data Open with an open new file.
        /// </summary>
        private void formDO_DataOpenNewFile( object sender, EventArgs e )
        {
            try
            {
                // The file now in use is closed and its history written before the one just opened
                // is taken.
                StopUsingFile();

                // The list from the open window is read only at index 0, so only the first opened
                // file is used.
                int newFile = dfdl[ 0 ];
                dfd = mainClass.dfdc[ newFile ];
                drb = dfd.drb;
                dtWhenOpened = DateTime.Now; // Used when writing histories
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// From the Form Data Open on file load closed.
        /// </summary>
        private void formDO_DataOpenFinished( object sender, CancelEventArgs cea )
        {
            formDO = null;
            if ( cea.Cancel )
            {
                DisplayAtStartup();
                return;
            }

            try
            {
                if ( dfd != null )
                {
                    strMainFileName = dfd.strFullName;
                }

                else
                {
                    strMainFileName = "";
                }

                // DtModified is a working copy that takes all merge edits. It is saved in place of
                // DataTable, and DataTable stays unchanged until the raw save swaps the two.
                drb.DtModified = drb.DataTable.Copy();              // Get an extra copy of the datatable
                foreach ( DataRow dr in drb.DtModified.Rows )       // Reset its scratch pad
                {
                    // Column 3 is the change flag that MergeDo sets to 1 on every row it edits. It
                    // must begin at 0 so that only rows touched by this merge are checked again.
                    dr[ 3 ] = 0;
                }

                // AcceptChanges clears the pending row states in the source table, so the copy and
                // the original start out the same.
                drb.DataTable.AcceptChanges();                      // Needed for a copy
                DisplayAtMainOpen();                                // Perform some checks
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Click on to open an existing file.
        /// </summary>
        private void buttonMergeOpen_Click( object sender, EventArgs e )
        {
            // Merged data is kept only in memory until it is saved. Opening another file throws it
            // away, so the user is asked first.
            if ( hasMergedData )
            {
                // Warn before closing another file
                if ( MessageBox.Show( AllTexts.QUE_Project_Reopen, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }
            }

            dfdl = new DataFileDataList();

            // These are the settings used to opening a file
            DataFileOptions dfo = new DataFileOptions( 0, false, true );
            try
            {
                formDO = new FormDataOpen( mainClass, pdMain, dfdl, DataReadRequest.Normal, dfo );
                AddOwnedForm( formDO );

                formDO.DataOpenNewFile += formDO_DataOpenNewFile;
                formDO.DataOpenFinished += formDO_DataOpenFinished;
                formDO.Show();
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Click on to open a new empty file.
        /// </summary>
        private void buttonMergeNew_Click( object sender, EventArgs e )
        {
            if ( hasMergedData )
            {
                // Warn before closing another file
                if ( MessageBox.Show( AllTexts.QUE_Project_Reopen, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
                {
                    return;
                }
            }

            strMainFileName = "";
            dfd = null;
            drb = new DataRecordBlock( pdMain.Pdp ); // Start a new DRB
            // The data set must exist before it is copied. DataTable.Copy on a table that is not
            // there would fail.
            drb.MakeDataSet(); // Needs to be so table exists at the start
            // A new empty file has no rows, so none need the scratch-flag reset used in
            // formDO_DataOpenFinished.
            drb.DtModified = drb.DataTable.Copy(); // Get an extra copy of the datatable
            DisplayAtMainOpen();                   // Perform some checks
        }

        /// <summary>
        /// Click to set multi-code CSV type.
        /// </summary>
        private void checkBoxPortable_CheckedChanged( object sender, EventArgs e )
        {
            textBoxMultiSplit.Enabled = !checkBoxPortable.Checked;
            checkBoxAllOnes.Enabled = !checkBoxPortable.Checked;
            labelMultiSplit.Enabled = !checkBoxPortable.Checked;
        }

        /// <summary>
        /// Actions for the button for opening merge files.
        /// </summary>
        private void buttonMergeFileOpen_Click( object sender, EventArgs e )
        {
            openFileDialogCSV.InitialDirectory = mainClass.GetProjectDirectory();
            if ( openFileDialogCSV.ShowDialog() != DialogResult.OK )
            {
                return;
            }

            if ( openFileDialogCSV.FileNames == null )
            {
                return;
            }

            // Files are handled one at a time. Each press of merge moves on to the next file until
            // thisMergeFile reaches the total.
            howManyMergeFiles = openFileDialogCSV.FileNames.Length;
            if ( howManyMergeFiles < 1 )
            {
                return;
            }

            buttonMergeFileOpen.Enabled = false;
            strMergeFiles = new string[ howManyMergeFiles ];
            for (int loop = 0; loop < howManyMergeFiles; loop++ )
            {
                strMergeFiles[ loop ] = openFileDialogCSV.FileNames[loop];
            }

            // thisMergeFile counts from 1, so the path is at strMergeFiles[thisMergeFile - 1].
            thisMergeFile = 1;
            GetNextMergeFile();
        }

        /// <summary>
        /// Get the current opened merge file.
        /// </summary>
        private void GetNextMergeFile()
        {
            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // In case any have already been read
                sfd = null;
                tom = TypeOfMerge.Unknown;
                columnIsEntry = -1;
                columnIsValue = -1;

                mcdOther = null;
                mcdSerial = null;

                rowList = new Dictionary<string, long>();

                DisplayAtMergeOpen();
                sfd = new SpreadFileDetails() { StrFullFileName = strMergeFiles[ thisMergeFile - 1 ], HeaderLine = 1, DataStartRow = 2, CftSpread = CSVFileType.Unknown };
                strMergeFileName = sfd.StrFullFileName;

                sfd.ElLogSpread = new EntryLog( AllTexts.INF_Log_Load, strMergeFileName );
                if ( sfd.CftSpread == CSVFileType.Unknown )
                {
                    // Work out the file type from its extension
                    sfd.CftSpread = HandleSpread.GetSpreadFileType( strMergeFileName );
                }

                // Spreadsheet formats need a worksheet chosen before they load. Other types load
                // straight away.
                if ( ( sfd.CftSpread == CSVFileType.OpenOffice ) || ( sfd.CftSpread == CSVFileType.Basic ) || ( sfd.CftSpread == CSVFileType.Excel ) || ( sfd.CftSpread == CSVFileType.OpenXML ) || ( sfd.CftSpread == CSVFileType.QuantumPSMRDA ) )
                {

                    // For the Spreadsheet file type, get a worksheet to work with
                    if ( !SpreadDataTools.OpenSpreadData( pdMain.Pdp, sfd ) )
                    {
                        Cursor = saveCursor;
                        return;
                    }
                }

                // Open the table read to save records
                SpreadDataTools.LoadSpreadFileToDataSet( sfd );
                if ( sfd.ElLogSpread.HasContents )
                {
                    FormLog flSpreadContents = new FormLog( mainClass, sfd.ElLogSpread, AllTexts.QUE_Ask_Proceed );

                    if ( flSpreadContents.ShowDialog() != DialogResult.OK ) // Open the window, wait till it finishes
                    {
                        // User did not confirm the contents
                        Cursor = saveCursor;
                        return;
                    }
                }

                // Get a new dictionary
                rowList = new Dictionary<string, long>( sfd.DtInUse.Rows.Count );
                CheckMergeFile();
            }

            catch ( Exception ex )
            {
                Cursor = saveCursor;
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                return;
            }

            Cursor = saveCursor;
            return;
        }

        /// <summary>
        /// Check if the focus has finished.
        /// </summary>
        private void checkBoxMergeMulti_CheckedChanged( object sender, EventArgs e )
        {
            if ( checkBoxMergeMulti.Checked )
            {
                // Adding to multi answers and clearing on blanks conflict, so choosing add turns
                // blank clearing off.
                checkBoxMergeBlanks.Checked = false;
            }
        }

        /// <summary>
        /// Actions for the button for doing the merge.
        /// </summary>
        private void buttonMergeDo_Click( object sender, EventArgs e )
        {
            MergeDo();
            labelMergeRecordsNow.Text = strRecordsNow + drb.DtModified.Rows.Count.ToString();

            // The save buttons are enabled only after the last file has been merged.
            if ( thisMergeFile >= howManyMergeFiles )
            {
                buttonMergeFileOpen.Enabled = true;
                buttonMergeSaveCSV.Enabled = true;
                buttonMergeSaveRaw.Enabled = true;
                if ( howManyMergeFiles > 1 )
                {
                    buttonMergeDo.Text = "Merge data now";
                    labelMergeFileFolder.Text = "";
                    labelMergeFileName.Text = "";
                    labelMergeFileWhich.Text = "";
                    labelMergeFileRecords.Text = "";
                }
                return;
            }

            // Move onto next file
            thisMergeFile++;
            GetNextMergeFile();
        }

        /// <summary>
        /// Actions for the button for saving the new data as CSV.
        /// </summary>
        private void buttonMergeSaveCSV_Click( object sender, EventArgs e )
        {
            MergeSaveAsCSV();
        }

        /// <summary>
        /// Actions for the button for saving the new data as raw data.
        /// </summary>
        private void buttonMergeSaveRaw_Click( object sender, EventArgs e )
        {
            MergeSaveAsRaw();
        }

        /// <summary>
        /// Check the file to see what type of control it is.
        /// </summary>
        private void CheckMergeFile()
        {
            try
            {
                ignoreCase = false;
                if ( ( sfd == null ) || ( sfd.DtInUse == null ) )
                {
                    DisplayAtMainOpen();
                    return;
                }

                if ( sfd.DtInUse.Rows.Count == 0 )
                {
                    // Nothing there
                    MessageBox.Show( AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                    DisplayAtMainOpen();
                    labelMergeFileRecords.Text = strRecordsMerge + "0";
                    return;
                }

                // Work out what can be done, is type serial, entry/variable name or definition name
                bool tryDefinition = false;
                bool tryEntryName = false;
                string strColName = sfd.DtInUse.Columns[ 0 ].ColumnName;
                // Only the first column decides the merge type. A serial name gives Serial, or
                // Coding when both Entry and Value columns exist. "Definition" gives a filter
                // merge, and any other entry name gives OtherID.
                if ( General.IsSerialName( strColName ) ) // Can just be "Serial" or "Serial (Name)"
                {
                    tryEntryName = true;
                }

                else if ( String.Compare( strColName, "Definition", true ) == 0 )
                {
                    tryDefinition = true;
                }

                // The Entry and Value names are found anywhere and ignoring case. If a name
                // appears twice, the last one found is used.
                for ( int i = 0; i < sfd.DtInUse.Columns.Count; i++ )
                {
                    string strTestName = sfd.DtInUse.Columns[ i ].ColumnName;
                    if ( String.Compare( strTestName, "Entry", true ) == 0 )
                    {
                        columnIsEntry = i;
                    }

                    if ( String.Compare( strTestName, "Value", true ) == 0 )
                    {
                        columnIsValue = i;
                    }
                }

                if ( tryEntryName )
                {
                    // The serial column in the main data is always column 1, the same column
                    // MergeDo reads as the row serial.
                    mcdSerial = new MergeColumnDetails( 0, 0 ) { entry = pdMain.Pdp.MakeSerialEntry(), ColInMain = 1 };
                    if ( ( columnIsEntry >= 0 ) && ( columnIsValue >= 0 ) )
                    {
                        tom = TypeOfMerge.Coding;
                    }

                    else
                    {
                        tom = TypeOfMerge.Serial;
                    }
                }

                else if ( tryDefinition )
                {
                    // The columns entry and name were not in this file so move on to definition merge
                    if ( ( columnIsEntry >= 0 ) && ( columnIsValue >= 0 ) )
                    {
                        tom = TypeOfMerge.Definition;
                    }
                }

                else
                {
                    // Get Entry type and RecType and UseID and Name, UseID is it matches main data otherwise its value could have been used elsewhere
                    // In main needs to be a used text entry and a serial
                    for ( int i = 0; i < drb.EntryCollection.Count; i++ )
                    {
                        Entry ent = drb.EntryCollection[ i ];
                        if ( String.Compare( strColName, ent.Name, true ) == 0 )
                        {
                            // Doesn't need a repeatd block
                            if ( ent.IsQuestionOrVariable || ent.EntryType == EntryTypes.Variable )
                            {
                                tom = TypeOfMerge.OtherID;
                                // Asking about case only makes sense for text IDs. Numeric IDs
                                // keep exact matching.
                                if ( ent.HasResponseAsText )

                                // Name locates an entry
                                {
                                    if ( MessageBox.Show( AllTexts.QUE_Ignore_Case, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
                                    {
                                        ignoreCase = true;
                                    }
                                }

                                // ColInMain comes from ColumnsInData at the same index as the
                                // entry, because entries and data columns share one index order.
                                mcdOther = new MergeColumnDetails( 0, 0 ) { entry = ent, ColInMain = drb.ColumnsInData[ i ] };
                                break;
                            }
                        }
                    }
                }

                // Fail if no value screen, or no data, or no entries
                if ( ( tom == TypeOfMerge.Unknown ) || ( sfd.DtInUse.Columns.Count <= 1 ) )
                {
                    MessageBox.Show( AllTexts.ERR_Merge_NotValid, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                    sfd.CloseAll();
                    return;
                }

                // Definition and Coding only change rows that already exist, so they are rejected
                // when the main data is empty.
                if ( drb.DtModified.Rows.Count == 0 )
                {
                    if ( ( tom == TypeOfMerge.Coding ) || ( tom == TypeOfMerge.Definition ) )
                    {
                        MessageBox.Show( AllTexts.ERR_Merge_NotWithEmpty, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        sfd.CloseAll();
                        return;
                    }
                }

                mcdList = new List<MergeColumnDetails>();
                mevList = new List<MergeEntryValue>();

                if ( ( tom == TypeOfMerge.Serial ) || ( tom == TypeOfMerge.OtherID ) )
                {
                    ScanMergeHeaders(); // Sets mcdList and mevList
                    if ( mcdList.Count == 0 )
                    {
                        MessageBox.Show( AllTexts.ERR_Merge_NotValid, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        sfd.CloseAll();
                        return;
                    }
                }

                DisplayAtMergeOpen();
                ScanMergeData(); // Sets usedRowList and rowList (and modifies mevList for coding)
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

        }

        /// <summary>
        /// Scan the headers of the merge file.
        /// </summary>
        private void ScanMergeHeaders()
        {
            EntryLog elLog = new EntryLog( AllTexts.INF_Log_Load, strMergeFileName );
            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                if ( tom == TypeOfMerge.Serial )
                {
                    mcdList.Add( mcdSerial );
                }

                else if ( tom == TypeOfMerge.OtherID )
                {
                    mcdList.Add( mcdOther );
                }

                // Column 0 is the match column, so only columns 1 and onward are matched to
                // entries.
                for ( int i = 1; i < sfd.DtInUse.Columns.Count; i++ )
                {
                    string strColName = sfd.DtInUse.Columns[ i ].ColumnName;
                    bool exactMatch = false;
                    bool multiSplit = false;
                    for ( int j = 0; j < drb.EntryCollection.Count; j++ )
                    {
                        Entry ent = drb.EntryCollection[ j ];
                        if ( String.Compare( strColName, ent.Name, true ) == 0 )
                        {
                            exactMatch = true;
                            // Only block questions that have an answer type in use are merged. Any
                            // other exact name match gets a notice that it was ignored.
                            if ( ( ent.EntryType == EntryTypes.BlockQuestion ) && ( ent.AnswerType != AnswerType.AuxNotUsed ) )
                            {
                                // An entire multi question, but no need to process
                                // Hence this tests for false return from AddToMerge
                                multiSplit = true;
                                AddToList( strColName, ent, i, j, 0, elLog );
                            }
                        }
                    }

                    // If no match, may be a multi question name with the response unique text added at end or the response number
                    // With or without _
                    // Not going to get to going beyond 1 - numbers in names
                    if ( !exactMatch )
                    {
                        int strLength = strColName.Length;
                        string strResponseNumber = "";

                        // Do any numbers exist on the end of the string
                        for ( int loop3 = strLength - 1; loop3 >= 0; loop3-- )
                        {
                            if ( !Char.IsDigit( strColName[ loop3 ] ) )
                            {
                                break;
                            }
                            strResponseNumber = strColName[ loop3 ].ToString() + strResponseNumber;
                        }

                        if ( strResponseNumber.Length > 0 )
                        {
                            // Does it have a non-letter or non-digit before the response number
                            int.TryParse( strResponseNumber, out int uniqueResponseNum );
                            // After this step strLength points at the separator before the digits.
                            // For "Q5_12", 5 - 2 - 1 = 2, so index 2 holds "_".
                            strLength -= strResponseNumber.Length + 1;
                            // A base of length 2 or more, or any response number above 0, is
                            // needed to try the split. The separator check then rules out plain
                            // names such as "Q10".
                            if ( ( strLength >= 2 ) || ( uniqueResponseNum > 0 ) ) // to allow for Q1e10
                            {
                                if ( !Char.IsLetterOrDigit( strColName[ strLength ] ) ) // Normally a _ at this point
                                {
                                    string strMulti = strColName.Substring( 0, strLength );
                                    for ( int j = 0; j < drb.EntryCollection.Count; j++ )
                                    {
                                        Entry ent = drb.EntryCollection[ j ];
                                        if ( String.Compare( strMulti, ent.Name, true ) == 0 )
                                        {
                                            // Split columns are taken only for a multi-category
                                            // question, and only when the suffix is no larger than
                                            // the number of responses.
                                            if ( ent is QuestionEntry quesEnt && quesEnt.AnswerType == AnswerType.AuxCategory && quesEnt.HasOnePlusResponses && ( uniqueResponseNum <= quesEnt.ResponseList.Count ) )
                                            {
                                                // Has to be an auxcategory text to match, old spss style used a common entry name for multiresp property, radio-like not <=
                                                multiSplit = true;
                                                AddToList( strColName, ent, i, j, uniqueResponseNum, elLog );
                                                exactMatch = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if ( !exactMatch )
                    {
                        elLog.AddFault( AllTexts.ERR_Column_NotUsed, strColName );
                    }

                    else if ( !multiSplit )
                    {
                        // Is a split of a radio question, no need to merge anything
                        // Warn that this column will not be used
                        elLog.AddInformation( AllTexts.INF_Column_Ignored, strColName );
                    }
                }
            }

            catch ( Exception ex )
            {
                Cursor = saveCursor;
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                return;
            }

            Cursor = saveCursor;

            if ( elLog.HasContents )
            {
                // Open the log file viewer
                FormLog flExceptions = new FormLog( mainClass, elLog, null );

                AddOwnedForm( flExceptions );
                flExceptions.Show();
            }
        }

        /// <summary>
        /// Add a column to the merge details, checks for multiple columns with the same entry.
        /// </summary>
        /// <param name="strColName">Spreadsheet column name.</param>
        /// <param name="entry">The entry being loaded.</param>
        /// <param name="loopCol">Spreadsheet column, needed for multi columns.</param>
        /// <param name="loopEntry">The corresponding entry loop.</param>
        /// <param name="multiResp">The multi name if used.</param>
        /// <param name="elLog">Log to record any problems.</param>
        private void AddToList( string strColName, Entry entry, int loopCol, int loopEntry, int multiResp, EntryLog elLog )
        {
            // Building the response-text dictionary once here saves rebuilding it for every cell.
            if ( entry is QuestionEntry quesEnt && quesEnt.HasResponseFromList && quesEnt.DictResponseTexts == null )
            {
                // Will speed resolution of text responses, as dictionary not do each time
                quesEnt.GetValidResponseTexts();
            }

            MergeColumnDetails mcd = null;
            foreach ( MergeColumnDetails mcd2 in mcdList )
            {
                if ( entry == mcd2.entry )
                {
                    mcd = mcd2;
                }
            }

            // Repeated columns for one entry are allowed only for multi-category entries, where
            // each one adds another split column. Any other repeat is logged and ignored.
            if ( mcd != null )
            {
                // Merge more than one column into this entry, do if they are multi columns
                if ( entry.AnswerType != AnswerType.AuxCategory ) // To save running this over a large list
                {
                    elLog.AddFault( AllTexts.ERR_Column_Duplicate, strColName );
                    return;
                }

                mcd.ColsInMerge.Add( loopCol );
                mcd.RespsInMerge.Add( multiResp );
                return;
            }

            // Column being loaded on its first one
            MergeColumnDetails mcdNew = new MergeColumnDetails( loopCol, multiResp ) { entry = entry, ColInMain = drb.ColumnsInData[ loopEntry ] };
            mcdList.Add( mcdNew );
        }

        /// <summary>
        /// Scan the merge file data columns provided in mcdList.
        /// </summary>
        private void ScanMergeData()
        {
            DataLog dlLog = new DataLog( AllTexts.INF_Log_Scan, strMergeFileName, 10000 );
            EntryLog elLog = null;
            if ( tom == TypeOfMerge.Definition )
            {
                // Definition has a contents log to add 
                elLog = new EntryLog( AllTexts.INF_Log_Scan, strMergeFileName );
            }

            dlLog.FirstIsRowNum = true;

            try
            {
                // There is one RowUsed slot for each merge row, indexed by row number. A new array
                // starts every slot at Unused.
                usedRowList = new RowUsed[ sfd.DtInUse.Rows.Count ];
                long loopBack = -1;
                foreach ( DataRow drMerge in sfd.DtInUse.Rows )
                {
                    loopBack++;
                    long UseID = 0; // The client serial number of this row
                    // Sheet rows are shown counting from the header, which is row 1. Data index 0
                    // is therefore displayed as row 2, and index 5 as row 7.
                    long ToOriginalDRBRow = loopBack + 2; // First row on screen is 2
                    string strInChars = "";

                    // A blank first cell can never give a match, whatever the merge type. The row
                    // is marked EmptyMatch, which keeps it out of added records and out of the
                    // unused report.
                    if ( drMerge[ 0 ] == DBNull.Value )
                    {
                        // No serial number, may exist for other IDs
                        // So log error message to log later
                        usedRowList[ loopBack ] = RowUsed.EmptyMatch;
                        RawSerialDetail rsd = new RawSerialDetail( ToOriginalDRBRow );
                        // The match entry is passed only when mcdList has items. For Definition
                        // and Coding merges mcdList is empty at this point, so the log gets null.
                        dlLog.AddItem( DataLogItemTypes.MergeEmptySerialValue, rsd, ( mcdList.Count > 0 ) ? mcdList[ 0 ].entry : null, strInChars );
                        continue;
                    }

                    // For Coding, the serial is read here so that every MergeEntryValue can later
                    // be tested against the main row's serial.
                    if ( tom == TypeOfMerge.Serial || tom == TypeOfMerge.Coding ) // Match on serial number
                    {
                        NewMergeValue nmvSerial = GetCellContent( ToOriginalDRBRow, drMerge, mcdSerial, dlLog );

                        // Gets serial from column one assumed to be a number
                        // As checked above, no need to check result
                        if ( nmvSerial.nvmt == NewValueMergeType.NewValue )
                        {
                            // Can leave a tom.coding merge
                            UseID = (long)nmvSerial.objValue;
                            strInChars = AllTexts.CON_Serial_Show + " " + UseID.ToString();
                        }
                    }

                    if ( tom == TypeOfMerge.Serial || tom == TypeOfMerge.OtherID )
                    {
                        // Need to check all columns here for above and Coding to match answer tests as not done for mevList
                        for ( int loop2 = 0; loop2 < mcdList.Count; loop2++ )
                        {
                            MergeColumnDetails mcd = mcdList[ loop2 ];
                            NewMergeValue nmv = GetCellContent( ToOriginalDRBRow, drMerge, mcd, dlLog );
                            // Only index 0 is the match column. The rest of this loop reads the
                            // other cells just to log faults early, and their values are read
                            // again in MergeDo.
                            if ( loop2 == 0 )
                            {
                                // This is the match columns only
                                if ( nmv.nvmt != NewValueMergeType.NewValue )
                                {
                                    usedRowList[ loopBack ] = RowUsed.FaultyMatch;
                                    RawSerialDetail rsdBad = new RawSerialDetail( ToOriginalDRBRow );
                                    dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsdBad, mcd.entry, strInChars );
                                    continue;
                                }

                                // checkBoxMergeMulti.Checked is a user option to ignore dupes

                                string strID = GetCell.GetStringFromDR( drMerge[ mcd.ColsInMerge[ 0 ] ] );
                                if ( ignoreCase )
                                {
                                    // Keys are stored upper case here when case is ignored.
                                    // MergeDo must upper-case the main value in the same way, or
                                    // lookups would miss.
                                    strID = strID.ToUpper();
                                }

                                // The first row with a given ID keeps it. Later rows with the same
                                // ID are marked DuplicateMatch and never merged.
                                if ( rowList.ContainsKey( strID ) )
                                {
                                    usedRowList[ loopBack ] = RowUsed.DuplicateMatch;
                                    RawSerialDetail rsdBad = new RawSerialDetail( ToOriginalDRBRow );
                                    if ( tom == TypeOfMerge.Serial )
                                    {
                                        dlLog.AddItem( DataLogItemTypes.MergeSerialDuplicate, rsdBad, mcd.entry, strInChars );
                                    }

                                    else
                                    {
                                        dlLog.AddItem( DataLogItemTypes.MergeOtherIDDuplicate, rsdBad, mcd.entry, strInChars );
                                    }
                                    continue;
                                }

                                // The stored value is the merge row index, which MergeDo uses to
                                // reach sfd.DtInUse.Rows and usedRowList.
                                rowList.Add( strID, loopBack );
                            }
                        }
                    }

                    if ( tom == TypeOfMerge.Definition || tom == TypeOfMerge.Coding )
                    {
                        // Two have to be handled at the end
                        RawSerialDetail rsd = new RawSerialDetail( ToOriginalDRBRow );
                        MergeEntryValue mev = new MergeEntryValue() { numRow = loopBack, Serial = UseID };

                        if ( tom == TypeOfMerge.Definition )
                        {
                            // In a Definition merge, column 0 holds a filter text, not a serial.
                            // Each row becomes a filter that every main row is tested against.
                            DefTestCollection dtc = new DefTestCollection( GetCell.GetStringFromDR( drMerge[ 0 ] ).Trim() ); // Name
                            CheckFilterClass.CheckBuildFilter( elLog, pdMain.Pdp, dtc );
                            // Only filters that check out as consistent are kept. Any other status
                            // marks the whole row faulty.
                            if ( dtc.DefinitionStatus != DefStatus.IsConsistent )
                            {
                                usedRowList[ loopBack ] = RowUsed.FaultyMatch;
                                dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, null, strInChars );
                                continue;
                            }

                            mev.dtc = dtc;
                        }

                        rsd = new RawSerialDetail( ToOriginalDRBRow );
                        // columnIsEntry and columnIsValue are both 0 or more here, because
                        // CheckMergeFile only picks Definition or Coding when both columns were
                        // found.
                        string strEntry = GetCell.GetStringFromDR( drMerge[ columnIsEntry ] ).Trim();
                        Entry newEntry = null;
                        int newCol = -1;

                        // Check entry name is valid
                        for ( int loop5 = 0; loop5 < drb.EntryCollection.Count; loop5++ )
                        {
                            Entry entTest = drb.EntryCollection[ loop5 ];
                            if ( String.Compare( strEntry, entTest.Name, true ) == 0 )
                            {
                                newEntry = entTest;
                                newCol = drb.ColumnsInData[ loop5 ];
                                break;
                            }
                        }

                        if ( newEntry == null )
                        {
                            usedRowList[ loopBack ] = RowUsed.FaultyMatch;
                            dlLog.AddItem( DataLogItemTypes.MergeFaultyEntry, rsd, null, strEntry ); // Cant lookup entry without it
                            continue;
                        }

                        // Check entry is valid for merge
                        if ( newEntry.EntryType != EntryTypes.BlockQuestion || newEntry.AnswerType == AnswerType.AuxNotUsed )
                        {
                            usedRowList[ loopBack ] = RowUsed.FaultyMatch;
                            dlLog.AddItem( DataLogItemTypes.MergeFaultyEntryType, rsd, null, strEntry ); // Cant lookup entry without it
                            continue;
                        }

                        mev.entry = newEntry;
                        mev.ColInMain = newCol;

                        MergeColumnDetails mcd = new MergeColumnDetails( 0, 0 ) { entry = newEntry, ColInMain = newCol };
                        object objCell = drMerge[ columnIsValue ];

                        NewMergeValue nmv = null;
                        if ( newEntry.AnswerType == AnswerType.AuxCategory )
                        {
                            nmv = GetCellContentMulti( rsd, objCell, drMerge, mcd, dlLog );
                        }

                        else
                        {
                            nmv = GetCellContentOther( rsd, objCell, drMerge, mcd, dlLog );
                        }

                        if ( nmv.nvmt == NewValueMergeType.FaultyValue )
                        {
                            // Is a bad contents, log already added
                            usedRowList[ loopBack ] = RowUsed.FaultyMatch;
                            continue;
                        }

                        mev.objReplace = nmv;
                        mevList.Add( mev );
                    }
                }
                // The scan can write DBNull or rebuilt text back into merge cells. AcceptChanges
                // commits those edits, so MergeDo reads the cleaned cells.
                sfd.DtInUse.AcceptChanges();
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            // Open the log file viewer
            if ( dlLog.HasContents )
            {
                FormDataLog flExceptions = new FormDataLog( mainClass, dlLog );

                mainClass.AddOwnedForm( flExceptions );
                flExceptions.Show();
                flExceptions.BringToFront();
            }

            if ( ( tom == TypeOfMerge.Definition ) && ( elLog.HasContents ) )
            {
                FormLog flExceptions = new FormLog( mainClass, elLog, null );

                AddOwnedForm( flExceptions );
                flExceptions.Show();
                flExceptions.BringToFront();
            }
        }

        /// <summary>
        /// Check cell content and get new value for it or return false already class
        /// </summary>
        /// <param name="drMerge">Merge file row</param>
        /// <param name="mcd">MergeColumnDetails object to decide on values to save</param>
        /// <param name="dlLog">Log to be used if faulty cell found</param>
        private NewMergeValue GetCellContent( long UseID, DataRow drMerge, MergeColumnDetails mcd, DataLog dlLog )
        {
            try
            {
                // No need to check for blank cells to remove it, as that marks the row as used if its a match point

                // Work down entry types response-scale, question-scale, response-coded, question-coded, variable-other, question-other, block-other
                // If reads the existing response from main file into merge file, in existing ones just over-writes with update
                // Radio questions are part of question-scale as have no alternate list, compare text not number
                RawSerialDetail rsd = new RawSerialDetail( UseID );
                if ( mcd.entry.AnswerType == AnswerType.AuxCategory )
                {
                    if ( mcd.ColsInMerge.Count > 1 )
                    {
                        // Entries in several columns
                        return GetCellContentMultiSpread( rsd, drMerge, mcd, dlLog );
                    }

                    // Entry in only one column
                    // Just return responses
                    object objCell = drMerge[ mcd.ColsInMerge[ 0 ] ];
                    return GetCellContentMulti( rsd, objCell, drMerge, mcd, dlLog );
                }

                else
                {
                    object objCell = drMerge[ mcd.ColsInMerge[ 0 ] ];
                    return GetCellContentOther( rsd, objCell, drMerge, mcd, dlLog );
                }
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            return ( null );
        }

        /// <summary>
        /// Check cell content for multi-coded from an many-columns assumes no macros
        /// </summary>
        private NewMergeValue GetCellContentMultiSpread( RawSerialDetail rsd, DataRow drMerge, MergeColumnDetails mcd, DataLog dlLog )
        {
            try
            {
                List<MergeMulti> mmList = new List<MergeMulti>();
                int wasMulti = 0;

                // Has to be a question type response numbers
                for ( int loop = 0; loop < mcd.ColsInMerge.Count; loop++ )
                {
                    // wasMulti counts columns but is never read.
                    wasMulti++; // Could be -1 for not used
                    int oneCol = mcd.ColsInMerge[ loop ];
                    object cell = drMerge[ oneCol ];
                    if ( cell == DBNull.Value )
                    {
                        continue;
                    }

                    string strCell = GetCell.GetStringFromDR( cell ).Trim();
                    if ( string.IsNullOrWhiteSpace( strCell ) )
                    {
                        continue;
                    }

                    // Just look for 1s for this sub entry, checkBoxPortable does not apply
                    if ( checkBoxAllOnes.Checked )
                    {
                        // Treats anything else as not selected
                        if ( strCell == "0" )
                        {
                            // Zero is not selected
                            continue;
                        }
                        int numResp = MergeGetResponseNumber( strCell, mcd );

                        // 1 is just set to expected response number anything else is ignored
                        if ( strCell == "1" )
                        {
                            // RespsInMerge matches ColsInMerge by position. For a column named
                            // like "Q5_3" it holds 3, taken from the name's digits.
                            numResp = mcd.RespsInMerge[ loop ];
                        }

                        // Marked as blank or clear in any code for a multi
                        if ( strCell == "B" || strCell == "U" || strCell == "b" || strCell == "u" )
                        {
                            // int.MinValue marks a Clear entry that has no response number.
                            mmList.Add( new MergeMulti( TypeOfMultiMerge.Clear, int.MinValue ) );
                        }

                        else if ( strCell == "1" )
                        {
                            // Only a 1 is added here, as the response number for this column.
                            mmList.Add( new MergeMulti( TypeOfMultiMerge.Normal, numResp ) );
                        }
                    }

                    else
                    {
                        // Anything but zero else is handled
                        bool GotXs = false;
                        bool GotPlus = false;
                        string strOrigCell = strCell;
                        string strWork = String.Copy( strCell );
                        // A leading "-" removes the response and a leading "+" adds it. A bare "-"
                        // or "+" of length 1 is treated as the code text itself.
                        if ( strOrigCell[ 0 ] == '-' && strCell.Length > 1 )
                        {
                            GotXs = true;
                            strWork = strOrigCell.Substring( 1 );
                        }

                        else if ( strOrigCell[ 0 ] == '+' && strCell.Length > 1 )
                        {
                            GotPlus = true;
                            strWork = strOrigCell.Substring( 1 );
                        }

                        int numResp = MergeGetResponseNumber( strWork, mcd );
                        if ( numResp < 0 )
                        {
                            if ( !GotXs && !GotPlus )
                            {
                                // B or U in either case, with no sign, means clear. With a sign in
                                // front it is a fault.
                                if ( strOrigCell == "B" || strOrigCell == "U" || strOrigCell == "b" || strOrigCell == "u" )
                                {
                                    mmList.Add( new MergeMulti( TypeOfMultiMerge.Clear, int.MinValue ) );
                                    continue;
                                }
                            }

                            // Is not as expected so stop this lot from updating
                            dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strCell );
                            // Clear column for later error check
                            drMerge[ oneCol ] = DBNull.Value;
                            continue;
                        }

                        if ( GotXs )
                        {
                            mmList.Add( new MergeMulti( TypeOfMultiMerge.Remove, numResp ) );
                        }

                        else if ( GotPlus )
                        {
                            mmList.Add( new MergeMulti( TypeOfMultiMerge.Add, numResp ) );
                        }

                        else
                        {
                            mmList.Add( new MergeMulti( TypeOfMultiMerge.Normal, numResp ) );
                        }
                    }
                }

                if ( mmList.Count == 0 )
                {
                    // Test for uninstialised value or deliberate clear
                    return new NewMergeValue( NewValueMergeType.EmptyValue );
                }

                // MergeMulti.CompareTo orders by TypeOfMultiMerge first, so the sort puts Clear
                // first, then Remove, Normal and Add. Inside each type it goes by response number.
                // Because MergeDoMulti applies the list in order, a "B" clears the old codes
                // before any codes in the same cell are added. For example, "3 B -2" sorts to
                // Clear, Remove 2, Normal 3.
                mmList.Sort(); // Blank at start
                return new NewMergeValue( NewValueMergeType.NewValue, mmList );
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry );
            return ( new NewMergeValue( NewValueMergeType.FaultyValue ) );
        }

        /// <summary>
        /// Check cell content for multi-coded from a single column.
        /// </summary>
        private NewMergeValue GetCellContentMulti( RawSerialDetail rsd, object cell, DataRow drMerge, MergeColumnDetails mcd, DataLog dlLog )
        {
            try
            {
                if ( cell == DBNull.Value )
                {
                    return new NewMergeValue( NewValueMergeType.EmptyValue );
                }

                string strCell = GetCell.GetStringFromDR( cell ).Trim();
                if ( string.IsNullOrWhiteSpace( strCell ) )
                {
                    return new NewMergeValue( NewValueMergeType.EmptyValue );
                }

                List<MergeMulti> mmList = new List<MergeMulti>();
                char[] s = new char[ 1 ];
                // Portable mode splits on a single space. Otherwise the first character of the
                // separator box is used, and an empty box throws, which ends in a faulty value.
                if ( checkBoxPortable.Checked )
                {
                    s[ 0 ] = ' '; // Has to the a space, only one allowed
                }

                else
                {
                    s[ 0 ] = textBoxMultiSplit.Text[ 0 ]; // Character splitting multi numbers
                }

                // RemoveEmptyEntries drops empty parts, so "1;;3" gives 1 and 3.
                string[] strValues = strCell.Split( s, StringSplitOptions.RemoveEmptyEntries );
                List<int> respList = new List<int>();
                bool hasFaults = false;
                foreach ( string oneCell in strValues )
                {
                    // Has to be a question type response numbers
                    string strOneCell = oneCell.Trim();
                    if ( string.IsNullOrWhiteSpace( strOneCell ) )
                    {
                        continue;
                    }

                    bool GotXs = false;
                    bool GotPlus = false;
                    string strOrigCell = strOneCell;
                    string strWork = String.Copy( strOneCell );
                    // The length test uses the whole cell, not the single part. A one-character
                    // part such as "-" inside "1;-" is stripped to empty and then fails the
                    // lookup.
                    if ( strOrigCell[ 0 ] == '-' && strCell.Length > 1 )
                    {
                        GotXs = true;
                        strWork = strOrigCell.Substring( 1 );
                    }

                    else if ( strOrigCell[ 0 ] == '+' && strCell.Length > 1 )
                    {
                        GotPlus = true;
                        strWork = strOrigCell.Substring( 1 );
                    }

                    int numResp = MergeGetResponseNumber( strWork, mcd );
                    if ( numResp < 0 )
                    {
                        if ( !GotXs && !GotPlus )
                        {
                            if ( strOrigCell == "B" || strOrigCell == "U" || strOrigCell == "b" || strOrigCell == "u" )
                            {
                                mmList.Add( new MergeMulti( TypeOfMultiMerge.Clear, int.MinValue ) );
                                continue;
                            }
                        }

                        // Is not as expected so stop this lot from updating, put in error log           
                        dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strOneCell );
                        hasFaults = true;
                        continue;
                    }

                    if ( GotXs )
                    {
                        mmList.Add( new MergeMulti( TypeOfMultiMerge.Remove, numResp ) );
                    }

                    else if ( GotPlus )
                    {
                        mmList.Add( new MergeMulti( TypeOfMultiMerge.Add, numResp ) );
                    }

                    else
                    {
                        mmList.Add( new MergeMulti( TypeOfMultiMerge.Normal, numResp ) );
                    }
                }

                // An empty list here means every part failed or the cell held only separators. The
                // column is cleared and the value marked faulty so nothing is merged.
                if ( mmList.Count == 0 )
                {
                    // Test for uninstialised value or deliberate clear
                    if ( !hasFaults )
                    {
                        // Has no cells at all
                        dlLog.AddItem( DataLogItemTypes.MergeEmptySerialValue, rsd, mcd.entry );
                    }
                    drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
                    return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
                }

                // The sort puts Clear entries first, so a blank marker never wipes codes read from
                // the same cell. For example, "4;b" becomes Clear then Normal 4, and the result is
                // 4.
                mmList.Sort(); // Blank at start
                // The cell is rewritten to keep only the parts that parsed. When it is read again
                // during the merge there are no faults, so only good codes apply.
                if ( hasFaults )
                {
                    drMerge[ mcd.ColsInMerge[ 0 ] ] = MergeMultiToString( mmList );
                }

                return new NewMergeValue( NewValueMergeType.NewValue, mmList );
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry );
            return ( new NewMergeValue( NewValueMergeType.FaultyValue ) );
        }

        /// <summary>
        /// Check cell content for other entry types value.
        /// </summary>
        private NewMergeValue GetCellContentOther( RawSerialDetail rsd, object cell, DataRow drMerge, MergeColumnDetails mcd, DataLog dlLog )
        {
            try
            {
                if ( cell == DBNull.Value )
                {
                    return new NewMergeValue( NewValueMergeType.EmptyValue );
                }

                string strCell = GetCell.GetStringFromDR( cell ).Trim();
                if ( string.IsNullOrWhiteSpace( strCell ) )
                {
                    return new NewMergeValue( NewValueMergeType.EmptyValue );
                }

                if ( mcd.entry.AnswerType == AnswerType.AuxRadio )
                {
                    int numResp = MergeGetResponseNumber( strCell, mcd );
                    if ( numResp < 0 )
                    {
                        // A B or U that does not match a response clears a radio value. If a
                        // response text were actually "b", the lookup above would win first.
                        if ( strCell == "B" || strCell == "U" || strCell == "b" || strCell == "u" )
                        {
                            return new NewMergeValue( NewValueMergeType.ClearValue );
                        }

                        // Is not as expected so stop this lot from updating
                        dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strCell );
                        drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
                        return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
                    }

                    return new NewMergeValue( NewValueMergeType.NewValue, numResp );
                }

                if ( mcd.entry.AnswerType == AnswerType.AuxString || mcd.entry.AnswerType == AnswerType.AuxGrid )
                {
                    // Always copy over these types of values
                    if ( String.Compare( strCell, "BLANK", true ) == 0 )
                    {
                        return new NewMergeValue( NewValueMergeType.ClearValue );
                    }

                    else
                    {
                        return new NewMergeValue( NewValueMergeType.NewValue, strCell );
                    }
                }

                // Needed here just in case a serial check type is applied
                if ( strCell == "U" || strCell == "B" || strCell == "u" || strCell == "b" )
                {
                    return new NewMergeValue( NewValueMergeType.ClearValue );
                }

                if ( mcd.entry.AnswerType == AnswerType.AuxInteger )
                {
                    if ( !long.TryParse( strCell, out long longCell ) )
                    {
                        // Is not as expected so stop this lot from updating
                        dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strCell );
                        drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
                        return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
                    }

                    return new NewMergeValue( NewValueMergeType.NewValue, longCell );
                }

                if ( mcd.entry.AnswerType == AnswerType.AuxDecimal )
                {
                    if ( !double.TryParse( strCell, out double douCell ) )
                    {
                        // Is not as expected so stop this lot from updating
                        dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strCell );
                        drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
                        return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
                    }

                    return new NewMergeValue( NewValueMergeType.NewValue, douCell );
                }

                if ( mcd.entry.AnswerType == AnswerType.AuxDate )
                {
                    // A whole number is read only as YYYYMMDD. If it fails that conversion it is a
                    // fault, and it is not passed on to DateTime.TryParse.
                    if ( long.TryParse( strCell, out long longCell ) )
                    {
                        // Tests to see if in YYYYMMDD format
                        if ( longCell > 0 && DataConvertDT.YYYYMMDDToDateTime( longCell, out DateTime dtCell ) )
                        {
                            return new NewMergeValue( NewValueMergeType.NewValue, dtCell );
                        }
                    }

                    // Converts from text to a date, uses current culture
                    else if ( DateTime.TryParse( strCell, NumberFormatInfo.CurrentInfo, DateTimeStyles.None, out DateTime dtOut ) )
                    {
                        return new NewMergeValue( NewValueMergeType.NewValue, dtOut );
                    }

                    // Is not as expected so stop this lot from updating
                    dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strCell );
                    drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
                    return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
                }

                if ( mcd.entry.AnswerType == AnswerType.AuxTime )
                {
                    // A whole number is read only as HHMMSS, and one that fails goes to the fault
                    // path. Other text is parsed as a time with no date default.
                    if ( long.TryParse( strCell, out long longCell ) )
                    {
                        // Tests to see if in HHMMSS format
                        if ( longCell > 0 && DataConvertDT.HHMMSSToDateTime( longCell, out DateTime dtCell ) )
                        {
                            return new NewMergeValue( NewValueMergeType.NewValue, dtCell );
                        }
                    }

                    // Converts from text to a time, uses current culture
                    else if ( DateTime.TryParse( strCell, NumberFormatInfo.CurrentInfo, DateTimeStyles.NoCurrentDateDefault, out DateTime dtOut ) )
                    {
                        return new NewMergeValue( NewValueMergeType.NewValue, dtOut );
                    }

                    // Is not as expected so stop this lot from updating
                    dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strCell );
                    drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
                    return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
                }

                // Any answer type not handled above is logged as faulty.
                dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry, strCell );
                drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
                return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            dlLog.AddItem( DataLogItemTypes.MergeFaultySerialValue, rsd, mcd.entry );
            drMerge[ mcd.ColsInMerge[ 0 ] ] = DBNull.Value; // Clear column for later error check
            return new NewMergeValue( NewValueMergeType.FaultyValue ); // As can be a blank cell
        }

        /// <summary>
        /// Convert Merge file text to an matching data file response number, try singles and multis.
        /// </summary>
        /// <param name="strCell">Merge text cell content</param>
        /// <param name="mcd">The column being dealt with</param>
        /// <returns></returns>
        private int MergeGetResponseNumber( string strCell, MergeColumnDetails mcd )
        {
            try
            {
                // Special values not possible
                QuestionEntry quesOrig = (QuestionEntry)mcd.entry;
                string strLC = strCell.ToLower();

                // Plain numbers are tried as response numbers first. Text, and numbers with no
                // such response, fall back to a lowercase lookup of response text.
                if ( !int.TryParse( strCell, out int intResp ) ) // No need to check overflow
                {
                    // Try text of response
                    if ( quesOrig.DictResponseTexts == null )
                    {
                        quesOrig.GetValidResponseTexts();
                    }

                    // The key is strCell lowercased, so the lookup ignores case only if
                    // DictResponseTexts keys are lowercase too.
                    if ( quesOrig.DictResponseTexts.TryGetValue( strLC, out int intSingle ) )
                    {
                        return intSingle;
                    }

                    return ( -1 );
                }

                // Try a number
                Response resp = quesOrig.ResponseList.GetResponseNumber( intResp );
                if ( resp == null )
                {
                    // Try text of response
                    if ( quesOrig.DictResponseTexts == null )
                    {
                        quesOrig.GetValidResponseTexts();
                    }

                    if ( quesOrig.DictResponseTexts.TryGetValue( strLC, out int intSingle ) )
                    {
                        return intSingle;
                    }

                    return ( -1 );
                }

                // A response with no text counts as not found when the project rejects unallocated
                // codes.
                if ( pdMain.Pdp.RejectUnallocated && string.IsNullOrWhiteSpace( resp.Text ) )
                {
                    return ( -1 );
                }

                return resp.ResponseNumber;
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            // -1 is the failure value that every caller tests for with "< 0".
            return ( -1 );
        }

        /// <summary>
        /// Do the merge.
        /// </summary>
        private void MergeDo()
        {
            labelMergeUnmatched.Text = "";
            buttonMergeDo.Enabled = false;

            // Log to say what is being done
            DataLog dlLog = new DataLog( AllTexts.INF_Log_Scan, strMainFileName, 10000 );
            // The data record block logs into this run's log, so any checks it makes show up with
            // the merge faults.
            drb.dlLog = dlLog; // Update the log in the DRB file

            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                DataEditChecks dec = DataGeneral.DataEditChecksNormal( pdMain.Pdp.RejectUnallocated );

                // All the real work is done in here
                foreach ( DataRow dr in drb.DtModified.Rows ) // Matches serial number in data against serial number in files
                {
                    // No need to check for blank serial ID
                    long UseDataID = GetCell.GetLongFromDR( dr[ 1 ] ); // No need to check its a number, rows added to drb.drtable already have been checked
                    // Column 1 of the main table holds the serial number.
                    RawSerialDetail rsd = new RawSerialDetail( UseDataID, 0 );
                    DataRecordQuestionCheck drqc = new DataRecordQuestionCheck( dec, null, rsd, dr, dlLog );
                    bool changedData = false;
                    if ( tom == TypeOfMerge.Serial || tom == TypeOfMerge.OtherID ) // First column is the serial number, or the join one
                    {
                        // For Serial, mcdList[0] is the serial column made with ColInMain = 1. For
                        // OtherID it is the matched ID entry's data column.
                        object colTest1 = dr[ mcdList[ 0 ].ColInMain ];
                        if ( colTest1 != DBNull.Value )
                        {
                            string strID = GetCell.GetStringFromDR( colTest1 );
                            if ( ignoreCase )
                            {
                                strID = strID.ToUpper();
                            }

                            // Main rows with no match leave the merge data untouched. Their values
                            // are kept as they were.
                            if ( rowList.TryGetValue( strID, out long mergeRow ) ) // Find in merge rows
                            {
                                // A merge row can match several main rows when the main data
                                // repeats an ID. The second hit marks it UsedMoreThanOnce so the
                                // report at the end can list it.
                                if ( usedRowList[ mergeRow ] == RowUsed.UsedOnce )
                                {
                                    usedRowList[ mergeRow ] = RowUsed.UsedMoreThanOnce;
                                }

                                else if ( usedRowList[ mergeRow ] == 0 )
                                {
                                    usedRowList[ mergeRow ] = RowUsed.UsedOnce;
                                }

                                if ( !changedData )
                                {
                                    changedData = true;
                                    dr.BeginEdit();
                                }

                                // First one is the match column, other than that just merge columns
                                for ( int loop = 1; loop < mcdList.Count; loop++ )
                                {
                                    MergeColumnDetails mcd = mcdList[ loop ];
                                    // The cell is parsed again from the merge row, so any cleaning
                                    // done during the scan is already in place. GetCellContent
                                    // returns null if it throws, and then reading nvmt fails into
                                    // the outer catch.
                                    NewMergeValue nmv = GetCellContent( UseDataID, sfd.DtInUse.Rows[ (int)mergeRow ], mcd, dlLog );

                                    if ( nmv.nvmt == NewValueMergeType.ClearValue )
                                    {
                                        // Blank value, clear it
                                        dr[ mcd.ColInMain ] = DBNull.Value;
                                        continue;
                                    }

                                    if ( nmv.nvmt == NewValueMergeType.EmptyValue )
                                    {
                                        // Merge file cell is blank, user can save some time by replacing it
                                        if ( checkBoxMergeBlanks.Checked )
                                        {
                                            dr[ mcd.ColInMain ] = DBNull.Value;
                                        }
                                        continue;
                                    }

                                    if ( nmv.nvmt == NewValueMergeType.FaultyValue )
                                    {
                                        // Problem with merge data see log, data needs changing
                                        continue;
                                    }

                                    // Is a new value to change, clear it first if not multi-response
                                    if ( nmv.nvmt == NewValueMergeType.NewValue )
                                    {
                                        if ( mcd.entry.AnswerType == AnswerType.AuxCategory )
                                        {
                                            int[] oldMulti = DataConvert.GetMultiIntFromDataQuick( GetCell.GetStringFromDR( dr[ mcd.ColInMain ] ) );
                                            List<MergeMulti> mmList = (List<MergeMulti>)nmv.objValue;
                                            dr[ mcd.ColInMain ] = MergeDoMulti( oldMulti, mmList );
                                        }

                                        else
                                        {
                                            // Save for later use, size will be ignored
                                            dr[ mcd.ColInMain ] = nmv.objValue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if ( tom == TypeOfMerge.Definition || tom == TypeOfMerge.Coding ) // Definition name used here not a serial number, or combed with serial test
                    {
                        // Have already been stored in mevList from the scan phase
                        foreach ( MergeEntryValue mev in mevList )
                        {
                            if ( tom == TypeOfMerge.Definition )
                            {
                                DataLogItemTypes which = DataLogItemTypes.SerialChanged; // Just need any of the fault values here
                                bool invalidFilters = false;
                                // Each Definition value is applied to every main row for which its
                                // filter holds. One merge row can therefore change many main rows.
                                if ( !drb.IsDefinitionTrue( drqc, "", mev.dtc, ref invalidFilters, ref which ) )
                                {
                                    continue;
                                }
                            }

                            // With coding the serial also needs to match
                            if ( tom == TypeOfMerge.Coding && mev.Serial != UseDataID )
                            {
                                continue;
                            }

                            // The byte enum defaults to Unused, which is 0. A first match moves a
                            // row to UsedOnce and a later match moves it to UsedMoreThanOnce. Rows
                            // already marked EmptyMatch, FaultyMatch or DuplicateMatch in the scan
                            // keep that mark.
                            if ( usedRowList[ mev.numRow ] == RowUsed.UsedOnce )
                            {
                                usedRowList[ mev.numRow ] = RowUsed.UsedMoreThanOnce;
                            }

                            else if ( usedRowList[ mev.numRow ] == 0 )
                            {
                                usedRowList[ mev.numRow ] = RowUsed.UsedOnce;
                            }

                            if ( !changedData )
                            {
                                changedData = true;
                                dr.BeginEdit();
                            }

                            // Only values that parse are added to mevList, so objReplace is always
                            // a NewMergeValue here.
                            NewMergeValue nmv = (NewMergeValue)mev.objReplace; // Should not be null
                            if ( nmv.nvmt == NewValueMergeType.ClearValue )
                            {
                                // Blank value, clear it
                                dr[ mev.ColInMain ] = DBNull.Value;
                                continue;
                            }

                            if ( nmv.nvmt == NewValueMergeType.EmptyValue )
                            {
                                // Merge file cell is blank, user can save some time by replacing it
                                if ( checkBoxMergeBlanks.Checked )
                                {
                                    dr[ mev.ColInMain ] = DBNull.Value;
                                }
                                continue;
                            }

                            if ( nmv.nvmt == NewValueMergeType.FaultyValue )
                            {
                                // Problem with merge data has already been tested see checkBoxMergeMulti
                                continue;
                            }

                            // Is a new value to change, clear it first if not multi-response
                            if ( nmv.nvmt == NewValueMergeType.NewValue )
                            {
                                if ( mev.entry.AnswerType == AnswerType.AuxCategory )
                                {
                                    // Merge multi-responses over those done before
                                    int[] oldMulti = DataConvert.GetMultiIntFromDataQuick( GetCell.GetStringFromDR( dr[ mev.ColInMain ] ) );
                                    List<MergeMulti> mmList = (List<MergeMulti>)nmv.objValue;
                                    dr[ mev.ColInMain ] = MergeDoMulti( oldMulti, mmList );
                                }

                                else
                                {
                                    // Save for later use, size will be ignored
                                    dr[ mev.ColInMain ] = nmv.objValue;
                                }
                            }
                        }
                    }

                    if ( changedData )
                    {
                        // The scratch flag is set only for rows that were changed, so the final
                        // CheckSerialRaw pass looks at those rows alone.
                        dr[ 3 ] = 1; // Set the changed cell so can be rechecked later
                        dr.EndEdit();
                    }
                }

                // Go over the DataRows to accept any changes
                drb.DtModified.AcceptChanges();

                if ( tom == TypeOfMerge.Serial || tom == TypeOfMerge.OtherID )
                {
                    // Add new records for any not matched
                    if ( checkBoxMergeAdd.Checked )
                    {
                        for ( long loop = 0; loop < usedRowList.Length; loop++ )
                        {
                            // Only rows still Unused become new records. Rows that were empty,
                            // faulty or duplicate in the scan are never added.
                            if ( usedRowList[ loop ] == 0 )
                            {
                                // Row has not been used so start a new row for it
                                DataRow drInto = drb.DtModified.NewRow();
                                drInto.BeginEdit();
                                // Column 0 set to 2 marks the row for a full check later, in the
                                // way the inline note says.
                                drInto[ 0 ] = 2; // zzz so need a full scan
                                // Column 1 is 0 here. The newSerial read from it below is
                                // therefore 0 unless a merged column writes to column 1.
                                drInto[ 1 ] = 0; // New client serial number
                                // Column 2 keeps the 0-based merge row index, so faults in the new
                                // record can be traced back to the sheet.
                                drInto[ 2 ] = loop; // Set row so errors in new rows can be shown
                                // Column 3 is the scratch flag. It is reset to 0 when the main
                                // file opens, and a 1 here sends the row to CheckSerialRaw after
                                // the last merge file.
                                drInto[ 3 ] = 1; // Set the changed cell so can be rechecked later
                                for ( int loop2 = 0; loop2 < mcdList.Count; loop2++ )
                                {
                                    MergeColumnDetails mcd = mcdList[ loop2 ];
                                    // All columns are copied into a new record, including the
                                    // match column at index 0. This is what gives the new row its
                                    // ID.
                                    NewMergeValue nmv = GetCellContent( 0, sfd.DtInUse.Rows[ (int)loop ], mcd, dlLog );

                                    if ( nmv.nvmt == NewValueMergeType.NewValue )
                                    {
                                        // Assume all matched columns are replaced not added now, but the first one will not be changed in updates below
                                        if ( mcd.entry.AnswerType == AnswerType.AuxCategory )
                                        {
                                            // Merge multi-responses over those done before
                                            int[] oldMulti = new int[ 0 ];
                                            List<MergeMulti> mmList = (List<MergeMulti>)nmv.objValue;
                                            drInto[ mcd.ColInMain ] = MergeDoMulti( oldMulti, mmList );
                                        }

                                        else
                                        {
                                            // Save for later use, size will be ignored
                                            drInto[ mcd.ColInMain ] = nmv.objValue;
                                        }
                                    }
                                }

                                // The serial is read from the row after the merged columns are
                                // written, so a serial column that was just merged is taken into
                                // account.
                                long newSerial = GetCell.GetLongFromDR( drInto[ 1 ] ); // Cant just read its as is type dependant
                                drb.DtModified.Rows.Add( drInto );
                                // Marking the row UsedOnce means a second press of the merge
                                // button adds no copy, and the row is not reported as unused.
                                usedRowList[ loop ] = RowUsed.UsedOnce; // Click again button will not add these records again
                                RawSerialDetail rsd = new RawSerialDetail( newSerial, 0 );
                                DataRecordQuestionCheck drqc = new DataRecordQuestionCheck( dec, null, rsd, drInto, dlLog );
                            }
                        }
                        drb.DtModified.AcceptChanges();
                    }
                }

                // The validity check runs only after the last of the selected merge files. Rows
                // changed by earlier files keep their flag of 1 and are checked at the same time.
                if ( thisMergeFile >= howManyMergeFiles )
                {
                    // Reset the use of cells to allow next checks for valid data changes, only bother with last file
                    foreach ( DataRow dr in drb.DtModified.Rows )
                    {
                        // Column 3 is read as an int cast. This relies on every row having had 0
                        // or 1 written to it, both when the main file opened and when a row was
                        // added.
                        if ( (int)dr[ 3 ] == 1 )
                        {
                            RawSerialDetail rsd = new RawSerialDetail( GetCell.GetLongFromDR( dr[ 1 ] ), 0 );
                            DataRecordQuestionCheck drqc = new DataRecordQuestionCheck( dec, null, rsd, dr, dlLog );
                            drb.CheckSerialRaw( drqc );
                        }
                    }
                }
            }

            catch ( Exception ex )
            {
                Cursor = saveCursor;
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            Cursor = saveCursor;

            // Open the log file viewer
            if ( dlLog.HasContents )
            {
                FormDataLog flExceptions = new FormDataLog( mainClass, dlLog );

                mainClass.AddOwnedForm( flExceptions );
                flExceptions.Show();
                flExceptions.BringToFront();
            }

            // Do any unmerged rows
            dlLog = new DataLog( AllTexts.INF_Log_Scan, strMergeFileName, 10000 );
            dlLog.FirstIsRowNum = true;
            labelMergeUnmatched.Text = "";

            try
            {
                for ( long loop = 0; loop < usedRowList.Length; loop++ )
                {
                    // This uses the same offset as ScanMergeData, so index 0 is reported as sheet
                    // row 2.
                    long ToOriginalDRBRow = loop + 2; // First row on screen is 2
                    RowUsed ru = usedRowList[ loop ];
                    // Unused rows and rows used more than once are reported. Empty, faulty and
                    // duplicate rows were logged during the scan.
                    if ( ru == 0 )
                    {
                        RawSerialDetail rsd = new RawSerialDetail( ToOriginalDRBRow );
                        dlLog.AddItem( DataLogItemTypes.MergeNotUsed, rsd, null, GetDisplayTextForRow( loop ) );
                    }

                    else if ( ru == RowUsed.UsedMoreThanOnce )
                    {
                        RawSerialDetail rsd = new RawSerialDetail( ToOriginalDRBRow );
                        dlLog.AddItem( DataLogItemTypes.MergeUsedMultiple, rsd, null, GetDisplayTextForRow( loop ) );
                    }
                }
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            // Open the log file viewer
            if ( dlLog.HasContents )
            {
                FormDataLog flExceptions = new FormDataLog( mainClass, dlLog );

                mainClass.AddOwnedForm( flExceptions );
                flExceptions.Show();
                flExceptions.BringToFront();
            }

            hasMergedData = true;
        }

        /// <summary>
        /// Do the merge for a number of responses.
        /// </summary>
        /// <param name="origMulti">Original multi</param>
        /// <param name="MergeMultiList">Columns with changes inside</param>
        private string MergeDoMulti( int[] origMulti, List<MergeMulti> MergeMultiList )
        {
            List<int> mainMulti = new List<int>();
            foreach ( int orig in origMulti )
            {
                mainMulti.Add( orig );
            }

            // Now work on it
            bool anyPlusMinus = false;
            foreach ( MergeMulti mm in MergeMultiList )
            {
                if ( mm.tomm == TypeOfMultiMerge.Remove || mm.tomm == TypeOfMultiMerge.Add )
                {
                    anyPlusMinus = true;
                }
            }

            // If the list has no + or - item and the add-to-existing option is off, the old codes
            // are dropped first, so plain codes replace the old answer. Any + or - item keeps the
            // old codes, whatever the checkbox says.
            if ( !anyPlusMinus && !checkBoxMergeMulti.Checked ) // Sets non +- to clear all first
            {
                mainMulti = new List<int>();
            }

            foreach ( MergeMulti dataMM in MergeMultiList )
            {
                if ( dataMM.tomm == TypeOfMultiMerge.Clear )
                {
                    mainMulti = new List<int>();
                }

                else if ( dataMM.tomm == TypeOfMultiMerge.Remove )
                {
                    // List.Remove removes only the first match. The duplicate check on the add
                    // path keeps mainMulti free of repeats, so the first match is the only one.
                    mainMulti.Remove( dataMM.ResponseNumber );
                }

                else if ( !mainMulti.Contains( dataMM.ResponseNumber ) )
                {
                    mainMulti.Add( dataMM.ResponseNumber );
                }
            }

            // At the end sort and report
            mainMulti.Sort();
            return DataConvert.PutMultiToData( mainMulti.ToArray() );
        }

        /// <summary>
        /// Convert the list of multi changes to text.
        /// </summary>
        /// <param name="MergeMultiList">Columns with changes inside</param>
        private string MergeMultiToString( List<MergeMulti> MergeMultiList )
        {
            string strOut = "";
            foreach ( MergeMulti mm in MergeMultiList )
            {
                if ( mm.tomm == TypeOfMultiMerge.Clear )
                {
                    strOut += "B ";
                }

                else if ( mm.tomm == TypeOfMultiMerge.Remove )
                {
                    strOut += "-" + mm.ResponseNumber.ToString() + " ";
                }

                else if ( mm.tomm == TypeOfMultiMerge.Add )
                {
                    strOut += "+" + mm.ResponseNumber.ToString() + " ";
                }

                else if ( mm.tomm == TypeOfMultiMerge.Normal )
                {
                    strOut += mm.ResponseNumber.ToString() + " ";
                }
            }

            return strOut.TrimEnd();
        }

        /// <summary>
        /// Simple just use the first column whatever it is.
        /// </summary>
        private string GetDisplayTextForRow( long Row )
        {
            object obj = sfd.DtInUse.Rows[ (int)Row ][ 0 ];
            if ( obj == DBNull.Value )
            {
                return "";
            }

            return obj.ToString();
        }

        /// <summary>
        /// Save the new edited data as CSV.
        /// </summary>
        private bool MergeSaveAsCSV()
        {
            // Save new Spreadsheet File

            // Check if project is locked
            if ( !mainClass.CheckValidValue( 3023 ) ) // Can be old data locked
            {
                return ( false );
            }

            // Checks there is something to save, cant resave if not got all the coding values
            if ( drb.DtModified.Rows.Count == 0 )
            {
                MessageBox.Show( AllTexts.ERR_File_Empty, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                return ( false );
            }

            string strOpenFile = "";
            SpreadFileDetails sfd;
            try
            {
                // Get a CSV file
                string strUse = mainClass.GetProjectDirectory();

                // Current file location takes priority version
                if ( !string.IsNullOrWhiteSpace( strMainFileName ) )
                {
                    string strDir = Path.GetDirectoryName( strMainFileName );
                    if ( strDir != null )
                    {
                        strUse = Path.GetDirectoryName( strMainFileName );
                    }
                }

                List<string> dataFileName = new List<string> { drb.DataName };
                if ( !HandleCSV.ChooseCSV( mainClass, strUse, InputDataFileType.SaveCSV, dataFileName, ref strOpenFile, out sfd ) )
                {
                    return ( false );
                }
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                return ( false );
            }

            if ( sfd == null )
            {
                // User has abandoned request
                return ( false );
            }

            // CSV data is prepared and session markers are set before writing.
            CompanionTools.FixForCSVData( pdMain, this );
            drb.SetSessionZZZ();

            // The merged copy is written, as in MergeSaveAsRaw.
            DataTable dt = drb.DataTable;
            drb.DataTable = drb.DtModified;
            if ( sfd.CftSpread == CSVFileType.OpenXML )
            {
                HandleCSV.DataSaveOpenXML( pdMain.Pdp, drb, DataSelected.All, strOpenFile );
            }

            else
            {
                HandleCSV.DataSaveCSV( mainClass, drb, DataSelected.All, true, sfd );
            }
            drb.DataTable = dt;
            Close();
            return ( true );
        }

        /// <summary>
        /// Save the new edited data as raw.
        /// </summary>
        private void MergeSaveAsRaw()
        {
            // Check if project is locked
            if ( !mainClass.CheckValidValue( 3023 ) ) // Can be old data locked
            {
                return;
            }

            bool somethingSaved = false; // To show a MsgBox at end of routine if something was saved
            bool binary = pdMain.Pdp.BinaryDataFormat;
            SaveFileDialog savFile = null;
            RawDataDetails rddOutput = null;

            // Go write the file
            DataLog dlLog;
            Cursor saveCursor;
            long FinaliseNum;
            try
            {
                if ( binary )
                {
                    savFile = saveFileDialogRawBinary;
                }

                else
                {
                    savFile = saveFileDialogRawCharacter;
                }

                // No full filename yet but can default to current dir if valid
                // If current file has a path, then change to that directory, otherwise goto projectfile directory
                if ( !string.IsNullOrWhiteSpace( strMainFileName ) && Path.GetDirectoryName( strMainFileName ) != null )
                {
                    savFile.InitialDirectory = Path.GetDirectoryName( strMainFileName );
                }

                else
                {
                    savFile.InitialDirectory = mainClass.GetProjectDirectory();
                }

                if ( savFile.ShowDialog() != DialogResult.OK )
                {
                    return;
                }

                if ( savFile.FileName == null || savFile.FileName.Length == 0 )
                {
                    return;
                }

                // IBM requires fixed size to do .csi
                if ( drb.RawDataDetails != null && !drb.RawDataDetails.IsFixedLineSize && String.Compare( Path.GetExtension( savFile.FileName ), ".CSI", true ) == 0 )
                {
                    if ( drb.RawDataDetails.RawDataType == RawDataTypes.QuantumCBE )
                    {
                        MessageBox.Show( AllTexts.ERR_Raw_CBE, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        return;
                    }

                    else
                    {
                        MessageBox.Show( AllTexts.ERR_Raw_NotFixed, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        return;
                    }
                }

                rddOutput = new RawDataDetails( pdMain.Pdp );
                dlLog = new DataLog( AllTexts.INF_Log_Save, savFile.FileName, 10000 );

                // An unexpected extension only shows a warning. The file is still open and is
                // written.
                if ( rddOutput.RawDataOpenWrite( savFile.FileName, dlLog, false, out RawDataTypes rtdOut ) )
                {
                    if ( binary )
                    {
                        if ( rtdOut != RawDataTypes.VeldaTro_CBA && rtdOut != RawDataTypes.QuantumCBE && rtdOut != RawDataTypes.IBM_CBI )
                        {
                            MessageBox.Show( AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                    }

                    else
                    {
                        if ( rtdOut != RawDataTypes.VeldaTro_Character && rtdOut != RawDataTypes.VeldaTro_Unicode )
                        {
                            MessageBox.Show( AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }
                    }
                    somethingSaved = true;
                }

                // Open the log file viewer
                if ( dlLog.HasContents )
                {
                    FormDataLog flExceptions = new FormDataLog( mainClass, dlLog );

                    AddOwnedForm( flExceptions );
                    flExceptions.Show();
                }
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
                return;
            }

            if ( !somethingSaved )
            {
                return;
            }

            CompanionTools.FixDataLocations( pdMain, this );
            drb.SetSessionZZZ();

            dlLog = new DataLog( AllTexts.INF_Log_Save, rddOutput.FullFileName, 10000 );

            // Output as requested, create header for .ASC
            saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            FinaliseNum = 0;

            try
            {
                // Updates a History file if it exists
                HistoryFileLine hflOut = new HistoryFileLine( rddOutput.FullFileName, AllTexts.CON_Data_Save );
                // The history line is added before the data is written.
                hflOut.HistoryFileAdd();

                // Must use original rows not copy
                DataTable dt = drb.DataTable;
                drb.DataTable = drb.DtModified;
                FinaliseNum = RawDataTools.OutputRawDataPlus( mainClass.psMain, drb, DataSelected.All, null, rddOutput, dlLog );
                drb.DataTable = dt;
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            // Reset the cursor to the default for all controls.
            Cursor = saveCursor;

            // Open the log file viewer
            if ( dlLog.HasContents )
            {
                FormDataLog flExceptions = new FormDataLog( mainClass, dlLog );

                AddOwnedForm( flExceptions );
                flExceptions.Show();
                flExceptions.BringToFront();
            }

            MessageBox.Show( FinaliseNum.ToString() + AllTexts.INF_File_RecordsWritten + rddOutput.FullFileName, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information );
            rddOutput.Dispose();
            rddOutput = null;
            Close();
        }

        /// <summary>
        /// Stop using the current file.
        /// </summary>
        private void StopUsingFile()
        {
            DisplayAtStartup();

            if ( dfd != null )
            {
                // Save time file was used and write out close statement
                TimeSpan ts = DateTime.Now.Subtract( dtWhenOpened );
                // The time the file was open is stored in whole seconds.
                int iSeconds = (int)ts.TotalSeconds;
                HistoryFileLine hflOut = new HistoryFileLine( dfd.strFullName, AllTexts.CON_Data_Close ) { strValue = iSeconds.ToString() };
                hflOut.HistoryFileAdd();

                // An open file is closed through CompanionTools. A new empty block has no file, so
                // it is just cleared.
                CompanionTools.StopUsingFile( dfd, true );
                // Clean any previously closed files now this project is new
                dfd = null;
                mainClass.dfdc.ClearDead();
            }

            else if ( drb != null )
            {
                drb.ClearAll();
                drb = null;
            }
        }

        /// <summary>
        /// Set the controls at startup, clear everything.
        /// </summary>
        private void DisplayAtStartup()
        {
            try
            {
                labelMergeMainFileFolder.Text = "";
                labelMergeMainFileName.Text = "";
                labelMergeMainFileRecords.Text = "";
                buttonMergeFileOpen.Enabled = false;
                labelMergeType.Text = "";
                labelMergeFileFolder.Text = "";
                labelMergeFileName.Text = "";
                labelMergeFileRecords.Text = "";
                labelMergeUnmatched.Text = "";
                checkBoxMergeAdd.Enabled = false;
                checkBoxMergeBlanks.Enabled = false;
                checkBoxMergeMulti.Enabled = false;
                buttonMergeDo.Enabled = false;
                buttonMergeSaveCSV.Enabled = false;
                buttonMergeSaveRaw.Enabled = false;
                labelMergeRecordsNow.Text = "";
                hasMergedData = false;
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Set the controls when main data file is opened.
        /// </summary>
        private void DisplayAtMainOpen()
        {
            try
            {
                // Make sure these are set to blank if no data file is open
                if ( !string.IsNullOrWhiteSpace( strMainFileName ) )
                {
                    labelMergeMainFileFolder.Text = Path.GetDirectoryName( strMainFileName );
                    labelMergeMainFileName.Text = Path.GetFileName( strMainFileName );
                }

                else
                {
                    labelMergeMainFileFolder.Text = "";
                    labelMergeMainFileName.Text = "";
                }

                labelMergeMainFileRecords.Text = strRecordsMain + drb.DtModified.Rows.Count.ToString();
                buttonMergeFileOpen.Enabled = true;

                labelMergeType.Text = "";
                labelMergeFileFolder.Text = "";
                labelMergeFileName.Text = "";
                labelMergeFileRecords.Text = "";
                labelMergeUnmatched.Text = "";
                checkBoxMergeAdd.Enabled = false;
                checkBoxMergeBlanks.Checked = true;
                checkBoxMergeBlanks.Enabled = false;
                checkBoxMergeMulti.Enabled = false;
                // Adding unmatched rows is checked by default when the main data is empty, because
                // every merge row would be new.
                checkBoxMergeAdd.Checked = ( drb.DtModified.Rows.Count == 0 );
                buttonMergeDo.Enabled = false;
                labelMergeRecordsNow.Text = "";
                buttonMergeSaveCSV.Enabled = false;
                buttonMergeSaveRaw.Enabled = false;
                hasMergedData = false;
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Set the controls when merge data file is opened.
        /// </summary>
        private void DisplayAtMergeOpen()
        {
            try
            {
                // Make sure these are set to blank if no data file is open
                if ( dfd != null )
                {
                    labelMergeMainFileFolder.Text = Path.GetDirectoryName( dfd.strFullName );
                    labelMergeMainFileName.Text = Path.GetFileName( dfd.strFullName );
                }

                else
                {
                    labelMergeMainFileFolder.Text = "";
                    labelMergeMainFileName.Text = "";
                }
                labelMergeMainFileRecords.Text = strRecordsMain + drb.DtModified.Rows.Count.ToString();

                // Displays as determined, main file
                if ( tom == TypeOfMerge.Serial )
                {
                    labelMergeType.Text = AllTexts.INF_Merge_Serial;
                }

                else if ( tom == TypeOfMerge.OtherID )
                {
                    labelMergeType.Text = AllTexts.INF_Merge_Other.Replace( "ENTRY", mcdOther.entry.Name );
                }

                else if ( tom == TypeOfMerge.Definition )
                {
                    labelMergeType.Text = AllTexts.INF_Merge_Definition;
                }

                else if ( tom == TypeOfMerge.Coding )
                {
                    labelMergeType.Text = AllTexts.INF_Merge_Coding;
                }

                else
                {
                    labelMergeType.Text = AllTexts.ERR_Merge_NotValid;
                }

                if ( sfd != null )
                {
                    labelMergeFileFolder.Text = Path.GetDirectoryName( strMergeFileName );
                    labelMergeFileName.Text = Path.GetFileName( strMergeFileName );
                    if ( howManyMergeFiles > 1 )
                    {
                        labelMergeFileWhich.Text = "(" + thisMergeFile.ToString() + " of " + howManyMergeFiles.ToString() + ")";
                    }

                    else
                    {
                        labelMergeFileWhich.Text = "";
                    }

                    labelMergeFileRecords.Text = strRecordsMerge + sfd.DtInUse.Rows.Count.ToString();
                }

                else
                {
                    labelMergeFileFolder.Text = "";
                    labelMergeFileName.Text = "";
                    labelMergeFileRecords.Text = strRecordsMerge + "0";
                }

                labelMergeUnmatched.Text = "";
                if ( drb.DtModified.Rows.Count == 0 )
                {
                    checkBoxMergeAdd.Checked = true;
                }

                // Adding new records is only allowed for Serial merges into data that already has
                // rows. OtherID merges can still add rows if the box was checked by default.
                checkBoxMergeAdd.Enabled = ( tom == TypeOfMerge.Serial && drb.DtModified.Rows.Count > 0 ); // Makes no sense to add new files if the main one is empty
                checkBoxMergeBlanks.Enabled = true;
                if ( tom == TypeOfMerge.Coding )
                {
                    // Coding merges turn on adding to multi answers, so coded responses add to
                    // what is already there.
                    checkBoxMergeMulti.Checked = true;
                }
                checkBoxMergeMulti.Enabled = true;

                if ( howManyMergeFiles <= 1 )
                {
                    buttonMergeDo.Text = "Merge data now";
                }

                else
                {
                    buttonMergeDo.Text = "Merge data now" + " (" + thisMergeFile.ToString() + " of " + howManyMergeFiles.ToString() + ")";
                }
                buttonMergeDo.Enabled = true;
                labelMergeRecordsNow.Text = "";

                buttonMergeSaveCSV.Enabled = false;
                buttonMergeSaveRaw.Enabled = false;
                hasMergedData = false;
            }

            catch ( Exception ex )
            {
                MessageBox.Show( ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Single entry save while merging.
        /// </summary>
        public class MergeColumnDetails
        {
            /// <summary>
            /// Single entry change anywhere.
            /// </summary>
            public Entry entry { get; set; }

            /// <summary>
            /// Column in main file.
            /// </summary>
            public int ColInMain { get; set; }

            /// <summary>
            /// Column in merge file, multis can have more.
            /// </summary>
            public List<int> ColsInMerge { get; set; }

            /// <summary>
            /// Response in merge file, singles can have this to ignore responses.
            /// </summary>
            public List<int> RespsInMerge { get; set; }

            /// <summary>
            /// Default.
            /// </summary>
            public MergeColumnDetails()
            {
                ColsInMerge = new List<int>();
                RespsInMerge = new List<int>();
            }

            /// <summary>
            /// A single value.
            /// </summary>
            /// <param name="col">Column in main</param>
            /// <param name="resp">Response in main</param>
            public MergeColumnDetails( int col, int resp )
            {
                // Each new instance starts with one column and one response. AddToList adds the
                // rest for split multi columns.
                ColsInMerge = new List<int> { col };
                RespsInMerge = new List<int> { resp };
            }
        }

        /// <summary>
        /// Used to collect entry values until all values are dropped into main file.
        /// </summary>
        public class MergeEntryValue
        {
            /// <summary>
            /// Row in merge file.
            /// </summary>
            public long numRow { get; set; }

            /// <summary>
            /// Serial number to use for checks, only used for coding.
            /// </summary>
            public long Serial { get; set; }

            /// <summary>
            /// For definition test.
            /// </summary>
            public DefTestCollection dtc { get; set; }

            /// <summary>
            /// Entry to change. 
            /// </summary>
            public Entry entry { get; set; }

            /// <summary>
            /// Column in main data.
            /// </summary>
            public int ColInMain { get; set; }

            /// <summary>
            /// Value to merge.
            /// </summary>
            public object objReplace { get; set; }
        }

        /// <summary>
        /// New merged value altering the original.
        /// </summary>
        private class NewMergeValue
        {
            /// <summary>
            /// The action to merge.
            /// </summary>
            public NewValueMergeType nvmt { get; set; }

            /// <summary>
            /// The new value.
            /// </summary>
            public object objValue { get; set; }

            /// <summary>
            /// Initialises a small class with the standard action types.
            /// </summary>
            public NewMergeValue()
            {
            }

            /// <summary>
            /// Initialises a small class with the standard action types.
            /// </summary>
            public NewMergeValue( NewValueMergeType nvmtNew )
            {
                nvmt = nvmtNew;
                objValue = null;
            }

            /// <summary>
            /// Initialises a small class with the standard action types.
            /// </summary>
            public NewMergeValue( NewValueMergeType nvmtNew, object objValueNew )
            {
                nvmt = nvmtNew;
                objValue = objValueNew;
            }
        }

        /// <summary>
        /// For multi-resp data from merge file to add to potential existing one.
        /// </summary>
        private class MergeMulti : IComparable
        {
            /// <summary>
            /// Clear, remove, normal or add.
            /// </summary>
            public TypeOfMultiMerge tomm { get; set; }

            /// <summary>
            /// Whick response to do it to.
            /// </summary>
            public int ResponseNumber { get; set; }

            /// <summary>
            /// Initialises a small class.
            /// </summary>
            public MergeMulti()
            {
            }

            /// <summary>
            /// Initialises a small class.
            /// </summary>
            public MergeMulti( TypeOfMultiMerge tommNew, int ResponseNumberNew )
            {
                tomm = tommNew;
                ResponseNumber = ResponseNumberNew;
            }

            /// <summary>
            /// This call back method is can be called if sorting an array of this type.
            /// </summary>
            /// <param name="obj">Used by sort method.</param>
            /// <returns></returns>
            public int CompareTo( object obj )
            {
                // Rows are ordered by action type in the enum's order, then by response number.
                MergeMulti sfl = (MergeMulti)obj;

                if ( tomm > sfl.tomm )
                {
                    return ( 1 );
                }

                if ( tomm < sfl.tomm )
                {
                    return ( -1 );
                }

                if ( ResponseNumber > sfl.ResponseNumber )
                {
                    return ( 1 );
                }

                if ( ResponseNumber < sfl.ResponseNumber )
                {
                    return ( -1 );
                }

                return ( 0 );
            }
        }

        /// <summary>
        /// Type of merge that can happen.
        /// </summary>
        private enum TypeOfMerge
        {
            /// <summary>
            /// Not set yet.
            /// </summary>
            Unknown,

            /// <summary>
            /// Uses the serial number as a merge point.
            /// </summary>
            Serial,

            /// <summary>
            /// Uses a entry as a merge point.
            /// </summary>
            OtherID,

            /// <summary>
            /// Uses a filter to match as a merge point.
            /// </summary>
            Definition,

            /// <summary>
            /// Uses a serial and a definition as a merge point.
            /// </summary>
            Coding    
        }

        /// <summary>
        /// Type of merge to do on a multicolumn.
        /// </summary>
        private enum TypeOfMultiMerge
        {
            /// <summary>
            /// Clears existing contents.
            /// </summary>
            Clear,

            /// <summary>
            /// Removes a response.
            /// </summary>
            Remove,

            /// <summary>
            /// Standard up or down or over-write.
            /// </summary>
            Normal,

            /// <summary>
            /// Adds a response.
            /// </summary>
            Add
        }

        /// <summary>
        /// Status of a row.
        /// </summary>
        enum RowUsed : byte
        {
            /// <summary>
            /// Not used.
            /// </summary>
            Unused,

            /// <summary>
            /// Removed as blank.
            /// </summary>
            EmptyMatch,

            /// <summary>
            /// Faulty no data.
            /// </summary>
            FaultyMatch,

            /// <summary>
            /// Duplicated row.
            /// </summary>
            DuplicateMatch,

            /// <summary>
            /// Used only once.
            /// </summary>
            UsedOnce,

            /// <summary>
            /// Used multiple times.
            /// </summary>
            UsedMoreThanOnce
        }

        /// <summary>
        /// New value investigation details.
        /// </summary>
        enum NewValueMergeType
        {
            /// <summary>
            /// Unknown.
            /// </summary>
            Unknown,

            /// <summary>
            /// Clear.
            /// </summary>
            ClearValue,

            /// <summary>
            /// No value.
            /// </summary>
            EmptyValue,

            /// <summary>
            /// New value.
            /// </summary>
            NewValue,

            /// <summary>
            /// Faulty cell.
            /// </summary>
            FaultyValue
        }
    }
}
