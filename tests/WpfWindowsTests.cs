/*
 * Tests the counting helpers behind the drill-down window without opening any WPF window. Data
 * writes a four-record CSV to a temp folder and loads it through a small project with a
 * single-choice question, a three-response multiple question and one filter. Edf wraps one loaded
 * entry for the helpers, and each test checks the cross-tab counts or the per-filter distinction
 * table against those four records.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// What the WPF drill-down window calls (the window itself needs WPF): its counting over
	/// a small CSV.
	/// </summary>
	public class WpfWindowsTests {
		static QuestionEntry Q(string name, AnswerType at, int loc, int width, int repeats, params string[] resp) {
			QuestionEntry q = new QuestionEntry { Name = name, Text = name, AnswerType = at, DataLocation = loc, DataWidth = width, DataRepeats = repeats, ResponseList = new ResponseCollection() };
			// Response numbers start at 1 and follow the order of the texts passed in.
			for (int i = 0; i < resp.Length; i++)
				q.ResponseList.Add(new QuestionResponse { ResponseNumber = i + 1, Text = resp[i] });
			return q;
		}

		static DataRecordBlock Data(out FilterEntry male) {
			ProjectDistinct pd = new ProjectDistinct();
			pd.Pdp.LocationSerial = 1;
			pd.Pdp.WidthSerial = 4;
			pd.Pdp.RecordLength = 20;
			pd.Pdp.Entries.Add(Q("Q1", AnswerType.Single, 5, 1, 1, "Male", "Female"));
			pd.Pdp.Entries.Add(Q("Q2", AnswerType.Multiple, 6, 1, 3, "A", "B", "C"));
			// The filter's syntax selects records whose Q1 answer is 1, that is, Male.
			male = new FilterEntry { Name = "F1", Text = "Men", DefinitionTestSyntax = "$'Q1'/1" };
			pd.Pdp.Entries.Add(male);
			string dir = Path.Combine(Path.GetTempPath(), "britenix_wpf_tests");
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, "drill.csv");
			// Serials 1 and 3 are male and 2 and 4 female; Q2 holds semicolon-separated multiple
			// answers, and serial 3 answers none.
			File.WriteAllText(file, "Serial,Q1,Q2\r\n1,1,1;3\r\n2,2,2\r\n3,1,\r\n4,2,1;2\r\n");
			EntryLog el = new EntryLog("load");
			// The load log text is the failure message, so a failed read shows why.
			Assert.True(CodeReadData.ReadDataFile(true, true, pd, file, false, el, out DataFileData dfd), el.ToString());
			return dfd.drb;
		}

		static EntryDataFigures Edf(DataRecordBlock drb, int index) {
			// The entry's data column is taken from the same index as the entry.
			return DrillDownFigures.MakeEdf((QueVarEntry)drb.EntryCollection[index], drb.ColumnsInData[index], index);
		}

		[Fact]
		public void DrillTableCountsResponsesByColumns() {
			DataRecordBlock drb = Data(out FilterEntry male);
			EntryDataFigures q1 = Edf(drb, 0), q2 = Edf(drb, 1);
			Assert.Equal(new List<string> { "", "A", "B", "C" }, q2.StrAllTexts);

			TableFigures tf = DrillDownFigures.MakeTableFigures(q2, q1, DrillDownFigures.RecordsPassing(drb, new FilterEntry[0]), new SpreadOptionsSettings());
			Assert.Equal(3, tf.TrdRows.WhichIsTotal);
			Assert.Equal(2, tf.TrdCols.WhichIsTotal);
			// Row 3 and column 2 are the totals, so the corner counts all four records and [3, 0]
			// the two men.
			Assert.Equal(4, tf.RawCounts[3, 2]);
			Assert.Equal(2, tf.RawCounts[3, 0]);
			Assert.Equal(1, tf.RawCounts[0, 0]);
			Assert.Equal(2, tf.RawCounts[0, 2]);
			Assert.Equal(2, tf.RawCounts[1, 1]);
			Assert.Equal(0, tf.RawCounts[1, 0]);
			tf.CalculateVertical();
			Assert.Equal(50, tf.VerticalPercents[0, 2]);

			// Only records passing F1 are counted, so the grand total drops from 4 to 2.
			TableFigures tfMen = DrillDownFigures.MakeTableFigures(q2, q1, DrillDownFigures.RecordsPassing(drb, new[] { male }), new SpreadOptionsSettings());
			Assert.Equal(2, tfMen.RawCounts[3, 2]);
			Assert.Equal(0, tfMen.RawCounts[1, 2]);
			Assert.Equal(1, tfMen.RawCounts[2, 0]);
		}

		[Fact]
		public void DrillDistinctionCountsEachFilterAlone() {
			DataRecordBlock drb = Data(out FilterEntry male);
			DataTable dt = DrillDownFigures.MakeDistinction(drb, new List<EntryDataFigures> { Edf(drb, 1) }, new List<FilterEntry> { male });
			Assert.Equal(3, dt.Columns.Count);
			Assert.Equal("F1", dt.Columns[2].ColumnName);
			Assert.Equal(5, dt.Rows.Count);
			// Row 1 is the total row: 4 records overall and 2 passing F1.
			Assert.Equal(DrillDownFigures.StrTotal, dt.Rows[1][0]);
			Assert.Equal(4.0, dt.Rows[1][1]);
			Assert.Equal(2.0, dt.Rows[1][2]);
			Assert.Equal("B", dt.Rows[3][0]);
			Assert.Equal(2.0, dt.Rows[3][1]);
			Assert.Equal(0.0, dt.Rows[3][2]);
		}
	}
}
