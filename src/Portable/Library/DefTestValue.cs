/*
 * Keeps a value test on one entry as doubles and writes its test part after the "$'name'/" prefix;
 * DefToInteger rounds both bounds and sets IsInteger, after which TestPart prints the rounded
 * whole numbers instead of invariant-culture decimals.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A value test: equal "5", less "&lt;5", more "&gt;5" or a range "2-4". Values of responses
	/// are response numbers.
	/// </summary>
	public class DefTestValue : DefTestEntry {
		public double TestValueFloat { get; set; }
		public double TestValueHighFloat { get; set; }
		public bool IsInteger { get; set; }

		[XmlIgnore]
		public long TestValue { get { return (long)Math.Round(TestValueFloat); } }
		[XmlIgnore]
		public long TestValueHigh { get { return (long)Math.Round(TestValueHighFloat); } }
		[XmlIgnore]
		public override bool TestIsInteger { get { return IsInteger; } }
		[XmlIgnore]
		public override bool TestIsFloat { get { return !IsInteger; } }

		public DefTestValue() { }

		public DefTestValue(string EntryName, bool depEntry, DefTestTypes TestType, double Value) : base(EntryName, depEntry, TestType) {
			// The high bound copies the value, so a single-value test also has TestValueHigh equal
			// to it.
			TestValueFloat = Value;
			TestValueHighFloat = Value;
		}

		public DefTestValue(string EntryName, bool depEntry, double Low, double High) : base(EntryName, depEntry, DefTestTypes.DEFAULT_TEST_VALUE_RANGE) {
			TestValueFloat = Low;
			TestValueHighFloat = High;
		}

		/// <summary>
		/// Makes the test whole numbers: 3.0 is kept as 3.
		/// </summary>
		public void DefToInteger() {
			IsInteger = true;
			TestValueFloat = TestValue;
			TestValueHighFloat = TestValueHigh;
		}

		public int HowManyDecimalPlaces() {
			string s = TestValueFloat.ToString(CultureInfo.InvariantCulture);
			int i = s.IndexOf('.');
			// Counts the digits after the point: "2.75" has the point at index 1 in a length of 4,
			// giving 2; a whole number has no point and gives 0.
			return i < 0 ? 0 : s.Length - i - 1;
		}

		protected override string TestPart() {
			string strLow = IsInteger ? TestValue.ToString() : TestValueFloat.ToString(CultureInfo.InvariantCulture);
			string strHigh = IsInteger ? TestValueHigh.ToString() : TestValueHighFloat.ToString(CultureInfo.InvariantCulture);
			switch (TestType) {
				case DefTestTypes.DEFAULT_TEST_VALUE_LESS:
					return "<" + strLow;
				case DefTestTypes.DEFAULT_TEST_VALUE_MORE:
					return ">" + strLow;
				case DefTestTypes.DEFAULT_TEST_VALUE_RANGE:
					return strLow + "-" + strHigh;
				case DefTestTypes.ResponseValue:
					return "v";
			}
			// Equal and any other type write the low value alone, e.g. 5 as "$'q'/5".
			return strLow;
		}
	}
}
