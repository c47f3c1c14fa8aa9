/*
 * Runs a CL script through the native CLRunNowInC entry point and shows the compile, execute,
 * print, export and convert steps as coloured indicators in this window. A run starts in
 * RunScript_Click, which scans the script with ReadControlStage and lets the user pick the steps.
 * It then calls NowRunCLHere, which runs any Before= commands, deletes old output files, builds a
 * UTF-8 command line and hands it to the BWRunScript background worker. RunDetails is passed by
 * ref to the native call, and a 500 ms DispatcherTimer redraws its changed fields through
 * ShowStatus. BWRunScript_RunWorkerCompleted then calls FinishedRunHere, which opens results, may
 * start BWConvertCSV to turn the tables CSV into a spreadsheet, and runs After= commands.
 * IsRunning is set and cleared mostly through SetTaskbarIcon, and it blocks most buttons while a
 * run is active.
 */
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Portable.Library;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Microsoft.Win32;

namespace VeldaTro.Britenix.Program
{
  public partial class WpfCLWindow : Window
  {
    //---Class-and-Method-Variables-----------------------------------------------------------------------------------------------
    [DllImport("QPSCLdo.dll")]
    private static extern int CLRunNowInC(Byte[] utf8CommandLine, ref CLRunDetails RunDetails);

    /// <summary>
    /// Public so the code that created the window can read it after Close. ExitToCompanion_Click
    /// sets 1 and ExitExit_Click sets 0; any other way of closing leaves the value it already had,
    /// which starts at 0.
    /// </summary>
    public int returncode = 0;

    private BackgroundWorker BWConvertCSV;                 // background worker for converting CSV 
    private BackgroundWorker BWRunScript;                  // background worker for running script

    private Companion MainClass;
    private ProjectDetailsPortable Pdp = null;
    private ProjectSettings PsMain = null;                 // project settings created from master file

    /// <summary>
    /// Passed by ref to CLRunNowInC on the worker thread and to CodeTablesCSV.ConvertCSV, and read
    /// on the UI thread by ShowStatus at each timer tick. NowRunCLHere gives it a fresh instance
    /// before every run.
    /// </summary>
    private CLRunDetails RunDetails;                       // the main data structure used for PassStatus
    /// <summary>
    /// ShowStatus compares each field of RunDetails against this and redraws only the indicators
    /// whose field differs. It then brings this up to date for the next comparison.
    /// </summary>
    private CLRunDetails RunDetailsLast;                   // used to detect when a new displayable copy is required
    private TablesDetailsClassic tdc;

    private DispatcherTimer TimerUpdate;

    private bool CreatesCSV = false;                       // true if the script will create a CSV file
    private bool HasExports = false;
    private bool HasBefore = false;                        // true if script has any Before= lines
    private bool HasAfter = false;                         // true if script has any After= lines
    private bool UseCompanionPP;                           // true if we search 'child' directories for snippets

    /// <summary>
    /// Set by SetTaskbarIcon(running) and cleared by SetTaskbarIcon(finished or error).
    /// CancelRun_Click and the empty-choice path in RunScript_Click also clear it. Almost every
    /// button handler refuses to act while it is true.
    /// </summary>
    private bool IsRunning = false;                        // true while running CL
    private bool ExportingToComp = false;
    private bool ExportingToReflect = false;

    private string StrScriptFullName;                      // the full name of the opened script, if any
    private string StrFolder;                              // the folder of the opened CL script (= project directory)
    /// <summary>
    /// ReadControlStage resets it to "CEP" and the last flag token in the script replaces that.
    /// RunScript_Click may append "S", and the options dialog's answer then replaces it. The export
    /// buttons set it to "X" directly. NowRunCLHere tests it letter by letter with Contains.
    /// </summary>
    private string StrCEPXS;                               // the C/E/P/X/Z flags from an OLD P39 spec for which steps to do
    private string strExportToComp;
    private string strExportToReflect;
    private string StrCSVToConvert;                        // the CSV file to convert (could be edited)

    private List<string> strBefores;                       // the Befor= commands
    private List<string> strAfters;                        // the After= commands

    /// <summary>
    /// Written by the worker thread from the native return value. A nonzero value makes
    /// BWRunScript_RunWorkerCompleted treat the run as failed, and FinishedRunHere runs After=
    /// commands only when it is 0.
    /// </summary>
    private int CLExitCode;                                // used by background worker, the actual CL code
    /// <summary>
    /// Built by NowRunCLHere with a trailing NUL and read by BWRunScript_DoWork. It is the only
    /// input the worker thread gets besides RunDetails.
    /// </summary>
    private Byte[] utfBytesCLParams = null;                // UTF-8 command line parameters for CL (script name, C/P/E or CEP etc.)
    //----------------------------------------------------------------------------------------------------------------------------

    // constructor
    public WpfCLWindow(Companion mainClassIn, ProjectDetailsPortable PdpIn, ProjectSettings psMainIn, string strFullNameIn)
    {
      // The constructor only stores its collaborators. The folder, run details, timer and both
      // workers are created in Window_Loaded, so no run or cancel handler can work before the
      // window has loaded.
      InitializeComponent();

      MainClass       = mainClassIn;
      Pdp             = PdpIn;
      PsMain          = psMainIn;                                     //  master file settings
      StrScriptFullName = strFullNameIn;                              // the script with full path

      // Font family and scaled size come from the master settings, so psMainIn must not be null
      // here.
      this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(PsMain); 
      this.FontSize   = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(PsMain);
    }

    //============ methods about human interface ================================================================================

    //-----------------------------------------------------------------------------------------------------------------------------
    // load session
    //-----------------------------------------------------------------------------------------------------------------------------
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // Switching Topmost on and then off brings the window to the front without leaving it pinned
      // above other windows.
      Topmost = true;
      Topmost = false;

      // StrFolder is the script's own directory when a script was given, otherwise the project
      // directory from MainClass. It is the starting folder for the file dialogs and the working
      // directory for Before= and After= commands.
      if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        StrFolder = Path.GetDirectoryName(StrScriptFullName);             // extract the folder from the full file name
      else
        StrFolder = MainClass.GetProjectDirectory();

      // FromCLWindow = 1 is set on every CLRunDetails this window builds. NowRunCLHere repeats it
      // for each new run because it replaces the instance.
      RunDetails = new CLRunDetails();
      RunDetails.FromCLWindow = 1;
      RunDetailsLast = new CLRunDetails();

      DrawContents();                                                       // draw the form

      ClearStatus();

      this.BringIntoView();

      // The timer is created stopped. NowRunCLHere and FinishedRunHere start it when a worker
      // starts, and every completion or failure path stops it.
      TimerUpdate           = new DispatcherTimer();
      TimerUpdate.Tick     += new EventHandler(dispatcherTimer_Tick);        // timer run by tick event in method
      TimerUpdate.Interval  = TimeSpan.FromMilliseconds(500);                //updates must not be shorter than 500ms apart

      // BWRunScript reports no progress events. Progress reaches the screen only through the
      // RunDetails fields that the timer polls.
      BWRunScript                         = new BackgroundWorker();          // new worker using definitions at top of file
      BWRunScript.WorkerSupportsCancellation = true;
      BWRunScript.DoWork                 += new DoWorkEventHandler(      BWRunScript_DoWork);
      BWRunScript.RunWorkerCompleted     += new RunWorkerCompletedEventHandler(BWRunScript_RunWorkerCompleted);

      // BWConvertCSV is passed into CodeTablesCSV.ConvertCSV, whose progress reports reach
      // ProgressBarConvert through BWConvertCSV_ProgressChanged.
      BWConvertCSV                        = new BackgroundWorker();          // background worker for converting CSV
      BWConvertCSV.WorkerReportsProgress = true;
      BWConvertCSV.WorkerSupportsCancellation = true;
      BWConvertCSV.DoWork                += new DoWorkEventHandler(      BWConvertCSV_DoWork);
      BWConvertCSV.ProgressChanged       += new ProgressChangedEventHandler(BWConvertCSV_ProgressChanged);
      BWConvertCSV.RunWorkerCompleted    += new RunWorkerCompletedEventHandler(BWConvertCSV_RunWorkerCompleted);
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // help
    //-----------------------------------------------------------------------------------------------------------------------------
    void Help_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Marking the event handled stops the help command from routing further up the element tree.
      Pdp.DoHelpCall("cl_window");
      e.Handled = true; 
    }           // help provider

    //-----------------------------------------------------------------------------------------------------------------------------
    // draw the contents in response to all changes.
    //-----------------------------------------------------------------------------------------------------------------------------
    private void DrawContents()
    {
      ScriptName.Text   = StrScriptFullName;
      // Only the file name without folder or extension goes into the title; for example
      // "D:\Jobs\Survey.stp" gives "CL  Survey", while the text box shows the full path.
      this.Title        = "CL  " + Path.GetFileNameWithoutExtension(StrScriptFullName);
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // close session, always delete this, and zombie the Companion.exe that started it 
    //-----------------------------------------------------------------------------------------------------------------------------
    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // Kill ends the whole current process at once, including the worker threads and any native
        // call still in progress.
        System.Diagnostics.Process.GetCurrentProcess().Kill();           // force it to die, always
        BWRunScript.DoWork            -= new DoWorkEventHandler(      BWRunScript_DoWork);
        BWRunScript.RunWorkerCompleted-= new RunWorkerCompletedEventHandler(BWRunScript_RunWorkerCompleted);

        BWConvertCSV.DoWork           -= new DoWorkEventHandler(      BWConvertCSV_DoWork);
        BWConvertCSV.ProgressChanged  -= new ProgressChangedEventHandler(BWConvertCSV_ProgressChanged);
        BWConvertCSV.RunWorkerCompleted-=new RunWorkerCompletedEventHandler(BWConvertCSV_RunWorkerCompleted);

        if (Owner != null)
          Owner.Activate();
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // open a CL script
    //-----------------------------------------------------------------------------------------------------------------------------
    private void OpenScript_Click(object sender, RoutedEventArgs e)
    {
      // The dialog starts in StrFolder. The chosen path comes back through
      // MainClass.sProjectToOpen, not through the dialog object.
      WpfCLOpen CLOpenDialog = new WpfCLOpen(MainClass, Pdp, PsMain, StrFolder);

      bool? NullableBoolResult = CLOpenDialog.ShowDialog();

      if (NullableBoolResult == true && !string.IsNullOrWhiteSpace(MainClass.sProjectToOpen)) 
      {
        // When this window already shows a script, the choice is handed to
        // MainClass.OpenAnotherProject with true instead of replacing the script here. Only an
        // empty window adopts the new script, redraws and resets its icon.
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
          MainClass.OpenAnotherProject(MainClass.sProjectToOpen, true);
        else
        {
          StrScriptFullName = MainClass.sProjectToOpen;
          StrFolder = Path.GetDirectoryName(StrScriptFullName);             // extract the path bit from the full file name
          DrawContents();                                                   // draw the form
          SetTaskbarIcon(CLWindowStatus.resting);
        }
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // edit a CL script, with Notepad or alternate editor
    //-----------------------------------------------------------------------------------------------------------------------------
    private void EditScript_Click(object sender, RoutedEventArgs e)
    {
      // Editing is refused during a run, like the other file actions.
      if (IsRunning)
      {
        MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      // Any earlier finished or error colour is replaced by the resting icon; this leaves
      // IsRunning as it is.
      SetTaskbarIcon(CLWindowStatus.resting);

      try
      {
        // Notepad is the fallback editor. PsMain.ProgramEditScript, set by EditProgram_Click and
        // cleared by EditNotepad_Click, overrides it.
        string strCall = "Notepad.exe";

        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          if (!string.IsNullOrWhiteSpace(PsMain.ProgramEditScript))     // if user settings specify a specific text editor
            strCall = PsMain.ProgramEditScript;

          // The path is wrapped in quotes so a folder or file name with spaces reaches the editor
          // as one argument; for example "D:\My Jobs\Survey.stp" with the quotes around it.
          System.Diagnostics.Process.Start(strCall, "\"" + StrScriptFullName + "\"");
        }
        else
          MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // edit a CL insert script (probably by mistake)
    //-----------------------------------------------------------------------------------------------------------------------------
    private void EditInsertScript_Click(object sender, RoutedEventArgs e)
    {
      if (IsRunning)
      {
        MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      SetTaskbarIcon(CLWindowStatus.resting);

      OpenFileDialog OpenDialog = new OpenFileDialog();

      OpenDialog.Title            = AllTexts.INF_Open_Script;
      OpenDialog.InitialDirectory = StrFolder;
      // CheckFileExists is false, so a name that does not exist yet can be typed and is then
      // handed to the editor.
      OpenDialog.CheckFileExists  = false;
      OpenDialog.CheckPathExists  = true;
      OpenDialog.ValidateNames    = true;
      OpenDialog.RestoreDirectory = true;
      OpenDialog.DefaultExt       = "stp";
      OpenDialog.Filter           = "CL insert script|*.stp;*.stpu";

      // On the editor choice and the quoting, this follows EditScript_Click; it edits the file
      // picked here instead of the open script.
      if (OpenDialog.ShowDialog() == true)
      {
        try
        {
          string strCall = "Notepad.exe";

          if (!string.IsNullOrWhiteSpace(OpenDialog.FileName))
          {
            if (!string.IsNullOrWhiteSpace(PsMain.ProgramEditScript))    // if user settings specify a specific text editor
              strCall = PsMain.ProgramEditScript;

            System.Diagnostics.Process.Start(strCall, "\"" + OpenDialog.FileName + "\"");
          }
          else
            MessageBox.Show(AllTexts.ERR_File_Open, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    
        catch(Exception ex) 
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // set system notepad for editing scripts and inserts
    //-----------------------------------------------------------------------------------------------------------------------------
    private void EditNotepad_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // With the setting null, EditScript_Click and EditInsertScript_Click fall back to
        // Notepad.exe on the next edit.
        PsMain.ProgramEditScript = null;

        // SaveSettings reports failure by returning the exception rather than throwing it, so the
        // result must be checked as well as the catch.
        Exception ErrorException = WpfHandleProjectSettings.SaveSettings(PsMain);
        if (ErrorException != null)
          MessageBox.Show(ErrorException.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // set alternate editors for editing scripts and inserts
    //-----------------------------------------------------------------------------------------------------------------------------
    private void EditProgram_Click(object sender, RoutedEventArgs e)             // set alternate editor for editing scripts and inserts
    {
      // Only the saved setting changes here, so unlike the edit handlers this one does not check
      // IsRunning.
      OpenFileDialog OpenDialog = new OpenFileDialog();

      OpenDialog.Title              = AllTexts.INF_Edit_Script;
      OpenDialog.InitialDirectory   = StrFolder;
      OpenDialog.CheckFileExists    = false;
      OpenDialog.CheckPathExists    = true;
      OpenDialog.ValidateNames      = true;
      OpenDialog.RestoreDirectory   = true;
      OpenDialog.DefaultExt         = "exe";
      OpenDialog.Filter             = "Program files|*.exe|All files|*.*";

      if (OpenDialog.ShowDialog() == true)
      {
        try
        {
          if (!string.IsNullOrWhiteSpace(OpenDialog.FileName))
          {
            // The path is stored exactly as chosen. Because the dialog accepts names that do not
            // exist, a bad program shows up only when an edit later fails in Process.Start.
            PsMain.ProgramEditScript = OpenDialog.FileName;

            Exception ErrorException    = WpfHandleProjectSettings.SaveSettings(PsMain);
            if (ErrorException != null)
              MessageBox.Show(ErrorException.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          else
            MessageBox.Show(AllTexts.ERR_File_Open, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    
        catch(Exception ex) 
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // use alternate editors or viewer to look at other type of file
    //-----------------------------------------------------------------------------------------------------------------------------
    private void EditOtherFile_Click(object sender, RoutedEventArgs e)                       // edit any text file or spreadsheets
    {
      if (IsRunning)
      {
        MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      SetTaskbarIcon(CLWindowStatus.resting);

      OpenFileDialog OpenDialog = new OpenFileDialog();

      OpenDialog.Title              = AllTexts.INF_Open_File;
      OpenDialog.InitialDirectory   = StrFolder;
      OpenDialog.CheckFileExists    = false;
      OpenDialog.CheckPathExists    = true;
      OpenDialog.ValidateNames      = true;
      OpenDialog.RestoreDirectory   = true;
      OpenDialog.DefaultExt         = "xlsx";
      // The filter lists spreadsheet formats first, with an All files option for any other file.
      OpenDialog.Filter             = "Spreadsheet files|*.csv;*.xls;*.xlsx;*.xlsm;*.xlsb|All files|*.*";

      if (OpenDialog.ShowDialog() == true)
      {
        try
        {
          if (!string.IsNullOrWhiteSpace(OpenDialog.FileName))
          {
            Process ZProcess    = new Process();

            // The chosen file itself is started with no program named, inside quotes so spaces in
            // its path are kept.
            ZProcess.StartInfo.FileName = "\"" + OpenDialog.FileName + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_Open, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    
        catch(Exception ex) 
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // open folder containing CL script
    //-----------------------------------------------------------------------------------------------------------------------------
    private void FolderView_Click(object sender, RoutedEventArgs e)
    {
      SetTaskbarIcon(CLWindowStatus.resting);

      try
      {
        // With no folder known nothing happens; a folder that no longer exists gets a message
        // instead of a launch.
        if (!string.IsNullOrWhiteSpace(StrFolder))
        {
          if (System.IO.Directory.Exists(StrFolder))
            System.Diagnostics.Process.Start(StrFolder);
          else
            MessageBox.Show(AllTexts.ERR_Folder_Moved, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // exit CL window and (re)load same or another project into Companion
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ExitToCompanion_Click(object sender, RoutedEventArgs e)
    {
      // Marks the exit that reloads into Companion; see the returncode field.
      returncode = 1;
      this.Close();
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // exit CL window and leave Companion where it is
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ExitExit_Click(object sender, RoutedEventArgs e)
    {
      // Marks the plain exit; see the returncode field.
      returncode = 0;
      this.Close();
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // set the taskbar show icon colours to describe status
    //-----------------------------------------------------------------------------------------------------------------------------
    private void SetTaskbarIcon(CLWindowStatus CLws)
    {
      try
      {
        // This local hides the StrFolder field inside this method. It points at a Resources folder
        // beside the running assembly, not at the script folder.
        string StrFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources");   // Install/Resources
        // Resting leaves IsRunning unchanged and calls SetStatusVisuals, which collapses every
        // step indicator. The other three states set IsRunning before loading the bitmap, so the
        // flag changes even when the bitmap cannot be loaded.
        if (CLws == CLWindowStatus.resting)
        {
          Uri iconUri = new Uri(Path.Combine(StrFolder, "CLresting.bmp"), UriKind.RelativeOrAbsolute);
          this.Icon   = BitmapFrame.Create(iconUri);
          // The background colours match those used by ShowStatus: white for resting, LemonChiffon
          // for running, PaleGreen for finished and LightPink for error.
          ScriptName.Background = Brushes.White;
          SetStatusVisuals();
        }
        else if (CLws == CLWindowStatus.running)
        {
          IsRunning = true;
          Uri iconUri = new Uri(Path.Combine(StrFolder, "CLrunning.bmp"), UriKind.RelativeOrAbsolute);
          this.Icon   = BitmapFrame.Create(iconUri);
          ScriptName.Background = Brushes.LemonChiffon;
        }
        else if (CLws == CLWindowStatus.finished)
        {
          IsRunning = false;
          Uri iconUri = new Uri(Path.Combine(StrFolder, "CLfinished.bmp"), UriKind.RelativeOrAbsolute);
          this.Icon   = BitmapFrame.Create(iconUri);
          ScriptName.Background = Brushes.PaleGreen;
        }
        else if (CLws == CLWindowStatus.error)
        {
          IsRunning = false;
          Uri iconUri = new Uri(Path.Combine(StrFolder, "CLfailed.bmp"), UriKind.RelativeOrAbsolute);
          this.Icon   = BitmapFrame.Create(iconUri);
          ScriptName.Background = Brushes.LightPink;
        }
        Thread.Sleep(0);                                     // to allow the taskbar view colour to update in real time
      }
      catch 
      {
        // Ignore
      }      
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // edit spreadsheet format defaults
    //-----------------------------------------------------------------------------------------------------------------------------
    private void SpreadGlobal_Click(object sender, RoutedEventArgs e) {
      // The two flags choose global or local defaults and edit or remove. The four handlers
      // calling AnalysisDefaultSpread cover each combination, while the "This" handlers work on
      // the current script's own file.
      MainClass.AnalysisDefaultSpread(false,false);
    }

    private void SpreadLocal_Click(object sender, RoutedEventArgs e) {
      // Local defaults, edit mode.
      MainClass.AnalysisDefaultSpread(true,false);
    }

    private void SpreadThis_Click(object sender, RoutedEventArgs e) {
      // The per-script options file is edited only while no run is active and only when a script
      // is open.
      try {
        if (IsRunning) {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }

        TablesDetailsGlobal tdg = new TablesDetailsGlobal();
        // The dialog starts from the general defaults for the project directory. The per-script
        // file, when present, replaces them below.
        tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(PsMain,Pdp.ProjectDirectory,PurposeCLRun.NotDefined);
        tdg.Sos = tdg.SosDefaults.Clone();

        if (!string.IsNullOrWhiteSpace(StrScriptFullName)) {
          // The file sits next to the script. For example "D:\Jobs\Survey.stp" gives
          // "D:\Jobs\Survey " followed by the CON_Spreadsheet_Options text and ".xml".
          // RunScript_Click and SpreadThisRemove_Click build the same name.
          string strOptionsXML = Path.ChangeExtension(StrScriptFullName,null) + " " + AllTexts.CON_Spreadsheet_Options + ".xml";
          if (File.Exists(strOptionsXML))
            tdg.Sos = HandleSpreadOptions.LoadSpreadOptions(strOptionsXML).Clone();

          WpfSpreadOptions WsoDialog = new WpfSpreadOptions(PsMain, Pdp, PurposeCLRun.NotDefined, tdg);

          // The file is written only when the dialog returns true, so cancelling leaves any
          // existing file untouched.
          if (WsoDialog.ShowDialog()==true)                         // Shows dialog to set spreadsheet defaults
            TablesFile.SaveSpreadOptions(tdg.Sos,strOptionsXML,false);
        }
      }
      catch(Exception ex) {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    private void SpreadGlobalRemove_Click(object sender, RoutedEventArgs e) {
      // Global defaults, remove mode.
      MainClass.AnalysisDefaultSpread(false,true);
    }

    private void SpreadLocalRemove_Click(object sender, RoutedEventArgs e) {
      // Local defaults, remove mode.
      MainClass.AnalysisDefaultSpread(true,true);
    }

    private void SpreadThisRemove_Click(object sender, RoutedEventArgs e) {
      // The per-script options file is removed only while no run is active and only when a script
      // is open.
      try {
        if (IsRunning) {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName)) {
          string strOptionsXML = Path.ChangeExtension(StrScriptFullName,null) + " " + AllTexts.CON_Spreadsheet_Options + ".xml";
          // Once this file is deleted, RunScript_Click falls back to the default spread options
          // for the script folder.
          if (File.Exists(strOptionsXML))
            File.Delete(strOptionsXML);
        }
      }
      catch(Exception ex) {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // analyse the user options and then start the script running
    //-----------------------------------------------------------------------------------------------------------------------------
    private void RunScript_Click(object sender, RoutedEventArgs e)
    {
      if (IsRunning)
      {
        MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
        return;
      }

      if (string.IsNullOrWhiteSpace(StrScriptFullName))
      {
        MessageBox.Show(AllTexts.ERR_File_NotOpen, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      // The step texts are cleared before the running icon is set. That icon sets IsRunning, so
      // every guarded handler refuses from here until the run ends or is abandoned.
      ClearStatus();
      SetTaskbarIcon(CLWindowStatus.running);
      Cursor ReactivateCursor = this.Cursor;
      this.Cursor = Cursors.Wait;

      try
      {
        // ReadControlStage resets and refills the script flags and Before/After lists. It returns
        // false after showing its own message when the file is missing or cannot be read; the
        // error icon then clears IsRunning again.
        if (!ReadControlStage())                          // read control stage without running it
        {
          this.Cursor = ReactivateCursor;
          SetTaskbarIcon(CLWindowStatus.error);
          MessageBox.Show(AllTexts.ERR_File_Failed + StrScriptFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
          this.Cursor = ReactivateCursor;
          return;
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); 
      }

      this.Cursor     = ReactivateCursor;

      try
      {                                                             // analyses the user options window for script
        // The S letter asks for the convert step only when the script makes a CSV; for example
        // "CEP" becomes "CEPS" and the options dialog sees the convert step offered.
        if (CreatesCSV)
          StrCEPXS += "S";

        // The dialog is given HasExports and the current letters. Its StrDo answer replaces
        // StrCEPXS completely, and its UseCompanionPP choice decides the preprocessing path below.
        WpfCLRunOptions WrsoDialog = new WpfCLRunOptions(MainClass, Pdp, PsMain, StrScriptFullName, StrCEPXS, HasExports);
        WrsoDialog.ShowDialog();
        StrCEPXS = WrsoDialog.StrDo;
        UseCompanionPP = WrsoDialog.UseCompanionPP;

        // An empty answer means no step was chosen. IsRunning must be cleared here by hand because
        // the resting icon does not touch it.
        if (string.IsNullOrWhiteSpace(StrCEPXS))
        {
          this.Cursor = ReactivateCursor;
          SetTaskbarIcon(CLWindowStatus.resting);
          IsRunning = false;
          return;
        }

        // A fresh TablesDetailsClassic per run. Text output follows the project preference, and
        // the spread options come from the per-script XML when it exists, otherwise from the
        // defaults for StrFolder.
        tdc = new TablesDetailsClassic();
        tdc.Tdg.OutputTXT = Pdp.PreferTextTables;

        string strOptionsXML = Path.ChangeExtension(StrScriptFullName,null) + " " + AllTexts.CON_Spreadsheet_Options + ".xml";
        if (File.Exists(strOptionsXML))
          tdc.Tdg.Sos = HandleSpreadOptions.LoadSpreadOptions(strOptionsXML).Clone();
        else
          tdc.Tdg.Sos = HandleSpreadOptions.GetDefaultSpreadOptions(PsMain,StrFolder,PurposeCLRun.NotDefined).Clone();
      }

      catch(Exception ex) 
      {
        SetTaskbarIcon(CLWindowStatus.error);
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error); 
        return;
      }

      ReactivateCursor = this.Cursor;
      this.Cursor = Cursors.Wait;

      try
      {
        // When compile is requested and Companion preprocessing was chosen, MainClass writes a
        // preprocessed copy of the script. That copy, not the script, is what the native run
        // compiles.
        if (StrCEPXS.Contains("C") && UseCompanionPP)               // if the post switches need C (compile) step then pre process
        {                                                           // source file to includes rather than use built-in pre processor
          CLDetails CLDetailsPP;
          bool IsOKay = MainClass.CLRunInternalPP(StrScriptFullName,out CLDetailsPP);
          if (!IsOKay)
          {
            SetTaskbarIcon(CLWindowStatus.error);
            this.Cursor = ReactivateCursor;
            // On failure the message names the preprocessed output file, which is where the
            // problem lies.
            MessageBox.Show(AllTexts.ERR_File_Failed + CLDetailsPP.StrPPOutFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
          }
          // tdc and NowRunCLHere both get the preprocessed file. NowRunCLHere therefore derives
          // the log, listing and tables names it deletes from that file's name.
          tdc.StrFullPath = CLDetailsPP.StrPPOutFullName;
          NowRunCLHere(CLDetailsPP.StrPPOutFullName);
        }
        else
        {
          CLDetails CLDetailsNoPP = new CLDetails();
          CLDetailsNoPP.Pdp             = Pdp;
          CLDetailsNoPP.StrScriptFullName = StrScriptFullName;
          // Without preprocessing, the table details and the native run use the script itself.
          tdc.StrFullPath               = StrScriptFullName;

          NowRunCLHere(StrScriptFullName);
        }
      }
      catch(Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }

      // NowRunCLHere returns as soon as the worker has started, so the wait cursor covers only the
      // setup, not the run.
      this.Cursor = ReactivateCursor;
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // attempt to stop running script immediately
    //-----------------------------------------------------------------------------------------------------------------------------
    void CancelRun_Click(object sender, RoutedEventArgs e)
    {
      // Nothing to cancel unless a run is active.
      if (!IsRunning)
        return;

      // CancelAsync only sets CancellationPending. BWRunScript_DoWork checks it after CLRunNowInC
      // returns, and the completion handler then sees Cancelled and shows the error state.
      // IsRunning is cleared at once here rather than at completion.
      if (BWRunScript.IsBusy)
      {
        IsRunning = false;
        BWRunScript.CancelAsync();
        ShowStatus();
        SetTaskbarIcon(CLWindowStatus.error);
        return;
      }

      // Same handling for the CSV conversion. CodeTablesCSV.ConvertCSV receives the worker, and
      // BWConvertCSV_DoWork checks the flag after it returns.
      if (BWConvertCSV.IsBusy)
      {
        IsRunning = false;
        BWConvertCSV.CancelAsync();
        ShowStatus();
        SetTaskbarIcon(CLWindowStatus.error);
        return;
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view log
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ViewLog_Click(object sender, RoutedEventArgs e)                        // open the log file
    {
      try
      { 
        if (IsRunning)
        {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          // Output files are named from the script path without its extension plus a suffix; for
          // example "D:\Jobs\Survey.stp" gives "D:\Jobs\Survey Log.txt", the same name
          // NowRunCLHere deletes before each run.
          string strScript = Path.ChangeExtension(StrScriptFullName,null);
          string strLog = strScript + " Log.txt";
          if (File.Exists(strLog))
          {
            // The log file is opened by its own quoted name, with no program given.
            Process ZProcess    = new Process();
            ZProcess.StartInfo.FileName = "\"" + strLog + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strLog, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view program listing
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ViewListing_Click(object sender, RoutedEventArgs e)                        // open the listing file
    {
      try
      {
        if (IsRunning)
        {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          // Same naming as the log: script path without extension plus " Listing.txt".
          // NowRunCLHere deletes this file only when the compile step is chosen.
          string strScript = Path.ChangeExtension(StrScriptFullName,null);
          string strListing = strScript + " Listing.txt";
          if (System.IO.File.Exists(strListing))
          {
            Process ZProcess    = new Process();
            ZProcess.StartInfo.FileName = "\"" + strListing + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strListing, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view table file as report
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ViewReport_Click(object sender, RoutedEventArgs e)                        // open the report file
    {
      try
      {
        if (IsRunning)
        {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          // Script path without extension plus " Report.txt". NowRunCLHere deletes it, and its CSV
          // twin, when the execute step is chosen.
          string strScript = Path.ChangeExtension(StrScriptFullName,null);
          string strReport = strScript + " Report.txt";
          if (File.Exists(strReport))
          {
            Process ZProcess    = new Process();
            ZProcess.StartInfo.FileName = "\"" + strReport + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strReport, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view table file as text
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ViewTables_Click(object sender, RoutedEventArgs e)                        // open the tables file
    {
      try
      {
        if (IsRunning)
        {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          string strScript = Path.ChangeExtension(StrScriptFullName,null);
          // Script path without extension plus " Tables.txt". It is deleted before any run that
          // includes the print step.
          string strTables = strScript + " Tables.txt";
          if (File.Exists(strTables))
          {
            Process ZProcess    = new Process();
            ZProcess.StartInfo.FileName = "\"" + strTables + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strTables, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view report file as CSV
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ViewCSVReport_Click(object sender, RoutedEventArgs e)                        // open the report csv
    {
      try
      {
        if (IsRunning)
        {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          string strScript = Path.ChangeExtension(StrScriptFullName,null);
          // The CSV form of the report, named like the text report but ending " Report.csv".
          string strReport = strScript + " Report.csv";
          if (File.Exists(strReport))
          {
            Process ZProcess    = new Process();
            ZProcess.StartInfo.FileName = "\"" + strReport + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strReport, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view table file as CSV
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ViewCSVTables_Click(object sender, RoutedEventArgs e)                        // open the table csv
    {
      try
      {
        if (IsRunning)
        {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          string strScript = Path.ChangeExtension(StrScriptFullName,null);
          // This CSV is deleted before a print run that creates a CSV. It is also the file
          // FinishedRunHere converts into the " Tables.xlsx" opened by ViewExcelTables_Click.
          string strTables = strScript + " Tables.csv";
          if (File.Exists(strTables))
          {
            Process ZProcess    = new Process();
            ZProcess.StartInfo.FileName = "\"" + strTables + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strTables, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }

    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view table file as Excel
    //-----------------------------------------------------------------------------------------------------------------------------

    private void ViewExcelTables_Click(object sender, RoutedEventArgs e)                        // open the table excel
    {
      try
      {
        if (IsRunning)
        {
          MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
          return;
        }
        if (!string.IsNullOrWhiteSpace(StrScriptFullName))
        {
          string strScript = Path.ChangeExtension(StrScriptFullName,null);
          // The spreadsheet produced by the convert step. It is deleted before each print run that
          // creates a CSV.
          string strTables = strScript + " Tables.xlsx";
          if (File.Exists(strTables))
          {
            Process ZProcess  = new Process();
            ZProcess.StartInfo.FileName = "\"" + strTables + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strTables, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }

    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view data in script
    //-----------------------------------------------------------------------------------------------------------------------------
    private void RawDataView_Click(object sender, RoutedEventArgs e)    // view raw data using WinForms view
    {
      try
      {
        // This local Pdp hides the field. The field is the base passed in, and the local receives
        // the project read from the script's ICF file for the raw data form.
        ProjectDetailsPortable Pdp;
        ReadClassicIDF.GetProjectOnlyFromICF(this.Pdp, StrScriptFullName, out Pdp);
        FormRawData RawData = new FormRawData(MainClass, Pdp, null);
        RawData.Show();
      }
      catch(Exception ex) 
      {
        System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // view CSV in script
    //-----------------------------------------------------------------------------------------------------------------------------
    private void RawCSV_Click(object sender, RoutedEventArgs e)        // view raw data using CSV window
    {
      try
      {
        ProjectDetailsPortable Pdp;
        ReadClassicIDF.GetProjectOnlyFromICF(this.Pdp, StrScriptFullName, out Pdp);

        // Details start with no file name and the classic tab-delimited type. The data and entry
        // logs are built from that empty name.
        SpreadFileDetails DefaultFileDetails = new SpreadFileDetails(false);    // do not use prefs file yet
        DefaultFileDetails.StrFullFileName = "";
        DefaultFileDetails.CftSpread       = CSVFileType.classicTabDelim;

        DefaultFileDetails.DlLogSpread     = new DataLog(AllTexts.INF_Log_Save,  DefaultFileDetails.StrFullFileName, 10000);
        DefaultFileDetails.ElLogSpread     = new EntryLog(AllTexts.INF_Log_Save, DefaultFileDetails.StrFullFileName);

        FormRawCSV RawData = new FormRawCSV(MainClass, this.Pdp, DefaultFileDetails);
        RawData.Show();
      }
      catch(Exception ex) 
      {
        System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // list data in the pre compiler 
    //-----------------------------------------------------------------------------------------------------------------------------
    void DataListData_Click(object sender, RoutedEventArgs e)                  // view input data as list
    {
      if (IsRunning)
      {
        System.Windows.MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);     
        return;
      }    
      // The previous cursor is restored on every path out, including the early return when the
      // data cannot be read.
      System.Windows.Input.Cursor CursorWas = this.Cursor;
      this.Cursor = System.Windows.Input.Cursors.Wait;
      try
      {
        ProjectDetailsPortable ProjPortable;
        DataFileData ScriptData;
        // A false result returns quietly with no message from this handler.
        if (ReadClassicIDF.GetProjectAndDataFromIDF(Pdp, StrScriptFullName, out ProjPortable, out ScriptData) == false)             // project from ICF file and data from IDF file
        {
          this.Cursor = CursorWas;
          return;
        }
        
        WpfExportData EditDataDialog    = new WpfExportData(ProjPortable, PsMain, true, ScriptData);
        EditDataDialog.Owner            = this;
        EditDataDialog.ShowDialog();
      }

      catch(Exception ex) 
      {
        System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
      this.Cursor = CursorWas;
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // export to companion data staging
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ExportToCompanion_Click(object sender, RoutedEventArgs e)
    {
      if (IsRunning)
      {
        MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
        return;
      }
      // With no script open, exporting does nothing.
      if (string.IsNullOrWhiteSpace(StrScriptFullName))
        return;

      string strScriptPath = Path.GetDirectoryName(StrScriptFullName);
      string strName = Path.GetFileNameWithoutExtension(StrScriptFullName);

      // The generated control script sits in StrFolder. For example the script "Survey" gives
      // "Survey Export.stpx".
      strExportToComp = Path.Combine(StrFolder, strName) + " Export.stpx";

      try
      {
      // The script's .icf, .idf and .ilf files under kfile are copied, overwriting, to the same
      // names with " Export" added; for example kfile\Survey.icf becomes kfile\Survey Export.icf.
      // These names match the base name of the generated script. A missing source aborts the
      // export with a message.
      string strSourceProj = Path.Combine(strScriptPath, @"kfile\" + strName + ".icf");
      string strDestProj = Path.Combine(strScriptPath,   @"kfile\" + strName + " Export.icf");
      File.Copy(strSourceProj, strDestProj, true);
      // The extension is switched each time, so one pair of variables walks through .icf, .idf and
      // .ilf in turn.
      strSourceProj = Path.ChangeExtension(strSourceProj, ".idf");
      strDestProj = Path.ChangeExtension(strDestProj, ".idf");
      File.Copy(strSourceProj, strDestProj, true);
      strSourceProj = Path.ChangeExtension(strSourceProj, ".ilf");
      strDestProj = Path.ChangeExtension(strDestProj, ".ilf");
      File.Copy(strSourceProj, strDestProj, true);
      }
      catch(Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      // The generated script contains only the control section, with the single flag token X and
      // an Export= line naming the target.
      using (StreamWriter sw = new StreamWriter(strExportToComp, false, Encoding.UTF8))
      {
        sw.WriteLine("Start Control,");
        sw.WriteLine("* Used to export to data stage Companion");
        sw.WriteLine("X,");
        sw.WriteLine("Export=QPSMR,");
        sw.WriteLine("Finish Control,");
        sw.WriteLine(" ");
      }
      // StrCEPXS is set directly and ReadControlStage is not called. HasBefore, HasAfter and
      // CreatesCSV keep whatever the last scan of the user's script left in them.
      StrCEPXS = "X";
      CLDetails CLDetailsCompRun = new CLDetails();
      CLDetailsCompRun.Pdp = Pdp;
      CLDetailsCompRun.StrScriptFullName = strExportToComp;
      tdc = new TablesDetailsClassic();
      tdc.StrFullPath = strExportToComp;
      // FinishedRunHere reads this flag to open the exported QPSMR file.
      // BWRunScript_RunWorkerCompleted clears it when the run fails or is cancelled.
      ExportingToComp = true;
      NowRunCLHere(strExportToComp);
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // export to reflect
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ExportToReflect_Click(object sender, RoutedEventArgs e)
    {
      if (IsRunning)
      {
        MessageBox.Show(AllTexts.ERR_CL_Running, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);     
        return;
      }
      if (string.IsNullOrWhiteSpace(StrScriptFullName))
        return;

      string strScriptPath = Path.GetDirectoryName(StrScriptFullName);
      string strName = Path.GetFileNameWithoutExtension(StrScriptFullName);

      // The Reflect export follows the same steps as ExportToCompanion_Click: the same "
      // Export.stpx" name, the same kfile copies, and an Export=Reflect line.
      strExportToReflect = Path.Combine(StrFolder, strName) + " Export.stpx";

      try
      {
      string strSourceProj = Path.Combine(strScriptPath, @"kfile\" + strName + ".icf");
      string strDestProj = Path.Combine(strScriptPath,   @"kfile\" + strName + " Export.icf");
      File.Copy(strSourceProj, strDestProj, true);
      strSourceProj = Path.ChangeExtension(strSourceProj, ".idf");
      strDestProj = Path.ChangeExtension(strDestProj, ".idf");
      File.Copy(strSourceProj, strDestProj, true);
      strSourceProj = Path.ChangeExtension(strSourceProj, ".ilf");
      strDestProj = Path.ChangeExtension(strDestProj, ".ilf");
      File.Copy(strSourceProj, strDestProj, true);
      }
      catch(Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      using (StreamWriter sw = new StreamWriter(strExportToReflect, false, Encoding.UTF8))
      {
        sw.WriteLine("Start Control,");
        sw.WriteLine("* Used to export to data stage Reflect");
        sw.WriteLine("X,");
        sw.WriteLine("Export=Reflect,");
        sw.WriteLine("Finish Control,");
        sw.WriteLine(" ");
      }
      StrCEPXS = "X";
      CLDetails CLDetailsReflectRun = new CLDetails();
      CLDetailsReflectRun.Pdp = Pdp;
      CLDetailsReflectRun.StrScriptFullName = strExportToReflect;

      tdc = new TablesDetailsClassic();
      tdc.StrFullPath = strExportToComp;
      // FinishedRunHere reads this flag to open the exported Reflect file, and a failed or
      // cancelled run clears it.
      ExportingToReflect = true;
      NowRunCLHere(strExportToReflect);
    }
    
    //-----------------------------------------------------------------------------------------------------------------------------
    // clicking buttons on help menu
    //-----------------------------------------------------------------------------------------------------------------------------
    void CLHelpContents_Click(object sender, RoutedEventArgs e)
    {
      // The CHM help viewer is shown with MainClass as its parent control, opened at the table of
      // contents.
      System.Windows.Forms.Help.ShowHelp(MainClass, "CL.chm", System.Windows.Forms.HelpNavigator.TableOfContents);
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    void CompanionHelpContents_Click(object sender, RoutedEventArgs e)
    {
      // Same as the CL help, with the Companion CHM file.
      System.Windows.Forms.Help.ShowHelp(MainClass,"Companion.chm", System.Windows.Forms.HelpNavigator.TableOfContents);
    }

    //============ methods about CL code ========================================================================================

    //-----------------------------------------------------------------------------------------------------------------------------
    // read the script to work out the stages to be run
    //-----------------------------------------------------------------------------------------------------------------------------
    private bool ReadControlStage()
    {
      try
      {
        // Every flag and list is reset on each call, so nothing from a previously scanned script
        // carries into this one. "CEP" is used when no flag token is found.
        StrCEPXS = "CEP";
        CreatesCSV = false;
        HasExports = false;
        HasBefore = false;
        HasAfter = false;
        strBefores = new List<string>();
        strAfters = new List<string>();

        // A missing script is reported here and counts as failure.
        if (!File.Exists(StrScriptFullName))
        {
          MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + StrScriptFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }

        // Only the first 5000 characters are scanned, so a Finish Control placed after that point
        // is reported as not found and later Before= or After= lines are not collected.
        string strIn = File.ReadAllText(StrScriptFullName);
        if (strIn.Length > 5000)
          strIn = strIn.Substring(0,5000);

        bool IsStart = false;
        bool IsFinish = false;

        // The tests below compare tokens against upper-case, space-free forms such as STARTCONTROL
        // and BEFORE=, so they depend on the form that General.StripText and General.SplitText
        // give each token.
        string[] strsInLines = General.SplitText(General.StripText(strIn,true,true),',');   // split at commas, keep comments
        foreach (string strInLine in strsInLines)
        {
          if (strInLine.Length > 0)
          {
            // Start Control is matched anywhere inside a token, but Finish Control must be the
            // whole token.
            if (strInLine.Contains("STARTCONTROL"))
              IsStart = true;
            if (strInLine == "FINISHCONTROL")
            {
              IsFinish = true;
              // Tokens after Finish Control are not examined at all.
              break;
            }
            if (strInLine.StartsWith("BEFORE="))
            {
              HasBefore = true;
              // Substring(7) drops the seven characters of "BEFORE=" and keeps the command. Each
              // occurrence is added, in script order.
              strBefores.Add(strInLine.Substring(7));
            }

            if (strInLine.StartsWith("AFTER="))
            {
              HasAfter = true;
              // Substring(6) drops "AFTER=" the same way.
              strAfters.Add(strInLine.Substring(6));
            }

            if (strInLine.StartsWith("CSV"))                       // CSV and CSVZ both count
              CreatesCSV = true;

            // A token counts as step flags only when every character is C, E, P or X. For example
            // "CEP" and "X" qualify; "CSV" stops at S, and "EXPORT=QPSMR" stops at O. A later flag
            // token replaces an earlier one.
            bool IsCEPXS = true;
            foreach (char chrIn in strInLine)
            {
              if (chrIn != 'C' && chrIn != 'E' && chrIn != 'P' && chrIn != 'X')
              {
                IsCEPXS = false;
                break;
              }
            }
            if (IsCEPXS)
              StrCEPXS = strInLine;                                 // remember the last C/E/P/X option

            // HasExports is passed to the run options dialog.
            if (strInLine.StartsWith("EXPORT="))
              HasExports = true;

            // OLDNAMES produces a warning only; scanning continues.
            if (strInLine == "OLDNAMES")
              MessageBox.Show(AllTexts.WAR_Is_Old + " " + strInLine, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
          }
        }

        // Missing Start or Finish Control lines only produce a message. The method still returns
        // true and the run can go ahead.
        if (!IsStart)
          MessageBox.Show(AllTexts.ERR_Not_Found + " Start Control", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        if (!IsFinish)
          MessageBox.Show(AllTexts.ERR_Not_Found + " Finish Control", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        return true;
      }
      catch(Exception ex) 
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      return false;
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // now threads from CL window to run the script
    //-----------------------------------------------------------------------------------------------------------------------------
    private int NowRunCLHere(string StrFile)
    {
      // Before= commands run first, on the UI thread, before any file is deleted. If one fails to
      // start, the error icon clears IsRunning and nothing else runs.
      if (HasBefore)
      {
        if (!DoRunBefore())
        {
          SetTaskbarIcon(CLWindowStatus.error);
          return 0;
        }
      }

      try
      {
        // The base is the path minus its extension, including the dot; for example
        // "D:\Jobs\Survey.stp" minus ".stp" gives "D:\Jobs\Survey", to which each suffix is added.
        int intLenExt = Path.GetExtension(StrFile).Length;

        string strBase = StrFile.Substring(0, StrFile.Length - intLenExt);

        string StrLogFile = strBase + " Log.txt";

        // The log is always removed, so FinishedRunHere and ViewLog_Click find only a log written
        // by this run.
        if (File.Exists(StrLogFile))
          File.Delete(StrLogFile);

        // Each output is deleted only when its step is requested. The files of steps not run are
        // left from earlier runs.
        if (StrCEPXS.Contains("C"))                               // want listing?
        {
          string StrListing = strBase + " Listing.txt";
          if (File.Exists(StrListing))
            File.Delete(StrListing);
        }

        if (StrCEPXS.Contains("E"))                               // want report? delete before editing
        {
          string StrReport = strBase + " Report.txt";
          if (File.Exists(StrReport))
            File.Delete(StrReport);

          StrReport = strBase + " Report.csv";
          if (File.Exists(StrReport))
            File.Delete(StrReport);
        }

        if (StrCEPXS.Contains("P"))                               // want tables?
        {
          string strTables = strBase + " Tables.txt";
          if (File.Exists(strTables))
            File.Delete(strTables);

          // The CSV and spreadsheet names are removed only for scripts that create a CSV.
          // StrCSVToConvert is set here for the later conversion.
          if (CreatesCSV)
          {
            StrCSVToConvert = strBase + " Tables.csv";
            if (File.Exists(StrCSVToConvert))
              File.Delete(StrCSVToConvert);

            string StrExcelTables = strBase + " Tables.xlsx";
            if (File.Exists(StrExcelTables))                      // prevent error later
            {
              try
              {
                // A spreadsheet that cannot be deleted, for example because it is open elsewhere,
                // is left in place without a message.
                File.Delete(StrExcelTables);
              }
              catch
              { }
            }
          }
        }

        // The next block builds the 24-character hex token placed on the native command line.
        // Several random digits pick positions, and a 12-bit value built from the file size is
        // written into three places in the token.
        RNGCryptoServiceProvider RngCriptoProvider = new RNGCryptoServiceProvider();

        // GetNonZeroBytes fills 12 bytes in the range 1 to 255. X2 turns each into two upper-case
        // hex digits, for example 11 into "0B", giving 24 characters.
        Byte[]        RngByteArray    = new Byte[12];
        RngCriptoProvider.GetNonZeroBytes(RngByteArray);

        StringBuilder StrbldrRngHex   = new StringBuilder();
        for (int i = 0; i < 12; i++)
          StrbldrRngHex.Append(RngByteArray[i].ToString("X2"));
        string StrWorkHex = StrbldrRngHex.ToString();

        // Only byte 0 of this buffer is ever written and the rest stay zero. On a little-endian
        // machine ToInt32 therefore returns the value of the single hex digit stored there, 0 to
        // 15.
        Byte[] UsuallyEightBytes  = new Byte[4];

        // Example: a digit "B" at index 7 gives 11, and 11 % 4 + 2 = 5, so the digit at index 5 is
        // read next.
        UsuallyEightBytes[0]      = Convert.ToByte(StrWorkHex.Substring(7, 1), 16); // 7 is taken
        int intWork         = BitConverter.ToInt32(UsuallyEightBytes, 0) % 4 + 2;   // 2..5 are determined
        // Continuing the example, a "9" at index 5 gives intWork = 9 * 4 = 36, so CheckCL[36] to
        // CheckCL[39] are read below. intWork is a multiple of 4 from 0 to 60, so the highest
        // entry read is CheckCL[63].
        UsuallyEightBytes[0]      = Convert.ToByte(StrWorkHex.Substring(intWork, 1), 16);
        intWork             = BitConverter.ToInt32(UsuallyEightBytes, 0) * 4;

        // The sum starts from the byte length of the file being run. The preprocessed file is used
        // when Companion preprocessing is in effect.
        long intCheckSum = new System.IO.FileInfo(StrFile).Length;               // checksum start with tlc file size

        int[] intPoses      = new int[4];

        // Positions 0 and 2 end up in 0 to 6 and are read at one higher, 1 to 7. Positions 1 and 3
        // are offset by 8 and are written into the token, so the table values used there must be 0
        // to 15 to stay inside the 24 characters.
        intPoses[0]       = EntryConstants.CheckCL[intWork]     % 7;     // 0..6
        intPoses[3]       = EntryConstants.CheckCL[intWork + 1] + 8;
        intPoses[2]       = EntryConstants.CheckCL[intWork + 2] % 7;     // 0..6
        intPoses[1]       = EntryConstants.CheckCL[intWork + 3] + 8;

        // The hex digit at intPoses[0] + 1 is added and the one at intPoses[2] + 1 is subtracted.
        UsuallyEightBytes[0]      = Convert.ToByte(StrWorkHex.Substring(intPoses[0] + 1, 1), 16);     
        intCheckSum       += BitConverter.ToInt32(UsuallyEightBytes, 0);

        UsuallyEightBytes[0]      = Convert.ToByte(StrWorkHex.Substring(intPoses[2] + 1, 1), 16);        
        intCheckSum       -= BitConverter.ToInt32(UsuallyEightBytes, 0);        

        // Example: a 5000-byte file, plus a digit A (10), minus a digit 3 gives 5007. Then 5007 %
        // 4096 = 911, which formats as "38F".
        intCheckSum       %= 4096;                                      // 12 bits 0 to 0x0fff
        StrWorkHex        = intCheckSum.ToString("X3");
        StrbldrRngHex     = new StringBuilder(StrbldrRngHex.ToString());
        // In the example, "3" goes to intPoses[1], "8" to intPoses[3] and "F" to index 0. Writes
        // go only to index 0 and to index 8 or above, so when the table values are not negative
        // the digits read from positions 1 to 7 stay unchanged in the token.
        StrbldrRngHex[intPoses[1]]    = StrWorkHex[0];
        StrbldrRngHex[intPoses[3]]    = StrWorkHex[1];
        StrbldrRngHex[0]    = StrWorkHex[2];                              // 0
        StrWorkHex        = StrbldrRngHex.ToString();

        // A fresh RunDetails for each run, so counts and statuses from a previous run cannot be
        // mistaken for changes.
        RunDetails                = new CLRunDetails();
        RunDetails.FromCLWindow   = 1;
        RunDetailsLast            = RunDetails;                  // prime the new window contents to match the run details
        // All step indicators are collapsed first. Only the requested ones are shown again below,
        // each marked CLSrunnow.
        SetStatusVisuals();

        if (StrCEPXS.Contains("C")) { BorderCompile.Visibility   = Visibility.Visible; RunDetails.CompileStatus = CLStepStatus.CLSrunnow; };
        if (StrCEPXS.Contains("E")) { BorderExecute.Visibility   = Visibility.Visible; RunDetails.ExecuteStatus = CLStepStatus.CLSrunnow; };
        if (StrCEPXS.Contains("P")) { BorderPrint.Visibility     = Visibility.Visible; RunDetails.PrintStatus   = CLStepStatus.CLSrunnow; };
        if (StrCEPXS.Contains("X")) { BorderExport.Visibility    = Visibility.Visible; RunDetails.ExportStatus  = CLStepStatus.CLSrunnow; };
        // The convert indicator appears only when S was chosen and the script creates a CSV.
        if (StrCEPXS.Contains("S") && CreatesCSV) { BorderConvert.Visibility  = Visibility.Visible; RunDetails.ConvertStatus = CLStepStatus.CLSrunnow; }

        ShowStatus();

        // The native run is skipped when no letters were chosen or only S was. FinishedRunHere is
        // then called directly to convert a tables CSV already on disk.
        if (StrCEPXS!="" && StrCEPXS!="S")
        {
          try
          {
            // S is meaningful only to this window, so it is replaced by a space; for example
            // "CEPS" is sent as "CEP ".
            string strCEPXNotS = StrCEPXS.Replace('S',' ');
            // Example command line: Companion, then the 24-digit token, then "D:\Jobs\Survey.stp"
            // in quotes, then CEP.
            string strCLParams = "Companion " + StrWorkHex + " \"" + StrFile + "\" " + strCEPXNotS;

            // The trailing NUL ends the string for the native side, which receives only a byte
            // array.
            utfBytesCLParams = Encoding.UTF8.GetBytes(strCLParams + "\0");

            // The worker starts first, then the timer that polls RunDetails every 500 ms until a
            // completion path stops it.
            BWRunScript.RunWorkerAsync();
            TimerUpdate.Start();
          }
          catch(Exception ex)
          {
            TimerUpdate.Stop();
            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            return 0;
          }
        }
        else
          FinishedRunHere(StrScriptFullName);
      }
      catch(Exception ex) 
      {
        TimerUpdate.Stop();
        ShowStatus();
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }

      return 0;
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // methods related to colour coded CL job morphology visual indicators that update with updates of RunDetail
    //-----------------------------------------------------------------------------------------------------------------------------

    private void SetStatusVisuals()
    {
      try
      {
        // Everything is reset to a neutral state, with each border collapsed and each label back
        // to its plain step name. SetTaskbarIcon(resting) and NowRunCLHere both rely on this
        // before showing anything else.
        BorderCompile.Visibility  = Visibility.Collapsed;
        BorderExecute.Visibility  = Visibility.Collapsed;
        BorderPrint.Visibility    = Visibility.Collapsed;
        BorderExport.Visibility   = Visibility.Collapsed;
        BorderConvert.Visibility  = Visibility.Collapsed;
        CompileText.Background    = Brushes.White;
        ExecuteText.Background    = Brushes.White;
        PrintText.Background      = Brushes.White;
        ExportText.Background     = Brushes.White;
        ConvertText.Background    = Brushes.White;
        ProgressBarConvert.Foreground = Brushes.White;
        CompileText.Text          = "Compile";
        ExecuteText.Text          = "Execute";
        PrintText.Text            = "Print";
        ExportText.Text           = "Export";
        ConvertText.Text          = "Convert";
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // timer tick invokes CL window update and requery which makes users button changes work
    //-----------------------------------------------------------------------------------------------------------------------------
    void dispatcherTimer_Tick(object sender, EventArgs e)
    {
      // Besides redrawing the status, the tick makes WPF re-evaluate command CanExecute state, so
      // command-bound buttons follow the running state while the worker is busy.
      ShowStatus();
      CommandManager.InvalidateRequerySuggested();
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // clear the job morphology visual indicators that show status of CL job
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ClearStatus()
    {
      // Clears the labels and counts but leaves border visibility as it is, unlike
      // SetStatusVisuals.
      CompileText.Background            = Brushes.White;
      CompileText.Text                  = "";
      CompileWarnings.Text              = "";
      CompileErrors.Text                = "";

      ExecuteText.Background            = Brushes.White;
      ExecuteText.Text                  = "";
      ExecuteWarnings.Text              = "";
      ExecuteErrors.Text                = "";

      ExecuteText.Background            = Brushes.White;
      ExecuteText.Text                  = "";
      ExecuteWarnings.Text              = "";
      ExecuteErrors.Text                = "";

      PrintText.Background              = Brushes.White;
      PrintText.Text                    = "";
      PrintWarnings.Text                = "";
      PrintErrors.Text                  = "";

      ExportText.Background             = Brushes.White;
      ExportText.Text                   = "";

      ConvertText.Background            = Brushes.White;
      ProgressBarConvert.Foreground     = Brushes.White;
      ConvertText.Text                  = "";
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // display the visual indicators that CL job morphology visual indicators that update - update
    //-----------------------------------------------------------------------------------------------------------------------------
    private void ShowStatus()
    {
      // The short sleep yields the UI thread briefly before the visuals are compared and redrawn.
      Thread.Sleep(1);                                            // allow the visuals to update if delay indefinite

      // Each step is redrawn only when its status field differs from RunDetailsLast. Entering
      // running resets both counts to their "no" texts; entering finished rewrites a count text
      // only when that count is 0, because nonzero counts are drawn by the count blocks below.
      if (RunDetails.CompileStatus != RunDetailsLast.CompileStatus)
      {
        if (RunDetails.CompileStatus == CLStepStatus.CLSrunning)
        {
          CompileText.Background        = Brushes.LemonChiffon;
          CompileText.Text              = "Compile...";
          CompileWarnings.Text          = AllTexts.INF_CL_NoWarnings;
          CompileErrors.Text            = AllTexts.INF_CL_NoErrors;
        }
        else if (RunDetails.CompileStatus == CLStepStatus.CLSfinished)
        {
          CompileText.Background        = Brushes.PaleGreen;
          CompileText.Text              = "Compile finished";
          if (RunDetails.CompileWarnings == 0)
            CompileWarnings.Text        = AllTexts.INF_CL_NoWarnings;
          if (RunDetails.CompileErrors == 0)
            CompileErrors.Text          = AllTexts.INF_CL_NoErrors;
        }
        else if (RunDetails.CompileStatus == CLStepStatus.CLSerror)
        {
            CompileText.Background      = Brushes.LightPink;
            CompileText.Text            = "Compile failed";
        }
      }

      // Counts are drawn only when they change. Exactly 1 uses the singular text, and any other
      // value joins the number and the plural text; for example 3 gives "3 " followed by
      // INF_CL_Warnings.
      if (RunDetails.CompileWarnings != RunDetailsLast.CompileWarnings)
      {
        if (RunDetails.CompileWarnings == 1)
          CompileWarnings.Text          = AllTexts.INF_CL_OneWarning;
        else
          CompileWarnings.Text          = RunDetails.CompileWarnings + " " + AllTexts.INF_CL_Warnings;
      }

      if (RunDetails.CompileErrors != RunDetailsLast.CompileErrors)
      {
        if (RunDetails.CompileErrors == 1)
          CompileErrors.Text            = AllTexts.INF_CL_OneError;
        else
          CompileErrors.Text            = RunDetails.CompileErrors + " " + AllTexts.INF_CL_Errors;
      }

      // Execute follows the same rules as compile: status changes recolour the label and counts
      // are drawn separately.
      if (RunDetails.ExecuteStatus != RunDetailsLast.ExecuteStatus)
      {
        if (RunDetails.ExecuteStatus == CLStepStatus.CLSrunning)
        {
          ExecuteText.Background        = Brushes.LemonChiffon;
          ExecuteText.Text              = "Execute...";
          ExecuteWarnings.Text          = AllTexts.INF_CL_NoWarnings;
          ExecuteErrors.Text            = AllTexts.INF_CL_NoErrors;
        }
        else if (RunDetails.ExecuteStatus == CLStepStatus.CLSfinished)
        {
          ExecuteText.Background        = Brushes.PaleGreen;
          ExecuteText.Text              = "Execute finished";
          if (RunDetails.ExecuteWarnings == 0)
            ExecuteWarnings.Text        = AllTexts.INF_CL_NoWarnings;
          if (RunDetails.ExecuteErrors ==0)
            ExecuteErrors.Text          = AllTexts.INF_CL_NoErrors;
        }
        else if (RunDetails.ExecuteStatus == CLStepStatus.CLSerror)
        {
          ExecuteText.Background        = Brushes.LightPink;
          ExecuteText.Text              = "Execute failed";
        }
      }

      if (RunDetails.ExecuteWarnings != RunDetailsLast.ExecuteWarnings)
      {
        if (RunDetails.ExecuteWarnings == 1)
          ExecuteWarnings.Text          = AllTexts.INF_CL_OneWarning;
        else
          ExecuteWarnings.Text          = RunDetails.ExecuteWarnings + " " + AllTexts.INF_CL_Warnings;
      }

      if (RunDetails.ExecuteErrors != RunDetailsLast.ExecuteErrors)
      {
        if (RunDetails.ExecuteErrors == 1)
          ExecuteErrors.Text            = AllTexts.INF_CL_OneError;
        else
          ExecuteErrors.Text            = RunDetails.ExecuteErrors + " " + AllTexts.INF_CL_Errors;
      }

      // Print follows the same rules. FinishedRunHere also reads PrintStatus to decide whether
      // conversion may run.
      if (RunDetails.PrintStatus != RunDetailsLast.PrintStatus)
      {
        if (RunDetails.PrintStatus == CLStepStatus.CLSrunning)
        {
          PrintText.Background          = Brushes.LemonChiffon;
          PrintText.Text                = "Print...";
          PrintWarnings.Text            = AllTexts.INF_CL_NoWarnings;
          PrintErrors.Text              = AllTexts.INF_CL_NoErrors;
        }
        else if (RunDetails.PrintStatus == CLStepStatus.CLSfinished)
        {
          PrintText.Background          = Brushes.PaleGreen;
          PrintText.Text                = "Print finished";
          if (RunDetails.PrintWarnings == 0)
            PrintWarnings.Text          = AllTexts.INF_CL_NoWarnings;
          if (RunDetails.PrintErrors == 0)
            PrintErrors.Text            = AllTexts.INF_CL_NoErrors;
        }
        else if (RunDetails.PrintStatus == CLStepStatus.CLSerror)
        {
          PrintText.Background          = Brushes.LightPink;
          PrintText.Text                = "Print failed";
        }
      }

      if (RunDetails.PrintWarnings != RunDetailsLast.PrintWarnings)
      {
        if (RunDetails.PrintWarnings == 1)
          PrintWarnings.Text            = AllTexts.INF_CL_OneWarning;
        else
          PrintWarnings.Text            = RunDetails.PrintWarnings + " " + AllTexts.INF_CL_Warnings;
      }

      if (RunDetails.PrintErrors != RunDetailsLast.PrintErrors)
      {
        if (RunDetails.PrintErrors == 1)
          PrintErrors.Text              = AllTexts.INF_CL_OneError;
        else
          PrintErrors.Text              = RunDetails.PrintErrors + " " + AllTexts.INF_CL_Errors;
      }

      // Export has no warning or error counts, only the three status colours.
      if (RunDetails.ExportStatus != RunDetailsLast.ExportStatus)
      {
        if (RunDetails.ExportStatus == CLStepStatus.CLSrunning)
        {
          ExportText.Text               = "Export...";
          ExportText.Background         = Brushes.LemonChiffon;
        }
        else if (RunDetails.ExportStatus == CLStepStatus.CLSfinished)
        {
          ExportText.Background         = Brushes.PaleGreen;
          ExportText.Text               = "Export finished";
        }
        else if (RunDetails.ExportStatus == CLStepStatus.CLSerror)
        {
          ExportText.Background         = Brushes.LightPink;
          ExportText.Text               = "Export failed";
        }
      }

      // Convert also recolours the progress bar: gold while running, white when finished, pink on
      // error. A layout pass on its panel follows so the change shows at once.
      if (RunDetails.ConvertStatus != RunDetailsLast.ConvertStatus)
      {
        if (RunDetails.ConvertStatus == CLStepStatus.CLSrunning)
        {
          ConvertText.Background          = Brushes.LemonChiffon;
          ProgressBarConvert.Foreground   = Brushes.Gold;
          ConvertText.Text                = "Convert...";
        }
        else if (RunDetails.ConvertStatus == CLStepStatus.CLSfinished)
        {
          ConvertText.Background          = Brushes.PaleGreen;
          ProgressBarConvert.Foreground   = Brushes.White;
          ConvertText.Text                = "Convert finished";
        }
        else if (RunDetails.ConvertStatus == CLStepStatus.CLSerror)
        {
          ConvertText.Background          = Brushes.LightPink;
          ProgressBarConvert.Foreground   = Brushes.LightPink;
          ConvertText.Text                = "Convert failed";
        }
        PanelConvert.UpdateLayout();
      }

      // Brings RunDetailsLast up to date so the next call redraws only fields that change after
      // this one.
      RunDetailsLast = RunDetails;

      this.UpdateLayout();
    }
    //-----------------------------------------------------------------------------------------------------------------------------
    // clean up after the run has finished
    //-----------------------------------------------------------------------------------------------------------------------------

    private void FinishedRunHere(string StrFile)
    {
      // An export run skips the normal result handling. The exported file is opened in Companion
      // through MainClass, with false as the second argument.
      if (ExportingToComp)
      {
        TimerUpdate.Stop();
        ShowStatus();
        ExportingToComp    = false;
        // Example: "D:\Jobs\Survey Export.stpx" gives "D:\Jobs\Survey Export QPSMR.qdf".
        MainClass.OpenAnotherProject(Path.ChangeExtension(strExportToComp, null) + " QPSMR.qdf", false);
      }
      else if (ExportingToReflect)
      {        
        TimerUpdate.Stop();
        ShowStatus();
        ExportingToReflect = false;
        // Same for Reflect, where "Survey Export.stpx" gives "Survey Export Reflect.qrfx".
        MainClass.OpenAnotherProject(Path.ChangeExtension(strExportToReflect, null) + " Reflect.qrfx", false);
      }
      else
      {
        // Output names are built from StrFile, which BWRunScript_RunWorkerCompleted passes as the
        // script name.
        string strBase      = Path.ChangeExtension(StrFile,null);
        string strLog = strBase + " Log.txt";
        StrCSVToConvert = strBase + " Tables.csv";

        string strTables = strBase + " Tables.txt";
        // With the text-table preference set, the tables text file is opened as soon as the run
        // ends.
        if (Pdp.PreferTextTables && File.Exists(strTables))
        {
          System.Diagnostics.Process ZProcess = new System.Diagnostics.Process();
          ZProcess.StartInfo.FileName = "\"" + strTables + "\"";
          ZProcess.Start();
        }

        // Conversion needs S to be chosen, a print step that did not fail and the CSV to exist.
        // PrintStatus stays CLSrunnow when P was not run, so an S-only run still converts.
        if (StrCEPXS.Contains("S") && (RunDetails.PrintStatus != CLStepStatus.CLSerror) && File.Exists(StrCSVToConvert))
        {                                                         // convert the CSV file for the P or Z phases
          CodeTablesCSV.GetSpreadFormatOptions(MainClass, PsMain, Pdp, StrCSVToConvert, tdc);
          // GetSpreadFormatOptions fills tdc. When no spreadsheet is wanted, the CSV is kept as is
          // and reported as saved, and the convert step is marked finished.
          if (tdc.Tdg.OutputSpread==false)
          {
            MessageBox.Show(AllTexts.INF_File_Saved + StrCSVToConvert, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Information);
            RunDetails.ConvertStatus = CLStepStatus.CLSfinished;
            ShowStatus();
            SetTaskbarIcon(CLWindowStatus.finished);
          }

          else
          {      
            // The convert indicator is set to running before the worker starts, so the first timer
            // tick already shows it.
            RunDetails.ConvertStatus = CLStepStatus.CLSrunning;
            ShowStatus();

            // An empty project directory is filled with the CSV's folder before the conversion
            // uses Pdp.
            if (String.IsNullOrWhiteSpace(Pdp.ProjectDirectory))
              Pdp.ProjectDirectory = Path.GetDirectoryName(StrCSVToConvert);

            TimerUpdate.Start();
            try
            {
              BWConvertCSV.RunWorkerAsync();
            }
            catch(Exception ex)
            {
              MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
          }

          // RunWorkerAsync returns at once, so these After= commands start while the conversion is
          // still going.
          if (HasAfter && CLExitCode==0)
            DoRunAfter();

          // Returning here skips the log handling below. BWConvertCSV_RunWorkerCompleted, or the
          // no-spreadsheet branch above, sets the final icon.
          return;                                               // no judgement here on any final status
        }

        // CLSrunnow still in place means print was requested but the native run never moved it on;
        // a run problem message is then shown.
        if (RunDetails.PrintStatus==CLStepStatus.CLSrunnow)     // ran P but did not spot a change
        { 
          if ((RunDetails.CompileStatus != CLStepStatus.CLSerror) &&
             (RunDetails.ExecuteStatus != CLStepStatus.CLSerror) &&
             (RunDetails.PrintStatus != CLStepStatus.CLSerror))
            MessageBox.Show(AllTexts.ERR_CL_RunProblem, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // The " Log.txt" log is opened if present, otherwise a ".log" file beside the script. When
        // neither exists, the run failure message is shown instead.
        if (File.Exists(strLog))
        {                                                         // some errors so open the log
          Process ZProcess            = new Process();
          ZProcess.StartInfo.FileName = "\"" + strLog + "\"";
          ZProcess.Start();
        }
        else
        {
          string strAltLog          = Path.ChangeExtension(StrFile, ".log");
          if (File.Exists(strAltLog))
          {                                                         // some errors so open the log
            Process ZProcess          = new Process();
            ZProcess.StartInfo.FileName = "\"" + strAltLog + "\"";
            ZProcess.Start();
          }
          else
            MessageBox.Show(AllTexts.ERR_CL_RunFailed, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        // The finished icon also clears IsRunning. A final status pass shows the last values after
        // the timer stops.
        SetTaskbarIcon(CLWindowStatus.finished);
        TimerUpdate.Stop();
        ShowStatus();

        // After= commands run only when the native call returned 0. CLExitCode keeps its earlier
        // value when no native call was made.
        if (HasAfter && CLExitCode==0)
          DoRunAfter();
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // run the before commands
    //-----------------------------------------------------------------------------------------------------------------------------
    private bool DoRunBefore()
    {
      try
      {
        // Commands run one after another in script order. WaitForExit blocks the UI thread until
        // each program ends.
        foreach (string strBefore in strBefores)
        {
          // Single quotes become double quotes, and two adjacent quotes are split by a space; for
          // example 'prog.exe''arg' becomes "prog.exe" "arg".
          string strCommand = strBefore.Replace("'","\"").Replace("\"\"","\" \"");
          string strProgram, strArgs;
          SplitCommand(strCommand, out strProgram, out strArgs);

          System.Diagnostics.Process ZProcess = new System.Diagnostics.Process();
          ZProcess.StartInfo.FileName             = strProgram;
          ZProcess.StartInfo.Arguments            = strArgs;
          ZProcess.StartInfo.WorkingDirectory     = StrFolder;
          // The working directory is the script folder, so relative paths in the command resolve
          // from there.
          ZProcess.Start();
          ZProcess.WaitForExit();
        }

        // Exit codes are not examined, so only an exception, such as a program that cannot be
        // started, ends the loop early and returns false.
        return true;
      }

      catch(Exception ex) 
      {
        TimerUpdate.Stop();
        ShowStatus();
        MessageBox.Show(AllTexts.ERR_Running_Before, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      return false;
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // run the after commands
    //-----------------------------------------------------------------------------------------------------------------------------
    private bool DoRunAfter()
    {
      try
      {
        // Same processing as DoRunBefore, one command at a time in script order, blocking the UI
        // thread.
        foreach (string strAfter in strAfters)
        {
          string strCommand = strAfter.Replace("'","\"").Replace("\"\"","\" \"");
          string strProgram, strArgs;
          SplitCommand(strCommand, out strProgram, out strArgs);

          System.Diagnostics.Process ZProcess = new System.Diagnostics.Process();
          // Unlike DoRunBefore, this sets UseShellExecute to false, so the program is started
          // directly rather than through the shell.
          ZProcess.StartInfo.UseShellExecute      = false;
          ZProcess.StartInfo.FileName             = strProgram;
          ZProcess.StartInfo.Arguments            = strArgs;
          ZProcess.StartInfo.WorkingDirectory     = StrFolder;
          ZProcess.Start();
          ZProcess.WaitForExit();
        }

        return true;
      }

      catch(Exception ex) 
      {
        TimerUpdate.Stop();
        ShowStatus();
        MessageBox.Show(AllTexts.ERR_Running_After, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
      }
      return false;
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // split a command into the quoted program and its arguments
    //-----------------------------------------------------------------------------------------------------------------------------
    private void SplitCommand(string strCombined, out string strProgram, out string strArgs) {
      // With no quoted first part, the whole string is the program and there are no arguments; for
      // example notepad.exe file.txt is passed to FileName entire.
      strProgram = strCombined;
      strArgs = "";

      int intQuotes = 0;
      int intQuotePos = 0;
      // The scan stops at the second quote of the kind that opened it. A double quote sets state 1
      // and a single quote sets state 2.
      for (int i=0;i<strCombined.Length;++i) {
        if (strCombined[i]=='"') {
          if (intQuotes==1) {
            intQuotePos = i;
            break;
          }
          intQuotes = 1;
        } else if (strCombined[i]=='\'') {
          if (intQuotes==2) {
            intQuotePos = i;
            break;
          }
          intQuotes = 2;
        }
      }
      // Example: "C:\Tools\run.exe" -a x has its closing quote at index 17. The program is the
      // first 18 characters including both quotes, and the arguments are the rest, " -a x",
      // including the leading space.
      if (intQuotePos > 0 && intQuotePos < strCombined.Length) {
        strProgram = strCombined.Substring(0,intQuotePos+1);
        strArgs = strCombined.Substring(intQuotePos+1);
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // load the session .NET background worker events for manual run
    //-----------------------------------------------------------------------------------------------------------------------------
    void BWRunScript_DoWork(object sender, DoWorkEventArgs e)   // background worker entry point
    { 
      // The native call blocks this worker thread for the whole run. It receives RunDetails by
      // ref, and ShowStatus reads those fields while the call runs.
      CLExitCode = CLRunNowInC(utfBytesCLParams, ref RunDetails);
      // Cancellation is seen only after the native call has returned. Setting e.Cancel makes the
      // completion handler see Cancelled.
      if (BWRunScript.CancellationPending) 
      {
          e.Cancel = true;
          return;
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // background worker finished after quit or cancel
    //-----------------------------------------------------------------------------------------------------------------------------
    void BWRunScript_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // The timer stops before a final status pass, so the last step states are drawn once more.
      TimerUpdate.Stop();
      ShowStatus();

      // A cancelled run or a nonzero exit code clears both export flags and shows the error state,
      // which clears IsRunning. Only a clean run goes on to FinishedRunHere.
      if (e.Cancelled || (CLExitCode!=0))
      {
        ExportingToComp    = false;
        ExportingToReflect = false;
        SetTaskbarIcon(CLWindowStatus.error);
      }
      else
        FinishedRunHere(StrScriptFullName);
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // load the session .NET background worker events for P CSV
    //-----------------------------------------------------------------------------------------------------------------------------
    void BWConvertCSV_DoWork(object sender, DoWorkEventArgs e)  // background worker entry point
    { 
      // ConvertCSV gets the worker, for progress and the cancellation flag, and RunDetails by ref.
      CodeTablesCSV.ConvertCSV(MainClass, PsMain, Pdp, PurposeCLRun.NotDefined, StrCSVToConvert, tdc, BWConvertCSV, ref RunDetails);

      if (BWConvertCSV.CancellationPending) 
      {
          e.Cancel = true;
          return;
      }
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // background worker finished after quit or cancel
    //-----------------------------------------------------------------------------------------------------------------------------
    void BWConvertCSV_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      TimerUpdate.Stop();
      // A cancelled conversion is marked as error. Otherwise it is marked finished, and the icon
      // change clears IsRunning either way.
      if (e.Cancelled)
      {
        RunDetails.ConvertStatus = CLStepStatus.CLSerror;
        SetTaskbarIcon(CLWindowStatus.error);
      }
      else
      {
        RunDetails.ConvertStatus = CLStepStatus.CLSfinished;
        SetTaskbarIcon(CLWindowStatus.finished);
      }
      ShowStatus();
    }

    //-----------------------------------------------------------------------------------------------------------------------------
    // background worker periodic notificatons
    //-----------------------------------------------------------------------------------------------------------------------------
    void BWConvertCSV_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      // The progress bar value and its tooltip follow the percentage reported by ConvertCSV; for
      // example 40 shows as "40%".
      ProgressBarConvert.Value = e.ProgressPercentage;
      ProgressBarConvert.ToolTip = e.ProgressPercentage + "%";
    }
  }
}
