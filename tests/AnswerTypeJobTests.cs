/*
 * Drives the main window through a ProgramDriver to check that entries get and keep their answer
 * types across imports, save and reopen, export, the data view, text to response variables, grid
 * insertion and the view-selected report. Private members of the main form are reached by
 * reflection through Call. Most tests read the project back through Pdp, so each assertion sees
 * what the driver's pdMain field holds at that moment. Input files are written into the driver's
 * folder with Write before the menu click that reads them. Several tests swap one entry of
 * ProgramDriver.Qdf by string replacement, which takes effect only if the replaced text appears in
 * it exactly as written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;
using static Britenix.Tests.EditJobTests;
using static Britenix.Tests.ExportJobTests;

namespace Britenix.Tests {
	/// <summary>
	/// The jobs that rest on the answer types the first commit's code gives its entries: the CSV and
	/// Triple-S imports saved and read again, the export of a multi-response, the data view of
	/// single and multi entries, text to response variables run twice, grid variables saved, and the
	/// one name a type is reported under.
	/// </summary>
	public class AnswerTypeJobTests {
		/// <summary>
		/// Static is included so Call can reach static Companion helpers as well; reflection
		/// ignores the d.Main target when the method found is static.
		/// </summary>
		const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// Invokes a Companion method by name inside d.Run and captures its return through the
		/// closure, so the caller gets the value once Run comes back. An unknown name makes
		/// GetMethod return null and Invoke then throws; it does not give a false result.
		/// </summary>
		static object Call(ProgramDriver d, string method, params object[] args) {
			object ret = null;
			d.Run(() => ret = typeof(Companion).GetMethod(method, Any).Invoke(d.Main, args));
			return ret;
		}

		/// <summary>
		/// Reads pdMain and its Pdp again on every call instead of keeping a reference, so a
		/// project reloaded into the form is what the next assertion sees.
		/// </summary>
		static ProjectDetailsPortable Pdp(ProgramDriver d) => d.Field<ProjectDistinct>("pdMain").Pdp;

		/// <summary>
		/// Sets the selection of every list item, selecting the named ones and deselecting all
		/// others, so a selection from an earlier step does not carry over. A name that is not in
		/// the list is simply ignored.
		/// </summary>
		static void Select(ProgramDriver d, params string[] names) {
			foreach (ListViewItem i in d.Field<ListView>("listViewEntries").Items)
				i.Selected = names.Contains(i.Text);
		}

		/// <summary>
		/// Writes the text exactly as given (callers spell out \r\n) and returns the full path that
		/// the menu actions are handed.
		/// </summary>
		static string Write(ProgramDriver d, string name, string text) {
			string file = Path.Combine(d.Folder, name);
			File.WriteAllText(file, text);
			return file;
		}

		/// <summary>
		/// Two whole-number columns and one text column must keep their name, location and width,
		/// their types Integer, Integer, Text, and give exactly two "T I" lines after a save and a
		/// reopen.
		/// </summary>
		[Fact]
		public void CsvIntegerColumnsStayWholeNumbersAfterSaveAndReopen() {
			using (ProgramDriver d = new ProgramDriver()) {
				string csv = Write(d, "people.csv", "Serial,REG,VIS,Town\r\n1,25,3,Leeds\r\n2,40,12,York\r\n");
				d.Click("MenuFileNew_Click");
				Answering(d, "\0", () => d.Click("MenuFileLoadCSV_Click"), csv);
				// The layout is joined into one string per entry as name@location plus L and
				// width, so any shift in a data location after reopening fails the equality below.
				string before = string.Join(" ", Pdp(d).Entries.Cast<QuestionEntry>().Select(q => q.Name + "@" + q.DataLocation + "L" + q.DataWidth));

				// Behind the gate of File > Save As, then opened again.
				string saved = Path.Combine(d.Folder, "people.qdf");
				// Both calls run on the form's thread through Call, and each result is cast to
				// bool, so a method that returns anything else throws here.
				Assert.True((bool)Call(d, "SaveQDF", saved, Pdp(d)));
				Assert.True((bool)Call(d, "OpenProjectFile", saved));
				Assert.Equal(before, string.Join(" ", Pdp(d).Entries.Cast<QuestionEntry>().Select(q => q.Name + "@" + q.DataLocation + "L" + q.DataWidth)));
				Assert.Equal(new[] { AnswerType.Integer, AnswerType.Integer, AnswerType.Text }, Pdp(d).Entries.Select(e => e.AnswerType).ToArray());
				// Lines are compared whole, so a "T I" line carrying extra spaces would not be
				// counted.
				Assert.Equal(2, File.ReadAllLines(saved).Count(l => l == "T I"));
			}
		}

		[Fact]
		public void TripleSQuantityIsAWholeNumberNotAMultiResponse() {
			using (ProgramDriver d = new ProgramDriver()) {
				string xml = Write(d, "shop.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<sss version=\"1.2\"><survey><name>SHOP</name><record ident=\"A\">"
					+ "<variable ident=\"1\" type=\"single\"><name>Q1</name><label>Shop used</label><position start=\"5\" finish=\"5\"/>"
					+ "<values><value code=\"1\">Corner</value><value code=\"2\">Market</value></values></variable>"
					+ "<variable ident=\"2\" type=\"quantity\"><name>NUM</name><label>Visits</label><position start=\"6\" finish=\"7\"/>"
					+ "<values><range from=\"0\" to=\"99\"/></values></variable></record></survey></sss>\n");
				d.Click("MenuFileNew_Click");
				Answering(d, "\0", () => d.Click("MenuFileLoadTripleS_Click"), xml);
				Assert.Equal(new[] { AnswerType.IntegerStore, AnswerType.Integer }, Pdp(d).Entries.Select(e => e.AnswerType).ToArray());
				StringWriter sw = new StringWriter();
				// Only the second entry, NUM, is saved, and lines are trimmed before the check, so
				// surrounding \r or indentation does not matter.
				QDFParsingClass.SaveEntryToQDF(Pdp(d), sw, Pdp(d).Entries[1]);
				Assert.Contains("T I", sw.ToString().Split('\n').Select(l => l.Trim()));
			}
		}

		[Fact]
		public void ExportCarriesTheCodesOfAMultiResponse() {
			// Replaces the integer Q2 with a three-code multi-response at column 11. If the base
			// text ever changes, Replace does nothing and the failure only shows up in the
			// exported lines.
			string qdf = ProgramDriver.Qdf.Replace("Q [Q2] Age\nB [F1]\nT I\nL 11L2\n", "Q [Q2] Shops\nT M\nL 11L1R3\nR Corner\nR Market\nR Mall\n");
			using (ProgramDriver d = new ProgramDriver(qdf)) {
				string project = Write(d, "survey.qdf", qdf);
				// Codes of a multi-response are separated by ';', and record 4 leaves Q2 empty.
				string data = Write(d, "Wave1.csv", "Serial,Q1,Q2\r\n1,1,1;2\r\n2,2,3\r\n3,1,1;2;3\r\n4,2,\r\n5,1,2\r\n");
				string request = Write(d, "request.xml", "<DataExportDetails><eo>NormalCSV</eo><etei/><ethi/><elec>"
					+ "<EntryListExport><ethi/><dc>Serial</dc><ColumnInData>1</ColumnInData><ColumnsToUse>1</ColumnsToUse><strEntryName>Serial</strEntryName></EntryListExport>"
					+ "<EntryListExport><ethi/><dc>NoConstant</dc><ColumnsToUse>1</ColumnsToUse><strEntryName>Q2</strEntryName></EntryListExport>"
					+ "</elec><StrDataFile>Wave1.csv</StrDataFile></DataExportDetails>");
				// Program.Main given the request and the project, as Data > Export saves it to run.
				ExportJobTests.RunMain(request, project);
				// The export is named after the data file, including its .csv, followed by a
				// space, the exported-auto text and another .csv.
				string[] lines = File.ReadAllLines(data + " " + AllTexts.INF_Data_ExportedAuto + ".csv");
				// The header and Serial column are dropped. The chosen labels fill Q2's three
				// columns from the left, so 1;2 gives "Corner,Market," and 3 alone gives "Mall,,".
				// The empty record 4 writes "-" in the first column.
				Assert.Equal(new[] { "Corner,Market,", "Mall,,", "Corner,Market,Mall", "-,,", "Market,," }, lines.Skip(1).Select(l => l.Substring(l.IndexOf(',') + 1)).ToArray());
			}
		}

		[Fact]
		public void DataViewGivesSingleAndMultiEntriesTheirColumnTypes() {
			string qdf = ProgramDriver.Qdf.Replace("Q [Q2] Age\nB [F1]\nT I\nL 11L2\n", "Q [Q2] Shops\nT M\nL 11L1R3\nR Corner\nR Market\nR Mall\n");
			using (ProgramDriver d = new ProgramDriver(qdf)) {
				string data = Write(d, "data.csv", "Serial,Q1,Q2\r\n1,1,1;2\r\n2,2,3\r\n");
				d.Keep.Add(typeof(FormDataView));
				// Data > View behind its gate (3022), as DataViewData builds it, with the variables shown.
				Answering(d, "\0", () => {
					// Quantum input with ShowVariables set, so the variable V1 gets a grid column
					// next to Q1 and Q2.
					InputWindowOptions iwo = new InputWindowOptions(new InputFileOptions(DataInputType.Quantum), false);
					iwo.Ifo.ShowVariables = true;
					FormDataView fdv = new FormDataView(d.Main, d.Field<ProjectDistinct>("pdMain"), iwo, null, false, DataGeneral.DataEditChecksNormal(false), false, false);
					d.Main.AddOwnedForm(fdv);
					fdv.Show();
					fdv.FileToReadOpenDV(null);
				}, data);
				// Single throws if the view did not open or if two are open, so the test fails
				// here instead of on a missing grid.
				FormDataView view = Application.OpenForms.OfType<FormDataView>().Single();
				try {
					DataGridView grid = Get<DataGridView>(view, "dataGridRaw");
					// Returns the value type name of the column bound to the given property.
					// Single throws if no such column exists, and ?. yields null for a column
					// without a value type.
					string Type(string name) => grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == name).ValueType?.Name;
					Assert.DoesNotContain(d.Seen, s => s.Contains(AllTexts.ERR_Entry_Type));
					// The single Q1 is typed Int32, while the multi Q2 and the variable V1 are
					// held as strings.
					Assert.Equal("Int32 String String", Type("Q1") + " " + Type("Q2") + " " + Type("V1"));
				}
				finally {
					d.Keep.Clear();
					d.Run(() => view.Close());
				}
			}
		}

		[Fact]
		public void TextToResponseVariablesAddsNewTextsOnASecondRun() {
			// Adds a text entry Q4 at column 13 with width 10, ahead of the variables block.
			string qdf = ProgramDriver.Qdf.Replace("V B\n", "Q B\nQ [Q4] Other shop\nT Y\nL 13L10\nQ E\nV B\n");
			using (ProgramDriver d = new ProgramDriver(qdf)) {
				string first = Write(d, "wave1.csv", "Serial,Q1,Q2,Q4\r\n1,1,25,Kiosk\r\n2,2,,Garage\r\n");
				string second = Write(d, "wave2.csv", "Serial,Q1,Q2,Q4\r\n3,1,30,kiosk\r\n4,2,,Farm\r\n");
				Select(d, "Q4");
				Answering(d, "\0", () => d.Click("MenuItemInputTextToResponse_Click"), first);
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.INF_Variables_Added + " = 1"));
				Select(d, "Q4");
				// The second run answers the add-to question, so the existing VQ4 is updated
				// instead of a new variable being added.
				Answering(d, AllTexts.QUE_Variables_AddTo, () => d.Click("MenuItemInputTextToResponse_Click"), second);
				Assert.DoesNotContain(d.Seen, s => s.Contains(AllTexts.ERR_Entry_Type));
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.INF_Variables_Updated + " = 1"));
				VariableEntry vq4 = (VariableEntry)Pdp(d).FindEntry("VQ4");
				// The first run's texts come out as Garage, Kiosk. The lowercase "kiosk" of the
				// second run adds nothing, and Farm is appended after them, not sorted in.
				Assert.Equal(new[] { "Garage", "Kiosk", "Farm" }, vq4.ResponseList.Cast<Response>().Select(r => r.Text));
			}
		}

		[Fact]
		public void GridVariablesKeepTheirRowsWhenSaved() {
			// Q3 is given Q1's single type and its two responses, and the pair is selected before
			// Insert Grid.
			string qdf = ProgramDriver.Qdf.Replace("Q [Q1] Gender\n", "Q [Q1] Gender of adult\n")
				.Replace("V B\n", "Q B\nQ [Q3] Gender of child\nT S\nL 13L1\nR Male\nR Female\nQ E\nV B\n");
			using (ProgramDriver d = new ProgramDriver(qdf)) {
				Select(d, "Q1", "Q3");
				d.Click("MenuItemInsertGrid_Click");
				StringWriter sw = new StringWriter();
				// The project is saved to a string and loaded from it without touching disk, so
				// the check covers only what the project text carries.
				QDFParsingClass.SaveToProjectFile(sw, Pdp(d), 0);
				ProjectDistinct again = new ProjectDistinct();
				QDFParsingClass.LoadFromProjectFile(new EntryLog("test"), new StringReader(sw.ToString()), again);
				// The cast throws if VGRIDE_Q1 loads as another entry kind, and a null from
				// FindEntry fails at the next line.
				QueVarEntry rows = (QueVarEntry)again.Pdp.FindEntry("VGRIDE_Q1");
				Assert.Equal(AnswerType.Multiple, rows.AnswerType);
				Assert.Equal(2, rows.ResponseList.Count);
			}
		}

		[Fact]
		public void ViewSelectedReportsEachTypeUnderOneName() {
			using (ProgramDriver d = new ProgramDriver()) {
				// Selects a single, a filter, an integer and a variable, so that each kind has to
				// appear in the report under the label form the asserts list.
				Select(d, "Q1", "F1", "Q2", "V1");
				string views = Path.Combine(d.Folder, "views.txt");
				Answering(d, "\0", () => d.Click("MenuItemViewSelected_Click"), views);
				string[] lines = File.ReadAllLines(views);
				Assert.Contains("Question (IntegerStore)", lines);
				Assert.Contains("Filter", lines);
				Assert.Contains("Question (Integer)", lines);
				Assert.Contains("Variable (Multiple)", lines);
			}
		}
	}
}
