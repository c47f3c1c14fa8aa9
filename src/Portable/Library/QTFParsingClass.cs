/*
 * Reads and writes a line-based tables definition, where each line starts with a short letter
 * code, to and from a TablesDetailsClassic. LoadFromTablesFile splits the input into one block of
 * global lines followed by one block per table entry. It passes the global block to
 * TableGlobalParse and each entry block to TableParse, which fills a TableClassic and appends it
 * to tdcParse.TcList. Faults on single lines are written to the EntryLog and parsing carries on.
 * The name of the previous table is passed through the calls by ref so a fault can be placed after
 * a named table. SaveToTablesFile and SaveTable write the same codes back in the order the loader
 * reads them: global lines first, then table entries, then a closing "Z " line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using TextDataFormat = System.Windows.Forms.TextDataFormat;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Holds no fields. Every method works only on the objects passed to it, so the class keeps no
    /// state between calls.
    /// </summary>
    public class QTFParsingClass
    {
        /// <summary>
        /// Fills tdcParse from trQTF. Returns false when the input has only blank lines, when the
        /// user declines a tables definition made for another project, or when an unexpected
        /// exception is shown in a message box. Otherwise it returns true. Problems with single
        /// lines or single tables are logged to elLog and do not change the result, so true does
        /// not mean the input had no faults.
        /// </summary>
        public static bool LoadFromTablesFile(ProjectDetailsPortable Pdp, EntryLog elLog, TextReader trQTF, TablesDetailsClassic tdcParse)
        {
            try
            {
                // Label used for every fault logged while reading. Clipboard text has no path, so
                // a fixed name is used in its place.
                string strTablesFile;
                if (tdcParse.IsClipboard)
                {
                    strTablesFile = AllTexts.CON_Clipboard_Name;
                }
                else
                {
                    strTablesFile = tdcParse.StrFullPath;
                }
                string strNextLine;
                string strEndWord;
                string strPreviousTableName;
                StringBuilder sbTableAsQTF;
                StringWriter swTableAsQTF;
                // Kind of entry that the current block opened with. It decides whether the block
                // is one line or runs to an end line.
                TableClassicType tctExpected = TableClassicType.Unknown;
                // Counts every line read, blank ones included. It is therefore the 1-based input
                // line number of strNextLine.
                int linesRead = 0;

                // Skip empty lines at start - expected first line is global parameters
                // Expect 'C A' line, maybe with a heading
                do
                {
                    // If the input ends before a non-blank line is found, it is reported as empty.
                    // A stream of only whitespace lines counts as empty too.
                    strNextLine = trQTF.ReadLine();
                    if (strNextLine == null)
                    {
                        elLog.AddFault(strTablesFile, AllTexts.ERR_File_Empty);
                        return false;
                    }
                    linesRead++;
                } while (strNextLine.Trim() == "");

                // Clipboard text may start with a marker line, compared case-insensitively. The
                // marker and any blank lines after it are skipped. If the input ends there, it is
                // reported as empty.
                if (tdcParse.IsClipboard && string.Compare(strNextLine, AllTexts.CON_Clipboard_Entries, true) == 0)
                {
                    // Advance to the header information.
                    do
                    {
                        strNextLine = trQTF.ReadLine();
                        if (strNextLine == null)
                        {
                            elLog.AddFault(strTablesFile, AllTexts.ERR_File_Empty);
                            return false;
                        }
                        linesRead++;
                    } while (strNextLine.Trim() == "");
                }

                // Everything before the first table-entry code or "Z" is buffered as global lines,
                // starting with the non-blank line just read. If the input opens directly with a
                // table entry, the global buffer stays empty.
                sbTableAsQTF = new StringBuilder();
                swTableAsQTF = new StringWriter(sbTableAsQTF);
                while (true)
                {
                    // Global parameters MUST come before any table definitions.
                    if (strNextLine.StartsWith("K B B") || strNextLine.StartsWith("M T") || strNextLine.StartsWith("M M") ||
                        strNextLine.StartsWith("M H") || strNextLine.StartsWith("M F") || strNextLine.StartsWith("Z"))
                    {
                        break;
                    }

                    swTableAsQTF.WriteLine(strNextLine);
                    // At end of input strNextLine stays null, so the table loop below runs zero
                    // times.
                    strNextLine = trQTF.ReadLine();
                    if (strNextLine == null)
                    {
                        break;
                    }
                    linesRead++;
                }

                try
                {
                    // Global lines are parsed before any table. This sets the header, filters and
                    // creator project before the project check that follows.
                    TableGlobalParse(Pdp, elLog, sbTableAsQTF, tdcParse);
                    // Compares the project name with the file name, without folder or extension,
                    // taken from the "C F" value. On a mismatch the user must confirm. Declining
                    // clears the path and sets DoNotOpen, and no tables are read.
                    if (Pdp.ProjectName != Path.GetFileNameWithoutExtension(tdcParse.StrCreatorProject))
                    {
                        if (System.Windows.Forms.MessageBox.Show(AllTexts.QUE_Project_Created, AllTexts.INF_Banner_Question,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        {
                            tdcParse.StrFullPath = null;
                            tdcParse.DoNotOpen = true;
                            return false;
                        }
                    }
                }
                catch (Exception exc)
                {
                    elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, exc);
                }

                // Name of the last table parsed. TableParse updates it by ref, so ignored lines
                // can be reported as coming after that table.
                strPreviousTableName = null;
                while (strNextLine != null)
                {
                    // Line number of the block's first line, captured before the rest of the block
                    // is read. TableParse counts its own line numbers from here.
                    int linesReadTable = linesRead;
                    // "Z" ends the input even when more lines follow it.
                    if (strNextLine.StartsWith("Z"))
                    {
                        break;
                    }

                    // Reset for each block so that a stray line cannot inherit the kind or end
                    // word of the previous block.
                    tctExpected = TableClassicType.Unknown;
                    strEndWord = null;
                    if (strNextLine.StartsWith("K B B"))
                    {
                        tctExpected = TableClassicType.Standard;
                        // Only standard entries span several lines. They end on a line starting
                        // with this word.
                        strEndWord = "K E E";
                    }
                    else if (strNextLine.StartsWith("M T"))
                    {
                        tctExpected = TableClassicType.SyntaxTables;
                    }
                    else if (strNextLine.StartsWith("M M"))
                    {
                        tctExpected = TableClassicType.SyntaxManip;
                    }
                    else if (strNextLine.StartsWith("M H"))
                    {
                        tctExpected = TableClassicType.SpecialHeader;
                    }
                    else if (strNextLine.StartsWith("M F"))
                    {
                        tctExpected = TableClassicType.SpecialFooter;
                    }

                    // A line that opens no entry is logged as ignored and skipped. This repeats
                    // one line at a time until a known code or the end of input.
                    if (tctExpected == TableClassicType.Unknown)
                    {
                        if (strPreviousTableName == null)
                        {
                            elLog.AddFault(linesRead, AllTexts.INF_Entry_Unknown, strNextLine, AllTexts.ERR_Line_Ignored);
                        }
                        else
                        {
                            elLog.AddFault(linesRead, AllTexts.INF_Entry_After + strPreviousTableName, strNextLine, AllTexts.ERR_Line_Ignored);
                        }

                        strNextLine = trQTF.ReadLine();
                        if (strNextLine == null)
                        {
                            break;
                        }
                        linesRead++;
                    }
                    else
                    {
                        sbTableAsQTF = new StringBuilder();
                        swTableAsQTF = new StringWriter(sbTableAsQTF);
                        // The opening line is always written first, then lines are added. The
                        // block stops at a new entry code or "Z" even without an end line, and
                        // that line is left for the next pass of the outer loop.
                        do
                        {
                            swTableAsQTF.WriteLine(strNextLine);
                            strNextLine = trQTF.ReadLine();
                            if (strNextLine == null)
                            {
                                break;
                            }
                            linesRead++;
                            // Syntax and special entries are exactly one line, so the block ends
                            // right after the next line is read. This test must stay before the
                            // StartsWith(strEndWord) test. strEndWord is null for these kinds, and
                            // String.StartsWith(null) throws ArgumentNullException.
                            if (tctExpected == TableClassicType.SyntaxTables || tctExpected == TableClassicType.SyntaxManip ||
                                tctExpected == TableClassicType.SpecialHeader || tctExpected == TableClassicType.SpecialFooter)
                            {
                                break;
                            }
                            // For a standard entry the end line is kept in the block and one more
                            // line is read. strNextLine is then already the first line of whatever
                            // follows, and the loop stops without testing it.
                            if (strNextLine.StartsWith(strEndWord))
                            {
                                swTableAsQTF.WriteLine(strNextLine);
                                strNextLine = trQTF.ReadLine();
                                if (strNextLine == null)
                                {
                                    break;
                                }
                                linesRead++;
                                break;
                            }
                        } while (!(strNextLine.StartsWith("K B B") || strNextLine.StartsWith("M T") || strNextLine.StartsWith("M M") ||
                            strNextLine.StartsWith("M H") || strNextLine.StartsWith("M F") || strNextLine.StartsWith("Z")));

                        try
                        {
                            // TableParse logs its own line faults. An exception that escapes it is
                            // logged against the last known table name, and the loop moves on to
                            // the next block.
                            TableParse(elLog, tctExpected, sbTableAsQTF, linesReadTable, ref strPreviousTableName, tdcParse);
                        }
                        catch (Exception exc)
                        {
                            elLog.AddFault(linesReadTable, strPreviousTableName, null, AllTexts.ERR_Entry_Ignored, exc);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any other exception is shown to the user, and the load reports failure.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the buffered global lines to tdcParse and tdcParse.Tdg. Each line is either a "C
        /// A " setting or a "C F " creator project; anything else is logged as ignored. Always
        /// returns true. Exceptions are not caught here and reach the caller.
        /// </summary>
        public static bool TableGlobalParse(ProjectDetailsPortable Pdp, EntryLog elLog, StringBuilder sbTableAsQTF, TablesDetailsClassic tdcParse)
        {
            // Counts the lines of this buffer, blank ones included. Fault line numbers logged here
            // are therefore relative to the start of the global block, not the input.
            int linesRead = 0;
            // msg and excp hold a fault for the current line. It is logged at the top of the next
            // pass, so any branch can record a fault and simply continue or fall through.
            string msg = null;
            Exception excp = null;
            string strNextLine = null;
            string tidyUp;

            // These defaults are set before reading, so each option changes only when a line names
            // it. For example, OutputTXT stays true unless an export line has N.
            tdcParse.Tdg.NewStyleFilters = false;
            tdcParse.Tdg.Unweighted = false;
            tdcParse.Tdg.OutputTXT = true;
            tdcParse.Tdg.OutputSpread = true;

            StringReader srTable = new StringReader(sbTableAsQTF.ToString());
            while (true)
            {
                if (msg != null)
                {
                    if (excp != null)
                    {
                        elLog.AddFault(linesRead, AllTexts.INF_Entry_Global, strNextLine, msg, excp);
                    }
                    else
                    {
                        elLog.AddFault(linesRead, AllTexts.INF_Entry_Global, strNextLine, msg);
                    }
                }
                msg = null;
                excp = null;

                strNextLine = srTable.ReadLine();
                // Nothing from a "Z" line onward is read.
                if (strNextLine == null || strNextLine.StartsWith("Z"))
                {
                    break;
                }
                linesRead++;
                if (string.IsNullOrWhiteSpace(strNextLine))
                {
                    continue;
                }

                // Each "C A " sub-code is told apart by the text after the first four characters.
                // Tests written with a trailing space do not match a bare code at the end of the
                // line.
                if (strNextLine.StartsWith("C A "))
                {
                    // A named global header has the form "C A [name] text". The name and text come
                    // from the regexNameText groups. A second header, once a name is set, is
                    // logged as a duplicate.
                    if (strNextLine.Remove(0, 4).StartsWith("["))
                    {
                        if (!string.IsNullOrWhiteSpace(tdcParse.StrGlobalName))
                        {
                            msg = AllTexts.ERR_Global_Duplicate;
                            continue;
                        }
                        // Match.Result throws NotSupportedException on a failed match. A header
                        // line the pattern does not fit is therefore logged as a bad title and
                        // sets nothing.
                        try
                        {
                            Match m = RegexStoreParse.regexNameText.Match(strNextLine);
                            tdcParse.StrGlobalName = m.Result("${name}");
                            tdcParse.Tdg.StrGlobalHeader = ParseGeneral.TextFromQDF(m.Result("${text}"));
                            continue;
                        }
                        catch (Exception excT)
                        {
                            msg = AllTexts.ERR_Global_Title;
                            excp = excT;
                            continue;
                        }
                    }
                    // "C A B " sets the global filter from the text after its first six
                    // characters. Only the first such line is kept; later ones are logged as
                    // duplicates.
                    if (strNextLine.Remove(0, 4).StartsWith("B "))
                    {
                        if (tdcParse.Tdg.DtcGlobalFilter != null)
                        {
                            msg = AllTexts.ERR_Entry_Duplicate;
                        }
                        else
                        {
                            tdcParse.Tdg.DtcGlobalFilter = new DefTestCollection(strNextLine.Remove(0, 6).Trim());
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("E "))
                    {
                        // Sheet name with all spaces removed. A later line replaces an earlier one
                        // without a fault.
                        tdcParse.Tdg.Sos.StrMainSheet = strNextLine.Remove(0, 6).Trim().Replace(" ", "");
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("C I "))
                    {
                        // Identifier style is given as fill/font/size/alignment, separated by '/'.
                        // A colour is taken only when it is exactly eight characters, a size that
                        // does not parse is skipped, and an empty alignment leaves the current
                        // one. For example, final parts "12/Centre" set size 12 and centred text.
                        string[] strAll = strNextLine.Remove(0, 8).Trim().Split('/');
                        if (strAll.Length > 0 && strAll[0].Length == 8)
                        {
                            tdcParse.Tdg.Sos.StrFillColourIdentifier = strAll[0];
                        }
                        if (strAll.Length > 1 && strAll[1].Length == 8)
                        {
                            tdcParse.Tdg.Sos.StrFontColourIdentifier = strAll[1];
                        }
                        int boldSize;
                        if (strAll.Length > 2 && strAll[2].Length > 0)
                        {
                            if (int.TryParse(strAll[2], out boldSize))
                            {
                                tdcParse.Tdg.Sos.SizeIdentifier = boldSize;
                            }
                        }
                        if (strAll.Length > 3)
                        {
                            if (strAll[3].Length > 0)
                            {
                                tdcParse.Tdg.Sos.AlignIdentifier = GetTextAlignFromText(strAll[3]);
                            }
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("C L "))
                    {
                        // Label style reads the same first three '/' parts as the identifier line:
                        // colours of eight characters and an integer size. It has no alignment
                        // part.
                        string[] strAll = strNextLine.Remove(0, 8).Trim().Split('/');
                        if (strAll.Length > 0 && strAll[0].Length == 8)
                        {
                            tdcParse.Tdg.Sos.StrFillColourLabel = strAll[0];
                        }
                        if (strAll.Length > 1 && strAll[1].Length == 8)
                        {
                            tdcParse.Tdg.Sos.StrFontColourLabel = strAll[1];
                        }
                        if (strAll.Length > 2)
                        {
                            if (strAll[2].Length > 0)
                            {
                                int boldSize;
                                if (int.TryParse(strAll[2], out boldSize))
                                {
                                    tdcParse.Tdg.Sos.SizeLabel = boldSize;
                                }
                            }
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("D "))
                    {
                        // Each "C A D " line adds one data name, so several may be listed and none
                        // counts as a duplicate.
                        tdcParse.Tdg.StrRelativeDataNames.Add(strNextLine.Remove(0, 6));
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("F "))
                    {
                        // A footer is kept only if none is set yet. Its text goes through
                        // ParseGeneral.TextFromQDF, as the header text does.
                        if (!string.IsNullOrWhiteSpace(tdcParse.Tdg.StrGlobalFooter))
                        {
                            msg = AllTexts.ERR_Global_Duplicate;
                        }
                        else
                        {
                            tdcParse.Tdg.StrGlobalFooter = ParseGeneral.TextFromQDF(strNextLine.Remove(0, 6));
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("N"))
                    {
                        tdcParse.Tdg.NewStyleFilters = true;
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("O "))
                    {
                        // An existing non-empty global format list makes a later one a duplicate.
                        // An empty list can still be replaced.
                        if (tdcParse.Tdg.FsListGlobal != null && tdcParse.Tdg.FsListGlobal.Count > 0)
                        {
                            msg = AllTexts.ERR_Global_Duplicate;
                        }
                        else
                        {
                            tdcParse.Tdg.FsListGlobal = new FormatSettingList(strNextLine.Remove(0, 6));
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("U"))
                    {
                        tdcParse.Tdg.Unweighted = true;
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("S"))
                    {
                        // Two spaces are appended before the letter tests. H sets the header on
                        // every sheet and F sets the footer on every sheet; other letters are
                        // ignored. Neither flag is ever cleared here.
                        tidyUp = strNextLine.Remove(0, 6) + "  ";
                        if (tidyUp.Contains("H"))
                        {
                            tdcParse.Tdg.Sos.HeaderOnEverySheet = true;
                        }
                        if (tidyUp.Contains("F"))
                        {
                            tdcParse.Tdg.Sos.FooterOnEverySheet = true;
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("W "))
                    {
                        // The global weight name is accepted once. It is stored as the raw text
                        // after six characters.
                        if (!string.IsNullOrWhiteSpace(tdcParse.Tdg.StrGlobalWeightName))
                        {
                            msg = AllTexts.ERR_Global_Duplicate;
                        }
                        else
                        {
                            tdcParse.Tdg.StrGlobalWeightName = strNextLine.Remove(0, 6);
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("X C "))
                    {
                        // CSV export options are single letters anywhere after the eight-character
                        // prefix, in any order. Two spaces are appended so that any letter taken
                        // from the line has at least two characters after it, which the
                        // two-character Substring calls below need.
                        tdcParse.Tdg.Tcet = TableClassicExportType.CSV;
                        tidyUp = strNextLine.Remove(0, 8) + "  ";
                        if (tidyUp.Contains("B"))
                        {
                            tdcParse.Tdg.Sos.KeepBlankLines = true;
                        }
                        if (tidyUp.Contains("E"))
                        {
                            tdcParse.Tdg.MarkersEmptyAsBlank = true;
                        }
                        if (tidyUp.Contains("G"))
                        {
                            tdcParse.Tdg.Sos.SigNoticeAsGlobalFooter = true;
                        }
                        if (tidyUp.Contains("H"))
                        {
                            tdcParse.Tdg.Sos.HideContentsLink = true;
                        }
                        if (tidyUp.Contains("I"))
                        {
                            tdcParse.Tdg.OutputInfoLines = true;
                        }
                        if (tidyUp.Contains("J"))
                        {
                            tdcParse.Tdg.Sos.MarkersMergeWithCells = true;
                        }
                        if (tidyUp.Contains("L"))
                        {
                            tdcParse.Tdg.ColumnIdentifiersAsRow = true;
                        }
                        if (tidyUp.Contains("M"))
                        {
                            tdcParse.Tdg.MarkersInOwnColumn = true;
                        }
                        if (tidyUp.Contains("N"))
                        {
                            tdcParse.Tdg.OutputTXT = false;
                        }
                        if (tidyUp.Contains("R"))
                        {
                            tdcParse.Tdg.RoundFigures = true;
                        }
                        if (tidyUp.Contains("S"))
                        {
                            tdcParse.Tdg.OutputSpread = false;
                        }
                        if (tidyUp.Contains("Z"))
                        {
                            tdcParse.Tdg.UseZeroFormats = true;
                        }
                        // F, P and O each read the next two characters as a number. int.TryParse
                        // accepts trailing whitespace, so " F2" yields "2 " and then 2; a failed
                        // parse gives 0. The stored value is that number plus one, so "F2" stores
                        // 3 and 0 stays free to mean not set, matching the minus one in
                        // SaveToTablesFile.
                        int indexChar = tidyUp.IndexOf('F');
                        if (indexChar >= 0 && indexChar < tidyUp.Length - 1)
                        {
                            int dps;
                            int.TryParse(tidyUp.Substring(indexChar + 1, 2), out dps);
                            tdcParse.Tdg.DecimalsForFigures = dps + 1;
                        }
                        // Same rule for percentages: "P1" stores 2, and "P" followed by something
                        // that does not parse stores 1.
                        indexChar = tidyUp.IndexOf('P');
                        if (indexChar >= 0 && indexChar < tidyUp.Length - 1)
                        {
                            int dps;
                            int.TryParse(tidyUp.Substring(indexChar + 1, 2), out dps);
                            tdcParse.Tdg.DecimalsForPercentages = dps + 1;
                        }
                        // Same rule for statistics. IndexOf finds only the first O, so only the
                        // first one counts.
                        indexChar = tidyUp.IndexOf('O');
                        if (indexChar >= 0)
                        {
                            if (indexChar < tidyUp.Length - 1)
                            {
                                int dps;
                                int.TryParse(tidyUp.Substring(indexChar + 1, 2), out dps);
                                tdcParse.Tdg.DecimalsForStats = dps + 1;
                            }
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("X S "))
                    {
                        // When both T and E appear, E is applied last and wins, leaving
                        // SpreadSingleSheet false.
                        if (strNextLine.Remove(0, 8).Contains("T"))
                        {
                            tdcParse.Tdg.Sos.SpreadSingleSheet = true;
                        }
                        if (strNextLine.Remove(0, 8).Contains("E"))
                        {
                            tdcParse.Tdg.Sos.SpreadSingleSheet = false;
                        }
                    }
                    else if (strNextLine.Remove(0, 4).StartsWith("X X "))
                    {
                        // XTabML export reads only two letters after the prefix: N clears
                        // OutputTXT and R sets RoundFigures. A bare "C A X X" with no trailing
                        // space does not reach this branch.
                        tdcParse.Tdg.Tcet = TableClassicExportType.XTabML;
                        if (strNextLine.Remove(0, 8).Contains("N"))
                        {
                            tdcParse.Tdg.OutputTXT = false;
                        }
                        if (strNextLine.Remove(0, 8).Contains("R"))
                        {
                            tdcParse.Tdg.RoundFigures = true;
                        }
                        continue;
                    }

                    // Note - 'C A Did' from SPSS etc will be ignored
                }
                else if (strNextLine.StartsWith("C F "))
                {
                    // "C F " stores the creator project as everything after four characters, and a
                    // second one is a duplicate. LoadFromTablesFile compares this value's file
                    // name with the open project.
                    if (!string.IsNullOrWhiteSpace(tdcParse.StrCreatorProject))
                    {
                        msg = AllTexts.ERR_Global_Duplicate;
                    }
                    else
                    {
                        tdcParse.StrCreatorProject = strNextLine.Remove(0, 4);
                    }
                }
                else
                {
                    // A line starting with neither "C A " nor "C F " is logged as ignored.
                    // Sub-codes under "C A " that match no branch, such as "Did", pass silently.
                    msg = AllTexts.ERR_Line_Ignored;
                    continue;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps an alignment word case-insensitively. "center" or "centre" gives Center and "right"
        /// gives Right; anything else, "left" included, gives Left.
        /// </summary>
        static System.Windows.TextAlignment GetTextAlignFromText(string strAlign)
        {
            string tidyUp = strAlign.ToLower();
            System.Windows.TextAlignment ta = System.Windows.TextAlignment.Left;
            if (tidyUp == "center" || tidyUp == "centre")
            {
                ta = System.Windows.TextAlignment.Center;
            }
            else if (tidyUp == "right")
            {
                ta = System.Windows.TextAlignment.Right;
            }

            return ta;
        }

        /// <summary>
        /// Builds one TableClassic from a block cut by LoadFromTablesFile, appends it to
        /// tdcParse.TcList and sets strLastTableName to its name. tctExpected is the kind the block
        /// opened with, and lines that belong only to other kinds are logged as unwanted. Returns
        /// false only when an exception escapes the line loop; that fault is logged as a global
        /// parse error and nothing is added.
        /// </summary>
        public static bool TableParse(EntryLog elLog, TableClassicType tctExpected, StringBuilder sbTableAsQTF,
            int linesReadTable, ref string strLastTableName, TablesDetailsClassic tdcParse)
        {
            StringReader srTable;
            TableClassicType tctOutput;
            string msg;
            Exception excp;
            string strNextLine;
            string strEndHeader;
            // Starts from the number passed in and is incremented for each line read from the
            // block, so logged numbers follow the input.
            int currentLineNo = linesReadTable;
            // Set once the entry's end line, or its single syntax line or special header line, has
            // been read.
            bool fAllDone;
            // Created before the loop, so settings from a block without an end line are still kept
            // and added.
            TableClassic tcHere = new TableClassic();

            fAllDone = false;
            msg = null;
            excp = null;
            strNextLine = null;
            strEndHeader = null;

            // Kind actually found in the block. A second "K B B" in the same block is logged as a
            // duplicate.
            tctOutput = TableClassicType.Unknown;
            srTable = new StringReader(sbTableAsQTF.ToString());
            try
            {
                while (true)
                {
                    // A pending fault is labelled with this table's name once "K N" has set it.
                    // Before that, it is labelled as coming after the previous table.
                    if (msg != null)
                    {
                        if (tcHere.StrName == null)
                        {
                            if (excp != null)
                            {
                                elLog.AddFault(currentLineNo, AllTexts.INF_Entry_After + strLastTableName, strNextLine, msg, excp);
                            }
                            else
                            {
                                elLog.AddFault(currentLineNo, AllTexts.INF_Entry_After + strLastTableName, strNextLine, msg);
                            }
                        }
                        else
                        {
                            if (excp != null)
                            {
                                elLog.AddFault(currentLineNo, tcHere.StrName, strNextLine, msg, excp);
                            }
                            else
                            {
                                elLog.AddFault(currentLineNo, tcHere.StrName, strNextLine, msg);
                            }
                        }
                    }
                    msg = null;
                    excp = null;

                    strNextLine = srTable.ReadLine();
                    // If the block ends before the entry was completed, the fault is logged as
                    // incomplete straight away, because the loop top that normally logs it is not
                    // reached again. The table is still added below.
                    if (strNextLine == null)
                    {
                        if (!fAllDone)
                        {
                            msg = AllTexts.ERR_Entry_Incomplete;
                            if (tcHere.StrName == null)
                            {
                                if (excp != null)
                                {
                                    elLog.AddFault(currentLineNo, AllTexts.INF_Entry_After + strLastTableName, strNextLine, msg, excp);
                                }
                                else
                                {
                                    elLog.AddFault(currentLineNo, AllTexts.INF_Entry_After + strLastTableName, strNextLine, msg);
                                }
                            }
                            else
                            {
                                if (excp != null)
                                {
                                    elLog.AddFault(currentLineNo, tcHere.StrName, strNextLine, msg, excp);
                                }
                                else
                                {
                                    elLog.AddFault(currentLineNo, tcHere.StrName, strNextLine, msg);
                                }
                            }
                        }
                        break;
                    }
                    currentLineNo++;

                    // Blank lines inside a block are skipped without a fault.
                    if (strNextLine.Trim() == "")
                    {
                        // ignore
                    }
                    else if (fAllDone)
                    {
                        msg = AllTexts.ERR_Line_Unwanted;
                    }
                    else if (strEndHeader != null && strNextLine.StartsWith(strEndHeader))
                    {
                        fAllDone = true;
                        break;
                    }
                    else if (strNextLine.StartsWith("K A "))
                    {
                        // Arithmetic definition built from the trimmed rest of the line. A later
                        // "K A" replaces an earlier one.
                        tcHere.TacArithmetic = new TableArithCollection(strNextLine.Remove(0, 4).Trim());
                        continue;
                    }
                    else if (strNextLine.StartsWith("K B B"))
                    {
                        // "K B B" is accepted only in a standard block and only once. It sets the
                        // kind to Standard, which a later "K T" may change.
                        if (tctExpected != TableClassicType.Standard)
                        {
                            msg = AllTexts.ERR_Line_Unwanted;
                        }
                        else
                        {
                            if (tctOutput != TableClassicType.Unknown)
                            {
                                msg = AllTexts.ERR_Entry_Duplicate;
                            }
                            else
                            {
                                tctOutput = TableClassicType.Standard;
                                tcHere.Tct = tctOutput;
                                strEndHeader = "K E E";
                            }
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K D "))
                    {
                        // "K D", "K F" and "K G H" store the raw text after their codes, without
                        // ParseGeneral.TextFromQDF.
                        tcHere.StrFilterText = strNextLine.Remove(0, 4);
                        continue;
                    }
                    else if (strNextLine.StartsWith("K F "))
                    {
                        tcHere.StrFootnote = strNextLine.Remove(0, 4);
                        continue;
                    }
                    else if (strNextLine.StartsWith("K G H "))
                    {
                        tcHere.StrColHeaderText = strNextLine.Remove(0, 6);
                        continue;
                    }
                    else if (strNextLine.StartsWith("K G T"))
                    {
                        // Any line starting "K G T" sets Transpose; nothing after the code is
                        // read.
                        tcHere.Transpose = true;
                        continue;
                    }
                    else if (strNextLine.StartsWith("K H "))
                    {
                        // Column heading in the form "K H [name] (#n) text", as SaveTable writes
                        // it. If the bank group is present it must be an integer; otherwise the
                        // fault is logged and the text is not set, though the name already is.
                        try
                        {
                            Match m = RegexStoreParse.regexNameBankText.Match(strNextLine);
                            tcHere.StrColName = m.Result("${name}").Trim();
                            string temp = m.Result("${bank}");
                            if (!string.IsNullOrWhiteSpace(temp))
                            {
                                int tempInt;
                                if (!int.TryParse(temp, out tempInt))
                                {
                                    msg = AllTexts.ERR_Global_Digits;
                                    continue;
                                }
                                tcHere.BankCol = tempInt;
                            }
                            tcHere.StrColText = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                        }
                        catch (Exception excT)
                        {
                            // A line the pattern does not fit makes Match.Result throw. It is
                            // logged as a bad name and nothing further on the line is applied.
                            msg = AllTexts.ERR_Entry_Name;
                            excp = excT;
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K L "))
                    {
                        int tempInt;
                        // Removing three characters keeps the space before the number, which
                        // int.TryParse accepts. For example, "K L 2" sets TrailerLevel to 2.
                        if (!int.TryParse(strNextLine.Remove(0, 3), out tempInt))
                        {
                            msg = AllTexts.ERR_Global_Digits;
                        }
                        else
                        {
                            tcHere.TrailerLevel = tempInt;
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K N "))
                    {
                        // The table name and title come only from a standard block, in the form "K
                        // N [name] title". The title goes through ParseGeneral.TextFromQDF.
                        if (tctExpected != TableClassicType.Standard)
                        {
                            msg = AllTexts.ERR_Line_Unwanted;
                        }
                        else
                        {
                            try
                            {
                                Match m = RegexStoreParse.regexNameText.Match(strNextLine);
                                tcHere.StrName = m.Result("${name}").Trim();
                                tcHere.StrTitle = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                            }
                            catch (Exception excT)
                            {
                                msg = AllTexts.ERR_Entry_Name;
                                excp = excT;
                            }
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K O "))
                    {
                        // Format list built from the rest of the line. It replaces any earlier
                        // one.
                        tcHere.FsList = new FormatSettingList(strNextLine.Remove(0, 4));
                        continue;
                    }
                    else if (strNextLine.StartsWith("K T "))
                    {
                        // The fifth character picks the kind: D and S both give Standard, G gives
                        // Grid and M gives Arithmetic. Any other letter is logged, and the kind
                        // set by "K B B" stays.
                        if (tctExpected != TableClassicType.Standard)
                        {
                            msg = AllTexts.ERR_Line_Unwanted;
                        }
                        else
                        {
                            TableClassicType tct = TableClassicType.Unknown;
                            if (strNextLine[4] == 'D')
                            {
                                tct = TableClassicType.Standard;
                            }
                            else if (strNextLine[4] == 'G')
                            {
                                tct = TableClassicType.Grid;
                            }
                            else if (strNextLine[4] == 'M')
                            {
                                tct = TableClassicType.Arithmetic;
                            }
                            else if (strNextLine[4] == 'S')
                            {
                                tct = TableClassicType.Standard;
                            }
                            else
                            {
                                msg = AllTexts.ERR_Missing_Type;
                                continue;
                            }
                            tcHere.Tct = tct;
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K U F "))
                    {
                        // The seventh character picks columns (C) or rows (R). " S" anywhere in
                        // the line means AlwaysShow, so "K U F C S" sets TcfCols to AlwaysShow and
                        // "K U F R" sets TcfRows to Used.
                        if (strNextLine[6] == 'C')
                        {
                            if (strNextLine.Contains(" S"))
                            {
                                tcHere.TcfCols = TableClassicFilters.AlwaysShow;
                            }
                            else
                            {
                                tcHere.TcfCols = TableClassicFilters.Used;
                            }
                        }
                        else if (strNextLine[6] == 'R')
                        {
                            if (strNextLine.Contains(" S"))
                            {
                                tcHere.TcfRows = TableClassicFilters.AlwaysShow;
                            }
                            else
                            {
                                tcHere.TcfRows = TableClassicFilters.Used;
                            }
                        }
                        else
                        {
                            msg = AllTexts.ERR_Filter_Missing;
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K V "))
                    {
                        // Row heading in the form "K V [name] (n) text". An optional maximum in
                        // brackets must be an integer, or the text is not set.
                        try
                        {
                            Match m = RegexStoreParse.regexNameMaxText.Match(strNextLine);
                            tcHere.StrRowName = m.Result("${name}").Trim();
                            string temp = m.Result("${max}");
                            if (!string.IsNullOrWhiteSpace(temp))
                            {
                                int tempInt;
                                if (!int.TryParse(temp, out tempInt))
                                {
                                    msg = AllTexts.ERR_Global_Digits;
                                    continue;
                                }
                                tcHere.MaxRows = tempInt;
                            }
                            tcHere.StrRowText = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                        }
                        catch (Exception excT)
                        {
                            msg = AllTexts.ERR_Entry_Name;
                            excp = excT;
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K W "))
                    {
                        try
                        {
                            // Only the name group of the weight line is used. A line the pattern
                            // does not fit is logged as a bad name.
                            Match m = RegexStoreParse.regexNameText.Match(strNextLine);
                            tcHere.StrWeight = m.Result("${name}").Trim();
                        }
                        catch (Exception excT)
                        {
                            msg = AllTexts.ERR_Entry_Name;
                            excp = excT;
                        }
                        continue;
                    }
                    else if (strNextLine.StartsWith("K Y "))
                    {
                        // Row filter built from the trimmed rest of the line. A later "K Y"
                        // replaces an earlier one.
                        tcHere.DtcFilter = new DefTestCollection(strNextLine.Remove(0, 4).Trim());
                        continue;
                    }
                    // These are special syntax tables, one line each.
                    else if (strNextLine.StartsWith("M M "))
                    {
                        // "M M" and "M T" store the trimmed rest of the line as syntax. The entry
                        // is complete at once, since these blocks hold a single line.
                        if (tctExpected != TableClassicType.SyntaxManip)
                        {
                            msg = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        tctOutput = TableClassicType.SyntaxManip;
                        tcHere.Tct = tctOutput;
                        tcHere.StrSyntax = strNextLine.Remove(0, 4).Trim();
                        fAllDone = true;
                        break;
                    }
                    else if (strNextLine.StartsWith("M T "))
                    {
                        if (tctExpected != TableClassicType.SyntaxTables)
                        {
                            msg = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        tctOutput = TableClassicType.SyntaxTables;
                        tcHere.Tct = tctOutput;
                        tcHere.StrSyntax = strNextLine.Remove(0, 4).Trim();
                        fAllDone = true;
                        break;
                    }
                    else if (strNextLine.StartsWith("M H"))
                    {
                        // "M H" reads "[sheet] text" with regexNameText. This match has no inner
                        // try, so a line that does not fit throws to the outer catch and the entry
                        // is not added.
                        if (tctExpected != TableClassicType.SpecialHeader)
                        {
                            msg = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        tctOutput = TableClassicType.SpecialHeader;
                        tcHere.Tct = tctOutput;
                        Match m = RegexStoreParse.regexNameText.Match(strNextLine);
                        tcHere.StrSheet = m.Result("${name}").Trim();
                        tcHere.StrSpecial = ParseGeneral.TextFromQDF(m.Result("${text}").Trim());
                        fAllDone = true;
                        break;
                    }
                    else if (strNextLine.StartsWith("M F"))
                    {
                        if (tctExpected != TableClassicType.SpecialFooter)
                        {
                            msg = AllTexts.ERR_Line_Unwanted;
                            continue;
                        }
                        tctOutput = TableClassicType.SpecialFooter;
                        tcHere.Tct = tctOutput;
                        // The special footer stores the raw text after "M F ", without
                        // TextFromQDF. SaveTable likewise writes it without TextToQTF.
                        tcHere.StrSpecial = strNextLine.Remove(0, 4).Trim();
                        break; // Always finished at this stage as this is one line.
                    }
                }

                if (tcHere != null)
                {
                    // Only "K N" sets StrName. After a syntax or special entry the previous name
                    // becomes null, and later ignored lines in LoadFromTablesFile are logged as
                    // unknown rather than after a table.
                    strLastTableName = tcHere.StrName;
                    tdcParse.TcList.Add(tcHere);
                }

                return true;

            }
            catch (Exception excTZ)
            {
                elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, excTZ);
            }
            return false;
        }

        /// <summary>
        /// Writes tdcParse as text in the order LoadFromTablesFile reads it: global "C A" lines,
        /// the "C F" creator line, one entry per table and a closing "Z ". A table that throws is
        /// reported in a message box and the other tables are still written; lines it wrote before
        /// the exception stay in the output. Any other exception stops writing and is shown.
        /// </summary>
        public static void SaveToTablesFile(ProjectDetailsPortable Pdp, TextWriter twQTF, TablesDetailsClassic tdcParse)
        {
            try
            {
                // The header line is always written, with empty brackets when no name is set.
                // Multi-line text is folded onto one line by TextToQTF.
                twQTF.WriteLine("C A [" + tdcParse.StrGlobalName + "] " + TextToQTF(tdcParse.Tdg.StrGlobalHeader));

                if (tdcParse.Tdg.DtcGlobalFilter != null)
                {
                    twQTF.WriteLine("C A B " + tdcParse.Tdg.DtcGlobalFilter.ToStringQDF());
                }

                // One "C A D " line per data name, matching the loader, which appends one name for
                // each such line.
                if (tdcParse.Tdg.StrRelativeDataNames.Count > 0)
                {
                    foreach (string strDataSource in tdcParse.Tdg.StrRelativeDataNames)
                    {
                        twQTF.WriteLine("C A D " + strDataSource);
                    }
                }

                if (!string.IsNullOrWhiteSpace(tdcParse.Tdg.StrGlobalFooter))
                {
                    twQTF.WriteLine("C A F " + TextToQTF(tdcParse.Tdg.StrGlobalFooter));
                }

                if (tdcParse.Tdg.NewStyleFilters)
                {
                    twQTF.WriteLine("C A N");
                }

                if (tdcParse.Tdg.FsListGlobal != null && tdcParse.Tdg.FsListGlobal.Count > 0)
                {
                    twQTF.WriteLine("C A O " + tdcParse.Tdg.FsListGlobal.ToString());
                }

                if (tdcParse.Tdg.Unweighted)
                {
                    twQTF.WriteLine("C A U");
                }

                if (!string.IsNullOrWhiteSpace(tdcParse.Tdg.StrGlobalWeightName))
                {
                    twQTF.WriteLine("C A W " + tdcParse.Tdg.StrGlobalWeightName);
                }

                // The CSV line carries each flag as a space and a letter. Decimals are written one
                // less than stored: stored 0 writes nothing, and stored 3 writes " F2", which the
                // loader reads back as 3.
                if (tdcParse.Tdg.Tcet == TableClassicExportType.CSV)
                {
                    StringBuilder sb = new StringBuilder();
                    if (tdcParse.Tdg.MarkersEmptyAsBlank)
                    {
                        sb.Append(" E");
                    }
                    if (tdcParse.Tdg.OutputInfoLines)
                    {
                        sb.Append(" I");
                    }
                    if (tdcParse.Tdg.ColumnIdentifiersAsRow)
                    {
                        sb.Append(" L");
                    }
                    if (tdcParse.Tdg.MarkersInOwnColumn)
                    {
                        sb.Append(" M");
                    }
                    if (!tdcParse.Tdg.OutputTXT)
                    {
                        sb.Append(" N");
                    }
                    if (tdcParse.Tdg.RoundFigures)
                    {
                        sb.Append(" R");
                    }
                    if (!tdcParse.Tdg.OutputSpread)
                    {
                        sb.Append(" S");
                    }
                    if (tdcParse.Tdg.UseZeroFormats)
                    {
                        sb.Append(" Z");
                    }
                    if (tdcParse.Tdg.DecimalsForFigures > 0)
                    {
                        sb.Append(" F" + (tdcParse.Tdg.DecimalsForFigures - 1).ToString());
                    }
                    if (tdcParse.Tdg.DecimalsForPercentages > 0)
                    {
                        sb.Append(" P" + (tdcParse.Tdg.DecimalsForPercentages - 1).ToString());
                    }
                    if (tdcParse.Tdg.DecimalsForStats > 0)
                    {
                        sb.Append(" O" + (tdcParse.Tdg.DecimalsForStats - 1).ToString());
                    }
                    // The loader picks flags out by letter, plus a number after F, P or O. The
                    // fixed character after "C A X C " is not a flag letter and sets nothing when
                    // read back.
                    twQTF.WriteLine("C A X C 2" + sb.ToString());
                }

                if (tdcParse.Tdg.Tcet == TableClassicExportType.XTabML)
                {
                    StringBuilder sb = new StringBuilder();
                    if (!tdcParse.Tdg.OutputTXT)
                    {
                        sb.Append(" N");
                    }
                    if (tdcParse.Tdg.RoundFigures)
                    {
                        sb.Append(" R");
                    }
                    // The loader only treats "C A X X " as XTabML when it has a trailing space, so
                    // with no flags a space is written after it.
                    twQTF.WriteLine("C A X X" + (sb.Length > 0 ? sb.ToString() : " "));
               }

                // Written after the global settings. On loading, its file name is compared with
                // the open project.
                if (!string.IsNullOrWhiteSpace(tdcParse.StrCreatorProject))
                {
                    twQTF.WriteLine("C F " + tdcParse.StrCreatorProject);
                }

                // Tables are written in list order, which is the order they were read in.
                foreach (TableClassic tcOne in tdcParse.TcList)
                {
                    try
                    {
                        SaveTable(Pdp, twQTF, tcOne);
                    }
                    catch (Exception excT)
                    {
                        System.Windows.Forms.MessageBox.Show(excT.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // End marker. The loader stops at any line starting with "Z".
                twQTF.WriteLine("Z ");
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes one table entry. Syntax and special entries are one line each; standard, grid and
        /// arithmetic tables are a block from "K B B" to "K E E".
        /// </summary>
        static void SaveTable(ProjectDetailsPortable Pdp, TextWriter twQTF, TableClassic tcParse)
        {
            if (tcParse.Tct == TableClassicType.SyntaxTables)
            {
                twQTF.WriteLine("M T " + tcParse.StrSyntax);
                return;
            }
            if (tcParse.Tct == TableClassicType.SyntaxManip)
            {
                twQTF.WriteLine("M M " + tcParse.StrSyntax);
                return;
            }
            if (tcParse.Tct == TableClassicType.SpecialHeader)
            {
                // The sheet goes in brackets, "M H [sheet] text", so the loader's regexNameText
                // can split the sheet from the text.
                twQTF.WriteLine("M H [" + tcParse.StrSheet + "] " + TextToQTF(tcParse.StrSpecial));
                return;
            }
            if (tcParse.Tct == TableClassicType.SpecialFooter)
            {
                twQTF.WriteLine("M F " + tcParse.StrSpecial);
                return;
            }

            // The block opens with "K B B", which the loader needs to start a standard entry and
            // to recognise "K E E" as its end.
            twQTF.WriteLine("K B B");
            twQTF.WriteLine("K N [" + tcParse.StrName + "] " + TextToQTF(tcParse.StrTitle));
            // Grid and Arithmetic are tested first, so such a table writes G or M even when
            // IsRowAValueOrText is true. On loading, S and D both give Standard.
            if (tcParse.Tct == TableClassicType.Grid)
            {
                twQTF.WriteLine("K T G");
            }
            else if (tcParse.Tct == TableClassicType.Arithmetic)
            {
                twQTF.WriteLine("K T M");
            }
            else if (tcParse.IsRowAValueOrText)
            {
                twQTF.WriteLine("K T S");
            }
            else if (tcParse.Tct == TableClassicType.Standard)
            {
                twQTF.WriteLine("K T D");
            }
            // A TrailerLevel of zero or less writes no "K L" line.
            if (tcParse.TrailerLevel > 0)
            {
                twQTF.WriteLine("K L " + tcParse.TrailerLevel.ToString());
            }
            // Column filter line, with S for AlwaysShow. Any other value writes nothing.
            if (tcParse.TcfCols == TableClassicFilters.AlwaysShow)
            {
                twQTF.WriteLine("K U F C S");
            }
            else if (tcParse.TcfCols == TableClassicFilters.Used)
            {
                twQTF.WriteLine("K U F C");
            }
            // Grid-only lines are written only when IsGrid holds.
            if (tcParse.IsGrid)
            {
                if (!string.IsNullOrWhiteSpace(tcParse.StrColHeaderText))
                {
                    twQTF.WriteLine("K G H " + tcParse.StrColHeaderText);
                }
                if (tcParse.Transpose)
                {
                    twQTF.WriteLine("K G T");
                }
            }
            // A bank number goes in "(#n) " before the text; for example, BankCol 3 gives "K H
            // [name] (#3) text". Zero or less writes no brackets.
            string strBank = "";
            if (tcParse.BankCol > 0)
            {
                strBank = "(#" + tcParse.BankCol.ToString() + ") ";
            }
            twQTF.WriteLine("K H [" + tcParse.StrColName + "] " + strBank + TextToQTF(tcParse.StrColText));
            if (tcParse.TcfRows == TableClassicFilters.AlwaysShow)
            {
                twQTF.WriteLine("K U F R S");
            }
            else if (tcParse.TcfRows == TableClassicFilters.Used)
            {
                twQTF.WriteLine("K U F R");
            }
            // Same rule for the row maximum: MaxRows 10 gives "K V [name] (10) text".
            string strMax = "";
            if (tcParse.MaxRows > 0)
            {
                strMax = "(" + tcParse.MaxRows.ToString() + ") ";
            }
            twQTF.WriteLine("K V [" + tcParse.StrRowName + "] " + strMax + TextToQTF(tcParse.StrRowText));
            // The arithmetic definition is written only for arithmetic tables. The row filter and
            // weight below are skipped for them.
            if (tcParse.Tct == TableClassicType.Arithmetic && tcParse.TacArithmetic != null && tcParse.TacArithmetic.Count > 0)
            {
                twQTF.WriteLine("K A " + tcParse.TacArithmetic.ToStringQTF());
            }
            if (tcParse.FsList != null && tcParse.FsList.Count > 0)
            {
                twQTF.WriteLine("K O " + tcParse.FsList.ToString());
            }
            if (tcParse.Tct != TableClassicType.Arithmetic && tcParse.DtcFilter != null && tcParse.DtcFilter.Count > 0)
            {
                twQTF.WriteLine("K Y " + tcParse.DtcFilter.ToStringQDF());
            }
            if (!string.IsNullOrWhiteSpace(tcParse.StrFilterText))
            {
                twQTF.WriteLine("K D " + tcParse.StrFilterText);
            }
            if (tcParse.Tct != TableClassicType.Arithmetic && !string.IsNullOrWhiteSpace(tcParse.StrWeight))
            {
                twQTF.WriteLine("K W [" + tcParse.StrWeight + "]");
            }
            if (!string.IsNullOrWhiteSpace(tcParse.StrFootnote))
            {
                twQTF.WriteLine("K F " + tcParse.StrFootnote);
            }
            twQTF.WriteLine("K E E");
        }

        /// <summary>
        /// Folds text onto one line by replacing each Environment.NewLine with " *", and gives an
        /// empty string for null. For example, "Top" + NewLine + "Line" becomes "Top *Line". Only
        /// the running platform's own newline sequence is replaced.
        /// </summary>
        static string TextToQTF(string Text)
        {
            if (Text == null)
            {
                return "";
            }
            return Text.Replace(Environment.NewLine, " *");
        }
    }
}
