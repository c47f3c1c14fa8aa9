/*
 * Drives the main window of ProgramDriver through reflection: private methods of Companion and
 * form handlers are called by name, and private fields of windows and user controls are read by
 * name. A gated menu command is clicked first and its message is checked in d.Seen. The work
 * behind the gate is then repeated by building the tool window on pdMain directly. The helpers
 * share state only through the driver: window types go into Keep and message-box answers go into
 * Seen. WhenOpen and Answer must be set up before the Run or Click that opens the window, because
 * a modal window blocks the call that opens it until one of their timers fills it in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// Entry editing on the small project of ProgramDriver: inserting a question and a variable through
	/// FormEntryUpdate, the clipboard, the block tools and the licence and help windows. Gated commands
	/// show their message; the work behind the gate is driven as the handler does it.
	/// </summary>
	public class EditJobTests {
		/// <summary>
		/// Picks the first non-public instance method of Companion with this name and this
		/// parameter count, then invokes it on d.Main. Overloads with the same count are not told
		/// apart, so reflection's first match wins. An unknown name makes First throw
		/// InvalidOperationException, and arguments of the wrong type make Invoke throw.
		/// </summary>
		internal static object Call(ProgramDriver d, string method, params object[] args) {
			return typeof(Companion).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
				.First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(d.Main, args);
		}

		/// <summary>A non-public field of a window or control.</summary>
		internal static T Get<T>(object o, string name) {
			// The field is looked up on the runtime type, so a private field declared only on a
			// base class is not found. GetField then returns null and GetValue throws. A wrong T
			// throws InvalidCastException at the cast.
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
		}

		/// <summary>Calls a window's own handler, as its menu item or button does.</summary>
		internal static void Handler(Form f, string name) {
			// The form itself is passed as sender with EventArgs.Empty, so a handler that reads
			// its sender sees the form rather than a menu item or button. The handler runs
			// synchronously inside the caller's Run.
			f.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
		}

		/// <summary>
		/// Reads a static non-public property of FormLicencePacket. The activate test uses it to
		/// check that a refused install leaves the folder and its file count as they were.
		/// </summary>
		static string LicenceFolder =>
			(string)typeof(FormLicencePacket).GetProperty("LicenceFolder", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

		/// <summary>
		/// The portable details behind pdMain; tests read entries, selection and HasChanged from
		/// here after each Run.
		/// </summary>
		internal static ProjectDetailsPortable Pdp(ProgramDriver d) {
			return d.Field<ProjectDistinct>("pdMain").Pdp;
		}

		/// <summary>Selects the entries of the main list at these rows, as the user does.</summary>
		internal static void Select(ProgramDriver d, params int[] rows) {
			// Only the selection of the ListView changes here; handlers that need it in the
			// project get it through SetSelectedList.
			ListView list = d.Field<ListView>("listViewEntries");
			// Every item is set, so rows not named are deselected and indexes past the end are
			// ignored. For example, Select(d, 0, 3) on the four-row project selects Q1 and V1 and
			// clears F1 and Q2.
			foreach (ListViewItem lvi in list.Items)
				lvi.Selected = rows.Contains(lvi.Index);
		}

		internal static string Names(ProgramDriver d) {
			// Joins the names in project order, for example "Q1 F1 Q2 V1" for the small project,
			// so one assertion checks both membership and order.
			return string.Join(" ", Pdp(d).Entries.Select(e => e.Name));
		}

		/// <summary>Once a modal window of type T opens during the next Run, fills it in with act.</summary>
		internal static void WhenOpen<T>(ProgramDriver d, Action<T> act) where T : Form {
			// T stays in Keep after the window is handled; only Answer removes its type again.
			d.Keep.Add(typeof(T));
			// The timer polls every 50 ms for an open form of type T.
			Timer t = new Timer { Interval = 50 };
			t.Tick += (s, e) => {
				T f = Application.OpenForms.OfType<T>().FirstOrDefault();
				// An absent or not yet visible window just waits for the next tick.
				if (f == null || !f.Visible)
					return;
				// The timer is disposed before act runs, so act runs once, even if it pumps
				// messages or opens another window of the same type. LicensedModules relies on
				// this when it registers a second WhenOpen from inside act.
				t.Dispose();
				act(f);
			};
			t.Start();
		}

		/// <summary>Answers the next message boxes of the next Run with these buttons, in turn.</summary>
		static void Answer(ProgramDriver d, params string[] buttons) {
			// The nested non-public form type that MessageBox shows; Answer finds visible
			// instances of it among the open forms.
			Type box = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
			// Answers are used in call order, one per message box met.
			Queue<string> answers = new Queue<string>(buttons);
			d.Keep.Add(box);
			Timer t = new Timer { Interval = 50 };
			t.Tick += (s, e) => {
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType() == box && x.Visible);
				if (f == null)
					return;
				// On the last answer the box type leaves Keep and the timer stops before
				// answering, so later message boxes get no reply from here. With no buttons given,
				// the first box found makes Dequeue throw on the empty queue.
				if (answers.Count == 1) {
					d.Keep.Remove(box);
					t.Dispose();
				}
				string answer = answers.Dequeue();
				// Records the answer followed by every string field of the box, for example "No: "
				// and the box texts, so tests can check by substring which message was answered.
				d.Seen.Add(answer + ": " + string.Join(" ", box.GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f))));
				// Ampersands are stripped so that a mnemonic caption such as "&Yes" matches "Yes".
				// First throws if the box has no button with that caption.
				f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
			};
			t.Start();
		}

		/// <summary>Opens a block tool as its gated handler does after the check, on the selected rows.</summary>
		internal static T OpenTool<T>(ProgramDriver d, Func<ProjectDistinct, T> make, params int[] rows) where T : Form {
			// The rows here can differ from the ones selected before the gated click, as in
			// TextReplace, which checks the gate with V1 alone and then opens the tool on Q1 and
			// V1.
			Select(d, rows);
			T f = null;
			d.Keep.Add(typeof(T));
			d.Run(() => {
				// Copies the list selection into the project before the tool is built, as the
				// handler does once its gate passes.
				Call(d, "SetSelectedList", true);
				f = make(d.Field<ProjectDistinct>("pdMain"));
				// The tool is owned by the main window and shown modelessly. It is returned for
				// the test to fill in during later Runs.
				d.Main.AddOwnedForm(f);
				f.Show();
			});
			return f;
		}

		/// <summary>Places a new entry as Insert does and opens FormEntryUpdate on it as EntryUpdate(true, false) does.</summary>
		internal static FormEntryUpdate OpenNew(ProgramDriver d, Entry entry) {
			// Unlike InsertFromText, which calls PlaceNewEntry with true and opens the form with
			// true, true, this path passes false and true, false.
			FormEntryUpdate f = null;
			d.Keep.Add(typeof(FormEntryUpdate));
			d.Run(() => {
				// The entry is in the project as soon as PlaceNewEntry returns, which is why
				// ResponsesBy can read Entries[4] before the form is closed.
				Call(d, "PlaceNewEntry", false, entry);
				f = new FormEntryUpdate(d.Main, d.Field<ProjectDistinct>("pdMain"), new FormEntryUpdate.EntryUpdateInfo(), true, false);
				d.Main.AddOwnedForm(f);
				f.Show();
			});
			return f;
		}

		[Fact]
		public void InsertQuestionAddsANewQuestionThroughFormEntryUpdate() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuInsertQuestion_Click");
				// The gated click only shows its message; the project keeps its four entries until
				// the insert is repeated below.
				Assert.Contains(d.Seen, s => s.Contains("3009"));
				Assert.Equal(4, Pdp(d).Entries.Count);

				QuestionEntry qe = new QuestionEntry();
				// loc starts one past the last used location. NextFreeDataLocation takes it by ref
				// and may move it, and the result becomes the new question's location.
				int loc = Pdp(d).LocationLastUsed() + 1;
				Pdp(d).NextFreeDataLocation(1, ref loc);
				qe.DataLocation = loc;
				FormEntryUpdate f = OpenNew(d, qe);
				UserControl uc = Get<UserControl>(f, "usercontrolQ");
				// FormResponsesVAdd is modal and is opened by menuResponsesAdd_Click, so its
				// watcher must exist before that Run. The empty middle line tests that blank lines
				// are dropped: only Red and Blue arrive.
				WhenOpen<FormResponsesVAdd>(d, fr => {
					Get<TextBox>(fr, "textBoxTexts").Lines = new[] { "Red", "", "Blue" };
					Get<Button>(fr, "buttonOK").PerformClick();
				});
				d.Run(() => {
					Get<TextBox>(uc, "textBoxQuestionName").Text = "Q3";
					Get<TextBox>(uc, "textBoxQuestionText").Text = "Colour";
					Handler(f, "menuResponsesAdd_Click");
					// Closing commits the entry; the IsDisposed check shows the close was accepted
					// rather than refused with a message.
					f.Close();
				});
				Assert.True(f.IsDisposed);
				Assert.DoesNotContain(d.Seen, s => s.Contains(AllTexts.INF_Banner_Screen));
				// The new question is placed at the end, after V1.
				Assert.Equal("Q1 F1 Q2 V1 Q3", Names(d));
				QuestionEntry added = (QuestionEntry)Pdp(d).Entries[4];
				Assert.Equal("Colour", added.Text);
				Assert.Equal(new[] { "Red", "Blue" }, added.ResponseList.Cast<Response>().Select(r => r.Text));
				// The main list is rebuilt to five rows as well as the project.
				Assert.Equal(5, d.Field<ListView>("listViewEntries").Items.Count);
			}
		}

		[Fact]
		public void InsertVariableAddsANewVariableThroughFormEntryUpdate() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuInsertVariable_Click");
				Assert.Contains(d.Seen, s => s.Contains("3033"));

				FormEntryUpdate f = OpenNew(d, new VariableEntry());
				UserControl uc = Get<UserControl>(f, "usercontrolV");
				WhenOpen<FormResponsesVAdd>(d, fr => {
					Get<TextBox>(fr, "textBoxTexts").Lines = new[] { "Young", "Old" };
					Get<Button>(fr, "buttonOK").PerformClick();
				});
				d.Run(() => {
					Get<TextBox>(uc, "textBoxVariableName").Text = "V2";
					Get<TextBox>(uc, "textBoxVariableText").Text = "Ages";
					// Index 1 of the response-type combo maps to AnswerType.Multiple, as asserted
					// below and as seen for V1 in the Update test.
					Get<ComboBox>(uc, "comboBoxVariableResponseType").SelectedIndex = 1;
					Handler(f, "menuResponsesAdd_Click");
					f.Close();
				});
				Assert.True(f.IsDisposed);
				Assert.DoesNotContain(d.Seen, s => s.Contains(AllTexts.INF_Banner_Screen));
				Assert.Equal("Q1 F1 Q2 V1 V2", Names(d));
				VariableEntry added = (VariableEntry)Pdp(d).Entries[4];
				Assert.Equal("Ages", added.Text);
				Assert.Equal(AnswerType.Multiple, added.AnswerType);
				Assert.Equal(new[] { "Young", "Old" }, added.ResponseList.Cast<Response>().Select(r => r.Text));
				Assert.Equal(5, d.Field<ListView>("listViewEntries").Items.Count);
			}
		}

		[Fact]
		public void ResponsesByGivesTheNewVariableOneResponsePerStep() {
			using (ProgramDriver d = new ProgramDriver()) {
				FormEntryUpdate f = OpenNew(d, new VariableEntry());
				WhenOpen<FormResponsesVBy>(d, fr => {
					// From keeps its default. With To 5 and By 2 the steps come out 1, 3, 5, and
					// with the prefix "Band " they give "Band 1", "Band 3" and "Band 5".
					Get<NumericUpDown>(fr, "numericUpDownTo").Value = 5;
					Get<NumericUpDown>(fr, "numericUpDownBy").Value = 2;
					Get<TextBox>(fr, "textBoxPrefix").Text = "Band ";
					Get<Button>(fr, "buttonOK").PerformClick();
				});
				d.Run(() => {
					// The type is set before menuResponsesMatrix_Click opens FormResponsesVBy,
					// whose watcher is already waiting.
					Get<ComboBox>(Get<UserControl>(f, "usercontrolV"), "comboBoxVariableResponseType").SelectedIndex = 0;
					Handler(f, "menuResponsesMatrix_Click");
				});
				VariableEntry added = (VariableEntry)Pdp(d).Entries[4];
				Assert.Equal(new[] { "Band 1", "Band 3", "Band 5" }, added.ResponseList.Cast<Response>().Select(r => r.Text));
				// The user control's full response list shows the same three rows as the entry.
				Assert.Equal(3, Get<ListView>(Get<UserControl>(f, "usercontrolV"), "listViewVariableResponsesFull").Items.Count);
				d.Run(() => {
					// The name is filled in only now, just before the close that must succeed.
					Get<TextBox>(Get<UserControl>(f, "usercontrolV"), "textBoxVariableName").Text = "V2";
					f.Close();
				});
				Assert.True(f.IsDisposed);
			}
		}

		[Fact]
		public void UpdateShowsTheSelectedVariableWithItsTypeAndResponses() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Row 3 is V1, the only variable of the small project.
				Select(d, 3);
				d.Keep.Add(typeof(FormEntryUpdate));
				FormEntryUpdate f = null;
				d.Run(() => {
					Call(d, "SetSelectedList", true);
					f = new FormEntryUpdate(d.Main, d.Field<ProjectDistinct>("pdMain"), new FormEntryUpdate.EntryUpdateInfo(), false, false);
					f.Show();
				});
				UserControl uc = Get<UserControl>(f, "usercontrolV");
				Assert.Equal("V1", Get<TextBox>(uc, "textBoxVariableName").Text);
				Assert.Equal("Groups", Get<TextBox>(uc, "textBoxVariableText").Text);
				// V1 is loaded as Multiple, which shows as combo index 1.
				Assert.Equal(1, Get<ComboBox>(uc, "comboBoxVariableResponseType").SelectedIndex);
				Assert.Equal(2, Get<ListView>(uc, "listViewVariableResponsesFull").Items.Count);
				d.Keep.Clear();
				d.Run(() => f.Close());
				// Opening and closing without edits leaves the answer type as it was loaded.
				Assert.Equal(AnswerType.Multiple, Pdp(d).Entries[3].AnswerType);
			}
		}

		[Fact]
		public void UpdateListsAVariableResponseThatHasNoTestYet() {
			// Adds a third response line, Others, just before the V E line, so V1 is loaded with
			// three responses.
			using (ProgramDriver d = new ProgramDriver(ProgramDriver.Qdf.Replace("V E\n", "R Others\nV E\n"))) {
				Select(d, 3);
				d.Keep.Add(typeof(FormEntryUpdate));
				FormEntryUpdate f = null;
				d.Run(() => {
					Call(d, "SetSelectedList", true);
					f = new FormEntryUpdate(d.Main, d.Field<ProjectDistinct>("pdMain"), new FormEntryUpdate.EntryUpdateInfo(), false, false);
					f.Show();
				});
				UserControl uc = Get<UserControl>(f, "usercontrolV");
				Assert.Equal(3, Get<ListView>(uc, "listViewVariableResponsesFull").Items.Count);
				d.Keep.Clear();
				d.Run(() => f.Close());
			}
		}

		[Fact]
		public void EntryChangesBehindTheLicenceGateShowItsMessageAndChangeNothing() {
			using (ProgramDriver d = new ProgramDriver()) {
				Select(d, 1);
				// Seen is cleared before each handler so that the assertion sees only that click's
				// gate message. The names are checked after each click to show that nothing moved
				// or was removed.
				foreach (string handler in new[] { "MenuEditDelete_Click", "MenuEditMoveUp_Click", "MenuEditToBottom_Click", "MenuEditRename_Click", "MenuEditUpdate_Click", "MenuEditCut_Click" }) {
					d.Seen.Clear();
					d.Click(handler);
					Assert.Contains(d.Seen, s => s.Contains("(3006)"));
					Assert.Equal("Q1 F1 Q2 V1", Names(d));
				}
			}
		}

		[Fact]
		public void CopyPutsTheEntriesOnTheClipboardAndPasteSpecialAddsThemRenamed() {
			using (ProgramDriver d = new ProgramDriver()) {
				Select(d, 0, 3);
				d.Click("MenuEditCopy_Click");
				// Each copied entry appears with its name in brackets and its text; Q2 was not
				// selected, so it is absent.
				string clip = Clipboard.GetText();
				Assert.Contains("[Q1] Gender", clip);
				Assert.Contains("[V1] Groups", clip);
				Assert.DoesNotContain("[Q2]", clip);

				// Paste: the clipboard read as EntryPasteGetClip reads it, then FormPasteSpecial.
				ProjectDistinct pdMain = d.Field<ProjectDistinct>("pdMain");
				// The clipboard project is a global clone of pdMain with no selection, marked
				// IsClipboard, into which the clipboard text is parsed.
				ProjectDistinct pdClip = pdMain.CloneGlobal();
				pdClip.Pdp.EntryListInfoSelected = null;
				pdClip.Pdp.IsClipboard = true;
				EntryLog log = new EntryLog(AllTexts.INF_Log_Load, AllTexts.CON_Clipboard_Name);
				QDFParsingClass.LoadFromProjectFile(log, new StringReader(clip), pdClip);
				// Checks the parsed entries against pdMain, which is where the name clashes are
				// counted.
				CheckEntryClass.CheckBuildAll(true, log, pdClip.Pdp, pdMain.Pdp);
				// The copies' names are in use: the log the user accepts before pasting lists just them.
				Assert.Equal(2, log.ErrorsCount);
				Assert.Equal(2, pdClip.Pdp.Entries.Count);

				d.Keep.Add(typeof(FormPasteSpecial));
				FormPasteSpecial f = null;
				d.Run(() => {
					f = new FormPasteSpecial(d.Main, pdMain, pdClip, false);
					f.Show();
					// Rename makes the pasted copies take a _1 suffix and go at the end, giving
					// Q1_1 and V1_1.
					Get<RadioButton>(f, "radioButtonRename").Checked = true;
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.Equal(DialogResult.OK, f.DialogResult);
				Assert.Equal("Q1 F1 Q2 V1 Q1_1 V1_1", Names(d));
				// The main list grows to six rows with the paste.
				Assert.Equal(6, d.Field<ListView>("listViewEntries").Items.Count);
			}
		}

		[Fact]
		public void RenameChangesTheNameAndTheReferencesToIt() {
			using (ProgramDriver d = new ProgramDriver()) {
				Select(d, 0);
				d.Keep.Add(typeof(FormRenameEntries));
				FormRenameEntries f = null;
				d.Run(() => {
					Call(d, "SetSelectedList", true);
					f = new FormRenameEntries(d.Main, d.Field<ProjectDistinct>("pdMain"));
					f.Show();
					// The first change row is selected so that Apply renames Q1.
					Get<ListView>(f, "listViewChanges").Items[0].Selected = true;
					Get<TextBox>(f, "textNameNew").Text = "SEX";
					Get<Button>(f, "buttonApply").PerformClick();
				});
				Assert.Equal("SEX F1 Q2 V1", Names(d));
				StringWriter sw = new StringWriter();
				// Entries[1] is F1, whose saved text now names SEX and no longer names Q1, so
				// references to the renamed entry were rewritten.
				QDFParsingClass.SaveEntryToQDF(Pdp(d), sw, Pdp(d).Entries[1]);
				Assert.Contains("SEX", sw.ToString());
				Assert.DoesNotContain("Q1", sw.ToString());
			}
		}

		[Fact]
		public void SelectChooseSelectsTheEntriesTheNamedFilterApplies() {
			using (ProgramDriver d = new ProgramDriver()) {
				// FormEntrySelect is modal and opened by the click, so its watcher comes first.
				WhenOpen<FormEntrySelect>(d, f => {
					Get<ComboBox>(f, "comboBoxName").Text = "F1";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				d.Click("MenuEditSelectChoose_Click");
				// In the small project F1 applies only to Q2, so choosing F1 leaves just Q2
				// selected in the project.
				Assert.Equal(new[] { "Q2" }, Pdp(d).EntryListInfoSelected.Cast<EntryListInfo>().Select(e => e.EntryGet.Name));
			}
		}

		[Fact]
		public void TextReplaceChangesTheTextsOfTheSelectedEntriesOnly() {
			using (ProgramDriver d = new ProgramDriver()) {
				Select(d, 3);
				// With V1 alone selected the gate shows its message and changes nothing.
				d.Click("MenuEditTextReplace_Click");
				Assert.Contains(d.Seen, s => s.Contains("(3036)"));

				FormTextReplace f = OpenTool(d, pd => new FormTextReplace(d.Main, pd, null), 0, 3);
				d.Run(() => {
					// "MEN" matches the lower-case "men" inside "Women", so the default search
					// ignores case. F1 is not selected, so its "Men only" text stays as it was.
					Get<TextBox>(f, "textBoxSearch").Text = "MEN";
					Get<TextBox>(f, "textBoxReplace").Text = "people";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				QueVarEntry v1 = (QueVarEntry)Pdp(d).Entries[3];
				Assert.Equal("Wopeople", v1.ResponseList[0].Text);
				Assert.Equal("Older people", v1.ResponseList[1].Text);
				Assert.Equal("Men only", Pdp(d).Entries[1].Text);
				Assert.Equal("1 / 2", Get<Label>(f, "labelResult").Text);
			}
		}

		[Fact]
		public void BlockResponsesGivesTheSelectedQuestionsTheChosenResponses() {
			using (ProgramDriver d = new ProgramDriver()) {
				Select(d, 2);
				// Clicked with Q2 alone selected, the gated command only shows its message.
				d.Click("MenuEditBlockResponses_Click");
				Assert.Contains(d.Seen, s => s.Contains("(3007)"));

				FormBlockResponses f = OpenTool(d, pd => new FormBlockResponses(d.Main, pd), 2, 3);
				d.Run(() => {
					// Q1's responses are the ones given to the selected questions.
					Get<ComboBox>(f, "comboBoxFrom").SelectedItem = "Q1";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				QueVarEntry q1 = (QueVarEntry)Pdp(d).Entries[0], q2 = (QueVarEntry)Pdp(d).Entries[2], v1 = (QueVarEntry)Pdp(d).Entries[3];
				Assert.Equal(new[] { "Male", "Female" }, q2.ResponseList.Cast<Response>().Select(r => r.Text));
				// Q2 gets copies of Q1's response objects, not shared ones.
				Assert.NotSame(q1.ResponseList[0], q2.ResponseList[0]);
				// V1 was selected too, but it is a variable and keeps Women, so only questions
				// take the responses.
				Assert.Equal("Women", v1.ResponseList[0].Text);
			}
		}

		[Fact]
		public void BlockFiltersAppliesTheFilterOnceToEachSelectedEntry() {
			using (ProgramDriver d = new ProgramDriver()) {
				Select(d, 0);
				d.Click("MenuEditBlockFilters_Click");
				Assert.Contains(d.Seen, s => s.Contains("(3049)"));

				// Q2 already has F1 applied in the small project, so the Single below shows the
				// tool does not add it a second time.
				FormBlockFilters f = OpenTool(d, pd => new FormBlockFilters(d.Main, pd), 2, 3);
				d.Run(() => {
					Get<CheckBox>(f, "checkBoxNot").Checked = true;
					Get<Button>(f, "buttonOK").PerformClick();
				});
				QueVarEntry q2 = (QueVarEntry)Pdp(d).Entries[2], v1 = (QueVarEntry)Pdp(d).Entries[3];
				Assert.Single(q2.FiltersApplied.BaseList);
				Assert.Equal("F1", v1.FiltersApplied.BaseList.Single().BaseName);
				Assert.Equal(FilterTypes.QuestionFalse, v1.FiltersApplied.BaseList.Single().FilterType);
				// Q1 was not in the tool's selection and gets no filter.
				Assert.False(((QueVarEntry)Pdp(d).Entries[0]).HasFiltersApplied);
			}
		}

		[Fact]
		public void RandomizeSetsTheTickedQuestions() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuEditRandomize_Click");
				Assert.Contains(d.Seen, s => s.Contains("(3034)"));

				// No rows are passed; the tool lists questions on its own.
				FormRandomizeQuestions f = OpenTool(d, pd => new FormRandomizeQuestions(d.Main, pd));
				d.Run(() => {
					CheckedListBox list = Get<CheckedListBox>(f, "checkedListBoxQuestions");
					// Only Q1 is offered in the small project.
					Assert.Equal(new object[] { "Q1" }, list.Items.Cast<object>());
					list.SetItemChecked(0, true);
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.True(((QuestionEntry)Pdp(d).Entries[0]).RandomizeResponses);
			}
		}

		[Fact]
		public void GroupPutsTheTickedEntriesInTheGroupAndTakesOutTheOthers() {
			using (ProgramDriver d = new ProgramDriver()) {
				// V1 is put in G1 beforehand, so the list should open with only row 3 ticked.
				Pdp(d).Entries[3].EntryGroupCollection = new EntryGroupCollection { new EntryGroup { strGroupName = "G1" } };
				d.Keep.Add(typeof(FormGroupEntries));
				d.Click("MenuEditGroup_Click");
				// Click returns with the group window still open, so it is found among the open
				// forms.
				FormGroupEntries f = Application.OpenForms.OfType<FormGroupEntries>().Single();
				d.Run(() => {
					// The lower-case "g1" still finds V1's group, so group names match ignoring
					// case, and the later check ignores case too.
					Get<TextBox>(f, "textBoxGroup").Text = "g1";
					CheckedListBox list = Get<CheckedListBox>(f, "checkedListBoxEntries");
					Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(list.GetItemChecked));
					list.SetItemChecked(0, true);
					// Unticking V1 takes it out of the group, as checked below.
					list.SetItemChecked(3, false);
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.Equal("G1", Pdp(d).Entries[0].EntryGroupCollection.Single().strGroupName, true);
				Assert.Empty(Pdp(d).Entries[3].EntryGroupCollection);
				Assert.True(f.IsDisposed);
			}
		}

		[Fact]
		public void ActivateRefusesALicencePacketNotSignedByAKnownDealer() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuToolsActivate_Click");
				Assert.Contains(d.Seen, s => s.StartsWith("FormLicenceCheck"));

				// A packet signed with a key made here, read as ToolsActivate reads it.
				DSACryptoServiceProvider signer = new DSACryptoServiceProvider();
				LicencePacket lp = new LicencePacket { Dealer = "TestDealer", Customer = "Tester", Licence = "T1", Expires = DateTime.Now.AddYears(1), LicenceVersion = 1, Pack = new byte[] { 1, 2, 3 } };
				lp.Ginger = signer.SignData(lp.Pack);
				string file = Path.Combine(d.Folder, "test.licence");
				using (StreamWriter sw = new StreamWriter(file))
					new XmlSerializer(typeof(LicencePacket)).Serialize(sw, lp);
				// Read back through XmlSerializer with no XmlResolver, as the comment above says
				// ToolsActivate does.
				XmlTextReader reader = new XmlTextReader(file) { XmlResolver = null };
				LicencePacket read = (LicencePacket)new XmlSerializer(typeof(LicencePacket)).Deserialize(reader);
				reader.Close();
				// Folder state is recorded before the installs so that the checks afterwards can
				// show nothing was written.
				bool hadFolder = Directory.Exists(LicenceFolder);
				int before = hadFolder ? Directory.GetFiles(LicenceFolder).Length : 0;

				// The program's dealer keys, then the same dealer known under another key.
				LicenceDealerVersionCollection other = new LicenceDealerVersionCollection { new LicenceDealerVersion("1", "TestDealer", new DSACryptoServiceProvider()) };
				// Each pass opens the packet against one key set: first the program's own, then
				// one where TestDealer is known under a different key. Both must fail.
				foreach (LicenceDealerVersionCollection keys in new[] { d.Field<LicenceDealerVersionCollection>("ldvc"), other }) {
					d.Keep.Add(typeof(FormLicencePacket));
					FormLicencePacket f = null;
					d.Run(() => {
						f = new FormLicencePacket(d.Main, file, read, keys);
						f.Show();
					});
					// Details still show the dealer, but Install stays disabled and the status
					// shows the failure text.
					Assert.Contains("TestDealer", Get<TextBox>(f, "textBoxDetails").Text);
					Assert.False(Get<Button>(f, "buttonInstall").Enabled);
					Assert.Equal(AllTexts.ERR_Licence_Fail, Get<Label>(f, "labelStatus").Text);
					d.Keep.Clear();
					d.Seen.Clear();
					// Calling the handler directly, despite the disabled button, still yields the
					// failure message.
					d.Run(() => Handler(f, "buttonInstall_Click"));
					Assert.Contains(d.Seen, s => s.Contains(AllTexts.ERR_Licence_Fail));
				}
				// Neither pass created the folder or added a file to it.
				Assert.Equal(hadFolder, Directory.Exists(LicenceFolder));
				Assert.Equal(before, hadFolder ? Directory.GetFiles(LicenceFolder).Length : 0);
			}
		}

		[Fact]
		public void ViewLicencesShowsNoneAndHelpAboutOpens() {
			using (ProgramDriver d = new ProgramDriver()) {
				// With no licences the command shows the none message and still records
				// FormLicenceCheck.
				d.Click("MenuToolsViewLicences_Click");
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.ERR_Licence_None));
				Assert.Contains(d.Seen, s => s.StartsWith("FormLicenceCheck"));

				string version = null;
				// The About window is modal, so the label is captured and the window closed inside
				// the watcher.
				WhenOpen<FormHelpAbout>(d, f => {
					version = Get<Label>(f, "labelVersion").Text;
					f.Close();
				});
				d.Click("MenuHelpAbout_Click");
				// The label shows the version of the assembly that holds Companion.
				Assert.Equal(typeof(Companion).Assembly.GetName().Version.ToString(), version);
			}
		}

		[Fact]
		public void MultiToSinglesSplitsAMultiIntoSinglesAndAVariableOfThem() {
			// Adds a multi question Q3 with responses A, B and C before the Z line.
			string qdf = ProgramDriver.Qdf.Replace("Z\n", "Q B\nQ [Q3] Brands\nT M\nL 13L1R3\nR A\nR B\nR C\nQ E\nZ\n");
			using (ProgramDriver d = new ProgramDriver(qdf)) {
				Select(d, 4);
				// The two message boxes the command raises are answered No, then Yes.
				Answer(d, "No", "Yes");
				d.Click("MenuEditMultiToSingles_Click");
				// Q3 is replaced by three singles Q3_1 to Q3_3, followed by a variable that takes
				// the name Q3.
				Assert.Equal("Q1 F1 Q2 V1 Q3_1 Q3_2 Q3_3 Q3", Names(d));
				QuestionEntry single = (QuestionEntry)Pdp(d).Entries[5];
				Assert.Equal(AnswerType.Single, single.AnswerType);
				Assert.Equal(14, single.DataLocation);
				Assert.Equal(0, single.DataRepeats);
				// Each single keeps all three responses of the multi.
				Assert.Equal(3, single.ResponseList.Count);
				VariableEntry v = (VariableEntry)Pdp(d).Entries[7];
				Assert.Equal(3, v.ResponseList.Count);
				StringWriter sw = new StringWriter();
				QDFParsingClass.SaveEntryToQDF(Pdp(d), sw, v);
				// Spaces are stripped before comparing, so only the terms matter: the variable is
				// built from each single's second response.
				Assert.Contains("$'Q3_1'/2+$'Q3_2'/2+$'Q3_3'/2", sw.ToString().Replace(" ", ""));
				// The summary reports one changed entry.
				Assert.Contains(d.Seen, s => s.Contains("1 " + AllTexts.INF_Changes_Entries));
			}
		}

		[Fact]
		public void BlockReplaceRefusesAnUnusablePatternAndKeepsAUsableOne() {
			using (ProgramDriver d = new ProgramDriver()) {
				BlockReplaceInfo bri = new BlockReplaceInfo { IgnoreCase = true };
				d.Keep.Add(typeof(FormBlockReplace));
				FormBlockReplace f = null;
				d.Run(() => {
					f = new FormBlockReplace(d.Main, d.Field<ProjectDistinct>("pdMain"), bri);
					f.Show();
					Get<CheckBox>(f, "checkBoxRegular").Checked = true;
					// "Q(" is not a valid regular expression, so OK shows a message box and the
					// window stays open.
					Get<TextBox>(f, "textBoxSearch").Text = "Q(";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.False(f.IsDisposed);
				Assert.Contains(d.Seen, s => s.StartsWith("MessageBoxForm"));
				// The refused attempt does not write the info object: IsRegular keeps its initial
				// false.
				Assert.False(bri.IsRegular);
				d.Run(() => {
					Get<TextBox>(f, "textBoxSearch").Text = "^Q(\\d)";
					Get<TextBox>(f, "textBoxReplace").Text = "R$1";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.Equal(DialogResult.OK, f.DialogResult);
				// A usable pattern closes with OK and stores the search, the replacement and both
				// flags; IgnoreCase set before opening is kept.
				Assert.Equal("^Q(\\d)", bri.StrSearch);
				Assert.Equal("R$1", bri.StrReplace);
				Assert.True(bri.IsRegular && bri.IgnoreCase);
			}
		}

		[Fact]
		public void FilterDefinitionTakesOnlyADefinitionThatChecks() {
			using (ProgramDriver d = new ProgramDriver()) {
				FormEntryUpdate.EntryUpdateInfo eui = new FormEntryUpdate.EntryUpdateInfo();
				d.Keep.Add(typeof(FormFilterDefinition));
				FormFilterDefinition f = null;
				d.Run(() => {
					f = new FormFilterDefinition(d.Main, d.Field<ProjectDistinct>("pdMain"), eui);
					f.Show();
					// Q9 is not in the project, so the definition does not check: the window stays
					// open, Dtc stays null and the status label names Q9.
					Get<TextBox>(f, "textBoxDefinition").Text = "$'Q9'/1";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.False(f.IsDisposed);
				Assert.Null(eui.euib.Dtc);
				Assert.Contains("Q9", Get<Label>(f, "labelStatus").Text);
				d.Run(() => {
					Get<TextBox>(f, "textBoxDefinition").Text = "$'Q1'/2";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.Equal(DialogResult.OK, f.DialogResult);
				Assert.Equal("$'Q1'/2", eui.euib.DefinitionText);
				// A definition that checks fully is stored as text together with its Full status.
				Assert.Equal(DefStatus.Full, eui.euib.Dtc.DefinitionStatus);
			}
		}

		[Fact]
		public void InsertFromTextFillsTheNewQuestionWithTheTextAndItsResponses() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Click("MenuInsertFromText_Click");
				// The gated click shows its message and adds no entry.
				Assert.Contains(d.Seen, s => s.Contains("3009"));
				Assert.Equal(4, Pdp(d).Entries.Count);

				// Behind 3009: InsertQuestion(true, true) places the question and opens the form to start from text.
				QuestionEntry qe = new QuestionEntry();
				int loc = Pdp(d).LocationLastUsed() + 1;
				Pdp(d).NextFreeDataLocation(1, ref loc);
				qe.DataLocation = loc;
				FormEntryUpdate f = null;
				d.Keep.Add(typeof(FormEntryUpdate));
				d.Run(() => {
					// true here, unlike false in OpenNew, matches InsertQuestion(true, true); the
					// form is opened with true, true to start from text.
					Call(d, "PlaceNewEntry", true, qe);
					f = new FormEntryUpdate(d.Main, d.Field<ProjectDistinct>("pdMain"), new FormEntryUpdate.EntryUpdateInfo(), true, true);
					d.Main.AddOwnedForm(f);
					f.Show();
				});
				// Opening the form to start from text meets a second gate, whose message is
				// recorded.
				Assert.Contains(d.Seen, s => s.Contains("3010"));
				// Behind 3010: QuestionTextIn opens FormTextIn over the form.
				FormTextIn t = null;
				d.Keep.Add(typeof(FormTextIn));
				d.Run(() => {
					t = new FormTextIn(d.Main, f, d.Field<ProjectDistinct>("pdMain"));
					f.AddOwnedForm(t);
					t.Show();
					// The first line becomes the question text. The rest become responses, trimmed
					// (" Red " gives Red) and with the blank line dropped.
					Get<TextBox>(t, "textBoxText").Lines = new[] { "Favourite colour", " Red ", "", "Blue" };
					Get<Button>(t, "buttonOK").PerformClick();
				});
				// OK closes the text window, and its text is already in the question form.
				Assert.True(t.IsDisposed);
				UserControl uc = Get<UserControl>(f, "usercontrolQ");
				Assert.Equal("Favourite colour", Get<TextBox>(uc, "textBoxQuestionText").Text);
				d.Run(() => {
					Get<TextBox>(uc, "textBoxQuestionName").Text = "Q3";
					f.Close();
				});
				Assert.True(f.IsDisposed);
				Assert.Equal(5, Pdp(d).Entries.Count);
				// qe itself is the object placed in the project, so its fields show what the close
				// committed.
				Assert.Equal("Q3", qe.Name);
				Assert.Equal("Favourite colour", qe.Text);
				Assert.Equal(new[] { "Red", "Blue" }, qe.ResponseList.Cast<Response>().Select(r => r.Text));
			}
		}

		[Fact]
		public void LicensedModulesListsNoneWithoutALicenceAndTheSelectedLicencesModules() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Each module row is read as its text plus its second column, for example "3010
				// Question texts input".
				Func<Form, string[]> modules = m => Get<ListView>(m, "listViewModules").Items.Cast<ListViewItem>()
					.Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
				string[] all = null;
				// FormLicenceCheck is modal. Inside its watcher a second watcher is registered for
				// FormLicensedModules before buttonAll_Click opens it, and then the check window
				// is closed.
				WhenOpen<FormLicenceCheck>(d, f => {
					WhenOpen<FormLicensedModules>(d, m => { all = modules(m); m.Close(); });
					Handler(f, "buttonAll_Click");
					f.Close();
				});
				d.Click("MenuToolsViewLicences_Click");
				// With no licence the module list is empty, while the program's module table has
				// 32 rows.
				Assert.Empty(all);
				Assert.Equal(32, d.Field<ModuleList>("dsModuleList").Module.Rows.Count);

				// Details as read from two licence files; the list sorts them, latest Stops first.
				LicenceDetailsCollection ldc = new LicenceDetailsCollection {
					new LicenceDetails { sFileName = "old.lic", lv = LicenceValidities.Expired, Stops = new DateTime(2020, 1, 1), Numbers = new[] { 3009 } },
					new LicenceDetails { sFileName = "new.lic", lv = LicenceValidities.Dated, Stops = new DateTime(2030, 1, 1), Numbers = new[] { 3044, 3010, 9999 } } };
				string[] selected = null;
				WhenOpen<FormLicenceCheck>(d, f => {
					// After sorting, row 0 is new.lic, whose Stops comes later.
					Get<ListView>(f, "listViewLicences").Items[0].Selected = true;
					WhenOpen<FormLicensedModules>(d, m => { selected = modules(m); m.Close(); });
					Handler(f, "buttonSelected_Click");
					f.Close();
				});
				d.Run(() => new FormLicenceCheck(d.Main, ldc).ShowDialog());
				// Of the numbers 3044, 3010 and 9999, only the two found in the module table are
				// listed, in ascending number order.
				Assert.Equal(new[] { "3010 Question texts input", "3044 Weighting" }, selected);
				Assert.Empty(ldc.ValidNumbers);
			}
		}

		[Fact]
		public void ChangeMarkersCancelledAfterTheOldMarkersWentMarksTheProjectChanged() {
			// Adds the markers (a) and (b) to Q1's responses.
			using (ProgramDriver d = new ProgramDriver(ProgramDriver.Qdf.Replace("R Male\nR Female", "R Male(a)\nR Female(b)"))) {
				Select(d, 0);
				// Not only removed but replaced (No), then the replacing cancelled: the old markers are gone.
				Answer(d, "No", "Cancel");
				d.Click("MenuItemEditChangeMarkers_Click");
				// Even after Cancel, the marker is gone from Female and the project is marked
				// changed.
				Assert.Equal("Female", ((QueVarEntry)Pdp(d).Entries[0]).ResponseList[1].Text);
				Assert.True(Pdp(d).HasChanged);
			}
		}
	}
}
