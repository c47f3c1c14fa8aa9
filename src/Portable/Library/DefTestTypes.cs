/*
 * Lists the kinds of test in a filter definition; the names at the end are aliases sharing earlier
 * values, so Equal, Is and DefTestValue all equal DEFAULT_TEST_VALUE_EQUAL.
 */
namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Kind of a test in a filter definition.
	/// </summary>
	public enum DefTestTypes {
		Unknown,
		And,
		Or,
		LState,
		If,
		tesConfirm,
		DefTestStartNewSet,
		DEFAULT_TEST_BLANK,
		DEFAULT_TEST_UNDEFINED,
		DEFAULT_TEST_SINGLE,
		DEFAULT_TEST_MULTI,
		DEFAULT_TEST_VALUE_EQUAL,
		DEFAULT_TEST_VALUE_LESS,
		DEFAULT_TEST_VALUE_MORE,
		DEFAULT_TEST_VALUE_RANGE,
		TestValueNotEqual,
		TestValueNotGreaterThan,
		TestValueNotLessThan,
		TestCharacter,
		FixedEntry,
		ResponseValue,
		EntryValueFromList,
		Response,
		Value,
		/// <summary>
		/// Compare tests reuse the negatively named values, e.g. TestValueNotEqual writes .eq.
		/// </summary>
		DEFAULT_TEST_COMPARE_EQUAL = TestValueNotEqual,
		DEFAULT_TEST_COMPARE_MORE = TestValueNotGreaterThan,
		DEFAULT_TEST_COMPARE_LESS = TestValueNotLessThan,
		Equal = DEFAULT_TEST_VALUE_EQUAL,
		Is = DEFAULT_TEST_VALUE_EQUAL,
		DefTestValue = DEFAULT_TEST_VALUE_EQUAL,
	}
}
