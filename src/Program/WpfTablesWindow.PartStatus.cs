/*
 * Validates the table editor's input boxes one at a time. Each check reads a text box, decides a
 * TablePartStatus, and sets the image and enabled state of the matching check button. An OK result
 * shows the OK image and disables the button. A fault shows the faulty image and enables it.
 * VarNONE and VarMULTIPLE mostly clear the image. The text AllTexts.INF_List_Varies marks a box
 * whose value differs across the selected tables, and it yields VarMULTIPLE. The checks read
 * shared window state (tcShowingNow, Pdp, tdc and the list view's selection) and pass parsed
 * results back through out parameters. SetOverlay renames the selected tables to join or leave
 * overlays, then recomputes the overlays and refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program; 
public partial class WpfTablesWindow
{
	/// <summary>
	/// An empty name is only acceptable when no table is shown or the shown table is a syntax or
	/// special one. Otherwise it fails. A name longer than 8 characters, or one holding any of
	/// EntryConstants.IllegalCharsInNames, fails before the run check below.
	/// </summary>
	private TablePartStatus CheckNameOK()
	{
		string TableName = this.TableName.Text;
		if (string.IsNullOrWhiteSpace(TableName))
		{
			if (tcShowingNow == null || tcShowingNow.IsSyntaxOrSpecial)
			{
				ButtonNameCheckImage.Source = null;
				ButtonNameCheck.IsEnabled = false;
				return TablePartStatus.VarNONE;
			}
			ButtonNameCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
			ButtonNameCheck.IsEnabled = true;
			return TablePartStatus.VarFAIL;
		}
		if (string.Compare(TableName, AllTexts.INF_List_Varies) == 0)
		{
			ButtonNameCheckImage.Source = null;
			ButtonNameCheck.IsEnabled = false;
			return TablePartStatus.VarMULTIPLE;
		}
		bool NameOK = true;
		if (TableName.Length > 8 || TableName.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
		{
			NameOK = false;
		}
		if (NameOK)
		{
			// A main table and its overlays share one name, so tables with this name (case
			// ignored, special tables skipped) form a run. The run passes if at least one of its
			// tables is selected; a run of only unselected tables means the name is taken by
			// others. A run is judged when a table with a different name follows it or the list ends.
			bool GotOne = false;
			bool GotOneSelect = false;
			// Tables with other names only close a run; they are never judged themselves. Example:
			// with name T1 and list T1 (unselected), X, T1 (selected), the first T1 sets GotOne
			// without GotOneSelect. Then X arrives while that run is open, so the name fails even
			// though a later T1 is selected.
			foreach (TableClassic TC in tdc.TcList)
			{
				if (TC.IsSyntaxOrSpecial)
				{
					continue;
				}
				if (string.Compare(TC.StrName, TableName, ignoreCase: true) == 0)
				{
					GotOne = true;
					// Membership is tested by reference against the list view's selected items;
					// selected syntax or special tables are passed over.
					foreach (TableClassic TCselect in TablesListView.SelectedItems)
					{
						if (!TCselect.IsSyntaxOrSpecial)
						{
							if (TCselect == TC)
							{
								GotOneSelect = true;
								break;
							}
							continue;
						}
					}
					continue;
				}
				if (!GotOne)
				{
					continue;
				}
				if (!GotOneSelect)
				{
					NameOK = false;
					break;
				}
				// Both flags are cleared so the next run of this name starts fresh.
				GotOne = false;
				GotOneSelect = false;
			}
			// Catches a run that reaches the end of the list with no table following it to close
			// it.
			if (GotOne && !GotOneSelect)
			{
				NameOK = false;
			}
		}
		if (NameOK)
		{
			ButtonNameCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
			ButtonNameCheck.IsEnabled = false;
			return TablePartStatus.VarOK;
		}
		ButtonNameCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
		ButtonNameCheck.IsEnabled = true;
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// Unlike most checks, an empty definition returns VarNONE but still shows the faulty image and
	/// enables the button. cols and rows come only from CheckTableArithRefs; any earlier return
	/// leaves them 0 and tac null or partly built.
	/// </summary>
	private TablePartStatus CheckArithOK(out TableArithCollection? tac, out int cols, out int rows)
	{
		tac = null;
		cols = 0;
		rows = 0;
		try
		{
			string strArith = ArithmeticDef.Text;
			if (string.IsNullOrWhiteSpace(strArith))
			{
				ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonArithmeticDef.IsEnabled = true;
				return TablePartStatus.VarNONE;
			}
			if (string.Compare(strArith, AllTexts.INF_List_Varies) == 0)
			{
				ButtonArithmeticDefImage.Source = null;
				ButtonArithmeticDef.IsEnabled = false;
				return TablePartStatus.VarMULTIPLE;
			}
			// The text is parsed, checked for syntax, then checked against tdc for references.
			// Both checks write into a log that is local to this call. The result depends only on
			// the DefinitionStatus they leave on tac.
			tac = new TableArithCollection(strArith);
			EntryLog elog = new EntryLog();
			string tableName = AllTexts.INF_Table_Arithmetic;
			CheckTablesClass.CheckTableArithSyntax(elog, Pdp, tableName, 0, tac);
			CheckTablesClass.CheckTableArithRefs(elog, Pdp, tdc, tableName, 0, tac, out cols, out rows);
			if (tac.DefinitionStatus == DefStatus.DEFBLD)
			{
				ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
				ButtonArithmeticDef.IsEnabled = false;
				return TablePartStatus.VarOK;
			}
			ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
			ButtonArithmeticDef.IsEnabled = true;
			return TablePartStatus.VarFAIL;
		}
		catch (Exception ex)
		{
			// After an exception the button image and state are left as they were; only VarFAIL is
			// returned.
			MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		return TablePartStatus.VarFAIL;
	}

	private TablePartStatus CheckColsOK(out Entry? entryCol)
	{
		entryCol = null;
		string strCols = ColsEntry.Text;
		// A new-grid name keeps everything after its seventh character and gets VGRIDE_ in front,
		// so every lookup below uses that form.
		if (CheckTablesClass.IsNewGridName(strCols))
		{
			string str = strCols.Substring(7);
			strCols = "VGRIDE_" + str;
		}
		// An old-grid table whose column text is the grid-column placeholder needs no entry and
		// clears the image.
		if (tcShowingNow != null && tcShowingNow.IsOldGrid && string.Compare(strCols, AllTexts.INF_Table_GridCol) == 0)
		{
			ButtonColCheckImage.Source = null;
			ButtonColCheck.IsEnabled = false;
			return TablePartStatus.VarGRID;
		}
		// For a new-grid table only a new-grid name whose entry answers from a list passes. Any
		// other text fails, blank included, so the blank and multiple cases below are never
		// reached.
		if (tcShowingNow != null && tcShowingNow.IsNewGrid)
		{
			if (CheckTablesClass.IsNewGridName(strCols))
			{
				Entry F = Pdp.FindEntry(strCols);
				if (F != null && F.HasResponseFromList)
				{
					ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
					ButtonColCheck.IsEnabled = false;
					entryCol = F;
					return TablePartStatus.VarNEWGRID;
				}
			}
			ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
			ButtonColCheck.IsEnabled = true;
			return TablePartStatus.VarFAIL;
		}
		// For arithmetic tables the column entry must have exactly as many responses as the first
		// table in the arithmetic has columns. For example, 4 columns and an entry with 3
		// responses fails. When that size is 0 the general checks below apply instead.
		if (tcShowingNow != null && tcShowingNow.IsArithmetic)
		{
			SizeOfFirstTableInArith(tcShowingNow.TacArithmetic, out var cols, out var rows);
			if (cols > 0)
			{
				Entry F2 = Pdp.FindEntry(strCols);
				if (F2 != null && F2.HasResponseFromList && F2.NumberOfResponses() == cols)
				{
					ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
					ButtonColCheck.IsEnabled = false;
					entryCol = F2;
					return TablePartStatus.VarOK;
				}
				ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonColCheck.IsEnabled = true;
				return TablePartStatus.VarFAIL;
			}
		}
		if (string.IsNullOrWhiteSpace(strCols))
		{
			ButtonColCheckImage.Source = null;
			ButtonColCheck.IsEnabled = false;
			return TablePartStatus.VarNONE;
		}
		if (string.Compare(strCols, AllTexts.INF_List_Varies) == 0)
		{
			ButtonColCheckImage.Source = null;
			ButtonColCheck.IsEnabled = false;
			return TablePartStatus.VarMULTIPLE;
		}
		// The general rule only requires an entry that answers from a list; a name that is
		// new-grid in form reports VarNEWGRID instead of VarOK.
		Entry Ent = Pdp.FindEntry(strCols);
		if (Ent != null && Ent.HasResponseFromList)
		{
			ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
			ButtonColCheck.IsEnabled = false;
			entryCol = Ent;
			if (CheckTablesClass.IsNewGridName(strCols))
			{
				return TablePartStatus.VarNEWGRID;
			}
			return TablePartStatus.VarOK;
		}
		ButtonColCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
		ButtonColCheck.IsEnabled = true;
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// bank keeps whatever TryParse produced, so it can hold a parsed number even when the result
	/// is VarFAIL. Non-numeric text falls through to the faulty result at the end.
	/// </summary>
	private TablePartStatus CheckWhichColumnOK(out int bank)
	{
		bank = 0;
		try
		{
			string strCols = WhichColumn.Text;
			if (string.IsNullOrWhiteSpace(strCols))
			{
				// A blank bank is only allowed when SingleColumn is explicitly unchecked; checked
				// or indeterminate both fail.
				if (!SingleColumn.IsChecked.HasValue || SingleColumn.IsChecked.GetValueOrDefault())
				{
					ButtonWhichColumnImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
					ButtonWhichColumn.IsEnabled = true;
					return TablePartStatus.VarFAIL;
				}
				ButtonWhichColumnImage.Source = null;
				ButtonWhichColumn.IsEnabled = false;
				return TablePartStatus.VarNONE;
			}
			if (string.Compare(strCols, AllTexts.INF_List_Varies) == 0)
			{
				ButtonWhichColumnImage.Source = null;
				ButtonWhichColumn.IsEnabled = false;
				return TablePartStatus.VarMULTIPLE;
			}
			if (int.TryParse(strCols, out bank))
			{
				bool GotOne = true;
				if (bank <= 0)
				{
					GotOne = false;
				}
				else
				{
					// The bank must fit every selected ordinary, non-arithmetic table with a
					// column entry and BankCol above 0. Example: bank 5 with one such table whose
					// column entry lists 4 responses fails. Tables outside that filter impose no
					// limit.
					foreach (TableClassic TC in TablesListView.SelectedItems)
					{
						if (!TC.IsSyntaxOrSpecial && !TC.IsArithmetic && TC.EntryCol != null && TC.BankCol > 0)
						{
							// The column entry is cast to QueVarEntry for its ResponseList. An
							// exception here is reported by the catch below and ends in VarFAIL.
							QueVarEntry QVE = (QueVarEntry)TC.EntryCol;
							if (bank > QVE.ResponseList.Count)
							{
								GotOne = false;
							}
						}
					}
				}
				if (GotOne)
				{
					ButtonWhichColumnImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
					ButtonWhichColumn.IsEnabled = false;
					return TablePartStatus.VarOK;
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		ButtonWhichColumnImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
		ButtonWhichColumn.IsEnabled = true;
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// ecGrid is always a fresh empty collection unless the transform branch replaces it with the
	/// grid's row entries.
	/// </summary>
	private TablePartStatus CheckRowsOK(out Entry? entryRow, out EntryCollection ecGrid)
	{
		entryRow = null;
		ecGrid = new EntryCollection();
		string strRows = RowsEntry.Text;
		// For transform tables whose row text is not a new-grid name, the text must name a grid
		// with row entries.
		if (tcShowingNow != null && tcShowingNow.Tct == TableClassicType.Transform && !CheckTablesClass.IsNewGridName(strRows))
		{
			if (string.IsNullOrWhiteSpace(strRows))
			{
				ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonRowCheck.IsEnabled = true;
				return TablePartStatus.VarFAIL;
			}
			int numRows = Library.CreateSTP.GetGridRowEntries(Pdp, strRows, out ecGrid, out var colSet);
			if (numRows == 0)
			{
				// When no rows are found, the text is cut at its last '%', '_' or '.' and the
				// lookup is retried once. For example, Q5_1 becomes Q5.
				int j2 = strRows.LastIndexOfAny(new char[3] { '%', '_', '.' });
				if (j2 < 0)
				{
					// This path and the VarGRID result below set the image but leave the button's
					// enabled state unchanged.
					ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
					return TablePartStatus.VarFAIL;
				}
				strRows = strRows.Substring(0, j2);
				// drawingTables is forced true only while the trimmed text is written back to
				// RowsEntry, then restored to its earlier value.
				bool oldDT2 = drawingTables;
				drawingTables = true;
				RowsEntry.Text = strRows;
				drawingTables = oldDT2;
				numRows = Library.CreateSTP.GetGridRowEntries(Pdp, strRows, out ecGrid, out colSet);
			}
			if (numRows > 0)
			{
				ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
				return TablePartStatus.VarGRID;
			}
			ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
			ButtonRowCheck.IsEnabled = true;
			return TablePartStatus.VarFAIL;
		}
		// Same size rule as for columns, but against the row count of the first arithmetic table.
		if (tcShowingNow != null && tcShowingNow.IsArithmetic)
		{
			SizeOfFirstTableInArith(tcShowingNow.TacArithmetic, out var cols, out var rows);
			if (rows > 0)
			{
				Entry F = Pdp.FindEntry(strRows);
				if (F != null && F.HasResponseFromList && F.NumberOfResponses() == rows)
				{
					ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
					ButtonRowCheck.IsEnabled = false;
					entryRow = F;
					return TablePartStatus.VarOK;
				}
				ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonRowCheck.IsEnabled = true;
				return TablePartStatus.VarFAIL;
			}
		}
		if (string.IsNullOrWhiteSpace(strRows))
		{
			ButtonRowCheckImage.Source = null;
			ButtonRowCheck.IsEnabled = false;
			return TablePartStatus.VarNONE;
		}
		if (string.Compare(strRows, AllTexts.INF_List_Varies) == 0)
		{
			ButtonRowCheckImage.Source = null;
			ButtonRowCheck.IsEnabled = false;
			return TablePartStatus.VarMULTIPLE;
		}
		Entry Ent = Pdp.FindEntry(strRows);
		// Rows accept more than columns: an entry answering from a list, as a value, or as text.
		if (Ent != null && (Ent.HasResponseFromList || Ent.HasResponseAsValue || Ent.AnswerType == AnswerType.TXT))
		{
			ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
			ButtonRowCheck.IsEnabled = false;
			entryRow = Ent;
			if (CheckTablesClass.IsNewGridName(strRows))
			{
				return TablePartStatus.VarNEWGRID;
			}
			return TablePartStatus.VarOK;
		}
		ButtonRowCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
		ButtonRowCheck.IsEnabled = true;
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// max holds the parsed number; it is 0 on blank, varies or unparsable input.
	/// </summary>
	private TablePartStatus CheckMaxRowsOK(out int max)
	{
		max = 0;
		try
		{
			string strMaxRows = MaxRows.Text;
			if (string.IsNullOrWhiteSpace(strMaxRows))
			{
				// A blank limit fails only for a shown table whose rows are a value or text and
				// that is not stats-only.
				if (tcShowingNow == null || !tcShowingNow.IsRowAValueOrText)
				{
					ButtonMaxRowsImage.Source = null;
					ButtonMaxRows.IsEnabled = false;
					return TablePartStatus.VarNONE;
				}
				if (tcShowingNow.IsStatsOnly)
				{
					ButtonMaxRowsImage.Source = null;
					ButtonMaxRows.IsEnabled = false;
					return TablePartStatus.VarNONE;
				}
				ButtonMaxRowsImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonMaxRows.IsEnabled = true;
				return TablePartStatus.VarFAIL;
			}
			if (string.Compare(strMaxRows, AllTexts.INF_List_Varies) == 0)
			{
				ButtonMaxRowsImage.Source = null;
				ButtonMaxRows.IsEnabled = false;
				return TablePartStatus.VarMULTIPLE;
			}
			// Accepted range is 1 to 30000 inclusive; 0, negatives, larger numbers and non-numeric
			// text all reach the faulty result below.
			if (int.TryParse(strMaxRows, out max) && max > 0 && max <= 30000)
			{
				ButtonMaxRowsImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
				ButtonMaxRows.IsEnabled = false;
				return TablePartStatus.VarOK;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		ButtonMaxRowsImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
		ButtonMaxRows.IsEnabled = true;
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// text is filled only on success, from Pdp's rendering of the built filter.
	/// </summary>
	private TablePartStatus CheckFilterOK(out DefTestCollection? dtc, out string text)
	{
		dtc = null;
		text = "";
		string strFilter = FilterDef.Text;
		EntryLog ElogDef = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);
		try
		{
			if (string.IsNullOrWhiteSpace(strFilter))
			{
				ButtonFilterDefImage.Source = null;
				ButtonFilterDef.IsEnabled = false;
				return TablePartStatus.VarNONE;
			}
			if (string.Compare(strFilter, AllTexts.INF_List_Varies) == 0)
			{
				ButtonFilterDefImage.Source = null;
				ButtonFilterDef.IsEnabled = false;
				return TablePartStatus.VarMULTIPLE;
			}
			// A definition of a single non-blank character fails at once without being parsed.
			if (strFilter.Trim().Length == 1)
			{
				ButtonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
				ButtonFilterDef.IsEnabled = true;
				return TablePartStatus.VarFAIL;
			}
			dtc = new DefTestCollection(strFilter);
			CheckFilterClass.CheckBuildFilterSyntax(ElogDef, Pdp, "", Pdp.Entries.Count + 1, dtc);
			// The reference, order and tidy passes run only when the syntax pass leaves at least
			// one test in dtc. They all take the same log and the same position argument as the
			// syntax pass.
			if (dtc.Count > 0)
			{
				CheckFilterClass.CheckBuildFilterRefs(ElogDef, Pdp, "", Pdp.Entries.Count + 1, dtc, Pdp);
				CheckFilterClass.CheckBuildFilterOrder(ElogDef, Pdp, "", Pdp.Entries.Count + 1, CheckMain: false, dtc);
				CheckFilterClass.CheckBuildFilterTidy(ElogDef, Pdp, "", Pdp.Entries.Count + 1, dtc);
			}
			if (dtc.DefinitionStatus == DefStatus.DEFBLD)
			{
				ButtonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
				ButtonFilterDef.IsEnabled = false;
				text = Pdp.TestDefinitionToText(dtc);
				return TablePartStatus.VarOK;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		ButtonFilterDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
		ButtonFilterDef.IsEnabled = true;
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// On exception the image is left unchanged, fsl may hold a partly checked list, and VarFAIL is
	/// returned.
	/// </summary>
	private TablePartStatus CheckFormatsOK(out FormatSettingList? fsl)
	{
		fsl = null;
		string strFormats = Formats.Text;
		if (string.IsNullOrWhiteSpace(strFormats))
		{
			ButtonFormatsDefImage.Source = null;
			ButtonFormatsDef.IsEnabled = false;
			return TablePartStatus.VarNONE;
		}
		if (string.Compare(strFormats, AllTexts.INF_List_Varies) == 0)
		{
			ButtonFormatsDefImage.Source = null;
			ButtonFormatsDef.IsEnabled = false;
			return TablePartStatus.VarMULTIPLE;
		}
		EntryLog elog = new EntryLog(AllTexts.INF_Global_Formats, null);
		try
		{
			fsl = new FormatSettingList(strFormats);
			// The formats are checked in the context of the shown table: as an overlay or as a
			// main table under its name. With no table shown they are checked as standard formats.
			if (tcShowingNow != null)
			{
				if (tcShowingNow.IsOverlay)
				{
					CheckTablesClass.CheckFormats(elog, Pdp, strTableShowingName, TableWhereFormat.Overlay, 0, fsl);
				}
				else
				{
					CheckTablesClass.CheckFormats(elog, Pdp, strTableShowingName, TableWhereFormat.Main, 0, fsl);
				}
			}
			else
			{
				CheckTablesClass.CheckFormats(elog, Pdp, AllTexts.INF_Formats_Standard, TableWhereFormat.Main, 0, fsl);
			}
			if (fsl.FormatStatus == DefStatus.DEFBLD)
			{
				ButtonFormatsDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
				ButtonFormatsDef.IsEnabled = false;
				return TablePartStatus.VarOK;
			}
			ButtonFormatsDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
			ButtonFormatsDef.IsEnabled = true;
			return TablePartStatus.VarFAIL;
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
		}
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// The quantity entry must answer as a value; list or text entries fail.
	/// </summary>
	private TablePartStatus CheckQuantityOK(out Entry? entryWeight)
	{
		entryWeight = null;
		string strWeight = Quantity.Text;
		if (string.IsNullOrWhiteSpace(strWeight))
		{
			ButtonQuantityCheckImage.Source = null;
			ButtonQuantityCheck.IsEnabled = false;
			return TablePartStatus.VarNONE;
		}
		if (string.Compare(strWeight, AllTexts.INF_List_Varies) == 0)
		{
			ButtonQuantityCheckImage.Source = null;
			ButtonQuantityCheck.IsEnabled = false;
			return TablePartStatus.VarMULTIPLE;
		}
		Entry Ent = Pdp.FindEntry(strWeight);
		if (Ent != null && Ent.HasResponseAsValue)
		{
			ButtonQuantityCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
			ButtonQuantityCheck.IsEnabled = false;
			entryWeight = Ent;
			return TablePartStatus.VarOK;
		}
		ButtonQuantityCheckImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
		ButtonQuantityCheck.IsEnabled = true;
		return TablePartStatus.VarFAIL;
	}

	/// <summary>
	/// A null state does nothing at all, not even a list refresh. Setting makes each selected
	/// ordinary table that is not already an overlay take the name of the nearest earlier ordinary
	/// table in tdc.TcList. Clearing gives each selected overlay a new numeric name.
	/// </summary>
	private void SetOverlay(bool? isSet)
	{
		if (!isSet.HasValue)
		{
			return;
		}
		bool Changes = false;
		if (isSet.GetValueOrDefault())
		{
			foreach (TableClassic TCselect in TablesListView.SelectedItems)
			{
				if (TCselect.IsSyntaxOrSpecial || TCselect.IsOverlay)
				{
					continue;
				}
				// If the table is first in the list, or only special tables precede it, its name
				// stays unchanged. RemovedFormatsOnOverlay still runs for it.
				int posOR = tdc.TcList.IndexOf(TCselect);
				string nameMain = null;
				for (int j = posOR - 1; j >= 0; j--)
				{
					if (!tdc.TcList[j].IsSyntaxOrSpecial)
					{
						nameMain = tdc.TcList[j].StrName;
						break;
					}
				}
				if (!string.IsNullOrWhiteSpace(nameMain))
				{
					TCselect.StrName = nameMain;
					Changes = true;
				}
				if (RemovedFormatsOnOverlay(TCselect))
				{
					Changes = true;
				}
			}
		}
		else
		{
			foreach (TableClassic TCselect2 in TablesListView.SelectedItems)
			{
				if (TCselect2.IsOverlay)
				{
					// Names are handed out by incrementing the counter. For example, with
					// lastTableNumberUsed at 12, two selected overlays become 13 and 14.
					lastTableNumberUsed++;
					TCselect2.StrName = lastTableNumberUsed.ToString();
					Changes = true;
				}
			}
		}
		if (Changes)
		{
			// Overlays are recomputed from the new names, and the counter takes the value
			// TablesSetOverlays returns, replacing the one incremented above.
			lastTableNumberUsed = tdc.TablesSetOverlays();
			ShowTableDetails();
		}
		RefreshTablesList(Changes);
	}
}
