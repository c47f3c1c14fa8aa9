/*
 * Exercises the encryption helpers and the CL tooling without the main window. It covers hex and
 * base64 conversion, encrypting and decrypting a sample's phone column under a random project key,
 * and the pre-processor's includes and counters. It also covers the script written for a loaded
 * project and the sample index. Each test builds its own project, and the tests that touch files
 * use a fresh folder under the temp path.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// Sample phone numbers encrypted and decrypted through HandleSample, the sample index, the CL
	/// pre-processor and the CL script of File > Save CL.
	/// </summary>
	public class ClInputTests {

		/// <summary>
		/// A GUID in N form is 32 hex digits without dashes, so each call gets a separate folder.
		/// </summary>
		static string NewFolder() {
			string dir = Path.Combine(Path.GetTempPath(), "clinput_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		[Fact]
		public void HexAndBase64RoundTrip() {
			// 16 random bytes give 32 upper-case hex digits and 24 base64 characters (16 bytes pad
			// to 24 with "=="). Both must convert back to the same hex and the same bytes.
			string hex = HandleRandom.GetRandomHex(16);
			Assert.Equal(32, hex.Length);
			Assert.Equal(hex, hex.ToUpperInvariant());
			string b64 = HandleRandom.HexToBase64(hex);
			Assert.Equal(24, b64.Length);
			Assert.Equal(hex, HandleRandom.Base64ToHex(b64));
			Assert.Equal(HandleRandom.GetBytesFromHexString(hex), HandleRandom.Base64ToBytes(b64));
		}

		[Fact]
		public void SamplePhoneNumbersEncryptAndDecrypt() {
			ProjectDetailsPortable pdp = new ProjectDetailsPortable();
			// The project key, 16 random bytes in base64, is set before CreateSampleStrings is
			// called.
			pdp.StrProjectKey = HandleRandom.HexToBase64(HandleRandom.GetRandomHex(16));
			HandleSample.CreateSampleStrings(pdp);

			DataTable dt = new DataTable("Sample");
			dt.Columns.Add("Serial", typeof(string));
			dt.Columns.Add("Name", typeof(string));
			dt.Columns.Add("Telnum", typeof(string));
			dt.Rows.Add("1", "Ann", "01632 960001");
			dt.Rows.Add("2", "Bob", "+44 1632 960002");
			// Row 3 has an empty phone number.
			dt.Rows.Add("3", "Cy", "");

			SpreadFileDetails sfd = new SpreadFileDetails(false) { DtInUse = dt };
			SampleDataColumns sdc = new SampleDataColumns();
			Assert.True(HandleSample.SampleDataCheckColumns(pdp, sfd, sdc));
			// Encryption adds an Encrypt_Key column and turns each phone number into a
			// 24-character value.
			DataTable enc = HandleSample.MakeEncryptedSample(pdp, sfd, sdc);
			Assert.True(enc.Columns.Contains("Encrypt_Key"));
			Assert.NotEqual("01632 960001", enc.Rows[0]["Telnum"]);
			Assert.Equal(24, ((string)enc.Rows[0]["Telnum"]).Length);

			SpreadFileDetails sfdEnc = new SpreadFileDetails(false) { DtInUse = enc };
			SampleDataColumns sdcEnc = new SampleDataColumns();
			// The encrypted table is checked again so that its column positions are found afresh,
			// including a non-zero ColKey for Encrypt_Key, before decrypting.
			Assert.True(HandleSample.SampleDataCheckColumns(pdp, sfdEnc, sdcEnc));
			Assert.True(sdcEnc.ColKey > 0);
			DataTable dec = HandleSample.MakeDecryptedSample(pdp, sfdEnc, sdcEnc);
			// Decryption drops Encrypt_Key and restores both numbers, including the "+44" form,
			// while Name is left as it was.
			Assert.False(dec.Columns.Contains("Encrypt_Key"));
			Assert.Equal("01632 960001", dec.Rows[0]["Telnum"]);
			Assert.Equal("+44 1632 960002", dec.Rows[1]["Telnum"]);
			Assert.Equal("Bob", dec.Rows[1]["Name"]);
		}

		[Fact]
		public void PreProcessorIncludesAndCounts() {
			string dir = NewFolder();
			// Each [+n] increments n and writes the result, so the two included lines and the main
			// line number 1, 2, 3. The backtick-escaped `[x`] is left exactly as written.
			File.WriteAllText(Path.Combine(dir, "tabs.stp"), "t #[+n] = Q1 * ,\nt #[+n] = Q2 * ,\n");
			string script = Path.Combine(dir, "Survey.stpx");
			File.WriteAllText(script, "start control,\n[*set n = 0]\n[*include tabs]\nt #[+n] = Q3 `[x`] ,\nfinish control,\n");
			CLDetails cld = new CLDetails { StrScriptFullName = script };
			PP_Main.PP_Initialise(cld, false);
			Assert.True(PP_Main.PP_NoCompile(cld));
			// The output takes the script's name with the .stpn extension, in the same folder.
			Assert.Equal(Path.Combine(dir, "Survey.stpn"), cld.StrPPOutFullName);
			string[] lines = File.ReadAllLines(cld.StrPPOutFullName);
			Assert.Equal(new[] { "start control,", "t #1 = Q1 * ,", "t #2 = Q2 * ,", "t #3 = Q3 `[x`] ,", "finish control," }, lines);

			// An include of a file that does not exist, plus an unknown directive: the run fails
			// and the log names the missing file.
			File.WriteAllText(script, "start control,\n[*include missing]\n[nope]\n");
			Assert.False(PP_Main.PP_NoCompile(cld));
			Assert.Contains("missing", File.ReadAllText(cld.StrLogFullName));
		}

		[Fact]
		public void SaveCLWritesTheScriptOfAProject() {
			ProjectDistinct pd = new ProjectDistinct();
			QDFParsingClass.LoadFromProjectFile(new EntryLog("test"), new StringReader(
@"C Q [TEST] Save CL test
Q B
Q [Q1] Gender
T S
L 10L1
R Male
R Female
Q E
Z
"), pd);
			string dir = NewFolder();
			string file = Path.Combine(dir, "TEST.stpx");
			TablesDetailsClassic tdc = new TablesDetailsClassic();
			EntryLog el = new EntryLog("save", file);
			HandleCreateSTP.SaveScriptAsString(el, file, pd.Pdp, PurposeCLRun.ClRunTables, tdc, out string script);
			// Written with a byte-order mark, which is why the start check trims U+FEFF first.
			File.WriteAllText(file, script, new UTF8Encoding(true, false));
			string text = File.ReadAllText(file);
			Assert.StartsWith("start control,", text.TrimStart('\uFEFF'));
			Assert.Contains("Q1", text);
			Assert.Contains("finish control,", text);
		}

		[Fact]
		public void SaveCLDeclaresTheRecordLength() {
			ProjectDistinct pd = new ProjectDistinct();
			QDFParsingClass.LoadFromProjectFile(new EntryLog("test"), new StringReader("C Q [TEST] Record length\nC L 80\nQ B\nQ [Q1] Gender\nT S\nL 10L1\nR Male\nR Female\nQ E\nZ\n"), pd);
			string file = Path.Combine(NewFolder(), "TEST.stpx");
			HandleCreateSTP.SaveScriptAsString(new EntryLog("save", file), file, pd.Pdp, PurposeCLRun.ClRunTables, new TablesDetailsClassic(), out string script);
			// The project's C L 80 line must reach the script as its card characters statement.
			Assert.Contains("card characters 80,", script);
		}
		[Fact]
		public void SampleIndexRecordsTheSampledSerials() {
			string dir = NewFolder();
			ProjectDetailsPortable pdp = new ProjectDetailsPortable { ProjectDirectory = dir, StrProjectKey = HandleRandom.HexToBase64(HandleRandom.GetRandomHex(16)) };
			RawDataDetails rdd = new RawDataDetails(pdp) { FullFileName = Path.Combine(dir, "Wave1 Sample.asc") };
			// The two writes name the serials 101, 102 and 102, 103 alongside zero values, and the
			// read-back expects three rows.
			HandleSampleIndex.WriteSampleIndex(null, new DataRecordBlock(pdp), rdd, new long[] { 0, 101, 102, 0 });
			HandleSampleIndex.WriteSampleIndex(null, new DataRecordBlock(pdp), rdd, new long[] { 0, 102, 103 });
			SampleIndexDetails sid = new SampleIndexDetails { StrFileName = Path.Combine(dir, HandleSampleIndex.IndexFileName) };
			DataSet ds = new DataSet();
			Assert.True(HandleSampleIndex.ReadSampleIndex(sid, pdp, ds, true));
			// The index reads back marked with the Password protection, and its rows name the
			// sample file without its folder.
			Assert.Equal(PreventSampleDataAccess.Password, sid.Encrypted);
			Assert.Equal(3, ds.Tables[0].Rows.Count);
			Assert.Equal("Wave1 Sample.asc", ds.Tables[0].Rows[0]["SampleFile"]);
		}
	}
}
