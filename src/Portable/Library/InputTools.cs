/*
 * Static helpers for the data-input windows. Their main job is to check whether an entry at a
 * randomized position depends on another entry placed earlier on the same window. The dependency
 * can come through bracketed carry-forward text, applied filters, pre-selects, filter tests or
 * variable definitions. Each check reads `iwi.IweiListRandomDo` (the randomized order),
 * `iwi.IweAll` (the window's entries) and `iwi.Pdp.Entries`, and passes a name to
 * `IsEntryOnScreen`. Other helpers rebuild selected responses from an old value, classify entry
 * statuses, confirm required ZZZ session entries, collect user names from a data row, create new
 * data files, and lay out serial number ranges.
 */
using System;
using System.IO;
using System.Text;
using MessageBox = System.Windows.Forms.MessageBox; // WinForms boxes: the WPF ones stop these methods where WPF is missing (Mono).
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;
using MessageBoxResult = System.Windows.Forms.DialogResult;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
	/// <summary>
	/// Holds no state: every method is static and takes all of its context through parameters.
	/// </summary>
	public class InputTools
	{
        /// <summary>
        /// Returns true when bracketed text of the entry at `indexRandomToCheck` names an entry
        /// shown earlier on the same window. That text can be the entry's own text, a question's
        /// instruction text, or any response text. It stops at the first hit. Unlike the other
        /// checks, the index lookups here are not inside a try block, so a bad index or cast throws
        /// to the caller.
        /// </summary>
        public static bool CarryForwardCheck(InputWindowInfo iwi, int indexRandomToCheck)
        {
            // A null or empty window returns false before any list is indexed.
            if (iwi.IweAll == null || iwi.IweAll.Count == 0) {
                return false;
            }
            InputWindowEntryInfo iwei = iwi.IweiListRandomDo[indexRandomToCheck];
            // A hidden entry is never reported as depending on anything.
            if (iwei.ShowEntry == false) {
                return false;
            }
            Entry entryToCheck = iwi.Pdp.Entries[iwei.IndexEntry];
            // Get first Random position possible
            int indexFirstToCheck = iwi.IweAll[0].IndexRandomEntry;
            if (string.IsNullOrEmpty(entryToCheck.Text) == false) {
                // The `"["` test is a cheap prefilter, so the regex only runs on texts that can
                // hold a bracketed reference.
                if (entryToCheck.Text.Contains("[")) {
                    if (CarryForwardCheckText(iwi, indexRandomToCheck, indexFirstToCheck, entryToCheck.Text) == true) {
                        return true;
                    }
                }
            }
            // Question Instruct [instructions]
            if (entryToCheck.EntryType == EntryTypes.Question) {
                // The cast relies on an entry of type `Question` being a `QuestionEntry` object.
                QuestionEntry qe = (QuestionEntry)entryToCheck;
                if (qe.Instruct != null) {
                    if (string.IsNullOrEmpty(qe.Instruct.Text) == false) {
                        if (qe.Instruct.Text.Contains("[")) {
                            if (CarryForwardCheckText(iwi, indexRandomToCheck, indexFirstToCheck, qe.Instruct.Text) == true) {
                                return true;
                            }
                        }
                    }
                }
            }
            // Text for responses
            if (entryToCheck.IsQuestionOrVariable == true) {
                // Questions and variables share `QueVarEntry`, so one loop covers the response
                // texts of both.
                QueVarEntry qve = (QueVarEntry)entryToCheck;
                if (qve.HasOnePlusResponses == true) {
                    foreach (Response resp in qve.ResponseList) {
                        if (string.IsNullOrEmpty(resp.Text) == false) {
                            if (resp.Text.Contains("[")) {
                                if (CarryForwardCheckText(iwi, indexRandomToCheck, indexFirstToCheck, resp.Text) == true) {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when none of the scanned texts names an earlier entry on the window.
            return false;
        }
        /// <summary>
        /// For each match whose `"carry"` group captured something, drops the first and last
        /// character and keeps the text before the first space as the entry name. Example: a
        /// capture of `[Q5 abc]` becomes `Q5 abc`, then `Q5`. The first name found on screen
        /// returns true. Any exception, such as `Substring` on a one-character capture, is
        /// swallowed and gives false.
        /// </summary>
        static bool CarryForwardCheckText(InputWindowInfo iwi, int indexRandomToCheck, int First, string strText)
        {
            try {
                foreach (Match mn in RegexStore.regexCarryForwardAll.Matches(strText)) {
                    // `Result` yields an empty string when the group did not take part in the
                    // match, so such matches are skipped.
                    if (mn.Result("${carry}") != "") {
                        string strEntry = mn.Result("${carry}");
                        string strEntryName = strEntry.Substring(1, strEntry.Length - 2);
                        int indexSpace = strEntryName.IndexOf(' ');
                        if (indexSpace >= 0) {
                            strEntryName = strEntryName.Substring(0, indexSpace);
                        }
                        if (IsEntryOnScreen(iwi, indexRandomToCheck, First, strEntryName) == true) {
                            return true;
                        }
                    }
                }
            }
            catch {
            }
            return false;
        }
        /// <summary>
        /// For question entries, returns true when any base filter in `FiltersApplied`, or the base
        /// filter of any response, names an entry earlier on the window. A failed lookup or cast
        /// inside the try block gives false.
        /// </summary>
        public static bool FilterUsedCheck(InputWindowInfo iwi, int indexRandomToCheck)
        {
            if (iwi.IweAll == null || iwi.IweAll.Count == 0) {
                return false;
            }
            try {
                InputWindowEntryInfo iwei = iwi.IweiListRandomDo[indexRandomToCheck];
                if (iwei.ShowEntry == false) {
                    return false;
                }
                Entry entryToCheck = iwi.Pdp.Entries[iwei.IndexEntry];
                // Get first Random position possible
                int indexFirstToCheck = iwi.IweAll[0].IndexRandomEntry;
                if (entryToCheck.EntryType == EntryTypes.Question) {
                    QuestionEntry qe = (QuestionEntry)entryToCheck;
                    if (qe.HasFiltersApplied == true) {
                        foreach (BaseFilter bf in qe.FiltersApplied.BaseList) {
                            if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, bf.BaseName) == true) {
                                return true;
                            }
                        }
                    }
                    if (qe.HasOnePlusResponses == true) {
                        foreach (QuestionResponse qr in qe.ResponseList) {
                            // Responses without their own base filter add nothing to check.
                            if (qr.BaseFilter != null) {
                                if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, qr.BaseFilter.BaseName) == true) {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch {
            }
            return false;
        }
        /// <summary>
        /// For question entries whose pre-select refers to another entry, returns true when
        /// `SelectFromEntryName` is placed earlier on the window. Non-question entries and
        /// pre-selects that do not refer to an entry give false.
        /// </summary>
        public static bool PreSelectCheck(InputWindowInfo iwi, int indexRandomToCheck)
        {
            if (iwi.IweAll == null || iwi.IweAll.Count == 0) {
                return false;
            }
            try {
                InputWindowEntryInfo iwei = iwi.IweiListRandomDo[indexRandomToCheck];
                if (iwei.ShowEntry == false) {
                    return false;
                }
                Entry entryToCheck = iwi.Pdp.Entries[iwei.IndexEntry];
                // Get first Random position possible
                int indexFirstToCheck = iwi.IweAll[0].IndexRandomEntry;
                if (entryToCheck.EntryType == EntryTypes.Question) {
                    QuestionEntry qe = (QuestionEntry)entryToCheck;
                    if (qe.EntryPreSelect != null && qe.EntryPreSelect.RefersToEntry) {
                        if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, qe.EntryPreSelect.SelectFromEntryName) == true) {
                            return true;
                        }
                    }
                }
            }
            catch {
            }
            return false;
        }
        /// <summary>
        /// For filter entries, checks each test that refers to an entry or compares against one. It
        /// tests `EntryName` first, then, for compare tests only, `CompareEntryName`. The same
        /// object is cast to `DefTestEntry` and, for compare tests, to `DefTestValueCompare`; a
        /// failed cast throws `InvalidCastException`, which the catch turns into false.
        /// </summary>
        public static bool FilterRefersCheck(InputWindowInfo iwi, int indexRandomToCheck)
        {
            if (iwi.IweAll == null || iwi.IweAll.Count == 0) {
                return false;
            }
            try {
                InputWindowEntryInfo iwei = iwi.IweiListRandomDo[indexRandomToCheck];
                if (iwei.ShowEntry == false) {
                    return false;
                }
                Entry entryToCheck = iwi.Pdp.Entries[iwei.IndexEntry];
                // Get first Random position possible
                int indexFirstToCheck = iwi.IweAll[0].IndexRandomEntry;
                if (entryToCheck.EntryType == EntryTypes.Filter) {
                    FilterEntry fe = (FilterEntry)entryToCheck;
                    if (fe.dtc != null) {
                        foreach (DefTest dt in fe.dtc) {
                            if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare) {
                                DefTestEntry dte = (DefTestEntry)dt;
                                if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, dte.EntryName) == true) {
                                    return true;
                                }
                                else if (dt.TestRefersToEntryCompare) {
                                    DefTestValueCompare dtvc = (DefTestValueCompare)dt;
                                    if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, dtvc.CompareEntryName) == true) {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch {
            }
            return false;
        }
        /// <summary>
        /// For variable entries, walks either the definition tests of every response or, for value
        /// variables, the arithmetic definitions. It returns true at the first entry name found
        /// earlier on the window. `Number`, `Question` and `VariableEntry` arithmetic items carry
        /// one `EntryName`; `Max` and `Min` items carry a list of names.
        /// </summary>
        public static bool VariableRefersCheck(InputWindowInfo iwi, int indexRandomToCheck)
        {
            if (iwi.IweAll == null || iwi.IweAll.Count == 0) {
                return false;
            }
            try {
                InputWindowEntryInfo iwei = iwi.IweiListRandomDo[indexRandomToCheck];
                if (iwei.ShowEntry == false) {
                    return false;
                }
                Entry entryToCheck = iwi.Pdp.Entries[iwei.IndexEntry];
                // Get first Random position possible
                int indexFirstToCheck = iwi.IweAll[0].IndexRandomEntry;
                if (entryToCheck.EntryType == EntryTypes.Variable) {
                    VariableEntry ve = (VariableEntry)entryToCheck;
                    if (ve.HasOnePlusResponses == true) {
                        foreach (VariableResponse vr in ve.ResponseList) {
                            if (vr.dtc != null) {
                                foreach (DefTest dt in vr.dtc) {
                                    if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare) {
                                        DefTestEntry dte = (DefTestEntry)dt;
                                        if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, dte.EntryName) == true) {
                                            return true;
                                        }
                                        else if (dt.TestRefersToEntryCompare) {
                                            DefTestValueCompare dtvc = (DefTestValueCompare)dt;
                                            if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, dtvc.CompareEntryName) == true) {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (ve.HasResponseAsValue == true) {
                        if (ve.dac != null) {
                            foreach (DefArith da in ve.dac) {
                                if (da.ArithType == DefArithTypes.Number || da.ArithType == DefArithTypes.Question || da.ArithType == DefArithTypes.VariableEntry) {
                                    DefArithEntry dae = (DefArithEntry)da;
                                    if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, dae.EntryName) == true) {
                                        return true;
                                    }
                                }
                                else if (da.ArithType == DefArithTypes.Max || da.ArithType == DefArithTypes.Min) {
                                    DefArithMinMax dammm = (DefArithMinMax)da;
                                    foreach (DefArithMMEntry de in dammm.EntryNames) {
                                        if (IsEntryOnScreen(iwi, indexRandomToCheck, indexFirstToCheck, de.EntryName) == true) {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch {
            }
            return false;
        }
        /// <summary>
        /// Scans the randomized order from position `First` up to `indexRandomToCheck - 1`. It
        /// compares each entry's name to `strName`, ignoring case. Example: with `First` = 3 and
        /// `indexRandomToCheck` = 6, positions 3, 4 and 5 are checked. When `First` is not below
        /// `indexRandomToCheck`, the loop does not run and the result is false.
        /// </summary>
        static bool IsEntryOnScreen(InputWindowInfo iwi, int indexRandomToCheck, int First, string strName)
        {
            // Don't include indexRandomToCheck in the testing loop
            for (int i = First; i < indexRandomToCheck; i += 1) {
                InputWindowEntryInfo iwei = iwi.IweiListRandomDo[i];
                Entry entryOnScreen = iwi.Pdp.Entries[iwei.IndexEntry];
                if (string.Compare(entryOnScreen.Name, strName, true) == 0) {
                    return true;
                }
            }
            return false;
        }
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        public static void GetSelectedResponses(InputWindowEntry iwe)
        {
            // The list is always replaced first, so callers never see selections left over from a
            // previous call, even when no old value exists.
            iwe.SelectedResps = new List<int>();
            try {
                // Only entries whose responses come from a list and that hold an old value get
                // selections. A `Single` answer is stored as one `int` and a `Multiple` answer as
                // an `int[]`; other answer types leave the list empty but still go through the
                // removals below.
                if (iwe.Entry.HasResponseFromList == true) {
                    if (iwe.IevOld.ObjectValue != null) {
                        if (iwe.Entry.AnswerType == AnswerType.Single) {
                            iwe.SelectedResps.Add((int)iwe.IevOld.ObjectValue);
                        }
                        else if (iwe.Entry.AnswerType == AnswerType.Multiple) {
                            iwe.SelectedResps.AddRange((int[])iwe.IevOld.ObjectValue);
                        }
                        QuestionEntry qe = iwe.Qve as QuestionEntry;
                        if (qe != null) {
                            // A negative number means no reject-but-none position, so nothing is
                            // removed.
                            int rejectButNone = qe.SupplementalRejectNumber;
                            if (rejectButNone >= 0) {
                                // If we are dealing with the Reject but None (only possible with multiple response questions)
                                // Then responses with this number have to be disenabled since there was no way to make this selection
                                // using the arrow keys or the mouse (i.e. it could only be set in a supplemental question)
                                iwe.SelectedResps.Remove(rejectButNone);
                            }
                            // `RejectResponseBase1` is 1-based while the selections are 0-based,
                            // hence the `- 1`. Example: a value of 4 removes index 3, unless 3 is
                            // also the reject-but-none position already handled above.
                            if (qe.RejectResponseBase1 > 0 && qe.RejectResponseBase1 - 1 != rejectButNone && iwe.IevOld.Ies == InputEntryStatus.EntryRejected) {
                                // If there is a "reject response" and its is NOT the rejectButNone position
                                // AND this question was set to rejected (as opposed to being skipped)
                                // THEN we need to make sure that response is removed so no response will get a green highlighted background
                                iwe.SelectedResps.Remove(qe.RejectResponseBase1 - 1);
                            }
                        }
                    }
                }
            }
            catch(Exception ex) {
                // Any exception is passed on to the caller.
                throw ex;
            }
        }
        /// <summary>
        /// True for seven statuses: the rejected or skipped manual settings, skipped for a
        /// supplemental, manually set, and the three session statuses. Every other status gives
        /// false.
        /// </summary>
        public static bool EntryValueManualSet(InputEntryStatus ies)
        {
            if (ies == InputEntryStatus.EntryRejectedManualSet || ies == InputEntryStatus.EntrySkippedManualSet || ies == InputEntryStatus.EntrySkippedForSupplemental || ies == InputEntryStatus.EntryManuallySet || ies == InputEntryStatus.SessionLowerRequested || ies == InputEntryStatus.SessionRejected || ies == InputEntryStatus.SessionTerminated) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True only for the two default statuses and the back-with-old-value status.
        /// </summary>
        public static bool EntryValuePreSet(InputEntryStatus ies)
        {
            switch (ies) {
                case InputEntryStatus.EntryHasDefaultWithoutBack:
                case InputEntryStatus.EntryHasDefaultWithBack:
                case InputEntryStatus.EntryWithBackUsingOldValue:
                    return true;
                default:
                    break;
            }
            return false;
        }
        /// <summary>
        /// A base-1 position of 0 marks a ZZZ entry as missing. `ZZZRAN` is required only with
        /// CAPI, and `ZZZUNV` and `ZZZVFC` only with verify. When nothing is missing, it returns
        /// true without asking. Otherwise it lists the missing names in a Yes/No box and returns
        /// false unless the user picks Yes.
        /// </summary>
        public static bool CheckSessionQuestions(ProjectDetailsPortable Pdp, bool usesCAPI, bool usesVerify)
        {
            EntryPositionsZZZ epZZZ = new EntryPositionsZZZ(Pdp);
            StringBuilder sb = new StringBuilder();
            if (epZZZ.Base1ZZZSEQ == 0) {
                sb.Append("ZZZSEQ, ");
            }
            if (usesCAPI) {
                if (epZZZ.Base1ZZZRAN == 0) {
                    sb.Append("ZZZRAN, ");
                }
            }
            if (epZZZ.Base1ZZZUNS == 0) {
                sb.Append("ZZZUNS, ");
            }
            if (epZZZ.Base1ZZZDTS == 0) {
                sb.Append("ZZZDTS, ");
            }
            if (epZZZ.Base1ZZZTMS == 0) {
                sb.Append("ZZZTMS, ");
            }
            if (epZZZ.Base1ZZZCNS == 0) {
                sb.Append("ZZZCNS, ");
            }
            if (usesVerify) {
                if (epZZZ.Base1ZZZUNV == 0) {
                    sb.Append("ZZZUNV, ");
                }
                if (epZZZ.Base1ZZZVFC == 0) {
                    sb.Append("ZZZVFC, ");
                }
            }
            string strMiss = sb.ToString();
            // Every missing name adds `", "`, so a length above 2 means at least one is missing.
            // The trailing separator is trimmed, for example `ZZZSEQ, ZZZDTS, ` becomes `ZZZSEQ,
            // ZZZDTS`.
            if (strMiss.Length > 2) {
                strMiss = strMiss.Substring(0, strMiss.Length - 2);
                if (MessageBox.Show(AllTexts.QUE_Few_ZZZ + strMiss, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) {
                    return false;
                }
            }
            return true;
        }
		public static bool GetUserZZZList(StartUpInputDetails suid, out List<string> userNames)
		{
            // The out list is assigned before any return, so callers get a valid list on every
            // path.
            userNames = new List<string>();
            if (suid.EpZZZ.Base1ListZZZUNA == null || suid.EpZZZ.Base1ListZZZUNA.Count == 0) {
                // With no ZZZUNA positions, there is nothing to read: success with an empty list.
                return true;
            }
            try {
                foreach (int entryPos in suid.EpZZZ.Base1ListZZZUNA) {
                    // Entry positions are base-1 while `ColumnsInData` is 0-based. A column of 0
                    // or less means the entry has no data column, and that position is skipped.
                    int colPos = suid.Drb.ColumnsInData[entryPos - 1];
                    if (colPos > 0) {
                        string text = GetCell.GetStringFromDR(suid.DataRowForRecord[colPos]);
                        // Blank or whitespace-only cells add no name.
                        if (string.IsNullOrWhiteSpace(text) == false) {
                            userNames.Add(text);
                        }
                    }
                }
                return true;
            }
            catch(Exception ex) {
                // On failure, the names collected so far stay in `userNames`, but the method
                // returns false.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
		}
        public static void CreateNewDataFileFTP(StartUpInputDetails suid)
        {
            // The name joins study, user name and startup time as `yyyyMMdd_HHmmss` (24-hour), so
            // a user starting again in a later second gets a separate file. The file goes in the
            // project directory with a `.csv` extension, and the result of `CreateNewDataFile` is
            // ignored.
            string strFile = suid.Pdp.strStudyName + "_" + suid.Iwo.Isd.StrUserName + "_" + suid.Iwo.Isd.DtAtStartup.ToString("yyyyMMdd_HHmmss");
            string strFullDataFile = Path.Combine(suid.Pdp.ProjectDirectory, strFile + ".csv");
            CreateNewDataFile(suid, strFullDataFile);
        }
        /// <summary>
        /// Fails with a message when the target folder does not exist. It records a history line
        /// before any file is written, so that line remains even if creation then fails. CSV names
        /// set CSV type and encoding, build spread details with their logs, write all data and save
        /// it as new CSV data. For other names, the already-set file type decides: `ManicTime` gets
        /// an empty file, `ClockApp` a file holding only the UTF-8 preamble, and any other type
        /// gets no file yet still returns true.
        /// </summary>
        public static bool CreateNewDataFile(StartUpInputDetails suid, string strFileName)
		{
            try {
                string strPath = Path.GetDirectoryName(strFileName);
                if (Directory.Exists(strPath) == false) {
                    MessageBox.Show(strPath + Environment.NewLine + AllTexts.ERR_Folder_Missing, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
                HistoryFileLine hfl = new HistoryFileLine(strFileName, AllTexts.CON_Data_New) { strExtra2 = Environment.MachineName, strExtra3 = suid.Pdp.FullPath };
                hfl.HistoryFileAdd();
                // The extension comparison is case-sensitive, so a name ending in `.CSV` does not
                // take this branch.
                if (Path.GetExtension(strFileName) == ".csv") {
                    suid.Iwo.Ifo.Idft = InputDataFileType.CSV;
                    suid.Iwo.Ifo.Idfe = InputDataFileEncoding.CsvANSI;
                    suid.Drb.sfd = new SpreadFileDetails(false) { CftSpread = CSVFileType.CommaDelimited, StrFullFileName = strFileName };
                    suid.Drb.sfd.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, suid.Drb.sfd.StrFullFileName, 10000L);
                    suid.Drb.sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, suid.Drb.sfd.StrFullFileName);
                    suid.Drb.OutputCSVData(DataSelected.All, false, suid.Drb.sfd);
                    HandleSpread.SaveDataToCSV(suid.Drb.sfd, CSVSaveType.NewCSVData);
                }
                else if (suid.Iwo.Ifo.Idft == InputDataFileType.ManicTime) {
                    suid.Iwo.Ifo.Idfe = InputDataFileEncoding.ManicTimeANSI;
                    File.Create(strFileName).Close();
                }
                else if (suid.Iwo.Ifo.Idft == InputDataFileType.ClockApp) {
                    suid.Iwo.Ifo.Idfe = InputDataFileEncoding.ClockAppUTF8;
                    FileStream fs = File.Create(strFileName);
                    // `GetPreamble` returns the three-byte UTF-8 byte order mark, written so the
                    // new file is already marked as UTF-8.
                    byte[] utf8BOM = UTF8Encoding.UTF8.GetPreamble();
                    fs.Write(utf8BOM, 0, utf8BOM.Length);
                    fs.Close();
                }
                return true;
            }
            catch(Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
		}
        /// <summary>
        /// All four outputs start at 0, so they are defined even after an early return or
        /// exception. Project-reserved serials are used when present; otherwise `SetSerialLimits`
        /// gives 1 to the width maximum for both pairs. Items 2 and 3 are not read. A list with
        /// fewer than six items throws here; the message is shown, and any values assigned before
        /// the failing index are kept.
        /// </summary>
        public static void GetSerialRanges(ProjectDetailsPortable Pdp, out long low, out long high, out long lowExtra, out long highExtra)
        {
            low = 0;
            high = 0;
            lowExtra = 0;
            highExtra = 0;
            try {
                List<long> ReservedSerialLimits;
                if (Pdp.ReservedSerials != null && Pdp.ReservedSerials.Count > 0) {
                    ReservedSerialLimits = new List<long>(Pdp.ReservedSerials);
                }
                else {
                    SetSerialLimits(Pdp.WidthSerial, out ReservedSerialLimits);
                    // A serial width below 1 yields no limits, leaving all four outputs at 0.
                    if (ReservedSerialLimits == null) {
                        return;
                    }
                }
                low = ReservedSerialLimits[0];          // Users
                high = ReservedSerialLimits[1];         // Users
                lowExtra = ReservedSerialLimits[4];     // Projects
                highExtra = ReservedSerialLimits[5];    // Projects
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Splits the serial space into three consecutive ranges, each starting one above the end
        /// of the previous one. Users end at `GetMaxLong(WidthSerial - 1)`, the software range ends
        /// at `SoftwareMin`, and projects take the rest up to `GetMaxLong(WidthSerial)`. Widths
        /// below 5 leave the list null.
        /// </summary>
        public static void SetReservedSerials(int WidthSerial, out List<long> ReservedSerials)
        {
            ReservedSerials = null;
            if (WidthSerial < 5) {
                // If WidthSerial is less than 5 then there are no reserved serial ranges
                return;
            }
            long UserMax1 = General.GetMaxLong(WidthSerial - 1);
            long UserMax = General.GetMaxLong(WidthSerial);
            long SoftwareMin = (UserMax - UserMax1) - 1;
            // ReservedSerials[0] ReservedSerials[1] - Serials used by users e.g. "1-998"
            // ReservedSerials[2] ReservedSerials[3] - Serials used by the software from "99.."
            // ReservedSerials[4] ReservedSerials[5] - Projects (i.e. changing year or day) from 9..99
            ReservedSerials = new List<long> { 1, UserMax1, UserMax1 + 1, SoftwareMin, SoftwareMin + 1, UserMax };
       }
        /// <summary>
        /// Unlike `SetReservedSerials`, no range is reserved: all three pairs cover 1 to the
        /// maximum for the width. A width below 1 leaves the list null.
        /// </summary>
        public static void SetSerialLimits(int WidthSerial, out List<long> ReservedSerialLimits)
        {
            ReservedSerialLimits = null;
            if (WidthSerial < 1) {
                return;
            }
            long UserMax = General.GetMaxLong(WidthSerial);
            ReservedSerialLimits = new List<long> { 1, UserMax, 1, UserMax, 1, UserMax };
        }
    }
}
