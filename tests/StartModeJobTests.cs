using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;
using static Britenix.Tests.FileJobTests;

namespace Britenix.Tests {
	/// <summary>
	/// The start with a CL script, the WinForms jobs whose code showed WPF boxes and
	/// dialogs (Save's archive copy, Answers > Extract input file, Raw > Encoding check), and the settings
	/// kept from one start to the next where WPF is missing.
	/// </summary>
	public class StartModeJobTests {
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		static ProjectDistinct Pd(ProgramDriver d) => d.Field<ProjectDistinct>("pdMain");

		[Fact]
		public void ClScriptStartWithoutLicenceShowsTheScriptEditorsMessageAndOpensNoClWindow() {
			using (ProgramDriver d = new ProgramDriver("* A script\n", "x.stpx", Companion.StartCompanionOptions.CLWindow)) {
				Assert.Contains(d.Seen, s => s.Contains(ValidValueMessages.MessageFor(EntryData.EN_ScriptingAvailable | EntryData.EN_EntryBuilderAvailable)));
				Assert.DoesNotContain(d.Seen, s => s.Contains("PresentationFramework"));
				Assert.True(d.Main.Visible);
			}
		}

		[Fact]
		public void SaveArchiveCopyGoesToTheArchiveFolderOrSaysWhyNot() {
			using (ProgramDriver d = new ProgramDriver()) {
				// File > Save behind its gate (3004): the archive copy's place, as ProjectFileSave finds it.
				string blocked = Path.Combine(d.Folder, AllTexts.CON_Archive_Folder);
				File.WriteAllText(blocked, "");
				d.Run(() => Archive.GetArchiveFolder(Pd(d).Pdp));
				Assert.Contains(d.Seen, s => s.StartsWith("MessageBoxForm") && s.Contains(AllTexts.ERR_Archive_Create));
				File.Delete(blocked);

				string archive = Archive.GetArchiveFileName(Archive.GetArchiveFolder(Pd(d).Pdp), Pd(d).Pdp.FullPath);
				Assert.Equal(Path.Combine(blocked, "test_0001.qdf"), archive);
				Assert.True(Directory.Exists(blocked));
			}
		}

		[Fact]
		public void ExtractInputFileWritesTheProjectOfThePackage() {
			using (ProgramDriver d = new ProgramDriver()) {
				ProjectDetailsPortable pdp = Pd(d).Pdp;
				pdp.ifo = new InputFileOptions();
				pdp.SetTempValues();
				string input = Path.Combine(d.Folder, "in.qpsmrinp");
				Assert.True(CreateInput.CreateInputFile(pdp, input));

				Answer(d, () => d.Click("MenuItemAnswersExtract_Click"), input);
				string extracted = Path.Combine(d.Folder, "Extracted from input in.qdf");
				Assert.True(File.Exists(extracted), string.Join(" | ", d.Seen));
				Assert.Contains("[Q1]", File.ReadAllText(extracted));
			}
		}

		[Fact]
		public void EncodingCheckTellsTheEncodingOfTheChosenFile() {
			using (ProgramDriver d = new ProgramDriver()) {
				string data = Path.Combine(d.Folder, "data.csv");
				File.WriteAllText(data, "1,2\r\n", new System.Text.UTF8Encoding(true));
				Answer(d, () => d.Click("MenuDataRawEncoding_Click"), data);
				Assert.Contains(d.Seen, s => s.StartsWith("MessageBoxForm") && s.Contains(data + Environment.NewLine + "Encoding is"));
			}
		}

		[Fact]
		public void SettingsFolderIsMadeAndSavedWidthsAreReadAtTheNextStart() {
			using (ProgramDriver d = new ProgramDriver()) {
				// The driver starts the program with its settings folder in d.Folder.
				ProjectSettings ps = d.Field<ProjectSettings>("psMain");
				Assert.StartsWith(d.Folder, ps.SettingsFolder);
				Assert.True(Directory.Exists(ps.SettingsFolder));
				d.Field<ListView>("listViewEntries").Columns[2].Width = 234;
				d.Click("MenuToolsMainWidths_Click");
				Assert.Equal("234", ps.MainWindowColumnWidths.Split(',')[2]);

				// The next start, on the same settings folder.
				using (Companion next = ProgramDriver.NewCompanion(Companion.StartCompanionOptions.OpenProject, null, d.Folder))
					Assert.Equal(ps.MainWindowColumnWidths, ((ProjectSettings)typeof(Companion).GetField("psMain", Any).GetValue(next)).MainWindowColumnWidths);
			}
		}
	}
}
