/*
 * Writes a test that an entry's text answer equals a string: TestPart wraps it in single quotes
 * and doubles any inner quote, so it's becomes 'it''s'.
 */
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A character test: the answer text equals the string, "$'name'/'abc'".
	/// </summary>
	public class DefTestCharacter : DefTestEntry {
		public string TestString { get; set; }

		[XmlIgnore]
		public override bool TestIsCharacter { get { return true; } }

		public DefTestCharacter() { }

		public DefTestCharacter(string EntryName, bool depEntry, string TestString) : base(EntryName, depEntry, DefTestTypes.TestCharacter) {
			this.TestString = TestString ?? "";
		}

		protected override string TestPart() {
			// Any other TestType set later writes "?" instead.
			if (TestType != DefTestTypes.TestCharacter)
				return "?";
			return "'" + TestString.Replace("'", "''") + "'";
		}
	}
}
