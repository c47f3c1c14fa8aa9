/*
 * Rebuilds each definition of a project from its text. Filter and response tests go through the
 * staged checks of CheckFilterClass. A variable's arithmetic is parsed here into DefArith items,
 * its names are looked up among earlier question or variable entries, and its text is rewritten.
 * ParseArith alternates between wanting a value and wanting an operator, and ParseFunction handles
 * the % forms. ArithReferences reparses the text when no items are built, so names can be read
 * from definitions not yet checked.
 */
using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// Parses and checks arithmetic definitions, and builds every definition of a project. The
	/// arithmetic syntax: numbers, "u" (missing), + - * / ( ), "$'name'", "%count($'name')",
	/// "%score($'name')", "%net($'name')", "%min($'a',$'b')" and "%max(…)".
	/// </summary>
	public static class CheckDefinitionsClass {
		/// <summary>
		/// Builds and checks the tests of filters and variable responses and the arithmetic of
		/// variables. Each entry may name only entries before it.
		/// </summary>
		public static void CheckBuildDefsAll(EntryLog elLog, ProjectDetailsPortable Pdp) {
			// The base-1 position i + 1 is passed on, so a definition may name only entries at
			// positions 1 to i; a definition naming its own entry or a later one is faulted.
			for (int i = 0; i < Pdp.Entries.Count; i++) {
				Entry e = Pdp.Entries[i];
				if (e is FilterEntry fe) {
					// A filter without tests gets an empty collection, so it goes through the same
					// checks as the others.
					if (fe.dtc == null)
						fe.dtc = new DefTestCollection("");
					CheckTests(elLog, Pdp, e.Name, i + 1, fe.dtc);
				}
				if (e is VariableEntry ve) {
					if (ve.HasResponseAsValue && ve.dac != null)
						CheckBuildArith(elLog, Pdp, e.Name, i + 1, ve.dac);
					if (ve.ResponseList != null)
						foreach (Response r in ve.ResponseList)
							if (r is VariableResponse vr && vr.dtc != null)
								CheckTests(elLog, Pdp, e.Name, i + 1, vr.dtc);
				}
			}
		}

		static void CheckTests(EntryLog elLog, ProjectDetailsPortable Pdp, string strName, int EntryBase1, DefTestCollection dtc) {
			// Each later stage returns early on a DefError status, so after a syntax fault nothing
			// more is logged; CheckMain is true here, so an order fault marks the definition
			// DefError.
			if (!CheckFilterClass.CheckBuildFilterSyntax(elLog, Pdp, strName, EntryBase1, dtc))
				return;
			CheckFilterClass.CheckBuildFilterRefs(elLog, Pdp, strName, EntryBase1, dtc, Pdp);
			CheckFilterClass.CheckBuildFilterOrder(elLog, Pdp, strName, EntryBase1, true, dtc);
			CheckFilterClass.CheckBuildFilterTidy(elLog, Pdp, strName, EntryBase1, dtc);
		}

		/// <summary>
		/// Parses the arithmetic, checks its entries are questions or variables before the
		/// variable (or anywhere in PdpRefs, the project pasted into) and rewrites the syntax;
		/// the status ends Checked or DefError.
		/// </summary>
		public static bool CheckBuildArith(EntryLog elLog, ProjectDetailsPortable Pdp, string strName, int EntryBase1, DefArithCollection dac, ProjectDetailsPortable PdpRefs = null) {
			// The text is taken before Clear and set again afterwards, so it stays on the
			// collection even when the parse fails and the items are cleared.
			string strSyntax = dac.ToStringQDF();
			dac.Clear();
			dac.Syntax = strSyntax;
			try {
				ParseArith(strSyntax, dac);
			}
			catch (FormatException ex) {
				dac.Clear();
				dac.DefinitionStatus = DefStatus.DefError;
				elLog.AddFault(strName, AllTexts.ERR_Arith_Syntax + " " + strSyntax + " (" + ex.Message + ")");
				return false;
			}
			bool bOK = true;
			foreach (DefArith da in dac) {
				List<string> names = new List<string>();
				if (da is DefArithEntry dae)
					names.Add(dae.EntryName);
				if (da is DefArithMinMax damm)
					foreach (DefArithMMEntry mm in damm.EntryNames)
						names.Add(mm.EntryName);
				foreach (string strRef in names) {
					// A name counts only when it is found before EntryBase1; checking the entry at
					// position 3, a name at position 5 leaves e null. PdpRefs is asked only when
					// the name is not in Pdp at all, not when it is found too late.
					int iAt = Pdp.Entries.EntryFindEntryBase1(strRef);
					Entry e = iAt > 0 && iAt < EntryBase1 ? Pdp.Entries[iAt - 1] : null;
					if (e == null && iAt <= 0 && PdpRefs != null)
						e = PdpRefs.Entries.GetEntry(strRef);
					// Filters and other entries that are neither questions nor variables are
					// faults too, and the loop goes on so that every bad name is logged.
					if (!(e is QueVarEntry)) {
						elLog.AddFault(strName, AllTexts.ERR_Entry_Missing + " " + strRef);
						bOK = false;
						continue;
					}
					if (da is DefArithEntry daeFix) {
						// The name takes the spelling of the entry found, so the rewritten syntax
						// matches the entry list.
						daeFix.EntryName = e.Name;
						daeFix.LastBase1 = iAt;
						if (daeFix.ArithRefersToEntry)
							daeFix.ArithType = e.EntryType == EntryTypes.Variable ? DefArithTypes.VariableEntry : DefArithTypes.Question;
					}
				}
			}
			dac.DefinitionStatus = bOK ? DefStatus.Checked : DefStatus.DefError;
			// Only a definition without faults has its syntax rewritten.
			if (bOK)
				dac.ReplaceSyntax();
			return bOK;
		}

		public static List<string> ArithReferences(DefArithCollection dac) {
			List<string> list = new List<string>();
			if (dac == null)
				return list;
			// Items are empty but text is set when the definition was never built. The text is
			// parsed into a separate collection, so the caller's dac is left as it is, and
			// unparsable text gives an empty list; names are not deduplicated here.
			if (dac.Count == 0 && !string.IsNullOrWhiteSpace(dac.Syntax))
				try {
					DefArithCollection dacParsed = new DefArithCollection();
					ParseArith(dac.Syntax, dacParsed);
					dac = dacParsed;
				}
				catch (FormatException) { return list; }
			foreach (DefArith da in dac) {
				if (da is DefArithEntry dae)
					list.Add(dae.EntryName);
				if (da is DefArithMinMax damm)
					foreach (DefArithMMEntry mm in damm.EntryNames)
						list.Add(mm.EntryName);
			}
			return list;
		}

		/// <summary>
		/// Parses the syntax into dac; throws FormatException at the first fault.
		/// </summary>
		public static void ParseArith(string strSyntax, DefArithCollection dac) {
			string s = strSyntax ?? "";
			int pos = 0, depth = 0;
			// A value or '(' is wanted at the start and after an operator or '('; an operator or
			// ')' is wanted after a value. Tracing '3 - -2': 3 is a constant, the first '-' an
			// operator, then '-2' goes to ReadNumber as a negative constant because a value was
			// wanted.
			bool bWantValue = true;
			while (true) {
				while (pos < s.Length && char.IsWhiteSpace(s[pos]))
					pos++;
				if (pos >= s.Length)
					break;
				char c = s[pos];
				if (bWantValue && c == '(') {
					pos++;
					depth++;
					dac.Add(new DefArith(DefArithTypes.Operator, "("));
					continue;
				}
				if (!bWantValue && c == ')') {
					// depth counts open brackets; a ')' without a matching '(' throws at once,
					// while unclosed ones are caught after the loop.
					if (--depth < 0)
						throw new FormatException(")");
					pos++;
					dac.Add(new DefArith(DefArithTypes.Operator, ")"));
					continue;
				}
				if (!bWantValue) {
					if ("+-*/".IndexOf(c) < 0)
						throw new FormatException(s.Substring(pos));
					pos++;
					dac.Add(new DefArith(DefArithTypes.Operator, c.ToString()));
					bWantValue = true;
					continue;
				}
				bWantValue = false;
				// 'u' is read as the missing-value constant only where a value is wanted;
				// elsewhere it is not an operator and throws.
				if (c == 'u') {
					pos++;
					dac.Add(new DefArithValueConstant(new MRdouble(GeneralTypes.MRdouble)));
				}
				else if (c == '$') {
					pos++;
					dac.Add(new DefArithEntry(DefArithTypes.VariableEntry, CheckFilterClass.ReadName(s, ref pos)));
				}
				else if (c == '%')
					dac.Add(ParseFunction(s, ref pos));
				else
					dac.Add(new DefArithValueConstant(new MRdouble(CheckFilterClass.ReadNumber(s, ref pos, out bool _))));
			}
			// A trailing operator or an unclosed bracket throws; empty or blank text adds nothing
			// and does not throw.
			if (depth != 0 || (bWantValue && dac.Count > 0))
				throw new FormatException(s);
		}

		static DefArith ParseFunction(string s, ref int pos) {
			// pos is on '%'; the function name is the text up to the next '(', trimmed and
			// lower-cased, so '%MIN (' reads as min.
			int iOpen = s.IndexOf('(', pos);
			if (iOpen < 0)
				throw new FormatException(s.Substring(pos));
			string strFunc = s.Substring(pos + 1, iOpen - pos - 1).Trim().ToLowerInvariant();
			pos = iOpen + 1;
			List<string> names = new List<string>();
			while (true) {
				// Only spaces before each '$' are skipped; any other character there, or a space
				// before ',' or ')', makes the parse throw. For %max($a,$'b c') the names are a
				// and b c.
				while (pos < s.Length && s[pos] == ' ')
					pos++;
				if (pos >= s.Length || s[pos] != '$')
					throw new FormatException(strFunc);
				pos++;
				names.Add(CheckFilterClass.ReadName(s, ref pos));
				if (pos < s.Length && s[pos] == ',') {
					pos++;
					continue;
				}
				if (pos >= s.Length || s[pos] != ')')
					throw new FormatException(strFunc);
				pos++;
				break;
			}
			switch (strFunc) {
				case "count":
				case "score":
				case "net":
					// count, score and net take exactly one name; min and max take one or more,
					// each kept as a DefArithMMEntry.
					if (names.Count != 1)
						throw new FormatException(strFunc);
					return new DefArithEntry(strFunc == "count" ? DefArithTypes.count : strFunc == "score" ? DefArithTypes.score : DefArithTypes.NetResponses, names[0]);
				case "min":
				case "max":
					DefArithMinMax damm = new DefArithMinMax(strFunc == "min" ? DefArithTypes.NetResponsesMin : DefArithTypes.NetResponsesMax);
					foreach (string n in names)
						damm.EntryNames.Add(new DefArithMMEntry(n));
					return damm;
			}
			throw new FormatException(strFunc);
		}
	}
}
