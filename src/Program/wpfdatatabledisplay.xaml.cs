/*
 * Shows a copy of a DataTable in a WPF DataGrid and can save it as a CSV file. The main
 * constructor copies the table, doubles the first underscore of each column name for display, and
 * queues DrawDataGrid on the dispatcher to bind the grid. FileSave_Click saves a second copy with
 * those underscores undoubled, starts the saved file and closes the window.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for <see cref="WpfDataTableDisplay"/>. Show a datatable in a <see cref="System.Windows.Controls.DataGrid"/>.
    /// </summary>
    public partial class WpfDataTableDisplay : Window
    {
        //explicit delegate for drawing the grid later through the dispatcher.
        internal delegate void InvokeDelegate();
        #region Initialisation
        private ProjectDetailsPortable Pdp;
        private ProjectSettings psMain;
        private DataTable dt;
        /// <summary>
        /// Counter that is raised while InitializeComponent or DrawDataGrid runs and lowered
        /// afterwards.
        /// </summary>
        private int drawing = 0;

        /// <summary>
        /// Parameterless constructor, also called by the standard constructor.
        /// </summary>
        public WpfDataTableDisplay()
        {
            drawing++;
            InitializeComponent();
            drawing--;
        }

        /// <summary>
        /// Constructor code, the standard use of this window.
        /// </summary>
        /// <param name="pdpIn">Portable details</param>
        /// <param name="psMainIn">Project settings</param>
        /// <param name="dtIn">The <see cref="DataTable"/> to draw</param>
        public WpfDataTableDisplay(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, DataTable dtIn)
            : this()
        {
            Pdp = pdpIn;
            psMain = psMainIn;
            // Copied so that the column renaming below never touches the caller's table.
            dt = dtIn.Copy();
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            DataGridView.FontFamily = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            DataGridView.FontSize = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            //double the first underscore in each column name.
            foreach (DataColumn dc in dt.Columns)
            {
                // WPF treats an underscore in header text as an access-key marker, and a doubled
                // one shows as a single underscore; for example, Total_Cost is renamed
                // Total__Cost.
                int index = dc.ColumnName.IndexOf('_');
                if (index >= 0)
                    dc.ColumnName = dc.ColumnName.Substring(0, index) + "__" + dc.ColumnName.Substring(index + 1);
            }
            //draw the grid later, at background priority.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new InvokeDelegate(DrawDataGrid));
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs erea)
        {
            Pdp.DoHelpCall("csv_data_display");
            erea.Handled = true;
        }

        /// <summary>
        /// Binds the grid to the table's default view under a wait cursor, and AutoGenerateColumns
        /// creates one column per DataColumn. A failure is reported in a message box, and the old
        /// cursor is restored either way.
        /// </summary>
        private void DrawDataGrid()
        {
            Cursor cOld = this.Cursor;
            this.Cursor = Cursors.Wait;
            drawing++;
            try
            {
                DataGridView.AutoGenerateColumns = true;
                DataGridView.ItemsSource = dt.DefaultView;
            }
            catch (Exception ex)
            {
                //MessageBoxImage defaults to None.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing--;
            this.Cursor = cOld;
        }

        #endregion Initialisation

        #region Private routines
        /// <summary>
        /// Saves a fresh copy of the table, so the doubled underscores used for display stay in dt.
        /// </summary>
        private void FileSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog
            {
                Title = AllTexts.INF_File_Create,
                CheckPathExists = true,
                ValidateNames = true,
                FileName = "Data list.csv",
                InitialDirectory = psMain.ProjectFolder,
                Filter = "Comma separated value file|*.csv",
                DefaultExt = "csv"
            };
            if (sfd.ShowDialog() != true)
                return;
            string strCSVFile = sfd.FileName; //gets the whole path too.
            if (string.IsNullOrWhiteSpace(strCSVFile))
                return;
            SpreadFileDetails sfInUse = new SpreadFileDetails(false);
            sfInUse.DtInUse = dt.Copy();
            foreach (DataColumn dc in sfInUse.DtInUse.Columns)
            {
                // Removes the first underscore to undo the doubling: in Total__Cost it is found at
                // index 5, and the name becomes "Total" + "_Cost" = Total_Cost. Names without an
                // underscore are left alone.
                int index = dc.ColumnName.IndexOf('_');
                if (index >= 0)
                    dc.ColumnName = dc.ColumnName.Substring(0, index) + dc.ColumnName.Substring(index + 1);
            }
            sfInUse.StrFullFileName = strCSVFile;
            HandleSpread.SaveDataToCSV(sfInUse, CSVSaveType.FileListings);
            // The saved file is started through Process with its path in quotes, and then the
            // window closes.
            Process pr = new Process();
            pr.StartInfo.FileName = "\"" + strCSVFile + "\"";
            pr.Start();
            this.Close();
        }

        #endregion Private routines
    }
}
