/*
 * Lets the user build an arithmetic table definition as text. The text is made of table
 * references, written as # plus a table name, and numeric constants, joined by +, -, * and /.
 * Buttons append one term at a time to the syntax text box. TextBoxArithSyntax_TextChanged runs
 * ArithCheckArithOK to set the status image and, unless the text is Faulty, has MakeTablesList
 * refilter which tables may be offered next. The first table named in the text fixes the row and
 * column response counts that every other offered table must match, and the caller reads the
 * result from StrNewSyntax.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// WpfArthmetic.xaml for helping define a table.
    /// </summary>
    public partial class WpfArithmetic : Window
    {
        /// <summary>
        /// Used for help calls, and passed to the syntax and reference checks and to the log
        /// window.
        /// </summary>
        private readonly ProjectDetailsPortable Pdp;
        /// <summary>
        /// Supplies this window's fonts and is passed on to the log window.
        /// </summary>
        private readonly ProjectSettings psMain;

        /// <summary>
        /// Source of all tables: names in the syntax are looked up here, and its TcList is the pool
        /// that MakeTablesList filters.
        /// </summary>
        private readonly TablesDetailsClassic tdc;
        /// <summary>
        /// Syntax given at construction; it fills the text box on load.
        /// </summary>
        private readonly string strOldSyntax;
        /// <summary>
        /// Any table contained in this list is skipped by MakeTablesList.
        /// </summary>
        private readonly List<TableClassic> selectedTablesList;
        /// <summary>
        /// The list of TCs to go into the ListView. Can't use a list, it has to be ObservableCollection.
        /// </summary>
        public ObservableCollection<TableClassic> tcChooseList;

        /// <summary>
        /// The resulting arithmetical string, to be used by <see cref="WpfTableMaker.xaml.cs"/>.
        /// </summary>
        public string StrNewSyntax;
        #region Initialisation

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="psMainIn"></param>
        /// <param name="pdpIn"></param>
        /// <param name="tdcIn"></param>
        /// <param name="selectedTablesListIn"></param>
        /// <param name="strOldSyntaxIn">The arithmetical syntax at the current time.</param>
        public WpfArithmetic(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, TablesDetailsClassic tdcIn, List<TableClassic> selectedTablesListIn,
            string strOldSyntaxIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            tdc = tdcIn;
            strOldSyntax = strOldSyntaxIn;
            // StrNewSyntax starts equal to the old syntax, so a close that finds the text Faulty
            // hands the old syntax back unchanged.
            StrNewSyntax = strOldSyntax;

            //set artificial tables list to the chosen tables list. Not used, apart from to ensure no tables chosen can then be selected.
            selectedTablesList = selectedTablesListIn;

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        /// <summary>
        /// The collection is created before MakeTablesList runs because that method clears and
        /// refills it. The text is set first so that the first table in the old syntax can restrict
        /// the list.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Closing += WpfArithmetic_Closing;
            tcChooseList = new ObservableCollection<TableClassic>();
            //get the tables list details
            TextBoxArithSyntax.Text = strOldSyntax;
            MakeTablesList();
        }

        /// <summary>
        /// Runs on every close, including Cancel and the title-bar close. StrNewSyntax therefore
        /// takes the current text whenever it is not Faulty, and that includes empty text
        /// (Incomplete) and the varies marker.
        /// </summary>
        private void WpfArithmetic_Closing(object sender, CancelEventArgs e)
        {
            if (ArithCheckArithOK(out _, out _) != TablePartStatus.Faulty)
                StrNewSyntax = TextBoxArithSyntax.Text;
        }

        #endregion Initialisation

        #region Event code

        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            Pdp.DoHelpCall("arithmetic_table_definition");
            rea.Handled = true;
        }

        /// <summary>
        /// Faulty text keeps the window open; ArithCheckArithOK has already shown the faulty image,
        /// and it shows a message only if an exception occurs.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (ArithCheckArithOK(out _, out _) != TablePartStatus.Faulty)
            {
                StrNewSyntax = TextBoxArithSyntax.Text;
                DialogResult = true;
                Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Rebuilds the tables offered in the list view. The syntax is split on spaces and the four
        /// operators, and the first # token whose name resolves through tdc.GetTable supplies row
        /// and column response counts, with a missing EntryRow or EntryCol counting as 0. A table
        /// from tdc.TcList is added only if it isn't syntax or special, an overlay, row-a-value or
        /// in selectedTablesList, and, when limits exist, only if both counts match. For example,
        /// "#Sales * 2" with Sales at 3 rows and 4 columns offers only tables with 3 rows and 4
        /// columns.
        /// </summary>
        private void MakeTablesList()
        {
            // The source is detached here and reattached at the end. Detaching it clears the
            // selection, so SetButtons below finds no selected table and turns the table buttons
            // off.
            ArithTablesList.ItemsSource = null;
            tcChooseList.Clear();
            SetButtons();
            int intRowLimit = 0;
            int intColLimit = 0;
            bool isHad = false;
            if (!string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text))
            {

                foreach (string chk in TextBoxArithSyntax.Text.Split(
                             new char[] { ' ', '/', '*', '+', '-' }))
                {
                    // A lone # gives no name and is skipped, as is any name that GetTable can't
                    // find.
                    if (chk.StartsWith("#") && (chk.Length > 1))
                    {
                        string strValueName = chk.Substring(1);
                        TableClassic tc = tdc.GetTable(strValueName);
                        if (tc != null)
                        {
                            int intCountRows = 0;
                            int intCountCols = 0;
                            if (tc.EntryRow != null)
                                intCountRows = tc.EntryRow.NumberOfResponses();
                            if (tc.EntryCol != null)
                                intCountCols = tc.EntryCol.NumberOfResponses();
                            if (!isHad)
                            {
                                isHad = true;
                                intRowLimit = intCountRows;
                                intColLimit = intCountCols;
                                // isHad is always false on reaching this point, so the loop stops
                                // at the first table that resolves, and later tables in the syntax
                                // set no limits.
                                break;
                            }
                        }
                    }
                }
            }

            foreach (TableClassic tc in tdc.TcList)
            {
                if (!tc.IsSyntaxOrSpecial && !tc.IsOverlay && !tc.IsRowAValue)
                {
                    if (selectedTablesList.Contains(tc))
                        continue;
                    // With no resolved table in the syntax, every remaining table is offered
                    // whatever its size.
                    if (isHad)
                    {
                        if (tc.EntryRow != null)
                        {
                            if (intRowLimit != tc.EntryRow.NumberOfResponses())
                                continue;
                        }
                        else if (intRowLimit != 0)
                            continue;
                        if (tc.EntryCol != null)
                        {
                            if (intColLimit != tc.EntryCol.NumberOfResponses())
                                continue;
                        }
                        else if (intColLimit != 0)
                            continue;
                    }
                    tcChooseList.Add(tc);
                }
            }
            ArithTablesList.ItemsSource = tcChooseList;
        }

        /// <summary>
        /// With empty syntax only the Add buttons can be on, because the first term takes no
        /// leading operator and the other operations append one. Table Add needs a selection and
        /// constant Add needs non-blank constant text. Once there is syntax, all four table buttons
        /// follow the selection and all four constant buttons follow the constant text.
        /// </summary>
        private void SetButtons()
        {
            if (string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text))
            {
                if (ArithTablesList.SelectedItem == null)
                    ButtonTableAdd.IsEnabled = false;
                else
                    ButtonTableAdd.IsEnabled = true;
                //all others false
                ButtonTableSubtract.IsEnabled = false;
                ButtonTableDivide.IsEnabled = false;
                ButtonTableMultiply.IsEnabled = false;

                if (string.IsNullOrWhiteSpace(TextBoxConst.Text))
                    ButtonConstAdd.IsEnabled = false;
                else
                    ButtonConstAdd.IsEnabled = true;
                ButtonConstSubtract.IsEnabled = false;
                ButtonConstDivide.IsEnabled = false;
                ButtonConstMultiply.IsEnabled = false;
            }
            else
            {
                if (ArithTablesList.SelectedItem == null)
                {
                    ButtonTableAdd.IsEnabled = false;
                    ButtonTableSubtract.IsEnabled = false;
                    ButtonTableDivide.IsEnabled = false;
                    ButtonTableMultiply.IsEnabled = false;
                }
                else
                {
                    ButtonTableAdd.IsEnabled = true;
                    ButtonTableSubtract.IsEnabled = true;
                    ButtonTableDivide.IsEnabled = true;
                    ButtonTableMultiply.IsEnabled = true;
                }
                if (string.IsNullOrWhiteSpace(TextBoxConst.Text))
                {
                    ButtonConstAdd.IsEnabled = false;
                    ButtonConstSubtract.IsEnabled = false;
                    ButtonConstDivide.IsEnabled = false;
                    ButtonConstMultiply.IsEnabled = false;
                }
                else
                {
                    ButtonConstAdd.IsEnabled = true;
                    ButtonConstSubtract.IsEnabled = true;
                    ButtonConstDivide.IsEnabled = true;
                    ButtonConstMultiply.IsEnabled = true;
                }
            }
        }

        private void ArithTablesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetButtons();
        }

        private void TextBoxConst_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// Empty text counts as Incomplete rather than Faulty, so it passes both the OK check and
        /// the closing check.
        /// </summary>
        private void ButtonArithClear_Click(object sender, RoutedEventArgs e)
        {
            TextBoxArithSyntax.Text = "";
        }

        /// <summary>
        /// Empty syntax gets just the reference, e.g. "#Sales"; otherwise " + #Sales" is appended.
        /// The constant box is emptied after each append.
        /// </summary>
        private void ButtonTableAdd_Click(object sender, RoutedEventArgs e)
        {
            if (CheckChosenTable(out TableClassic tc))
            {
                if (string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text))
                    TextBoxArithSyntax.Text = "#" + tc.StrName;
                else
                    TextBoxArithSyntax.Text += " + #" + tc.StrName;
                TextBoxConst.Text = "";
            }
        }

        /// <summary>
        /// Always appends with a leading operator; SetButtons enables this button only when the
        /// syntax is non-empty.
        /// </summary>
        private void ButtonTableSubtract_Click(object sender, RoutedEventArgs e)
        {
            if (CheckChosenTable(out TableClassic tc))
            {
                TextBoxArithSyntax.Text += " - #" + tc.StrName;
                TextBoxConst.Text = "";
            }
        }

        private void ButtonTableMultiply_Click(object sender, RoutedEventArgs e)
        {
            if (CheckChosenTable(out TableClassic tc))
            {
                TextBoxArithSyntax.Text += " * #" + tc.StrName;
                TextBoxConst.Text = "";
            }
        }

        private void ButtonTableDivide_Click(object sender, RoutedEventArgs e)
        {
            if (CheckChosenTable(out TableClassic tc))
            {
                TextBoxArithSyntax.Text += " / #" + tc.StrName;
                TextBoxConst.Text = "";
            }
        }

        /// <summary>
        /// The constant is written back with double.ToString in the current culture, so a typed
        /// 2.50 is appended as 2.5.
        /// </summary>
        private void ButtonConstAdd_Click(object sender, RoutedEventArgs e)
        {
            if (CheckConstant(out double cons))
            {
                if (string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text))
                    TextBoxArithSyntax.Text = cons.ToString();
                else
                    TextBoxArithSyntax.Text += " + " + cons.ToString();
                TextBoxConst.Text = "";
            }
        }

        private void ButtonConstSubtract_Click(object sender, RoutedEventArgs e)
        {
            if (CheckConstant(out double cons))
            {
                TextBoxArithSyntax.Text += " - " + cons.ToString();
                TextBoxConst.Text = "";
            }
        }

        /// <summary>
        /// Zero is refused for multiplying as well as dividing, with the same message used for an
        /// unparsable constant.
        /// </summary>
        private void ButtonConstMultiply_Click(object sender, RoutedEventArgs e)
        {
            if (CheckConstant(out double cons))
            {
                if (cons == 0.0)
                {
                    MessageBox.Show(AllTexts.ERR_Arith_ConstFirst, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                TextBoxArithSyntax.Text += " * " + cons.ToString();
                TextBoxConst.Text = "";
            }
        }

        private void ButtonConstDivide_Click(object sender, RoutedEventArgs e)
        {
            if (CheckConstant(out double cons))
            {
                if (cons == 0.0)
                {
                    MessageBox.Show(AllTexts.ERR_Arith_ConstFirst, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                TextBoxArithSyntax.Text += " / " + cons.ToString();
                TextBoxConst.Text = "";
            }
        }

        /// <summary>
        /// Parses the constant box with double.TryParse in the current culture. On failure it shows
        /// the message and returns false, leaving constant at 0.
        /// </summary>
        private bool CheckConstant(out double constant)
        {
            if (double.TryParse(TextBoxConst.Text, out constant))
                return true;
            else
            {
                MessageBox.Show(AllTexts.ERR_Arith_ConstFirst, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// The cast holds because the list view's source is tcChooseList, which holds only
        /// TableClassic items. With no selection it shows the message and returns false, with tc
        /// null.
        /// </summary>
        private bool CheckChosenTable(out TableClassic tc)
        {
            if (ArithTablesList.SelectedItem != null)
            {
                tc = (TableClassic)ArithTablesList.SelectedItem;
                return true;
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Arith_TableFirst, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                tc = null;
                return false;
            }
        }

        /// <summary>
        /// Each edit reruns the checks and updates the status image. The list is refiltered only
        /// when the text isn't Faulty, so while a half-typed expression is Faulty the list keeps
        /// its last filtering.
        /// </summary>
        private void TextBoxArithSyntax_TextChanged(object sender, RoutedEventArgs e)
        {
            if (ArithCheckArithOK(out _, out _) != TablePartStatus.Faulty)
                MakeTablesList();
        }

        /// <summary>
        /// Blank text and the varies marker return before any check runs, leaving the log empty, so
        /// no log window opens for them.
        /// </summary>
        private void ButtonDefArith_Click(object sender, RoutedEventArgs e)
        {
            //Check the syntax, then show the user the log if it has any entries.
            ArithCheckArithOK(out _, out EntryLog elog);
            if (elog.HasContents)
            {
                Window wd = new Library.WpfLog(Pdp, psMain, elog, null)
                {
                    Owner = this
                };
                wd.ShowDialog();
            }
        }

        /// <summary>
        /// Classifies the syntax text and sets the definition image to match. Blank text gives
        /// Incomplete and the varies marker gives Varies, both with the faulty image and tac null.
        /// Otherwise the text is parsed into a TableArithCollection and checked for syntax and for
        /// references against tdc, with entries written to elLog. The result is Complete with the
        /// OK image only when DefinitionStatus is Aok, and Faulty otherwise. Any exception is shown
        /// in a message box and also counts as Faulty.
        /// </summary>
        private TablePartStatus ArithCheckArithOK(out TableArithCollection tac, out EntryLog elLog)
        {
            tac = null;
            elLog = new EntryLog(null, null);
            try
            {
                string strArithSyn = TextBoxArithSyntax.Text;
                if (string.IsNullOrWhiteSpace(strArithSyn))
                {
                    ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                    return TablePartStatus.Incomplete;
                }
                if (string.Compare(strArithSyn, AllTexts.INF_List_Varies) == 0)
                {
                    ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                    return TablePartStatus.Varies;
                }
                tac = new TableArithCollection(strArithSyn);

                string tcName = AllTexts.INF_Table_Arithmetic;
                CheckTablesClass.CheckTableArithSyntax(elLog, Pdp, tcName, 0, tac);
                CheckTablesClass.CheckTableArithRefs(elLog, Pdp, tdc, tcName, 0, tac, out _, out _);
                if (tac.DefinitionStatus == DefStatus.Aok)
                {
                    ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");
                    return TablePartStatus.Complete;
                }
                //else 
                ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");
                return TablePartStatus.Faulty;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return TablePartStatus.Faulty;
            }
        }

        private void RemoveFromListView(int numRows, int numCols)
        {
            foreach (TableClassic tc in tdc.TcList)
            {
                int intCountRows, intCountCols;
                intCountRows = tc.EntryRow.NumberOfResponses();
                intCountCols = tc.EntryCol.NumberOfResponses();
                if ((intCountRows != numRows) && (intCountCols != numCols))
                    ArithTablesList.Items.Remove(tc.StrName);
            }
            ArithTablesList.UpdateLayout();
        }
        #endregion Event code
    }
}
