/*
 * Runs Download all and Download new end to end against local FTPS and SFTP servers started by a
 * shell script. The tests are skipped unless the process runs as root. Each test puts CSV files
 * with a fresh study prefix into the site user's home and builds a project whose download line
 * names the site, optionally with a folder. It opens that project in a ProgramDriver, clicks the
 * menu handler, then checks the download folder, the combined CSV and the newest report's file
 * list. The finally blocks delete what each test put on the site.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>Runs only as root, which starting the local FTPS and SFTP servers needs.</summary>
	public sealed class RootFactAttribute : FactAttribute {
		public RootFactAttribute() {
			// Setting Skip in the constructor makes xUnit report the test as skipped.
			if (Environment.UserName != "root")
				Skip = "Needs root to start the FTPS and SFTP servers of tests/servers/start.sh on 127.0.0.1.";
		}
	}

	/// <summary>
	/// Answers > Download all and Download new against the FTPS and SFTP sites that
	/// tests/servers/start.sh runs on 127.0.0.1 for the user britenix: the study's CSV files in
	/// the user's home are fetched into the project's download folder, combined without the
	/// repeated record, and written with a report; the new-only run fetches just the file added.
	/// </summary>
	public class DownloadJobTests {
		/// <summary>
		/// This is the site user's login directory, and the tests write files into it directly.
		/// </summary>
		const string Home = "/home/britenix";
		const string Header = "Serial,Q1,ZZZSEQ,ZZZDTS,ZZZTMS\n";

		/// <summary>
		/// The download line's parts are joined by "%", and an "SSH%" prefix selects SFTP. The site
		/// folder part is added only when one is given. The four questions match the columns of
		/// Header.
		/// </summary>
		static string Project(string study, bool sftp, string folder = null) {
			return "C Q [DL] Download test\nC X S " + study + "\nC I U " + (sftp ? "SSH%" : "")
				+ Scramble.ScrambleText("localhost") + "%" + Scramble.ScrambleText("britenix") + "%" + Scramble.ScrambleTwo("britenix")
				+ (folder == null ? "" : "%" + Scramble.ScrambleText(folder)) + "\n"
				+ "Q B\nQ [Q1] Colour\nT S\nL 10L1\nR Red\nR Blue\nQ E\n"
				+ "Q B\nQ [ZZZSEQ] Sequence\nT I\nL 11L4\nQ E\n"
				+ "Q B\nQ [ZZZDTS] Date\nT Y\nL 15L10\nQ E\n"
				+ "Q B\nQ [ZZZTMS] Time\nT Y\nL 25L8\nQ E\nZ\n";
		}

		/// <summary>
		/// The command is wrapped in double quotes for bash -c, so it must not contain double
		/// quotes itself. A non-zero exit fails the test and shows the command with its output.
		/// </summary>
		static string Sh(string command) {
			ProcessStartInfo psi = new ProcessStartInfo("bash", "-c \"" + command + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (Process p = Process.Start(psi)) {
				string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
				p.WaitForExit();
				Assert.True(p.ExitCode == 0, command + ": " + output);
				return output;
			}
		}

		static void StartServers() {
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// The search walks up from the test binaries' folder until it finds the script.
			while (!File.Exists(Path.Combine(dir, "tests/servers/start.sh")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			Sh("bash '" + Path.Combine(dir, "tests/servers/start.sh") + "'");
		}

		static void PutOnSite(string name, string text, string header = Header) {
			// Header is written in front of the records, and the file is handed to the site user
			// so the servers can serve it.
			File.WriteAllText(Path.Combine(Home, name), header + text);
			Sh("chown britenix:britenix '" + Path.Combine(Home, name) + "'");
		}

		/// <summary>Download new, as the menu command runs it once its file dialog has named the earlier data file.</summary>
		static void DownloadNew(ProgramDriver d, string file) {
			d.Run(() => DownloadData.DownloadDataFiles(d.Main, d.Field<ProjectDistinct>("pdMain"), d.Field<ProjectSettings>("psMain"), file));
		}

		static string[] Rows(string file) {
			// The header line and each row's serial are dropped and the rows are sorted. The
			// result is unaffected by the order the site returns files; for example, serial 3's
			// record starts "1,3".
			return File.ReadAllLines(file).Skip(1).Select(l => string.Join(",", l.Split(',').Skip(1))).OrderBy(l => l).ToArray();
		}

		/// <summary>The rows of the newest report's file list, up to its first blank row.</summary>
		static string[] FileList(string folder) {
			// Several reports can exist, so the one written last is taken. A row of five empty
			// cells, "||||", ends the list.
			SpreadFileDetails sfd = new SpreadFileDetails(false) { StrFullFileName = Directory.GetFiles(folder, "*_Report.xlsx").OrderBy(File.GetLastWriteTimeUtc).Last() };
			VeldaTro.Britenix.Library.OpenXMLHandling.LoadXLSXToDataSet(sfd);
			return sfd.DsSpread.Tables["File list"].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).TakeWhile(r => r != "||||").ToArray();
		}

		static void DownloadsAllThenNew(bool sftp) {
			StartServers();
			string study = "DL" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
			try {
				// Serial 2 is in both study files, so combining keeps three records. The
				// "X"-prefixed file does not start with the study name and must not be fetched.
				PutOnSite(study + "_1.csv", "1,1,1,2026-12-01,10:00:00\n2,2,2,2026-12-01,10:05:00\n");
				PutOnSite(study + "_2.csv", "2,2,2,2026-12-01,10:05:00\n3,1,3,2026-12-02,09:00:00\n");
				PutOnSite("X" + study + "_1.csv", "9,1,9,2026-12-01,10:00:00\n");
				using (ProgramDriver d = new ProgramDriver(Project(study, sftp), "dl.qdf")) {
					string folder = Path.Combine(d.Folder, "Download_" + study);
					string combined = Path.Combine(d.Folder, study + "_Downloaded.csv");

					d.Click("MenuItemInputDownloadAll_Click");
					Assert.Equal(new[] { study + "_1.csv", study + "_2.csv" }, Directory.GetFiles(folder, "*.csv").Select(Path.GetFileName).OrderBy(n => n).ToArray());
					Assert.Equal(new[] { "1,1,2026-12-01,10:00:00", "1,3,2026-12-02,09:00:00", "2,2,2026-12-01,10:05:00" }, Rows(combined));
					// The site lists its files in no set order; the one read second holds the repeated record.
					string[] list = FileList(d.Folder);
					Assert.Equal(new[] { study + "_1.csv", study + "_2.csv" }, list.Select(r => r.Split('|')[1]).OrderBy(n => n).ToArray());
					// The name column is left out here because which file comes first varies.
					Assert.Equal(new[] { "1|2|2|0", "2|2|1|1" }, list.Select(r => r.Split('|')).Select(f => f[0] + "|" + string.Join("|", f.Skip(2))).ToArray());
					Assert.Contains(d.Seen, s => s.Contains("3" + AllTexts.INF_File_RecordsWritten));

					// Download new must fetch only this file: the text list it writes names just
					// this one, and combining brings the total to four records.
					PutOnSite(study + "_3.csv", "4,2,4,2026-12-03,11:00:00\n");
					DownloadNew(d, combined);
					string[] lists = Directory.GetFiles(folder, "Downloaded_*.txt").OrderBy(n => n).ToArray();
					Assert.Equal(new[] { study + "_3.csv" }, File.ReadAllLines(lists.Last()).Select(Path.GetFileName).ToArray());
					Assert.Equal(3, Directory.GetFiles(folder, "*.csv").Length);
					Assert.Equal(4, Rows(combined).Length);
					Assert.Contains("2,4,2026-12-03,11:00:00", Rows(combined));
					// The first row, with no number, stands for the earlier combined file with its
					// three records; the new file follows it as row 1.
					Assert.Equal(new[] { "|" + study + "_Downloaded.csv|3|3|0", "1|" + study + "_3.csv|1|1|0" }, FileList(d.Folder));

					// A run with nothing new gives the no-new-files message and leaves the
					// combined file at four records.
					DownloadNew(d, combined);
					Assert.Contains(d.Seen, s => s.Contains(AllTexts.ERR_Data_NoNewFound));
					Assert.Equal(4, Rows(combined).Length);
				}
			}
			finally {
				// The leading "*" also matches the "X"-prefixed file, so every file this run put
				// on the site is removed.
				foreach (string f in Directory.GetFiles(Home, "*" + study + "_*.csv"))
					File.Delete(f);
			}
		}

		[RootFact]
		public void DownloadsAllThenNewOverFtps() {
			DownloadsAllThenNew(false);
		}

		[RootFact]
		public void DownloadsAllThenNewOverSftp() {
			DownloadsAllThenNew(true);
		}

		[RootFact]
		public void DownloadsFromTheSiteFolderOverSftp() {
			StartServers();
			string study = "DL" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
			// A site folder without a leading slash lies in the login directory, as upload makes it.
			string site = Path.Combine(Home, "Data_" + study);
			try {
				Directory.CreateDirectory(site);
				Sh("chown britenix:britenix '" + site + "'");
				PutOnSite("Data_" + study + "/" + study + "_1.csv", "1,1,1,2026-12-01,10:00:00\n");
				using (ProgramDriver d = new ProgramDriver(Project(study, true, "Data_" + study), "dl.qdf")) {
					d.Click("MenuItemInputDownloadAll_Click");
					Assert.Equal(new[] { study + "_1.csv" }, Directory.GetFiles(Path.Combine(d.Folder, "Download_" + study), "*.csv").Select(Path.GetFileName).ToArray());
				}
			}
			finally {
				Directory.Delete(site, true);
			}
		}

		[RootFact]
		public void DownloadCountsTheRecordsOfADesignWithoutSequenceDateAndTime() {
			StartServers();
			string study = "DL" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
			string project = Project(study, false);
			try {
				PutOnSite(study + "_1.csv", "1,1\n2,2\n", "Serial,Q1\n");
				// The project text is cut just before the sequence question and closed with "Z",
				// leaving only Q1 to match the two-column file.
				using (ProgramDriver d = new ProgramDriver(project.Substring(0, project.IndexOf("Q B\nQ [ZZZSEQ]")) + "Z\n", "dl.qdf")) {
					d.Click("MenuItemInputDownloadAll_Click");
					// Both records are still counted without the sequence, date and time entries.
					Assert.Equal(new[] { "1|" + study + "_1.csv|2|2|0" }, FileList(d.Folder));
				}
			}
			finally {
				File.Delete(Path.Combine(Home, study + "_1.csv"));
			}
		}
	}
}
