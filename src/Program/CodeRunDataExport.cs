/*
 * Runs a data export described by an XML request file. The request is read into export details and
 * an optional filter, the project's data file is loaded, and the records are written as a text
 * listing, an .xlsx workbook or a CSV file beside the data file. DoExportNow calls ReadExportFile,
 * then ScanDataForSizes, then CreateExportedText or CreateExportedData. The scan must come before
 * the table writer, because it stores on each EntryListExport the widest response count and the
 * digit and decimal widths that decide column layout and default number widths. The scan and both
 * writers apply the same filter collection, so sizes are measured over the exported records only.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Holds the export steps as static methods with no fields. All state passes through the
    /// DataExportDetails, its EntryListExport items and the loaded DataFileData.
    /// </summary>
    class CodeRunDataExport
    {
        /// <summary>
        /// Returns true only when an output file was written. Each failed check shows a message and
        /// returns false, and any exception along the way is caught, shown and turned into false.
        /// The request is read quietly so that the one failure message comes from here. The output
        /// type follows ded.eo: Text and EchoText give a .txt listing, Excel and XLSX give an .xlsx
        /// workbook, and every other value gives a .csv file.
        /// </summary>
        public static bool DoExportNow(bool noStop, ProjectDistinct pdMain, string strFileName)
        {
            DataExportDetails ded;
            DefTestCollection dtc;
            EntryLog elFilter;

            try
            {
                // Passing true makes ReadExportFile return false without a message of its own when
                // the request cannot be read or parsed.
                if (!ReadExportFile(true, pdMain.Pdp, strFileName, out ded, out dtc, out elFilter))
                {
                    MessageBox.Show("Export request failed: " + strFileName, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // ReadExportFile still returns true when the filter syntax fails to build and
                // leaves the problems in elFilter, so this check is what stops an export with a
                // broken filter.
                if (elFilter.HasContents)
                {
                    MessageBox.Show("Export request filter failed: " + strFileName, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Every output file name is built from the data file path, so a request that names
                // no data file cannot produce output.
                if (String.IsNullOrWhiteSpace(ded.StrDataFile))
                {
                    MessageBox.Show("Export request no data file: " + strFileName, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Resolves the stored name against the project, so a request may name its data
                // file relative to the project.
                string strDataFileFull = GeneralProject.SetRelativeToProject(pdMain.Pdp, ded.StrDataFile);
                // The log is titled with the load label and the full path, so any problems it
                // shows are tied to this file.
                EntryLog elLoad = new EntryLog(AllTexts.INF_Log_Load, strDataFileFull);
                DataFileData dfd;
                // Problems found while loading are recorded in elLoad rather than stopping the
                // read; dfd is used afterwards whether or not any were recorded.
                CodeReadData.ReadDataFile(false, true, pdMain, strDataFileFull, ded.UsingVerbatimFile, elLoad, out dfd);

                if (elLoad.HasContents)
                {
                    // Shows the load log and goes on only when the user confirms. Cancelling or
                    // closing the dialog ends the export with false and writes nothing.
                    if (new FormLog(null, elLoad, AllTexts.QUE_Ask_Proceed).ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                }

                // Must run before either writer. It raises ColumnsNeeded, DigitsNeeded and
                // DecimalsNeeded on the export entries, which CreateExportedData reads when it
                // lays out columns and fills unset widths.
                ScanDataForSizes(dfd, ded, dtc);

                // Text and EchoText share the same line-per-record writer; the two workbook types
                // share the table writer below.
                if ((ded.eo == ExportOverall.Text) || (ded.eo == ExportOverall.EchoText))
                {
                    DataLog dlLog;
                    StringBuilder sbText;
                    // The text writer returns the whole listing in one builder, one line per
                    // exported record.
                    CreateExportedText(ded, dfd, dtc, out dlLog, out sbText);

                    // The output goes beside the data file, whatever the working directory.
                    string outFileName = strDataFileFull + " " + AllTexts.INF_Data_ExportedAuto + ".txt";
                    // The name depends only on the data file path and a fixed suffix, so a later
                    // export of the same data file overwrites this one.
                    File.WriteAllText(outFileName, sbText.ToString(), System.Text.Encoding.UTF8);
                    // Starts a process on the new file so the user sees the result at once. The
                    // name is quoted because the data path and the suffix may contain spaces.
                    System.Diagnostics.Process p = new System.Diagnostics.Process();
                    p.StartInfo.FileName = "\"" + outFileName + "\"";
                    p.Start();
                }
                else if ((ded.eo == ExportOverall.Excel) || (ded.eo == ExportOverall.XLSX))
                {
                    DataLog dlLog;
                    SpreadFileDetails sfdOutput;
                    // Builds a DataSet holding one string-typed table with the export columns and,
                    // when requested, a question-text first row.
                    CreateExportedData(ded, dfd, dtc, out dlLog, out sfdOutput);
                    
                    string outFileName = strDataFileFull + " " + AllTexts.INF_Data_ExportedAuto + ".xlsx";

                    // Selected scope together with the full index list built below covers every
                    // column of the exported table.
                    DataTableOptions dto = new DataTableOptions
                    {
                        Dtos = DataTableOutputScope.Selected,
                        ColumnsOut = new System.Collections.Generic.List<int>(),
                        StringsToNumbers = true
                    };

                    // Adds indexes 0 to Count - 1, for example 0, 1 and 2 for a three-column
                    // table.
                    for (int ic = 0; ic < sfdOutput.DtInUse.Columns.Count; ic++)
                    {
                        dto.ColumnsOut.Add(ic);
                    }

                    // The workbook is written from the whole DataSet, which holds only the one
                    // exported table.
                    OpenXMLHandling.CreateExcelDocument(dto, sfdOutput.DsSpread, outFileName);
                }
                else
                {
                    DataLog dlLog;
                    SpreadFileDetails sfdOutput;
                    // Same table as the workbook path; only the saving step differs.
                    CreateExportedData(ded, dfd, dtc, out dlLog, out sfdOutput);
                    string outFileName = strDataFileFull + " " + AllTexts.INF_Data_ExportedAuto + ".csv";
                    // The CSV saver takes its target name, table and log from the
                    // SpreadFileDetails, so these three are set on it before saving.
                    sfdOutput.StrFullFileName = outFileName;
                    sfdOutput.DtInUse = sfdOutput.DsSpread.Tables[sfdOutput.WhichWorksheet];
                    sfdOutput.ElLogSpread = new EntryLog();
                    // Saved as extracted data, matching the Extracted flag set when the table was
                    // built.
                    HandleSpread.SaveDataToCSV(sfdOutput, CSVSaveType.Extracted);
                }
               
            }
            catch (Exception e)
            {
                // Any exception from reading, scanning, building or writing ends here, so the
                // caller sees only false and the shown message.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Fills the three out values from the request file at strFileName. They are created empty
        /// first, so callers always get non-null objects. With noStop true a read or parse error
        /// returns false without a message; with noStop false the error is shown and the method
        /// carries on with whatever ded holds, then returns true. A filter is compiled only when
        /// the request asks for one, and its problems are reported through elFilter, not through
        /// the return value.
        /// </summary>
        public static bool ReadExportFile(bool noStop, ProjectDetailsPortable Pdp, string strFileName, out DataExportDetails ded, out DefTestCollection dtc, out EntryLog elFilter)
        {
            ded = new DataExportDetails();
            dtc = new DefTestCollection();
            elFilter = new EntryLog();
            // Passed to every ExportCheckEntry call below, so each export entry is checked against
            // this project's entries.
            EntryDataInfoCollection eic = new EntryDataInfoCollection(Pdp);

            XmlTextReader xmlIn = null;
            try
            {
                xmlIn = new XmlTextReader(strFileName);
                // With no resolver, DTDs and external entities named in the request file are not
                // fetched from disk or network.
                xmlIn.XmlResolver = null;
                XmlSerializer xsRead = new XmlSerializer(typeof(DataExportDetails));

                // The entry list elec, the filter flag, the filter syntax and the output type all
                // come from this one deserialize call.
                ded = (DataExportDetails)xsRead.Deserialize(xmlIn);
                
                // Each entry in the request is checked against the current project before any data
                // is read.
                foreach(EntryListExport ele in ded.elec)
                {
                    ele.ExportCheckEntry(Pdp, eic);
                }
               
            }
            catch (Exception e)
            {
                // In quiet mode the caller reports the failure, so no message is shown here.
                if (noStop)
                {
                    return false;
                }
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached on success and after a shown error. The reader is null when its constructor
            // threw.
            if (xmlIn != null)
            {
                xmlIn.Close();
            }
            // Without a filter dtc stays the empty collection made above. The scan and both
            // writers test useFilter first and never consult it then.
            if (ded.useFilter)
            {
                dtc = new DefTestCollection(ded.strFilterSyntax);
                // Problems found while building the filter are added to elFilter, and DoExportNow
                // refuses to export when any were added.
                CheckFilterClass.CheckBuildFilter(elFilter, Pdp, dtc);
            }

            return true;
        }
           
        /// <summary>
        /// Measures the data so the later layout fits it. For each export entry it keeps the
        /// largest count of listed responses in one record (ColumnsNeeded), the longest integer
        /// part (DigitsNeeded) and the most decimals (DecimalsNeeded). Values only grow, starting
        /// from what the entries already hold, and are taken over the rows that pass the filter.
        /// Entries are measured whether or not they are included in the export. Null data returns
        /// at once with nothing changed, and an exception shows a message and keeps the sizes found
        /// so far.
        /// </summary>
        public static void ScanDataForSizes(DataFileData dfd, DataExportDetails ded, DefTestCollection dtc)
        {
            if((dfd == null) || (dfd.drb == null) || (dfd.drb.DataTable == null))
            {
                return;
            }
            try
            {
                bool bUsingFilter = ded.useFilter;
                DataRecordBlock drb = dfd.drb;

                DataTable dtData = drb.DataTable;

                // The record check objects need a log; nothing is read back from it here.
                DataLog dlLog = new DataLog("", "", 100);

                foreach (DataRow dr in dtData.Rows)
                {
                    if (bUsingFilter)
                    {
                        // Columns 1 and 2 of each data row hold the record's serial parts. The
                        // casts unbox, so those cells must hold exactly a long and an int.
                        RawSerialDetail rsd = new RawSerialDetail((long)dr[1], (int)dr[2]);

                        DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, rsd, dr, dlLog);

                        DataLogItemTypes ChoiceInterview = DataLogItemTypes.Filtered;
                        bool EntryFound = false;
                        // Applies the same filter as the writers, so a record the export drops
                        // does not widen any column.
                        if (drb.IsDefinitionTrue(drqc, "", dtc, ref EntryFound, ref ChoiceInterview) == false)
                        {
                            continue;
                        }
                    }
                    
                    // Every entry in the request is measured here, included or not.
                    foreach (EntryListExport ele in ded.elec)
                    {
                        // DBNull cells are skipped, so empty answers never count toward any size.
                        if (dr[ele.ColumnInData] != DBNull.Value)
                        {
                            Entry e = ele.GetEntry;
                            if ((e != null) && e.IsQuestionOrVariable)
                            {
                                QueVarEntry qve = (QueVarEntry)e;
                                // Counts the codes in this record that match a listed response,
                                // keeping responses with visible text and, when unallocated is
                                // Checked, blank ones too; codes missing from the list are
                                // ignored. Example: codes 1 4 9, where 9 is unlisted and 4 has
                                // blank text, count 1 with unallocated unchecked and 2 with it
                                // Checked.
                                if (qve.AnswerType == AnswerType.Response)
                                {
                                    string str = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                    if (!String.IsNullOrWhiteSpace(str))
                                    {
                                        // The cell holds several codes in one string, split here
                                        // into integers.
                                        int[] Arr = DataConvert.GetMultiIntFromDataQuick(str);

                                        int itmp = 0;
                                        foreach (int i in Arr)
                                        {
                                            int ind = qve.ResponseList.FindIndexOfNumber(i);
                                            if (ind >= 0)
                                            {
                                                if ((String.IsNullOrWhiteSpace(qve.ResponseList[ind].TextWithoutHeaders()) == false) || (ele.ethi.csResponseUnallocated == CheckState.Checked))
                                                {
                                                    itmp++;
                                                }
                                            }
                                        }
                                        // Keeps the maximum over all records. CreateExportedData
                                        // uses it as the column count of the numbered multi
                                        // layout.
                                        if (itmp > ele.ColumnsNeeded)
                                        {
                                            ele.ColumnsNeeded = itmp;
                                        }
                                    }
                                }

                                if (qve.AnswerType == AnswerType.Integer)
                                {
                                    long ltmp = GetCell.GetLongFromDR(dr[ele.ColumnInData]);
                                    // Counts characters of the plain number, so a minus sign
                                    // counts: -123 gives 4, 0 gives 1.
                                    int l = ltmp.ToString().Length;
                                    if (l > ele.DigitsNeeded)
                                    {
                                        ele.DigitsNeeded = l;
                                    }
                                }

                                if (qve.AnswerType == AnswerType.Float)
                                {
                                    double dtmp = GetCell.GetDoubleFromDR(dr[ele.ColumnInData]);
                                    // Twenty fixed decimals in invariant format, then trailing
                                    // zeros trimmed: 12.5 becomes 12.5, and -0.25 becomes -0.25.
                                    // The invariant culture makes the point the separator whatever
                                    // the user's settings.
                                    string str = dtmp.ToString("F20", CultureInfo.InvariantCulture).TrimEnd('0');
                                    // Characters before the point give the integer width, sign
                                    // included: 12.5 gives 2 and -0.25 gives 2.
                                    int l = str.IndexOf('.');
                                    if (l < 0)
                                    {
                                        l = str.Length;
                                    }
                                    if (l > ele.DigitsNeeded)
                                    {
                                        ele.DigitsNeeded = l;
                                    }
                                    l = str.LastIndexOf('.');
                                    // A string ending at the point is a whole number; 3 becomes
                                    // "3." after trimming and still counts one decimal.
                                    if ((l < 0) || (l == str.Length - 1))
                                    {
                                        l = 1;			// zero is formatted 0. 
                                    }
                                    else
                                    {
                                        // Characters after the point: 12.5 gives 4 - 2 - 1 = 1
                                        // decimal and -0.25 gives 5 - 2 - 1 = 2.
                                        l = str.Length - l - 1;
                                    }
                                    if (l > ele.DecimalsNeeded)
                                    {
                                        ele.DecimalsNeeded = l;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Shown but not rethrown. The caller goes on to the writers with the sizes stored
                // before the error.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds the export table and returns the number of data records added, not counting the
        /// optional question-text row. The layout pass gives each included entry a start column,
        /// ColumnOutStart, and a width; the row pass fills an object array at those offsets, so
        /// both passes must pick the same responses for the same columns. All columns are string
        /// typed and cells with nothing to write stay null. An error on one entry is logged in
        /// dlLog and leaves its cell blank, while any other error shows a message and returns the
        /// count reached so far.
        /// </summary>
        public static int CreateExportedData(DataExportDetails ded, DataFileData dfd, DefTestCollection dtc, out DataLog dlLog, out SpreadFileDetails sfdOutput)
        {
            dlLog = new DataLog("", "", 100);

            int iOutColumns = 0;
            int iOutRows = 0;
            // The DataSet holds only this table, which the workbook and CSV savers read back
            // through DsSpread and DtInUse.
            sfdOutput = new SpreadFileDetails(true)
            {
                CftSpread = CSVFileType.Excel,
                DsSpread = new DataSet(AllTexts.CON_Author_XML),
                Extracted = true
            };

            DataTable dtOut = new DataTable();
            sfdOutput.DsSpread.Tables.Add(dtOut);
            sfdOutput.DsSpread.AcceptChanges();
            sfdOutput.DtInUse = dtOut;

            try
            {
                DataRecordBlock drb = dfd.drb;
                // The output table keeps the name of the loaded data table.
                dtOut.TableName = drb.DataTable.TableName;

                
                foreach (EntryListExport ele in ded.elec)
                {
                    if (ele.includeEntry == false)
                    {
                        continue;
                    }
                    // Start column of this entry, the summed width of the included entries before
                    // it: with widths 1, 3 and 1 the third entry starts at column 4.
                    ele.ColumnOutStart = iOutColumns;
                    Entry e = ele.GetEntry;
                    if (e.IsQuestionOrVariable)
                    {
                        QueVarEntry qve = (QueVarEntry)e;
                        if (qve.AnswerType == AnswerType.Binary)
                        {
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                        }
                        else if (qve.AnswerType == AnswerType.Response)
                        {
                            // Response questions have three layouts. Codes gives one column per
                            // eligible listed response, any other non-Flat mode gives numbered
                            // columns filled in the order codes are found, and Flat puts all codes
                            // in one column.
                            if (ele.ethi.Emt != ExportMultiType.Flat)                       // export with multi details
                            {
                                if (ele.ethi.Emt == ExportMultiType.Codes)
                                {
                                    int c = 0;
                                    foreach (Response resp in qve.ResponseList)
                                    {
                                        if (resp.PrintOnly == false)
                                        {
                                            // A response is eligible when it is not print-only and
                                            // either has visible text or unallocated is Checked or
                                            // Indeterminate. The header row and the row writer
                                            // repeat this test, so labels and values line up with
                                            // these columns.
                                            if ((ele.ethi.csResponseUnallocated != CheckState.Unchecked) || (String.IsNullOrWhiteSpace(resp.Text) == false))
                                            {
                                                // Codes columns are named by response number: entry
                                                // Q1, header _ and responses 1, 2 and 5 give Q1_1,
                                                // Q1_2 and Q1_5.
                                                string strName = ele.strEntryName + ele.ethi.strMultiHeader + resp.ResponseNumber.ToString();
                                                dtOut.Columns.Add(new DataColumn(strName, Type.GetType("System.String")));
                                                c++;
                                            }
                                        }
                                    }
                                    // Width of the Codes layout is the number of eligible
                                    // responses, not the number of codes found in the data.
                                    ele.ColumnsToUse = c;
                                }
                                else
                                {
                                    // multiColumns caps the width rather than fixing it: set to 3
                                    // with 5 needed gives 3, set to 6 with 2 needed gives 2, and 0
                                    // uses whatever the scan found, which can be zero columns.
                                    if ((ele.ethi.multiColumns > 0) && (ele.ColumnsNeeded > ele.ethi.multiColumns))
                                    {                                                       // specifies columns count, but data has more than we have.
                                        ele.ColumnsToUse = ele.ethi.multiColumns;
                                    }
                                    else
                                    {
                                        ele.ColumnsToUse = ele.ColumnsNeeded;
                                    }

                                    for (int ic = 1; ic <= ele.ColumnsToUse; ic++)
                                    {
                                        // Numbered columns: Q1 with header _ and a width of 3 give
                                        // Q1_1, Q1_2 and Q1_3.
                                        string strName = ele.strEntryName + ele.ethi.strMultiHeader + ic.ToString();
                                        dtOut.Columns.Add(new DataColumn(strName, Type.GetType("System.String")));
                                    }
                                }
                            }
                            else
                            {
                                dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                            }
                        }
                        else if (qve.AnswerType == AnswerType.Integer)
                        {
                            if (ele.ethi.csValueSetDigits == CheckState.Unchecked)
                            {                                                               // not specified, so figure out from the data.
                                // Copies the width ScanDataForSizes found into the options unless
                                // the user set one. The row pass formats integers through the same
                                // options object with GetIntegerFormat.
                                ele.ethi.valueDigits = ele.DigitsNeeded;
                            }
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                        }
                        else if (qve.AnswerType == AnswerType.Float)
                        {
                            if (ele.ethi.csValueSetDigits == CheckState.Unchecked)
                            {                                                               // not specified, so figure out from the data.
                                ele.ethi.valueDigits = ele.DigitsNeeded;
                            }
                            if (ele.ethi.csValueSetDecimals == CheckState.Unchecked)
                            {                                                               // not specified, so figure out from the data.
                                // Decimal places found by the scan are copied the same way; each
                                // width is copied only when its own option is unchecked.
                                ele.ethi.valueDecimals = ele.DecimalsNeeded;
                            }
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                        }
                        else
                        {
                            dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                        }
                    }
                    else
                    {
                        dtOut.Columns.Add(new DataColumn(ele.strEntryName, Type.GetType("System.String")));
                    }
                    // The running offset advances by ColumnsToUse for every entry. Single-column
                    // entries get no ColumnsToUse here, so their step is whatever that field
                    // already holds.
                    iOutColumns += ele.ColumnsToUse;
                }
                // The table is new, so this only commits the column schema before rows are added.
                dtOut.Rows.Clear();
                dtOut.AcceptChanges();

                
                // Optional first row with question text over every column, added before the data
                // so it sits at the top of the sheet or file.
                if(ded.AddQuestionText)
                {
                    // Sized to the finished column list, so each entry's label lands at its
                    // ColumnOutStart offset.
                    object[] oar = new object[dtOut.Columns.Count];
                    foreach (EntryListExport ele in ded.elec)
                    {
                        if (ele.includeEntry == false)
                        {
                            continue;
                        }

                        Entry e = ele.GetEntry;
                        // Entries that are not multi-column responses take one column and get the
                        // bare question text.
                        if ((e.IsQuestionOrVariable) && (e.AnswerType == AnswerType.Response) && (ele.ethi.Emt != ExportMultiType.Flat))
                        {
                            if(ele.ethi.Emt == ExportMultiType.Codes)
                            {
                                QueVarEntry qve = (QueVarEntry)e;
                                // Codes columns not shown as text are labelled with question text,
                                // separator and response text. The eligibility test matches the
                                // layout, so the c-th label falls in the c-th column of the entry.
                                if (ele.ethi.csResponseAsText != CheckState.Checked)
                                {
                                    int c = 0;
                                    foreach (Response resp in qve.ResponseList)
                                    {
                                        if (resp.PrintOnly == false)
                                        {
                                            if ((ele.ethi.csResponseUnallocated != CheckState.Unchecked) || (String.IsNullOrWhiteSpace(resp.Text) == false))
                                            {
                                                oar[ele.ColumnOutStart + c++] = e.Text + AllTexts.INF_Separator_Text
                                                    + resp.TextWithoutHeaders();
                                            }
                                        }
                                    }
                                    // Skips the numbered loop below, which serves Codes shown as
                                    // text and the other multi layouts by giving every column of
                                    // the entry the bare question text.
                                    continue;
                                }
                            }
                            for (int ic = 1; ic <= ele.ColumnsToUse; ic++)
                            {
                                oar[ele.ColumnOutStart + (ic - 1)] = e.Text;
                            }
                        }
                        else
                        {
                            oar[ele.ColumnOutStart] = e.Text;
                        }
                    }

                    // Added as an ordinary row, so it is not counted in the returned total.
                    dtOut.Rows.Add(oar);
                }

                // Data pass: one output row for each record that passes the filter.
                foreach (DataRow dr in drb.DataTable.Rows)
                {
                    // Same serial columns and unboxing rule as the scan.
                    RawSerialDetail rsd = new RawSerialDetail((long)dr[1], (int)dr[2]);

                    DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, rsd, dr, dlLog);

                    DataLogItemTypes ChoiceInterview = DataLogItemTypes.Filtered;
                    // ChoiceInterview is passed by reference to the filter test and then to
                    // IsFiltered for each entry, so any value the test leaves is seen by those
                    // later calls.
                    if (ded.useFilter)
                    {
                        bool EntryFound = false;
                        if (drb.IsDefinitionTrue(drqc, "", dtc, ref EntryFound, ref ChoiceInterview) == false)
                        {
                            continue;
                        }
                    }

                    // Cells start null, so entries that are skipped, filtered or fail leave blanks
                    // in their columns.
                    object[] oar = new object[dtOut.Columns.Count];
                    foreach (EntryListExport ele in ded.elec)
                    {
                        if (ele.includeEntry == false)
                        {
                            continue;
                        }

                        Entry e = ele.GetEntry;
                        // Setting the entry on the check object makes IsFiltered and the error log
                        // below refer to this entry.
                        drqc.Entry = e;
                        try
                        {
                            // Logical entries are written as strTrue or strFalse before any
                            // filtering test.
                            if (e.EntryType == EntryTypes.Logical)
                            {
                                if (GetCell.GetBoolFromDR(dr[ele.ColumnInData]))
                                {
                                    oar[ele.ColumnOutStart] = ele.ethi.strTrue;
                                }
                                else
                                {
                                    oar[ele.ColumnOutStart] = ele.ethi.strFalse;
                                }
                            }
                            else if (e.IsQuestionOrVariable)
                            {                                                           // found as an entry in the interview - either question or variable - so it can have been recorded
                                if (drb.IsFiltered(drqc, ref ChoiceInterview))          // it is filtered by logic or route - so has not been recorded, whether asked or not
                                {
                                    continue;
                                }

                                QueVarEntry qve = (QueVarEntry)e;
                                // List answers (Response and Binary) are handled here, value
                                // answers (Integer, Float, Date, Time) in the next branch, and
                                // Long and other types as plain text.
                                if (qve.HasResponseFromList)
                                {
                                    if (qve.AnswerType == AnswerType.Response)
                                    {
                                        // A blank cell yields no codes; each layout below then
                                        // writes strResponseEmptyMulti.
                                        int[] idat = new int[0];
                                        string str = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                        if (!String.IsNullOrWhiteSpace(str))
                                        {
                                            idat = DataConvert.GetMultiIntFromDataQuick(str);
                                        }
                                        if (ele.ethi.Emt != ExportMultiType.Flat)                       // export with multi details
                                        {
                                            int itmp = 0;
                                            if (ele.ethi.Emt == ExportMultiType.Codes)
                                            {
                                                // Walks the response list in the same order and with
                                                // the same eligibility test as the layout pass, so c
                                                // indexes this entry's columns.
                                                int c = 0;
                                                foreach (Response resp in qve.ResponseList)
                                                {
                                                    if (resp.PrintOnly == false)
                                                    {
                                                        if ((ele.ethi.csResponseUnallocated != CheckState.Unchecked) || (String.IsNullOrWhiteSpace(resp.Text) == false))
                                                        {
                                                            bool fnd = false;
                                                            foreach (int i in idat)
                                                            {
                                                                if (i == resp.ResponseNumber)
                                                                {
                                                                    fnd = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (fnd)
                                                            {
                                                                if (c > ele.ColumnsToUse)
                                                                {
                                                                    dlLog.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, e);
                                                                    break;
                                                                }

                                                                // A selected response shows its text when text
                                                                // output is on and text exists, else the
                                                                // strMultiUseInstead marker if set, else
                                                                // strResponseBefore and the formatted number. With
                                                                // no prefix or marker and a format printing the bare
                                                                // number, columns for responses 1, 2 and 5 and codes
                                                                // 2 5 give the empty marker, 2 and 5.
                                                                if ((ele.ethi.csResponseAsText == CheckState.Checked) && (String.IsNullOrWhiteSpace(resp.Text) == false))
                                                                {
                                                                    oar[ele.ColumnOutStart + c] = resp.TextWithoutHeaders();
                                                                }
                                                                else if (String.IsNullOrWhiteSpace(ele.ethi.strMultiUseInstead) == false)
                                                                {
                                                                    oar[ele.ColumnOutStart + c] = ele.ethi.strMultiUseInstead;
                                                                }
                                                                else
                                                                {
                                                                    oar[ele.ColumnOutStart + c] = ele.ethi.strResponseBefore + resp.ResponseNumber.ToString(ele.ethi.GetResponseFormat);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Unselected eligible responses still fill their
                                                                // column, so every Codes column of the entry holds a
                                                                // value.
                                                                oar[ele.ColumnOutStart + c] = ele.ethi.strResponseEmptyMulti;
                                                            }
                                                            c++;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Fills columns left to right in the order codes
                                                // appear in the cell, skipping unlisted codes and
                                                // blank-text responses unless unallocated is
                                                // Checked. With a width of 2 and three eligible
                                                // codes, the third is logged as EntryExportTooLarge
                                                // and dropped.
                                                foreach (int i in idat)
                                                {
                                                    int ind = qve.ResponseList.FindIndexOfNumber(i);
                                                    if (ind >= 0)
                                                    {
                                                        string str2 = qve.ResponseList[ind].TextWithoutHeaders();
                                                        if (ele.ethi.csResponseAsText == CheckState.Checked)
                                                        {
                                                            if (String.IsNullOrWhiteSpace(str2) == false)
                                                            {
                                                                // Overflow ends this entry; the codes already placed
                                                                // stay in their columns.
                                                                if (itmp >= ele.ColumnsToUse)
                                                                {
                                                                    dlLog.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, e);
                                                                    break;
                                                                }
                                                                oar[ele.ColumnOutStart + (itmp++)] = str2;
                                                            }
                                                            else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                            {
                                                                // A blank-text response shown as text is written as
                                                                // its number instead. On overflow this branch logs
                                                                // without leaving the loop.
                                                                if (itmp >= ele.ColumnsToUse)
                                                                {
                                                                    dlLog.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, e);
                                                                }
                                                                else
                                                                {
                                                                    oar[ele.ColumnOutStart + (itmp++)] = ele.ethi.strResponseBefore + i.ToString(ele.ethi.GetResponseFormat);
                                                                }
                                                            }
                                                        }
                                                        else if ((String.IsNullOrWhiteSpace(str2) == false) || (ele.ethi.csResponseUnallocated == CheckState.Checked))
                                                        {
                                                            if (itmp >= ele.ColumnsToUse)
                                                            {
                                                                dlLog.AddItem(DataLogItemTypes.EntryExportTooLarge, rsd, e);
                                                                break;
                                                            }
                                                            oar[ele.ColumnOutStart + (itmp++)] = ele.ethi.strResponseBefore + i.ToString(ele.ethi.GetResponseFormat);

                                                        }
                                                    }

                                                }
                                                // When nothing was placed only the first column gets
                                                // the empty marker; the rest of the entry's columns
                                                // stay null.
                                                if (itmp == 0)
                                                {
                                                    oar[ele.ColumnOutStart] = ele.ethi.strResponseEmptyMulti;
                                                }
                                            }
                                        }
                                        else
                                        {                                                       // flat - no multi feature

                                            StringBuilder stbr = new StringBuilder();
                                            
                                            // Binary string: one character per eligible response
                                            // in list order, 1 when its number is among the codes
                                            // and 0 otherwise, then strMultiAfter. Eligible
                                            // responses 1, 2 and 5 with code 2 give 010 followed
                                            // by strMultiAfter.
                                            if (ele.ethi.csMultiBinary == CheckState.Checked)
                                            {
                                                foreach (Response resp in qve.ResponseList)
                                                {
                                                    if (resp.PrintOnly == false)
                                                    {
                                                        if ((ele.ethi.csResponseUnallocated != CheckState.Unchecked) || (String.IsNullOrWhiteSpace(resp.Text) == false))
                                                        {
                                                            bool fnd = false;
                                                            foreach (int i in idat)
                                                            {
                                                                if(i == resp.ResponseNumber)
                                                                {
                                                                    fnd = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (fnd)
                                                            {
                                                                stbr.Append('1');
                                                            }
                                                            else
                                                            {
                                                                stbr.Append('0');
                                                            }
                                                        }
                                                    }
                                                }

                                                stbr.Append(ele.ethi.strMultiAfter);
                                            }
                                            else
                                            {
                                                // List form: codes in their order in the cell,
                                                // joined by strMultiSeparator only when that option
                                                // is Checked; unlisted codes are skipped.
                                                foreach (int i in idat)
                                                {
                                                    int ind = qve.ResponseList.FindIndexOfNumber(i);
                                                    if (ind >= 0)
                                                    {
                                                        string str2 = qve.ResponseList[ind].TextWithoutHeaders();
                                                        if (ele.ethi.csResponseAsText == CheckState.Checked)
                                                        {
                                                            if (String.IsNullOrWhiteSpace(str2) == false)
                                                            {
                                                                if ((stbr.Length > 0) && (ele.ethi.csMultiSeparator == CheckState.Checked))
                                                                {
                                                                    stbr.Append(ele.ethi.strMultiSeparator);
                                                                }
                                                                stbr.Append(str2);
                                                            }
                                                            else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                            {
                                                                if ((stbr.Length > 0) && (ele.ethi.csMultiSeparator == CheckState.Checked))
                                                                {
                                                                    stbr.Append(ele.ethi.strMultiSeparator);
                                                                }
                                                                // Blank-text responses shown as text fall back to
                                                                // their number, without the strResponseBefore
                                                                // prefix.
                                                                stbr.Append(i.ToString(ele.ethi.GetResponseFormat));
                                                            }
                                                        }
                                                        else if ((String.IsNullOrWhiteSpace(str2) == false) || (ele.ethi.csResponseUnallocated == CheckState.Checked))
                                                        {
                                                            // The prefix is written once, before the first code,
                                                            // and a non-empty prefix is followed by the
                                                            // separator: prefix R, separator comma and codes 2 5
                                                            // give R,2,5, while an empty prefix gives 2,5.
                                                            if (stbr.Length == 0)
                                                            {
                                                                stbr.Append(ele.ethi.strResponseBefore);
                                                            }
                                                            if ((stbr.Length > 0) && (ele.ethi.csMultiSeparator == CheckState.Checked))
                                                            {
                                                                stbr.Append(ele.ethi.strMultiSeparator);
                                                            }
                                                            stbr.Append(i.ToString(ele.ethi.GetResponseFormat));

                                                        }
                                                    }
                                                }
                                            }

                                            // An empty result, such as no matching codes in list
                                            // form, becomes strResponseEmptyMulti.
                                            if (stbr.Length > 0)
                                            {
                                                oar[ele.ColumnOutStart] = stbr.ToString();
                                            }
                                            else
                                            {
                                                oar[ele.ColumnOutStart] = ele.ethi.strResponseEmptyMulti;
                                            }
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Binary)
                                    {
                                        // A single answer is one code; zero or less means no
                                        // answer and gives strResponseEmptySingle.
                                        int idat = GetCell.GetIntFromDR(dr[ele.ColumnInData]);
                                        if (idat > 0)
                                        {
                                            StringBuilder stbr = new StringBuilder();
                                            // The code is looked up by number in the response
                                            // list. Text or prefixed number follow the same rules
                                            // as the list form, and when neither applies the cell
                                            // gets an empty string.
                                            int ind = qve.ResponseList.FindIndexOfNumber(idat);
                                            string str = qve.ResponseList[ind].TextWithoutHeaders();
                                            if (ele.ethi.csResponseAsText == CheckState.Checked)
                                            {
                                                if (String.IsNullOrWhiteSpace(str) == false)
                                                {
                                                    stbr.Append(str);
                                                }
                                                else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                {
                                                    stbr.Append(ele.ethi.strResponseBefore);
                                                    stbr.Append(idat.ToString(ele.ethi.GetResponseFormat));
                                                }
                                            }
                                            else if ((String.IsNullOrWhiteSpace(str) == false) || (ele.ethi.csResponseUnallocated == CheckState.Checked))
                                            {
                                                stbr.Append(ele.ethi.strResponseBefore);
                                                stbr.Append(idat.ToString(ele.ethi.GetResponseFormat));
                                            }
                                            oar[ele.ColumnOutStart] = stbr.ToString();
                                        }
                                        else
                                        {
                                            oar[ele.ColumnOutStart] = ele.ethi.strResponseEmptySingle;
                                        }
                                    }
                                }
                                else if (qve.HasResponseAsValue)
                                {
                                    // An empty value cell gets strUseForUndefined only when that
                                    // option is Checked; otherwise it stays null.
                                    if (dr[ele.ColumnInData] == DBNull.Value)
                                    {
                                        if (ele.ethi.csValueUseForUndefined == CheckState.Checked)
                                        {
                                            oar[ele.ColumnOutStart] = ele.ethi.strUseForUndefined;
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Integer)
                                    {
                                        long ldat = GetCell.GetLongFromDR(dr[ele.ColumnInData]);
                                        // Integer values are formatted by the entry options, which
                                        // may carry the digit width copied in during layout.
                                        oar[ele.ColumnOutStart] = ldat.ToString(ele.ethi.GetIntegerFormat);
                                    }
                                    else if (qve.AnswerType == AnswerType.Float)
                                    {
                                        double ddat = GetCell.GetDoubleFromDR(dr[ele.ColumnInData]);
                                        if(qve.DecimalPlaces > 0)
                                        {                                                           // for floats, from interview, not export file
                                            oar[ele.ColumnOutStart] = ddat.ToString(ele.ethi.GetFloatFormatDecimal(qve.DecimalPlaces));
                                        }
                                        else
                                        {
                                            oar[ele.ColumnOutStart] = ddat.ToString(ele.ethi.GetFloatFormat);
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Date)
                                    {
                                        DateTime dtdat = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
                                        if (ele.ethi.csDateTimeNumber == CheckState.Checked)
                                        {
                                            // Number form pads the converted date to eight digits,
                                            // and the time below to six, so leading zeros are
                                            // kept.
                                            oar[ele.ColumnOutStart] = DataConvertDT.DateTimeToYYYYMMDD(dtdat).ToString("D8");
                                        }
                                        else if (ele.ethi.csDateTimeLong == CheckState.Checked)
                                        {
                                            // Long and short forms follow the current culture of
                                            // the running thread.
                                            oar[ele.ColumnOutStart] = dtdat.ToLongDateString();
                                        }
                                        else
                                        {
                                            oar[ele.ColumnOutStart] = dtdat.ToShortDateString();
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Time)
                                    {
                                        DateTime dtdat = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
                                        if (ele.ethi.csDateTimeNumber == CheckState.Checked)
                                        {
                                            oar[ele.ColumnOutStart] = DataConvertDT.DateTimeToHHMMSS(dtdat).ToString("D6");
                                        }
                                        else if (ele.ethi.csDateTimeLong == CheckState.Checked)
                                        {
                                            oar[ele.ColumnOutStart] = dtdat.ToLongTimeString();
                                        }
                                        else
                                        {
                                            oar[ele.ColumnOutStart] = dtdat.ToShortTimeString();
                                        }
                                    }
                                }
                                else if (qve.AnswerType == AnswerType.Long)
                                {
                                    string str = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                    if (str != null)
                                    {
                                        // Text is cut to characterLimit characters when the limit
                                        // is Checked: a limit of 10 keeps the first 10 of a
                                        // 25-character answer.
                                        if ((ele.ethi.csCharacterLimit == CheckState.Checked) && (str.Length > ele.ethi.characterLimit))
                                        {
                                            str = str.Remove(ele.ethi.characterLimit);
                                        }
                                        oar[ele.ColumnOutStart] = str;
                                    }
                                }
                                else
                                {
                                    // Remaining entry types are copied as their stored text.
                                    string str = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                    if (str != null)
                                    {
                                        oar[ele.ColumnOutStart] = str;
                                    }
                                }
                            }

                        }
                        catch (Exception e2)
                        {
                            // A failing entry is logged with the record and entry and left blank;
                            // the row is still added with the other entries' values.
                            dlLog.AddItem(DataLogItemTypes.ContextErrorFormatted, drqc.RawSerialDetail, drqc.Entry, e2);
                            continue;
                        }
                    }
                    // Rows are counted only here, so the total excludes the question-text row.
                    dtOut.Rows.Add(oar);
                    iOutRows++;
                }
                dtOut.AcceptChanges();
            }
            catch (Exception e)
            {
                // Shown, not rethrown: DoExportNow still saves the table with the rows built
                // before the error.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return iOutRows;
        }              

        /// <summary>
        /// Writes each record that passes the filter as one text line and returns the number of
        /// lines. Each included entry appears as $Name=value, separated by single spaces, for
        /// example $Q1=2,5 $Q2=(n/a) $Q3=12. Response lists always use the flat binary or list
        /// form, whatever layout the entry has, and the scan widths are not copied into the options
        /// as the table writer does. A failing entry keeps its $Name= with nothing after it; any
        /// other error shows a message and returns what was built.
        /// </summary>
        public static int CreateExportedText(DataExportDetails ded, DataFileData dfd, DefTestCollection dtc, out DataLog dlLog, out System.Text.StringBuilder sbText)
        {
            dlLog = new DataLog("", "", 100);
                
            sbText = new System.Text.StringBuilder();

            int iOutRows = 0;
            
            try
            {
                DataRecordBlock drb = dfd.drb;
                
                foreach (DataRow dr in drb.DataTable.Rows)
                { 
                    // Same serial columns and unboxing rule as the scan and the table writer.
                    RawSerialDetail rsd = new RawSerialDetail((long)dr[1], (int)dr[2]);

                    DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, rsd, dr, dlLog);

                    DataLogItemTypes ChoiceInterview = DataLogItemTypes.Filtered;
                    if (ded.useFilter)
                    {
                        bool EntryFound = false;
                        if (drb.IsDefinitionTrue(drqc, "", dtc, ref EntryFound, ref ChoiceInterview) == false)
                        {
                            continue;
                        }
                    }
                    
                    // Controls the space between entries. It is cleared after every entry,
                    // filtered and failed ones included, so no line starts with a space.
                    bool first = true;
                    foreach (EntryListExport ele in ded.elec)
                    {
                        if (ele.includeEntry == false)
                        {
                            continue;
                        }

                        Entry e = ele.GetEntry;
                        drqc.Entry = e;
                        try
                        {
                            if(first == false)
                            {
                                sbText.Append(" ");
                            }
                            // Name and equals sign are written before the value is worked out, so
                            // they stay even when the value step throws.
                            sbText.Append("$" + e.Name + "=");
                            if (e.EntryType == EntryTypes.Logical)
                            {
                                if (GetCell.GetBoolFromDR(dr[ele.ColumnInData]))
                                {
                                    sbText.Append(ele.ethi.strTrue);
                                }
                                else
                                {
                                    sbText.Append(ele.ethi.strFalse);
                                }
                            }
                            else if (e.IsQuestionOrVariable)
                            {                                                           // found as an entry in the interview - either question or variable - so it can have been recorded
                                if (drb.IsFiltered(drqc, ref ChoiceInterview))          // it is filtered by logic or route - so has not been recorded, whether asked or not
                                {
                                    // Filtered entries are marked (n/a) instead of left blank as
                                    // in the table export. first is cleared here because continue
                                    // skips the reset at the end of the loop.
                                    sbText.Append("(n/a)");
                                    first = false;
                                    continue;
                                }

                                QueVarEntry qve = (QueVarEntry)e;
                                if (qve.HasResponseFromList)
                                {
                                    if (qve.AnswerType == AnswerType.Response)
                                    {
                                        int[] idat = new int[0];
                                        string str = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                        if (!String.IsNullOrWhiteSpace(str))
                                        {
                                            idat = DataConvert.GetMultiIntFromDataQuick(str);
                                        }

                                        // Same flat rules as the table export: binary string or
                                        // separated list, with strResponseEmptyMulti when nothing
                                        // is produced.
                                        StringBuilder stbr = new StringBuilder();
                                            
                                        if (ele.ethi.csMultiBinary == CheckState.Checked)
                                        {
                                            foreach (Response resp in qve.ResponseList)
                                            {
                                                if (resp.PrintOnly == false)
                                                {
                                                    if ((ele.ethi.csResponseUnallocated != CheckState.Unchecked) || (String.IsNullOrWhiteSpace(resp.Text) == false))
                                                    {
                                                        bool fnd = false;
                                                        foreach (int i in idat)
                                                        {
                                                            if (i == resp.ResponseNumber)
                                                            {
                                                                fnd = true;
                                                                break;
                                                            }
                                                        }
                                                        if (fnd)
                                                        {
                                                            stbr.Append('1');
                                                        }
                                                        else
                                                        {
                                                            stbr.Append('0');
                                                        }
                                                    }
                                                }
                                            }

                                            stbr.Append(ele.ethi.strMultiAfter);
                                        }
                                        else
                                        {
                                            foreach (int i in idat)
                                            {
                                                int ind = qve.ResponseList.FindIndexOfNumber(i);
                                                if (ind >= 0)
                                                {
                                                    string str2 = qve.ResponseList[ind].TextWithoutHeaders();
                                                    if (ele.ethi.csResponseAsText == CheckState.Checked)
                                                    {
                                                        if (String.IsNullOrWhiteSpace(str2) == false)
                                                        {
                                                            if ((stbr.Length > 0) && (ele.ethi.csMultiSeparator == CheckState.Checked))
                                                            {
                                                                stbr.Append(ele.ethi.strMultiSeparator);
                                                            }
                                                            stbr.Append(str2);
                                                        }
                                                        else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                        {
                                                            if ((stbr.Length > 0) && (ele.ethi.csMultiSeparator == CheckState.Checked))
                                                            {
                                                                stbr.Append(ele.ethi.strMultiSeparator);
                                                            }
                                                            stbr.Append(i.ToString(ele.ethi.GetResponseFormat));

                                                        }
                                                    }
                                                    else if ((String.IsNullOrWhiteSpace(str2) == false) || (ele.ethi.csResponseUnallocated == CheckState.Checked))
                                                    {
                                                        // Prefix then separator, as in the table export:
                                                        // prefix R, comma separator and codes 2 5 give
                                                        // R,2,5.
                                                        if(stbr.Length == 0)
                                                        {
                                                            stbr.Append(ele.ethi.strResponseBefore);
                                                        }
                                                        if ((stbr.Length > 0) && (ele.ethi.csMultiSeparator == CheckState.Checked))
                                                        {
                                                            stbr.Append(ele.ethi.strMultiSeparator);
                                                        }
                                                        stbr.Append(i.ToString(ele.ethi.GetResponseFormat));

                                                    }
                                                }
                                            }
                                        }

                                        if (stbr.Length > 0)
                                        {
                                            sbText.Append(stbr.ToString());
                                        }
                                        else
                                        {
                                            sbText.Append(ele.ethi.strResponseEmptyMulti);
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Binary)
                                    {
                                        // Same single-code rules as the table export: zero or less
                                        // gives strResponseEmptySingle.
                                        int idat = GetCell.GetIntFromDR(dr[ele.ColumnInData]);
                                        if (idat > 0)
                                        {
                                            StringBuilder stbr = new StringBuilder();
                                            int ind = qve.ResponseList.FindIndexOfNumber(idat);
                                            string str = qve.ResponseList[ind].TextWithoutHeaders();
                                            if (ele.ethi.csResponseAsText == CheckState.Checked)
                                            {
                                                if (String.IsNullOrWhiteSpace(str) == false)
                                                {
                                                    stbr.Append(str);
                                                }
                                                else if (ele.ethi.csResponseUnallocated == CheckState.Checked)
                                                {
                                                    stbr.Append(ele.ethi.strResponseBefore);
                                                    stbr.Append(idat.ToString(ele.ethi.GetResponseFormat));
                                                }
                                            }
                                            else if ((String.IsNullOrWhiteSpace(str) == false) || (ele.ethi.csResponseUnallocated == CheckState.Checked))
                                            {
                                                stbr.Append(ele.ethi.strResponseBefore);
                                                stbr.Append(idat.ToString(ele.ethi.GetResponseFormat));
                                            }
                                            sbText.Append(stbr.ToString());
                                        }
                                        else
                                        {
                                            sbText.Append(ele.ethi.strResponseEmptySingle);
                                        }
                                    }
                                }
                                else if (qve.HasResponseAsValue)
                                {
                                    // With the option unchecked an empty value leaves only $Name=
                                    // for this entry.
                                    if (dr[ele.ColumnInData] == DBNull.Value)
                                    {
                                        if (ele.ethi.csValueUseForUndefined == CheckState.Checked)
                                        {
                                            sbText.Append(ele.ethi.strUseForUndefined);
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Integer)
                                    {
                                        long ldat = GetCell.GetLongFromDR(dr[ele.ColumnInData]);
                                        sbText.Append(ldat.ToString(ele.ethi.GetIntegerFormat));
                                    }
                                    else if (qve.AnswerType == AnswerType.Float)
                                    {
                                        double ddat = GetCell.GetDoubleFromDR(dr[ele.ColumnInData]);
                                        if (qve.DecimalPlaces > 0)
                                        {                                                           // for floats, from interview, not export file
                                            sbText.Append(ddat.ToString(ele.ethi.GetFloatFormatDecimal(qve.DecimalPlaces)));
                                        }
                                        else
                                        {
                                            sbText.Append(ddat.ToString(ele.ethi.GetFloatFormat));
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Date)
                                    {
                                        DateTime dtdat = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
                                        if (ele.ethi.csDateTimeNumber == CheckState.Checked)
                                        {
                                            sbText.Append(DataConvertDT.DateTimeToYYYYMMDD(dtdat).ToString("D8"));
                                        }
                                        else if (ele.ethi.csDateTimeLong == CheckState.Checked)
                                        {
                                            sbText.Append(dtdat.ToLongDateString());
                                        }
                                        else
                                        {
                                            sbText.Append(dtdat.ToShortDateString());
                                        }
                                    }
                                    else if (qve.AnswerType == AnswerType.Time)
                                    {
                                        DateTime dtdat = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
                                        if (ele.ethi.csDateTimeNumber == CheckState.Checked)
                                        {
                                            sbText.Append(DataConvertDT.DateTimeToHHMMSS(dtdat).ToString("D6"));
                                        }
                                        else if (ele.ethi.csDateTimeLong == CheckState.Checked)
                                        {
                                            sbText.Append(dtdat.ToLongTimeString());
                                        }
                                        else
                                        {
                                            sbText.Append(dtdat.ToShortTimeString());
                                        }
                                    }
                                }
                                else if (qve.AnswerType == AnswerType.Long)
                                {
                                    string str = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                    if (str != null)
                                    {
                                        // Same character limit as the table export.
                                        if ((ele.ethi.csCharacterLimit == CheckState.Checked) && (str.Length > ele.ethi.characterLimit))
                                        {
                                            str = str.Remove(ele.ethi.characterLimit);
                                        }
                                        sbText.Append(str);
                                    }
                                }
                                else
                                {
                                    string str = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
                                    if (str != null)
                                    {
                                        sbText.Append(str);
                                    }
                                }
                            }

                        }
                        catch (Exception e2)
                        {
                            // There is no continue here, so the line below still clears first and
                            // the next entry gets its separating space.
                            dlLog.AddItem(DataLogItemTypes.ContextErrorFormatted, drqc.RawSerialDetail, drqc.Entry, e2);
                        }
                        first = false;
                    }
                    iOutRows++;
                    // Every record that passes the filter ends with a line break, even when no
                    // entry is included.
                    sbText.Append(Environment.NewLine);
                }
            }
            catch (Exception e)
            {
                // Lines built before the error are kept, and DoExportNow still writes them to the
                // file.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return iOutRows;
        }              
    }
}
