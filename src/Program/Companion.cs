/*
 * Saves, reloads, imports and exports the project held in pdMain for the main Companion form.
 * ProjectFileSave locks the current definition file, writes an archive copy of the locked stream,
 * closes it, writes the project, and then reloads it unless the form is closing. With no path, or
 * after a failed lock, it hands over to FileSaveAs, which writes a newly chosen .qdf, opens it
 * through OpenAnotherProject and exits the application. ProjectReload reopens the current path by
 * its extension, and the two import methods build entries only into an empty project. The exports
 * validate the project and write table scripts or a .run file, collecting faults in an EntryLog
 * that a FormLog then shows.
 */
#define CompanionTools
#define CodeDLLSTUFF
#define ObsArtic
#define SYSVAR
#define OPENTESTBEFORE
#define NEWEDITSAVE
#define NEWESCPRINTREPEAT
#define EditFieldUseRtf

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.IO;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System.Device.Location;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using Microsoft.Win32;
using System.Diagnostics.Eventing.Reader;

namespace VeldaTro.Britenix.Program
{
  public partial class Companion : Form
  {
    #region Save
    #region The Save Task


    /// <summary>
    /// closing decides whether the saved file is reloaded into the form afterwards, and whether a
    /// write error returns false. When not closing, a write error is shown and execution goes on to
    /// return true.
    /// </summary>
    internal bool ProjectFileSave(bool closing)
    {
      // A project with no path, or one whose lock failed earlier, cannot be saved in place, so the
      // user is sent to Save As instead.
      if ((String.IsNullOrWhiteSpace(pdMain.Pdp.FullPath))
        || (pdMain.Pdp.HasFailedToLock))
        return FileSaveAs();

      if (!CheckValidValue(3004))
        return false;

      SetSelectedList(false);
      try
      {
        // Scanning can be skipped only when not closing and the project has NoScanBeforeSave set;
        // a closing save always passes false. On failure EntryList refreshes the list before
        // returning.
        if (!PrepareForSave(!closing && pdMain.Pdp.NoScanBeforeSave))
        {
          EntryList();
          return false;
        }

        if (!CheckClassic())
        {
          EntryList();
          return false;
        }

        bool fRet;
        // Success is judged from pdMain.Pdp.HasBeenLocked after the call, not from the out value.
        CompanionTools.LockTheQDF(pdMain, out fRet);

        if (!pdMain.Pdp.HasBeenLocked)
          return false;


        #region Archive copy
        // The stream length is narrowed to int. An archive copy is written only for a positive
        // length, so an empty definition file leaves no archive.
        int iQDFLength = (int)pdMain.FileStreamQDF.Length;

        if (iQDFLength > 0)
        {
          byte[] baTemp = new byte[iQDFLength];
          pdMain.FileStreamQDF.Position = 0;
          pdMain.FileStreamQDF.Read(baTemp, 0, iQDFLength);

          string sArchive = Archive.GetArchiveFileName(Archive.GetArchiveFolder(pdMain.Pdp), pdMain.Pdp.FullPath);

          // FileMode.Create replaces any archive file that already has the same name.
          FileStream fs = new FileStream(sArchive, FileMode.Create, FileAccess.Write, FileShare.None);
          fs.Write(baTemp, 0, iQDFLength);
          fs.Close();
        }
        #endregion // Archive copy

        // The locked stream is closed before new content is written to the same path.
        CompanionTools.CloseTheQDF(pdMain);

        // Events from the file watcher are switched off while the save writes the file, and
        // switched back on after writing.
        if (fswQDF != null)
          fswQDF.EnableRaisingEvents = false;

        String sFilePath = pdMain.Pdp.FullPath;

        Cursor crsrWas = this.Cursor;
        this.Cursor = Cursors.WaitCursor;
        try
        {
          // String.Compare is case-sensitive here, so a path ending in ".QPSMRPR" takes the
          // ordinary definition-file branch.
          if (String.Compare(Path.GetExtension(pdMain.Pdp.FullPath), ".qpsmrpr") == 0)
          {
            CompanionTools.SaveQPSMRpr(sFilePath, pdMain);
            // Stores the file's new write time in dtAskedReloadQDF and clears isAskingReloadQDF,
            // together with the change flag, before the status bar is refreshed.
            dtAskedReloadQDF = File.GetLastWriteTimeUtc(sFilePath);
            pdMain.Pdp.DtLastChangedQDF = DateTime.UtcNow;
            isAskingReloadQDF = false;
            pdMain.Pdp.HasChanged = false;
            ChangedToStatus();
          }
          else
          {
            SaveQDF(sFilePath, pdMain.Pdp);
            pdMain.Pdp.HasChanged = false;

            if (!closing)
            {
              #region Not closing
              // Only owned forms other than FormLog count. With just a log window open this stays
              // false; with a log plus a data view it becomes true.
              bool isOwnedOpen = false;
              if (this.OwnedForms.GetLength(0) > 0)
                foreach (Form frm in this.OwnedForms)
                  if (frm.Name != "FormLog")
                    isOwnedOpen = true;



              EntryListInfoCollection elicOldChoice = pdMain.Pdp.EntryListInfoSelected.CloneList();
              ProjectDistinct pdChoice = new ProjectDistinct(Environment.UserName);
              if (!isOwnedOpen)
                pdChoice = pdMain;
              LoadQDF(false, sFilePath, isOwnedOpen, pdChoice, pdMain.Pdp.ProjectIsReflect);

              if (isOwnedOpen)
                pdMain.Pdp.DtLastChangedQDF = pdChoice.Pdp.DtLastChangedQDF;

              pdMain.Pdp.EntryListInfoSelected = elicOldChoice.CloneList();

              if (entryInListViewHighlighted != null)
              {
                // The highlighted entry is found again by its name and its earlier base-1
                // position, then highlighted.
                int iBaseNew = pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted.Name, entryInListViewHighlightedBase1);
                this.SetHighlightedInEntryList(iBaseNew, true, true);
              }

              ChangedToStatus();
              GlobalToStatus();

              pdMain.Pdp.ProjectChangedPostEvent(false, this);
              #endregion // Not closing
            }
          }

          // The cursor is restored on both the success path and the error path.
          this.Cursor = crsrWas;
        }
        catch (Exception ex)
        {
          this.Cursor = crsrWas;
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
          if (closing)
            return false;
        }

        if (fswQDF != null)
          fswQDF.EnableRaisingEvents = true;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      return true;
    }
    #endregion // The Save Task

    #region Save As
    /// <summary>
    /// The validity check runs only for a project that already has a path. The method returns true
    /// when the dialog is cancelled, and false when preparation, validation or writing fails.
    /// </summary>
    private bool FileSaveAs() 
    {
      if (!String.IsNullOrWhiteSpace(pdMain.Pdp.FullPath))
        if (!CheckValidValue(3004))
          return false;

      try
      {
        if (!PrepareForSave(false))
        {
          EntryList();
          return false;
        }
        if (!CheckClassic())
        {
          EntryList();
          return false;
        }

        // The entry list is refreshed before the dialog, even after preparation succeeds.
        EntryList();

        System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog()
        {
          Title = AllTexts.INF_Save_NewQDF,
          Filter = "Questionnaire definition file|*.qdf",
          RestoreDirectory = true,
          InitialDirectory = GetProjectDirectory(),
          DefaultExt = "qdf",
          FilterIndex = 1
        };
        if (sfd.ShowDialog() == DialogResult.OK)
        {
          // The file type in use is set before SaveQDF writes the file.
          pdMain.Pdp.ftiu = FileTypeInUse.CreateDataFile;

          // The extension is forced to .qdf, so "Survey.txt" becomes "Survey.qdf".
          String sFilePath = Path.ChangeExtension(sfd.FileName, ".qdf");

          Cursor crsrWas = this.Cursor;
          this.Cursor = Cursors.WaitCursor;
          try
          {
            if (!SaveQDF(sFilePath, pdMain.Pdp))
            {
              this.Cursor = crsrWas;
              return false;
            }
            pdMain.Pdp.HasChanged = false;

            RecentList.AddToRecentList(psMain, sFilePath);

            this.Cursor = crsrWas;
            // The newly saved file is opened by OpenAnotherProject, and then this instance exits.
            OpenAnotherProject(sFilePath, false);
            Application.Exit();
          }
          catch (Exception ex)
          {
            this.Cursor = crsrWas;
            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      return true;
    }
    #endregion // Save As
    #endregion Save

    #region ProjectReload
    /// <summary>
    /// Closes the current definition file and tries to reopen its path, offering a retry after each
    /// failure. It returns true only when an open succeeds. Otherwise it resets the title and
    /// status bar, marks every data file as needing reload, and returns false.
    /// </summary>
    private bool ProjectReload()
    {
      try
      {
        CompanionTools.CloseTheQDF(pdMain);

        #region Find first to open
        if ((pdMain.Pdp.FullPath != null) && (pdMain.Pdp.FullPath.Length > 0))
        {
          sProjectToOpen = pdMain.Pdp.FullPath;
          do
          {
            String sExt = Path.GetExtension(sProjectToOpen);

            // .qpsmrpr files go to OpenQPSMRpr. .qrfx and .qrf files go to OpenQDF with true as
            // the last argument, and any other extension goes with false. These comparisons are
            // case-sensitive.
            if (String.Compare(sExt, ".qpsmrpr") == 0)
            {
              if (this.OpenQPSMRpr(sProjectToOpen))
                return true;
            }
            else if (String.Compare(sExt, ".qrfx") == 0
              || String.Compare(sExt, ".qrf") == 0)
            {
              if (this.OpenQDF(false, sProjectToOpen, pdMain, true))
                return true;
            }
            else if (this.OpenQDF(false, sProjectToOpen, pdMain, false))
              return true;

            // SetReflect runs after every failed attempt, before the user is asked whether to try
            // again.
            SetReflect();
          } while (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }
        else
          pdMain.ClearAll();
        #endregion // Find first to open

        #region Title
        this.Text = AllTexts.CON_Company_Name + " " + AllTexts.CON_Program_Short;
        // An 8-byte pointer means a 64-bit process, so " 64" is appended to the title.
        if (IntPtr.Size == 8) this.Text += " 64";
        this.Text += " " + EntryConstants.ProgramVersionFull;
        #endregion // Title

        statusBarPanelFullPath.Text = "";
        dfdc.AllNeedReloading();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return false;
    }
    #endregion // ProjectReload

    #region ImportTripleS
    /// <summary>
    /// Loads a triple-s definition into an empty project, optionally followed by its CSV data.
    /// ZeroIsReject is passed through unchanged to the loader.
    /// </summary>
    private void ImportTripleS(bool ZeroIsReject)
    {
      try
      {
        // Importing is refused once the project has any entries.
        if (pdMain.Pdp.Entries.Count > 0)
        {
          MessageBox.Show(AllTexts.ERR_Load_NotEmpty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }

        openFileDialogXML.InitialDirectory = GetProjectDirectory();
        DialogResult drRet = openFileDialogXML.ShowDialog();
        if (drRet == DialogResult.OK)
        {
          String sFileName = openFileDialogXML.FileName;

          EntryLog el = new EntryLog(AllTexts.INF_Log_Load, sFileName);

          Cursor crsrWas = this.Cursor;
          this.Cursor = Cursors.WaitCursor;
          try
          {
            SpreadFileDetails sfd = new SpreadFileDetails(false);
            TripleSDoIn.LoadFromTripleSFile(el, sFileName, pdMain, psMain, sfd, ZeroIsReject);
            pdMain.Pdp.MakeEntryGroupList();

            // The data file is offered only when the loader reports a full CSV file type.
            if (sfd.CftSpread == CSVFileType.CSVFull)
            {
              #region Load data file, relevant to Entries just added
              pdMain.Pdp.DataLocationTreatment = DataLocationTreatments.Continuous;
              // With no serial column set, a first entry that is a long-integer question with data
              // can be adopted as the serial. Its width and CSV column become the serial's, and
              // the entry is removed from the list.
              if (pdMain.Pdp.columnCSVSerial <= 0
                && pdMain.Pdp.Entries.Count > 0)
              {
                #region Test serial
                if (pdMain.Pdp.Entries[0] is QuestionEntry
                  && pdMain.Pdp.Entries[0].HasAnswerInData
                  && pdMain.Pdp.Entries[0].AnswerType == AnswerType.AnswerLongInt)
                {
                  QuestionEntry qe = (QuestionEntry)pdMain.Pdp.Entries[0];
                  if (MessageBox.Show(AllTexts.QUE_Entry_UseAsSerial + Environment.NewLine + qe.Name, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                  {
                    pdMain.Pdp.WidthSerial = qe.DataWidth;
                    pdMain.Pdp.columnCSVSerial = qe.ColumnCSV;
                    pdMain.Pdp.Entries.RemoveAt(0);
                  }
                }
                #endregion // Test serial
              }

              // A width of 9 is used when no serial column has been set.
              if (pdMain.Pdp.columnCSVSerial <= 0)
                pdMain.Pdp.WidthSerial = 9;

              // Global locations are allocated before entry locations, which start from 0.
              pdMain.Pdp.DataLocationsGlobalAllocate();
              pdMain.Pdp.DataLocationsAllocate(0);

              System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
              ofd.Title = AllTexts.INF_Open_triplesCSV;
              ofd.InitialDirectory = GetProjectDirectory();
              ofd.DefaultExt = "csv";
              ofd.Filter = "triple-s data file|*.csv";
              ofd.Multiselect = false;
              ofd.CheckFileExists = true;
              ofd.CheckPathExists = true;
              ofd.ValidateNames = true;
              ofd.RestoreDirectory = true;
              DialogResult drInput = ofd.ShowDialog();
              if (drInput == DialogResult.OK)
              {

              String sFName = ofd.FileName;
              sfd.StrFullFileName = sFName;

              #region Complete load
              DataEditChecks dec = DataEditChecks.IsWorkOnly;
              DataFileOptions dfo = new DataFileOptions(dec, false, true);
              dfo.Dnr = DataNotReferenced.Skip;
              DataFileData dfdTo = new DataFileData(sFName, dfo.Dec);
              dfdTo.NoHistory = true;
              dfdTo.IsLoadingNow = true;
              dfdTo.HowManyViewing++;
              dfdTo.Idft = InputDataFileType.CSV;
              dfdTo.drb = new DataRecordBlock(pdMain.Pdp);
              dfdTo.drb.HasBeenChanged = true;
              dfdTo.drb.sfd = sfd;
              // The reader fills the data record block from the chosen CSV, using the locations
              // allocated above.
              CodeReadData.ReadDataFileCSV(true, pdMain, el, dfdTo, true);

              dfdTo.IsLoadingNow = false;
              dfdTo.dcp = DataCheckProgress.AllDataOK;

              DataFileDataList dflProcess = new DataFileDataList();
              // The index is recorded before Add, so it equals dfdTo's position. With two data
              // files already loaded, it is 2.
              dflProcess.Add(this.dfdc.Count);
              this.dfdc.Add(dfdTo);

              InputWindowOptions iw_o = new InputWindowOptions(new InputFileOptions(DataInputType.Entries), true);
              FormDataView frmDataView = new FormDataView(this, pdMain, iw_o,
                dflProcess, false, dec, false, true);
              this.AddOwnedForm(frmDataView);
              frmDataView.Show();
              #endregion
              }
              #endregion // Load data file, relevant to Entries just added
            }

            // Data locations are marked changed whether or not a data file was loaded.
            pdMain.Pdp.DataLocs.DataLocsChanged();
          }

          catch (Exception ex)
          {
            el.AddFault(sFileName, AllTexts.ERR_Load_Fail, ex);
          }
          finally
          {
            this.Cursor = crsrWas;
          }

          #region Message loaded
          if (pdMain.Pdp.Entries.Count > 0)
          {
            // The window title is changed only when the project has no name.
            if (String.IsNullOrWhiteSpace(pdMain.Pdp.ProjectName))
              this.Text = AllTexts.INF_Loaded_TripleS;

            int iHidden = pdMain.Pdp.CountHiddenEntries();
            if (iHidden > 0)
              MessageBox.Show(AllTexts.INF_Hidden_Count + " " + iHidden.ToString(),
                AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
          #endregion // Message loaded

          // The project is marked as changed once a file was chosen, even if loading failed.
          CompanionTools.ProjectHasBeenChanged(pdMain, this);
          EntryList();
          GlobalToStatus();
          this.ChangedToStatus();

          #region Notes/Faults
          if (el.HasContents)
          {
            FormLog frm = new FormLog(this, el, null);
            this.AddOwnedForm(frm);
            frm.Show();
          }

          // A warning is shown when either the serial location or the serial width is still 0.
          if (pdMain.Pdp.LocationSerial == 0
            || pdMain.Pdp.WidthSerial == 0)
          {
            MessageBox.Show(AllTexts.WAR_Serial_None, AllTexts.INF_Banner_Warning,
              MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
          #endregion Notes/Faults
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    #endregion // ImportTripleS
    #region ImportCSV
    /// <summary>
    /// Infers one question entry per column of a chosen CSV or spreadsheet, in an empty project
    /// only. Data locations are allocated once every entry has been placed.
    /// </summary>
    private void ImportCSV()
    {
      try
      {
        if (pdMain.Pdp.Entries.Count > 0)
        {
          MessageBox.Show(AllTexts.ERR_Load_NotEmpty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }

        System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
        ofd.Title = AllTexts.INF_Open_Data;
        ofd.InitialDirectory = GetProjectDirectory();
        ofd.AddExtension = true;
        ofd.CheckFileExists = true;
        ofd.CheckPathExists = true;
        ofd.ValidateNames = true;
        ofd.RestoreDirectory = true;
        ofd.Filter = AllTexts.SpreadFilter;
        ofd.DefaultExt = EntryConstants.CSVExtension;

        DialogResult drInput = ofd.ShowDialog();
        if (drInput != DialogResult.OK)
          return;

        #region Handle and check
        string sFName = ofd.FileName;
        if (sFName == null) return;

        SpreadFileDetails sfdFile = new SpreadFileDetails(false);
        sfdFile.StrFullFileName = sFName;
        sfdFile.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sFName);
        sfdFile.NoHistory = true;
        sfdFile.CftSpread = HandleSpread.GetSpreadFileType(sfdFile.StrFullFileName);
        // A single-sheet Excel file must be opened first. A failed open, or a sheet reported as
        // empty, ends the import.
        if (sfdFile.CftSpread == CSVFileType.ExcelSingleSheet)
        {
          if (!SpreadDataTools.OpenSpreadData(pdMain.Pdp, sfdFile))
            return;

          if (sfdFile.MessageEmpty)
            return;
        }

        SpreadDataTools.LoadSpreadFileToDataSet(sfdFile);

        // A missing table, or one with no rows or no columns, is reported and stops the import.
        if ((sfdFile.DtInUse == null) || (sfdFile.DtInUse.Rows.Count <= 0) ||
          (sfdFile.DtInUse.Columns.Count <= 0))
        {
          MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine
            + Path.GetFileName(sfdFile.StrFullFileName), AllTexts.INF_Banner_Request,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          return;
        }
        #endregion // Handle and check

        pdMain.Pdp.DataFullPath = sFName;

        int iColCount = sfdFile.DtInUse.Columns.Count;

        #region Gather column information
        // One details object per column is filled by HandleCSV.SetColumnType from every cell that
        // is not DBNull.
        CSVColumnDetails[] int_count = new CSVColumnDetails[iColCount];
        for (int iC = 0; iC < iColCount; iC++)
          int_count[iC] = new CSVColumnDetails();

        foreach (DataRow dr in sfdFile.DtInUse.Rows)
        {
          for (int iC = 0; iC < iColCount; iC++)
          {
            if (dr[iC] != DBNull.Value)
              HandleCSV.SetColumnType(GetCell.GetPortableStringFromDR(dr[iC]), int_count[iC]);
          }
        }
        #endregion // Gather column information

        #region Create entries
        int iIsSerial = -1;
        // The first column becomes the serial when its name equals CON_Serial_Name, ignoring case,
        // and every counted value is an integer. The serial then goes at location 1 with that
        // column's widest value as its width.
        if (String.Compare(sfdFile.DtInUse.Columns[0].ColumnName, AllTexts.CON_Serial_Name, true) == 0
          && int_count[0].CountAll == int_count[0].CountInt)
        {
          iIsSerial = 0;
          pdMain.Pdp.LocationSerial = 1;
          pdMain.Pdp.WidthSerial = int_count[0].MaxWidth;
        }

        for (int iC = 0; iC < iColCount; iC++)
        {
          if (iC != iIsSerial)
          {
            QuestionEntry qe = new QuestionEntry();
            qe.Name = sfdFile.DtInUse.Columns[iC].ColumnName;
            qe.Text = qe.Name;

            // Type rules, traced: with CountAll 10, an entry with CountInt 10 is long int.
            // CountInt 6 with CountDouble 4 gives iNum 10, so it is double. CountDouble 3 gives 9,
            // so it is text. CountAll 0 means no answer, with an empty note added to the text.
            if (int_count[iC].CountAll == 0)
            {
              qe.AnswerType = AnswerType.AnswerNone;
              qe.Text += " " + AllTexts.INF_Data_Empty;
            }
            else if (int_count[iC].CountAll == int_count[iC].CountInt)
            {
              qe.AnswerType = AnswerType.AnswerLongInt;
              qe.DataWidth = int_count[iC].MaxWidth;
            }
            else
            {
              int iNum = int_count[iC].CountInt + int_count[iC].CountDouble;

              if (int_count[iC].CountAll == iNum)
              {
                qe.AnswerType = AnswerType.AnswerDouble;
                qe.DataWidth = int_count[iC].MaxWidth;
              }
              else
              {
                qe.AnswerType = AnswerType.AnswerText;
                qe.DataWidth = int_count[iC].MaxWidth;
              }
            }

            // The location starts one past the last used location, and NextFreeDataLocation may
            // move it further through ref.
            int iNext = pdMain.Pdp.LocationLastUsed() + 1;
            pdMain.Pdp.NextFreeDataLocation(1, ref iNext);
            qe.DataLocation = iNext;

            PlaceNewEntry(false, qe);
          }
        }

        // Locations are allocated once, after every entry has been placed.
        pdMain.Pdp.DataLocationsAllocate(0);
        #endregion // Create entries
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    #endregion // ImportCSV

    #region Export
    /// <summary>
    /// Validates the project, asks for the data file and the script path, and writes a table script
    /// for that data. Faults go into a log that is shown if it has contents.
    /// </summary>
    private void ExportCL()
    {
      if (!PrepareForSave(false))
      {
        EntryList();
        return;
      }
      if (!CheckClassic())
      {
        EntryList();
        return;
      }

      EntryList();

      #region Definite input file
      String sRelativeData = GetDataFileName(false);
      // Without a data file name, no script is created.
      if (String.IsNullOrWhiteSpace(sRelativeData))
        return;
      #endregion // Definite input file

      #region Create scripts
      TablesDetailsClassic tdcl = new TablesDetailsClassic();
      tdcl.Ftiut = FileTypeInUseTables.CreateTableScript;
      tdcl.Tdg.OutputTXT = this.pdMain.Pdp.PreferTextTables;
      tdcl.Tdg.SosDefaults =
        HandleSpreadOptions.GetDefaultSpreadOptions(
        this.psMain, this.pdMain.Pdp.ProjectDirectory, PurposeCLRun.ClRunTables);
      // The working spreadsheet options start as a clone of the defaults, so later changes leave
      // SosDefaults as it is.
      tdcl.Tdg.Sos = tdcl.Tdg.SosDefaults.Clone();
      tdcl.Tdg.StrRelativeDataNames.Add(sRelativeData);
      #endregion // Create scripts

      // Only the file type matters here; the sub-type returned through out is discarded.
      InputDataFileType idft = DataGeneral.GetFileTypeFromName(sRelativeData, out DataReadFileSubType drfstNone);
      if (idft == InputDataFileType.CSV)
        tdcl.Tdg.IsDataAsCSV = true;

      #region Save script file
      saveFileDialogSTP.InitialDirectory = GetProjectDirectory();
      // The suggested file name is the project name with the tables extension.
      saveFileDialogSTP.FileName = Path.ChangeExtension(this.pdMain.Pdp.ProjectName, AllTexts.TablesExtensionX);
      DialogResult drSave = saveFileDialogSTP.ShowDialog();
      if (drSave != DialogResult.OK)
        return;

      String sFilePath = saveFileDialogSTP.FileName;


      EntryLog el = new EntryLog(AllTexts.INF_Log_Save, sFilePath);
      try
      {
        string sOut;
        HandleCreateSTP.SaveScriptAsString(el, sFilePath, pdMain.Pdp, PurposeCLRun.ClRunTables, tdcl, out sOut);
        // UTF8Encoding(true, false) writes a byte-order mark and does not throw on invalid bytes.
        File.WriteAllText(sFilePath, sOut , new UTF8Encoding(true, false));
        MessageBox.Show(AllTexts.INF_File_Saved + sFilePath, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      catch (Exception ex)
      {
        el.AddFault(sFilePath, AllTexts.ERR_Save_Fail, ex);
      }
      #endregion Save script file

      if (el.HasContents)
      {
        FormLog frm = new FormLog(this, el, null);
        this.AddOwnedForm(frm);
        frm.Show();
      }
    }

    /// <summary>
    /// Follows the same checks as ExportCL, plus CheckValidValue(3046) first, then writes a .run
    /// file through HandleExports.SaveToQuantumFile.
    /// </summary>
    private void ExportQuantum()
    {
      if (!CheckValidValue(3046))
        return;

      if (!PrepareForSave(false))
      {
        EntryList();
        return;
      }

      if (!CheckClassic())
      {
        EntryList();
        return;
      }

      EntryList();

      saveFileDialogRUN.InitialDirectory = GetProjectDirectory();
      saveFileDialogRUN.FileName = Path.ChangeExtension(this.pdMain.Pdp.ProjectName, ".run");
      DialogResult drSave = saveFileDialogRUN.ShowDialog();
      if (drSave == DialogResult.OK)
      {
        String sFilePath = saveFileDialogRUN.FileName;
        EntryLog el = new EntryLog(AllTexts.INF_Log_Save, sFilePath);
        try
        {
          HandleExports.SaveToQuantumFile(el, sFilePath, pdMain.Pdp);
          MessageBox.Show(AllTexts.INF_File_Saved + sFilePath, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
          el.AddFault(sFilePath, AllTexts.ERR_Save_Fail, ex);
        }

        // The log is shown whenever it has contents, so notes can appear even after a successful
        // save.
        if (el.HasContents)
        {
          FormLog frm = new FormLog(this, el, null);
          this.AddOwnedForm(frm);
          frm.Show();
        }
      }
    }
    #endregion // Export
  }
}
