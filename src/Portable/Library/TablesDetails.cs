using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// QuancepadOld Tables Details
    /// </summary>
    public class TablesDetailsClassic
    {
        /// <summary>
        /// the QuancepadOld Tables details file type in use
        /// </summary>
        public FileTypeInUseTables Ftiut { get; set; }
        /// <summary>
        /// Global table details
        /// </summary>
        public TablesDetailsGlobal Tdg { get; set; }
        /// <summary>
        /// Classic Tables in the list
        /// </summary>
        public ObservableCollection<TableClassic> TcList { get; set; }
        /// <summary>
        /// the QuancepadOld file last changed date time from the .qtf file
        /// </summary>
        public DateTime DtLastChangedQTF { get; set; }
        /// <summary>
        /// the QuancepadOld file stream, used when opening the file, if error reading set to null. (for clipboard set to "clp")
        /// </summary>
        public System.IO.FileStream FileStreamQTF { get; set; }
        /// <summary>
        /// Last Entry added or changed during add/change Questions
        /// </summary>
        public int LastQuestionIndex { get; set; }
        /// <summary>
        /// tests if this is clipboard QTF table details
        /// </summary>
        public bool IsClipboard { get; set; }
        /// <summary>
        /// tests if table details has been locked
        /// </summary>
        public bool HasBeenLocked { get; set; }
        /// <summary>
        /// tests if table details locking has failed
        /// </summary>
        public bool HasFailedToLock { get; set; }
        /// <summary>
        /// tests if the table details have been changed
        /// </summary>
        public bool HasBeenChanged { get; set; }
        /// <summary>
        /// tests if tables has to open, if true means opening but for some reason is not to open the table file
        /// </summary>
        public bool DoNotOpen { get; set; }
        /// <summary>
        /// the Full path of the QuancepadOld tables details, also the connection name with sftp: or ftp:
        /// </summary>
        public string StrFullPath { get; set; }
        /// <summary>
        /// the global name of the tables file
        /// </summary>
        public string StrGlobalName { get; set; }
        /// <summary>
        /// Name of the creator project from the .qtf file hash header, if creator project was a classic project, will be the file name, if a classic project the project database filename.
        /// If this.DataAsCSV or this.DataAsRAH this is read.TryToConvert
        /// </summary>
        public string StrCreatorProject { get; set; }
        // event handler \\

        /// <summary>
        /// The delegate event handler to process the TableChanged event
        /// </summary>
        /// <param name="sender">the object sender</param>
        /// <param name="e">the args of this event handler</param>
        public delegate void EventHandlerTableChanged(object sender, EventArgsTableChanged e);
        /// <summary>
        /// Inform on Table changed by other program parts, output with Postevent
        /// </summary>
        public event EventHandlerTableChanged EhTableChanged;
        /// <summary>
        /// The delegate event handler to process the EventHandlerReloadTablesRequested event
        /// </summary>
        /// <param name="sender">the object sender</param>
        /// <param name="e">the args of this event handler</param>
        public delegate void EventHandlerReloadTablesRequested(object sender, EventArgs e);
        /// <summary>
        /// Inform on Table reload requested by other program parts, output with Postevent
        /// </summary>
        public event EventHandlerReloadTablesRequested EhReloadTablesRequested;

        /// <summary>
        /// Initialises a new instance of the TablesDetailsClassic class
        /// </summary>
        public TablesDetailsClassic()
        {
            // The list starts empty rather than null. FindTableBase1 and Clone walk it without a
            // null check.
            TcList = new ObservableCollection<TableClassic>();
            HasBeenChanged = false;
            // Tdg is always created here because Clone calls Tdg.Clone() without a null check.
            this.Tdg = new TablesDetailsGlobal();
        }

        /// <summary>
        /// Creates a duplicate of this QuancepadOld Tables
        /// </summary>
        /// <returns>the new duplicate</returns>
        public TablesDetailsClassic Clone()
        {
            // MemberwiseClone copies every field, so the copy keeps the same event subscribers,
            // file stream object, flags and path strings as this instance. Only the global details
            // and the table list are replaced below.
            TablesDetailsClassic TablesDetailsNew = (TablesDetailsClassic)this.MemberwiseClone();
            // The global details get their own copy, so editing the clone's output settings leaves
            // this instance unchanged.
            TablesDetailsNew.Tdg = Tdg.Clone();
            // A new collection is built so that adding or removing tables in the clone does not
            // change this instance's list, and the reverse.
            TablesDetailsNew.TcList = new ObservableCollection<TableClassic>();
            foreach (TableClassic tc in this.TcList)
            {
                // Each table is cloned in the same order, so base-1 positions found by
                // FindTableBase1 point to the same table names in both sets.
                TablesDetailsNew.TcList.Add(tc.Clone());
            }
            return TablesDetailsNew;
        }
        /// <summary>
        /// Posts the ReloadRequested event
        /// </summary>
        public void ReloadRequestedPostEvent()
        {
            EventArgs EArgs;
            EArgs = new EventArgs();
            // The event is raised only when something is subscribed. With no handlers the call
            // does nothing.
            if (EhReloadTablesRequested != null)
            {
                EhReloadTablesRequested(this, EArgs);
            }
        }
        /// <summary>
        /// Posts the TablesChange event
        /// </summary>
        /// <param name="markAsChanged">marks the changed variable as CHANGED</param>
        /// <param name="whoChanged">the who changed object type</param>
        public void TablesChangedPostEvent(bool markAsChanged, object whoChanged)
        {
            EventArgsTableChanged EArgs;
            // Passing false raises the event without setting HasBeenChanged. This suits refreshes
            // that do not alter the saved content.
            if (markAsChanged)
            {
                HasBeenChanged = true;

            }
            // With no table argument, the event args mean that the whole set changed rather than
            // one table.
            EArgs = new EventArgsTableChanged();
            if (EhTableChanged != null)
            {
                // The caller's object is passed as the sender, not this instance, so handlers can
                // tell who made the change.
                EhTableChanged(whoChanged, EArgs);
            }
        }
        /// <summary>
        /// Posts the TableChanged event
        /// </summary>
        /// <param name="whoChanged">the who changed object type</param>
        /// <param name="tcChanged">The changed Table</param>
        public void TableChangedPostEvent(object whoChanged, TableClassic tcChanged)
        {
            EventArgsTableChanged EArgs;
            // A change to a single table always marks the set as changed. There is no option to
            // skip this here.
            HasBeenChanged = true;
            EArgs = new EventArgsTableChanged(tcChanged);
            if (EhTableChanged != null)
            {
                EhTableChanged(whoChanged, EArgs);
            }
        }
        /// <summary>
        /// Find table number using its name, no throw of expectations
        /// </summary>
        /// <param name="StrNameToFind">name of table to find</param>
        /// <returns>the table found, null if none</returns>
        public TableClassic GetTable(string StrNameToFind)
        {
            // Base 1 is turned back into a list index. A result of 0 means either no name was
            // given or no table matched, and both return null.
            int ihit = this.FindTableBase1(StrNameToFind);
            if (ihit <= 0) return null;
            return (TcList[ihit - 1]);
        }
        /// <summary>
        /// Find table number using name, no throw of expectations
        /// </summary>
        /// <param name="StrNameToFind">name of table to find</param>
        /// <returns>base 1 i.e. if 1 then this is the first in the list</returns>
        public int FindTableBase1(string StrNameToFind)
        {
            int iHit;
            int i1;
            // 0 is the "not found" value. Real hits are 1 or more, so 0 never clashes with a list
            // position.
            iHit = 0;
            try
            {
                // A null or empty name returns 0 straight away instead of matching a table whose
                // name is empty.
                if (string.IsNullOrEmpty(StrNameToFind))
                {
                    return iHit;
                }
                // The loop does not stop at the first match. When names repeat, as overlays do,
                // the last table with that name wins. Example: names 1, 1, 2 and a search for "1"
                // return 2, not 1.
                for (i1 = 0; i1 < this.TcList.Count; i1++)
                {
                    // The comparison uses the current culture and ignores case, so "t1" finds
                    // "T1". This must stay the same as the comparison used in TablesSetOverlays so
                    // that both treat names as equal in the same cases.
                    if (String.Compare(TcList[i1].StrName, StrNameToFind, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        iHit = i1 + 1;
                    }
                }
                return iHit;
            }
            catch
            {
                // Any failure inside the search is turned into an ArgumentException with a fixed
                // message, so the original exception is not passed on.
                throw new ArgumentException(AllTexts.ERR_Program_Fail + " - EntryFindEntryBase1");
            }
        }
        /// <summary>
        /// sets the table overlay flags and if relevant first overlay flags as well as return number of tables presumed in the list, number of NORMAL tables
        /// </summary>
        /// <returns>Number of table presumed in the list, number of NORMAL tables</returns>
        public int TablesSetOverlays()
        {
            TableClassic tcLast;
            TableClassic tcLastCont;
            int iReturn;
            string StrLast;

            // The return value is the highest leading table number found, not a count. Syntax and
            // special tables are not counted.
            iReturn = 0;
            tcLast = null;
            tcLastCont = null;
            if (this.TcList != null)
            {
                // This placeholder only ensures that the first table is not taken as an overlay,
                // unless a table is actually named "???".
                StrLast = "???";
                // go through the whole list
                foreach (TableClassic tc in this.TcList)
                {
                    // set the flag to false before we test /assume that it is a non-overlay
                    // table
                    tc.IsFirstOverlay = false;
                    // All four flags are cleared on every table before the pass, so flags from an
                    // earlier run never survive a reorder or rename.
                    tc.IsOverlay = false;
                    tc.IsFirstContinuation = false;
                    tc.IsContinuation = false;
                    // Syntax and special tables are skipped entirely. They do not reset StrLast,
                    // so a table with the same name after one of them still counts as an overlay
                    // of the table before it.
                    if (!tc.IsSyntaxOrSpecial)
                    {
                        int iTableLevel;
                        string strTableAlpha;

                        // Only the leading digits count. Example: "12a" gives 12, and "T5" gives
                        // 0, so "T5" never raises the result.
                        iTableLevel = tc.GetTableNumberPart(out strTableAlpha);
                        if (iTableLevel > iReturn)
                        {
                            iReturn = iTableLevel;
                        }
                        // test if the table names repeat (they should) 
                        if (String.Compare(tc.StrName, StrLast, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            // table names are synonymous, the last one is the first overlay
                            if (tcLast != null)
                            {
                                // the previous one is the first overlay, mark it
                                tcLast.IsFirstOverlay = true;
                                // Clearing tcLast means that only the first table of a run is
                                // marked. A third table with the same name still gets IsOverlay
                                // but does not re-mark anything.
                                tcLast = null;
                            }
                            // An overlay table never reaches the continuation test below, so it
                            // can never be flagged as a continuation.
                            tc.IsOverlay = true;
                        }
                        else
                        {
                            // save this table name to test for repeat
                            tcLast = tc;
                            // The run is restarted at this table. It becomes the candidate first
                            // overlay if the next table has the same name.
                            StrLast = tc.StrName;
                            bool bTrue;
                            // Without a CO format, the table counts as not being a continuation.
                            bTrue = false;
                            if (tc.FsList != null)
                            {
                                foreach (FormatSetting fs in tc.FsList)
                                {
                                    // When several CO formats exist, the last one in the list sets
                                    // the value.
                                    if (fs.WhichFormat == (int)FormatID.CO)
                                    {
                                        // A CO format that is not a FormatSettingBoolean is
                                        // ignored, and the earlier value stays.
                                        FormatSettingBoolean fsbTest = fs as FormatSettingBoolean;
                                        if (fsbTest != null)
                                        {
                                            bTrue = fsbTest.ValueBool;
                                        }
                                    }
                                }
                            }
            
                            if (bTrue)
                            {
                                tc.IsContinuation = true;
                                // The nearest earlier non-continuation table is marked as the
                                // first continuation. Example: A with no CO, then B and C with CO
                                // true: A becomes IsFirstContinuation, and B and C become
                                // IsContinuation.
                                if (tcLastCont != null)
                                {
                                    // the previous non-continuation table is the first continuation, mark it
                                    tcLastCont.IsFirstContinuation = true;
                                    // Nulling stops later continuations in the same run from
                                    // marking the table again. The next table without CO starts a
                                    // new run.
                                    tcLastCont = null;
                                }
                            }
                            else
                            {
                                // save this table to test for continuations
                                tcLastCont = tc;
                            }
                        }
                    }
                }
            }
            // A list that is null or holds only syntax or special tables returns 0.
            return iReturn;
        }

    }
    /// <summary>
    /// Global (for whole file) table details for a QuancepadOld tables details
    /// </summary>
    public class TablesDetailsGlobal
    {

        // details used in exports to TXT and Spread Sheets

        /// <summary>
        /// Gets or sets a flag to signify that empty markers are output as blank
        /// </summary>
        public bool MarkersEmptyAsBlank { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that zero formats are used
        /// </summary>
        public bool UseZeroFormats { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that figures are rounded
        /// </summary>
        public bool RoundFigures { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that markers are output in their own column
        /// </summary>
        public bool MarkersInOwnColumn { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that info lines are output
        /// </summary>
        public bool OutputInfoLines { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that column identifiers are output as a row
        /// </summary>
        public bool ColumnIdentifiersAsRow { get; set; }

        /// <summary>
        /// Initialises a new instance of the TablesDetailsGlobal class
        /// </summary>
        public TablesDetailsGlobal()
        {
            // The list is created here because Clone copies it with new List<string>(...), which
            // needs a list that is not null.
            StrRelativeDataNames = new List<string>();
            // Sos is created here because Clone calls Sos.Clone() without a null check.
            // SosDefaults is not created and can stay null.
            Sos = new SpreadOptionsSettings();
            Tcet = TableClassicExportType.CSV;
            // New files default to #BASE / RULES style filters, spreadsheet output, info lines and
            // column identifiers as a row. TXT output stays off by default.
            NewStyleFilters = true;
            // the default outputs are defaults:
            OutputSpread = true;
            OutputInfoLines = true;
            ColumnIdentifiersAsRow = true;
        }

        /// <summary>
        /// Creates a duplicate of this global table details
        /// </summary>
        /// <returns>the new duplicate</returns>
        public TablesDetailsGlobal Clone()
        {
            // MemberwiseClone shares EntryGlobalWeight and SosDefaults with the source. Only the
            // list, the filter, the formats and Sos are copied below.
            TablesDetailsGlobal tdgNew = (TablesDetailsGlobal)this.MemberwiseClone();
            // The list of names is copied into a new list, so adding names to one copy does not
            // change the other.
            tdgNew.StrRelativeDataNames = new List<string>(this.StrRelativeDataNames);
            // The filter and the format list are null when not set, so they are cloned only when
            // present and otherwise stay null in the copy.
            if (DtcGlobalFilter != null)
            {
                tdgNew.DtcGlobalFilter = DtcGlobalFilter.Clone();
            }
            if (FsListGlobal != null)
            {
                tdgNew.FsListGlobal = FsListGlobal.Clone();
            }
            tdgNew.Sos = Sos.Clone();
            return tdgNew;
        }

        /// <summary>
        /// tests if any of the decimals have a value ready for CSV text output,
        /// Note returns false if this.RoundFigures is true
        /// </summary>
        public bool HasDecimalsCSV
        {
	        get 
	        { 
                // Rounding overrides all decimal settings. Example: DecimalsForPercentages = 1
                // with RoundFigures = true gives false. Only values above 0 count, so a negative
                // value counts the same as 0.
                return (!this.RoundFigures && (this.DecimalsForFigures > 0 || this.DecimalsForPercentages > 0 || this.DecimalsForStats > 0)); 
            }
        }
        /// <summary>
        /// Gets or sets the decimals for figure i.e. numbers are figures, used in .qdf = #decimalsforfigures
        /// </summary>
        public int DecimalsForFigures { get; set; }
        /// <summary>
        /// Gets or sets the decimals for percentages, used in .qdf = #decimalsforpercentages
        /// </summary>
        public int DecimalsForPercentages { get; set; }
        /// <summary>
        /// Gets or sets the decimals for statistics, used in .qdf = #decimalsforstatistics
        /// </summary>
        public int DecimalsForStats { get; set; }
        /// <summary>
        /// gets or sets the row registers of all rows used in formulff, this is really a list
        /// of the name of the rows i.e. VGRID2 the grid number, VAR1 1st variable in JStatsLibrary
        /// </summary>
        public List<string> StrRelativeDataNames { get; set; }
        /// <summary>
        /// Gets or sets the the defitions of a filter test for all tables over-ridden by individual table filters
        /// </summary>
        public DefTestCollection DtcGlobalFilter { get; set; }
        /// <summary>
        /// Gets or sets the the format settings for for all tables NULL if no formats
        /// </summary>
        public FormatSettingList FsListGlobal { get; set; }
        /// <summary>
        /// Gets or sets the weight used globaly in the file is NULL if none set
        /// </summary>
        public Entry EntryGlobalWeight { get; set; }
        /// <summary>
        /// Gets or sets type of export to make #TABLEOUTPUTTYPE
        /// </summary>
        public TableClassicExportType Tcet { get; set; }
        /// <summary>
        /// Gets or sets the default output Spreadsheet options
        /// </summary>
        public SpreadOptionsSettings SosDefaults { get; set; }
        /// <summary>
        /// Gets or sets the spread sheet data output options
        /// </summary>
        public SpreadOptionsSettings Sos { get; set; }
        /// <summary>
        /// Gets or sets the global header that is repeated at the top of each table when output to .txt
        /// </summary>
        public string StrGlobalHeader { get; set; }
        /// <summary>
        /// Gets or sets the global footer that is repeated at the bottom of each table when output to .txt
        /// </summary>
        public string StrGlobalFooter { get; set; }
        /// <summary>
        /// Gets or sets the global filter text, used with #startlocalrules
        /// </summary>
        public string StrGlobalFilterText { get; set; }
        /// <summary>
        /// Gets or sets the weight name, v22.2.1
        /// </summary>
        public string StrGlobalWeightName { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that .txt output is WANTED
        /// </summary>
        public bool OutputTXT { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that spreadsheet output is WANTED
        /// </summary>
        public bool OutputSpread { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that output is to be unweighted
        /// </summary>
        public bool Unweighted { get; set; }
        /// <summary>
        /// Gets or sets a flag to signify that output is to be in new style filters (#BASE and RULES #ENDRULES))
        /// </summary>
        public bool NewStyleFilters { get; set; }
        /// <summary>
        /// Gets or sets a flag that signifies that it is the data (and the tables) will be held within
        /// a csv database, for extra speed, set to true, also this is set to true if a CSV or RAH is
        /// used.
        /// </summary>
        public bool IsDataAsCSV { get; set; }
    }
    /// <summary>
    /// Classic Table that possibly has several overlays
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class TableClassic
    {
        // Table style details from the file
        /// <summary>
        /// Gets or sets the type of the Table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TableClassicType Tct { get; set; }
        /// <summary>
        /// Gets or sets the Column Filter if any
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TableClassicFilters TcfCols { get; set; }
        /// <summary>
        /// Gets or sets the Row Filter if any
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TableClassicFilters TcfRows { get; set; }
        /// <summary>
        /// Gets or sets the Name of the Table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrName { get; set; }
        /// <summary>
        /// Gets or sets the Selected Table title
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrTitle { get; set; }
        /// <summary>
        /// Gets or sets the selected Footnote to the table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrFootnote { get; set; }
        /// <summary>
        /// Gets or sets the selected Column to display Name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrColName { get; set; }
        /// <summary>
        /// Gets or sets the selected Column wording used as total heading
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrColText { get; set; }
        /// <summary>
        /// Gets or sets the selected Column wording used in the header
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrColHeaderText { get; set; }
        /// <summary>
        /// Gets or sets the selected Rows name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrRowName { get; set; }
        /// <summary>
        /// Gets or sets the selected text wording of row totals
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrRowText { get; set; }
        /// <summary>
        /// Gets or sets the selected Filter added to this table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrFilterText { get; set; }
        /// <summary>
        /// Gets or sets the selected weight
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrWeight { get; set; }
        /// <summary>
        /// Gets or sets the special tables text
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrSpecial { get; set; }
        /// <summary>
        /// Gets or sets the sheet for which a Table header replacement is being put in place
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrSheet { get; set; }
        /// <summary>
        /// Gets or sets the syntax as made to go to the .qtf for manipulations
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrSyntax { get; set; }
        /// <summary>
        /// Gets or sets the trailer level that tells if the tables are new tables or continuation tables
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TrailerLevel { get; set; }
        /// <summary>
        /// Gets or sets the Bank number of options selected (normally one for the whole table)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BankCol { get; set; }
        /// <summary>
        /// Gets or sets the Maximum number of rows to display in the table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxRows { get; set; }
        /// <summary>
        /// Gets or sets the flag that tells if rows and cols from source data ae to be transposed (i.e. swapped)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Transpose { get; set; }

        // table Formats
        /// <summary>
        /// Gets or sets the ListFormats the list of QuancepadOld style format settings that produce the table style
        /// </summary>
        public FormatSettingList FsList { get; set; }
        /// <summary>
        /// Gets or sets the DtcFilter of a filter test on all rows of data to tests if a row is wanted or otherwise
        /// </summary>
        public DefTestCollection DtcFilter { get; set; }
        /// <summary>
        /// Gets or sets list of the arithmetic responses combinations, i.e. varname+1
        /// </summary>
        public TableArithCollection TacArithmetic { get; set; }

        // user interface extras
        /// <summary>
        /// Gets or sets the Entry CIQ (from project) for the Column Entry name
        /// </summary>
        public Entry EntryCol { get; set; }
        /// <summary>
        /// Gets or sets the Entry CIQ (from project) for the Row Entry name
        /// </summary>
        public Entry EntryRow { get; set; }
        /// <summary>
        /// Gets or sets the Entry CIQ (from project) for the weighting
        /// </summary>
        public Entry EntryWeight { get; set; }
        /// <summary>
        /// Gets or sets the The Final Filter presumed used as of the moment of opening or
        /// creating this table
        /// </summary>
        public string StrFilterDefUse { get; set; }
        /// <summary>
        /// Gets or sets the The Final Filter presumed used as written as of the moment of opening or
        /// creating this table
        /// </summary>
        public string StrFilterTextUse { get; set; }
        /// <summary>
        /// Gets or sets the New Name for row, used if renaming row, not saved
        /// </summary>
        public string StrNewName { get; set; }
        /// <summary>
        /// Gets or sets a flag to tell if new name is set
        /// </summary>
        public bool NewNameSet { get; set; }
        /// <summary>
        /// Information on table outputs, used in the user interface and shared with the table output libraries
        /// </summary>
        public FormatInfo[] FiTable { get; set; }

        /// <summary>
        /// Gets or sets the flag to tell that this is the first table with overlays in a run
        /// of tables, not necessarily the first table there, just the first table
        /// of many to have overlays
        /// </summary>
        public bool IsFirstOverlay { get; set; }
        /// <summary>
        /// Gets or sets the flag to tell that this is an  overlay table with more than 1 table
        /// with the same name
        /// </summary>
        public bool IsOverlay { get; set; }
        /// <summary>
        /// Gets or sets the flag to tell that this is the first table with continuations in a run
        /// of tables, not necessarily the first table there, just the first table
        /// of many to have continuartionss
        /// </summary>
        public bool IsFirstContinuation { get; set; }
        /// <summary>
        /// Gets or sets the flag to tell that this is an  continuation table with more than 1 table
        /// with the same name
        /// </summary>
        public bool IsContinuation { get; set; }
        /// <summary>
        /// Gets or sets a flag that tells us that this classic table has a weighted column, v22.2.1
        /// </summary>
        public bool IsWeighted { get; set; }
        /// <summary>
        /// Initialises a new instance of the TableClassic class
        /// </summary>
        public TableClassic()
        {
        }
        /// <summary>
        /// Initialises a new instance of the TableClassic class
        /// </summary>
        /// <param name="tctNew">the type of QuancepadOld Table being created, see TableClassicType</param>
        /// <param name="TrailerLevelUse">level teller shows that this is a new table ==1 new table, >1 continutaion table</param>
        public TableClassic(TableClassicType tctNew, int TrailerLevelUse)
        {
            // The trailer level is stored before initialisation. TableClassicInit does not change
            // it: 1 means a new table, more than 1 a continuation.
            TrailerLevel = TrailerLevelUse;
            this.TableClassicInit(tctNew);
        }
        /// <summary>
        /// Initialises a new instance of the TableClassic class
        /// </summary>
        /// <param name="tctNew">the type of QuancepadOld Table being created, see TableClassicType</param>
        public TableClassic(TableClassicType tctNew)
        {
            this.TableClassicInit(tctNew);
        }

        /// <summary>
        /// Initialise a table classic
        /// </summary>
        /// <param name="tctNew">the type of QuancepadOld Table being created, see TableClassicType</param>
        private void TableClassicInit(TableClassicType tctNew)
        {
            Tct = tctNew;
            // Standard and grid tables start with the row filter set to Used. Other types keep the
            // enum default.
            if (Tct == TableClassicType.Standard || Tct == TableClassicType.Grid)
            {
                TcfRows = TableClassicFilters.Used;
            }
        }
        /// <summary>
        /// Looks after CreateFormatList when called from several places - compact code
        /// </summary>
        public void CreateFormatListForTable()
        {
            // An existing list is kept as it is, so the method can be called more than once
            // without losing formats.
            if (FsList == null)
            {
                FsList = new FormatSettingList();
            }
        }
        /// <summary>
        /// Initialises a new instance of the TableClassic class
        /// </summary>
        /// <param name="Pdp">the QuancepadOld project we are working in</param>
        /// <param name="entryRowNew">the row Entry to use</param>
        /// <param name="TrailerLevelUse">level teller shows that this is a new table ==1 new table, >1 continutaion table</param>
        public TableClassic(ProjectDetailsPortable Pdp, Entry entryRowNew, int TrailerLevelUse)
        {
            TrailerLevel = TrailerLevelUse;
            // The row filter is set before ChangeRowEntry runs. ChangeRowEntry may change the type
            // to Grid or Standard but does not touch TcfRows.
            TcfRows = TableClassicFilters.Used;
            // Tct is still the enum default at this point, so ChangeRowEntry decides the final
            // type from the entry.
            ChangeRowEntry(Pdp, entryRowNew);
        }
        /// <summary>
        /// Initialises a new instance of the TableClassic class
        /// </summary>
        /// <param name="Pdp">the QuancepadOld project we are working in</param>
        /// <param name="entryRowNew">the row Entry to use</param>
        public TableClassic(ProjectDetailsPortable Pdp, Entry entryRowNew)
        {
            TcfRows = TableClassicFilters.Used;
            ChangeRowEntry(Pdp, entryRowNew);
        }
        /// <summary>
        /// Creates a duplicate of this table
        /// </summary>
        /// <returns>the new duplicate</returns>
        public TableClassic Clone()
        {
            // MemberwiseClone shares EntryCol, EntryRow, EntryWeight and the FiTable array with
            // the source. Only formats, filter and arithmetic get their own copies.
            TableClassic tcNew = (TableClassic)this.MemberwiseClone();
            // Each of these three may be null. A null member stays null in the copy instead of
            // being created empty.
            if (FsList != null)
            {
                tcNew.FsList = FsList.Clone();
            }
            if (DtcFilter != null)
            {
                tcNew.DtcFilter = DtcFilter.Clone();
            }
            if (TacArithmetic != null)
            {
                tcNew.TacArithmetic = TacArithmetic.Clone();
            }
            return tcNew;
        }
        /// <summary>
        /// finds the name of the table as it is known
        /// </summary>
        public string Table_Search_Name
        {
            get
            {
                return this.StrName;
            }
        }
        /// <summary>
        /// Gets a flag that tells if row is responses with codes
        /// </summary>
        public bool IsRowResponses
        {
            get
            {
                if (EntryRow == null)
                {
                    return false;
                }
                // A table with no row entry is never treated as a response, value or text row.
                return (EntryRow.HasResponseFromList);
            }
        }
        /// <summary>
        /// Gets a flag that tells if row is a value (statistics)
        /// </summary>
        public bool IsRowAValue
        {
            get
            {
                if (EntryRow == null)
                {
                    return false;
                }
                return (EntryRow.HasResponseAsValue);
            }
        }
        /// <summary>
        /// Gets a flag that tells if row is text response
        /// </summary>
        public bool IsRowText
        {
            get
            {
                if (EntryRow == null)
                {
                    return false;
                }
                return (EntryRow.HasResponseAsText);
            }
        }
        /// <summary>
        /// Gets a flag that tells if row is a value (statistics) or text response
        /// </summary>
        public bool IsRowAValueOrText
        {
            get
            {
                return (this.IsRowAValue || this.IsRowText);
            }
        }
        /// <summary>
        /// Gets a flag that tells if a syntax table
        /// </summary>
        public bool IsSyntax
        {
            get
            {
                // Syntax covers both the table syntax type and the manipulation syntax type.
                // IsTableSyntax and IsManipSyntax test them one at a time.
                return (Tct == TableClassicType.SyntaxManip || Tct == TableClassicType.SyntaxTables);
            }
        }
        /// <summary>
        /// Gets a flag that tells if special type of table is likeh headers and footers
        /// </summary>
        public bool IsSpecial
        {
            get
            {
                return (Tct == TableClassicType.SpecialHeader || Tct == TableClassicType.SpecialFooter);
            }
        }
        /// <summary>
        /// Gets a flag that tells if a syntax table or a special table
        /// </summary>
        public bool IsSyntaxOrSpecial
        {
            get
            {
                return (this.IsSyntax || this.IsSpecial);
            }
        }
        /// <summary>
        /// Gets a flag that tells if standard table
        /// </summary>
        public bool IsStandard
        {
            get
            {
                return (Tct == TableClassicType.Standard);
            }
        }
        /// <summary>
        /// Gets a flag that tells if it is a header style Table
        /// </summary>
        public bool IsTableHeader
        {
            get
            {
                return (Tct == TableClassicType.SpecialHeader);
            }
        }
        /// <summary>
        /// Gets a flag that tells if it is a footer style Table
        /// </summary>
        public bool IsTableFooter
        {
            get
            {
                return (Tct == TableClassicType.SpecialFooter);
            }
        }
        /// <summary>
        /// Gets a flag that tells if a #syntax style table
        /// </summary>
        public bool IsTableSyntax
        {
            get
            {
                return (Tct == TableClassicType.SyntaxTables);
            }
        }
        /// <summary>
        /// Gets a flag that tells if manipulation style table
        /// </summary>
        public bool IsManipSyntax
        {
            get
            {
                return (Tct == TableClassicType.SyntaxManip);
            }
        }
        /// <summary>
        /// Gets a flag that tells if it is an arithmetic style of Table, classic
        /// </summary>
        public bool IsArithmetic
        {
	        get 
	        { 
                return (Tct == TableClassicType.Arithmetic);
            }
        }
        /// <summary>
        /// Gets a flag that tells if it is a grid style of Table, classic
        /// </summary>
        public bool IsGrid
        {
            get
            {
                return (Tct == TableClassicType.Grid);
            }
        }
        /// <summary>
        /// Gets a flag that tells if it is a new grid style of Table
        /// </summary>
        public bool IsNewGrid
        {
            get
            {
                if (Tct != TableClassicType.Grid) return false;
                if (this.StrRowName == null) return false;
                // A grid counts as a new grid when the row name starts with VGRID, in any case.
                // IsOldGrid is its opposite, except that both are false when the row name is null
                // or the table is not a grid.
                return (this.StrRowName.ToUpper().StartsWith("VGRID"));
            }
        }
        /// <summary>
        /// Gets a flag that tells if it is a old grid style of Table
        /// </summary>
        public bool IsOldGrid
        {
            get
            {
                if (Tct != TableClassicType.Grid) return false;
                if (this.StrRowName == null) return false;
                return (!this.StrRowName.ToUpper().StartsWith("VGRID"));
            }
        }
        /// <summary>
        /// Gets a flag that tells if not a syntax and not a grid style of Table and row is numeric and it is for stats rules only
        /// </summary>
        public bool IsStatsOnly
        {
            get
            {
                // MaxRows of 0 on a value row means statistics only. Any positive MaxRows means
                // the values are listed as rows as well.
                return (this.IsRowAValue && this.MaxRows == 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if not a syntax and not a grid style of Table and row is numeric
        /// </summary>
        public bool IsValue
        {
            get
            {
                return (this.IsRowAValue && this.MaxRows > 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if the row is a text response
        /// </summary>
        public bool IsText
        {
            get
            {
                // A text row with MaxRows of 0 is neither IsText nor stats-only. None of the text
                // flags are true for it.
                return (this.IsRowText && this.MaxRows > 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if not a syntax nor a standard style of Table and row
        /// is numeric and for stats rules only
        /// </summary>
        public bool IsStatsOnlyIcon
        {
            get
            {
                // The icon flags split every case between grid and non-grid, so at most one of the
                // six icons applies to a row.
                if (IsGrid) return false;
                return (this.IsRowAValue && this.MaxRows == 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if not a syntax nor a grid style of Table and row
        /// is numeric
        /// </summary>
        public bool IsValueIcon
        {
            get
            {
                if (IsGrid) return false;
                return (this.IsRowAValue && this.MaxRows > 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if not a grid style of Table and the row is a text response
        /// </summary>
        public bool IsTextIcon
        {
            get
            {
                if (IsGrid) return false;
                return (this.IsRowText && this.MaxRows > 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if not a syntax and a grid style of Table and row
        /// is numeric and for stats rules only
        /// </summary>
        public bool IsGridStatsOnlyIcon
        {
            get
            {
                if (!IsGrid) return false;
                return (this.IsRowAValue && this.MaxRows == 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if not a syntax and a grid style of Table and row
        /// is numeric
        /// </summary>
        public bool IsGridValueIcon
        {
            get
            {
                if (!IsGrid) return false;
                return (this.IsRowAValue && this.MaxRows > 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells gets a flag that tells if the row is a text response grid style of Table
        /// </summary>
        public bool IsGridTextIcon
        {
            get
            {
                if (!IsGrid) return false;
                return (this.IsRowText && this.MaxRows > 0);
            }
        }
        /// <summary>
        /// Gets a flag that tells if the row is flagged as a choose to rename a row or column in overlay tables
        /// </summary>
        public bool IsNewNameNotSet
        {
            get
            {
                return (this.NewNameSet == false);
            }
        }
        /// <summary>
        /// Gets the name in format to show the name in a list view box
        /// </summary>
        public string StrNameInList
        {
            get
            {
                if (this.IsOverlay)
                {
                    // Overlays show a fixed text instead of their name because their name repeats
                    // the table above them.
                    return(AllTexts.INF_Table_Overlay);
                }
                if (this.IsSyntaxOrSpecial)
                {
                    // Syntax and special tables have no name to show.
                    return ("");
                }
                return("#" + this.StrName);
            }
        }
        /// <summary>
        /// Gets the name in format to show the new name in a list view box
        /// </summary>
        public string StrNewNameInList
        {
            get
            {
                if (this.IsOverlay)
                {
                    return (AllTexts.INF_Table_Overlay);
                }
                // Only syntax tables are blanked here, unlike StrNameInList, so a special table
                // shows "#" followed by its new name.
                if (this.IsSyntax)
                {
                    return ("");
                }
                return ("#" + this.StrNewName);
            }
        }
        /// <summary>
        /// Gets the Column name in format to show the selection of column name with bank in a list view box
        /// </summary>
        public string StrColInList
        {
            get
            {
                if (this.IsSyntax)
                {
                    return ("");
                }
                return (this.StrColNamePlus);
            }
        }
        /// <summary>
        /// Gets the Column name in format to show the selected column name with bank in a list view box
        /// </summary>
        public string StrColNamePlus
        {
            get
            {
                string strReturn;
                strReturn = this.StrColName;
                // Bank 0 or below adds no suffix. Example: "Q5" with bank 2 shows "Q5 (2)".
                if (this.BankCol > 0)
                {
                    strReturn = strReturn + " (" + this.BankCol.ToString() + ")";
                }
                return (strReturn);
            }
        }
        /// <summary>
        /// Gets the Rows to show in a list view box - rows , max rows and arrangements
        /// </summary>
        public string StrRowInList
        {
            get
            {
                if (this.IsTableHeader)
                {
                    string strBuilder;
                    // The sheet prefix is added only when the sheet is not blank. Example: sheet
                    // "Data" and text "Hdr" give "{Data} Hdr".
                    if (!string.IsNullOrWhiteSpace(StrSheet))
                    {
                        strBuilder = "{" + StrSheet + "} ";
                    }
                    else
                    {
                        strBuilder = "";
                    }
                    return (strBuilder + this.StrSpecial);
                }
                if (this.IsTableFooter)
                {
                    return (this.StrSpecial);
                }
                if (this.IsSyntax)
                {
                    return (this.StrSyntax);
                }
                // The checks run in order. An arithmetic table without arithmetic shows the
                // no-arithmetic text before the test for missing rows or columns.
                if (this.IsArithmetic && this.TacArithmetic == null)
                {
                    return (AllTexts.INF_Table_NoArith);
                }
                if (string.IsNullOrWhiteSpace(this.StrRowName) && string.IsNullOrWhiteSpace(this.StrColName))
                {
                    return (AllTexts.INF_Table_NoRowsOrCols);
                }
                return (this.StrDisplayRow);
            }
        }
        /// <summary>
        /// Gets a tip (balloon help) for this table in a list view box
        /// </summary>
        public string StrTipInList
        {
            get
            {
                if (this.IsSyntax)
                {
                    return (this.StrSyntax);
                }
                string strInfo;
                strInfo = this.StrName;
                // Several flags can be added one after another. A first overlay may also be a
                // first continuation.
                if (this.IsOverlay)
                {
                    strInfo = strInfo + " " + AllTexts.INF_Table_IsOverlay;
                }
                if (this.IsContinuation)
                {
                    strInfo = strInfo + " " + AllTexts.INF_Table_IsContinuation;
                }
                if (this.IsFirstOverlay)
                {
                    strInfo = strInfo + " " + AllTexts.INF_Table_HasOverlays;
                }
                if (this.IsFirstContinuation)
                {
                    strInfo = strInfo + " " + AllTexts.INF_Table_HasContinuations;
                }
                // The row and column lines are always added, even when they are empty.
                strInfo = strInfo + Environment.NewLine + this.StrDisplayRow;
                strInfo = strInfo + Environment.NewLine + this.StrColNamePlus;
                if (this.DtcFilter != null)
                {
                    strInfo = strInfo + Environment.NewLine + this.DtcFilter.ToStringSpaced();
                }
                if (this.FsList != null)
                {
                    strInfo = strInfo + Environment.NewLine + this.FsList.ToString();
                }
                if (!string.IsNullOrWhiteSpace(this.StrWeight))
                {
                    strInfo = strInfo + Environment.NewLine + this.StrWeight;
                }
                return (strInfo);
            }
        }
        /// <summary>
        /// Gets the Classic Syntax for display in a list view box
        /// </summary>
        public string StrDisplaySyntax
        {
            get
            {
                if (this.Tct == TableClassicType.SyntaxTables)
                {
                    return ("{T} " + this.StrSyntax);
                }
                if (this.Tct == TableClassicType.SyntaxManip)
                {
                    return ("{M} " + this.StrSyntax);
                }
                // Null rather than an empty string is returned for tables that are not syntax
                // tables. The arithmetic, filter, formats and weight displays do the same.
                return null;
            }
        }
        /// <summary>
        /// Gets the Classic Arithmetic, inside the Tac as text, for display in a list view box
        /// </summary>
        public string StrDisplayArith
        {
            get
            {
                if (this.Tct == TableClassicType.Arithmetic)
                {
                    if (this.TacArithmetic == null || string.IsNullOrWhiteSpace(this.TacArithmetic.DefinitionArithSyntax))
                    {
                        // "?" marks an arithmetic table whose definition is missing or blank.
                        return ("?");
                    }
                    else
                    {
                        return (this.TacArithmetic.DefinitionArithSyntax);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the selected column name with bank for display in a list view box
        /// </summary>
        public string StrDisplayCol
        {
            get
            {
                string strReturn;
                strReturn = this.StrColName;
                // The bank suffix is shown only for standard tables with a column entry.
                // StrColNamePlus adds it for every table.
                if ((this.EntryCol != null) && (this.Tct == TableClassicType.Standard))
                {
                    if (this.BankCol > 0)
                    {
                        strReturn = strReturn + " (" + this.BankCol.ToString() + ")";
                    }
                }
                return (strReturn);
            }
        }
        /// <summary>
        /// Gets the Filter on column selection for display in a list view box
        /// </summary>
        public string StrDisplayColFilt
        {
            get
            {
                if ((this.EntryCol != null) && (this.Tct == TableClassicType.Standard))
                {
                    if (this.TcfCols == TableClassicFilters.AlwaysShow)
                    {
                        return (AllTexts.INF_Table_ShowAlways);
                    }
                    else
                    {
                        if (this.TcfCols == TableClassicFilters.Used)
                        {
                            return (AllTexts.INF_Table_Use);
                        }
                    }
                    // Any TcfCols value other than AlwaysShow or Used shows nothing.
                    return null;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the selected row name with max rows for display in a list view box
        /// </summary>
        public string StrDisplayRow
        {
            get
            {
                string strReturn;
                strReturn = this.StrRowName;
                if (this.EntryRow != null)
                {
                    if (this.IsRowAValueOrText)
                    {
                        // Example: row "Age" with MaxRows 0 shows "Age (stats only)", and with
                        // MaxRows 50 shows "Age (50)". Response rows get no suffix.
                        if (this.MaxRows == 0)
                        {
                            strReturn = strReturn + " (stats only)";
                        }
                        else
                        {
                            strReturn = strReturn + " (" + this.MaxRows.ToString() + ")";
                        }
                    }
                }
                return (strReturn);
            }
        }
        /// <summary>
        /// Gets the Filter on row selection for display in a list view box
        /// </summary>
        public string StrDisplayRowFilt
        {
            get
            {
                if ((this.EntryRow != null) && (this.Tct == TableClassicType.Standard))
                {
                    if (this.TcfRows == TableClassicFilters.AlwaysShow)
                    {
                        return (AllTexts.INF_Table_ShowAlways);
                    }
                    else
                    {
                        if (this.TcfRows == TableClassicFilters.Used)
                        {
                            return (AllTexts.INF_Table_Use);
                        }
                    }
                    return null;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the selected Filter textual description for display in a list view box
        /// </summary>
        public string StrDisplayFilter
        {
            get
            {
                if (this.Tct == TableClassicType.Standard)
                {
                    if (this.DtcFilter != null)
                    {
                        // ToStringQDF is called twice. A blank result is returned as null rather
                        // than as whitespace.
                        if (!string.IsNullOrWhiteSpace(this.DtcFilter.ToStringQDF()))
                        {
                            return (this.DtcFilter.ToStringQDF());
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the selected Qdf formats textual description for display in a list view box
        /// </summary>
        public string StrDisplayFormats
        {
            get
            {
                if (!this.IsSyntax)
                { 
                    if (this.FsList != null)
                    {
                        // An empty format list is shown as null, the same as no list.
                        if (this.FsList.Count > 0)
                        {
                            return (this.FsList.ToString());
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the selected weight name for display in a list view box
        /// </summary>
        public string StrDisplayQuantity
        {
            get
            {
                // The weight name is shown only when a weight entry is attached and the table is
                // standard. A weight name alone is not enough.
                if (this.EntryWeight != null && this.Tct == TableClassicType.Standard)
                {
                    return (this.StrWeight);
                }
                return null;
            }
        }
        /// <summary>
        /// Changes the Table Row Entry
        /// Note for Arithmetic type removed all row and column data
        /// </summary>
        /// <param name="Pdp">the QuancepadOld project being worked with</param>
        /// <param name="entryRowNew">the new entry to consider</param>
        public void ChangeRowEntry(ProjectDetailsPortable Pdp, Entry entryRowNew)
        {
            // Arithmetic tables only take the row name and entry. Their type, MaxRows and formats
            // are never changed here.
            if (this.Tct == TableClassicType.Arithmetic)
            {
                if (entryRowNew != null)
                {
                    // The row total text is cleared in both branches, so the old wording is not
                    // kept after the row changes.
                    this.StrRowText = "";
                    this.StrRowName = entryRowNew.Name;
                    this.EntryRow = entryRowNew;
                }
                else
                {
                    this.StrRowText = "";
                    this.StrRowName = "";
                    this.EntryRow = null;
                }
                return;
            }
            // Clearing the row resets MaxRows to 0 and turns a table with no type into a standard
            // table. A type that is already set is kept.
            if (entryRowNew == null)
            {
                this.StrRowName = "";
                this.EntryRow = null;
                if (this.Tct == TableClassicType.NULL_NotSet)
                {
                    this.Tct = TableClassicType.Standard;
                }
                this.MaxRows = 0;
                return;
            }
            // A table read from a file or the clipboard names its row before it has the entry; it
            // keeps the rows it was stored with.
            bool bWasValueOrText = this.IsRowAValueOrText || (this.EntryRow == null && !string.IsNullOrEmpty(this.StrRowName));
            this.EntryRow = entryRowNew;
            this.StrRowName = this.EntryRow.Name;
            bool bGridTable;
            bGridTable = false;
            // A new grid name swaps roles. The grid's variable entry becomes the row and the grid
            // entry becomes the column, and StrColName is replaced.
            if (CheckTablesClass.IsNewGridName(this.StrRowName))
            {
                // it is a new grid name so change so that the column entry is in
                // the row and the new grid is in the column that contains the VGRIDX
                // if those entries are found
                Entry entryVx;
                Entry entryGridCol;
                // If the grid entries cannot be found, the row is cleared as if null had been
                // passed. The column entry is left as it was.
                if (!CheckTablesClass.GetNewGridEntries(Pdp, this.StrRowName, out entryGridCol, out entryVx))
                {
                    this.StrRowName = "";
                    this.EntryRow = null;
                    this.MaxRows = 0;
                    if (this.Tct == TableClassicType.NULL_NotSet)
                    {
                        this.Tct = TableClassicType.Standard;
                    }
                    return;
                }
                Tct = TableClassicType.Grid;
                this.EntryRow = entryVx;
                this.StrRowName = entryVx.Name;
                this.EntryCol = entryGridCol;
                this.StrColName = entryGridCol.Name;
                bGridTable = true;
            }
            // The order matters here. This test uses the possibly replaced grid entry set just
            // above, not the entry that was passed in.
            if (this.EntryRow.HasResponseFromList)
            {
                // RNA is removed only for types other than standard or grid, and for overlays. For
                // standard and grid tables that are not overlays, the formats are not touched.
                if (!(Tct == TableClassicType.Standard || Tct == TableClassicType.Grid) || this.IsOverlay)
                {
                    // we change a table from rows as answers style table
                    // to another table type with rows as anaswers style
                    // hence remove the RNA from format if present
                    // unless it is a standard or grid table or
                    // the table is an overlay)
                    if (this.FsList != null)
                    {
                        FormatSetting fs;
                        fs = this.FsList.GetFormatLogical("RNA");
                        // RNA is removed only when it is present and true. A false RNA is left in
                        // the list.
                        if (fs != null && fs.IsLogicalTrue)
                        {
                            this.FsList.Remove(fs);
                            // An empty format list is set to null, which matches how the other
                            // code treats "no formats".
                            if (this.FsList.Count == 0)
                            {
                                FsList = null;
                            }
                            else
                            {
                                // The stored syntax text is rebuilt so that it matches the list
                                // after the removal.
                                this.FsList.StrFormatSyntax = FsList.ToString();
                            }
                        }
                    }
                    // set max rows to 0 as not a value no point in running STATS statistic rules
                    this.MaxRows = 0;
                }
            }
            else if (this.EntryRow.AnswerType == AnswerType.Character || this.EntryRow.HasResponseAsValue)
            {
                // if the row is not yet a value nor text and this is not an overlay
                // set rows as answers
                if (!bWasValueOrText && !IsOverlay)
                {
                    // not an overlay that means this is new or has no rows
                    // hence a standard table
                    MaxRows = 100;
                    // The format list must exist before the RNA format is added to it.
                    this.CreateFormatListForTable();
                    HandleFormats.AddFormatValueBoolean(FormatID.RNA, true, FsList);
                }
                else
                {
                    if (EntryRow.AnswerType == AnswerType.Character)
                    {
                        // A character row with MaxRows 0 would be stats-only, so it is raised to
                        // 100. A value row keeps its 0 and stays stats-only.
                        if (MaxRows == 0)
                        {
                            MaxRows = 100;
                        }
                    }
                }
            }
            else
            { 
                // An entry that is neither from a list, character nor value is rejected. The row
                // is cleared and the type is forced to Standard, even if another type was set.
                this.StrRowName = "";
                this.EntryRow = null;
                this.Tct = TableClassicType.Standard;
                this.MaxRows = 0;
                return;
            }

            if (bGridTable)
            {
                // Grid is set again here because the branches above may have been entered with
                // Grid already set. It keeps the grid type whatever the answer type was.
                Tct = TableClassicType.Grid;
            }
            else
            {
                // A type that is already set (such as Arithmetic) is kept. Only the unset type
                // becomes Standard.
                if (Tct == TableClassicType.NULL_NotSet)
                {
                    Tct = TableClassicType.Standard;
                }
            }
        }
        /// <summary>
        /// get the table name excluding stuff in front of the numbers (such as T for Toplines)
        /// </summary>
        /// <param name="strAlpha">the stuff in front of the numbers, if any</param>
        /// <returns>the table number within table name</returns>
        public int GetTableNumberPart(out string strAlpha)
        {
            string strNum;
            bool bFoundNumber;
            int iTest;
            strAlpha = "";
            // A null or blank name gives 0 with an empty alpha part.
            if (string.IsNullOrWhiteSpace(this.StrName))
            {
                return 0;
            }

            strNum = "";
            bFoundNumber = false;

            foreach (char chr in this.StrName)
            {
                // Once a character that is not a digit is seen, every later character goes to the
                // alpha part, digits included. Example: "12a3" gives 12 and "a3", and "T1" gives 0
                // and "T1".
                if (!(char.IsDigit(chr)))
                {
                    bFoundNumber = true;
                }

                if (bFoundNumber)
                {
                    strAlpha = strAlpha + chr.ToString();
                }
                else
                {
                    strNum = strNum + chr.ToString();
                }

            }

            // A name that does not start with a digit returns 0.
            if (strNum.Length == 0)
            {
                return 0;
            }
            // If the parse fails, for example when the digits are too many for Int32, iTest is 0
            // and 0 is returned.
            Int32.TryParse(strNum, out iTest);
            return iTest;


        }
    }
    /// <summary>
    /// List of Classic table (Simple) for clip board only
    /// </summary>
    public class TableClassicForClipList : List<TableClassicForClip>
    {
        /// <summary>
        /// Initializes a new instance of the TableClassicForClipList class
        /// </summary>
        public TableClassicForClipList()
        {

        }
    }
    /// <summary>
    /// Classic Table as used for saving to memory CLIP board (only used (2012), to clip simple and to restore), 
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class TableClassicForClip
    {
        // Table style details from the file
        /// <summary>
        /// Gets or sets the Type of the Table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TableClassicType Tct { get; set; }
        /// <summary>
        /// Gets or sets the Column Filter if any
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TableClassicFilters TcfCols { get; set; }
        /// <summary>
        /// Gets or sets the Row Filter if any
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TableClassicFilters TcfRows { get; set; }
        /// <summary>
        /// Gets or sets the Name of the Table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrName { get; set; }
        /// <summary>
        /// Gets or sets the Selected Table title
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrTitle { get; set; }
        /// <summary>
        ///Gets or sets the selected Footnote to the table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrFootnote { get; set; }
        /// <summary>
        /// Gets or sets the selected Column  to display Name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrColName { get; set; }
        /// <summary>
        /// Gets or sets the selected Column wording used as total heading
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrColText { get; set; }
        /// <summary>
        /// Gets or sets the selected Column wording used in the header
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrColHeaderText { get; set; }
        /// <summary>
        /// Gets or sets the selected Rows name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrRowName { get; set; }
        /// <summary>
        /// Gets or sets the selected text wording of row totals
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrRowText { get; set; }
        /// <summary>
        /// Gets or sets the selected Filter added to this table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrFilterText { get; set; }
        /// <summary>
        /// Gets or sets the selected weight
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrWeight { get; set; }
        /// <summary>
        /// Gets or sets the special tables text
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrSpecial { get; set; }
        /// <summary>
        /// Gets or sets the sheet for which a Table header replacement is being put in place
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrSheet { get; set; }
        /// <summary>
        /// Gets or sets the syntax as made to go to the .qtf for manipulations
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrSyntax { get; set; }
        /// <summary>
        /// Gets or sets the frailer level that tells if the tables are new tables or continuation tables
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TrailerLevel { get; set; }
        /// <summary>
        /// Gets or sets the Bank number of options selected (normally one for the whole table)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BankCol { get; set; }
        /// <summary>
        /// Gets or sets the Maximum number of rows to display in the table
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxRows { get; set; }
        /// <summary>
        /// Gets or sets the flag that tells if rows and cols from source data ae to be transposed (i.e. swapped)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Transpose { get; set; }
        /// <summary>
        /// Gets or sets the ListFormats the list of QuancepadOld style format settings that produce the table style
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrFormatsAsText { get; set; }
        /// <summary>
        /// Gets or sets the DtcFilter of a filter test on all rows of data to tests if a row is wanted or otherwise
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrFilterAsText { get; set; }
        /// <summary>
        /// Gets or sets list of the arithmetic responses combinations, i.e. varname+1
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StrArithAsText { get; set; }

        /// <summary>
        /// Gets or sets the flag to tell that this is the first table with overlays in a run
        /// of tables, not necessarily the first table there, just the first table
        /// of many ot have overlays
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsFirstOverlay { get; set; }
        /// <summary>
        /// Geys or sets the flag to tell that this is an  overlay table with more than 1 table
        /// with the same name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsOverlay { get; set; }
        /// <summary>
        /// Gets or sets the flag to tell that this is the first table with continuation in a run
        /// of tables, not necessarily the first table there, just the first table
        /// of many to have continuations
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsFirstContinuation { get; set; }
        /// <summary>
        /// Gets or sets the flag to tell that this is an  continuation table with more than 1 table
        /// with the same name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsContinuation { get; set; }

        /// <summary>
        /// Initializes a new instance of the TableClassicForClip class
        /// </summary>
        public TableClassicForClip()
        {

        }
        /// <summary>
        /// Initializes a new instance of the TableClassicForClip class
        /// </summary>
        /// <param name="tc">the TableClassic object to copy into this new TableClassicForClip</param>
        public TableClassicForClip(TableClassic tc)
        {
            // Scalar and text fields are copied one by one. The Entry links, FiTable and rename
            // fields are not carried into the clip form.
            this.Tct = tc.Tct;
            this.TcfCols = tc.TcfCols;
            this.TcfRows = tc.TcfRows;
            this.StrName = tc.StrName;
            this.StrTitle = tc.StrTitle;
            this.StrFootnote = tc.StrFootnote;
            this.StrColName = tc.StrColName;
            this.StrColText = tc.StrColText;
            this.StrColHeaderText = tc.StrColHeaderText;
            this.StrRowName = tc.StrRowName;
            this.StrRowText = tc.StrRowText;
            this.StrFilterText = tc.StrFilterText;
            this.StrWeight = tc.StrWeight;
            this.StrSpecial = tc.StrSpecial;
            this.StrSheet = tc.StrSheet;
            this.StrSyntax = tc.StrSyntax;
            this.TrailerLevel = tc.TrailerLevel;
            this.BankCol = tc.BankCol;
            this.MaxRows = tc.MaxRows;
            this.Transpose = tc.Transpose;
            this.IsFirstOverlay = tc.IsFirstOverlay;
            this.IsOverlay = tc.IsOverlay;
            this.IsFirstContinuation = tc.IsFirstContinuation;
            this.IsContinuation = tc.IsContinuation;
            // Formats, filter and arithmetic are stored only as text. A null object leaves its
            // text null.
            if (tc.FsList != null)
            {
                this.StrFormatsAsText = tc.FsList.ToString();
            }
            if (tc.DtcFilter != null)
            {
                this.StrFilterAsText = tc.DtcFilter.ToStringQDF();
            }
            if (tc.TacArithmetic != null)
            {
               this.StrArithAsText = tc.TacArithmetic.ToStringQTF();
            }
        }
        /// <summary>
        /// Gets a fully fledged TableClassic object from this very much atripped down set of fields using this as the source
        /// </summary>
        /// <returns>a fully fledged TableClassic object from this very much atripped down set of fields using this as the source</returns>
        public TableClassic GetTableClassicFromClip()
        {
            TableClassic tcReturn;
            // The type is passed to the constructor first, so its default row filter for standard
            // and grid tables is then replaced by the stored TcfRows in the initialiser.
            tcReturn = new TableClassic(this.Tct)
            {
                    TcfCols = this.TcfCols,
                    TcfRows = this.TcfRows,
                    StrName = this.StrName,
                    StrTitle = this.StrTitle,
                    StrFootnote = this.StrFootnote,
                    StrColName = this.StrColName,
                    StrColText = this.StrColText,
                    StrColHeaderText = this.StrColHeaderText,
                    StrRowName = this.StrRowName,
                    StrRowText = this.StrRowText,
                    StrFilterText = this.StrFilterText,
                    StrWeight = this.StrWeight,
                    StrSpecial = this.StrSpecial,
                    StrSheet = this.StrSheet,
                    StrSyntax = this.StrSyntax,
                    TrailerLevel = this.TrailerLevel,
                    BankCol = this.BankCol,
                    MaxRows = this.MaxRows,
                    Transpose = this.Transpose,
                    IsFirstOverlay = this.IsFirstOverlay,
                    IsOverlay = this.IsOverlay,
                    IsFirstContinuation = this.IsFirstContinuation,
                    IsContinuation = this.IsContinuation
            };
            return tcReturn;
        }
    }
}
