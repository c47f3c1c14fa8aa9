/*
 * Builds a six-question project in memory, writes a small CSV to a temp folder and reads it with
 * CodeReadData.ReadDataFile. The tests then check what survives a CSV save back to the same file,
 * a raw write in four formats, the encoding scan, a definition test and the data checks. Every
 * test starts from Project() and the shared Csv text. Read fails the test on any load message, so
 * each later assertion works on a block that loaded without complaint. Records flattens a block
 * into one string, and round trips are judged by comparing two such strings.
 */
using System.Data;
using System.IO;
using System.Text;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// Data files: a small CSV read into a DataRecordBlock and saved again the way FormDataView
	/// saves (OutputCSVData then SaveDataToCSV), raw files written and read by data locations.
	/// </summary>
	public class DataFileTests {
		/// <summary>
		/// Responses are numbered from 1 in the order given, so for Q1 "Male" is 1 and "Female" is
		/// 2; Text is simply set to the name.
		/// </summary>
		static QuestionEntry Q(string name, AnswerType at, int loc, int width, int repeats, params string[] resp) {
			QuestionEntry q = new QuestionEntry { Name = name, Text = name, AnswerType = at, DataLocation = loc, DataWidth = width, DataRepeats = repeats, ResponseList = new ResponseCollection() };
			for (int i = 0; i < resp.Length; i++)
				q.ResponseList.Add(new QuestionResponse { ResponseNumber = i + 1, Text = resp[i] });
			return q;
		}

		/// <summary>
		/// Serial takes locations 1 to 4, and each question starts where the one before ends. Q1 is
		/// at 5; Q2 takes 6 to 11 (width 2 × 3 repeats); Q3 takes 12 to 14, Q4 15 to 26 and Q5 27
		/// to 32. Q6 takes 33 to 40, which matches the record length of 40.
		/// </summary>
		static ProjectDistinct Project() {
			ProjectDistinct pd = new ProjectDistinct();
			pd.Pdp.LocationSerial = 1;
			pd.Pdp.WidthSerial = 4;
			pd.Pdp.RecordLength = 40;
			pd.Pdp.Entries.Add(Q("Q1", AnswerType.Single, 5, 1, 1, "Male", "Female"));
			// Thirteen responses give two-digit codes such as 11 and 13, which is why Q2 needs
			// width 2.
			pd.Pdp.Entries.Add(Q("Q2", AnswerType.Multiple, 6, 2, 3, "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M"));
			pd.Pdp.Entries.Add(Q("Q3", AnswerType.Integer, 12, 3, 1));
			pd.Pdp.Entries.Add(Q("Q4", AnswerType.Text, 15, 12, 1));
			pd.Pdp.Entries.Add(Q("Q5", AnswerType.Number, 27, 6, 1));
			pd.Pdp.Entries.Add(Q("Q6", AnswerType.Date, 33, 8, 1));
			return pd;
		}

		/// <summary>
		/// Each row gives its columns 1 and 2, then one value per entry. Entries whose
		/// ColumnsInData index is not above zero are skipped. DataConvert.DataToText turns each
		/// value into its shown text, so blocks read from different file kinds compare equal when
		/// their answers match.
		/// </summary>
		static string Records(DataRecordBlock drb) {
			StringBuilder sb = new StringBuilder();
			foreach (DataRow dr in drb.DataTable.Rows) {
				sb.Append(dr[1]).Append('/').Append(dr[2]);
				for (int i = 0; i < drb.ColumnsInData.Length; i++)
					if (drb.ColumnsInData[i] > 0)
						sb.Append('|').Append(DataConvert.DataToText(dr[drb.ColumnsInData[i]], drb.EntryCollection[i]));
				sb.AppendLine();
			}
			return sb.ToString();
		}

		/// <summary>
		/// All tests share one folder under the system temp path. CreateDirectory does nothing when
		/// the folder already exists, and each write replaces any earlier file of the same name.
		/// </summary>
		static string TempFile(string name) {
			string dir = Path.Combine(Path.GetTempPath(), "britenix_data_tests");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, name);
		}

		static DataFileData Read(ProjectDistinct pd, string file) {
			EntryLog el = new EntryLog("load");
			// The log text is the assertion message, so a failed load shows why it failed.
			Assert.True(CodeReadData.ReadDataFile(true, true, pd, file, false, el, out DataFileData dfd), el.ToString());
			Assert.False(el.HasContents, el.ToString());
			return dfd;
		}

		/// <summary>
		/// The header is followed by four records. They include a quoted comma, doubled quotes,
		/// semicolon-separated multi answers, blank fields and serial 2 twice, which
		/// HasDuplicateSerials must report.
		/// </summary>
		const string Csv = "Serial,Q1,Q2,Q3,Q4,Q5,Q6\r\n1,1,1;3,25,\"Hello, world\",1.5,2024-01-31\r\n2,2,2;11;13,7,plain,12.25,\r\n2,,,,\"say \"\"hi\"\"\",,\r\n5,1,,100,,,2023-12-01\r\n";

		[Fact]
		public void CsvReadAndSavedAgainKeepsRecords() {
			ProjectDistinct pd = Project();
			string file = TempFile("small.csv");
			File.WriteAllText(file, Csv);
			DataFileData dfd = Read(pd, file);
			Assert.Equal(4, dfd.RecordsInData);
			Assert.True(dfd.drb.HasDuplicateSerials);
			// The text is captured before saving because the save overwrites the file it was read
			// from.
			string before = Records(dfd.drb);

			SpreadFileDetails sfdSaving = dfd.drb.sfd;
			sfdSaving.DlLogSpread = new DataLog("save", sfdSaving.StrFullFileName, 10000L);
			sfdSaving.ElLogSpread = new EntryLog("save", sfdSaving.StrFullFileName);
			// OutputCSVData fills the SpreadFileDetails with the processed records, and
			// SaveDataToCSV then writes them. The logs are attached first so both steps have
			// somewhere to record problems.
			dfd.drb.OutputCSVData(DataSelected.Processed, false, sfdSaving);
			// The count is 4, as many as were read, so the repeated serial is written rather than
			// dropped.
			Assert.Equal(4, HandleSpread.SaveDataToCSV(sfdSaving, CSVSaveType.ResponseTexts));
			sfdSaving.CloseAll();

			Assert.Equal(before, Records(Read(pd, file).drb));
		}

		[Theory]
		[InlineData(".asc")]
		[InlineData(".uni")]
		[InlineData(".cba")]
		[InlineData(".cbe")]
		public void RawWrittenAndReadByDataLocations(string ext) {
			// Raw files hold each value only at its data location. Equal Records therefore show
			// that every value fits its width: "Hello, world" is exactly 12 characters for Q4's
			// width of 12, and 100 fills Q3's three places.
			ProjectDistinct pd = Project();
			string csv = TempFile("raw.csv");
			File.WriteAllText(csv, Csv);
			DataFileData dfd = Read(pd, csv);
			string raw = TempFile("raw" + ext);
			RawDataDetails rdd = new RawDataDetails(pd.Pdp);
			DataLog dl = new DataLog("save", raw, 100L);
			// The format to write follows from the file's extension; the type it reports is not
			// needed here.
			Assert.True(rdd.RawDataOpenWrite(raw, dl, false, out RawDataTypes _));
			Assert.Equal(4, OutputRaw.OutputRawData(dfd.drb.DataTable, dfd.drb.ColumnsInData, DataSelected.All, rdd, dl));
			Assert.False(dl.HasContents);
			Assert.Equal(Records(dfd.drb), Records(Read(pd, raw).drb));
		}

		[Fact]
		public void Utf8FileLongerThanTheScanIsUtf8() {
			// The scan of the first 1048576 bytes ends inside the last character.
			string file = TempFile("long.csv");
			File.WriteAllBytes(file, Encoding.UTF8.GetBytes("1,Zo\u00eb\r\n" + new string('a', 1048567) + "\u00e9"));
			CheckEncoding.GetFileEncoding(file, out int _, out string _, out InputDataFileEncoding idfe);
			Assert.Equal(InputDataFileEncoding.UTF8, idfe);
		}

		[Fact]
		public void DefinitionsTestedAgainstRecords() {
			ProjectDistinct pd = Project();
			string file = TempFile("defs.csv");
			File.WriteAllText(file, Csv);
			DataRecordBlock drb = Read(pd, file).drb;
			// The definition is Q1 equal to 1 and Q3 more than 20. Record 1 (1, 25) gives T and
			// record 2 (Q1 = 2) gives F. Record 3 has a blank Q1, so it gives F; record 4 (1, 100)
			// gives T.
			DefTestCollection dtc = new DefTestCollection(new DefTestValue("Q1", false, DefTestTypes.DEFAULT_TEST_VALUE_EQUAL, 1));
			dtc.Add(new DefTest(DefTestTypes.And));
			dtc.Add(new DefTestValue("Q3", false, DefTestTypes.DEFAULT_TEST_VALUE_MORE, 20));
			StringBuilder sb = new StringBuilder();
			foreach (DataRow dr in drb.DataTable.Rows) {
				bool found = false;
				DataLogItemTypes dlit = DataLogItemTypes.None;
				sb.Append(drb.IsDefinitionTrue(new DataRecordQuestionCheck(dr, new DataLog("t", "t")), "", dtc, ref found, ref dlit) ? 'T' : 'F');
			}
			Assert.Equal("TFFT", sb.ToString());
		}

		[Fact]
		public void ChecksCountFaultyRecords() {
			ProjectDistinct pd = Project();
			string file = TempFile("checks.csv");
			File.WriteAllText(file, Csv);
			DataRecordBlock drb = Read(pd, file).drb;
			// Q1 has only two responses, so "3" is out of range. In the next record "1;2" puts two
			// answers on a single-answer question, so exactly two records are faulty, one for each
			// reason.
			drb.DataTable.Rows[0][drb.ColumnsInData[0]] = "3";
			drb.DataTable.Rows[1][drb.ColumnsInData[0]] = "1;2";
			drb.CheckDataPrepare(false, false, DataGeneral.DataEditChecksNormal(false), null);
			// Prepare sets the checks up with the normal edit settings, and the background run
			// then fills the counts and the log read below.
			drb.CheckDataBackground();
			Assert.Equal(2, drb.Faulty);
			Assert.Equal(1, drb.ResponseOutOfRange);
			Assert.Equal(1, drb.ResponseMulti);
			Assert.True(drb.dlLog.HasContents);
		}
	}
}
