/*
 * Runs a WPF dialog that exports records from one loaded data file. It lists the project's
 * entries, lets the user choose which ones to export and how each is written, applies an optional
 * filter, and writes CSV, XLSX or text output. Each project entry gets one wrapper in eleAll, and
 * the bound list eleSelected is rebuilt from the wrappers whose includeEntry flag is set, so that
 * flag decides what the list shows. Export settings are held in ded, which CreateExportDetails
 * refreshes from the form before each export or save, and which the type chooser or a loaded XML
 * details file can replace. A drawing counter makes handlers return early while the code itself is
 * changing the list or the filter text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using static VeldaTro.Britenix.Program.FormEntryUpdate;

namespace VeldaTro.Britenix.Program
  {
  /// <summary>
  /// Interaction logic for WpfExportData.xaml
  /// </summary>
  public partial class WpfExportData : Window
    {
    private ProjectDetailsPortable Pdp;
    private ProjectSettings psMain;
    /// <summary>
    /// The data file whose records are counted, filtered and exported.
    /// </summary>
    private DataFileData dfd = null;
    /// <summary>
    /// Holds the data file passed to the constructor; SaveDataExportDetails checks it for null to
    /// decide whether to blank the data file path in the saved XML.
    /// </summary>
    private DataFileData dfdAtStart;
    private bool fromCL;

    /// <summary>
    /// These hold the label texts captured from the XAML at load; counts are later put in front of
    /// them, e.g. "57" + strRecordsUse.
    /// </summary>
    private string strRecordsTotal;
    private string strRecordsUse;
    private string strEntries;
    private string strSelected;
    private string strDetailsFull;

    /// <summary>
    /// Above zero while code is rebuilding controls; most handlers return at once in that state.
    /// Every increment is paired with a decrement, including on early returns.
    /// </summary>
    private int drawing = 0;
    private EntryUpdateInfo eui;
    private DataExportDetails ded;
    private DefTestCollection dtc;
    private ExportOverall eoNow;
    private ExportTypeInfo eti;

    /// <summary>
    /// Per-entry column data from the project, read by the same index as Pdp.Entries when the
    /// wrappers are built.
    /// </summary>
    private EntryDataInfoCollection edic;
    /// <summary>
    /// One wrapper per project entry, in project order; includeEntry, wasSelected and ethi on these
    /// wrappers carry the dialog state.
    /// </summary>
    private List<EntryListExport> eleAll;    // So we can keep track
    /// <summary>
    /// Bound to the list view and rebuilt from eleAll by MakeListToShow.
    /// </summary>
    public ObservableCollection<EntryListExport> eleSelected;


    public WpfExportData()
      {
      // The counter is raised around InitializeComponent so events fired while the XAML builds its
      // controls, such as TextChanged, are ignored.
      drawing++;
      InitializeComponent();
      drawing--;
      }

    public WpfExportData(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, bool fromCLIn, DataFileData dfdIn)
        : this()
      {
      Pdp = pdpIn;
      psMain = psMainIn;
      dfd = dfdIn;
      // This snapshot is kept apart from dfd for the save logic.
      dfdAtStart = dfd;
      fromCL = fromCLIn;  // True from one-click

      FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
      FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
      // The list view is given the scaled settings font explicitly, as well as the window.
      ListViewExportEntries.FontFamily = FontFamily;
      ListViewExportEntries.FontSize = FontSize;
      }


    private void Window_Loaded(object sender, RoutedEventArgs e)
      {
      // Binding to the window itself lets the XAML reach public members such as eleSelected.
      DataContext = this;

      // The label texts must be read before the counts below overwrite them, or the stored
      // suffixes would already contain numbers.
      strRecordsTotal = LabelRecordsTotal.Content.ToString();
      strRecordsUse = LabelRecordsUse.Content.ToString();
      strEntries = LabelEntries.Content.ToString();
      strSelected = LabelSelected.Content.ToString();

      // Default location offered for saving and loading export details.
      strDetailsFull = Path.Combine(Pdp.ProjectDirectory, "Export details.xml");

      eleSelected = new ObservableCollection<EntryListExport>();
      eui = new EntryUpdateInfo();
      eui.euib.FilterIsGlobal = true;
      eui.euib.StrNameForEntry = AllTexts.CON_Filter_Overall;
      eui.formOwner = null;
      eui.euib.Dtc = new DefTestCollection();
      eui.euib.DefinitionText = "";

      // In one-click mode the buttons that open other data or change the entry set in bulk are
      // hidden.
      if (fromCL)
        {
        ButtonOpenData.Visibility = Visibility.Collapsed;
        ButtonReplaceWithAll.Visibility = Visibility.Collapsed;
        ButtonReplaceWithSelected.Visibility = Visibility.Collapsed;
        ButtonAddSelected.Visibility = Visibility.Collapsed;
        }

      TextBoxDataName.Text = dfd.strFullName;
      // Both labels start at the full row count; ShowRecordsToUse recounts the use label whenever
      // the filter changes.
      LabelRecordsTotal.Content = dfd.drb.DataTable.Rows.Count.ToString() + strRecordsTotal;
      LabelRecordsUse.Content = dfd.drb.DataTable.Rows.Count.ToString() + strRecordsUse;

      edic = new EntryDataInfoCollection(Pdp);
      Int32 i = 0;
      eleAll = new List<EntryListExport>();
      // Set up All
      foreach (Entry e1 in Pdp.Entries)
        {
        // Every entry starts with its own how-info object, so later per-entry edits stay separate.
        ExportTypeHowInfo ethiLocal = new ExportTypeHowInfo(eoNow);
        EntryListExport ele2 = new EntryListExport(i, DataConstants.ColumnUnknown, e1, 0, ethiLocal);
        ele2.includeEntry = true;  // This means it is added to the list box
        EntryDataInfo edi = edic[i];
        ele2.ColumnInData = edi.columnInData;
        // ele2.ColumnInData may only mean IIS.  The entry may be not relevant to this data collection otherwise
        eleAll.Add(ele2);
        i++;
        }

      // Nothing is selected yet, so the selection label starts at zero.
      LabelSelected.Content = "0" + strSelected;

      ded = new DataExportDetails();
      // The data file path is stored relative to the project.
      ded.StrDataFile = GeneralProject.GetRelativeToProject(Pdp, dfd.strFullName);
      // (SCOTS-337) Passed verbatim file
      ded.UsingVerbatimFile = dfd.drb.UsingVerbatimFile;

      dtc = new DefTestCollection();
      // The default export type is CSV_raw; it is written into ded and eti so ShowType and later
      // exports agree.
      eoNow = ExportOverall.CSV_raw;
      ded.eo = eoNow;
      eti = new ExportTypeInfo(null, eoNow);
      ShowType();


      // Every wrapper was just included, so the first list shows all entries; SetButtons then sets
      // enabled states from the empty selection.
      MakeListToShow();
      SetButtons();
      }


    private void Window_Closing(object sender, CancelEventArgs e)
      {
      }


    private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs erea)
      {
      // Opens the help topic for this dialog and marks the command handled so it does not bubble
      // further.
      Pdp.DoHelpCall("data_export_new");
      erea.Handled = true;
      }


    private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
      }


    private void ListViewItem_PreviewMouseMove(object sender, MouseEventArgs e)
      {
      }


    private void ListViewItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
      {
      }


    private void ListViewExportEntries_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
      Int32 iSelected = ListViewExportEntries.SelectedItems.Count;
      // A selection change can change which per-entry buttons apply and the selected count shown.
      SetButtons();
      return;
      }


    private void ButtonLoadDetails_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      LoadDataExportDetails();
      return;
      }


    private void ButtonSaveDetails_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      SaveDataExportDetails();
      return;
      }


    private void ButtonChooseType_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      drawing++;

      try
        {
        // The chooser edits a copy of the current details; only an OK result replaces ded.
        WpfExportType fet = new WpfExportType(Pdp, psMain, fromCL, ded);
        fet.Owner = this;

        fet.ShowDialog();
        if (fet.DialogResult != true)
          {
          // The counter is lowered before the early return so it stays balanced.
          drawing--;
          return;
          }
        ded = fet.ded;   // This is now the new export details

        eoNow = ded.eo;

        // eti is rebuilt for the new type, then filled with clones so later edits to eti do not
        // change ded.
        eti = new ExportTypeInfo(null, eoNow);
        // ded.etei is null until details are loaded, saved or exported; the defaults stay then.
        if (ded.etei != null)
          eti.etei = ded.etei.Clone();
        eti.ethi = ded.ethi.Clone();
        ExportTypeHowInfo ethiNew = ded.ethi;
        // Each included entry gets its own clone of the new how-info, so a later ChangeMulti or
        // ChangeAsText on one entry does not alter the others or ded. Excluded entries keep their
        // old settings.
        foreach (EntryListExport ele2 in eleAll)
          {
          if (ele2.includeEntry == true)
            ele2.ethi = ethiNew.Clone();
          }

        ShowType();
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      // MakeListToShow runs after the counter is lowered, even after an error, so the list
      // reflects whatever state was reached.
      drawing--;
      MakeListToShow();

      return;
      }


    private void ButtonRemove_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      drawing++;

      try
        {
        if (ListViewExportEntries.SelectedItems.Count > 0)
          {
          List<EntryListExport> eleToRemove = new List<EntryListExport>();
          // Wrappers are gathered first and removed afterwards, because removing an item from the
          // bound collection also changes SelectedItems, which is being enumerated.
          foreach (EntryListExport ele2 in ListViewExportEntries.SelectedItems)
            {
            // Clearing includeEntry keeps the entry out when MakeListToShow later rebuilds the
            // list from eleAll.
            ele2.includeEntry = false;
            eleToRemove.Add(ele2);
            }

          foreach (EntryListExport ele2 in eleToRemove)
            {
            eleSelected.Remove(ele2);
            }
          ListViewExportEntries.ItemsSource = eleSelected;
          }
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      drawing--;
      SetButtons();
      return;
      }


    private void ButtonAdd_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      drawing++;

      try
        {
        // New entries go after the last selected item, or after the end of the list when nothing
        // is selected. Example: with 5 listed and nothing selected, iIndex is 4 and the first
        // added entry is inserted at 5.
        Int32 iIndex = eleSelected.Count - 1;
        if (ListViewExportEntries.SelectedItems.Count > 0)
          {
          // SelectedItems is in the order items were selected, so this is the most recently
          // selected one, not necessarily the lowest in the list.
          EntryListExport ele2 = (EntryListExport)ListViewExportEntries.SelectedItems[ListViewExportEntries.SelectedItems.Count - 1];
          iIndex = eleSelected.IndexOf(ele2);
          }

        if (eleSelected.Count < eleAll.Count)
          {
          ObservableCollection<EntryListExport> eleToAdd = new ObservableCollection<EntryListExport>();

          // Only entries not already listed are offered in the chooser.
          foreach (EntryListExport ele1 in eleAll)
            {
            if (eleSelected.Contains(ele1) == false)
              eleToAdd.Add(ele1);
            }

          WpfEntriesChoose eca = new WpfEntriesChoose(Pdp, psMain, fromCL, eleToAdd);
          bool? bresult = eca.ShowDialog();
          if (bresult != true)
            {
            drawing--;
            SetButtons();
            return;
            }

          // Each chosen entry is inserted just after the previous one, keeping the chosen order.
          // Example: the last selected item is at index 2 and two are chosen, so they land at 3
          // and 4. The added entries are also selected.
          foreach (EntryListExport ele2 in eca.eleToAdd)
            {
            ele2.includeEntry = true;

            // Can only get here if have at least one already in the list
            if (iIndex <= eleSelected.Count)
              {
              iIndex++;
              eleSelected.Insert(iIndex, ele2);
              ListViewExportEntries.SelectedItems.Add(ele2);
              }
            else
              {
              eleSelected.Add(ele2);
              ListViewExportEntries.SelectedItems.Add(ele2);
              }
            ListViewExportEntries.ScrollIntoView(ele2);
            }
          ListViewExportEntries.ItemsSource = eleSelected;
          }
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      drawing--;
      SetButtons();
      return;
      }


    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
      {
      // A false result tells the caller nothing was confirmed; exports already done are not
      // undone.
      DialogResult = false;
      Close();
      return;
      }


    private void ButtonExportNow_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      DoExport();
      return;
      }


    private void ButtonText_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      // True sets response-as-text on the selected entries; the Value button passes false.
      ChangeAsText(true);
      return;
      }


    private void ButtonValue_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      ChangeAsText(false);
      return;
      }


    private void ButtonSingle_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      // The three multi buttons differ only in the multi type they pass.
      ChangeMulti(ExportMultiType.single);
      return;
      }


    private void ButtonEvery_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      ChangeMulti(ExportMultiType.every);
      return;
      }


    private void ButtonSpread_Click(object sender, RoutedEventArgs e)
      {
      if (drawing > 0)
        return;
      ChangeMulti(ExportMultiType.spread);
      return;
      }


    private void ButtonApplyFilter_Click(object sender, RoutedEventArgs e)
      {
      // The filter dialog edits eui in place; on OK its collection holds the new filter.
      WpfFilterDefinition qdci = new WpfFilterDefinition(psMain, null, Pdp, eui);
      qdci.Owner = this;

      qdci.ShowDialog();
      if (qdci.DialogResult != true)
        return;

      // The text box is filled under the guard so TextChanged does not parse the same filter
      // again.
      drawing++;
      TextBoxFilterText.Text = eui.euib.Dtc.ToStringQDF();
      drawing--;

      // An empty collection means no filter.
      if (eui.euib.Dtc.Count > 0)
        ded.useFilter = true;
      else
        ded.useFilter = false;

      // The record count shown is recomputed against the new filter.
      ShowRecordsToUse();
      return;
      }


    private void buttonFilterDef_Click(object sender, RoutedEventArgs e)
      {
      }


    private void TextBoxFilterText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
      {
      if (drawing > 0)
        return;

      try
        {
        // Empty text clears the filter and shows the definition as fine.
        if (String.IsNullOrWhiteSpace(TextBoxFilterText.Text))
          {
          ded.useFilter = false;
          eui.euib.Dtc = new DefTestCollection();
          buttonFilterDefImage.Source = (System.Windows.Media.Imaging.BitmapImage)FindResource("ImageDefinitionOK");
          }
        else
          {
          // Typed text is parsed and checked on every change. Only a definition that passes is
          // kept; otherwise the filter is cleared, so an export would use no filter while the
          // faulty image is shown.
          dtc = new DefTestCollection(TextBoxFilterText.Text);
          if (CheckDefinitionExport(dtc, true) == true)
            {
            eui.euib.Dtc = dtc;
            ded.useFilter = true;
            }
          else
            {
            eui.euib.Dtc = new DefTestCollection();
            ded.useFilter = false;
            }
          }
        // ShowRecordsToUse tests every row, so each accepted change costs a full scan.
        ShowRecordsToUse();
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }
      return;
      }


    /// <summary>
    /// Only to be used at start or if the number of columns or column names have been changed.
    /// It checks to see what was selected before to keep the selection
    /// </summary>
    private void MakeListToShow()
      {
      drawing++;

      Cursor csrLast = Cursor;
      Cursor = Cursors.Wait;

      try
        {
        // The source is detached while the new collection is built.
        ListViewExportEntries.ItemsSource = null;

        eleSelected = new ObservableCollection<EntryListExport>();
        Int32 i;
        // The list follows eleAll order, which is project order, so a position chosen in
        // ButtonAdd_Click is not kept after a rebuild.
        foreach (EntryListExport ele2 in eleAll)
          {
          if (ele2.includeEntry == true)
            eleSelected.Add(ele2);
          }
        ListViewExportEntries.ItemsSource = eleSelected;

        i = 0;
        // Items marked wasSelected by ChangeMulti or ChangeAsText are selected again; the flag is
        // cleared so it only works once.
        foreach (EntryListExport ele2 in eleAll)
          {
          if (ele2.wasSelected == true)
            {
            ele2.wasSelected = false;
            ListViewExportEntries.SelectedItems.Add(ele2);
            }
          i++;
          }
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      Cursor = csrLast;
      drawing--;
      return;
      }


    private void SetButtons()
      {
      Int32 iSelected = ListViewExportEntries.SelectedItems.Count;

      // Remove needs a selection; Add needs at least one entry that is not listed.
      ButtonRemove.IsEnabled = iSelected > 0;
      ButtonAdd.IsEnabled = eleSelected.Count < eleAll.Count;

      LabelSelected.Content = iSelected.ToString() + strSelected;
      LabelEntries.Content = eleSelected.Count.ToString() + strEntries;

      Boolean usesRespList = false;
      Boolean isMulti = false;

      // The text/value buttons are enabled if any selected entry has list responses, and the multi
      // buttons if any is multi-answer. Both stay disabled with no selection.
      foreach (EntryListExport ele21 in ListViewExportEntries.SelectedItems)
        {
        Entry e1 = ele21.GetEntry;
        if (e1.HasResponseFromList == true)
          usesRespList = true;
        if (e1.AnswerType == AnswerType.MultiAnswer)
          isMulti = true;
        }
      ButtonText.IsEnabled = usesRespList;
      ButtonValue.IsEnabled = usesRespList;

      ButtonSingle.IsEnabled = isMulti;
      ButtonEvery.IsEnabled = isMulti;
      ButtonSpread.IsEnabled = isMulti;
      return;
      }


    private void DoExport()
      {
      Int64 i64Return = 0;
      StringBuilder sbOut = new StringBuilder();
      SpreadFileDetails sfd = new SpreadFileDetails(true);
      Cursor csrLast = Cursor;
      Cursor = Cursors.Wait;

      try
        {
        // This references a combination of selected entries and what to do with each
        ded.elec = new EntryListExportCollection();
        foreach (EntryListExport ele2 in eleSelected)
          {
          ded.elec.Add(ele2);
          }

        // (SCOTS-186)
        CreateExportDetails();

        // Data sizes are scanned with the current filter before any output is built.
        CodeRunDataExport.ScanDataForSizes(dfd, ded, eui.euib.Dtc);

        // By-entry formats build a spreadsheet through CodeRunDataList; TXT formats build text in
        // sbOut; the rest fill the spread dataset in sfd. Any non-empty log is shown in a modeless
        // window.
        if (eoNow == ExportOverall.XLSX_byEntry || eoNow == ExportOverall.CSV_byEntry)
          {
          DataLog dl;
          i64Return = CodeRunDataList.MakeListSpread(Pdp, ded, dfd.drb, eui.euib.Dtc, out dl, out sfd);
          if (dl.HasContents == true)
            {
            WpfDataLog ql = new WpfDataLog(psMain, dl);
            ql.Show();
            }
          }
        else if (ded.eo == ExportOverall.TXT_valuetext || ded.eo == ExportOverall.TXT_text)
          {
          // Put text into text scope - only uses Spread dataset for external processing but not for here
          DataLog dl;
          i64Return = CodeRunDataExport.CreateExportedText(ded, dfd, eui.euib.Dtc, out dl, out sbOut);
          if (dl.HasContents == true)
            {
            WpfDataLog ql = new WpfDataLog(psMain, dl);
            ql.Show();
            }
          }
        else
          {
          DataLog dl;
          i64Return = CodeRunDataExport.CreateExportedData(ded, dfd, eui.euib.Dtc, out dl, out sfd);
          if (dl.HasContents == true)
            {
            WpfDataLog ql = new WpfDataLog(psMain, dl);
            ql.Show();
            }
          }
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      Cursor = csrLast;

      // A result of zero or less is reported as nothing to export. This includes a failure above,
      // where i64Return stays 0 after the error message.
      if (i64Return <= 0)
        {
        MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Information);
        return;
        }

      // Get file name for where to save data
      String strSaveFile = null;

      try
        {
        // CSV formats set to display only show the first table of the spread dataset in a window
        // and write no file.
        if (eoNow == ExportOverall.CSV_value || eoNow == ExportOverall.CSV_raw || eoNow == ExportOverall.CSV_byEntry)
          {
          if (ded.CSVDisplayOnly == true)
            {
            sfd.HasBeenChanged = true;
            WpfDataTableDisplay wdtd = new WpfDataTableDisplay(Pdp, psMain, sfd.DsSpread.Tables[0]);
            wdtd.Show();
            return;
            }
          }

        String strNoPathFilename = Path.GetFileNameWithoutExtension(dfd.strFullName);

        SaveFileDialog sfdlg = new SaveFileDialog();
        sfdlg.Title = AllTexts.INF_File_Create;
        sfdlg.CheckPathExists = true;
        sfdlg.ValidateNames = true;

        // The save dialog opens in the data file's folder, or in the project folder when
        // GetDirectoryName returns null.
        if (Path.GetDirectoryName(dfd.strFullName) != null)
          {
          sfdlg.InitialDirectory = Path.GetDirectoryName(dfd.strFullName);
          }
        else
          sfdlg.InitialDirectory = Pdp.ProjectDirectory;

        // The filter, extension and default name depend on the format. The default name is the
        // data file name plus the localized exported suffix, e.g. "survey" becomes "survey
        // <suffix>.csv".
        if (eoNow == ExportOverall.XLSX_value || eoNow == ExportOverall.XLSX_text)
          {
          sfdlg.Filter = "Spreadsheet|*.xlsx";
          sfdlg.DefaultExt = "xlsx";

          if (dfd != null)
            sfdlg.FileName = strNoPathFilename + " " + AllTexts.INF_Data_Exported + ".xlsx";
          else
            sfdlg.FileName = sfd.DtInUse.TableName + " " + AllTexts.INF_Data_Exported + ".xlsx";
          }
        else if (eoNow == ExportOverall.CSV_value || eoNow == ExportOverall.CSV_raw || eoNow == ExportOverall.CSV_byEntry)
          {
          sfdlg.Filter = "Comma separated value file|*.csv";
          sfdlg.DefaultExt = "csv";

          if (dfd != null)
            sfdlg.FileName = strNoPathFilename + " " + AllTexts.INF_Data_Exported + ".csv";
          else
            sfdlg.FileName = sfd.DtInUse.TableName + " " + AllTexts.INF_Data_Exported + ".csv";
          }
        else if (eoNow == ExportOverall.TXT_valuetext || eoNow == ExportOverall.TXT_text)
          {
          sfdlg.Filter = "Text file|*.txt";
          sfdlg.DefaultExt = "txt";

          if (dfd != null)
            sfdlg.FileName = strNoPathFilename + " " + AllTexts.INF_Data_Exported + ".txt";
          else
            sfdlg.FileName = sfd.DtInUse.TableName + " " + AllTexts.INF_Data_Exported + ".txt";
          }

        // Cancelling, or an empty name, ends the export without writing anything.
        if (sfdlg.ShowDialog() != true)
          return;

        strSaveFile = sfdlg.FileName;

        if (String.IsNullOrWhiteSpace(strSaveFile))
          return;
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        return;
        }

      // Text output is written from sbOut as UTF-8, and the quoted path is then passed to
      // Process.Start to open the file.
      if (ded.eo == ExportOverall.TXT_valuetext || ded.eo == ExportOverall.TXT_text)
        {
        csrLast = Cursor;
        Cursor = Cursors.Wait;

        try
          {
          System.IO.File.WriteAllText(strSaveFile, sbOut.ToString(), Encoding.UTF8);

          Process prcShowOutput = new Process();
          prcShowOutput.StartInfo.FileName = "\"" + strSaveFile + "\"";
          prcShowOutput.Start();
          }

        catch (Exception except)
          {
          MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
          }

        Cursor = csrLast;
        return;
        }

      if (eoNow == ExportOverall.XLSX_value || eoNow == ExportOverall.XLSX_text)
        {
        csrLast = Cursor;
        Cursor = Cursors.Wait;

        try
          {
          // Always from single table
          DataTableOptions dto1 = new DataTableOptions();
          // Every column of the table in use is written, and strings that look numeric are stored
          // as numbers.
          dto1.Dtos = DataTableOutputScope.all;
          dto1.ColumnsOut = new List<Int32>();
          for (Int32 i1 = 0; i1 < sfd.DtInUse.Columns.Count; i1++)
            dto1.ColumnsOut.Add(i1);
          dto1.StringsToNumbers = true;
          OpenXMLHandling.CreateExcelDocument(dto1, sfd.DsSpread, strSaveFile);
          OpenXMLHandling.ViewFileInExcel(psMain, strSaveFile);
          }

        catch (Exception except)
          {
          MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
          }

        Cursor = csrLast;
        return;
        }

      csrLast = Cursor;
      Cursor = Cursors.Wait;

      try
        {
        // The remaining formats are saved as CSV from the spread details, now pointed at the
        // chosen file.
        sfd.StrFullFileName = strSaveFile;
        HandleSpread.SaveDataToCSV(sfd, CSVSaveType.DataSaveDataTable);

        // The file is opened once the save has completed without an exception.
        Process prc = new Process();
        prc.StartInfo.FileName = "\"" + strSaveFile + "\"";
        prc.Start();
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      Cursor = csrLast;

      return;
      }


    private Boolean CheckDefinitionExport(DefTestCollection dtc, Boolean FromSyntax)
      {
      Boolean toReturn = false;

      try
        {
        // The checks write to a local log that is not shown.
        EntryLog elLocal = new EntryLog("", "");
        elLocal.StartNewLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);

        // From SyntaxCondition, SyntaxLimit
        if (FromSyntax == true)
          CheckFilterClass.CheckBuildFilterSyntax(elLocal, Pdp, "", Pdp.Entries.Count + 1, dtc);
        else
          dtc.DefinitionStatus = DefStatus.SyntaxChecked;

        CheckFilterClass.CheckBuildFilterRefs(elLocal, Pdp, "", Pdp.Entries.Count + 1, dtc, Pdp);
        CheckFilterClass.CheckBuildFilterOrder(elLocal, Pdp, "", Pdp.Entries.Count + 1, false, dtc);
        CheckFilterClass.CheckBuildFilterTidy(elLocal, Pdp, "", Pdp.Entries.Count + 1, dtc);

        // A definition not valid for a global filter is marked at risk, so it fails here even if
        // every pass succeeded.
        if (dtc.ValidForGlobal == false)
          dtc.DefinitionStatus = DefStatus.AtRisk;

        // Only DefStatus.Checked counts as passing, and the button image shows the result. An
        // exception also returns false.
        if (dtc.DefinitionStatus == DefStatus.Checked)
          {
          toReturn = true;
          buttonFilterDefImage.Source = (System.Windows.Media.Imaging.BitmapImage)FindResource("ImageDefinitionOK");
          }
        else
          {
          buttonFilterDefImage.Source = (System.Windows.Media.Imaging.BitmapImage)FindResource("ImageDefinitionFaulty");
          }
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      return toReturn;
      }


    private void SaveDataExportDetails()
      {
      SaveFileDialog sfd = new SaveFileDialog();
      sfd.Title = AllTexts.INF_Save_ExportDetails;
      sfd.InitialDirectory = Pdp.ProjectDirectory;
      sfd.DefaultExt = ".xml";
      sfd.Filter = "Export details|*.xml";
      sfd.CheckFileExists = false;
      sfd.CheckPathExists = true;
      sfd.ValidateNames = true;
      sfd.RestoreDirectory = true;
      sfd.OverwritePrompt = true;
      // The save dialog suggests the last details file name.
      sfd.FileName = Path.GetFileName(strDetailsFull);

      if (sfd.ShowDialog() == true)
        {
        Cursor csrLast = Cursor;
        Cursor = Cursors.Wait;

        Cursor = csrLast;

        // ded is refreshed from the form so the file matches what is on screen.
        CreateExportDetails();

        XmlTextWriter xtwOut = null;
        try
          {
          // When a data file was passed in, its path is left out of the saved XML and put back
          // afterwards, so ded in memory keeps it.
          String strTemp = ded.StrDataFile;
          if (dfdAtStart != null)  // Forced CL
            ded.StrDataFile = null;
          xtwOut = new XmlTextWriter(sfd.FileName, Encoding.UTF8);
          xtwOut.Formatting = Formatting.Indented;
          XmlSerializer xsIn = new XmlSerializer(typeof(DataExportDetails));
          xsIn.Serialize(xtwOut, ded);
          if (dfdAtStart != null)  // Forced CL
            ded.StrDataFile = strTemp;
          // The remembered details path only changes after a successful write.
          strDetailsFull = sfd.FileName;
          }

        catch (Exception except)
          {
          MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
          }

        Cursor = csrLast;

        // The writer is closed after the try block, so it is closed whether or not serializing
        // failed.
        if (xtwOut != null)
          xtwOut.Close();
        }

      return;
      }


    private void LoadDataExportDetails()
      {
      try
        {
        OpenFileDialog ofd = new OpenFileDialog();
        ofd.Title = AllTexts.INF_Open_ExportDetails;
        // The dialog opens at the last details file used or saved.
        ofd.InitialDirectory = Path.GetDirectoryName(strDetailsFull);
        ofd.FileName = Path.GetFileName(strDetailsFull);
        ofd.AddExtension = true;
        ofd.CheckFileExists = false;
        ofd.CheckPathExists = true;
        ofd.ValidateNames = true;
        ofd.RestoreDirectory = true;
        ofd.DefaultExt = "xml";

        if (ofd.ShowDialog() != true)
          return;

        strDetailsFull = ofd.FileName;
        TextBoxDetailsName.Text = Path.GetFileNameWithoutExtension(strDetailsFull);

        DefTestCollection dtc = new DefTestCollection();
        // Reading replaces ded as a whole and returns the stored filter as a new collection.
        CodeRunDataExport.ReadExportFile(true, Pdp, strDetailsFull, out ded, out dtc, out EntryLog elOut);

        // eti gets clones of the loaded settings so later edits do not reach ded.
        eti.etei = ded.etei.Clone();
        eti.ethi = ded.ethi.Clone();
        eui.euib.Dtc = dtc;
        eui.euib.DefinitionText = ded.strFilterText;
        // Setting the text raises TextChanged, which parses and checks the filter again and
        // recounts the records.
        TextBoxFilterText.Text = eui.euib.Dtc.ToStringQDF();

        eoNow = ded.eo;

        // Entries are matched to saved ones by Entry_Name. A match is included with a clone of its
        // saved how-info; any other entry is excluded. Saved names not found in the project are
        // ignored.
        foreach (EntryListExport ele1 in eleAll)
          {
          Boolean found = false;
          foreach (EntryListExport ele2 in ded.elec)
            {
            if (ele1.Entry_Name == ele2.Entry_Name)
              {
              ele1.ethi = ele2.ethi.Clone();
              ele1.includeEntry = true;
              found = true;
              break;
              }
            }
          if (found == false)
            ele1.includeEntry = false;
          }

        // The list is rebuilt in project order, not in the order saved in the file.
        ShowType();
        MakeListToShow();
        SetButtons();
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      return;
      }


    private void CreateExportDetails()
      {
      // This copies the form state into ded: filter use, syntax and text, the format, the data
      // file path, and clones of eti's settings.
      if (eui.euib.Dtc.Count > 0)
        ded.useFilter = true;
      else
        ded.useFilter = false;

      ded.strFilterSyntax = eui.euib.Dtc.ToStringQDF();
      ded.strFilterText = eui.euib.DefinitionText;

      ded.eo = eoNow;

      // So can see which file was used - it is only there for info and does not change settings
      if (dfd == null || String.IsNullOrWhiteSpace(dfd.strFullName))
        ded.StrDataFile = null;
      else
        ded.StrDataFile = GeneralProject.GetRelativeToProject(Pdp, dfd.strFullName);

      ded.etei = eti.etei.Clone();
      ded.ethi = eti.ethi.Clone();
      ded.elec = new EntryListExportCollection();
      // ded.elec is rebuilt in the displayed order of eleSelected.
      foreach (EntryListExport ele2 in eleSelected)
        {
        ded.elec.Add(ele2);
        }
      return;
      }


    private void ShowRecordsToUse()
      {
      // Stays 0 when there is no data table, so the label then shows zero records.
      Int32 iShow = 0;

      if (dfd != null && dfd.drb != null && dfd.drb.DataTable != null)
        {
        Cursor csrLast = Cursor;
        Cursor = Cursors.Wait;

        try
          {
          DataRecordBlock drb = dfd.drb;
          DataTable dt = drb.DataTable;

          // With a filter, each row is tested and counted. Example: 200 rows with 57 passing gives
          // "57" plus the suffix. Without a filter, every row counts.
          if (eui.euib.Dtc.Count > 0)
            {
            DataLog ql = new DataLog();
            foreach (DataRow dr in dt.Rows)
              {
              // Columns 1 and 2 are cast directly to Int64 and Int32; a row holding other types
              // throws, and the error message is shown.
              RawSerialDetail rsd = new RawSerialDetail((Int64)dr[1], (Int32)dr[2]);
              DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dfd.dec, null, rsd, dr, ql);
              DataLogItemTypes dltActed = DataLogItemTypes.None;
              Boolean appResp = false;
              if (drb.IsDefinitionTrue(drqc, "", eui.euib.Dtc, ref appResp, ref dltActed) == true)
                iShow++;
              }
            }
          else
            iShow = dt.Rows.Count;
          }

        catch (Exception except)
          {
          MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
          }

        Cursor = csrLast;
        }

      LabelRecordsUse.Content = iShow.ToString() + strRecordsUse;
      return;
      }


    private void ShowType()
      {
      String strType = "";
      // CSV_byEntry is tested apart from the chain below, so it also reaches the final branch and
      // gains the multi-type suffix, e.g. "CSV by entry + text (every)". XLSX_byEntry and the TXT
      // types get no multi suffix.
      if (ded.eo == ExportOverall.CSV_byEntry)
        {
        if (ded.CSVDisplayOnly == true)
          strType = strType + "CSV display by entry";
        else
          strType = strType + "CSV by entry";
        if (ded.AddQuestionText == true)
          strType = strType + " + text";
        }
      if (ded.eo == ExportOverall.XLSX_byEntry)
        {
        strType = strType + "XLSX by entry";
        if (ded.AddQuestionText == true)
          strType = strType + " + text";
        }
      else if (ded.eo == ExportOverall.TXT_text)
        strType = strType + "TXT file as text";
      else if (ded.eo == ExportOverall.TXT_valuetext)
        strType = strType + "TXT file as values";
      else
        {
        if (ded.eo == ExportOverall.CSV_raw)
          {
          if (ded.CSVDisplayOnly == true)
            strType = strType + "CSV display as text";
          else
            strType = strType + "CSV as text";
          }
        else if (ded.eo == ExportOverall.CSV_value)
          {
          if (ded.CSVDisplayOnly == true)
            strType = strType + "CSV display as values";
          else
            strType = strType + "CSV as values";
          }
        else if (ded.eo == ExportOverall.XLSX_text)
          strType = strType + "XLSX file as text";
        else if (ded.eo == ExportOverall.XLSX_value)
          strType = strType + "XLSX file as values";

        // The multi suffix comes from the overall how-info in ded, not from any single entry.
        if (ded.ethi.Emt == ExportMultiType.single)
          strType = strType + " (single)";
        else if (ded.ethi.Emt == ExportMultiType.every)
          strType = strType + " (every)";
        else if (ded.ethi.Emt == ExportMultiType.spread)
          strType = strType + " (spread)";
        }
      TextBoxShowType.Text = strType;
      return;
      }


    /// <summary>
    /// This should only be user for entries of response type multi
    /// </summary>
    /// <param name="emt"></param>
    private void ChangeMulti(ExportMultiType emt)
      {
      drawing++;

      Cursor csrLast = Cursor;
      Cursor = Cursors.Wait;

      try
        {
        EntryListExport eleFirstChanged = null;
        foreach (EntryListExport ele1 in ListViewExportEntries.SelectedItems)
          {
          // Every selected item is marked, not just those changed, so MakeListToShow restores the
          // whole selection.
          ele1.wasSelected = true;
          Entry e1 = ele1.GetEntry;
          if (e1 != null)
            {
            if (e1.AnswerType == AnswerType.MultiAnswer)
              {
              // Only multi-answer entries whose type differs are changed; the first of them is
              // scrolled into view after the rebuild.
              if (ele1.ethi.Emt != emt)
                {
                if (eleFirstChanged == null)
                  eleFirstChanged = ele1;
                ele1.ethi.Emt = emt;
                }
              }
            }
          }

        // The rebuild is needed for the list to show the changed settings.
        MakeListToShow();
        ListViewExportEntries.ScrollIntoView(eleFirstChanged);
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      Cursor = csrLast;
      drawing--;
      }


    private void ChangeAsText(Boolean toText)
      {
      drawing++;

      Cursor csrLast = Cursor;
      Cursor = Cursors.Wait;

      try
        {
        EntryListExport eleFirstChanged = null;
        foreach (EntryListExport ele1 in ListViewExportEntries.SelectedItems)
          {
          ele1.wasSelected = true;
          Entry e1 = ele1.GetEntry;
          if (e1 != null)
            {
            if (e1.HasResponseFromList == true)
              {
              if (toText == true)
                {
                // Only entries with list responses are changed, and only when their check state
                // differs; CheckState.Checked means text and Unchecked means value.
                if (ele1.ethi.csResponseAsText != System.Windows.Forms.CheckState.Checked)
                  {
                  if (eleFirstChanged == null)
                    eleFirstChanged = ele1;
                  ele1.ethi.csResponseAsText = System.Windows.Forms.CheckState.Checked;
                  }
                }
              else
                {
                if (ele1.ethi.csResponseAsText != System.Windows.Forms.CheckState.Unchecked)
                  {
                  if (eleFirstChanged == null)
                    eleFirstChanged = ele1;
                  ele1.ethi.csResponseAsText = System.Windows.Forms.CheckState.Unchecked;
                  }
                }
              }
            }
          }

        // As in ChangeMulti, the rebuild restores the marked selection and the first changed entry
        // is scrolled into view.
        MakeListToShow();
        ListViewExportEntries.ScrollIntoView(eleFirstChanged);
        }

      catch (Exception except)
        {
        MessageBox.Show(except.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Stop);
        }

      Cursor = csrLast;
      drawing--;
      }
    }
  }
