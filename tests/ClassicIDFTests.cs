using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The classic project (ICF) and data (IDF) files of a CL script read by ReadClassicIDF, on files
	/// written here with only the fields the reader needs.
	/// </summary>
	public class ClassicIDFTests {

		/// <summary>
		/// Writes kfile/test.icf with the variables names (each space-padded in its 32-byte field), an
		/// empty test.ilf, and a test.idf whose header promises that many records but holds none.
		/// Returns the script the three belong to.
		/// </summary>
		static string WriteFiles(int records, params string[] names) {
			string dir = Path.Combine(Path.GetTempPath(), "classicidf_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "kfile"));
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "kfile", "test.icf")))) {
				w.Write(new byte[280]);
				w.Write(2049);                      // i4AddStages[0]: the stage header follows the 2048-byte first block (addresses count from 1)
				w.Write(new byte[2048 - 284 + 44]);
				w.Write(2048 + 192 + 1);            // i4AddVarDirOut: the variables follow the 192-byte stage header
				w.Write(new byte[64]);
				w.Write((short)names.Length);       // i2NumVarOut
				w.Write(new byte[78]);
				foreach (string name in names) {
					w.Write(Encoding.ASCII.GetBytes(name.PadRight(32)));
					w.Write(new byte[48]);
				}
			}
			File.WriteAllBytes(Path.Combine(dir, "kfile", "test.ilf"), new byte[0]);
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "kfile", "test.idf")))) {
				w.Write(new byte[112]);
				w.Write(records);                   // i4Records
				w.Write(new byte[84]);
			}
			return Path.Combine(dir, "test.stpx");
		}

		[Fact]
		public void ReadICFKeepsNamesWithoutAZeroByte() {
			string script = WriteFiles(1, "Q1_fills_the_whole_32_byte_field", "Q2");
			Assert.True(ReadClassicIDF.ReadICF(Path.Combine(Path.GetDirectoryName(script), "kfile", "test.icf"), out CL_ICF_First first, out CL_ICF_StageHeader header, out CL_ICF_Variable[] variables));
			Assert.Equal("Q1_fills_the_whole_32_byte_field", variables[0].strName);
			Assert.Equal("Q2", variables[1].strName);
		}

		[Fact]
		public void ProjectAndDataFromATruncatedIDFFails() {
			string script = WriteFiles(1);
			using (ProgramDriver d = new ProgramDriver()) {
				bool ok = true;
				d.Run(() => ok = ReadClassicIDF.GetProjectAndDataFromIDF(new ProjectDetailsPortable(), script, out ProjectDetailsPortable pdp, out DataFileData data));
				Assert.False(ok);
				Assert.Contains(d.Seen, s => s.Contains(AllTexts.ERR_File_Open));
			}
		}

		[Fact]
		public void DataOnlyFromIDFFindsTheColumnsOfTheProjectVariables() {
			string script = WriteFiles(0, "Q1");
			ProjectDetailsPortable pdp = new ProjectDetailsPortable();
			pdp.AddEntry(new QuestionEntry { Name = "Q1", Text = "Q1", AnswerType = AnswerType.Integer, DataLocation = 10, DataWidth = 2, DataRepeats = 1 });
			Assert.True(ReadClassicIDF.GetDataOnlyFromIDF(pdp, script, out DataFileData data));
			Assert.Contains("Q1", data.drb.DataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
		}
	}
}
