/*
 * Converts between survey-description XML files and the project's entry model, in both directions.
 * LoadFromTripleSFile cleans the XML text, runs it through a compiled XSLT held in the resources,
 * and infers a DataSet from the result. It then turns each variable row into question, variable or
 * filter entries on a freshly cleared project, and records in the SpreadFileDetails how the paired
 * data file is to be read. SaveToTripleS12File fills a typed sss12DS DataSet from the project's
 * entries, then serialises it while rewriting the root lines. ValueAndText carries each coded
 * answer from the XML to the responses built from it, and AddToHideGroup and TextToSSS are small
 * helpers for each direction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Program.FromDTD20v2;
using VeldaTro.Britenix.Program.Properties;
using sss12DS = VeldaTro.Britenix.Program.sss12DS;

namespace VeldaTro.Britenix.Library;

/// <summary>
/// Holds only static members, so no state is shared between calls beyond the objects passed in.
/// </summary>
public class TripleSDo
{
	/// <summary>
	/// A named list type so the loader can call Sort on it, which orders items through
	/// ValueAndText's IComparable by numeric code.
	/// </summary>
	internal class ValueAndTextCollection : List<ValueAndText>
	{
	}

	/// <summary>
	/// One coded answer read from a value element: the raw code text, its parsed number, the chosen
	/// label text and an optional score.
	/// </summary>
	internal class ValueAndText : IComparable
	{
		/// <summary>
		/// Parsed integer code; stays 0 when the code text is not an integer (int.TryParse leaves
		/// its output at 0) and becomes int.MaxValue for a zero code when ZeroIsReject, which makes
		/// Sort place it last.
		/// </summary>
		public int Number;

		/// <summary>
		/// Code text exactly as read, used for literal-format tests where no number applies.
		/// </summary>
		public string Literal;

		public string Text;

		/// <summary>
		/// Remains null unless the score text parses as a double in the current culture; the
		/// original text is kept, not the parsed number.
		/// </summary>
		public string Score;

		public ValueAndText(string LiteralNew, int NumberNew, string TextNew)
		{
			Literal = LiteralNew;
			Number = NumberNew;
			Text = TextNew;
			Score = null;
		}

		/// <summary>
		/// Returns the label so lists and debuggers show the answer text rather than the type name.
		/// </summary>
		public override string ToString()
		{
			return Text;
		}

		/// <summary>
		/// Orders by Number only, so two answers with the same code compare equal and List.Sort,
		/// which is unstable, may leave them in either order; a non-ValueAndText argument throws
		/// InvalidCastException at the cast.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			ValueAndText valueAndText = (ValueAndText)obj;
			return Number.CompareTo(valueAndText.Number);
		}
	}

	/// <summary>
	/// Clears pdToLoad's project and rebuilds it from the XML at sfullpath, logging faults to
	/// elLog. It also sets on sfd how the data file is read. When ZeroIsReject is set, a code of 0
	/// becomes a reject response placed after all others. On transform or read failure, or when
	/// required tables are missing, it returns early with a fault logged and the project not yet
	/// cleared.
	/// </summary>
	public static void LoadFromTripleSFile(EntryLog elLog, string sfullpath, ProjectDistinct pdToLoad, SpreadFileDetails sfd, bool ZeroIsReject)
	{
		// Defaults for fixed-column data with data from row 1; the record element read further
		// down can switch this to CSV and move the start row.
		sfd.CftSpread = CSVFileType.CSV;
		sfd.HeaderLine = 0;
		sfd.DataStartRow = 1;
		sfd.NoHistory = true;
		// The whole file is read as text so the regex clean-up can run before any XML parsing sees
		// it.
		StreamReader streamReader = new StreamReader(sfullpath);
		string text = streamReader.ReadToEnd();
		streamReader.Close();
		// Break markup is first turned into CR LF character references, so label line breaks
		// survive as text, and only then is other markup matched by regexStripHTML removed.
		text = RegexStore.regexHTMLBreak.Replace(text, "&#xD;&#xA;");
		text = RegexStore.regexStripHTML.Replace(text, "");
		text = text.Replace("<p>", "");
		// Each match of regexSSSKeywordsUC is lowered so the lowercase table, column and mode
		// names looked up below find one spelling.
		text = RegexStore.regexSSSKeywordsUC.Replace(text, (Match match) => match.Value.ToLower());
		// The UTF-16 declaration is removed because the text is written back as UTF-8 bytes below,
		// and an XmlReader rejects a declared encoding that conflicts with the bytes; only these
		// two exact casings, each with its leading space, are removed.
		if (text.Contains("encoding=\"UTF-16\""))
		{
			text = text.Replace(" encoding=\"UTF-16\"", "");
		}
		if (text.Contains("encoding=\"utf-16\""))
		{
			text = text.Replace(" encoding=\"utf-16\"", "");
		}
		MemoryStream memoryStream = new MemoryStream();
		// UTF-8 without a byte order mark, and invalid characters are replaced rather than thrown
		// on.
		StreamWriter streamWriter = new StreamWriter(memoryStream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: false));
		streamWriter.Write(text);
		streamWriter.Flush();
		// Rewound so the XmlReader below starts reading at the first byte just written.
		memoryStream.Position = 0L;
		// Declared outside the try blocks because both catch handlers and the second try need the
		// transform output stream and its writer.
		DataSet dataSet = null;
		StreamWriter transformWriter = null;
		MemoryStream transformedStream = null;
		try
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			// The stylesheet is the string resource ReadInSSS, turned into UTF-8 bytes and read
			// from a memory stream.
			XmlTextReader stylesheet = new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(Resources.ReadInSSS))
			{
				Position = 0L
			});
			transform.Load(stylesheet);
			transformedStream = new MemoryStream();
			transformWriter = new StreamWriter(transformedStream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: false));
			// DTDs in the input are parsed, but with no resolver nothing outside the document is
			// fetched.
			XmlReaderSettings readerSettings = new XmlReaderSettings
			{
				DtdProcessing = DtdProcessing.Parse,
				XmlResolver = null
			};
			// XPathDocument loads the whole input at construction, so the source stream is no
			// longer needed after this line.
			XPathDocument xpathDocument = new XPathDocument(XmlReader.Create(memoryStream, readerSettings));
			// No XSLT arguments are passed; the output goes as UTF-8 into transformedStream
			// through transformWriter.
			transform.Transform(xpathDocument, null, transformWriter);
			transformWriter.Flush();
			// Rewound so ReadXml below reads the transformed document from its start.
			transformedStream.Position = 0L;
			// Closing the writer also closes memoryStream beneath it, which is finished with once
			// the XPathDocument holds the input.
			streamWriter.Close();
		}
		catch (Exception ex)
		{
			// Besides the fault, any transform output longer than 100 bytes is saved beside the
			// source as "<name> Failed.xml" for inspection; the project has not been cleared at
			// this point.
			elLog.AddFault(sfullpath, AllTexts.ERR_File_WriteTripleS, ex);
			if (transformedStream != null && transformedStream.Length > 100)
			{
				string directoryName = Path.GetDirectoryName(sfullpath);
				char directorySeparatorChar = Path.DirectorySeparatorChar;
				FileStream fileStream = File.Create(directoryName + directorySeparatorChar + Path.GetFileNameWithoutExtension(sfullpath) + " Failed.xml");
				transformedStream.WriteTo(fileStream);
				fileStream.Close();
			}
			return;
		}
		try
		{
			// Constraints are off so rows with keys or relations that inference cannot satisfy are
			// still loaded; InferSchema makes a table per element name and links nested elements
			// by relations named parent_child, the names searched for below.
			dataSet = new NewDataSet
			{
				EnforceConstraints = false
			};
			dataSet.ReadXml(transformedStream, XmlReadMode.InferSchema);
			// Closing the writer also closes transformedStream, which ReadXml has fully consumed
			// by now.
			transformWriter.Close();
			memoryStream.Close();
		}
		catch (Exception ex)
		{
			elLog.AddFault(sfullpath, AllTexts.ERR_File_WriteTripleS, ex);
			// Same dump as the transform handler, so a document that transformed but would not
			// load can be inspected.
			if (transformedStream != null && transformedStream.Length > 100)
			{
				string directoryName = Path.GetDirectoryName(sfullpath);
				char directorySeparatorChar = Path.DirectorySeparatorChar;
				FileStream fileStream = File.Create(directoryName + directorySeparatorChar + Path.GetFileNameWithoutExtension(sfullpath) + " Failed.xml");
				transformedStream.WriteTo(fileStream);
				fileStream.Close();
			}
			return;
		}
		// The DataTableCollection indexer gives null for a missing name, so absent optional
		// elements leave these tables null.
		DataTable surveyTable = dataSet.Tables["survey"];
		DataTable variableTable = dataSet.Tables["variable"];
		DataTable recordTable = dataSet.Tables["record"];
		DataTable positionTable = dataSet.Tables["position"];
		DataTable labelTable = dataSet.Tables["label"];
		DataTable valuesTable = dataSet.Tables["values"];
		DataTable valueTable = dataSet.Tables["value"];
		DataTable titleTable = null;
		try
		{
			titleTable = dataSet.Tables["title"];
		}
		catch
		{
		}
		DataTable textTitleTable = null;
		try
		{
			textTitleTable = dataSet.Tables["texttitle"];
		}
		catch
		{
		}
		DataTable textLabelTable = null;
		try
		{
			textLabelTable = dataSet.Tables["textlabel"];
		}
		catch
		{
		}
		DataTable textValueTable = null;
		try
		{
			textValueTable = dataSet.Tables["textvalue"];
		}
		catch
		{
		}
		// Without variable, position and values tables the file is rejected, and the project is
		// still left untouched.
		if (variableTable == null || positionTable == null || valuesTable == null)
		{
			elLog.AddFault(0, sfullpath, null, AllTexts.ERR_File_NotTripleS);
			return;
		}
		// Each column stays null when the inferred table lacks it, and every later read checks
		// that before indexing a row.
		DataColumn nameColumn = null;
		DataColumn filterColumn = null;
		DataColumn typeColumn = null;
		DataColumn formatColumn = null;
		DataColumn useColumn = null;
		DataColumn sizeColumn = null;
		DataColumn titleTextColumn = null;
		DataColumn labelModeColumn = null;
		DataColumn labelTextColumn = null;
		DataColumn valueModeColumn = null;
		DataColumn valueTextColumn = null;
		// Only the column names present in the file are picked up; missing ones leave that
		// attribute unread for every variable.
		if (variableTable.Columns.Contains("name"))
		{
			nameColumn = variableTable.Columns["name"];
		}
		if (variableTable.Columns.Contains("filter"))
		{
			filterColumn = variableTable.Columns["filter"];
		}
		if (variableTable.Columns.Contains("type"))
		{
			typeColumn = variableTable.Columns["type"];
		}
		if (variableTable.Columns.Contains("format"))
		{
			formatColumn = variableTable.Columns["format"];
		}
		if (variableTable.Columns.Contains("use"))
		{
			useColumn = variableTable.Columns["use"];
		}
		if (variableTable.Columns.Contains("size"))
		{
			sizeColumn = variableTable.Columns["size"];
		}
		// Text columns of the title, label and value text tables are optional too, because those
		// tables themselves may not exist.
		if (textTitleTable != null)
		{
			if (textTitleTable.Columns.Contains("text"))
			{
				titleTextColumn = textTitleTable.Columns["text"];
			}
		}
		if (textLabelTable != null)
		{
			if (textLabelTable.Columns.Contains("mode"))
			{
				labelModeColumn = textLabelTable.Columns["mode"];
			}
			if (textLabelTable.Columns.Contains("text"))
			{
				labelTextColumn = textLabelTable.Columns["text"];
			}
		}
		if (textValueTable != null)
		{
			if (textValueTable.Columns.Contains("mode"))
			{
				valueModeColumn = textValueTable.Columns["mode"];
			}
			if (textValueTable.Columns.Contains("text"))
			{
				valueTextColumn = textValueTable.Columns["text"];
			}
		}
		// Each relation stays null unless the file nests those elements; inference names them
		// parent_child, for example variable_position for a position inside a variable.
		DataRelation surveyTitleRelation = null;
		DataRelation positionRelation = null;
		DataRelation spreadRelation = null;
		DataRelation valuesRelation = null;
		DataRelation labelRelation = null;
		DataRelation rangeRelation = null;
		DataRelation valueRelation = null;
		DataRelation titleTextRelation = null;
		DataRelation labelTextRelation = null;
		DataRelation valueTextRelation = null;
		if (surveyTable.ChildRelations.Contains("survey_title"))
		{
			surveyTitleRelation = surveyTable.ChildRelations["survey_title"];
		}
		if (variableTable.ChildRelations.Contains("variable_position"))
		{
			positionRelation = variableTable.ChildRelations["variable_position"];
		}
		if (variableTable.ChildRelations.Contains("variable_spread"))
		{
			spreadRelation = variableTable.ChildRelations["variable_spread"];
		}
		if (variableTable.ChildRelations.Contains("variable_values"))
		{
			valuesRelation = variableTable.ChildRelations["variable_values"];
		}
		if (variableTable.ChildRelations.Contains("variable_label"))
		{
			labelRelation = variableTable.ChildRelations["variable_label"];
		}
		if (valuesTable.ChildRelations.Contains("values_range"))
		{
			rangeRelation = valuesTable.ChildRelations["values_range"];
		}
		if (valuesTable.ChildRelations.Contains("values_value"))
		{
			valueRelation = valuesTable.ChildRelations["values_value"];
		}
		if (titleTable != null && titleTable.ChildRelations.Contains("title_texttitle"))
		{
			titleTextRelation = titleTable.ChildRelations["title_texttitle"];
		}
		if (labelTable != null && labelTable.ChildRelations.Contains("label_textlabel"))
		{
			labelTextRelation = labelTable.ChildRelations["label_textlabel"];
		}
		if (valueTable != null && valueTable.ChildRelations.Contains("value_textvalue"))
		{
			valueTextRelation = valueTable.ChildRelations["value_textvalue"];
		}
		// ClearAll wipes the project's settings, so its full path is saved first and put back
		// straight after.
		string fullPath = pdToLoad.Pdp.FullPath;
		pdToLoad.Pdp.ClearAll();
		GeneralProject.SetProjectFullPath(pdToLoad.Pdp, fullPath);
		try
		{
			ProjectDetailsPortable pdp = pdToLoad.Pdp;
			// GetDirectoryName of a full path is already rooted, and Path.Combine returns a rooted
			// second argument alone, so the project directory becomes the source's directory with
			// a trailing separator.
			string path = Path.Combine(Path.GetPathRoot(sfullpath), Path.GetDirectoryName(sfullpath));
			char separator = Path.DirectorySeparatorChar;
			pdp.ProjectDirectory = path + separator;
		}
		catch
		{
		}
		try
		{
			// The data file is taken to share the source's name with an .asc extension.
			pdToLoad.Pdp.DataFullPath = Path.ChangeExtension(sfullpath, ".asc");
		}
		catch
		{
		}
		// Fixed settings for every imported project: empty texts allowed, carry-forward, ambiguous
		// and reject checks switched off, and neither binary nor card data.
		pdToLoad.Pdp.AllowEmptyTexts = true;
		pdToLoad.Pdp.IgnoreCarryForward = true;
		pdToLoad.Pdp.IgnoreAmbiguous = true;
		pdToLoad.Pdp.IgnoreReject = true;
		pdToLoad.Pdp.BinaryDataFormat = false;
		pdToLoad.Pdp.CardDataFormat = false;
		pdToLoad.Pdp.DataCodeOrder = EntryConstants.StrDataCodeOrderDefault;
		pdToLoad.Pdp.EntryLocsGlobalChanged();
		// Serial location and width start at 0 and are only set again if a serial variable is
		// found in the loop below.
		pdToLoad.Pdp.LocationSerial = 0;
		pdToLoad.Pdp.WidthSerial = 0;
		pdToLoad.Pdp.EntryLocsGlobalChanged();
		// serialFound makes only the first qualifying variable the serial; recordLength starts at
		// 5 and grows to the largest finish column seen, and RecordLength is only set when a
		// finish passes 5.
		bool serialFound = false;
		int recordLength = 5;
		try
		{
			// Only the first survey and first title are read; every texttitle row overwrites
			// ProjectTitle, so the last one wins, and any failure here just leaves the title
			// unset.
			if (surveyTable != null && surveyTable.Rows != null && surveyTable.Rows.Count > 0)
			{
				DataRow surveyRow = surveyTable.Rows[0];
				if (surveyTitleRelation != null)
				{
					DataRow[] titleRows = surveyRow.GetChildRows(surveyTitleRelation);
					if (titleRows != null && titleRows.Length != 0)
					{
						DataRow titleRow = titleRows[0];
						if (titleRow != null)
						{
							DataRow[] titleTextRows = titleRow.GetChildRows(titleTextRelation);
							if (titleTextRows != null && titleTextRows.Length != 0)
							{
								foreach (DataRow titleTextRow in titleTextRows)
								{
									pdToLoad.Pdp.ProjectTitle = titleTextRow[titleTextColumn].ToString();
								}
							}
						}
					}
				}
			}
		}
		catch
		{
		}
		try
		{
			// A record format of "csv" in any case switches to CSV reading, and sfd keeps the
			// project for that reader; skip N, with N at least 1, starts data at row N+1, so skip
			// 1 reads data from row 2.
			if (recordTable != null && recordTable.Rows != null && recordTable.Rows.Count > 0)
			{
				DataRow recordRow = recordTable.Rows[0];
				if (recordTable.Columns.Contains("format") && recordRow["format"] != null && string.Compare(recordRow["format"].ToString(), "csv", ignoreCase: true) == 0)
				{
					sfd.CftSpread = CSVFileType.CSVPlus;
					sfd.PdpForTripleS = pdToLoad.Pdp;
				}
				if (recordTable.Columns.Contains("skip") && recordRow["skip"] != null && int.TryParse(recordRow["skip"].ToString(), out var skip))
				{
					if (skip >= 1 && skip <= int.MaxValue)
					{
						sfd.DataStartRow = skip + 1;
					}
				}
			}
		}
		catch
		{
		}
		// CSV projects are flagged as having CSV data; otherwise positions are treated as fixed
		// columns with the UseFirstDigit treatment.
		if (sfd.CftSpread == CSVFileType.CSVPlus)
		{
			pdToLoad.Pdp.HasCSVData = true;
		}
		else
		{
			pdToLoad.Pdp.DataLocationTreatment = DataLocationTreatments.UseFirstDigit;
		}
		// Each variable row is converted on its own; any exception inside is logged against its
		// name and the loop goes on to the next one.
		foreach (DataRow row in variableTable.Rows)
		{
			QuestionEntry questionEntry = new QuestionEntry();
			if (nameColumn != null)
			{
				questionEntry.Name = row[nameColumn].ToString();
				// A name longer than 28 characters or holding an illegal character keeps its
				// original text as the CSV header; the name itself is not changed here.
				if (questionEntry.Name.Length > 28 || questionEntry.Name.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
				{
					questionEntry.CSVHeader = questionEntry.Name;
				}
			}
			// Per-variable working values; they keep these defaults when the file has no matching
			// attribute or child element.
			string varType = null;
			string varUse = null;
			string varFormat = null;
			int start = 0;
			int finish = 0;
			int width = 0;
			int maxCodeLength = 0;
			int subfields = 0;
			int subfieldWidth = 0;
			string rangeFrom = null;
			string rangeTo = null;
			int rangeLow = 0;
			int rangeHigh = 0;
			bool hasRange = false;
			ValueAndTextCollection valueAndTextCollection = null;
			try
			{
				// The first label's text rows are scanned, and each one overwrites Text until a
				// row with mode "interview" is met. With no mode column the first row wins. For
				// example, modes analysis "A", interview "B", analysis "C" give "B"; with no
				// interview row the last text is kept.
				if (labelRelation != null)
				{
					try
					{
						DataRow[] labelRows = row.GetChildRows(labelRelation);
						if (labelRows != null && labelRows.Length != 0)
						{
							bool labelInterview = false;
							DataRow labelRow = labelRows[0];
							if (labelRow != null)
							{
								DataRow[] labelTextRows = labelRow.GetChildRows(labelTextRelation);
								if (labelTextRows != null && labelTextRows.Length != 0)
								{
									foreach (DataRow labelTextRow in labelTextRows)
									{
										questionEntry.Text = labelTextRow[labelTextColumn].ToString();
										if (labelModeColumn != null)
										{
											if (labelTextRow[labelModeColumn].ToString() == "interview")
											{
												labelInterview = true;
											}
										}
										else
										{
											labelInterview = true;
										}
										if (labelInterview)
										{
											break;
										}
									}
								}
							}
						}
					}
					catch
					{
					}
				}
				// A non-blank filter attribute becomes a base filter on the question, with the
				// filter block created on first use.
				if (filterColumn != null && row[filterColumn] != null)
				{
					string filterText = row[filterColumn].ToString();
					if (!string.IsNullOrWhiteSpace(filterText))
					{
						BaseFilter baseFilter = new BaseFilter(FilterTypes.BaseFilter, filterText);
						if (questionEntry.FiltersApplied == null)
						{
							questionEntry.FiltersApplied = new FiltersAppliedBlock();
						}
						questionEntry.FiltersApplied.AddBase(baseFilter);
					}
				}
				if (typeColumn != null && row[typeColumn] != null)
				{
					varType = row[typeColumn].ToString();
				}
				if (useColumn != null && row[useColumn] != null)
				{
					varUse = row[useColumn].ToString();
				}
				if (formatColumn != null && row[formatColumn] != null)
				{
					varFormat = row[formatColumn].ToString();
				}
				// Only the first position row is read. A start with no finish gives width 1, and
				// start 10 with finish 12 gives width 3. In CSV files start is also the column
				// number.
				if (positionRelation != null)
				{
					try
					{
						DataRow[] positionRows = row.GetChildRows(positionRelation);
						if (positionRows != null && positionRows.Length != 0)
						{
							DataRow positionRow = positionRows[0];
							if (positionRow != null)
							{
								if (positionRow["start"] != null && int.TryParse(positionRow["start"].ToString(), out var startValue))
								{
									if (sfd.CftSpread == CSVFileType.CSVPlus)
									{
										questionEntry.ColumnCSV = startValue;
									}
									start = startValue;
									finish = start;
								}
								if (positionRow["finish"] != null && int.TryParse(positionRow["finish"].ToString(), out var finishValue))
								{
									finish = finishValue;
								}
								width = finish - start + 1;
							}
						}
					}
					catch
					{
					}
				}
				// A size attribute that parses as an integer replaces the width worked out from
				// the position; one that fails to parse is ignored.
				if (sizeColumn != null && row[sizeColumn] != null)
				{
					string sizeText = row[sizeColumn].ToString();
					try
					{
						width = int.Parse(sizeText);
					}
					catch
					{
					}
				}
				// The start is used as the data location even for CSV files, where it is the
				// column number.
				questionEntry.DataLocation = start;
				// recordLength only ever grows, so after the loop it holds the largest finish
				// column seen, if that is above 5.
				if (finish > recordLength)
				{
					recordLength = finish;
					pdToLoad.Pdp.RecordLength = recordLength;
				}
				// The first spread row gives the subfield count and width. When width is absent it
				// is derived from the total: columns 10 to 21 give width 12, and 4 subfields give
				// 3 each.
				if (spreadRelation != null)
				{
					try
					{
						DataRow[] spreadRows = row.GetChildRows(spreadRelation);
						if (spreadRows != null && spreadRows.Length != 0)
						{
							DataRow spreadRow = spreadRows[0];
							if (spreadRow != null)
							{
								if (spreadRow["subfields"] != null && int.TryParse(spreadRow["subfields"].ToString(), out var subfieldsValue) && subfieldsValue >= 1 && subfieldsValue <= int.MaxValue)
								{
									subfields = subfieldsValue;
								}
								if (spreadRow["width"] != null && int.TryParse(spreadRow["width"].ToString(), out var widthValue) && widthValue >= 1 && widthValue <= int.MaxValue)
								{
									subfieldWidth = widthValue;
								}
								if (subfieldWidth == 0)
								{
									subfieldWidth = width / subfields;
								}
								// A spread of one subfield is treated as a single-coded variable
								// of that subfield's width, and the spread values are cleared so
								// the multiple branch is not taken.
								if (subfields == 1)
								{
									varType = "single";
									width = subfieldWidth;
									subfields = 0;
									subfieldWidth = 0;
								}
							}
						}
					}
					catch
					{
					}
				}
				// From the first values element, the first range's from and to are kept as text,
				// and every value row becomes a ValueAndText.
				if (valuesRelation != null)
				{
					try
					{
						DataRow[] valuesRows = row.GetChildRows(valuesRelation);
						if (valuesRows != null && valuesRows.Length != 0)
						{
							DataRow valuesRow = valuesRows[0];
							if (valuesRow != null)
							{
								DataRow[] rangeRows = valuesRow.GetChildRows(rangeRelation);
								if (rangeRows != null && rangeRows.Length != 0)
								{
									DataRow rangeRow = rangeRows[0];
									if (rangeRow["from"] != null)
									{
										rangeFrom = rangeRow["from"].ToString();
									}
									if (rangeRow["to"] != null)
									{
										rangeTo = rangeRow["to"].ToString();
									}
								}
								DataRow[] valueRows = valuesRow.GetChildRows(valueRelation);
								if (valueRows != null && valueRows.Length != 0)
								{
									valueAndTextCollection = new ValueAndTextCollection();
									ValueAndText rejectValue = null;
									foreach (DataRow valueRow in valueRows)
									{
										if (valueRow["code"] == null)
										{
											continue;
										}
										int code = 0;
										string codeText = valueRow["code"].ToString();
										// Literal codes only track the longest code text. Other
										// codes are parsed as integers and measured by the parsed
										// number's digits, so "007" counts as length 1. A zero
										// code becomes the int.MaxValue reject marker when
										// ZeroIsReject.
										if (varFormat == "literal")
										{
											int codeLength = codeText.Length;
											if (codeLength > maxCodeLength)
											{
												maxCodeLength = codeLength;
											}
										}
										else if (int.TryParse(codeText, out code))
										{
											int codeLength = code.ToString().Length;
											if (codeLength > maxCodeLength)
											{
												maxCodeLength = codeLength;
											}
											if (ZeroIsReject && code == 0)
											{
												code = int.MaxValue;
											}
										}
										// The value label is picked the same way as the variable
										// label: the first interview-mode text, else the last
										// text; with no text rows it stays empty.
										bool valueInterview = false;
										string valueText = "";
										if (valueTextRelation != null)
										{
											DataRow[] valueTextRows = valueRow.GetChildRows(valueTextRelation);
											if (valueTextRows != null && valueTextRows.Length != 0)
											{
												foreach (DataRow valueTextRow in valueTextRows)
												{
													valueText = valueTextRow[valueTextColumn].ToString();
													if (valueModeColumn != null)
													{
														if (valueTextRow[valueModeColumn].ToString() == "interview")
														{
															valueInterview = true;
														}
													}
													else
													{
														valueInterview = true;
													}
													if (valueInterview)
													{
														break;
													}
												}
											}
										}
										ValueAndText newValue = new ValueAndText(codeText, code, valueText);
										// A score is kept only when it is non-blank and parses as
										// a double in the current culture.
										if (valueRow["score"] != null)
										{
											string score = GetCell.GetStringFromDR(valueRow["score"]);
											if (!string.IsNullOrWhiteSpace(score) && double.TryParse(score, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var _))
											{
												newValue.Score = score;
											}
										}
										// The reject answer is held aside and appended after the
										// loop so it ends up last in the collection; when several
										// codes are zero, each replaces the last, so only the last
										// one is kept.
										if (ZeroIsReject && code == int.MaxValue)
										{
											rejectValue = newValue;
										}
										else
										{
											valueAndTextCollection.Add(newValue);
										}
									}
									// Appending here puts the reject after every other code even
									// in lists that are never sorted, as in the single branch
									// below.
									if (rejectValue != null)
									{
										valueAndTextCollection.Add(rejectValue);
									}
								}
							}
						}
					}
					catch
					{
					}
				}
				// A variable is the serial only if no serial has been found yet, it is a quantity
				// with positive width, and either its use is "serial" or its name passes
				// General.IsSerialName.
				bool isSerial = false;
				if (!serialFound && string.Compare(varType, "quantity", ignoreCase: true) == 0 && width > 0 && (string.Compare(varUse, "serial", ignoreCase: true) == 0 || General.IsSerialName(questionEntry.Name)))
				{
					isSerial = true;
				}
				// Single and multiple variables get a range that defaults to 1 to 1. From and to
				// values are accepted when they parse as integers and fall within 1 to 30000, so
				// "2.5" fails and keeps the default. hasRange is set even when no range element
				// exists.
				if (string.Compare(varType, "single", ignoreCase: true) == 0 || string.Compare(varType, "multiple", ignoreCase: true) == 0)
				{
					rangeLow = 1;
					rangeHigh = 1;
					if (rangeFrom != null && double.TryParse(rangeFrom, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out var fromValue))
					{
						fromValue = Math.Round(fromValue);
						if (fromValue >= 1.0 && fromValue <= 30000.0)
						{
							rangeLow = (int)fromValue;
						}
					}
					if (rangeTo != null && double.TryParse(rangeTo, NumberStyles.Integer, NumberFormatInfo.CurrentInfo, out var toValue))
					{
						toValue = Math.Round(toValue);
						if (toValue >= 1.0 && toValue <= 30000.0)
						{
							rangeHigh = (int)toValue;
						}
					}
					hasRange = true;
				}
				// In CSV files the width is widened to the longest code, so width 1 with a code of
				// 12 becomes 2.
				if ((string.Compare(varType, "single", ignoreCase: true) == 0 || string.Compare(varType, "multiple", ignoreCase: true) == 0) && sfd.CftSpread == CSVFileType.CSVPlus && width < maxCodeLength)
				{
					width = maxCodeLength;
				}
				// The serial's width grows to the length of a longer range string, so width 4 with
				// a to value of "100000" becomes 6.
				if (isSerial)
				{
					serialFound = true;
					pdToLoad.Pdp.columnCSVSerial = questionEntry.ColumnCSV;
					pdToLoad.Pdp.LocationSerial = questionEntry.DataLocation;
					pdToLoad.Pdp.WidthSerial = width;
					if (rangeFrom != null && rangeFrom.Length > pdToLoad.Pdp.WidthSerial)
					{
						pdToLoad.Pdp.WidthSerial = rangeFrom.Length;
					}
					if (rangeTo != null && rangeTo.Length > pdToLoad.Pdp.WidthSerial)
					{
						pdToLoad.Pdp.WidthSerial = rangeTo.Length;
					}
					pdToLoad.Pdp.EntryLocsGlobalChanged();
				}
				else if (string.Compare(varType, "single", ignoreCase: true) == 0)
				{
					// Codes are usable as response numbers only if none is literal and each lies
					// in 1 to 30000, apart from the reject marker; an unparsed code counts as 0
					// and fails.
					bool allCodesUsable = true;
					if (varFormat == "literal")
					{
						allCodesUsable = false;
					}
					else if (valueAndTextCollection != null)
					{
						foreach (ValueAndText vat in valueAndTextCollection)
						{
							if ((vat.Number <= 0 || vat.Number > 30000) && (!ZeroIsReject || vat.Number != int.MaxValue))
							{
								allCodesUsable = false;
								break;
							}
						}
					}
					// With unusable codes the raw value is stored as a hidden literal or numeric
					// question, and a V_ variable is built over it. That variable numbers its
					// responses 1, 2, 3 in collection order, each one tested against the original
					// code.
					if (!allCodesUsable)
					{
						if (varFormat == "literal")
						{
							questionEntry.AnswerType = AnswerType.Literal;
						}
						else
						{
							questionEntry.AnswerType = AnswerType.Numeric;
						}
						questionEntry.DataWidth = width;
						AddToHideGroup(pdToLoad.Pdp, questionEntry);
						pdToLoad.Pdp.AddEntry(questionEntry);
						VariableEntry variableEntry = new VariableEntry
						{
							Name = "V_" + questionEntry.Name,
							Text = questionEntry.Text
						};
						// In this branch varType is always single, so the variable is always
						// VariableSingle.
						if (string.Compare(varType, "single", ignoreCase: true) == 0)
						{
							variableEntry.AnswerType = AnswerType.VariableSingle;
						}
						else if (string.Compare(varType, "multiple", ignoreCase: true) == 0)
						{
							variableEntry.AnswerType = AnswerType.VariableMultiple;
						}
						if (valueAndTextCollection != null)
						{
							variableEntry.ResponseListMake();
							foreach (ValueAndText vat in valueAndTextCollection)
							{
								VariableResponse variableResponse = new VariableResponse();
								variableResponse.Text = vat.Text;
								variableResponse.ResponseNumber = variableEntry.ResponseList.Count + 1;
								if (vat.Score != null)
								{
									variableResponse.ScoreAsText = vat.Score;
								}
								variableResponse.dtc = new DefTestCollection();
								if (varFormat == "literal")
								{
									DefTestCharacter defTestCharacter = new DefTestCharacter(questionEntry.Name, depEntry: false, vat.Literal);
									variableResponse.dtc.Add(defTestCharacter);
								}
								else
								{
									// The reject marker is put back to 0 in place, so the test
									// matches a zero in the data.
									if (ZeroIsReject && vat.Number == int.MaxValue)
									{
										vat.Number = 0;
									}
									DefTestValue defTestValue = new DefTestValue(questionEntry.Name, depEntry: false, DefTestTypes.DefTestValue, vat.Number);
									defTestValue.DefToInteger();
									variableResponse.dtc.Add(defTestValue);
								}
								variableResponse.dtc.DefinitionStatus = DefStatus.Correct;
								variableResponse.dtc.ReplaceSyntax();
								variableEntry.ResponseList.Add(variableResponse);
							}
						}
						pdToLoad.Pdp.AddEntry(variableEntry);
					}
					else
					{
						// Usable codes become response numbers directly, with gaps filled in
						// between.
						questionEntry.AnswerType = AnswerType.VariableSingle;
						questionEntry.DataWidth = width;
						questionEntry.ResponseListMake();
						int responseNumber = 0;
						QuestionResponse rejectResponse = null;
						if (valueAndTextCollection != null)
						{
							foreach (ValueAndText vat in valueAndTextCollection)
							{
								if (ZeroIsReject && vat.Number == int.MaxValue)
								{
									rejectResponse = new QuestionResponse();
									rejectResponse.RejectSupplemental = true;
									rejectResponse.Text = vat.Text;
									if (vat.Score != null)
									{
										rejectResponse.ScoreAsText = vat.Score;
									}
									continue;
								}
								// Gaps between codes get placeholder responses. Codes 1, 2, 5
								// under the default range of 1 to 1 add responses 3 and 4 as
								// refused input before response 5. A gap inside the range gets its
								// number as its text.
								responseNumber++;
								while (vat.Number > responseNumber)
								{
									QuestionResponse gapResponse = new QuestionResponse();
									if (hasRange && responseNumber >= rangeLow && responseNumber <= rangeHigh)
									{
										gapResponse.Text = responseNumber.ToString();
									}
									else
									{
										gapResponse.RefuseInput = true;
									}
									gapResponse.ResponseNumber = responseNumber++;
									questionEntry.ResponseList.Add(gapResponse);
								}
								QuestionResponse response = new QuestionResponse();
								response.Text = vat.Text;
								if (vat.Score != null)
								{
									response.ScoreAsText = vat.Score;
								}
								response.ResponseNumber = vat.Number;
								// This list is not sorted, so a code at or below the filled count
								// replaces that slot and undoes the increment. Codes 3 then 1 add
								// gaps 1 and 2 and response 3, then put response 1 into the first
								// slot, with responseNumber back at 3.
								if (vat.Number <= questionEntry.ResponseList.Count)
								{
									questionEntry.ResponseList[vat.Number - 1] = response;
									responseNumber--;
									continue;
								}
								questionEntry.ResponseList.Add(response);
							}
						}
						// Keys are allocated again after the range fill and the reject are added,
						// so those responses get keys as well.
						questionEntry.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
						// Responses are added up to the range's top when it is below 1000. With
						// codes 1 and 2 and a range of 1 to 5, responses 3, 4 and 5 get texts "3",
						// "4" and "5"; numbers below the range's low end refuse input.
						if (hasRange)
						{
							while (rangeHigh < 1000 && rangeHigh > responseNumber)
							{
								QuestionResponse extraResponse = new QuestionResponse();
								extraResponse.ResponseNumber = (responseNumber = responseNumber + 1);
								if (responseNumber >= rangeLow)
								{
									extraResponse.Text = responseNumber.ToString();
								}
								else
								{
									extraResponse.RefuseInput = true;
								}
								questionEntry.ResponseList.Add(extraResponse);
							}
						}
						// The reject response is numbered one past the last ordinary response.
						if (rejectResponse != null)
						{
							rejectResponse.ResponseNumber = responseNumber + 1;
							questionEntry.ResponseList.Add(rejectResponse);
						}
						questionEntry.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
						pdToLoad.Pdp.AddEntry(questionEntry);
					}
				}
				else if (string.Compare(varType, "multiple", ignoreCase: true) == 0)
				{
					// Same usability test as for single-coded variables.
					bool allCodesUsable = true;
					if (varFormat == "literal")
					{
						allCodesUsable = false;
					}
					else if (valueAndTextCollection != null)
					{
						foreach (ValueAndText vat in valueAndTextCollection)
						{
							if ((vat.Number <= 0 || vat.Number > 30000) && (!ZeroIsReject || vat.Number != int.MaxValue))
							{
								allCodesUsable = false;
								break;
							}
						}
					}
					if (subfields > 0)
					{
						// Unusable codes, or subfields wider than 4 columns, give one hidden raw
						// entry per subfield named Name_1, Name_2 and so on. Each starts at start
						// plus (n-1) times the subfield width, so start 20 with width 3 puts
						// subfield 3 at 26.
						if (!allCodesUsable || subfieldWidth > 4)
						{
							for (int subfield = 1; subfield <= subfields; subfield++)
							{
								QuestionEntry subEntry = (QuestionEntry)questionEntry.Clone();
								subEntry.Name = questionEntry.Name + "_" + subfield;
								if (varFormat == "literal")
								{
									subEntry.AnswerType = AnswerType.Literal;
								}
								else
								{
									subEntry.AnswerType = AnswerType.Numeric;
								}
								subEntry.DataLocation = questionEntry.DataLocation + (subfield - 1) * subfieldWidth;
								subEntry.DataWidth = subfieldWidth;
								AddToHideGroup(pdToLoad.Pdp, subEntry);
								pdToLoad.Pdp.AddEntry(subEntry);
							}
							// The V_ multiple variable gives each response one test per subfield,
							// joined by start-new-set markers, so a code in any subfield selects
							// it.
							VariableEntry variableEntry = new VariableEntry
							{
								Name = "V_" + questionEntry.Name,
								Text = questionEntry.Text,
								AnswerType = AnswerType.VariableMultiple
							};
							if (valueAndTextCollection != null)
							{
								variableEntry.ResponseListMake();
								foreach (ValueAndText vat in valueAndTextCollection)
								{
									VariableResponse variableResponse = new VariableResponse();
									variableResponse.Text = vat.Text;
									variableResponse.ResponseNumber = variableEntry.ResponseList.Count + 1;
									if (vat.Score != null)
									{
										variableResponse.ScoreAsText = vat.Score;
									}
									variableResponse.dtc = new DefTestCollection();
									for (int subfield = 1; subfield <= subfields; subfield++)
									{
										if (subfield > 1)
										{
											DefTest newSet = new DefTest(DefTestTypes.DefTestStartNewSet);
											variableResponse.dtc.Add(newSet);
										}
										if (varFormat == "literal")
										{
											// The literal test names the subfield, and it is
											// never matched to the reject zero.
											DefTestCharacter defTestCharacter = new DefTestCharacter(questionEntry.Name + "_" + subfield, depEntry: false, vat.Literal);
											variableResponse.dtc.Add(defTestCharacter);
											continue;
										}
										// The marker is reset on the first subfield, so later
										// subfields of the same response test 0 as well.
										if (ZeroIsReject && vat.Number == int.MaxValue)
										{
											vat.Number = 0;
										}
										DefTestValue defTestValue = new DefTestValue(questionEntry.Name + "_" + subfield, depEntry: false, DefTestTypes.DefTestValue, vat.Number);
										defTestValue.DefToInteger();
										variableResponse.dtc.Add(defTestValue);
									}
									variableResponse.dtc.DefinitionStatus = DefStatus.Correct;
									variableResponse.dtc.ReplaceSyntax();
									variableEntry.ResponseList.Add(variableResponse);
								}
							}
							pdToLoad.Pdp.AddEntry(variableEntry);
						}
						else
						{
							// Usable codes keep a single entry whose data repeats once per
							// subfield at the subfield width.
							questionEntry.AnswerType = AnswerType.VariableMultiple;
							questionEntry.DataWidth = subfieldWidth;
							questionEntry.DataRepeats = subfields;
							questionEntry.ResponseListMake();
							int responseNumber = 0;
							QuestionResponse rejectResponse = null;
							if (valueAndTextCollection != null)
							{
								// Sorted so codes run upward and gap filling works; the reject
								// marker sorts last and is set aside in any case.
								valueAndTextCollection.Sort();
								foreach (ValueAndText vat in valueAndTextCollection)
								{
									if (ZeroIsReject && vat.Number == int.MaxValue)
									{
										rejectResponse = new QuestionResponse();
										rejectResponse.RejectSupplemental = true;
										rejectResponse.Text = vat.Text;
										if (vat.Score != null)
										{
											rejectResponse.ScoreAsText = vat.Score;
										}
										continue;
									}
									responseNumber++;
									while (vat.Number > responseNumber)
									{
										QuestionResponse gapResponse = new QuestionResponse();
										if (hasRange && responseNumber >= rangeLow && responseNumber <= rangeHigh)
										{
											gapResponse.Text = responseNumber.ToString();
										}
										else
										{
											gapResponse.RefuseInput = true;
										}
										gapResponse.ResponseNumber = responseNumber++;
										questionEntry.ResponseList.Add(gapResponse);
									}
									QuestionResponse response = new QuestionResponse();
									response.Text = vat.Text;
									response.ResponseNumber = vat.Number;
									if (vat.Score != null)
									{
										response.ScoreAsText = vat.Score;
									}
									questionEntry.ResponseList.Add(response);
								}
							}
							// Unlike the single-coded fill, this one has no 1000 limit.
							if (hasRange)
							{
								while (rangeHigh > responseNumber)
								{
									QuestionResponse extraResponse = new QuestionResponse();
									extraResponse.ResponseNumber = (responseNumber = responseNumber + 1);
									if (responseNumber >= rangeLow)
									{
										extraResponse.Text = responseNumber.ToString();
									}
									else
									{
										extraResponse.RefuseInput = true;
									}
									questionEntry.ResponseList.Add(extraResponse);
								}
							}
							if (rejectResponse != null)
							{
								rejectResponse.ResponseNumber = responseNumber + 1;
								questionEntry.ResponseList.Add(rejectResponse);
							}
							questionEntry.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
							pdToLoad.Pdp.AddEntry(questionEntry);
						}
					}
					else
					{
						// With no spread, each response has its own column: DataLocationPlusValue
						// is the number minus 1 and the code is '1', so response 3 is a '1' at
						// start plus 2.
						questionEntry.AnswerType = AnswerType.VariableMultiple;
						questionEntry.IndividualLocations = true;
						questionEntry.ResponseListMake();
						int responseNumber = 0;
						QuestionResponse rejectResponse = null;
						if (valueAndTextCollection != null)
						{
							valueAndTextCollection.Sort();
							foreach (ValueAndText vat in valueAndTextCollection)
							{
								if (ZeroIsReject && vat.Number == int.MaxValue)
								{
									rejectResponse = new QuestionResponse();
									rejectResponse.RejectSupplemental = true;
									rejectResponse.Text = vat.Text;
									if (vat.Score != null)
									{
										rejectResponse.ScoreAsText = vat.Score;
									}
									continue;
								}
								responseNumber++;
								while (vat.Number > responseNumber)
								{
									// In fixed-column data, responses past the variable's width
									// are not created. Width 5 with codes 1 to 7 keeps only
									// responses 1 to 5, as the break below then leaves the code
									// loop.
									if (responseNumber > width && sfd.CftSpread != CSVFileType.CSVPlus)
									{
										break;
									}
									QuestionResponse gapResponse = new QuestionResponse();
									if (hasRange && responseNumber >= rangeLow && responseNumber <= rangeHigh)
									{
										gapResponse.Text = responseNumber.ToString();
									}
									else
									{
										gapResponse.RefuseInput = true;
									}
									gapResponse.ResponseNumber = responseNumber++;
									gapResponse.DataLocationPlusValue = gapResponse.ResponseNumber - 1;
									gapResponse.DataCodeAsCharUser = '1';
									questionEntry.ResponseList.Add(gapResponse);
								}
								if (sfd.CftSpread != CSVFileType.CSVPlus && responseNumber > width)
								{
									break;
								}
								QuestionResponse response = new QuestionResponse();
								response.Text = vat.Text;
								response.ResponseNumber = vat.Number;
								if (vat.Score != null)
								{
									response.ScoreAsText = vat.Score;
								}
								response.DataLocationPlusValue = response.ResponseNumber - 1;
								response.DataCodeAsCharUser = '1';
								questionEntry.ResponseList.Add(response);
							}
						}
						// Range filling also stops once the response number passes the width, and
						// each added response takes its own column as above.
						if (hasRange)
						{
							while (rangeHigh > responseNumber)
							{
								if (responseNumber > width)
								{
									break;
								}
								QuestionResponse extraResponse = new QuestionResponse();
								extraResponse.ResponseNumber = (responseNumber = responseNumber + 1);
								extraResponse.DataLocationPlusValue = extraResponse.ResponseNumber - 1;
								extraResponse.DataCodeAsCharUser = '1';
								if (responseNumber >= rangeLow)
								{
									extraResponse.Text = responseNumber.ToString();
								}
								else
								{
									extraResponse.RefuseInput = true;
								}
								questionEntry.ResponseList.Add(extraResponse);
							}
						}
						if (rejectResponse != null)
						{
							rejectResponse.ResponseNumber = responseNumber + 1;
							questionEntry.ResponseList.Add(rejectResponse);
						}
						questionEntry.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
						pdToLoad.Pdp.AddEntry(questionEntry);
					}
				}
				else if (string.Compare(varType, "character", ignoreCase: true) == 0)
				{
					// Character variables are stored as literal text of the read width.
					questionEntry.AnswerType = AnswerType.Literal;
					questionEntry.DataWidth = width;
					pdToLoad.Pdp.AddEntry(questionEntry);
				}
				else if (string.Compare(varType, "logical", ignoreCase: true) == 0)
				{
					// A logical variable keeps its raw digit as a numeric entry named with "__"
					// appended, and a filter under the original name tests it for 1. Q5 becomes
					// entry Q5__ and filter Q5.
					string name = questionEntry.Name;
					questionEntry.Name = name + "__";
					questionEntry.AnswerType = AnswerType.Numeric;
					questionEntry.DataWidth = 1;
					pdToLoad.Pdp.AddEntry(questionEntry);
					FilterEntry filterEntry = new FilterEntry
					{
						Name = name,
						Text = questionEntry.Text,
						dtc = new DefTestCollection()
					};
					DefTestValue defTestValue = new DefTestValue(questionEntry.Name, depEntry: false, DefTestTypes.DefTestValue, 1.0);
					defTestValue.DefToInteger();
					filterEntry.dtc.Add(defTestValue);
					filterEntry.dtc.DefinitionStatus = DefStatus.Correct;
					filterEntry.dtc.ReplaceSyntax();
					pdToLoad.Pdp.AddEntry(filterEntry);
				}
				else if (string.Compare(varType, "quantity", ignoreCase: true) == 0)
				{
					// A quantity with use "weight" is renamed to the project's weight name.
					if (string.Compare(varUse, "weight", ignoreCase: true) == 0)
					{
						questionEntry.Name = AllTexts.CON_Weight_Name;
					}
					// A decimal point in either range string makes it a decimal question; in CSV
					// files the width grows to fit a longer range string.
					if (rangeFrom != null && rangeFrom.IndexOf('.') >= 0 || rangeTo != null && rangeTo.IndexOf('.') >= 0)
					{
						questionEntry.AnswerType = AnswerType.Decimal;
						questionEntry.DataWidth = width;
						if (rangeFrom != null)
						{
							if (sfd.CftSpread == CSVFileType.CSVPlus && rangeFrom.Length > questionEntry.DataWidth)
							{
								questionEntry.DataWidth = rangeFrom.Length;
							}
							// Range bounds are parsed with the invariant culture and rounded with
							// Math.Round, which rounds halves to even, so "9.5" gives 10 and
							// "10.5" gives 10. Values outside the int range are dropped.
							if (double.TryParse(rangeFrom, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var low))
							{
								low = Math.Round(low);
								if (low >= -2147483648.0 && low <= 2147483647.0)
								{
									questionEntry.ValidRangeLow = ((int)low).ToString();
								}
							}
						}
						if (rangeTo != null)
						{
							if (sfd.CftSpread == CSVFileType.CSVPlus && rangeTo.Length > questionEntry.DataWidth)
							{
								questionEntry.DataWidth = rangeTo.Length;
							}
							if (double.TryParse(rangeTo, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var high))
							{
								high = Math.Round(high);
								if (high >= -2147483648.0 && high <= 2147483647.0)
								{
									questionEntry.ValidRangeHigh = ((int)high).ToString();
								}
							}
						}
						// Coded values on a quantity become responses numbered in sorted code
						// order after the highest so far, each keyed by its code text.
						if (valueAndTextCollection != null)
						{
							questionEntry.ResponseListMake();
							valueAndTextCollection.Sort();
							foreach (ValueAndText vat in valueAndTextCollection)
							{
								QuestionResponse response = new QuestionResponse();
								response.Text = vat.Text;
								response.ResponseNumber = questionEntry.ResponseList.HighestResponseNumber + 1;
								if (vat.Score != null)
								{
									response.ScoreAsText = vat.Score;
								}
								response.InputKey = vat.Number.ToString();
								questionEntry.ResponseList.Add(response);
							}
							questionEntry.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
						}
						pdToLoad.Pdp.AddEntry(questionEntry);
					}
					else
					{
						// Integer quantities copy the range strings unchanged as the valid bounds.
						questionEntry.AnswerType = AnswerType.Numeric;
						questionEntry.DataWidth = width;
						if (rangeFrom != null)
						{
							if (sfd.CftSpread == CSVFileType.CSVPlus && rangeFrom.Length > questionEntry.DataWidth)
							{
								questionEntry.DataWidth = rangeFrom.Length;
							}
							questionEntry.ValidRangeLow = rangeFrom;
						}
						if (rangeTo != null)
						{
							if (sfd.CftSpread == CSVFileType.CSVPlus && rangeTo.Length > questionEntry.DataWidth)
							{
								questionEntry.DataWidth = rangeTo.Length;
							}
							questionEntry.ValidRangeHigh = rangeTo;
						}
						if (valueAndTextCollection != null)
						{
							questionEntry.ResponseListMake();
							valueAndTextCollection.Sort();
							foreach (ValueAndText vat in valueAndTextCollection)
							{
								QuestionResponse response = new QuestionResponse();
								response.Text = vat.Text;
								response.ResponseNumber = questionEntry.ResponseList.HighestResponseNumber + 1;
								if (vat.Score != null)
								{
									response.ScoreAsText = vat.Score;
								}
								response.InputKey = vat.Number.ToString();
								questionEntry.ResponseList.Add(response);
							}
							questionEntry.AllocateResponseKeys(pdToLoad.Pdp.UseAllDigits);
						}
						pdToLoad.Pdp.AddEntry(questionEntry);
					}
				}
				else if (string.Compare(varType, "date", ignoreCase: true) == 0)
				{
					// Dates and times get fixed widths of 8 and 6, ignoring the read width.
					questionEntry.AnswerType = AnswerType.Date;
					questionEntry.DataWidth = 8;
					pdToLoad.Pdp.AddEntry(questionEntry);
				}
				else if (string.Compare(varType, "time", ignoreCase: true) == 0)
				{
					questionEntry.AnswerType = AnswerType.Time;
					questionEntry.DataWidth = 6;
					pdToLoad.Pdp.AddEntry(questionEntry);
				}
				else
				{
					// Any other type, including a missing type attribute, is logged and the
					// variable is skipped.
					elLog.AddFault(questionEntry.Name, AllTexts.ERR_Entry_Ignored);
				}
			}
			catch (Exception ex)
			{
				elLog.AddFault(questionEntry.Name, AllTexts.ERR_Entry_Ignored, ex);
			}
		}
		// Reached only after the loop; the early returns above do not dispose the DataSet.
		dataSet.Dispose();
	}

	/// <summary>
	/// Adds the entry to the project's "HIDE" group, creating the group and the entry's group
	/// collection when absent; used for raw entries that a V_ variable stands in for.
	/// </summary>
	private static void AddToHideGroup(ProjectDetailsPortable Pdp, QuestionEntry qe)
	{
		EntryGroup entryGroup = Pdp.GetEntryGroup("HIDE", createGroup: true);
		if (qe.EntryGroupCollection == null)
		{
			qe.EntryGroupCollection = new EntryGroupCollection();
		}
		qe.EntryGroupCollection.Add(entryGroup);
	}

	/// <summary>
	/// Writes the project to sfullpath in a fixed order. First comes a header row, one survey and
	/// one record "A". The serial always follows as variable 1, then each exported entry in project
	/// order. A failing entry is logged and skipped; a failed write is logged.
	/// </summary>
	public static void SaveToTripleS12File(EntryLog elLog, string sfullpath, ProjectDetailsPortable Pdp)
	{
		sss12DS.sss12DS tripleS = new sss12DS.sss12DS();
		// The header row takes the current date and time in short local formats, the program's
		// name, and the values "1.2" and "standardnames".
		sss12DS.sss12DS.sssRow row = tripleS.sss.AddsssRow(DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), AllTexts.CON_Author_Name + " " + AllTexts.CON_Program_Short, null, "1.2", "standardnames", null);
		sss12DS.sss12DS.surveyRow sr = tripleS.survey.AddsurveyRow(row, Pdp.ProjectName, "1", Pdp.ProjectTitle);
		sss12DS.sss12DS.recordRow rr = tripleS.record.AddrecordRow("A", sr);
		sss12DS.sss12DS.variableRow variableRow = null;
		sss12DS.sss12DS.valuesRow valuesRow = null;
		int dataLocation = Pdp.LocationSerial;
		// Despite its name, width holds the end column throughout this method: location 1 with
		// width 5 gives 5.
		int width = dataLocation + Pdp.WidthSerial - 1;
		ulong variableNumber = 0uL;
		// The serial is written from LocationSerial and WidthSerial even when these are still 0.
		variableRow = tripleS.variable.AddvariableRow("Serial", "Serial number", null, 0m, ++variableNumber, "quantity", "serial", rr);
		variableRow.SetsizeNull();
		tripleS.position.AddpositionRow(dataLocation, width, variableRow);
		foreach (Entry entry in Pdp.Entries)
		{
			// Reset per entry; set from the entry's base filters to the name of the last one that
			// resolves to a question or a stored filter, and written into the variable row.
			string defaultSubFunctionEntryName = null;
			try
			{
				if (!entry.ExportIsNeeded)
				{
					continue;
				}
				switch (entry.EntryType)
				{
				case EntryTypes.Filter:
				{
					FilterEntry filterEntry = (FilterEntry)entry;
					// Only filters stored in the data are written, as one-column logical
					// variables.
					if (filterEntry.StoreInData)
					{
						variableRow = tripleS.variable.AddvariableRow(filterEntry.Name, TextToSSS(filterEntry.Text), null, 0m, ++variableNumber, "logical", null, rr);
						variableRow.SetsizeNull();
						tripleS.position.AddpositionRow(filterEntry.DataLocation, filterEntry.DataLocation, variableRow);
					}
					break;
				}
				case EntryTypes.Question:
				{
					QuestionEntry questionEntry = (QuestionEntry)entry;
					if (questionEntry.HasFiltersApplied)
					{
						foreach (BaseFilter baseFilter in questionEntry.FiltersApplied.BaseList)
						{
							if (baseFilter.FilterType != FilterTypes.BaseFilter)
							{
								continue;
							}
							// The lookup is 1-based and returns 0 or less when the name is not
							// found.
							int baseIndex = Pdp.Entries.EntryFindEntryBase1(baseFilter.BaseName);
							if (baseIndex <= 0)
							{
								continue;
							}
							Entry baseEntry = Pdp.Entries[baseIndex - 1];
							if (baseEntry is QuestionEntry baseQuestion)
							{
								defaultSubFunctionEntryName = baseQuestion.Name;
							}
							else if (baseEntry is FilterEntry baseFilterEntry && baseFilterEntry.StoreInData)
							{
								defaultSubFunctionEntryName = baseFilterEntry.Name;
							}
						}
					}
					switch (questionEntry.AnswerType)
					{
					case AnswerType.VariableSingle:
					{
						bool usable = true;
						dataLocation = questionEntry.DataLocation;
						// With individual locations, every data-bearing response must share one
						// column and use a code from 1 to 9 within DataCodeOrder; otherwise the
						// question is logged as unusable and not written.
						if (questionEntry.IndividualLocations && questionEntry.HasOnePlusResponses)
						{
							int firstLocation = -1;
							foreach (QuestionResponse response in questionEntry.ResponseList.Cast<QuestionResponse>())
							{
								if (response.NeedsDataLocation)
								{
									if (firstLocation < 0)
									{
										firstLocation = response.DataLocationGet(questionEntry.DataLocation);
										dataLocation = response.DataLocationGet(questionEntry.DataLocation);
									}
									else if (response.DataLocationGet(questionEntry.DataLocation) != firstLocation)
									{
										usable = false;
										break;
									}
									if (response.DataCodeAsIntBase1(Pdp.DataCodeOrder) < 1 || response.DataCodeAsIntBase1(Pdp.DataCodeOrder) > Pdp.DataCodeOrder.Length)
									{
										usable = false;
										break;
									}
									if ("123456789".IndexOf(response.DataCodeAsCharUser) < 0)
									{
										usable = false;
										break;
									}
								}
							}
						}
						if (!usable)
						{
							elLog.AddFault(0, questionEntry.Name, null, AllTexts.ERR_Entry_Unusable);
						}
						else
						{
							// Individual locations make the position one column; otherwise it
							// spans the data width.
							if (questionEntry.IndividualLocations)
							{
								width = dataLocation;
							}
							else
							{
								width = dataLocation + questionEntry.DataWidth - 1;
							}
							variableRow = tripleS.variable.AddvariableRow(questionEntry.Name, TextToSSS(questionEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "single", null, rr);
							variableRow.SetsizeNull();
							tripleS.position.AddpositionRow(dataLocation, width, variableRow);
							if (questionEntry.HasOnePlusResponses)
							{
								valuesRow = tripleS.values.AddvaluesRow(variableRow);
								foreach (QuestionResponse response in questionEntry.ResponseList.Cast<QuestionResponse>())
								{
									// Refused responses are never written; when
									// NoExportUnallocated is set, responses without text are
									// skipped too. Individually located codes are written as their
									// code character, others by input key.
									if (response.NeedsDataLocation && !response.RefuseInput && (!Pdp.NoExportUnallocated || response.Text != null))
									{
										if (questionEntry.IndividualLocations)
										{
											tripleS.value.AddvalueRow(response.DataCodeAsCharUser.ToString(), TextToSSS(response.Text), valuesRow);
										}
										else
										{
											tripleS.value.AddvalueRow(response.InputKey, TextToSSS(response.Text), valuesRow);
										}
									}
								}
							}
						}
						break;
					}
					case AnswerType.VariableMultiple:
					{
						bool usable = true;
						dataLocation = questionEntry.DataLocation;
						width = questionEntry.DataLocation;
						// Individually located multiple responses must sit in consecutive columns,
						// each coded '1'. Columns 30, 31 and 32 give position 30 to 32.
						if (questionEntry.IndividualLocations && questionEntry.HasOnePlusResponses)
						{
							int lastLocation = -1;
							foreach (QuestionResponse response in questionEntry.ResponseList.Cast<QuestionResponse>())
							{
								if (response.NeedsDataLocation)
								{
									if (lastLocation < 0)
									{
										lastLocation = response.DataLocationGet(questionEntry.DataLocation);
										dataLocation = response.DataLocationGet(questionEntry.DataLocation);
									}
									else if (response.DataLocationGet(questionEntry.DataLocation) != ++lastLocation)
									{
										usable = false;
										break;
									}
									width = response.DataLocationGet(questionEntry.DataLocation);
									if (response.DataCodeAsIntBase1(Pdp.DataCodeOrder) < 1 || response.DataCodeAsIntBase1(Pdp.DataCodeOrder) > Pdp.DataCodeOrder.Length)
									{
										usable = false;
										break;
									}
									if (response.DataCodeAsCharUser != '1')
									{
										usable = false;
										break;
									}
								}
							}
						}
						if (!usable)
						{
							elLog.AddFault(0, questionEntry.Name, null, AllTexts.ERR_Entry_Unusable);
						}
						else
						{
							if (!questionEntry.IndividualLocations)
							{
								// Spread data covers width times repeats, so start 40 with 4
								// repeats of width 3 ends at 51, and a spread row records both.
								width = dataLocation + questionEntry.DataWidth * questionEntry.DataRepeats - 1;
							}
							variableRow = tripleS.variable.AddvariableRow(questionEntry.Name, TextToSSS(questionEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "multiple", null, rr);
							variableRow.SetsizeNull();
							tripleS.position.AddpositionRow(dataLocation, width, variableRow);
							if (!questionEntry.IndividualLocations)
							{
								tripleS.spread.AddspreadRow(questionEntry.DataRepeats, questionEntry.DataWidth, variableRow);
							}
							if (questionEntry.HasOnePlusResponses)
							{
								valuesRow = tripleS.values.AddvaluesRow(variableRow);
								foreach (QuestionResponse response in questionEntry.ResponseList.Cast<QuestionResponse>())
								{
									if (response.NeedsDataLocation && !response.RefuseInput && (!Pdp.NoExportUnallocated || response.Text != null))
									{
										tripleS.value.AddvalueRow(response.InputKey, TextToSSS(response.Text), valuesRow);
									}
								}
							}
						}
						break;
					}
					case AnswerType.Numeric:
					case AnswerType.Date:
					case AnswerType.Time:
					{
						dataLocation = questionEntry.DataLocation;
						width = dataLocation + questionEntry.DataWidth - 1;
						variableRow = tripleS.variable.AddvariableRow(questionEntry.Name, TextToSSS(questionEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "quantity", null, rr);
						variableRow.SetsizeNull();
						tripleS.position.AddpositionRow(dataLocation, width, variableRow);
						break;
					}
					case AnswerType.Decimal:
					{
						dataLocation = questionEntry.DataLocation;
						width = dataLocation + questionEntry.DataWidth - 1;
						variableRow = tripleS.variable.AddvariableRow(questionEntry.Name, TextToSSS(questionEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "quantity", null, rr);
						variableRow.SetsizeNull();
						tripleS.position.AddpositionRow(dataLocation, width, variableRow);
						valuesRow = tripleS.values.AddvaluesRow(variableRow);
						// The range is built from width and decimals. Width 6 with 2 decimals
						// leaves 3 integer digits, giving "-99.99" to "999.99". One decimal is
						// used when DecimalPlaces is not positive.
						int decimals = 1;
						if (questionEntry.DecimalPlaces > 0)
						{
							decimals = questionEntry.DecimalPlaces;
						}
						int integerDigits = questionEntry.DataWidth - decimals - 1;
						StringBuilder lowRange = new StringBuilder("-");
						if (integerDigits > 1)
						{
							lowRange.Append('9', integerDigits - 1);
						}
						lowRange.Append(".");
						lowRange.Append('9', decimals);
						StringBuilder highRange = new StringBuilder();
						if (integerDigits > 0)
						{
							highRange.Append('9', integerDigits);
						}
						highRange.Append(".");
						highRange.Append('9', decimals);
						tripleS.range.AddrangeRow(lowRange.ToString(), highRange.ToString(), valuesRow);
						break;
					}
					case AnswerType.Literal:
					{
						dataLocation = questionEntry.DataLocation;
						width = dataLocation + questionEntry.DataWidth - 1;
						// Character variables carry their width in the size column, the only case
						// where size is not cleared.
						variableRow = tripleS.variable.AddvariableRow(questionEntry.Name, TextToSSS(questionEntry.Text), defaultSubFunctionEntryName, questionEntry.DataWidth, ++variableNumber, "character", null, rr);
						tripleS.position.AddpositionRow(dataLocation, width, variableRow);
						break;
					}
					}
					break;
				}
				case EntryTypes.Variable:
				{
					VariableEntry variableEntry = (VariableEntry)entry;
					// Variable entries are written only when stored in the data.
					if (!variableEntry.StoreInData)
					{
						break;
					}
					if (variableEntry.HasFiltersApplied)
					{
						foreach (BaseFilter baseFilter in variableEntry.FiltersApplied.BaseList)
						{
							if (baseFilter.FilterType == FilterTypes.BaseFilter)
							{
								int baseIndex = Pdp.Entries.EntryFindEntryBase1(baseFilter.BaseName);
								if (baseIndex > 0)
								{
									FilterEntry baseFilterEntry = (FilterEntry)Pdp.Entries[baseIndex - 1];
									if (baseFilterEntry.StoreInData)
									{
										defaultSubFunctionEntryName = baseFilterEntry.Name;
									}
								}
							}
						}
					}
					switch (variableEntry.AnswerType)
					{
					case AnswerType.VariableSingle:
					{
						dataLocation = variableEntry.DataLocation;
						width = dataLocation + variableEntry.DataWidth - 1;
						variableRow = tripleS.variable.AddvariableRow(variableEntry.Name, TextToSSS(variableEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "single", null, rr);
						variableRow.SetsizeNull();
						tripleS.position.AddpositionRow(dataLocation, width, variableRow);
						if (variableEntry.HasOnePlusResponses)
						{
							valuesRow = tripleS.values.AddvaluesRow(variableRow);
							// Variable responses are written with their response number as the
							// code.
							foreach (VariableResponse response in variableEntry.ResponseList.Cast<VariableResponse>())
							{
								if (response.NeedsDataLocation && (!Pdp.NoExportUnallocated || response.Text != null))
								{
									tripleS.value.AddvalueRow(response.ResponseNumber.ToString(), TextToSSS(response.Text), valuesRow);
								}
							}
						}
						break;
					}
					case AnswerType.VariableMultiple:
					{
						dataLocation = variableEntry.DataLocation;
						width = dataLocation + variableEntry.DataWidth * variableEntry.DataRepeats - 1;
						variableRow = tripleS.variable.AddvariableRow(variableEntry.Name, TextToSSS(variableEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "multiple", null, rr);
						variableRow.SetsizeNull();
						tripleS.position.AddpositionRow(dataLocation, width, variableRow);
						tripleS.spread.AddspreadRow(variableEntry.DataRepeats, variableEntry.DataWidth, variableRow);
						if (variableEntry.HasOnePlusResponses)
						{
							valuesRow = tripleS.values.AddvaluesRow(variableRow);
							foreach (VariableResponse response in variableEntry.ResponseList.Cast<VariableResponse>())
							{
								if (response.NeedsDataLocation && (!Pdp.NoExportUnallocated || response.Text != null))
								{
									tripleS.value.AddvalueRow(response.ResponseNumber.ToString(), TextToSSS(response.Text), valuesRow);
								}
							}
						}
						break;
					}
					case AnswerType.Numeric:
					{
						dataLocation = variableEntry.DataLocation;
						width = dataLocation + variableEntry.DataWidth - 1;
						variableRow = tripleS.variable.AddvariableRow(variableEntry.Name, TextToSSS(variableEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "quantity", null, rr);
						variableRow.SetsizeNull();
						tripleS.position.AddpositionRow(dataLocation, width, variableRow);
						break;
					}
					case AnswerType.Decimal:
					{
						dataLocation = variableEntry.DataLocation;
						width = dataLocation + variableEntry.DataWidth - 1;
						variableRow = tripleS.variable.AddvariableRow(variableEntry.Name, TextToSSS(variableEntry.Text), defaultSubFunctionEntryName, 0m, ++variableNumber, "quantity", null, rr);
						variableRow.SetsizeNull();
						tripleS.position.AddpositionRow(dataLocation, width, variableRow);
						valuesRow = tripleS.values.AddvaluesRow(variableRow);
						// Decimal variables assume one decimal place: width 5 gives "-99.9" to
						// "999.9".
						StringBuilder lowRange = new StringBuilder("-");
						if (variableEntry.DataWidth > 3)
						{
							lowRange.Append('9', variableEntry.DataWidth - 3);
						}
						lowRange.Append(".9");
						StringBuilder highRange = new StringBuilder();
						if (variableEntry.DataWidth > 2)
						{
							highRange.Append('9', variableEntry.DataWidth - 2);
						}
						highRange.Append(".9");
						tripleS.range.AddrangeRow(lowRange.ToString(), highRange.ToString(), valuesRow);
						break;
					}
					}
					break;
				}
				}
			}
			catch (Exception ex)
			{
				elLog.AddFault(entry.Name, AllTexts.ERR_Entry_Ignored, ex);
			}
		}
		try
		{
			MemoryStream memoryStream = new MemoryStream();
			XmlWriterSettings settings = new XmlWriterSettings
			{
				Indent = true,
				Encoding = Encoding.UTF8
			};
			XmlWriter writer = XmlWriter.Create(memoryStream, settings);
			// Writing the sss table with its hierarchy includes its nested survey, record and
			// variable rows.
			tripleS.sss.WriteXml(writer, XmlWriteMode.IgnoreSchema, true);
			writer.Flush();
			memoryStream.Position = 0L;
			// StreamWriter on a stream writes UTF-8 without a byte order mark, and the copied
			// declaration line comes first.
			StreamWriter streamWriter = new StreamWriter(new FileStream(sfullpath, FileMode.Create));
			StreamReader textReader = new StreamReader(memoryStream, Encoding.UTF8);
			string text = "<sss xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";
			string value;
			while ((value = textReader.ReadLine()) != null)
			{
				if (value.StartsWith("<?"))
				{
					streamWriter.WriteLine(value);
					continue;
				}
				// The typed DataSet's wrapper element lines are dropped, making sss the root.
				if (value.StartsWith("<sss12DS"))
				{
					continue;
				}
				if (value.StartsWith("</sss12DS"))
				{
					continue;
				}
				// On the sss line, everything before the first "version" is replaced by the
				// opening text with the schema namespace declarations.
				if (value.StartsWith("  <sss"))
				{
					int versionIndex = value.IndexOf("version");
					value = text + " " + value.Substring(versionIndex);
					streamWriter.WriteLine(value);
				}
				else
				{
					// Every other line loses the two-space indent that came from the dropped
					// wrapper.
					streamWriter.WriteLine(value.Substring(2));
				}
			}
			textReader.Close();
			streamWriter.Close();
		}
		catch (Exception ex)
		{
			elLog.AddFault(sfullpath, AllTexts.ERR_File_WriteTripleS, ex);
		}
	}

	/// <summary>
	/// Returns "" for null and replaces each Environment.NewLine with " *", so "Age" and "in years"
	/// on two lines become "Age *in years".
	/// </summary>
	private static string TextToSSS(string Text)
	{
		if (Text == null)
		{
			return "";
		}
		return Text.Replace(Environment.NewLine, " *");
	}
}
