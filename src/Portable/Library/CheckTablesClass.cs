using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Checks of the parts of tables: format lists, table arithmetic and new-grid names. Faults go
    /// to the given EntryLog.
    /// </summary>
    public static class CheckTablesClass
    {
        private const string GridElement = "VGRIDE_";
        private const string GridText = "VGRIDT_";

        /// <summary>
        /// A new-grid entry name, "VGRIDE_x" (the columns) or "VGRIDT_x" (the rows).
        /// </summary>
        public static bool IsNewGridName(string strName)
        {
            return IsNewGridNameElement(strName) || IsNewGridNameText(strName);
        }

        public static bool IsNewGridNameElement(string strName)
        {
            return strName != null && strName.StartsWith(GridElement, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsNewGridNameText(string strName)
        {
            return strName != null && strName.StartsWith(GridText, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Finds both entries of the new grid that strName belongs to; false if either is missing.
        /// </summary>
        public static bool GetNewGridEntries(ProjectDetailsPortable Pdp, string strName, out Entry entryCol, out Entry entryRow)
        {
            entryCol = null;
            entryRow = null;
            if (!IsNewGridName(strName))
                return false;
            string strGrid = strName.Substring(GridElement.Length);
            entryCol = Pdp.FindEntry(GridElement + strGrid);
            entryRow = Pdp.FindEntry(GridText + strGrid);
            return entryCol != null && entryRow != null;
        }

        /// <summary>
        /// The project's global formats as a checked list.
        /// </summary>
        public static FormatSettingList GetProjectFormats(ProjectDetailsPortable Pdp)
        {
            FormatSettingList fsl = new FormatSettingList(Pdp.StrGlobalFormats);
            CheckFormats(new EntryLog(AllTexts.INF_Global_Formats, null), Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.Global, 0, fsl);
            return fsl;
        }

        /// <summary>
        /// Turns fsl.StrFormatSyntax ("LAB1/NPHT/HAL/SMA+") into settings. A format is its name;
        /// a yes/no format is negated by a leading N; numeric and character formats are followed
        /// by their value. Unknown names, bad values and formats not allowed where twf says are
        /// faults; the list is then marked DefError, otherwise DEFBLD.
        /// </summary>
        public static bool CheckFormats(EntryLog el, ProjectDetailsPortable Pdp, string strWhat, TableWhereFormat twf, int line, FormatSettingList fsl)
        {
            if (fsl == null)
                return true;
            if (Pdp.FiDefaults == null)
                HandleFormats.MakeFormatInfoArray(Pdp);
            if (Pdp.DictFormats == null)
                HandleFormats.MakeFormatDictionary(Pdp);
            bool isGlobal = twf == TableWhereFormat.Global || twf == TableWhereFormat.GlobalFormats || twf == TableWhereFormat.FromGlobal;
            bool isOverlay = twf == TableWhereFormat.Overlay || twf == TableWhereFormat.IsOverlay || twf == TableWhereFormat.OverlayWithoutClass;
            int faults = 0;
            fsl.Clear();
            foreach (string strToken in (fsl.StrFormatSyntax ?? "").Split('/'))
            {
                if (strToken.Trim().Length == 0)
                    continue;
                FormatSetting fs = ParseFormat(Pdp, strToken.TrimStart(), out FormatInfo fi);
                if (fs == null)
                {
                    el.AddFault(strWhat, AllTexts.ERR_Format_Syntax + " " + strToken);
                    faults++;
                    continue;
                }
                if (fi != null && ((isGlobal && fi.NotAllowedInGlobal) || (isOverlay && !fi.AllowedOnOverlay)))
                {
                    el.AddFault(strWhat, AllTexts.ERR_Format_Error + " " + strToken);
                    faults++;
                    continue;
                }
                fs.StrDescription = fi?.StrDescription;
                fsl.Add(fs);
            }
            fsl.FormatStatus = faults == 0 ? DefStatus.DEFBLD : DefStatus.DefError;
            return faults == 0;
        }

        /// <summary>
        /// One format setting from its text, or null when the name or value is not valid. The
        /// formats kept only in table lists (CO, RowLabels …) are yes/no.
        /// </summary>
        private static FormatSetting ParseFormat(ProjectDetailsPortable Pdp, string strToken, out FormatInfo fi)
        {
            fi = null;
            int nLetters = 0;
            while (nLetters < strToken.Length && char.IsLetter(strToken[nLetters]))
                nLetters++;
            string strLetters = strToken.Substring(0, nLetters).ToUpperInvariant();
            string strRest = strToken.Substring(nLetters);
            bool negated = false;
            int iFormat;
            if (!Pdp.DictFormats.TryGetValue(strLetters, out iFormat))
            {
                if (strLetters.Length > 1 && strLetters[0] == 'N' && strRest.Trim().Length == 0 && Pdp.DictFormats.TryGetValue(strLetters.Substring(1), out iFormat) && Pdp.FiDefaults[iFormat] is FormatInfoBoolean)
                    negated = true;
                else if (strLetters.Length > 3 && Pdp.DictFormats.TryGetValue(strLetters.Substring(0, 3), out iFormat) && Pdp.FiDefaults[iFormat] is FormatInfoCharacter)
                    strRest = strToken.Substring(3);
                else
                {
                    // list-only yes/no formats such as CO or NCO
                    bool value = true;
                    if (!Enum.TryParse(strLetters, true, out FormatID fid))
                    {
                        value = false;
                        if (strLetters.Length < 2 || strLetters[0] != 'N' || !Enum.TryParse(strLetters.Substring(1), true, out fid))
                            return null;
                    }
                    if ((int)fid < Pdp.FiDefaults.Length && Pdp.FiDefaults[(int)fid] != null || strRest.Trim().Length > 0)
                        return null;
                    return new FormatSettingBoolean((int)fid, fid.ToString(), value);
                }
            }
            fi = Pdp.FiDefaults[iFormat];
            if (fi == null || fi.NotValidFormat)
                return null;
            if (fi is FormatInfoBoolean)
                return strRest.Trim().Length == 0 ? new FormatSettingBoolean(iFormat, fi.StrName, !negated) : null;
            if (fi is FormatInfoCharacter)
                return strRest.Length == 1 ? new FormatSettingCharacter(iFormat, fi.StrName, strRest[0]) : null;
            FormatInfoNumeric fin = (FormatInfoNumeric)fi;
            if (!long.TryParse(strRest.Trim(), out long lValue) || lValue < fin.Min || lValue > fin.Max)
                return null;
            return new FormatSettingNumeric(iFormat, fi.StrName, lValue);
        }

        /// <summary>
        /// Checks that operators, brackets and tables alternate properly; sets the status to
        /// SyntaxChecked or DefError.
        /// </summary>
        public static bool CheckTableArithSyntax(EntryLog el, ProjectDetailsPortable Pdp, string strWhat, int line, TableArithCollection tac)
        {
            int depth = 0;
            bool wantOperand = true;
            bool ok = tac.Count > 0;
            foreach (TableArith ta in tac)
            {
                if (ta.StrItem == "(")
                {
                    ok &= wantOperand;
                    depth++;
                }
                else if (ta.StrItem == ")")
                {
                    ok &= !wantOperand;
                    depth--;
                    ok &= depth >= 0;
                }
                else if (ta.IsOperator)
                {
                    ok &= !wantOperand;
                    wantOperand = true;
                }
                else
                {
                    ok &= wantOperand;
                    wantOperand = false;
                }
            }
            ok &= depth == 0 && !wantOperand;
            if (!ok)
                el.AddFault(strWhat, AllTexts.ERR_Arith_Syntax + " " + tac.DefinitionArithSyntax);
            tac.DefinitionStatus = ok ? DefStatus.SyntaxChecked : DefStatus.DefError;
            return ok;
        }

        /// <summary>
        /// Checks that every name is a table or a number; a number may not come first. Returns
        /// the faults found and the tables referenced; a good definition is marked DEFBLD.
        /// </summary>
        public static bool CheckTableArithRefs(EntryLog el, ProjectDetailsPortable Pdp, TablesDetailsClassic tdc, string strWhat, int line, TableArithCollection tac, out int issues, out int refs)
        {
            issues = 0;
            refs = 0;
            bool first = true;
            foreach (TableArith ta in tac)
            {
                if (!(ta is TableArithTable tat))
                    continue;
                if (tdc.GetTable(tat.TableName) != null)
                    refs++;
                else if (double.TryParse(tat.TableName, out _))
                {
                    if (first)
                    {
                        el.AddFault(strWhat, AllTexts.ERR_Arith_ConstFirst);
                        issues++;
                    }
                }
                else
                {
                    el.AddFault(strWhat, AllTexts.ERR_Table_Name + " " + tat.TableName);
                    issues++;
                }
                first = false;
            }
            if (issues == 0 && tac.DefinitionStatus == DefStatus.SyntaxChecked)
                tac.DefinitionStatus = DefStatus.DEFBLD;
            else if (issues > 0)
                tac.DefinitionStatus = DefStatus.DefError;
            return issues == 0;
        }

        /// <summary>
        /// The entry strName names, null for no name; a name the project lacks, or whose entry is
        /// not of the kind fits asks for, is a fault: it gives null and makes ok false.
        /// </summary>
        private static Entry CheckTableEntry(EntryLog el, ProjectDetailsPortable Pdp, string strWhat, string strName, Func<Entry, bool> fits, ref bool ok)
        {
            if (string.IsNullOrWhiteSpace(strName))
                return null;
            Entry entry = Pdp.FindEntry(strName);
            if (entry != null && fits(entry))
                return entry;
            el.AddFault(strWhat, (entry == null ? AllTexts.ERR_Entry_Missing : AllTexts.ERR_Entry_ResponseType) + " " + strName);
            ok = false;
            return null;
        }

        /// <summary>
        /// Checks the global formats and, for every table, its formats and arithmetic, and joins
        /// the column, row and weight names of every table that is not syntax or special to the
        /// project's entries.
        /// </summary>
        public static bool CheckBuildTablesAll(EntryLog el, ProjectDetailsPortable Pdp, TablesDetailsClassic tdc)
        {
            bool ok = CheckFormats(el, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.Global, 0, tdc.Tdg.FsListGlobal);
            foreach (TableClassic tc in tdc.TcList)
            {
                string strWhat = AllTexts.INF_Table_Table + " " + tc.StrName;
                if (!tc.IsSyntaxOrSpecial)
                {
                    // As in the tables window, the column takes an entry with responses from a list,
                    // the row (not for old grids) one with responses from a list, a value or a text
                    // answer, the weight one answered as a value; a row already joined (tables made in
                    // the window) keeps its settings.
                    tc.EntryCol = CheckTableEntry(el, Pdp, strWhat, tc.StrColName, e => e.HasResponseFromList, ref ok) ?? tc.EntryCol;
                    Entry entryRow = tc.IsOldGrid ? null : CheckTableEntry(el, Pdp, strWhat, tc.StrRowName, e => e.HasResponseFromList || e.HasResponseAsValue || e.AnswerType == AnswerType.TXT, ref ok);
                    if (entryRow != null && tc.EntryRow != entryRow)
                        tc.ChangeRowEntry(Pdp, entryRow);
                    tc.EntryWeight = CheckTableEntry(el, Pdp, strWhat, tc.StrWeight, e => e.HasResponseAsValue, ref ok) ?? tc.EntryWeight;
                }
                ok &= CheckFormats(el, Pdp, strWhat, tc.IsOverlay ? TableWhereFormat.Overlay : TableWhereFormat.Main, 0, tc.FsList);
                if (tc.IsArithmetic && tc.TacArithmetic != null)
                {
                    ok &= CheckTableArithSyntax(el, Pdp, strWhat, 0, tc.TacArithmetic);
                    ok &= CheckTableArithRefs(el, Pdp, tdc, strWhat, 0, tc.TacArithmetic, out _, out _);
                }
            }
            return ok;
        }
    }
}
