using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Program;
using Xunit;

// The main window and its dialogs run on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Britenix.Tests {
	/// <summary>
	/// Starts the main window on a project file as Program.Main does, runs a job on it, and closes
	/// every window or message box the job raises, keeping their texts in Seen.
	/// </summary>
	public sealed class ProgramDriver : IDisposable {
		/// <summary>A small project: two questions, a filter and a variable, study S1.</summary>
		public const string Qdf =
@"C Q [TEST] Driver test
Q B
Q [Q1] Gender
T S
L 10L1
R Male
R Female
Q E
F B
F [F1] Men only
Y $'Q1'/1
F E
Q B
Q [Q2] Age
B [F1]
T I
L 11L2
Q E
V B
V [V1] Groups
T M
R Women
Y $'Q1'/2
R Older men
Y $'Q1'/1.$'Q2'/>40
V E
Z
";

		public readonly string Folder;
		public readonly Companion Main;
		public readonly List<string> Seen = new List<string>();
		/// <summary>Windows of these types are left open for the job's own checks.</summary>
		public readonly List<Type> Keep = new List<Type>();

		public ProgramDriver(string projectText = Qdf, string name = "test.qdf", Companion.StartCompanionOptions option = Companion.StartCompanionOptions.OpenProject) {
			Folder = Path.Combine(Path.GetTempPath(), "britenix-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			string file = Path.Combine(Folder, name);
			File.WriteAllText(file, projectText);
			Main = NewCompanion(option, file, Folder);
			Run(() => { Main.Show(); Application.DoEvents(); });
		}

		/// <summary>
		/// Makes the main window as Program.Main does, with the program's settings folder (under
		/// ApplicationData) made in the folder settings, not the user's.
		/// </summary>
		public static Companion NewCompanion(Companion.StartCompanionOptions option, string file, string settings) {
			string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
			try {
				return new Companion(option, file);
			}
			finally {
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			}
		}

		/// <summary>Runs a job; a timer closes what it opens, modal or not.</summary>
		public void Run(Action job) {
			Timer closer = new Timer { Interval = 200 };
			closer.Tick += (s, e) => CloseOthers();
			closer.Start();
			try {
				job();
				for (int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
				CloseOthers();
			}
			finally {
				closer.Stop();
				closer.Dispose();
			}
		}

		void CloseOthers() {
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) {
				if (f == Main || Keep.Contains(f.GetType()))
					continue;
				IEnumerable<string> texts = f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
					.Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f)).Where(x => !string.IsNullOrEmpty(x));
				Seen.Add(f.GetType().Name + ": " + f.Text + " " + string.Join(" ", texts));
				f.Close();
			}
		}

		public T Field<T>(string name) {
			return (T)typeof(Companion).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(Main);
		}

		/// <summary>Calls a menu handler of the main window by name.</summary>
		public void Click(string handler) {
			MethodInfo m = typeof(Companion).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			Run(() => m.Invoke(Main, new object[] { Main, EventArgs.Empty }));
		}

		public void Dispose() {
			Run(() => Main.Close());
			Main.Dispose();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	public class MainWindowTests {
		[Fact]
		public void StartsOnAProjectAndListsItsEntries() {
			using (ProgramDriver d = new ProgramDriver()) {
				ListView list = d.Field<ListView>("listViewEntries");
				Assert.Equal(4, list.Items.Count);
				Assert.Contains("Q1", list.Items[0].Text + list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).Aggregate((a, b) => a + b));
				Assert.NotNull(d.Main.Menu);
			}
		}

		[Fact]
		public void GatedCommandWithoutLicenceShowsItsMessageAndDoesNothing() {
			using (ProgramDriver d = new ProgramDriver()) {
				DateTime before = File.GetLastWriteTimeUtc(Path.Combine(d.Folder, "test.qdf"));
				d.Click("MenuFileSave_Click");
				Assert.NotEmpty(d.Seen);
				Assert.Equal(before, File.GetLastWriteTimeUtc(Path.Combine(d.Folder, "test.qdf")));
			}
		}
	}
}
