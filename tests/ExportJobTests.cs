/*
 * Drives the program's main window through ProgramDriver on a project with a serial, a single Q1,
 * an integer Q2 under a filter and a text Q3, plus a three-record CSV, then reads what each export
 * wrote. Modal windows are handled by WinForms timers in Answering and RunMain that walk
 * Application.OpenForms on each tick: file dialogs get typed paths through private fields reached
 * by reflection, message boxes are answered and recorded in d.Seen, and the data reading window is
 * closed once it has finished. Window types in d.Keep are left to these timers rather than closed
 * by the driver, and are removed again when the job ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The data exports on a small project (serial, a single, an integer under a filter, a text)
	/// and a three-record CSV: Data > Export to CSV and Excel, an export request run from the
	/// start, the coding file, the exports with data (SPSS, Triple-S) and Data > To another project.
	/// </summary>
	public class ExportJobTests {
		/// <summary>
		/// Flags for reaching private, public, instance and static members of WinForms and program
		/// types, used by every reflection lookup in this class.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		/// <summary>
		/// The file dialog's and message box's window classes are private nested types, found by
		/// name so open forms can be matched by exact type.
		/// </summary>
		static readonly Type DialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
		static readonly Type BoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

		/// <summary>The driver's project with a serial in columns 1-4 and a text question Q3.</summary>
		static readonly string Qdf = ProgramDriver.Qdf.Replace("Q B\nQ [Q1]", "C S 1L4\nQ B\nQ [Q1]")
			.Replace("V B\n", "Q B\nQ [Q3] Colour seen\nT Y\nL 13L10\nQ E\nV B\n");
		/// <summary>
		/// Three records; "red car" appears twice in Q3 and "blue" once, and serials 1 to 3 are
		/// padded to four digits in the Triple-S output.
		/// </summary>
		const string Csv = "Serial,Q1,Q2,Q3\r\n1,1,35,red car\r\n2,2,50,blue\r\n3,1,61,red car\r\n";

		/// <summary>
		/// Runs a job answering its file dialogs with files in turn and its yes/no questions with No
		/// (Yes to those naming yesTo); the data reading window stays until it has read.
		/// </summary>
		internal static void Answering(ProgramDriver d, Action job, params string[] files) {
			// The null character is a yesTo that message texts are not expected to contain, so
			// every question gets No.
			Answering(d, "\0", job, files);
		}

		internal static void Answering(ProgramDriver d, string yesTo, Action job, params string[] files) {
			// Paths are consumed in order, one per file dialog that appears.
			Queue<string> answers = new Queue<string>(files);
			Type[] kept = { DialogForm, BoxForm, typeof(FormDataOpen) };
			// Types in d.Keep are not closed by the driver, so this timer alone deals with these
			// windows while the job runs.
			d.Keep.AddRange(kept);
			// A WinForms timer ticks on the UI thread through the message loop, so it still runs
			// while the job sits in a modal loop.
			Timer t = new Timer { Interval = 100 };
			t.Tick += (s, e) => {
				// The list is copied first because closing forms changes Application.OpenForms
				// during the loop.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible).ToList()) {
					if (f is FormDataOpen) {
						// The cancel button reads Close once reading has ended; until then the
						// window is left alone so the data is read in full, and the log text is
						// recorded before closing.
						if (((Button)typeof(FormDataOpen).GetField("buttonCancel", Any).GetValue(f)).Text == "Close") {
							d.Seen.Add("FormDataOpen: " + ((TextBox)typeof(FormDataOpen).GetField("textBoxLog", Any).GetValue(f)).Text);
							f.Close();
						}
					}
					else if (f.GetType() == BoxForm) {
						// The message is built from every string field of the box form, so d.Seen
						// can be searched for its caption or text.
						string text = "MessageBox: " + string.Join(" ", BoxForm.GetFields(Any).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f)));
						d.Seen.Add(text);
						// A message containing yesTo accepts Yes or OK, any other accepts only No;
						// when no such button exists, for example an OK-only box while No is
						// wanted, the box is closed instead.
						string[] wanted = text.Contains(yesTo) ? new[] { "Yes", "OK" } : new[] { "No" };
						Button answer = f.Controls.OfType<Button>().FirstOrDefault(b => wanted.Contains(b.Text.Replace("&", "")));
						if (answer != null) answer.PerformClick(); else f.Close();
					}
					else if (f.GetType() == DialogForm) {
						// A dialog beyond the given paths is closed without a file.
						if (answers.Count == 0) { f.Close(); continue; }
						FileDialog fd = (FileDialog)DialogForm.GetField("owner", Any).GetValue(f);
						((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(fd)).Text = answers.Dequeue();
						Button open = (Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(fd);
						// The click is posted to run on the dialog's own message loop after this
						// tick finishes, not inside the timer handler.
						f.BeginInvoke((Action)open.PerformClick);
					}
				}
			};
			t.Start();
			// Cleanup sits in finally so a failing job still stops the timer and gives the kept
			// types back to the driver.
			try { d.Run(job); }
			finally { t.Stop(); t.Dispose(); foreach (Type k in kept) d.Keep.Remove(k); }
		}

		/// <summary>
		/// Looks up the member on the object's runtime type, so private button handlers of forms
		/// can be invoked by name.
		/// </summary>
		static object Call(object o, string method, params object[] args) {
			return o.GetType().GetMethod(method, Any).Invoke(o, args);
		}

		static T Get<T>(object o, string field) {
			return (T)o.GetType().GetField(field, Any).GetValue(o);
		}

		/// <summary>
		/// Each test gets a fresh driver on the extended project and writes the CSV as Wave1.csv in
		/// the driver's folder, which the export file names are built from.
		/// </summary>
		static ProgramDriver Start(out string csv) {
			ProgramDriver d = new ProgramDriver(Qdf);
			csv = Path.Combine(d.Folder, "Wave1.csv");
			File.WriteAllText(csv, Csv);
			return d;
		}

		static string Lines(string file) {
			// Carriage returns and a leading byte order mark are removed so the asserts compare
			// plain "\n" text whatever the writer used.
			return File.ReadAllText(file).Replace("\r", "").TrimStart('\uFEFF');
		}

		static string Table(DataTable dt) {
			// A header row of column names, then one comma-joined line per row from its ItemArray.
			return string.Join("\n", new[] { string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) }
				.Concat(dt.Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray))));
		}

		/// <summary>The first sheet of a workbook, a line of cells joined by | per row.</summary>
		static string Sheet(string xlsx) {
			using (SpreadsheetDocument doc = SpreadsheetDocument.Open(xlsx, false)) {
				WorkbookPart wb = doc.WorkbookPart;
				SharedStringTable sst = wb.SharedStringTablePart?.SharedStringTable;
				// Shared-string cells hold an index into the workbook's string table; other cells
				// give their value, or their inner text when they have none, as inline strings do.
				string Text(Cell c) => c.DataType != null && c.DataType == CellValues.SharedString ? sst.ChildElements[int.Parse(c.CellValue.Text)].InnerText : c.CellValue?.Text ?? c.InnerText;
				Sheet sheet = wb.Workbook.Sheets.Elements<Sheet>().First();
				Worksheet ws = ((WorksheetPart)wb.GetPartById(sheet.Id)).Worksheet;
				return string.Join("\n", ws.Descendants<Row>().Select(r => string.Join("|", r.Elements<Cell>().Select(Text))));
			}
		}

		/// <summary>Runs Program.Main on the arguments, closing and noting any window but the main one.</summary>
		internal static List<string> RunMain(params string[] args) {
			List<string> seen = new List<string>();
			Timer t = new Timer { Interval = 200 };
			t.Tick += (s, e) => {
				// Companion is the main window; anything else is recorded with its string fields
				// and closed so Main can run to its end.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => !(x is Companion)).ToList()) {
					seen.Add(f.GetType().Name + ": " + string.Join(" ", f.GetType().GetFields(Any).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f))));
					f.Close();
				}
			};
			t.Start();
			// The program's settings folder is made beside the request, not in the user's.
			string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetDirectoryName(args[0]));
			// Program is found by name in the Companion assembly, and Main is invoked with the
			// arguments as its one string array parameter.
			try { typeof(Companion).Assembly.GetType("VeldaTro.Britenix.Program.Program").GetMethod("Main", Any).Invoke(null, new object[] { args }); }
			finally { t.Stop(); t.Dispose(); Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config); }
			return seen;
		}

		[Fact]
		public void DataExportWritesTheChosenEntriesAsCsvAndExcel() {
			using (ProgramDriver d = Start(out string csv)) {
				// Kept so the export wizard and the raw CSV window stay open to be driven and
				// read.
				d.Keep.Add(typeof(FormDataExport));
				d.Keep.Add(typeof(FormRawCSV));
				d.Click("MenuDataExport_Click");
				Form f = Application.OpenForms.OfType<FormDataExport>().Single();
				try {
					// The first Next, with the data file set, reads the data, so it runs under
					// Answering, which lets the reading window finish and then closes it.
					Answering(d, () => {
						Get<UserControlDataRead>(f, "userControlDataReadExport").strFullDataName = csv;
						Call(f, "buttonNext_Click", f, EventArgs.Empty);
					});
					Call(f, "buttonNext_Click", f, EventArgs.Empty);
					ListView entries = Get<ListView>(f, "listViewExportEntries");
					string Listed() => string.Join(" ", entries.Items.Cast<ListViewItem>().Select(i => i.Text));
					// The first output kind chosen lists every entry; Q2 is then taken out.
					Get<RadioButton>(f, "radioButtonReadableCSV").Checked = true;
					Call(f, "buttonNext_Click", f, EventArgs.Empty);
					Assert.Equal("Serial Q1 Q2 Q3 V1", Listed());
					entries.Items.Cast<ListViewItem>().Single(i => i.Text == "Q2").Selected = true;
					Call(f, "buttonRemove_Click", f, EventArgs.Empty);
					// Finish runs through the driver because it opens the raw CSV window.
					d.Run(() => Call(f, "buttonFinish_Click", f, EventArgs.Empty));
					FormRawCSV raw = Application.OpenForms.OfType<FormRawCSV>().Single();
					// The readable CSV writes response texts for codes, so serial 1's Q1 code 1
					// becomes Male; Q2 is gone and V1 becomes column V1_1.
					Assert.Equal("Serial,Q1,Q3,V1_1\n1,Male,red car,-\n2,Female,blue,-\n3,Male,red car,-", Table((DataTable)Get<DataGridView>(raw, "dataGridViewRaw").DataSource));
					raw.Close();

					string xlsx = Path.Combine(d.Folder, "Wave1 out.xlsx");
					// Another kind keeps the list as chosen.
					Get<RadioButton>(f, "radioButtonReadableOpenXML").Checked = true;
					Assert.Equal("Serial Q1 Q3 V1", Listed());
					// The save dialog is answered with the xlsx path, and the sheet must hold the
					// same rows as the CSV.
					Answering(d, () => Call(f, "buttonFinish_Click", f, EventArgs.Empty), xlsx);
					Assert.Equal("Serial|Q1|Q3|V1_1\n1|Male|red car|-\n2|Female|blue|-\n3|Male|red car|-", Sheet(xlsx));
				}
				finally { f.Close(); }
				// After the finally, no export or raw CSV window may remain open.
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), x => x is FormDataExport || x is FormRawCSV);
			}
		}

		[Fact]
		public void ExcelNumbersAreWrittenWithADotUnderACommaDecimalCulture() {
			DataTable dt = new DataTable("Scores");
			dt.Columns.Add("Mean", typeof(double));
			dt.Columns.Add("Typed", typeof(string));
			dt.Rows.Add(1.5, "2,5");
			string xlsx = Path.Combine(Path.GetTempPath(), "britenix_export_culture.xlsx");
			System.Globalization.CultureInfo was = System.Threading.Thread.CurrentThread.CurrentCulture;
			// Under de-DE the decimal separator is a comma; the sheet must still show 1.5, and
			// with StringsToNumbers the text "2,5" is read as a number and written as 2.5.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			// The culture is restored in finally, so the thread keeps its own culture even if the
			// call throws.
			try { Assert.Equal(1, VeldaTro.Britenix.Library.OpenXMLHandling.CreateExcelDocument(new VeldaTro.Britenix.Library.DataTableOptions { StringsToNumbers = true }, dt, xlsx)); }
			finally { System.Threading.Thread.CurrentThread.CurrentCulture = was; }
			Assert.Equal("Mean|Typed\n1.5|2.5", Sheet(xlsx));
		}

		[Fact]
		public void ExportRequestGivenAtTheStartWritesBesideItsDataAndCloses() {
			using (ProgramDriver d = Start(out string csv)) {
				string project = Path.Combine(d.Folder, "survey.qdf");
				File.WriteAllText(project, Qdf);
				string request = Path.Combine(d.Folder, "request.xml");
				// The request names the NormalCSV output, the Serial and Q3 entries, and the data
				// file by a bare name that lies in the same folder.
				File.WriteAllText(request, "<DataExportDetails><eo>NormalCSV</eo><etei/><ethi/><elec>"
					+ "<EntryListExport><ethi/><dc>Serial</dc><ColumnInData>1</ColumnInData><ColumnsToUse>1</ColumnsToUse><strEntryName>Serial</strEntryName></EntryListExport>"
					+ "<EntryListExport><ethi/><dc>NoConstant</dc><ColumnsToUse>1</ColumnsToUse><strEntryName>Q3</strEntryName></EntryListExport>"
					+ "</elec><StrDataFile>Wave1.csv</StrDataFile></DataExportDetails>");
				// The request comes first because its folder becomes the settings folder; the
				// project follows.
				List<string> seen = RunMain(request, project);
				// No window at all means the run finished without asking or reporting anything.
				Assert.Empty(seen);
				// The output is named from the data file plus the exported-automatically text and
				// holds only the two requested columns.
				Assert.Equal("Serial,Q3\n1,red car\n2,blue\n3,red car\n", Lines(csv + " " + AllTexts.INF_Data_ExportedAuto + ".csv"));
			}
		}

		/// <summary>
		/// One request has no data file and no entries, the other an output kind Sideways; each
		/// must give its message.
		/// </summary>
		[Theory]
		[InlineData("<DataExportDetails><eo>NormalCSV</eo><etei/><ethi/><elec/></DataExportDetails>", "Export request no data file")]
		[InlineData("<DataExportDetails><eo>Sideways</eo></DataExportDetails>", "Export request failed")]
		public void ExportRequestThatCannotBeUsedSaysSoAndWritesNothing(string xml, string message) {
			using (ProgramDriver d = Start(out string csv)) {
				string project = Path.Combine(d.Folder, "survey.qdf");
				File.WriteAllText(project, Qdf);
				string request = Path.Combine(d.Folder, "request.xml");
				File.WriteAllText(request, xml);
				List<string> seen = RunMain(request, project);
				Assert.Contains(seen, x => x.Contains(message));
				// The folder is expected to still hold four files, with no export added.
				Assert.Equal(4, Directory.GetFiles(d.Folder).Length);
			}
		}

		[Fact]
		public void CodingFileCountsEachTextAnswerOfTheSelectedEntries() {
			using (ProgramDriver d = Start(out string csv)) {
				ListView list = d.Field<ListView>("listViewEntries");
				// Q1 is a single and Q3 a text, so only Q3's answers are counted.
				foreach (ListViewItem i in list.Items) i.Selected = i.Text == "Q1" || i.Text == "Q3";
				string coding = Path.Combine(d.Folder, "Wave1 Q3_Coding.csv");
				Answering(d, () => d.Click("MenuExportCoding_Click"), csv, coding);
				// From the CSV, "red car" is answered twice and "blue" once; rows are ordered by
				// text and leave the Code column empty.
				Assert.Equal("Entry,Text,Count,Code\nQ3,blue,1,\nQ3,red car,2,\n", Lines(coding));
			}
		}

		[Fact]
		public void CodingFileWithNoTextEntrySelectedSaysSoAndAsksForNoFile() {
			using (ProgramDriver d = Start(out string csv)) {
				ListView list = d.Field<ListView>("listViewEntries");
				foreach (ListViewItem i in list.Items) i.Selected = i.Text == "Q1";
				// Only the data file path is given, as no save dialog should come.
				Answering(d, () => d.Click("MenuExportCoding_Click"), csv);
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.ERR_Selected_None));
				Assert.DoesNotContain(d.Seen, s => s.StartsWith("FormDataOpen"));
				// The count of two shows that no coding file was written.
				Assert.Equal(2, Directory.GetFiles(d.Folder).Length);
			}
		}

		[Fact]
		public void ExportsWithDataWriteProjectDataAndDefinition() {
			using (ProgramDriver d = Start(out string csv)) {
				string spss = Path.Combine(d.Folder, "test Exported.qdf");
				// The SPSS export starts as the main window's data open with that purpose; the
				// first path is the data, the second the project to write.
				Answering(d, () => Call(d.Main, "OpenDataFileGeneral", WhyOpeningDataFile.ExportSPSSwithData), csv, spss);
				Assert.Contains("C D test Exported.csv", Lines(spss));
				// The data is written beside the new project under the same name, and V1_1 is
				// empty in every row.
				Assert.Equal("Serial,Q1,Q2,Q3,V1_1\n1,1,35,red car,\n2,2,50,blue,\n3,1,61,red car,\n", Lines(Path.ChangeExtension(spss, ".csv")));
				string sps = Lines(Path.ChangeExtension(spss, ".sps"));
				Assert.Contains("  Q3 A10\n", sps);
				Assert.Contains("  Q1\n    1 'Male'\n    2 'Female'\n", sps);

				string ts = Path.Combine(d.Folder, "test TS.qdf");
				Answering(d, () => Call(d.Main, "OpenDataFileGeneral", WhyOpeningDataFile.ExportTripleS), csv, ts);
				// Serial in 1-4, then Q1 at 5, Q2 at 6-7 and Q3 at 8-17.
				Assert.Equal("L 5L1 L 6L2 L 8L10", string.Join(" ", Lines(ts).Split('\n').Where(l => l.StartsWith("L "))));
				// "0001135red car   " reads as serial 0001, Q1 1, Q2 35 and "red car" padded to
				// ten columns, matching the L lines and the XML position 8 to 17.
				Assert.Equal("0001135red car   \n0002250blue      \n0003161red car   \n", Lines(Path.ChangeExtension(ts, ".asc")));
				Assert.Contains("<position start=\"8\" finish=\"17\" />", Lines(Path.ChangeExtension(ts, ".xml")));
			}
		}

		[Fact]
		public void ExportWithDataKeepsADataFileThatIsThereUnlessAllowed() {
			using (ProgramDriver d = Start(out string csv)) {
				string spss = Path.Combine(d.Folder, "test Exported.qdf");
				// A CSV already sits at the output name; Answering replies No to the overwrite
				// question.
				File.WriteAllText(Path.ChangeExtension(spss, ".csv"), "kept");
				Answering(d, () => Call(d.Main, "OpenDataFileGeneral", WhyOpeningDataFile.ExportSPSSwithData), csv, spss);
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.QUE_Data_Overwrite));
				Assert.Equal("kept", File.ReadAllText(Path.ChangeExtension(spss, ".csv")));
				// Declining also leaves the project file unwritten.
				Assert.False(File.Exists(spss));
			}
		}

		[Fact]
		public void DataToAnotherProjectWillNotWriteOverTheDataItReads() {
			using (ProgramDriver d = Start(out string csv)) {
				// Messages naming Wave1.csv get Yes; the third path names the data file itself as
				// the output, which must be refused with ERR_File_SaveSame.
				Answering(d, Path.GetFileName(csv), () => d.Click("MenuItemDataToAnother_Click"), csv, Path.Combine(d.Folder, "test.qdf"), csv);
				Assert.True(d.Seen.Any(s => s.Contains(AllTexts.ERR_File_SaveSame)), string.Join("\n", d.Seen));
				Assert.Equal(Csv, File.ReadAllText(csv));
			}
		}

		[Fact]
		public void DataToAnotherProjectWritesTheRecordsInItsLayout() {
			using (ProgramDriver d = Start(out string csv)) {
				string other = Path.Combine(d.Folder, "other.qdf");
				// The other project lays out serial, Q2 and Q1 differently from this one, and the
				// records are written in its layout.
				File.WriteAllText(other, "C Q [OTHER] Other\nC S 1L3\nQ B\nQ [Q2] Age\nT I\nL 5L2\nQ E\nQ B\nQ [Q1] Gender\nT S\nL 7L1\nR Male\nR Female\nQ E\nZ\n");
				Answering(d, () => d.Click("MenuItemDataToAnother_Click"), csv, other, Path.Combine(d.Folder, "other.asc"));
				// "001 351" is serial 001 in 1-3, column 4 blank, Q2 35 at 5-6 and Q1 1 at 7.
				Assert.Equal("001 351\n002 502\n003 611\n", Lines(Path.Combine(d.Folder, "other.asc")));
				// The records-written message starts with the count, here 3.
				Assert.Contains(d.Seen, s => s.Contains("3" + AllTexts.INF_File_RecordsWritten));
			}
		}
	}
}
