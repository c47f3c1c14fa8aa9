/*
 * Drives the program through ProgramDriver for CATI sample creation and for classic tables files.
 * The sample tests answer the file dialogs from a timer that reaches into private WinForms fields
 * and run DataRefresh.RefreshOpen. They then check the written sample, check the data file is left
 * unchanged, and check that no data file is left held. The tables tests build a
 * TablesDetailsClassic, save it with QTFParsingClass to a string and load it back. They check it
 * with CheckTablesClass, then build the script with CreateSTP and look at its syntax lines and t #
 * lines. One test starts a second Companion on a .qtf in the project folder.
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
	/// CATI > Create sample, the summary tables file's syntax lines in the .qtf and the script, and
	/// the start on a tables file.
	/// </summary>
	public class SampleTablesJobTests {
		/// <summary>
		/// Reaches the private fields of the dialog forms, of FileDialog and of DataRefresh.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		[Fact]
		public void CreateSampleWritesTheProjectSampleFile() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Behind CATICreateSample's licence check: the data file is chosen, then the sample
				// file is saved under the name the dialog proposes.
				string data = Path.Combine(d.Folder, "data.csv");
				File.WriteAllText(data, "Serial,Q1,Q2\r\n1,1,25\r\n2,2,\r\n");
				// Each file dialog is shown as a form of this private nested type; the timer finds
				// them among the open forms.
				Type dialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
				// Answers in order: first the data file for the open dialog, then null, which
				// accepts the name the save dialog proposes (its initial folder plus its file
				// name). Once the queue is empty, any later dialog is cancelled.
				Queue<string> names = new Queue<string>(new[] { data, null });
				HashSet<Form> answered = new HashSet<Form>();
				Timer t = new Timer { Interval = 50 };
				t.Tick += (s, e) => {
					// answered.Add is false for a form already handled, so each dialog is answered
					// once even if it stays visible over several ticks. ToList copies the matches
					// before any are closed.
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == dialogForm && f.Visible && answered.Add(f)).ToList()) {
						FileDialog fd = (FileDialog)dialogForm.GetField("owner", Any).GetValue(f);
						if (names.Count == 0) {
							f.DialogResult = DialogResult.Cancel;
							continue;
						}
						string name = names.Dequeue() ?? Path.Combine(fd.InitialDirectory, fd.FileName);
						// The chosen name is written into the dialog's private file-name list, and
						// the form is closed with OK as if the user had picked it.
						typeof(FileDialog).GetField("fileNames", Any).SetValue(fd, new[] { name });
						typeof(FileDialog).GetField("disable_form_closed_event", Any).SetValue(fd, true);
						f.DialogResult = DialogResult.OK;
					}
				};
				d.Keep.Add(dialogForm);
				d.Keep.Add(typeof(FormDataOpen));
				t.Start();
				try {
					d.Run(() => new DataRefresh().RefreshOpen(d.Main, d.Field<ProjectDistinct>("pdMain"), DataRefreshReason.SampleRecreate));
				}
				finally {
					// These steps run even when RefreshOpen throws: the timer stops, Keep is
					// emptied, and one more empty Run follows with nothing kept.
					t.Dispose();
					d.Keep.Clear();
					d.Run(() => { });
				}
				string sample = Path.Combine(d.Folder, "TEST Sample.asc");
				Assert.True(File.Exists(sample), string.Join("\n", d.Seen));
				// Each data row gives one line. The second row has no Q2 value, so its line ends
				// after Q1's code. The CSV itself must be left exactly as written.
				Assert.Equal(new[] { "         125", "         2" }, File.ReadAllLines(sample));
				Assert.Equal("Serial,Q1,Q2\r\n1,1,25\r\n2,2,\r\n", File.ReadAllText(data));
			}
		}

		[Fact]
		public void CreateSampleReleasesTheDataFileWhenTheSaveIsCancelled() {
			using (ProgramDriver d = new ProgramDriver()) {
				string data = Path.Combine(d.Folder, "data.csv");
				File.WriteAllText(data, "Serial,Q1,Q2\r\n1,1,25\r\n2,2,\r\n");
				Type dialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
				// Set once the data file has been given; every later dialog, the save among them,
				// is cancelled.
				bool chosen = false;
				HashSet<Form> answered = new HashSet<Form>();
				Timer t = new Timer { Interval = 50 };
				t.Tick += (s, e) => {
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == dialogForm && f.Visible && answered.Add(f)).ToList()) {
						if (chosen) {
							f.DialogResult = DialogResult.Cancel;
							continue;
						}
						chosen = true;
						FileDialog fd = (FileDialog)dialogForm.GetField("owner", Any).GetValue(f);
						typeof(FileDialog).GetField("fileNames", Any).SetValue(fd, new[] { data });
						typeof(FileDialog).GetField("disable_form_closed_event", Any).SetValue(fd, true);
						f.DialogResult = DialogResult.OK;
					}
				};
				d.Keep.Add(dialogForm);
				d.Keep.Add(typeof(FormDataOpen));
				t.Start();
				DataRefresh refresh = new DataRefresh();
				try {
					d.Run(() => refresh.RefreshOpen(d.Main, d.Field<ProjectDistinct>("pdMain"), DataRefreshReason.SampleRecreate));
				}
				finally {
					t.Dispose();
					d.Keep.Clear();
					d.Run(() => { });
				}
				Assert.True(chosen);
				// After the cancelled save, the DataRefresh must hold no data file. Each item in
				// the main window's collection must have a null drb; null items pass through dfd?.
				Assert.Null(typeof(DataRefresh).GetField("dfd", Any).GetValue(refresh));
				Assert.All(d.Field<DataFileDataCollection>("dfdc"), dfd => Assert.Null(dfd?.drb));
			}
		}

		[Fact]
		public void SummaryTablesKeepTheirSyntaxLinesInTheFileAndTheScript() {
			using (ProgramDriver d = new ProgramDriver()) {
				// The tables window is WPF: the entries its CreateTopline makes, written and read back
				// as its SaveQTF and LoadQTF do, then made into the script as RunTheTables does.
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				// Two % lines and a GLOBAL line are kept as syntax-only tables of type Nothing,
				// ahead of one real table of the first entry.
				string[] lines = { "% PTR = 'Base for this entry',", "% PTC = ' ',", "GLOBAL BT# unset," };
				TablesDetailsClassic tdc = new TablesDetailsClassic { StrCreatorProject = pdp.ProjectName, Ftiut = FileTypeInUseTables.TablesClassic };
				foreach (string line in lines)
					tdc.TcList.Add(new TableClassic(TableClassicType.Nothing) { StrSyntax = line });
				tdc.TcList.Add(new TableClassic(pdp, pdp.Entries[0]) { StrName = "3" });
				StringWriter qtf = new StringWriter();
				QTFParsingClass.SaveToTablesFile(pdp, qtf, tdc);
				// In the .qtf each syntax line is written after an M T prefix.
				Assert.Contains("M T GLOBAL BT# unset,", qtf.ToString());

				TablesDetailsClassic read = new TablesDetailsClassic { StrFullPath = Path.Combine(d.Folder, "topline.qtf") };
				EntryLog el = new EntryLog("load", read.StrFullPath);
				QTFParsingClass.LoadFromTablesFile(pdp, el, new StringReader(qtf.ToString()), read);
				// Read back, the first three tables give the lines unchanged and in order.
				Assert.Equal(lines, read.TcList.Take(3).Select(tc => tc.StrSyntax));
				CreateSTP.SaveScriptAsString(el, Path.ChangeExtension(read.StrFullPath, ".stpx"), pdp, PurposeCLRun.Tables, read, out string script);
				// Only the text after the first "start tables," is searched, so the syntax lines
				// must fall inside the tables section. No "t # =" may appear anywhere in the
				// script.
				string tables = script.Split(new[] { "start tables," }, StringSplitOptions.None)[1];
				Assert.True(lines.All(l => tables.Contains(l)), script);
				Assert.DoesNotContain("t # =", script);
			}
		}

		[Fact]
		public void StartOnATablesFileHandsItsFullPathToTheTablesWindow() {
			using (ProgramDriver d = new ProgramDriver()) {
				// `Britenix.exe test.qtf` in the project's folder: the tables window (WPF, behind its
				// licence check) opens the file its ChooseQTF reads from Pdp.TablesFullPath.
				File.WriteAllText(Path.Combine(d.Folder, "test.qtf"), "Z\n");
				// The current directory is switched to the project folder so the bare name
				// test.qtf resolves there. It is restored right after the Run, and again in
				// finally if anything throws.
				string cwd = Environment.CurrentDirectory;
				Companion second = null;
				d.Keep.Add(typeof(Companion));
				try {
					Environment.CurrentDirectory = d.Folder;
					d.Run(() => { second = ProgramDriver.NewCompanion(Companion.StartCompanionOptions.OpenTables, "test.qtf", d.Folder); second.Show(); });
					Environment.CurrentDirectory = cwd;
					ProjectDistinct pd2 = (ProjectDistinct)typeof(Companion).GetField("pdMain", Any).GetValue(second);
					// The tables path must come out as a full path, the project's four entries
					// must be loaded, and the CL licence message must have been shown.
					Assert.Equal(Path.Combine(d.Folder, "test.qtf"), pd2.Pdp.TablesFullPath);
					Assert.Equal(4, pd2.Pdp.Entries.Count);
					Assert.True(second.Visible);
					Assert.Contains(d.Seen, s => s.Contains(ValidValueMessages.MessageFor((int)HandleHelps.SubjectCodes.CL_Normal)));
				}
				finally {
					Environment.CurrentDirectory = cwd;
					d.Run(() => second?.Close());
					d.Keep.Remove(typeof(Companion));
				}
			}
		}

		[Fact]
		public void TablesLoadedFromAFileRunWithTheirRowColumnAndWeightEntries() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Analysis > Run tables: TablesFile.LoadQTF (WPF) parses the file, its
				// CheckClassicTables checks it, then the script is made.
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				TablesDetailsClassic tdc = new TablesDetailsClassic { StrCreatorProject = pdp.ProjectName, Ftiut = FileTypeInUseTables.TablesClassic };
				// Table 1 has a weight (Q2), table 2 uses Q1 as its column, and table 3 names a
				// column NOPE that is no entry.
				tdc.TcList.Add(new TableClassic(pdp, pdp.FindEntry("Q1")) { StrName = "1", StrColName = "V1", StrWeight = "Q2" });
				tdc.TcList.Add(new TableClassic(pdp, pdp.FindEntry("Q2")) { StrName = "2", StrColName = "Q1" });
				tdc.TcList.Add(new TableClassic(pdp, pdp.FindEntry("Q1")) { StrName = "3", StrColName = "NOPE" });
				StringWriter qtf = new StringWriter();
				QTFParsingClass.SaveToTablesFile(pdp, qtf, tdc);

				TablesDetailsClassic read = new TablesDetailsClassic { StrFullPath = Path.Combine(d.Folder, "topline.qtf") };
				EntryLog el = new EntryLog("load", read.StrFullPath);
				QTFParsingClass.LoadFromTablesFile(pdp, el, new StringReader(qtf.ToString()), read);
				// The check fails over NOPE and logs it. The script is still made with three t #
				// lines, and the first carries row, column and weight as $Q1 * $V1 + $Q2,.
				Assert.False(CheckTablesClass.CheckBuildTablesAll(el, pdp, read));
				Assert.Contains(el.Lines, l => l.Contains("NOPE"));
				CreateSTP.SaveScriptAsString(el, Path.ChangeExtension(read.StrFullPath, ".stpx"), pdp, PurposeCLRun.Tables, read, out string script);
				string[] t = script.Split('\n').Where(l => l.TrimStart().StartsWith("t #")).ToArray();
				Assert.True(t.Length == 3, script);
				Assert.Contains("$Q1 * $V1 + $Q2,", t[0]);
				Assert.Contains("$Q2", t[1]);
				Assert.Contains("* $Q1,", t[1]);
			}
		}

		[Fact]
		public void TablesLoadedFromAFileTakeAVariableNotStoredInTheDataAsTheirRow() {
			using (ProgramDriver d = new ProgramDriver()) {
				// V1 is worked out by tests and has no place in the data (no L line).
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				TablesDetailsClassic tdc = new TablesDetailsClassic { StrCreatorProject = pdp.ProjectName, Ftiut = FileTypeInUseTables.TablesClassic };
				// Takes V1 as the row entry even though it has no data location.
				tdc.TcList.Add(new TableClassic(pdp, pdp.FindEntry("V1")) { StrName = "1", StrColName = "Q1" });
				StringWriter qtf = new StringWriter();
				QTFParsingClass.SaveToTablesFile(pdp, qtf, tdc);

				TablesDetailsClassic read = new TablesDetailsClassic { StrFullPath = Path.Combine(d.Folder, "groups.qtf") };
				EntryLog el = new EntryLog("load", read.StrFullPath);
				QTFParsingClass.LoadFromTablesFile(pdp, el, new StringReader(qtf.ToString()), read);
				// TablesFile.CheckClassicTables checks with a log of its own.
				EntryLog check = new EntryLog("check", read.StrFullPath);
				// The check must pass with an empty log of its own, apart from the load's log. The
				// script must then take V1 as the row, giving $V1 * $Q1,.
				Assert.True(CheckTablesClass.CheckBuildTablesAll(check, pdp, read), string.Join("\n", check.Lines));
				Assert.False(check.HasContents);
				CreateSTP.SaveScriptAsString(el, Path.ChangeExtension(read.StrFullPath, ".stpx"), pdp, PurposeCLRun.Tables, read, out string script);
				Assert.Contains("$V1 * $Q1,", script);
			}
		}
	}
}
