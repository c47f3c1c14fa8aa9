/*
 * Drives the main window's data jobs through ProgramDriver. Each test builds its window inside
 * d.Run, lets AnswerFiles or a FormLog timer answer the dialogs the job raises, and calls private
 * handlers or reads private controls by reflection. It then checks grids, lists, written files or
 * the messages the driver saw. The file names given to AnswerFiles are used in the order the job
 * opens its dialogs, so that order has to match the clicks that follow. Job wraps the driver so
 * that, however a test ends, its timers stop, leftover windows are closed and the messages seen
 * are printed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The data jobs of the main window run on the driver's project with a small CSV data file:
	/// opening, viewing and saving, checking, merging, weighting, combining, the summary, data
	/// locations, the raw views and the refresh. Gated jobs run the code behind the gate.
	/// </summary>
	public class DataJobTests {
		/// <summary>
		/// These flags let every reflection lookup here reach private as well as public instance
		/// members.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		/// <summary>
		/// The file dialogs are shown as this nested private form of CommonDialog, which
		/// AnswerFiles finds among the open forms by its type.
		/// </summary>
		static readonly Type DialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);

		/// <summary>Serial, gender (1 man, 2 woman) and age of men, as the driver's project places them.</summary>
		const string Csv = "Serial,Q1,Q2\r\n1,1,25\r\n2,2,\r\n3,1,47\r\n4,1,30\r\n";

		/// <summary>
		/// The file goes into the driver's folder and replaces any file of the same name.
		/// </summary>
		static string Write(ProgramDriver d, string name, string text) {
			string file = Path.Combine(d.Folder, name);
			File.WriteAllText(file, text);
			return file;
		}

		/// <summary>
		/// Every answering timer is kept here so Job.Dispose can stop it. The list is static, so it
		/// is shared by all tests of this class.
		/// </summary>
		static readonly List<Timer> Answering = new List<Timer>();

		/// <summary>
		/// Answers each file dialog the job raises with the next name given (set as the dialog's
		/// choice, then OK: Mono's own OK button also writes a shared recent-files list); with none
		/// left the dialog is cancelled.
		/// </summary>
		static void AnswerFiles(ProgramDriver d, params string[] files) {
			// The driver is told to leave these window types open, so the dialog and the data-open
			// window can be answered while a job runs.
			d.Keep.Add(DialogForm);
			d.Keep.Add(typeof(FormDataOpen));
			Queue<string> names = new Queue<string>(files);
			// A dialog stays in OpenForms while it closes. Without this set, a later tick could
			// take a second name for the same dialog and put the queue out of step.
			HashSet<Form> answered = new HashSet<Form>();
			Timer t = new Timer { Interval = 50 };
			t.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == DialogForm && f.Visible && !answered.Contains(f)).ToList()) {
					answered.Add(f);
					// The dialog form's owner field leads back to the FileDialog whose chosen
					// names are set below.
					FileDialog fd = (FileDialog)DialogForm.GetField("owner", Any).GetValue(f);
					if (names.Count == 0) {
						f.DialogResult = DialogResult.Cancel;
						continue;
					}
					// The private fileNames field is written directly, so the name is taken as the
					// user's choice without using the dialog's own controls.
					typeof(FileDialog).GetField("fileNames", Any).SetValue(fd, new[] { names.Dequeue() });
					typeof(FileDialog).GetField("disable_form_closed_event", Any).SetValue(fd, true);
					f.DialogResult = DialogResult.OK;
				}
			};
			t.Start();
			Answering.Add(t);
		}

		/// <summary>The driver, closing every window the job left open before the main one.</summary>
		sealed class Job : IDisposable {
			public readonly ProgramDriver D = new ProgramDriver();
			public void Dispose() {
				Answering.ForEach(t => t.Dispose());
				Answering.Clear();
				D.Keep.Clear();
				D.Run(() => { });
				Console.WriteLine(string.Join(Environment.NewLine, D.Seen));
				D.Dispose();
			}
		}

		/// <summary>
		/// The handler is found by name among private and public members and called with the object
		/// as sender and EventArgs.Empty, so it must take exactly those two parameters.
		/// </summary>
		static void Call(object o, string method) {
			o.GetType().GetMethod(method, Any).Invoke(o, new object[] { o, EventArgs.Empty });
		}

		/// <summary>
		/// GetField returns null for an unknown name, so a misspelt field fails here with an
		/// exception rather than a clear assertion.
		/// </summary>
		static T Get<T>(object o, string field) {
			return (T)o.GetType().GetField(field, Any).GetValue(o);
		}

		/// <summary>
		/// Single throws when no window or more than one window of the type is open, so this also
		/// asserts that exactly one is open.
		/// </summary>
		static T Open<T>() where T : Form {
			return Application.OpenForms.OfType<T>().Single();
		}

		/// <summary>
		/// Values are picked by column name and trimmed, joined with "/" within a record and with
		/// spaces between records.
		/// </summary>
		static string Rows(DataTable dt, params string[] columns) {
			return string.Join(" ", dt.Rows.Cast<DataRow>().Select(dr => string.Join("/", columns.Select(c => Convert.ToString(dr[c]).Trim()))));
		}

		/// <summary>Serial (column 1), Q1 and Q2 of each record of a data block's table.</summary>
		static string Records(DataTable dt) {
			// For the driver's CSV this gives "1/1/25 2/2/ 3/1/47 4/1/30".
			return string.Join(" ", dt.Rows.Cast<DataRow>().Select(dr => dr[1] + "/" + Convert.ToString(dr["Q1"]).Trim() + "/" + Convert.ToString(dr["Q2"]).Trim()));
		}

		static ProjectDistinct Pd(ProgramDriver d) {
			// The project is read from the main window's pdMain field, so jobs see the same
			// project the menus use.
			return d.Field<ProjectDistinct>("pdMain");
		}

		[Fact]
		public void OpeningADataFileReadsItIntoTheOpenFiles() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string file = Write(d, "data.csv", Csv);
				DataFileDataList dfdl = new DataFileDataList();
				// Cancelled starts as null, and Assert.False fails on null, so the check also
				// fails if DataOpenFinished is never raised.
				bool? cancelled = null;
				d.Keep.Add(typeof(FormDataOpen));
				d.Run(() => {
					FormDataOpen fdo = new FormDataOpen(d.Main, Pd(d), dfdl, DataReadRequest.Normal, new DataFileOptions { StrReadNamedFile = file });
					fdo.DataOpenFinished += (s, e) => cancelled = e.Cancel;
					fdo.Show();
				});
				Assert.False(cancelled);
				// The list passed to FormDataOpen receives the key of the loaded file, which then
				// finds its DataFileData in the main window's collection.
				DataFileData dfd = d.Field<DataFileDataCollection>("dfdc")[dfdl[0]];
				Assert.Equal(file, dfd.strFullName);
				Assert.Equal(DataReadProgress.IsLoaded, dfd.drp);
				Assert.Equal("1/1/25 2/2/ 3/1/47 4/1/30", Records(dfd.drb.DataTable));

				// A file that is not data keeps the window open with its log and reports a cancel.
				dfdl = new DataFileDataList();
				// A file that is not data is opened through the same steps to check the window
				// stays open with its log.
				FormDataOpen bad = null;
				d.Run(() => {
					bad = new FormDataOpen(d.Main, Pd(d), dfdl, DataReadRequest.Normal, new DataFileOptions { StrReadNamedFile = Write(d, "notes.xyz", "x") });
					bad.DataOpenFinished += (s, e) => cancelled = e.Cancel;
					bad.Show();
				});
				Assert.True(bad.Visible);
				Assert.NotEmpty(Get<TextBox>(bad, "textBoxLog").Text);
				// Only closing the window raises the finish event for the bad file, with Cancel
				// set.
				d.Run(() => bad.Close());
				Assert.True(cancelled);
			}
		}

		[Fact]
		public void GatedDataMenusShowTheirMessageAndOpenNothing() {
			// Each of the five handlers must give one message mentioning licences. A total of five
			// seen entries shows that none of them opened anything else.
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				foreach (string handler in new[] { "MenuDataView_Click", "MenuDataCheck_Click", "MenuItemDataMerge_Click", "MenuDataWeight_Click", "MenuItemInputCombine_Click" })
					d.Click(handler);
				Assert.Equal(5, d.Seen.Count(s => s.StartsWith("MessageBoxForm") && s.Contains("licences")));
				Assert.Equal(5, d.Seen.Count);
			}
		}

		[Fact]
		public void DataViewShowsTheRecordsAndSavesThemAgain() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string file = Write(d, "data.csv", Csv);
				// FileToReadOpenDV(null) raises a file dialog, which is answered with the data
				// file.
				AnswerFiles(d, file);
				d.Keep.Add(typeof(FormDataView));
				// Data > View behind its gate (3022), as DataViewData builds it.
				d.Run(() => {
					InputWindowOptions iwo = new InputWindowOptions(new InputFileOptions(DataInputType.Quantum), false);
					FormDataView fdv = new FormDataView(d.Main, Pd(d), iwo, null, false, DataGeneral.DataEditChecksNormal(false), false, false);
					d.Main.AddOwnedForm(fdv);
					fdv.Show();
					fdv.FileToReadOpenDV(null);
				});
				FormDataView view = Open<FormDataView>();
				DataGridView grid = Get<DataGridView>(view, "dataGridRaw");
				// The grid has one row per record: four for the driver's CSV.
				Assert.Equal(4, grid.Rows.Count);
				DataRecordBlock drb = Get<DataRecordBlock>(view, "drb");
				string before = Records(drb.DataTable);

				// Its save is gated (3023): the message shows and the file stays; behind the gate
				// DataSaveCSV writes the block through OutputCSVData and SaveDataToCSV.
				DateTime written = File.GetLastWriteTimeUtc(file);
				d.Run(() => Call(view, "SaveToolStripMenuItem_Click"));
				Assert.Contains(d.Seen, s => s.Contains("Saving data files"));
				Assert.Equal(written, File.GetLastWriteTimeUtc(file));
				// The same two steps as the save path then run directly on the view's block, and
				// the file read again must give the same records.
				SpreadFileDetails sfd = drb.sfd;
				sfd.DlLogSpread = new DataLog("save", sfd.StrFullFileName, 10000L);
				sfd.ElLogSpread = new EntryLog("save", sfd.StrFullFileName);
				drb.OutputCSVData(DataSelected.Processed, false, sfd);
				Assert.Equal(4, HandleSpread.SaveDataToCSV(sfd, CSVSaveType.ResponseTexts));
				sfd.CloseAll();
				EntryLog el = new EntryLog("load");
				Assert.True(CodeReadData.ReadDataFile(true, true, Pd(d), file, false, el, out DataFileData again), el.ToString());
				Assert.Equal(before, Records(again.drb.DataTable));
			}
		}

		[Fact]
		public void DataViewSaveAndExitThatCannotSaveBackStillAsksBeforeClosing() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string file = Write(d, "data.csv", Csv);
				AnswerFiles(d, file);
				d.Keep.Add(typeof(FormDataView));
				d.Run(() => {
					InputWindowOptions iwo = new InputWindowOptions(new InputFileOptions(DataInputType.Quantum), false);
					FormDataView fdv = new FormDataView(d.Main, Pd(d), iwo, null, false, DataGeneral.DataEditChecksNormal(false), false, false);
					d.Main.AddOwnedForm(fdv);
					fdv.Show();
					fdv.FileToReadOpenDV(null);
				});
				FormDataView view = Open<FormDataView>();
				DataRecordBlock drb = Get<DataRecordBlock>(view, "drb");
				// Changed data that may not be saved back: Save and exit runs Save as (gated, 3023) and stays.
				typeof(FormDataView).GetField("noSaveAllowed", Any).SetValue(view, true);
				drb.HasBeenChanged = true;
				d.Run(() => Call(view, "SaveAndExitToolStripMenuItem_Click"));
				// The seen list is cleared so that only messages raised by closing are checked.
				d.Seen.Clear();
				d.Run(() => view.Close());
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.QUE_File_NotSaved));
				// The change flag is reset so the window no longer holds unsaved changes when
				// Job.Dispose closes what is left.
				drb.HasBeenChanged = false;
			}
		}

		[Fact]
		public void DataCheckFindsTheBadValue() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				// Record 4 becomes gender 3 with no age. Gender has only responses 1 and 2, so
				// exactly one value is out of range.
				string file = Write(d, "data.csv", Csv.Replace("4,1,30", "4,3,"));
				AnswerFiles(d, file);
				d.Keep.Add(typeof(FormCheckData));
				// Data > Check behind its gate (3021), as DataCheckData opens it.
				d.Run(() => {
					FormCheckData fcd = new FormCheckData(d.Main, Pd(d));
					d.Main.AddOwnedForm(fcd);
					fcd.Show();
					fcd.FileToCheckOpen();
				});
				FormCheckData check = Open<FormCheckData>();
				// The label reports the four records loaded before the check runs.
				Assert.Contains("4", Get<Label>(check, "labelRecords").Text);
				d.Run(() => Call(check, "buttonCheck_Click"));
				Assert.Equal("1", Get<TextBox>(check, "textBoxResponseOutOfRange").Text);
				Assert.True(Get<DataRecordBlock>(check, "drb").dlLog.HasContents);
				Assert.True(Get<Button>(check, "buttonView").Enabled);
			}
		}

		[Fact]
		public void DataMergeTakesValuesFromTheMergeFile() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string file = Write(d, "data.csv", Csv);
				string merge = Write(d, "ages.csv", "Serial,Q2\r\n1,26\r\n4,31\r\n");
				// The first dialog opens the data file and the second opens the merge file.
				AnswerFiles(d, file, merge);
				d.Keep.Add(typeof(FormDataMerge));
				// Data > Merge behind its gate (3024).
				d.Run(() => {
					FormDataMerge fdm = new FormDataMerge(d.Main, Pd(d));
					d.Main.AddOwnedForm(fdm);
					fdm.Show();
				});
				FormDataMerge form = Open<FormDataMerge>();
				d.Run(() => Call(form, "buttonMergeOpen_Click"));
				// The merge file's load log asks to go on; the user accepts.
				d.Keep.Add(typeof(FormLog));
				// This timer accepts any modal log window with OK. It is added to Answering so
				// Job.Dispose stops it.
				Timer ok = new Timer { Interval = 50 };
				ok.Tick += (s, e) => Application.OpenForms.OfType<FormLog>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.OK);
				ok.Start();
				Answering.Add(ok);
				d.Run(() => Call(form, "buttonMergeFileOpen_Click"));
				d.Run(() => Call(form, "buttonMergeDo_Click"));
				DataRecordBlock drb = Get<DataRecordBlock>(form, "drb");
				// The merge file changes only serials 1 and 4, so ages 25 and 30 become 26 and 31
				// while records 2 and 3 keep their values.
				Assert.Equal("1/1/26 2/2/ 3/1/47 4/1/31", Records(drb.DtModified));
			}
		}

		[Fact]
		public void CodingMergeBlankValueLeavesTheMainValueUnlessChosen() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string file = Write(d, "data.csv", Csv);
				// In a coding merge each row names a serial, an entry and a value. Serial 1 gives
				// a blank Q2 and serial 3 gives Q2 as 50.
				string merge = Write(d, "coding.csv", "Serial,Entry,Value\r\n1,Q2,\r\n3,Q2,50\r\n");
				AnswerFiles(d, file, merge);
				d.Keep.Add(typeof(FormDataMerge));
				d.Run(() => {
					FormDataMerge fdm = new FormDataMerge(d.Main, Pd(d));
					d.Main.AddOwnedForm(fdm);
					fdm.Show();
				});
				FormDataMerge form = Open<FormDataMerge>();
				d.Run(() => Call(form, "buttonMergeOpen_Click"));
				d.Keep.Add(typeof(FormLog));
				Timer ok = new Timer { Interval = 50 };
				ok.Tick += (s, e) => Application.OpenForms.OfType<FormLog>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.OK);
				ok.Start();
				Answering.Add(ok);
				d.Run(() => Call(form, "buttonMergeFileOpen_Click"));
				// A coding merge adds to multi answers, which turns "Empty cells to remove existing contents" off.
				Assert.False(Get<CheckBox>(form, "checkBoxMergeBlanks").Checked);
				d.Run(() => Call(form, "buttonMergeDo_Click"));
				// With the blanks option off, serial 1 keeps its 25 despite the blank, and serial
				// 3 changes from 47 to 50.
				Assert.Equal("1/1/25 2/2/ 3/1/50 4/1/30", Records(Get<DataRecordBlock>(form, "drb").DtModified));
			}
		}

		[Fact]
		public void WeightingMeetsTheTargets() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string file = Write(d, "data.csv", Csv);
				FormWeighting.WeightTargetEntries wte = new FormWeighting.WeightTargetEntries();
				// Both genders get a target of 2 out of the four records, and the targets are
				// saved as XML in the form the window loads them.
				wte.wtc.Add(new FormWeighting.WeightTarget { tc = TargetCategory.SingleResponse, tu = TargetUsage.Target, tt = TargetType.Value, strEntryName = "Q1", ResponseNumber = 1, TargetValue = 2 });
				wte.wtc.Add(new FormWeighting.WeightTarget { tc = TargetCategory.SingleResponse, tu = TargetUsage.Target, tt = TargetType.Value, strEntryName = "Q1", ResponseNumber = 2, TargetValue = 2 });
				string targets = Path.Combine(d.Folder, "targets.xml");
				using (StreamWriter sw = new StreamWriter(targets))
					new XmlSerializer(typeof(FormWeighting.WeightTargetEntries)).Serialize(sw, wte);
				string weights = Path.Combine(d.Folder, "weights.csv");
				string statistics = Path.Combine(d.Folder, "statistics.csv");
				// The four names answer, in order, the dialogs from opening data, loading targets,
				// extracting weights and viewing the summary; the Weight button itself asks for no
				// file.
				AnswerFiles(d, file, targets, weights, statistics);
				d.Keep.Add(typeof(FormWeighting));
				// Data > Weight behind its gate (3044).
				d.Run(() => {
					FormWeighting fw = new FormWeighting(d.Main, Pd(d));
					d.Main.AddOwnedForm(fw);
					fw.Show();
				});
				FormWeighting form = Open<FormWeighting>();
				d.Run(() => Get<Button>(form, "buttonOpen").PerformClick());
				d.Run(() => Get<Button>(form, "buttonLoadTargets").PerformClick());
				d.Run(() => Get<Button>(form, "buttonWeight").PerformClick());
				d.Run(() => typeof(FormWeighting).GetMethod("ExtractWeights", Any).Invoke(form, new object[] { false }));
				d.Run(() => typeof(FormWeighting).GetMethod("ViewWeightSummary", Any).Invoke(form, new object[] { false }));
				Assert.Contains("Sum of weights,4", File.ReadAllText(statistics));
				// There are three men for a target of 2, so each man gets 2/3 = 0.666667. The one
				// woman gets 2. The sum is 3 × 2/3 + 2 = 4, as the statistics file states.
				Assert.Equal("Record,Weight|1,0.666667|2,2|3,0.666667|4,0.666667", string.Join("|", File.ReadAllLines(weights)));
			}
		}

		[Fact]
		public void WeightTargetsCancelPutsBackTheTargetsOfTheWeighting() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				d.Keep.Add(typeof(FormWeighting));
				d.Keep.Add(typeof(FormWeightTargets));
				FormWeighting fw = null;
				d.Run(() => {
					fw = new FormWeighting(d.Main, Pd(d));
					d.Main.AddOwnedForm(fw);
					fw.Show();
				});
				// The targets window is given the weighting window's own target object, so edits
				// show in it at once.
				FormWeighting.WeightTargetEntries wte = Get<FormWeighting.WeightTargetEntries>(fw, "wte");
				FormWeightTargets ft = null;
				d.Run(() => {
					ft = new FormWeightTargets(d.Main, Pd(d), fw, wte) { Owner = fw };
					ft.Show();
				});
				// The Total row is set to Target, then the dialog is cancelled.
				d.Run(() => {
					Get<ListView>(ft, "listViewWeight").Items[0].Selected = true;
					Get<RadioButton>(ft, "radioButtonTarget").Checked = true;
				});
				// Selecting the row and checking Target has already changed the shared object
				// before the dialog ends.
				Assert.Equal(TargetUsage.Target, wte.wtc[0].tu);
				d.Run(() => Call(ft, "ButtonCancel_Click"));
				// After Cancel, the weighting window's wte field holds Ignore again for the Total
				// row.
				Assert.Equal(TargetUsage.Ignore, Get<FormWeighting.WeightTargetEntries>(fw, "wte").wtc[0].tu);
				// Nothing left to save, so the weighting window closes without asking.
				typeof(FormWeighting).GetField("fssTargets", Any).SetValue(fw, FormWeighting.FileSavedStatus.NoChanges);
				d.Run(() => fw.Close());
				Assert.True(fw.IsDisposed);
			}
		}

		[Fact]
		public void WeightSaveStaysOpenWhenAllDoneIsNotConfirmed() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				d.Keep.Add(typeof(FormWeighting));
				d.Keep.Add(typeof(FormWeightSave));
				FormWeighting fw = null;
				d.Run(() => {
					fw = new FormWeighting(d.Main, Pd(d));
					d.Main.AddOwnedForm(fw);
					fw.Show();
				});
				// Marking the targets as changed makes the OK button ask its question instead of
				// closing.
				typeof(FormWeighting).GetField("fssTargets", Any).SetValue(fw, FormWeighting.FileSavedStatus.Changed);
				FormWeightSave fws = null;
				d.Run(() => {
					fws = new FormWeightSave(d.Main, Pd(d), fw) { Owner = fw };
					fws.Show();
				});
				// All done with the targets unsaved: the question is closed without Yes, so no result is set.
				d.Run(() => Get<Button>(fws, "buttonOK").PerformClick());
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.QUE_Project_Reopen));
				// The question is not answered Yes, so the dialog result stays None and the save
				// window remains open.
				Assert.Equal(DialogResult.None, fws.DialogResult);
				d.Run(() => fws.Close());
				// Nothing left to save, so the weighting window closes without asking.
				typeof(FormWeighting).GetField("fssTargets", Any).SetValue(fw, FormWeighting.FileSavedStatus.NoChanges);
				d.Run(() => fw.Close());
				Assert.True(fw.IsDisposed);
			}
		}

		[Fact]
		public void CombineWritesTheRecordsOfBothFiles() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string first = Write(d, "first.csv", Csv);
				string second = Write(d, "second.csv", "Serial,Q1,Q2\r\n7,2,\r\n");
				string output = Path.Combine(d.Folder, "combined.csv");
				// The two Add clicks answer the first two dialogs with the input files, and OK
				// answers the third with the output name.
				AnswerFiles(d, first, second, output);
				d.Keep.Add(typeof(FormInputCombine));
				// Answers > Combine behind its gate (3058).
				d.Run(() => {
					FormInputCombine fic = new FormInputCombine(d.Main, Pd(d));
					d.Main.AddOwnedForm(fic);
					fic.Show();
				});
				FormInputCombine form = Open<FormInputCombine>();
				d.Run(() => Get<Button>(form, "buttonAdd").PerformClick());
				d.Run(() => Get<Button>(form, "buttonAdd").PerformClick());
				d.Run(() => Get<Button>(form, "buttonOK").PerformClick());
				EntryLog el = new EntryLog("load");
				Assert.True(CodeReadData.ReadDataFile(true, true, Pd(d), output, false, el, out DataFileData dfd), el.ToString());
				// The output holds the four records of the first file followed by serial 7 from
				// the second.
				Assert.Equal("1/1/25 2/2/ 3/1/47 4/1/30 7/2/", Records(dfd.drb.DataTable));
			}
		}

		[Fact]
		public void DataLocationsListEachEntryInTheData() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				d.Keep.Add(typeof(FormDataLocations));
				d.Click("MenuProjectDataLocations_Click");
				ListView list = Get<ListView>(Open<FormDataLocations>(), "listViewLocations");
				// Each list item gives its first five texts joined by spaces, and items are joined
				// by "|". There is one item for each of the project's two entries.
				Assert.Equal("Q1 10 1 1 10|Q2 11 2 1 12", string.Join("|", list.Items.Cast<ListViewItem>()
					.Select(l => string.Join(" ", l.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(5).Select(s => s.Text)))));
			}
		}

		[Fact]
		public void SummaryCountsTheAnswers() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				AnswerFiles(d, Write(d, "data.csv", Csv));
				d.Keep.Add(typeof(FormDataSummary));
				d.Click("MenuReportSummary_Click");
				ListView list = Get<ListView>(Open<FormDataSummary>(), "listViewSummary");
				// The counts follow the Csv: four gender answers, three of them 1 and one 2, and
				// three ages given, since record 2 has none.
				Assert.Equal("Q1 4|1 3|2 1|Q2 3", string.Join("|", list.Items.Cast<ListViewItem>().Take(4)
					.Select(l => (l.Text + l.SubItems[1].Text) + " " + l.SubItems[3].Text)));
			}
		}

		[Fact]
		public void RawViewsShowTheFileAsItIs() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				string raw = Write(d, "data.asc", "   1     125\r\n   2     2\r\n");
				string csv = Write(d, "data.csv", Csv);
				// The raw view's dialog takes the .asc file first, then the CSV view's dialog
				// takes the CSV file.
				AnswerFiles(d, raw, csv);
				d.Keep.Add(typeof(FormRawData));
				d.Keep.Add(typeof(FormRawCSV));
				d.Click("MenuDataRawView_Click");
				// The text box shows the lines exactly as written, leading spaces included.
				Assert.Equal(new[] { "   1     125", "   2     2" }, Get<TextBox>(Open<FormRawData>(), "textBoxRaw").Lines);
				d.Click("MenuDataRawCSVView_Click");
				DataTable dt = (DataTable)Get<DataGridView>(Open<FormRawCSV>(), "dataGridViewRaw").DataSource;
				// The columns are named "1" to "3", and the header line comes back as an ordinary
				// row, so the CSV is shown without reading it as data.
				Assert.Equal("Serial/Q1/Q2 1/1/25 2/2/ 3/1/47 4/1/30", Rows(dt, "1", "2", "3"));
			}
		}

		[Fact]
		public void RefreshRewritesTheDataFile() {
			using (Job j = new Job()) {
				ProgramDriver d = j.D;
				// The file stores Q2 before Q1, the reverse of the project's order.
				string file = Write(d, "data.csv", "Serial,Q2,Q1\r\n1,25,1\r\n2,,2\r\n");
				AnswerFiles(d, file);
				d.Click("MenuItemDataRefresh_Click");
				// Columns come back in the project's order.
				Assert.Equal("Serial,Q1,Q2|1,1,25|2,2,", string.Join("|", File.ReadAllLines(file).Select(l => string.Join(",", l.Replace("\"", "").Split(',').Take(3)))));
			}
		}
	}
}
