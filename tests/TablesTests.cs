/*
 * Checks table helpers without a running window. These are Excel column and cell names, format
 * lists checked against the project's format defaults, and the rows and formats of a new table.
 * Spreadsheet options are written to an XML file and read back, and number formats are chosen for
 * base statistics styles. CodeTablesCSV turns a tables CSV into an .xlsx whose cells are read back
 * with the Open XML SDK. Files go to a britenix_tables_tests folder under the temp path.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// Tables: cell names, format lists, spreadsheet options saved as XML, and a tables CSV turned
	/// into an .xlsx through CodeTablesCSV with a cell read back.
	/// </summary>
	public class TablesTests {
		/// <summary>
		/// A bare project with its format array and format dictionary made, which the format checks
		/// and FiDefaults lookups below work on.
		/// </summary>
		static ProjectDetailsPortable Project() {
			ProjectDetailsPortable pdp = new ProjectDetailsPortable();
			HandleFormats.MakeFormatInfoArray(pdp);
			HandleFormats.MakeFormatDictionary(pdp);
			return pdp;
		}

		/// <summary>
		/// CreateDirectory does nothing when the folder already exists, so repeated calls are
		/// harmless.
		/// </summary>
		static string TempFile(string name) {
			string dir = Path.Combine(Path.GetTempPath(), "britenix_tables_tests");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, name);
		}

		[Fact]
		public void ExcelCellNamesConvert() {
			Assert.Equal("A", ExcelCellNames.GetExcelColumnName(1));
			Assert.Equal("Z", ExcelCellNames.GetExcelColumnName(26));
			// Column names count in base 26 with no zero: 27 = 1×26 + 1 is AA, 703 = 26² + 26 + 1
			// is AAA, and AB12 gives 1×26 + 2 = 28.
			Assert.Equal("AA", ExcelCellNames.GetExcelColumnName(27));
			Assert.Equal("AAA", ExcelCellNames.GetExcelColumnName(703));
			Assert.Equal("C5", ExcelCellNames.GetExcelCellName(3, 5));
			Assert.Equal(28, ExcelCellNames.ExcelExtractColumnNumber("AB12"));
		}

		[Fact]
		public void FormatListIsCheckedAndRead() {
			ProjectDetailsPortable pdp = Project();
			FormatSettingList fsl = new FormatSettingList("CLW15/NHAL/SMA*/RLW50");
			// Each format in the list is checked against the project's defaults; a good list gets
			// status DEFBLD and writes back unchanged.
			Assert.True(CheckTablesClass.CheckFormats(new EntryLog("t", null), pdp, "t", TableWhereFormat.Main, 0, fsl));
			Assert.Equal(DefStatus.DEFBLD, fsl.FormatStatus);
			Assert.Equal("CLW15/NHAL/SMA*/RLW50", fsl.ToString());
			FormatInfo[] fi = HandleFormats.NewArrayUpdateFromList(pdp.FiDefaults, fsl);
			// Applied over the defaults, CLW15 gives the number 15 and NHAL turns HAL off.
			Assert.Equal(15, HandleFormats.GetFormatValueNumeric(fi, FormatID.CLW));
			Assert.False(HandleFormats.GetFormatValueBoolean(fi, FormatID.HAL));
			Assert.Equal("CLW", pdp.FiDefaults[(int)FormatID.CLW].StrName);

			// A list with an unknown format such as XYZ fails the check and gets status DefError.
			FormatSettingList bad = new FormatSettingList("CLW0/XYZ");
			Assert.False(CheckTablesClass.CheckFormats(new EntryLog("t", null), pdp, "t", TableWhereFormat.Main, 0, bad));
			Assert.Equal(DefStatus.DefError, bad.FormatStatus);
		}

		[Fact]
		public void NewTableOfAValueRowListsItsValues() {
			ProjectDetailsPortable pdp = Project();
			QuestionEntry age = new QuestionEntry { Name = "AGE", Text = "Age", AnswerType = AnswerType.Integer, DataWidth = 2, DataRepeats = 1 };
			TableClassic tc = new TableClassic(pdp, age);
			// For an integer two columns wide, the test expects 100 rows and the format list RNA.
			Assert.Equal(100, tc.MaxRows);
			Assert.Equal("RNA", tc.FsList.ToString());
			// A table read from a file keeps the statistics only it was stored with.
			TableClassic read = new TableClassic(TableClassicType.Standard) { StrRowName = "AGE" };
			read.ChangeRowEntry(pdp, age);
			Assert.True(read.IsStatsOnly);
		}

		[Fact]
		public void SpreadOptionsRoundTripAsXml() {
			SpreadOptionsSettings sos = new SpreadOptionsSettings { SizeLabel = 13, SpreadSingleSheet = true, StrFillColourLabel = "FF00FF00" };
			XmlSerializer xs = new XmlSerializer(typeof(SpreadOptionsSettings));
			string file = TempFile("Spreadsheet Options.xml");
			using (FileStream fs = File.Create(file))
				xs.Serialize(fs, sos);
			SpreadOptionsSettings back;
			using (FileStream fs = File.OpenRead(file))
				back = (SpreadOptionsSettings)xs.Deserialize(fs);
			Assert.Equal(13, back.SizeLabel);
			// IsSameAs compares the option values. The read-back copy matches the original but not
			// a default one, whose size, sheet and fill colour differ.
			Assert.True(back.IsSameAs(sos));
			Assert.False(back.IsSameAs(new SpreadOptionsSettings()));
		}

		[Fact]
		public void BaseStatsStylesFollowTheWeightedDecimals() {
			SpreadOptionsSettings sos = new SpreadOptionsSettings();
			// With one decimal place for weighted figures, the style at IndexStyleSTATB[1][3] must
			// point to the number format 0.0.
			sos.Dps.WeightedFiguresDP.Add(1);
			using (SpreadsheetDocument doc = VeldaTro.Britenix.Library.OpenXMLHandling.CreateExcelFile(TempFile("styles.xlsx"))) {
				Stylesheet ss = doc.WorkbookPart.WorkbookStylesPart.Stylesheet;
				VeldaTro.Britenix.Library.TableStyleIndices tsi = new VeldaTro.Britenix.Library.TableStyleIndices();
				tsi.StylesFromOptionSettings(ss, sos);
				CellFormat cf = (CellFormat)ss.CellFormats.ChildElements[tsi.IndexStyleSTATB[1][3]];
				Assert.Equal("0.0", ss.NumberingFormats.Elements<NumberingFormat>().Single(n => n.NumberFormatId.Value == cf.NumberFormatId.Value).FormatCode.Value);
			}
		}

		[Fact]
		public void TablesCSVBecomesWorkbook() {
			string csv = TempFile("tables.csv");
			File.WriteAllLines(csv, new[] {
				"BE",
				"JH,Test survey",
				"TB,1",
				"VT,Age",
				"HT,Gender",
				"BT,All respondents",
				"CH,,Total,Male,Female",
				"RW,Total,100,40,60",
				"RW,Young,30,10,20",
				"PV,Young,30%,25%,33%",
				"RW,Old,70,30,40",
				"FT,A footnote",
				"TE",
				"EN" });
			string xlsx = Path.ChangeExtension(csv, ".xlsx");
			// The old .xlsx is removed so that File.Exists checks only this run's output.
			File.Delete(xlsx);
			ProjectDetailsPortable pdp = Project();
			pdp.PreferTextTables = true;            // with text output on, Excel is not started
			TablesDetailsClassic tdc = new TablesDetailsClassic();
			tdc.Tdg.OutputTXT = true;
			tdc.Tdg.Sos.DeleteCSV = false;
			BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
			CLRunDetails clrd = new CLRunDetails();
			Assert.True(CodeTablesCSV.ConvertCSV(null, new ProjectSettings(), pdp, PurposeCLRun.NotDefined, csv, tdc, bw, ref clrd));
			Assert.True(File.Exists(xlsx));

			using (SpreadsheetDocument doc = SpreadsheetDocument.Open(xlsx, false)) {
				WorkbookPart wb = doc.WorkbookPart;
				SharedStringTable sst = wb.SharedStringTablePart.SharedStringTable;
				// A shared-string cell holds an index into the shared string table; any other cell
				// gives its value, or its inner text when it has no value.
				string Text(Cell c) => c.DataType != null && c.DataType == CellValues.SharedString ? sst.ChildElements[int.Parse(c.CellValue.Text)].InnerText : c.CellValue?.Text ?? c.InnerText;
				Sheet sheet = wb.Workbook.Sheets.Elements<Sheet>().First(s => s.Name == "1");
				Worksheet ws = ((WorksheetPart)wb.GetPartById(sheet.Id)).Worksheet;
				// Finds the row whose column B cell reads Young. In that CSV row the Male figure,
				// 10, is the second number after the label, so it lands in column D.
				Row young = ws.Descendants<Row>().First(r => r.Elements<Cell>().Any(c => c.CellReference.Value.StartsWith("B") && Text(c) == "Young"));
				Cell male = young.Elements<Cell>().First(c => c.CellReference.Value == "D" + young.RowIndex.Value);
				Assert.Equal("10", Text(male));
				// A Contents sheet is expected beside the table sheet named 1.
				Assert.Contains(wb.Workbook.Sheets.Elements<Sheet>(), s => s.Name == "Contents");
			}
		}
	}
}
