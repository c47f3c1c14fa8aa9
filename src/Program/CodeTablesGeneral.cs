/*
 * Turns a clipboard list of table definitions into project tables, renumbers the names of a table
 * list, and rewrites references to renamed tables. ConvertClipToTables checks each clip's column,
 * row and weight names against the project's entries and blanks any name that does not resolve. It
 * also parses and checks the clip's arithmetic, filter and format text. TablesRenumber walks the
 * list in order, draws numbers from the caller's NextNumber counter and records each old-to-new
 * name pair in a dictionary. Unless pasting special, it hands that dictionary to ChangeReferences,
 * which updates checked arithmetic and '#' references in syntax text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
namespace VeldaTro.Britenix.Program
{
  using Portable = VeldaTro.Britenix.Portable.Library;
  public class CodeTablesGeneral
  {
    // ************** Static Classes **************
    public static ObservableCollection<Portable.TableClassic> ConvertClipToTables(Portable.EntryLog elLog, Portable.ProjectDetailsPortable Pdp, Portable.TableClassicForClipList tcfcl)
    {
      // Exceptions are caught below, so a failure partway through returns only the tables built
      // before it. A null clip list returns an empty collection.
      ObservableCollection<Portable.TableClassic> observTcList = new ObservableCollection<Portable.TableClassic>();
      try
      {
        if (tcfcl != null)
        {
          foreach (Portable.TableClassicForClip tableClassicForClip in tcfcl)
          {
            Portable.TableClassic tcNew = tableClassicForClip.GetTableClassicFromClip();

            // Check column name against entry list
            if (!String.IsNullOrWhiteSpace(tcNew.StrColName))
            {
              // The column entry is kept only if it exists and has a response from a list;
              // otherwise the column name is cleared.
              Portable.Entry entryCol = Pdp.FindEntry(tcNew.StrColName);
              if (entryCol != null && entryCol.HasResponseFromList)
                tcNew.EntryCol = entryCol;
              else
                tcNew.StrColName = "";
            }

            // Check row name against entry list
            if (!String.IsNullOrWhiteSpace(tcNew.StrRowName) && !tcNew.IsOldGrid)
            {
              // Old-grid tables skip the row check. A row entry needs an answer in data, and
              // ChangeRowEntry is given the project details as well.
              Portable.Entry entryRow = Pdp.FindEntry(tableClassicForClip.StrRowName);
              if (entryRow != null && entryRow.HasAnswerInData)
                tcNew.ChangeRowEntry(Pdp, entryRow);
              else
                tcNew.StrRowName = "";
            }

            // Check weight against entry list
            if (!String.IsNullOrWhiteSpace(tcNew.StrWeight))
            {
              Portable.Entry entryWeight = Pdp.FindEntry(tableClassicForClip.StrWeight);
              // A weight entry must both have an answer in data and have its response as a value.
              if (entryWeight != null && entryWeight.HasAnswerInData && entryWeight.HasResponseAsValue)
                tcNew.EntryWeight = entryWeight;
              else
                tcNew.StrWeight = "";
            }

            if (!String.IsNullOrWhiteSpace(tableClassicForClip.StrArithAsText))
            {
              tcNew.TacArithmetic = new Portable.TableArithCollection(tableClassicForClip.StrArithAsText);
              // Syntax problems are reported to elLog, and the status is set to Checked afterwards
              // whatever the check found. ChangeReferences only rewrites arithmetic whose status
              // is Checked.
              Portable.CheckTablesClass.CheckTableArithSyntax(elLog, Pdp, "", 0, tcNew.TacArithmetic);
              tcNew.TacArithmetic.DefinitionStatus = Portable.DefStatus.Checked;
            }

            if (!String.IsNullOrWhiteSpace(tableClassicForClip.StrFilterAsText))
            {
              tcNew.DtcFilter = new Portable.DefTestCollection(tableClassicForClip.StrFilterAsText);
              Portable.CheckFilterClass.CheckBuildFilter(elLog, Pdp, tcNew.DtcFilter);
            }

            if (!String.IsNullOrWhiteSpace(tableClassicForClip.StrFormatsAsText))
            {
              tcNew.FsList = new Portable.FormatSettingList(tableClassicForClip.StrFormatsAsText);
              // Overlays check their formats in the overlay context; all other tables use the
              // column-definition context.
              if (tcNew.IsOverlay)
                Portable.CheckTablesClass.CheckFormats(elLog, Pdp, "", Portable.TableWhereFormat.OverlayWithoutClass, 0, tcNew.FsList);
              else
                Portable.CheckTablesClass.CheckFormats(elLog, Pdp, "", Portable.TableWhereFormat.ColumnDefinition, 0, tcNew.FsList);
              tcNew.FsList.Sort();  // default first
            }

            observTcList.Add(tcNew);
          }
        }
      }
      catch (Exception ex)
      {
        // The message box reports the failure, and the loop stops at the table that failed.
        MessageBox.Show(ex.Message, Portable.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      return observTcList;
    }
    /// <summary>
    /// When isPasteSpecial is true, new names go to StrNewName and references are left unchanged;
    /// otherwise StrName is overwritten. NextNumber is advanced past every number used, so the
    /// caller continues from it.
    /// </summary>
    public static void TablesRenumber(bool isPasteSpecial, ObservableCollection<Portable.TableClassic> TcListMain, ObservableCollection<Portable.TableClassic> TcList, ref int NextNumber)
    {
      // Numbers the "_C_" prefixes given to continuation names that are too long or duplicated,
      // counting up from 1.
      int tableCount = 1;
      // Index of the current column within a continuation group, turned into a suffix by
      // GetExcelColumnName. It is reset at each first continuation, so the first follower gets
      // index 1.
      int colNameColumnIndex = 0;
      int oldColNameNumber = 0;
      // Base name shared by a continuation group. It is set from the first continuation's new
      // number and replaced by a "_C_n" prefix after a truncation or clash, so the rest of the
      // group uses the short prefix.
      string strTruncatedName = "";
      // Name of the latest first-overlay table, given to later overlays. It is empty until one is
      // seen.
      string strNameForOverlay = "";
      bool isTruncatedName = false;
      bool isDuplicatedName = false;

      // Keys are upper-case old names. Add throws on a repeated key, and the catch then ends the
      // pass before any references change.
      Dictionary<string, string> dictNewNames = new Dictionary<string, string>();
      try
      {
        foreach (Portable.TableClassic tc in TcList)
        {
          // Syntax and special tables keep their names and leave all counters untouched.
          if (!tc.IsSyntaxOrSpecial)
          { // exclude list
            if (tc.IsOverlay)  // overlay
            {
              if (isPasteSpecial)
                tc.StrNewName = strNameForOverlay;
              else
                tc.StrName = strNameForOverlay;
            }
            else
            {
              string colNameTextPart = "";
              int colNameNumberPart = tc.GetTableNumberPart(out colNameTextPart);
              if (tc.IsFirstContinuation)  // first col name in cont. group with number col name
              {
                colNameColumnIndex = 0;
                // If a first continuation is not numbered and not paste-special, strTruncatedName
                // keeps its previous value for this group.
                if ((colNameNumberPart > 0) | isPasteSpecial)
                {
                  string newColName = NextNumber.ToString();
                  dictNewNames.Add(tc.StrName.ToUpper(), newColName);
                  if (isPasteSpecial)
                    tc.StrNewName = newColName;
                  else
                    tc.StrName = newColName;
                  strTruncatedName = newColName;
                  NextNumber += 1;
                }
              }
              else if (tc.IsContinuation)
              {
                bool testDuplicates = false;
                colNameColumnIndex++;
                string strOldName = tc.StrName;
                if (isPasteSpecial)
                {
                  tc.StrNewName = strTruncatedName + Portable.ExcelCellNames.GetExcelColumnName(colNameColumnIndex);
                  // For example, a base "1234567" with a one-character suffix makes 8 characters
                  // and is kept. A base "12345678" makes 9 and is replaced by "_C_1" followed by
                  // the same suffix.
                  if (tc.StrNewName.Length > 8)  // we have to truncate and if so the references must be changed 
                  {
                    strTruncatedName = "_C_" + tableCount;
                    string truncatedColName = strTruncatedName + Portable.ExcelCellNames.GetExcelColumnName(colNameColumnIndex);
                    dictNewNames.Add(tc.StrName.ToUpper(), truncatedColName);
                    tc.StrNewName = truncatedColName;
                    tableCount++;
                    isTruncatedName = true;
                    testDuplicates = true;
                  }
                }
                else
                {
                  // StrName is overwritten here, so the original name saved in strOldName is the
                  // dictionary key below.
                  tc.StrName = strTruncatedName + Portable.ExcelCellNames.GetExcelColumnName(colNameColumnIndex);
                  if (tc.StrName.Length > 8)  // we have to truncate and if so the references must be changed 
                  {
                    strTruncatedName = "_C_" + tableCount;
                    string truncatedColName = strTruncatedName + Portable.ExcelCellNames.GetExcelColumnName(colNameColumnIndex);
                    dictNewNames.Add(strOldName.ToUpper(), truncatedColName);
                    tc.StrName = truncatedColName;
                    tableCount++;
                    isTruncatedName = true;
                    testDuplicates = true;
                  }

                }

                // Only tables earlier in the list are compared, using a case-sensitive ordinal
                // comparison, and overlays are skipped. Only the first clash triggers a rename.
                foreach (Portable.TableClassic tcDouble in TcList)  // double names???
                {
                  if (tcDouble == tc)  // up to now
                    break;
                  if (!tcDouble.IsOverlay)
                  {
                    if (isPasteSpecial)
                    {
                      if (String.Compare(tc.StrNewName, tcDouble.StrNewName) == 0)
                      {
                        strTruncatedName = "_C_" + tableCount;
                        string truncatedColName = strTruncatedName + Portable.ExcelCellNames.GetExcelColumnName(colNameColumnIndex);
                        dictNewNames.Add(tc.StrName.ToUpper(), truncatedColName);
                        tc.StrNewName = truncatedColName;
                        tableCount++;
                        isDuplicatedName = true;
                        testDuplicates = true;
                        break;
                      }
                    }
                    else
                    {
                      if (String.Compare(tc.StrName, tcDouble.StrName) == 0)
                      {
                        strTruncatedName = "_C_" + tableCount;
                        string truncatedColName = strTruncatedName + Portable.ExcelCellNames.GetExcelColumnName(colNameColumnIndex);
                        // The indexer replaces any entry just added for the same old name at the
                        // truncation step, so no duplicate-key exception arises.
                        dictNewNames[strOldName.ToUpper()] = truncatedColName;
                        tc.StrName = truncatedColName;
                        tableCount++;
                        isDuplicatedName = true;
                        testDuplicates = true;
                        break;
                      }
                    }
                  }
                }
                // After a rename, earlier tables, including overlays, are scanned again, and each
                // clash that remains raises an error box.
                if (testDuplicates)
                {
                  foreach (Portable.TableClassic tcDouble in TcList)  // double names???
                  {
                    if (tcDouble == tc)  // up to now
                      break;
                    if (isPasteSpecial)
                    {
                      if (String.Compare(tc.StrNewName, tcDouble.StrNewName) == 0)
                        MessageBox.Show(Portable.AllTexts.INF_Table_Duplicated, Portable.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                      if (String.Compare(tc.StrName, tcDouble.StrName) == 0)
                        MessageBox.Show(Portable.AllTexts.INF_Table_Duplicated, Portable.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                  }
                }
              }
              else if ((colNameNumberPart > 0) | isPasteSpecial)
              {
                // A text part whose number matches the previous table's number steps NextNumber
                // back, so both get the same new number. For example, if the previous table got 10
                // and NextNumber is 11, this table gets 10 followed by its text part.
                if (!String.IsNullOrWhiteSpace(colNameTextPart) && colNameNumberPart == oldColNameNumber)
                  NextNumber -= 1;  // last number in resultset same as next table -> continuation
                string newColName = NextNumber.ToString() + colNameTextPart;

                // Compared case-insensitively against the main list, the candidate number rises
                // until no non-syntax table there already has that name.
                if (TcListMain != null)
                {
                  bool foundDuplicate = true;
                  while (foundDuplicate)
                  {
                    foundDuplicate = false;
                    for (int i = 0; i < TcListMain.Count; i++)
                    {
                      Portable.TableClassic tcA = TcListMain[i];
                      if (!tcA.IsSyntaxOrSpecial)
                      {
                        if (String.Compare(tcA.StrName, newColName, true) == 0)
                        {
                          foundDuplicate = true;  // exit old from loop
                          break;
                        }
                      }
                    }
                    if (foundDuplicate)
                    {
                      NextNumber += 1;
                      newColName = NextNumber.ToString() + colNameTextPart;
                    }
                  }
                }

                dictNewNames.Add(tc.StrName.ToUpper(), newColName);
                if (isPasteSpecial)
                  tc.StrNewName = newColName;
                else
                  tc.StrName = newColName;
                // Advanced once per numbered table, after any duplicate skips.
                NextNumber += 1;
              }
              // Recorded after renaming, so the overlays that follow take the new name.
              if (tc.IsFirstOverlay)
              {
                if (isPasteSpecial)
                  strNameForOverlay = tc.StrNewName;
                else
                  strNameForOverlay = tc.StrName;
              }
              // Kept for the continuation test at the next numbered table.
              oldColNameNumber = colNameNumberPart;
            }
          }
        }
        // Truncations made during a paste-special pass produce no warning.
        if (isTruncatedName & !isPasteSpecial)
        {
          MessageBox.Show(Portable.AllTexts.INF_Table_TooLong, Portable.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        if (isDuplicatedName)
        {
          MessageBox.Show(Portable.AllTexts.INF_Table_Duplicated, Portable.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        // Change the references
        if (!isPasteSpecial)
          CodeTablesGeneral.ChangeReferences(TcList, dictNewNames);
      }
      catch (Exception ex)
      {
        // Any exception here, including a duplicate dictionary key, ends renumbering.
        MessageBox.Show(ex.Message, Portable.AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
    /// <summary>
    /// Keys in dictNewNames must be upper case, because every lookup upper-cases the referenced
    /// name. This method does not catch exceptions itself.
    /// </summary>
    public static void ChangeReferences(ObservableCollection<Portable.TableClassic> TcList, Dictionary<string, string> dictNewNames)
    {
      foreach (Portable.TableClassic tcA in TcList)
      {
        // Arithmetic that was never checked keeps its references as they are.
        if (tcA.IsArithmetic && tcA.TacArithmetic != null && tcA.TacArithmetic.DefinitionStatus == Portable.DefStatus.Checked)
        {
          foreach (Portable.TableArith taA in tcA.TacArithmetic)
          {
            Portable.TableArithTable taTable = taA as Portable.TableArithTable;
            if (taTable != null)
            {
              string strNewName;
              if (dictNewNames.TryGetValue(taTable.TableName.ToUpper(), out strNewName))
                taTable.TableName = strNewName;
            }
          }
          // The definition text is rebuilt from the collection even when no name changed.
          tcA.TacArithmetic.DefinitionArithSyntax = tcA.TacArithmetic.ToStringQTF();  // if change necessary
        }
        // References in syntax text are written as '#' followed by a table name.
        if (tcA.IsSyntax && tcA.StrSyntax.IndexOf('#') >= 0)
        {
          string strA = tcA.StrSyntax;
          StringBuilder sbA = new StringBuilder();
          // For example, "#12+#5a" with the map 12→20 yields "#20+#5a". Each '#' is copied, the
          // letters and digits after it are looked up, and the scan resumes after them.
          while (true)
          {
            int idxA = strA.IndexOf('#');
            if (idxA < 0)
            {
              sbA.Append(strA);
              break;
            }
            sbA.Append(strA.Substring(0, idxA + 1));
            strA = strA.Substring(idxA + 1);
            // The name ends at the first character that is not a letter or digit. With "#_C_1",
            // the length is 0 and nothing is replaced.
            int length = 0;
            foreach (char c in strA)
            {
              if (!Char.IsLetterOrDigit(c))
                break;
              length++;
            }
            // A '#' that is not followed by a name has already been copied, so the scan simply
            // moves on.
            if (length != 0)
            {
              string strFirstPart = strA.Substring(0, length);
              strA = strA.Substring(length);
              string newName = strFirstPart;
              string strNewName;
              if (dictNewNames.TryGetValue(strFirstPart.ToUpper(), out strNewName))
                newName = strNewName;
              sbA.Append(newName);
            }
          }
          tcA.StrSyntax = sbA.ToString();
        }
      }
    }
  }
}
