/*
 * Drives the program's CL, Analysis and CATI menu handlers through ProgramDriver and checks the
 * files, sheets and messages they leave behind. ClickChoosing answers the modal file dialogs and
 * message boxes a click opens, using a timer that feeds queued answers while the click blocks.
 * CatiProject builds a CATI project with main and sample data files, and Sheet reads a workbook
 * back as text rows for comparison. Where a step sits behind a WPF window or the licence check,
 * the tests call the work behind it directly, some of it through reflection on private members.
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
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The CL, Analysis and CATI menus on the projects of ProgramDriver, with Mono's file dialogs answered:
	/// CL scripts through the pre-processor and CodeRunCL to the engine stand-in, tables CSV to Excel, the
	/// CL script of File > Save CL, samples encrypted and decrypted, the CATI reports, and behind the WPF
	/// windows and the licence gate the quick tables run, the quota file and the entries a test run takes.
	/// </summary>
	public class CLJobTests {
		/// <summary>
		/// Flags for reaching private and public instance fields of the dialog internals and the
		/// main form.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		/// <summary>
		/// The private nested form types are how open file dialogs and message boxes are recognised
		/// among OpenForms.
		/// </summary>
		static readonly Type DialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);

		static readonly Type MessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

		/// <summary>
		/// Clicks a menu item and answers, in turn, the file dialogs it opens with files and its message
		/// boxes with "?button" (Mono's dialogs); other message boxes the driver closes.
		/// </summary>
		static void ClickChoosing(ProgramDriver d, string handler, params string[] answers) {
			// Answers are used in order; a leading "?" marks a message-box button text rather than
			// a file name.
			Queue<string> queue = new Queue<string>(answers);
			// Message boxes are kept open only while the next answer is a button; otherwise the
			// driver closes them itself.
			void KeepBoxes() {
				d.Keep.Remove(MessageBoxForm);
				if (queue.Count > 0 && queue.Peek().StartsWith("?"))
					d.Keep.Add(MessageBoxForm);
			}
			// File dialogs are kept so the timer can fill them in.
			d.Keep.Add(DialogForm);
			KeepBoxes();
			// A forms timer ticks on the UI thread, so it runs while the click's modal dialogs
			// hold that thread.
			Timer t = new Timer { Interval = 100 };
			t.Tick += (s, e) => {
				bool box = queue.Count > 0 && queue.Peek().StartsWith("?");
				// The list is copied because closing or answering a form changes OpenForms.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible && x.GetType() == (box ? MessageBoxForm : DialogForm)).ToList()) {
					// With no answers left, any further dialog of the awaited kind is closed.
					if (queue.Count == 0) { f.Close(); continue; }
					if (box) {
						// The buttons come once the box is laid out.
						Button button = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == queue.Peek().Substring(1));
						// A box not yet laid out has no button; the next tick tries again.
						if (button == null) continue;
						queue.Dequeue();
						KeepBoxes();
						button.PerformClick();
						continue;
					}
					// The dialog form's private owner field leads back to the FileDialog itself.
					FileDialog fd = (FileDialog)DialogForm.GetField("owner", Any).GetValue(f);
					// Mono notes the file in ~/.recently-used, which other test runs write at the same time.
					object vfs = typeof(FileDialog).GetField("vfs", Any).GetValue(fd);
					object fs = vfs.GetType().GetField("fileSystem", Any).GetValue(vfs);
					// Points the recently-used file into the test folder.
					fs.GetType().GetField("recently_used_path", Any).SetValue(fs, Path.Combine(d.Folder, ".recently-used"));
					((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(fd)).Text = queue.Dequeue();
					// After the file name is taken, the box setting is renewed for the next answer
					// before Open/Save is clicked.
					KeepBoxes();
					((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(fd)).PerformClick();
				}
			};
			t.Start();
			// The timer stops and both kinds of form are released even if the handler throws, so
			// later clicks are unaffected.
			try { d.Click(handler); }
			finally { t.Stop(); t.Dispose(); d.Keep.Remove(DialogForm); d.Keep.Remove(MessageBoxForm); }
		}

		/// <summary>
		/// Builds a question; with responses a list is made and numbered by
		/// AllocateResponseNumbers, without them none exists.
		/// </summary>
		static QuestionEntry Q(string name, AnswerType at, int loc, int width, params string[] responses) {
			QuestionEntry q = new QuestionEntry { Name = name, Text = name, AnswerType = at, DataLocation = loc, DataWidth = width, DataRepeats = 1 };
			if (responses.Length > 0) {
				q.ResponseListMake();
				foreach (string r in responses)
					q.ResponseList.Add(new QuestionResponse { Text = r });
				q.AllocateResponseNumbers();
			}
			return q;
		}

		/// <summary>
		/// A CATI project (phone number, a quota question, the sample and end status, one call outcome and
		/// with appointments their date and time) as .qdf text, with its .qif naming Main.csv and Sample.csv.
		/// </summary>
		static ProgramDriver CatiProject(bool appointments = false) {
			ProjectDistinct pd = new ProjectDistinct("tester");
			ProjectDetailsPortable pdp = pd.Pdp;
			pdp.ProjectName = "CATI";
			pdp.ProjectTitle = "CATI test";
			pdp.LocationSerial = 1;
			pdp.WidthSerial = 4;
			pdp.RecordLength = 40;
			QuestionEntry q1 = Q("Q1", AnswerType.Single, 21, 1, "Male", "Female");
			q1.UseForQuota = true;
			// Data locations: serial 1-4, TELNUM 5-20, Q1 21, Q2 22-23, ZZZSST 24, ZZZEND 25,
			// ZZZSR0 26, and with appointments date 27-34 and time 35-38, all within the record
			// length of 40.
			foreach (Entry e in new Entry[] { Q("TELNUM", AnswerType.Text, 5, 16), q1, Q("Q2", AnswerType.Integer, 22, 2), Q("ZZZSST", AnswerType.Single, 24, 1, "Contacted", "Failed", "Other"),
				Q("ZZZEND", AnswerType.Single, 25, 1, "Completed", "Out of quota", "Ineligible", "Aborted", "Appointment"), Q("ZZZSR0", AnswerType.Single, 26, 1, "Busy", "No answer") })
				pdp.AddEntry(e);
			if (appointments) {
				pdp.AddEntry(Q("ZZZADT", AnswerType.Integer, 27, 8));
				pdp.AddEntry(Q("ZZZATM", AnswerType.Integer, 35, 4));
			}
			// Manual treatment keeps the locations given above.
			pdp.DataLocationTreatment = DataLocationTreatments.Manual;
			// The project's sample keys, as Get keys brings them from another project.
			pdp.StrProjectKey = HandleRandom.HexToBase64(HandleRandom.GetRandomHex(16));
			HandleSample.CreateSampleStrings(pdp);
			pdp.StrPasswordKey = HandleSample.GetPasswordString(pdp, "secret");
			pdp.StrKeyIdentifier = "K1";
			StringWriter sw = new StringWriter();
			// The project is written as .qdf text, which the driver loads as its main project.
			QDFParsingClass.SaveToProjectFile(sw, pdp, 0);
			ProgramDriver d = new ProgramDriver(sw.ToString(), "cati.qdf");
			// The .qif names the main and sample files relative to the project folder.
			File.WriteAllText(Path.Combine(d.Folder, "cati.qif"), "Title=CATI test\nProject file=cati.qdf\nInput type=Telephone\nMain data file=Main.csv\nHas sample=Yes\nSample file=Sample.csv\n");
			// Serials 1 and 2 are completed in the main data; serial 3 exists only in the sample,
			// with sample status 2 (Failed) and call outcome 1 (Busy).
			File.WriteAllText(Path.Combine(d.Folder, "Main.csv"), "Serial,TELNUM,Q1,Q2,ZZZSST,ZZZEND,ZZZSR0\n1,01632 960001,1,30,1,1,2\n2,01632 960002,2,41,1,1,1\n");
			File.WriteAllText(Path.Combine(d.Folder, "Sample.csv"), "Serial,TELNUM,Q1,Q2,ZZZSST,ZZZEND,ZZZSR0\n1,01632 960001,1,,1,,\n2,01632 960002,2,,1,,\n3,01632 960003,2,,2,,1\n");
			return d;
		}

		/// <summary>A sheet of a workbook (the first unless named), a line of cells joined by | per row.</summary>
		static List<string> Sheet(string xlsx, string name = null) {
			// Opened read-only so the program's files are left as written.
			using (SpreadsheetDocument doc = SpreadsheetDocument.Open(xlsx, false)) {
				WorkbookPart wb = doc.WorkbookPart;
				SharedStringTable sst = wb.SharedStringTablePart?.SharedStringTable;
				// Shared-string cells are looked up in the table; others give their value or inner
				// text.
				string Text(Cell c) => c.DataType != null && c.DataType == CellValues.SharedString ? sst.ChildElements[int.Parse(c.CellValue.Text)].InnerText : c.CellValue?.Text ?? c.InnerText;
				Sheet sheet = wb.Workbook.Sheets.Elements<Sheet>().First(x => name == null || x.Name == name);
				Worksheet ws = ((WorksheetPart)wb.GetPartById(sheet.Id)).Worksheet;
				// Only cells present in the sheet are joined, so rows with empty cells come out
				// shorter.
				return ws.Descendants<Row>().Select(r => string.Join("|", r.Elements<Cell>().Select(Text))).ToList();
			}
		}

		[Fact]
		public void RunCLTakesAScriptThroughThePreProcessorToTheEngine() {
			using (ProgramDriver d = new ProgramDriver()) {
				string script = Path.Combine(d.Folder, "Run.stpx");
				// [+n] raises n before printing, so with n set to 0 the table becomes #1.
				File.WriteAllText(script, "start control,\n[*set n = 0]\nt #[+n] = Q1 * ,\nce,\nfinish control,\n");
				File.WriteAllText(Path.Combine(d.Folder, "Run Tables.csv"), "BE\nEN\n");
				// The run removes the old tables file before running.
				ClickChoosing(d, "MenuCLRunCL_Click", script);
				// The tables of an earlier run are gone; the stand-in makes none, so the log is shown.
				Assert.False(File.Exists(Path.Combine(d.Folder, "Run Tables.csv")));
				Assert.Equal("start control,\nt #1 = Q1 * ,\nce,\nfinish control,\n", File.ReadAllText(Path.Combine(d.Folder, "Run.stpn")).Replace("\r", ""));
				Assert.Contains("steps CE", File.ReadAllText(Path.Combine(d.Folder, "Run Log.txt")));
				Assert.True(d.Seen.Any(s => s.Contains(AllTexts.ERR_CL_RunProblem)), string.Join("\n", d.Seen));
			}
		}

		[Fact]
		public void RunCLTakesAPreProcessedScriptAsItIs() {
			using (ProgramDriver d = new ProgramDriver()) {
				// An upper-case .STPN extension is taken as already pre-processed: the file stays
				// as written and [n] is never expanded.
				string script = Path.Combine(d.Folder, "Ready.STPN");
				File.WriteAllText(script, "t #[n] = Q1 * ,\n");
				ClickChoosing(d, "MenuCLRunCL_Click", script);
				Assert.Equal("t #[n] = Q1 * ,\n", File.ReadAllText(script));
				Assert.Contains("Ready.STPN: 1 lines", File.ReadAllText(Path.Combine(d.Folder, "Ready Log.txt")));
			}
		}

		[Fact]
		public void RunPPWritesThePreProcessedScript() {
			using (ProgramDriver d = new ProgramDriver()) {
				string script = Path.Combine(d.Folder, "Tabs.stpx");
				File.WriteAllText(script, "[*set n = 2 * 3]\nt #[n] = Q1 * ,\nt #[+n] = Q2 * ,\n");
				ClickChoosing(d, "MenuCLRunPP_Click", script);
				string output = Path.Combine(d.Folder, "Tabs.stpn");
				// n is 2 * 3 = 6, so [n] prints 6 and [+n] raises it to 7.
				Assert.Equal("t #6 = Q1 * ,\nt #7 = Q2 * ,\n", File.ReadAllText(output).Replace("\r", ""));
				Assert.True(d.Seen.Any(s => s.Contains(AllTexts.INF_File_Saved + output)), string.Join("\n", d.Seen));
			}
		}

		[Fact]
		public void SaveCLWritesTheScriptForTheChosenData() {
			using (ProgramDriver d = new ProgramDriver()) {
				string data = Path.Combine(d.Folder, "test.csv");
				File.WriteAllText(data, "Serial,Q1,Q2\n1,1,30\n");
				string stpx = Path.Combine(d.Folder, "TEST.stpx");
				// The first answer picks the data file, the second names the script to save.
				ClickChoosing(d, "MenuFileSaveCL_Click", data, stpx);
				string text = File.ReadAllText(stpx);
				// A leading byte-order mark is ignored.
				Assert.StartsWith("start control,", text.TrimStart('\uFEFF'));
				Assert.Contains("test.csv", text);
				Assert.True(d.Seen.Any(s => s.Contains(AllTexts.INF_File_Saved + stpx)), string.Join("\n", d.Seen));
			}
		}

		[Fact]
		public void SerialListsMarkTheSerialsWithProblems() {
			using (ProgramDriver d = CatiProject()) {
				string qif = Path.Combine(d.Folder, "cati.qif");
				ClickChoosing(d, "MenuItemCatiSerialFull_Click", qif);
				Assert.True(d.Seen.Any(s => s.Contains("1 " + AllTexts.INF_Serial_Problems)), string.Join("\n", d.Seen));
				// Serial 3 appears only in the sample with a failed status, so it alone carries
				// SAMPLE_STATUS and makes the one problem counted.
				Assert.Equal(new[] { "SerialNumber|File|Error|Status|Q1|ZZZSR0", "1|Sample|Contacted|Male", "1|Main|Completed|Male|No answer",
					"2|Sample|Contacted|Female", "2|Main|Completed|Female|Busy", "3|Sample|SAMPLE_STATUS|Failed|Female|Busy" },
					Sheet(Path.Combine(d.Folder, "cati Serial full list.xlsx")));

				// The error list keeps only the header and serial 3.
				ClickChoosing(d, "MenuItemCatiSerialErrors_Click", qif);
				Assert.Equal(new[] { "SerialNumber|File|Error|Status|Q1|ZZZSR0", "3|Sample|SAMPLE_STATUS|Failed|Female|Busy" },
					Sheet(Path.Combine(d.Folder, "cati Serial error list.xlsx")));
			}
		}

		[Fact]
		public void OutcomeReportsCountTheCurrentData() {
			using (ProgramDriver d = CatiProject()) {
				string qif = Path.Combine(d.Folder, "cati.qif");
				ClickChoosing(d, "MenuItemCatiLatestOutcomes_Click", qif);
				// Serials 1 and 2 completed (main data), serial 3 only in the sample; empty cells are left out.
				Assert.Equal(new[] { "Entry|Response|Total|No status|Total status|Completed|Out of quota|Ineligible|Aborted|Appointment",
					"Total|3|1|2|2|0|0|0|0", "", "Q1|Male|1|0|1|1|0|0|0|0", "Q1|Female|2|1|1|1|0|0|0|0" },
					Sheet(Path.Combine(d.Folder, "cati Latest outcomes.xlsx")));

				ClickChoosing(d, "MenuItemCatiCallOutcomes_Click", qif);
				// Outcomes come from ZZZSR0: serial 1 No answer, serial 2 Busy, serial 3 (sample)
				// Busy, giving Busy 2 and No answer 1; Male is serial 1 and Female serials 2 and
				// 3.
				Assert.Equal(new[] { "Entry|Response|Total|Busy|No answer", "Total|3|2|1", "", "Q1|Male|1|0|1", "Q1|Female|2|2|0" },
					Sheet(Path.Combine(d.Folder, "cati Call outcomes.xlsx")));
			}
		}

		[Fact]
		public void SampleNumbersEncryptedWithTheProjectKeysAndDecryptedBack() {
			using (ProgramDriver d = CatiProject()) {
				string encrypted = Path.Combine(d.Folder, "Sample encrypted.xlsx"), sample = Path.Combine(d.Folder, "Sample.csv");
				// A number longer than one 16-byte cipher block comes back whole.
				File.WriteAllText(sample, File.ReadAllText(sample).Replace("01632 960003", "+44 (0)1632 960003"));
				// The answers pick the sample file, then the encrypted output.
				ClickChoosing(d, "MenuItemCatiSampleEncrypt_Click", sample, encrypted);
				List<string> rows = Sheet(encrypted);
				Assert.StartsWith("Serial|Encrypt_Key|TELNUM|", rows[0]);
				// The header and three sample rows.
				Assert.Equal(4, rows.Count);
				// No plain phone number is left in the output.
				Assert.DoesNotContain("01632", string.Join("\n", rows));

				// Decrypting is licensed and asks the password (WPF): the work behind them.
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = encrypted };
				Assert.True(SpreadDataTools.ReadSpreadData(pdp, sfd));
				// The sample strings are made again on the loaded project before decrypting.
				HandleSample.CreateSampleStrings(pdp);
				SampleDataColumns sdc = new SampleDataColumns();
				Assert.True(HandleSample.SampleDataCheckColumns(pdp, sfd, sdc));
				DataTable dt = HandleSample.MakeDecryptedSample(pdp, sfd, sdc);
				// Rows come back in sample order with the numbers restored.
				Assert.Equal(new[] { "01632 960001", "01632 960002", "+44 (0)1632 960003" }, dt.Rows.Cast<DataRow>().Select(r => r["TELNUM"].ToString()));
			}
		}

		[Fact]
		public void InputFileNamesItsFilesBesideItAndTheNextSerial() {
			using (ProgramDriver d = new ProgramDriver()) {
				string qif = Path.Combine(d.Folder, "wave.qif");
				File.WriteAllText(qif, "Title=Wave 2\nProject file=cati.qdf\nInput type=Paper\nMain data file=data/Main.csv\nSerial method=Issue Remember\n" +
					"Serial file=serials.txt\nHas quotas=No\nLog usage=Yes\n");
				File.WriteAllText(Path.Combine(d.Folder, "serials.txt"), "Last serial used=41");
				DetailsQIF dqif = HandleQIF.ReadFileQIF(qif);
				// A relative main path is resolved beside the .qif file.
				Assert.Equal(Path.Combine(d.Folder, "data", "Main.csv"), dqif.StrMain);
				// The partial file is named from the project file name and placed in the main
				// data's folder.
				Assert.Equal(Path.Combine(d.Folder, "data", "cati Partial.asc"), dqif.StrPartial);
				Assert.Equal(InputTypeToUse.Paper, dqif.Ittu);
				Assert.Equal(InputTypeSerial.Remember, dqif.Its);
				// The serial file's last serial 41 gives 42 as the next.
				Assert.Equal(42, dqif.NextSerial);
				Assert.False(dqif.HasQuota);
				Assert.True(dqif.LogUsage);

				// A missing file returns null.
				Assert.Null(HandleQIF.ReadFileQIF(Path.Combine(d.Folder, "none.qif")));
				File.WriteAllText(qif, "");
				// An empty file also returns null, but shows a message, so it runs on the driver's
				// thread.
				d.Run(() => Assert.Null(HandleQIF.ReadFileQIF(qif)));
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.ERR_File_Empty));
			}
		}

		[Fact]
		public void SampleReportReadsTheSampleIndex() {
			using (ProgramDriver d = CatiProject()) {
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				RawDataDetails rdd = new RawDataDetails(pdp) { FullFileName = Path.Combine(d.Folder, "Wave1 Sample.asc") };
				HandleSampleIndex.WriteSampleIndex(null, new DataRecordBlock(pdp), rdd, new long[] { 0, 101, 102 });
				string index = Path.Combine(d.Folder, HandleSampleIndex.IndexFileName);
				// Without the sample list (No) the report needs no password.
				ClickChoosing(d, "MenuItemCatiSampleReport_Click", index, "?No");
				string report = Path.Combine(d.Folder, "case Report.csv");
				Assert.True(d.Seen.Any(s => s.Contains(AllTexts.INF_File_Saved + report)), string.Join("\n", d.Seen));
				Assert.Equal(new[] { "SampleFile,Cases", "Wave1 Sample.asc,2" }, File.ReadAllLines(report));
			}
		}

		[Fact]
		public void CurrentDataExportKeepsTheMainRowOfEachSerial() {
			using (ProgramDriver d = CatiProject()) {
				// The export form is kept open so its data can be inspected.
				d.Keep.Add(typeof(FormDataExport));
				ClickChoosing(d, "MenuItemCATICurrentExport_Click", Path.Combine(d.Folder, "cati.qif"));
				FormDataExport form = Application.OpenForms.OfType<FormDataExport>().Single();
				DataFileData dfd = (DataFileData)typeof(FormDataExport).GetField("dfdAtStart", Any).GetValue(form);
				Assert.Equal(Path.Combine(d.Folder, "cati Current data.csv"), dfd.strFullName);
				DataTable dt = dfd.drb.DataTable;
				// Serials 1 and 2 come from the main data and 3 from the sample.
				Assert.Equal(new long[] { 1, 2, 3 }, dt.Rows.Cast<DataRow>().Select(r => (long)r[1]));
				// Serial 1 takes its main row, with ZZZEND 1; serial 3 keeps its sample status 2.
				Assert.Equal(1, GetCell.GetIntFromDR(dt.Rows[0]["ZZZEND"]));
				Assert.Equal(2, GetCell.GetIntFromDR(dt.Rows[2]["ZZZSST"]));
				// Closing runs on the driver's thread because the form belongs to it.
				d.Run(() => form.Close());
			}
		}

		[Fact]
		public void QuotaFileMadeForTheQuotaQuestionsAndReadAsTheQuotaWindowDoes() {
			using (ProgramDriver d = CatiProject()) {
				// Creating quotas is licensed: the work behind the gate, as CATICreateQuota does it.
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				string file = Path.Combine(d.Folder, "CATI Quota.csv");
				CreateQuota.CreateQuotaDataTable(pdp, out DataTable dtable);
				SpreadFileDetails sfd = new SpreadFileDetails(true) { StrFullFileName = file, ElLogSpread = new EntryLog("save", file), DtInUse = dtable };
				// Two rows are saved, one per Q1 response, since Q1 is the only quota question.
				Assert.Equal(2, HandleSpread.SaveDataToCSV(sfd, CSVSaveType.Quota));

				// WpfQuota.ReadCSVtoClass without the window.
				SpreadFileDetails sfdRead = new SpreadFileDetails(true) { StrFullFileName = file, CftSpread = CSVFileType.QuotaV2 };
				sfdRead.ElLogSpread = new EntryLog("load", file);
				sfdRead.FsSpread = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				// The split regex is built from the file's separator before reading.
				HandleSpread.MakeRegexCSVSplit(sfdRead.StrSeparator, out System.Text.RegularExpressions.Regex rgx);
				sfdRead.RegexCSVSplit = rgx;
				sfdRead.DsSpread = new DataSet();
				sfdRead.DtInUse = new DataTable("Quota");
				sfdRead.DsSpread.Tables.Add(sfdRead.DtInUse);
				sfdRead.TrSpread = new StreamReader(sfdRead.FsSpread);
				HandleSpread.ReadDataCSV(sfdRead);
				HandleSpread.CloseCSV(sfdRead);
				// A clean read leaves the load log empty.
				Assert.False(sfdRead.ElLogSpread.HasContents, sfdRead.ElLogSpread.ToString());
				Assert.Equal(new[] { "TARGET|Q1|1|Male", "TARGET|Q1|2|Female" },
					sfdRead.DtInUse.Rows.Cast<DataRow>().Select(r => string.Join("|", r["Quota V2"], r["Entry"], r["Response"], r["Description"])));

				Quota q = new Quota { Wanted = 40, Saved = 30, Progress = 12, IU = InUse.NotSet };
				// Wanted 40 less saved 30 leaves 10 needed.
				Assert.Equal("10", q.NeededShow);
				// Saved 30 plus 12 in progress makes 42, at least the 40 wanted.
				Assert.Equal(4, q.WhichIcon);           // saved with those in progress reach the target
				q.Progress = 0;
				// With none in progress, 30 of 40 is 75%.
				Assert.Equal(3, q.WhichIcon);           // 75% saved
				q.IU = InUse.Off;
				Assert.Equal(7, q.WhichIcon);
				q.SetColumn1();
				Assert.Equal("OFF", q.Column1);
			}
		}

		[Fact]
		public void AppointmentListSortsThePartialInterviewsByDateAndTime() {
			using (ProgramDriver d = CatiProject(true)) {
				// The appointment list is licensed: the report behind the gate, as CatiAppointmentList makes it.
				DetailsQIF dqif = HandleQIF.ReadFileQIF(Path.Combine(d.Folder, "cati.qif"));
				Assert.Equal(Path.Combine(d.Folder, "cati Partial.asc"), dqif.StrPartial);
				// Serial, TELNUM, Q1, Q2, ZZZSST, ZZZEND (5 = appointment), ZZZSR0, ZZZADT, ZZZATM by their data locations.
				string Record(int serial, int date, int time) => $"{serial,4}{"01632 96000" + serial,-16}1 3151{date,8}{time,4}";
				// Each line reads Q1 1, Q2 " 3", ZZZSST 1, ZZZEND 5 and ZZZSR0 1 after the phone
				// number, then the date and time. Serial 5 has the earliest date; 6 and 4 share
				// the later date with 6 earlier in the day.
				File.WriteAllLines(dqif.StrPartial, new[] { Record(4, 20240131, 1430), Record(5, 20240130, 900), Record(6, 20240131, 815) });
				// The fourth argument is an out parameter, read back from args after the call.
				object[] args = { d.Main, d.Field<ProjectDistinct>("pdMain"), dqif, null };
				bool ok = false;
				// The report method is private and static in the program assembly, so it is
				// reached by reflection.
				d.Run(() => ok = (bool)typeof(Companion).Assembly.GetType("VeldaTro.Britenix.Program.CodeCatiReports")
					.GetMethod("GetAppointmentsCati", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args));
				Assert.True(ok, string.Join("\n", d.Seen));
				DataTable dt = (DataTable)args[3];
				// Expected order: date first, then time.
				Assert.Equal(new long[] { 5, 6, 4 }, dt.Rows.Cast<DataRow>().Select(r => (long)r[0]));
			}
		}

		[Fact]
		public void ConvertCSVTurnsTablesIntoAWorkbook() {
			using (ProgramDriver d = new ProgramDriver()) {
				// The spread options and formats dialogs and the progress window are WPF: the conversion
				// behind them, as CLConvertCSV sets it up and its background worker runs it.
				string csv = Path.Combine(d.Folder, "Survey Tables.csv");
				// One table, number 1, with a Total row.
				File.WriteAllLines(csv, new[] { "BE", "TB,1", "VT,Gender", "CH,,Total,Male,Female", "RW,Total,10,4,6", "TE", "EN" });
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				pdp.PreferTextTables = true;
				TablesDetailsClassic tdc = new TablesDetailsClassic();
				tdc.Tdg.OutputTXT = pdp.PreferTextTables;
				tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(d.Field<ProjectSettings>("psMain"), pdp.ProjectDirectory, PurposeCLRun.CheckOrRun);
				tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();
				tdc.StrFullPath = csv;
				// These private fields are what the convert handler would set before starting the
				// worker.
				typeof(Companion).GetField("strCSVToConvert", Any).SetValue(d.Main, csv);
				typeof(Companion).GetField("tdcToConvert", Any).SetValue(d.Main, tdc);
				typeof(Companion).GetField("bwConvertCSV", Any).SetValue(d.Main, new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true });
				// The worker body is called directly, with null sender and arguments.
				d.Run(() => typeof(Companion).GetMethod("BwConvertCSV_DoWork", Any).Invoke(d.Main, new object[] { null, null }));
				// The sheet is named after the table number.
				Assert.Contains("RW|Total|10|4|6", Sheet(Path.Combine(d.Folder, "Survey Tables.xlsx"), "1"));
			}
		}

		[Fact]
		public void RunCLStopsWhenThePreProcessorFails() {
			using (ProgramDriver d = new ProgramDriver()) {
				string script = Path.Combine(d.Folder, "Bad.stpx");
				// Both the include of a missing file and the unknown name n must be reported.
				File.WriteAllText(script, "start control,\n[*include nowhere]\nt #[n] = Q1 * ,\n");
				ClickChoosing(d, "MenuCLRunCL_Click", script);
				// A failed pre-processing writes no output file.
				Assert.False(File.Exists(Path.Combine(d.Folder, "Bad.stpn")));
				string log = File.ReadAllText(Path.Combine(d.Folder, "Bad Log.txt"));
				Assert.Contains("file not found nowhere", log);
				Assert.Contains("unknown name n", log);
				Assert.DoesNotContain("stand-in", log);
				Assert.True(d.Seen.Any(s => s.Contains(AllTexts.ERR_File_Failed + Path.Combine(d.Folder, "Bad.stpn"))), string.Join("\n", d.Seen));
			}
		}

		[Fact]
		public void QuickTablesScriptRunsThroughThePreProcessorToTheEngine() {
			using (ProgramDriver d = new ProgramDriver()) {
				// The quick tables window is WPF: its RunTheTables on a table of Q1, without the window.
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				File.WriteAllText(Path.Combine(d.Folder, "test.csv"), "Serial,Q1,Q2\n1,1,30\n");
				// A single Q1 table for the one data file test.csv.
				TablesDetailsClassic tdc = new TablesDetailsClassic { StrCreatorProject = pdp.ProjectName, Ftiut = FileTypeInUseTables.Classic };
				tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(d.Field<ProjectSettings>("psMain"), pdp.ProjectDirectory, PurposeCLRun.QuickTables);
				tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();
				tdc.Tdg.StrRelativeDataNames = new List<string> { "test.csv" };
				tdc.Tdg.IsDataAsCSV = true;
				tdc.TcList.Add(new TableClassic(TableClassicType.Standard) { EntryRow = pdp.Entries[0], StrRowName = "Q1", StrName = "1" });
				tdc.StrFullPath = Path.Combine(d.Folder, "Quick_0001.qtf");
				string stpx = Path.ChangeExtension(tdc.StrFullPath, ".stpx");
				EntryLog el = new EntryLog("save", stpx);
				// The script must be written without logged problems before pre-processing.
				CreateSTP.SaveScriptAsString(el, stpx, pdp, PurposeCLRun.QuickTables, tdc, out string script);
				Assert.False(el.HasContents, el.ToString());
				CLDetails cld = new CLDetails { Pdp = pdp, Tdc = tdc, StrScriptFullName = stpx, StrWholeScript = script };
				PP_Main.PP_Initialise(cld, false);
				// Pre-processing alone must succeed, leaving its output file.
				Assert.True(PP_Main.PP_NoCompile(cld));
				// In the tables part, Q1 is referred to as $Q1.
				Assert.Contains("$Q1", File.ReadAllText(cld.StrPPOutFullName).Split(new[] { "start tables," }, StringSplitOptions.None)[1]);

				CLRunDetails clrd = new CLRunDetails();
				// The pre-processed script is run as quick tables on the driver's thread.
				d.Run(() => new CodeRunCL().NowRunCL(d.Main, d.Field<ProjectSettings>("psMain"), null, pdp, PurposeCLRun.QuickTables, cld.StrPPOutFullName, tdc, null, ref clrd));
				Assert.Equal(CLStepStatus.CLSfinished, clrd.CompileStatus);
				Assert.True(File.Exists(Path.Combine(d.Folder, "Quick_0001 Log.txt")));
			}
		}

		[Fact]
		public void TestingSelectedEntriesAlsoTestsTheEntriesThatUseThem() {
			using (ProgramDriver d = new ProgramDriver()) {
				// The interview window is WPF: the entries DataInputData hands it for Answers > Test selected.
				EntryCollection ec = d.Field<ProjectDistinct>("pdMain").Pdp.Entries;
				// The selected entry comes first, followed by the entries that use it.
				Assert.Equal(new[] { "Q2", "V1" }, ec.GetDependantEntries(new EntryCollection { ec[2] }).Cast<Entry>().Select(e => e.Name));
				Assert.Equal(new[] { "Q1", "F1", "Q2", "V1" }, ec.GetDependantEntries(new EntryCollection { ec[0] }).Cast<Entry>().Select(e => e.Name));
			}
		}
	}
}
