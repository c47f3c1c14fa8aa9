using Microsoft.Win32;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using WinForms = System.Windows.Forms;

#pragma warning disable IDE0019
#pragma warning disable IDE0060
#pragma warning disable IDE1006

namespace VeldaTro.Britenix.Program
{
  //===========================================
  // WpfTablesWindow
  //===========================================
  public partial class WpfTablesWindow : Window
  {
    //===========================================
    // CHECK TABLE FUNCTIONS
    //===========================================
    //------------------------------------------
    // Function to check the tables
    //------------------------------------------
    private void TablesScan(bool ShowIfNoProblems)
    {
      // Check the syntax
      if (AreTablesOK(true))
      {
        if (ShowIfNoProblems)
        {
          // All OK
          MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
      }
    }

    //===========================================
    // ADD AND RENUMBER TABLE FUNCTIONS
    //===========================================
    //------------------------------------------
    // Try and renumber variables
    //------------------------------------------
    private void TablesDoRenumber()
    {
      // Numbering always restarts at 1 here, so every table gets a fresh sequence in list order.
      int iNextNum = 1;
      // A null for the first list renumbers only TcList, without checking against any other
      // existing set of tables.
      CodeTablesGeneral.TablesRenumber(false, null, tdc.TcList, ref iNextNum);
      ShowTableDetails();
      RefreshTablesList(true);
    }
    //------------------------------------------
    // Function to carry out an export
    //------------------------------------------
    private void ExportReflect()
    {
      // Tables and project need to be in a runnable state
      if (!AllOKBeforeRunning())
      {
        return;
      }

      // The export file sits beside the project file. For example "Survey.prj" gives
      // "Survey.stpx".
      string strFull = Path.ChangeExtension(pdMain.Pdp.FullPath, ".stpx");
      EntryLog elUsed = new EntryLog(AllTexts.INF_Log_Save, strFull);
      var saveCursor = Cursor;
      Cursor = Cursors.Wait;

      try
      {
        // Any failure is caught below and recorded in the same log, so the user sees it in the log
        // window rather than as a crash.
        CodeReflectExport.DoExport(mainClass, psMain, null, pdMain, tdc, elUsed);
      }
      catch (Exception ex)
      {
        elUsed.AddFault(strFull, AllTexts.ERR_Save_Fail, ex);
      }
      
      Cursor = saveCursor;
      // The log window opens only when the export or its catch wrote something. An empty log means
      // a clean export and shows nothing.
      if (elUsed.HasContents)
      {
        // We have a log to view
        FormLog form = new FormLog(mainClass, elUsed, null);
        mainClass.AddOwnedForm(form);
        form.Show();
      }
    }
    
    //------------------------------------------
    // Function to Hide Groups
    //------------------------------------------
    private void HideGroups()
    {
      // Groups can only be hidden once the group list exists. Otherwise the user just hears a
      // beep.
      if (egcKeep != null)
      {
        WpfHideGroups wO = new WpfHideGroups(Pdp, psMain, egcKeep)
        {
          Owner = this
        };
        wO.ShowDialog();
        // The entry list is rebuilt only when the dialog was confirmed. Cancelling leaves the
        // current list and the flag untouched.
        if (wO.DialogResult == true)
        {
          // Need to redo the list
          MakeEntryList();
          UsedHideGroups = true;
        }
      }
      else
      {
        SystemSounds.Beep.Play();
      }
    }

    //------------------------------------------
    // Function to add a special header
    //------------------------------------------
    private void AddSpecialHeader(TableWhereToAdd twta)
    {
      // The index is taken before the new entry exists, so it refers to the current selection.
      int iInsertIndex = GetInsertIndex(twta);
      
      // Add the header with the default name
      TableClassic tcNew = new TableClassic(TableClassicType.HeaderSpecial);
      // The sheet and header text are copied from the globals only when they hold something.
      // Otherwise the TableClassic defaults stay.
      if (!string.IsNullOrWhiteSpace(tdc.Tdg.Sos.StrMainSheet))
      {
        tcNew.StrSheet = tdc.Tdg.Sos.StrMainSheet;
      }
      if (!string.IsNullOrWhiteSpace(tdc.Tdg.StrGlobalHeader))
      {
        tcNew.StrSpecial = tdc.Tdg.StrGlobalHeader;
      }
      
      InsertNewInList(tcNew, iInsertIndex);
    }
    
    //------------------------------------------
    // Function to add a special footer
    //------------------------------------------
    private void AddSpecialFooter(TableWhereToAdd twta)
    {
      int iInsertIndex = GetInsertIndex(twta);
      TableClassic tcNew = new TableClassic(TableClassicType.FooterSpecial);
      InsertNewInList(tcNew, iInsertIndex);
    }
    
    //------------------------------------------
    // Function to add a normal standard table
    //------------------------------------------
    private void AddTableStandard(TableWhereToAdd twta)
    {
      int iInsertIndex = GetInsertIndex(twta);
      
      // Create the new table
      TableClassic tcNew = new TableClassic(TableClassicType.Standard, lastSelectedLevel);
      
      // Add the table name  (- code written to check for blank table names
      // does not tamper with the "Class" table names)
      lastTableNumberUsed += 1;
      // The name is the next number after the highest used so far. For example, if the last table
      // was "12", this one becomes "13".
      tcNew.StrName = lastTableNumberUsed.ToString();
      
      // Store it at the bottom
      InsertNewInList(tcNew, iInsertIndex);
    }
    
    //------------------------------------------
    // Function to add a CL table
    //------------------------------------------
    private void AddCLTables(TableWhereToAdd twta)
    {
      int iInsertIndex = GetInsertIndex(twta);
      
      // Create the new table
      TableClassic tcNew = new TableClassic(TableClassicType.CCLL);
      
      // Store it at the bottom
      InsertNewInList(tcNew, iInsertIndex);
    }

    //------------------------------------------
    // Function to add a CL manipulation
    //------------------------------------------
    private void AddCLManip(TableWhereToAdd twta)
    {
      int iInsertIndex = GetInsertIndex(twta);
      
      // Create the new table
      TableClassic tcNew = new TableClassic(TableClassicType.CCLM);
      
      // Store it at the bottom
      InsertNewInList(tcNew, iInsertIndex);
    }
    
    //------------------------------------------
    // Function to add an arithmetic table
    //------------------------------------------
    private void AddTableArith(TableWhereToAdd twta)
    {
      int iInsertIndex = GetInsertIndex(twta);
      
      // Create the new table
      TableClassic tcNew = new TableClassic(TableClassicType.Arithmetic);

      // Add the table name (- code written to check for blank table names
      // does not tamper with the "Class" table names)
      lastTableNumberUsed += 1;
      // Shares lastTableNumberUsed with standard and grid tables, so all numbered tables draw from
      // one sequence.
      tcNew.StrName = lastTableNumberUsed.ToString();
      
      // Store it at the bottom
      InsertNewInList(tcNew, iInsertIndex);
    }
    
    //------------------------------------------
    // Function to add a grid table
    //------------------------------------------
    private void AddTableGrid(TableWhereToAdd twta)
    {
      int iInsertIndex = GetInsertIndex(twta);
      
      // Create the new table
      TableClassic tcNew = new TableClassic(TableClassicType.Grid, lastSelectedLevel);
      
      // Add the table name   (- code written to check for blank table names
      // does not tamper with the "Class" table names)
      lastTableNumberUsed += 1;
      // Shares the same counter as standard and arithmetic tables.
      tcNew.StrName = lastTableNumberUsed.ToString();

      // Read the default formats - load formats up and switch some off
      SetFormatsForGrid(tcNew);

      // Store it at the bottom
      InsertNewInList(tcNew, iInsertIndex);
    }
    //------------------------------------------
    // Function to set the grid defaults
    //------------------------------------------
    private void SetFormatsForGrid(TableClassic tcNew)
    {
      // Get the global format and default formats
      FormatInfo[] fiList = HandleFormats.CopyFormatArray(Pdp.FiDefaults);
      // The defaults are copied first so that merging the global formats never alters
      // Pdp.FiDefaults itself.
      if (tdc.Tdg.FsListGlobal != null)
      {
        HandleFormats.FormatArrayUpdateFromList(fiList, tdc.Tdg.FsListGlobal);
      }

      // Hide Tot and Hide Rows are set to False in Defaults
      // but might have been changed globally
      // NOTE - next formats perform the same operations in the property grid
      if (HandleFormats.GetFormatValueBoolean(fiList, FormatID.GridTotalColumn))
      {
        // A table-level list is created only when an override is needed, so grids on default
        // settings carry no FsList.
        tcNew.CreateFormatListForTable();
        // When the global setting turned the total column on, the new grid switches it back off at
        // table level.
        HandleFormats.AddFormatValueBoolean(FormatID.GridTotalColumn, false, tcNew.FsList);
      }
      if (HandleFormats.GetFormatValueBoolean(fiList, FormatID.GridShowRows))
      {
        // CreateFormatListForTable is called again in case the first block did not run. Both
        // blocks may need the list.
        tcNew.CreateFormatListForTable();
        HandleFormats.AddFormatValueBoolean(FormatID.GridShowRows, false, tcNew.FsList);
      }
    }
    
    //===========================================
    // MOVE TABLE UP / DOWN
    //===========================================
    //------------------------------------------
    // Function to move table(s) up
    //------------------------------------------
    private void MoveTablesUp()
    {
      if (!AreTablesSelected())
      {
        return;
      }
      
      // Check each item that has been selected and move the order around
      bool boolSomethingMoved = false;
      // Holds the post-move positions so the same tables can be reselected after the list has been
      // reshuffled.
      List<int> aNewSelectedLines = [];
      try
      {
        // Indices arrive sorted ascending. Moving the highest table first would let one selected
        // table jump over another.
        List<int> iLines = GetSelectedIndices();
        for (int iLoopSel = 0; iLoopSel < iLines.Count; iLoopSel++)
        {
          int iSelIndex = iLines[iLoopSel];
          // A selection already packed against the top stays put. For example, with 0, 1 and 3
          // selected, 0 and 1 stay and only 3 moves to 2.
          if (iSelIndex <= iLoopSel)
          {
            // Already up as far as possible - just rember as part of selection
            aNewSelectedLines.Add(iSelIndex);
            continue;
          }
          
          // Remove and insert
          TableClassic tcMove = tdc.TcList[iSelIndex];
          // Removing and reinserting one place up swaps the table with the unselected table above
          // it.
          tdc.TcList.RemoveAt(iSelIndex);
          tdc.TcList.Insert(iSelIndex - 1, tcMove);
          aNewSelectedLines.Add(iSelIndex - 1);
          boolSomethingMoved = true;
        }

        // Reselection is needed because the list refresh and removal drop the old selection.
        if (boolSomethingMoved)
        {
          // Reselect
          TablesListView.SelectedItems.Clear();
          TablesListView.SelectedItem = null;
          foreach (int iLoop in aNewSelectedLines)
          {
            TablesListView.SelectedItems.Add(tdc.TcList[iLoop]);
          }

          // If only one selected, make the secondary selection explicitly the same
          if (TablesListView.SelectedItems.Count == 1)
          {
            // With a single table, SelectedItem is set too so details code that reads SelectedItem
            // sees the same table.
            TablesListView.SelectedItem = TablesListView.SelectedItems[0];
          }
        }
        else
        {
          // Nothing could be done - beep
          System.Media.SystemSounds.Beep.Play();
        }
      }
      catch (Exception ex)
      {
        // Had an error
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
      }

      // Passing false when nothing moved spares a full redraw.
      RefreshTablesList(boolSomethingMoved);
    }

    //------------------------------------------
    // Function to move table(s) down
    //------------------------------------------
    private void MoveTablesDown()
    {
      if (!AreTablesSelected())
      {
        return;
      }
      
      // Check each item that has been selected and move the order around
      bool boolSomethingMoved = false;
      // Filled from the bottom up, so it is sorted again before reselecting.
      List<int> aNewSelectedLines = [];
      try
      {
        List<int> iLines = GetSelectedIndices();
        for (int iLoopSel = 0; iLoopSel < iLines.Count; iLoopSel++)
        {
          // Walks the selection from the highest index down, so each table moves below an
          // unselected one.
          int iSelIndex = iLines[iLines.Count - iLoopSel - 1];
          // A selection packed against the bottom stays put. For example, with 5 tables and 1 and
          // 4 selected, 4 stays (4 >= 4) and 1 moves to 2.
          if (iSelIndex >= tdc.TcList.Count - iLoopSel - 1)
          {
            // Already down as far as possible - just rember as part of selection
            aNewSelectedLines.Add(iSelIndex);
            continue;
          }
          
          // Remove and insert
          TableClassic tcMove = tdc.TcList[iSelIndex];
          tdc.TcList.RemoveAt(iSelIndex);
          tdc.TcList.Insert(iSelIndex + 1, tcMove);
          aNewSelectedLines.Add(iSelIndex + 1);
          boolSomethingMoved = true;
        }

        if (boolSomethingMoved)
        {
          // Reselect
          TablesListView.SelectedItems.Clear();
          TablesListView.SelectedItem = null;
          // Sorting restores ascending order, because the loop added the positions from last to
          // first.
          aNewSelectedLines.Sort();
          foreach (int iLoop in aNewSelectedLines)
          {
            TablesListView.SelectedItems.Add(tdc.TcList[iLoop]);
          }

          // If only one selected, make the secondary selection explicitly the same
          if (TablesListView.SelectedItems.Count == 1)
          {
            TablesListView.SelectedItem = TablesListView.SelectedItems[0];
          }
        }
        else
        {
          // Nothing could be done - beep
          SystemSounds.Beep.Play();
        }
      }
      catch (Exception ex)
      {
        // Had an error
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      
      RefreshTablesList(boolSomethingMoved);
    }

    //===========================================
    // RUN IN REORDER FUNCTIONS
    //===========================================
    // Function to ensure all is OK before running tables
    private bool AllOKBeforeRunning()
    {
      // Check something to run
      if (tdc.TcList.Count == 0)
      {
        // Nothing to run
        MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        // An empty list stops the run before any check or save is tried.
        return false;
      }
      
      // Is all OK - precompile
      if (!AreTablesOK(false))
      {
        // The syntax check comes first so a broken table never triggers a save or global prompt.
        return false;
      }
      
      // Ensure seen the global header tables
      if (!seenGlobal)
      {
        // Show them
        if (!ShowTablesGlobal(true))
        {
          // Declining the global header window cancels the run.
          return false;
        }
      }
      
      // If tables have been changed, force a save of the data
      if (tdc.HasBeenChanged)
      {
        // Save the QTF now
        if (!DoSaveQTF())
        {
          // Changed tables must be saved before the script is built from them, or the run would
          // not match the saved file.
          return false;
        }
      }
      else
      {
        // Unchanged tables still go through the pre-save checks.
        if (!CheckBeforeSave())
        {
          return false;
        }
      }

      // Check if job asked to run (and seldom used) post-group filters used
      if (!TablesFile.CheckGlobalBeforeRun(Pdp, tdc.Tdg))
      {
        // The last gate covers global run settings. Any false stops the run with nothing written.
        return false;
      }

      return true;
    }

    //------------------------------------------
    // Function to create an STP, STPN file and run Companion Link
    //------------------------------------------
    private void RunTheTables(bool selectedOnly)
    {
      // Tables need to be in a runnable state
      if (!AllOKBeforeRunning())
      {
        return;
      }

      // Run all tables - already done before QTF save
      TablesDetailsClassic tdcUse = tdc;
      // Selected-only runs use a new container that shares the global settings (Tdg) but holds
      // just the chosen tables. Selection order is ascending list order.
      if (selectedOnly)
      {
        // Get the selected tables only
        List<int> aLines = GetSelectedIndices();
        tdcUse = new TablesDetailsClassic { Tdg = tdc.Tdg };
        foreach (int iSelIndex in aLines)
        {
          // The chosen tables are the same objects, not copies, so changes made during the run
          // apply to the main list.
          tdcUse.TcList.Add(tdc.TcList[iSelIndex]);
        }
      }
      // This guards the selected-only case, where the full list passed AllOKBeforeRunning but the
      // selection may be empty.
      if (tdcUse.TcList.Count == 0)
      {
        // Nothing to run
        MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }
      
      // Carry out a save of the project
      string strScriptFull = Path.ChangeExtension(tdc.StrFullPath, ".stpx");
      EntryLog elUsed = new EntryLog(AllTexts.INF_Log_Save, strScriptFull);
      var saveCursor = Cursor;
      Cursor = Cursors.Wait;
      try
      {
        // Save to file - any errors will be in elUsed
        CreateSTP.SaveScriptAsString(elUsed, strScriptFull, pdMain.Pdp, PurposeCLRun.Tables, tdcUse, out string strWholeScript);

        // Carry out the compile at this point rather than later
        CLDetails clDetails = new CLDetails
        {
          Pdp = pdMain.Pdp,
          Tdc = tdc,
          StrScriptFullName = strScriptFull,
          StrWholeScript = strWholeScript
        };
        // The compile needs to know the file encoding the project uses.
        if (Pdp.ftiu == FileTypeInUse.Unicode)
        {
          clDetails.IsUnicode = true;
        }
        PP_Main.PP_Initialise(clDetails, false);
        // When compiling fails, the log is opened in its default viewer and nothing runs.
        if (!PP_Main.PP_NoCompile(clDetails))
        {
          // Failure messages will be in the log
          // At this stage, libraries already checked for
          // Open the document and return
          if (File.Exists(clDetails.StrLogFullName))
          {
            Process process = new Process();
            // The path is quoted so that spaces in it do not split the file name.
            process.StartInfo.FileName = "\"" + clDetails.StrLogFullName + "\"";
            _ = process.Start();
          }
          return;
        }
        
        // Change the script to the pre-parsed type
        strScriptFull = Path.ChangeExtension(strScriptFull, ".stpn");
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }
      finally
      {
        Cursor = saveCursor;
      }
      
      // Should we do anything?
      if (elUsed.HasContents)
      {
        // This table cannot be locked out - always in "View" mode
        WpfLog wLog = new WpfLog(Pdp, psMain, elUsed)
        {
          Owner = this
        };
        wLog.ShowDialog();
        return;
      }
      
      // Execute the tables
      saveCursor = Cursor;
      Cursor = Cursors.Wait;
      try
      {
        CodeRunCL crcl = new CodeRunCL();
        CLRunDetails clrd = new CLRunDetails();
        // The full tdc is passed even for selected-only runs. The script itself already holds only
        // the chosen tables.
        _ = crcl.NowRunCL(mainClass, psMain, this, pdMain.Pdp, PurposeCLRun.Tables, strScriptFull, tdc, null, ref clrd);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      finally
      {
        // Restore the cursor
        Cursor = saveCursor;
      }
    }
    
    //------------------------------------------
    // General code routines
    //------------------------------------------
    //------------------------------------------
    // Function to see if anything selected
    //------------------------------------------
    private bool AreTablesSelected()
    {
      if (TablesListView.SelectedItems.Count == 0)
      {
        // Check if user needs to know or just if this triggered by the drawing code
        if (!drawingTables)
        {
          // User likely did this themselves - tell them
          MessageBox.Show(AllTexts.ERR_Tables_NoneSelected, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
        return false;
      }
      return true;
    }
    
    //-------------------------------------------------
    // Functions to get sorted indices of selected
    //-------------------------------------------------
    private List<int> GetSelectedIndices()
    {
      List<int> selectedLinesList = [];
      
      // Get the first selected line - shouldn't be null but check anyway
      if (TablesListView.SelectedItems.Count > 0)
      {
        // Get all the selected lines indices in the original list
        foreach (TableClassic tc in TablesListView.SelectedItems)
        {
          // Positions are looked up in the backing list, because the view's selection order
          // follows the user's clicks, not the list.
          selectedLinesList.Add(tdc.TcList.IndexOf(tc));
        }
        
        // Make sure they are sorted properly
        selectedLinesList.Sort();
      }
      
      return selectedLinesList;
    }

    //------------------------------------------
    // Function to get index for where to add a table
    //------------------------------------------
    private int GetInsertIndex(TableWhereToAdd twta)
    {
      if (twta == TableWhereToAdd.After)
      {
        // With nothing selected, GetLastSelectedIndex returns Count - 1, so "After" appends at the
        // end.
        return GetLastSelectedIndex() + 1;
      }
      else if (twta == TableWhereToAdd.Top)
      {
        return 0;
      }
      else if (twta == TableWhereToAdd.Before)
      {
        return GetFirstSelectedIndex();
      }
      else
      {
        // Any other choice adds at the bottom.
        return tdc.TcList.Count;
      }
    }

    //------------------------------------------
    // Functions to get first and last selected indices
    //------------------------------------------
    private int GetFirstSelectedIndex()
    {
      List<int> aLines = GetSelectedIndices();
      if (aLines.Count > 0)
      {
        return aLines[0];
      }
      // Returns -1 when nothing is selected, so callers must handle an index before the list.
      return -1;
    }
    private int GetLastSelectedIndex()
    {
      List<int> aLines = GetSelectedIndices();
      if (aLines.Count > 0)
      {
        return aLines[aLines.Count - 1];
      }
      // Returning Count - 1 with no selection makes "after the last selected" mean the end of the
      // list.
      return tdc.TcList.Count - 1;
    }
    
    //------------------------------------------
    // Functions to add to list insert at determined index
    //------------------------------------------
    private void InsertNewInList(TableClassic tcNew, int index)
    {
      // Store it at the bottom
      if (index >= tdc.TcList.Count)
      {
        // Indices at or past the end append instead of inserting, which avoids an out-of-range
        // insert.
        tdc.TcList.Add(tcNew);
      }
      else
      {
        tdc.TcList.Insert(Math.Max(index, 0), tcNew);
      }

      // Reread the list from the QTF file and redraw - the set of columns may have changed around
      //  selected line
      TablesListView.SelectedItem = tcNew;
      // Selecting before refreshing lets the refresh keep the new entry highlighted.
      RefreshTablesList(true);

      // Show the details of this - in case global tables use the value
      ShowTableDetails();
    }

    //===========================================
    // CREATE FUNCTIONS ON TABLE CONTEXT MENU
    //===========================================
    //------------------------------------------
    // Function when down arrow pressed on X
    //------------------------------------------
    private void CreateNewTableWithCols_Click(object sender, RoutedEventArgs e)
    {
      CreateNewTablesFromSelected(TableContextCreateType.Cols);
    }
    
    //------------------------------------------
    // Function when down arrow pressed on Y
    //------------------------------------------
    private void CreateNewTableWithRows_Click(object sender, RoutedEventArgs e)
    {
      CreateNewTablesFromSelected(TableContextCreateType.Rows);
    }
    
    //------------------------------------------
    // Function to add a new grid table using selected tables
    //------------------------------------------
    private void CreateNewGridTable_Click(object sender, RoutedEventArgs e)
    {
      CreateNewTablesFromSelected(TableContextCreateType.Grid);
    }
    
    //------------------------------------------
    // Function to add a new mixed tables using selected tables
    //------------------------------------------
    private void CreateNewTableMixed_Click(object sender, RoutedEventArgs e)
    {
      CreateNewTablesFromSelected(TableContextCreateType.Mixed);
    }

    //===========================================
    // CLIPBOARD FUNCTIONS
    //===========================================
    //------------------------------------------
    // CUT EVENT SETUP FUNCTIONS
    //------------------------------------------
    private void TablesListCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = TablesListView.SelectedItems.Count > 0;
    }
    
    //------------------------------------------
    // Cut table command called
    //------------------------------------------
    private void TablesListCut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CutTables();
    }
    
    //------------------------------------------
    // COPY EVENT SETUP FUNCTIONS
    //------------------------------------------
    private void TablesListCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = TablesListView.SelectedItems.Count > 0;
    }
    
    //------------------------------------------
    // Copy table command called
    //------------------------------------------
    private void TablesListCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      CopyTables();
    }
    
    //------------------------------------------
    // PASTE EVENT SETUP FUNCTIONS
    //------------------------------------------
    private void TablesListPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // The clipboard tags are the full type names written by CopyTables. Paste is offered only
      // for those two formats.
      if (Clipboard.ContainsData(typeof(TableClassicForClipList).ToString()))
      {
        e.CanExecute = true;
      }
      else if (Clipboard.ContainsData(typeof(TableClassicForClip).ToString()))
      {
        e.CanExecute = true;
      }
      else
      {
        e.CanExecute = false;
      }
    }
    
    //------------------------------------------
    // Paste command called
    //------------------------------------------
    private void TablesListPaste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      PasteTables(TableWhereToAdd.After);
    }
    
    //------------------------------------------
    // DELETE EVENT SETUP FUNCTIONS
    //------------------------------------------
    private void TablesListDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = TablesListView.SelectedItems.Count > 0;
    }
    
    //------------------------------------------
    // Delete command called
    //------------------------------------------
    private void TablesListDelete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      DeleteTables();
    }
    
    //------------------------------------------
    // Function to cut tables
    //------------------------------------------
    private void CutTables()
    {
      // Copy runs first because the delete clears the selection that the copy reads.
      CopyTables();
      DeleteTables();
    }
    
    //------------------------------------------
    // Function to copy tables
    //------------------------------------------
    private void CopyTables()
    {
      // Check if any lines selected - but only if not a request from the drawing function
      if (!AreTablesSelected())
      {
        return;
      }
      
      // Decide what copy function to use
      if (TablesListView.SelectedItems.Count > 1)
      {
        // More than one line selected
        SortSelectedTables();
        // Several tables are copied in the order SortSelectedTables puts into tcSelected.
        TableClassicForClipList tcClip = new TableClassicForClipList();
        foreach (TableClassic tc in tcSelected)
        {
          tcClip.Add(new TableClassicForClip(tc));
        }
        
        // Create the serializer and memory stream
        DataContractSerializer dcs = new DataContractSerializer(typeof(TableClassicForClipList));
        MemoryStream ms = new MemoryStream();
        dcs.WriteObject(ms, tcClip);
        // The stream is rewound so the reader starts at the beginning of the serialized XML.
        ms.Position = 0;
        
        // Read the results into a string for placing in the clipboard
        StreamReader sr = new StreamReader(ms);
        string strRead = sr.ReadToEnd();
        sr.Close();
        
        // Save the serialize type and results
        string strTag = tcClip.GetType().ToString();
        
        // Serialize into the clipboard
        Clipboard.Clear();
        // The XML is stored as a string under the type name. PasteGetTables reads it back with the
        // same key.
        Clipboard.SetData(strTag, strRead);
      }
      else
      {
        // Only one selected - nothing in backing tablesClassic to clip or
        // get in sync with us
        TableClassicForClip tcClip = new TableClassicForClip((TableClassic)TablesListView.SelectedItem);
        
        // Create the serializer and memory stream
        DataContractSerializer dcs = new DataContractSerializer(typeof(TableClassicForClip));
        MemoryStream ms = new MemoryStream();
        dcs.WriteObject(ms, tcClip);
        ms.Position = 0;
        
        // Read the results into a string for placing in the clipboard
        StreamReader sr = new StreamReader(ms);
        string strRead = sr.ReadToEnd();
        sr.Close();
        
        // Save the serialize type and results
        string strTag = typeof(TableClassicForClip).ToString();
        
        // Serialize into the clipboard
        Clipboard.Clear();
        Clipboard.SetData(strTag, strRead);
      }
    }
    
    //------------------------------------------
    // Function to delete selected tables
    //------------------------------------------
    private void DeleteTables()
    {
      // Set so selection changes made while deleting are treated as internal and not as user
      // picks.
      drawingTablesList = true;
      
      try
      {
        // Find first selected and clear all selected
        int iFirstDeleted = GetFirstSelectedIndex();
        // A copy of the selection is taken because removing tables changes SelectedItems while it
        // is being walked.
        ArrayList aLines = new ArrayList(TablesListView.SelectedItems);
        
        // Delete the tables from the list - driven from the UI not the arraylist
        // due to overlays getting updated at the same time
        if (aLines.Count == 1)
        {
          tdc.TcList.Remove((TableClassic)aLines[0]);
        }
        else if (aLines.Count > 1)
        {
          foreach (TableClassic tc in aLines)
          {
            tdc.TcList.Remove(tc);
          }
        }
        
        TablesListView.SelectedItems.Clear();
        
        // Reselect next if there is one
        if (iFirstDeleted > 0)
        {
          // The selection moves to the line above the first deleted one. For example, deleting
          // rows 3 and 4 selects row 2, and deleting row 0 selects the new row 0.
          iFirstDeleted--;
        }
        if (tdc.TcList.Count > 0)
        {
          // Move selection to the next table line
          TablesListView.SelectedItems.Add(tdc.TcList[iFirstDeleted]);
          TablesListView.SelectedItem = tdc.TcList[iFirstDeleted];
        }
        else
        {
          // An empty list restarts table numbering at 1 for the next new table.
          lastTableNumberUsed = 0;
        }
      }
      catch (Exception ex)
      {
        // Had an error
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      
      drawingTablesList = false;
      // The counter is always recomputed from the remaining tables and their overlays, which
      // replaces any value set above.
      lastTableNumberUsed = tdc.TablesSetOverlays();
      ShowTablesNowSelected();
    }
    
    //------------------------------------------
    // Function to paste tables
    //------------------------------------------
    private void PasteTables(TableWhereToAdd twta)
    {
      // Set drawing to ensure no loop back on events
      drawingTablesList = true;
      
      // Find the clip type
      if (PasteGetTables(out TableClassicForClipList tcfcl))
      {
        // Create the log file
        EntryLog elProj = new EntryLog(AllTexts.INF_Paste_Tables);
        
        // Convert back to normal format
        ObservableCollection<TableClassic> tcListClip = CodeTablesGeneral.ConvertClipToTables(elProj, Pdp, tcfcl);
        // Conversion problems are shown, but the paste still goes ahead with whatever was
        // converted.
        if (elProj.HasContents)
        {
          // This table cannot be locked out - always in "View" mode
          WpfLog wLog = new WpfLog(Pdp, psMain, elProj)
          {
            Owner = this
          };
          wLog.ShowDialog();
        }
        
        // Renumber the table index numbers (not needed for CL only tables) - numbering from N+1 (does not initialise)
        int iNextTableNumber = lastTableNumberUsed + 1;
        // Passing the current list lets the renumbering avoid names already in use.
        CodeTablesGeneral.TablesRenumber(false, tdc.TcList, tcListClip, ref iNextTableNumber);
        
        // The clip is valid - paste it in
        PasteAddTables(tcListClip, twta);
      }
      
      drawingTablesList = false;
      ShowTablesNowSelected();
    }
    
    //------------------------------------------
    // Function to paste special (interactive) tables
    //------------------------------------------
    private void PasteSpecialTables(TableWhereToAdd twta)
    {
      // Set drawing to ensure no loop back on events
      drawingTablesList = true;
      
      // Find the clip type
      if (PasteGetTables(out TableClassicForClipList tcfcl))
      {
        // Run the code
        try
        {
          // Create the log file
          EntryLog elProj = new EntryLog(AllTexts.INF_Paste_Tables);
          
          // Convert back to normal format
          ObservableCollection<TableClassic> tcListClip = CodeTablesGeneral.ConvertClipToTables(elProj, Pdp, tcfcl);
          if (elProj.HasContents)
          {
            // This table cannot be locked out - always in "View" mode
            WpfLog wLog = new WpfLog(Pdp, psMain, elProj)
            {
              Owner = this
            };
            wLog.ShowDialog();
          }
          
          // Fix up the overlays
          WpfPasteSpecialTables wObj = new WpfPasteSpecialTables(mainClass, psMain, Pdp, tdc, tcListClip, lastTableNumberUsed)
          {
            Owner = this
          };
          // The dialog adjusts the pasted tables' overlays against the existing tables and the
          // last number used. Nothing is inserted if it is cancelled.
          wObj.ShowDialog();
          if (wObj.DialogResult == true)
          {
            // Paste it in
            PasteAddTables(tcListClip, twta);
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
        }
      }

      drawingTablesList = false;
      ShowTablesNowSelected();
      // Check everything is OK
      TablesScan(false);
    }
    
    //------------------------------------------
    // Function to (retrieve and) paste tables
    //------------------------------------------
    private bool PasteGetTables(out TableClassicForClipList tcfcl)
    {
      // Pass up an empty if not found
      tcfcl = null;
      
      // Read the paste
      try
      {
        // Find the whether used special tag or multi-line tag - outer try catches errors
        if (Clipboard.ContainsData(typeof(TableClassicForClipList).ToString()))
        {
          // Get the data
          string strStream = (String)Clipboard.GetData(typeof(TableClassicForClipList).ToString());
          
          // Create the serializer to read it
          DataContractSerializer dcs = new DataContractSerializer(typeof(TableClassicForClipList));
          // The clipboard string is turned back into UTF-8 bytes for the serializer to read.
          MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(strStream))
          {
            Position = 0
          };
          // A list with several tables is checked first. A single table is the fallback.
          tcfcl = (TableClassicForClipList)dcs.ReadObject(ms);
          ms.Close();
        }
        else if (Clipboard.ContainsData(typeof(TableClassicForClip).ToString()))
        {
          // Get the data
          string strStream = (String)Clipboard.GetData(typeof(TableClassicForClip).ToString());
          
          // Create the table type - table paste
          DataContractSerializer dcs = new DataContractSerializer(typeof(TableClassicForClip));
          MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(strStream))
          {
            Position = 0
          };
          TableClassicForClip tc = (TableClassicForClip)dcs.ReadObject(ms);
          ms.Close();
          
          // Set it
          tcfcl = new TableClassicForClipList { tc };
        }
        
        return true;
      }
      catch (Exception ex)
      {
        // Unreadable clipboard data is reported and gives false, so nothing is pasted.
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      
      return false;
    }
    
    //------------------------------------------
    // Function to paste SP (or not) tables
    //------------------------------------------
    private void PasteAddTables(ObservableCollection<TableClassic> tcListClip,
      TableWhereToAdd twta)
    {
      try
      {
        // Get where to put them
        int iInsertAt = GetInsertIndex(twta);
        
        // Now we add the tables one on top of each other
        List<TableClassic> tcNoCLListClip = [];
        foreach (TableClassic tcItem in tcListClip)
        {
          // The selection is cleared before each insert so that only tables from this paste end up
          // selected.
          ClearSelectedNoDrawing();
          tcNoCLListClip.Add(PasteClipTable(tcItem, iInsertAt));
          // The position advances after each insert, which keeps the clipboard order in the list.
          iInsertAt++;
        }
        ClearSelectedNoDrawing();
        
        // Ensure all the "cl" filters are added - these don't get displayed for non-CL runs
        EntryLog elProj = new EntryLog();
        foreach (TableClassic tcItem in tcListClip)
        {
          // CL filters are added only after all tables are in place, so filter updates do not
          // reset the selection made here.
          SetFilterForCL(elProj, tcItem, null);
          
          // Select the tables - only done at last minute as,
          // otherwise, gets updated after individual table filter addition
          TablesListView.SelectedItems.Add(tcItem);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
      }
    }
    
    //------------------------------------------
    // Function to paste one table
    //------------------------------------------
    private TableClassic PasteClipTable(TableClassic tcAdd, int indexAdd)
    {
      // Remember filters may exist
      // These should be written out to the log file
      EntryLog elProj = new EntryLog();
      
      // If a syntax or a special just add it
      if (tcAdd.IsSyntaxOrSpecial)
      {
        // Simply add it - tables are numbered from 1
        AddAndSelectTable(tcAdd, indexAdd);
        // Syntax and special entries keep their content and names, because they do not use table
        // numbers.
        return tcAdd;
      }
      
      // OVERLAY TABLE
      // If an overlay and something to overlay on just change the
      // name to that of the one above
      if (tcAdd.IsOverlay && indexAdd > 0)
      {
        tcAdd.StrName = tdc.TcList[indexAdd - 1].StrName;
        AddAndSelectTable(tcAdd, indexAdd);
      }
      else
      {
        // Must be "normal" or could be overlay with nothing to overlay on
        // Is the name already in use - only check table names (not reserved, etc)
        if (FindTableByName(tcAdd.StrName) >= 0)
        {
          // Found already - change over to a "normal" table
          tcAdd.IsOverlay = false;
          // The new number comes from lastTableNumberUsed, so it cannot collide with any number
          // already given out.
          AddNewAndSelectTable(tcAdd, indexAdd);
        }
        else
        {
          // NOT FOUND - add just as is
          AddAndSelectTable(tcAdd, indexAdd);
        }
      }
      
      // Make sure the filter in SM exists for CL independent of the above
      SetFilterForCL(elProj, tcAdd, null);
      
      // Return it - might have been renamed if a duplicate of an existing table
      return tcAdd;
    }
    
    //------------------------------------------
    // Function to clear without drawing
    //------------------------------------------
    private void ClearSelectedNoDrawing()
    {
      // Clear table selection without causing the drawing routines to think we
      // selected a table
      drawingTables = true;
      // drawingTables keeps AreTablesSelected from showing its "none selected" message while the
      // selection is empty.
      TablesListView.SelectedItems.Clear();
      drawingTables = false;
    }
    
    //------------------------------------------
    // Function to find table by name
    //------------------------------------------
    private int FindTableByName(string strNameToFind)
    {
      for (int iLoop = 0; iLoop < tdc.TcList.Count; iLoop++)
      {
        // Get the table
        TableClassic tcNext = tdc.TcList[iLoop];

        // Check not a special and get the name
        if (!tcNext.IsSyntaxOrSpecial && string.Compare(tcNext.StrName, strNameToFind, true) == 0)
        {
          return iLoop;
        }
      }
      
      // Nothing found
      return -1;
    }
    
    //------------------------------------------
    // Function to add and select a new table
    //------------------------------------------
    private void AddNewAndSelectTable(TableClassic tcAdd, int indexAdd)
    {
      // Update the table name
      if (!tcAdd.IsSyntaxOrSpecial)
      {
        // Only numbered tables take the next number. Specials keep their name.
        lastTableNumberUsed++;
        tcAdd.StrName = lastTableNumberUsed.ToString();
      }
      
      // Make sure the filter exist
      EntryLog elProj = new EntryLog();
      SetFilterForCL(elProj, tcAdd, null);
      
      // Add it
      AddAndSelectTable(tcAdd, indexAdd);
    }
    
    //------------------------------------------
    // Function to add and select a table
    //------------------------------------------
    private void AddAndSelectTable(TableClassic tcAdd, int indexAdd)
    {
      // Is this a non-universal table? If so, save it
      if (int.TryParse(tcAdd.StrName, out int iVal))
      {
        // Numeric names raise the counter, so later new tables never reuse a pasted number. Names
        // that are not numbers leave it unchanged.
        if (iVal > lastTableNumberUsed)
        {
          lastTableNumberUsed = iVal;
        }
      }
      
      // Store it
      if (indexAdd < 0)
      {
        // Insert at the top
        tdc.TcList.Insert(0, tcAdd);
      }
      else if (indexAdd >= tdc.TcList.Count )
      {
        tdc.TcList.Add(tcAdd);
      }
      else
      {
        tdc.TcList.Insert(indexAdd, tcAdd);
      }
      
      // Select the newly created table - needs to be last to ensure the
      // selection event handled updates properly
      TablesListView.SelectedItems.Add(tcAdd);
      return;
    }
  }
}
