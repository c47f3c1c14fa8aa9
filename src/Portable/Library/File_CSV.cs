/*
 * Handles the saving of spreadsheet data and checks on input text files. ChooseCSV asks the user
 * for a target through a save dialog and rejects names on a caller's exclusion list. It then
 * builds a SpreadFileDetails whose type and logs depend on the chosen filter entry. DataSaveCSV
 * takes that object, writes it, shows any logged entries and closes it, while DataSaveOpenXML
 * writes an .xlsx straight from the data set and DataSaveToCSV runs an archive pass followed by a
 * full save with fresh logs. CheckTextFileEncoding reads a file's byte order mark, and
 * SetColumnType adds one cell at a time to a CSVColumnDetails tally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;

using DocumentFormat.OpenXml.Spreadsheet;

using Path = System.IO.Path;
using MessageBox = System.Windows.Forms.MessageBox; // WinForms boxes and cursor: the WPF ones stop these methods where WPF is missing (Mono).
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Every member is static and there are no fields, so each call works only through its
    /// arguments and the objects they carry.
    /// </summary>
    class HandleCSV
    {
        /// <summary>
        /// Returns true only when the user confirms a name that isn't in NotThese. sfdOut stays
        /// null when the dialog is cancelled or the name is rejected. strFileFullOut, when set,
        /// seeds both the start folder and the proposed name. On confirm it is overwritten with the
        /// chosen path, even if that path is then rejected.
        /// </summary>
        public static bool ChooseCSV(Program.Companion mainClass, string strDirectory, InputDataFileType idftPreferred, List<string> NotThese, ref string strFileFullOut, out SpreadFileDetails sfdOut)
        {
            sfdOut = null;
            try
            {
                // -------------------------------------CSV SAVE MENU   
                string strDterM = strDirectory;
                string strFterM = strFileFullOut;
                // Without a prior file the dialog opens in strDirectory, and strFileFullOut is
                // passed as the proposed name as it stands.
                if (!string.IsNullOrWhiteSpace(strFileFullOut))
                {
                    strDterM = Path.GetDirectoryName(strFileFullOut);
                    strFterM = Path.GetFileName(strFileFullOut);
                }
                Microsoft.Win32.SaveFileDialog Dialog3 = new Microsoft.Win32.SaveFileDialog
                {
                    Filter = "Comma separated value UTF8|*.csv|Comma separated value Classic|*.csv|Excel / OpenXML|*.xlsx",
                    RestoreDirectory = true,
                    InitialDirectory = strDterM,
                    FileName = strFterM
                };
                // FilterIndex is 1-based and follows the order of the three entries in Filter, so
                // 1 is UTF8 CSV and 3 is Excel. Any other preferred type starts on UTF8 CSV.
                if (idftPreferred == InputDataFileType.OpenXMLexcel)
                {
                    Dialog3.DefaultExt = ".xlsx";
                    Dialog3.FilterIndex = 3;
                }
                else
                {
                    Dialog3.DefaultExt = ".csv";
                    Dialog3.FilterIndex = 1;
                }
                bool blOpenXML;
                // ShowDialog here returns a nullable bool, and GetValueOrDefault treats null like
                // a cancel.
                if (Dialog3.ShowDialog().GetValueOrDefault())
                {
                    // Extract the file name with its full path.
                    strFileFullOut = Dialog3.FileName;
                    if (strFileFullOut == null || strFileFullOut.Length == 0)
                        return false;
                    // The comparison ignores case, so C:\Data\a.csv and c:\data\A.CSV count as the
                    // same file and the save is refused.
                    foreach (string strItem in NotThese)
                    {
                        if (string.Compare(strFileFullOut, strItem, true) == 0)
                        {
                            MessageBox.Show(AllTexts.ERR_File_SaveSame, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                    }
                    // The constructor flag is true only for index 2, the Classic CSV entry; UTF8
                    // CSV and Excel both pass false.
                    blOpenXML = false;
                    if (Dialog3.FilterIndex == 2)
                        blOpenXML = true;
                    sfdOut = new SpreadFileDetails(blOpenXML);
                    sfdOut.StrFullFileName = strFileFullOut;
                    // Only the two CSV entries get a DataLog and an EntryLog, and the Excel entry
                    // leaves both as the constructor set them. DataSaveCSV reads HasContents on
                    // both logs after saving.
                    if (Dialog3.FilterIndex == 3)
                    {
                        sfdOut.CftSpread = CSVFileType.OpenXML;
                    }
                    else
                    {
                        sfdOut.CftSpread = CSVFileType.Comma;
                        sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, strFileFullOut, 10000);
                        sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, strFileFullOut);
                    }
                    return true;
                }
                else
                    return false;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes drb to an .xlsx through OpenXMLHandling and reports the count written. It writes
        /// either the whole data set or a copy that holds only the rows matching dsSelected. The
        /// file is added to the history list before any writing starts.
        /// </summary>
        public static void DataSaveOpenXML(ProjectDetailsPortable Pdp, DataRecordBlock drb, DataSelected dsSelected, string strFileFullOut)
        {
            long lngCount = 0;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                HistoryFileLine HistLine = new HistoryFileLine(strFileFullOut, AllTexts.CON_Data_Save);
                HistLine.HistoryFileAdd();
                DataTableOptions dto = new DataTableOptions();
                dto.Dtos = DataTableOutputScope.EveryEntry;
                // Every entry is exported, with the column list and positions taken from drb.
                dto.ColumnsOut = drb.ColumnsWithLocations();
                if (dsSelected == DataSelected.All)
                {
                    lngCount = OpenXMLHandling.CreateExcelDocument(dto, drb.DataSet, strFileFullOut);
                }
                else
                {
                    // DRB2 is a new block for the same project. Rows are copied into it by
                    // ItemArray position, so the table from MakeDataSet must line up column for
                    // column with drb's.
                    DataRecordBlock DRB2 = new DataRecordBlock(Pdp);
                    DRB2.MakeDataSet();
                    foreach (DataRow Dr in drb.DataTable.Rows)
                    {
                        // Column 3 holds the selection mark, and a nonzero value counts as
                        // selected. For a value of 0, Selected skips the row and Unselected keeps
                        // it. Any other dsSelected value keeps every row.
                        if (dsSelected == DataSelected.Selected)
                        {
                            if (GetCell.GetIntFromDR(Dr[3]) == 0) continue;
                        }
                        else if (dsSelected == DataSelected.Unselected)
                        {
                            if (GetCell.GetIntFromDR(Dr[3]) != 0) continue;
                        }
                        DRB2.DataTable.Rows.Add(Dr.ItemArray);
                    }
                    lngCount = OpenXMLHandling.CreateExcelDocument(dto, DRB2.DataSet, strFileFullOut);
                }

            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // The cursor is restored whether or not writing failed. The count message below
                // still appears after an error, showing 0 if the failure came before
                // CreateExcelDocument returned.
                Cursor.Current = Cursors.Default;
            }
            MessageBox.Show(lngCount.ToString() + AllTexts.INF_File_RecordsWritten + strFileFullOut, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
        }


        /// <summary>
        /// Writes sfdOut as CSV from drb, shows the entry and data logs in forms owned by
        /// mainClass, deletes any sibling index file, and finally closes sfdOut. sfdOut must arrive
        /// with both logs set, as ChooseCSV provides for its CSV entries.
        /// </summary>
        public static void DataSaveCSV(Program.Companion mainClass, DataRecordBlock drb, DataSelected dsSelected, bool wanBlankFields, SpreadFileDetails sfdOut)
        {
            long lngCount = 0;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                HistoryFileLine HistLine = new HistoryFileLine(sfdOut.StrFullFileName, AllTexts.CON_Data_Save);
                HistLine.HistoryFileAdd();
                // OutputCSVData receives the row choice, the blank-field option and sfdOut before
                // SaveDataToCSV writes sfdOut, so this order must be kept.
                drb.OutputCSVData(dsSelected, wanBlankFields, sfdOut);
                CSVSaveType Style = CSVSaveType.Native;
                Style = CSVSaveType.First;
                lngCount = HandleSpread.SaveDataToCSV(sfdOut, Style);
                // A negative count is treated as failure to open the file for update. It is reset
                // to 0, so the final message reports 0 records.
                if (lngCount < 0)
                {
                    lngCount = 0;
                    MessageBox.Show(AllTexts.ERR_File_OpenUpdate +
                        Environment.NewLine + sfdOut.StrFullFileName, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // The log forms are shown modeless and owned by mainClass, so they stay open after
            // this method returns.
            if (sfdOut.ElLogSpread.HasContents)
            {
                Program.FormLog flFormLog = new Program.FormLog(mainClass, sfdOut.ElLogSpread, null);
                mainClass.AddOwnedForm(flFormLog);
                flFormLog.Show();
            }
            if (sfdOut.DlLogSpread.HasContents)
            {
                Program.FormDataLog FDataLog = new Program.FormDataLog(mainClass, sfdOut.DlLogSpread);
                mainClass.AddOwnedForm(FDataLog);
                FDataLog.Show();
            }
            // The index name appends _index to the lower-cased extension, so data.CSV becomes
            // data.csv_index. Any such file next to the output is deleted, whether or not the save
            // succeeded.
            string strIndexFileName = Path.ChangeExtension(sfdOut.StrFullFileName, Path.GetExtension(sfdOut.StrFullFileName).ToLower() + "_index");
            if (File.Exists(strIndexFileName))
                File.Delete(strIndexFileName);
            MessageBox.Show(lngCount.ToString() +
                AllTexts.INF_File_RecordsWritten + sfdOut.StrFullFileName, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
            // CloseAll comes last, after the logs have been shown and the message has been
            // acknowledged.
            sfdOut.CloseAll();
        }

        /// <summary>
        /// Saves all of drb to strFileNameOut in two passes: ArchiveSpreadData runs on sfdOut
        /// first, then FixForCSVData and SetSessionZZZ run before a full CSV save with new logs.
        /// The second pass runs even when the first throws. Returns false if either pass threw, and
        /// true otherwise, including when the count came back negative.
        /// </summary>
        public static bool DataSaveToCSV(Program.Companion mainClass, ProjectDistinct pdMain, DataRecordBlock drb, bool requestedUTF8, string strFileNameOut)
        {
            bool blReturnValue = true;
            SpreadFileDetails sfdOut = new SpreadFileDetails(true);
            sfdOut.CftSpread = CSVFileType.Comma;            // Initially try comma style, as it was  requested
            // When requestedUTF8 is false the constructor flag is true (the classic form), and
            // when it is true the flag is false. This matches the mapping ChooseCSV uses for its
            // filter entries.
            if (requestedUTF8)
                sfdOut = new SpreadFileDetails(false);

            sfdOut.StrFullFileName = strFileNameOut;
            sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
            sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Program.SpreadDataTools.ArchiveSpreadData(sfdOut);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                blReturnValue = false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            Program.CompanionTools.FixForCSVData(pdMain, mainClass);
            drb.SetSessionZZZ();
            // New logs replace any the archive pass may have filled, so the forms below show only
            // entries from the save.
            sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
            sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);
            Cursor.Current = Cursors.WaitCursor;
            long lngCount = 0;
            try
            {
                HistoryFileLine HistLine = new HistoryFileLine(sfdOut.StrFullFileName, AllTexts.CON_Data_Save);
                HistLine.HistoryFileAdd();
                // Every row is written and blank fields are not requested, whereas in DataSaveCSV
                // both are the caller's choice.
                drb.OutputCSVData(DataSelected.All, false, sfdOut);
                CSVSaveType Style = CSVSaveType.Native;
                Style = CSVSaveType.First;
                lngCount = HandleSpread.SaveDataToCSV(sfdOut, Style);
                if (lngCount < 0)
                {
                    lngCount = 0;
                    MessageBox.Show(AllTexts.ERR_File_OpenUpdate +
                        Environment.NewLine + sfdOut.StrFullFileName, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                blReturnValue = false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            if (sfdOut.ElLogSpread.HasContents)
            {
                Program.FormLog flFormLog = new Program.FormLog(mainClass, sfdOut.ElLogSpread, null);
                mainClass.AddOwnedForm(flFormLog);
                flFormLog.Show();
            }
            if (sfdOut.DlLogSpread.HasContents)
            {
                Program.FormDataLog FDataLog = new Program.FormDataLog(mainClass, sfdOut.DlLogSpread);
                mainClass.AddOwnedForm(FDataLog);
                FDataLog.Show();
            }
            string strIndexFileName = Path.ChangeExtension(sfdOut.StrFullFileName, Path.GetExtension(sfdOut.StrFullFileName).ToLower() + "_index");
            if (File.Exists(strIndexFileName))
                File.Delete(strIndexFileName);
            MessageBox.Show(lngCount.ToString() +
                AllTexts.INF_File_RecordsWritten + sfdOut.StrFullFileName, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
            sfdOut.CloseAll();
            return blReturnValue;
        }


        /// <summary>
        /// Reports the encoding a StreamReader settles on for strFile. A byte order mark decides
        /// it; without one, Encoding.Default remains. Returns false after showing the error when
        /// the file can't be opened or read.
        /// </summary>
        public static bool CheckTextFileEncoding(string strFile, out Encoding encoding)
        {
            encoding = Encoding.Default;
            try
            {
                FileStream fs = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                fs.Position = 0;


                // A Peek fills the buffer first, so CurrentEncoding reports the BOM result rather
                // than only the detectEncoding default.
                TextReader re = new StreamReader(fs, Encoding.Default, true);
                re.Peek();
                encoding = ((StreamReader)re).CurrentEncoding;
                // Closing the reader also closes fs.
                re.Close();
                return true;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Adds one cell's value to CCD, so calling it for every cell of a column builds that
        /// column's profile. Null values, and values that are empty after trimming trailing
        /// whitespace, are ignored and not counted in CountAll.
        /// </summary>
        public static void SetColumnType(string strToCheck, CSVColumnDetails CCD)
        {
            if (strToCheck == null)
                return;
            strToCheck = strToCheck.TrimEnd();
            if (strToCheck.Length == 0)
                return;
            CCD.CountAll = CCD.CountAll + 1;
            int iWidth = strToCheck.Length;
            bool blWritten = false;
            long lngNumber;
            // A value that parses as a long counts as an integer: for example "42" adds 1 to
            // CountInt and sets iWidth to 2. Only values that fail this check try double, so "42"
            // never also counts as a double.
            if (long.TryParse(strToCheck, out lngNumber))
            {
                CCD.CountInt = CCD.CountInt + 1;
                iWidth = lngNumber.ToString().Length;
                if (iWidth > CCD.MaxWidth)
                    CCD.MaxWidth = strToCheck.Length;
                blWritten = true;
            }
            else
            {
                double dblNumber;
                // double.TryParse uses the current culture's number format, so what counts as a
                // double depends on the machine's settings.
                if (double.TryParse(strToCheck, out dblNumber))
                {
                    CCD.CountDouble = CCD.CountDouble + 1;
                    iWidth = dblNumber.ToString().Length;
                    if (iWidth > CCD.MaxWidth)
                        CCD.MaxWidth = strToCheck.Length;
                    blWritten = true;
                }
            }
            // Neither U nor u parses as a number, so each adds exactly one to CountInt and skips
            // the multi check.
            if (strToCheck == "U" || strToCheck == "u")
            {
                CCD.CountInt = CCD.CountInt + 1;
                blWritten = true;
            }
            if (!blWritten)
            {
                // The cell counts as multi only when GetMultiFromData returns at least one item,
                // every item is Valid and no number exceeds 9999. The first failure stops the
                // scan, and nothing multi-related is updated.
                ResponseNumberValidCollection rnvcMultiList = DataConvert.GetMultiFromData(strToCheck);
                if (rnvcMultiList != null && rnvcMultiList.Count > 0)
                {
                    bool blAllValid = true;
                    int iMaxValue = 0;
                    foreach (ResponseNumberValid rnvItem in rnvcMultiList)
                    {
                        if (rnvItem.ResponseValid == ResponseValids.Valid)
                        {
                            if (rnvItem.Number > 9999)
                            {
                                blAllValid = false;
                                break;
                            }
                            else if (rnvItem.Number > iMaxValue)
                            {
                                iMaxValue = rnvItem.Number;
                            }
                        }
                        else
                        {
                            blAllValid = false;
                            break;
                        }
                    }
                    if (blAllValid)
                    {
                        CCD.CountMulti = CCD.CountMulti + 1;
                        // MaxMultiVal keeps the largest code seen across the column.
                        if (iMaxValue > CCD.MaxMultiVal)
                            CCD.MaxMultiVal = iMaxValue;

                        if (iMaxValue.ToString().Length > CCD.MaxMultiWidth)
                            CCD.MaxMultiWidth = iWidth;
                        // MaxMultiCount keeps the largest number of codes seen in a single cell.
                        if (rnvcMultiList.Count > CCD.MaxMultiCount)
                            CCD.MaxMultiCount = rnvcMultiList.Count;
                    }
                }
            }
            // This final width check runs for every counted value, including U and multi values.
            if (iWidth > CCD.MaxWidth)
                CCD.MaxWidth = strToCheck.Length;
        }

    }// end class


    /// <summary>
    /// Running tallies for one column, filled by SetColumnType. CountAll counts the non-blank
    /// cells, and each of them adds to at most one of CountInt, CountDouble and CountMulti.
    /// </summary>
    public class CSVColumnDetails
    {
        public int MaxWidth { get; set; }
        public int CountInt { get; set; }
        public int CountDouble { get; set; }
        public int CountMulti { get; set; }
        public int MaxMultiVal { get; set; }
        public int MaxMultiWidth { get; set; }
        public int MaxMultiCount { get; set; }
        public int CountAll { get; set; }
    }
}
