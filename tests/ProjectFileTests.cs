/*
 * Builds a three-question project in memory with MakeProject, then checks what the program's own
 * code does with it: data locations, .qdf and .qpsmrpr round trips, Triple-S export and import,
 * project-relative paths, card numbers, copies of the global settings, the recent list and the
 * settings XML. A round trip is judged by comparing the Describe strings of the original and the
 * read-back project, so a field that Describe leaves out goes unchecked there. The file tests
 * write fixed names in the temp folder and overwrite them on each run.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The project model: a project of a few questions saved as .qdf text and as .qpsmrpr gzip XML
	/// through the program's own code and read back, the Triple-S export, paths kept relative to
	/// the project, the recent list and the user's settings.
	/// </summary>
	public class ProjectFileTests {
		/// <summary>
		/// Makes a question with one repeat. The response list is created only when responses are
		/// given, so Integer and Text questions keep no list, which Describe allows for. Numbers
		/// are allocated after every response is added, and the Triple-S test expects Blue to be
		/// code 2.
		/// </summary>
		static QuestionEntry Question(string name, string text, AnswerType at, int width, params string[] responses) {
			QuestionEntry qe = new QuestionEntry { Name = name, Text = text, AnswerType = at, DataWidth = width, DataRepeats = 1 };
			if (responses.Length > 0) {
				qe.ResponseListMake();
				foreach (string r in responses)
					qe.ResponseList.Add(new QuestionResponse { Text = r });
				qe.AllocateResponseNumbers();
			}
			return qe;
		}

		/// <summary>
		/// The serial uses columns 1 to 4 (LocationSerial 1, WidthSerial 4), so
		/// DataLocationsAllocate(0) puts Q1 at 5 (width 1), Q2 at 6 (width 3, to 8) and Q3 at 9
		/// (width 20, to 28). Locations are allocated and response keys set only once all three
		/// entries are added. Manual treatment is set last, and tests that want Automatic set it
		/// themselves.
		/// </summary>
		static ProjectDistinct MakeProject() {
			ProjectDistinct pd = new ProjectDistinct("tester");
			ProjectDetailsPortable pdp = pd.Pdp;
			pdp.ProjectName = "TEST";
			pdp.ProjectTitle = "Project model test";
			pdp.LocationSerial = 1;
			pdp.WidthSerial = 4;
			pdp.RecordLength = 80;
			pdp.NamesUpper = true;
			pdp.strStudyName = "S1";
			pdp.AddEntry(Question("Q1", "Colour", AnswerType.Single, 1, "Red", "Blue", "Green"));
			pdp.AddEntry(Question("Q2", "Age", AnswerType.Integer, 3));
			pdp.AddEntry(Question("Q3", "Name", AnswerType.Text, 20));
			pdp.DataLocationsAllocate(0);
			pdp.ResponseKeysSet();
			pdp.DataLocationTreatment = DataLocationTreatments.Manual;
			return pd;
		}

		/// <summary>
		/// The globals the .qdf carries and every entry with its place and responses, one per line.
		/// </summary>
		static string Describe(ProjectDetailsPortable pdp) {
			StringBuilder sb = new StringBuilder();
			// The first line holds the globals the .qdf test compares; the serial's place is
			// written as location, L, width, e.g. 1L4.
			sb.AppendLine($"{pdp.ProjectName}|{pdp.ProjectTitle}|{pdp.DataCodeOrder}|{pdp.LocationSerial}L{pdp.WidthSerial}|{pdp.RecordLength}|{pdp.NamesUpper}|{pdp.strStudyName}|{pdp.DataLocationTreatment}");
			foreach (Entry e in pdp.Entries) {
				sb.Append($"{e.EntryType} {e.Name} {e.Text} {e.AnswerType} {e.DataLocation}");
				// Integer and Text questions come from Question with a null list, so only entries
				// with responses add number:text pairs, e.g. 1:Red 2:Blue 3:Green.
				if (e is QueVarEntry qve && qve.ResponseList != null)
					foreach (Response r in qve.ResponseList)
						sb.Append($" {r.ResponseNumber}:{r.Text}");
				sb.AppendLine();
			}
			return sb.ToString();
		}

		[Fact]
		public void GivesEntriesTheirDataLocations() {
			ProjectDetailsPortable pdp = MakeProject().Pdp;
			Assert.Equal(5, pdp.Entries[0].DataLocation);
			Assert.Equal(6, pdp.Entries[1].DataLocation);
			Assert.Equal(9, pdp.Entries[2].DataLocation);
			// The last used column is the end of Q3, 9 + 20 - 1 = 28. DataLocs holds four places:
			// the serial plus the three questions.
			Assert.Equal(28, pdp.LocationLastUsed());
			Assert.Equal(4, pdp.DataLocs.Count);
			int loc = 1;
			// Asked for two free columns from column 1, the first gap after 28 is 29.
			pdp.NextFreeDataLocation(2, ref loc);
			Assert.Equal(29, loc);
		}

		[Fact]
		public void AutomaticLocationsMoveOnWhenAnEntryGrows() {
			ProjectDetailsPortable pdp = MakeProject().Pdp;
			pdp.DataLocationTreatment = DataLocationTreatments.Automatic;
			QuestionEntry q1 = (QuestionEntry)pdp.Entries[0];
			// Widening Q1 from 1 to 3 makes it use columns 5 to 7. Under Automatic treatment,
			// EntryLocsReset moves Q2 from 6 to 8 and Q3 from 9 to 11 (8 + 3).
			q1.DataWidth = 3;
			pdp.EntryLocsReset(q1, 1);
			Assert.Equal(8, pdp.Entries[1].DataLocation);
			Assert.Equal(11, pdp.Entries[2].DataLocation);
		}

		[Fact]
		public void QdfSavedAndReadBackHasTheSameEntries() {
			ProjectDistinct pd = MakeProject();
			string path = Path.Combine(Path.GetTempPath(), "britenix_project_test.qdf");
			// Written with a UTF-8 byte order mark; the writer is closed before the file is read
			// back.
			using (StreamWriter sw = new StreamWriter(path, false, new UTF8Encoding(true)))
				QDFParsingClass.SaveToProjectFile(sw, pd.Pdp, 0);

			ProjectDistinct pdRead = new ProjectDistinct("tester");
			// The path is set before loading, so ProjectDirectory comes out as the file's folder,
			// as checked below.
			GeneralProject.SetProjectFullPath(pdRead.Pdp, path);
			EntryLog log = new EntryLog("test", path);
			using (StreamReader sr = new StreamReader(path))
				QDFParsingClass.LoadFromProjectFile(log, sr, pdRead);

			// Any line in the log fails the test, and the message lists every line.
			Assert.False(log.HasContents, string.Join("\n", log.Lines));
			Assert.Equal(Describe(pd.Pdp), Describe(pdRead.Pdp));
			Assert.Equal(Path.GetDirectoryName(path), pdRead.Pdp.ProjectDirectory);
		}

		[Fact]
		public void QdfKeepsTheRecordLengthOfBinaryDataAndTheCLWidth() {
			ProjectDetailsPortable pdp = MakeProject().Pdp;
			// With binary data format on and NamesUpper off, RecordLength 80 and MaxCharsCL 100
			// must still survive a round trip held wholly in memory, with no file.
			pdp.BinaryDataFormat = true;
			pdp.NamesUpper = false;
			pdp.MaxCharsCL = 100;
			StringWriter sw = new StringWriter();
			QDFParsingClass.SaveToProjectFile(sw, pdp, 0);
			ProjectDistinct pdRead = new ProjectDistinct("tester");
			QDFParsingClass.LoadFromProjectFile(new EntryLog("test"), new StringReader(sw.ToString()), pdRead);
			Assert.Equal(80, pdRead.Pdp.RecordLength);
			Assert.Equal(100, pdRead.Pdp.MaxCharsCL);
		}

		[Fact]
		public void QpsmrprSavedAndReadBackHasTheSameEntries() {
			// Fails fast here, rather than in the message box of LoadQPSMRpr, if the model types cannot be listed.
			Assert.NotEmpty(General.GetExtraTypes());
			ProjectDistinct pd = MakeProject();
			string path = Path.Combine(Path.GetTempPath(), "britenix_project_test.qpsmrpr");
			// The package is saved and loaded under one temp path; the loaded project must report
			// the package file type and that full path.
			Assert.True(CompanionTools.SaveQPSMRpr(path, pd));
			Assert.True(CompanionTools.LoadQPSMRpr(path, out ProjectDistinct pdRead));
			Assert.Equal(Describe(pd.Pdp), Describe(pdRead.Pdp));
			Assert.Equal(FileTypeInUse.FTIU_QPSMR_Package, pdRead.Pdp.ftiu);
			Assert.Equal(path, pdRead.Pdp.FullPath);
		}

		[Fact]
		public void QpsmrprReadLeavesTheFileFree() {
			string path = Path.Combine(Path.GetTempPath(), "britenix_project_free.qpsmrpr");
			Assert.True(CompanionTools.SaveQPSMRpr(path, MakeProject()));
			Assert.True(CompanionTools.LoadQPSMRpr(path, out ProjectDistinct _));
			// Opening with FileShare.None throws if a handle on the file is still open after
			// LoadQPSMRpr, so any stream left open fails the test.
			using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
		}

		[Fact]
		public void TripleSExportWritesEveryVariable() {
			ProjectDistinct pd = MakeProject();
			string path = Path.Combine(Path.GetTempPath(), "britenix_project_test.sss");
			EntryLog log = new EntryLog("test", path);
			TripleSDo.SaveToTripleS12File(log, path, pd.Pdp);
			Assert.False(log.HasContents, string.Join("\n", log.Lines));

			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			Assert.Equal("1.2", doc.DocumentElement.GetAttribute("version"));
			Assert.Equal("TEST", doc.SelectSingleNode("/sss/survey/name").InnerText);
			XmlNodeList variables = doc.SelectNodes("/sss/survey/record/variable");
			// Four variables are expected: the serial first, then Q1 to Q3 in order.
			Assert.Equal(4, variables.Count);
			Assert.Equal("Serial", variables[0].SelectSingleNode("name").InnerText);
			// Q1 is a single-response variable with Blue as code 2, Q2 starts at column 6, and
			// Q3's size is its width of 20.
			Assert.Equal("single", ((XmlElement)variables[1]).GetAttribute("type"));
			Assert.Equal("Blue", variables[1].SelectSingleNode("values/value[@code='2']").InnerText);
			Assert.Equal("6", ((XmlElement)variables[2].SelectSingleNode("position")).GetAttribute("start"));
			Assert.Equal("20", variables[3].SelectSingleNode("size").InnerText);
		}

		[Fact]
		public void TripleSExportReadsBackWithTheSameQuestions() {
			ProjectDistinct pd = MakeProject();
			string path = Path.Combine(Path.GetTempPath(), "britenix_project_test_in.sss");
			TripleSDo.SaveToTripleS12File(new EntryLog("test", path), path, pd.Pdp);

			ProjectDistinct pdRead = new ProjectDistinct("tester");
			EntryLog log = new EntryLog("test", path);
			// Reading back gives three entries, not four: the serial variable sets LocationSerial
			// and WidthSerial instead of becoming an entry.
			TripleSDo.LoadFromTripleSFile(log, path, pdRead, new SpreadFileDetails(), false);
			Assert.False(log.HasContents, string.Join("\n", log.Lines));
			Assert.Equal(3, pdRead.Pdp.Entries.Count);
			Assert.Equal("Q1", pdRead.Pdp.Entries[0].Name);
			Assert.Equal("Colour", pdRead.Pdp.Entries[0].Text);
			Assert.Equal(5, pdRead.Pdp.Entries[0].DataLocation);
			Assert.Equal("Green", ((QueVarEntry)pdRead.Pdp.Entries[0]).ResponseList[2].Text);
			Assert.Equal("Q3", pdRead.Pdp.Entries[2].Name);
			Assert.Equal(1, pdRead.Pdp.LocationSerial);
			Assert.Equal(4, pdRead.Pdp.WidthSerial);
		}

		[Fact]
		public void PathsAreKeptRelativeToTheProject() {
			ProjectDetailsPortable pdp = new ProjectDetailsPortable();
			string dir = Path.Combine(Path.GetTempPath(), "britenix_proj");
			GeneralProject.SetProjectFullPath(pdp, Path.Combine(dir, "a.qdf"));
			// The relative data path is joined to the project's folder to make DataFullPath, and
			// it is given back unchanged as the relative path.
			GeneralProject.SetDataRelativePath(pdp, Path.Combine("data", "a.dat"));
			Assert.Equal(Path.Combine(dir, "data", "a.dat"), pdp.DataFullPath);
			Assert.Equal(Path.Combine("data", "a.dat"), GeneralProject.GetDataRelativePath(pdp));
		}

		[Fact]
		public void CardNumbersSortAndKeepTheirType() {
			CardNumberCollection cnc = new CardNumberCollection { new CardNumber(3, CardTypes.OmitSecond), new CardNumber(1, CardTypes.TurnInto) };
			// Sort orders by card number, so card 1 comes before card 3. ToString gives the number
			// and a letter for its type, and only numbers in the collection are valid.
			cnc.Sort();
			Assert.Equal(1, cnc[0].CardNumberValue);
			Assert.Equal("3 O", cnc[1].ToString());
			Assert.True(cnc.IsThisCardValid(3));
			Assert.False(cnc.IsThisCardValid(2));
		}

		[Fact]
		public void GlobalCopyHasNoEntriesAndReplacesSettings() {
			ProjectDetailsPortable pdp = MakeProject().Pdp;
			// CloneGlobal copies the settings with no entries. GlobalReplace then takes NamesUpper
			// from the copy while the project keeps its three entries.
			ProjectDetailsPortable pdpGlobal = pdp.CloneGlobal();
			Assert.Empty(pdpGlobal.Entries);
			pdpGlobal.NamesUpper = false;
			pdp.GlobalReplace(pdpGlobal);
			Assert.False(pdp.NamesUpper);
			Assert.Equal(3, pdp.Entries.Count);
		}

		[Fact]
		public void RecentListAddsTheFile() {
			ProjectSettings ps = new ProjectSettings { RecentFileComp = Path.Combine(Path.GetTempPath(), "britenix_recent", "recent.txt") };
			// The list file is deleted first so it starts empty and holds only the two paths added
			// here, oldest first, each as a full path.
			if (File.Exists(ps.RecentFileComp))
				File.Delete(ps.RecentFileComp);
			RecentList.AddToRecentList(ps, "/tmp/a.qdf");
			RecentList.AddToRecentList(ps, "/tmp/b.qdf");
			Assert.Equal(new[] { Path.GetFullPath("/tmp/a.qdf"), Path.GetFullPath("/tmp/b.qdf") }, File.ReadAllLines(ps.RecentFileComp));
		}

		[Fact]
		public void SettingsRoundTripAsXml() {
			ProjectSettings ps = HandleProjectSettings.Create();
			ps.ProgramEditScript = "edit";
			ps.DpiScale = 1.5;
			XmlSerializer xs = new XmlSerializer(typeof(ProjectSettings));
			StringWriter sw = new StringWriter();
			xs.Serialize(sw, ps);
			// The highlight colour travels through the XML in its string form, and
			// GetColorHighlight must give the same colour from both copies.
			ProjectSettings psRead = (ProjectSettings)xs.Deserialize(new StringReader(sw.ToString()));
			Assert.Equal("edit", psRead.ProgramEditScript);
			Assert.Equal(ps.ColorHighlightAsString, psRead.ColorHighlightAsString);
			Assert.Equal(ps.RecentFileComp, psRead.RecentFileComp);
			Assert.Equal(HandleProjectSettings.GetColorHighlight(ps), HandleProjectSettings.GetColorHighlight(psRead));
		}
	}
}
