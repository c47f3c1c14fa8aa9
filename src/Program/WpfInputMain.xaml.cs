using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The input (interview) window: asks the questions and variables of the project, or those
    /// chosen to test, one at a time and keeps the answers in the current record (through
    /// InputInterview, which also starts, checks and writes the records of data input).
    /// </summary>
    public partial class WpfInputMain : Window
    {
        /// <summary>True when the user closed the window with Close rather than by finishing.</summary>
        public bool closeRequested;

        private readonly StartUpInputDetails sdi;
        private readonly InputInterview interview;
        private readonly List<int> entriesAsked;
        private int current = -1;

        public WpfInputMain(StartUpInputDetails sdiIn)
        {
            InitializeComponent();
            sdi = sdiIn;
            interview = new InputInterview(sdi);
            entriesAsked = interview.EntriesAsked;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(sdi.Ps);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(sdi.Ps);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (sdi.WindowPosition != null && sdi.WindowPosition.HasBeenSet())
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = sdi.WindowPosition.Left;
                Top = sdi.WindowPosition.Top;
                Width = sdi.WindowPosition.Width;
                Height = sdi.WindowPosition.Height;
            }
            TextAnswer.IsReadOnly = sdi.Iwo != null && !sdi.Iwo.UpdateAllowed;
            if (sdi.Iwo.UsingDataInput)
                interview.StartRecord();
            if (sdi.Iwi != null)
                TextSerial.Text = AllTexts.INF_Serial_Number + " " + sdi.Iwi.SerialCurrent;
            foreach (int i in entriesAsked)
                ListEntries.Items.Add(sdi.Pdp.Entries[i].Name);
            int start = interview.FirstAsked();
            if (start < entriesAsked.Count)
                ShowEntry(start);
            else
                ButtonNext_Click(this, null);   // nothing can be asked: the interview ends as Next ends it
        }

        private void ShowEntry(int index)
        {
            if (index < 0 || index >= entriesAsked.Count)
                return;
            current = index;
            Entry en = sdi.Pdp.Entries[entriesAsked[index]];
            TextQuestion.Text = en.Name + "  " + en.Text;
            InputRecordInfo.EntryValue ev = interview.GetValue(entriesAsked[index]);
            TextAnswer.Text = ev == null || ev.ievCurrent == null ? "" : ev.ievCurrent.ToString();
            TextError.Text = "";
            ListEntries.SelectedIndex = index;
            TextAnswer.Focus();
        }

        /// <summary>Keeps the answer shown; false (the fault shown) when it is refused.</summary>
        private bool KeepAnswer()
        {
            if (current < 0)
                return true;
            TextError.Text = interview.KeepAnswer(entriesAsked[current], TextAnswer.Text);
            return TextError.Text.Length == 0;
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            if (!KeepAnswer())
                return;
            int next = interview.NextAsked(current, 1);
            if (next < entriesAsked.Count)
                ShowEntry(next);
            else if (sdi.Iwo.UsingDataInput)
            {
                // The interview is over: its record is written and the next interview starts.
                interview.EndRecord();
                interview.StartRecord();
                TextSerial.Text = AllTexts.INF_Serial_Number + " " + sdi.Iwi.SerialCurrent;
                ShowEntry(interview.NextAsked(-1, 1));
            }
            else
                Close();
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            if (KeepAnswer())
                ShowEntry(interview.NextAsked(current, -1));
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            KeepAnswer();
            closeRequested = true;
            Close();
        }

        private void ListEntries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListEntries.SelectedIndex >= 0 && ListEntries.SelectedIndex != current)
            {
                if (KeepAnswer())
                    ShowEntry(ListEntries.SelectedIndex);
                else
                    ListEntries.SelectedIndex = current;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            sdi.WindowPosition = new InputWindowPosition { Left = Left, Top = Top, Width = ActualWidth, Height = ActualHeight };
        }
    }
}
