/*
 * Provides a tool window for editing the numeric scores of a list of responses held in a shared
 * ToolScoreValues object. The owner hands in state through the constructor and later through
 * NewSettings, which rebinds the list and reloads the score box. Typing a score, the ascending and
 * descending buttons, the use-texts button and the remove button each change Response.Score in
 * place, refresh the list view and then raise ehToolScoreValues. NaN means "no score" throughout
 * and shows as an empty box. Two flags guard re-entry: displaying mutes selection and button
 * handlers while the list is rebound, and eventing stops SetDisplay while subscribers run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfToolScoreValues.xaml
    /// </summary>
    public partial class WpfToolScoreValues : Window
    {
        ProjectDetailsPortable Pdp;
        ProjectSettings psMain;
        /// <summary>
        /// Shared state edited by this window; NewSettings replaces it, and the same instance is
        /// passed to subscribers in the event arguments.
        /// </summary>
        public ToolScoreValues tsv;
        /// <summary>
        /// True only while SetDisplay reassigns the list source, so SelectionChanged and the button
        /// handlers ignore events raised by that rebinding.
        /// </summary>
        bool displaying;
        /// <summary>
        /// True while ehToolScoreValues subscribers run; any SetDisplay call made during that time
        /// returns without touching the controls.
        /// </summary>
        bool eventing;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandlerToolScoreValues ehToolScoreValues;

        /// <summary>
        /// Score of the first selected row as last read or typed; NaN when nothing is selected or
        /// that row has no score.
        /// </summary>
        public double scoreValue { get; set; }

        public WpfToolScoreValues()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The score starts as NaN, so the box reads empty until NewSettings or a selection
        /// supplies a value.
        /// </summary>
        public WpfToolScoreValues(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, ToolScoreValues tsvIn) : this()
        {
            Pdp = pdpIn;
            psMain = psMainIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            tsv = tsvIn;
            scoreValue = Double.NaN;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings in the window's markup resolve against this instance, for example
            // StrScoreValue.
            this.DataContext = this;
        }


        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Marking the command handled keeps it from bubbling to the owner window as a second
            // help request.
            Pdp.DoHelpCall("tool_score_values");
            e.Handled = true;
        }

        /// <summary>
        /// Keeps the row position across a new state object: with row 2 selected and 5 rows in the
        /// new list, row 2 is selected again, while with only 2 rows it falls back to row 0. A null
        /// or empty list clears the score instead.
        /// </summary>
        internal void NewSettings(ToolScoreValues tsvIn)
        {
            int i = 0;
            if (ListViewResponses != null)
            {
                i = ListViewResponses.SelectedIndex;
                if (i < 0) i = 0;
            }
            tsv = tsvIn;
            // Clearing the source first forces the list to rebind even when tsv.Rc is the same
            // collection instance as before.
            ListViewResponses.ItemsSource = null;
            ListViewResponses.ItemsSource = tsv.Rc;
            if(tsv.Rc != null && tsv.Rc.Count>0 )
            {
                if (i >= tsv.Rc.Count) i = 0;
                ListViewResponses.SelectedIndex = i;
                scoreValue = tsv.Rc[i].Score;
                if (Double.IsNaN(scoreValue))
                {
                    TextBoxScoreValue.Text = "";
                }
                else
                {
                    TextBoxScoreValue.Text = scoreValue.ToString();
                }
            }
            else
            {
                scoreValue = Double.NaN;
                TextBoxScoreValue.Text = "";
            }
            SetDisplay();
        }

        void SetDisplay()
        {
            // Skipped while subscribers run, so the controls are not rebound in the middle of
            // ToolScoreValuesGo.
            if (eventing) return;
            displaying = true;
            TextBlockEntry.Content = tsv.StrAppliesTo;
            ListViewResponses.ItemsSource = tsv.Rc;
            displaying = false;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Returns focus to the owning window as this one closes.
            if (Owner != null) Owner.Activate();
        }

        /// <summary>
        /// This applies the typed score to the lowest selected row only, even when several rows are selected.
        /// </summary>
        private void ScoreValueHasChanged()
        {
            (tsv.EntryInUse).KeepForUndo(EntryParts.ALL - EntryParts.Lasttest);
            // Ordering by position in Rc picks the row that comes first in the list, whatever
            // order the user selected rows in.
            ListViewResponses.SelectedItems.Cast<Response>().OrderBy(r => tsv.Rc.IndexOf(r)).FirstOrDefault().Score = scoreValue;
            // The default view is refreshed so the list redraws the changed Score values.
            CollectionViewSource.GetDefaultView(tsv.Rc).Refresh();
            ToolScoreValuesGo();
        }


        /// <summary>
        /// Reads the same row that ScoreValueHasChanged writes to: selecting rows 4 and then 1
        /// shows the score of row 1.
        /// </summary>
        private void ListViewResponses_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!displaying)
            {
                if (ListViewResponses.SelectedItems.Count > 0)
                {
                    List<int> il = new List<int>();
                    foreach (Response item in ListViewResponses.SelectedItems)
                    {
                        il.Add(tsv.Rc.IndexOf(item));
                    }
                    il.Sort();
                    Response re = tsv.Rc[il[0]];
                    scoreValue = re.Score;
                    TextBoxScoreValue.Text = re.ScoreAsText;
                }
                else
                {
                    scoreValue = Double.NaN;
                    TextBoxScoreValue.Text = "";
                }
            }
        }

        private void ButtonAscending_Click(object sender, RoutedEventArgs e)
        {
            if (!displaying) ScoresSetRange(false);
        }

        private void ButtonDescending_Click(object sender, RoutedEventArgs e)
        {
            if (!displaying) ScoresSetRange(true);
        }

        /// <summary>
        /// Numbers rows upward or downward from scoreValue, counting only rows that need a data
        /// location; the anchor row itself is not rewritten. With scoreValue 3, ascending and one
        /// row selected, the following qualifying rows get 4, 5, 6 and so on, and rows that do not
        /// qualify are skipped without using a step.
        /// </summary>
        void ScoresSetRange(bool decrease)
        {
            try
            {
                // These early returns leave before the refresh and the event, so nothing is
                // reported when nothing changed; a NaN score gives no starting value to count
                // from.
                if (ListViewResponses.SelectedItems.Count <= 0) return;
                if (Double.IsNaN(scoreValue)) return;

                (tsv.EntryInUse).KeepForUndo(EntryParts.ALL - EntryParts.Lasttest);

                double sc = scoreValue;
                if (ListViewResponses.SelectedItems.Count == 1)
                {
                    // One selected row: the run starts just after it and goes to the end of the
                    // list.
                    for (int i = tsv.Rc.IndexOf(ListViewResponses.SelectedItems[0] as Response) + 1; i < tsv.Rc.Count; i++)
                    {
                        Response re = tsv.Rc[i];
                        if (re.NeedsDataLocation)
                        {
                            if (decrease) sc--; else sc++;
                            re.Score = sc;
                        }
                    }
                }
                else
                {
                    List<int> il = new List<int>();
                    foreach (Response item in ListViewResponses.SelectedItems)
                    {
                        il.Add(tsv.Rc.IndexOf(item));
                    }
                    il.Sort();
                    // Several selected rows: only they are numbered, in list order, and the first
                    // one is the anchor that keeps its score.
                    bool first = true;
                    foreach (var i in il)
                    {
                        Response re = tsv.Rc[i];
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            if (re.NeedsDataLocation)
                            {
                                if (decrease) sc--; else sc++;
                                re.Score = sc;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown, but the refresh and the event below still run, so any rows
                // already changed are displayed and reported.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            CollectionViewSource.GetDefaultView(tsv.Rc).Refresh();
            ToolScoreValuesGo();
        }

        /// <summary>
        /// Derives each score from the response text; blank text clears the score. With one row
        /// selected this covers that row and every later row that needs a data location, and with
        /// several selected it covers only those rows.
        /// </summary>
        private void ButtonUseTexts_Click(object sender, RoutedEventArgs e)
        {
            if (!displaying)
            {
                try
                {
                    if (ListViewResponses.SelectedItems.Count <= 0) return;
                    (tsv.EntryInUse).KeepForUndo(EntryParts.ALL - EntryParts.Lasttest);

                    if (ListViewResponses.SelectedItems.Count == 1)
                    {
                        // Unlike ScoresSetRange, this loop starts at the selected row itself.
                        for (int i = tsv.Rc.IndexOf(ListViewResponses.SelectedItems[0] as Response); i < tsv.Rc.Count; i++)
                        {
                            Response re = tsv.Rc[i];
                            if (re.NeedsDataLocation)
                            {
                                if (string.IsNullOrWhiteSpace(re.Text)) re.Score = Double.NaN;
                                else
                                {
                                    double dsc = Double.NaN;
                                    int itemFound = 0;
                                    // The first value found becomes the score, a second one
                                    // averages with it, and any further values are ignored: values
                                    // 10 and 20 give 15. When no value is found, the score becomes
                                    // NaN.
                                    foreach (Match m in RegexStore.regexFindValues.Matches(re.Text))
                                    {
                                        try
                                        {
                                            // Conversion uses the current culture; a match that
                                            // fails to convert is skipped and is not counted.
                                            double value = Convert.ToDouble(m.Result("${value}"));
                                            itemFound++;
                                            if (itemFound ==1)
                                            {
                                                dsc = value;
                                            }
                                            else if (itemFound ==2)
                                            {
                                                dsc = (dsc + value) / 2;
                                            }
                                        }
                                        catch { }
                                    }
                                    re.Score = dsc;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Here every selected row is scored, whether or not it needs a data
                        // location.
                        foreach (Response re in ListViewResponses.SelectedItems)
                        {
                            if (string.IsNullOrWhiteSpace(re.Text)) re.Score = Double.NaN;
                            else
                            {
                                double dsc = Double.NaN;
                                int itemFound = 0;
                                foreach (Match m in RegexStore.regexFindValues.Matches(re.Text))
                                {
                                    try
                                    {
                                        double value = Convert.ToDouble(m.Result("${value}"));
                                        itemFound++;
                                        if (itemFound ==1)
                                        {
                                            dsc = value;
                                        }
                                        else if (itemFound == 2)
                                        {
                                            dsc = (dsc + value) / 2;
                                        }
                                    }
                                    catch { }
                                }
                                re.Score = dsc;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                CollectionViewSource.GetDefaultView(tsv.Rc).Refresh();
                ToolScoreValuesGo();
            }
        }


        /// <summary>
        /// Sets scores to NaN: from the selected row to the end of the list when one row is
        /// selected, or only the selected rows when there are several.
        /// </summary>
        private void ButtonRemove_Click(object sender, RoutedEventArgs e)
        {
            if (!displaying)
            {
                try
                {
                    if (ListViewResponses.SelectedItems.Count <= 0) return;
                    (tsv.EntryInUse).KeepForUndo(EntryParts.ALL - EntryParts.Lasttest);

                    if (ListViewResponses.SelectedItems.Count == 1)
                    {
                        // Every row from the selected one onward is cleared, not only rows that
                        // need a data location.
                        for (int i = tsv.Rc.IndexOf(ListViewResponses.SelectedItems[0] as Response); i < tsv.Rc.Count; i++)
                        {
                            Response re = tsv.Rc[i];
                            re.Score = Double.NaN;
                        }
                    }
                    else
                    {
                        foreach (var re in ListViewResponses.SelectedItems)
                        {
                            (re as Response).Score = Double.NaN;
                        }
                    }
                }  
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                CollectionViewSource.GetDefaultView(tsv.Rc).Refresh();
                ToolScoreValuesGo();
            }
        }

        /// <summary>
        /// Tells subscribers that scores in tsv have changed; errors from a subscriber are shown
        /// instead of being thrown.
        /// </summary>
        void ToolScoreValuesGo()
        {
            if (ehToolScoreValues != null)
            {
                // Set before the call and reset after the catch, so the flag is cleared whether or
                // not a subscriber throws.
                eventing = true;
                try
                {
                    ehToolScoreValues(this, new EventArgsToolScoreValues(this,  tsv));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                eventing = false;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Text view of scoreValue for the score box; NaN reads as empty, and text that cannot be
        /// parsed is ignored, leaving the score unchanged.
        /// </summary>
        public string StrScoreValue
        {
            get
            {
                if (Double.IsNaN(scoreValue)) return "";
                return scoreValue.ToString();
            }
            set
            {
                // Blank input clears the score only if one was set, so repeated blanks write
                // nothing.
                if (string.IsNullOrWhiteSpace(value))
                {
                    if (!Double.IsNaN(scoreValue))
                    {
                        scoreValue = Double.NaN;
                        OnPropertyChanged("StrScoreValue");
                        ScoreValueHasChanged();
                    }
                }
                else
                {
                    double dd;

                    // Parsing uses the current culture, and a value equal to the current score is
                    // not written again: typing "3.0" over 3 changes nothing.
                    if (Double.TryParse(value, out dd))
                    {
                        if (scoreValue != dd)
                        {
                            scoreValue = dd;
                            OnPropertyChanged("StrScoreValue");
                            // The caret position is saved before the row is updated and the event
                            // is raised, and focus and caret are restored afterwards so typing
                            // continues where it was.
                            int ci = TextBoxScoreValue.CaretIndex;
                            ScoreValueHasChanged();
                            TextBoxScoreValue.Focus();
                            TextBoxScoreValue.CaretIndex = ci;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// State shared between this window and its owner: the responses to score, the label text
        /// shown above them and the entry that gets an undo snapshot before each edit.
        /// </summary>
        public class ToolScoreValues
        {
            public ResponseCollection Rc;
            public string StrAppliesTo;
            public Entry EntryInUse;
            public bool isInUse;

            public ToolScoreValues()
            {
                ClearAll();
            }

            /// <summary>
            /// Assigns a new, empty collection instead of emptying the existing one, so anything
            /// still holding the old Rc keeps its rows.
            /// </summary>
            public void ClearAll()
            {
                isInUse = false;
                StrAppliesTo = "";
                Rc = new ResponseCollection();

            }

        }
    }

    public partial class WpfToolScoreValues
    {


        /// <summary>
        /// Who is the window that raised the event and Tsv is its current state object.
        /// </summary>
        public class EventArgsToolScoreValues : EventArgs
        {
            public object Who;
            public ToolScoreValues Tsv;

            public EventArgsToolScoreValues(object who, ToolScoreValues tsv) : base()
            {
                Who = who;
                Tsv = tsv;
            }

        }

        /// <summary>
        /// Signature subscribers use to receive score changes from the window.
        /// </summary>
        public delegate void EventHandlerToolScoreValues(object sender, EventArgsToolScoreValues eaToolScoreValues);
    }
}
