/*
 * Turns test definition text into DefTest items and checks them in four stages. Syntax builds the
 * items, refs requires each named entry to exist, order requires named entries to come before the
 * entry being defined, and tidy fixes the spelling of names and marks the definition Checked. Each
 * stage after syntax returns false at once on a DefError status, so the stages must run in that
 * order. ReadName and ReadNumber also serve the arithmetic parser, and TestReferences and
 * EntryReferences list the names a definition or an entry depends on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Parses and checks test definitions. The syntax is a list of tests joined by "." (and) or
	/// "+" (or), ";" starting a new set: "t", "f", "$'name'/[n]test" and "$'a'.eq.$'b'", where
	/// test is b, u, s, m, v, r, ?, 'text', 5, &lt;5, &gt;5 or 2-4 (see DefTest and its subclasses).
	/// </summary>
	public static class CheckFilterClass {
		/// <summary>
		/// Parses and checks a definition made outside the entry list, against the whole project.
		/// </summary>
		public static bool CheckBuildFilter(EntryLog elLog, ProjectDetailsPortable Pdp, DefTestCollection dtc) {
			// Count + 1 lies past every base-1 position of the list, so any entry of the list
			// counts as before it; order faults are only logged because CheckMain is false.
			int iBase1 = Pdp.Entries.Count + 1;
			if (!CheckBuildFilterSyntax(elLog, Pdp, "", iBase1, dtc))
				return false;
			CheckBuildFilterRefs(elLog, Pdp, "", iBase1, dtc, Pdp);
			CheckBuildFilterOrder(elLog, Pdp, "", iBase1, false, dtc);
			return CheckBuildFilterTidy(elLog, Pdp, "", iBase1, dtc);
		}

		/// <summary>
		/// Builds the items from the syntax; a fault is logged and leaves the status DefError.
		/// </summary>
		public static bool CheckBuildFilterSyntax(EntryLog elLog, ProjectDetailsPortable Pdp, string strName, int EntryBase1, DefTestCollection dtc) {
			// A null collection gives false without logging anything.
			if (dtc == null)
				return false;
			// The text is taken before Clear and set again after it, so it stays on the collection
			// even when the parse fails and the items are cleared.
			string strSyntax = dtc.ToStringQDF();
			dtc.Clear();
			dtc.Syntax = strSyntax;
			try {
				ParseTests(strSyntax, dtc);
				dtc.DefinitionStatus = DefStatus.SyntaxChecked;
				return true;
			}
			catch (FormatException ex) {
				dtc.Clear();
				dtc.DefinitionStatus = DefStatus.DefError;
				elLog.AddFault(strName, AllTexts.ERR_Definition_Syntax + " " + strSyntax + " (" + ex.Message + ")");
				return false;
			}
		}

		/// <summary>
		/// Every entry named must exist, in Pdp or in PdpRefs (the project pasted into).
		/// </summary>
		public static bool CheckBuildFilterRefs(EntryLog elLog, ProjectDetailsPortable Pdp, string strName, int EntryBase1, DefTestCollection dtc, ProjectDetailsPortable PdpRefs) {
			if (dtc == null || dtc.DefinitionStatus == DefStatus.DefError)
				return false;
			bool bOK = true;
			// Names are tried in Pdp and then in PdpRefs; every missing name is logged before the
			// status becomes DefError.
			foreach (string strRef in TestReferences(dtc))
				if (FindEntry(Pdp, PdpRefs, strRef) == null) {
					elLog.AddFault(strName, AllTexts.ERR_Entry_Missing + " " + strRef);
					bOK = false;
				}
			if (!bOK)
				dtc.DefinitionStatus = DefStatus.DefError;
			return bOK;
		}

		/// <summary>
		/// Entries named must come before the entry at EntryBase1. When CheckMain is set a later
		/// entry makes the definition faulty; otherwise it is only logged.
		/// </summary>
		public static bool CheckBuildFilterOrder(EntryLog elLog, ProjectDetailsPortable Pdp, string strName, int EntryBase1, bool CheckMain, DefTestCollection dtc) {
			if (dtc == null || dtc.DefinitionStatus == DefStatus.DefError)
				return false;
			bool bOK = true;
			foreach (string strRef in TestReferences(dtc)) {
				// When checking the entry at position 4, a name at position 4 (the entry itself)
				// or 6 is a fault, while one at 3 is not.
				int iAt = Pdp.Entries.EntryFindEntryBase1(strRef);
				if (iAt >= EntryBase1) {
					elLog.AddFault(strName, AllTexts.ERR_Filter_Faulty + " " + strRef);
					bOK = false;
				}
			}
			// With CheckMain false, the faults are logged but the status is untouched, so tidy
			// still runs and the definition ends Checked.
			if (!bOK && CheckMain)
				dtc.DefinitionStatus = DefStatus.DefError;
			return bOK;
		}

		/// <summary>
		/// Gives the names the spelling of the entries and rewrites the syntax; an unfaulted
		/// definition is then Checked.
		/// </summary>
		public static bool CheckBuildFilterTidy(EntryLog elLog, ProjectDetailsPortable Pdp, string strName, int EntryBase1, DefTestCollection dtc) {
			if (dtc == null || dtc.DefinitionStatus == DefStatus.DefError)
				return false;
			foreach (DefTest dt in dtc) {
				if (dt is DefTestEntry dte) {
					// Only names found in Pdp are respelled; names found only in a pasted-into
					// project keep their written text.
					Entry e = Pdp.Entries.GetEntry(dte.EntryName);
					if (e != null)
						dte.EntryName = e.Name;
				}
				if (dt is DefTestValueCompare dtvc) {
					Entry e = Pdp.Entries.GetEntry(dtvc.CompareEntryName);
					if (e != null)
						dtvc.CompareEntryName = e.Name;
				}
			}
			// The syntax is rebuilt from the items, so it carries the respelled names.
			dtc.ReplaceSyntax();
			dtc.DefinitionStatus = DefStatus.Checked;
			return true;
		}

		/// <summary>
		/// The names of the entries a definition tests.
		/// </summary>
		public static List<string> TestReferences(DefTestCollection dtc) {
			List<string> list = new List<string>();
			if (dtc == null)
				return list;
			// Unbuilt text is parsed into a separate collection, so the caller's items stay empty,
			// and text that does not parse yields no names. Each name is listed once, compared as
			// exact strings.
			if (dtc.Count == 0 && !string.IsNullOrWhiteSpace(dtc.Syntax))
				try {
					DefTestCollection dtcParsed = new DefTestCollection();
					ParseTests(dtc.Syntax, dtcParsed);
					dtc = dtcParsed;
				}
				catch (FormatException) { return list; }
			foreach (DefTest dt in dtc) {
				if (dt is DefTestEntry dte && !list.Contains(dte.EntryName))
					list.Add(dte.EntryName);
				if (dt is DefTestValueCompare dtvc && !list.Contains(dtvc.CompareEntryName))
					list.Add(dtvc.CompareEntryName);
			}
			return list;
		}

		/// <summary>
		/// The names an entry refers to: applied filters, tests, arithmetic, preselection and
		/// routing.
		/// </summary>
		public static List<string> EntryReferences(Entry e) {
			// Names are gathered without removing duplicates; empty or null names are dropped at
			// the end.
			List<string> list = new List<string>();
			if (e is QueVarEntry qve) {
				if (qve.HasFiltersApplied)
					foreach (BaseFilter bf in qve.FiltersApplied.BaseList)
						list.Add(bf.BaseName);
				if (qve.ResponseList != null)
					foreach (Response r in qve.ResponseList) {
						if (r is VariableResponse vr)
							list.AddRange(TestReferences(vr.dtc));
						if (r is QuestionResponse qr && qr.BaseFilter != null)
							list.Add(qr.BaseFilter.BaseName);
					}
			}
			if (e is VariableEntry ve)
				list.AddRange(CheckDefinitionsClass.ArithReferences(ve.dac));
			if (e is FilterEntry fe)
				list.AddRange(TestReferences(fe.dtc));
			if (e is QuestionEntry qe) {
				if (qe.EntryPreSelect != null && !qe.EntryPreSelect.ConstantSelect)
					list.Add(qe.EntryPreSelect.SelectFromEntryName);
				if (qe.RoutingAfter != null && qe.RoutingAfter.RoutingType == RoutingTypes.EntryName)
					list.Add(qe.RoutingAfter.RoutingText);
			}
			list.RemoveAll(string.IsNullOrEmpty);
			return list;
		}

		static Entry FindEntry(ProjectDetailsPortable Pdp, ProjectDetailsPortable PdpRefs, string strName) {
			Entry e = Pdp.Entries.GetEntry(strName);
			// PdpRefs is asked only when it is a different project; CheckTests passes the same
			// project as both.
			if (e == null && PdpRefs != null && PdpRefs != Pdp)
				e = PdpRefs.Entries.GetEntry(strName);
			return e;
		}

		/// <summary>
		/// Parses the syntax into dtc; throws FormatException at the first fault.
		/// </summary>
		public static void ParseTests(string strSyntax, DefTestCollection dtc) {
			string s = strSyntax ?? "";
			int pos = 0;
			// A test is wanted at the start and after '.', '+' or ';', and a joiner is wanted
			// after a test. Tracing "$'a'/1-3.$b/nu+t" gives a range test on a from 1 to 3, And, a
			// negated undefined test on b, Or, then the constant true.
			bool bWantTest = true;
			while (true) {
				SkipSpaces(s, ref pos);
				if (pos >= s.Length)
					break;
				char c = s[pos];
				if (c == '.' || c == '+' || c == ';') {
					// A joiner where a test is wanted, as in a leading '.' or '..', throws.
					if (bWantTest)
						throw new FormatException(c.ToString());
					pos++;
					dtc.Add(new DefTest(c == '.' ? DefTestTypes.And : c == '+' ? DefTestTypes.Or : DefTestTypes.DefTestStartNewSet));
					bWantTest = true;
					continue;
				}
				if (!bWantTest)
					throw new FormatException(s.Substring(pos));
				bWantTest = false;
				// t and f stand for constants only at the start of a test; a name beginning with
				// those letters must come after '$'.
				if (c == 't' || c == 'f') {
					pos++;
					dtc.Add(new DefTest(DefTestTypes.LState) { StateTrue = c == 't' });
					continue;
				}
				if (c != '$')
					throw new FormatException(s.Substring(pos));
				pos++;
				string strEntry = ReadName(s, ref pos);
				// A '.' straight after the name begins a comparison such as .eq.; a test on one
				// entry needs '/' instead, so a '.' meaning And can follow only a finished test.
				if (pos < s.Length && s[pos] == '.') {
					dtc.Add(ParseCompare(s, ref pos, strEntry));
					continue;
				}
				if (pos >= s.Length || s[pos] != '/')
					throw new FormatException(strEntry);
				pos++;
				dtc.Add(ParseEntryTest(s, ref pos, strEntry));
			}
			// A trailing joiner throws; empty text builds nothing and does not throw.
			if (bWantTest && dtc.Count > 0)
				throw new FormatException(s);
		}

		static DefTest ParseCompare(string s, ref int pos, string strEntry) {
			// The operator is four characters with a point at each end, matched regardless of
			// case, and it must be followed by a second '$' name.
			if (pos + 4 > s.Length || s[pos + 3] != '.')
				throw new FormatException(s.Substring(pos));
			string strOp = s.Substring(pos, 4).ToLowerInvariant();
			pos += 4;
			DefTestTypes dtt;
			bool bNegative = false;
			switch (strOp) {
				// .ne., .le. and .ge. use the same types as .eq., .gt. and .lt., with bNegative
				// set.
				case ".eq.": dtt = DefTestTypes.TestValueNotEqual; break;
				case ".ne.": dtt = DefTestTypes.TestValueNotEqual; bNegative = true; break;
				case ".gt.": dtt = DefTestTypes.TestValueNotGreaterThan; break;
				case ".le.": dtt = DefTestTypes.TestValueNotGreaterThan; bNegative = true; break;
				case ".lt.": dtt = DefTestTypes.TestValueNotLessThan; break;
				case ".ge.": dtt = DefTestTypes.TestValueNotLessThan; bNegative = true; break;
				default: throw new FormatException(strOp);
			}
			if (pos >= s.Length || s[pos] != '$')
				throw new FormatException(strOp);
			pos++;
			return new DefTestValueCompare(strEntry, bNegative, dtt, ReadName(s, ref pos));
		}

		static DefTest ParseEntryTest(string s, ref int pos, string strEntry) {
			bool bNegative = false;
			// A leading n negates the test, as in $b/nu.
			if (pos < s.Length && s[pos] == 'n') {
				bNegative = true;
				pos++;
			}
			if (pos >= s.Length)
				throw new FormatException(strEntry);
			char c = s[pos];
			switch (c) {
				case 'b': pos++; return new DefTestEntry(strEntry, bNegative, DefTestTypes.DEFAULT_TEST_BLANK);
				case 'u': pos++; return new DefTestEntry(strEntry, bNegative, DefTestTypes.DEFAULT_TEST_UNDEFINED);
				case 's': pos++; return new DefTestEntry(strEntry, bNegative, DefTestTypes.DEFAULT_TEST_SINGLE);
				case 'm': pos++; return new DefTestEntry(strEntry, bNegative, DefTestTypes.DEFAULT_TEST_MULTI);
				case 'r': pos++; return new DefTestEntry(strEntry, bNegative, DefTestTypes.Response);
				case 'v': pos++; return new DefTestEntry(strEntry, bNegative, DefTestTypes.Value);
				case '?': pos++; return new DefTestEntry(strEntry, bNegative, DefTestTypes.EntryValueFromList);
				// pos is left on the opening quote, which ReadQuoted steps over itself.
				case '\'': return new DefTestCharacter(strEntry, bNegative, ReadQuoted(s, ref pos));
				case '<':
				case '>':
					pos++;
					DefTestValue dtvCompare = new DefTestValue(strEntry, bNegative, c == '<' ? DefTestTypes.DEFAULT_TEST_VALUE_LESS : DefTestTypes.DEFAULT_TEST_VALUE_MORE, ReadNumber(s, ref pos, out bool bWhole));
					// A whole number turns the test to integer: <5 does, <5.5 does not.
					if (bWhole)
						dtvCompare.DefToInteger();
					return dtvCompare;
			}
			double dLow = ReadNumber(s, ref pos, out bool bInteger);
			DefTestValue dtv;
			// A '-' right after the low number makes a range, so 2-4 runs from 2 to 4. A negative
			// low such as -2-4 also works, because ReadNumber takes the first '-' as a sign. The
			// test is integer only when both ends are whole.
			if (pos < s.Length && s[pos] == '-') {
				pos++;
				double dHigh = ReadNumber(s, ref pos, out bool bHighWhole);
				dtv = new DefTestValue(strEntry, bNegative, dLow, dHigh);
				bInteger &= bHighWhole;
			}
			else
				dtv = new DefTestValue(strEntry, bNegative, DefTestTypes.DEFAULT_TEST_VALUE_EQUAL, dLow);
			if (bInteger)
				dtv.DefToInteger();
			return dtv;
		}

		static void SkipSpaces(string s, ref int pos) {
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
				pos++;
		}

		/// <summary>
		/// A name quoted 'like this' ('' for a quote) or made of letters, digits, _ and %.
		/// </summary>
		public static string ReadName(string s, ref int pos) {
			// A quoted name may hold any characters, spaces included; a bare name stops at the
			// first other character, and an empty one throws.
			if (pos < s.Length && s[pos] == '\'')
				return ReadQuoted(s, ref pos);
			int start = pos;
			while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '%'))
				pos++;
			if (pos == start)
				throw new FormatException(s.Substring(start));
			return s.Substring(start, pos - start);
		}

		static string ReadQuoted(string s, ref int pos) {
			StringBuilder sb = new StringBuilder();
			// pos starts on the opening quote. A doubled quote stands for one quote, so 'it''s'
			// reads as it's, and text that ends before the closing quote throws.
			pos++;
			while (true) {
				if (pos >= s.Length)
					throw new FormatException(sb.ToString());
				if (s[pos] == '\'') {
					if (pos + 1 < s.Length && s[pos + 1] == '\'') {
						sb.Append('\'');
						pos += 2;
						continue;
					}
					pos++;
					return sb.ToString();
				}
				sb.Append(s[pos++]);
			}
		}

		/// <summary>
		/// A number such as 5, -2 or 1.5; a point counts as decimal only when a digit follows.
		/// </summary>
		public static double ReadNumber(string s, ref int pos, out bool bWhole) {
			int start = pos;
			bWhole = true;
			if (pos < s.Length && s[pos] == '-' )
				pos++;
			while (pos < s.Length && char.IsDigit(s[pos]))
				pos++;
			// A point is taken only when a digit follows, so in $a/5.$b/b the number is 5 and the
			// point is left for the parser as And. The number 2.0 still counts as not whole.
			if (pos + 1 < s.Length && s[pos] == '.' && char.IsDigit(s[pos + 1])) {
				bWhole = false;
				pos++;
				while (pos < s.Length && char.IsDigit(s[pos]))
					pos++;
			}
			// A lone '-' or an empty number fails to parse and throws. Invariant culture keeps '.'
			// as the decimal point whatever the locale.
			if (!double.TryParse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
				throw new FormatException(s.Substring(start));
			return d;
		}
	}
}
