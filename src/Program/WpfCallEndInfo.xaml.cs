/*
 * Displays one record's serial number and its call end text, split at each comma and listed one
 * trimmed piece a line; the close button just closes the window.
 */
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows the call end information of one record, one comma-separated item a line.
    /// </summary>
    public partial class WpfCallEndInfo : Window
    {
        public WpfCallEndInfo(ProjectDetailsPortable Pdp, ProjectSettings psMain, long serial, string strCallEnd)
        {
            InitializeComponent();
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            TextSerial.Text = AllTexts.INF_Serial_Number + " " + serial;
            // A null or empty text leaves the list empty; Split keeps empty pieces, so two commas
            // in a row give a blank line.
            if (!string.IsNullOrEmpty(strCallEnd))
                foreach (string item in strCallEnd.Split(','))
                    ListCallEnd.Items.Add(item.Trim());
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
