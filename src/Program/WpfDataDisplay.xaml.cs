/*
 * Shows the data table of a data record block in a grid window and can export it to an Excel file.
 * The constructor applies font settings and then queues the grid build on the dispatcher. While
 * that build runs, the preparing flag makes the export button do nothing. The export writes an
 * .xlsx file into the project directory and then opens it in Excel.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace VeldaTro.Britenix.Program
{
    /////////////////////////////////////////////////////////////////

    /// <summary>
    /// The Data Format
    /// </summary>
    public class ListViewTestsData
    {
        public System.Windows.Media.ImageSource TestImage { get; set; }
        public string Test { get; set; }
#pragma warning disable CA1720 // Identifier contains type name
        public string TestType { get; set; }
#pragma warning restore CA1720 // Identifier contains type name
        public string Value { get; set; }
        public string EndValue { get; set; }
    }

    /////////////////////////////////////////////////////////////////

    /// <summary>
    /// Interaktionslogik für WpfDataDisplay.xaml
    /// </summary>
    public partial class WpfDataDisplay : Window
    {
        private ProjectSettings psMain;
        private DataRecordBlock drb;

        /// <summary>
        /// Wraps DrawDataGrid so it can be passed to Dispatcher.BeginInvoke.
        /// </summary>
        internal delegate void InvokeDelegate();

        public WpfDataDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent has created DataGridView
        /// before its fonts are set.
        /// </summary>
        public WpfDataDisplay(ProjectSettings psMainIn, DataRecordBlock drbIn) : this()
        {
            drb = drbIn;
            psMain = psMainIn;
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            DataGridView.FontFamily = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            DataGridView.FontSize = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            // At Background priority, the grid is built only after queued work of higher priority,
            // such as layout and rendering, so the window can appear before the columns are
            // filled.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new InvokeDelegate(DrawDataGrid));
        }

        private void ExcelView_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks while DrawDataGrid is still adding columns and binding the source.
            if (!preparing)
                DataToExcel();
        }

        /// <summary>
        /// Show Grid with data
        /// </summary>
        private void DrawDataGrid()
        {
            //Busy Cursor
            Cursor cursor = this.Cursor;
            // Keeps the previous cursor so it can be restored after the build, whether or not it
            // failed.
            Cursor = Cursors.Wait;
            preparing = true;
            ////////////////////////
            try
            {
                //Serial
                DataGridTextColumn c0 = new DataGridTextColumn();
                c0.Header = AllTexts.CON_Serial_Name;
                c0.Binding = new Binding("Serial");
                DataGridView.Columns.Add(c0);

                // ColumnsInData runs parallel to PdpForData.Entries; for example, ColumnsInData[2]
                // = 5 binds entry 2 to DataTable column 5. A negative value skips the entry, and
                // only Data entries get a column.
                for (int i = 0; i < drb.PdpForData.Entries.Count; i++)
                {
                    int iPosition = drb.ColumnsInData[i];
                    if (iPosition >= 0)
                    {
                        Entry e = (Entry)drb.PdpForData.Entries[i];
                        if (e.EntryType is EntryTypes.Data)
                        {
                            c0 = new DataGridTextColumn();
                            c0.Header = e.Name;
                            string sName = drb.DataTable.Columns[iPosition].ColumnName;
                            // Square brackets make the binding use the DataRowView indexer by
                            // column name, so names containing spaces or dots still resolve.
                            sName = "[" + sName + "]";
                            c0.Binding = new Binding(sName);
                            DataGridView.Columns.Add(c0);
                        }
                    }
                }
                // Binding the table's DefaultView lets each row appear as a DataRowView that the
                // column paths can index.
                DataGridView.ItemsSource = drb.DataTable.DefaultView;
                ////////////////////////
            }
            catch (Exception exc)
            {
                // Columns added before the exception stay in the grid.
                System.Windows.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            preparing = false;
            Cursor = cursor;
        }

        bool preparing;

        private void DataToExcel()
        {
            DateTime dtNow = DateTime.Now;
            //nach Excel übertragen
            string sFileNameShort = AllTexts.CON_Name_Data + "_" + Environment.UserName + "_";
            // The timestamp has one-second resolution, so the file name changes each second.
            sFileNameShort += dtNow.ToString("yyyyMMdd_HHmmss");
            sFileNameShort += ".xlsx";
            string sFileNamefull = Path.Combine(drb.PdpForData.ProjectDirectory, sFileNameShort);
            DataTableOptions dto = new DataTableOptions()
            {
                Dtos = default(DataTableOutputScope),
                ColumnsOut = drb.ColumnsWithLocations(),
                StringsToNumbers = true
            };
            OpenXMLHandling.CreateExcelDocument(dto, drb.DataTable, sFileNamefull);
            // The file must already exist here, so the order of these two calls matters.
            OpenXMLHandling.ViewFileInExcel(psMain, sFileNamefull);
        }

        /////////////////////////////////////////////////////////////////
    }
}
