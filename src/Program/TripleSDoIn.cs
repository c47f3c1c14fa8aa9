/*
 * Imports a questionnaire definition from a TripleS XML file into a freshly cleared project. The
 * raw file text is first cleaned with regex replacements. It is then run through an XSLT held in
 * the ReadInSSS resource and read into a typed DataSet. The DataSet's tables (sss, survey, record,
 * variable, position, values, value and the text tables) are walked through their named
 * DataRelations. Title and record settings go into the project and spread-file details first, and
 * then each variable row becomes one or more entries (questions, computed variables, filters)
 * according to its TripleS type. A failure before the variable loop logs a fault and returns,
 * while a failure inside one variable logs it and skips only that variable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml.Xsl;
using System.Xml.XPath;
using VeldaTro.Britenix.Program.Properties;
using VeldaTro.Britenix.Portable.Library;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Every member is static or a nested type and no fields are kept, so each call to
    /// LoadFromTripleSFile is independent of earlier ones.
    /// </summary>
    public class TripleSDoIn
    {
        /// <summary>
        /// A named list for one variable's code and label pairs; List.Sort on it uses
        /// ValueAndText's IComparable, so sorting orders by Number alone.
        /// </summary>
        internal class ValueAndTextCollection : List<ValueAndText> { }

        /// <summary>
        /// Loads a questionnaire definition from a xml file in TripleS format
        /// </summary>
        /// <param name="sfullpath">The path of the TripleS xml file</param>
        /// <param name="pdToLoad">A newly created and otherwise blank ProjectDistinct to hold the imported questionnaire definition</param>
        /// <param name="psMain">The main project settings object that has potentially useful information, like the preffered language</param>
        /// <param name="ZeroIsReject">Indicates whether a zero value in the import file is to be treated as a reject code.</param>
        public static void LoadFromTripleSFile(EntryLog elLog, string sfullpath, ProjectDistinct pdToLoad, ProjectSettings psMain, SpreadFileDetails sfd, bool ZeroIsReject)
        {
            // These are the spread-file defaults for a plain columnar text file with data from row
            // 1; the record row read later may switch the type to Triples and move DataStartRow.
            sfd.CftSpread = CSVFileType.Text;
            sfd.HeaderLine = 0;
            sfd.DataStartRow = 1;
            sfd.NoHistory = true;

            // Load the xml file that was provided as an argument
            StreamReader sw = new StreamReader(sfullpath);
            // The whole file is read into one string so that text-level substitutions can run
            // before any XML parsing happens.
            string strXMLFileIn = sw.ReadToEnd();
            sw.Close();

            // Matches of regexHTMLBreak become the escaped pair for carriage return and line feed,
            // which the XML reader turns back into a real line break inside text content once
            // entities are expanded.
            strXMLFileIn = RegexStore.regexHTMLBreak.Replace(strXMLFileIn, "&#xD;&#xA;");
            strXMLFileIn = RegexStore.regexStripHTML.Replace(strXMLFileIn, "");

            // Plain string replacement is case-sensitive, so only the exact lowercase opening tag
            // text is removed here.
            strXMLFileIn = strXMLFileIn.Replace("<p>", "");

            // Make uppercase sss keywords lowercase.
            strXMLFileIn = RegexStore.regexSSSKeywordsUC.Replace(strXMLFileIn, match => match.Value.ToLower());

            // The string is written back out below as UTF-8 bytes, so a declaration still claiming
            // UTF-16 would not match the bytes the XML reader actually receives; removing it lets
            // the reader fall back to UTF-8.
            if (strXMLFileIn.Contains("encoding=\"UTF-16\"")) // .Net system always fails on UTF-16 as an xml encoding specification
            {
                strXMLFileIn = strXMLFileIn.Replace(" encoding=\"UTF-16\"", "");
            }

            // Contains and Replace are case-sensitive, so the lowercase spelling needs its own
            // pass; both Replace calls only match when a space precedes the attribute.
            if (strXMLFileIn.Contains("encoding=\"utf-16\""))
            {
                strXMLFileIn = strXMLFileIn.Replace(" encoding=\"utf-16\"", "");
            }

            // From this point forward I'm trabsferring the data into a memory stream
            // It's more efficient and avoids issues with multiple programs accessing the same files.
            MemoryStream msxml = new MemoryStream();
            // UTF8Encoding(false, false) writes no byte order mark and does not throw on invalid
            // characters, so the stream holds plain UTF-8 bytes of the cleaned text.
            StreamWriter msw = new StreamWriter(msxml, new UTF8Encoding(false, false));
            msw.Write(strXMLFileIn);
            msw.Flush();
            // The writer leaves the stream positioned at its end, so it is rewound before the XML
            // reader consumes it.
            msxml.Position = 0;

            // Load the relevant DataSet and XSLT objects
            DataSet ds=null;

            // Both are declared outside the try so the catch block can dump whatever the transform
            // had produced, and so the later stages can read and close them.
            StreamWriter ssss = null;
            MemoryStream msssss = null;

            // First stage: XSLT transform of the cleaned XML into the layout the typed DataSet
            // below expects.
            try
            {
                // Convert the passed file as a text file into one in a separate, stanadard TripleS format.

                XslCompiledTransform xsltss = new XslCompiledTransform();

                // The stylesheet comes from the ReadInSSS resource string, encoded to UTF-8 bytes
                // in a memory stream, so no stylesheet file is needed on disk.
                XmlTextReader xrt = new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(Resources.ReadInSSS)) { Position = 0 });
                xsltss.Load(xrt);

                msssss = new MemoryStream();
                ssss = new StreamWriter(msssss, new UTF8Encoding(false, false));


                // XmlResolver = null stops the reader from fetching external resources, and
                // ExpandEntities makes entity and character references, including those inserted
                // above, appear as plain characters.
                XPathDocument xpdss = new XPathDocument(new XmlTextReader(msxml) { XmlResolver = null, EntityHandling = EntityHandling.ExpandEntities });
                // The transform output goes through the ssss writer into msssss, which is what
                // ReadXml consumes in the next stage.
                xsltss.Transform(xpdss, null, ssss);
                // Flush moves buffered text from the writer into the memory stream; without it
                // ReadXml could see a truncated document. The rewind then lets ReadXml start from
                // the beginning.
                ssss.Flush();
                msssss.Position = 0;
                // Closing this writer also closes msxml underneath, since the source document has
                // already been fully read into the XPathDocument.
                msw.Close();
            }
            catch (Exception ex)
            {
                // The fault is logged against the source path. When the partial output holds more
                // than 50 bytes it is saved beside the source, so C:\data\study.xml gives
                // C:\data\study Failed.xml. The method then returns with pdToLoad untouched,
                // although sfd already holds the defaults set above.
                elLog.AddFault(sfullpath, AllTexts.ERR_File_ConvertTripleS, ex);
                if (msssss != null && msssss.Length > 50)
                {
                    FileStream fr = File.Create(Path.GetDirectoryName(sfullpath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(sfullpath) + " Failed.xml");
                    msssss.WriteTo(fr);
                    fr.Close();
                }
                return;
            }


            // Call the TripleS structuring dataset to record data and base internal constraints
            String langPref = null; // Bit of a lie. This gives the preferred language/text number.
            // Empty arrays rather than null, so later code can split or test lengths without null
            // checks.
            string smodes = null;
            string[] arLanguages = new string[0];
            string[] arModes = new string[0];
            try
            {
                // FromDTD20v2.NewDataSet supplies the expected tables and relations; rows are
                // added into that shape.
                ds = new FromDTD20v2.NewDataSet();

                // Constraints are off so rows that break the typed set's keys or relations are
                // still loaded instead of failing the whole read.
                ds.EnforceConstraints = false;
                // InferSchema adds any table or column found in the XML but missing from the typed
                // set, so extra attributes do not stop the load.
                ds.ReadXml(msssss, XmlReadMode.InferSchema);

                // The first sss row holds the languages and modes attributes; if the table or row
                // is missing this throws and the catch below logs and returns.
                DataRow dr = ds.Tables["sss"].Rows[0];

                string slanguages = dr["languages"].GetStringFromDR();
                smodes = dr["modes"].GetStringFromDR();
                if (!string.IsNullOrEmpty(slanguages))
                {
                    // Languages are space-separated, and the picker is only shown when more than
                    // one is listed. With one or none, langPref stays null and ChooseText falls
                    // back to its mode and first-row rules.
                    arLanguages = slanguages.Split(' ');
                    if (arLanguages.Length > 1)
                    {
                        langPref = ChooseLanguage(pdToLoad.Pdp, psMain, arLanguages);


                    }
                }

                if (!string.IsNullOrEmpty(smodes))
                {
                    // Modes are split the same way.
                    arModes = smodes.Split(' ');
                }


                // The transformed stream is no longer needed once the DataSet holds its content.
                msssss.Close();
            }
            catch (Exception ex)
            {
                elLog.AddFault(sfullpath, AllTexts.ERR_File_ConvertTripleS, ex);
                // Same recovery as the first stage, here with a 100-byte threshold: log,
                // optionally save the "<name> Failed.xml" copy beside the source, then return
                // before the project is changed.
                if (msssss != null && msssss.Length>100)
                {
                    FileStream fr = File.Create(Path.GetDirectoryName(sfullpath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(sfullpath) + " Failed.xml");
                    msssss.WriteTo(fr);
                    fr.Close();
                }
                return;
            }

            // Release storage for potentiallu massive memory stream that was used for temporary operations
            ssss.Close();


            // Find the proper tables
            DataTable survey = ds.Tables["survey"];
            // The DataTableCollection string indexer returns null for a name that is not present,
            // so a missing table leaves these null rather than throwing.
            DataTable variable = ds.Tables["variable"];
            DataTable record = ds.Tables["record"];
            DataTable position = ds.Tables["position"];
            DataTable label = ds.Tables["label"];
            DataTable filter = ds.Tables["filter"];
            DataTable values = ds.Tables["values"];
            DataTable value = ds.Tables["value"];
            DataTable text = ds.Tables["text"];

            // Optional tables are read inside try blocks and stay null when absent; later code
            // checks them before building relations or columns from them.
            DataTable title=null;
            try
            {
                title = ds.Tables["title"];
            }
            catch
            {

            }

            DataTable texttitle = null;
            try
            {
                texttitle = ds.Tables["texttitle"];
            }
            catch
            {

            }
            DataTable textlabel = null;
            try
            {
                textlabel = ds.Tables["textlabel"];
            }
            catch
            {

            }

            DataTable textvalue = null;
            try
            {
                textvalue = ds.Tables["textvalue"];
            }
            catch
            {

            }

            // Final check to be sure the files were props
            if ((variable == null) || (position == null) || (values == null))
            {
                // Without variable, position and values tables the file cannot describe any
                // variable, so the import stops here, still before the project is cleared.
                elLog.AddFault(0, sfullpath, null, AllTexts.ERR_File_NotTripleS);


                return;
            }

            // Find the proper columns
            DataColumn colName = null;
            DataColumn colLabel = null;
            DataColumn colFilter = null;
            DataColumn colType = null;
            DataColumn colFormat = null;
            DataColumn colUse = null;
            DataColumn colSize = null;

            DataColumn colTextTitle = null;
            DataColumn colTextTitleMode = null;
            DataColumn colTextTitleLang = null;

            DataColumn colTextLabel = null;
            DataColumn colTextLabelMode = null;
            DataColumn colTextLabelLang = null;

            DataColumn colTextValue = null;
            DataColumn colTextValueMode = null;
            DataColumn colTextValueLang = null;

            DataColumn colPosStart = null;
            DataColumn colPosFinish = null;

            // Each column is taken only when the variable table has it; a null here makes the
            // matching per-variable read below skip that attribute.
            if (variable.Columns.Contains("name"))
                colName = variable.Columns["name"];

            if (variable.Columns.Contains("label"))
                colLabel = variable.Columns["label"];

            if (variable.Columns.Contains("filter"))
                colFilter = variable.Columns["filter"];

            if (variable.Columns.Contains("type"))
                colType = variable.Columns["type"];

            if (variable.Columns.Contains("format"))
                colFormat = variable.Columns["format"];

            if (variable.Columns.Contains("use"))
                colUse = variable.Columns["use"];

            if (variable.Columns.Contains("size"))
                colSize = variable.Columns["size"];

            // The three text tables share the columns mode, lang and text, which ChooseText uses
            // to pick one row among several translations or modes.
            if (texttitle!=null)
            {
                if (texttitle.Columns.Contains("mode"))
                    colTextTitleMode = texttitle.Columns["mode"];

                if (texttitle.Columns.Contains("lang"))
                    colTextTitleLang = texttitle.Columns["lang"];

                if (texttitle.Columns.Contains("text"))
                    colTextTitle = texttitle.Columns["text"];
            }

            if (textlabel != null)
            {
                if (textlabel.Columns.Contains("mode"))
                    colTextLabelMode = textlabel.Columns["mode"];

                if (textlabel.Columns.Contains("lang"))
                    colTextLabelLang = textlabel.Columns["lang"];

                if (textlabel.Columns.Contains("text"))
                    colTextLabel = textlabel.Columns["text"];
            }

            if (textvalue != null)
            {
                if (textvalue.Columns.Contains("mode"))
                    colTextValueMode = textvalue.Columns["mode"];

                if (textvalue.Columns.Contains("lang"))
                    colTextValueLang = textvalue.Columns["lang"];

                if (textvalue.Columns.Contains("text"))
                    colTextValue = textvalue.Columns["text"];
            }

            if (position != null)
            {
                // Start and finish mark the first and last column of a variable in a fixed-column
                // file, or the column number in a CSV file.
                if (position.Columns.Contains("start"))
                    colPosStart = position.Columns["start"];

                if (position.Columns.Contains("finish"))
                    colPosFinish = position.Columns["finish"];
            }

            // Child relations

            DataRelation parentChildTextTitle = null;
            DataRelation parentChildTextLabel = null;
            DataRelation parentChildTextValue = null;

            DataRelation parentChildTitle = null;
            DataRelation parentChildPosition = null;
            DataRelation parentChildSpread = null;
            DataRelation parentChildValues = null;
            DataRelation parentChildLabel = null;
            DataRelation parentChildFilter = null;
            DataRelation parentChildRange = null;
            DataRelation parentChildValue = null;

            // Relations are looked up by their parent_child names. A relation left null means that
            // child data is never read for any row.
            if (survey.ChildRelations.Contains("survey_title"))
                parentChildTitle = survey.ChildRelations["survey_title"];

            if (variable.ChildRelations.Contains("variable_position"))
                parentChildPosition = variable.ChildRelations["variable_position"];

            if (variable.ChildRelations.Contains("variable_spread"))
                parentChildSpread = variable.ChildRelations["variable_spread"];

            if (variable.ChildRelations.Contains("variable_values"))
                parentChildValues = variable.ChildRelations["variable_values"];

            if (variable.ChildRelations.Contains("variable_label"))
                parentChildLabel = variable.ChildRelations["variable_label"];

            if (variable.ChildRelations.Contains("variable_filter"))
                parentChildFilter = variable.ChildRelations["variable_filter"];

            if (values.ChildRelations.Contains("values_range"))
                parentChildRange = values.ChildRelations["values_range"];

            if (values.ChildRelations.Contains("values_value"))
                parentChildValue = values.ChildRelations["values_value"];

            // These relations hang off the optional title, label and value tables, so each is only
            // looked up when its parent table exists.
            if (title != null && title.ChildRelations.Contains("title_texttitle"))
                parentChildTextTitle = title.ChildRelations["title_texttitle"];

            if (label != null && label.ChildRelations.Contains("label_textlabel"))
                parentChildTextLabel = label.ChildRelations["label_textlabel"];

            if (value != null && value.ChildRelations.Contains("value_textvalue"))
                parentChildTextValue = value.ChildRelations["value_textvalue"];

            // Start building up the data that will go into a file
            String strTempPath = pdToLoad.Pdp.FullPath;

            // ClearAll resets the project, so the full path is saved before it and restored
            // straight after; everything else is rebuilt from the file.
            pdToLoad.Pdp.ClearAll();

            pdToLoad.Pdp.SetProjectFullPath(strTempPath);
            try
            {
                // Path.Combine returns its second argument when that argument is rooted, so this
                // gives the source file's folder with a trailing separator: C:\data\study.xml
                // gives C:\data\. Any failure keeps the cleared value.
                pdToLoad.Pdp.ProjectDirectory = Path.Combine(Path.GetPathRoot(sfullpath), Path.GetDirectoryName(sfullpath)) + Path.DirectorySeparatorChar;
            }
            catch
            {
                ;
            }
            try
            {
                // The data file is assumed to share the definition's name with an .asc extension,
                // so C:\data\study.xml gives C:\data\study.asc.
                pdToLoad.Pdp.DataFullPath = Path.ChangeExtension(sfullpath, ".asc");
            }
            catch { ;}

            // The project is set to accept empty texts and to ignore carry-forward, ambiguous and
            // reject settings.
            pdToLoad.Pdp.AllowEmptyTexts = true;
            pdToLoad.Pdp.IgnoreCarryForward = true;
            pdToLoad.Pdp.IgnoreAmbiguous = true;
            pdToLoad.Pdp.IgnoreReject = true;

            // Data is stored as plain characters, neither binary nor card-based, with the default
            // data code order.
            pdToLoad.Pdp.BinaryDataFormat = false;
            pdToLoad.Pdp.CardDataFormat = false;
            pdToLoad.Pdp.DataCodeOrder = EntryConstants.StrDataCodeOrderDefault;

            // EntryLocsGlobalChanged is called after each batch of location-related project
            // settings, both here and when serial settings change later.
            pdToLoad.Pdp.EntryLocsGlobalChanged();

            // A record length is requried. As variables are parsed it may be increased by to the end.
            // Initialise it to 5 as a minimum.
            pdToLoad.Pdp.LocationSerial = 0;
            // Serial location and width start at zero and only become non-zero when a serial
            // variable is found in the loop below.
            pdToLoad.Pdp.WidthSerial = 0;
            pdToLoad.Pdp.EntryLocsGlobalChanged();

            // This is = true if even one of the variables is a serial.
            // This allows serials horizontally in multi columnar files.
            bool IsSerial = false;
            int MaxColumnUsed = 5;             // At least 5 columns

            try
            {
                // Only the first survey row and its first title row are read. If several title
                // texts exist the loop overwrites ProjectTitle each time, so the last text row
                // wins.
                if ((survey != null) && (survey.Rows != null) && (survey.Rows.Count > 0))
                {
                    DataRow rSurv = survey.Rows[0]; // There will only be one.
                    if (parentChildTitle != null)
                    {
                        DataRow[] childrenTitle = rSurv.GetChildRows(parentChildTitle);
                        if (childrenTitle != null && childrenTitle.Length > 0)
                        {
                            DataRow r = childrenTitle[0];

                            if (r != null)
                            {
                                DataRow[] childrenText = r.GetChildRows(parentChildTextTitle);

                                if (childrenText != null && childrenText.Length > 0)
                                {
                                    foreach (DataRow rt in childrenText)
                                    {
                                        pdToLoad.Pdp.ProjectTitle = rt[colTextTitle].ToString();
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch
            {
                // No serious consequence of failure here.
            }

            try
            {
                // The record row decides the data layout. A format of "csv", compared
                // case-insensitively, switches the spread type to Triples and links the project to
                // the spread details.
                if ((record != null) && (record.Rows != null) && (record.Rows.Count > 0))
                {
                    DataRow rRecord = record.Rows[0]; // There will only be one.

                    if (record.Columns.Contains("format"))
                    {
                        if (rRecord["format"] != null &&
                            string.Compare(rRecord["format"].ToString(), "csv", true) == 0)
                        {
                            sfd.CftSpread = CSVFileType.Triples;
                            sfd.PdpForTripleS = pdToLoad.Pdp;

                        }
                    }
                    // A skip attribute counts header lines before the data. With skip="2",
                    // DataStartRow becomes 3, while zero, negative or unparsable values keep the
                    // default of 1.
                    if (record.Columns.Contains("skip"))
                    {
                        if (rRecord["skip"] != null &&
                            int.TryParse(rRecord["skip"].ToString(), out int nSkip))
                        {
                            if ((nSkip >= 1) && (nSkip <= Int32.MaxValue))
                            {
                                sfd.DataStartRow = nSkip + 1;
                            }
                        }
                    }

                }
            }
            catch
            {
                // If this fails, well, we have a bigger wotri than we know.
            }

            // CSV data is located by column number in the delimited record; any other format uses
            // fixed character columns by number.
            if (sfd.CftSpread == CSVFileType.Triples)
            {
                pdToLoad.Pdp.HasCSVData = true;
            }
            else
            {
                pdToLoad.Pdp.DataLocationTreatment = DataLocationTreatments.ColumnarByNumber;
            }

            // Each variable row is handled inside its own try, so one bad variable is logged and
            // skipped without stopping the rest.
            foreach (DataRow rVar in variable.Rows)
            {
                // TripleS elements always hold only one variable
                QuestionEntry question = new QuestionEntry();

                // The name is kept unchanged. When it is longer than 28 characters or contains a
                // character listed in IllegalCharsInNames, it is also stored as CSVHeader.
                if (colName != null)
                {
                    question.Name = rVar[colName].ToString();
                    if ((question.Name.Length>28) || (question.Name.IndexOfAny(EntryConstants.IllegalCharsInNames)>=0))
                    {
                        question.CSVHeader = question.Name;
                    }
                }


                // Per-variable working values: the TripleS attributes, the column span and width,
                // the longest code text (intMaxIntCode), spread sub-field details and the raw
                // range texts.
                String strTripleSType = null;
                String strTripleSUse = null;
                String strTripleSFormat = null;
                Int32 intDataLocation = 0;
                Int32 intDataLocationEnd = 0;
                Int32 intMaxWidth = 0;
                Int32 intMaxIntCode = 0;
                Int32 intSubFields = 0;
                Int32 intFieldWidth = 0;

                String strRangeLow = null;
                String strRangeHigh = null;
                int intRangeLow = 0;
                int intRangeHigh = 0;

                // AddRange is set only for single and multiple types and controls whether gaps
                // inside the range get visible numbered responses.
                bool AddRange = false;

                ValueAndTextCollection cvt = null;
                try
                {
                    // Only the first label row is used, and ChooseText picks among its text rows
                    // by language and mode; any failure leaves the question without text.
                    if (parentChildLabel != null)
                    {
                        try
                        {

                            DataRow[] childrenLabel = rVar.GetChildRows(parentChildLabel);

                            if (childrenLabel != null && childrenLabel.Length > 0)
                            {
                                DataRow r = childrenLabel[0];
                                if (r != null)
                                {
                                    DataRow[] childrenText = r.GetChildRows(parentChildTextLabel);

                                    if (childrenText != null && childrenText.Length > 0)
                                    {
                                        question.Text = ChooseText(langPref, childrenText, colTextLabel, colTextLabelLang, colTextLabelMode);
                                    }


                                }
                            }
                        }
                        catch
                        {
                            // I don't believe this is ever serious unless there was no text at all
                        }
                    }

                    // A non-blank filter attribute becomes a base filter on the question, and the
                    // filter block is created on first use.
                    if ((colFilter != null) && (rVar[colFilter] != null)) // Read in variable specific filters
                    {
                        String str1 = rVar[colFilter].ToString();
                        if (!String.IsNullOrWhiteSpace(str1))
                        {
                            BaseFilter qf = new BaseFilter(FilterTypes.Filter, str1);
                            if (question.FiltersApplied == null)
                            { question.FiltersApplied = new FiltersAppliedBlock(); }
                            question.FiltersApplied.AddBase(qf);
                        }
                    }


                    if ((colType != null) && (rVar[colType] != null))
                    {
                        strTripleSType = rVar[colType].ToString();
                    }


                    if ((colUse != null) && (rVar[colUse] != null))
                    {
                        strTripleSUse = rVar[colUse].ToString();
                    }

                    if ((colFormat != null) && (rVar[colFormat] != null))
                    {
                        strTripleSFormat = rVar[colFormat].ToString();
                    }


                    // Start gives the location, and also the CSV column in CSV mode. Finish is
                    // optional and defaults to start. Width is finish minus start plus one, so
                    // start 10 and finish 12 give width 3.
                    if (parentChildPosition != null)
                    {
                        try
                        {

                            DataRow[] childrenPosition = rVar.GetChildRows(parentChildPosition);

                            if (childrenPosition != null && childrenPosition.Length > 0)
                            {
                                DataRow r = childrenPosition[0];
                                if (r != null)
                                {
                                    int i1;
                                    if ((r["start"] != null) && (int.TryParse(r["start"].ToString(), out i1)))
                                    {
                                        if (sfd.CftSpread == CSVFileType.Triples)
                                        {
                                            question.ColumnCSV = i1;
                                        }

                                        intDataLocation = i1;
                                        intDataLocationEnd = intDataLocation;
                                    }
                                    int i2;

                                    if ((r["finish"] != null) && (int.TryParse(r["finish"].ToString(), out i2)))
                                    {
                                        intDataLocationEnd = i2;
                                    }
                                    intMaxWidth = intDataLocationEnd - intDataLocation + 1;
                                }

                            }
                        }
                        catch
                        {
                            // If there is no position data we have a bit of a wotri. But, very improbable
                        }
                    }

                    // An explicit size attribute replaces the width derived from position, but it
                    // does not move intDataLocationEnd; unparsable text leaves the
                    // position-derived width.
                    if ((colSize != null) && (rVar[colSize] != null))  //Explicit code size - usually missing now.
                    {
                        String str1 = rVar[colSize].ToString();
                        try
                        {

                            intMaxWidth = int.Parse(str1.ToString());
                        }
                        catch { }
                    }

                    question.DataLocation = intDataLocation;

                    // RecordLength grows to the largest finish column seen. With finishes 30 and
                    // then 42 it ends at 42, and it is never set when no finish exceeds 5.
                    if (intDataLocationEnd > MaxColumnUsed)
                    {
                        MaxColumnUsed = intDataLocationEnd;
                        pdToLoad.Pdp.RecordLength = MaxColumnUsed;
                    }

                    // A spread splits the variable's columns into equal sub-fields. With a missing
                    // width, a total width of 6 and 3 sub-fields give a field width of 2.
                    if (parentChildSpread != null) // Structured columns
                    {
                        try
                        {

                            DataRow[] childrenSpread = rVar.GetChildRows(parentChildSpread);

                            if (childrenSpread != null && childrenSpread.Length > 0)
                            {
                                DataRow r = childrenSpread[0];
                                if (r != null)
                                {
                                    int i1;
                                    if ((r["subfields"] != null) && (int.TryParse(r["subfields"].ToString(), out i1) && ((i1 >= 1) && (i1 <= Int32.MaxValue))))
                                    {
                                        intSubFields = i1;
                                    }
                                    int i2;

                                    if ((r["width"] != null) && (int.TryParse(r["width"].ToString(), out i2)) && ((i2 >= 1) && (i2 <= Int32.MaxValue)))
                                    {
                                        intFieldWidth = i2;
                                    }

                                    if (intFieldWidth == 0)
                                    {
                                        intFieldWidth = intMaxWidth / intSubFields;
                                    }

                                    // A single sub-field is treated as an ordinary single variable
                                    // of that field width. Resetting the spread counts to zero
                                    // sends it down the non-spread paths below.
                                    if (intSubFields == 1)
                                    {
                                        strTripleSType = "single";
                                        intMaxWidth = intFieldWidth;
                                        intSubFields = 0;
                                        intFieldWidth = 0;
                                    }
                                }

                            }
                        }
                        catch
                        {
                            // If there is no position data we have a bit of a wotri. But, very improbable
                        }
                    }



                    // The range from and to values are kept as raw strings because different types
                    // later parse them in different ways, either as integers or with decimal
                    // points.
                    if (parentChildValues != null)
                    {
                        try
                        {

                            DataRow[] childrenValues = rVar.GetChildRows(parentChildValues);

                            if (childrenValues != null && childrenValues.Length > 0)
                            {

                                DataRow r = childrenValues[0];
                                if (r != null)
                                {
                                    DataRow[] childrenRange = r.GetChildRows(parentChildRange);

                                    if (childrenRange != null && childrenRange.Length > 0)
                                    {
                                        DataRow rRange = childrenRange[0];

                                        if (rRange["from"] != null)
                                        {
                                            strRangeLow = rRange["from"].ToString();
                                        }

                                        if (rRange["to"] != null)
                                        {
                                            strRangeHigh = rRange["to"].ToString();
                                        }
                                    }

                                    DataRow[] childrenValue = r.GetChildRows(parentChildValue);

                                    if (childrenValue != null && childrenValue.Length > 0)
                                    {
                                        // Each value element becomes one ValueAndText in input
                                        // order, except a zero code under ZeroIsReject, which is
                                        // held back and appended last.
                                        cvt = new ValueAndTextCollection();

                                        ValueAndText cvtReject = null; // If there is a legal value zero value to be processed as reject, it has to go to the end

                                        foreach (DataRow rValue in childrenValue)
                                        {
                                            if (rValue["code"] != null)
                                            {
                                                int i = 0;
                                                String strSank = rValue["code"].ToString();

                                                // Literal codes are kept as text only, with Number
                                                // left at 0, and their length sets intMaxIntCode so
                                                // CSV fields can be widened to fit the longest code.
                                                if (strTripleSFormat == "literal")
                                                {
                                                    int n1 = strSank.Length;
                                                    if (n1 > intMaxIntCode) // Overloaded field
                                                    {
                                                        intMaxIntCode = n1;
                                                    }
                                                }
                                                else if (
                                                    int.TryParse(strSank, out i))
                                                {
                                                    // The digit count comes from the parsed integer, so
                                                    // "007" counts as 1 and "-5" counts as 2.
                                                    int n1 = i.ToString().Length;

                                                    if (n1 > intMaxIntCode) // Overloaded field
                                                    {
                                                        intMaxIntCode = n1;
                                                    }
                                                    // Zero is mapped to Int32.MaxValue as a marker,
                                                    // which sorts after every real code and keeps it out
                                                    // of the 1 to 30000 checks; it is turned back into 0
                                                    // just before a test condition is built.
                                                    if (ZeroIsReject && i == 0)
                                                    {
                                                        i = Int32.MaxValue;
                                                    }

                                                }

                                                // We force an int as the code value but in theory there is no need. It is now for surveyEditor use anyway

                                                String strText = "";

                                                if (parentChildTextValue != null)
                                                {
                                                    DataRow[] childrenText = rValue.GetChildRows(parentChildTextValue);

                                                    if (childrenText != null && childrenText.Length > 0)
                                                    {
                                                        strText = ChooseText(langPref, childrenText, colTextValue, colTextValueLang, colTextValueMode); ;
                                                    }

                                                }
                                                // A code that is neither literal nor a valid integer
                                                // keeps Number 0, which later makes the single and
                                                // multiple range checks fail.
                                                ValueAndText crr = new ValueAndText(strSank, i, strText);

                                                // The score keeps its original text, but only when
                                                // it parses as a floating-point number in the
                                                // current culture; otherwise Score stays null.
                                                if (rValue["score"] != null)
                                                {
                                                    String strS = rValue["score"].GetStringFromDR();
                                                    double d1;
                                                    if (!String.IsNullOrWhiteSpace(strS) && Double.TryParse(strS, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out d1))
                                                    {
                                                        crr.Score = strS;
                                                    }
                                                }


                                                // If several codes parse to zero, each one
                                                // overwrites the held reject, so only the last of
                                                // them is appended.
                                                if (ZeroIsReject && i == Int32.MaxValue)
                                                {
                                                    cvtReject = crr;
                                                }
                                                else
                                                {
                                                    cvt.Add(crr);
                                                }
                                            }
                                        }
                                        if (cvtReject != null) // Do reject last as options emit in the same order as they are input. As per specifications the only significance is after sorting by number.
                                        {
                                            cvt.Add(cvtReject);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    {
                        // The first quantity variable with a width that is marked use="serial", or
                        // whose name passes IsSerialName, becomes the project serial. IsSerial
                        // keeps any later candidate from replacing it.
                        bool SerialAlready = false;

                        if (!IsSerial && string.Compare(strTripleSType, "quantity", true) == 0 &&
                            intMaxWidth > 0)
                        {
                            if (string.Compare(strTripleSUse, "serial", true) == 0 ||
                                question.Name.IsSerialName())
                            {
                                SerialAlready = true;
                            }
                        }

                        // The range defaults to 1..1 and each bound is taken only if it parses as
                        // an integer between 1 and 30000. NumberStyles.Integer rejects decimal
                        // points, so from="1" to="12" gives 1..12 but "1.5" keeps the default.
                        int curMin = 1;
                        int curMax = 1;
                        if (string.Compare(strTripleSType, "single", true) == 0 || string.Compare(strTripleSType, "multiple", true) == 0)
                        {
                            if (double.TryParse(strRangeLow, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out double dbr) && dbr >= 1 && dbr <= 30000 )
                            {
                                dbr = Math.Round(dbr);
                                curMin = (int)dbr;
                            }

                            if (double.TryParse(strRangeHigh, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out double drr) && drr >= 1 && drr <=30000)
                            {
                                drr = Math.Round(drr);
                                curMax =(int)drr;
                            }
                           
                            AddRange = true;
                        }

                        if (string.Compare(strTripleSType, "single", true) == 0 || string.Compare(strTripleSType, "multiple", true) == 0)
                        {
                            // In CSV mode the field must be wide enough for the longest code, so
                            // codes up to "12" make the width at least 2.
                            if (sfd.CftSpread == CSVFileType.Triples)
                            {
                                if (intMaxWidth < intMaxIntCode)
                                {
                                    intMaxWidth = intMaxIntCode;
                                }
                            }
                        }

                        // A serial adds no entry to the project. It only sets the project's serial
                        // column, location and width, widened to the longest range text, so width
                        // 4 with a to value of "100000" gives 6.
                        if (SerialAlready == true)
                        {
                            // Skip the variable as it's part of a serial
                            {
                                IsSerial = true;
                                pdToLoad.Pdp.columnCSVSerial = question.ColumnCSV;
                                pdToLoad.Pdp.LocationSerial = question.DataLocation;
                                pdToLoad.Pdp.WidthSerial = intMaxWidth;
                                if ((strRangeLow != null) && (strRangeLow.Length > pdToLoad.Pdp.WidthSerial)
                                    )
                                {
                                    pdToLoad.Pdp.WidthSerial = strRangeLow.Length;
                                    
                                }

                                if ((strRangeHigh != null) && (strRangeHigh.Length > pdToLoad.Pdp.WidthSerial)
                                     )
                                {
                                    pdToLoad.Pdp.WidthSerial = strRangeHigh.Length;
                                }

                                pdToLoad.Pdp.EntryLocsGlobalChanged();
                            }
                        }


                        else
                        {
                            // A single variable is kept as a direct single-code question only when
                            // every code is a number from 1 to 30000, apart from the reject
                            // marker; literal codes always fail this check.
                            if (string.Compare(strTripleSType, "single", true) == 0)
                            {
                                bool bSingleOK = true;
                                // Don't add variable if there are non-integer response values or response values outside range 1 to 30,000
                                if (strTripleSFormat == "literal")
                                {
                                    bSingleOK = false;
                                }
                                else
                                {
                                    if (cvt != null)
                                    {
                                        foreach (ValueAndText v1 in cvt)
                                        {
                                            if ((v1.Number <= 0 || v1.Number > 30000))
                                            {
                                                if (!ZeroIsReject || (v1.Number != Int32.MaxValue))
                                                {
                                                    bSingleOK = false;
                                                    break;
                                                }
                                               
                                            }
                                        }
                                    }
                                }

                                // The fallback is a hidden raw question read as characters, or as
                                // punches for numeric codes, plus a computed variable V_<name>
                                // whose responses each test the raw question for one code.
                                if (!bSingleOK)
                                {
                                    if (strTripleSFormat == "literal") // No range, valid things go into swt
                                    {
                                        question.AnswerType = AnswerType.Character;
                                    }
                                    else
                                    {
                                        question.AnswerType = AnswerType.SingleMultiPunch;
                                    }
                                    question.DataWidth = intMaxWidth;
                                    AddToHideGroup(pdToLoad.Pdp, question);
                                    pdToLoad.Pdp.AddEntry(question, true);

                                    // Add a compuser that outputs the variable content as a single-punch

                                    VariableEntry variableEntry = new VariableEntry();
                                    variableEntry.Name = "V_" + question.Name;
                                    variableEntry.Text = question.Text;

                                    if (string.Compare(strTripleSType, "single", true) == 0)
                                    {
                                        variableEntry.AnswerType = AnswerType.SingleCode;
                                    }
                                    else if (string.Compare(strTripleSType, "multiple", true) == 0)
                                    {
                                        variableEntry.AnswerType = AnswerType.MultiCode;
                                    }

                                    if (cvt != null)
                                    {
                                        variableEntry.ResponseListMake();
                                        foreach (ValueAndText l in cvt)
                                        {
                                            VariableResponse rr = new VariableResponse();
                                            rr.Text = l.Text;
                                            // Responses are numbered 1, 2, 3 and so on in cvt
                                            // order, so the held reject, appended last, always
                                            // gets the highest number.
                                            rr.ResponseNumber = variableEntry.ResponseList.Count + 1;
                                            if (l.Score != null)
                                            {
                                                rr.ScoreAsText = l.Score;
                                            }

                                            rr.dtc = new DefTestCollection();
                                            // Literal codes are compared as text through the
                                            // stored Literal, and numeric codes are compared by
                                            // value.
                                            if (strTripleSFormat == "literal")
                                            {
                                                DefTestCharacter dtl = new DefTestCharacter(question.Name, false, l.Literal);
                                                rr.dtc.Add(dtl);
                                            }
                                            else
                                            {
                                                // The marker is put back to 0 in place; cvt belongs
                                                // to this variable only, so nothing else sees the
                                                // change.
                                                if (ZeroIsReject && (l.Number == Int32.MaxValue))
                                                {
                                                    l.Number = 0; // Final correction just as we are ready to use a 1 or two column numeric representation
                                                }
                                                DefTestValue dtr = new DefTestValue(question.Name, false, DefTestTypes.Equal, (double)l.Number);

                                                dtr.DefToInteger();
                                                rr.dtc.Add(dtr);
                                            }

                                            rr.dtc.DefinitionStatus = DefStatus.PureValid;
                                            rr.dtc.ReplaceSyntax();
                                            variableEntry.ResponseList.Add(rr);
                                        }
                                    }
                                    pdToLoad.Pdp.AddEntry(variableEntry, true);
                                }
                                else
                                {
                                    // The response list is indexed by code, with gaps filled by
                                    // placeholders that show their number when inside
                                    // curMin..curMax and refuse input otherwise. With codes 1, 2,
                                    // 5 and range 1..5, placeholders 3 and 4 carry the texts "3"
                                    // and "4".
                                    question.AnswerType = AnswerType.SingleCode;
                                    question.DataWidth = intMaxWidth;

                                    question.ResponseListMake();
                                    int lastval = 0;
                                    QuestionResponse extraResponse = null;

                                    if (cvt != null)
                                    {
                                        foreach (ValueAndText v1 in cvt)
                                        {
                                            if (ZeroIsReject && (v1.Number == Int32.MaxValue))
                                            {
                                                extraResponse = new QuestionResponse();
                                                extraResponse.RejectSupplemental = true;
                                                extraResponse.Text = v1.Text;
                                                if (v1.Score != null)
                                                {
                                                    extraResponse.ScoreAsText = v1.Score;
                                                }
                                            }
                                            else
                                            {
                                                lastval++;
                                                while (v1.Number > lastval)
                                                {
                                                    QuestionResponse r1 = new QuestionResponse();
                                                    if (AddRange && lastval>=curMin && lastval <= curMax)
                                                    {
                                                        r1.Text = lastval.ToString();
                                                    }
                                                    else
                                                    {
                                                        r1.RefuseInput = true;
                                                    }
                                                    r1.ResponseNumber = lastval++;
                                                    question.ResponseList.Add(r1);
                                                }

                                                QuestionResponse response = new QuestionResponse();
                                                response.Text = v1.Text;
                                                if (v1.Score != null)
                                                {
                                                    response.ScoreAsText = v1.Score;
                                                }
                                                response.ResponseNumber = v1.Number;

                                                // This handles codes out of order. For codes 3 then
                                                // 1, the first pass fills slots 1 and 2 and adds 3;
                                                // code 1 then replaces slot 1, and lastval drops
                                                // back to 3.
                                                if (v1.Number <= question.ResponseList.Count)
                                                {
                                                    // Replace a created blank slot with a valid one
                                                    question.ResponseList[v1.Number - 1] = response;
                                                    lastval--;
                                                }
                                                else
                                                {
                                                    question.ResponseList.Add(response);
                                                }
                                            }
                                        }
                                    }

                                    // Keys are allocated again further on, after padding and the
                                    // reject response have been appended.
                                    question.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);

                                    // Pad in range spaces
                                    if (AddRange)
                                    {
                                        // The range is padded only below 1000. Codes 1..3 with
                                        // range to 5 add responses 4 and 5, and a reject response
                                        // would then be numbered 6.
                                        while (curMax < 1000 && curMax > lastval)
                                        {
                                            QuestionResponse r1 = new QuestionResponse();
                                            r1.ResponseNumber = ++lastval;
                                            if (lastval >= curMin)
                                            {
                                                r1.Text = lastval.ToString();
                                            }
                                            else
                                            {
                                                r1.RefuseInput = true;
                                            }
                                            question.ResponseList.Add(r1);
                                        }
                                    }

                                    if (extraResponse != null)
                                    {
                                        extraResponse.ResponseNumber = lastval + 1;
                                        question.ResponseList.Add(extraResponse);
                                    }

                                    question.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
                                    pdToLoad.Pdp.AddEntry(question, true);
                                }
                            }
                            else if (string.Compare(strTripleSType, "multiple", true) == 0)
                            {

                                // The same eligibility check as for single variables decides
                                // whether multiple codes can be read directly.
                                bool bSingleOK = true;
                                // Don't add variable if there are non-integer response values or response values outside range 1 to 30,000
                                if (strTripleSFormat == "literal")
                                {
                                    bSingleOK = false;
                                }
                                else
                                {
                                    if (cvt != null)
                                    {
                                        foreach (ValueAndText v1 in cvt)
                                        {
                                            if ((v1.Number <= 0) || (v1.Number > 30000))
                                            {
                                                if (!ZeroIsReject||v1.Number !=Int32.MaxValue)
                                                {
                                                    bSingleOK = false;
                                                    break;
                                                }
                                                
                                            }
                                        }
                                    }
                                }


                                if (intSubFields > 0)
                                {
                                    // Sub-variables are created when the codes cannot be read
                                    // directly or a field is wider than 4. At location 20 with
                                    // width 2 and 3 sub-fields, Q_1, Q_2 and Q_3 sit at columns
                                    // 20, 22 and 24, all hidden.
                                    if (!bSingleOK || intFieldWidth > 4) // OK - add sub-variables and a master variable
                                    {
                                        for (int i = 1; i <= intSubFields; i++)
                                        {
                                            // Each sub-variable starts as a clone of the question,
                                            // so it inherits text and filters before its name,
                                            // type, location and width are set.
                                            QuestionEntry questioni = (QuestionEntry)question.Clone();

                                            questioni.Name = question.Name + "_" + i.ToString();
                                            if (strTripleSFormat == "literal") // No range, valid things go into swt
                                            {
                                                questioni.AnswerType = AnswerType.Character;
                                            }
                                            else
                                            {
                                                questioni.AnswerType = AnswerType.SingleMultiPunch;
                                            }
                                            questioni.DataLocation = question.DataLocation + (i - 1) * intFieldWidth;
                                            questioni.DataWidth = intFieldWidth;
                                            AddToHideGroup(pdToLoad.Pdp, questioni);
                                            pdToLoad.Pdp.AddEntry(questioni, true);
                                        }

                                        // Add a compuser that outputs the variable content as a single-punch

                                        VariableEntry variableEntry = new VariableEntry();
                                        variableEntry.Name = "V_" + question.Name;

                                        variableEntry.Text = question.Text;
                                        variableEntry.AnswerType = AnswerType.MultiCode;

                                        if (cvt != null)
                                        {
                                            variableEntry.ResponseListMake();


                                            foreach (ValueAndText l in cvt)
                                            {
                                                VariableResponse rr = new VariableResponse();

                                                rr.Text = l.Text;

                                                // Each response of the computed multi-code variable
                                                // is true when any one sub-field holds its code,
                                                // using the Or chain built below.
                                                rr.ResponseNumber = variableEntry.ResponseList.Count + 1;
                                                if (l.Score != null)
                                                {
                                                    rr.ScoreAsText = l.Score;
                                                }
                                                rr.dtc = new DefTestCollection();

                                                for (int i = 1; i <= intSubFields; i++)
                                                {
                                                    if (i > 1)
                                                    {
                                                        // Each response condition is built as an Or chain,
                                                        // with one equality test per subfield, such as "Q_1
                                                        // = v Or Q_2 = v".
                                                        rr.dtc.Add(new DefTest(DefTestTypes.Or));
                                                    }

                                                    if (strTripleSFormat == "literal")
                                                    {
                                                        // The literal branch tests the same per-subfield
                                                        // name as the numeric branch.
                                                        DefTestCharacter dtl = new DefTestCharacter(question.Name + "_" + i.ToString(), false, l.Literal);
                                                        rr.dtc.Add(dtl);
                                                    }
                                                    else
                                                    {
                                                        // Setting the marker back to 0 on the first
                                                        // sub-field also serves the later ones, because
                                                        // l.Number keeps the new value.
                                                        if (ZeroIsReject && (l.Number == Int32.MaxValue))
                                                        {
                                                            l.Number = 0; // Final correction just as we are ready to use a 1 or two column numeric representation
                                                        }

                                                        DefTestValue dtr = new DefTestValue(question.Name + "_" + i.ToString(), false, DefTestTypes.Equal, (double)l.Number);
                                                        dtr.DefToInteger();
                                                        rr.dtc.Add(dtr);
                                                    }

                                                }
                                                rr.dtc.DefinitionStatus = DefStatus.PureValid;
                                                rr.dtc.ReplaceSyntax();
                                                variableEntry.ResponseList.Add(rr);
                                            }
                                        }
                                        pdToLoad.Pdp.AddEntry(variableEntry, true);

                                    }
                                    else  // We have to give some thought here. We are looking at a multi - code

                                    {
                                        // Directly readable codes in narrow fields become one
                                        // multi-code question that repeats intSubFields times at
                                        // intFieldWidth columns each.
                                        question.AnswerType = AnswerType.MultiCode;
                                        question.DataWidth = intFieldWidth;
                                        question.DataRepeats = intSubFields;
                                        question.ResponseListMake();

                                        int lastval = 0;
                                        QuestionResponse extraResponse = null;

                                        // First - some things do get in, we have contradictory evidence about ranges that flood the ResponseList. May be that the order cant be guratanteed.
                                        if (cvt != null)
                                        {
                                            // Sorting puts codes in ascending order with the
                                            // reject marker last, so gap filling only moves
                                            // forward and needs no slot replacement.
                                            cvt.Sort();

                                            foreach (ValueAndText v1 in cvt)
                                            {
                                                if (ZeroIsReject && (v1.Number == Int32.MaxValue))
                                                {
                                                    extraResponse = new QuestionResponse();

                                                    extraResponse.RejectSupplemental = true;
                                                    extraResponse.Text = v1.Text;

                                                    if (v1.Score != null)
                                                    {
                                                        extraResponse.ScoreAsText = v1.Score;
                                                    }
                                                }

                                                else
                                                {
                                                    lastval++;
                                                    while (v1.Number > lastval)
                                                    {
                                                        QuestionResponse r1 = new QuestionResponse();

                                                        if (AddRange && lastval >= curMin && lastval <= curMax)
                                                        {
                                                            r1.Text = lastval.ToString();
                                                        }
                                                        else
                                                        {
                                                            r1.RefuseInput = true;
                                                        }
                                                        r1.ResponseNumber = lastval++;
                                                        question.ResponseList.Add(r1);
                                                    }

                                                    QuestionResponse response = new QuestionResponse();

                                                    response.Text = v1.Text;
                                                    response.ResponseNumber = v1.Number;
                                                    if (v1.Score != null)
                                                    {
                                                        response.ScoreAsText = v1.Score;
                                                    }
                                                    question.ResponseList.Add(response);
                                                }
                                            }

                                        }

                                        // Pad in range spaces
                                        if (AddRange)
                                        {
                                            // Padding here has no upper cap and stops at curMax;
                                            // ranges are limited to 30000 where they are parsed.
                                            while (curMax > lastval)
                                            {
                                                QuestionResponse r1 = new QuestionResponse();
                                                r1.ResponseNumber = ++lastval;
                                                if (AddRange && lastval >= curMin && lastval <= curMax)
                                                {
                                                    r1.Text = lastval.ToString();
                                                }
                                                else
                                                {
                                                    r1.RefuseInput = true;
                                                }

                                                question.ResponseList.Add(r1);
                                            }
                                        }

                                        if (extraResponse != null)
                                        {
                                            extraResponse.ResponseNumber = lastval + 1;
                                            question.ResponseList.Add(extraResponse);
                                        }

                                        question.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);

                                        pdToLoad.Pdp.AddEntry(question, true);
                                    }
                                }
                                else  // We have to give some thought here. We are looking at a multi - code with the member column data as part of the variable definition.
                                {

                                    // Without a spread, each response occupies its own column:
                                    // response n is read at DataLocation plus n minus 1, and a '1'
                                    // there marks it as chosen.
                                    question.AnswerType = AnswerType.MultiCode;

                                    // Treat column storage in this class of TripleS file as column 
                                    question.IndividualLocations = true;

                                    question.ResponseListMake();

                                    int lastval = 0;
                                    QuestionResponse extraResponse = null;

                                    // First - some things do get in, we have contradictory evidence about ranges that flood the ResponseList. May be that the order cant be guratanteed.
                                    if (cvt != null)
                                    {
                                        cvt.Sort();

                                        foreach (ValueAndText v1 in cvt)
                                        {
                                            if (ZeroIsReject && (v1.Number == Int32.MaxValue))
                                            {
                                                extraResponse = new QuestionResponse();

                                                extraResponse.RejectSupplemental = true;
                                                extraResponse.Text = v1.Text;

                                                if (v1.Score != null)
                                                {
                                                    extraResponse.ScoreAsText = v1.Score;
                                                }
                                            }

                                            else
                                            {
                                                lastval++;
                                                while (v1.Number > lastval)
                                                {
                                                    // Outside CSV mode, responses past the variable's
                                                    // column width cannot be stored. Filling stops once
                                                    // lastval exceeds intMaxWidth, and the check after
                                                    // the loop ends the scan of codes entirely.
                                                    if (lastval > intMaxWidth && (sfd.CftSpread != CSVFileType.Triples))
                                                    {
                                                        break;
                                                    }

                                                    QuestionResponse r1 = new QuestionResponse();


                                                    if (AddRange && lastval >= curMin && lastval <= curMax)
                                                    {
                                                        r1.Text = lastval.ToString();
                                                    }
                                                    else
                                                    {
                                                        r1.RefuseInput = true;
                                                    }
                                                    r1.ResponseNumber = lastval++;
                                                    r1.DataLocationPlusValue = r1.ResponseNumber - 1;
                                                    r1.DataCodeAsCharUser = '1';
                                                    question.ResponseList.Add(r1);
                                                }

                                                // Logically you could recover a non-CSV multicode from damaged files in this manner, but - I don't.
                                                if ((sfd.CftSpread != CSVFileType.Triples) && (lastval > intMaxWidth))
                                                {
                                                    break;
                                                }

                                                QuestionResponse response = new QuestionResponse();

                                                response.Text = v1.Text;
                                                response.ResponseNumber = v1.Number;
                                                if (v1.Score != null)
                                                {
                                                    response.ScoreAsText = v1.Score;
                                                }

                                                response.DataLocationPlusValue = response.ResponseNumber - 1;
                                                response.DataCodeAsCharUser = '1';
                                                question.ResponseList.Add(response);
                                            }
                                        }

                                    }

                                    if (AddRange)
                                    {
                                        // Range padding obeys the same column-width limit outside
                                        // CSV mode and checks it before each new response is
                                        // added.
                                        while (curMax > lastval)
                                        {
                                            // Logically you could recover a non-CSV multicode from damaged files in this manner, but - I don't.
                                            if (lastval > intMaxWidth && (sfd.CftSpread != CSVFileType.Triples))
                                            {
                                                break;
                                            }

                                            QuestionResponse r1 = new QuestionResponse();
                                            r1.ResponseNumber = ++lastval;

                                            if (AddRange && lastval >= curMin && lastval <= curMax)
                                            {
                                                r1.Text = lastval.ToString();
                                            }
                                            else
                                            {
                                                r1.RefuseInput = true;
                                            }
                                            r1.DataLocationPlusValue = r1.ResponseNumber - 1;
                                            r1.DataCodeAsCharUser = '1';
                                            question.ResponseList.Add(r1);
                                        }
                                    }

                                    if (extraResponse != null)
                                    {
                                        extraResponse.ResponseNumber = lastval + 1;
                                        question.ResponseList.Add(extraResponse);
                                    }

                                    question.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
                                    pdToLoad.Pdp.AddEntry(question, true);
                                }
                            }
                            else if (string.Compare(strTripleSType, "character", true) == 0)
                            {
                                // Character variables take their width from position or size and
                                // need no response list.
                                question.AnswerType = AnswerType.Character;
                                question.DataWidth = intMaxWidth;
                                pdToLoad.Pdp.AddEntry(question, true);
                            }
                            else if (string.Compare(strTripleSType, "logical", true) == 0)
                            {
                                // This should be in conjunction with a filter with the same basename
                                string strName = question.Name;
                                // A logical variable becomes a one-column raw question named
                                // <name>__ plus a filter under the original name that is true when
                                // that column holds 1.
                                question.Name = strName + "__";
                                question.AnswerType = AnswerType.SingleMultiPunch;
                                question.DataWidth = 1;
                                pdToLoad.Pdp.AddEntry(question, true);

                                FilterEntry filterEntry = new FilterEntry(); // Result is not controlled by setting ans to carry forward
                                filterEntry.Name = strName;
                                filterEntry.Text = question.Text;
                                filterEntry.dtc = new DefTestCollection();

                                DefTestValue dtr = new DefTestValue(question.Name, false, DefTestTypes.Equal, 1.0);

                                dtr.DefToInteger();

                                filterEntry.dtc.Add(dtr);

                                filterEntry.dtc.DefinitionStatus = DefStatus.PureValid;
                                filterEntry.dtc.ReplaceSyntax();

                                pdToLoad.Pdp.AddEntry(filterEntry, true);

                            }
                            else if (string.Compare(strTripleSType, "quantity", true) == 0)
                            {
                                // A quantity marked for weight use is renamed to CON_Weight_Name.
                                if (string.Compare(strTripleSUse, "weight", true) == 0)
                                {
                                    string s1 = question.Name;
                                    question.Name = AllTexts.CON_Weight_Name;
                                }
                                // A decimal point in either range bound selects the General type,
                                // whose bounds are stored as rounded integers parsed with the
                                // invariant culture.
                                if (((strRangeLow != null) && (strRangeLow.IndexOf('.') >= 0))
                                    || ((strRangeHigh != null) && (strRangeHigh.IndexOf('.') >= 0))
                                )
                                {
                                    question.AnswerType = AnswerType.General;
                                    question.DataWidth = intMaxWidth;


                                    if (strRangeLow != null)
                                    {
                                        // In CSV mode the width grows to fit the bound's text, so
                                        // a range to "1000.50" needs at least 7 characters.
                                        if (sfd.CftSpread == CSVFileType.Triples)
                                        {
                                            if (strRangeLow.Length > question.DataWidth)
                                            {
                                                question.DataWidth = strRangeLow.Length;
                                            }
                                        }
                                        
                                        // Math.Round rounds halves to even, so a range of "0.5" to
                                        // "99.9" is stored as "0" to "100"; values outside the int
                                        // range are dropped.
                                        if (double.TryParse(strRangeLow, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double dbl))
                                        {
                                            
                                            dbl = Math.Round(dbl);
                                            if (dbl >= Int32.MinValue && dbl <= Int32.MaxValue)
                                            {
                                                question.ValidRangeLow = ((int)dbl).ToString();
                                            }
                                        }
                                    }

                                    if (strRangeHigh != null)
                                    {
                                        if (sfd.CftSpread == CSVFileType.Triples )
                                        {
                                            if (strRangeHigh.Length > question.DataWidth)
                                            {
                                                question.DataWidth = strRangeHigh.Length;
                                            }
                                        }
                                        
                                        if (double.TryParse(strRangeHigh, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out double dbl))
                                        {
                                            dbl = Math.Round(dbl);
                                            if (dbl >= Int32.MinValue && dbl <= Int32.MaxValue)
                                            {
                                                question.ValidRangeHigh = ((int)dbl).ToString();
                                            }
                                        }
                                    }
                                    if (cvt != null)
                                    {
                                        // Labelled quantity values become responses numbered one
                                        // after another in sorted order, each keyed by its code
                                        // text. Codes 98 and 99 give responses 1 and 2 with input
                                        // keys "98" and "99".
                                        question.ResponseListMake();
                                        cvt.Sort();
                                        foreach (ValueAndText v1 in cvt)
                                        {
                                            QuestionResponse r1 = new QuestionResponse();

                                            r1.Text = v1.Text;

                                            r1.ResponseNumber = question.ResponseList.HighestResponseNumber + 1; // Critical
                                            if (v1.Score != null)
                                            {
                                                r1.ScoreAsText = v1.Score;
                                            }
                                            r1.InputKey = v1.Number.ToString();
                                            question.ResponseList.Add(r1);
                                        }
                                        question.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
                                    }

                                    pdToLoad.Pdp.AddEntry(question, true);
                                }
                                else
                                {
                                    // Integer quantities keep the range strings exactly as written
                                    // in the file.
                                    question.AnswerType = AnswerType.SingleMultiPunch;

                                    question.DataWidth = intMaxWidth;

                                    if (strRangeLow != null)
                                    {
                                        if (sfd.CftSpread == CSVFileType.Triples)
                                        {
                                            if (strRangeLow.Length > question.DataWidth)
                                            {
                                                question.DataWidth = strRangeLow.Length;
                                            }
                                        }
                                        question.ValidRangeLow = strRangeLow;
                                    }

                                    if (strRangeHigh != null)
                                    {
                                        if (sfd.CftSpread == CSVFileType.Triples )
                                        {
                                            if (strRangeHigh.Length > question.DataWidth)
                                            {
                                                question.DataWidth = strRangeHigh.Length;
                                            }
                                        }
                                        question.ValidRangeHigh = strRangeHigh;
                                    }

                                    if (cvt != null)
                                    {
                                        question.ResponseListMake();
                                        cvt.Sort();
                                        foreach (ValueAndText v1 in cvt)
                                        {
                                            QuestionResponse r1 = new QuestionResponse();

                                            r1.Text = v1.Text;

                                            r1.ResponseNumber = question.ResponseList.HighestResponseNumber + 1; // Critical
                                            if (v1.Score != null)
                                            {
                                                r1.ScoreAsText = v1.Score;
                                            }
                                            r1.InputKey = v1.Number.ToString(); ;
                                            question.ResponseList.Add(r1);
                                        }
                                        question.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
                                    }

                                    pdToLoad.Pdp.AddEntry(question, true);
                                }
                            }
                            else if (string.Compare(strTripleSType, "date", true) == 0)
                            {
                                // Dates are given a fixed width of 8 characters and times a fixed
                                // width of 6.
                                question.AnswerType = AnswerType.Date;
                                question.DataWidth = 8;

                                pdToLoad.Pdp.AddEntry(question, true);

                            }
                            else if (string.Compare(strTripleSType, "time", true) == 0)
                            {
                                question.AnswerType = AnswerType.Time;
                                question.DataWidth = 6;

                                pdToLoad.Pdp.AddEntry(question, true);
                            }
                            else
                            {
                                // Any other type is logged as ignored, including a missing type
                                // attribute, because comparing a null string with each name never
                                // returns zero.
                                elLog.AddFault(question.Name, AllTexts.ERR_Entry_Ignored);
                            }

                        }

                    }
                }
                catch (Exception ex) // Fault recovery at question entry level 
                {
                    // Per-variable recovery: the fault names the variable, and entries already
                    // added for it before the exception remain in the project.
                    elLog.AddFault(question.Name, AllTexts.ERR_Entry_Ignored, ex);
                }
            }

            // The DataSet is only needed during the import and is disposed once every variable has
            // been processed.
            ds.Dispose();
        }


        /// <summary>
        /// The language picker, apart so the load runs where WPF is missing (Mono).
        /// </summary>
        private static string ChooseLanguage(ProjectDetailsPortable Pdp, ProjectSettings psMain, string[] arLanguages)
        {
            // The picker is offered the listed languages. A choice is returned only when
            // ShowDialog yields true, so cancelling or closing gives null, which means no language
            // preference.
            WpfChooseFromList ff = new WpfChooseFromList(Pdp, psMain, arLanguages);
            return ff.ShowDialog() == true ? ff.strValueToReturn : null;
        }

        private static void AddToHideGroup(ProjectDetailsPortable Pdp, QuestionEntry qe)
        {
            // All hidden raw questions share the "HIDE" entry group, which is fetched from the
            // project by that name.
            EntryGroup eg = Pdp.GetEntryGroup("HIDE", true);

            // The question's group collection is created on first use before the group is added.
            if (qe.EntryGroupCollection == null)
            { qe.EntryGroupCollection = new EntryGroupCollection(); }

            qe.EntryGroupCollection.Add(eg);

        }


        /// <summary>
        /// Picks one text from several rows. A lone row wins outright. With a preference, the first
        /// row with mode "interview" in that language wins, then the first row in that language.
        /// Without one, the first interview row wins, and otherwise the first row is used. For rows
        /// (en, paper) and (en, interview) with preference "en", the second is chosen.
        /// </summary>
        private static string ChooseText(string langPref, DataRow[] rTextAll, DataColumn colText, DataColumn colLang, DataColumn colMode)
        {
            try
            {
                if (rTextAll.Length == 1)
                {
                    return rTextAll[0][colText].ToString();  // Only one. Doesn't matter what it is.
                }



                if (langPref != null) // Some pedantic language/response preference to be imposed
                {
                    foreach (DataRow r in rTextAll)
                    {
                        if (r[colMode].ToString() == "interview" && r[colLang].ToString() == langPref)
                        {
                            return r[colText].ToString();
                        }
                    }
                    // Bad check - should be very unusual but - with "cardsvy" we get choice of prinrary orientation fror the whole file,
                    //  so for most variables there is no interview mode in the text label.


                    foreach (DataRow r in rTextAll)
                    {
                        if (r[colLang].ToString() == langPref)
                        {
                            return r[colText].ToString();
                        }
                    }

                }
                else
                {
                    // No specific language choice but, no interview modes. Check for that as well.

                    foreach (DataRow r in rTextAll)
                    {
                        if (r[colMode].ToString() == "interview")
                        {
                            return r[colText].ToString();
                        }
                    }
                }

                return rTextAll[0][colText].ToString();  // Get first. 
                                                         // This is a bad fallback, It would mean that the file DTD was different from the files supporting the same.
            }
            catch (Exception ex)
            {
                // Any exception, such as a null column passed to the DataRow indexer, is rethrown
                // with its stack intact, and the caller's own try block deals with it.
                throw;
            }
        }



        /// <summary>
        /// One code and label pair. Literal is the code as written, Number is its integer value (0
        /// for literal or unparsed codes, Int32.MaxValue for a reject zero), and Score is the score
        /// text or null.
        /// </summary>
        internal class ValueAndText : IComparable
        {
            public int Number;
            public string Literal;
            public string Text;
            public string Score;
            /// <summary>
            /// Score always starts as null and is set afterwards, only when the file gives a
            /// numeric score.
            /// </summary>
            public ValueAndText(string LiteralNew, int NumberNew, string TextNew)
            {
                Literal = LiteralNew;
                Number = NumberNew;
                Text = TextNew;
                Score = null;
            }
            /// <summary>
            /// The label text serves as the display form, so a null label shows as null.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }

            /// <summary>
            /// Ordering uses Number only, so equal numbers keep no defined order under List.Sort
            /// and the reject marker always sorts last. Comparing against any other type throws an
            /// InvalidCastException.
            /// </summary>
            int IComparable.CompareTo(object obj)
            {
                ValueAndText vvt = (ValueAndText)obj;
                return Number.CompareTo(vvt.Number);

            }

        }

        /// <summary>
        /// Flattens text to one line: null gives an empty string, and each Environment.NewLine
        /// becomes " *". On Windows, "a\r\nb" gives "a *b", while a lone "\n" is left in place.
        /// </summary>
        private static string TextToSSS(string Text)
        {
            if (Text == null)
            {
                return "";
            }
            return Text.Replace(Environment.NewLine, " *"); // Editor does not support multiple lines in texts. 
        }
    }
}
