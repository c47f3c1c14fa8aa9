using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The input (interview) window: asks the questions and variables of the project, or those
    /// chosen to test, one at a time and keeps the answers as texts in the current record.
    /// </summary>
    public partial class WpfInputMain : Window
    {
        /// <summary>True when the user closed the window with Close rather than by finishing.</summary>
        public bool closeRequested;

        private readonly StartUpInputDetails sdi;
        private readonly List<int> entriesAsked = new List<int>();
        private int current = -1;

        public WpfInputMain(StartUpInputDetails sdiIn)
        {
            InitializeComponent();
            sdi = sdiIn;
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
            if (sdi.Iwi != null)
                TextSerial.Text = AllTexts.INF_Serial_Number + " " + sdi.Iwi.SerialCurrent;
            for (int i = 0; i < sdi.Pdp.Entries.Count; i++)
            {
                Entry en = sdi.Pdp.Entries[i];
                if (!en.IsQuestionOrVariable)
                    continue;
                if (sdi.Iwo != null && sdi.Iwo.SelectedOnly && sdi.Iwo.EcToTest != null && !sdi.Iwo.EcToTest.Contains(en))
                    continue;
                entriesAsked.Add(i);
                ListEntries.Items.Add(en.Name);
            }
            int start = sdi.Imiu == InputModeInUse.ContinueFromHere ? entriesAsked.IndexOf(sdi.IndexBase1AtStart - 1) : 0;
            ShowEntry(start < 0 ? 0 : start);
        }

        private void ShowEntry(int index)
        {
            if (index < 0 || index >= entriesAsked.Count)
                return;
            current = index;
            Entry en = sdi.Pdp.Entries[entriesAsked[index]];
            TextQuestion.Text = en.Name + "  " + en.Text;
            InputRecordInfo.EntryValue ev = GetValue(entriesAsked[index]);
            TextAnswer.Text = ev == null || ev.ievCurrent == null ? "" : ev.ievCurrent.ToString();
            TextError.Text = "";
            ListEntries.SelectedIndex = index;
            TextAnswer.Focus();
        }

        /// <summary>The record's value of the entry, null when the record has no place for it.</summary>
        private InputRecordInfo.EntryValue GetValue(int indexEntry)
        {
            InputRecordInfo iri = sdi.Iwi?.IriCurrent;
            int[] cols = sdi.Drb?.ColumnsInData;
            if (iri?.IeiDataValues == null || cols == null || indexEntry >= cols.Length)
                return null;
            int col = cols[indexEntry];
            if (col < 0 || col >= iri.IeiDataValues.Length)
                return null;
            return iri.IeiDataValues[col] ?? (iri.IeiDataValues[col] = new InputRecordInfo.EntryValue());
        }

        private void KeepAnswer()
        {
            if (current < 0)
                return;
            InputRecordInfo.EntryValue ev = GetValue(entriesAsked[current]);
            if (ev == null)
                return;
            string strOld = ev.ievCurrent == null ? "" : ev.ievCurrent.ToString();
            if (strOld == TextAnswer.Text)
                return;
            ev.ievCurrent = TextAnswer.Text.Length == 0 ? null : TextAnswer.Text;
            sdi.ChangedData = true;
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            KeepAnswer();
            if (current + 1 < entriesAsked.Count)
                ShowEntry(current + 1);
            else
                Close();
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            KeepAnswer();
            ShowEntry(current - 1);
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
                KeepAnswer();
                ShowEntry(ListEntries.SelectedIndex);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            sdi.WindowPosition = new InputWindowPosition { Left = Left, Top = Top, Width = ActualWidth, Height = ActualHeight };
        }
    }
}
