/*
 * Window that shows an EntryLog's title, detail and lines, either as a plain viewer or as a yes/no
 * prompt. The three-argument constructor passes a null question, which gives the Close-only form.
 * With a question, the caller reads DialogResult: true for Yes and false for No.
 */
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Shows the lines of an EntryLog. With a question, Yes sets DialogResult true and No false;
    /// without one there is only Close.
    /// </summary>
    public partial class WpfLog : Window
    {
        public WpfLog(ProjectDetailsPortable Pdp, ProjectSettings psMain, EntryLog log)
            : this(Pdp, psMain, log, null)
        {
        }

        public WpfLog(ProjectDetailsPortable Pdp, ProjectSettings psMain, EntryLog log, string question)
        {
            InitializeComponent();
            Title = string.IsNullOrEmpty(log.Title) ? AllTexts.INF_Banner_Information : log.Title;
            TextDetail.Text = log.Detail;
            ListLog.ItemsSource = log.Lines;
            // An empty string counts as no question, the same as null.
            bool asking = !string.IsNullOrEmpty(question);
            TextQuestion.Text = question ?? "";
            ButtonYes.Visibility = ButtonNo.Visibility = asking ? Visibility.Visible : Visibility.Collapsed;
            ButtonClose.Visibility = asking ? Visibility.Collapsed : Visibility.Visible;
            // Without a question, Enter triggers Close; this constructor sets no default button
            // for the yes/no form.
            ButtonClose.IsDefault = !asking;
        }

        private void ButtonYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window when it was opened with ShowDialog; WPF
            // throws if it was not.
            DialogResult = true;
        }

        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
