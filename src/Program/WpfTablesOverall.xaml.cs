/*
 * Edits the overall settings of a tables definition in a dialog: output choices, header and
 * footer, a global filter, global formats, a respondent weight and the list of data files. The
 * constructor clones the caller's global details into a working copy, and ShowContent fills the
 * controls from that copy on load. Each edit handler validates its field, writes it back into the
 * copy and sets a changed flag. Nothing reaches the caller's object until SaveChanges runs, from
 * OK or from a Yes on the close prompt: GetContentOK must pass, and then the copy is cloned back
 * and the change reported. A drawing counter mutes the text handlers whenever code, rather than
 * the user, sets control text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfTablesOverall.xaml
    /// </summary>
    public partial class WpfTablesOverall : Window
    {
        //Constructor
        public WpfTablesOverall(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, TablesDetailsClassic tdcIn, bool beforeRunIn)
        {
            // The counter is raised before InitializeComponent so that any TextChanged events
            // raised while the controls are built hit the drawing guard and leave tdg alone.
            drawing++;
            InitializeComponent();

            psMain = psMainIn;
            Pdp = pdpIn;
            tdc = tdcIn;

            // Edits go to this clone only; tdc.Tdg is replaced in SaveChanges, so closing without
            // saving leaves the caller's details as they were.
            tdg = tdc.Tdg.Clone();

            beforeRun = beforeRunIn;

            //Setup
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            // The handler is removed again when the dialog closes.
            tdc.EhReloadTablesRequested += Tdc_EhReloadTablesRequested;
            Closed += (s, ev) => tdc.EhReloadTablesRequested -= Tdc_EhReloadTablesRequested;

            drawing--;
        }

        /// <summary>
        /// Settings handed to every child dialog and log window opened here, and the source of this
        /// window's font family and size.
        /// </summary>
        private ProjectSettings psMain;

        /// <summary>
        /// project details
        /// </summary>
        private ProjectDetailsPortable Pdp;
        /// <summary>
        /// Holds the saved tables definition; its Tdg receives a clone of tdg on save, and its
        /// reload event is handled for as long as this window is open.
        /// </summary>
        private TablesDetailsClassic tdc;
        /// <summary>
        /// working copy of global
        /// </summary>
        private TablesDetailsGlobal tdg;

        /// <summary>
        /// When true, saving demands at least one data file; otherwise an empty data list is
        /// accepted.
        /// </summary>
        private bool beforeRun;
        /// <summary>
        /// synced with DataList
        /// </summary>
        private List<DataFileListView> dflvList;

        /// <summary>
        /// prevent events
        /// </summary>
        private int drawing;

        /// <summary>
        /// global
        /// </summary>
        private bool changesMade;

        /// <summary>
        /// The title gets the global name in parentheses only when one is set, then the controls
        /// are filled from the working copy.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(tdc.StrGlobalName)) Title += " (" + tdc.StrGlobalName + ")";
            ShowContent();
        }

        private void Tdc_EhReloadTablesRequested(object sender, EventArgs e)
        {
            // The file's tables, title, creator and global details replace those held, as a fresh load gives them.
            tdc.TcList.Clear();
            // Only OutputTXT survives from the old global details; every other global setting
            // comes back from the load. The working copy tdg is not touched by this handler.
            tdc.Tdg = new TablesDetailsGlobal { OutputTXT = tdc.Tdg.OutputTXT };
            tdc.StrGlobalName = null;
            tdc.StrCreatorProject = null;
            TablesFile.LoadQTF(this, Pdp, psMain, false, tdc);
            TablesFile.CheckClassicTables(this, Pdp, psMain, true, tdc);
        }

        /// <summary>
        /// Closing handler: SaveChanges clears changesMade, so a close that follows a successful OK
        /// shows no prompt.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //Check if changes were made
            if (changesMade)
            {
                MessageBoxResult mb = MessageBox.Show(
                    AllTexts.QUE_Closing_Changed + Environment.NewLine + Path.GetFileName(tdc.StrFullPath), 
                    AllTexts.INF_Banner_Question, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                // Cancel keeps the window open, and No falls through and closes with the working
                // copy discarded. Yes saves, and keeps the window open if validation fails.
                if (mb == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                
                if (mb == MessageBoxResult.Yes)
                {
                    if (!SaveChanges())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Focus returns to the owning window once the close goes ahead.
            if (Owner != null) Owner.Activate();
        }

        /// <summary>
        /// user pressed F1
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // "tables_overall" is the help topic key; marking the event handled stops the F1
            // command from travelling further.
            Pdp.DoHelpCall("tables_overall");
            e.Handled = true;
        }

        /// <summary>
        /// make it possible to run without producing a spreadsheet
        /// </summary>
        private void CheckOutputSpread_Click(object sender, RoutedEventArgs e)
        {
            // Only the enabled state of the spreadsheet controls changes now; tdg.OutputSpread is
            // read from the box later, in GetContentOK.
            SpreadOutputChanged();
            changesMade = true;
        }

        /// <summary>
        /// user changed whether to output text
        /// </summary>
        private void CheckOutputText_Click(object sender, RoutedEventArgs e)
        {
            // tdg.OutputTXT is likewise taken from the box only when GetContentOK runs.
            changesMade = true;
        }

        /// <summary>
        /// check yes/no to output spreadsheet and enable/disable accordingly
        /// </summary>
        private void SpreadOutputChanged()
        {
            // A null, indeterminate state counts as unticked.
            if (CheckOutputSpread.IsChecked.GetValueOrDefault())
            {
                ButtonOptionsSpread.IsEnabled = true;
                SpreadShow.IsEnabled = true;
            }
            else
            {
                ButtonOptionsSpread.IsEnabled = false;
                SpreadShow.IsEnabled = false;
            }
        }

        /// <summary>
        /// header changed
        /// </summary>
        private void TextHeader_TextChanged(object sender, TextChangedEventArgs e)
        {
            // drawing is a counter rather than a flag, so nested raises by ShowContent and the
            // dialog helpers unwind correctly; any value above zero means the text was set by code
            // and must not be written back.
            if (drawing > 0) return;

            // Header text is stored as typed, with no check.
            tdg.StrGlobalHeader = TextHeader.Text;
            changesMade = true;
        }

        /// <summary>
        /// footer changed
        /// </summary>
        private void TextFooter_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (drawing > 0) return;

            // The footer may carry a filter suffix in square brackets, which GetChangedFooter
            // rewrites whenever the filter changes.
            tdg.StrGlobalFooter = TextFooter.Text;
            changesMade = true;
        }

        /// <summary>
        /// mannual change to filter
        /// </summary>
        private void TextFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryLog elFilter;

            if (drawing > 0)
                return;

            // A faulty filter still replaces tdg.DtcGlobalFilter inside the check, but the footer
            // and changesMade stay as they were.
            if (!CheckDefinitionOverall(out elFilter))
                return;

            changesMade = true;

            // An empty filter leaves strNewText empty, so GetChangedFooter strips any bracketed
            // suffix. Example: footer "Base: all [Q1=1]" with the filter box emptied becomes
            // "Base: all".
            string strNewText = "";
            if (tdg.DtcGlobalFilter != null && tdg.DtcGlobalFilter.Count > 0)
                strNewText = Pdp.TestDefinitionToText(tdg.DtcGlobalFilter);

            tdg.StrGlobalFooter = GetChangedFooter(strNewText);
            // The guard stops TextFooter_TextChanged from running for this update made by code;
            // tdg.StrGlobalFooter is already set.
            drawing++;
            TextFooter.Text = tdg.StrGlobalFooter;
            drawing--;
        }

        /// <summary>
        /// manual change to formats
        /// </summary>
        private void TextFormats_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryLog elFormats;

            if (drawing > 0)
                return;

            // The check parses the text into tdg.FsListGlobal whether or not it is valid; only a
            // valid result counts as a change, and GetContentOK refuses to save an invalid one.
            if (CheckFormatsOverall(out elFormats))
                changesMade = true;
        }

        /// <summary>
        /// user has changed text to a weight
        /// </summary>
        private void TextRespondentWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryLog elWeight;

            if (drawing > 0)
                return;

            // While a name is being typed it may match no entry yet, so the box is kept and only
            // marked faulty.
            if (!string.IsNullOrWhiteSpace(TextRespondentWeight.Text) && Pdp.Entries.GetEntry(TextRespondentWeight.Text) == null)
            {
                ButtonWeightDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                return;
            }

            // At this point the text is either empty or names an existing entry, so the check
            // never takes its clearing branch. A wrong answer type returns false and leaves the
            // tick box and changesMade alone.
            if (CheckRespondentWeight(out elWeight))
            {
                drawing++;
                // Typing a valid weight name ticks the box, and clearing the text unticks it;
                // Unweighted follows the box, as in GetRespondentWeight.
                CheckBoxUseWeight.IsChecked = tdg.EntryGlobalWeight != null;
                tdg.Unweighted = (CheckBoxUseWeight.IsChecked == false);
                drawing--;
                changesMade = true;
            }
        }

        /// <summary>
        /// user finished with tables
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // When saving fails the window stays open with the user's input intact. A successful
            // save clears changesMade first, so the Close below runs without a prompt.
            if (SaveChanges())
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// write text into GUI
        /// </summary>
        private void ShowContent()
        {
            EntryLog elFilter, elFormat, elWeight;

            // The whole fill runs under the drawing guard, so setting the text boxes does not
            // write back through their handlers. The guard is lowered after the catch, so an
            // exception still restores it.
            drawing++;

            try
            {
                CheckOutputText.IsChecked = tdg.OutputTXT;
                CheckOutputSpread.IsChecked = tdg.OutputSpread;
                // The enabled states follow the spreadsheet box as loaded.
                SpreadOutputChanged();

                ShowContentOptions();

                TextHeader.Text = tdg.StrGlobalHeader;
                TextFooter.Text = tdg.StrGlobalFooter;

                if (tdg.DtcGlobalFilter != null && tdg.DtcGlobalFilter.Count > 0)
                {
                    // The filter is shown from its stored definition and checked at once; any
                    // faults open a log window before the dialog can be used.
                    TextFilter.Text = tdg.DtcGlobalFilter.ToStringQDF();

                    if (!CheckDefinitionOverall(out elFilter))
                    {
                        WpfLog myWin = new WpfLog(Pdp, psMain, elFilter, null);
                        myWin.Owner = this;
                        myWin.ShowDialog();
                    }
                }

                if (tdg.FsListGlobal != null && tdg.FsListGlobal.Count > 0)
                {
                    // Formats follow the same pattern; an absent or empty list shows an empty box.
                    TextFormats.Text = tdg.FsListGlobal.ToString();

                    if (!CheckFormatsOverall(out elFormat))
                    {
                        WpfLog myWin4 = new WpfLog(Pdp, psMain, elFormat, null);
                        myWin4.Owner = this;
                        myWin4.ShowDialog();
                    }
                }
                else
                    TextFormats.Text = "";

                // With a weight already stored, the tick box shows the opposite of Unweighted. A
                // name that no longer matches an entry is cleared by the check, which also sets
                // Unweighted.
                if (tdg.EntryGlobalWeight != null)
                {
                    CheckBoxUseWeight.IsChecked = !tdg.Unweighted;
                    TextRespondentWeight.Text = tdg.EntryGlobalWeight.Name;

                    if (!CheckRespondentWeight(out elWeight))
                    {
                        WpfLog myWin5 = new WpfLog(Pdp, psMain, elWeight, null);
                        myWin5.Owner = this;
                        myWin5.ShowDialog();
                    }
                }
                else
                {
                    // With no stored weight, a project entry under the default weight name is
                    // adopted and ticked. This sets changesMade, so closing straight away still
                    // asks to save.
                    Entry entryWeight = Pdp.Entries.GetEntry(AllTexts.CON_Weight_Name);
                    if (entryWeight != null)
                    {
                        tdg.EntryGlobalWeight = entryWeight;
                        tdg.StrGlobalWeightName = entryWeight.Name;
                        tdg.Unweighted = false;

                        CheckBoxUseWeight.IsChecked = true;
                        TextRespondentWeight.Text = entryWeight.Name;
                        changesMade = true;
                    }
                    else
                    {
                        // With no such entry the weight is cleared and the tables are set
                        // unweighted.
                        CheckBoxUseWeight.IsChecked = false;
                        TextRespondentWeight.Text = "";

                        tdg.StrGlobalWeightName = "";
                        tdg.EntryGlobalWeight = null;
                        tdg.Unweighted = true;
                        ButtonWeightDefImage.Source = null;
                    }
                }

                // dflvList is rebuilt from the stored relative names and bound to DataList;
                // GetContentOK turns it back into StrRelativeDataNames.
                dflvList = new List<DataFileListView>();
                foreach (string strDataName in tdg.StrRelativeDataNames)
                    dflvList.Add(GetListItem(strDataName));

                // The count label is set only when there are files, so an empty list leaves its
                // content as the XAML defines it.
                if (dflvList.Count > 0)
                    LabelHowManyData.Content = dflvList.Count.ToString();

                // The bound source is a plain List, so later edits rebind it to refresh the view.
                DataList.ItemsSource = dflvList;
            }
            catch (Exception ex)
            {
                // Any failure while filling is reported, and the fields already filled stay as
                // they are.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            drawing--;
        }

        /// <summary>
        /// show text about table options
        /// </summary>
        private void ShowContentOptions()
        {
            // Builds two one-line summaries, spreadsheet options into SpreadShow and text output
            // options into CSVShow, each a run of space-separated tokens with the trailing space
            // trimmed.
            StringBuilder sb = new StringBuilder();

            // The sheet part shows the main sheet name when everything goes on one sheet,
            // otherwise the separate-sheets text.
            if (tdg.Sos.SpreadSingleSheet)
                sb.Append(tdg.Sos.StrMainSheet + " ");
            else
                sb.Append(AllTexts.INF_Tables_Separate + " ");
            if (tdg.Sos.DeleteCSV)
                sb.Append(AllTexts.INF_Tables_DeleteCSV + " ");
            if (tdg.Sos.RemoveInfoLines)
                sb.Append(AllTexts.INF_Tables_InfoLinesCut + " ");
            if (tdg.Sos.RemoveMarkersAgainstTotal)
                sb.Append(AllTexts.INF_Tables_MarkersCut + " ");
            if (tdg.Sos.MarkersMergeWithCells)
                sb.Append(AllTexts.INF_Tables_MarkerMerge + " ");
            if (tdg.Sos.HideContentsLink)
                sb.Append(AllTexts.INF_Tables_HideLink + " ");
            if (tdg.Sos.LogoWhenPrint)
                sb.Append(AllTexts.INF_Tables_Logo + " ");
            if (tdg.Sos.HeaderOnEverySheet)
                sb.Append(AllTexts.INF_Tables_HeaderAll + " ");
            if (tdg.Sos.FooterOnEverySheet)
                sb.Append(AllTexts.INF_Tables_FooterAll + " ");
            if (tdg.Sos.SigNoticeAsGlobalFooter)
                sb.Append(AllTexts.INF_Tables_GlobalSig + " ");
            if (tdg.Sos.KeepBlankLines)
                sb.Append(AllTexts.INF_Tables_BlankLines + " ");
            // Extra outputs add a block of short codes after AllTexts.INF_Tables_ExtraStart,
            // closed by a brace. F, P and PS take "(A)" when their All option is set; CF and CP
            // never do. Example: ExtraFiguresOnly with ExtraFiguresOnlyAll plus ExtraChartPercents
            // gives the start text followed by " F(A) CP} ".
            if (tdg.Sos.ExtraFiguresOnly || tdg.Sos.ExtraPercentsOnly || tdg.Sos.ExtraPercentsWithSigs ||
                tdg.Sos.ExtraChartFigures || tdg.Sos.ExtraChartPercents)
            {
                sb.Append(AllTexts.INF_Tables_ExtraStart);
                if (tdg.Sos.ExtraFiguresOnly)
                {
                    sb.Append(" F");
                    if (tdg.Sos.ExtraFiguresOnlyAll)
                        sb.Append("(A)");
                }
                if (tdg.Sos.ExtraPercentsOnly)
                {
                    sb.Append(" P");
                    if (tdg.Sos.ExtraPercentsOnlyAll)
                        sb.Append("(A)");
                }
                if (tdg.Sos.ExtraPercentsWithSigs)
                {
                    sb.Append(" PS");
                    if (tdg.Sos.ExtraPercentsWithSigsAll)
                        sb.Append("(A)");
                }
                if (tdg.Sos.ExtraChartFigures)
                {
                    sb.Append(" CF");
                }
                if (tdg.Sos.ExtraChartPercents)
                {
                    sb.Append(" CP");
                }
                sb.Append("} ");
            }
            SpreadShow.Text = sb.ToString().TrimEnd();
            // A fresh builder starts the second summary.
            sb = new StringBuilder();

            if (tdg.OutputInfoLines)
                sb.Append(AllTexts.INF_Tables_InfoLines + " ");

            if (tdg.ColumnIdentifiersAsRow)
                sb.Append(AllTexts.INF_Tables_MarkerID + " ");

            if (tdg.UseZeroFormats)
                sb.Append(AllTexts.INF_Tables_ZeroFormats + " ");

            if (tdg.MarkersInOwnColumn)
                sb.Append(AllTexts.INF_Tables_MarkerColumns + " ");

            if (tdg.MarkersEmptyAsBlank)
                sb.Append(AllTexts.INF_Tables_EmptyMarkers + " ");

            if (tdg.RoundFigures)
                sb.Append(AllTexts.INF_Tables_Round + " ");

            // Decimal counts are stored one higher than shown, and a stored 0 adds no token.
            // Example: DecimalsForFigures 3 gives "{F2}", and DecimalsForPercentages 1 gives
            // "{P0}".
            if (tdg.DecimalsForFigures > 0)
                sb.Append("{F" + (tdg.DecimalsForFigures - 1).ToString() + "} ");
            if (tdg.DecimalsForPercentages > 0)
                sb.Append("{P" + (tdg.DecimalsForPercentages - 1).ToString() + "} ");
            if (tdg.DecimalsForStats > 0)
                sb.Append("{S" + (tdg.DecimalsForStats - 1).ToString() + "} ");

            CSVShow.Text = sb.ToString().TrimEnd();
        }

        /// <summary>
        /// write output from GUI
        /// </summary>
        private bool GetContentOK()
        {
            EntryLog elFilter, elFormat, elWeight;

            try
            {
                // Copies the screen into tdg, validates it, and returns false at the first problem
                // after showing a single message. The output flags are written before any check,
                // so a failed call has already changed them in the working copy.
                tdg.OutputTXT = CheckOutputText.IsChecked.GetValueOrDefault();
                tdg.OutputSpread = CheckOutputSpread.IsChecked.GetValueOrDefault();

                // Filter, formats and weight are checked in that order. Each check also refreshes
                // its status icon and rebuilds its part of tdg from the box text.
                if (!CheckDefinitionOverall(out elFilter))
                {
                    MessageBox.Show(AllTexts.ERR_Filter_Faulty, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (!CheckFormatsOverall(out elFormat))
                {
                    MessageBox.Show(AllTexts.ERR_Format_Syntax, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (!CheckRespondentWeight(out elWeight))
                {
                    MessageBox.Show(AllTexts.ERR_Faulty_RespondentWeight, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // The data names are rebuilt from scratch on every call, and IsDataAsCSV is reset
                // before the files are checked.
                tdg.StrRelativeDataNames = new List<string>();
                tdg.IsDataAsCSV = false;

                if (dflvList.Count == 0)
                {
                    // An empty list passes unless the window was opened before a run.
                    if (beforeRun)
                    {
                        MessageBox.Show(AllTexts.ERR_Data_NoFiles, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                else
                {
                    foreach (DataFileListView dflv in dflvList)
                    {
                        // Items in the project folder go back as bare names; others are joined
                        // with their folder and made relative to the project.
                        if (dflv.Folder == AllTexts.INF_Directory_Project)
                            tdg.StrRelativeDataNames.Add(dflv.Name);
                        else
                        {
                            string strFile = Path.Combine(dflv.Folder, dflv.Name);
                            tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, strFile));
                        }
                    }

                    // The check of the files themselves decides the result, and no message is
                    // shown here when it fails.
                    if (!TablesFile.CheckDataFilesBeforeRun(Pdp, tdg))
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown and treated as a failed check.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// create one item in list
        /// </summary>
        private DataFileListView GetListItem(string strDataFile)
        {
            // Splits a project-relative path into file name and folder. A path with no folder gets
            // AllTexts.INF_Directory_Project, which GetContentOK recognises in order to store the
            // bare name again. Example: "sub\a.dat" gives Name "a.dat" and Folder "sub", while
            // "a.dat" gives the project folder label.
            string strFileName = Path.GetFileName(strDataFile);
            string strFolder = Path.GetDirectoryName(strDataFile);
            if (string.IsNullOrWhiteSpace(strFolder))
                strFolder = AllTexts.INF_Directory_Project;

            DataFileListView dflvNew = new DataFileListView()
            {
                Name = strFileName,
                Folder = strFolder,
            };
            return dflvNew;
        }

        #region Buttons

        /// <summary>
        /// check definition of filter
        /// </summary>
        private bool CheckDefinitionOverall(out EntryLog elFilter)
        {
            // An empty box means no filter: tdg.DtcGlobalFilter becomes null, the icon is cleared
            // and the result is true. Otherwise the text is parsed into a new collection that
            // replaces the stored one, even when it proves faulty.
            elFilter = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);

            try
            {
                //See if it is empty
                if (string.IsNullOrWhiteSpace(TextFilter.Text))
                {
                    tdg.DtcGlobalFilter = null;
                    ButtonFilterDefImage.Source = null;
                    return true;
                }

                tdg.DtcGlobalFilter = new DefTestCollection(TextFilter.Text);

                //Check all conditions
                CheckFilterClass.CheckBuildFilterSyntax(elFilter, Pdp, "", Pdp.Entries.Count + 1, tdg.DtcGlobalFilter);
                // Syntax, reference, order and tidy checks run in turn on the same collection and
                // log. The result rests only on the collection's DefinitionStatus afterwards, not
                // on what the log holds.
                CheckFilterClass.CheckBuildFilterRefs(elFilter, Pdp, "", Pdp.Entries.Count + 1, tdg.DtcGlobalFilter, Pdp);
                CheckFilterClass.CheckBuildFilterOrder(elFilter, Pdp, "", Pdp.Entries.Count + 1, false, tdg.DtcGlobalFilter);
                CheckFilterClass.CheckBuildFilterTidy(elFilter, Pdp, "", Pdp.Entries.Count + 1, tdg.DtcGlobalFilter);

                //Display result
                if (tdg.DtcGlobalFilter.DefinitionStatus == DefStatus.Complete)
                {
                    ButtonFilterDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                    return true;
                }
                else
                {
                    ButtonFilterDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception is shown, and execution falls through to return false.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// check definition of formats
        /// </summary>
        private bool CheckFormatsOverall(out EntryLog elFormats)
        {
            // Follows the filter check: an empty box sets tdg.FsListGlobal to null and returns
            // true. Otherwise the parsed list replaces the stored one, and its FormatStatus
            // decides the result and the icon.
            elFormats = new EntryLog(AllTexts.INF_Global_Formats, null);

            try
            {
                //See if it is empty
                if (string.IsNullOrWhiteSpace(TextFormats.Text))
                {
                    tdg.FsListGlobal = null;
                    ButtonFormatsDefImage.Source = null;
                    return true;
                }

                tdg.FsListGlobal = new FormatSettingList(TextFormats.Text);

                //Check all conditions
                CheckTablesClass.CheckFormats(elFormats, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.Global, 0, tdg.FsListGlobal);

                //Display result
                if (tdg.FsListGlobal.FormatStatus == DefStatus.Complete)
                {
                    ButtonFormatsDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                    return true;
                }
                else
                {
                    ButtonFormatsDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// check definition of weight
        /// </summary>
        private bool CheckRespondentWeight(out EntryLog elWeight)
        {
            // Only an Integer or Float entry is accepted. The empty case clears the name and the
            // entry but leaves Unweighted as it is, so callers set that from the tick box.
            elWeight = new EntryLog(AllTexts.INF_Global_Weight, null);

            try
            {
                //See if it is empty
                if (string.IsNullOrWhiteSpace(TextRespondentWeight.Text))
                {
                    tdg.StrGlobalWeightName = "";
                    tdg.EntryGlobalWeight = null;
                    ButtonWeightDefImage.Source = null;
                    return true;
                }

                Entry entryWeight = Pdp.Entries.GetEntry(TextRespondentWeight.Text);
                if (entryWeight != null)
                {
                    if (entryWeight.AnswerType == AnswerType.Integer || entryWeight.AnswerType == AnswerType.Float)
                    {
                        tdg.StrGlobalWeightName = entryWeight.Name;
                        tdg.EntryGlobalWeight = entryWeight;
                        ButtonWeightDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                        return true;
                    }
                    else
                    {
                        // A wrong answer type is logged and flagged, and the previously stored
                        // weight is kept.
                        elWeight.AddFault(TextRespondentWeight.Text, AllTexts.ERR_Entry_ResponseType);
                        ButtonWeightDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                        return false;
                    }
                }
                else
                {
                    // An unknown name is cleared from the box and the table is set unweighted.
                    // The cleared text raises TextChanged again, which then finds an empty box and
                    // returns true.
                    elWeight.AddFault(TextRespondentWeight.Text, AllTexts.ERR_Entry_Missing);

                    TextRespondentWeight.Text = "";
                    tdg.StrGlobalWeightName = "";
                    tdg.EntryGlobalWeight = null;
                    tdg.Unweighted = true;
                    ButtonWeightDefImage.Source = null;
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return false;
        }

        /// <summary>
        /// find the filter text within the footer
        /// </summary>
        private int FindFilterText(out string strFilterText)
        {
            // Treats a trailing bracketed part of the footer as the filter text and returns the
            // position of its opening bracket. It returns -1 when the footer does not end with "]"
            // or holds no "[". Example: "Base: all [Q1=1]" returns 10 with "Q1=1". The footer must
            // not be null; GetChangedFooter checks that before calling.
            strFilterText = "";
            if (tdg.StrGlobalFooter.EndsWith("]"))
            {
                int intMarkerPos = tdg.StrGlobalFooter.LastIndexOf('[');
                if (intMarkerPos < 0)
                    return -1;

                strFilterText = tdg.StrGlobalFooter.Substring(intMarkerPos + 1).TrimEnd(']');
                return intMarkerPos;
            }
            return -1;
        }

        /// <summary>
        /// user wants to see filter definition
        /// </summary>
        private void ButtonFilter_Click(object sender, RoutedEventArgs e)
        {
            GetFilterOverall();
        }

        /// <summary>
        /// user wants to see faults if any exist
        /// </summary>
        private void ButtonFilterDef_Click(object sender, RoutedEventArgs e)
        {
            EntryLog elFilter;
            // The check runs again so that the log reflects the box as it is now; a valid filter
            // opens no window.
            if (!CheckDefinitionOverall(out elFilter))
            {
                WpfLog myWin4 = new WpfLog(Pdp, psMain, elFilter, null);
                myWin4.Owner = this;
                myWin4.ShowDialog();
            }
        }

        /// <summary>
        /// get overall filter from user
        /// </summary>
        private void GetFilterOverall()
        {
            // The editor gets the current filter and its stored definition text, or an empty
            // collection and empty text when there is no filter.
            FormEntryUpdate.EntryUpdateInfo eui = new FormEntryUpdate.EntryUpdateInfo();
            eui.euib.StrNameForEntry = AllTexts.CON_Filter_Overall;
            eui.formOwner = null;
            if (tdg.DtcGlobalFilter != null)
            {
                eui.euib.Dtc = tdg.DtcGlobalFilter;
                eui.euib.DefinitionText = tdg.StrGlobalFilterText;
            }
            else
            {
                eui.euib.Dtc = new DefTestCollection();
                eui.euib.DefinitionText = "";
            }

            //Show the main form first
            WpfFilterDefinition myWin = new WpfFilterDefinition(psMain, null, Pdp, eui);
            myWin.Owner = this;
            myWin.ShowDialog();

            // A cancelled editor leaves everything unchanged.
            if (!myWin.DialogResult.GetValueOrDefault())
                return;

            tdg.StrGlobalFilterText = eui.euib.DefinitionText;

            // The filter box is filled under the guard, so TextFilter_TextChanged does not run;
            // the check below does that work instead.
            drawing++;
            TextFilter.Text = eui.euib.Dtc.ToStringQDF();
            drawing--;

            // Here the footer suffix comes from the editor's definition text, whereas
            // TextFilter_TextChanged builds it with TestDefinitionToText.
            string strTest = eui.euib.DefinitionText;

            EntryLog elFilter;
            // Only a valid filter marks a change and rewrites the footer.
            if (CheckDefinitionOverall(out elFilter))
            {
                changesMade = true;
                tdg.StrGlobalFooter = GetChangedFooter(strTest);
                drawing++;
                TextFooter.Text = tdg.StrGlobalFooter;
                drawing--;
            }
        }

        /// <summary>
        /// get overall formats from user
        /// </summary>
        private void ButtonFormats_Click(object sender, RoutedEventArgs e)
        {
            GetFormatsOverall();
        }

        /// <summary>
        /// user wants to see format definition if any
        /// </summary>
        private void ButtonFormatsDef_Click(object sender, RoutedEventArgs e)
        {
            EntryLog elFormats;
            if (!CheckFormatsOverall(out elFormats))
            {
                WpfLog myWin4 = new WpfLog(Pdp, psMain, elFormats, null);
                myWin4.Owner = this;
                myWin4.ShowDialog();
            }
        }

        /// <summary>
        /// get overall formats from user
        /// </summary>
        private void GetFormatsOverall()
        {
            // Records whether an empty list was created just for the editor, so that a cancel can
            // drop it again.
            bool boolFormatNew = false;

            if (tdg.FsListGlobal == null)
            {
                tdg.FsListGlobal = new FormatSettingList();
                boolFormatNew = true;
            }

            //Copy the current array of formats and hand over
            Pdp.FiDefaultsForTables = HandleFormats.CopyFormatArray(Pdp.FiDefaults);

            //Show the main form first
            WpfFormats myWin = new WpfFormats(psMain, Pdp, AllTexts.INF_Global_Formats,
                    TableWhereFormat.Global, tdg.FsListGlobal);
            // The editor is handed tdg.FsListGlobal, and the result is read back from that same
            // list.
            myWin.Owner = this;
            myWin.ShowDialog();

            if (!myWin.DialogResult.GetValueOrDefault())
            {
                if (boolFormatNew)
                    tdg.FsListGlobal = null;
                return;
            }

            // An emptied list clears the box. These text assignments are not guarded, so a changed
            // box runs TextFormats_TextChanged: an empty box sets FsListGlobal to null, and list
            // text is parsed back into a new list that replaces the edited one.
            if (tdg.FsListGlobal.Count == 0)
            {
                TextFormats.Text = "";
                return;
            }

            TextFormats.Text = tdg.FsListGlobal.ToString();
        }

        /// <summary>
        /// compile changed footer and keep users other text (if any)
        /// </summary>
        private string GetChangedFooter(string strNewText)
        {
            // Keeps the user's own footer text and places the filter in square brackets at the
            // end. An empty footer gives "[text]" only when a filter exists and text is given,
            // else "". A footer already ending in a bracketed part has that part replaced or
            // removed. Any other footer gets " [text]" appended, or comes back unchanged when
            // there is no text.
            if (string.IsNullOrWhiteSpace(tdg.StrGlobalFooter))
            {
                if (tdg.DtcGlobalFilter == null || tdg.DtcGlobalFilter.Count == 0 || string.IsNullOrWhiteSpace(strNewText))
                    return "";
                return "[" + strNewText + "]";
            }

            string strOldText;
            int intOldFilterLocation = FindFilterText(out strOldText);
            if (intOldFilterLocation >= 0)
            {
                // Example: footer "Weighted data [Q1=1]" with new text "Q2=3" gives "Weighted data
                // [Q2=3]"; with empty new text it gives "Weighted data".
                string strFoot = tdg.StrGlobalFooter.Substring(0, intOldFilterLocation).TrimEnd();

                if (string.IsNullOrWhiteSpace(strNewText))
                    return strFoot;
                return strFoot + " [" + strNewText + "]";
            }

            // Example: footer "Weighted data" with new text "Q1=1" gives "Weighted data [Q1=1]".
            if (string.IsNullOrWhiteSpace(strNewText))
                return tdg.StrGlobalFooter;
            return tdg.StrGlobalFooter + " [" + strNewText + "]";
        }

        #endregion

        #region Other settings

        /// <summary>
        /// user wants to choose the weight
        /// </summary>
        private void ButtonWeight_Click(object sender, RoutedEventArgs e)
        {
            GetRespondentWeight();
        }

        /// <summary>
        /// get weight from user
        /// </summary>
        private void GetRespondentWeight()
        {
            EntryLog elWeight;

            //Prepare instructions
            WpfEntryChoose.EntryChooseTypes wecs = WpfEntryChoose.EntryChooseTypes.IntegerOrFloat;
            // The chooser lists only Integer or Float entries and preselects the current weight
            // name.
            string strSelectName = tdg.StrGlobalWeightName;

            //Show the choose window
            WpfEntryChoose myWinFC = new WpfEntryChoose(psMain, Pdp, wecs, 0, strSelectName, null);
            myWinFC.Owner = Window.GetWindow(this);

            //Get the chosen properties
            if (!myWinFC.ShowDialog().GetValueOrDefault())
                return;
            // The first selected row is taken as the choice.
            ListViewEntryChooseData lstChosenData = (ListViewEntryChooseData)myWinFC.listViewEntryChoose.SelectedItems[0];

            // The name is set under the guard so TextRespondentWeight_TextChanged stays quiet; the
            // check and the tick-box update follow here directly.
            drawing++;
            TextRespondentWeight.Text = lstChosenData.Entry_Name;
            drawing--;

            if (CheckRespondentWeight(out elWeight))
            {
                drawing++;
                CheckBoxUseWeight.IsChecked = tdg.EntryGlobalWeight != null;
                tdg.Unweighted = (CheckBoxUseWeight.IsChecked == false);
                drawing--;
                changesMade = true;
            }
        }

        /// <summary>
        /// check whether wish weight variable
        /// </summary>
        private void CheckBoxUseWeight_Click(object sender, RoutedEventArgs e)
        {
            if (drawing > 0) return;

            //For "checked"
            if (tdg.EntryGlobalWeight != null)
            {
                // With a weight already chosen, the box only switches Unweighted, and ticking also
                // re-checks the weight and shows any faults. Without a weight, the chooser opens
                // instead.
                if (CheckBoxUseWeight.IsChecked.GetValueOrDefault())
                {
                    tdg.Unweighted = false;

                    EntryLog elWeight;
                    if (!CheckRespondentWeight(out elWeight))
                    {
                        WpfLog myWin4 = new WpfLog(Pdp, psMain, elWeight, null);
                        myWin4.Owner = this;
                        myWin4.ShowDialog();
                    }
                }
                else
                {
                    // Unticking keeps the weight name and entry, so ticking again restores them.
                    tdg.Unweighted = true;
                    ButtonWeightDefImage.Source = null;
                }
                changesMade = true;
            }
            else
            {
                //Have not used weight yet, so try it now
                GetRespondentWeight();
            }

        }

        /// <summary>
        /// user wants to see respondent weight faults
        /// </summary>
        private void ButtonWeightDef_Click(object sender, RoutedEventArgs e)
        {
            EntryLog elWeight;
            // The check runs on the current box text, and the log opens only when it fails.
            if (!CheckRespondentWeight(out elWeight))
            {
                WpfLog myWin4 = new WpfLog(Pdp, psMain, elWeight, null);
                myWin4.Owner = this;
                myWin4.ShowDialog();
            }
        }

        #endregion

        /// <summary>
        /// highlight all for removing
        /// </summary>
        private void DataAll_Click(object sender, RoutedEventArgs e)
        {
            // Selecting every row lets DataRemove_Click or DataReplace_Click act on the whole
            // list.
            DataList.SelectAll();
        }

        /// <summary>
        /// user wants to replace data with one or many other files
        /// </summary>
        private void DataReplace_Click(object sender, RoutedEventArgs e)
        {
            //Find the data file names
            if (DataList.SelectedItems.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            
            try
            {
                // The CSV flag and whether the list already has files are passed to the file
                // picker; a false return leaves the list as it was.
                bool boolCSVAlready = ChosenCSVAlready();
                bool boolTableLines = dflvList.Count > 0;

                string[] strFullFiles;
                if (!CodeHandleQTF.GetDataFiles(Pdp, boolCSVAlready, boolTableLines, out strFullFiles))
                    return;

                //Replace
                int intIndex = DataList.SelectedIndex;
                // New files go in at the SelectedIndex taken before removal, keeping their order,
                // and are appended when that index is past the end of the shortened list. Example:
                // [a,b,c,d] with b selected and x,y picked gives [a,x,y,c,d]. With c and d
                // selected and SelectedIndex 2, the shortened list is [a,b], giving [a,b,x,y].
                foreach (DataFileListView dflvChosen in DataList.SelectedItems)
                    dflvList.Remove(dflvChosen);

                foreach (string strFile in strFullFiles)
                {
                    if (intIndex < dflvList.Count)
                        dflvList.Insert(intIndex++, GetListItem(GeneralProject.GetRelativeToProject(Pdp, strFile)));
                    else
                        dflvList.Add(GetListItem(GeneralProject.GetRelativeToProject(Pdp, strFile)));
                }

                LabelHowManyData.Content = dflvList.Count.ToString();
                changesMade = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // The view is rebound even after an error, because the bound List raises no change
            // notifications; setting the source to null first forces DataList to read it again.
            DataList.ItemsSource = null;
            DataList.ItemsSource = dflvList;
        }

        /// <summary>
        /// remove seleceted data
        /// </summary>
        private void DataRemove_Click(object sender, RoutedEventArgs e)
        {
            if (DataList.SelectedItems.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            try
            {
                // Selected items are removed by reference from the backing list before the view is
                // rebound.
                foreach (DataFileListView dflvChosen in DataList.SelectedItems)
                    dflvList.Remove(dflvChosen);

                // An empty list clears the count label.
                if (dflvList.Count > 0)
                    LabelHowManyData.Content = dflvList.Count.ToString();
                else
                    LabelHowManyData.Content = "";

                changesMade = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            DataList.ItemsSource = null;
            DataList.ItemsSource = dflvList;
        }

        /// <summary>
        /// let user add more data
        /// </summary>
        private void DataAdd_Click(object sender, RoutedEventArgs e)
        {
            //Find the data file names
            try
            {
                // Works as DataReplace_Click does, but new files go at the end, each stored
                // relative to the project.
                bool boolCSVAlready = ChosenCSVAlready();
                bool boolTableLines = dflvList.Count > 0;

                string[] strFullFiles;
                if (!CodeHandleQTF.GetDataFiles(Pdp, boolCSVAlready, boolTableLines, out strFullFiles))
                    return;

                //Add to the list
                foreach (string strFile in strFullFiles)
                    dflvList.Add(GetListItem(GeneralProject.GetRelativeToProject(Pdp, strFile)));

                LabelHowManyData.Content = dflvList.Count.ToString();
                changesMade = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            DataList.ItemsSource = null;
            DataList.ItemsSource = dflvList;
        }

        /// <summary>
        /// user wants to change output
        /// </summary>
        private void ButtonOptionsCSV_Click(object sender, RoutedEventArgs e)
        {
            // The options dialog is handed tdg. On OK the summaries are rebuilt and a change is
            // recorded; on cancel nothing here changes.
            WpfCSVOptions myWin = new WpfCSVOptions(psMain, Pdp, PurposeCLRun.Tables, tdg);
            myWin.Owner = this;
            if (myWin.ShowDialog().GetValueOrDefault())
            {
                ShowContentOptions();
                changesMade = true;
            }
        }

        /// <summary>
        /// user wants to change output
        /// </summary>
        private void ButtonOptionsSpread_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Spreadsheet options follow the same pattern, with exceptions shown to the user.
                WpfSpreadOptions myWin = new WpfSpreadOptions(psMain, Pdp, PurposeCLRun.Tables, tdg);
                myWin.Owner = this;
                if (myWin.ShowDialog().GetValueOrDefault())
                {
                    ShowContentOptions();
                    changesMade = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// save changes if the content is valid
        /// </summary>
        private bool SaveChanges()
        {
            // Formats are tidied only when validation passed and they are complete: duplicates
            // removed first, then sorted.
            if (GetContentOK())
            {
                if (tdg.FsListGlobal != null && tdg.FsListGlobal.FormatStatus == DefStatus.Complete)
                {
                    tdg.FsListGlobal.RemoveDuplicateFormats();
                    tdg.FsListGlobal.Sort();
                }

                // The clone keeps later edits in this window out of the saved details. A save with
                // no changes returns true without touching tdc.
                if (changesMade)
                {
                    tdc.Tdg = tdg.Clone();
                    TablesFile.TablesHaveBeenChanged(tdc, this);
                    changesMade = false;
                }
                return true;
            }
            return false;

        }

        /// <summary>
        /// user wants to cancel
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing still goes through Window_Closing, which asks to save when changes are
            // pending.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// check whether a CSV data file has already been chosen (only if not reflect)
        /// </summary>
        private bool ChosenCSVAlready()
        {
            bool boolCSVAlready = false;
            // Only when Pdp.ProjectIsReflect is false; otherwise the result is always false.
            if (!Pdp.ProjectIsReflect)
            {
                foreach (DataFileListView dflv1 in dflvList)
                {
                    // Any one item with extension ".csv" sets the flag; string.Compare here is
                    // case-sensitive, so ".CSV" does not match.
                    if (string.Compare(Path.GetExtension(dflv1.Name), ".csv") == 0)
                        boolCSVAlready = true;
                }
            }
            return boolCSVAlready;
        }

    }
}
