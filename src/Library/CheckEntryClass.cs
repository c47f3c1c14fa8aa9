using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library {
	/// <summary>
	/// Checks entries: names, the filters and definitions they name, data locations, renames
	/// and the rules for writing the classic script. Faults go to the log; nothing is thrown.
	/// </summary>
	public static class CheckEntryClass {
		/// <summary>
		/// Which entries besides the one checked are checked again: those it names (Up), those
		/// naming it (Down) or both.
		/// </summary>
		public enum CheckDefDoWhat {
			None,
			Up,
			Down,
			UpAndDown
		}

		/// <summary>
		/// A data code order is the 12 punch positions: 12 different printable characters.
		/// </summary>
		public static bool DataCodeOrderOK(string strOrder) {
			if (strOrder == null || strOrder.Length != 12)
				return false;
			for (int i = 0; i < strOrder.Length; i++)
				if (char.IsWhiteSpace(strOrder[i]) || char.IsControl(strOrder[i]) || strOrder.IndexOf(strOrder[i], i + 1) >= 0)
					return false;
			return true;
		}

		/// <summary>
		/// Checks every entry. On a paste (IsPaste) the names must also be free in PdpMain,
		/// and names may refer to PdpMain's entries.
		/// </summary>
		public static bool CheckBuildAll(bool IsPaste, EntryLog elLog, ProjectDetailsPortable Pdp, ProjectDetailsPortable PdpMain = null) {
			bool bOK = true;
			ProjectDetailsPortable pdpRefs = PdpMain ?? Pdp;
			for (int i = 0; i < Pdp.Entries.Count; i++) {
				Entry e = Pdp.Entries[i];
				if (IsPaste && PdpMain != null && PdpMain != Pdp && PdpMain.Entries.IsNameUsed(e.Name)) {
					elLog.AddFault(e.Name, AllTexts.ERR_Duplicate_Name);
					bOK = false;
				}
				bOK &= CheckBuildEntry(IsPaste, elLog, Pdp, CheckDefDoWhat.None, i + 1, e, pdpRefs);
			}
			return bOK;
		}

		/// <summary>
		/// Checks one entry at EntryBase1: its name, the filters it applies and its definitions.
		/// With Down the entries naming it are checked again too.
		/// </summary>
		public static bool CheckBuildEntry(bool IsPaste, EntryLog elLog, ProjectDetailsPortable Pdp, CheckDefDoWhat cdw, int EntryBase1, Entry entry, ProjectDetailsPortable PdpRefs) {
			bool bOK = CheckName(elLog, Pdp, EntryBase1, entry);
			string strName = entry.Name;
			QueVarEntry qve = entry as QueVarEntry;
			if (qve != null && qve.HasFiltersApplied)
				foreach (BaseFilter bf in qve.FiltersApplied.BaseList)
					bOK &= CheckNamed(elLog, Pdp, PdpRefs, strName, bf.BaseName, AllTexts.ERR_Filter_Missing);
			if (entry is FilterEntry fe) {
				if (fe.dtc == null)
					fe.dtc = new DefTestCollection("");
				bOK &= CheckTests(elLog, Pdp, PdpRefs, strName, EntryBase1, fe.dtc);
			}
			if (entry is VariableEntry ve) {
				if (ve.HasResponseAsValue && ve.dac != null)
					bOK &= CheckDefinitionsClass.CheckBuildArith(elLog, Pdp, strName, EntryBase1, ve.dac, PdpRefs);
				if (ve.ResponseList != null)
					foreach (Response r in ve.ResponseList)
						if (r is VariableResponse vr) {
							if (vr.dtc == null)
								vr.dtc = new DefTestCollection("f");
							bOK &= CheckTests(elLog, Pdp, PdpRefs, strName, EntryBase1, vr.dtc);
						}
			}
			if (entry is QuestionEntry qe) {
				if (qe.EntryPreSelect != null && !qe.EntryPreSelect.ConstantSelect)
					bOK &= CheckNamed(elLog, Pdp, PdpRefs, strName, qe.EntryPreSelect.SelectFromEntryName, AllTexts.ERR_Preselect_Missing);
				if (qe.RoutingAfter != null && qe.RoutingAfter.RoutingType == RoutingTypes.EntryName)
					bOK &= CheckNamed(elLog, Pdp, PdpRefs, strName, qe.RoutingAfter.RoutingText, AllTexts.ERR_Entry_Routing);
				if (qe.strCodeToEntryName != null)
					bOK &= CheckNamed(elLog, Pdp, PdpRefs, strName, qe.strCodeToEntryName, AllTexts.ERR_Entry_CodeTo);
				if (qe.ResponseList != null)
					foreach (Response r in qe.ResponseList)
						if (r is QuestionResponse qr && qr.BaseFilter != null && !string.IsNullOrEmpty(qr.BaseFilter.BaseName))
							bOK &= CheckNamed(elLog, Pdp, PdpRefs, strName, qr.BaseFilter.BaseName, AllTexts.ERR_Filter_Missing);
			}
			if (cdw == CheckDefDoWhat.Up || cdw == CheckDefDoWhat.UpAndDown)
				foreach (string strRef in CheckFilterClass.EntryReferences(entry)) {
					int iAt = Pdp.Entries.EntryFindEntryBase1(strRef);
					if (iAt > 0 && iAt != EntryBase1)
						CheckName(elLog, Pdp, iAt, Pdp.Entries[iAt - 1]);
				}
			if (cdw == CheckDefDoWhat.Down || cdw == CheckDefDoWhat.UpAndDown)
				for (int i = 0; i < Pdp.Entries.Count; i++) {
					Entry eOther = Pdp.Entries[i];
					if (eOther != entry && CheckFilterClass.EntryReferences(eOther).Exists(n => string.Compare(n, strName, true) == 0))
						CheckBuildEntry(IsPaste, elLog, Pdp, CheckDefDoWhat.None, i + 1, eOther, PdpRefs);
				}
			return bOK;
		}

		static bool CheckName(EntryLog elLog, ProjectDetailsPortable Pdp, int EntryBase1, Entry entry) {
			if (string.IsNullOrWhiteSpace(entry.Name)) {
				elLog.AddFault(AllTexts.INF_Entry_Unknown, AllTexts.ERR_Name_Missing);
				return false;
			}
			if (!NameCharsOK(entry.Name) || (Pdp.EntryNameMax > 0 && entry.Name.Length > Pdp.EntryNameMax)) {
				elLog.AddFault(entry.Name, AllTexts.ERR_Name_Chars);
				return false;
			}
			for (int i = 0; i < Pdp.Entries.Count; i++)
				if (i + 1 != EntryBase1 && Pdp.Entries[i] != entry && string.Compare(Pdp.Entries[i].Name, entry.Name, true) == 0) {
					elLog.AddFault(entry.Name, AllTexts.ERR_Name_Duplicate);
					return false;
				}
			return true;
		}

		/// <summary>
		/// Names hold letters, digits, '_' and '%' (grid elements), and start with a letter.
		/// </summary>
		static bool NameCharsOK(string strName) {
			if (!char.IsLetter(strName[0]))
				return false;
			foreach (char c in strName)
				if (!char.IsLetterOrDigit(c) && c != '_' && c != '%')
					return false;
			return true;
		}

		static bool CheckNamed(EntryLog elLog, ProjectDetailsPortable Pdp, ProjectDetailsPortable PdpRefs, string strName, string strRef, string strFault) {
			if (Pdp.Entries.IsNameUsed(strRef) || (PdpRefs != null && PdpRefs.Entries.IsNameUsed(strRef)))
				return true;
			elLog.AddFault(strName, strFault + " " + strRef);
			return false;
		}

		static bool CheckTests(EntryLog elLog, ProjectDetailsPortable Pdp, ProjectDetailsPortable PdpRefs, string strName, int EntryBase1, DefTestCollection dtc) {
			if (!CheckFilterClass.CheckBuildFilterSyntax(elLog, Pdp, strName, EntryBase1, dtc))
				return false;
			bool bOK = CheckFilterClass.CheckBuildFilterRefs(elLog, Pdp, strName, EntryBase1, dtc, PdpRefs);
			if (bOK && PdpRefs == Pdp)
				bOK = CheckFilterClass.CheckBuildFilterOrder(elLog, Pdp, strName, EntryBase1, true, dtc);
			return CheckFilterClass.CheckBuildFilterTidy(elLog, Pdp, strName, EntryBase1, dtc) && bOK;
		}

		/// <summary>
		/// Before the classic script is written: every entry is checked, lists need responses
		/// and answers in the data need a location and width. Faulty entries become the
		/// flagged list.
		/// </summary>
		public static bool PrepareClassicAll(EntryLog elLog, ProjectDetailsPortable Pdp) {
			Pdp.EntryListInfoFlagged = new EntryListInfoCollection();
			for (int i = 0; i < Pdp.Entries.Count; i++) {
				Entry e = Pdp.Entries[i];
				bool bOK = CheckBuildEntry(false, elLog, Pdp, CheckDefDoWhat.None, i + 1, e, Pdp);
				if (e is QueVarEntry qve) {
					if (qve.HasResponseFromList && !qve.HasOnePlusResponses) {
						elLog.AddFault(e.Name, AllTexts.ERR_Missing_Part);
						bOK = false;
					}
					if (qve.HasAnswerInData && qve.DataLocation <= 0) {
						elLog.AddFault(e.Name, AllTexts.ERR_Entry_Location);
						bOK = false;
					}
					if (qve.HasAnswerInData && !qve.IndividualLocations && qve.DataWidth <= 0) {
						elLog.AddFault(e.Name, AllTexts.ERR_Entry_Width);
						bOK = false;
					}
				}
				if (!bOK)
					Pdp.EntryListInfoFlagged.AddKnownBase1(i + 1, e);
			}
			return Pdp.EntryListInfoFlagged.Count == 0;
		}

		/// <summary>
		/// The last data column any entry, the serial or the card number takes. With card data a
		/// location is card * DigitsForCardDivisor + column: iActual is then the last column on
		/// a card, and cards used but not in the project's list are added to cnc.
		/// </summary>
		public static void CheckDataLocationsExtend(EntryLog elLog, ProjectDetailsPortable Pdp, CardNumberCollection cnc, out int iActual) {
			List<int> columns = new List<int>();
			for (int c = 0; c < Pdp.WidthSerial; c++)
				columns.Add(Pdp.LocationSerial + c);
			for (int c = 0; c < Pdp.WidthCard; c++)
				columns.Add(Pdp.LocationCard + c);
			foreach (Entry e in Pdp.Entries)
				foreach (KeyValuePair<int, char> kv in DataColumns(Pdp, e))
					columns.Add(kv.Key);
			iActual = 0;
			foreach (int iCol in columns) {
				if (!Pdp.CardDataFormat) {
					iActual = Math.Max(iActual, iCol);
					continue;
				}
				short card = (short)(iCol / Pdp.DigitsForCardDivisor);
				iActual = Math.Max(iActual, iCol % Pdp.DigitsForCardDivisor);
				if (card > 0 && (Pdp.CardNumberCollection == null || !Pdp.CardNumberCollection.IsThisCardValid(card)) && !cnc.IsThisCardValid(card))
					cnc.Add(new CardNumber(card, CardTypes.TurnInto));
			}
		}

		/// <summary>
		/// Logs entries whose data columns overlap (unless the project allows overlaps).
		/// </summary>
		public static bool CheckDataLocations(EntryLog elLog, ProjectDetailsPortable Pdp, bool LogErrors) {
			bool bOK = true;
			for (int i = 0; i < Pdp.Entries.Count; i++)
				bOK &= CheckDataLocationsForEntry(LogErrors ? elLog : null, Pdp, i + 1, Pdp.Entries[i]);
			return bOK;
		}

		/// <summary>
		/// Logs the first entry before or after this one that uses one of its data columns and
		/// codes, or the serial columns.
		/// </summary>
		public static bool CheckDataLocationsForEntry(EntryLog elLog, ProjectDetailsPortable Pdp, int EntryBase1, Entry entry) {
			if (Pdp.DataLocationTreatment == DataLocationTreatments.Overlap)
				return true;
			List<KeyValuePair<int, char>> mine = DataColumns(Pdp, entry);
			if (mine.Count == 0)
				return true;
			foreach (KeyValuePair<int, char> kv in mine)
				if (Pdp.WidthSerial > 0 && kv.Key >= Pdp.LocationSerial && kv.Key < Pdp.LocationSerial + Pdp.WidthSerial) {
					elLog?.AddFault(entry.Name, AllTexts.ERR_Entry_Location + " " + AllTexts.INF_Serial_Number);
					return false;
				}
			for (int i = 0; i < Pdp.Entries.Count; i++) {
				Entry eOther = Pdp.Entries[i];
				if (eOther == entry || i + 1 == EntryBase1)
					continue;
				foreach (KeyValuePair<int, char> kvOther in DataColumns(Pdp, eOther))
					foreach (KeyValuePair<int, char> kv in mine)
						if (kv.Key == kvOther.Key && (kv.Value == ' ' || kvOther.Value == ' ' || kv.Value == kvOther.Value)) {
							elLog?.AddFault(entry.Name, AllTexts.ERR_Entry_Location + " " + eOther.Name);
							return false;
						}
			}
			return true;
		}

		/// <summary>
		/// The data columns an entry takes, with the code used ( ' ' for the whole column).
		/// </summary>
		static List<KeyValuePair<int, char>> DataColumns(ProjectDetailsPortable Pdp, Entry e) {
			List<KeyValuePair<int, char>> list = new List<KeyValuePair<int, char>>();
			if (!e.HasAnswerInData || e.DataLocation <= 0)
				return list;
			QueVarEntry qve = e as QueVarEntry;
			if (qve == null) {
				list.Add(new KeyValuePair<int, char>(e.DataLocation, ' '));
				return list;
			}
			if (qve.IndividualLocations && qve.HasOnePlusResponses) {
				foreach (Response r in qve.ResponseList)
					if (r is QuestionResponse qr && qr.NeedsDataLocation)
						list.Add(new KeyValuePair<int, char>(qr.DataLocationGet(e.DataLocation), qr.DataCodeAsCharUser));
				return list;
			}
			int iWidth = Math.Max(qve.DataWidth, 1) * Math.Max(qve.DataRepeats, 1);
			for (int c = 0; c < iWidth; c++)
				list.Add(new KeyValuePair<int, char>(e.DataLocation + c, ' '));
			return list;
		}

		/// <summary>
		/// Renames the entries given new names in cic and every reference to them: applied and
		/// response filters, tests, arithmetic, preselection, routing and code-to names. A new
		/// name that is taken or badly formed is logged and skipped. Renamed entries are added
		/// to elicRenamed when given; the selection is set back to elicKeep.
		/// </summary>
		public static bool EntryDoRename(IWin32Window owner, EntryLog elLog, ProjectDetailsPortable Pdp, ChangeInfoCollection cic, EntryListInfoCollection elicRenamed, EntryListInfoCollection elicKeep) {
			Dictionary<string, string> renames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (ChangeInfo ci in cic) {
				if (string.IsNullOrEmpty(ci.NewName) || ci.NewName == ci.OldName)
					continue;
				Entry e = ci.EntryGet ?? Pdp.Entries.GetEntry(ci.OldName);
				if (e == null) {
					elLog.AddFault(ci.OldName, AllTexts.ERR_Entry_Missing);
					continue;
				}
				if ((Pdp.Entries.IsNameUsed(ci.NewName) && string.Compare(ci.NewName, ci.OldName, true) != 0) || !NameCharsOK(ci.NewName)) {
					elLog.AddFault(ci.OldName, AllTexts.ERR_Rename_Duplicate + " " + ci.NewName);
					ci.Type = ChangeInfoTypes.Duplicate;
					continue;
				}
				renames[ci.OldName] = ci.NewName;
				e.Name = ci.NewName;
				ci.Type = ChangeInfoTypes.OK;
				elicRenamed?.AddKnownBase1(Pdp.Entries.EntryFindEntryBase1(e) , e);
			}
			if (renames.Count == 0)
				return false;
			foreach (Entry e in Pdp.Entries)
				RenameReferences(e, renames);
			Pdp.Entries.AddAllToDict();
			if (elicKeep != null)
				Pdp.EntryListInfoSelected = elicKeep;
			return true;
		}

		static string NewName(Dictionary<string, string> renames, string strName) {
			return strName != null && renames.TryGetValue(strName, out string strNew) ? strNew : strName;
		}

		static void RenameReferences(Entry e, Dictionary<string, string> renames) {
			if (e is QueVarEntry qve) {
				if (qve.FiltersApplied != null)
					foreach (BaseFilter bf in qve.FiltersApplied.BaseList)
						bf.BaseName = NewName(renames, bf.BaseName);
				if (qve.ResponseList != null)
					foreach (Response r in qve.ResponseList) {
						if (r is QuestionResponse qr && qr.BaseFilter != null)
							qr.BaseFilter.BaseName = NewName(renames, qr.BaseFilter.BaseName);
						if (r is VariableResponse vr)
							RenameTests(vr.dtc, renames);
					}
			}
			if (e is FilterEntry fe)
				RenameTests(fe.dtc, renames);
			if (e is VariableEntry ve && ve.dac != null) {
				if (ve.dac.Count == 0 && !string.IsNullOrWhiteSpace(ve.dac.Syntax))
					try { CheckDefinitionsClass.ParseArith(ve.dac.Syntax, ve.dac); }
					catch (FormatException) { ve.dac.Clear(); return; }
				foreach (DefArith da in ve.dac) {
					if (da is DefArithEntry dae)
						dae.EntryName = NewName(renames, dae.EntryName);
					if (da is DefArithMinMax damm)
						foreach (DefArithMMEntry mm in damm.EntryNames)
							mm.EntryName = NewName(renames, mm.EntryName);
				}
				ve.dac.ReplaceSyntax();
			}
			if (e is QuestionEntry qe) {
				if (qe.EntryPreSelect != null && !qe.EntryPreSelect.ConstantSelect)
					qe.EntryPreSelect.SelectFromEntryName = NewName(renames, qe.EntryPreSelect.SelectFromEntryName);
				if (qe.RoutingAfter != null && qe.RoutingAfter.RoutingType == RoutingTypes.EntryName)
					qe.RoutingAfter.RoutingText = NewName(renames, qe.RoutingAfter.RoutingText);
				qe.strCodeToEntryName = NewName(renames, qe.strCodeToEntryName);
				if (qe.ResponseList != null)
					foreach (Response r in qe.ResponseList)
						if (r is QuestionResponse qr && qr.RoutingAfter != null && qr.RoutingAfter.RoutingType == RoutingTypes.EntryName)
							qr.RoutingAfter.RoutingText = NewName(renames, qr.RoutingAfter.RoutingText);
			}
		}

		static void RenameTests(DefTestCollection dtc, Dictionary<string, string> renames) {
			if (dtc == null)
				return;
			if (dtc.Count == 0 && !string.IsNullOrWhiteSpace(dtc.Syntax))
				try { CheckFilterClass.ParseTests(dtc.Syntax, dtc); }
				catch (FormatException) { dtc.Clear(); return; }
			foreach (DefTest dt in dtc) {
				if (dt is DefTestEntry dte)
					dte.EntryName = NewName(renames, dte.EntryName);
				if (dt is DefTestValueCompare dtvc)
					dtvc.CompareEntryName = NewName(renames, dtvc.CompareEntryName);
			}
			dtc.ReplaceSyntax();
		}
	}
}
