/*
 * Loads one small project definition into a fresh ProjectDistinct through QDFParsingClass and
 * checks what the parse builds: the entry types and their fields, the tests and arithmetic that
 * CheckEntryClass.CheckBuildAll resolves against the project, renaming with references followed,
 * an XML round trip of the entry collection and writing entries back out. Each test loads its own
 * copy, so the tests share no state.
 */
using System.IO;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The entry model: a small definition parsed with QDFParsingClass, tests and arithmetic
	/// parsed and checked, and entries round-tripped as XML.
	/// </summary>
	public class EntryModelTests {
		/// <summary>
		/// The entries come out in order Q1, F1, Q2, V1, V2; Q2 sits under filter F1 through its B
		/// line, V1 has two groups each with its own test, and V2 is worked out by arithmetic on
		/// Q2.
		/// </summary>
		const string Qdf =
@"C Q [TEST] Entry model test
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
V B
V [V2] Age in months
T I
Y $'Q2'*12
V E
Z
";

		/// <summary>
		/// Parse messages go to the log passed in; a test that goes on to check builds passes the
		/// same log, so all its messages land in one place.
		/// </summary>
		static ProjectDistinct Load(EntryLog log) {
			ProjectDistinct pd = new ProjectDistinct();
			QDFParsingClass.LoadFromProjectFile(log, new StringReader(Qdf), pd);
			return pd;
		}

		[Fact]
		public void ParsesQuestionsResponsesAndFilters() {
			EntryLog log = new EntryLog("test");
			ProjectDistinct pd = Load(log);
			EntryCollection ec = pd.Pdp.Entries;
			Assert.Equal(5, ec.Count);
			QuestionEntry q1 = Assert.IsType<QuestionEntry>(ec[0]);
			Assert.Equal("Q1", q1.Name);
			Assert.Equal("Gender", q1.Text);
			Assert.Equal(AnswerType.IntegerStore, q1.AnswerType);
			Assert.True(q1.HasResponseFromList);
			Assert.Equal(10, q1.DataLocation);
			Assert.Equal(2, q1.ResponseList.Count);
			Assert.Equal("Female", q1.ResponseList[1].Text);
			Assert.Equal(2, q1.ResponseList[1].ResponseNumber);
			FilterEntry f1 = Assert.IsType<FilterEntry>(ec[1]);
			Assert.Equal("$'Q1'/1", f1.DefinitionTestSyntax);
			QuestionEntry q2 = Assert.IsType<QuestionEntry>(ec[2]);
			Assert.True(q2.HasFiltersApplied);
			Assert.Equal("F1", q2.FiltersApplied.BaseList[0].BaseName);
			Assert.True(q2.HasResponseAsValue);
			VariableEntry v1 = Assert.IsType<VariableEntry>(ec[3]);
			Assert.Equal(2, v1.ResponseList.Count);
			Assert.Equal("$'Q1'/1.$'Q2'/>40", ((VariableResponse)v1.ResponseList[1]).DefinitionTestSyntax);
		}

		[Fact]
		public void ChecksDefinitionsAgainstTheProject() {
			EntryLog log = new EntryLog("test");
			ProjectDistinct pd = Load(log);
			// Building fills F1's dtc and the variables' dtc and dac, which the asserts below
			// read.
			Assert.True(CheckEntryClass.CheckBuildAll(false, log, pd.Pdp));
			FilterEntry f1 = (FilterEntry)pd.Pdp.Entries[1];
			DefTestValue dtv = Assert.IsType<DefTestValue>(f1.dtc[0]);
			Assert.Equal("Q1", dtv.EntryName);
			Assert.Equal(1, dtv.TestValue);
			VariableResponse vr = (VariableResponse)((VariableEntry)pd.Pdp.Entries[3]).ResponseList[1];
			// "$'Q1'/1.$'Q2'/>40" splits into three items: the Q1 test, the dot read as And, then
			// the more-than test on Q2.
			Assert.Equal(3, vr.dtc.Count);
			Assert.Equal(DefTestTypes.And, vr.dtc[1].TestType);
			Assert.Equal(DefTestTypes.DEFAULT_TEST_VALUE_MORE, vr.dtc[2].TestType);
			VariableEntry v2 = (VariableEntry)pd.Pdp.Entries[4];
			Assert.Equal(3, v2.dac.Count);
			Assert.True(v2.dac[0].ArithRefersToEntry);
			Assert.Equal("$'Q2'*12", v2.DefinitionArithSyntax);

			// A test naming an entry the project lacks must fail to build and leave a message in
			// the log.
			DefTestCollection dtcBad = new DefTestCollection("$'NOPE'/1");
			Assert.False(CheckFilterClass.CheckBuildFilter(log, pd.Pdp, dtcBad));
			Assert.True(log.HasContents);
		}

		[Fact]
		public void RenameUpdatesReferences() {
			EntryLog log = new EntryLog("test");
			ProjectDistinct pd = Load(log);
			ChangeInfoCollection cic = new ChangeInfoCollection();
			ChangeInfo ci = new ChangeInfo(pd.Pdp.Entries[0]);
			ci.NewName = "SEX";
			cic.Add(ci);
			// Renaming Q1 to SEX rewrites the syntax of tests that refer to it, so F1's "$'Q1'/1"
			// becomes "$'SEX'/1".
			Assert.True(CheckEntryClass.EntryDoRename(null, log, pd.Pdp, cic, null, null));
			Assert.Equal("$'SEX'/1", ((FilterEntry)pd.Pdp.Entries[1]).DefinitionTestSyntax);
		}

		[Fact]
		public void EntriesRoundTripAsXml() {
			ProjectDistinct pd = Load(new EntryLog("test"));
			// Serializing the EntryCollection and reading it back must keep each entry's and
			// response's concrete type, checked below for FilterEntry and QuestionResponse.
			XmlSerializer xs = new XmlSerializer(typeof(EntryCollection));
			StringWriter sw = new StringWriter();
			xs.Serialize(sw, pd.Pdp.Entries);
			EntryCollection ec = (EntryCollection)xs.Deserialize(new StringReader(sw.ToString()));
			Assert.Equal(5, ec.Count);
			Assert.IsType<FilterEntry>(ec[1]);
			Assert.Equal("$'Q1'/1", ((FilterEntry)ec[1]).DefinitionTestSyntax);
			Assert.Equal("Female", ((QuestionEntry)ec[0]).ResponseList[1].Text);
			Assert.IsType<QuestionResponse>(((QuestionEntry)ec[0]).ResponseList[1]);
		}

		[Fact]
		public void GridBecomesQuestionsAndVariables() {
			// One grid G1 with question GA and elements Brand A and Brand B gives five entries,
			// the first named G1%A; the asserts expect the second at column 22 with both
			// responses, a last variable whose second response tests G1%B, and a project that
			// builds.
			const string strGrid = "C Q [GRID] Grid\nG B [G1] Brands\nQ [GA] Awareness\nE Brand A\nE Brand B\nT M\nL 20L1R2\nR Yes\nR No\nG E\nZ\n";
			ProjectDistinct pd = new ProjectDistinct();
			QDFParsingClass.LoadFromProjectFile(new EntryLog("test"), new StringReader(strGrid), pd);
			EntryCollection ec = pd.Pdp.Entries;
			Assert.Equal(5, ec.Count);
			Assert.Equal("G1%A", ec[0].Name);
			Assert.Equal(22, ec[1].DataLocation);
			Assert.Equal(2, ((QuestionEntry)ec[1]).ResponseList.Count);
			Assert.Equal("$'G1%B'/nb", ((VariableResponse)((VariableEntry)ec[4]).ResponseList[1]).DefinitionTestSyntax);
			Assert.True(CheckEntryClass.CheckBuildAll(false, new EntryLog("test"), pd.Pdp));
		}

		[Fact]
		public void SavesEntriesBackAsQdf() {
			ProjectDistinct pd = Load(new EntryLog("test"));
			StringWriter sw = new StringWriter();
			// Entries are written one at a time to the same writer; the checks look for lines they
			// came from, such as Q2's B [F1] filter line.
			foreach (Entry e in pd.Pdp.Entries)
				QDFParsingClass.SaveEntryToQDF(pd.Pdp, sw, e);
			string s = sw.ToString();
			Assert.Contains("Q [Q1] Gender", s);
			Assert.Contains("Y $'Q1'/1", s);
			Assert.Contains("B [F1]", s);
		}
	}
}
