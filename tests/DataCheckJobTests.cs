/*
 * Runs data jobs through the main window on a small project. It checks the data check over a CSV
 * with three faulty records, then the data-ready list being emptied after a coding export and a
 * data export have read a file. It also runs the combinations report of a multi-response written
 * to a workbook. Forms are reached through the driver, and their private handlers and fields are
 * used through reflection and Get. Each opened form is closed in a finally block or before the
 * next step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;
using static Britenix.Tests.EditJobTests;
using static Britenix.Tests.ExportJobTests;

namespace Britenix.Tests {
	/// <summary>
	/// Data > Check data on a project with a single, a multi-response, an integer and a variable
	/// kept out of the data.
	/// </summary>
	public class DataCheckJobTests {
		/// <summary>
		/// There is no Static flag, since only instance handlers of the forms are looked up.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		/// <summary>
		/// Q1 is a single with codes 1 to 3 at column 10, Q2 a three-code multi at 11 and Q3 a
		/// two-digit integer at 14. V1 is a variable defined on Q3.
		/// </summary>
		const string Qdf =
@"C Q [CHECK] Check test
Q B
Q [Q1] Gender
T S
L 10L1
R Male
R Female
R Other
Q E
Q B
Q [Q2] Brands
T M
L 11L1R3
R A
R B
R C
Q E
Q B
Q [Q3] Age
T I
L 14L2
Q E
V B
V [V1] Young
T M
R Young
Y $'Q3'/<30
V E
Z
";

		/// <summary>Record 2 has Q1 out of range, record 3 an invalid Q2 code, record 4 a Q3 that is no number.</summary>
		const string Csv = "Serial,Q1,Q2,Q3\r\n1,1,1;2,25\r\n2,4,2,30\r\n3,2,2;9,40\r\n4,1,3,abc\r\n5,2,1,50\r\n";

		[Fact]
		public void CheckCountsTheFaultyRecordsAndLogsTheBadValue() {
			using (ProgramDriver d = new ProgramDriver(Qdf, "check.qdf")) {
				string file = Path.Combine(d.Folder, "data.csv");
				File.WriteAllText(file, Csv);
				d.Keep.Add(typeof(FormCheckData));
				// Data > Check behind its gate (3021), as DataCheckData opens it.
				Answering(d, () => {
					FormCheckData fcd = new FormCheckData(d.Main, d.Field<ProjectDistinct>("pdMain"));
					d.Main.AddOwnedForm(fcd);
					fcd.Show();
					fcd.FileToCheckOpen();
				}, file);
				FormCheckData check = Application.OpenForms.OfType<FormCheckData>().Single();
				try {
					// Calls the Check button's handler directly on the form's thread.
					d.Run(() => check.GetType().GetMethod("buttonCheck_Click", Any).Invoke(check, new object[] { check, EventArgs.Empty }));
					string log = string.Join("\n", Get<DataRecordBlock>(check, "drb").dlLog.Items.Select(i => i.ToString(false)));
					// Three faulty records and no empty ones; record 4's non-numeric Q3 is logged
					// with its raw value.
					Assert.Equal("3", Get<TextBox>(check, "textBoxFaulty").Text);
					Assert.Equal("0", Get<TextBox>(check, "textBoxDataEmpty").Text);
					Assert.Contains("Q3: Value is out of range (abc)", log);
				}
				finally {
					d.Keep.Clear();
					d.Run(() => check.Close());
				}
			}
		}

		[Fact]
		public void EmptyListLetsGoOfTheFilesTheExportsRead() {
			// Adds a text entry Q4 at column 16 so that it can be chosen for the coding export.
			string qdf = Qdf.Replace("V B\n", "Q B\nQ [Q4] Colour seen\nT Y\nL 16L10\nQ E\nV B\n");
			using (ProgramDriver d = new ProgramDriver(qdf, "check.qdf")) {
				string wave = Path.Combine(d.Folder, "wave.csv");
				File.WriteAllText(wave, "Serial,Q1,Q2,Q3,Q4\r\n1,1,1,25,red\r\n2,2,2,30,blue\r\n3,2,3,40,red\r\n4,1,3,41,red\r\n5,2,1,50,green\r\n");
				foreach (ListViewItem i in d.Field<ListView>("listViewEntries").Items) i.Selected = i.Text == "Q4";
				string coding = Path.Combine(d.Folder, "wave Q4_Coding.csv");
				// The coding export is given the wave file and the output path. The data-ready
				// list must then show wave.csv with its five records.
				Answering(d, () => d.Click("MenuExportCoding_Click"), wave, coding);
				Assert.True(File.Exists(coding));
				d.Click("MenuDataReadyList_Click");
				Assert.Contains(d.Seen, s => s.Contains("wave.csv (5)"));

				// Data > Export reads the file in its window, which is then closed.
				d.Keep.Add(typeof(FormDataExport));
				d.Click("MenuDataExport_Click");
				FormDataExport export = Application.OpenForms.OfType<FormDataExport>().Single();
				Answering(d, () => {
					Get<UserControlDataRead>(export, "userControlDataReadExport").strFullDataName = wave;
					export.GetType().GetMethod("buttonNext_Click", Any).Invoke(export, new object[] { export, EventArgs.Empty });
				});
				d.Keep.Remove(typeof(FormDataExport));
				d.Run(() => export.Close());

				// Seen is cleared after emptying, so only the second listing is checked for
				// wave.csv.
				d.Click("MenuEmptyDataReady_Click");
				Assert.Empty(d.Field<DataFileDataCollection>("dfdc"));
				d.Seen.Clear();
				d.Click("MenuDataReadyList_Click");
				Assert.DoesNotContain(d.Seen, s => s.Contains("wave.csv"));
			}
		}

		[Fact]
		public void CombinationsOfAMultiResponseAreWrittenToExcel() {
			const string shop = "C Q [SHOP] Shops\nQ B\nQ [STORES] Stores used\nT M\nL 10L1R3\nR North\nR South\nR East\nQ E\nZ\n";
			using (ProgramDriver d = new ProgramDriver(shop, "Shop.qdf")) {
				string data = Path.Combine(d.Folder, "Shop.csv");
				File.WriteAllText(data, "Serial,STORES\r\n1,1;2\r\n2,1;2\r\n3,3\r\n");
				string xlsx = Path.Combine(d.Folder, "Shop Combinations.xlsx");
				// No spreadsheet program is started: the editor named is one that does nothing.
				d.Field<ProjectSettings>("psMain").ProgramEditXLSX = "true";
				d.Keep.Add(typeof(FormEntryChoose));
				// Polls every 100 ms for a visible entry chooser, selects STORES and presses OK,
				// because the report opens that window between its two file requests.
				Timer choose = new Timer { Interval = 100 };
				choose.Tick += (s, e) => {
					// ToList copies the forms first, because pressing OK closes the form and
					// changes OpenForms while it is being enumerated.
					foreach (FormEntryChoose f in Application.OpenForms.OfType<FormEntryChoose>().Where(x => x.Visible).ToList()) {
						Get<ListView>(f, "listViewEntryChoose").Items.Cast<ListViewItem>().Single(i => i.Text == "STORES").Selected = true;
						Get<Button>(f, "buttonOK").PerformClick();
					}
				};
				choose.Start();
				try {
					// Report > Combinations: the data file, then the entries, then the workbook.
					Answering(d, () => d.Click("MenuReportCombinations_Click"), data, xlsx);
				}
				finally { choose.Stop(); choose.Dispose(); }
				// Records 1 and 2 share the combination 1;2 and record 3 has only 3. The job must
				// run without a cast error and write the workbook.
				Assert.DoesNotContain(d.Seen, s => s.Contains("Specified cast is not valid"));
				Assert.True(File.Exists(xlsx));
			}
		}
	}
}
