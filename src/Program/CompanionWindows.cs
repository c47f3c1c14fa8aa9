/*
 * Runs the Companion form's project and data-input commands: loading texts from a spreadsheet,
 * producing a questionnaire report, an entry list workbook and a text view of the selected
 * entries, preparing classic entries, and creating, extracting, updating and downloading
 * data-input files. Most commands first call guard checks such as HasNoEntries or NeedsSaving,
 * which return early, then collect choices through dialogs, and report any exception in a message
 * box instead of letting it leave the method. TestDataInputFromMain and InputUpdateData both set
 * up the project's input options object and then hand it to DataInputData, which builds the
 * start-up details and opens the WPF input window. Long steps swap in the wait cursor and put the
 * previous cursor back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
  public partial class Companion : Form
  {
    #region Methods - execute

    /// <summary>
    /// Reads a spreadsheet the user picks, lets the user decide whether to go on if the read failed
    /// or logged problems, then applies its data to the project through
    /// ProjectAllTexts.UpdateAllTexts and shows the resulting log.
    /// </summary>
    private void ProjectUpdateAllTexts()
    {
      if (HasNoEntries())
        return;

      // Returns early when CheckValidValue rejects this value; ProjectQuestionnaire uses the same
      // gate with its own value.
      if (!CheckValidValue(3039))
        return;

      try
      {
        this.openFileDialogAllTexts.InitialDirectory = GetProjectDirectory();
        if (this.openFileDialogAllTexts.ShowDialog() != DialogResult.OK)
          return;

        var spx = new SpreadFileDetails(false);
        spx.StrFullFileName = this.openFileDialogAllTexts.FileName;
        // Stays false when ReadSpreadData throws, so after the exception message the user still
        // gets the log dialog and must confirm before anything else happens.
        var OK = false;
        Cursor previousCursor = Cursor;
        Cursor = Cursors.WaitCursor;
        try
        {
          OK = SpreadDataTools.ReadSpreadData(this.pdMain.Pdp, spx);
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        // The inner catch handles read failures, so the cursor is put back here after both a good
        // and a failed read.
        Cursor = previousCursor;
        // Either a failed read or any logged warning sends the user to FormLog; only OK continues,
        // and any other result returns before the project is touched.
        if (OK == false || spx.ElLogSpread.HasContents)
        {
          var messageBox = new FormLog(this, spx.ElLogSpread, AllTexts.QUE_Ask_Proceed);
          if (messageBox.ShowDialog() != DialogResult.OK)
            return;
        }

        // A fresh log, titled with the spreadsheet path, collects what the update changes,
        // separate from the read log above.
        var elLog = new EntryLog(AllTexts.INF_Log_Load, spx.StrFullFileName);
        previousCursor = Cursor;
        Cursor = Cursors.WaitCursor;
        try
        {
          ProjectAllTexts.UpdateAllTexts(this, this.pdMain, elLog, spx.DsSpread);
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        Cursor = previousCursor;

        // An empty log means nothing was changed, so a plain completion box replaces the log
        // window.
        if (elLog.HasContents == false)
        {
          MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK,
            MessageBoxIcon.Asterisk);
          return;
        }

        // The log window is owned by this form and shown modelessly, so it stays above the form
        // while the user keeps working.
        var formLog = new FormLog(this, elLog, null);
        AddOwnedForm(formLog);
        formLog.Show();
        return;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Builds a questionnaire report of the whole project and shows it in a modal FormReportOut.
    /// </summary>
    private void ProjectQuestionnaire()
    {
      if (!CheckValidValue(3014))
        return;

      if (HasNoEntries() || HasNoName())
        return;

      // Runs before the report details are built, so the report works from the project after empty
      // arrays have been removed from pdMain.
      CompanionTools.RemoveEmptyArrays(this.pdMain);
      var ri = new ReportDetails()
      {
        ClassObjectToReport = this.pdMain.Pdp,
        ExtraTypes = General.GetExtraTypes(),
        rt = ReportType.Questionnaire
      };

      // The finally block puts the cursor back on every path, including the returns inside try and
      // catch.
      var current = Cursor;
      Cursor = Cursors.WaitCursor;
      try
      {
        var formReportOut = new FormReportOut(this, this.pdMain, ri);
        formReportOut.ShowDialog();
        return;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }
      finally
      {
        Cursor = current;
      }
    }

    /// <summary>
    /// Builds a one-table DataSet with one row per project entry, writes it to an .xlsx workbook
    /// and opens that workbook in Excel.
    /// </summary>
    private void ProjectListEntries()
    {
      if (HasNoEntries() || HasNoName())
        return;

      try
      {
        var dataSet = new DataSet("EntryList");
        var dataTable = new DataTable("Entries");
        dataSet.Tables.Add(dataTable);
        dataTable.Columns.Add(new DataColumn("Sequence", typeof(int)));
        dataTable.Columns.Add(new DataColumn("Type", typeof(string)));
        dataTable.Columns.Add(new DataColumn("Answer", typeof(string)));
        dataTable.Columns.Add(new DataColumn("Responses", typeof(int)));
        dataTable.Columns.Add(new DataColumn("Name", typeof(string)));
        dataTable.Columns.Add(new DataColumn("Text", typeof(string)));

        // Sequence is one-based: the entry at index 0 gets 1, index 4 gets 5.
        for (var index = 0; index < this.pdMain.Pdp.Entries.Count; ++index)
        {
          var entry = this.pdMain.Pdp.Entries[index];
          var row = dataTable.NewRow();
          row[0] = index + 1;
          row[1] = entry.ToStringType();
          // Info and Program entries leave Answer empty (DBNull), and only entries whose responses
          // come from a list fill Responses.
          if (entry.EntryType != EntryTypes.Info && entry.EntryType != EntryTypes.Program)
            row[2] = Entry.AnswerTypeName(entry.AnswerType);
          if (entry.HasResponseFromList)
            row[3] = entry.NumberOfResponses();
          row[4] = entry.Name;
          row[5] = entry.Text;
          dataTable.Rows.Add(row);
        }

        // Only the bare file name is kept, so a project "C:\Work\Study.qdf" gives "Study
        // EntryList.xlsx".
        var FullFileName = Path.GetFileNameWithoutExtension(this.pdMain.Pdp.FullPath) + " EntryList.xlsx";
        DataTableOptions info = new DataTableOptions()
        {
          DefaultColumnWidth = 10.0
        };

        OpenXMLHandling.CreateExcelDocument(info, dataSet, FullFileName);
        
        OpenXMLHandling.ViewFileInExcel(this.psMain, FullFileName);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }
    }

    /// <summary>
    /// Writes a readable text description of each selected entry into a UTF-8 file the user names,
    /// then launches that file.
    /// </summary>
    private void ProjectViewSelected()
    {
      // SetSelectedList(true) returning 0 means no entries are selected, so there is nothing to
      // write.
      if (HasNoEntries() || HasNoName() || SetSelectedList(true) == 0)
        return;

      try
      {
        var text = Path.GetFileNameWithoutExtension(this.pdMain.Pdp.FullPath);

        // The suggested name follows the project name, e.g. "Study.qdf" gives "Study Views.txt".
        this.saveFileDialogTXT.InitialDirectory = GetProjectDirectory();
        this.saveFileDialogTXT.FileName = text + " Views.txt";
        if (this.saveFileDialogTXT.ShowDialog() != DialogResult.OK)
          return;

        var fileName = this.saveFileDialogTXT.FileName;
        // Only an IOException while opening the file is caught here, with the file name added to
        // the message; other failures go to the outer catch.
        StreamWriter streamWriter = null;
        try
        {
          streamWriter = new StreamWriter(fileName, false, Encoding.UTF8);
        }
        catch (IOException ex)
        {
          MessageBox.Show(ex.Message + Environment.NewLine + fileName, AllTexts.INF_Banner_Request,
            MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
        }

        var textWriter = (TextWriter)streamWriter;
        textWriter.WriteLine(this.pdMain.Pdp.ProjectTitle);
        // Each entry is matched by its runtime type against ProgramEntry, FilterEntry,
        // QuestionEntry and VariableEntry in that order; an entry of none of these types writes
        // only the blank separator line.
        foreach (var entryListInfo in this.pdMain.Pdp.EntryListInfoSelected)
        {
          var entry = entryListInfo.EntryGet;
          textWriter.WriteLine("");
          var entrySettings = CompanionTools.EntrySettingsAsText(this.pdMain.Pdp, entry);
          var programEntry = entry as ProgramEntry;
          if (programEntry != null)
          {
            // Program entries get a single line with their program type and name, and no settings
            // or text.
            textWriter.WriteLine(entry.ToStringType() + " (" + programEntry.ProgramEntryType + ") " + programEntry.Name);
          }
          else
          {
            var filterEntry = entry as FilterEntry;
            if (filterEntry != null)
            {
              textWriter.WriteLine(entry.NameAndText);
              // Only verbatim filters print their filter type next to the entry type.
              if (filterEntry.FilterEntryType == FilterEntryTypes.VerbatimFilter)
                textWriter.WriteLine(entry.ToStringType() + " (" + filterEntry.FilterEntryType + ")");
              else
                textWriter.WriteLine(entry.ToStringType());
              // The braced settings line is written only when EntrySettingsAsText returns
              // non-blank text.
              if (!string.IsNullOrWhiteSpace(entrySettings))
                textWriter.WriteLine("{" + entrySettings + "}");
              textWriter.WriteLine("         " + AllTexts.INF_Show_Definition + filterEntry.dtc.ToStringSpaced());
            }
            else
            {
              var questionEntry = entry as QuestionEntry;
              if (questionEntry != null)
              {
                textWriter.WriteLine(entry.NameAndText);
                textWriter.WriteLine(questionEntry.ToStringType() + " (" + Entry.AnswerTypeName(questionEntry.AnswerType) + ")");
                if (!string.IsNullOrWhiteSpace(entrySettings))
                  textWriter.WriteLine("{" + entrySettings + "}");
                if (questionEntry.HasResponseFromList)
                {
                  foreach (var response in questionEntry.ResponseList)
                  {
                    var questionResponse = response as QuestionResponse;
                    if (questionResponse != null)
                    {
                      var inputSettings =
                        CompanionTools.ResponseInputSettingsAsText(questionResponse, true);
                      var analysisSettings =
                        CompanionTools.ResponseAnalysisSettingsAsText(questionResponse, true);
                      // Starts as one space so the response text is kept apart from the braces;
                      // with no settings the line just ends in a trailing space.
                      var settingsSuffix = " ";
                      if (!string.IsNullOrWhiteSpace(inputSettings))
                        settingsSuffix = settingsSuffix + "{" + inputSettings + "} ";
                      if (!string.IsNullOrWhiteSpace(analysisSettings))
                        settingsSuffix = settingsSuffix + "{" + analysisSettings + "}";
                      // Responses with RejectSupplemental set are written without a number,
                      // indented six spaces, the same width as a padded number plus its space.
                      if (questionResponse.RejectSupplemental)
                      {
                        textWriter.WriteLine("      " + response.Text + settingsSuffix);
                      }
                      else
                      {
                        // "{0,5}" right-aligns the number in five characters, so 12 becomes "
                        // 12" and the texts line up under each other.
                        var responseNumber = string.Format("{0,5}", questionResponse.ResponseNumber);
                        textWriter.WriteLine(responseNumber + " " + questionResponse.Text + settingsSuffix);
                      }
                    }
                  }
                }
              }
              else
              {
                var variableEntry = entry as VariableEntry;
                if (variableEntry != null)
                {
                  // Variable entries write their type line before NameAndText, the reverse of
                  // question entries.
                  textWriter.WriteLine(variableEntry.ToStringType() + " (" + Entry.AnswerTypeName(variableEntry.AnswerType) + ")");
                  if (!string.IsNullOrWhiteSpace(entrySettings))
                    textWriter.WriteLine("{" + entrySettings + "}");
                  textWriter.WriteLine(entry.NameAndText);
                  if (variableEntry.HasResponseFromList)
                  {
                    foreach (var response in variableEntry.ResponseList)
                    {
                      var variableResponse = response as VariableResponse;
                      if (variableResponse != null)
                      {
                        var analysisSettings =
                          CompanionTools.ResponseAnalysisSettingsAsText(variableResponse, true);
                        var settingsSuffix = " ";
                        if (!string.IsNullOrWhiteSpace(analysisSettings))
                          settingsSuffix = settingsSuffix + "{" + analysisSettings + "}";
                        // Each list response of a variable gets its numbered line followed by an
                        // indented line holding its own definition.
                        var responseNumber = string.Format("{0,5}", variableResponse.ResponseNumber);
                        textWriter.WriteLine(responseNumber + " " + variableResponse.Text + settingsSuffix);
                        var definitionPrefix = string.Empty;
                        var definitionSuffix = string.Empty;
                        textWriter.WriteLine("         " + AllTexts.INF_Show_Definition + definitionPrefix +
                                             variableResponse.dtc.ToStringSpaced() + definitionSuffix);
                      }
                    }
                  }
                  else if (variableEntry.HasResponseAsValue)
                  {
                    textWriter.WriteLine("         " + AllTexts.INF_Show_Definition +
                                         variableEntry.dac.ToStringSpaced());
                  }
                }
              }
            }
          }
        }

        // Closes the writer, which flushes the text, before the file is handed to another process.
        textWriter.Close();
        // The path is wrapped in quotes so a path containing spaces is passed as one file name.
        new Process()
        {
          StartInfo =
          {
            FileName = "\"" + fileName + "\""
          }
        }.Start();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }
    }

    /// <summary>
    /// Runs PrepareClassicAll over the project and, when it logs anything, selects the flagged
    /// entries and shows the log; it returns true on every path, failure included.
    /// </summary>
    private bool ProjectPrepareClassic()
    {
      try
      {
        var elLog = new EntryLog(AllTexts.INF_Log_Classic, this.pdMain.Pdp.FullPath);
        CheckEntryClass.PrepareClassicAll(elLog, this.pdMain.Pdp);
        if (elLog.HasContents)
        {
          // The selection is replaced by the flagged entries so the user sees which entries the
          // log is about; SelectedHasChanged passes the new selection on.
          this.pdMain.Pdp.EntryListInfoSelected = this.pdMain.Pdp.EntryListInfoFlagged;
          SelectedHasChanged(false);
          var formLog = new FormLog(this, elLog, null);
          AddOwnedForm(formLog);
          formLog.Show();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }

      // Sits outside the try, so the project is marked as changed even when preparation threw.
      CompanionTools.ProjectHasBeenChanged(this.pdMain, this);
      return true;
    }

    /// <summary>
    /// Lets the user try data input in test mode, for all entries or only the selected ones, after
    /// confirming the input options.
    /// </summary>
    private void TestDataInputFromMain(bool SelectedOnly)
    {
      if (HasNoEntries() || NeedsSaving() || NotFitForData())
        return;

      // With SelectedOnly there must be at least one selected entry.
      if (SelectedOnly && SetSelectedList(true) == 0)
        return;

      var Ifo = this.pdMain.Pdp.ifo;
      // SetAllows(true) is applied before the options dialog, while the test settings below are
      // only applied after the user accepts it.
      Ifo.SetAllows(true);

      var wpfInputOptions = new WpfInputOptions(psMain, this.pdMain.Pdp, Ifo, false, false);
      var helper = new System.Windows.Interop.WindowInteropHelper(wpfInputOptions);
      // Making this form the owner keeps the WPF dialog above it, as a WinForms-owned modal
      // window.
      helper.Owner = Handle;
      // The WPF ShowDialog returns a nullable bool, so both false and null count as cancel.
      if (wpfInputOptions.ShowDialog() != true)
        return;

      // Test runs always target FTPServer in Add mode; DataInputData then skips creating a new FTP
      // data file because IsTestMode is set.
      Ifo.IsTestMode = true;
      Ifo.Diwt = DataInputWhereTo.FTPServer;
      this.pdMain.Pdp.ifo = Ifo;
      DataInputData(Ifo, SelectedOnly, DataInputMode.Add);
    }

    /// <summary>
    /// Opens an existing data file and starts data input on it in update mode, with the format
    /// taken from the file extension.
    /// </summary>
    private void InputUpdateData()
    {
      if (HasNoEntries() || NeedsSaving() || NotFitForData())
        return;

      try
      {
        // CheckFileExists is false, so the user may also type the name of a file that does not
        // exist yet.
        var openFileDialog = new OpenFileDialog
        {
          Title = AllTexts.INF_Open_Data,
          InitialDirectory = GetProjectDirectory(),
          DefaultExt = "csv",
          Filter = "Data file|*.csv;*.asc;*.uni|CSV data file|*.csv|Fixed format (byte addresses) data file|*.asc|" +
                   "Fixed format (character addresses) data file|*.uni",
          AddExtension = true,
          CheckFileExists = false,
          CheckPathExists = true,
          ValidateNames = true,
          RestoreDirectory = true
        };
        if (openFileDialog.ShowDialog() != DialogResult.OK)
          return;

        var fileName = openFileDialog.FileName;
        // The extension picks the format, compared case-insensitively: ".asc" or ".ASC" means
        // fixed byte addresses, ".uni" means fixed character addresses, and anything else,
        // including ".csv" or no extension, is read as CSV.
        var extension = Path.GetExtension(fileName);
        var Ifo = this.pdMain.Pdp.ifo;
        Ifo.IsTestMode = false;
        Ifo.AllowActionChangeSerial = true;
        Ifo.AllowActionDelete = true;
        Ifo.Diwt = DataInputWhereTo.ThisComputer;
        Ifo.SetAllows(true);
        Ifo.StrInputFileName = fileName;
        long serialLow;
        long serialHigh;
        long serialLowExtra;
        long serialHighExtra;
        // The serial number ranges come from the project and are copied into the options so the
        // input window works with them.
        InputTools.GetSerialRanges(this.pdMain.Pdp, out serialLow, out serialHigh, out serialLowExtra,
          out serialHighExtra);
        Ifo.SerialLow = serialLow;
        Ifo.SerialHigh = serialHigh;
        Ifo.SerialLowExtra = serialLowExtra;
        Ifo.SerialHighExtra = serialHighExtra;
        if (string.Compare(extension, ".asc", true) == 0)
        {
          Ifo.Idft = InputDataFileType.FixedByte;
          // Fixed formats get FixDataLocations while CSV gets FixForCSVData; both run on the
          // project before input starts.
          CompanionTools.FixDataLocations(this.pdMain, this);
        }
        else if (string.Compare(extension, ".uni", true) == 0)
        {
          Ifo.Idft = InputDataFileType.FixedChar;
          CompanionTools.FixDataLocations(this.pdMain, this);
        }
        else
        {
          Ifo.Idft = InputDataFileType.CSV;
          CompanionTools.FixForCSVData(this.pdMain, this);
        }

        // For fixed-format files a project with verbatim entries needs a Yes to continue;
        // answering No returns, but the project fixes above have already run.
        if (Ifo.Idft != InputDataFileType.CSV && this.pdMain.Pdp.Entries.HasVerbatimEntries() && MessageBox.Show(
              AllTexts.QUE_Verbatim_NotNeeded, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
              MessageBoxIcon.Question) != DialogResult.Yes)
          return;

        DataInputData(Ifo, false, DataInputMode.Update);
        return;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }
    }

    /// <summary>
    /// Shared launcher for the WPF input window: builds the start-up details from the project and
    /// options, shows the window modally, remembers its position and may close this form
    /// afterwards.
    /// </summary>
    private void DataInputData(InputFileOptions ifo, bool SelectedOnly, DataInputMode dim)
    {
      try
      {
        // Update mode is turned into Add for the window, and this flag remembers it so the chosen
        // input file is later copied into StrDataFileName.
        var DataFileName = dim == DataInputMode.Update;
        if (DataFileName)
          dim = DataInputMode.Add;
        var inputWindowOptions =
          new InputWindowOptions(ifo, true)
          {
            UsingDataInput = true, SelectedOnly = SelectedOnly
          };
        if (SelectedOnly)
        {
          // For selected-only input the selected entries are widened by GetDependantEntries, and
          // that set becomes the entries to test.
          var entryCollection = new EntryCollection();
          foreach (var entryListInfo in this.pdMain.Pdp.EntryListInfoSelected)
            entryCollection.Add(entryListInfo.EntryGet);
          inputWindowOptions.EcToTest = this.pdMain.Pdp.Entries.GetDependantEntries(entryCollection);
        }

        // The edit checks depend on the project's RejectUnallocated setting.
        var prDataChecks = DataGeneral.DataEditChecksNormal(this.pdMain.Pdp.RejectUnallocated);
        var startUpInputDetails = new StartUpInputDetails()
        {
          IriAll = new List<InputRecordInfo>(),
          Ps = this.psMain,
          PpiList = this.pdMain.ppiList,
          Pdp = this.pdMain.Pdp,
          Iwo = inputWindowOptions,
          Iwi = new InputWindowInfo(),
          Dec = prDataChecks,
          EpZZZ = new EntryPositionsZZZ(this.pdMain.Pdp)
        };
        if (DataFileName)
          startUpInputDetails.Iwo.Ifo.StrDataFileName = ifo.StrInputFileName;
        startUpInputDetails.Iwo.Isd = DataStartup.SetStartupInfo(null);
        // The record block gets its own log and builds its DataSet before the window opens.
        startUpInputDetails.Drb = new DataRecordBlock(this.pdMain.Pdp)
        {
          dlLog = new DataLog(AllTexts.INF_Test_Input, AllTexts.INF_Test_Input, 100L)
        };
        ((DataRecordBlock)startUpInputDetails.Drb).MakeDataSet();
        // A new FTP data file is created only for real input aimed at the FTP server, never in
        // test mode.
        if (!inputWindowOptions.Ifo.IsTestMode && inputWindowOptions.Ifo.Diwt == DataInputWhereTo.FTPServer)
          InputTools.CreateNewDataFileFTP(startUpInputDetails);
        // The window position is cloned in before the window opens and cloned back after it
        // closes, so the next input window opens where the last one was left.
        if (this.inputWindowPos != null && this.inputWindowPos.HasBeenSet())
          startUpInputDetails.WindowPosition = this.inputWindowPos.Clone();
        var wpfInputMain = new WpfInputMain(startUpInputDetails);
        // In DataEntryOnly projects the input window appears in the taskbar, and a close requested
        // from it also closes this form.
        if (this.pdMain.Pdp.DataEntryOnly)
          wpfInputMain.ShowInTaskbar = true;
        var interopHelper = new System.Windows.Interop.WindowInteropHelper(wpfInputMain);
        interopHelper.Owner = Handle;
        wpfInputMain.ShowDialog();
        if (startUpInputDetails.WindowPosition != null && startUpInputDetails.WindowPosition.HasBeenSet())
          this.inputWindowPos = startUpInputDetails.WindowPosition.Clone();
        if (!this.pdMain.Pdp.DataEntryOnly || !wpfInputMain.closeRequested)
          return;

        Close();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Opens the WPF designer for an input file and, after a save, records the data kind in the
    /// project and offers to open the new file.
    /// </summary>
    private void InputFileCreate()
    {     
      if (HasNoEntries() || NeedsSaving() || NotFitForData() || HasNoStudy())
        return;

      try
      {
        var wpfMakeInputManaged = new WpfMakeInputManaged(this.psMain, this.pdMain.Pdp);
        var helper = new System.Windows.Interop.WindowInteropHelper(wpfMakeInputManaged);
        helper.Owner = Handle;
        wpfMakeInputManaged.ShowDialog();
        // Nothing follows unless the user used Save or Save As in that window.
        if (!wpfMakeInputManaged.SaveUsed && !wpfMakeInputManaged.SaveAsUsed)
          return;

        try
        {
          var fileName = this.pdMain.Pdp.ifo.StrInputFileName;
          // Outside test mode the project is only marked as changed when its CSV flag or data
          // location treatment actually changes; CSV data is checked first, so it wins over fixed
          // data.
          if (!this.pdMain.Pdp.ifo.IsTestMode)
          {
            if (wpfMakeInputManaged.hasDataCSV)
            {
              if (!this.pdMain.Pdp.HasCSVData)
              {
                this.pdMain.Pdp.HasCSVData = true;
                CompanionTools.ProjectHasBeenChanged(this.pdMain, this);
              }
            }
            else if (wpfMakeInputManaged.hasDataFixed &&
                     this.pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.FixedAuto)
            {
              this.pdMain.Pdp.DataLocationTreatment = DataLocationTreatments.FixedAuto;
              CompanionTools.ProjectHasBeenChanged(this.pdMain, this);
            }
          }

          // Only files kept on this computer or this network are added to the recent list and
          // offered for opening.
          if (this.pdMain.Pdp.ifo.Diwt == DataInputWhereTo.ThisComputer ||
              this.pdMain.Pdp.ifo.Diwt == DataInputWhereTo.ThisNetwork)
          {
            RecentList.AddToRecentList(this.psMain, fileName);
            if (MessageBox.Show(fileName + AllTexts.QUE_File_UseNow, AllTexts.INF_Banner_Question,
                  MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
              OpenAnotherProject(fileName, false);
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Unpacks an input package: saves its project as a .qdf beside the package, writes out its
    /// image and CSV parts, then offers to open the project.
    /// </summary>
    private void InputFileExtract()
    {
      try
      {
        var openFileDialog = new OpenFileDialog
        {
          Title = AllTexts.INF_Open_Input,
          InitialDirectory = GetProjectDirectory(),
          DefaultExt = "qpsmrinp",
          Filter = "Companion Input file|*.qpsmrinp",
          Multiselect = false,
          CheckFileExists = true,
          CheckPathExists = true,
          ValidateNames = true,
          RestoreDirectory = true
        };
        if (openFileDialog.ShowDialog() != DialogResult.OK)
          return;

        var inputFileName = openFileDialog.FileName;
        ProjectDetailsPortable pdp;
        List<PackagePartInfo> pftList;
        InputFileDefinition ifd;
        InputFileCheck ifc;
        InputFileOptions ifo;
        if (!PackageHandling.ReadQPSMRinp(inputFileName, out pdp, out pftList, out ifd, out ifc, out ifo))
          return;

        var directoryName = Path.GetDirectoryName(inputFileName);
        var inputBaseName = Path.GetFileNameWithoutExtension(inputFileName);
        // For "D:\Survey\Wave1.qpsmrinp" this gives "D:\Survey\Extracted from input Wave1.qdf".
        var projectPath = Path.Combine(directoryName, "Extracted from input " + inputBaseName + ".qdf");
        if (File.Exists(projectPath) && MessageBox.Show(projectPath + " " + AllTexts.QUE_File_Overwrite,
              AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
          return;

        // pdp.ftiu is set to FileTypeInUse.ProjectFile before saving, and no parts are written if
        // SaveQDF fails.
        pdp.ftiu = FileTypeInUse.ProjectFile;
        if (!SaveQDF(projectPath, pdp))
          return;

        foreach (var pftInfo in pftList)
        {
          // Only image and CSV data parts are written; other part types are skipped.
          if (pftInfo.PftType == PackageFileType.Image || pftInfo.PftType == PackageFileType.CSVData)
          {
            try
            {
              // Path.GetFileName drops any folder held in the part name, so each part lands in the
              // package's own folder.
              var partPath = Path.Combine(directoryName, Path.GetFileName(pftInfo.StrName));
              // Declining the overwrite skips only this part and moves on to the next one.
              if (File.Exists(partPath) && MessageBox.Show(partPath + " " + AllTexts.QUE_File_Overwrite,
                    AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                  DialogResult.Yes)
                continue;

              if (pftInfo.PftType == PackageFileType.Image)
              {
                var bitmap = new Bitmap(pftInfo.BitmapImage);
                bitmap.Save(partPath);
              }
              else if (pftInfo.PftType == PackageFileType.CSVData)
              {
                // The overwrite flag is true because the user has already agreed to replace an
                // existing file.
                File.Copy(pftInfo.StrTempName, partPath, true);
              }
            }
            catch (Exception ex)
            {
              MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
          }
        }

        if (MessageBox.Show(projectPath + " " + AllTexts.QUE_Project_Open, AllTexts.INF_Banner_Question,
              MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          OpenAnotherProject(projectPath, false);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Starts the download of data files for the project, optionally limited to new files under a
    /// data file name the user gives.
    /// </summary>
    private void InputDownloadFiles(bool NewFilesOnly)
    {
      if (HasNoEntries() || NeedsSaving() || NotFitForData() || HasNoUpload())
        return;

      string DataFileName = null;
      // With NewFilesOnly a data file name is needed, and a blank name cancels; otherwise null is
      // passed on.
      if (NewFilesOnly)
      {
        DataFileName = GetDataFileName(true);

        if (string.IsNullOrWhiteSpace(DataFileName))
          return;
      }

      DownloadData.DownloadDataFiles(this, this.pdMain, this.psMain, DataFileName);
    }

    #endregion
  }
}
