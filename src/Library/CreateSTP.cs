/*
 * Turns a project's entries and table definitions into tabulation script text and, for most
 * purposes, saves it to strFullPath. SaveScriptAsString writes a control section, then a data
 * section for non-reflect projects via QuestionToSTP, FilterToSTP and VariableToSTP, then,
 * depending on postp, quick tables, the main tables via TableToSTP and a manip section via
 * ManipToSTP. Each emitter builds one line in a scratch StringBuilder and flushes it to the shared
 * sbWholeSTP; CLBreakLineShort and CLTextOut move long lines over early. Pdp.GotoDest is a label
 * counter shared by the emitters and reset at the start. Emitter faults go to the EntryLog and the
 * run continues.
 */
namespace VeldaTro.Britenix.Library
{
	using VeldaTro.Britenix.Portable.Library;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;

	/// <summary>
	/// Holds only constants and static methods, so all state travels in parameters. Several methods
	/// also write back into the objects they read: Pdp.GotoDest and Pdp.UniText, ZeroSuppress on
	/// responses whose text is empty, tc.FiTable, tc.StrRowText, tc.BankCol and the cached
	/// LastBase1 of arithmetic terms.
	/// </summary>
	public class CreateSTP
	{
		/// <summary>
		/// Once the scratch line passes this many characters, CLBreakLineShort flushes it and
		/// starts an indented continuation. CLArithOut uses the same width to decide whether an
		/// expression starts a new line. SaveScriptAsString compares the record length with it and
		/// writes cardcols only when the two differ.
		/// </summary>
		private const int CL_LineShort = 80;

		/// <summary>
		/// Offset from the last break at which CLTextOut begins looking for a place to split a long
		/// text: 80 + 21 = 101 characters, so no split lands nearer than that to the previous one.
		/// </summary>
		private const int CL_SplitAfter = CL_LineShort + 21;

		/// <summary>
		/// CLTextOut forces a split once more than this many characters have been written since the
		/// last break. TableToSTP also uses it as the widest blank count variable, for text rows
		/// wider than 100.
		/// </summary>
		private const int CL_MaxTextLineAll = 250;

		/// <summary>
		/// Characters that get a backtick in front of them in title texts and in CLDefOut character
		/// tests. The quote and '&lt;' also appear here, but both callers double those two before
		/// the backtick branch is reached, so in practice they are doubled and not backticked.
		/// </summary>
		private const string CL_EscapeTitle = @"'<\^*!;[]`";

		/// <summary>
		/// The title set without backslash and caret, used for row and column label texts, which
		/// therefore keep those two characters as they are.
		/// </summary>
		private const string CL_EscapeSide = @"'<*!;[]`";

		/// <summary>
		/// Builds the whole script into strWholeSTP. postp decides which sections appear and
		/// whether the file is written. Tdc may be null for the control and data sections, but the
		/// main tables section reads Tdc.Tdg without a check, so for any purpose other than
		/// CrossTabEntriesAndScreenAndComments a Tdc is needed. Without one, the exception lands in
		/// the catch, which logs it against strFullPath and leaves strWholeSTP empty.
		/// </summary>
		public static void SaveScriptAsString(EntryLog elLog, string strFullPath, ProjectDetailsPortable Pdp, PurposeCLRun postp, TablesDetailsClassic Tdc, out string strWholeSTP)
		{
			// Gives the out parameter a value first, so a caller that sees a logged fault still
			// gets an empty string back and never an unassigned one.
			strWholeSTP = "";
			StringBuilder sbWholeSTP = new StringBuilder();
			// Scratch buffer for the line being built. CLLineOutFromSB empties it after each
			// flush, so it must be empty between steps; text left in it would be glued onto the
			// front of the next line.
			StringBuilder sb = new StringBuilder();
			try
			{
				// Restarts the @E label numbering so that the first filtered entry that needs a
				// jump gets @E1 in this script.
				Pdp.GotoDest = 0;
				// Control section: fixed option lines, then options that depend on project and
				// table settings, closed by "finish control,".
				CLLineOut(sbWholeSTP, "start control,");
				// The title is passed through RemoveSpecialCharsSTP, so anything but letters and
				// digits becomes a space; for example "Q1: Brand" becomes "Q1  Brand".
				if (!string.IsNullOrWhiteSpace(Pdp.ProjectTitle))
					CLLineOut(sbWholeSTP, "* " + RemoveSpecialCharsSTP(Pdp.ProjectTitle) + ",");
				else
					CLLineOut(sbWholeSTP, "* QPSMR Companion export,");
				CLLineOut(sbWholeSTP, "xnottemp,");
				CLLineOut(sbWholeSTP, "shortchartest,");
				CLLineOut(sbWholeSTP, "undefined,");
				CLLineOut(sbWholeSTP, "y,");
				if (Pdp.FarEast)
				{
					CLLineOut(sbWholeSTP, "charset=japan,");
				}
				if (Pdp.TablesNoBOM)
				{
					CLLineOut(sbWholeSTP, "nobom,");
				}
				// Set before any entry is written, because QuestionToSTP reads UniText when
				// deciding whether to write per-response codes as literal characters.
				Pdp.UniText = true;
				CLLineOut(sbWholeSTP, "unitext,");
				// Separator widths 0, 2, 3 and 4 map straight to their own line. Any other width,
				// for example 1 or 5, falls through to the MarkerSep flag, which writes
				// markersep1; if that flag is false, no marker line is written.
				if (Pdp.MaxCharsIdentifiers == 0)
				{
					CLLineOut(sbWholeSTP, "markersep0,");
				}
				else if (Pdp.MaxCharsIdentifiers == 2)
				{
					CLLineOut(sbWholeSTP, "markersep2,");
				}
				else if (Pdp.MaxCharsIdentifiers == 3)
				{
					CLLineOut(sbWholeSTP, "markersep3,");
				}
				else if (Pdp.MaxCharsIdentifiers == 4)
				{
					CLLineOut(sbWholeSTP, "markersep4,");
				}
				else if (Pdp.MarkerSep)
				{
					CLLineOut(sbWholeSTP, "markersep1,");
				}
				// The two screen purposes leave out tidy, and only CrossTabEntriesAndScreen keeps
				// the listing and report files.
				if (postp != PurposeCLRun.CrossTabEntriesAndScreenAndComments && postp != PurposeCLRun.CrossTabEntriesAndScreen)
				{
					CLLineOut(sbWholeSTP, "tidy,");
				}
				if (postp != PurposeCLRun.CrossTabEntriesAndScreen)
				{
					CLLineOut(sbWholeSTP, "nolst,");
					CLLineOut(sbWholeSTP, "norpt,");
				}
				// Only card-format data from non-reflect projects whose record length differs from
				// 80 gets this line; a record length of 100 gives "cardcols=100,".
				if (!Pdp.ProjectIsReflect && Pdp.CardDataFormat && Pdp.RecordLength != CL_LineShort)
				{
					CLLineOut(sbWholeSTP, "cardcols=" + Pdp.RecordLength.ToString() + ",");
				}
				if (Pdp.MinimumToShow > 0)
				{
					CLLineOut(sbWholeSTP, "minshow=" + Pdp.MinimumToShow.ToString() + ",");
				}
				if (Tdc != null)
				{
					if (Tdc.Tdg.IsDataAsCSV)
					{
						CLLineOut(sbWholeSTP, "csvdata,");
					}
					// A null or empty data list writes no data line at all.
					if (Tdc.Tdg.StrRelativeDataNames != null && Tdc.Tdg.StrRelativeDataNames.Count > 0)
					{
						// Reflect projects name their data with idf=, all others with c=.
						if (Pdp.ProjectIsReflect)
							sb.Append("idf=");
						else
							sb.Append("c=");
						// The list file sits next to the script and takes its name, with the
						// extension changed to stpdatalist.
						string strDataListFile = Path.ChangeExtension(strFullPath, "stpdatalist");

						// Several data files on a non-reflect project are written one
						// project-relative path per line into the list file, and the script points
						// to that file as <'path'>. The path inside the quotes is written as it
						// is, without doubling quotes.
						if (Tdc.Tdg.StrRelativeDataNames.Count > 1 && !Pdp.ProjectIsReflect)
						{
							StringBuilder tsb = new StringBuilder();
							foreach (string strData in Tdc.Tdg.StrRelativeDataNames)
							{
								string strFixed = GeneralProject.SetRelativeToProject(Pdp, strData);
								if (Pdp.ProjectIsReflect)
								{
									string strDataExtension = Path.GetExtension(strFixed);
									strFixed = strFixed.Substring(0, strFixed.Length - strDataExtension.Length);
								}
								tsb.Append(strFixed);
								tsb.Append(Environment.NewLine);
							}
							File.WriteAllText(strDataListFile, tsb.ToString());
							sb.Append("<'");
							sb.Append(strDataListFile);
							sb.Append("'>");
						}
						else
						{
							// With one file, or on a reflect project, any old list file is
							// deleted, so it cannot go out of date, and each name is written
							// inline in quotes with inner quotes doubled and ';' after it.
							if (File.Exists(strDataListFile))
							{
								File.Delete(strDataListFile);
							}
							foreach (string strData in Tdc.Tdg.StrRelativeDataNames)
							{
								string strFixed = GeneralProject.SetRelativeToProject(Pdp, strData);
								sb.Append("'");
								if (Pdp.ProjectIsReflect)
								{
									// Reflect data names lose their extension, for example
									// "data\wave1.dat" becomes "data\wave1".
									string strDataExtension = Path.GetExtension(strFixed);
									strFixed = strFixed.Substring(0, strFixed.Length - strDataExtension.Length);
								}
								strFixed = strFixed.Replace("'", "''");
								sb.Append(strFixed);
								sb.Append("';");
							}
							// Drops the ';' after the last name. At least one name was written,
							// because the list count was checked above.
							--sb.Length;
						}
						sb.Append(",");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
				}
				// Picks the output format: XTABML with an optional rounding flag, CSV2 with letter
				// flags, or a plain csv2 line when Tdc is null or another export type is set.
				if (Tdc != null && Tdc.Tdg.Tcet == TableClassicExportType.XTABML)
				{
					sb.Append("xtabml");
					if (Tdc.Tdg.RoundFigures)
					{
						sb.Append("r");
					}
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);
					// notab is added unless text output was asked for or the purpose is
					// CrossTabEntriesAndScreen.
					if (!Tdc.Tdg.OutputTXT && postp != PurposeCLRun.CrossTabEntriesAndScreen)
						CLLineOut(sbWholeSTP, "notab,");
				}
				else if (Tdc != null && Tdc.Tdg.Tcet == TableClassicExportType.CSV2)
				{
					// Flag letters are appended in the fixed order e, g, i, l, m, r, z, each only
					// when its setting is on; with markers blank and rounding on, the line is
					// "csv2er,".
					sb.Append("csv2");
					if (Tdc.Tdg.MarkersEmptyAsBlank)
					{
						sb.Append("e");
					}
					if (Tdc.Tdg.Sos.SigNoticeAsGlobalFooter)
					{
						sb.Append("g");
					}
					if (Tdc.Tdg.OutputInfoLines)
					{
						sb.Append("i");
					}
					if (Tdc.Tdg.ColumnIdentifiersAsRow)
					{
						sb.Append("l");
					}
					if (Tdc.Tdg.MarkersInOwnColumn)
					{
						sb.Append("m");
					}
					if (Tdc.Tdg.RoundFigures)
					{
						sb.Append("r");
					}
					if (Tdc.Tdg.UseZeroFormats)
					{
						sb.Append("z");
					}
					// The decimal settings store 0 for not set and otherwise the places plus one,
					// so the emitted digit is one less: DecimalsForFigures 3 writes "f2", and 0
					// writes nothing.
					if (Tdc.Tdg.DecimalsForFigures > 0)
					{
						sb.Append("f" + (Tdc.Tdg.DecimalsForFigures - 1).ToString());
					}
					if (Tdc.Tdg.DecimalsForPercentages > 0)
					{
						sb.Append("p" + (Tdc.Tdg.DecimalsForPercentages - 1).ToString());
					}
					if (Tdc.Tdg.DecimalsForStats > 0)
					{
						sb.Append("o" + (Tdc.Tdg.DecimalsForStats - 1).ToString());
					}
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);
					if (!Tdc.Tdg.OutputTXT)
					{
						CLLineOut(sbWholeSTP, "notab,");
					}
				}
				else
				{
					CLLineOut(sbWholeSTP, "csv2,");
				}
				// The comments purpose gets ce; every other purpose gets cep.
				if (postp == PurposeCLRun.CrossTabEntriesAndScreenAndComments)
					CLLineOut(sbWholeSTP, "ce,");
				else
					CLLineOut(sbWholeSTP, "cep,");
				// Page length and width from the global layout; the tables section repeats the
				// same two values as f=lpp and f=spl.
				sb.Append("rptlpp=");
				sb.Append(Pdp.GlobalLayoutValues.ValueTabsLength.ToString());
				sb.Append(",");
				CLLineOutFromSB(sb, sbWholeSTP);
				sb.Append("rptspl=");
				sb.Append(Pdp.GlobalLayoutValues.ValueTabsWidth.ToString());
				sb.Append(",");
				CLLineOutFromSB(sb, sbWholeSTP);
				CLLineOut(sbWholeSTP, "firstpage,");
				CLLineOut(sbWholeSTP, "finish control,");

				CLLineOut(sbWholeSTP, "");

				// Defaults to every entry; the comments purpose cuts this down before the data
				// section loop.
				int NumberOfEntries = Pdp.Entries.Count;

				// Reflect projects get no data section; their filters and variables are defined
				// later, inside the tables section.
				if (!Pdp.ProjectIsReflect)
				{
					bool bWithCSV = false;
					if (Tdc != null && Tdc.Tdg != null && Tdc.Tdg.IsDataAsCSV)
					{
						bWithCSV = true;
					}

					CLLineOut(sbWholeSTP, "start data,");
					bool bWithText;
					// Lists each card number followed by a comma, in brackets when the card is
					// normally read, then where the card number sits; two cards, 1 normally read
					// and 2 not, at width 1 in column 79 give "card numbers (1),2, in column 79,".
					if (Pdp.CardDataFormat)
					{
						sb.Append("card numbers ");
						foreach (CardNumber cardNumber in Pdp.CardNumberCollection)
						{
							if (cardNumber.CardType == CardTypes.NormallyRead)
							{
								sb.Append('(');
								sb.Append(cardNumber.CardNumberValue.ToString());
								sb.Append(')');
							}
							else
							{
								sb.Append(cardNumber.CardNumberValue.ToString());
							}
							sb.Append(',');
						}
						if (Pdp.WidthCard > 1)
						{
							sb.Append(" in columns ");
							sb.Append(Pdp.LocationCard);
							sb.Append('-');
							sb.Append(Pdp.LocationCardEnd);
						}
						else
						{
							sb.Append(" in column ");
							sb.Append(Pdp.LocationCard);
						}
						sb.Append(',');
						CLLineOutFromSB(sb, sbWholeSTP);
					}
					else if (!bWithCSV)
					{
						if (Pdp.BinaryDataFormat)
						{
							CLLineOut(sbWholeSTP, "card characters binary " + Pdp.RecordLength.ToString() + ",");
						}
						else
						{
							CLLineOut(sbWholeSTP, "card characters " + Pdp.RecordLength.ToString() + ",");
						}
					}

					// A CSV header, when present, is quoted and escaped as title text, but the
					// $start-end location is written in both the CSV and fixed cases.
					if (Pdp.WidthSerial > 0)
					{
						sb.Append("serial number ");
						if (bWithCSV && !string.IsNullOrWhiteSpace(Pdp.SerialCSVHeader))
						{
							sb.Append("'");
							CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, Pdp.SerialCSVHeader);
							sb.Append("' ");
						}
						sb.Append("in $");
						sb.Append(Pdp.LocationSerial);
						sb.Append('-');
						sb.Append(Pdp.LocationSerialEnd);
						sb.Append(',');
						CLLineOutFromSB(sb, sbWholeSTP);
					}
					// Writes the project's code order, then every character of the full code set
					// that is not in it yet. With a full set "abc" and a project order "ca", the
					// line is "order cab,".
					sb.Append("order ");
					sb.Append(Pdp.DataCodeOrder);
					string strCodesAll = EntryConstants.StrDataCodeOrderAll;
					for (int i = 0; i < strCodesAll.Length; ++i)
					{
						char c = strCodesAll[i];
						if (Pdp.DataCodeOrder.IndexOf(c) < 0)
						{
							sb.Append(c);
						}
					}
					sb.Append(',');
					CLLineOutFromSB(sb, sbWholeSTP);

					CLLineOut(sbWholeSTP, "if $xierr/n0, goto finish,");
					CLLineOut(sbWholeSTP, "f=dbl/nwfs/anf/adf/abf/atf/ifbu/ess/sma'+'/smb'+',");

					CLLineOut(sbWholeSTP, "");

					// In the comments purpose only entries up to and including
					// Tdc.LastQuestionIndex get definitions, and Tdc must not be null here.
					if (postp == PurposeCLRun.CrossTabEntriesAndScreenAndComments)
						NumberOfEntries = Tdc.LastQuestionIndex + 1;

					// Response labels go inline in the definition only for the two
					// cross-tab-entries purposes and when old-style labels are off; otherwise each
					// entry gets separate x, v or h label lines.
					bWithText = ((postp == PurposeCLRun.CrossTabEntriesAndScreen || postp == PurposeCLRun.CrossTabEntries) && !Pdp.OldStyleLabelsSTP);
					// Entry types other than question, filter and variable write nothing.
					for (int i = 0; i < NumberOfEntries; ++i)
					{
						Entry entry = Pdp.Entries[i];
						switch (entry.EntryType)
						{
							case EntryTypes.Question:
								QuestionToSTP(elLog, Pdp, Tdc, postp, (QuestionEntry)entry, sbWholeSTP, bWithText);
								break;
							case EntryTypes.Filter:
								FilterToSTP(elLog, Pdp, (FilterEntry)entry, sbWholeSTP);
								break;
							case EntryTypes.Variable:
								VariableToSTP(elLog, Pdp, postp, (VariableEntry)entry, sbWholeSTP);
								break;
						}
					}

					// The comments purpose puts the global header and the global filter into the
					// data section, with a write line after the filter that jumps past records the
					// filter rejects.
					if (postp == PurposeCLRun.CrossTabEntriesAndScreenAndComments)
					{
						CLLineOut(sbWholeSTP, "f=dbl,");
						GlobalHeaderToSTP(Tdc, sbWholeSTP);
						if (Tdc.Tdg.DtcGlobalFilter != null)
						{
							sb.Append("ul ");
							CLDefOut(sb, Tdc.Tdg.DtcGlobalFilter);
							sb.Append(", go to finish,");
							CLLineOutFromSB(sb, sbWholeSTP);
							CLLineOut(sbWholeSTP, "write,");
						}
						CLLineOut(sbWholeSTP, "");
					}

					CLLineOut(sbWholeSTP, "finish data,");
				}

				// Quick tables: one table per question (skipping information-on-screen and
				// transparent ones) and per variable, numbered through the [+n] counter that
				// starts at 0. Filters get no table here.
				if (postp == PurposeCLRun.CrossTabEntriesAndScreen)
				{
					CLLineOut(sbWholeSTP, "");
					CLLineOut(sbWholeSTP, "start tables,");
					CLLineOut(sbWholeSTP, "f=nwfs,");
					CLLineOut(sbWholeSTP, "[*set n = 0]");
					CLLineOut(sbWholeSTP, "");
					for (int i = 0; i < NumberOfEntries; ++i)
					{
						Entry entry = Pdp.Entries[i];
						switch (entry.EntryType)
						{
							case EntryTypes.Question:
								QuestionEntry qe = entry as QuestionEntry;
								if (qe != null && qe.AnswerType != AnswerType.InformationOnScreen && qe.AnswerType != AnswerType.Transparent)
								{
									sb.Append("t #[+n] = ");
									sb.Append(CLNameOutFull(qe.Name));
									sb.Append(" * ,");
									CLLineOutFromSB(sb, sbWholeSTP);
								}
								break;
							case EntryTypes.Variable:
								VariableEntry ve = (entry as VariableEntry);
								if (ve != null)
								{
									sb.Append("t #[+n] = ");
									sb.Append(CLNameOutFull(ve.Name));
									sb.Append(" * ,");
									CLLineOutFromSB(sb, sbWholeSTP);
								}
								break;
						}
					}
					CLLineOut(sbWholeSTP, "");
					CLLineOut(sbWholeSTP, "finish tables,");
				}

				// The main tables section is written for every purpose except the comments
				// purpose.
				if (postp != PurposeCLRun.CrossTabEntriesAndScreenAndComments)
				{
					bool bWithManip = false;

					CLLineOut(sbWholeSTP, "");
					CLLineOut(sbWholeSTP, "start tables,");
					CLLineOut(sbWholeSTP, "f=nwfs,");
					CLLineOut(sbWholeSTP, "f=psv,");
					CLLineOut(sbWholeSTP, "global bt# = 'All respondents',");
					sb.Append("f=lpp");
					sb.Append(Pdp.GlobalLayoutValues.ValueTabsLength.ToString());
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);
					sb.Append("f=spl");
					sb.Append(Pdp.GlobalLayoutValues.ValueTabsWidth.ToString());
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);

					GlobalHeaderToSTP(Tdc, sbWholeSTP);

					// Reflect projects define their filters and variables here, since they had no
					// data section. Questions are not defined here.
					if (Pdp.ProjectIsReflect)
					{
						for (int i = 0; i < NumberOfEntries; ++i)
						{
							Entry entry = Pdp.Entries[i];
							switch (entry.EntryType)
							{
								case EntryTypes.Filter:
									FilterToSTP(elLog, Pdp, (FilterEntry)entry, sbWholeSTP);
									break;
								case EntryTypes.Variable:
									VariableToSTP(elLog, Pdp, postp, (VariableEntry)entry, sbWholeSTP);
									break;
							}
						}
					}

					// Weighting is selected only when tables are weighted and a weight name is
					// set.
					if (!Tdc.Tdg.Unweighted && !string.IsNullOrWhiteSpace(Tdc.Tdg.StrGlobalWeightName))
					{
						sb.Append("select wr ");
						sb.Append(CLNameOutFull(Tdc.Tdg.StrGlobalWeightName));
						sb.Append(",");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
					CLLineOut(sbWholeSTP, "f=dbl,");
					if (Tdc.Tdg.DtcGlobalFilter != null)
					{
						sb.Append("ul ");
						CLDefOut(sb, Tdc.Tdg.DtcGlobalFilter);
						sb.Append(", go to finish,");
						CLLineOutFromSB(sb, sbWholeSTP);
					}

					// fiGlobal is the project default format array updated with the global format
					// list; each table starts from its own copy of it.
					FormatInfo[] fiGlobal;
					GlobalFormatsToSTP(Pdp, Tdc, sbWholeSTP, out fiGlobal);

					// strLastName makes a table whose name matches the one just before it an
					// overlay, so TableToSTP skips its titles and, for banked and new grid tables,
					// its first round.
					string strLastName = null;
					int LastTrailerLevel = 0;
					foreach (TableClassic tc in Tdc.TcList)
					{
						if (tc.IsSpecial)
						{
							if (tc.Tct == TableClassicType.SpecialTabHeader)
							{
								// The sheet name is trimmed and loses all spaces, so " Sheet A "
								// becomes "SheetA" inside the header.
								sb.Append("%jh = '");
								CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, tc.StrSpecial);
								if (!string.IsNullOrWhiteSpace(tc.StrSheet))
								{
									sb.Append("<&sheet=");
									sb.Append(tc.StrSheet.Trim().Replace(" ", ""));
									sb.Append(">");
								}
								sb.Append("',");
								CLLineOutFromSB(sb, sbWholeSTP);
							}
							else if (tc.Tct == TableClassicType.SpecialTabFooter)
							{
								sb.Append("%jf = '");
								CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, tc.StrSpecial);
								sb.Append("',");
								CLLineOutFromSB(sb, sbWholeSTP);
							}
						}
						else if (tc.IsSyntax)
						{
							// Manip syntax lines are held back for the manip section; other syntax
							// lines are copied here as they stand.
							if (tc.Tct == TableClassicType.ManipSyntax)
							{
								bWithManip = true;
							}
							else
							{
								CLLineOut(sbWholeSTP, tc.StrSyntax);
							}
						}
						else
						{
							// A manip table is still written here, where TableToSTP gives it nitb
							// and no weight, and it also turns the manip section on.
							if (tc.Tct == TableClassicType.ManipTab)
							{
								bWithManip = true;
							}
							bool Overlay = false;
							if (strLastName != null && tc.StrName == strLastName)
							{
								Overlay = true;
							}
							strLastName = tc.StrName;
							// A filter line is written only when the trailer level changes, and
							// manip tables never change it. Tables with levels 0, 2, 2, 0 get
							// "filter $level/2," before the second table and "filter off," before
							// the fourth.
							if (tc.Tct != TableClassicType.ManipTab && tc.TrailerLevel != LastTrailerLevel)
							{
								LastTrailerLevel = tc.TrailerLevel;
								if (LastTrailerLevel <= 0)
								{
									CLLineOut(sbWholeSTP, "filter off,");
								}
								else
								{
									CLLineOut(sbWholeSTP, "filter $level/" + LastTrailerLevel.ToString() + ",");
								}
							}
							TableToSTP(elLog, Pdp, fiGlobal, tc, Overlay, sbWholeSTP);
						}
					}
					// Makes sure a level filter does not stay on past the last table.
					if (LastTrailerLevel > 0)
					{
						CLLineOut(sbWholeSTP, "filter off,");
					}
					CLLineOut(sbWholeSTP, "");
					CLLineOut(sbWholeSTP, "finish tables,");

					// Second pass over the same list, so manip syntax and manip tables come out in
					// their original order.
					if (bWithManip)
					{
						CLLineOut(sbWholeSTP, "");
						CLLineOut(sbWholeSTP, "start manip,");
						foreach (TableClassic tc in Tdc.TcList)
						{
							if (tc.IsSyntax)
							{
								if (tc.Tct == TableClassicType.ManipSyntax)
								{
									CLLineOut(sbWholeSTP, tc.StrSyntax);
								}
							}
							else if (tc.Tct == TableClassicType.ManipTab)
							{
								ManipToSTP(elLog, Pdp, tc, sbWholeSTP);
							}
						}
						CLLineOut(sbWholeSTP, "finish manip,");
					}
				}

				// strWholeSTP is filled only once the whole text is built, so a fault before this
				// point leaves it empty.
				strWholeSTP = sbWholeSTP.ToString();
				// CrossTabEntries and SyntaxOnly only return the text. Every other purpose writes
				// UTF-8 with a byte order mark, whatever nobom was set to in the control section.
				if (postp != PurposeCLRun.CrossTabEntries && postp != PurposeCLRun.SyntaxOnly)
				{
					File.WriteAllText(strFullPath, strWholeSTP, new UTF8Encoding(true, false));
				}
			}
			catch (Exception ex)
			{
				// If the file write itself fails, strWholeSTP already holds the full text even
				// though a fault is logged.
				elLog.AddFault(strFullPath, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// Writes %jh and %jht when either a global header or a main sheet name is set, and %jf
		/// when a footer is set. CLTextOut may flush lines of its own into sbWholeSTP while the
		/// header is being built. The sheet name goes into the line without escaping.
		/// </summary>
		private static void GlobalHeaderToSTP(TablesDetailsClassic Tdc, StringBuilder sbWholeSTP)
		{
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrWhiteSpace(Tdc.Tdg.StrGlobalHeader) || !string.IsNullOrWhiteSpace(Tdc.Tdg.Sos.StrMainSheet))
			{
				sb.Append("%jh='");
				if (!string.IsNullOrWhiteSpace(Tdc.Tdg.StrGlobalHeader))
				{
					CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, Tdc.Tdg.StrGlobalHeader);
				}
				if (!string.IsNullOrWhiteSpace(Tdc.Tdg.Sos.StrMainSheet))
				{
					sb.Append("   <jc><&sheet=");
					sb.Append(Tdc.Tdg.Sos.StrMainSheet);
					sb.Append(">',");
				}
				else
				{
					sb.Append("   <jc>',");
				}
				CLLineOutFromSB(sb, sbWholeSTP);
				// %jht always takes the header text without the sheet; when only a sheet name is
				// set, CLTextOut writes its empty marker "<1>" in place of the text.
				sb.Append("%jht='");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, Tdc.Tdg.StrGlobalHeader);
				sb.Append("   <jc>',");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			if (!string.IsNullOrWhiteSpace(Tdc.Tdg.StrGlobalFooter))
			{
				sb.Append("%jf='");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, Tdc.Tdg.StrGlobalFooter);
				sb.Append("   <jc>',");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
		}

		/// <summary>
		/// Copies the defaults first so that updating with the global list leaves Pdp.FiDefaults
		/// untouched. A failed update shows a stop message but still returns the array, and the f=
		/// line is written whenever the list has entries.
		/// </summary>
		private static void GlobalFormatsToSTP(ProjectDetailsPortable Pdp, TablesDetailsClassic Tdc, StringBuilder sbWholeSTP, out FormatInfo[] fiGlobal)
		{
			fiGlobal = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
			if (Tdc.Tdg.FsListGlobal != null)
			{
				if (!HandleFormats.FormatArrayUpdateFromList(fiGlobal, Tdc.Tdg.FsListGlobal))
				{
					MessageBox.Show(AllTexts.ERR_Format_Error, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
			if (Tdc.Tdg.FsListGlobal != null && Tdc.Tdg.FsListGlobal.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("f=");
				sb.Append(Tdc.Tdg.FsListGlobal.ToString());
				sb.Append(",");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
		}

		/// <summary>
		/// Writes one question: an optional filter prefix or jump, a declaration with its data
		/// location and responses, an xt title line, label lines when labels are not inline, then a
		/// blank line and any closing jump label. Exceptions are logged against the question name;
		/// lines already flushed stay in sbWholeSTP.
		/// </summary>
		private static void QuestionToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, TablesDetailsClassic Tdc, PurposeCLRun postp, QuestionEntry qe, StringBuilder sbWholeSTP, bool WithText)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				bool bWithCSV = (Tdc != null && Tdc.Tdg.IsDataAsCSV);
				// Information-on-screen and transparent questions become a single "! " comment
				// line; comment text backticks only square brackets.
				if (qe.AnswerType == AnswerType.InformationOnScreen || qe.AnswerType == AnswerType.Transparent)
				{
					sb.Append("! ");
					if (Pdp.QuestionNames)
					{
						CLTextOut(sb, sbWholeSTP, TextTypesOut.Comment, qe.NameAndTextCL);
					}
					else
					{
						CLTextOut(sb, sbWholeSTP, TextTypesOut.Comment, qe.Text);
					}
					CLLineOutFromSB(sb, sbWholeSTP);
					return;
				}
				bool bApplied = false;
				// With more than 1000 responses the filter becomes a jump, "ul def, goto @E5,"
				// when GotoDest was 4, with "@E5," written after the labels. Smaller questions get
				// an "if def, " line flushed on its own, ahead of the declaration.
				if (qe.HasFiltersApplied)
				{
					string strDef = CLAppliedDef(qe);
					if (!string.IsNullOrWhiteSpace(strDef))
					{
						if (qe.NumberOfResponses() > 1000)
						{
							bApplied = true;
							sb.Append("ul ");
							sb.Append(strDef);
							sb.Append(", goto @E");
							sb.Append((++Pdp.GotoDest).ToString());
							sb.Append(",");
							CLLineOutFromSB(sb, sbWholeSTP);
						}
						else
						{
							sb.Append("if ");
							sb.Append(strDef);
							sb.Append(", ");
							CLLineOutFromSB(sb, sbWholeSTP);
						}
					}
				}
				// CSV text answers are first declared with a width capped at MaxCharsCL; a data
				// width of 300 with MaxCharsCL 200 gives "(200)".
				if (bWithCSV && qe.AnswerType == AnswerType.OpenNumericText)
				{
					sb.Append("dc ");
					sb.Append(CLNameOutFull(qe.Name));
					sb.Append("(");
					if (Pdp.MaxCharsCL < qe.DataWidth)
					{
						sb.Append(Pdp.MaxCharsCL.ToString());
					}
					else
					{
						sb.Append(qe.DataWidth.ToString());
					}
					sb.Append("),");
					CLLineOutFromSB(sb, sbWholeSTP);
				}
				// OpenNumeric wider than 9 columns is declared with dj, narrower with di. Answer
				// types not listed get no keyword and start straight with the name.
				switch (qe.AnswerType)
				{
					case AnswerType.Category:
						sb.Append("ds ");
						break;
					case AnswerType.MultipleResponse:
						sb.Append("dm ");
						break;
					case AnswerType.OpenNumeric:
						if (qe.DataWidth > 9)
						{
							sb.Append("dj ");
						}
						else
						{
							sb.Append("di ");
						}
						break;
					case AnswerType.OpenInteger:
					case AnswerType.Rank:
						sb.Append("di ");
						break;
					case AnswerType.OpenChar:
						sb.Append("dw ");
						break;
					case AnswerType.OpenNumericText:
						sb.Append("dc ");
						break;
				}
				sb.Append(CLNameOutFull(qe.Name));
				sb.Append(" = ");
				if (qe.HasResponseFromList)
				{
					// Two different ways of saying the entry comes from the data
					if (qe.DataWidth > 0 | bWithCSV)
					{
						sb.Append('$');
						// CSV data uses "$*" plus an optional quoted header. Fixed data uses the
						// column range, and multiple response adds "*repeats", so columns 10 to 12
						// with 3 repeats give "$10-12*3/".
						if (bWithCSV)
						{
							sb.Append('*');
							if (!string.IsNullOrWhiteSpace(qe.CSVHeader))
							{
								sb.Append("'");
								CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.CSVHeader);
								sb.Append("'");
							}
						}
						else
						{
							sb.Append(qe.DataLocation.ToString());
							sb.Append('-');
							sb.Append(qe.DataLocationEnd.ToString());

							if (qe.AnswerType == AnswerType.MultipleResponse)
							{
								sb.Append('*');
								sb.Append(qe.DataRepeats.ToString());
							}
						}
						sb.Append('/');
						if (qe.ResponseList.Count > 0)
						{
							if (WithText)
							{
								// Each response gets its own line: first the previous line is
								// flushed, then an indent, its number or e, r or f for
								// reject-embedded, reject-supplemental and print-only, then the
								// quoted label.
								bool bGap = false;
								int RankLevelNow = 0;
								for (int i = 0; i < qe.ResponseList.Count; ++i)
								{
									Response qr = qe.ResponseList[i];
									CLLineOutFromSB(sb, sbWholeSTP);

									// bGap becomes true once any response has a score. Since it is
									// only read on the last response, it ends up meaning that at
									// least one response is scored.
									if (!double.IsNaN(qr.Score))
										bGap = true;

									sb.Append("   ");
									if (qr.RejectEmbedded)
									{
										sb.Append('e');
									}
									else if (qr.RejectSupplemental)
									{
										sb.Append('r');
									}
									else if (qr.PrintOnly)
									{
										sb.Append('f');
									}
									else
									{
										sb.Append(qr.ResponseNumber.ToString());
									}
									sb.Append(":'");
									string strResponse = qr.Text;
									if (string.IsNullOrEmpty(qr.Text))
									{
										// An empty label becomes "<?> " plus the 1-based position,
										// and the response itself is marked ZeroSuppress, which
										// stays set on the object and shows as <z> in its label
										// markup.
										strResponse = "<?> " + (i + 1).ToString();
										qr.ZeroSuppress = true;
									}

									QuestionResponseTextToSTP(elLog, Pdp, qe, qr, TableColOrRow.Row_, sbWholeSTP, sb, strResponse, ref RankLevelNow);

									// With means shown as a question, the last label gets one more
									// ';'-separated part holding the question text with <e><a>,
									// inside the same quoted label.
									if (bGap && Pdp.MeansAsQuestion && i == qe.ResponseList.Count - 1)
									{
										sb.Append(';');
										CLLineOutFromSB(sb, sbWholeSTP);
										sb.Append('\t');
										if (Pdp.QuestionNames)
										{
											CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.NameAndTextCL);
										}
										else
										{
											CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.Text);
										}
										sb.Append("<e><a>");
									}

									sb.Append("',");
								}
								CLLineOutFromSB(sb, sbWholeSTP);
							}
							else
							{
								// Without inline text, response numbers collapse into ranges;
								// RSpan of -1 means no range is open. Numbers 1, 2, 3, 5 and then
								// a reject give "1-3,5,e,", because the gap at 5 flushes "1-3,"
								// and the reject flushes "5," before its own letter.
								int RSpan = -1;
								int RSpanLast = -1;
								foreach (Response qr in qe.ResponseList)
								{
									if (qr.RejectEmbedded)
									{
										CLRespNumRange(sb, ref RSpan, ref RSpanLast);
										sb.Append("e,");
									}
									else if (qr.RejectSupplemental)
									{
										CLRespNumRange(sb, ref RSpan, ref RSpanLast);
										sb.Append("r,");
									}
									else if (qr.PrintOnly)
									{
										CLRespNumRange(sb, ref RSpan, ref RSpanLast);
										sb.Append("f,");
									}
									else
									{
										if (RSpan < 0)
										{
											RSpan = qr.ResponseNumber;
											RSpanLast = qr.ResponseNumber;
										}
										else if (RSpanLast == qr.ResponseNumber - 1)
										{
											RSpanLast = qr.ResponseNumber;
										}
										else
										{
											CLRespNumRange(sb, ref RSpan, ref RSpanLast);
											RSpan = qr.ResponseNumber;
											RSpanLast = qr.ResponseNumber;
										}
									}
									CLBreakLineShort(sb, sbWholeSTP);
								}
								// Writes the range still open after the loop; if none is open,
								// nothing is added.
								CLRespNumRange(sb, ref RSpan, ref RSpanLast);
							}
						}
						else
						{
							// An empty list still needs one response, so a single false
							// placeholder is written.
							if (WithText)
							{
								sb.Append("f:'false',");
							}
							else
							{
								sb.Append("f,");
							}
						}
					}
					else if (qe.ResponseList.Count > 0)
					{
						// With unicode text and per-response locations, each response writes its
						// own column and its code as a quoted literal character and is never
						// merged into a range.
						bool bUniOut = Pdp.UniText && qe.IndividualLocations;
						if (WithText)
						{
							int RankLevelNow = 0;
							for (int i = 0; i < qe.ResponseList.Count; ++i)
							{
								QuestionResponse qr = (QuestionResponse)qe.ResponseList[i];
								CLLineOutFromSB(sb, sbWholeSTP);
								sb.Append("   ");
								if (qr.RejectEmbedded)
								{
									sb.Append('e');
								}
								else if (qr.RejectSupplemental)
								{
									sb.Append('r');
								}
								else if (qr.PrintOnly)
								{
									sb.Append('f');
								}
								else if (bUniOut)
								{
									int LocationHere = qr.DataLocationGet(qe.DataLocation);
									sb.Append('$');
									sb.Append(LocationHere.ToString());
									sb.Append("/'");
									sb.Append(qr.DataCodeAsCharReal);
									sb.Append("'");
								}
								else
								{
									// DataCodeAsIntBase1 is used as a 1-based index into
									// DataCodeOrder, so with order "0123" a value of 3 writes '2'.
									int LocationHere = qr.DataLocationGet(qe.DataLocation);
									int CodeBase1 = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
									sb.Append('$');
									sb.Append(LocationHere.ToString());
									sb.Append('/');
									sb.Append(Pdp.DataCodeOrder[CodeBase1 - 1]);
								}
								sb.Append(":'");
								string strResponse = qr.Text;
								if (string.IsNullOrEmpty(qr.Text))
								{
									strResponse = "<?> " + (i + 1).ToString();
									qr.ZeroSuppress = true;
								}
								QuestionResponseTextToSTP(elLog, Pdp, qe, qr, TableColOrRow.Row_, sbWholeSTP, sb, strResponse, ref RankLevelNow);
								sb.Append("',");
							}
							CLLineOutFromSB(sb, sbWholeSTP);
						}
						else
						{
							// Groups responses that share a column and have consecutive code
							// positions. With order "abc", codes 1, 2, 3 in column 12 and code 1
							// in column 13 give "$12/a-c,$13/a,". The first response opens its
							// range through the last branch below, since CLRespCodeRange writes
							// nothing while StartCode is 0.
							int RSpan = 0;
							int RSpanLast = 0;
							int Column = -1;
							foreach (QuestionResponse qr in qe.ResponseList)
							{
								if (qr.RejectEmbedded)
								{
									// In unicode mode no range is ever open, so there is nothing
									// to flush before the letter.
									if (!bUniOut)
										CLRespCodeRange(Pdp, sb, ref Column, ref RSpan, ref RSpanLast);
									sb.Append("e,");
								}
								else if (qr.RejectSupplemental)
								{
									if (!bUniOut)
										CLRespCodeRange(Pdp, sb, ref Column, ref RSpan, ref RSpanLast);
									sb.Append("r,");
								}
								else if (qr.PrintOnly)
								{
									if (!bUniOut)
										CLRespCodeRange(Pdp, sb, ref Column, ref RSpan, ref RSpanLast);
									sb.Append("f,");
								}
								else
								{
									int LocationHere = qr.DataLocationGet(qe.DataLocation);
									if (bUniOut)
									{
										sb.Append('$');
										sb.Append(LocationHere.ToString());
										sb.Append("/'");
										sb.Append(qr.DataCodeAsCharReal);
										sb.Append("',");
									}
									else if (RSpan < 0)
									{
										Column = LocationHere;
										RSpan = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
										RSpanLast = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
									}
									else if (LocationHere == Column && RSpanLast == qr.DataCodeAsIntBase1(Pdp.DataCodeOrder) - 1)
									{
										RSpanLast = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
									}
									else
									{
										CLRespCodeRange(Pdp, sb, ref Column, ref RSpan, ref RSpanLast);
										Column = LocationHere;
										RSpan = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
										RSpanLast = qr.DataCodeAsIntBase1(Pdp.DataCodeOrder);
									}
								}
								CLBreakLineShort(sb, sbWholeSTP);
							}
							if (!bUniOut)
								CLRespCodeRange(Pdp, sb, ref Column, ref RSpan, ref RSpanLast);
						}
					}
					else
					{
						if (WithText)
						{
							sb.Append("f:'false',");
						}
						else
						{
							sb.Append("f,");
						}
					}
				}
				else
				{
					// Or the entry is there in the data at the required length
					sb.Append('$');
					if (bWithCSV)
					{
						sb.Append('*');
						if (!string.IsNullOrWhiteSpace(qe.CSVHeader))
						{
							sb.Append("'");
							CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.CSVHeader);
							sb.Append("'");
						}
					}
					else
					{
						sb.Append(qe.DataLocation.ToString());
						sb.Append('-');
						if (qe.AnswerType == AnswerType.OpenNumericText)
						{
							// Text answers wider than MaxCharsCL are cut at that width: columns 20
							// to 319 with a limit of 200 give "$20-219".
							if (qe.DataLocationEnd - qe.DataLocation + 1 > Pdp.MaxCharsCL)
							{
								sb.Append((qe.DataLocation + Pdp.MaxCharsCL - 1).ToString());
							}
							else
							{
								sb.Append(qe.DataLocationEnd.ToString());
							}
						}
						else
						{
							sb.Append(qe.DataLocationEnd.ToString());
						}
					}
					sb.Append(',');
				}
				// Ends the declaration, then writes the title line with an xt label.
				CLLineOutFromSB(sb, sbWholeSTP);
				sb.Append("xt ");
				sb.Append(CLNameOutFull(qe.Name));
				sb.Append(" = '");
				if (Pdp.QuestionNames)
				{
					CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.NameAndTextCL);
				}
				else
				{
					CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.Text);
				}
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);

				// Value answers get a single average label only when means are shown as questions;
				// otherwise nothing follows the title.
				if (qe.HasResponseAsValue)
				{
					if (Pdp.MeansAsQuestion)
					{
						sb.Append(" x ");
						sb.Append(CLNameOutFull(qe.Name));
						sb.Append(" = '");
						if (Pdp.QuestionNames)
						{
							CLTextOut(sb, sbWholeSTP, TextTypesOut.Row, qe.NameAndTextCL);
						}
						else
						{
							CLTextOut(sb, sbWholeSTP, TextTypesOut.Row, qe.Text);
						}
						sb.Append("<e><a>;Average',");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
				}
				else if (qe.HasResponseFromList && !WithText)
				{
					if (qe.ResponseList.Count > 0)
					{
						bool bFillStats = false;
						bool bSecondLevel = false;
						// Calls TidyIdentifier on every response before checking ColIdentifier, so
						// the check sees the tidied value. Any non-space identifier asks for a
						// two-level label layout.
						for (int i = 0; i < qe.ResponseList.Count; ++i)
						{
							Response qr = qe.ResponseList[i];
							if (!double.IsNaN(qr.Score))
								bFillStats = true;
							qr.TidyIdentifier();
							if (qr.ColIdentifier != ' ')
								bSecondLevel = true;
						}
						TableColOrRow StatsAs = TableColOrRow.Stats;
						// A two-level layout, or scores shown as a question, gets a v line of
						// column headings and then an h line of row labels; otherwise a single x
						// line is written. Labels are split by ';' and each one after the first
						// starts a new line with a tab.
						if (bSecondLevel || (bFillStats && Pdp.MeansAsQuestion))
						{
							StatsAs = TableColOrRow.ColumnHeadingFromP;
							sb.Append(" v ");
							sb.Append(CLNameOutFull(qe.Name));
							sb.Append(" = '");
							int RankLevelNow = 0;
							for (int i = 0; i < qe.ResponseList.Count; ++i)
							{
								Response qr = qe.ResponseList[i];
								// The heading drops the identifier from the text, but the empty
								// check still looks at the full text.
								string strResponseText = qr.RemoveIdentifierFromText();
								if (string.IsNullOrEmpty(qr.Text))
								{
									strResponseText = "<?> " + (i + 1).ToString();
									qr.ZeroSuppress = true;
								}
								QuestionResponseTextToSTP(elLog, Pdp, qe, qr, StatsAs, sbWholeSTP, sb, strResponseText, ref RankLevelNow);
								if (i < qe.ResponseList.Count - 1)
								{
									sb.Append(';');
									CLLineOutFromSB(sb, sbWholeSTP);
									sb.Append('\t');
								}
							}

							if (bFillStats && Pdp.MeansAsQuestion)
							{
								sb.Append(';');
								CLLineOutFromSB(sb, sbWholeSTP);
								sb.Append('\t');
								if (Pdp.QuestionNames)
								{
									CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.NameAndTextCL);
								}
								else
								{
									CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, qe.Text);
								}
								sb.Append("<e><a>");
							}

							sb.Append("',");
							CLLineOutFromSB(sb, sbWholeSTP);
							StatsAs = TableColOrRow.RowsFromResponse;
							sb.Append(" h ");
						}
						else
						{
							StatsAs = TableColOrRow.Row_;
							sb.Append(" x ");
						}
						sb.Append(CLNameOutFull(qe.Name));
						sb.Append(" = '");
						int RankLevelNow2 = 0;
						for (int i = 0; i < qe.ResponseList.Count; ++i)
						{
							Response qr = qe.ResponseList[i];
							string strResponseText = qr.Text;
							if (string.IsNullOrEmpty(qr.Text))
							{
								strResponseText = "<?> " + (i + 1).ToString();
								qr.ZeroSuppress = true;
							}
							QuestionResponseTextToSTP(elLog, Pdp, qe, qr, StatsAs, sbWholeSTP, sb, strResponseText, ref RankLevelNow2);

							if (i < qe.ResponseList.Count - 1)
							{
								sb.Append(';');
								CLLineOutFromSB(sb, sbWholeSTP);
								sb.Append('\t');
							}
						}

						sb.Append("',");
						CLLineOutFromSB(sb, sbWholeSTP);

					}
					else
					{
						// An empty list writes a single "No responses" label.
						sb.Append(" x ");
						sb.Append(CLNameOutFull(qe.Name));
						sb.Append(" = 'No responses'");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
				}
				CLLineOut(sbWholeSTP, "");
				if (bApplied)
				{
					sb.Append("@E");
					sb.Append(Pdp.GotoDest.ToString());
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);
				}
			}
			catch (Exception ex)
			{
				elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// Appends the markup for one response label in a fixed order: page throw, escaped text,
		/// score, base marker, rank group tags, then suppress, no-figures and zero-suppress.
		/// RankLevelNow is carried by reference through one label list and only goes up. Every
		/// response below the highest level opened so far gets a &lt;gNp&gt; for each level above
		/// its own, so with RankLevelNow 3 a level 1 response gets "&lt;g2p&gt;&lt;g3p&gt;". Levels
		/// of 1 or less use the g1 tags and never raise RankLevelNow.
		/// </summary>
		private static void QuestionResponseTextToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, QuestionEntry qe, Response qr, TableColOrRow tcor, StringBuilder sbWholeSTP, StringBuilder sb, string StrText, ref int RankLevelNow)
		{
			try
			{
				if (qr.PageThrow)
				{
					sb.Append("<p>");
				}
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Row, StrText);
				if (qr.ScoreAsText != null)
				{
					sb.Append("<v");
					sb.Append(qr.ScoreAsText);
					sb.Append('>');
				}
				if (qr.BaseForFollowing)
					sb.Append("<b>");
				if (qr.RankLevel > 1)
				{
					if (qr.RankBegin)
					{
						sb.Append("<g" + qr.RankLevel.ToString() + "b>");
						if (qr.RankLevel > RankLevelNow)
							RankLevelNow = qr.RankLevel;
					}
					if (qr.RankEnd)
					{
						sb.Append("<g" + qr.RankLevel.ToString() + "e>");
					}
				}
				else
				{
					if (qr.RankBegin)
						sb.Append("<g1b>");
					if (qr.RankEnd)
						sb.Append("<g1e>");
				}
				if (RankLevelNow > 1)
				{
					for (int RLLoop = 2; RLLoop <= RankLevelNow; ++RLLoop)
					{
						if (RLLoop > qr.RankLevel)
						{
							sb.Append("<g" + RLLoop.ToString() + "p>");
						}
					}
				}
				if (qr.Suppress)
					sb.Append("<s>");
				if (qr.NoFigures)
					sb.Append("<x>");
				if (qr.ZeroSuppress)
					sb.Append("<z>");
			}
			catch (Exception ex)
			{
				elLog.AddFault(qe.Name, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// Same markup as QuestionResponseTextToSTP, plus &lt;c&gt; for a sum response and
		/// &lt;q&gt; for an ignored one, placed in that order around the rank tags.
		/// </summary>
		private static void VariableResponseTextToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, VariableEntry ve, Response vr, TableColOrRow tcor, StringBuilder sbWholeSTP, StringBuilder sb, string StrText, ref int RankLevelNow)
		{
			try
			{
				if (vr.PageThrow)
				{
					sb.Append("<p>");
				}
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Row, StrText);
				if (vr.ScoreAsText != null)
				{
					sb.Append("<v");
					sb.Append(vr.ScoreAsText);
					sb.Append('>');
				}
				if (vr.BaseForFollowing)
					sb.Append("<b>");
				if (vr.Sum)
					sb.Append("<c>");
				if (vr.RankLevel > 1)
				{
					if (vr.RankBegin)
					{
						sb.Append("<g" + vr.RankLevel.ToString() + "b>");
						if (vr.RankLevel > RankLevelNow)
							RankLevelNow = vr.RankLevel;
					}
					if (vr.RankEnd)
					{
						sb.Append("<g" + vr.RankLevel.ToString() + "e>");
					}
				}
				else
				{
					if (vr.RankBegin)
						sb.Append("<g1b>");
					if (vr.RankEnd)
						sb.Append("<g1e>");
				}
				if (RankLevelNow > 1)
				{
					for (int RLLoop = 2; RLLoop <= RankLevelNow; ++RLLoop)
					{
						if (RLLoop > vr.RankLevel)
						{
							sb.Append("<g" + RLLoop.ToString() + "p>");
						}
					}
				}
				if (vr.Ignore)
					sb.Append("<q>");
				if (vr.Suppress)
					sb.Append("<s>");
				if (vr.NoFigures)
					sb.Append("<x>");
				if (vr.ZeroSuppress)
					sb.Append("<z>");
			}
			catch (Exception ex)
			{
				elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// A filter becomes a single-response declaration from its test collection, an xt title and
		/// an x label, both using the filter text.
		/// </summary>
		private static void FilterToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, FilterEntry fe, StringBuilder sbWholeSTP)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("ds ");
				sb.Append(CLNameOutFull(fe.Name));
				sb.Append('=');
				CLDefOut(sb, fe.dtc);
				sb.Append(',');
				CLLineOutFromSB(sb, sbWholeSTP);
				sb.Append("xt ");
				sb.Append(CLNameOutFull(fe.Name));
				sb.Append(" = '");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, fe.Text);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);
				sb.Append(" x ");
				sb.Append(CLNameOutFull(fe.Name));
				sb.Append(" = '");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, fe.Text);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);
				CLLineOut(sbWholeSTP, "");
			}
			catch (Exception ex)
			{
				elLog.AddFault(fe.Name, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// Writes one derived variable. Case-insensitive and undefined-as-zero options are switched
		/// on just before it and off just after, so they apply to this variable only. Filtered
		/// variables with more than 100 responses, not 1000 as for questions, use a jump label.
		/// </summary>
		private static void VariableToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, PurposeCLRun postp, VariableEntry ve, StringBuilder sbWholeSTP)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				if (ve.IgnoreCase)
				{
					CLLineOut(sbWholeSTP, "f=icc,");
				}
				if (ve.UndefinedAsZero)
				{
					CLLineOut(sbWholeSTP, "f=uza,");
				}
				bool bApplied = false;
				if (ve.HasFiltersApplied)
				{
					string strDef = CLAppliedDef(ve);
					if (!string.IsNullOrWhiteSpace(strDef))
					{
						if (ve.NumberOfResponses() > 100)
						{
							bApplied = true;
							sb.Append("ul ");
							sb.Append(strDef);
							sb.Append(", goto @E");
							sb.Append((++Pdp.GotoDest).ToString());
							sb.Append(",");
							CLLineOutFromSB(sb, sbWholeSTP);
						}
						else
						{
							sb.Append("if ");
							sb.Append(strDef);
							sb.Append(", ");
							CLLineOutFromSB(sb, sbWholeSTP);
						}
					}
				}
				// OpenNumeric variables are always declared with dj; integer and rank types get no
				// keyword here.
				switch (ve.AnswerType)
				{
					case AnswerType.OpenNumericText:
						sb.Append("dc ");
						break;
					case AnswerType.Category:
						sb.Append("ds ");
						break;
					case AnswerType.MultipleResponse:
						sb.Append("dm ");
						break;
					case AnswerType.OpenNumeric:
						sb.Append("dj ");
						break;
					case AnswerType.OpenChar:
						sb.Append("dw ");
						break;
				}
				sb.Append(CLNameOutFull(ve.Name));
				sb.Append(" = ");

				if (ve.HasResponseFromList)
				{
					if (ve.ResponseList.Count > 0)
					{
						// Multiple DtcSingleEntryCount with ranges
						bool bBlockOpen = false;
						bool bRangeSet = false;
						long LastValue = 0;
						long LastEnd = 0;
						string StrLastName = "";
						// A run grows only while each value equals the last end plus one and the
						// entry name stays the same. Tests X=1, X=2, X=3, then Y=5 write "$X/1-3,"
						// and then Y's own definition; a new run can only start from the response
						// after the one that broke it. The last response never opens a run, and
						// when it extends one, the range is written and the loop stops.
						for (int i = 0; i < ve.ResponseList.Count; ++i)
						{
							VariableResponse vr = (VariableResponse)ve.ResponseList[i];
							DefTestValue dtv = vr.dtc.OnlySingleEntryRef;
							if (dtv != null)
							{
								if (bBlockOpen)
								{
									if (dtv.TestValue == LastEnd + 1 && dtv.EntryName == StrLastName)
									{
										LastEnd = dtv.TestValue;
										if (i < ve.ResponseList.Count - 1)
										{
											continue;
										}
										else
										{
											bRangeSet = true;
										}
									}
								}
								else
								{
									if (i < ve.ResponseList.Count - 1)
									{
										bBlockOpen = true;
										LastValue = dtv.TestValue;
										LastEnd = LastValue;
										StrLastName = dtv.EntryName;
										continue;
									}
								}
							}
							if (bBlockOpen)
							{
								sb.Append('$');
								sb.Append(CLNameOut(StrLastName));
								sb.Append('/');
								if (LastEnd == LastValue)
								{
									sb.Append(LastValue.ToString());
								}
								else
								{
									sb.Append(LastValue.ToString());
									sb.Append("-");
									sb.Append(LastEnd.ToString());
								}
								sb.Append(",");
								// The three trailing spaces separate definitions on one line and
								// are trimmed off only when CLBreakLineShort flushes the line.
								sb.Append("   ");
								CLBreakLineShort(sb, sbWholeSTP);
								bBlockOpen = false;
								if (bRangeSet)
									break;
							}
							CLDefOut(sb, vr.dtc);
							sb.Append(",");
							sb.Append("   ");
							CLBreakLineShort(sb, sbWholeSTP);
						}
					}
					else
					{
						sb.Append("f,");
					}
				}
				else if (ve.AnswerType == AnswerType.OpenNumericText)
				{
					// A text variable without responses starts as an empty string.
					sb.Append("'',");
				}
				else // ArithmeticOnly
				{
					// "0+" goes in front when undefined-as-zero is on and the arithmetic is a
					// single entry reference.
					if (ve.UndefinedAsZero && ve.dac.Count == 1 && (ve.dac[0]).ArithRefersToEntry)
					{
						sb.Append("0+");
					}
					CLArithOut(elLog, Pdp, sb, sbWholeSTP, ve.dac);
					sb.Append(',');
					CLBreakLineShort(sb, sbWholeSTP);
				}

				CLLineOutFromSB(sb, sbWholeSTP);
				sb.Append("xt ");
				sb.Append(CLNameOutFull(ve.Name));
				sb.Append(" = '");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, ve.Text);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);

				// A base text line is written only for purposes that save the file, and only when
				// the applied filters produce a non-empty base text.
				if (postp != PurposeCLRun.CrossTabEntries && postp != PurposeCLRun.SyntaxOnly)
				{
					if (ve.FiltersApplied != null)
					{
						string BaseNameUse = Pdp.Entries.BaseTextUse(ve.FiltersApplied);
						if (!string.IsNullOrEmpty(BaseNameUse))
						{
							sb.Append("bt ");
							sb.Append(CLNameOutFull(ve.Name));
							sb.Append(" = '");
							CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, BaseNameUse);
							sb.Append("',");
							CLLineOutFromSB(sb, sbWholeSTP);
						}
					}
				}

				if (ve.HasResponseAsValue)
				{
					if (Pdp.MeansAsQuestion)
					{
						sb.Append(" x ");
						sb.Append(CLNameOutFull(ve.Name));
						sb.Append(" = '");
						CLTextOut(sb, sbWholeSTP, TextTypesOut.Row, ve.Text);
						sb.Append("<e><a>;Average',");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
				}
				else if (ve.HasResponseFromList)
				{
					if (ve.ResponseList.Count > 0)
					{
						bool bFillStats = false;
						bool bSecondLevel = false;
						for (int i = 0; i < ve.ResponseList.Count; ++i)
						{
							Response qr = ve.ResponseList[i];
							if (!double.IsNaN(qr.Score))
								bFillStats = true;
							qr.TidyIdentifier();
							if (qr.ColIdentifier != ' ')
								bSecondLevel = true;
						}
						TableColOrRow StatsAs = TableColOrRow.Stats;
						if (bSecondLevel || (bFillStats && Pdp.MeansAsQuestion))
						{
							StatsAs = TableColOrRow.ColumnHeadingFromP;
							sb.Append(" v ");
							sb.Append(CLNameOutFull(ve.Name));
							sb.Append(" = '");
							int RankLevelNow = 0;
							for (int i = 0; i < ve.ResponseList.Count; ++i)
							{
								Response qr = ve.ResponseList[i];
								string strResponseText = qr.RemoveIdentifierFromText();
								if (string.IsNullOrEmpty(qr.Text))
								{
									strResponseText = "<?> " + (i + 1).ToString();
									qr.ZeroSuppress = true;
								}
								VariableResponseTextToSTP(elLog, Pdp, ve, qr, StatsAs, sbWholeSTP, sb, strResponseText, ref RankLevelNow);
								if (i < ve.ResponseList.Count - 1)
								{
									sb.Append(';');
									CLLineOutFromSB(sb, sbWholeSTP);
									sb.Append('\t');
								}
							}
							if (bFillStats && Pdp.MeansAsQuestion)
							{
								sb.Append(';');
								CLLineOutFromSB(sb, sbWholeSTP);
								sb.Append('\t');
								if (Pdp.QuestionNames)
								{
									CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, ve.NameAndTextCL);
								}
								else
								{
									CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, ve.Text);
								}
								sb.Append("<e><a>");
							}
							sb.Append("',");
							CLLineOutFromSB(sb, sbWholeSTP);
							StatsAs = TableColOrRow.RowsFromResponse;
							sb.Append(" h ");
						}
						else
						{
							StatsAs = TableColOrRow.Row_;
							sb.Append(" x ");
						}
						sb.Append(CLNameOutFull(ve.Name));
						sb.Append(" = '");
						int RankLevelNow2 = 0;
						for (int i = 0; i < ve.ResponseList.Count; ++i)
						{
							VariableResponse qr = (VariableResponse)ve.ResponseList[i];
							string strResponseText = qr.Text;
							if (string.IsNullOrEmpty(qr.Text))
							{
								strResponseText = "<?> " + (i + 1).ToString();
								qr.ZeroSuppress = true;
							}
							VariableResponseTextToSTP(elLog, Pdp, ve, qr, StatsAs, sbWholeSTP, sb, strResponseText, ref RankLevelNow2);
							if (i < ve.ResponseList.Count - 1)
							{
								sb.Append(';');
								CLLineOutFromSB(sb, sbWholeSTP);
								sb.Append('\t');
							}
						}
						sb.Append("',");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
					else
					{
						sb.Append(" x ");
						sb.Append(CLNameOutFull(ve.Name));
						sb.Append(" = 'No responses'");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
				}
				// Closes the jump opened above, using the GotoDest value raised when the jump was
				// written.
				if (bApplied)
				{
					sb.Append("@E");
					sb.Append(Pdp.GotoDest.ToString());
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);
				}
				if (ve.IgnoreCase)
				{
					CLLineOut(sbWholeSTP, "f=nicc,");
				}
				if (ve.UndefinedAsZero)
				{
					CLLineOut(sbWholeSTP, "f=nuza,");
				}
				CLLineOut(sbWholeSTP, "");
			}
			catch (Exception ex)
			{
				elLog.AddFault(ve.Name, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// Writes one table. It copies the global formats into tc.FiTable and applies the table's
		/// own list, then follows one of two paths. Old grids get a built break entry and two lines
		/// for each grid entry, then return. All other tables go through up to three rounds of t
		/// lines, with a further block for each response when the table is a new grid. Exceptions
		/// are logged under the table name.
		/// </summary>
		private static void TableToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, FormatInfo[] fiGlobal, TableClassic tc, bool Overlay, StringBuilder sbWholeSTP)
		{
			try
			{
				tc.FiTable = HandleFormats.CopyFormatArray(fiGlobal);
				FormatSettingList fsl = tc.FsList;
				if (fsl != null)
				{
					if (!HandleFormats.FormatArrayUpdateFromList(tc.FiTable, fsl))
					{
						MessageBox.Show(AllTexts.ERR_Format_Error, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}

				StringBuilder sb = new StringBuilder();
				string strGridRowName = null;
				string StrRowsStart = "";
				string StrRowsEnd = "";
				string StrFilterText;
				string StrFilterDef;
				bool bFilterBlockOpen;

				if (tc.IsOldGrid)
				{
					EntryCollection ecGrid;
					List<string> listTexts = new List<string>();
					int NumberFound;
					NumberFound = GetGridRowEntries(Pdp, tc.StrRowName, out ecGrid, out listTexts);
					// With no matching grid entries the table is logged as failed and nothing is
					// written for it.
					if (NumberFound == 0)
					{
						elLog.AddFault(AllTexts.INF_Table_Table + " " + tc.StrName, AllTexts.ERR_Save_Fail);
						return;
					}

					string strGridBaseText = CLGetGridBaseText(Pdp, ecGrid);

					// The break entry takes the row prefix plus "__BREAK", so "Q5" gives
					// "Q5__BREAK", declared as a multiple response with one "t," per grid entry.
					strGridRowName = tc.StrRowName + "__BREAK";

					sb.Append("dm " + CLNameOutFull(strGridRowName) + " = ");
					for (int i = 0; i < NumberFound; ++i)
						sb.Append("t,");
					CLLineOutFromSB(sb, sbWholeSTP);
					sb.Append("h " + CLNameOutFull(strGridRowName) + " = '");
					if (string.IsNullOrWhiteSpace(tc.StrColHeaderText))
						sb.Append("...");
					else
						CLTextOut(sb, sbWholeSTP, TextTypesOut.Column, tc.StrColHeaderText);
					sb.Append("\\");
					CLLineOutFromSB(sb, sbWholeSTP);
					// The common start and end lengths are cut from each entry text to give its
					// label; with lengths 5 and 0, "Q5 - Taste" gives "Taste".
					ParseGeneral.ScanTexts(listTexts, out StrRowsStart, out StrRowsEnd);
					int StrRowsStartLength = StrRowsStart.Length;
					int StrRowsEndLength = StrRowsEnd.Length;
					bool bVariableNames = false;
					// Only grids of 26 entries or fewer can get per-label names, and only when
					// format slot 168 holds a positive number; the names are the lowercased
					// GetExcelColumnName results for positions 1, 2 and so on.
					if (NumberFound <= 26)
					{
						FormatInfoNumeric fin = tc.FiTable[168] as FormatInfoNumeric;
						if (fin != null && fin.ValueLong > 0)
						{
							bVariableNames = true;
						}
					}
					for (int i = 0; i < NumberFound; ++i)
					{
						string strCategory = listTexts[i].Substring(StrRowsStartLength, listTexts[i].Length - StrRowsStartLength - StrRowsEndLength);
						CLTextOut(sb, sbWholeSTP, TextTypesOut.Column, strCategory);
						if (bVariableNames)
						{
							sb.Append("*(");
							sb.Append(ExcelCellNames.GetExcelColumnName(i + 1).ToLower());
							sb.Append(")");
						}
						// The last label closes the quoted list with "',"; the others are
						// separated by ';'.
						if (i == NumberFound - 1)
						{
							sb.Append("',");
						}
						else
						{
							sb.Append(";");
						}
						CLLineOutFromSB(sb, sbWholeSTP);
					}
					sb.Append("t #");
					sb.Append(CLTableNameOut(tc.StrName));

					// Old grid tables always get nitb, added after any of the table's own formats.
					if (tc.FsList != null)
					{
						sb.Append(" (f=");
						sb.Append(tc.FsList.ToString());
						sb.Append("/nitb");
						sb.Append(")");
					}
					else
					{
						sb.Append(" (f=nitb)");
					}
					sb.Append(" = ");
					sb.Append(CLNameOutFull(ecGrid[0].Name));
					sb.Append(" * ");
					sb.Append(CLNameOutFull(strGridRowName));
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);

					// A row text is built only when none is set: the common start without a
					// trailing " -", the separator text, and the common end. It is stored on the
					// table, so later runs keep it.
					string strRowsStartTidied = StrRowsStart;
					if (StrRowsStart.EndsWith(" -"))
					{
						strRowsStartTidied = StrRowsStart.Substring(0, StrRowsStart.Length - 2);
					}
					if (string.IsNullOrWhiteSpace(tc.StrRowText))
					{
						tc.StrRowText = strRowsStartTidied + " " + AllTexts.INF_Separator_More + " " + StrRowsEnd;
					}

					CLTableFilter(elLog, Pdp, tc, strGridBaseText, out StrFilterDef, out StrFilterText);
					TableTitleToSTP(elLog, Pdp, tc, StrFilterText, sbWholeSTP);

					if (!string.IsNullOrWhiteSpace(StrFilterDef))
					{
						sb.Append("if ");
						sb.Append(StrFilterDef);
						sb.Append(", then,");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
					// For each grid entry, a per-entry filter block is opened when rows take their
					// filter from responses. Two lines then cross the entry with 0 and with its
					// 1-based position, so the third entry gives "* 0" and "* 3", each followed by
					// the weight when one is set.
					for (int i = 0; i < NumberFound; ++i)
					{
						bFilterBlockOpen = false;
						if (tc.TcfRows == TableClassicFilters.AsRowResponse || tc.TcfRows == TableClassicFilters.AsColResponse)
						{
							if (ecGrid[i] != null && ecGrid[i].IsQuestionOrVariable)
							{
								QueVarEntry qve = (QueVarEntry)ecGrid[i];
								if (qve.HasFiltersApplied)
								{
									string strDef = CLAppliedDef(qve);
									if (!string.IsNullOrWhiteSpace(strDef))
									{
										if (!string.IsNullOrWhiteSpace(strDef))
										{
											sb.Append("  if ");
											sb.Append(strDef);
											sb.Append(", then,");
											CLLineOutFromSB(sb, sbWholeSTP);
											bFilterBlockOpen = true;
										}
									}
								}
							}
						}
						sb.Append("    t #");
						sb.Append(CLTableNameOut(tc.StrName));
						sb.Append(" = ");
						sb.Append(CLNameOutFull(ecGrid[i].Name));
						sb.Append(" * ");
						sb.Append("0");
						if (tc.EntryWeight != null)
						{
							sb.Append(" + ");
							sb.Append(CLNameOutFull(tc.EntryWeight.Name));
						}
						sb.Append(",");
						CLLineOutFromSB(sb, sbWholeSTP);
						sb.Append("    t #");
						sb.Append(CLTableNameOut(tc.StrName));
						sb.Append(" = ");
						sb.Append(CLNameOutFull(ecGrid[i].Name));
						sb.Append(" * ");
						sb.Append((i + 1).ToString());
						if (tc.EntryWeight != null)
						{
							sb.Append(" + ");
							sb.Append(CLNameOutFull(tc.EntryWeight.Name));
						}
						sb.Append(",");
						CLLineOutFromSB(sb, sbWholeSTP);
						if (bFilterBlockOpen)
						{
							sb.Append("  endif,");
							CLLineOutFromSB(sb, sbWholeSTP);
						}
					}
					if (!string.IsNullOrWhiteSpace(StrFilterDef))
					{
						sb.Append("endif,");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
					// Old grid tables end here and do not use the round-based code below.
					return;
				}
				// Text rows are counted through a temporary text variable whose width depends on
				// the data width: 20 up to 20 columns, 100 up to 100 and 250 beyond, so a width of
				// 50 gives xccc100. It is first declared as that many blanks and then set from the
				// entry.
				string StrCountDef = null;
				if (tc.EntryRow != null && tc.EntryRow.AnswerType == AnswerType.OpenNumericText)
				{
					QueVarEntry qve = tc.EntryRow as QueVarEntry;
					if (qve != null)
					{
						int TabWidth = 20;
						if (qve.DataWidth > 100)
							TabWidth = CL_MaxTextLineAll;
						else if (qve.DataWidth > 20)
							TabWidth = 100;
						StrCountDef = "xccc" + TabWidth.ToString();
						sb.Append("dc $");
						sb.Append(StrCountDef);
						sb.Append(" = '");
						sb.Append(' ', TabWidth);
						sb.Append("',");
						CLLineOutFromSB(sb, sbWholeSTP);
						sb.Append("dc $");
						sb.Append(StrCountDef);
						sb.Append(" = ");
						sb.Append(CLNameOutFull(qve.Name));
						sb.Append(",");
						CLLineOutFromSB(sb, sbWholeSTP);
					}
				}
				CLTableFilter(elLog, Pdp, tc, null, out StrFilterDef, out StrFilterText);
				// Without a column entry a bank column cannot apply, so BankCol is cleared and the
				// table takes the plain single-round path.
				if (tc.EntryCol == null)
				{
					tc.BankCol = 0;
				}
				bFilterBlockOpen = false;
				// Round 0 writes the main crossing with formats and titles. Plain tables stop
				// there, with an inline "if filter," in front. Banked tables add round 1, an if
				// block on the bank code crossed with that code, and round 2, a crossing with 0;
				// both stay inside the block, which is closed at the end. New grids use round 1
				// only to open the filter block and then stop.
				for (int round = 0; round < 3; ++round)
				{
					if (round == 0)
					{
						if (tc.BankCol == 0 && !tc.IsNewGrid && !string.IsNullOrWhiteSpace(StrFilterDef))
						{
							sb.Append("if ");
							sb.Append(StrFilterDef);
							sb.Append(",");
							CLBreakLineShort(sb, sbWholeSTP);
						}
						// An overlay of a banked or new grid table skips its first crossing and
						// titles.
						if ((tc.BankCol != 0 || tc.IsNewGrid) && Overlay)
						{
							continue;
						}
					}
					else
					{
						if (tc.BankCol == 0 && !tc.IsNewGrid)
						{
							break;
						}
					}
					if (round == 1)
					{
						if (tc.IsNewGrid)
						{
							if (string.IsNullOrWhiteSpace(StrFilterDef))
							{
								break;
							}
							sb.Append("if ");
							sb.Append(StrFilterDef);
							sb.Append(", then,");
							CLLineOutFromSB(sb, sbWholeSTP);
							bFilterBlockOpen = true;
							break;
						}
						else
						{
							if (string.IsNullOrWhiteSpace(StrFilterDef))
							{
								sb.Append("if ");
								sb.Append(CLNameOutFull(tc.EntryCol.Name));
								sb.Append("/");
								sb.Append(tc.BankCol.ToString());
								sb.Append(", then,");
								// When the if text is short it is not flushed here, so the if and
								// the t line that follows end up on one output line.
								CLBreakLineShort(sb, sbWholeSTP);
								bFilterBlockOpen = true;
							}
							else
							{
								sb.Append("if ");
								sb.Append(StrFilterDef);
								sb.Append(". ");
								sb.Append(CLNameOutFull(tc.EntryCol.Name));
								sb.Append("/");
								sb.Append(tc.BankCol.ToString());
								sb.Append(", then,");
								CLBreakLineShort(sb, sbWholeSTP);
								bFilterBlockOpen = true;
							}
						}
					}
					sb.Append("t #");
					sb.Append(CLTableNameOut(tc.StrName));
					// Formats are given only in round 0; manip, banked and new grid tables also
					// get nitb.
					if (round == 0)
					{
						if (tc.FsList != null)
						{
							sb.Append(" (f=");
							sb.Append(tc.FsList.ToString());
							if (tc.Tct == TableClassicType.ManipTab || tc.BankCol != 0 || tc.IsNewGrid)
							{
								sb.Append("/nitb");
							}
							sb.Append(")");
						}
						else if (tc.Tct == TableClassicType.ManipTab || tc.BankCol != 0 || tc.IsNewGrid)
						{
							sb.Append(" (f=nitb)");
						}
					}
					sb.Append(" = ");
					// A transposed new grid with row responses swaps the two entries, crossing the
					// column entry with the row entry.
					if (tc.IsNewGrid && tc.Transpose && tc.IsRowResponses)
					{
						sb.Append(CLNameOutFull(tc.EntryCol.Name));
					}
					else if (tc.EntryRow != null)
					{
						// Text rows use the count variable limited by MaxRows; other rows with
						// MaxRows above 0 are limited the same way, and value or text rows
						// otherwise take an '@' prefix.
						if (tc.EntryRow.AnswerType == AnswerType.OpenNumericText)
						{
							sb.Append("$");
							sb.Append(StrCountDef);
							sb.Append("(");
							sb.Append(tc.MaxRows.ToString());
							sb.Append(")");
						}
						else if (tc.MaxRows > 0)
						{
							sb.Append(CLNameOutFull(tc.EntryRow.Name));
							sb.Append("(");
							sb.Append(tc.MaxRows.ToString());
							sb.Append(")");
						}
						else
						{
							if (tc.IsRowAValueOrText)
							{
								sb.Append("@");
							}
							sb.Append(CLNameOutFull(tc.EntryRow.Name));
						}
					}
					sb.Append(" * ");
					if (round == 1)
					{
						sb.Append(tc.BankCol.ToString());
					}
					else if (round == 2)
					{
						sb.Append("0");
					}
					else if (tc.IsNewGrid && tc.Transpose && tc.IsRowResponses)
					{
						sb.Append(CLNameOutFull(tc.EntryRow.Name));
					}
					else if (tc.EntryCol != null)
					{
						sb.Append(CLNameOutFull(tc.EntryCol.Name));
					}
					// Manip tables never get a weight on this path.
					if (tc.EntryWeight != null && tc.Tct != TableClassicType.ManipTab)
					{
						sb.Append(" + ");
						sb.Append(CLNameOutFull(tc.EntryWeight.Name));
					}
					sb.Append(",");
					CLLineOutFromSB(sb, sbWholeSTP);

					// Titles follow only the first crossing, and overlays get none.
					if (round == 0 && !Overlay)
					{
						TableTitleToSTP(elLog, Pdp, tc, StrFilterText, sbWholeSTP);
					}

				}

				// Each column response with an entry test opens its own if block with two
				// crossings, using 0 and the response's position among all responses, so the third
				// response writes "* 3" even when earlier ones were skipped. The block is indented
				// three spaces when an outer filter block is open.
				if (tc.IsNewGrid)
				{
					string StrIfPrefix = "";
					if (bFilterBlockOpen)
						StrIfPrefix = "   ";
					VariableEntry qve = tc.EntryCol as VariableEntry;
					if (qve != null && qve.HasOnePlusResponses)
					{
						int RespNo = 0;
						foreach (VariableResponse vr in qve.ResponseList)
						{
							++RespNo;
							if (vr.dtc != null)
							{
								DefTestEntry dte = vr.dtc.GetFirstWithEntry();
								if (dte != null)
								{
									sb.Append(StrIfPrefix);
									sb.Append("if ");
									CLDefOut(sb, vr.dtc);
									sb.Append(", then,");
									CLLineOutFromSB(sb, sbWholeSTP);

									Entry TryEntry = Pdp.FindEntry(dte.EntryName);
									QueVarEntry qveInner = TryEntry as QueVarEntry;
									// A text entry first refreshes the count variable from that
									// entry.
									if (qveInner != null && qveInner.AnswerType == AnswerType.OpenNumericText)
									{
										sb.Append(StrIfPrefix);
										sb.Append("dc $");
										sb.Append(StrCountDef);
										sb.Append(" = ");
										sb.Append(CLNameOutFull(qveInner.Name));
										sb.Append(",");
										CLLineOutFromSB(sb, sbWholeSTP);
									}

									// Transposed tables put the number before the entry, "0 * $X"
									// and "3 * $X"; the others put it after, "$X * 0" and "$X *
									// 3".
									if (tc.Transpose && tc.IsRowResponses)
									{
										for (int rc = 0; rc < 2; ++rc)
										{
											sb.Append(StrIfPrefix);
											sb.Append("   t #");
											sb.Append(CLTableNameOut(tc.StrName));
											sb.Append(" = ");
											if (rc == 0)
											{
												sb.Append("0");
											}
											else
											{
												sb.Append(RespNo.ToString());
											}
											sb.Append(" * ");
											QueVarEntry qveCol = TryEntry as QueVarEntry;
											if (qveCol != null)
											{
												sb.Append(CLNameOutFull(qveCol.Name));

											}
											if (tc.EntryWeight != null)
											{
												sb.Append(" + ");
												sb.Append(CLNameOutFull(tc.EntryWeight.Name));
											}
											sb.Append(",");
											CLLineOutFromSB(sb, sbWholeSTP);
										}
									}
									else
									{
										for (int rc = 0; rc < 2; ++rc)
										{
											sb.Append(StrIfPrefix);
											sb.Append("   t #");
											sb.Append(CLTableNameOut(tc.StrName));
											sb.Append(" = ");
											QueVarEntry qveRow = TryEntry as QueVarEntry;
											if (qveRow != null)
											{
												if (qveRow.AnswerType == AnswerType.OpenNumericText)
												{
													sb.Append("$");
													sb.Append(StrCountDef);
													sb.Append("(");
													sb.Append(tc.MaxRows.ToString());
													sb.Append(")");
												}
												else if (tc.MaxRows > 0)
												{
													sb.Append(CLNameOutFull(qveRow.Name));
													sb.Append("(");
													sb.Append(tc.MaxRows.ToString());
													sb.Append(")");
												}
												else
												{
													if (qveRow.HasResponseAsValue)
													{
														sb.Append("@");
													}
													sb.Append(CLNameOutFull(qveRow.Name));
												}
											}
											sb.Append(" * ");
											if (rc == 0)
											{
												sb.Append("0");
											}
											else
											{
												sb.Append(RespNo.ToString());
											}
											if (tc.EntryWeight != null)
											{
												sb.Append(" + ");
												sb.Append(CLNameOutFull(tc.EntryWeight.Name));
											}
											sb.Append(",");
											CLLineOutFromSB(sb, sbWholeSTP);
										}
									}
									sb.Append(StrIfPrefix);
									sb.Append("endif,");
									CLLineOutFromSB(sb, sbWholeSTP);
								}
							}
						}
					}
				}
				// Closes the filter block opened in round 1 for banked or new grid tables.
				if (bFilterBlockOpen)
					CLLineOut(sbWholeSTP, "endif,");
			}
			catch (Exception ex)
			{
				elLog.AddFault(AllTexts.INF_Table_Table + " " + tc.StrName, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// Writes the table's title, row, column, footnote and base texts, each only when not
		/// blank. When no row text is set, a text row entry is named directly as the row text,
		/// without quotes.
		/// </summary>
		private static void TableTitleToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, TableClassic tc, string strFilterText, StringBuilder sbWholeSTP)
		{
			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrWhiteSpace(tc.StrTitle))
			{
				sb.Append("it='");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, tc.StrTitle);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			if (!string.IsNullOrWhiteSpace(tc.StrRowText))
			{
				sb.Append("vt='");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, tc.StrRowText);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			else if (tc.EntryRow != null && tc.EntryRow.AnswerType == AnswerType.OpenNumericText)
			{
				sb.Append("vt=");
				sb.Append(CLNameOutFull(tc.EntryRow.Name));
				sb.Append(",");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			if (!string.IsNullOrWhiteSpace(tc.StrColText))
			{
				sb.Append("ht='");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, tc.StrColText);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			if (!string.IsNullOrWhiteSpace(tc.StrFootnote))
			{
				sb.Append("ft='");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, tc.StrFootnote);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			if (!string.IsNullOrWhiteSpace(strFilterText))
			{
				sb.Append("bt='");
				CLTextOut(sb, sbWholeSTP, TextTypesOut.Title, strFilterText);
				sb.Append("',");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
		}

		/// <summary>
		/// A manip table becomes an mt line with its arithmetic as text; the table name is quoted
		/// by CLTableNameOut when needed.
		/// </summary>
		private static void ManipToSTP(EntryLog elLog, ProjectDetailsPortable Pdp, TableClassic tc, StringBuilder sbWholeSTP)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("mt #");
				sb.Append(CLTableNameOut(tc.StrName));
				sb.Append(" = ");
				sb.Append(tc.TacArithmetic.ToStringQTF());
				sb.Append(",");
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			catch (Exception ex)
			{
				elLog.AddFault(AllTexts.INF_Table_Table + " " + tc.StrName, AllTexts.ERR_Save_Fail, ex);
			}
		}

		/// <summary>
		/// Joins the single-base filters with '.', writing name/1 for a plain base and name/n1 for
		/// a negated one. Bases A and B, with B negated, give "$A/1.$B/n1". Other filter types are
		/// skipped, and null comes back when none match, which callers catch with
		/// IsNullOrWhiteSpace.
		/// </summary>
		private static string CLAppliedDef(QueVarEntry Qve)
		{
			string strRet = null;
			foreach (BaseFilter bf in Qve.FiltersApplied.BaseList)
			{
				if (bf.FilterType == FilterTypes.BaseSingle || bf.FilterType == FilterTypes.BaseSingleSetNegative)
				{
					if (strRet == null)
						strRet = "";
					else
						strRet = strRet + ".";
					strRet = strRet + CLNameOutFull(bf.BaseName) + "/";
					if (bf.FilterType == FilterTypes.BaseSingleSetNegative)
						strRet = strRet + "n1";
					else
						strRet = strRet + "1";

				}
			}
			return strRet;
		}

		/// <summary>
		/// Writes each test in order, adding nothing between tests. Character tests become
		/// $name/'text', with n for negative and '?' for other character test types. Comparisons of
		/// two entries map the "Not" test types back by negation: NotEqual gives .eq. and, negated,
		/// .ne.; NotGreaterThan gives .gt. or .le.; NotLessThan gives .lt. or .ge.; any other type
		/// gives .??.. All remaining tests use ToStringQDF.
		/// </summary>
		private static void CLDefOut(StringBuilder sb, DefTestCollection dtc)
		{
			StringBuilder sbRet = new StringBuilder();
			foreach (DefTest dt in dtc)
			{
				if (dt.TestRefersToEntry)
				{
					DefTestCharacter dtc2 = dt as DefTestCharacter;
					if (dtc2 != null)
					{
						sbRet.Append('$');
						sbRet.Append(CLNameOut(dtc2.EntryName));
						sbRet.Append('/');
						if (dtc2.NegativeTest)
						{
							sbRet.Append('n');
						}
						if (dtc2.TestType == DefTestTypes.TestCharacter)
						{
							sbRet.Append("'");
							// Quotes are doubled and the title-escape characters are backticked,
							// so "it's" gives 'it''s' and "a;b" gives 'a`;b'.
							for (int iTestChar = 0; iTestChar < dtc2.TestString.Length; ++iTestChar)
							{
								char cTestChar = dtc2.TestString[iTestChar];
								if (cTestChar == '\'')
								{
									sbRet.Append("''");
								}
								else
								{
									if (CL_EscapeTitle.IndexOf(cTestChar) >= 0)
									{
										sbRet.Append('`');
									}
									sbRet.Append(cTestChar);
								}
							}
							sbRet.Append("'");
						}
						else
						{
							sbRet.Append('?');
						}
					}
					else
					{
						DefTestEntry dte = (DefTestEntry)dt;
						sbRet.Append(dte.ToStringThisName(CLNameOut(dte.EntryName)));
					}
				}
				else if (dt.TestRefersToEntryCompare)
				{
					DefTestValueCompare dtvc = (DefTestValueCompare)dt;
					sbRet.Append(CLNameOutFull(dtvc.EntryName));
					if (dtvc.NegativeTest)
					{
						switch (dtvc.TestType)
						{
							case DefTestTypes.TestValueNotEqual:
								sbRet.Append(".ne.");
								break;
							case DefTestTypes.TestValueNotGreaterThan:
								sbRet.Append(".le.");
								break;
							case DefTestTypes.TestValueNotLessThan:
								sbRet.Append(".ge.");
								break;
							default:
								sbRet.Append(".??.");
								break;
						}
					}
					else
					{
						switch (dtvc.TestType)
						{
							case DefTestTypes.TestValueNotEqual:
								sbRet.Append(".eq.");
								break;
							case DefTestTypes.TestValueNotGreaterThan:
								sbRet.Append(".gt.");
								break;
							case DefTestTypes.TestValueNotLessThan:
								sbRet.Append(".lt.");
								break;
							default:
								sbRet.Append(".??.");
								break;
						}
					}
					sbRet.Append(CLNameOutFull(dtvc.CompareEntryName));
				}
				else
				{
					sbRet.Append(dt.ToStringQDF());
				}
			}
			sb.Append(sbRet.ToString());
		}

		/// <summary>
		/// Builds the whole expression before adding it, so it is never split. If adding it would
		/// push the current line past 80 characters, the line is flushed first. A net-responses
		/// term lists each response score, with u for an unscored one, so scores 1, NaN and 3 give
		/// "$Q1(1,u,3)". When the entry cannot be found, a fault is logged and the brackets stay
		/// empty.
		/// </summary>
		private static void CLArithOut(EntryLog elLog, ProjectDetailsPortable Pdp, StringBuilder sb, StringBuilder sbWholeSTP, DefArithCollection dac)
		{
			StringBuilder sbRet = new StringBuilder();
			foreach (DefArith da in dac)
			{
				if (da.ArithType == DefArithTypes.NetResponses)
				{
					DefArithEntry dae = (DefArithEntry)da;
					sbRet.Append(CLNameOutFull(dae.EntryName));
					sbRet.Append("(");
					// LastBase1 is written back into the term, so the lookup keeps its result for
					// the next time this term is written.
					dae.LastBase1 = Pdp.Entries.EntryFindEntryBase1(dae.EntryName, dae.LastBase1);
					if (dae.LastBase1 <= 0)
					{
						elLog.AddFault(dae.EntryName, AllTexts.ERR_Save_Fail);
					}
					else
					{
						QueVarEntry qve = Pdp.Entries[dae.LastBase1 - 1] as QueVarEntry;
						if (qve != null && qve.HasOnePlusResponses)
						{
							for (int i = 0; i < qve.ResponseList.Count; ++i)
							{
								Response qr = qve.ResponseList[i];
								if (double.IsNaN(qr.Score))
								{
									sbRet.Append("u");
								}
								else
								{
									sbRet.Append(qr.Score.ToString());
								}
								if (i < qve.ResponseList.Count - 1)
									sbRet.Append(",");
							}
						}
					}
					sbRet.Append(")");
				}
				else if (da.ArithRefersToEntry || da.ArithIsSimpleFunction)
				{
					DefArithEntry dae = (DefArithEntry)da;
					sbRet.Append(dae.ToStringThisName(CLNameOut(dae.EntryName)));
				}
				else if (da.ArithIsMinMax)
				{
					DefArithMinMax damm = (DefArithMinMax)da;
					switch (damm.ArithType)
					{
						case DefArithTypes.NetResponsesMin:
							sbRet.Append("%min(");
							break;
						case DefArithTypes.NetResponsesMax:
							sbRet.Append("%max(");
							break;
						default:
							sbRet.Append("%?(");
							break;
					}
					for (int i = 0; i < damm.EntryNames.Count; ++i)
					{
						if (i > 0)
							sbRet.Append(',');
						sbRet.Append(CLNameOutFull(damm.EntryNames[i].EntryName));
					}
					sbRet.Append(')');
				}
				else
				{
					sbRet.Append(da.ToStringQDF());
				}
			}
			if (sb.Length + sbRet.Length > CL_LineShort)
			{
				CLLineOutFromSB(sb, sbWholeSTP);
			}
			sb.Append(sbRet.ToString());
		}

		/// <summary>
		/// Picks the escape set in CLTextOut. Unknown gets no backtick escaping but is still
		/// doubled, broken at newlines and split like the others.
		/// </summary>
		private enum TextTypesOut
		{
			Unknown = 0,
			Title = 1,
			Row = 2,
			Column,
			Comment
		}

		/// <summary>
		/// Appends escaped text to the current line. It may flush the line first, and it puts '*'
		/// break markers into long texts. Empty or null text writes "&lt;1&gt;". Trailing
		/// whitespace is trimmed. Quotes and '&lt;' are doubled, and characters in the escape set
		/// for the text type get a backtick.
		/// </summary>
		private static void CLTextOut(StringBuilder sb, StringBuilder sbWholeSTP, TextTypesOut cltt, string strText)
		{
			CLBreakLineShort(sb, sbWholeSTP);
			if (string.IsNullOrEmpty(strText))
			{
				sb.Append("<1>");
				return;
			}

			strText = strText.TrimEnd();
			// Break distances count output characters, doubled and escaped ones included, from
			// just before the text starts.
			int LastBreakPosition = sb.Length - 1;
			int SkipChars = 0;
			for (int iChar = 0; iChar < strText.Length; ++iChar)
			{
				if (SkipChars > 0)
				{
					--SkipChars;
					continue;
				}
				bool bEscaped = false;
				char c = strText[iChar];
				if (cltt == TextTypesOut.Title)
				{
					if (CL_EscapeTitle.IndexOf(c) >= 0)
						bEscaped = true;
				}
				else if (cltt == TextTypesOut.Row || cltt == TextTypesOut.Column)
				{
					if (CL_EscapeSide.IndexOf(c) >= 0)
						bEscaped = true;
				}
				else if (cltt == TextTypesOut.Comment)
				{
					if ("[]".IndexOf(c) >= 0)
						bEscaped = true;
				}
				if (c == '\'')
				{
					sb.Append("''");
				}
				else if (c == '<')
				{
					sb.Append("<<");
				}
				else if (bEscaped)
				{
					sb.Append('`');
					sb.Append(c);
				}
				else if (c == Environment.NewLine[0])
				{
					// Only the first newline character is compared; the following characters are
					// skipped without being checked. On Windows a CRLF pair becomes " *", while a
					// lone LF is copied as it is.
					SkipChars = Environment.NewLine.Length - 1;
					sb.Append(" *");
					LastBreakPosition = sb.Length;
				}
				else
				{
					sb.Append(c);
				}
				// More than 250 characters since the last break triggers a search from 101
				// characters after that break: first for "- ", then ", ", then a single space. The
				// matching space becomes '*' (the space after the hyphen or comma in the first two
				// cases), and if none is found " *" is appended. Comments are never split.
				if (cltt != TextTypesOut.Comment && sb.Length - LastBreakPosition > CL_MaxTextLineAll)
				{
					string strSub = sb.ToString(LastBreakPosition + CL_SplitAfter, sb.Length - LastBreakPosition - CL_SplitAfter);
					bool bFound = false;
					int iFound = strSub.IndexOf("- ");
					if (iFound >= 0)
					{
						iFound++;
						bFound = true;

					}
					if (!bFound)
					{
						iFound = strSub.IndexOf(", ");
						if (iFound >= 0)
						{
							iFound++;
							bFound = true;
						}
					}
					if (!bFound)
					{
						iFound = strSub.IndexOf(" ");
						if (iFound >= 0)
							bFound = true;
					}
					if (bFound)
					{
						iFound += LastBreakPosition + CL_SplitAfter;
						sb[iFound] = '*';
						LastBreakPosition = iFound;
					}
					else
					{
						LastBreakPosition = sb.Length;
						sb.Append(" *");
					}
				}
			}
			// Row and column labels that end in '/' or '^' get "<1>" after them.
			if (cltt == TextTypesOut.Row || cltt == TextTypesOut.Column)
			{
				if (sb[sb.Length - 1] == '/' || sb[sb.Length - 1] == '^')
				{
					sb.Append("<1>");
					return;
				}
			}
		}

		/// <summary>
		/// When the current line is over 80 characters, writes it with trailing spaces trimmed and
		/// starts a continuation line with three spaces of indent; returns whether it flushed.
		/// </summary>
		private static bool CLBreakLineShort(StringBuilder sb, StringBuilder sbWholeSTP)
		{
			if (sb.Length > CL_LineShort)
			{
				CLLineOut(sbWholeSTP, sb.ToString().TrimEnd());
				sb.Clear();
				sb.Append("   ");
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the open range, "4," for 4 to 4 and "4-7," for 4 to 7, then resets both ends to
		/// -1. Nothing is written when no range is open.
		/// </summary>
		private static void CLRespNumRange(StringBuilder sb, ref int StartResp, ref int EndResp)
		{
			if (StartResp >= 0)
			{
				sb.Append(StartResp.ToString());
				if (EndResp > StartResp)
				{
					sb.Append('-');
					sb.Append(EndResp.ToString());
				}
				StartResp = -1;
				EndResp = -1;
				sb.Append(',');
			}
		}

		/// <summary>
		/// Codes are 1-based positions in DataCodeOrder, so column 15 with order "0123456789" and
		/// codes 2 to 4 gives "$15/1-3,". Afterwards it resets Column to -1 and both codes to 0,
		/// and nothing is written while StartCode is 0.
		/// </summary>
		private static void CLRespCodeRange(ProjectDetailsPortable Pdp, StringBuilder sb, ref int Column, ref int StartCode, ref int EndCode)
		{
			if (StartCode > 0)
			{
				sb.Append('$');
				sb.Append(Column.ToString());
				sb.Append('/');
				sb.Append(Pdp.DataCodeOrder[StartCode - 1]);
				if (EndCode > StartCode)
				{
					sb.Append('-');
					sb.Append(Pdp.DataCodeOrder[EndCode - 1]);
				}
				Column = -1;
				StartCode = 0;
				EndCode = 0;
				sb.Append(',');
			}
		}

		/// <summary>
		/// Keeps letters and digits and turns every other character into a space, so the length
		/// stays the same; blank input returns "".
		/// </summary>
		private static string RemoveSpecialCharsSTP(string strText)
		{
			if (string.IsNullOrWhiteSpace(strText))
			{
				return "";
			}
			StringBuilder sb = new StringBuilder();
			foreach (char c in strText)
			{
				if (Char.IsLetterOrDigit(c))
					sb.Append(c);
				else
					sb.Append(' ');
			}
			return sb.ToString();
		}

		private static string CLNameOutFull(string strName)
		{
			return "$" + CLNameOut(strName);
		}

		/// <summary>
		/// The serial entry name, matched without case, is swapped for the old serial name. Any
		/// other name is put in quotes if it starts with x or X, starts with something other than
		/// an ASCII letter, or holds anything but ASCII letters and digits: "Q1" stays Q1, while
		/// "x1" and "Q1_a" become 'x1' and 'Q1_a'. Inner quotes are not doubled, and an empty name
		/// throws on its first character.
		/// </summary>
		private static string CLNameOut(string strName)
		{
			if (string.Compare(strName, EntryConstants.SerialName, StringComparison.CurrentCultureIgnoreCase) == 0)
			{
				return EntryConstants.SerialNameOld;
			}
			else
			{
				const string strAlpha = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
				const string strDigit = "0123456789";
				bool bDoubleQuote = false;
				char c = strName[0];
				if ("Xx".Contains(c))
				{
					bDoubleQuote = true;
				}
				else if (!strAlpha.Contains(c))
				{
					bDoubleQuote = true;
				}
				else
				{
					foreach (char c2 in strName)
					{
						if (!strAlpha.Contains(c2) && !strDigit.Contains(c2))
						{
							bDoubleQuote = true;
							break;
						}
					}
				}
				if (bDoubleQuote)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("'");
					sb.Append(strName);
					sb.Append("'");
					return sb.ToString();
				}
				else
				{
					return strName;

				}
			}
		}

		/// <summary>
		/// Unlike CLNameOut, this accepts any Unicode letter or digit and has no rule for x, so "T
		/// 1" becomes 'T 1' while "Tabelle1" stays as it is; an empty name comes back unchanged.
		/// </summary>
		private static string CLTableNameOut(string strName)
		{
			bool bBadChar = false;
			foreach (char c in strName)
			{
				if (!char.IsLetter(c) && !char.IsDigit(c))
				{
					bBadChar = true;
					break;
				}
			}
			if (bBadChar)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("'");
				sb.Append(strName);
				sb.Append("'");
				return sb.ToString();
			}
			return strName;
		}

		/// <summary>
		/// An empty buffer writes nothing, whereas CLLineOut with "" writes a blank line.
		/// </summary>
		private static void CLLineOutFromSB(StringBuilder sb, StringBuilder sbWholeSTP)
		{
			if (sb.Length > 0)
			{
				CLLineOut(sbWholeSTP, sb.ToString());
				sb.Clear();
			}
		}

		private static void CLLineOut(StringBuilder sbWholeSTP, string strOut)
		{
			sbWholeSTP.Append(strOut + Environment.NewLine);
		}

		/// <summary>
		/// Collects the grid rows for a prefix and returns how many were found, with each one's
		/// text in listTexts at the same position. A name qualifies when it starts with the prefix
		/// (ignoring case) and has responses. It must be at least two characters longer than the
		/// prefix and must not continue with "%0". The separator that follows must be the first of
		/// '%', '_' or '.' seen, with no '%' or '_' after it. Its type must match the first match,
		/// or it must be a list type when that one is single or multiple response. List entries
		/// also need the same response count.
		/// </summary>
		public static int GetGridRowEntries(ProjectDetailsPortable Pdp, string strPrefix, out EntryCollection ecGrid, out List<string> listTexts)
		{
			int RetValue = 0;
			listTexts = new List<string>();
			ecGrid = new EntryCollection();
			try
			{
				int CompareLength = strPrefix.Length;
				int NumberOfResponses = 0;
				AnswerType AType = AnswerType.Unknown;
				char SeperatorChar = ' ';
				foreach (Entry ent in Pdp.Entries)
				{
					if (ent.Name.StartsWith(strPrefix, StringComparison.CurrentCultureIgnoreCase))
					{
						if (ent.HasResponseFromList || ent.HasResponseAsValue || ent.HasResponseAsText)
						{
							if (ent.Name.Length >= CompareLength + 2)
							{
								if (!(ent.Name[CompareLength] == '%' && ent.Name[CompareLength + 1] == '0')) // Skip NETs
								{
									if (SeperatorChar == ' ')
									{
										if (ent.Name[CompareLength] == '%' || ent.Name[CompareLength] == '_' || ent.Name[CompareLength] == '.')
										{
											SeperatorChar = ent.Name[CompareLength];
										}
									}
									// For prefix "Q5", once "Q5_1" sets '_' as the separator,
									// "Q5_2" is taken, while "Q5.3", "Q51" and "Q5_1_a" are
									// rejected.
									if (ent.Name[CompareLength] == SeperatorChar && ent.Name.Substring(CompareLength + 1).IndexOfAny(new char[] { '%', '_' }) < 0)
									{
										if (AType == AnswerType.Unknown)
										{
											AType = ent.AnswerType;
											NumberOfResponses = ent.NumberOfResponses();
										}
										if (ent.AnswerType == AType || (ent.HasResponseFromList && (AType == AnswerType.Category || AType == AnswerType.MultipleResponse)))
										{
											if (!ent.HasResponseFromList || ent.NumberOfResponses() == NumberOfResponses)
											{
												ecGrid.Add(ent);
												listTexts.Add(ent.TextWithoutName);
												++RetValue;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// On an exception the message is shown and the count found so far is returned.
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			return RetValue;
		}

		/// <summary>
		/// Returns the base text shared by every grid entry, or "" when the first entry has no
		/// filters, any later one has none, or any base text differs; an empty collection also
		/// gives "". The loop casts each element to QueVarEntry, so the collection must hold only
		/// those.
		/// </summary>
		public static string CLGetGridBaseText(ProjectDetailsPortable Pdp, EntryCollection ecGrid)
		{
			string BaseTextThis = "";
			bool bFirst = true;
			foreach (QueVarEntry qve in ecGrid)
			{
				if (bFirst)
				{
					bFirst = false;
					if (!qve.HasFiltersApplied)
						break;
					BaseTextThis = Pdp.Entries.BaseTextUse(qve.FiltersApplied);
				}
				else
				{
					if (!qve.HasFiltersApplied || string.Compare(Pdp.Entries.BaseTextUse(qve.FiltersApplied), BaseTextThis) != 0)
					{
						BaseTextThis = "";
						break;
					}
				}
			}
			return BaseTextThis;
		}

		/// <summary>
		/// Builds the filter definition and the base text for a table. Applied filters from the
		/// column and the row are joined with '.', and the table's own tests follow in brackets
		/// when something comes before them, giving for example "$A/1.$B/1.(tests)". Grid tables
		/// pass their shared base text, which replaces the row's text and leaves its definition
		/// out. Base texts matching the table's filter text are dropped. The rest are joined with
		/// the padded INF_Logic_And text, and the table's text always comes last.
		/// </summary>
		public static void CLTableFilter(EntryLog elLog, ProjectDetailsPortable Pdp, TableClassic tc, string strGridBaseText, out string StrFilterDef, out string StrFilterText)
		{
			StrFilterText = "";
			StringBuilder sbRetDef = new StringBuilder();
			string BaseTextCol = "";
			string BaseTextRow = "";
			if (tc.TcfCols == TableClassicFilters.AsRowResponse || tc.TcfCols == TableClassicFilters.AsColResponse)
			{
				if ((tc.EntryCol != null) && (tc.EntryCol.IsQuestionOrVariable))
				{
					QueVarEntry qva = (QueVarEntry)tc.EntryCol;
					if (qva.HasFiltersApplied)
					{
						string StrCLFC = CLAppliedDef(qva);
						if (!string.IsNullOrWhiteSpace(StrCLFC))
						{
							BaseTextCol = Pdp.Entries.BaseTextUse(qva.FiltersApplied);
							sbRetDef.Append(StrCLFC);
						}
					}
				}
			}
			if (tc.TcfRows == TableClassicFilters.AsRowResponse || tc.TcfRows == TableClassicFilters.AsColResponse)
			{
				if (strGridBaseText != null)
				{
					BaseTextRow = strGridBaseText;
				}
				else if ((tc.EntryRow != null) && (tc.EntryRow.IsQuestionOrVariable))
				{
					QueVarEntry qva = (QueVarEntry)tc.EntryRow;
					if (qva.HasFiltersApplied)
					{
						string StrCLFR = CLAppliedDef(qva);
						if (!string.IsNullOrWhiteSpace(StrCLFR))
						{
							BaseTextRow = Pdp.Entries.BaseTextUse(qva.FiltersApplied);
							if (sbRetDef.Length > 0)
								sbRetDef.Append(".");
							sbRetDef.Append(StrCLFR);
						}
					}
				}
			}
			if ((tc.DtcFilter) != null && (tc.DtcFilter.Count > 0))
			{
				bool bBracketUsed = false;
				if (sbRetDef.Length > 0)
				{
					bBracketUsed = true;
					sbRetDef.Append(".");
					sbRetDef.Append("(");
				}
				CLDefOut(sbRetDef, tc.DtcFilter);
				if (bBracketUsed)
					sbRetDef.Append(")");
			}
			string StrBaseText = tc.StrFilterText;
			if (string.Compare(BaseTextCol, StrBaseText) == 0)
				BaseTextCol = "";
			if (string.Compare(BaseTextRow, StrBaseText) == 0)
				BaseTextRow = "";
			// With column "Men", row "Over 18", no table text and neither filter mode set to row
			// response, the column text is left out and the row text alone, "Over 18", becomes the
			// base text.
			if (tc.TcfRows == TableClassicFilters.AsRowResponse && string.Compare(BaseTextCol, BaseTextRow) == 0)
				BaseTextCol = "";
			if (!string.IsNullOrEmpty(BaseTextCol))
			{
				if (tc.TcfCols == TableClassicFilters.AsRowResponse || (string.IsNullOrEmpty(BaseTextRow) && string.IsNullOrEmpty(StrBaseText)))
				{
					StrFilterText = BaseTextCol;
				}
			}
			if (!string.IsNullOrEmpty(BaseTextRow))
			{
				if (tc.TcfRows == TableClassicFilters.AsRowResponse || string.IsNullOrEmpty(StrBaseText))
				{
					if (StrFilterText.Length > 0)
					{
						StrFilterText = StrFilterText + " " + AllTexts.INF_Logic_And + " ";
					}
					StrFilterText = StrFilterText + BaseTextRow;
				}
			}
			if (!string.IsNullOrEmpty(StrBaseText))
			{
				if (StrFilterText.Length > 0)
				{
					StrFilterText = StrFilterText + " " + AllTexts.INF_Logic_And + " ";
				}
				StrFilterText = StrFilterText + StrBaseText;
			}
			StrFilterDef = sbRetDef.ToString();
		}
	}
}
