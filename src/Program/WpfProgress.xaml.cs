using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A progress bar for background work; Cancel only sets Cancelled, which the worker's
    /// progress handler reads.
    /// </summary>
    public partial class WpfProgress : Window
    {
        public bool Cancelled { get; private set; }

        public WpfProgress(ProjectSettings psMain, string strMessage)
        {
            InitializeComponent();
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            TextMessage.Text = strMessage;
        }

        /// <summary>
        /// Percent done, 0 to 100.
        /// </summary>
        public void SetProgress(int percent)
        {
            ProgressBarDo.Value = percent;
            ProgressBarDo.ToolTip = percent + "%";
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Cancelled = true;
            ButtonCancel.IsEnabled = false;
        }
    }
}
