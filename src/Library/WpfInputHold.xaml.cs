using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Interaction logic for WpfInputHold.xaml
    /// </summary>
    public partial class WpfInputHold : Window
    {
        readonly ProjectSettings psMain;
        readonly InputWindowEntryInfo iweiHold;
        readonly InputWindowInfo iwi;
        readonly InputRecordBlock irb;
        readonly FilterEntry fe;
        /// <summary>
        /// Stays Cancel, the enum default, if the window is closed without pressing a button.
        /// </summary>
        public InputHoldResult ihr;
        public ObservableCollection<ListViewHoldContent> lvhcs;
        /// <summary>
        /// One-based entry number to move to, set only with MoveToEntry; 0 otherwise.
        /// </summary>
        public int selectedEntryBase1;

        public enum InputHoldResult { Cancel, MoveToEntry, Ignore };

        public WpfInputHold()
        {
            InitializeComponent();
        }

        public WpfInputHold(ProjectSettings psMainIn,
            InputRecordBlock irbIn, 
            InputWindowEntryInfo iweiHoldIn, 
            InputWindowInfo iwiIn, 
            FilterEntry feIn
            ) : this()
        {
            psMain = psMainIn;
            irb = irbIn;
            iweiHold = iweiHoldIn;
            iwi = iwiIn;
            fe = feIn;

            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            selectedEntryBase1 = 0; // Initialise by default.
            // The list is built in the constructor, so the caller reads lvhcs right after
            // construction.
            WpfInputHold_Load();
        }

        /// <summary>
        /// Performs initialisation for the form.
        /// </summary>
        private void WpfInputHold_Load()
        {
            // Set bitmaps for the hold (filter) icon.
            pictureBoxIcon.Source =
                     (BitmapImage)FindResource("BitmapFilterHold");

            // Set up the text for the question.
            if (fe.Text.Contains("["))
            {
                // Insert data values into text.
                labelText.Text = irb.CarryForwardText(iwi.IriCurrent,
                    iweiHold.IndexEntry + 1, fe.Text);
            }
            else
            {
                // Texts containing "[" get data values inserted; others are shown unchanged.
                labelText.Text = fe.Text;
            }
            labelHoldEntry.Text = fe.Name;

            // Now go through the entries before the hold and populate the list view.
            // Don't include the hold entry.

            EntrySelectionCriteria esc = new EntrySelectionCriteria();
            // Selects every entry that references this filter by name, the hold entry itself
            // possibly included.
            esc.ertRefName = EntryReferenceTypes.Filter;
            esc.sRefName = fe.Name;
            int nError = 0;
            // Any error count in nError is not looked at; the list still comes from ec.
            EntryCollection ec = esc.GetSelectedList(iwi.Pdp, ref nError);
            DataLog dl = new DataLog(Title, AllTexts.INF_Serial_Number + " " + iwi.SerialCurrent.ToString(),
                1000, iwi.Pdp.FullPath);
            try
            {
                // An unknown filter name gives EntryFindEntryBase1 minus one, so the loop covers
                // no positions and the list is empty.
                int indexFilterBase0 = iwi.Pdp.EntryFindEntryBase1(fe.Name) - 1; // Entry of filter (hold).
                lvhcs = new ObservableCollection<ListViewHoldContent>();

                // Only positions before the hold are scanned, in the order of IweiListRandomDo, so
                // list order follows that order.
                for (int i = 0; i < indexFilterBase0; i++)
                {
                    InputWindowEntryInfo iwei = iwi.IweiListRandomDo[i];
                    bool filter = false;
                    // Is it a hold entry?
                    foreach (Entry en in ec)
                    {
                        int index = iwi.Pdp.EntryFindEntryBase1(en.Name) - 1;
                        // The hold entry itself is excluded even when it references its own
                        // filter.
                        if ((index != indexFilterBase0) && (iwei.IndexEntry == index))
                        {
                            filter = true;
                            break;
                        }
                    }
                    if (filter)
                    {
                        ListViewHoldContent lvhc = new ListViewHoldContent();
                        Entry enNow = iwi.Pdp.Entries[iwei.IndexEntry];
                        lvhc.Name = iwi.Pdp.Entries[iwei.IndexEntry].Name;
                        lvhc.Sequence = (iwei.IndexEntry + 1).ToString();
                        if (enNow.Text.Contains("["))
                        {
                            // Insert data values into text.
                            lvhc.Text = irb.CarryForwardText(iwi.IriCurrent,
                                iwei.IndexEntry + 1, enNow.Text);
                        }
                        else
                        {
                            lvhc.Text = enNow.Text;
                        }
                        // A column below zero means the entry holds no data, so Answers stays an
                        // empty string.
                        int iCol = irb.ColumnsInData[iwei.IndexEntry];
                        string s = "";
                        if (iCol >= 0)
                        {
                            s = DataConvert.DataValueToString(iwi.IriCurrent.IeiDataValues[iCol].ievCurrent,
                                iwi.Pdp.Entries[iwei.IndexEntry]);
                        }
                        lvhc.Answers = s;
                        lvhcs.Add(lvhc);
                        // Assigned on each match; if none match, ItemsSource stays unset and
                        // nothing can be selected.
                        listViewReview.ItemsSource = lvhcs;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops the scan and keeps any rows already added.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Shows any messages written to the data log while building the list.
            if (dl.HasContents)
            {
                WpfDataLog wdl = new WpfDataLog(psMain, dl);
                wdl.Show();
            }
        }

        /// <summary>
        /// Handle double click on item in list view, by moving to that entry.
        /// </summary>
        /// <param name="sender">The listview.</param>
        /// <param name="e"></param>
        private void listViewReview_DoubleClick(object sender, RoutedEventArgs e)
        {
            MoveToNewEntry();
        }

        /// <summary>
        /// Handle button to cancel.
        /// </summary>
        /// <param name="sender">The cancel button.</param>
        /// <param name="e"></param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            ihr = InputHoldResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Handle button to move to a different entry.
        /// </summary>
        /// <param name="sender">The OK button.</param>
        /// <param name="e"></param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            MoveToNewEntry();
        }

        /// <summary>
        /// Handle button to indicate ignore event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonIgnore_Click(object sender, RoutedEventArgs e)
        {
            ihr = InputHoldResult.Ignore;
            this.Close();
        }

        /// <summary>
        /// Must have a valid selection in the list view to move to new entry.
        /// </summary>
        private void MoveToNewEntry()
        {
            // With no selection there is no entry to move to, so the dialog stays open.
            if (listViewReview.SelectedItems.Count == 0)
            {
                // Error cannot move.
                System.Media.SystemSounds.Beep.Play();
            }
            else
            {
                int iCur = listViewReview.SelectedIndex;
                // With single selection, SelectedIndex indexes lvhcs directly since that is the
                // items source; Sequence holds IndexEntry + 1.
                selectedEntryBase1 = int.Parse(lvhcs[iCur].Sequence);
                ihr = InputHoldResult.MoveToEntry;
                this.Close();
            }
        }

        /// <summary>
        /// Provide help on this dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="rea"></param>
        private void Help_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs rea)
        {
            iwi.Pdp.DoHelpCall("input_hold");
            rea.Handled = true;
        }

        public class ListViewHoldContent
        {
            public string Name { get; set; }
            public string Sequence { get; set; }
            public string Text { get; set; }
            public string Answers { get; set; }

            /// <summary>
            /// Properties are read by the GridView bindings, so they must stay public.
            /// </summary>
            public ListViewHoldContent()
            {
            }
        }
    }
}
