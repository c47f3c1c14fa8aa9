/*
 * Drives the main window's File and Project menus through ProgramDriver on its standard project
 * (Q1, F1, Q2, V1) or on a given definition, then checks pdMain's entries, the entry list view,
 * the files written in d.Folder and the messages in d.Seen. Answer feeds typed paths into file
 * dialogs and Choosing clicks a button of the project chooser, both from WinForms timers that tick
 * while the program's modal loops run. Window types added to d.Keep stay open for these helpers or
 * for Logs, which reads log windows and closes them. Private members of Companion and its forms
 * are reached by reflection throughout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The File and Project menus of the main window run on a small project: open, save and reopen,
	/// new, close and reload, the CSV and Triple-S loads, the definition exports, the scan, the
	/// global settings and the reports. File dialogs are answered with a path as a user would type it.
	/// </summary>
	public class FileJobTests {
		/// <summary>
		/// Without the static flag only instance members are found, private or public.
		/// </summary>
		static readonly BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		/// <summary>
		/// Runs inside d.Run so the driver deals with any windows the method opens; the method's
		/// result is returned, such as the bool from SaveQDF or OpenProjectFile.
		/// </summary>
		static object Call(ProgramDriver d, string method, params object[] args) {
			object ret = null;
			d.Run(() => ret = typeof(Companion).GetMethod(method, Any).Invoke(d.Main, args));
			return ret;
		}

		/// <summary>
		/// Read from the main window's private field on each call, so a reloaded or new project is
		/// seen.
		/// </summary>
		static ProjectDistinct Pd(ProgramDriver d) => d.Field<ProjectDistinct>("pdMain");

		static string[] Names(ProgramDriver d) => Pd(d).Pdp.Entries.Cast<Entry>().Select(e => e.Name).ToArray();

		/// <summary>
		/// Runs a job whose file dialogs get the paths in order (typed in and confirmed); a dialog
		/// beyond them is cancelled. Other windows close as in ProgramDriver.Run.
		/// </summary>
		internal static void Answer(ProgramDriver d, Action job, params string[] paths) {
			// Paths in the order the dialogs appear.
			Queue<string> left = new Queue<string>(paths);
			Type dialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
			// A dialog stays visible over several 30 ms ticks; adding it to this set makes sure
			// each one is answered only once.
			HashSet<Form> given = new HashSet<Form>();
			Timer answer = new Timer { Interval = 30 };
			answer.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == dialogForm && f.Visible && given.Add(f)).ToList()) {
					// Null once the paths run out, which cancels the dialog.
					string path = left.Count > 0 ? left.Dequeue() : null;
					object fd = dialogForm.GetField("owner", Any).GetValue(f);
					Button cancel = (Button)typeof(FileDialog).GetField("cancelButton", Any).GetValue(fd);
					ComboBox name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(fd);
					Button ok = (Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(fd);
					// Posted to the dialog's message loop so the typing and click happen after
					// this tick, not inside the timer handler.
					f.BeginInvoke(new Action(() => {
						if (path == null) {
							cancel.PerformClick();
							return;
						}
						name.Text = path;
						ok.PerformClick();
					}));
				}
			};
			// Kept so the driver leaves the dialogs to this timer.
			d.Keep.Add(dialogForm);
			answer.Start();
			try {
				d.Run(job);
			}
			finally {
				answer.Stop();
				answer.Dispose();
				d.Keep.Remove(dialogForm);
			}
			// Every path must have been asked for; a path left over means a dialog the test
			// expected never showed.
			Assert.Empty(left);
		}

		/// <summary>Runs job, clicking the given button of the project chooser once it shows.</summary>
		internal static void Choosing(ProgramDriver d, string button, Action job) {
			d.Keep.Add(typeof(FormProjectOpen));
			Timer chooser = new Timer { Interval = 50 };
			chooser.Tick += (s, e) => {
				FormProjectOpen fpo = Application.OpenForms.OfType<FormProjectOpen>().FirstOrDefault(f => f.Visible);
				if (fpo == null) return;
				// Stopped at the first visible chooser so the button is clicked only once.
				chooser.Stop();
				Button open = Private<Button>(fpo, button);
				fpo.BeginInvoke(new Action(() => open.PerformClick()));
			};
			chooser.Start();
			// The job runs directly; callers pass a job that goes through d.Run itself, as Answer
			// does.
			job();
			chooser.Dispose();
			d.Keep.Remove(typeof(FormProjectOpen));
		}

		/// <summary>
		/// Reads a private instance field by name from the object's runtime type.
		/// </summary>
		static T Private<T>(object o, string field) => (T)o.GetType().GetField(field, Any).GetValue(o);

		/// <summary>The lines of the log windows left open (kept through d.Keep), which are closed.</summary>
		static string[] Logs(ProgramDriver d) {
			List<FormLog> logs = Application.OpenForms.OfType<FormLog>().ToList();
			// The windows are closed through the driver, and their list boxes are read afterwards.
			d.Run(() => logs.ForEach(f => f.Close()));
			return logs.SelectMany(f => Private<ListBox>(f, "listBoxLog").Items.Cast<object>().Select(o => o.ToString())).ToArray();
		}

		[Fact]
		public void OpensAPackagedProjectFromTheStartAndAQdfThroughFileOpen() {
			using (ProgramDriver d = new ProgramDriver()) {
				string packed = Path.Combine(d.Folder, "packed.qpsmrpr");
				// A packaged copy of the current project is written first.
				Assert.True(CompanionTools.SaveQPSMRpr(packed, Pd(d)));

				Companion second = null;
				// Kept so the second main window is not closed by the driver.
				d.Keep.Add(typeof(Companion));
				try {
					// The second window is built with the OpenProject option and the packed path.
					d.Run(() => { second = ProgramDriver.NewCompanion(Companion.StartCompanionOptions.OpenProject, packed, d.Folder); second.Show(); });
					ProjectDistinct pd2 = (ProjectDistinct)typeof(Companion).GetField("pdMain", Any).GetValue(second);
					Assert.Equal(Names(d), pd2.Pdp.Entries.Cast<Entry>().Select(e => e.Name).ToArray());
					Assert.Equal(packed, pd2.Pdp.FullPath);
					// Four entries: Q1, F1, Q2 and V1.
					Assert.Equal(4, Private<ListView>(second, "listViewEntries").Items.Count);
				}
				finally {
					d.Run(() => second?.Close());
					d.Keep.Remove(typeof(Companion));
				}

				// File > Open: the chooser's "open project" button and its file dialog.
				string other = Path.Combine(d.Folder, "other.qdf");
				File.WriteAllText(other, "C Q [OTHER] Other\nQ B\nQ [A1] Only one\nT S\nL 10L1\nR Yes\nR No\nQ E\nZ\n");
				// The chooser's open button brings up the file dialog, which Answer fills; the
				// project then holds only A1 and the list view a single row.
				Choosing(d, "buttonOpenProject", () => Answer(d, () => d.Click("MenuFileOpen_Click"), other));
				Assert.Equal(new[] { "A1" }, Names(d));
				Assert.Equal(other, Pd(d).Pdp.FullPath);
				Assert.Single(d.Field<ListView>("listViewEntries").Items.Cast<ListViewItem>());
			}
		}

		[Fact]
		public void SavedAndReopenedProjectKeepsItsEntries() {
			using (ProgramDriver d = new ProgramDriver()) {
				// An edit made before saving, so the reopened text shows the save wrote the
				// current project.
				Pd(d).Pdp.Entries[0].Text = "Sex";
				string saved = Path.Combine(d.Folder, "saved.qdf");
				Assert.True((bool)Call(d, "SaveQDF", saved, Pd(d).Pdp));
				// The whole project written as QDF text is what each reopen is compared with.
				string before = ProjectText(Pd(d));

				Assert.True((bool)Call(d, "OpenProjectFile", saved));
				Assert.Equal(saved, Pd(d).Pdp.FullPath);
				Assert.Equal(before, ProjectText(Pd(d)));
				Assert.Equal("Sex", Pd(d).Pdp.Entries[0].Text);
				// A freshly opened project has no unsaved changes.
				Assert.False(Pd(d).Pdp.HasChanged);

				string packed = Path.Combine(d.Folder, "saved.qpsmrpr");
				Assert.True(CompanionTools.SaveQPSMRpr(packed, Pd(d)));
				// The packed file must give the same project text as the QDF.
				Assert.True((bool)Call(d, "OpenProjectFile", packed));
				Assert.Equal(before, ProjectText(Pd(d)));
			}
		}

		static string ProjectText(ProjectDistinct pd) {
			StringWriter sw = new StringWriter();
			QDFParsingClass.SaveToProjectFile(sw, pd.Pdp, 0);
			return sw.ToString();
		}

		[Fact]
		public void ReloadReadsTheFileAgainAndNewLeavesAnEmptyProject() {
			using (ProgramDriver d = new ProgramDriver()) {
				string file = Path.Combine(d.Folder, "test.qdf");
				// Adds a text question Q3 after the driver's entries.
				string text = ProgramDriver.Qdf.Replace("Z\n", "Q B\nQ [Q3] Town\nT T\nL 13L10\nQ E\nZ\n");
				// The stream the project holds on its file is closed before the file is rewritten.
				Pd(d).FileStreamQDF?.Close();
				File.WriteAllText(file, text);
				// Refresh reads the file again, giving five entries while the title still names
				// TEST.
				d.Click("MenuItemProjectRefresh_Click");
				Assert.Equal(new[] { "Q1", "F1", "Q2", "V1", "Q3" }, Names(d));
				Assert.Equal(5, d.Field<ListView>("listViewEntries").Items.Count);
				Assert.Contains("TEST", d.Main.Text);

				// New empties the entries, the list and the path, and TEST leaves the title.
				d.Click("MenuFileNew_Click");
				Assert.Empty(Pd(d).Pdp.Entries);
				Assert.Empty(d.Field<ListView>("listViewEntries").Items);
				Assert.True(string.IsNullOrEmpty(Pd(d).Pdp.FullPath));
				Assert.DoesNotContain("TEST", d.Main.Text);
			}
		}

		[Fact]
		public void CloseWithUnsavedChangesKeepsTheProjectWhenTheQuestionIsDismissed() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Marked changed so Close asks first.
				Pd(d).Pdp.HasChanged = true;
				// The question is closed unanswered (Cancel): nothing is closed.
				d.Click("MenuFileClose_Click");
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.QUE_Closing_Changed));
				Assert.Equal(4, Pd(d).Pdp.Entries.Count);
				Assert.True(Pd(d).Pdp.HasChanged);
			}
		}

		/// <summary>
		/// Serial width 3 comes from 300; Age's 25 and 40 are integers two wide; Score holds 1.5 so
		/// is double; Town's longest value, Leeds, gives width 5; Blank has no values and so no
		/// answer type.
		/// </summary>
		const string Csv = "Serial,Age,Score,Town,Blank\r\n1,25,1.5,Leeds,\r\n300,40,2,York,\r\n";

		[Fact]
		public void LoadCSVMakesOneQuestionPerColumn() {
			using (ProgramDriver d = new ProgramDriver()) {
				string csv = Path.Combine(d.Folder, "people.csv");
				File.WriteAllText(csv, Csv);
				// New comes first, because loading refuses a project that has entries.
				d.Click("MenuFileNew_Click");
				Answer(d, () => d.Click("MenuFileLoadCSV_Click"), csv);

				ProjectDetailsPortable pdp = Pd(d).Pdp;
				Assert.Equal(new[] { "Age", "Score", "Town", "Blank" }, Names(d));
				// The Serial column becomes no entry; it sets the serial's place and width
				// instead.
				Assert.Equal(1, pdp.LocationSerial);
				Assert.Equal(3, pdp.WidthSerial);
				QuestionEntry[] q = pdp.Entries.Cast<QuestionEntry>().ToArray();
				Assert.Equal(new[] { AnswerType.AnswerLongInt, AnswerType.AnswerDouble, AnswerType.AnswerText, AnswerType.AnswerNone },
					q.Select(x => x.AnswerType).ToArray());
				Assert.Equal(2, q[0].DataWidth);
				Assert.Equal(5, q[2].DataWidth);
				// Each column after the serial gets its own place, in column order.
				Assert.True(q[0].DataLocation > 3 && q[1].DataLocation > q[0].DataLocation && q[2].DataLocation > q[1].DataLocation);
				Assert.Equal(csv, pdp.DataFullPath);
				Assert.Equal(4, d.Field<ListView>("listViewEntries").Items.Count);
			}
		}

		[Fact]
		public void LoadCSVAndTripleSRefuseAProjectWithEntries() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuFileLoadCSV_Click");
				d.Click("MenuFileLoadTripleS_Click");
				// Each of the two menus gives the not-empty message once.
				Assert.Equal(2, d.Seen.Count(s => s.Contains(AllTexts.ERR_Load_NotEmpty)));
				Assert.Equal(4, Pd(d).Pdp.Entries.Count);
			}
		}

		const string TripleS =
@"<?xml version=""1.0"" encoding=""UTF-8""?>
<sss version=""1.2"">
<survey>
<name>SHOP</name>
<title>Shopping</title>
<record ident=""A"">
<variable ident=""1"" type=""single"">
<name>Q1</name>
<label>Shop used</label>
<position start=""5"" finish=""5""/>
<values>
<value code=""1"">Corner</value>
<value code=""2"">Market</value>
</values>
</variable>
<variable ident=""2"" type=""quantity"">
<name>Q2</name>
<label>Visits</label>
<position start=""6"" finish=""7""/>
<values><range from=""0"" to=""99""/></values>
</variable>
</record>
</survey>
</sss>
";

		[Fact]
		public void LoadTripleSMakesTheSurveysQuestions() {
			using (ProgramDriver d = new ProgramDriver()) {
				string xml = Path.Combine(d.Folder, "shop.xml");
				File.WriteAllText(xml, TripleS);
				d.Click("MenuFileNew_Click");
				d.Keep.Add(typeof(FormLog));
				// Kept so Logs can read any messages the load writes.
				Answer(d, () => d.Click("MenuFileLoadTripleS_Click"), xml);

				string[] logs = Logs(d);
				Assert.True(logs.Length == 0, string.Join("\n", logs));
				Assert.Equal(new[] { "Q1", "Q2" }, Names(d));
				QueVarEntry q1 = (QueVarEntry)Pd(d).Pdp.Entries[0];
				Assert.Equal("Shop used", q1.Text);
				Assert.Equal("Market", q1.ResponseList[1].Text);
				// Q2's start position 6 becomes its data location.
				Assert.Equal(6, Pd(d).Pdp.Entries[1].DataLocation);
				Assert.Equal(2, d.Field<ListView>("listViewEntries").Items.Count);
			}
		}

		[Fact]
		public void LoadTripleSSpreadMultipleMatchesACodeInAnySubfield() {
			using (ProgramDriver d = new ProgramDriver()) {
				string xml = Path.Combine(d.Folder, "shop.xml");
				// Adds a multiple Q3 in columns 8 to 17, spread over two five-column subfields,
				// with codes Alpha and Beta.
				File.WriteAllText(xml, TripleS.Replace("</record>", "<variable ident=\"3\" type=\"multiple\">\n<name>Q3</name>\n<label>Brands</label>\n"
					+ "<position start=\"8\" finish=\"17\"/>\n<spread subfields=\"2\" width=\"5\"/>\n"
					+ "<values>\n<value code=\"1\">Alpha</value>\n<value code=\"2\">Beta</value>\n</values>\n</variable>\n</record>"));
				d.Click("MenuFileNew_Click");
				Answer(d, () => d.Click("MenuFileLoadTripleS_Click"), xml);

				// The spread multiple comes out as the subfield questions Q3_1 and Q3_2 and a
				// variable V_Q3 with one response per code.
				VariableEntry v = Pd(d).Pdp.Entries.OfType<VariableEntry>().Single(e => e.Name == "V_Q3");
				// Beta is answered when either subfield holds code 2.
				Assert.Equal("$'Q3_1'/2 + $'Q3_2'/2", ((VariableResponse)v.ResponseList[1]).dtc.ToString());
			}
		}

		[Fact]
		public void LoadTripleSInCSVFormAlsoReadsItsData() {
			using (ProgramDriver d = new ProgramDriver()) {
				string xml = Path.Combine(d.Folder, "shop.xml"), csv = Path.Combine(d.Folder, "shop.csv");
				// In a csv-format Triple-S record, positions are field numbers, so Q1 becomes
				// field 1 and Q2 field 2.
				File.WriteAllText(xml, TripleS.Replace("<record ident=\"A\">", "<record ident=\"A\" format=\"csv\">")
					.Replace("start=\"5\" finish=\"5\"", "start=\"1\" finish=\"1\"").Replace("start=\"6\" finish=\"7\"", "start=\"2\" finish=\"2\""));
				File.WriteAllText(csv, "1,12\r\n2,3\r\n2,40\r\n");
				d.Click("MenuFileNew_Click");
				d.Keep.Add(typeof(FormLog));
				d.Keep.Add(typeof(FormDataView));
				// After the definition a second dialog asks for the data file, answered with the
				// csv path.
				Answer(d, () => d.Click("MenuFileLoadTripleS_Click"), xml, csv);
				string[] logs = Logs(d);
				Assert.True(logs.Length == 0, string.Join("\n", logs));

				Assert.Equal(new[] { "Q1", "Q2" }, Names(d));
				// The slots in dfdc may be null; the one holding a read buffer is the loaded CSV.
				DataFileData dfd = d.Field<DataFileDataCollection>("dfdc").Cast<DataFileData>().Single(f => f?.drb != null);
				Assert.Equal(3, dfd.drb.DataTable.Rows.Count);
				// The third record's Q2 is 40.
				Assert.Equal("40", dfd.drb.DataTable.Rows[2]["Q2"].ToString());
				// The data is shown, new and unsaved; the view closes without asking once it is let go.
				FormDataView view = Application.OpenForms.OfType<FormDataView>().Single();
				dfd.drb.HasBeenChanged = false;
				d.Run(() => view.Close());
			}
		}

		[Fact]
		public void LoadTripleSInCSVFormWithItsDataLeftOutListsTheQuestions() {
			using (ProgramDriver d = new ProgramDriver()) {
				string xml = Path.Combine(d.Folder, "shop.xml");
				File.WriteAllText(xml, TripleS.Replace("<record ident=\"A\">", "<record ident=\"A\" format=\"csv\">")
					.Replace("start=\"5\" finish=\"5\"", "start=\"1\" finish=\"1\"").Replace("start=\"6\" finish=\"7\"", "start=\"2\" finish=\"2\""));
				d.Click("MenuFileNew_Click");
				d.Keep.Add(typeof(FormLog));
				// The data file's dialog is cancelled.
				Answer(d, () => d.Click("MenuFileLoadTripleS_Click"), xml);
				Assert.Equal(new[] { "Q1", "Q2" }, Names(d));
				Assert.Equal(2, d.Field<ListView>("listViewEntries").Items.Count);
				// Loaded entries leave the project marked changed.
				Assert.True(Pd(d).Pdp.HasChanged);
			}
		}

		[Fact]
		public void SaveCLWritesTheScriptForTheDataFile() {
			using (ProgramDriver d = new ProgramDriver()) {
				string data = Path.Combine(d.Folder, "test.csv");
				File.WriteAllText(data, "Serial,Q1,Q2\r\n1,1,30\r\n");
				string stpx = Path.Combine(d.Folder, "test.stpx");
				// Dialogs come in this order: the data file, then the script to write.
				Answer(d, () => d.Click("MenuFileSaveCL_Click"), data, stpx);
				string script = File.ReadAllText(stpx);
				Assert.Contains("test.csv", script);
				Assert.Contains("Q1", script);
				// The message names the saved path.
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.INF_File_Saved + stpx));
			}
		}

		[Fact]
		public void DefinitionExportsWriteTripleSSpssAndQuantum() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Behind the licence gate the menus only show their message.
				d.Click("MenuFileSaveTripleS_Click");
				d.Click("MenuFileSaveQuantum_Click");
				Assert.Equal(2, d.Seen.Count(s => s.StartsWith("MessageBoxForm")));
				Assert.False(File.Exists(Path.Combine(d.Folder, "test.xml")));

				string data = Path.Combine(d.Folder, "test.csv");
				File.WriteAllText(data, "Serial,Q1,Q2\r\n1,1,30\r\n");
				d.Keep.Add(typeof(FormLog));
				string xml = Path.Combine(d.Folder, "test.xml"), sps = Path.Combine(d.Folder, "test.sps"), run = Path.Combine(d.Folder, "test.run");
				// The export methods are called directly, past the menus' gate, with the target
				// path and the data file.
				Call(d, "ExportWithDataFinal", Pd(d).Pdp, WhyOpeningDataFile.ExportTripleS, xml, data);
				Call(d, "ExportWithDataFinal", Pd(d).Pdp, WhyOpeningDataFile.ExportSPSSnoData, sps, data);
				EntryLog el = new EntryLog(AllTexts.INF_Log_Save, run);
				// Quantum writes through its own log, which must stay empty.
				HandleExports.SaveToQuantumFile(el, run, Pd(d).Pdp);

				string[] logs = Logs(d);
				Assert.True(logs.Length == 0, string.Join("\n", logs));
				Assert.False(el.HasContents, string.Join("\n", el.Lines));
				Assert.Contains("<name>Q2</name>", File.ReadAllText(xml));
				string syntax = File.ReadAllText(sps);
				Assert.Contains("test.csv", syntax);
				Assert.Contains("Q1", syntax);
				string quantum = File.ReadAllText(run);
				// The variable worked out from the others has no columns to read.
				Assert.True(quantum.Contains("l q2") && !quantum.Contains("l v1"), quantum);
			}
		}

		[Fact]
		public void ExportWithDataWritesTheProjectItsDataAndTheSyntax() {
			using (ProgramDriver d = new ProgramDriver()) {
				string data = Path.Combine(d.Folder, "test.csv");
				File.WriteAllText(data, "Serial,Q1,Q2\r\n1,1,30\r\n2,2,45\r\n");
				string qdf = Path.Combine(d.Folder, "spss.qdf");
				// Behind the licence gate the menu goes on to read the data, as here.
				d.Keep.Add(typeof(FormDataOpen));
				d.Keep.Add(typeof(FormLog));
				// The data path, then the project to write; FormDataOpen is kept so the reading
				// window can finish before it is closed.
				Answer(d, () => Call(d, "OpenDataFileGeneral", WhyOpeningDataFile.ExportSPSSwithData), data, qdf);
				string[] logs = Logs(d);
				Assert.True(logs.Length == 0, string.Join("\n", logs));

				Assert.Contains("Q2", File.ReadAllText(qdf));
				string[] csv = File.ReadAllLines(Path.ChangeExtension(qdf, ".csv"));
				// A header and the two records.
				Assert.Equal(3, csv.Length);
				Assert.Contains("45", csv[2]);
				Assert.Contains("spss.csv", File.ReadAllText(Path.ChangeExtension(qdf, ".sps")));
				// After the export the pending purpose is set back to DoNothing.
				Assert.Equal(WhyOpeningDataFile.DoNothing, d.Field<WhyOpeningDataFile>("wodfInProgress"));
			}
		}

		[Fact]
		public void TripleSExportWithNewDataWritesFixedColumnsAndTheDefinition() {
			using (ProgramDriver d = new ProgramDriver()) {
				string data = Path.Combine(d.Folder, "test.csv");
				File.WriteAllText(data, "Serial,Q1,Q2\r\n1,1,30\r\n2,2,45\r\n");
				string qdf = Path.Combine(d.Folder, "sss.qdf");
				d.Keep.Add(typeof(FormDataOpen));
				d.Keep.Add(typeof(FormLog));
				Answer(d, () => Call(d, "OpenDataFileGeneral", WhyOpeningDataFile.ExportTripleS), data, qdf);
				string[] logs = Logs(d);
				Assert.True(logs.Length == 0, string.Join("\n", logs));

				string[] asc = File.ReadAllLines(Path.ChangeExtension(qdf, ".asc"));
				// The columns are given again from the first: Q1 in 1, Q2 in 2-3.
				Assert.Equal(new[] { "130", "245" }, asc);
				Assert.Contains("<name>Q2</name>", File.ReadAllText(Path.ChangeExtension(qdf, ".xml")));

				// The exported project opens cleanly on its own.
				Assert.True((bool)Call(d, "OpenProjectFile", qdf));
				logs = Logs(d);
				Assert.True(logs.Length == 0, string.Join("\n", logs));
				// At most one group holds for a record, so the groups need one single answer.
				Assert.Equal(new[] { "Q1", "Q2", "V1_1" }, Names(d));
			}
		}

		[Fact]
		public void TextsWrittenOutAndReadBackChangeTheProject() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Behind the licence gate: the sheet the menu writes, edited and read in again.
				Call(d, "ProjectOutputAllTexts", true);
				Assert.Contains(d.Seen, s => s.StartsWith("MessageBoxForm"));
				Assert.Empty(Directory.GetFiles(d.Folder, "*.csv"));
				// The sheet is then made directly, saved as CSV and edited as a user would.
				ProjectAllTexts.OutputAllTexts(d.Main, Pd(d).Pdp, new EntryLog(), out System.Data.DataSet ds, true);
				string csv = Path.Combine(d.Folder, "texts.csv");
				SpreadFileDetails save = new SpreadFileDetails(false) { StrFullFileName = csv, ElLogSpread = new EntryLog(), DsSpread = ds };
				// The table of the chosen worksheet is the one written.
				save.DtInUse = ds.Tables[save.WhichWorksheet];
				Assert.True(HandleSpread.SaveDataToCSV(save, CSVSaveType.TextSeparated) >= 0);
				File.WriteAllText(csv, File.ReadAllText(csv).Replace("Female", "Woman").Replace("Gender", "Sex"));

				SpreadFileDetails read = new SpreadFileDetails(false) { StrFullFileName = csv };
				Assert.True(SpreadDataTools.ReadSpreadData(Pd(d).Pdp, read));
				EntryLog el = new EntryLog();
				ProjectAllTexts.UpdateAllTexts(d.Main, Pd(d), el, read.DsSpread);
				// Two texts were edited, and the log is expected to hold two lines.
				Assert.Equal(2, el.Lines.Count);
				Assert.Equal("Sex", Pd(d).Pdp.Entries[0].Text);
				Assert.Equal("Woman", ((QueVarEntry)Pd(d).Pdp.Entries[0]).ResponseList[1].Text);
				// Texts that were not edited stay as they were.
				Assert.Equal("Men only", Pd(d).Pdp.Entries[1].Text);
			}
		}

		[Fact]
		public void ClassicPrepareSelectsTheEntriesItCannotWrite() {
			// Q3 has no place in the data.
			using (ProgramDriver d = new ProgramDriver(ProgramDriver.Qdf.Replace("Z\n", "Q B\nQ [Q3] Children\nT I\nQ E\nZ\n"))) {
				d.Keep.Add(typeof(FormLog));
				// Prepare logs Q3's location error and selects the entries it cannot write, both
				// in the project and in the list view.
				d.Click("MenuProjectClassicPrepare_Click");
				string[] lines = Logs(d);
				Assert.Contains(lines, l => l.Contains("Q3") && l.Contains(AllTexts.ERR_Entry_Location));
				// V1 is worked out from other entries and is not reported.
				Assert.DoesNotContain(lines, l => l.Contains("V1"));
				Assert.Equal(new[] { "Q3" }, Pd(d).Pdp.EntryListInfoSelected.Cast<EntryListInfo>().Select(e => e.EntryGet.Name).ToArray());
				Assert.Equal(new[] { "Q3" }, d.Field<ListView>("listViewEntries").SelectedItems.Cast<ListViewItem>().Select(i => i.Text).ToArray());
				Assert.True(Pd(d).Pdp.HasChanged);
			}
		}

		/// <summary>
		/// F1's test names Q9, which the project does not have.
		/// </summary>
		const string Faulty = "C Q [FAULT] Faulty\nQ B\nQ [Q1] Gender\nT S\nL 10L1\nR Male\nR Female\nQ E\nF B\nF [F1] Bad\nY $'Q9'/1\nF E\nZ\n";

		[Fact]
		public void ScanShowsTheFaultsInFormLog() {
			using (ProgramDriver d = new ProgramDriver(Faulty)) {
				// Cleared so only the scan's messages count.
				d.Seen.Clear();
				d.Keep.Add(typeof(FormLog));
				d.Click("MenuProjectScan_Click");
				string[] lines = Logs(d);
				// The log window lists the message naming Q9.
				Assert.Contains(lines, l => l.Contains("Q9"));
			}
		}

		[Fact]
		public void ScanOfASoundProjectSaysTheLogIsEmpty() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuProjectScan_Click");
				// With nothing to report the scan only says the log is empty, and no log window
				// opens.
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.INF_Log_Empty));
				Assert.DoesNotContain(d.Seen, s => s.StartsWith("FormLog"));
			}
		}

		[Fact]
		public void GlobalAndDataLocationsOpenTheirWindows() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuProjectGlobal_Click");
				d.Click("MenuProjectDataLocations_Click");
				// Both windows open and are closed by the driver, which records them.
				Assert.Contains(d.Seen, s => s.StartsWith("FormProjectGlobal"));
				Assert.Contains(d.Seen, s => s.StartsWith("FormDataLocations"));
			}
		}

		[Fact]
		public void QuestionnaireEntryListAndSelectedViewsReportTheProject() {
			using (ProgramDriver d = new ProgramDriver()) {
				// The questionnaire is licensed: behind the gate its report window is opened as the menu would.
				d.Keep.Add(typeof(FormReportOut));
				// Report settings for the questionnaire, built as the menu builds them.
				ReportDetails ri = new ReportDetails { ClassObjectToReport = Pd(d).Pdp, ExtraTypes = General.GetExtraTypes(), rt = ReportType.Questionnaire };
				FormReportOut fro = null;
				d.Run(() => { fro = new FormReportOut(d.Main, Pd(d), ri); fro.Show(); });
				string report = Private<TextBox>(fro, "textBoxReport").Text;
				d.Run(() => fro.Close());
				Assert.Contains("Gender", report);
				Assert.Contains("Female", report);
				// Each entry's type under the name the entry list gives it.
				string[] lines = report.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
				Assert.Contains("Q1  [Question]  Gender", lines);
				Assert.Contains("F1  [Filter]  Men only", lines);
				Assert.Contains("V1  [Variable]  Groups", lines);
				// Q2's filter under its type's first name, not an alias of the same value.
				Assert.Contains("    QuestionTrue F1", lines);

				string cwd = Environment.CurrentDirectory;
				// The entry list is written to the current folder, so that folder is pointed at
				// d.Folder and restored in finally.
				Environment.CurrentDirectory = d.Folder;
				try {
					d.Click("MenuItemProjectEntryList_Click");
				}
				finally {
					Environment.CurrentDirectory = cwd;
				}
				// The file is named from the project plus EntryList.
				Assert.True(File.Exists(Path.Combine(d.Folder, "test EntryList.xlsx")));

				ListView list = d.Field<ListView>("listViewEntries");
				// Q1 and V1 are selected; Q2 is not, so Age must not appear in the view text.
				list.Items[0].Selected = true;
				list.Items[3].Selected = true;
				string views = Path.Combine(d.Folder, "views.txt");
				// One dialog asks for the text file path.
				Answer(d, () => d.Click("MenuItemViewSelected_Click"), views);
				string text = File.ReadAllText(views);
				Assert.Contains("    2 Female", text);
				Assert.Contains("V1", text);
				Assert.DoesNotContain("Age", text);
			}
		}
	}
}
