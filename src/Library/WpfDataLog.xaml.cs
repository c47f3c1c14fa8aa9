using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Shows the items of a DataLog: record, entry, fault and value, one per line.
    /// </summary>
    public partial class WpfDataLog : Window
    {
        public WpfDataLog(ProjectSettings psMain, DataLog log)
        {
            InitializeComponent();
            Title = string.IsNullOrEmpty(log.Title) ? AllTexts.INF_Banner_Information : log.Title;
            TextDetail.Text = log.Detail;
            foreach (DataLogItem item in log.Items)
                ListLog.Items.Add(item.ToString(log.FirstIsRowNum));
            if (log.ItemsDropped > 0)
                ListLog.Items.Add("... " + log.ItemsDropped + " more");
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
