using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// One item of a test definition. The base class covers the joiners (and ".", or "+"), the
	/// state "t"/"f" and the start of a new set ";"; tests on entries derive from DefTestEntry.
	/// </summary>
	[XmlInclude(typeof(DefTestEntry)), XmlInclude(typeof(DefTestValue)), XmlInclude(typeof(DefTestValueCompare)), XmlInclude(typeof(DefTestCharacter))]
	public class DefTest {
		public DefTestTypes TestType { get; set; }
		/// <summary>
		/// For LState: true writes "t", false writes "f".
		/// </summary>
		public bool StateTrue { get; set; } = true;

		[XmlIgnore]
		public virtual bool TestRefersToEntry { get { return false; } }
		[XmlIgnore]
		public virtual bool TestRefersToEntryCompare { get { return false; } }

		public DefTest() { }

		public DefTest(DefTestTypes TestType) { this.TestType = TestType; }

		public virtual string ToStringQDF() {
			switch (TestType) {
				case DefTestTypes.And:
					return ".";
				case DefTestTypes.Or:
					return "+";
				case DefTestTypes.LState:
					return StateTrue ? "t" : "f";
				case DefTestTypes.DefTestStartNewSet:
					return ";";
			}
			return "";
		}

		public virtual DefTest Clone() { return (DefTest)MemberwiseClone(); }
	}
}
