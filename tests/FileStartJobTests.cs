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
using static Britenix.Tests.FileJobTests;

namespace Britenix.Tests {
	/// <summary>
	/// File jobs as a new user meets them: the labels of the definition exports, Save As, File > Open
	/// cancelled in the chooser, and the version in the title.
	/// </summary>
	public class FileStartJobTests {
		static readonly BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		static ProjectDistinct Pd(ProgramDriver d) => d.Field<ProjectDistinct>("pdMain");

		[Fact]
		public void DefinitionExportsKeepLabelsWholeAndDropOnlyARepeatedName() {
			// CITY's text starts with its name in other case, Q2's repeats its name, TOWN's is only its name.
			string qdf = ProgramDriver.Qdf.Replace("Q1", "CITY").Replace("Gender", "City of birth").Replace("[Q2] Age", "[Q2] Q2. Age").Replace("[V1] Groups", "[TOWN] TOWN");
			using (ProgramDriver d = new ProgramDriver(qdf)) {
				string data = Path.Combine(d.Folder, "test.csv"), sps = Path.Combine(d.Folder, "test.sps"), run = Path.Combine(d.Folder, "test.run");
				File.WriteAllText(data, "Serial,CITY,Q2,TOWN\r\n1,1,30,1\r\n");
				d.Keep.Add(typeof(FormLog));
				d.Run(() => typeof(Companion).GetMethod("ExportWithDataFinal", Any).Invoke(d.Main, new object[] { Pd(d).Pdp, WhyOpeningDataFile.ExportSPSSnoData, sps, data }));
				HandleExports.SaveToQuantumFile(new EntryLog(AllTexts.INF_Log_Save, run), run, Pd(d).Pdp);

				string[] syntax = File.ReadAllLines(sps), quantum = File.ReadAllLines(run);
				Assert.Contains("  CITY 'City of birth'", syntax);
				Assert.Contains("  Q2 'Age'", syntax);
				Assert.Contains("  TOWN 'TOWN'", syntax);
				Assert.Contains("ttlCity of birth", quantum);
				Assert.Contains("ttlAge", quantum);
			}
		}

		[Fact]
		public void SaveAsLeavesTheSavedProjectUnchanged() {
			using (ProgramDriver d = new ProgramDriver()) {
				// A project not saved before: Save As is its save, asking no licence.
				Pd(d).Pdp.SetProjectFullPath(null);
				Pd(d).Pdp.HasChanged = true;
				string saved = Path.Combine(d.Folder, "saved.qdf");
				// Stopped once the file is written, before the new instance starts and this one exits,
				// where the closing handler reads whether the project has changed.
				d.Main.CursorChanged += (s, e) => { if (File.Exists(saved)) throw new OperationCanceledException(); };
				Answer(d, () => d.Click("MenuFileSaveAs_Click"), saved);
				Assert.Contains("Q [Q1] Gender", File.ReadAllText(saved));
				Assert.False(Pd(d).Pdp.HasChanged);
			}
		}

		[Fact]
		public void OpenCancelledInTheChooserKeepsTheProjectAndAsksNothing() {
			using (ProgramDriver d = new ProgramDriver()) {
				string file = Pd(d).Pdp.FullPath;
				Pd(d).Pdp.HasChanged = true;
				// The driver closes the chooser as Cancel does.
				d.Click("MenuFileOpen_Click");
				Assert.Contains(d.Seen, s => s.StartsWith("FormProjectOpen"));
				Assert.DoesNotContain(d.Seen, s => s.Contains(AllTexts.QUE_Closing_Changed));
				Assert.Equal(4, Pd(d).Pdp.Entries.Count);
				Assert.Equal(file, Pd(d).Pdp.FullPath);
				Assert.Equal(4, d.Field<ListView>("listViewEntries").Items.Count);
				Pd(d).Pdp.HasChanged = false;
			}
		}

		[Fact]
		public void TitleShowsTheVersionHelpAboutShows() {
			using (ProgramDriver d = new ProgramDriver()) {
				FormHelpAbout about = new FormHelpAbout(d.Main);
				string version = ((Label)typeof(FormHelpAbout).GetField("labelVersion", Any).GetValue(about)).Text;
				about.Dispose();
				Assert.EndsWith(" " + version, d.Main.Text);
			}
		}
	}
}
