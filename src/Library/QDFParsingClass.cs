/*
 * Reads and writes a line-based project definition in which each line starts with a short tag such
 * as "C Q", "Q B" or "R ". LoadFromProjectFile skips leading blank lines and hands every line
 * before the first entry opener to EntryGlobalParse, which reads project-wide settings. It then
 * cuts the remaining lines into one text buffer per entry and passes each buffer to EntryParse,
 * which builds the entry and adds it to pdParse.Pdp; a grid entry is instead parsed into a clone
 * of the project and rebuilt as one question per grid element plus three helper variables.
 * SaveToProjectFile writes the settings in a fixed order, writes each entry through SaveEntryToQDF
 * and ends with "Z ", the line at which loading stops. Problems in the input are logged to the
 * EntryLog with a line number and parsing goes on, while exceptions that reach either outer method
 * are shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using VeldaTro.Britenix.Portable.Library;
namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Holds only static methods and no fields, so every load or save works on the objects passed
    /// in. The parse methods keep their running state in local variables and write their results
    /// into the ProjectDistinct and EntryLog they are given.
    /// </summary>
    public class QDFParsingClass
    {
        /// <summary>
        /// Loads one project text into pdParse in a single forward pass over trQDF. Settings are
        /// parsed before any entry, so the card number sort and EntryLocsGlobalChanged run on the
        /// complete settings before the first entry is read. Entries are then parsed one buffer at
        /// a time, in file order, which is also the order in which they are added to the project.
        /// Nothing is returned: the results are the settings and entries in pdParse and the
        /// messages in elLog.
        /// </summary>
        public static void LoadFromProjectFile(EntryLog elLog, TextReader trQDF, ProjectDistinct pdParse)
        {
            // Catches anything the handlers around the individual steps below do not catch, such
            // as an error from the reader itself. The load then stops where it was, and pdParse
            // keeps whatever settings and entries were already added.
            try
            {
                // Receives a grid while it is parsed. The raw grid header and sub-question entries
                // that EntryParse creates are added to this clone rather than to the real project;
                // only the questions and variables built from them reach pdParse.
                ProjectDistinct pdParseFilterBackup;
                // Count of lines taken from trQDF so far. It is the line number used in messages
                // logged by this method, and it becomes the start number handed to EntryParse.
                int iLineIncrement;
                // Value of iLineIncrement when the current entry's opening line was read.
                // EntryParse counts on from it, so its messages give positions in the whole file
                // rather than in the entry buffer.
                int iLinesReadStart;
                String sLine, sLastEntryName;
                // Label for messages about the input as a whole: the full path for a file, or the
                // clipboard name for a paste.
                string strManagingData = pdParse.Pdp.FullPath;
                // A paste merges into the open project, so its global flags are kept. Only a load
                // from a file clears them before the settings lines are read.
                if (pdParse.Pdp.IsClipboard)
                    strManagingData = AllTexts.CON_Clipboard_Name;
                else
                    pdParse.Pdp.ClearGlobalFlags();
                // Leading blank lines are skipped here. If the reader runs out first, an
                // empty-input message is logged and the method returns before EntryGlobalParse
                // runs, so pdParse receives no new settings or entries.
                iLineIncrement = 0;
                do
                {
                    // ReadLine returns null at the end of input. A line holding only spaces counts
                    // as blank, because it is trimmed before the test.
                    sLine = trQDF.ReadLine();
                    if (sLine == null)
                    {
                        elLog.AddFault(strManagingData, AllTexts.ERR_File_Empty);
                        return;
                    }
                    iLineIncrement++;
                }
                while (sLine.Trim() == "");
                // A paste may begin with the clipboard marker line, matched without regard to
                // case. That line is dropped and the blank lines after it are skipped the same
                // way, with the same empty-input message if nothing follows. In a file this line
                // is not special and goes into the settings buffer like any other.
                if (pdParse.Pdp.IsClipboard && String.Compare(sLine, AllTexts.CON_Clipboard_Entries, true) == 0)
                    do
                    {
                        sLine = trQDF.ReadLine();
                        if (sLine == null)
                        {
                            elLog.AddFault(strManagingData, AllTexts.ERR_File_Empty);
                            return;
                        }
                        iLineIncrement++;
                    }
                    while (sLine.Trim() == "");
                // Collects every line of the settings section. EntryGlobalParse later reads it
                // back through its own StringReader.
                StringBuilder sbEntryAsQDF = new StringBuilder();
                StringWriter swEntryAsQDF = new StringWriter(sbEntryAsQDF);        // has same contents as nested readers
                // Copies lines into the settings buffer until one opens an entry. The stopping
                // line is not copied: it stays in sLine and is the first line the entry loop
                // examines. If the reader ends first, sLine is null and the entry loop ends at
                // once.
                while (true)
                {
                    // Only these seven openers end the settings section. Name lines such as "Q ["
                    // and end lines such as "Q E" do not. A "Z" line found here is copied into the
                    // buffer, and EntryGlobalParse stops reading at it.
                    if (sLine.StartsWith("P ") || sLine.StartsWith("M ") ||
                        sLine.StartsWith("F B") || sLine.StartsWith("G B") || sLine.StartsWith("K B") || sLine.StartsWith("Q B") || sLine.StartsWith("V B"))
                        break;
                    // Each settings line is copied unchanged, blank lines included;
                    // EntryGlobalParse skips the blank ones itself.
                    swEntryAsQDF.WriteLine(sLine);
                    sLine = trQDF.ReadLine();
                    if (sLine == null)
                        break;
                    iLineIncrement++;
                }
                try
                {
                    EntryGlobalParse(elLog, sbEntryAsQDF, pdParse);
                }
                catch (Exception Ex)
                {
                    elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, Ex);
                }
                // The collection exists only if at least one "C R" line was read. It is sorted
                // once, after all of those lines have been added.
                if (pdParse.Pdp.CardNumberCollection != null)
                    pdParse.Pdp.CardNumberCollection.Sort();   // by displaycardnumber
                try
                {
                    // Runs once, after every setting is stored and before the first entry is
                    // parsed. An exception is logged the same way as a settings failure, and the
                    // load continues.
                    pdParse.Pdp.EntryLocsGlobalChanged();
                }
                catch (Exception Ex)
                {
                    elLog.AddFault(0, AllTexts.INF_Entry_Global, null, AllTexts.ERR_Global_Parse, Ex);
                }
                // Name of the last entry added, used to say where a stray line sits. It stays null
                // until the first entry has been added.
                sLastEntryName = null;
                // Each pass handles one entry or one stray line. At the start of a pass sLine
                // already holds the next unprocessed line, because the settings copy and the entry
                // copy both read one line past their own content.
                while (true)
                {
                    // sLine is null here when the input ended during the settings section or
                    // inside the previous entry.
                    if (sLine == null)
                        break;            // main quit
                    iLinesReadStart = iLineIncrement;
                    // A line starting with "Z" ends the load, and no line after it is ever read
                    // from trQDF.
                    if (sLine.StartsWith("Z"))
                        break;
                    // eExpected comes from the opening tag. sExpectedEnd stays null for "P " and
                    // "M " lines, which form a whole entry on their own, while each of the five
                    // block types gets the end tag that closes it.
                    EntryTypes eExpected = EntryTypes.Unknown;
                    string sExpectedEnd = null;
                    if (sLine.StartsWith("P "))
                        eExpected = EntryTypes.Program;
                    else
                        if (sLine.StartsWith("M "))
                            eExpected = EntryTypes.Message;
                        else
                            if (sLine.StartsWith("F B"))
                            {
                                // Block entries need an end tag, which the copy loop below watches
                                // for.
                                eExpected = EntryTypes.Filter;
                                sExpectedEnd = "F E";
                            }
                            else
                                if (sLine.StartsWith("G B"))
                                {
                                    eExpected = EntryTypes.GridQuestion;
                                    sExpectedEnd = "G E";
                                }
                                else
                                    if (sLine.StartsWith("K B"))
                                    {
                                        eExpected = EntryTypes.Table;
                                        sExpectedEnd = "K E";
                                    }
                                    else
                                        if (sLine.StartsWith("Q B"))
                                        {
                                            eExpected = EntryTypes.Question;
                                            sExpectedEnd = "Q E";
                                        }
                                        else
                                            if (sLine.StartsWith("V B"))
                                            {
                                                eExpected = EntryTypes.Variable;
                                                sExpectedEnd = "V E";
                                            }
                    // A line that opens no entry is logged, naming the previous entry when there
                    // is one, and skipped. The loop keeps dropping single lines this way until it
                    // reaches an opener, a "Z" line or the end of input.
                    if (eExpected == EntryTypes.Unknown)
                    {
                        if (sLastEntryName == null)
                        {
                            elLog.AddFault(iLineIncrement, AllTexts.INF_Entry_Unknown, sLine, AllTexts.ERR_Line_Ignored);
                        }
                        else
                        {
                            elLog.AddFault(iLineIncrement, AllTexts.INF_Entry_After + sLastEntryName, sLine, AllTexts.ERR_Line_Ignored);
                        }
                        // The line after the stray one is read here, and the end of input finishes
                        // the load.
                        sLine = trQDF.ReadLine();
                        if (sLine == null)
                            break;            // main quit
                        iLineIncrement++;
                        continue;
                    }
                    // A fresh buffer for each entry, so EntryParse sees only this entry's lines.
                    sbEntryAsQDF = new StringBuilder();
                    swEntryAsQDF = new StringWriter(sbEntryAsQDF);        // the contents have same contents as nested parsing readers
                    bool bEntryDone = false;
                    // Copies the opener and then the following lines until the entry is complete.
                    // Program and message entries finish after their single line. Block entries
                    // finish on their end tag, which is copied too; they also stop without an end
                    // tag when a new opener appears or the input ends, and EntryParse then reports
                    // them as incomplete.
                    do
                    {
                        // The current line goes into the buffer before the next one is read, so
                        // the opener is always the first line of the buffer.
                        swEntryAsQDF.WriteLine(sLine);
                        sLine = trQDF.ReadLine();
                        // End of input inside an entry: the partial buffer is still parsed below,
                        // and afterwards the main loop quits on the null sLine.
                        if (sLine == null)
                            break;            // EOL within entry
                        iLineIncrement++;
                        switch (eExpected)
                        {
                            // For "P " and "M " entries the line just read belongs to the next
                            // entry, so it stays in sLine and is not copied.
                            case EntryTypes.Program:
                                // no ends
                                bEntryDone = true;
                                break;
                            case EntryTypes.Message:
                                // no ends
                                bEntryDone = true;
                                break;
                            default:
                                // Example: for a question the buffer receives "Q B", "Q [Q1]
                                // Text", "T C" and "L 5L1", and then "Q E" here. The line after "Q
                                // E" is read at once, so sLine holds the next entry's opener when
                                // control returns to the main loop.
                                if (sLine.StartsWith(sExpectedEnd))
                                {
                                    // output, final line, next line will be read in main loop
                                    swEntryAsQDF.WriteLine(sLine);
                                    sLine = trQDF.ReadLine();
                                    // At the end of input sLine becomes null. The counter moves
                                    // only when a line was actually read, and the null sLine then
                                    // ends the main loop.
                                    if (sLine != null)
                                        iLineIncrement++;
                                    bEntryDone = true;
                                }
                                break;
                        }
                    } while (!bEntryDone && !sLine.StartsWith("P ") && !sLine.StartsWith("M ") && !sLine.StartsWith("F B")
                        && !sLine.StartsWith("G B") && !sLine.StartsWith("K B") && !sLine.StartsWith("Q B") && !sLine.StartsWith("V B"));
                    // A grid is not added as it stands. It is parsed into a clone and rebuilt as
                    // ordinary questions and variables in the real project, and control then moves
                    // straight on to the next entry.
                    if (eExpected == EntryTypes.GridQuestion)
                    {
                        // This flag is set before the grid is parsed, so it stays set even if the
                        // grid is later dropped.
                        pdParse.Pdp.GridsConverted = true;     // Quite exceptional
                        try
                        {
                            // EntryParse adds entries to pdParseFilterBackup as it goes: the grid
                            // header when the first "Q [" line appears, each sub-question when the
                            // next "Q [" line appears, and the last sub-question at the end of the
                            // buffer. The code below reads index 0 as the header and the later
                            // indices as the sub-questions in file order.
                            pdParseFilterBackup = pdParse.CloneGlobal();                    //A backup is made because programming references must not be broken.
                            // sLastEntryName is passed by reference, and EntryParse updates it
                            // when it adds the final sub-question.
                            EntryParse(elLog, eExpected, sbEntryAsQDF, iLinesReadStart, ref sLastEntryName, pdParseFilterBackup);

                            // Fewer than two entries means no sub-question was parsed. The grid is
                            // logged and dropped, and continue resumes with the line already in
                            // sLine.
                            if (pdParseFilterBackup.Pdp.Entries.Count < 2)
                            {
                                elLog.AddFault(iLinesReadStart, sLastEntryName, null, AllTexts.ERR_Grid_Parse);
                                continue;
                            }
                            // The header's name and text label every entry generated below.
                            GridQuestionEntry gqeCreated = (GridQuestionEntry)pdParseFilterBackup.Pdp.Entries[0];
                            // From here on, messages about this grid and about stray lines after
                            // it use the grid's name.
                            sLastEntryName = gqeCreated.Name;      // grid name
                            // The last sub-question carries the response list and the data width
                            // that are applied to every grid element.
                            QueVarEntry gqeLast = (GridQuestionEntry)pdParseFilterBackup.Pdp.Entries[pdParseFilterBackup.Pdp.Entries.Count - 1];

                            // Number of data positions one generated question takes, used to space
                            // the questions apart. When a width is set, the result is the width
                            // times the repeats if repeats are above 0: width 2 with repeats 3
                            // gives 6, and width 4 with no repeats gives 4.
                            int iWidth = 0;
                            if (gqeLast.DataWidth > 0)
                            {
                                // the grid's width parameter is defined by the last question
                                iWidth = gqeLast.DataWidth;
                                // Repeats multiply the width only when they are above 0.
                                if (gqeLast.DataRepeats > 0)
                                    iWidth = gqeLast.DataWidth * gqeLast.DataRepeats;
                            }
                            else
                            {
                                // Without a width, the result is one past the highest response
                                // position, so responses with DataLocationPlusValue 0, 1 and 2
                                // give 3. An empty response list leaves the width at 0, and all
                                // generated questions of a sub-question then share one location.
                                foreach (QuestionResponse qrIn in gqeLast.ResponseList)
                                    if (qrIn.DataLocationPlusValue >= iWidth)
                                        iWidth = qrIn.DataLocationPlusValue + 1;
                            }
                            // elementCount counts the questions generated across the whole grid.
                            // rangeStart supplies the letter suffix: 'A' for the first element,
                            // 'B' for the second, and so on.
                            int elementCount = 0;
                            char rangeStart = 'A';
                            // outPosition runs from 2 to Count, so index outPosition - 1 visits
                            // every sub-question and skips the header at index 0.
                            for (int outPosition = 2; outPosition <= pdParseFilterBackup.Pdp.Entries.Count; outPosition++)
                            {
                                // Every entry after the header is cast to GridQuestionEntry, the
                                // type EntryParse creates for each grid part.
                                GridQuestionEntry gqeSub = (GridQuestionEntry)pdParseFilterBackup.Pdp.Entries[outPosition - 1];
                                // The elements of a sub-question are laid out from that
                                // sub-question's own location, iWidth apart. For example, location
                                // 10 and width 3 give 10, 13 and 16 for three elements.
                                int iDataLoc = gqeSub.DataLocation;
                                // Each text in GridInElements, collected from the grid's "E"
                                // lines, becomes one question.
                                for (int gridPosition = 0; gridPosition < gqeSub.GridInElements.Count; gridPosition++)
                                {
                                    // The count is raised before the limit test, so the 27th
                                    // element is the first one refused.
                                    elementCount++;
                                    // Suffixes run from A to Z, so at most 26 questions are
                                    // generated per grid. At the 27th element the message is
                                    // logged and the rest of this sub-question's elements are
                                    // skipped. Because elementCount keeps rising, every later
                                    // sub-question also stops at its first element.
                                    if (elementCount > 26)
                                    {
                                        elLog.AddFault(iLinesReadStart, sLastEntryName, null, AllTexts.ERR_Grid_Element);
                                        break;
                                    }
                                    // TurnIntoQuestion builds the question from the sub-question.
                                    // Its responses are then replaced by the result of Clone() on
                                    // the last sub-question's list rather than kept from the
                                    // sub-question itself.
                                    QuestionEntry qeCreated = gqeSub.TurnIntoQuestion();
                                    // Every generated question gets its responses from the same
                                    // source, the last sub-question's list.
                                    qeCreated.ResponseList = gqeLast.ResponseList.Clone();
                                    // The name is the grid name, "%" and the suffix letter: grid
                                    // "G1" yields "G1%A", "G1%B" and so on. These are the names
                                    // the "VGRIDE_" responses below refer to.
                                    qeCreated.Name = gqeCreated.Name + "%" + rangeStart.ToString();
                                    // The text joins the sub-question text and the element text
                                    // with the standard separator.
                                    qeCreated.Text = gqeSub.Text + AllTexts.INF_Separator_Text + gqeSub.GridInElements[gridPosition];
                                    // The position computed for this element replaces any location
                                    // TurnIntoQuestion set.
                                    qeCreated.DataLocation = iDataLoc;
                                    // Added to the real project, unlike the raw grid entries,
                                    // which stay in the clone.
                                    pdParse.Pdp.AddEntry(qeCreated, true);
                                    // Moves on to the location of the next element of this
                                    // sub-question. The next sub-question starts again from its
                                    // own DataLocation.
                                    iDataLoc += iWidth;
                                    // Moves to the next suffix letter, so 'A' becomes 'B'.
                                    rangeStart = (char)(rangeStart + 1);
                                }
                            }
                            // vePlaceholder is a multiple-answer variable named after the grid
                            // with "%0" added. It holds one response for each element of every
                            // sub-question.
                            VariableEntry vePlaceholder = new VariableEntry();
                            // The "%0" suffix keeps its name apart from the lettered questions.
                            vePlaceholder.Name = gqeCreated.Name + "%0";
                            vePlaceholder.Text = gqeCreated.Text;
                            vePlaceholder.AnswerType = AnswerType.Multiple;
                            // The response list is made before any response is added to it.
                            vePlaceholder.ResponseListMake();
                            // Responses follow sub-question order, and element order within each
                            // sub-question.
                            for (int outPosition = 2; outPosition <= pdParseFilterBackup.Pdp.Entries.Count; outPosition++)
                                foreach (string instruc in ((GridQuestionEntry)pdParseFilterBackup.Pdp.Entries[outPosition - 1]).GridInElements)
                                {
                                    VariableResponse vrIn = new VariableResponse();
                                    vrIn.Text = instruc;
                                    // Each response gets a test definition of "t".
                                    vrIn.dtc = new Britenix.Portable.Library.DefTestCollection("t");
                                    // CheckBuildFilter builds each test against the real project,
                                    // to which the generated questions have already been added.
                                    CheckFilterClass.CheckBuildFilter(elLog, pdParse.Pdp, vrIn.dtc);
                                    vePlaceholder.ResponseList.Add(vrIn);
                                }
                            // Numbers are allocated once all the responses are present.
                            vePlaceholder.AllocateResponseNumbers();
                            // Added before veCheck and veApply, so the project ends up with the
                            // generated questions, then the "%0" variable, then "VGRIDT_", then
                            // "VGRIDE_".
                            pdParse.Pdp.AddEntry(vePlaceholder, true);
                            // veCheck is an IntegerStore variable named "VGRIDT_" plus the grid
                            // name.
                            VariableEntry veCheck = new VariableEntry();
                            veCheck.Name = "VGRIDT_" + gqeCreated.Name;
                            veCheck.Text = gqeCreated.Text;
                            veCheck.AnswerType = AnswerType.IntegerStore;
                            // Its responses come from CloneQToV on the last sub-question's
                            // response list.
                            veCheck.ResponseList = gqeLast.ResponseList.CloneQToV();
                            pdParse.Pdp.AddEntry(veCheck, true);
                            // veApply is a multiple-answer variable named "VGRIDE_" plus the grid
                            // name, with empty text. It gets one response per element, and each
                            // response tests the generated question of that element.
                            VariableEntry veApply = new VariableEntry();
                            veApply.Name = "VGRIDE_" + gqeCreated.Name;
                            veApply.Text = "";
                            veApply.AnswerType = AnswerType.Multiple;
                            veApply.ResponseListMake();

                            // rangeStart starts again at 'A' and moves on once per element in the
                            // same order as the question loop above, so the nth response here
                            // names the nth generated question.
                            rangeStart = 'A';
                            for (int outPosition = 2; outPosition <= pdParseFilterBackup.Pdp.Entries.Count; outPosition++)
                            {
                                GridQuestionEntry gqeSub = (GridQuestionEntry)pdParseFilterBackup.Pdp.Entries[outPosition - 1];
                                // strMoved holds the sub-question's text until it is used, and it
                                // is put with a backslash in front of the first element's response
                                // text only. For example, text "Brand" with elements "Taste" and
                                // "Price" gives "Brand\Taste" and "Price". A blank text leaves
                                // every response as the bare element text.
                                string strMoved = gqeSub.Text;
                                foreach (String ins in gqeSub.GridInElements)
                                {
                                    VariableResponse vrOut = new VariableResponse();
                                    // Once the first element has taken the text, strMoved is null,
                                    // so later elements of the same sub-question fall to the else
                                    // branch.
                                    if (!string.IsNullOrWhiteSpace(strMoved))
                                    {
                                        vrOut.Text = strMoved + "\\" + ins;
                                        strMoved = null;
                                    }
                                    else
                                        vrOut.Text = ins;
                                    // For grid "G1" and suffix 'B' this builds the test
                                    // "$'G1%B'/nb", which names the generated question "G1%B".
                                    string nameOrganise = gqeCreated.Name + "%" + rangeStart.ToString();
                                    vrOut.dtc = new Britenix.Portable.Library.DefTestCollection("$'" + nameOrganise + "'/nb");
                                    // As for the placeholder, each test is built against the real
                                    // project by CheckBuildFilter.
                                    CheckFilterClass.CheckBuildFilter(elLog, pdParse.Pdp, vrOut.dtc);
                                    veApply.ResponseList.Add(vrOut);
                                    // Moves the letter on by one per element, the same step as the
                                    // question loop.
                                    rangeStart = (char)((byte)rangeStart + 1);
                                }
                                // Numbers are allocated again after each sub-question's responses
                                // are added.
                                veApply.AllocateResponseNumbers();
                            }
                            // The placeholder is numbered again here, and then veApply is added as
                            // the last of the grid's entries.
                            vePlaceholder.AllocateResponseNumbers();
                            pdParse.Pdp.AddEntry(veApply, true);
                        }
                        catch (Exception Ex)
                        {
                            // Any exception while rebuilding the grid logs the grid as ignored.
                            // Questions and variables already added to pdParse stay there.
                            elLog.AddFault(iLinesReadStart, sLastEntryName, null, AllTexts.ERR_Entry_Ignored, Ex);
                        }
                        // Skips the plain EntryParse call below, which would add the grid entries
                        // to pdParse directly.
                        continue;
                    }
                    try
                    {
                        // EntryParse adds the finished entry to pdParse and updates
                        // sLastEntryName. An exception logs the entry as ignored at its start
                        // line, and the loop goes on with the line already in sLine.
                        EntryParse(elLog, eExpected, sbEntryAsQDF, iLinesReadStart, ref sLastEntryName, pdParse);
                    }
                    catch (Exception Ex)
                    {
                        elLog.AddFault(iLinesReadStart, sLastEntryName, null, AllTexts.ERR_Entry_Ignored, Ex);
                    }
                }
                // Data locations are recomputed once, after every entry has been added.
                pdParse.Pdp.DataLocs.DataLocsChanged();
            }
            catch (Exception Ex)
            {
                // Shows the exception text to the user and returns normally, so no exception
                // leaves this method.
                MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        /// <summary>
        /// Reads the settings section line by line, matches each line's leading tag and stores the
        /// value in pdParse.Pdp. A problem is logged and the line otherwise skipped, so one bad
        /// line does not stop the rest. OK starts true and is never changed, so the method returns
        /// true whenever it returns. An exception thrown outside the local try blocks goes to the
        /// caller, which in LoadFromProjectFile logs it.
        /// </summary>
        public static bool EntryGlobalParse(EntryLog elLog, StringBuilder sbEntryAsQDF, ProjectDistinct pdParse)
        {
            ProjectDetailsPortable Pdp = pdParse.Pdp;
            // The four flags record whether a setting has been seen. A second occurrence can then
            // be logged as a duplicate, and the defaults after the loop are applied only to
            // settings that were absent.
            Boolean OK = true, bUsesConfirmedLocation, bDigitsSet, bRecordLengthSet, bSerialSet;
            int iLines;
            string sItem;
            Exception ExFailed;
            string sLine;
            iLines = 0;
            sItem = null;
            ExFailed = null;
            sLine = null;
            bUsesConfirmedLocation = false;
            bDigitsSet = false;
            bRecordLengthSet = false;
            bSerialSet = false;
            // Reads back the buffer that LoadFromProjectFile collected.
            StringReader strReadEntry = new StringReader(sbEntryAsQDF.ToString());
            // A problem found on a line is only stored in sItem and ExFailed. It is logged at the
            // top of the next pass, while sLine and iLines still describe that line. If several
            // checks on one line set sItem, only the last is logged: a duplicate "C C" line with a
            // bad location logs only the card message.
            while (true)
            {
                if (sItem != null)
                {
                    if (ExFailed != null)
                        elLog.AddFault(iLines, AllTexts.INF_Entry_Global, sLine, sItem, ExFailed);
                    else
                        elLog.AddFault(iLines, AllTexts.INF_Entry_Global, sLine, sItem);
                }
                sItem = null;
                ExFailed = null;
                sLine = strReadEntry.ReadLine();
                // Stops at the end of the buffer or at a "Z" line, and any lines after a "Z" are
                // not read. iLines counts buffer lines, starting at 1.
                if (sLine == null || sLine.StartsWith("Z"))
                    break;
                iLines++;
                // Blank lines are passed over without a message, but they still advance iLines.
                if (sLine.Trim() == "")
                    continue;
                // Card location and width, parsed by regexLocationWidth from the text after "C C".
                // A width already above 0 marks a duplicate, yet the new values still replace the
                // old ones. A value that is not a number stores 0 with a message, and a line the
                // pattern does not match makes Match.Result throw, which the catch logs.
                if (sLine.StartsWith("C C "))
                {
                    if (Pdp.WidthCard > 0)
                        sItem = AllTexts.ERR_Global_Duplicate;
                    try
                    {
                        Match ma = RegexStoreParse.regexLocationWidth.Match(sLine.Substring(3));
                        // UseIntFromString returns 0 and sets bFailed for text that is not a
                        // number.
                        Pdp.LocationCard = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                        if (bFailed)
                            sItem = AllTexts.ERR_Global_Card;
                        Pdp.WidthCard = UseIntFromString(ma.Result("${width}"), out bFailed);
                        if (bFailed)
                            sItem = AllTexts.ERR_Global_Card;
                        // continue skips the long chain of tag tests below. Branches further down
                        // that do not continue reach the end of the loop body, and their messages
                        // are logged the same way on the next pass.
                        continue;
                    }
                    catch (Exception Ex)
                    { sItem = AllTexts.ERR_Global_Card; ExFailed = Ex; continue; }
                }
                // The data file path comes from "C D" in an ordinary project and from "C F" in a
                // reflect project, and the other tag is accepted and ignored. A path already set
                // is logged as a duplicate but is still replaced. DataFullPathAtStart keeps the
                // path as it was loaded.
                if (sLine.StartsWith("C D "))
                {
                    if (!Pdp.ProjectIsReflect)
                    {
                        if (Pdp.DataFullPath != null)
                            sItem = AllTexts.ERR_Global_Duplicate;
                        GeneralProject.SetDataRelativePath(Pdp, sLine.Remove(0, 4));
                        Pdp.DataFullPathAtStart = Pdp.DataFullPath;
                    }
                    continue;
                }
                // Entry-name limit. A value below 6, or text that is not a number, is logged and
                // the current value is kept, while "C E 12" sets 12.
                if (sLine.StartsWith("C E "))
                {
                    int iMax = UseIntFromString(sLine.Remove(0, 4), out bool bFailed);
                    if (bFailed || iMax < 6)
                    {
                        sItem = AllTexts.ERR_Global_Setting;
                        continue;
                    }
                    Pdp.EntryNameMax = iMax;
                    continue;
                }
                if (sLine.StartsWith("C F "))
                {
                    if (Pdp.ProjectIsReflect)
                    {
                        if (Pdp.DataFullPath != null)
                            sItem = AllTexts.ERR_Global_Duplicate;
                        GeneralProject.SetDataRelativePath(Pdp, sLine.Remove(0, 4));
                        Pdp.DataFullPathAtStart = Pdp.DataFullPath;
                    }
                    continue;
                }
                // Only the location is taken from "C G". The width part is matched by the pattern
                // but not stored. A location already above 0 marks a duplicate.
                if (sLine.StartsWith("C G "))
                {
                    if (Pdp.LocationJob > 0)
                        sItem = AllTexts.ERR_Global_Duplicate;
                    try
                    {
                        Match ma = RegexStoreParse.regexLocationWidth.Match(sLine.Substring(3));
                        Pdp.LocationJob = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                        if (bFailed)
                            sItem = AllTexts.ERR_Global_Job;
                        continue;
                    }
                    catch (Exception Ex)
                    { sItem = AllTexts.ERR_Global_Job; ExFailed = Ex; continue; }
                }
                // Six reserved serial values separated by commas. Substring(5) keeps the space
                // after the tag, which long.TryParse accepts. A fresh six-slot list is made, and
                // any value that does not parse stays 0, so "C I S 1,2,x,4,5,6" gives 1, 2, 0, 4,
                // 5, 6. With fewer than six values the line is skipped without a message.
                if (sLine.StartsWith("C I S "))
                {
                    string[] serialTexts = sLine.Substring(5).Split(',');
                    if (serialTexts.Length >= 6)
                    {
                        Pdp.ReservedSerials = new List<long>(new long[6]);
                        for (int place = 0; place < 6; place++)
                        {
                            if (long.TryParse(serialTexts[place], out long serialValue))
                                Pdp.ReservedSerials[place] = serialValue;
                        }
                    }
                }
                else
                if (sLine.StartsWith("C I D"))
                {
                    // UsesDownload is set as soon as the tag is seen, even if the values below
                    // turn out to be incomplete.
                    Pdp.UsesDownload = true;
                    // Remove(0, 6) drops "C I D ". With the "SSH%" marker, Remove(0, 10) drops "C
                    // I D SSH%" as well and SFTP is flagged. The rest is split on '%' into URL,
                    // user, password and an optional folder; with fewer than three parts the line
                    // is logged and the fields are left as they were.
                    string workOn = sLine.Remove(0, 6);
                    if (sLine.StartsWith("C I D SSH%"))
                    {
                        Pdp.UsesDownloadSFTP = true;
                        workOn = sLine.Remove(0, 10);
                    }
                    string[] items = workOn.Split('%');
                    if (items.Length < 3)
                        sItem = AllTexts.ERR_Global_Value;
                    else
                    {
                        // The fields are stored exactly as split, without trimming.
                        Pdp.StrDownloadURL = items[0];
                        Pdp.StrDownloadUser = items[1];
                        Pdp.StrDownloadPassword = items[2];
                        if (items.Length >= 4)
                            Pdp.StrDownloadFolder = items[3];
                    }
                }
                else
                if (sLine.StartsWith("C I U"))
                {
                    // Upload settings follow the same layout and rules as the "C I D" line, under
                    // the tag "C I U".
                    Pdp.UsesUpload = true;
                    string workOn = sLine.Remove(0, 6);
                    if (sLine.StartsWith("C I U SSH%"))
                    {
                        Pdp.UsesUploadSFTP = true;
                        workOn = sLine.Remove(0, 10);
                    }
                    string[] items = workOn.Split('%');
                    if (items.Length < 3)
                        sItem = AllTexts.ERR_Global_Value;
                    else
                    {
                        Pdp.StrUploadURL = items[0];
                        Pdp.StrUploadUser = items[1];
                        Pdp.StrUploadPassword = items[2];
                        if (items.Length >= 4)
                            Pdp.StrUploadFolder = items[3];
                    }
                }
                else
                    if (sLine.StartsWith("C H "))
                    {
                        // Serial CSV header: the trimmed rest of the line. A header already
                        // present is logged as a duplicate and then replaced.
                        if (Pdp.SerialCSVHeader != null)
                            sItem = AllTexts.ERR_Global_Duplicate;
                        try
                        {
                            Pdp.SerialCSVHeader = sLine.Remove(0, 4).Trim();
                            continue;
                        }
                        catch (Exception Ex)
                        { sItem = AllTexts.ERR_Global_SerialHeader; ExFailed = Ex; continue; }
                    }
                    else
                        if (sLine.StartsWith("C J "))
                        {
                            if (Pdp.JobName != null)
                                sItem = AllTexts.ERR_Global_Duplicate;
                            try
                            {
                                // regexNameText is matched against the whole line to get the
                                // bracketed job name and the text after it. The text goes through
                                // TextFromQDF, while the name is stored as matched.
                                // SaveToProjectFile writes this setting as "C J [name] text".
                                Match ma = RegexStoreParse.regexNameText.Match(sLine);
                                Pdp.JobName = ma.Result("${name}");
                                Pdp.AnalysisTitle = ParseGeneral.TextFromQDF(ma.Result("${text}"));
                                continue;
                            }
                            catch (Exception Ex)
                            { sItem = AllTexts.ERR_Global_Job; ExFailed = Ex; continue; }
                        }
                        else
                            if (sLine.StartsWith("C K "))
                            {
                                // Digits per card must be 2 or 3. Any other value is logged and
                                // not stored, and bDigitsSet is then left unset, so a later valid
                                // line is not reported as a duplicate.
                                if (bDigitsSet)
                                    sItem = AllTexts.ERR_Global_Duplicate;
                                int iValue = UseIntFromString(sLine.Remove(0, 3), out bool bFailed);
                                if (bFailed || iValue < 2 || iValue > 3)
                                {
                                    sItem = AllTexts.ERR_Global_Digits;
                                    continue;
                                }
                                Pdp.DigitsForCard = iValue;
                                bDigitsSet = true;
                            }
                            else
                                if (sLine.StartsWith("C L "))
                                {
                                    // Record length. Remove(0, 3) leaves a leading space, which
                                    // the integer parse accepts. Text that is not a number stores
                                    // 0 with a message, and bRecordLengthSet is still set, so the
                                    // 80 default after the loop is not applied.
                                    if (bRecordLengthSet)
                                        sItem = AllTexts.ERR_Global_Duplicate;
                                    Pdp.RecordLength = UseIntFromString(sLine.Remove(0, 3), out bool bFailed);
                                    if (bFailed)
                                        sItem = AllTexts.ERR_Global_RecordLength;
                                    bRecordLengthSet = true;
                                }
                                else
                                    if (sLine.StartsWith("C M "))
                                    {
                                        //'set undefined sub mimimum
                                        int iLow = UseIntFromString(sLine.Remove(0, 3), out bool bFailed);
                                        // The minimum is only raised here, never lowered. Text
                                        // that is not a number parses as 0 and is ignored without
                                        // a message.
                                        if (iLow > Pdp.MinimumToShow)
                                            Pdp.MinimumToShow = iLow;
                                    }
                                    else
                                        if (sLine.StartsWith("C N "))
                                        {
                                            //'set naming rules
                                            string allow = sLine.Remove(0, 3).Trim();
                                            // Each option is a bracketed marker searched for
                                            // anywhere in the line, so markers may come in any
                                            // order and several may share one line. Markers only
                                            // switch options on; an option missing from the line
                                            // keeps its current value.
                                            if (allow.IndexOf("(AEET)") >= 0)
                                                Pdp.AllowEmptyTexts = true;
                                            if (allow.IndexOf("(ICFT)") >= 0)
                                                Pdp.IgnoreCarryForward = true;
                                            if (allow.IndexOf("(IATN)") >= 0)
                                                Pdp.IgnoreAmbiguous = true;
                                            if (allow.IndexOf("(IFN)") >= 0)
                                                Pdp.IndividualForNew = true;
                                            if (allow.IndexOf("(ISVR)") >= 0)
                                                Pdp.IgnoreReject = true;
                                            if (allow.IndexOf("(MFR)") >= 0)
                                                Pdp.MultiFixedResponses = true;
                                            // The "(MCLC" marker carries a number up to the next
                                            // ')'. For example, "(MCLC120)" sets MaxCharsCL to
                                            // 120, while text that is not a number leaves it
                                            // unchanged.
                                            if (allow.IndexOf("(MCLC") >= 0)
                                            {
                                                // imarker is the position just after the five
                                                // characters of "(MCLC".
                                                int imarker = allow.IndexOf("(MCLC") + 5;
                                                string afterMarker = allow.Substring(imarker);
                                                int closeBracket = afterMarker.IndexOf(")");
                                                if (int.TryParse(afterMarker.Substring(0, closeBracket), out int iValue))
                                                    Pdp.MaxCharsCL = iValue;
                                            }
                                            // Only the first of (MS0) to (MS4) found in this order
                                            // applies. (MS0) clears MarkerSep and the others set
                                            // it; with none present, both values stay as they
                                            // were.
                                            if (allow.IndexOf("(MS0)") >= 0)
                                            {
                                                Pdp.MaxCharsIdentifiers = 0;
                                                Pdp.MarkerSep = false;
                                            }
                                            else
                                                if (allow.IndexOf("(MS1)") >= 0)
                                                {
                                                    Pdp.MaxCharsIdentifiers = 1;
                                                    Pdp.MarkerSep = true;
                                                }
                                                else
                                                    if (allow.IndexOf("(MS2)") >= 0)
                                                    {
                                                        Pdp.MaxCharsIdentifiers = 2;
                                                        Pdp.MarkerSep = true;
                                                    }
                                                    else
                                                        if (allow.IndexOf("(MS3)") >= 0)
                                                        {
                                                            Pdp.MaxCharsIdentifiers = 3;
                                                            Pdp.MarkerSep = true;
                                                        }
                                                        else
                                                            if (allow.IndexOf("(MS4)") >= 0)
                                                            {
                                                                Pdp.MaxCharsIdentifiers = 4;
                                                                Pdp.MarkerSep = true;
                                                            }
                                            // The remaining markers are independent flags, each
                                            // switched on by its own marker.
                                            if (allow.IndexOf("(NEE)") >= 0)
                                                Pdp.NoExportEmpty = true;
                                            if (allow.IndexOf("(NEU)") >= 0)
                                                Pdp.NoExportUnallocated = true;
                                            if (allow.IndexOf("(NSBS)") >= 0)
                                                Pdp.NoScanBeforeSave = true;
                                            if (allow.IndexOf("(NU)") >= 0)
                                                Pdp.NamesUpper = true;
                                            if (allow.IndexOf("(OSCL)") >= 0)
                                                Pdp.OldStyleLabelsSTP = true;
                                            if (allow.IndexOf("(PAM)") >= 0)
                                                Pdp.PasteAsMulti = true;
                                            if (allow.IndexOf("(PTT)") >= 0)
                                                Pdp.PreferTextTables = true;
                                            if (allow.IndexOf("(TNB)") >= 0)
                                                Pdp.TablesNoBOM = true;
                                            if (allow.IndexOf("(UNI)") >= 0)
                                                Pdp.UniText = true;
                                            if (allow.IndexOf("(ZFR)") >= 0)
                                                Pdp.ZeroFillResponses = true;
                                            if (allow.IndexOf("(NCI)") >= 0)
                                                Pdp.ClassicInput = true;
                                        }
                                        else
                                            if (sLine.StartsWith("C O "))
                                            {
                                                // The code order is stored only if DataCodeOrderOK
                                                // accepts it; otherwise it is logged and the current
                                                // order is kept. A "C P" line is accepted and
                                                // skipped in the branch that follows.
                                                string strLine = sLine.Remove(0, 3).Trim();
                                                if (CheckEntryClass.DataCodeOrderOK(strLine))
                                                    Pdp.DataCodeOrder = strLine;
                                                else sItem = AllTexts.ERR_Global_CodeOrder;
                                            }
                                            else if (sLine.StartsWith("C P "))
                                                continue;
                                            else
                                                if (sLine.StartsWith("C Q "))
                                                {
                                                    // Project name and title from "C Q [name] title",
                                                    // the first line SaveToProjectFile writes. A title
                                                    // already set marks a duplicate.
                                                    if (Pdp.ProjectTitle != null)
                                                        sItem = AllTexts.ERR_Global_Duplicate;
                                                    try
                                                    {
                                                        // regexNameText is applied to the whole line. A line
                                                        // it does not match makes Result throw, and the
                                                        // catch logs it.
                                                        Match ma = RegexStoreParse.regexNameText.Match(sLine);
                                                        Pdp.ProjectName = ma.Result("${name}");
                                                        Pdp.ProjectTitle = ParseGeneral.TextFromQDF(ma.Result("${text}"));
                                                        continue;
                                                    }
                                                    catch (Exception Ex)
                                                    { sItem = AllTexts.ERR_Global_Title; ExFailed = Ex; continue; }
                                                }
                                                else
                                                    if (sLine.StartsWith("C R "))
                                                    {
                                                        // The collection is created on the first "C R" line.
                                                        // Every such line adds one card number, and
                                                        // LoadFromProjectFile sorts them later.
                                                        if (Pdp.CardNumberCollection == null)
                                                            Pdp.CardNumberCollection = new CardNumberCollection();
                                                        try
                                                        {
                                                            string cardText = sLine.Remove(0, 4).Trim();
                                                            // A trailing " O" selects OmitSecond and is trimmed
                                                            // off before conversion, so "C R 12 O" gives card 12
                                                            // of that type and "C R 7" gives card 7 as TurnInto.
                                                            // Text that Convert.ToInt16 rejects, or a value
                                                            // outside its range, is caught and logged.
                                                            if (cardText.EndsWith(" O"))
                                                            {
                                                                CardNumber cn = new CardNumber(Convert.ToInt16(cardText.TrimEnd(' ', 'O')), CardTypes.OmitSecond);
                                                                Pdp.CardNumberCollection.Add(cn);
                                                            }
                                                            else
                                                            {
                                                                CardNumber cn = new CardNumber(Convert.ToInt16(cardText), CardTypes.TurnInto);
                                                                Pdp.CardNumberCollection.Add(cn);
                                                            }
                                                            continue;
                                                        }
                                                        catch (Exception Ex)
                                                        { sItem = AllTexts.ERR_Global_Card; ExFailed = Ex; continue; }
                                                    }
                                                    else
                                                        if (sLine.StartsWith("C S "))
                                                        {
                                                            // bSerialSet is set before the values are parsed, so
                                                            // even a "C S" line that fails stops the serial
                                                            // default after the loop from being applied.
                                                            if (bSerialSet)
                                                                sItem = AllTexts.ERR_Global_Duplicate;
                                                            // A serial already seen marks a duplicate, but the
                                                            // new values still replace the old ones.
                                                            bSerialSet = true;
                                                            try
                                                            {
                                                                Match ma = RegexStoreParse.regexLocationWidth.Match(sLine.Substring(3));
                                                                Pdp.LocationSerial = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                                                                if (bFailed)
                                                                    sItem = AllTexts.ERR_Global_Serial;
                                                                Pdp.WidthSerial = UseIntFromString(ma.Result("${width}"), out bFailed);
                                                                if (bFailed)
                                                                    sItem = AllTexts.ERR_Global_Serial;
                                                                continue;
                                                            }
                                                            catch (Exception Ex)
                                                            { sItem = AllTexts.ERR_Global_Serial; ExFailed = Ex; continue; }
                                                        }
                                                        else
                                                            if (sLine.StartsWith("C T A "))
                                                            {
                                                                // Two numbers separated by single spaces: the low
                                                                // value must be at least 2 and the high value not
                                                                // below it. "C T A 3 5" stores 3 and 5, while "C T A
                                                                // 1 5" or "C T A 5 3" is logged and nothing is
                                                                // stored. A double space creates an empty part,
                                                                // which fails to parse.
                                                                string[] strOvers = sLine.Remove(0, 6).Split(' ');
                                                                if (strOvers.Length < 2)
                                                                    sItem = AllTexts.ERR_Global_Value;
                                                                else
                                                                {
                                                                    int iLow = UseIntFromString(strOvers[0], out bool bFailed);
                                                                    if (bFailed || iLow < 2)
                                                                        sItem = AllTexts.ERR_Global_Value;
                                                                    else
                                                                    {
                                                                        int iHigh = UseIntFromString(strOvers[1], out bFailed);
                                                                        if (bFailed || iHigh < iLow)
                                                                            sItem = AllTexts.ERR_Global_Value;
                                                                        else
                                                                        {
                                                                            Pdp.ResponseAppStart = iLow;
                                                                            Pdp.ResponseAppEnd = iHigh;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                                if (sLine.StartsWith("C T B"))
                                                                    Pdp.BackupEveryRecord = true;
                                                                else
                                                                    if (sLine.StartsWith("C T D "))
                                                                    {
                                                                        // Same rules and checks as the "C T A" line, stored
                                                                        // as the dead range.
                                                                        string[] strOvers = sLine.Remove(0, 6).Split(' ');
                                                                        if (strOvers.Length < 2)
                                                                            sItem = AllTexts.ERR_Global_Value;
                                                                        else
                                                                        {
                                                                            int iLow = UseIntFromString(strOvers[0], out bool bFailed);
                                                                            if (bFailed || iLow < 2)
                                                                                sItem = AllTexts.ERR_Global_Value;
                                                                            else
                                                                            {
                                                                                int iHigh = UseIntFromString(strOvers[1], out bFailed);
                                                                                if (bFailed || iHigh < iLow)
                                                                                    sItem = AllTexts.ERR_Global_Value;
                                                                                else
                                                                                {
                                                                                    Pdp.ResponseDeadStart = iLow;
                                                                                    Pdp.ResponseDeadEnd = iHigh;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                        if (sLine.StartsWith("C T E"))
                                                                            Pdp.NeedsCallEndInfo = true;
                                                                        else
                                                                            if (sLine.StartsWith("C T H"))
                                                                                Pdp.PhoneNumbersHide = true;
                                                                            else
                                                                                if (sLine.StartsWith("C T K"))
                                                                                {
                                                                                    // Three '%'-separated fields after the tag: project
                                                                                    // key, password key and key identifier, stored as
                                                                                    // written. With fewer than three fields the line is
                                                                                    // logged.
                                                                                    string[] strKeys = sLine.Remove(0, 6).Split('%');
                                                                                    if (strKeys.Length < 3)
                                                                                        sItem = AllTexts.ERR_Global_Value;
                                                                                    else
                                                                                    {
                                                                                        Pdp.StrProjectKey = strKeys[0];
                                                                                        Pdp.StrPasswordKey = strKeys[1];
                                                                                        Pdp.StrKeyIdentifier = strKeys[2];
                                                                                    }
                                                                                }
                                                                                else
                                                                                    if (sLine.StartsWith("C T M "))
                                                                                    {
                                                                                        // The stored value is the given hours plus one, and
                                                                                        // SaveToProjectFile writes it back minus one. So "C
                                                                                        // T M 0" is kept as 1 and saved again as "C T M 0",
                                                                                        // while a stored 0 writes no line at all.
                                                                                        int iHours = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                        if (bFailed)
                                                                                            sItem = AllTexts.ERR_Global_Value;
                                                                                        else
                                                                                            Pdp.HoursWaitForMeAPP = iHours + 1;
                                                                                    }
                                                                                    else
                                                                                        if (sLine.StartsWith("C T P "))
                                                                                        {
                                                                                            // A value below 5 seconds, or text that is not a
                                                                                            // number, is logged and the current value is kept.
                                                                                            int iSecs = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                            if (bFailed || iSecs < 5)
                                                                                                sItem = AllTexts.ERR_Global_Value;
                                                                                            else
                                                                                                Pdp.SecondsWaitForPDS = iSecs;
                                                                                        }
                                                                                        else if (sLine.StartsWith("C T S I"))
                                                                                            Pdp.SocketToUse = SocketCATI.Incoming;
                                                                                        else if (sLine.StartsWith("C T S N"))
                                                                                            Pdp.SocketToUse = SocketCATI.Named;
                                                                                        else
                                                                                            if (sLine.StartsWith("C U "))
                                                                                            {
                                                                                                // Marker string for the project's data options, read
                                                                                                // by character position. A second "C U" line is
                                                                                                // logged as a duplicate but still applied.
                                                                                                if (bUsesConfirmedLocation)
                                                                                                    sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                // Padding with 20 spaces lets positions 0 to 16 be
                                                                                                // read even from a short line.
                                                                                                string strMarkers = sLine.Remove(0, 4) + "                    ";
                                                                                                // Three options get defaults first and are then
                                                                                                // switched by their markers, so a "C U" line decides
                                                                                                // them outright rather than keeping earlier values.
                                                                                                Pdp.QuestionNames = false;
                                                                                                Pdp.StartAsZero = true;
                                                                                                Pdp.BlankAsZero = true;
                                                                                                // A non-space at position 0 means Multiple;
                                                                                                // otherwise one at position 1 means Sort; otherwise
                                                                                                // None. SaveToProjectFile writes "DL" for Multiple
                                                                                                // and " L" for Sort.
                                                                                                if (strMarkers[0] != ' ')
                                                                                                    Pdp.DataLocationTreatment = DataLocationTreatments.Multiple;
                                                                                                else if (strMarkers[1] != ' ')
                                                                                                    Pdp.DataLocationTreatment = DataLocationTreatments.Sort;
                                                                                                else
                                                                                                    Pdp.DataLocationTreatment = DataLocationTreatments.None;
                                                                                                // A reflect marker in a project that is not a
                                                                                                // reflect project is logged. Positions 4 and 10 only
                                                                                                // log a message and change nothing.
                                                                                                if (strMarkers[2] != ' ' && !Pdp.ProjectIsReflect)
                                                                                                    sItem = AllTexts.ERR_Global_Reflect;
                                                                                                if (strMarkers[3] != ' ')
                                                                                                    Pdp.FarEast = true;
                                                                                                if (strMarkers[4] != ' ')
                                                                                                    elLog.AddFault(iLines, AllTexts.INF_Entry_Global, sLine, AllTexts.ERR_Global_Thai);
                                                                                                if (strMarkers[5] != ' ')
                                                                                                    Pdp.RejectUnallocated = true;
                                                                                                // Positions 6 and 11 are tested against 'A' and 'S'
                                                                                                // rather than a space, so padding counts as set: a
                                                                                                // bare "C U " line turns on BinaryDataFormat and
                                                                                                // CardDataFormat. SaveToProjectFile always writes
                                                                                                // 'A' or 'B' at position 6 and 'S' or 'M' at
                                                                                                // position 11.
                                                                                                if (strMarkers[6] != 'A')
                                                                                                    Pdp.BinaryDataFormat = true;
                                                                                                if (strMarkers[7] != ' ')
                                                                                                    Pdp.QuestionNames = true;
                                                                                                if (strMarkers[8] != ' ')
                                                                                                    Pdp.MeansAsQuestion = true;
                                                                                                if (strMarkers[9] != ' ')
                                                                                                    Pdp.BlankAsZero = false;
                                                                                                if (strMarkers[10] != ' ')
                                                                                                    elLog.AddFault(iLines, AllTexts.INF_Entry_Global, sLine, AllTexts.ERR_Global_Fixed);
                                                                                                if (strMarkers[11] != 'S')
                                                                                                    Pdp.CardDataFormat = true;
                                                                                                if (strMarkers[12] != ' ')
                                                                                                    Pdp.LocationsInInput = true;
                                                                                                if (strMarkers[13] != ' ')
                                                                                                    Pdp.StartAsZero = false;
                                                                                                // Position 13 switches StartAsZero back off, and
                                                                                                // positions 15 and 16 switch on UseAllDigits and
                                                                                                // HasCSVData. Position 14 is never read.
                                                                                                if (strMarkers[15] != ' ')
                                                                                                    Pdp.UseAllDigits = true;
                                                                                                if (strMarkers[16] != ' ')
                                                                                                    Pdp.HasCSVData = true;     // would come from old build
                                                                                                // Set only after every position has been read, and
                                                                                                // it marks any later "C U" line as a duplicate.
                                                                                                bUsesConfirmedLocation = true;
                                                                                            }
                                                                                            else
                                                                                                if (sLine.StartsWith("C V "))
                                                                                                {
                                                                                                    // The release is always stored as given. A release
                                                                                                    // starting with '1' or '2' that sorts after the
                                                                                                    // program's own short version, compared as text
                                                                                                    // without regard to case, is logged as later than
                                                                                                    // this program.
                                                                                                    string strRelease = sLine.Remove(0, 4).Trim();
                                                                                                    if (strRelease[0] == '1' || strRelease[0] == '2')
                                                                                                        if (String.Compare(strRelease, EntryConstants.ProgramVersionShort, true) > 0)
                                                                                                            sItem = AllTexts.ERR_Release_Later;
                                                                                                    Pdp.ProgramVersion = strRelease;
                                                                                                }
                                                                                                else
                                                                                                    if (sLine.StartsWith("C W Q "))
                                                                                                    {
                                                                                                        // Quota and table paths go through GeneralProject,
                                                                                                        // which resolves them against the project. An
                                                                                                        // existing path marks a duplicate and is then
                                                                                                        // replaced.
                                                                                                        if (Pdp.QuotaFullPath != null)
                                                                                                            sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                        GeneralProject.SetQuotaRelativePath(Pdp, sLine.Remove(0, 6).Trim());
                                                                                                    }
                                                                                                    else
                                                                                                        if (sLine.StartsWith("C W T "))
                                                                                                        {
                                                                                                            if (Pdp.TablesFullPath != null)
                                                                                                                sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                            GeneralProject.SetTableRelativePath(Pdp, sLine.Remove(0, 6).Trim());
                                                                                                        }
                                                                                                        else
                                                                                                            if (sLine.StartsWith("C X B A"))
                                                                                                                Pdp.HideButtonAddSerial = true;
                                                                                                            else
                                                                                                                if (sLine.StartsWith("C X B N"))
                                                                                                                    Pdp.HideButtonNotTried = true;
                                                                                                                else
                                                                                                                    if (sLine.StartsWith("C X B P"))
                                                                                                                        Pdp.HideButtonPDS = true;
                                                                                                                    else
                                                                                                                        if (sLine.StartsWith("C X B S"))
                                                                                                                            Pdp.HideButtonSample = true;
                                                                                                                        else
                                                                                                                            if (sLine.StartsWith("C X E A"))
                                                                                                                            {
                                                                                                                                // Remove(0, 8) drops "C X E A " and keeps the rest
                                                                                                                                // without trimming.
                                                                                                                                Pdp.UsesExecute = true;
                                                                                                                                Pdp.StrExecuteFile = sLine.Remove(0, 8);
                                                                                                                            }
                                                                                                                            else
                                                                                                                                if (sLine.StartsWith("C X F D"))
                                                                                                                                    Pdp.StrGlobalFormats = sLine.Remove(0, 8).Trim();
                                                                                                                                else
                                                                                                                                    if (sLine.StartsWith("C X N "))
                                                                                                                                    {
                                                                                                                                        // A non-empty pipe name or pipe type switches
                                                                                                                                        // NeedsPipe on, and a dialler port or address does
                                                                                                                                        // the same for NeedsDialler. An empty value stores
                                                                                                                                        // "" and leaves the flag unchanged.
                                                                                                                                        if (Pdp.strPipeName != null)
                                                                                                                                            sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                        // The trimmed rest of the line after the
                                                                                                                                        // six-character tag.
                                                                                                                                        Pdp.strPipeName = sLine.Remove(0, 6).Trim();
                                                                                                                                        if (Pdp.strPipeName.Length > 0)
                                                                                                                                            Pdp.NeedsPipe = true;
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                        if (sLine.StartsWith("C X P "))
                                                                                                                                        {
                                                                                                                                            if (Pdp.strDiallerPort != null)
                                                                                                                                                sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                            Pdp.strDiallerPort = sLine.Remove(0, 6).Trim();
                                                                                                                                            if (Pdp.strDiallerPort.Length > 0)
                                                                                                                                                Pdp.NeedsDialler = true;
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                            if (sLine.StartsWith("C X Q "))
                                                                                                                                            {
                                                                                                                                                if (Pdp.strDiallerAddress != null)
                                                                                                                                                    sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                                Pdp.strDiallerAddress = sLine.Remove(0, 6).Trim();
                                                                                                                                                if (Pdp.strDiallerAddress.Length > 0)
                                                                                                                                                    Pdp.NeedsDialler = true;
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                                if (sLine.StartsWith("C X S "))
                                                                                                                                                {
                                                                                                                                                    // Study name, trimmed; an existing name marks a
                                                                                                                                                    // duplicate.
                                                                                                                                                    if (Pdp.strStudyName != null)
                                                                                                                                                        sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                                    Pdp.strStudyName = sLine.Remove(0, 6).Trim();
                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                    if (sLine.StartsWith("C X T "))
                                                                                                                                                    {
                                                                                                                                                        if (Pdp.strPipeType != null)
                                                                                                                                                            sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                                        Pdp.strPipeType = sLine.Remove(0, 6).Trim();
                                                                                                                                                        if (Pdp.strPipeType.Length > 0)
                                                                                                                                                            Pdp.NeedsPipe = true;
                                                                                                                                                    }
                                                                                                                                                    else if (sLine.StartsWith("C Y Q "))
                                                                                                                                                    {
                                                                                                                                                        if (Pdp.PRSQuestionnaires != null)
                                                                                                                                                            sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                                        // A rooted path is kept as written, while a relative
                                                                                                                                                        // one is joined to the project directory. The full
                                                                                                                                                        // path is what gets stored and later saved.
                                                                                                                                                        string path = sLine.Remove(0, 6).Trim();
                                                                                                                                                        if (Path.IsPathRooted(path))
                                                                                                                                                            Pdp.PRSQuestionnaires = path;
                                                                                                                                                        else
                                                                                                                                                            Pdp.PRSQuestionnaires = Path.Combine(Pdp.ProjectDirectory, path);
                                                                                                                                                    }
                                                                                                                                                    else if (sLine.StartsWith("C Y R "))
                                                                                                                                                    {
                                                                                                                                                        if (Pdp.PRSReports != null)
                                                                                                                                                            sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                                        string path = sLine.Remove(0, 6).Trim();
                                                                                                                                                        if (Path.IsPathRooted(path))
                                                                                                                                                            Pdp.PRSReports = path;
                                                                                                                                                        else
                                                                                                                                                            Pdp.PRSReports = Path.Combine(Pdp.ProjectDirectory, path);
                                                                                                                                                    }
                                                                                                                                                    else if (sLine.StartsWith("C Y T "))
                                                                                                                                                    {
                                                                                                                                                        if (Pdp.PRSTables != null)
                                                                                                                                                            sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                                        string path = sLine.Remove(0, 6).Trim();
                                                                                                                                                        if (Path.IsPathRooted(path))
                                                                                                                                                            Pdp.PRSTables = path;
                                                                                                                                                        else
                                                                                                                                                            Pdp.PRSTables = Path.Combine(Pdp.ProjectDirectory, path);
                                                                                                                                                    }
                                                                                                                                                    else
                                                                                                                                                        if (sLine.StartsWith("S P "))
                                                                                                                                                        {
                                                                                                                                                            // The letter at index 4 picks one of seven global
                                                                                                                                                            // layout values, and the number starts at index 6:
                                                                                                                                                            // "S P W 80" sets the question width to 80. An
                                                                                                                                                            // unknown letter, or text that is not a number, is
                                                                                                                                                            // logged.
                                                                                                                                                            if (sLine[4] == 'C')
                                                                                                                                                            {
                                                                                                                                                                // On a failed parse UseIntFromString returns 0, so a
                                                                                                                                                                // bad value replaces the current one with 0 as well
                                                                                                                                                                // as being logged.
                                                                                                                                                                Pdp.GlobalLayoutValues.ValueQuestCols = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                                                                                                if (bFailed)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                            }
                                                                                                                                                            else if (sLine[4] == 'G')
                                                                                                                                                            {
                                                                                                                                                                Pdp.GlobalLayoutValues.ValueQuestGridWidth = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                                                                                                if (bFailed)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                            }
                                                                                                                                                            else if (sLine[4] == 'L')
                                                                                                                                                            {
                                                                                                                                                                Pdp.GlobalLayoutValues.ValueQuestLength = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                                                                                                if (bFailed)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                            }
                                                                                                                                                            else if (sLine[4] == 'N')
                                                                                                                                                            {
                                                                                                                                                                Pdp.GlobalLayoutValues.ValueQuestBefore = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                                                                                                if (bFailed)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                            }
                                                                                                                                                            else if (sLine[4] == 'R')
                                                                                                                                                            {
                                                                                                                                                                Pdp.GlobalLayoutValues.ValueTabsLength = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                                                                                                if (bFailed)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                            }
                                                                                                                                                            else if (sLine[4] == 'S')
                                                                                                                                                            {
                                                                                                                                                                Pdp.GlobalLayoutValues.ValueTabsWidth = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                                                                                                if (bFailed)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                            }
                                                                                                                                                            else if (sLine[4] == 'W')
                                                                                                                                                            {
                                                                                                                                                                Pdp.GlobalLayoutValues.ValueQuestWidth = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                                                                                                                                                if (bFailed)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                                sItem = AllTexts.ERR_Global_Setting;
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                            if (sLine.StartsWith("S X F "))
                                                                                                                                                            {
                                                                                                                                                                // A footer already set marks a duplicate.
                                                                                                                                                                if (Pdp.Footer != null)
                                                                                                                                                                    sItem = AllTexts.ERR_Global_Duplicate;
                                                                                                                                                                // The rest of the line after "S X F " is decoded by
                                                                                                                                                                // TextFromQDF.
                                                                                                                                                                Pdp.Footer = ParseGeneral.TextFromQDF(sLine.Remove(0, 6));
                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                                sItem = AllTexts.ERR_Line_Ignored;
            }
            // Defaults for settings missing from the section are applied only when loading from a
            // file, not for a paste.
            if (!Pdp.IsClipboard)
            {
                // Card data with no "C L" line gets a record length of 80, the same length
                // SaveToProjectFile leaves unwritten for card data.
                if (!bRecordLengthSet && Pdp.CardDataFormat)
                    Pdp.RecordLength = 80;
                // With no "C S" line, a project whose location treatment is not None and that does
                // not use card data gets a serial location and width of 0.
                if (!bSerialSet)
                    if (Pdp.DataLocationTreatment != DataLocationTreatments.None && !Pdp.CardDataFormat)
                    {
                        Pdp.LocationSerial = 0;
                        Pdp.WidthSerial = 0;
                    }
            }
            return OK;
        }
        /// <summary>
        /// Builds one entry from its buffer, whose first line is the opener. Each later line is
        /// matched on its tag and applied to the entry or, once a response line has been read, to
        /// the latest response. The entry is added to pdParse only when the begin tag recorded in
        /// etFinish matches etExpected; grids also add each finished part as they go. Messages use
        /// the entry's name, or say the line follows sLastEntryName until the name is known. The
        /// return value is always true.
        /// </summary>
        public static bool EntryParse(EntryLog elLog, EntryTypes etExpected, StringBuilder sbEntryAsQDF, int linesReadEntry, ref string sLastEntryName, ProjectDistinct pdParse)
        {
            // DataLocation and DataCode are the position that the next response without its own
            // "L" line receives when the entry uses individual locations. NextFreeDataCode moves
            // them on.
            int DataLocation, DataCode, iLines;
            // bSetResponse means a response line has been read, so later option lines belong to
            // Rsp. bAlreadyUsed means the end tag or the program line has been read. bStateAnswer
            // means the current response got its own "L" line. bStateExpected means an answer-type
            // "T" line has been read.
            Boolean bSetResponse, bAlreadyUsed, bPositionSet, bStateAnswer, bStateExpected;
            string sLine, strMessage, sExpectedEnd;
            Exception ExFailed;
            Entry Ent = null;
            QueVarEntry QueVarEnt = null;
            QuestionEntry QuestionEnt = null;
            GridQuestionEntry GridQuestionEnt = null;
            VariableEntry VariableEnt = null;
            FilterEntry FilterEnt = null;
            Response Rsp = null;
            // etFinish records which begin tag was actually found. It must equal etExpected at the
            // end for the entry to be added.
            EntryTypes etFinish = EntryTypes.Unknown;
            // True while the grid header is read, before the grid's first "Q [" line. Only then
            // are "T H" and "T V" accepted and ignored.
            bool bGridHeader = false;
            // Ent, QueVarEnt, QuestionEnt and the typed variable all refer to one new object, so a
            // setting made through any of them lands on the same entry. For a program entry only
            // Ent is set.
            if (etExpected == EntryTypes.Question)
            {
                QuestionEnt = new QuestionEntry();
                QueVarEnt = QuestionEnt;
                Ent = QuestionEnt;
            }
            else
                if (etExpected == EntryTypes.GridQuestion)
                {
                    bGridHeader = true;
                    GridQuestionEnt = new GridQuestionEntry();
                    QuestionEnt = GridQuestionEnt;
                    QueVarEnt = GridQuestionEnt;
                    Ent = GridQuestionEnt;
                }
                else
                    if (etExpected == EntryTypes.Variable)
                    {
                        VariableEnt = new VariableEntry();
                        QueVarEnt = VariableEnt;
                        Ent = VariableEnt;
                    }
                    else
                        if (etExpected == EntryTypes.Filter)
                        {
                            FilterEnt = new FilterEntry();
                            Ent = FilterEnt;
                        }
                        else
                            if (etExpected == EntryTypes.Program)
                                Ent = new ProgramEntry();
            // Ent.Name = null by definition
            iLines = linesReadEntry;
            DataLocation = 0;
            DataCode = 0;
            strMessage = null;
            ExFailed = null;
            sLine = null;
            sExpectedEnd = null;
            bSetResponse = false;
            bPositionSet = false;
            bAlreadyUsed = false;
            bStateAnswer = false;
            bStateExpected = false;
            // Reads back the buffer built by LoadFromProjectFile.
            StringReader strReadEntry = new StringReader(sbEntryAsQDF.ToString());
            while (true)
            {
                // As in EntryGlobalParse, the message for a line is logged at the top of the next
                // pass. Before a name line has been read, it is reported as following the previous
                // entry.
                if (strMessage != null)
                {
                    if (Ent.Name == null)
                    {
                        if (ExFailed != null)
                            elLog.AddFault(iLines, AllTexts.INF_Entry_After + sLastEntryName, sLine, strMessage, ExFailed);
                        else
                            elLog.AddFault(iLines, AllTexts.INF_Entry_After + sLastEntryName, sLine, strMessage);
                    }
                    else
                    {
                        if (ExFailed != null)
                            elLog.AddFault(iLines, Ent.Name, sLine, strMessage, ExFailed);
                        else
                            elLog.AddFault(iLines, Ent.Name, sLine, strMessage);
                    }
                }
                strMessage = null;
                ExFailed = null;
                sLine = strReadEntry.ReadLine();
                // End of the buffer. After the end tag, or after the single program line, this is
                // the normal finish. Otherwise the entry is logged as incomplete and the loop
                // ends, but it may still be added below: a buffer of "Q B", "Q [Q1] x" and "T C"
                // without "Q E" is reported as incomplete yet still added, because "Q B" set
                // etFinish.
                if (sLine == null)
                {
                    if (bAlreadyUsed)
                        break;
                    strMessage = AllTexts.ERR_Entry_Incomplete;
                    if (Ent.Name == null)
                    {
                        if (ExFailed != null)
                        {
                            elLog.AddFault(iLines, AllTexts.INF_Entry_After + sLastEntryName, sLine, strMessage, ExFailed);
                            break;
                        }
                        else
                        {
                            elLog.AddFault(iLines, AllTexts.INF_Entry_After + sLastEntryName, sLine, strMessage);
                            break;
                        }
                    }
                    else
                    {
                        if (ExFailed != null)
                        {
                            elLog.AddFault(iLines, Ent.Name, sLine, strMessage, ExFailed);
                            break;
                        }
                        else
                        {
                            elLog.AddFault(iLines, Ent.Name, sLine, strMessage);
                            break;
                        }
                    }
                }
                // Counted before the blank test, so blank lines still advance the line number.
                iLines++;
                if (sLine.Trim() == "")
                    continue;
                // After the end tag, any further non-blank line is logged as unwanted.
                if (bAlreadyUsed)      // extraneous entries after main close tag
                {
                    strMessage = AllTexts.ERR_Line_Unwanted;
                    continue;
                }
                // The end tag is recognised only after the matching begin tag has set
                // sExpectedEnd.
                if (sExpectedEnd != null && sLine.StartsWith(sExpectedEnd))
                {
                    bAlreadyUsed = true;
                    continue;
                }
                // Filter references. Before any response they are filters on a question, grid or
                // variable. After the first response they apply to that response instead, and only
                // for questions and grids.
                if (sLine.StartsWith("B "))
                {
                    if (Ent.EntryType == EntryTypes.Question || Ent.EntryType == EntryTypes.Variable || Ent.EntryType == EntryTypes.GridQuestion)
                        if (bSetResponse)
                        {
                            // A response's filter carries no type letters, so "B [F1]" after a
                            // response sets a StandalonePresent filter named F1. regexName takes
                            // the bracketed name, and a line it does not match throws from Result
                            // and is logged as a missing filter.
                            if (Ent.EntryType == EntryTypes.Question || Ent.EntryType == EntryTypes.GridQuestion)
                                try
                                {
                                    Match ma = RegexStoreParse.regexName.Match(sLine);
                                    ((QuestionResponse)Rsp).BaseFilter = new BaseFilter(FilterTypes.StandalonePresent, ma.Result("${name}").Trim());
                                    continue;
                                }
                                catch (Exception Ex)
                                {
                                    strMessage = AllTexts.ERR_Filter_Missing;
                                    ExFailed = Ex;
                                    continue;
                                }
                            else
                            {
                                strMessage = AllTexts.ERR_Line_Unwanted;
                                continue;
                            }
                        }
                        else
                        {
                            // The letters after "B " set the type: "Q T" or a bare "Q" gives
                            // QuestionTrue, "Q F" QuestionFalse, "R T" or a bare "R" ResponseTrue,
                            // "R F" ResponseFalse, and anything else QuestionTrue. So "B R F [F1]"
                            // adds a ResponseFalse filter F1, and the plain "B [F1]" that
                            // SaveEntryToQDF writes reads back as QuestionTrue.
                            FilterTypes ftExpected;
                            if (sLine.Remove(0, 2).StartsWith("Q T "))
                                ftExpected = FilterTypes.QuestionTrue;
                            else
                                if (sLine.Remove(0, 2).StartsWith("Q F "))
                                    ftExpected = FilterTypes.QuestionFalse;
                                else
                                    if (sLine.Remove(0, 2).StartsWith("R T "))
                                        ftExpected = FilterTypes.ResponseTrue;
                                    else
                                        if (sLine.Remove(0, 2).StartsWith("R F "))
                                            ftExpected = FilterTypes.ResponseFalse;
                                        else
                                            if (sLine.Remove(0, 2).StartsWith("Q "))
                                                ftExpected = FilterTypes.QuestionTrue;
                                            else
                                                if (sLine.Remove(0, 2).StartsWith("R "))
                                                    ftExpected = FilterTypes.ResponseTrue;
                                                else
                                                    ftExpected = FilterTypes.QuestionTrue;
                            // The block is created on first use, and each filter is added in file
                            // order.
                            if (QueVarEnt.FiltersApplied == null)
                                QueVarEnt.FiltersApplied = new FiltersAppliedBlock();
                            try
                            {
                                string strFilterName = RegexStoreParse.regexName.Match(sLine).Result("${name}").Trim();
                                BaseFilter bfNew = new BaseFilter(ftExpected, strFilterName);
                                QueVarEnt.FiltersApplied.AddBase(bfNew);
                                continue;
                            }
                            catch (Exception Ex)
                            {
                                strMessage = AllTexts.ERR_Filter_Missing;
                                ExFailed = Ex;
                                continue;
                            }
                        }
                    else
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                }
                // Base text for the filters, decoded by TextFromQDF. It is taken for questions and
                // variables and logged as unwanted on a grid or a filter.
                if (sLine.StartsWith("D "))
                {
                    if (Ent.EntryType == EntryTypes.Question || Ent.EntryType == EntryTypes.Variable)
                    {
                        if (QueVarEnt.FiltersApplied == null)
                            QueVarEnt.FiltersApplied = new FiltersAppliedBlock();
                        QueVarEnt.FiltersApplied.BaseText = ParseGeneral.TextFromQDF(sLine.Remove(0, 2));
                    }
                    else
                        strMessage = AllTexts.ERR_Line_Unwanted;
                    continue;
                }
                // Each "E" line adds one element text to the current grid part, dropping the tag
                // and the character after it. The rebuild in LoadFromProjectFile turns each
                // element into a question.
                if (sLine.StartsWith("E"))      // strings for table rows when doing grids
                {
                    if (etExpected != EntryTypes.GridQuestion)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    GridQuestionEnt.GridInElements.Add(sLine.Remove(0, 2));
                    continue;
                }
                // Begin tag of a filter, which sets "F E" as the end tag. A second begin tag is
                // logged as a duplicate.
                if (sLine.StartsWith("F B"))
                {
                    if (etExpected != EntryTypes.Filter)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (etFinish != EntryTypes.Unknown)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    etFinish = EntryTypes.Filter;
                    sExpectedEnd = "F E";
                    continue;
                }
                // Filter name and text from "F [name] text". A second name line is logged as a
                // duplicate.
                if (sLine.StartsWith("F ["))
                {
                    if (etExpected != EntryTypes.Filter)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (Ent.Name != null)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match ma = RegexStoreParse.regexNameText.Match(sLine);
                        // The name is trimmed; the text is trimmed and decoded by TextFromQDF.
                        Ent.Name = ma.Result("${name}").Trim();
                        Ent.Text = ParseGeneral.TextFromQDF(ma.Result("${text}").Trim());
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_Name; ExFailed = Ex; continue; }
                    continue;
                }
                // A grid's begin line also carries the grid's name and text, which the header
                // entry receives.
                if (sLine.StartsWith("G B"))
                {
                    if (etExpected != EntryTypes.GridQuestion)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (etFinish != EntryTypes.Unknown)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    // etFinish and the end tag are set before the name is parsed, so a grid whose
                    // name cannot be read still finishes normally.
                    etFinish = EntryTypes.GridQuestion;
                    sExpectedEnd = "G E";
                    try
                    {
                        Match ma = RegexStoreParse.regexNameText.Match(sLine);
                        Ent.Name = ma.Result("${name}").Trim();
                        Ent.Text = ma.Result("${text}").Trim();
                        continue;
                    }
                    catch (Exception Ex)
                    {
                        strMessage = AllTexts.ERR_Entry_Name;
                        ExFailed = Ex;
                        continue;
                    }
                }
                // These two grid tags are accepted with no effect inside a grid and logged as
                // unwanted elsewhere.
                if (sLine.StartsWith("G Q"))
                {
                    if (etExpected != EntryTypes.GridQuestion)
                        strMessage = AllTexts.ERR_Line_Unwanted;
                    continue;
                }
                if (sLine.StartsWith("G R"))
                {
                    if (etExpected != EntryTypes.GridQuestion)
                        strMessage = AllTexts.ERR_Line_Unwanted;
                    continue;
                }
                // Data location lines. A filter takes only a location. A variable, or a question
                // before its first response, takes location, width and repeats. After the first
                // response, a question or grid reads a position for that response.
                if (sLine.StartsWith("L "))
                {
                    if (etExpected != EntryTypes.GridQuestion && etExpected != EntryTypes.Question && etExpected != EntryTypes.Variable && etExpected != EntryTypes.Filter)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (etExpected == EntryTypes.Filter)
                    {
                        // StoreInData is set before parsing, so it stays on even when the location
                        // cannot be read. Substring(1) drops the leading 'L' before the pattern is
                        // applied, and a failed parse stores 0 and logs the line.
                        FilterEnt.StoreInData = true;
                        Match ma = RegexStoreParse.regexLocation.Match(sLine.Substring(1));           // messy match
                        Ent.DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                        if (!bFailed)
                            continue;
                        strMessage = AllTexts.ERR_Entry_Location;
                        continue;
                    }
                    if (etExpected == EntryTypes.Variable)
                    {
                        try
                        {
                            // The form is chosen by letters. An 'R' anywhere selects the location,
                            // width and repeats form that SaveEntryToQDF writes as "L" + location
                            // + "L" + width + "R" + repeats. Otherwise an 'L' after the first
                            // character selects location and width, and otherwise only a location
                            // is read, with width and repeats set to 0.
                            if (sLine.IndexOf('R') > 0)
                            {
                                Match ma = RegexStoreParse.regexLocationRepeats.Match(sLine);
                                VariableEnt.DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                                if (bFailed)
                                    strMessage = AllTexts.ERR_Entry_Location;
                                // The variable is stored in data only when its location is above
                                // 0.
                                if (VariableEnt.DataLocation > 0)
                                    VariableEnt.StoreInData = true;
                                VariableEnt.DataWidth = UseIntFromString(ma.Result("${width}"), out bFailed);
                                if (bFailed)
                                    strMessage = AllTexts.ERR_Entry_Width;
                                VariableEnt.DataRepeats = UseIntFromString(ma.Result("${repeats}"), out bFailed);
                                if (bFailed)
                                    strMessage = AllTexts.ERR_Entry_Repeats;
                            }
                            else
                                if (sLine.Substring(1).IndexOf('L') > 0)
                                {
                                    Match ma = RegexStoreParse.regexLocationWidth.Match(sLine.Substring(1));
                                    VariableEnt.DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                                    if (bFailed)
                                        strMessage = AllTexts.ERR_Entry_Location;
                                    if (VariableEnt.DataLocation > 0)
                                        VariableEnt.StoreInData = true;
                                    VariableEnt.DataWidth = UseIntFromString(ma.Result("${width}"), out bFailed);
                                    if (bFailed)
                                        strMessage = AllTexts.ERR_Entry_Width;
                                    VariableEnt.DataRepeats = 0;
                                }
                                else
                                {
                                    Match ma = RegexStoreParse.regexLocation.Match(sLine.Substring(1));
                                    VariableEnt.DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                                    if (bFailed)
                                        strMessage = AllTexts.ERR_Entry_Location;
                                    if (VariableEnt.DataLocation > 0)
                                        VariableEnt.StoreInData = true;
                                    VariableEnt.DataWidth = 0;
                                    VariableEnt.DataRepeats = 0;
                                }
                            // The running response position starts at the variable's location with
                            // the first code.
                            DataLocation = VariableEnt.DataLocation;
                            DataCode = 1;
                        }
                        catch (Exception Ex)
                        { strMessage = AllTexts.ERR_Entry_Location; ExFailed = Ex; continue; }
                        continue;
                    }
                    // After the first response, an "L" line fixes that response's position. The
                    // location is parsed from the line, and the code is looked up in
                    // DataCodeOrder, giving its 1-based position, or 0 when it is not found.
                    if (bSetResponse)
                    {
                        try
                        {
                            Match ma = RegexStoreParse.regexLocationResp.Match(sLine);
                            DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                            // In a grid, a location that cannot be read counts as offset 0, and
                            // the value is then added to the grid question's location, so grid
                            // positions are relative: offset 2 on a question at 40 gives 42.
                            if (bFailed)
                                if (etExpected == EntryTypes.GridQuestion)
                                    DataLocation = 0;
                                else
                                    strMessage = AllTexts.ERR_Response_Location;
                            DataCode = pdParse.Pdp.DataCodeOrder.IndexOf(ma.Result("${code}").Trim()) + 1;
                            if (etExpected == EntryTypes.GridQuestion)
                                DataLocation += QuestionEnt.DataLocation;
                            // With individual locations outside grids, the first such line sets
                            // the question's start. A later response below the start moves the
                            // start down. Each earlier response that needs a location is read with
                            // DataLocationGet against the old start and stored with
                            // DataLocationSet against the new one; for example, with a start of 20
                            // and a new response at 18, the start becomes 18.
                            if (QueVarEnt.IndividualLocations && etExpected != EntryTypes.GridQuestion)
                            {
                                if (!bPositionSet)
                                {
                                    bPositionSet = true;
                                    QuestionEnt.DataLocation = DataLocation;
                                }
                                if (DataLocation < QuestionEnt.DataLocation)
                                {
                                    if (QueVarEnt.ResponseList != null)
                                        foreach (QuestionResponse qrBack in QueVarEnt.ResponseList)
                                            if (qrBack.NeedsDataLocation)
                                            {
                                                int iStartAt = qrBack.DataLocationGet(QuestionEnt.DataLocation);
                                                qrBack.DataLocationSet(DataLocation, iStartAt);
                                            }
                                    QuestionEnt.DataLocation = DataLocation;
                                }
                            }
                            ((QuestionResponse)Rsp).DataLocationSet(QuestionEnt.DataLocation, DataLocation);
                            ((QuestionResponse)Rsp).SetDataCodeAsIntBase1(pdParse.Pdp.DataCodeOrder, DataCode);   // needed twice
                            // Tells the next "R " line and the final step after the loop not to
                            // overwrite this response's position.
                            bStateAnswer = true;
                        }
                        catch (Exception Ex)
                        { strMessage = AllTexts.ERR_Response_Location; ExFailed = Ex; continue; }
                        // Moves the running position on past this response, for the next response
                        // without its own "L" line.
                        pdParse.Pdp.NextFreeDataCode(QueVarEnt, ref DataLocation, ref DataCode);
                        continue;
                    }
                    // Entry-level location for a question or grid, in the same three forms as for
                    // variables; SaveEntryToQDF writes the "T" line just before it. A
                    // location-only line, or location and width with width 0, turns on individual
                    // locations when the question's HasResponseFromList is true. "L 30L0" is the
                    // form written for that case.
                    try
                    {
                        if (sLine.IndexOf('R') > 0)
                        {
                            Match ma = RegexStoreParse.regexLocationRepeats.Match(sLine);
                            QuestionEnt.DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                            if (bFailed)
                                strMessage = AllTexts.ERR_Entry_Location;
                            QueVarEnt.DataWidth = UseIntFromString(ma.Result("${width}"), out bFailed);
                            if (bFailed)
                                strMessage = AllTexts.ERR_Entry_Width;
                            QueVarEnt.DataRepeats = UseIntFromString(ma.Result("${repeats}"), out bFailed);
                            if (bFailed)
                                strMessage = AllTexts.ERR_Entry_Repeats;
                        }
                        else
                            if (sLine.Substring(1).IndexOf('L') > 0)
                            {
                                Match ma = RegexStoreParse.regexLocationWidth.Match(sLine.Substring(1));
                                QuestionEnt.DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                                if (bFailed)
                                    strMessage = AllTexts.ERR_Entry_Location;
                                QueVarEnt.DataWidth = UseIntFromString(ma.Result("${width}"), out bFailed);
                                if (bFailed)
                                    strMessage = AllTexts.ERR_Entry_Width;
                                QueVarEnt.DataRepeats = 0;
                                if (QuestionEnt.HasResponseFromList && QueVarEnt.DataWidth == 0)
                                    QueVarEnt.IndividualLocations = true;
                            }
                            else
                            {
                                Match ma = RegexStoreParse.regexLocation.Match(sLine.Substring(1));
                                QuestionEnt.DataLocation = UseIntFromString(ma.Result("${location}"), out bool bFailed);
                                if (bFailed)
                                    strMessage = AllTexts.ERR_Entry_Location;
                                QueVarEnt.DataWidth = 0;
                                QueVarEnt.DataRepeats = 0;
                                if (QuestionEnt.HasResponseFromList)
                                    QueVarEnt.IndividualLocations = true;
                            }
                        // Responses start from the question's location with the first code.
                        DataLocation = QuestionEnt.DataLocation;
                        DataCode = 1;
                        continue;
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_Location; ExFailed = Ex; continue; }
                }
                // Response options, valid only after a response line. The letter at index 2 picks
                // the option, most options being flags set to true, and an unknown letter is
                // logged.
                if (sLine.StartsWith("O "))
                {
                    if (bSetResponse)
                        switch (sLine[2])
                        {
                            case 'B':
                                Rsp.BaseForFollowing = true;
                                break;
                            case 'C':
                                Rsp.Sum = true;
                                break;
                            case 'E':
                                Rsp.RankEnd = true;
                                break;
                            case 'L':
                                try
                                {
                                    // Rank level must be 1 to 8. A number outside that range is
                                    // stored as 0, and text that is not a number is logged.
                                    Rsp.RankLevel = Convert.ToInt32(sLine.Remove(0, 3).Trim(), System.Globalization.NumberFormatInfo.InvariantInfo);
                                    if (Rsp.RankLevel < 1 || Rsp.RankLevel > 8)
                                        Rsp.RankLevel = 0;
                                    break;
                                }
                                catch (Exception Ex)
                                { strMessage = AllTexts.ERR_Response_Level; ExFailed = Ex; continue; }
                            case 'P':
                                Rsp.PageThrow = true;
                                break;
                            case 'Q':
                                Rsp.Ignore = true;
                                break;
                            case 'R':
                                Rsp.RankBegin = true;
                                break;
                            case 'S':
                                Rsp.Suppress = true;
                                break;
                            case 'V':
                                // The score starts as NaN, meaning no score, and "O V U" keeps it
                                // that way. Otherwise the text after "O V" is parsed with
                                // invariant rules, so "O V 2.5" gives 2.5 whatever the system
                                // culture. SaveEntryToQDF writes "O V" only for a score that is
                                // not NaN.
                                Rsp.Score = double.NaN;
                                if (sLine[4] != 'U')
                                    try
                                    {
                                        Rsp.Score = Convert.ToDouble(sLine.Remove(0, 3).Trim(), System.Globalization.NumberFormatInfo.InvariantInfo);
                                        break;
                                    }
                                    catch (Exception Ex)
                                    { strMessage = AllTexts.ERR_Response_Score; ExFailed = Ex; continue; }
                                break;
                            case 'X':
                                Rsp.NoFigures = true;
                                break;
                            case 'Z':
                                Rsp.ZeroSuppress = true;
                                break;
                            default:
                                strMessage = AllTexts.ERR_Line_Unwanted;
                                continue;
                        }
                    else
                    { strMessage = AllTexts.ERR_Line_Unwanted; continue; }
                    continue;
                }
                // Program lines, valid only in a program entry. The line both starts and completes
                // the entry, so bAlreadyUsed is set at once.
                if (sLine.StartsWith("P R "))
                {
                    if (Ent.EntryType != EntryTypes.Program)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    bAlreadyUsed = true;
                    switch (sLine[4])
                    {
                        // Begin: the name and an optional random name come from regexNameRand, and
                        // a blank random name is not stored.
                        case 'B':						// program block begin
                            ((ProgramEntry)Ent).ProgramEntryType = ProgramEntryTypes.Begin;
                            try
                            {
                                Match ma = RegexStoreParse.regexNameRand.Match(sLine);
                                Ent.Name = ma.Result("${name}").Trim();
                                string strRand = ma.Result("${rand}");
                                if (!string.IsNullOrWhiteSpace(strRand))
                                    ((ProgramEntry)Ent).RandomName = strRand.Trim();
                            }
                            catch (Exception Ex)
                            { strMessage = AllTexts.ERR_Entry_Name; ExFailed = Ex; continue; }
                            break;
                        // End: the name is read from the text after the first six characters.
                        case 'E':
                            ((ProgramEntry)Ent).ProgramEntryType = ProgramEntryTypes.End;
                            try
                            {
                                Match ma = RegexStoreParse.regexName.Match(sLine.Remove(0, 6));
                                Ent.Name = ma.Result("${name}").Trim();
                            }
                            catch (Exception Ex)
                            { strMessage = AllTexts.ERR_Entry_Name; ExFailed = Ex; continue; }
                            break;
                        default:
                            strMessage = AllTexts.ERR_Line_Ignored;
                            continue;
                    }
                    // The name is then read again from the whole line with regexName, and it
                    // replaces the one set above.
                    try
                    {
                        Match ma = RegexStoreParse.regexName.Match(sLine);
                        Ent.Name = ma.Result("${name}").Trim();
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_Name; ExFailed = Ex; continue; }
                    // break leaves the read loop at once, so nothing after the program line is
                    // read. The entry is then added, because etFinish equals Program.
                    etFinish = EntryTypes.Program;
                    break;
                }
                // Begin tag of a question, which sets "Q E" as the end tag. A second begin tag is
                // a duplicate.
                if (sLine.StartsWith("Q B"))
                    if (etExpected != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    else
                    {
                        if (etFinish != EntryTypes.Unknown)
                        {
                            strMessage = AllTexts.ERR_Entry_Duplicate;
                            continue;
                        }
                        etFinish = EntryTypes.Question;
                        sExpectedEnd = "Q E";
                        continue;
                    }
                if (sLine.StartsWith("Q ["))
                {
                    // Inside a grid, every "Q [" line closes the part built so far: the first adds
                    // the header, and later ones add the previous sub-question, each to the
                    // project passed to this call. A new GridQuestionEntry then takes the name,
                    // and bStateExpected is cleared so the new part may have its own "T" line.
                    if (etExpected == EntryTypes.GridQuestion)       // on second name encounter
                    {
                        if (bGridHeader)
                            bGridHeader = false;
                        pdParse.Pdp.AddEntry(Ent, true);
                        GridQuestionEnt = new GridQuestionEntry();
                        QuestionEnt = GridQuestionEnt;       // GQ inherits Q
                        QueVarEnt = GridQuestionEnt;
                        Ent = GridQuestionEnt;
                        bStateExpected = false;
                    }
                    else if (etExpected != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    // An ordinary question may have only one name line.
                    if (Ent.Name != null && etExpected != EntryTypes.GridQuestion)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        // regexNameText supplies the name and the text, and the text is decoded by
                        // TextFromQDF.
                        Match ma = RegexStoreParse.regexNameText.Match(sLine);
                        Ent.Name = ma.Result("${name}").Trim();
                        Ent.Text = ParseGeneral.TextFromQDF(ma.Result("${text}").Trim());
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_Name; ExFailed = Ex; continue; }
                    continue;
                }
                // Response lines, for questions, grids and variables. The first one makes the
                // response list and points the running position at the entry's location.
                if (sLine.StartsWith("R "))
                {
                    if (etExpected != EntryTypes.Question && etExpected != EntryTypes.Variable && etExpected != EntryTypes.GridQuestion)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (bSetResponse == false)
                    {
                        QueVarEnt.ResponseListMake();
                        DataLocation = QueVarEnt.DataLocation;         // set on each part
                        DataCode = 1;
                    }
                    else
                    {
                        // For each later response: if the previous question response had no "L"
                        // line of its own and the entry uses individual locations, that response
                        // now receives the running position and code, and the position moves on.
                        bPositionSet = true;
                        if (Ent.EntryType == EntryTypes.Question || Ent.EntryType == EntryTypes.GridQuestion)
                        {
                            if (QueVarEnt.IndividualLocations && bStateAnswer == false)
                                try
                                {
                                    // Only a response that needs a data location receives one;
                                    // otherwise the running position stays where it is.
                                    if (Rsp.NeedsDataLocation)
                                    {
                                        ((QuestionResponse)Rsp).DataLocationSet(QueVarEnt.DataLocation, DataLocation);
                                        ((QuestionResponse)Rsp).SetDataCodeAsIntBase1(pdParse.Pdp.DataCodeOrder, DataCode);   // needed a second time
                                        pdParse.Pdp.NextFreeDataCode(QueVarEnt, ref DataLocation, ref DataCode);
                                    }
                                }
                                catch (Exception Ex)
                                { strMessage = AllTexts.ERR_Response_Location; ExFailed = Ex; }
                        }
                    }
                    // The response text is decoded by TextFromQDF with its second argument true.
                    // Text starting with "<?>" is the placeholder SaveEntryToQDF writes for a
                    // response without text, so it becomes null, and such a question response is
                    // also zero-suppressed.
                    string strRspText = ParseGeneral.TextFromQDF(sLine.Remove(0, 2), true);
                    if (strRspText.StartsWith("<?>"))
                        strRspText = null;
                    if (Ent.EntryType == EntryTypes.Question || Ent.EntryType == EntryTypes.GridQuestion)
                    {
                        QuestionResponse qrNew = new QuestionResponse();
                        qrNew.Text = strRspText;
                        // Numbers continue from the highest so far, so after responses 1 to 4 the
                        // next one gets 5.
                        qrNew.ResponseNumber = QueVarEnt.ResponseList.HighestResponseNumber + 1;
                        Rsp = qrNew;
                        if (strRspText == null)
                            Rsp.ZeroSuppress = true;
                        // The response goes onto the current entry's list, which in a grid is the
                        // current part.
                        QueVarEnt.ResponseList.Add(Rsp);
                    }
                    if (Ent.EntryType == EntryTypes.Variable)
                    {
                        VariableResponse vrNew = new VariableResponse();
                        vrNew.Text = strRspText;
                        vrNew.ResponseNumber = QueVarEnt.ResponseList.HighestResponseNumber + 1;
                        Rsp = vrNew;
                        // Variable responses are numbered the same way but are not
                        // zero-suppressed.
                        QueVarEnt.ResponseList.Add(Rsp);
                    }
                    // From here on, option lines apply to Rsp, and bStateAnswer is cleared for the
                    // new response.
                    bSetResponse = true;        // set only once
                    bStateAnswer = false;       // in next response
                    continue;
                }
                // Decimal places are stored even when invalid. A negative value, or text that is
                // not a number (stored as 0), is logged.
                if (sLine.StartsWith("S D "))
                {
                    int iGiven = UseIntFromString(sLine.Remove(0, 3), out bool bFailed);
                    QueVarEnt.DecimalPlaces = iGiven;
                    if (!bFailed)
                        if (iGiven >= 0)
                            continue;
                    strMessage = AllTexts.ERR_Decimal_Places;
                    continue;
                }
                // Entry options for questions and variables, picked by the letter at index 4. On
                // other entry types the line is skipped without a message.
                if (sLine.StartsWith("S E "))       // optional setting
                {
                    if (Ent.IsQuestionOrVariable)
                        switch (sLine[4])
                        {
                            // A, P and Y set the preselect source, for questions only. A and P
                            // take a bracketed name and differ in the auto flag, while Y takes the
                            // raw rest of the line as a constant. On other types they are logged
                            // as unwanted.
                            case 'A':
                                if (etExpected == EntryTypes.Question)
                                    try
                                    {
                                        Match ma = RegexStoreParse.regexName.Match(sLine);
                                        ((QuestionEntry)Ent).EntryPreSelect = new EntryPreSelectBlock(ma.Result("${name}").Trim(), true, false);
                                        break;
                                    }
                                    catch (Exception Ex)
                                    { strMessage = AllTexts.ERR_Preselect_Missing; ExFailed = Ex; continue; }
                                strMessage = AllTexts.ERR_Line_Unwanted;
                                break;
                            case 'B':
                                QueVarEnt.BlankAllowed = true;
                                break;
                            case 'C':
                                // Answer lock applies to questions only; elsewhere the line is
                                // logged as ignored.
                                if (Ent.EntryType == EntryTypes.Question)
                                    ((QuestionEntry)Ent).AnswerLock = true;
                                else
                                    strMessage = AllTexts.ERR_Line_Ignored;
                                break;
                            case 'D':
                                QueVarEnt.SuspendInput = true;
                                break;
                            case 'E':
                                // E and F choose where the data is placed: E gives LastBlank and F
                                // gives FirstWhenMissing.
                                Ent.DataLocationPlacement = DataLocationPlacements.LastBlank;
                                break;
                            case 'F':
                                Ent.DataLocationPlacement = DataLocationPlacements.FirstWhenMissing;
                                break;
                            case 'I':
                                QueVarEnt.IgnoreCase = true;
                                break;
                            case 'L':
                                QueVarEnt.CaseLower = true;
                                break;
                            case 'M':
                                if (Ent.EntryType == EntryTypes.Question)
                                    QueVarEnt.MoveOnFull = true;
                                else
                                { strMessage = AllTexts.ERR_Line_Unwanted; continue; }
                                break;
                            case 'O':
                                QueVarEnt.ZeroStart = true;
                                break;
                            case 'P':
                                if (etExpected == EntryTypes.Question)
                                    try
                                    {
                                        Match ma = RegexStoreParse.regexName.Match(sLine);
                                        ((QuestionEntry)Ent).EntryPreSelect = new EntryPreSelectBlock(ma.Result("${name}").Trim(), false, false);
                                        break;
                                    }
                                    catch (Exception Ex)
                                    { strMessage = AllTexts.ERR_Preselect_Missing; ExFailed = Ex; continue; }
                                strMessage = AllTexts.ERR_Line_Unwanted;
                                break;
                            case 'Q':
                                QueVarEnt.UseForQuota = true;
                                break;
                            // Random order is switched on. An optional bracketed name after "S E R
                            // " is stored as the random name.
                            case 'R':
                                QueVarEnt.RandomizeResponses = true;
                                if (sLine.IndexOf('[') >= 0)
                                    try
                                    {
                                        Match ma = RegexStoreParse.regexName.Match(sLine.Remove(0, 6));
                                        QuestionEnt.StrRandomName = ma.Result("${name}").Trim();
                                        break;
                                    }
                                    catch (Exception Ex)
                                    { strMessage = AllTexts.ERR_RandomEntry_Value; ExFailed = Ex; continue; }
                                break;
                            case 'S':
                                QueVarEnt.UseForSample = true;
                                break;
                            // Maximum seconds, for questions and grids. A negative value, or text
                            // that is not a number, is logged and not stored.
                            case 'T':
                                if (QuestionEnt == null)
                                    strMessage = AllTexts.ERR_Line_Unwanted;
                                else
                                {
                                    int iTime = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                                    if (bFailed || iTime < 0)
                                        strMessage = AllTexts.ERR_Decimal_Places;
                                    else
                                        QuestionEnt.RecordMaxSecs = iTime;
                                }
                                break;
                            case 'U':
                                QueVarEnt.CaseUpper = true;
                                break;
                            // Valid range and keys. The text is split on '<', '>' and spaces, so
                            // "S E V 1<>10 98 99" gives "1", "", "10", "98" and "99". Part 0 is
                            // the low bound and part 2 the high bound, and a value starting with
                            // 'U' means no bound. Every non-blank part from index 3 becomes a
                            // response whose InputKey is that text.
                            case 'V':
                                if (QuestionEnt == null)
                                    strMessage = AllTexts.ERR_Line_Unwanted;
                                else
                                {
                                    string[] strInputs = sLine.Remove(0, 6).Trim().Split('<', '>', ' ');
                                    if (strInputs.GetLength(0) > 0)
                                        if (strInputs[0] != null)
                                            if (strInputs[0].Trim().Length > 0 && strInputs[0][0] != 'U')
                                                QuestionEnt.ValidRangeLow = strInputs[0];
                                            else
                                                QuestionEnt.ValidRangeLow = null;
                                    if (strInputs.GetLength(0) > 2)
                                        if (strInputs[2] != null)
                                            if (strInputs[2].Trim().Length > 0 && strInputs[2][0] != 'U')
                                                QuestionEnt.ValidRangeHigh = strInputs[2];
                                            else
                                                QuestionEnt.ValidRangeHigh = null;
                                    // Earlier responses are discarded first, so the keys on this
                                    // line make up the whole response list.
                                    QuestionEnt.ResponseList = null;
                                    for (int o = 3; o < strInputs.GetLength(0); o++)
                                        if (strInputs[o].Trim().Length > 0)
                                        {
                                            QueVarEnt.ResponseListMake();
                                            QuestionResponse vrNew = new QuestionResponse();
                                            vrNew.Text = AllTexts.INF_Response_Valid;
                                            vrNew.InputKey = strInputs[o];
                                            vrNew.ResponseNumber = QueVarEnt.ResponseList.HighestResponseNumber + 1;
                                            QuestionResponse qrNew = vrNew;
                                            QueVarEnt.ResponseList.Add(qrNew);
                                        }
                                }
                                break;
                            // Process record text, stored trimmed.
                            case 'X':
                                ((QuestionEntry)QueVarEnt).strProcessRecord = sLine.Remove(0, 6).Trim();
                                break;
                            case 'Y':
                                if (etExpected == EntryTypes.Question)
                                    try
                                    {
                                        ((QuestionEntry)Ent).EntryPreSelect = new EntryPreSelectBlock(sLine.Remove(0, 6).TrimEnd(), false, true);
                                        break;
                                    }
                                    catch (Exception Ex)
                                    { strMessage = AllTexts.ERR_Constant_Missing; ExFailed = Ex; continue; }
                                strMessage = AllTexts.ERR_Line_Unwanted;
                                break;
                            case 'Z':
                                QueVarEnt.UndefinedAsZero = true;
                                break;
                            default:
                                strMessage = AllTexts.ERR_Line_Ignored;
                                break;
                        }
                    continue;
                }
                // Picture path, stored relative to the project through GeneralProject.
                if (sLine.StartsWith("S F B"))
                {
                    QuestionEnt.strPictureFullPath = GeneralProject.SetRelativeToProject(pdParse.Pdp, sLine.Remove(0, 6).Trim());
                    continue;
                }
                // Response layout flags, valid only after a response line: B sets LayoutBlank, D
                // sets LayoutDash and U sets LayoutUnderline.
                if (sLine.StartsWith("S L "))
                {
                    if (bSetResponse)
                        switch (sLine[4])
                        {
                            case 'B':
                                Rsp.LayoutBlank = true;
                                break;
                            case 'D':
                                Rsp.LayoutDash = true;
                                break;
                            case 'U':
                                Rsp.LayoutUnderline = true;
                                break;
                            default:
                                strMessage = AllTexts.ERR_Line_Unwanted;
                                continue;
                        }
                    else
                    { strMessage = AllTexts.ERR_Line_Unwanted; continue; }
                    continue;
                }
                // Entry groups in the form "(EG,name,colour,name,colour...)". A line without
                // "(EG," or without a closing ')' after it is skipped without a message.
                if (sLine.StartsWith("S N "))
                {
                    string strFind = sLine.Remove(0, 3).Trim();
                    int iStartGroup = strFind.IndexOf("(EG,");
                    int iEndGroup = -1;
                    if (iStartGroup >= 0)
                        iEndGroup = strFind.Substring(iStartGroup).IndexOf(")");
                    if (iStartGroup < 0)
                        continue;
                    if (iEndGroup < 0)
                        continue;
                    // A fresh collection replaces any groups set earlier on this entry.
                    Ent.EntryGroupCollection = new EntryGroupCollection();
                    try
                    {
                        // The text after "(EG," is split by regexCommaList. Items alternate
                        // between a group name and its colour, and an empty colour item leaves
                        // that group without a colour.
                        MatchCollection items = RegexStoreParse.regexCommaList.Matches(strFind.Substring(iStartGroup + 4, iEndGroup - 3));
                        bool bParsingName = true;
                        EntryGroup egCurrent = null;
                        foreach (Match mItem in items)
                        {
                            string strItem = mItem.Result("${item}");
                            if (bParsingName)
                            {
                                // The group object for each name comes from the project through
                                // GetEntryGroup.
                                egCurrent = pdParse.Pdp.GetEntryGroup(strItem, true);
                                Ent.EntryGroupCollection.Add(egCurrent);
                            }
                            else
                            {
                                if (strItem.Length > 0)
                                {
                                    int iComm = UseIntFromString(strItem, out bool bFailed);
                                    if (bFailed)
                                        strMessage = AllTexts.ERR_Entry_Group;
                                    // The colour is stored as a Win32 colour plus one, so 0 or an
                                    // empty item means no colour. "256" gives Win32 255, which
                                    // ColorTranslator reads as red, stored as "FFFF0000".
                                    // EntryGroupToQDF does the reverse.
                                    Color colour = ColorTranslator.FromWin32(iComm - 1);    // from quoted value minus 1
                                    string strARGB = colour.ToArgb().ToString("X8");
                                    egCurrent.GroupColourARGB = strARGB;
                                }
                            }
                            bParsingName = !bParsingName;
                        }

                    }
                    catch
                    { strMessage = AllTexts.ERR_Entry_Group; continue; }
                    continue;
                }
                // Entry layout values, for questions only, not grids or variables. The letter at
                // index 4 picks the value and the number starts at index 6; only C, G, L, N and W
                // exist here, while the global form also has R and S.
                if (sLine.StartsWith("S P "))
                {
                    if (Ent.EntryType == EntryTypes.Question)
                    {
                        QuestionEnt.CreateLayoutValuesBlock();
                        int iTest = UseIntFromString(sLine.Remove(0, 6), out bool bFailed);
                        if (bFailed)
                            strMessage = AllTexts.ERR_Entry_Page;
                        if (sLine[4] == 'C')
                            QuestionEnt.LayoutValues.ValueQuestCols = iTest;
                        else
                            if (sLine[4] == 'G')
                                QuestionEnt.LayoutValues.ValueQuestGridWidth = iTest;
                            else
                                if (sLine[4] == 'L')
                                    QuestionEnt.LayoutValues.ValueQuestLength = iTest;
                                else
                                    if (sLine[4] == 'N')
                                        QuestionEnt.LayoutValues.ValueQuestBefore = iTest;
                                    else
                                        if (sLine[4] == 'W')
                                            QuestionEnt.LayoutValues.ValueQuestWidth = iTest;
                                        else
                                            strMessage = AllTexts.ERR_Entry_Page;
                        QuestionEnt.IsEmptyLayoutValuesBlock();
                    }
                    continue;
                }
                // Forward flag for variables; the line is ignored on other entries.
                if (sLine.StartsWith("S V F"))
                {
                    if (Ent.EntryType == EntryTypes.Variable)
                        VariableEnt.AllowForward = true;
                    continue;
                }
                // Type lines. Their meaning depends on the entry type and on whether a response
                // has been read.
                if (sLine.StartsWith("T "))
                {
                    if (Ent.EntryType == EntryTypes.Filter)
                    {
                        // A filter accepts only "T H".
                        switch (sLine[2])
                        {
                            case 'H':
                                FilterEnt.FilterEntryType = FilterEntryTypes.HasHits;
                                break;
                            default:
                                strMessage = AllTexts.ERR_Line_Unwanted;
                                continue;
                        }
                    }
                    else
                    {
                        // On the grid header, "T H" and "T V" are accepted with no effect.
                        if (Ent.EntryType == EntryTypes.GridQuestion & bGridHeader)
                            switch (sLine[2])
                            {
                                case 'H':
                                    break;
                                case 'V':
                                    break;
                                default:
                                    strMessage = AllTexts.ERR_Line_Unwanted;
                                    continue;
                            }
                        else
                            if (Ent.EntryType == EntryTypes.Question || Ent.EntryType == EntryTypes.GridQuestion)
                            {
                                // After a response, a "T" line sets a response flag, and continue
                                // skips the answer-type code below. The same letters mean
                                // different things before and after the first response: "T S"
                                // before it makes the question IntegerStore, after it marks the
                                // response SingleOnly. SaveEntryToQDF writes the answer type
                                // before any response line.
                                if (bSetResponse)
                                    switch (sLine[2])
                                    {
                                        case 'F':
                                            Rsp.FixedPosition = true;
                                            continue;
                                        case 'I':
                                            Rsp.IgnoreFilter = true;
                                            continue;
                                        case 'D':
                                            Rsp.SuspendInput = true;
                                            continue;
                                        case 'K':
                                            Rsp.RefuseInput = true;
                                            continue;
                                        case 'P':
                                            Rsp.PrintOnly = true;
                                            continue;
                                        case 'R':
                                            Rsp.RejectEmbedded = true;
                                            continue;
                                        case 'S':
                                            Rsp.SingleOnly = true;
                                            continue;
                                        case 'U':
                                            Rsp.RejectSupplemental = true;
                                            continue;
                                        default:
                                            strMessage = AllTexts.ERR_Line_Unwanted;
                                            continue;
                                    }
                                // Before any response, the letter chooses the question's answer
                                // type.
                                switch (sLine[2])
                                {
                                    case 'C':
                                        Ent.AnswerType = AnswerType.Choices;
                                        break;
                                    case 'H':
                                        Ent.AnswerType = AnswerType.EnterHidden;
                                        break;
                                    case 'I':
                                        Ent.AnswerType = AnswerType.Integer;
                                        break;
                                    case 'M':
                                        Ent.AnswerType = AnswerType.Multiple;
                                        break;
                                    case 'S':
                                        Ent.AnswerType = AnswerType.IntegerStore;
                                        break;
                                    case 'T':
                                        Ent.AnswerType = AnswerType.Info;
                                        break;
                                    case 'V':
                                        Ent.AnswerType = AnswerType.Enter;
                                        break;
                                    case 'W':
                                        Ent.AnswerType = AnswerType.Number;
                                        break;
                                    case 'Y':
                                        Ent.AnswerType = AnswerType.Text;
                                        break;
                                    default:
                                        strMessage = AllTexts.ERR_Line_Unwanted;
                                        continue;
                                }
                                // A second answer-type line is logged as a duplicate, but its type
                                // has already replaced the first.
                                if (bStateExpected)
                                    strMessage = AllTexts.ERR_Entry_Duplicate;
                                else
                                    bStateExpected = true;
                            }
                            else
                                if (Ent.EntryType == EntryTypes.Variable)
                                {
                                    // Variables accept only these five answer types.
                                    switch (sLine[2])
                                    {
                                        case 'C':
                                            Ent.AnswerType = AnswerType.Choices;
                                            break;
                                        case 'I':
                                            Ent.AnswerType = AnswerType.Integer;
                                            break;
                                        case 'M':
                                            Ent.AnswerType = AnswerType.Multiple;
                                            break;
                                        case 'S':
                                            Ent.AnswerType = AnswerType.IntegerStore;
                                            break;
                                        case 'W':
                                            Ent.AnswerType = AnswerType.Number;
                                            break;
                                        default:
                                            strMessage = AllTexts.ERR_Line_Unwanted;
                                            continue;
                                    }
                                    if (bStateExpected)
                                        strMessage = AllTexts.ERR_Entry_Duplicate;
                                    else
                                        bStateExpected = true;
                                }
                                else
                                    strMessage = AllTexts.ERR_Line_Unwanted;
                    }
                    continue;
                }
                // Begin tag of a variable, which sets "V E" as the end tag.
                if (sLine.StartsWith("V B"))
                {
                    if (etExpected != EntryTypes.Variable)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (etFinish != EntryTypes.Unknown)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    etFinish = EntryTypes.Variable;
                    sExpectedEnd = "V E";
                    continue;
                }
                // Variable name and text. A second name line is a duplicate.
                if (sLine.StartsWith("V ["))
                {
                    if (etExpected != EntryTypes.Variable)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (Ent.Name != null)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match ma = RegexStoreParse.regexNameText.Match(sLine);
                        Ent.Name = ma.Result("${name}").Trim();
                        Ent.Text = ParseGeneral.TextFromQDF(ma.Result("${text}").Trim());
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_Name; ExFailed = Ex; continue; }
                    continue;
                }
                // Additional texts, for questions only: "X A" after the answer, "X B" before the
                // answer and "X P" before the text. After a response they attach to that response,
                // otherwise to the question, and each list is created on first use.
                if (sLine.StartsWith("X A "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (bSetResponse)
                    {
                        QuestionResponse qr = (QuestionResponse)Rsp;
                        if (qr.AdditionalTextList == null)
                            qr.AdditionalTextList = new AdditionalTextCollection();
                        AdditionalText atNew = new AdditionalText(AdditionalTexts.AfterAnswer, ParseGeneral.TextFromQDF(sLine.Remove(0, 4)));
                        qr.AdditionalTextList.Add(atNew);
                        continue;
                    }
                    if (((QuestionEntry)Ent).AdditionalTextList == null)
                        ((QuestionEntry)Ent).AdditionalTextList = new AdditionalTextCollection();
                    AdditionalText a = new AdditionalText(AdditionalTexts.AfterAnswer, ParseGeneral.TextFromQDF(sLine.Remove(0, 4)));
                    ((QuestionEntry)Ent).AdditionalTextList.Add(a);
                    continue;
                }
                // Text shown before the answer, attached the same way as "X A".
                if (sLine.StartsWith("X B "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (bSetResponse)
                    {
                        QuestionResponse qr = (QuestionResponse)Rsp;
                        if (qr.AdditionalTextList == null)
                            qr.AdditionalTextList = new AdditionalTextCollection();
                        AdditionalText atNew = new AdditionalText(AdditionalTexts.BeforeAnswer, ParseGeneral.TextFromQDF(sLine.Remove(0, 4)));
                        qr.AdditionalTextList.Add(atNew);
                        continue;
                    }
                    if (((QuestionEntry)Ent).AdditionalTextList == null)
                        ((QuestionEntry)Ent).AdditionalTextList = new AdditionalTextCollection();
                    AdditionalText a = new AdditionalText(AdditionalTexts.BeforeAnswer, ParseGeneral.TextFromQDF(sLine.Remove(0, 4)));
                    ((QuestionEntry)Ent).AdditionalTextList.Add(a);
                    continue;
                }
                // Name of the entry to code to, one per question.
                if (sLine.StartsWith("X C "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (((QuestionEntry)Ent).strCodeToEntryName != null)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match ma = RegexStoreParse.regexName.Match(sLine);
                        ((QuestionEntry)Ent).strCodeToEntryName = ma.Result("${name}");
                        continue;
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_CodeTo; ExFailed = Ex; continue; }
                }
                // CSV header for the question, one per question.
                if (sLine.StartsWith("X H "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (Ent.CSVHeader != null)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Ent.CSVHeader = sLine.Remove(0, 4).Trim();
                        continue;
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_CSVHeader; ExFailed = Ex; continue; }
                }
                // Interviewer instruction: a colour number, then text. The number is a Win32
                // colour plus one, so 0 means no colour, and "X I 1 Ask all" gives Win32 0, black,
                // stored as "FF000000". A blank text is stored as null.
                if (sLine.StartsWith("X I "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (((QuestionEntry)Ent).Instruct != null)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match ma = RegexStoreParse.regexNumberText.Match(sLine);
                        int iColour = UseIntFromString(ma.Result("${number}"), out bool bFailed);
                        if (bFailed)
                            strMessage = AllTexts.ERR_Entry_Interviewer;
                        string strInstruction = ParseGeneral.TextFromQDF(ma.Result("${text}")).Trim();
                        if (string.IsNullOrWhiteSpace(strInstruction))
                            strInstruction = null;
                        if (iColour != 0)
                        {
                            Color colIns = ColorTranslator.FromWin32(iColour - 1);    // from quoted value minus 1
                            ((QuestionEntry)Ent).Instruct = new TextColourBlock(strInstruction, colIns.ToArgb().ToString("X8"));
                        }
                        else
                            ((QuestionEntry)Ent).Instruct = new TextColourBlock(strInstruction, null);
                        continue;
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_Interviewer; ExFailed = Ex; continue; }
                }
                // Text placed before the question or response text, attached the same way as "X
                // A".
                if (sLine.StartsWith("X P "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (bSetResponse)
                    {
                        QuestionResponse qr = (QuestionResponse)Rsp;
                        if (qr.AdditionalTextList == null)
                            qr.AdditionalTextList = new AdditionalTextCollection();
                        AdditionalText atNew = new AdditionalText(AdditionalTexts.BeforeText, ParseGeneral.TextFromQDF(sLine.Remove(0, 4)));
                        qr.AdditionalTextList.Add(atNew);
                        continue;
                    }
                    if (((QuestionEntry)Ent).AdditionalTextList == null)
                        ((QuestionEntry)Ent).AdditionalTextList = new AdditionalTextCollection();
                    AdditionalText a = new AdditionalText(AdditionalTexts.BeforeText, ParseGeneral.TextFromQDF(sLine.Remove(0, 4)));
                    ((QuestionEntry)Ent).AdditionalTextList.Add(a);
                    continue;
                }
                // Routing to a named entry, on the current response or, before any response, on
                // the question. A second routing on the same owner is a duplicate.
                if (sLine.StartsWith("X Q "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (bSetResponse)
                    {
                        QuestionResponse qr = (QuestionResponse)Rsp;
                        if (qr.RoutingAfter != null)
                        {
                            strMessage = AllTexts.ERR_Entry_Duplicate;
                            continue;
                        }
                        try
                        {
                            Match ma = RegexStoreParse.regexName.Match(sLine);
                            qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.EntryName, ma.Result("${name}"));
                            continue;
                        }
                        catch (Exception Ex)
                        { strMessage = AllTexts.ERR_Response_Routing; ExFailed = Ex; continue; }
                    }
                    if (((QuestionEntry)Ent).RoutingAfter != null)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    try
                    {
                        Match ma = RegexStoreParse.regexName.Match(sLine);
                        ((QuestionEntry)Ent).RoutingAfter = new RoutingAfterBlock(RoutingTypes.EntryName, ma.Result("${name}"));
                        continue;
                    }
                    catch (Exception Ex)
                    { strMessage = AllTexts.ERR_Entry_Routing; ExFailed = Ex; continue; }
                }
                // Routing by page text. On a response, the text is compared without regard to case
                // with the close and ineligible constants, and anything else becomes an EntryPage
                // routing. On the question, the raw text after the tag is stored as EntryPage
                // without TextFromQDF.
                if (sLine.StartsWith("X R "))
                {
                    if (Ent.EntryType != EntryTypes.Question)
                    {
                        strMessage = AllTexts.ERR_Line_Unwanted;
                        continue;
                    }
                    if (bSetResponse)
                    {
                        QuestionResponse qr = (QuestionResponse)Rsp;
                        if (qr.RoutingAfter != null)
                        {
                            strMessage = AllTexts.ERR_Entry_Duplicate;
                            continue;
                        }
                        string strRouting = ParseGeneral.TextFromQDF(sLine.Remove(0, 4));
                        if (String.Compare(strRouting, AllTexts.CON_Routing_Close, true) == 0)
                            qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.Close, null);
                        else
                            if (String.Compare(strRouting, AllTexts.CON_Routing_Ineligible, true) == 0)
                                qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.Ineligible, null);
                            else
                                qr.RoutingAfter = new RoutingAfterBlock(RoutingTypes.EntryPage, strRouting);
                        continue;
                    }
                    if (((QuestionEntry)Ent).RoutingAfter != null)
                    {
                        strMessage = AllTexts.ERR_Entry_Duplicate;
                        continue;
                    }
                    ((QuestionEntry)Ent).RoutingAfter = new RoutingAfterBlock(RoutingTypes.EntryPage, sLine.Remove(0, 4));
                    continue;
                }
                // Definition lines. After a response, a variable response receives its test
                // syntax; a response whose syntax is null or "f" may be set, and anything else is
                // a duplicate. On other entries such a line is then skipped. Before any response,
                // an Integer or Number variable takes arithmetic syntax and a filter takes its
                // test syntax.
                if (sLine.StartsWith("Y "))
                {
                    if (bSetResponse)           // allow for move earlier
                    {
                        if (Ent.EntryType == EntryTypes.Variable)
                        {
                            VariableResponse vrResponse = (VariableResponse)Rsp;
                            if (vrResponse.DefinitionTestSyntax != null && vrResponse.DefinitionTestSyntax != "f")
                            {
                                strMessage = AllTexts.ERR_Entry_Duplicate;
                                continue;
                            }
                            vrResponse.DefinitionTestSyntax = sLine.Remove(0, 2).Trim();
                        }
                        continue;
                    }
                    // A variable of another answer type falls through to the unwanted message. The
                    // "T" line must already have set the type, and SaveEntryToQDF writes it before
                    // this line.
                    if (Ent.EntryType == EntryTypes.Variable)
                    {
                        if (VariableEnt.AnswerType == AnswerType.Integer || VariableEnt.AnswerType == AnswerType.Number)
                        {
                            if (VariableEnt.DefinitionArithSyntax != null)
                            {
                                strMessage = AllTexts.ERR_Entry_Duplicate;
                                continue;
                            }
                            VariableEnt.DefinitionArithSyntax = sLine.Remove(0, 2).Trim();
                            continue;
                        }
                    }

                    if (Ent.EntryType == EntryTypes.Filter)
                    {
                        // A filter may have one non-empty definition; a second one is logged and
                        // dropped.
                        if (FilterEnt.DefinitionTestSyntax != null && FilterEnt.DefinitionTestSyntax != "")
                            strMessage = AllTexts.ERR_Entry_Duplicate;
                        else
                            FilterEnt.DefinitionTestSyntax = sLine.Remove(0, 2).Trim();
                        continue;
                    }
                    strMessage = AllTexts.ERR_Line_Unwanted;
                    continue;
                }
                // Any other tag is logged as ignored on the next pass.
                strMessage = AllTexts.ERR_Line_Ignored;
            }
            // The last response is not followed by another "R " line. It gets the running position
            // here when it had no "L" line of its own and the entry uses individual locations.
            if (bSetResponse)
                if (Ent.EntryType == EntryTypes.Question || Ent.EntryType == EntryTypes.GridQuestion)
                    if (QueVarEnt.IndividualLocations && bStateAnswer == false)
                        if (Rsp.NeedsDataLocation)
                        {
                            ((QuestionResponse)Rsp).DataLocationSet(QueVarEnt.DataLocation, DataLocation);
                            ((QuestionResponse)Rsp).SetDataCodeAsIntBase1(pdParse.Pdp.DataCodeOrder, DataCode);
                        }
            // Added only when the begin tag of the expected type was read, so a buffer without "Q
            // B" is parsed but dropped. For a grid, this adds the last sub-question.
            if (etFinish == etExpected)
            {
                sLastEntryName = Ent.Name;
                pdParse.Pdp.AddEntry(Ent, true);
            }
            return true;
        }
        /// <summary>
        /// Writes the project settings in a fixed order that EntryGlobalParse reads back, then
        /// every entry, then "Z ". Settings at their default values are mostly left out. When a
        /// reflect is made from an ordinary project, variables at positions up to LastQ are written
        /// as questions, after a serial question.
        /// </summary>
        public static void SaveToProjectFile(TextWriter twQDF, ProjectDetailsPortable Pdp, int LastQ)
        {
            try
            {
                // Always the first line. A null title is written as empty text by TextToQDF.
                twQDF.WriteLine("C Q [" + Pdp.ProjectName + "] " + TextToQDF(Pdp.ProjectTitle));
                if (Pdp.WidthCard > 0)
                    twQDF.WriteLine("C C " + Pdp.LocationCard.ToString() + "L" + Pdp.WidthCard.ToString());
                // For a reflect export only the data file's name is written, here and again as "C
                // F"; otherwise the path relative to the project is written.
                if (!string.IsNullOrWhiteSpace(Pdp.DataFullPath))
                {
                    if (Pdp.IsMakingReflect)
                        twQDF.WriteLine("C D " + Path.GetFileName(Pdp.DataFullPath));
                    else
                        twQDF.WriteLine("C D " + GeneralProject.GetDataRelativePath(Pdp));
                }

                // Values of 100, or below 1, are not written.
                if (Pdp.EntryNameMax > 0 && Pdp.EntryNameMax != 100)
                    twQDF.WriteLine("C E " + Pdp.EntryNameMax.ToString());
                // The reflect line repeats the data file name.
                if (Pdp.IsMakingReflect)
                    twQDF.WriteLine("C F " + Path.GetFileName(Pdp.DataFullPath));
                // The width written is the job name's length, while loading reads only the
                // location from this line.
                if (Pdp.JobName != null && Pdp.LocationJob > 0)
                    twQDF.WriteLine("C G " + Pdp.LocationJob.ToString() + "L" + Pdp.JobName.Length.ToString());
                // Six comma-separated values, matching the six slots EntryGlobalParse reads, for
                // example "C I S 1,2,0,4,5,6".
                if (Pdp.ReservedSerials != null && Pdp.ReservedSerials.Count >= 6)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("C I S ");
                    for (int place = 0; place < 6; place++)
                    {
                        sb.Append(Pdp.ReservedSerials[place].ToString());
                        if (place < 5)
                            sb.Append(",");
                    }
                    twQDF.WriteLine(sb.ToString());
                }
                // Written only when URL, user and password are all non-blank. "SSH%" follows the
                // tag for SFTP, matching the longer prefix the parser removes, and the folder is a
                // fourth '%' field when present.
                if (Pdp.UsesDownload && !string.IsNullOrWhiteSpace(Pdp.StrDownloadURL) && !string.IsNullOrWhiteSpace(Pdp.StrDownloadUser) && !string.IsNullOrWhiteSpace(Pdp.StrDownloadPassword))
                {
                    string sshMarker = "";
                    if (Pdp.UsesDownloadSFTP)
                        sshMarker = "SSH%";
                    if (!string.IsNullOrWhiteSpace(Pdp.StrDownloadFolder))
                        twQDF.WriteLine("C I D " + sshMarker + Pdp.StrDownloadURL + "%" + Pdp.StrDownloadUser + "%" + Pdp.StrDownloadPassword + "%" + Pdp.StrDownloadFolder);
                    else
                        twQDF.WriteLine("C I D " + sshMarker + Pdp.StrDownloadURL + "%" + Pdp.StrDownloadUser + "%" + Pdp.StrDownloadPassword);
                }
                // Same layout as the download line, under the tag "C I U".
                if (Pdp.UsesUpload && !string.IsNullOrWhiteSpace(Pdp.StrUploadURL) && !string.IsNullOrWhiteSpace(Pdp.StrUploadUser) && !string.IsNullOrWhiteSpace(Pdp.StrUploadPassword))
                {
                    string sshMarker = "";
                    if (Pdp.UsesUploadSFTP)
                        sshMarker = "SSH%";
                    if (!string.IsNullOrWhiteSpace(Pdp.StrUploadFolder))
                        twQDF.WriteLine("C I U " + sshMarker + Pdp.StrUploadURL + "%" + Pdp.StrUploadUser + "%" + Pdp.StrUploadPassword + "%" + Pdp.StrUploadFolder);
                    else
                        twQDF.WriteLine("C I U " + sshMarker + Pdp.StrUploadURL + "%" + Pdp.StrUploadUser + "%" + Pdp.StrUploadPassword);
                }
                // Written when either part exists; a missing name is written as empty brackets.
                if (Pdp.JobName != null || Pdp.AnalysisTitle != null)
                    twQDF.WriteLine("C J [" + Pdp.JobName + "] " + TextToQDF(Pdp.AnalysisTitle));
                if (Pdp.SerialCSVHeader != null)
                    twQDF.WriteLine("C H " + Pdp.SerialCSVHeader);
                // Only a value of 3 is written, so any other digit count is left out.
                if (Pdp.DigitsForCard == 3)
                    twQDF.WriteLine("C K " + Pdp.DigitsForCard.ToString());
                // A record length of 80 is not written for card data; every other positive
                // length is written.
                if (Pdp.RecordLength > 0)
                    if (!Pdp.CardDataFormat || Pdp.RecordLength != 80)
                        twQDF.WriteLine("C L " + Pdp.RecordLength.ToString());
                // The minimum is written only when above 0.
                if (Pdp.MinimumToShow > 0)
                    twQDF.WriteLine("C M " + Pdp.MinimumToShow.ToString());
                // The "C N" line is written only if some flag is set or the value is not 250. When
                // it is written, "(MCLC<n>)" is added unless the value is 250.
                if (Pdp.NamesUpper || Pdp.NoExportUnallocated || Pdp.NoExportEmpty || Pdp.NoScanBeforeSave ||
                    Pdp.IndividualForNew || Pdp.PasteAsMulti || Pdp.PreferTextTables || Pdp.TablesNoBOM || Pdp.ZeroFillResponses ||
                    Pdp.MultiFixedResponses || Pdp.ClassicInput || Pdp.AllowEmptyTexts || Pdp.IgnoreCarryForward || Pdp.IgnoreAmbiguous ||
                    Pdp.IgnoreReject || Pdp.OldStyleLabelsSTP || Pdp.MarkerSep || Pdp.MaxCharsIdentifiers == 0 ||
                    Pdp.UniText || Pdp.MaxCharsCL != 250)
                {
                    // Markers are added in a fixed order, each after a space, as in "C N (AEET)
                    // (MCLC120) (MS2)". EntryGlobalParse finds them wherever they appear.
                    string work = "C N";
                    if (Pdp.AllowEmptyTexts)
                        work += " (AEET)";
                    if (Pdp.IgnoreCarryForward)
                        work += " (ICFT)";
                    if (Pdp.IgnoreAmbiguous)
                        work += " (IATN)";
                    if (Pdp.IndividualForNew)
                        work += " (IFN)";
                    if (Pdp.IgnoreReject)
                        work += " (ISVR)";
                    if (Pdp.MultiFixedResponses)
                        work += " (MFR)";
                    if (Pdp.MaxCharsCL != 250)
                        work += " (MCLC" + Pdp.MaxCharsCL.ToString() + ")";
                    // Identifier length 0, 2, 3 or 4 is written as its own marker. Length 1 is
                    // written as (MS1) only when MarkerSep is set, and (MS1) reloads as length 1
                    // with MarkerSep.
                    if (Pdp.MaxCharsIdentifiers == 0)
                        work += " (MS0)";
                    else if (Pdp.MaxCharsIdentifiers == 2)
                        work += " (MS2)";
                    else if (Pdp.MaxCharsIdentifiers == 3)
                        work += " (MS3)";
                    else if (Pdp.MaxCharsIdentifiers == 4)
                        work += " (MS4)";
                    else if (Pdp.MarkerSep)
                        work += " (MS1)";
                    if (Pdp.NoExportEmpty)
                        work += " (NEE)";
                    if (Pdp.NoExportUnallocated)
                        work += " (NEU)";
                    if (Pdp.NoScanBeforeSave)
                        work += " (NSBS)";
                    if (Pdp.NamesUpper)
                        work += " (NU)";
                    if (Pdp.OldStyleLabelsSTP)
                        work += " (OSCL)";
                    if (Pdp.PasteAsMulti)
                        work += " (PAM)";
                    if (Pdp.PreferTextTables)
                        work += " (PTT)";
                    if (Pdp.TablesNoBOM)
                        work += " (TNB)";
                    if (Pdp.UniText)
                        work += " (UNI)";
                    if (Pdp.ZeroFillResponses)
                        work += " (ZFR)";
                    if (Pdp.ClassicInput)
                        work += " (NCI)";

                    twQDF.WriteLine(work);
                }
                // A reflect export writes neither the code order nor the card numbers.
                if (!Pdp.IsMakingReflect)
                {
                    if (Pdp.DataCodeOrder != null && Pdp.DataCodeOrder != "")
                        twQDF.WriteLine("C O " + Pdp.DataCodeOrder);
                    // Both card types are written with the same prefix. On load, a trailing " O"
                    // gives OmitSecond and any other text gives TurnInto.
                    if (Pdp.CardNumberCollection != null)
                        foreach (CardNumber cnIn in Pdp.CardNumberCollection)
                            switch (cnIn.CardType)
                            {
                                case CardTypes.TurnInto:
                                    twQDF.WriteLine("C R " + cnIn.ToString());
                                    break;
                                case CardTypes.OmitSecond:
                                    twQDF.WriteLine("C R " + cnIn.ToString());
                                    break;
                            }
                }
                // Written when there is a serial width or any location treatment, even if both
                // values are 0.
                if (Pdp.WidthSerial > 0 | Pdp.DataLocationTreatment != DataLocationTreatments.None)
                    twQDF.WriteLine("C S " + Pdp.LocationSerial.ToString() + "L" + Pdp.WidthSerial.ToString());
                // A range is written only when its start is above 0 and its end is not below the
                // start.
                if (Pdp.ResponseAppStart > 0 && Pdp.ResponseAppEnd >= Pdp.ResponseAppStart)
                    twQDF.WriteLine("C T A " + Pdp.ResponseAppStart.ToString() + " " + Pdp.ResponseAppEnd.ToString());
                if (Pdp.BackupEveryRecord)
                    twQDF.WriteLine("C T B");
                if (Pdp.ResponseDeadStart > 0 && Pdp.ResponseDeadEnd >= Pdp.ResponseDeadStart)
                    twQDF.WriteLine("C T D " + Pdp.ResponseDeadStart.ToString() + " " + Pdp.ResponseDeadEnd.ToString());
                // Call-end info and the socket type are written only for projects that need a
                // dialler.
                if (Pdp.NeedsDialler)
                {
                    if (Pdp.NeedsCallEndInfo)
                        twQDF.WriteLine("C T E");
                    if (Pdp.SocketToUse == SocketCATI.Incoming)
                        twQDF.WriteLine("C T S I");
                    else if (Pdp.SocketToUse == SocketCATI.Named)
                        twQDF.WriteLine("C T S N");
                }
                if (Pdp.PhoneNumbersHide)
                    twQDF.WriteLine("C T H");
                // Written when both keys are non-blank, with the identifier as the third field.
                if (!string.IsNullOrWhiteSpace(Pdp.StrProjectKey) && !string.IsNullOrWhiteSpace(Pdp.StrPasswordKey))
                    twQDF.WriteLine("C T K " + Pdp.StrProjectKey + "%" + Pdp.StrPasswordKey + "%" + Pdp.StrKeyIdentifier);
                // Written minus one, undoing the plus one added on load.
                if (Pdp.HoursWaitForMeAPP > 0)
                    twQDF.WriteLine("C T M " + (Pdp.HoursWaitForMeAPP - 1).ToString());
                // A value of 90 seconds, or of 0 or less, is not written.
                if (Pdp.NeedsDialler && Pdp.SecondsWaitForPDS > 0 && Pdp.SecondsWaitForPDS != 90)
                    twQDF.WriteLine("C T P " + Pdp.SecondsWaitForPDS.ToString());
                // Twenty spaces, with letters at the positions EntryGlobalParse reads from "C U";
                // positions 4, 10 and 14 stay blank. A project with no options set gets only 'A'
                // at position 6 and 'S' at position 11.
                StringBuilder strMarkers = new StringBuilder("                    ");
                // 'D' at position 0 makes the parser choose Multiple, while 'L' at position 1
                // alone gives Sort.
                if (Pdp.DataLocationTreatment == DataLocationTreatments.Multiple)
                {
                    strMarkers[0] = 'D';
                    strMarkers[1] = 'L';
                }
                else
                    if (Pdp.DataLocationTreatment == DataLocationTreatments.Sort)
                    strMarkers[1] = 'L';
                // 'M' at position 2 marks a reflect export; on load it is only checked against
                // ProjectIsReflect.
                if (Pdp.IsMakingReflect)
                    strMarkers[2] = 'M';
                if (Pdp.FarEast)
                    strMarkers[3] = 'D';
                if (Pdp.RejectUnallocated)
                    strMarkers[5] = 'U';
                // Positions 6 and 11 always get a letter, because the parser treats a space there
                // as the non-default choice.
                strMarkers[6] = 'A';
                if (Pdp.BinaryDataFormat)
                    strMarkers[6] = 'B';
                if (Pdp.QuestionNames)
                    strMarkers[7] = 'Q';
                if (Pdp.MeansAsQuestion)
                    strMarkers[8] = 'T';
                // Positions 9 and 13 are marked when the option is off, matching the parser, which
                // sets these options true before reading the markers.
                if (!Pdp.BlankAsZero)
                    strMarkers[9] = 'E';
                strMarkers[11] = 'S';
                if (Pdp.CardDataFormat)
                    strMarkers[11] = 'M';
                if (Pdp.LocationsInInput)
                    strMarkers[12] = 'R';
                if (!Pdp.StartAsZero)
                    strMarkers[13] = 'F';
                if (Pdp.UseAllDigits)
                    strMarkers[15] = 'W';
                if (Pdp.HasCSVData)
                    strMarkers[16] = 'D';
                // The tag, a space and the 20 characters; the parser pads again on load.
                twQDF.WriteLine("C U " + strMarkers);
                // The running program's short version is always written, whatever version was
                // loaded.
                twQDF.WriteLine("C V " + EntryConstants.ProgramVersionShort);
                // Table and quota paths are written relative to the project through
                // GeneralProject.
                if (Pdp.TablesFullPath != null)
                    twQDF.WriteLine("C W T " + GeneralProject.GetTableRelativePath(Pdp));
                if (Pdp.QuotaFullPath != null)
                    twQDF.WriteLine("C W Q " + GeneralProject.GetQuotaRelativePath(Pdp));
                if (Pdp.HideButtonAddSerial)
                    twQDF.WriteLine("C X B A");
                if (Pdp.HideButtonNotTried)
                    twQDF.WriteLine("C X B N");
                if (Pdp.HideButtonPDS)
                    twQDF.WriteLine("C X B P");
                if (Pdp.HideButtonSample)
                    twQDF.WriteLine("C X B S");
                // The execute line needs both the flag and a non-blank file name.
                if (Pdp.UsesExecute && !string.IsNullOrWhiteSpace(Pdp.StrExecuteFile))
                    twQDF.WriteLine("C X E A " + Pdp.StrExecuteFile);
                if (!string.IsNullOrWhiteSpace(Pdp.StrGlobalFormats))
                    twQDF.WriteLine("C X F D " + Pdp.StrGlobalFormats);
                // Pipe and dialler lines are written whenever their flag is set, even if a value
                // is null.
                if (Pdp.NeedsPipe)
                    twQDF.WriteLine("C X N " + Pdp.strPipeName);
                if (Pdp.NeedsDialler)
                {
                    twQDF.WriteLine("C X P " + Pdp.strDiallerPort);
                    twQDF.WriteLine("C X Q " + Pdp.strDiallerAddress);
                }
                if (!string.IsNullOrWhiteSpace(Pdp.strStudyName))
                    twQDF.WriteLine("C X S " + Pdp.strStudyName);
                if (Pdp.NeedsPipe)
                    twQDF.WriteLine("C X T " + Pdp.strPipeType);
                // Paths are written as stored, which after a load is the full path.
                if (Pdp.PRSQuestionnaires != null)
                    twQDF.WriteLine("C Y Q " + Pdp.PRSQuestionnaires);
                if (Pdp.PRSReports != null)
                    twQDF.WriteLine("C Y R " + Pdp.PRSReports);
                if (Pdp.PRSTables != null)
                    twQDF.WriteLine("C Y T " + Pdp.PRSTables);
                if (Pdp.Footer != null)
                    twQDF.WriteLine("S X F " + TextToQDF(Pdp.Footer));  // must be one line
                // All seven global layout values are written every time, zeros included.
                twQDF.WriteLine("S P W " + Pdp.GlobalLayoutValues.ValueQuestWidth.ToString());
                twQDF.WriteLine("S P L " + Pdp.GlobalLayoutValues.ValueQuestLength.ToString());
                twQDF.WriteLine("S P C " + Pdp.GlobalLayoutValues.ValueQuestCols.ToString());
                twQDF.WriteLine("S P S " + Pdp.GlobalLayoutValues.ValueTabsWidth.ToString());
                twQDF.WriteLine("S P R " + Pdp.GlobalLayoutValues.ValueTabsLength.ToString());
                twQDF.WriteLine("S P G " + Pdp.GlobalLayoutValues.ValueQuestGridWidth.ToString());
                twQDF.WriteLine("S P N " + Pdp.GlobalLayoutValues.ValueQuestBefore.ToString());

                // When a reflect is made from an ordinary project, a question built from the
                // serial variable is written before the entries, under the old serial name,
                // provided its width is above 0.
                if (!Pdp.ProjectIsReflect && Pdp.IsMakingReflect)
                {
                    VariableEntry veSerial = Pdp.MakeSerialEntry();
                    if (veSerial.DataWidth > 0)
                    {
                        Entry eSerial = Pdp.MakeQuestionFromVariable(veSerial);
                        eSerial.Name = AllTexts.CON_Serial_OldName;
                        SaveEntryToQDF(Pdp, twQDF, eSerial);
                    }
                }
                // Entries are written in project order.
                for (int position = 0; position < Pdp.Entries.Count; position++)
                {
                    Entry eSave = Pdp.Entries[position];
                    // In a reflect export, variables at index LastQ or lower are written as
                    // questions built by MakeQuestionFromVariable.
                    if (!Pdp.ProjectIsReflect && Pdp.IsMakingReflect && position <= LastQ)
                        if (eSave is VariableEntry)
                        {
                            VariableEntry veOriginal = (VariableEntry)eSave;
                            eSave = Pdp.MakeQuestionFromVariable(veOriginal);
                        }
                    SaveEntryToQDF(Pdp, twQDF, eSave);
                }
                // The end line; LoadFromProjectFile stops reading at it.
                twQDF.WriteLine("Z ");
            }
            catch (Exception Ex)
            {
                // An exception stops the save and is shown to the user, and the lines already
                // written stay in twQDF.
                MessageBox.Show(Ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        /// <summary>
        /// Writes one entry as the tagged lines EntryParse reads. Line order matters: the begin tag
        /// comes first, entry-level lines come where the parser applies them to the entry, the
        /// answer type comes before the location, and each response line is followed by its own
        /// options so the parser attaches them to that response. Entry types other than those
        /// listed throw an ArgumentException.
        /// </summary>
        public static void SaveEntryToQDF(ProjectDetailsPortable Pdp, TextWriter twQDF, Entry entry)
        {
            switch (entry.EntryType)
            {
                // Filter lines: begin tag, name and text, type, location, definition, groups and
                // end tag.
                case EntryTypes.Filter:
                    FilterEntry f = (FilterEntry)entry;
                    twQDF.WriteLine("F B");
                    twQDF.WriteLine("F [" + f.Name + "] " + TextToQDF(f.Text));
                    if (f.FilterEntryType == FilterEntryTypes.HasHits)
                        twQDF.WriteLine("T H");
                    // A filter's location is written on its own, the only form the parser takes
                    // for filters.
                    if (f.StoreInData)
                        twQDF.WriteLine("L " + f.DataLocation.ToString());
                    twQDF.WriteLine("Y " + f.DefinitionTestSyntax);
                    // Groups go on one "S N" line built by EntryGroupToQDF.
                    if (f.EntryGroupCollection != null && f.EntryGroupCollection.Count > 0)
                    {
                        string workOn = "S N";
                        workOn += EntryGroupToQDF(entry);
                        twQDF.WriteLine(workOn);
                    }
                    twQDF.WriteLine("F E");
                    break;
                // A program entry is one line, and a program type other than Begin or End writes
                // nothing.
                case EntryTypes.Program:
                    ProgramEntry pe;
                    pe = entry as ProgramEntry;
                    if (pe != null)
                    {
                        if (pe.ProgramEntryType == ProgramEntryTypes.Begin)
                        {
                            // Name "B1" with random name "R1" gives "P R B [B1] [R1] " followed by
                            // the begin text, with trailing spaces trimmed.
                            string workOn = "P R B [" + entry.Name + "] ";
                            if (!string.IsNullOrWhiteSpace(pe.RandomName))
                                workOn += "[" + pe.RandomName + "] ";
                            workOn += AllTexts.INF_Random_Begin;
                            twQDF.WriteLine(workOn.TrimEnd());
                            break;
                        }
                        if (((ProgramEntry)entry).ProgramEntryType == ProgramEntryTypes.End)
                        {
                            twQDF.WriteLine("P R E [" + entry.Name + "] " + AllTexts.INF_Random_End);
                            break;
                        }
                    }
                    break;
                case EntryTypes.Question:
                    QuestionEntry q;
                    q = (QuestionEntry)entry;
                    // The "X" lines come before the name line and before any response, so on load
                    // they attach to the question itself.
                    twQDF.WriteLine("Q B");
                    if (q.CSVHeader != null)
                        twQDF.WriteLine("X H " + q.CSVHeader);
                    if (q.Instruct != null)
                    {
                        // The colour is written as its Win32 value plus one, or 0 when there is
                        // none: ARGB "FFFF0000" gives Win32 255 and is written as 256.
                        int iWin = 0;
                        if (q.Instruct.ARGB != null)
                            iWin = ColorTranslator.ToWin32(Color.FromArgb(int.Parse(q.Instruct.ARGB, System.Globalization.NumberStyles.HexNumber))) + 1;
                        twQDF.WriteLine("X I " + iWin.ToString() + " " + TextToQDF(q.Instruct.Text));
                    }
                    if (q.strCodeToEntryName != null)
                        twQDF.WriteLine("X C [" + q.strCodeToEntryName + "]");
                    // Only EntryName and EntryPage routings are written for the question; Close
                    // and Ineligible are written only on responses.
                    if (q.RoutingAfter != null && q.RoutingAfter.RoutingType == RoutingTypes.EntryName)
                        twQDF.WriteLine("X Q [" + q.RoutingAfter.RoutingText + "]");
                    if (q.RoutingAfter != null && q.RoutingAfter.RoutingType == RoutingTypes.EntryPage)
                        twQDF.WriteLine("X R " + q.RoutingAfter.RoutingText);
                    // Question-level additional texts are written in list order, each type with
                    // its own tag.
                    if (q.AdditionalTextList != null)
                        foreach (AdditionalText aC in q.AdditionalTextList)
                            switch (aC.AddType)
                            {
                                case AdditionalTexts.BeforeText:
                                    twQDF.WriteLine("X P " + TextToQDF(aC.AddText));
                                    break;
                                case AdditionalTexts.BeforeAnswer:
                                    twQDF.WriteLine("X B " + TextToQDF(aC.AddText));
                                    break;
                                case AdditionalTexts.AfterAnswer:
                                    twQDF.WriteLine("X A " + TextToQDF(aC.AddText));
                                    break;
                            }
                    // The name line comes after the "X" lines and before groups, layout and
                    // options.
                    twQDF.WriteLine("Q [" + q.Name + "] " + TextToQDF(q.Text));
                    if (q.EntryGroupCollection != null && q.EntryGroupCollection.Count > 0)
                    {
                        string workOn = "S N";
                        workOn += EntryGroupToQDF(entry);
                        twQDF.WriteLine(workOn);
                    }
                    // Only non-zero layout values are written, and only C, G, L, N and W, the
                    // letters the entry-level parser accepts.
                    if (!q.IsEmptyLayoutValuesBlock())
                    {
                        if (q.LayoutValues.ValueQuestWidth != 0)
                            twQDF.WriteLine("S P W " + q.LayoutValues.ValueQuestWidth.ToString());
                        if (q.LayoutValues.ValueQuestLength != 0)
                            twQDF.WriteLine("S P L " + q.LayoutValues.ValueQuestLength.ToString());
                        if (q.LayoutValues.ValueQuestCols != 0)
                            twQDF.WriteLine("S P C " + q.LayoutValues.ValueQuestCols.ToString());
                        if (q.LayoutValues.ValueQuestGridWidth != 0)
                            twQDF.WriteLine("S P G " + q.LayoutValues.ValueQuestGridWidth.ToString());
                        if (q.LayoutValues.ValueQuestBefore != 0)
                            twQDF.WriteLine("S P N " + q.LayoutValues.ValueQuestBefore.ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(q.strProcessRecord))
                        twQDF.WriteLine("S E X " + q.strProcessRecord);
                    // Blank allowed is not written for info questions.
                    if (q.BlankAllowed && q.AnswerType != AnswerType.Info)
                        twQDF.WriteLine("S E B");
                    if (q.AnswerLock)
                        twQDF.WriteLine("S E C");
                    // Random order is written with the random name in brackets when one is set.
                    if (q.RandomizeResponses)
                        if (!string.IsNullOrWhiteSpace(q.StrRandomName))
                            twQDF.WriteLine("S E R [" + q.StrRandomName + "]");
                        else
                            twQDF.WriteLine("S E R");
                    if (q.CaseUpper)
                        twQDF.WriteLine("S E U");
                    if (q.CaseLower)
                        twQDF.WriteLine("S E L");
                    if (q.MoveOnFull)
                        twQDF.WriteLine("S E M");
                    if (q.ZeroStart)
                        twQDF.WriteLine("S E O");
                    if (q.strPictureFullPath != null)
                        twQDF.WriteLine("S F B " + GeneralProject.GetRelativeToProject(Pdp, q.strPictureFullPath));
                    // The range line is written only for Integer and Number questions that have a
                    // bound or a response, as in "S E V U<>10 99" for no low bound, a high bound
                    // of 10 and one key 99. On load this line replaces the response list with the
                    // keys it lists.
                    if (q.AnswerType == AnswerType.Integer || q.AnswerType == AnswerType.Number)
                        if (q.ValidRangeLow != null || q.ValidRangeHigh != null || q.ResponseList != null && q.ResponseList.Count > 0)
                        {
                            StringBuilder strRange = new StringBuilder("S E V ");
                            if (q.ValidRangeLow != null)
                                strRange.Append(q.ValidRangeLow);
                            else
                                strRange.Append("U");
                            strRange.Append("<>");
                            if (q.ValidRangeHigh != null)
                                strRange.Append(q.ValidRangeHigh);
                            else
                                strRange.Append("U");
                            // Only responses that have an InputKey add a key.
                            if (q.HasOnePlusResponses)
                                foreach (QuestionResponse qrIn in q.ResponseList)
                                {
                                    if (qrIn.InputKey != null)
                                    {
                                        strRange.Append(" ");
                                        strRange.Append(qrIn.InputKey);
                                    }
                                }
                            twQDF.WriteLine(strRange);
                        }
                    // Placement, sample and quota options; sample and quota are written only for
                    // IntegerStore questions.
                    if (q.DataLocationPlacement == DataLocationPlacements.FirstWhenMissing)
                        twQDF.WriteLine("S E F");
                    if (q.DataLocationPlacement == DataLocationPlacements.LastBlank)
                        twQDF.WriteLine("S E E");
                    if (q.UseForSample && q.AnswerType == AnswerType.IntegerStore)
                        twQDF.WriteLine("S E S");
                    // Maximum seconds are written for any non-info question with a value above 0.
                    if (q.RecordMaxSecs > 0 && q.AnswerType != AnswerType.Info)
                    {
                        StringBuilder work = new StringBuilder("S E T ");
                        work.Append(q.RecordMaxSecs);
                        twQDF.WriteLine(work);
                    }
                    if (q.UseForQuota && q.AnswerType == AnswerType.IntegerStore)
                        twQDF.WriteLine("S E Q");
                    // Y is written only for a constant preselect on a Choices question. Any other
                    // preselect is written as A when AutoSelect is set, otherwise as P.
                    if (q.EntryPreSelect != null)
                        if (q.EntryPreSelect.ConstantSelect && q.AnswerType == AnswerType.Choices)
                            twQDF.WriteLine("S E Y " + q.EntryPreSelect.SelectFromEntryName);
                        else
                            if (q.EntryPreSelect.AutoSelect)
                            twQDF.WriteLine("S E A [" + q.EntryPreSelect.SelectFromEntryName + "]");
                        else
                            twQDF.WriteLine("S E P [" + q.EntryPreSelect.SelectFromEntryName + "]");
                    if (q.SuspendInput)
                        twQDF.WriteLine("S E D");
                    // Filters are written with the letters EntryParse maps back: ResponseFalse as
                    // "B R F", ResponseTrue as "B R T", QuestionFalse as "B Q F", and anything
                    // else as a plain "B", which reloads as QuestionTrue.
                    if (q.FiltersApplied != null)
                    {
                        foreach (BaseFilter bfApply in q.FiltersApplied.BaseList)
                            switch (bfApply.FilterType)
                            {
                                case FilterTypes.ResponseFalse:
                                    twQDF.WriteLine("B R F [" + bfApply.BaseName + "]");
                                    break;
                                case FilterTypes.ResponseTrue:
                                    twQDF.WriteLine("B R T [" + bfApply.BaseName + "]");
                                    break;
                                case FilterTypes.QuestionFalse:
                                    twQDF.WriteLine("B Q F [" + bfApply.BaseName + "]");
                                    break;
                                default:
                                    twQDF.WriteLine("B [" + bfApply.BaseName + "]");
                                    break;
                            }
                        // The base text follows the filters.
                        if (q.FiltersApplied.BaseText != null)
                            twQDF.WriteLine("D " + TextToQDF(q.FiltersApplied.BaseText));
                    }
                    // Answer type, then location. Multiple writes location, width and repeats.
                    // Multiple and IntegerStore with individual locations write width 0, as in "L
                    // 30L0", which turns individual locations on again at load. Info and Enter
                    // write no location.
                    switch (q.AnswerType)
                    {
                        case AnswerType.Choices:
                            twQDF.WriteLine("T C");
                            twQDF.WriteLine("L " + q.DataLocation.ToString() + "L" + q.DataWidth.ToString());
                            break;
                        case AnswerType.Text:
                            twQDF.WriteLine("T Y");
                            twQDF.WriteLine("L " + q.DataLocation.ToString() + "L" + q.DataWidth.ToString());
                            break;
                        case AnswerType.Integer:
                            twQDF.WriteLine("T I");
                            twQDF.WriteLine("L " + q.DataLocation.ToString() + "L" + q.DataWidth.ToString());
                            break;
                        case AnswerType.IntegerStore:
                            twQDF.WriteLine("T S");
                            if (q.IndividualLocations)
                                twQDF.WriteLine("L " + q.DataLocation.ToString() + "L0");
                            else
                                twQDF.WriteLine("L " + q.DataLocation.ToString() + "L" + q.DataWidth.ToString());
                            break;
                        case AnswerType.Multiple:
                            twQDF.WriteLine("T M");
                            if (q.IndividualLocations)
                                twQDF.WriteLine("L " + q.DataLocation.ToString() + "L0");
                            else
                                twQDF.WriteLine("L " + q.DataLocation.ToString() + "L" + q.DataWidth.ToString() + "R" + q.DataRepeats.ToString());
                            break;
                        case AnswerType.Info:
                            twQDF.WriteLine("T T");
                            break;
                        case AnswerType.EnterHidden:
                            twQDF.WriteLine("T H");
                            twQDF.WriteLine("L " + q.DataLocation.ToString() + "L" + q.DataWidth.ToString());
                            break;
                        case AnswerType.Number:
                            twQDF.WriteLine("T W");
                            twQDF.WriteLine("L " + q.DataLocation.ToString() + "L" + q.DataWidth.ToString());
                            // Decimal places follow the location for Number questions.
                            if (q.DecimalPlaces > 0)
                                twQDF.WriteLine("S D " + q.DecimalPlaces.ToString());
                            break;
                        case AnswerType.Enter:
                            twQDF.WriteLine("T V");
                            break;
                    }
                    // Response lines. iLoc and iStep follow the position the next response would
                    // take without an "L" line: they start at the question's location with code 1
                    // and then step through the codes of DataCodeOrder.
                    if (q.HasResponseFromList && q.ResponseList != null)
                    {
                        int iLoc = q.DataLocation;
                        int iStep = 1;
                        for (int iResponse = 0; iResponse < q.ResponseList.Count; iResponse++)
                        {
                            QuestionResponse qr = (QuestionResponse)q.ResponseList[iResponse];
                            string strRspText = qr.Text;
                            // An empty text is replaced by "<?> " and the 1-based response number,
                            // with "REF" added when input is refused, so the fourth response gives
                            // "<?> 4" or "<?> 4REF". EntryParse turns any text starting with "<?>"
                            // back into null.
                            if (strRspText == null || strRspText.Length == 0)
                                if (qr.RefuseInput)
                                    strRspText = "<?> " + (iResponse + 1).ToString() + "REF";
                                else
                                    strRspText = "<?> " + (iResponse + 1).ToString();
                            twQDF.WriteLine("R " + TextToQDF(strRspText));
                            // Response flags follow the "R" line, so the parser applies them to
                            // this response rather than to the question.
                            if (qr.SingleOnly)
                                twQDF.WriteLine("T S");
                            if (qr.RejectEmbedded)
                                twQDF.WriteLine("T R");
                            if (qr.RejectSupplemental)
                                twQDF.WriteLine("T U");
                            if (qr.PrintOnly)
                                twQDF.WriteLine("T P");
                            if (qr.FixedPosition)
                                twQDF.WriteLine("T F");
                            if (qr.IgnoreFilter)
                                twQDF.WriteLine("T I");
                            if (qr.RefuseInput)
                                twQDF.WriteLine("T K");
                            if (qr.SuspendInput)
                                twQDF.WriteLine("T D");
                            // A response's filter is written without type letters and reloads as
                            // StandalonePresent.
                            if (qr.BaseFilter != null)
                                if (qr.BaseFilter.BaseName != null && qr.BaseFilter.BaseName != "")
                                    twQDF.WriteLine("B [" + qr.BaseFilter.BaseName + "]");
                            // Position tracking applies only with individual locations, and only
                            // to responses that need a data location.
                            if (q.IndividualLocations)
                                if (qr.NeedsDataLocation)
                                {
                                    // An "L" line is written only when the response's location or
                                    // code differs from the running expectation and its code lies
                                    // within DataCodeOrder. iLoc and iStep then follow that
                                    // response.
                                    if (qr.DataLocationGet(q.DataLocation) != iLoc | qr.DataCodeAsIntBase1(Pdp.DataCodeOrder) != iStep)
                                        if (qr.DataCodeAsIntBase1(Pdp.DataCodeOrder) > 0 && qr.DataCodeAsIntBase1(Pdp.DataCodeOrder) <= Pdp.DataCodeOrder.Length)
                                        {
                                            twQDF.WriteLine("L " + qr.DataLocationDisplay(q.DataLocation));
                                            iLoc = qr.DataLocationGet(q.DataLocation);
                                            iStep = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
                                        }
                                    // Moves to the next code, wrapping to the next location after
                                    // the last one: with a code order of length 10, code 11
                                    // becomes code 1 one location further on.
                                    iStep = iStep + 1;
                                    if (iStep > Pdp.DataCodeOrder.Length)
                                    {
                                        iLoc = iLoc + 1;
                                        iStep = 1;
                                    }
                                    // For a non-binary Multiple question each response takes its
                                    // own location. After a response at 30 with code 1, the next
                                    // is expected at 31 with code 1, so responses at 30, 31 and 32
                                    // need no "L" line.
                                    if (!Pdp.BinaryDataFormat)
                                        if (q.AnswerType == AnswerType.Multiple)
                                            if (iStep > 1)
                                            {
                                                iLoc = iLoc + 1;
                                                iStep = 1;
                                            }
                                }
                            if (qr.LayoutBlank)
                                twQDF.WriteLine("S L B");
                            if (qr.LayoutDash)
                                twQDF.WriteLine("S L D");
                            if (qr.LayoutUnderline)
                                twQDF.WriteLine("S L U");
                            // Close and Ineligible are written with the "X R" constants, which
                            // EntryParse matches without regard to case.
                            if (qr.RoutingAfter != null)
                            {
                                if (qr.RoutingAfter.RoutingType == RoutingTypes.Close)
                                    twQDF.WriteLine("X R " + AllTexts.CON_Routing_Close);
                                if (qr.RoutingAfter.RoutingType == RoutingTypes.Ineligible)
                                    twQDF.WriteLine("X R " + AllTexts.CON_Routing_Ineligible);
                                if (qr.RoutingAfter.RoutingType == RoutingTypes.EntryName)
                                    twQDF.WriteLine("X Q [" + qr.RoutingAfter.RoutingText + "]");
                                if (qr.RoutingAfter.RoutingType == RoutingTypes.EntryPage)
                                    twQDF.WriteLine("X R " + qr.RoutingAfter.RoutingText);
                            }
                            // A response's additional texts follow its routing.
                            if (qr.AdditionalTextList != null)
                                foreach (AdditionalText aC in qr.AdditionalTextList)
                                    switch (aC.AddType)
                                    {
                                        case AdditionalTexts.BeforeText:
                                            twQDF.WriteLine("X P " + TextToQDF(aC.AddText));
                                            break;
                                        case AdditionalTexts.BeforeAnswer:
                                            twQDF.WriteLine("X B " + TextToQDF(aC.AddText));
                                            break;
                                        case AdditionalTexts.AfterAnswer:
                                            twQDF.WriteLine("X A " + TextToQDF(aC.AddText));
                                            break;
                                    }
                            if (qr.BaseForFollowing)
                                twQDF.WriteLine("O B");
                            if (qr.RankEnd)
                                twQDF.WriteLine("O E");
                            // Rank levels 0 and 1 are not written.
                            if (qr.RankLevel > 1)
                                twQDF.WriteLine("O L " + qr.RankLevel.ToString());
                            if (qr.PageThrow)
                                twQDF.WriteLine("O P");
                            if (qr.RankBegin)
                                twQDF.WriteLine("O R");
                            if (qr.Suppress)
                                twQDF.WriteLine("O S");
                            // A score is written only when it is not NaN, using ScoreAsText.
                            if (!double.IsNaN(qr.Score))
                                twQDF.WriteLine("O V " + qr.ScoreAsText);
                            if (qr.NoFigures)
                                twQDF.WriteLine("O X");
                            if (qr.ZeroSuppress)
                                twQDF.WriteLine("O Z");
                        }
                    }
                    twQDF.WriteLine("Q E");
                    break;
                case EntryTypes.Message:
                    twQDF.WriteLine("Missing syntax" + entry);
                    break;
                case EntryTypes.Table:
                    twQDF.WriteLine("Missing table" + entry);
                    break;
                // Variable lines: options before the name line, then filters, answer type and
                // location, the arithmetic definition, and the responses, each followed by its
                // test definition and options.
                case EntryTypes.Variable:
                    VariableEntry v;
                    v = (VariableEntry)entry;
                    twQDF.WriteLine("V B");
                    if (v.EntryGroupCollection != null && v.EntryGroupCollection.Count > 0)
                    {
                        string workOn = "S N";
                        workOn += EntryGroupToQDF(entry);
                        twQDF.WriteLine(workOn);
                    }
                    if (v.UseForSample)
                        twQDF.WriteLine("S E S");
                    if (v.UseForQuota)
                        twQDF.WriteLine("S E Q");
                    if (v.IgnoreCase)
                        twQDF.WriteLine("S E I");
                    if (v.UndefinedAsZero)
                        twQDF.WriteLine("S E Z");
                    if (v.AllowForward)
                        twQDF.WriteLine("S V F");
                    // The name line follows the options, matching the order EntryParse accepts.
                    twQDF.WriteLine("V [" + v.Name + "] " + TextToQDF(v.Text));
                    if (v.FiltersApplied != null)
                    {
                        foreach (BaseFilter bfApply in v.FiltersApplied.BaseList)
                            switch (bfApply.FilterType)
                            {
                                case FilterTypes.ResponseFalse:
                                    twQDF.WriteLine("B R F [" + bfApply.BaseName + "]");
                                    break;
                                case FilterTypes.ResponseTrue:
                                    twQDF.WriteLine("B R T [" + bfApply.BaseName + "]");
                                    break;
                                case FilterTypes.QuestionFalse:
                                    twQDF.WriteLine("B Q F [" + bfApply.BaseName + "]");
                                    break;
                                default:
                                    twQDF.WriteLine("B [" + bfApply.BaseName + "]");
                                    break;
                            }
                        if (v.FiltersApplied != null && v.FiltersApplied.BaseText != null)
                            twQDF.WriteLine("D " + TextToQDF(v.FiltersApplied.BaseText));
                    }
                    switch (v.AnswerType)
                    {
                        case AnswerType.Choices:
                            twQDF.WriteLine("T C");
                            twQDF.WriteLine("L " + v.DataLocation.ToString() + "L" + v.DataWidth.ToString());
                            break;
                        case AnswerType.Integer:
                            twQDF.WriteLine("T I");
                            // Location lines are written only for variables stored in data, except
                            // Choices, which always writes one.
                            if (v.StoreInData)
                                twQDF.WriteLine("L " + v.DataLocation.ToString() + "L" + v.DataWidth.ToString());
                            break;
                        case AnswerType.IntegerStore:
                            twQDF.WriteLine("T S");
                            if (v.StoreInData)
                                twQDF.WriteLine("L " + v.DataLocation.ToString() + "L" + v.DataWidth.ToString());
                            break;
                        case AnswerType.Multiple:
                            twQDF.WriteLine("T M");
                            if (v.StoreInData)
                                twQDF.WriteLine("L " + v.DataLocation.ToString() + "L" + v.DataWidth.ToString() + "R" + v.DataRepeats.ToString());
                            break;
                        case AnswerType.Number:
                            twQDF.WriteLine("T W");
                            if (v.StoreInData)
                                twQDF.WriteLine("L " + v.DataLocation.ToString() + "L" + v.DataWidth.ToString());
                            if (v.DecimalPlaces > 0)
                                twQDF.WriteLine("S D " + v.DecimalPlaces.ToString());
                            break;
                    }
                    // The arithmetic line follows the type line, which the parser needs first in
                    // order to accept it.
                    if (v.AnswerType == AnswerType.Integer || v.AnswerType == AnswerType.Number)
                        twQDF.WriteLine("Y " + v.DefinitionArithSyntax);
                    // Each response is written with its text, its definition and its options.
                    if (v.HasResponseFromList && v.ResponseList != null)
                    {
                        for (int iResponse = 0; iResponse < v.ResponseList.Count; iResponse++)
                        {
                            VariableResponse vr = (VariableResponse)(v.ResponseList[iResponse]);
                            string strRspText = vr.Text;
                            // Only a null text gets the "<?> n" placeholder here; an empty string
                            // is written as it is.
                            if (strRspText == null)
                                strRspText = "<?> " + (iResponse + 1).ToString();
                            twQDF.WriteLine("R " + TextToQDF(strRspText));
                            // Each response's test definition follows its "R" line, where
                            // EntryParse stores it on that response.
                            twQDF.WriteLine("Y " + vr.DefinitionTestSyntax);
                            if (vr.Suppress)
                                twQDF.WriteLine("O S");
                            if (vr.BaseForFollowing)
                                twQDF.WriteLine("O B");
                            if (vr.Sum)
                                twQDF.WriteLine("O C");
                            if (vr.Ignore)
                                twQDF.WriteLine("O Q");
                            if (vr.PageThrow)
                                twQDF.WriteLine("O P");
                            if (vr.RankBegin)
                                twQDF.WriteLine("O R");
                            if (vr.RankEnd)
                                twQDF.WriteLine("O E");
                            if (vr.RankLevel > 1)
                                twQDF.WriteLine("O L " + vr.RankLevel.ToString());
                            if (!double.IsNaN(vr.Score))
                                twQDF.WriteLine("O V " + vr.ScoreAsText);
                            if (vr.NoFigures)
                                twQDF.WriteLine("O X");
                            if (vr.ZeroSuppress)
                                twQDF.WriteLine("O Z");
                        }
                    }
                    twQDF.WriteLine("V E");
                    break;
                default:
                    // Other types throw, and SaveToProjectFile catches the exception and shows it.
                    throw new ArgumentException(AllTexts.ERR_Entry_Type);
            }
        }
        /// <summary>
        /// Keeps a text on one line: null becomes "" and each Environment.NewLine becomes " *", so
        /// "A", a line break and "B" are written as "A *B".
        /// </summary>
        static string TextToQDF(string Text)
        {
            if (Text == null)
                return "";
            return Text.Replace(System.Environment.NewLine, " *");
        }
        /// <summary>
        /// Builds the group suffix for an "S N" line: " (EG" and then, for each group, ",name,"
        /// followed by the colour as a Win32 value plus one when a colour is set. Groups A with no
        /// colour and B with "FFFF0000" give " (EG,A,,B,256)". Returns "" when there are no groups.
        /// </summary>
        static string EntryGroupToQDF(Entry entry)
        {
            if (entry.EntryGroupCollection != null && entry.EntryGroupCollection.Count > 0)
            {
                string workOn = " (EG";
                foreach (EntryGroup eg in entry.EntryGroupCollection)
                {
                    workOn += ",";
                    workOn += eg.strGroupName;
                    workOn += ",";
                    if (eg.GroupColourARGB != null)
                    {
                        // The stored hex ARGB text is parsed back into a colour before it is
                        // converted.
                        Color colour = Color.FromArgb(int.Parse(eg.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                        workOn += (ColorTranslator.ToWin32(colour) + 1).ToString();    // from quoted value minus 1
                    }
                }
                workOn += ")";
                return workOn;
            }
            return "";
        }
        /// <summary>
        /// Int32.TryParse with its default rules, which accept surrounding spaces and a sign, so "
        /// 12" gives 12. Anything else, such as "12L", returns 0 with Failed set to true, so
        /// callers must test Failed to tell a real 0 from a failure.
        /// </summary>
        static Int32 UseIntFromString(string strValue, out bool Failed)
        {
            Failed = false;
            if (Int32.TryParse(strValue, out Int32 iTest))
                return iTest;
            Failed = true;
            return 0;
        }
    }
}
