using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A test on one entry, written "$'name'/" then "n" when negative and the test: "b" blank,
	/// "u" undefined, "s" single, "m" multiple, "v" any value, "r" any response, "?" any value
	/// from the list.
	/// </summary>
	public class DefTestEntry : DefTest {
		public string EntryName { get; set; }
		public bool NegativeTest { get; set; }

		[XmlIgnore]
		public bool TestIsNegative { get { return NegativeTest; } }
		[XmlIgnore]
		public override bool TestRefersToEntry { get { return true; } }
		[XmlIgnore]
		public virtual bool TestIsInteger { get { return false; } }
		[XmlIgnore]
		public virtual bool TestIsFloat { get { return false; } }
		[XmlIgnore]
		public virtual bool TestIsCharacter { get { return false; } }

		public DefTestEntry() { }

		public DefTestEntry(string EntryName, bool depEntry, DefTestTypes TestType) : base(TestType) {
			this.EntryName = EntryName;
			NegativeTest = depEntry;
		}

		/// <summary>
		/// The test with the given (already formatted) entry name: "$name/nb".
		/// </summary>
		public string ToStringThisName(string strName) {
			return "$" + strName + "/" + (NegativeTest && !IsWholeEntryTest ? "n" : "") + TestPart();
		}

		/// <summary>
		/// Tests on the whole entry (any value, any response, any value from the list): for them
		/// the flag given as depEntry marks the entry the test depends on and is not written.
		/// </summary>
		[XmlIgnore]
		public bool IsWholeEntryTest {
			get { return TestType == DefTestTypes.Value || TestType == DefTestTypes.Response || TestType == DefTestTypes.EntryValueFromList; }
		}

		public override string ToStringQDF() { return ToStringThisName(QuoteName(EntryName)); }

		protected virtual string TestPart() {
			switch (TestType) {
				case DefTestTypes.DEFAULT_TEST_BLANK:
					return "b";
				case DefTestTypes.DEFAULT_TEST_UNDEFINED:
					return "u";
				case DefTestTypes.DEFAULT_TEST_SINGLE:
					return "s";
				case DefTestTypes.DEFAULT_TEST_MULTI:
					return "m";
				case DefTestTypes.Response:
					return "r";
				case DefTestTypes.Value:
					return "v";
			}
			return "?";
		}

		public static string QuoteName(string strName) { return "'" + (strName ?? "").Replace("'", "''") + "'"; }
	}
}
