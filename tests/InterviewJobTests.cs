using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// Job 17, test interviews and input update: what the interview window (WpfInputMain) does with
	/// its records, through InputInterview as the window calls it, handed the StartUpInputDetails
	/// that DataInputData makes on the driver's project.
	/// </summary>
	public class InterviewJobTests {
		/// <summary>
		/// The details DataInputData hands the window for the project's input options, after the
		/// checks its callers make first (which build the filters' definitions) unless the caller made them.
		/// </summary>
		static StartUpInputDetails Details(ProgramDriver d, bool update, bool checks = true) {
			foreach (string check in checks ? new[] { "HasNoEntries", "NeedsSaving", "NotFitForData" } : new string[0])
				Assert.False((bool)typeof(Companion).GetMethod(check, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d.Main, null), check);
			ProjectDistinct pd = d.Field<ProjectDistinct>("pdMain");
			StartUpInputDetails sdi = new StartUpInputDetails {
				IriAll = new List<InputRecordInfo>(), Ps = d.Field<ProjectSettings>("psMain"), PpiList = pd.ppiList, Pdp = pd.Pdp,
				Iwo = new InputWindowOptions(pd.Pdp.ifo, true) { UsingDataInput = true },
				// Made without its constructor: that makes a list of window entries, whose WPF brush Mono can't load.
				Iwi = (InputWindowInfo)FormatterServices.GetUninitializedObject(typeof(InputWindowInfo)),
				Dec = DataGeneral.DataEditChecksNormal(pd.Pdp.RejectUnallocated),
				EpZZZ = new EntryPositionsZZZ(pd.Pdp)
			};
			if (update)
				sdi.Iwo.Ifo.StrDataFileName = pd.Pdp.ifo.StrInputFileName;
			sdi.Iwo.Isd = DataStartup.SetStartupInfo(null);
			sdi.Drb = new DataRecordBlock(pd.Pdp) { dlLog = new DataLog(AllTexts.INF_Test_Input, AllTexts.INF_Test_Input, 100L) };
			sdi.Drb.MakeDataSet();
			return sdi;
		}

		/// <summary>
		/// An update of the file written in the driver's folder, its options set as InputUpdateData
		/// sets them for the file chosen.
		/// </summary>
		static StartUpInputDetails Update(ProgramDriver d, string name, string contents, out string file) {
			file = Path.Combine(d.Folder, name);
			File.WriteAllText(file, contents);
			InputFileOptions ifo = d.Field<ProjectDistinct>("pdMain").Pdp.ifo;
			ifo.IsTestMode = false;
			ifo.Diwt = DataInputWhereTo.ThisComputer;
			ifo.StrInputFileName = file;
			return Details(d, true);
		}

		/// <summary>
		/// One interview as the window runs it: from the entry its load starts at, each answer kept
		/// before moving on to the next entry asked; gives the entries asked with their answers, "!" after a refused one.
		/// </summary>
		static string Interview(InputInterview ii, StartUpInputDetails sdi, params string[] answers) {
			ii.StartRecord();
			List<string> asked = new List<string>();
			int position = ii.FirstAsked();
			foreach (string answer in answers) {
				string fault = ii.KeepAnswer(ii.EntriesAsked[position], answer);
				asked.Add(sdi.Pdp.Entries[ii.EntriesAsked[position]].Name + "=" + answer + (fault.Length > 0 ? "!" : ""));
				if (fault.Length == 0)
					position = ii.NextAsked(position, 1);
			}
			Assert.Equal(ii.EntriesAsked.Count, position);
			ii.EndRecord();
			return string.Join(" ", asked);
		}

		[Fact]
		public void TestInterviewsAreCheckedAndWrittenToANewDataFile() {
			using (ProgramDriver d = new ProgramDriver()) {
				InputFileOptions ifo = d.Field<ProjectDistinct>("pdMain").Pdp.ifo;
				// As TestDataInputFromMain sets them after the input options.
				ifo.IsTestMode = true;
				ifo.Diwt = DataInputWhereTo.FTPServer;
				StartUpInputDetails sdi = Details(d, false);
				InputInterview ii = new InputInterview(sdi);
				// V1, defined by tests, is not asked: its value comes from the answers.
				Assert.Equal("Q1=3! Q1=1 Q2=45", Interview(ii, sdi, "3", "1", "45"));
				Assert.True(sdi.ChangedData);
				Assert.Equal("Q1=2", Interview(ii, sdi, "2"));
				string file = sdi.Drb.sfd.StrFullFileName;
				Assert.Equal(d.Folder, Path.GetDirectoryName(file));
				Assert.Equal(new[] { "Serial,Q1,Q2,V1", "1,1,45,2", "2,2,,1" }, File.ReadAllLines(file));
			}
		}

		[Fact]
		public void InputUpdateAddsRecordsToTheChosenDataFile() {
			using (ProgramDriver d = new ProgramDriver()) {
				StartUpInputDetails sdi = Update(d, "old.csv", "Serial,Q1,Q2,V1\r\n7,1,30,2\r\n", out string file);
				Assert.Equal("Q1=! Q1=2", Interview(new InputInterview(sdi), sdi, "", "2"));
				Assert.True(sdi.ChangedData);
				Assert.Equal(new[] { "Serial,Q1,Q2,V1", "7,1,30,2", "8,2,,1" }, File.ReadAllLines(file));
			}
		}

		[Fact]
		public void ATestAfterAnUpdateWritesItsOwnFile() {
			using (ProgramDriver d = new ProgramDriver()) {
				StartUpInputDetails sdi = Update(d, "old.csv", "Serial,Q1,Q2,V1\r\n7,1,30,2\r\n", out string file);
				Interview(new InputInterview(sdi), sdi, "2");
				InputFileOptions ifo = d.Field<ProjectDistinct>("pdMain").Pdp.ifo;
				ifo.IsTestMode = true;
				ifo.Diwt = DataInputWhereTo.FTPServer;
				sdi = Details(d, false);
				Assert.Equal("Q1=1 Q2=45", Interview(new InputInterview(sdi), sdi, "1", "45"));
				Assert.Equal(new[] { "Serial,Q1,Q2,V1", "7,1,30,2", "8,2,,1" }, File.ReadAllLines(file));
				Assert.Equal(new[] { "Serial,Q1,Q2,V1", "1,1,45,2" }, File.ReadAllLines(sdi.Drb.sfd.StrFullFileName));
			}
		}

		/// <summary>
		/// Test selected on Q2, as DataInputData makes it: Q2, filtered out on a new record, is passed
		/// over, and nothing is asked; a blank is refused in words.
		/// </summary>
		[Fact]
		public void ASelectedEntryFilteredOutIsPassedOver() {
			using (ProgramDriver d = new ProgramDriver()) {
				EntryCollection entries = d.Field<ProjectDistinct>("pdMain").Pdp.Entries;
				StartUpInputDetails sdi = Details(d, false);
				sdi.Iwo.SelectedOnly = true;
				sdi.Iwo.EcToTest = entries.GetDependantEntries(new EntryCollection { entries[2] });
				InputInterview ii = new InputInterview(sdi);
				ii.StartRecord();
				Assert.Equal("Value is empty", ii.KeepAnswer(2, ""));
				Assert.Equal("", Interview(ii, sdi));
			}
		}

		/// <summary>
		/// Answers > Use input file on a package made as Answers > Make input file makes it, chosen
		/// through the chooser's input button: the interview the window then runs asks Q1 and Q2 only.
		/// </summary>
		[Fact]
		public void AnInputFileInUseAsksOnlyTheQuestions() {
			using (ProgramDriver d = new ProgramDriver()) {
				ProjectDetailsPortable pdp = d.Field<ProjectDistinct>("pdMain").Pdp;
				pdp.ifo = new InputFileOptions { Diwt = DataInputWhereTo.FTPServer };
				pdp.SetTempValues();
				string input = Path.Combine(d.Folder, "in.qpsmrinp");
				Assert.True(CreateInput.CreateInputFile(pdp, input));
				// The handler goes as far as DataInputData, whose WPF window Mono can't load.
				TargetInvocationException stop = null;
				FileJobTests.Choosing(d, "buttonOpenInput", () => stop = Assert.Throws<TargetInvocationException>(() => FileJobTests.Answer(d, () => d.Click("MenuItemInputUse_Click"), input)));
				Assert.IsType<TypeLoadException>(stop.InnerException);
				StartUpInputDetails sdi = Details(d, false, false);
				Assert.Equal(FileTypeInUse.QPSMRinput, sdi.Pdp.ftiu);
				Assert.Equal("Q1=1 Q2=45", Interview(new InputInterview(sdi), sdi, "1", "45"));
				// A server package's data file is made next to the package.
				Assert.Contains(Directory.GetFiles(d.Folder, "*.csv"), f => File.ReadAllLines(f).SequenceEqual(new[] { "Serial,Q1,Q2,V1", "1,1,45,2" }));
				// The package is not the project's file: Project > Refresh clears the project as with no file, without reading the package.
				d.Seen.Clear();
				d.Click("MenuItemProjectRefresh_Click");
				Assert.Empty(d.Seen);
			}
		}

		[Fact]
		public void InputUpdateWritesAFixedFormatFileBackInTheProjectsLayout() {
			using (ProgramDriver d = new ProgramDriver(ProgramDriver.Qdf.Replace("Q B\nQ [Q1]", "C S 1L4\nQ B\nQ [Q1]"))) {
				// As InputUpdateData sets them for an .asc file.
				d.Field<ProjectDistinct>("pdMain").Pdp.ifo.Idft = InputDataFileType.FixedByte;
				StartUpInputDetails sdi = Update(d, "old.asc", "0007     130\r\n", out string file);
				Assert.Equal("Q1=2", Interview(new InputInterview(sdi), sdi, "2"));
				Assert.True(sdi.ChangedData);
				Assert.Equal(new[] { "0007     130", "0008     2" }, File.ReadAllLines(file));
			}
		}
	}
}
