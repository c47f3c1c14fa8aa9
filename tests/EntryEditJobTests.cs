/*
 * Exercises more entry editing on ProgramDriver's small project, reusing the EditJobTests helpers
 * through using static. OpenOn adds the Edit > Update path, which opens FormEntryUpdate on an
 * existing row, while OpenNew and OpenTool cover new entries and block tools. Most tests do their
 * work in one Run and then check the project, the main list or the QDF text that SaveEntryToQDF
 * writes for an entry. Filters added by the block tool and filters added in the entry window are
 * both checked to save as the same Not line.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;
using static Britenix.Tests.EditJobTests;

namespace Britenix.Tests {
	/// <summary>
	/// Insert > Filter, the block tools, paste special and the main list on the small project of ProgramDriver.
	/// </summary>
	public class EntryEditJobTests {
		[Fact]
		public void InsertFilterKeepsAFilterThatChecksAndRefusesOneThatDoesNot() {
			using (ProgramDriver d = new ProgramDriver()) {
				// The new filter is already in the project once OpenNew returns; closing it must
				// check its definition.
				FormEntryUpdate f = OpenNew(d, new FilterEntry());
				Assert.DoesNotContain(d.Seen, s => s.Contains(AllTexts.INF_Banner_Screen));
				UserControl uc = Get<UserControl>(f, "usercontrolFE");
				d.Run(() => {
					Get<TextBox>(uc, "textBoxName").Text = "F2";
					// "$'Q1'/" does not check: the close is refused with a message box, and the
					// window stays open to be corrected.
					Get<TextBox>(uc, "textBoxDefinition").Text = "$'Q1'/";
					f.Close();
				});
				Assert.False(f.IsDisposed);
				Assert.Contains(d.Seen, s => s.StartsWith("MessageBoxForm"));
				d.Run(() => {
					Get<TextBox>(uc, "textBoxDefinition").Text = "$'Q1'/1";
					f.Close();
				});
				Assert.True(f.IsDisposed);
				FilterEntry fe = Pdp(d).Entries.OfType<FilterEntry>().Single(e => e.Name == "F2");
				// Spaces are stripped before comparing the stored definition with what was typed.
				Assert.Equal("$'Q1'/1", fe.DefinitionTestSyntax.Replace(" ", ""));
			}
		}

		[Fact]
		public void BlockFiltersNotIsSavedAsANotFilter() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Only V1 is given the Not filter.
				FormBlockFilters f = OpenTool(d, pd => new FormBlockFilters(d.Main, pd), 3);
				d.Run(() => {
					Get<CheckBox>(f, "checkBoxNot").Checked = true;
					Get<Button>(f, "buttonOK").PerformClick();
				});
				StringWriter sw = new StringWriter();
				QDFParsingClass.SaveEntryToQDF(Pdp(d), sw, Pdp(d).Entries[3]);
				// A Not filter is saved as a "B Q F [F1]" line in V1's QDF text.
				Assert.Contains("B Q F [F1]", sw.ToString());
			}
		}

		[Fact]
		public void GroupIsAddedToTheProjectsGroups() {
			using (ProgramDriver d = new ProgramDriver()) {
				d.Keep.Add(typeof(FormGroupEntries));
				d.Click("MenuEditGroup_Click");
				FormGroupEntries f = Application.OpenForms.OfType<FormGroupEntries>().Single();
				d.Run(() => {
					// G1 does not exist yet; OK creates it and ticks in Q1 and V1.
					Get<TextBox>(f, "textBoxGroup").Text = "G1";
					CheckedListBox list = Get<CheckedListBox>(f, "checkedListBoxEntries");
					list.SetItemChecked(0, true);
					list.SetItemChecked(3, true);
					Get<Button>(f, "buttonOK").PerformClick();
				});
				// Same shows that both entries hold the one project group, not separate copies.
				EntryGroup g1 = Pdp(d).GetEntryGroup("G1", false);
				Assert.NotNull(g1);
				Assert.Same(g1, Pdp(d).Entries[0].EntryGroupCollection.Single());
				Assert.Same(g1, Pdp(d).Entries[3].EntryGroupCollection.Single());
			}
		}

		[Fact]
		public void TextReplaceRefusesAnUnusablePatternAndStaysOpen() {
			using (ProgramDriver d = new ProgramDriver()) {
				FormTextReplace f = OpenTool(d, pd => new FormTextReplace(d.Main, pd, null), 3);
				d.Run(() => {
					Get<CheckBox>(f, "checkBoxRegular").Checked = true;
					// "(Wo" is not a valid regular expression, so OK is refused and V1's Women is
					// left unchanged.
					Get<TextBox>(f, "textBoxSearch").Text = "(Wo";
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.False(f.IsDisposed);
				Assert.Contains(d.Seen, s => s.StartsWith("MessageBoxForm"));
				Assert.Equal("Women", ((QueVarEntry)Pdp(d).Entries[3]).ResponseList[0].Text);
			}
		}

		[Fact]
		public void MainListShowsTheNameChangedInFormEntryUpdate() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Row 2 is Q2.
				FormEntryUpdate f = OpenOn(d, 2);
				d.Run(() => {
					Get<TextBox>(Get<UserControl>(f, "usercontrolQ"), "textBoxQuestionName").Text = "Q2X";
					f.Close();
				});
				Assert.True(f.IsDisposed);
				// The main list row shows the new name after the close, without another refresh
				// call.
				Assert.Equal("Q2X", d.Field<ListView>("listViewEntries").Items[2].Text);
			}
		}

		[Fact]
		public void NewFilterDroppedUntouchedLeavesTheMainList() {
			using (ProgramDriver d = new ProgramDriver()) {
				FormEntryUpdate f = OpenNew(d, new FilterEntry());
				// Closing a new filter that was never filled in drops it, so the list keeps its
				// four rows.
				d.Run(() => f.Close());
				Assert.True(f.IsDisposed);
				Assert.Equal("Q1 F1 Q2 V1", string.Join(" ", d.Field<ListView>("listViewEntries").Items.Cast<ListViewItem>().Select(i => i.Text)));
			}
		}

		[Fact]
		public void PasteSpecialReplacePutsEachCopyWhereTheEntryItReplacesWas() {
			using (ProgramDriver d = new ProgramDriver()) {
				Select(d, 0, 3);
				d.Click("MenuEditCopy_Click");
				ProjectDistinct pdMain = d.Field<ProjectDistinct>("pdMain");
				ProjectDistinct pdClip = pdMain.CloneGlobal();
				pdClip.Pdp.EntryListInfoSelected = null;
				pdClip.Pdp.IsClipboard = true;
				QDFParsingClass.LoadFromProjectFile(new EntryLog(), new StringReader(Clipboard.GetText()), pdClip);
				// The parsed copies are kept so that Same can show these very objects took the
				// places of the originals.
				Entry q1 = pdClip.Pdp.Entries[0], v1 = pdClip.Pdp.Entries[1];

				d.Keep.Add(typeof(FormPasteSpecial));
				FormPasteSpecial f = null;
				d.Run(() => {
					// The highlight is set before the form is built. OK with the default option
					// replaces each same-named entry in place, so names and order stay Q1 F1 Q2
					// V1.
					Call(d, "SetHighlightedInEntryList", 3, true, false);
					f = new FormPasteSpecial(d.Main, pdMain, pdClip, false);
					f.Show();
					Get<Button>(f, "buttonOK").PerformClick();
				});
				Assert.Equal("Q1 F1 Q2 V1", Names(d));
				Assert.Same(q1, Pdp(d).Entries[0]);
				Assert.Same(v1, Pdp(d).Entries[3]);
			}
		}

		[Fact]
		public void NotFilterAddedInTheEntryWindowIsListedAndSavedAsNot() {
			using (ProgramDriver d = new ProgramDriver()) {
				FormEntryUpdate f = OpenOn(d, 3);
				// FormEntryChoose is modal and opened by menuAppliedNotQuestion_Click, so its
				// watcher picks F1 first.
				WhenOpen<FormEntryChoose>(d, fc => {
					Get<ListView>(fc, "listViewEntryChoose").Items.Cast<ListViewItem>().Single(i => i.Text == "F1").Selected = true;
					Get<Button>(fc, "buttonOK").PerformClick();
				});
				string label = null;
				d.Run(() => {
					Handler(f, "menuAppliedNotQuestion_Click");
					// The applied-filter row is read before closing, while the user control is
					// still alive.
					label = Get<ListView>(Get<UserControl>(f, "usercontrolV"), "listViewFiltersApplied").Items[0].SubItems[1].Text;
					f.Close();
				});
				Assert.Equal(AllTexts.INF_Logic_Not + " " + AllTexts.INF_Base_Question, label);
				StringWriter sw = new StringWriter();
				QDFParsingClass.SaveEntryToQDF(Pdp(d), sw, Pdp(d).Entries[3]);
				Assert.Contains("B Q F [F1]", sw.ToString());
			}
		}

		[Fact]
		public void ResponseFilterReadFromQdfShowsInTheResponseInputTool() {
			// Adds a "B [F1]" line after the Female response, giving that response a filter.
			using (ProgramDriver d = new ProgramDriver(ProgramDriver.Qdf.Replace("R Female", "R Female\nB [F1]"))) {
				FormEntryUpdate f = OpenOn(d, 0);
				d.Keep.Add(typeof(FormToolResponseInput));
				d.Run(() => {
					Handler(f, "menuResponsesView_Click");
					Handler(f, "menuToolsInputSetting_Click");
					// Selecting row 1 (Female) makes the open input tool show that response's
					// filter.
					Get<ListView>(Get<UserControl>(f, "usercontrolQ"), "listViewQuestionResponsesFull").Items[1].Selected = true;
				});
				FormToolResponseInput t = Application.OpenForms.OfType<FormToolResponseInput>().Single();
				Assert.Equal("F1", Get<TextBox>(t, "textBoxFilter").Text);
			}
		}

		[Fact]
		public void LeftFromAnUntouchedNewEntryGoesToTheEntryBeforeIt() {
			using (ProgramDriver d = new ProgramDriver()) {
				// All four rows are selected, so the window can step through every entry.
				Select(d, 0, 1, 2, 3);
				d.Keep.Add(typeof(FormEntryUpdate));
				FormEntryUpdate.EntryUpdateInfo eui = new FormEntryUpdate.EntryUpdateInfo();
				FormEntryUpdate f = null;
				// Invokes a parameterless private method on f. f is captured by the lambda and is
				// assigned in the first Run before go is called.
				Action<string> go = name => typeof(FormEntryUpdate).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null);
				d.Run(() => {
					Call(d, "SetSelectedList", true);
					f = new FormEntryUpdate(d.Main, d.Field<ProjectDistinct>("pdMain"), eui, false, false);
					d.Main.AddOwnedForm(f);
					f.Show();
					// Three steps right move from Q1 to V1.
					go("EntryUpdateRight");
					go("EntryUpdateRight");
					go("EntryUpdateRight");
				});
				// V1, last on the list, stands for an entry the window's (licensed) Insert has just added.
				eui.euib.NewThisEntry = true;
				// Left from an untouched new entry drops it from the project and shows Q2, the
				// entry before it.
				d.Run(() => go("EntryUpdateLeft"));
				Assert.Equal("Q1 F1 Q2", Names(d));
				Assert.Equal("Q2", eui.euib.EntryShowing.Name);
				d.Run(() => f.Close());
			}
		}

		/// <summary>Opens FormEntryUpdate on the entry at this row of the main list, as Edit > Update does.</summary>
		static FormEntryUpdate OpenOn(ProgramDriver d, int row) {
			// The row is selected and copied into the project before the window is built. The
			// window is owned by the main window, shown modelessly and returned open.
			Select(d, row);
			d.Keep.Add(typeof(FormEntryUpdate));
			FormEntryUpdate f = null;
			d.Run(() => {
				Call(d, "SetSelectedList", true);
				f = new FormEntryUpdate(d.Main, d.Field<ProjectDistinct>("pdMain"), new FormEntryUpdate.EntryUpdateInfo(), false, false);
				d.Main.AddOwnedForm(f);
				f.Show();
			});
			return f;
		}
	}
}
