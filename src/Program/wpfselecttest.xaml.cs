/*
 * Lets the user build one logic test, a DefTestEntry or one of its subclasses, for a chosen
 * project entry. The test can check for blank or undefined, equality with one value, less or more,
 * a range, single or multi choice, or a comparison with a second entry. The constructor stores the
 * settings, the entry list, the entry and any existing test `dte`. Window_Loaded wires the
 * handlers and queues DoStart, which runs ShowStart (enables radio buttons for the entry's type
 * and presets them from `dte`), then ShowControls (shows the inputs for the checked button), then
 * ShowResponses (fills the response list). While these methods write to controls, the `showing`
 * flag is set, so the change handlers this triggers return at once; SelectResponses and
 * GetSelectedResponses keep the numeric boxes and the list selection in step through fromLong and
 * toLong. OK, Enter or a double click call MakeNewTest, which leaves the result in dteNew and
 * closes with DialogResult true only when a test was built.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfSelectTest.xaml
    /// </summary>
    public partial class WpfSelectTest : Window
    {
        /// <summary>
        /// Project settings; they supply the window and list fonts and are passed on to every
        /// WpfEntryChoose dialog opened from here.
        /// </summary>
        private ProjectSettings psMain;
        /// <summary>
        /// Project entries; used to look up entries by name for ChangeEntry, ChangeCompareEntry and
        /// ShowControls, and to open local help.
        /// </summary>
        private ProjectDetailsPortable Pdp;
        /// <summary>
        /// Passed unchanged to each WpfEntryChoose dialog.
        /// </summary>
        private string sNameInside;
        /// <summary>
        /// The entry being tested; every Show method and MakeNewTest branch on its type, and
        /// ChangeEntry replaces it with the user's new choice.
        /// </summary>
        private Entry entry;
        /// <summary>
        /// Second entry for compare tests; null until ChangeCompareEntry or ShowControls sets it,
        /// and MakeNewTest reads its Name for all three compare buttons.
        /// </summary>
        private Entry entryCompare;
        /// <summary>
        /// Incoming test used to preset the controls in ShowStart and ShowControls;
        /// ChangeCompareEntry may rename its compare entry or replace it with a new compare test.
        /// It is never the result returned to the caller.
        /// </summary>
        private DefTestEntry dte;
        /// <summary>
        /// Result read by the caller once the dialog closes; MakeNewTest resets it to null at each
        /// call and leaves it null when no test can be built from the controls.
        /// </summary>
        internal DefTestEntry dteNew;
        /// <summary>
        /// Rows bound to listViewResponses; row i-1 holds response number i, so a 1-based response
        /// number n is always looked up as lvstds[n - 1].
        /// </summary>
        public ObservableCollection<ListViewSelectTestData> lvstds;
        /// <summary>
        /// Re-entrancy guard: true while code writes to controls, so every checked, value and
        /// selection handler returns without acting on its own echoes.
        /// </summary>
        private bool showing;
        /// <summary>
        /// Negative-test flag; it mirrors checkBoxNegative, is passed to every test MakeNewTest
        /// builds and switches the row prefix in ShowResponses.
        /// </summary>
        private bool isNot;
        /// <summary>
        /// Lower and upper 1-based response numbers (or integer values) that the list selection and
        /// the numeric boxes share; SelectResponses and ShowResponses select every row from
        /// fromLong to toLong inclusive.
        /// </summary>
        private Int64 fromLong;
        private Int64 toLong;
        /// <summary>
        /// Float bounds loaded from a float test in `dte` to fill the numeric boxes; they are not
        /// read back when building the new test.
        /// </summary>
        private Double fromFloat;
        private Double toFloat;

        /// <summary>
        /// Parameterless form needed by XAML; it only builds the controls and leaves every field at
        /// its default, so the parameterised constructor chains to it first.
        /// </summary>
        public WpfSelectTest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// select a test to set an entry or filter
        /// </summary>
        /// <param name="psMainIn">project settings</param>
        /// <param name="pdpIn">entries</param>
        /// <param name="sNameInsideIn">entry for show</param>
        /// <param name="entryIn">entry for test</param>
        /// <param name="dteIn">test entry</param>
        public WpfSelectTest(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, string sNameInsideIn,
                                Entry entryIn, DefTestEntry dteIn)
            : this()
        {
            // Store the inputs before anything else, because the font calls below read psMain and
            // Window_Loaded reads the rest.
            psMain = psMainIn;
            Pdp = pdpIn;
            sNameInside = sNameInsideIn;
            entry = entryIn;
            dte = dteIn;

            // The general font covers the whole window; the list view gets its own list font later
            // in Window_Loaded.
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // List fonts are applied here on load, separately from the window font set in the
            // constructor.
            listViewResponses.FontFamily = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            listViewResponses.FontSize = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);

            // The row collection is created on load, so ShowResponses, SelectResponses and the
            // scrolling code depend on Window_Loaded having run.
            lvstds = new ObservableCollection<ListViewSelectTestData>();
            // The numeric boxes raise their own change event; both handlers ignore changes made
            // while `showing` is true.
            numericUpDownFrom.OnNumericUpDownValueChanged += new WpfNumericUpDown.NumericUpDownValueChanged(numericUpDownFrom_ValueChanged);
            numericUpDownTo.OnNumericUpDownValueChanged += new WpfNumericUpDown.NumericUpDownValueChanged(numericUpDownTo_ValueChanged);
            this.PreviewKeyDown += new KeyEventHandler(WpfSelectTest_PreviewKeyDown);
            listViewResponses.MouseDoubleClick += new MouseButtonEventHandler(listViewResponses_MouseDoubleClick);

            // BeginInvoke queues DoStart on the dispatcher, so setup runs after this handler has
            // returned rather than inside it.
            Dispatcher.BeginInvoke(new Action(DoStart));
        }

        /// <summary>
        /// The order matters: ShowStart enables and checks the radio buttons that ShowControls
        /// reads, and ShowControls sets the list SelectionMode that ShowResponses uses to choose
        /// between adding to SelectedItems and setting SelectedItem.
        /// </summary>
        private void DoStart()
        {
            // start it
            ShowStart();
            // listview and controls
            ShowControls();
            ShowResponses();
        }

        /// <summary>
        /// key pressed in window
        /// </summary>
        void WpfSelectTest_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Because of the short-circuit, MakeNewTest runs only for Enter; when it fails, it has
            // already shown its message, the key stays unhandled and the window stays open.
            if ((e.Key == Key.Enter) && (MakeNewTest(true)))
            {
                // test is made
                DialogResult = true;
                // Marks Enter as handled so the focused control does not act on it as well.
                e.Handled = true;
                Close();
            }
        }

        /// <summary>
        /// Same acceptance path as Enter: the window closes only when MakeNewTest returns true.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (MakeNewTest(true))
            {
                // test is made
                DialogResult = true;
                Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel returns false; dteNew may still hold a test built earlier by ChangeEntry or
            // ChangeCompareEntry, so the caller must check DialogResult before reading it.
            DialogResult = false;
            Close();
        }

        // help
        // cmd exec
        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            // local help
            Pdp.DoHelpCall("select_test");
            // Stops the help command from routing further once the help call is made.
            rea.Handled = true;
        }

        private void buttonChangeEntry_Click(object sender, RoutedEventArgs e)
        {
            // Swaps the tested entry through a chooser dialog and resets the whole form for it.
            ChangeEntry();
        }

        private void buttonCompare_Click(object sender, RoutedEventArgs e)
        {
            // Chooses or changes the second entry used by the compare tests.
            ChangeCompareEntry();
        }

        // negative test
        private void checkBoxNegative_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Flipping the negative box updates isNot and redraws: ShowResponses rebuilds the rows
            // so that their prefix matches, for example "/n3" instead of "/3".
            if (!showing)
            {
                isNot = (Boolean)checkBoxNegative.IsChecked;
                ShowControls();
                ShowResponses();
            }
        }

        // any choice here
        private void radioButtonBlank_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Each radio button only re-lays out the inputs through ShowControls; the test itself
            // is not built until MakeNewTest runs.
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonUndefined_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonOne_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonLess_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonMore_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonRange_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonSingle_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonMulti_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                ShowControls();
            }
        }

        private void radioButtonCompareEqual_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                // After the layout changes, the handler ensures a compare entry exists: if there
                // is no incoming test, or the incoming test is not a compare test, the chooser
                // opens at once so entryCompare is set before MakeNewTest reads its Name.
                ShowControls();

                // is compare entry in the DefTest? no - choose something
                // otherwise convert compare entry to new type of test
                if ((Boolean)radioButtonCompareEqual.IsChecked)
                {
                    // When `dte` already compares, ShowControls has just loaded entryCompare from
                    // its stored name, so no chooser is needed; the IsChecked test limits this to
                    // the button being checked.
                    if ((dte == null) || (!dte.TestRefersToEntryCompare))
                    {
                        ChangeCompareEntry();
                    }
                }
            }
        }

        private void radioButtonCompareLess_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                // Same pattern as the equal compare: re-lay out, then make sure a compare entry is
                // chosen.
                ShowControls();

                // is compare entry in the DefTest? no - do something
                // otherwise convert compare entry to new type of test
                if ((Boolean)radioButtonCompareLess.IsChecked)
                {
                    if ((dte == null) || (!dte.TestRefersToEntryCompare))
                    {
                        ChangeCompareEntry();
                    }
                }
            }
        }

        private void radioButtonCompareMore_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                // Same pattern as the equal compare: re-lay out, then make sure a compare entry is
                // chosen.
                ShowControls();

                // is compare entry in the DefTest? no - do something
                // otherwise convert compare entry to new type of test
                if ((Boolean)radioButtonCompareMore.IsChecked)
                {
                    if ((dte == null) || (!dte.TestRefersToEntryCompare))
                    {
                        ChangeCompareEntry();
                    }
                }
            }
        }

        // numericUpDown
        private void numericUpDownFrom_ValueChanged(object sender, EventArgs ea)
        {
            // Only list-based entries link the from box to the list; for value entries, changing
            // the number does nothing here and is read only by MakeNewTest.
            if (!showing)
            {
                if (entry.HasResponseFromList)
                {
                    try
                    {
                        // The box value is taken as a 1-based response number; any failure in the
                        // cast or the selection below is caught and ignored, and the previous
                        // values stay.
                        fromLong = (Int64)numericUpDownFrom.Value;
                        // if one choice then from = to
                        if (!(Boolean)radioButtonRange.IsChecked)
                        {
                            toLong = fromLong;
                        }

                        // sets it
                        SelectResponses(true);

                        // scrolls to position - should have been set in SelectResponses
                        if ((fromLong > 0) && (fromLong <= lvstds.Count))
                        {
                            // Response numbers are 1-based, so response 3 scrolls to lvstds[2];
                            // out-of-range numbers skip the scroll.
                            listViewResponses.ScrollIntoView(lvstds[(int)fromLong - 1]);
                        }
                    }
                    catch
                    {
                        // do nothing
                    }
                }
            }
        }

        private void numericUpDownTo_ValueChanged(object sender, EventArgs ea)
        {
            if (!showing)
            {
                if (entry.HasResponseFromList)
                {
                    try
                    {
                        // Only the upper bound changes; if it drops below fromLong, the selection
                        // loop runs zero times and the cleared list shows nothing selected, while
                        // MakeNewTest later rejects the range.
                        toLong = (Int64)numericUpDownTo.Value;

                        // sets it
                        SelectResponses(true);

                        // scrolls to position
                        if ((toLong > 0) && (toLong <= lvstds.Count))
                        {
                            // Scrolls the last row of the range into view, using the same 1-based
                            // to 0-based step as the from box.
                            listViewResponses.ScrollIntoView(lvstds[(int)toLong - 1]);
                        }
                    }
                    catch
                    {
                        // do nothing
                    }
                }
            }
        }

        // listview
        private void listViewResponses_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // User selection changes are copied back into fromLong, toLong and the numeric boxes;
            // changes made by code are skipped by the guard.
            if (!showing)
            {
                GetSelectedResponses();
            }
        }

        private void listViewResponses_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            if (!showing)
            {
                // Double click is a shortcut to accept, handled in ResponsesDouble.
                ResponsesDouble();
            }
        }

        /// <summary>
        /// make new DefTestEntry
        /// </summary>
        /// <param name="ShowError"></param>
        /// <returns></returns>
        private Boolean MakeNewTest(Boolean ShowError)
        {
            // The first checked radio button in the if-chain decides the test type, and an entry
            // type that does not fit that button leaves dteNew null. ShowError controls only the
            // "nothing chosen" message; the backwards-range and exception messages always show.
            // Returns true exactly when dteNew was set.
            String sChosenEntry;

            // pickup test
            try
            {
                // Cleared first so a test from an earlier call cannot survive a failed or empty
                // build.
                dteNew = null;

                // variable first - no options to select
                if (entry.EntryType == EntryTypes.VARIABLE)
                {
                    // Variables skip the radio buttons entirely and always get an equal-to-1 test,
                    // made integer.
                    DefTestValue dtvTest = new DefTestValue(entry.Name, isNot,
                        DefTestTypes.DEFAULT_TEST_VALUE_EQUAL, 1);
                    dtvTest.DefToInteger();
                    dteNew = dtvTest;
                }
                else
                {
                    // any entry type now, not compare etc
                    if ((Boolean)radioButtonBlank.IsChecked)
                    {
                        // Blank and undefined tests carry no value, only the entry name, the
                        // negative flag and the type.
                        dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.DEFAULT_TEST_BLANK);
                    }
                    else if ((Boolean)radioButtonUndefined.IsChecked)
                    {
                        dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.DEFAULT_TEST_UNDEFINED);
                    }
                    else if ((Boolean)radioButtonOne.IsChecked)
                    {
                        // number or character?
                        if (entry.HasResponseFromList)
                        {
                            DefTestValue dtv = new DefTestValue(
                                    entry.Name, isNot, DefTestTypes.DEFAULT_TEST_VALUE_EQUAL, (Double)numericUpDownFrom.Value);
                            dtv.DefToInteger();
                            dteNew = dtv;
                        }
                        else if (entry.HasResponseAsValue)
                        {
                            // Value answers keep a fractional part only when the answer type is
                            // FLOAT; every other value type is made integer.
                            DefTestValue dtv = new DefTestValue(
                                    entry.Name, isNot, DefTestTypes.DEFAULT_TEST_VALUE_EQUAL, (Double)numericUpDownFrom.Value);
                            if (entry.AnswerType != AnswerType.FLOAT)
                            {
                                dtv.DefToInteger();
                            }
                            dteNew = dtv;
                        }
                        else if (entry.AnswerType == AnswerType.STRING)
                        {
                            // String answers compare against the text box content, taken as typed.
                            sChosenEntry = textBoxChars.Text;
                            dteNew = new DefTestCharacter(
                                    entry.Name, isNot, sChosenEntry);
                        }
                    }
                    else if ((Boolean)radioButtonLess.IsChecked)
                    {
                        // Less is built only for value answers; for any other entry, dteNew stays
                        // null and the "nothing" message follows.
                        if (entry.HasResponseAsValue)
                        {
                            DefTestValue dtv = new DefTestValue(
                                    entry.Name, isNot, DefTestTypes.DEFAULT_TEST_VALUE_LESS, (Double)numericUpDownFrom.Value);
                            if (entry.AnswerType != AnswerType.FLOAT)
                            {
                                dtv.DefToInteger();
                            }
                            dteNew = dtv;
                        }
                    }
                    else if ((Boolean)radioButtonMore.IsChecked)
                    {
                        // More follows the same rule as Less: value answers only, integer unless
                        // FLOAT.
                        if (entry.HasResponseAsValue)
                        {
                            DefTestValue dtv = new DefTestValue(
                                    entry.Name, isNot, DefTestTypes.DEFAULT_TEST_VALUE_MORE, (Double)numericUpDownFrom.Value);
                            if (entry.AnswerType != AnswerType.FLOAT)
                            {
                                dtv.DefToInteger();
                            }
                            dteNew = dtv;
                        }
                    }
                    else if ((Boolean)radioButtonRange.IsChecked)
                    {
                        // A backwards range, for example from 5 and to 3, is refused with its own
                        // message and false, before any test is built and whatever ShowError says.
                        if (numericUpDownFrom.Value > numericUpDownTo.Value)
                        {
                            // backwards - 
                            MessageBox.Show(AllTexts.ERR_Range_Backwards, AllTexts.INF_Banner_Request,
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }

                        // response in range
                        if (entry.HasResponseFromList)
                        {
                            // The range constructor takes the two bounds and no test type; list
                            // answers are always made integer.
                            DefTestValue dtv = new DefTestValue(
                                    entry.Name, isNot, (Double)numericUpDownFrom.Value, (Double)numericUpDownTo.Value);
                            dtv.DefToInteger();
                            dteNew = dtv;
                        }
                        else if (entry.HasResponseAsValue)
                        {
                            // Value ranges keep fractions only for FLOAT answers.
                            DefTestValue dtv = new DefTestValue(
                                    entry.Name, isNot, (Double)numericUpDownFrom.Value, (Double)numericUpDownTo.Value);
                            if (entry.AnswerType != AnswerType.FLOAT)
                            {
                                dtv.DefToInteger();
                            }
                            dteNew = dtv;
                        }
                    }
                    else if ((Boolean)radioButtonSingle.IsChecked)
                    {
                        // single or multi depend on answer type - or not select
                        if (entry.AnswerType == AnswerType.CHOICE_RESPONSES)
                        {
                            // Single and multi tests exist only for CHOICE_RESPONSES answers;
                            // otherwise nothing is built.
                            dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.DEFAULT_TEST_SINGLE);
                        }
                    }
                    else if ((Boolean)radioButtonMulti.IsChecked)
                    {
                        // single or multi depend on answer type - or not select
                        if (entry.AnswerType == AnswerType.CHOICE_RESPONSES)
                        {
                            dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.DEFAULT_TEST_MULTI);
                        }
                    }
                    else if ((Boolean)radioButtonCompareEqual.IsChecked)
                    {
                        // Compare tests take only the second entry's name; if entryCompare is
                        // still null, the access throws, the catch below shows the message and the
                        // method returns false.
                        DefTestValueCompare dtvc =
                            new DefTestValueCompare(
                                entry.Name, isNot, DefTestTypes.DEFAULT_TEST_COMPARE_EQUAL,
                                entryCompare.Name);
                        dteNew = dtvc;
                    }
                    else if ((Boolean)radioButtonCompareLess.IsChecked)
                    {
                        DefTestValueCompare dtvc =
                            new DefTestValueCompare(
                                entry.Name, isNot, DefTestTypes.DEFAULT_TEST_COMPARE_LESS,
                                entryCompare.Name);
                        dteNew = dtvc;
                    }
                    else if ((Boolean)radioButtonCompareMore.IsChecked)
                    {
                        DefTestValueCompare dtvc =
                            new DefTestValueCompare(
                                entry.Name, isNot, DefTestTypes.DEFAULT_TEST_COMPARE_MORE,
                                entryCompare.Name);
                        dteNew = dtvc;
                    }
                }

                // any test? or not chosen - should not be post user input so no warning
                if ((dteNew == null) && (ShowError))
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request,
                                            MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception e)
            {
                // Any exception during the build is shown and leaves dteNew null unless it was
                // already assigned, so the return value follows dteNew.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request,
                            MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Success is judged only by whether a test object exists.
            if (dteNew == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The user picks any entry usable in logic, with the current entry preselected; the form
        /// is then rebuilt for it by ShowStart, ShowControls and ShowResponses in that order. `dte`
        /// is kept, so ShowStart presets the new entry from the old test wherever the types fit.
        /// </summary>
        private void ChangeEntry()
        {
            // throw away any test just wanting entry only

            MakeNewTest(false);

            // The MakeNewTest call above refreshes dteNew from the current controls without the
            // "nothing chosen" message, before the entry can change.
            try
            {
                // get Entry
                String sEntryName = entry.Name;
                WpfEntryChoose.EntryChooseTypes ect = WpfEntryChoose.EntryChooseTypes.AnyUsableInLogic;
                WpfEntryChoose ecd =
                    new WpfEntryChoose(psMain, Pdp, ect, 0, sEntryName, sNameInside);
                // Owner keeps the chooser above this window and ties it to this dialog.
                ecd.Owner = this;
                Boolean? bDialogResult = ecd.ShowDialog();
                // A null or false result counts as cancel, and the entry stays as it was.
                if (bDialogResult != true)
                {
                    // cancel
                    return;
                }

                // get Entry from listview - base 0 have to allow for Questions_ Variables_ etc headers
                String sChosenEntry = ((ListViewEntryChooseData)ecd.listViewEntryChoose.SelectedItems[0]).Entry_Name;
                // EntryFindEntryBase1 gives a 1-based position, with 0 or less meaning not found;
                // a result of 4 picks Entries[3], and a missing name leaves the entry unchanged.
                int iRet = Pdp.EntryFindEntryBase1(sChosenEntry);
                if (iRet <= 0)
                {
                    // some error some time
                    return;
                }

                entry = Pdp.Entries[iRet - 1];

                // Full reset in the order DoStart uses, because the new entry may enable different
                // buttons, bounds and list rows.
                ShowStart();
                ShowControls();
                ShowResponses();
            }
            catch (Exception e)
            {
                // Errors, including an empty chooser selection, are shown and leave the form as it
                // was.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, 
                                MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // if so change it
        private void ChangeCompareEntry()
        {
            // Opens the chooser limited to entries usable in arithmetic, stores the pick in
            // entryCompare, then updates `dte`. An existing compare test is renamed; any other
            // test is converted to a compare test that keeps its entry name, negative flag and
            // direction. With no test, a new equal compare is made. Finally the labels are updated
            // and dteNew is rebuilt.
            try
            {
                // get Entry in test already but may be compare Entry name
                String sEntryName = entry.Name;
                // The chooser preselects the current compare entry when there is one; the cast
                // relies on compare tests being DefTestValueCompare objects.
                if ((dte != null) && (dte.TestRefersToEntryCompare))
                {
                    sEntryName = ((DefTestValueCompare)dte).CompareEntryName;
                }

                WpfEntryChoose.EntryChooseTypes ect = WpfEntryChoose.EntryChooseTypes.AnyUsableInArithmetic;
                WpfEntryChoose ecd =
                    new WpfEntryChoose(psMain, Pdp, ect, 0, sEntryName, sNameInside);
                ecd.Owner = this;
                // Cancel leaves entryCompare, `dte` and the labels untouched.
                Boolean? bDialogResult = ecd.ShowDialog();
                if (bDialogResult != true)
                {
                    // cancel
                    return;
                }

                // should now have correct entry
                String sChosenEntry = ((ListViewEntryChooseData)ecd.listViewEntryChoose.SelectedItem).Entry_Name;
                // Same 1-based lookup as ChangeEntry; an unknown name ends the change silently.
                int iRet = Pdp.EntryFindEntryBase1(sChosenEntry);
                if (iRet <= 0)
                {
                    // some error some time
                    return;
                }

                // base 1
                entryCompare = Pdp.Entries[iRet - 1];

                // done in new test rather than in the creation of defs to preserve condition orders
                if (dte != null)
                {
                    // change name in existing dte or make a new one
                    if (dte.TestRefersToEntryCompare)
                    {
                        ((DefTestValueCompare)dte).CompareEntryName = entryCompare.Name;
                    }
                    else
                    {
                        // new one
                        // match equal etc with less / more etc
                        DefTestTypes dtt = DefTestTypes.DEFAULT_TEST_COMPARE_EQUAL;

                        // Maps direction from value test to compare test: VALUE_MORE becomes
                        // COMPARE_MORE, VALUE_LESS becomes COMPARE_LESS, and every other type, for
                        // example a blank test, becomes COMPARE_EQUAL.
                        if (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_MORE)
                        {
                            dtt = DefTestTypes.DEFAULT_TEST_COMPARE_MORE;
                        }
                        else if (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_LESS)
                        {
                            dtt = DefTestTypes.DEFAULT_TEST_COMPARE_LESS;
                        }

                        DefTestValueCompare dtvc =
                            new DefTestValueCompare(dte.EntryName, dte.NegativeTest, dtt, entryCompare.Name);
                        // Replacing `dte` makes ShowControls read the compare name from it from
                        // now on, so later layout passes keep showing the chosen entry.
                        dte = dtvc;
                    }
                }
                else
                {
                    // new one
                    DefTestValueCompare dtvc =
                        new DefTestValueCompare(entry.Name, isNot, DefTestTypes.DEFAULT_TEST_COMPARE_EQUAL,
                            entryCompare.Name);
                    // With no incoming test, an equal compare using the current negative flag is
                    // made.
                    dte = dtvc;
                }

                // change it all
                labelCompareName.Text = entryCompare.Name;
                // The compare labels show the chosen entry's name and text, refreshed here rather
                // than by ShowResponses.
                labelCompareText.Text = entryCompare.Text;
                // The new test is built from the checked radio button, not copied from `dte`;
                // `dte` only steers what the form shows.
                MakeNewTest(true);

                // responses do not change as compare is chosen in different way
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, 
                                MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// shows start of form - call after entry set
        /// </summary>
        private void ShowStart()
        {
            // The guard is set for the whole method, because checking buttons and setting box
            // values here would otherwise run their handlers part-way through setup.
            showing = true;
            // The previous cursor is kept so that it can be restored after the wait cursor,
            // including after an error.
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.Wait;

            try
            {
                // initial values
                isNot = false;
                // The negative state resets to off for every new entry; `dte` can switch it back
                // on further down.
                checkBoxNegative.IsChecked = false;
                fromLong = 0;
                toLong = 0;
                fromFloat = 0;
                toFloat = 0;
                // List answers start at response 1, matching the numeric boxes' minimum of 1;
                // every other answer type starts at 0.
                if (entry.HasResponseFromList)
                {
                    fromLong = 1;
                    toLong = 1;
                }

                // Name and text labels identify the entry the test applies to.
                labelName.Text = entry.Name;
                labelText.Text = entry.Text;

                // is type available to radio buttons?
                if (entry.IsQuestionOrVariable)
                {
                    // question or variable
                    QueVarEntry qve = (QueVarEntry)entry;

                    // Button availability depends on the answer kind. List answers allow blank,
                    // one and range, single and multi only for choice responses, and compares only
                    // for INTEGER. Value answers allow undefined, one, less, more, range and all
                    // compares. Strings allow blank and one. Other questions allow only blank, and
                    // only for DATE. Non question/variable entries allow nothing.
                    if (qve.HasResponseFromList)
                    {
                        radioButtonUndefined.IsEnabled = false;
                        radioButtonBlank.IsEnabled = true;
                        radioButtonOne.IsEnabled = true;
                        radioButtonLess.IsEnabled = false;
                        radioButtonMore.IsEnabled = false;
                        radioButtonRange.IsEnabled = true;
                        if (qve.AnswerType == AnswerType.CHOICE_RESPONSES)
                        {
                            radioButtonSingle.IsEnabled = true;
                            radioButtonMulti.IsEnabled = true;
                        }
                        else
                        {
                            radioButtonSingle.IsEnabled = false;
                            radioButtonMulti.IsEnabled = false;
                        }
                        // compares
                        if (qve.AnswerType == AnswerType.INTEGER)
                        {
                            radioButtonCompareEqual.IsEnabled = true;
                            radioButtonCompareLess.IsEnabled = true;
                            radioButtonCompareMore.IsEnabled = true;
                        }
                        else
                        {
                            radioButtonCompareEqual.IsEnabled = false;
                            radioButtonCompareLess.IsEnabled = false;
                            radioButtonCompareMore.IsEnabled = false;
                        }

                        // response set up
                        numericUpDownFrom.nud.DecimalPlaces = 0;
                        // For list answers, both boxes hold whole response numbers bounded by the
                        // list size; for example, 5 responses give 1..5.
                        numericUpDownTo.nud.DecimalPlaces = 0;
                        numericUpDownFrom.nud.MinValue = 1;
                        numericUpDownFrom.nud.MaxValue = qve.ResponseList.Count;
                        // Setting the values while `showing` is true keeps the value-changed
                        // handlers from selecting rows before the list exists.
                        numericUpDownFrom.Value = fromLong;
                        numericUpDownTo.nud.MinValue = 1;
                        numericUpDownTo.nud.MaxValue = qve.ResponseList.Count;
                        numericUpDownTo.Value = toLong;
                    }
                    else if (qve.HasResponseAsValue)
                    {
                        radioButtonUndefined.IsEnabled = true;
                        radioButtonBlank.IsEnabled = false;
                        radioButtonOne.IsEnabled = true;
                        radioButtonLess.IsEnabled = true;
                        radioButtonMore.IsEnabled = true;
                        radioButtonRange.IsEnabled = true;
                        radioButtonSingle.IsEnabled = false;
                        radioButtonMulti.IsEnabled = false;
                        // compares
                        radioButtonCompareEqual.IsEnabled = true;
                        radioButtonCompareLess.IsEnabled = true;
                        radioButtonCompareMore.IsEnabled = true;

                        // integer or float
                        if (qve.AnswerType == AnswerType.FLOAT)
                        {
                            // Float answers default to one decimal place; a float test in `dte`
                            // later replaces this with its own precision.
                            numericUpDownFrom.nud.DecimalPlaces = 1;
                            numericUpDownTo.nud.DecimalPlaces = 1;
                            numericUpDownFrom.nud.MinValue = Decimal.MinValue + 1;
                            numericUpDownFrom.nud.MaxValue = Decimal.MaxValue - 1;
                            numericUpDownTo.nud.MinValue = Decimal.MinValue;
                            numericUpDownTo.nud.MaxValue = Decimal.MaxValue;
                        }
                        else
                        {
                            numericUpDownFrom.nud.DecimalPlaces = 0;
                            numericUpDownTo.nud.DecimalPlaces = 0;
                            // Integer value answers accept the full Int64 range with no decimals.
                            numericUpDownFrom.nud.MinValue = Int64.MinValue;
                            numericUpDownTo.nud.MinValue = Int64.MinValue;
                            numericUpDownFrom.nud.MaxValue = Int64.MaxValue;
                            numericUpDownTo.nud.MaxValue = Int64.MaxValue;
                        }
                    }
                    else if (qve.AnswerType == AnswerType.STRING)
                    {
                        // Strings are tested only as blank or as equal to typed text.
                        radioButtonUndefined.IsEnabled = false;
                        radioButtonBlank.IsEnabled = true;
                        radioButtonOne.IsEnabled = true;
                        radioButtonLess.IsEnabled = false;
                        radioButtonMore.IsEnabled = false;
                        radioButtonRange.IsEnabled = false;
                        radioButtonSingle.IsEnabled = false;
                        radioButtonMulti.IsEnabled = false;
                        radioButtonCompareEqual.IsEnabled = false;
                        radioButtonCompareLess.IsEnabled = false;
                        radioButtonCompareMore.IsEnabled = false;
                    }
                    else
                    {
                        // Remaining answer types offer no value tests; only DATE keeps the blank
                        // test.
                        radioButtonUndefined.IsEnabled = false;
                        if (qve.AnswerType == AnswerType.DATE)
                        {
                            radioButtonBlank.IsEnabled = true;
                        }
                        else
                        {
                            radioButtonBlank.IsEnabled = false;
                        }
                        radioButtonOne.IsEnabled = false;
                        radioButtonLess.IsEnabled = false;
                        radioButtonMore.IsEnabled = false;
                        radioButtonRange.IsEnabled = false;
                        radioButtonSingle.IsEnabled = false;
                        radioButtonMulti.IsEnabled = false;
                        radioButtonCompareEqual.IsEnabled = false;
                        radioButtonCompareLess.IsEnabled = false;
                        radioButtonCompareMore.IsEnabled = false;
                    }
                }
                else
                {
                    // Entries that are not questions or variables get no test buttons at all.
                    radioButtonUndefined.IsEnabled = false;
                    radioButtonBlank.IsEnabled = false;
                    radioButtonOne.IsEnabled = false;
                    radioButtonLess.IsEnabled = false;
                    radioButtonMore.IsEnabled = false;
                    radioButtonRange.IsEnabled = false;
                    radioButtonSingle.IsEnabled = false;
                    radioButtonMulti.IsEnabled = false;
                    radioButtonCompareEqual.IsEnabled = false;
                    radioButtonCompareLess.IsEnabled = false;
                    radioButtonCompareMore.IsEnabled = false;
                }

                // take note of Defs in logic - CompanionTools
                if (dte != null)
                {
                    // negative test
                    if (dte.TestIsNegative)
                    {
                        // The incoming test's negative flag overrides the reset above.
                        checkBoxNegative.IsChecked = true;
                        isNot = true;
                    }

                    // Blank and undefined share one branch, so whichever of the two is enabled is
                    // checked: list, string and date answers show blank, and value answers show
                    // undefined.
                    if ((dte.TestType == DefTestTypes.DEFAULT_TEST_UNDEFINED) ||
                        (dte.TestType == DefTestTypes.DEFAULT_TEST_BLANK))
                    {
                        if (radioButtonUndefined.IsEnabled)
                        {
                            radioButtonUndefined.IsChecked = true;
                        }
                        else
                        {
                            radioButtonUndefined.IsChecked = false;
                        }
                        if (radioButtonBlank.IsEnabled)
                        {
                            radioButtonBlank.IsChecked = true;
                        }
                        else
                        {
                            radioButtonBlank.IsChecked = false;
                        }
                    }
                    else if (dte.TestType == DefTestTypes.DEFAULT_TEST_SINGLE)
                    {
                        // The button is checked only when it is enabled for this entry; a disabled
                        // one is left unchecked.
                        if (radioButtonSingle.IsEnabled)
                        {
                            radioButtonSingle.IsChecked = true;
                        }
                        if (!radioButtonSingle.IsEnabled)
                        {
                            radioButtonSingle.IsChecked = false;
                        }
                    }
                    else if (dte.TestType == DefTestTypes.DEFAULT_TEST_MULTI)
                    {
                        if (radioButtonMulti.IsEnabled)
                        {
                            radioButtonMulti.IsChecked = true;
                        }
                        if (!radioButtonMulti.IsEnabled)
                        {
                            radioButtonMulti.IsChecked = false;
                        }
                    }
                    else if (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_EQUAL)
                    {
                        // equal
                        if (radioButtonOne.IsEnabled)
                        {
                            // An equal test maps to the One button when that button is enabled.
                            radioButtonOne.IsChecked = true;
                        }
                        if (!radioButtonOne.IsEnabled)
                        {
                            radioButtonOne.IsChecked = false;
                        }

                        // look for Choices / Integers / Fixeds / Floats - not Strings
                        if (entry.HasResponseFromList)
                        {
                            // in numericUpDownFrom
                            if (dte.TestIsInteger)
                            {
                                // The stored integer becomes the response number; a value outside
                                // the box bounds falls back to response 1, so a value of 7 against
                                // 5 responses shows response 1.
                                DefTestValue dtv = (DefTestValue)dte;
                                fromLong = dtv.TestValue;
                                // corrects range if too big - maybe should exclude this test so do not amend logic accidentally
                                if ((fromLong < numericUpDownFrom.nud.MinValue) || (fromLong > numericUpDownFrom.nud.MaxValue))
                                {
                                    fromLong = 1;
                                }
                                // An equal test uses a single value, so both boxes get it.
                                numericUpDownFrom.Value = fromLong;
                                numericUpDownTo.Value = fromLong;
                            }
                        }
                        else if (entry.HasResponseAsValue)
                        {
                            // can have float
                            if (dte.TestIsInteger)
                            {
                                // For value answers, an out-of-bounds integer falls back to 0
                                // instead of 1.
                                DefTestValue dtv = (DefTestValue)dte;
                                fromLong = dtv.TestValue;
                                // corrects range if too big - maybe should exclude this test so do not amend logic accidentally
                                if ((fromLong < numericUpDownFrom.nud.MinValue) || (fromLong > numericUpDownFrom.nud.MaxValue))
                                {
                                    fromLong = 0;
                                }
                                numericUpDownFrom.Value = fromLong;
                                numericUpDownTo.Value = fromLong;
                            }
                            if ((dte.TestIsFloat) && (entry.AnswerType == AnswerType.FLOAT))
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                // Both boxes take the decimal places that HowManyDecimalPlaces
                                // reports for the stored value, replacing the single place set
                                // earlier.
                                int iDp = dtv.HowManyDecimalPlaces();
                                numericUpDownFrom.nud.DecimalPlaces = iDp;
                                numericUpDownTo.nud.DecimalPlaces = iDp;
                                fromFloat = dtv.TestValueFloat;
                                numericUpDownFrom.Value = (Decimal)fromFloat;
                                numericUpDownTo.Value = (Decimal)fromFloat;
                            }
                        }
                        else if ((entry.AnswerType == AnswerType.STRING) && (dte.TestIsCharacter))
                        {
                            // should be integer only test but patch anyway
                            DefTestCharacter dtc = (DefTestCharacter)dte;
                            // A character test restores its text into the text box.
                            textBoxChars.Text = dtc.TestString;
                        }

                        // in numericUpDownTo
                        toLong = fromLong;
                        // `to` mirrors `from` for an equal test, so ShowResponses selects just one
                        // row.
                        toFloat = fromFloat;
                    }
                    else if (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_RANGE)
                    {
                        // range
                        if (radioButtonRange.IsEnabled)
                        {
                            // A range test maps to the Range button when that button is enabled.
                            radioButtonRange.IsChecked = true;
                        }
                        if (!radioButtonRange.IsEnabled)
                        {
                            radioButtonRange.IsChecked = false;
                        }

                        // look for Choices / Integers / Fixeds / Floats - not Strings
                        if (entry.HasResponseFromList)
                        {
                            // in numericUpDownFrom numericUpDownTo
                            if (dte.TestIsInteger)
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                // The lower bound gets the same out-of-bounds fallback to 1 as the
                                // equal case.
                                fromLong = dtv.TestValue;
                                // corrects range if too big - maybe should exclude this test so do not amend logic accidentally
                                if ((fromLong < numericUpDownFrom.nud.MinValue) || (fromLong > numericUpDownFrom.nud.MaxValue))
                                {
                                    fromLong = 1;
                                }
                                numericUpDownFrom.Value = fromLong;
                                toLong = dtv.TestValueHigh;
                                // corrects range if too big - maybe should exclude this test so do not amend logic accidentally
                                if ((toLong < numericUpDownFrom.nud.MinValue) || (toLong > numericUpDownFrom.nud.MaxValue))
                                {
                                    toLong = fromLong;
                                }
                                numericUpDownTo.Value = toLong;
                            }
                        }
                        else if (entry.HasResponseAsValue)
                        {
                            // can have float
                            if (dte.TestIsInteger)
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                fromLong = dtv.TestValue;
                                // corrects range if too big - maybe should exclude this test so do not amend logic accidentally
                                if ((fromLong < numericUpDownFrom.nud.MinValue) || (fromLong > numericUpDownFrom.nud.MaxValue))
                                {
                                    // For value ranges, an out-of-bounds lower bound falls back to
                                    // 1.
                                    fromLong = 1;
                                }
                                numericUpDownFrom.Value = fromLong;
                                toLong = dtv.TestValueHigh;
                                // corrects range if too big - maybe should exclude this test so do not amend logic accidentally
                                if ((toLong < numericUpDownFrom.nud.MinValue) || (toLong > numericUpDownFrom.nud.MaxValue))
                                {
                                    toLong = fromLong;
                                }
                                numericUpDownTo.Value = toLong;
                            }
                            if ((dte.TestIsFloat) && (entry.AnswerType == AnswerType.FLOAT))
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                int iDp = dtv.HowManyDecimalPlaces();
                                numericUpDownFrom.nud.DecimalPlaces = iDp;
                                numericUpDownTo.nud.DecimalPlaces = iDp;
                                fromFloat = dtv.TestValueFloat;
                                numericUpDownFrom.Value = (Decimal)fromFloat;
                                // The float upper bound goes to the to box with the same decimal
                                // places as the lower bound.
                                toFloat = dtv.TestValueHighFloat;
                                numericUpDownTo.Value = (Decimal)toFloat;
                            }
                        }
                    }
                    else if ((dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_LESS) ||
                                (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_MORE))
                    {
                        // less or more than some value - maybe a response chosen that has no value - choice for example; test should not allow that choice
                        if ((radioButtonLess.IsEnabled) && (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_LESS))
                        {
                            // Only the button that matches the stored direction is touched, and
                            // only when it is enabled.
                            radioButtonLess.IsChecked = true;
                        }
                        if ((!radioButtonLess.IsEnabled) && (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_LESS))
                        {
                            radioButtonLess.IsChecked = false;
                        }
                        if ((radioButtonMore.IsEnabled) && (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_MORE))
                        {
                            radioButtonMore.IsChecked = true;
                        }
                        if ((!radioButtonMore.IsEnabled) && (dte.TestType == DefTestTypes.DEFAULT_TEST_VALUE_MORE))
                        {
                            radioButtonMore.IsChecked = false;
                        }

                        // look for Integers / Fixeds / Floats - not Strings / Date
                        if (entry.HasResponseAsValue)
                        {
                            // in numericUpDownFrom
                            if (dte.TestIsInteger)
                            {
                                // Less and more tests use only the from box; the to box keeps its
                                // earlier value.
                                DefTestValue dtv = (DefTestValue)dte;
                                fromLong = dtv.TestValue;
                                // corrects range if too big - maybe should exclude this test so do not amend logic accidentally
                                if ((fromLong < numericUpDownFrom.nud.MinValue) || (fromLong > numericUpDownFrom.nud.MaxValue))
                                {
                                    fromLong = 0;
                                }
                                numericUpDownFrom.Value = fromLong;
                            }
                            if ((dte.TestIsFloat) && (entry.AnswerType == AnswerType.FLOAT))
                            {
                                DefTestValue dtv = (DefTestValue)dte;
                                int iDp = dtv.HowManyDecimalPlaces();
                                numericUpDownFrom.nud.DecimalPlaces = iDp;
                                numericUpDownTo.nud.DecimalPlaces = iDp;
                                fromFloat = dtv.TestValueFloat;
                                numericUpDownFrom.Value = (Decimal)fromFloat;
                            }
                        }
                    }
                    else if (dte.TestRefersToEntryCompare)
                    {
                        // A compare test checks exactly the one enabled button that matches its
                        // type and clears the other two.
                        if ((radioButtonCompareEqual.IsEnabled) && (dte.TestType == DefTestTypes.DEFAULT_TEST_COMPARE_EQUAL))
                        {
                            radioButtonCompareEqual.IsChecked = true;
                        }
                        else
                        {
                            radioButtonCompareEqual.IsChecked = false;
                        }
                        if ((radioButtonCompareLess.IsEnabled) && (dte.TestType == DefTestTypes.DEFAULT_TEST_COMPARE_LESS))
                        {
                            radioButtonCompareLess.IsChecked = true;
                        }
                        else
                        {
                            radioButtonCompareLess.IsChecked = false;
                        }
                        if ((radioButtonCompareMore.IsEnabled) && (dte.TestType == DefTestTypes.DEFAULT_TEST_COMPARE_MORE))
                        {
                            radioButtonCompareMore.IsChecked = true;
                        }
                        else
                        {
                            radioButtonCompareMore.IsChecked = false;
                        }
                    }
                }
                else if (radioButtonOne.IsEnabled)
                {
                    // default to equal equal
                    radioButtonOne.IsChecked = true;
                }
                else
                {
                    // With no incoming test and One disabled, One stays unchecked, so the form may
                    // open with no test button checked.
                    radioButtonOne.IsChecked = false;
                }
            }
            catch (Exception e)
            {
                // Setup errors are reported under the screen and filter banner, and the rest of
                // the setup is skipped.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter,
                            MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // The cursor and the guard are restored after the catch, so an error still leaves the
            // handlers active.
            this.Cursor = cursor;
            showing = false;
        }

        /// <summary>
        /// make correct controls enabled / disabled
        /// </summary>
        private void ShowControls()
        {
            // Same guard and wait cursor as ShowStart, because changing visibility and selection
            // here raises control events.
            showing = true;
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.Wait;

            try
            {
                // compare as well  - labelCompareName on top always so show second entry  
                if ((Boolean)radioButtonCompareEqual.IsChecked || (Boolean)radioButtonCompareLess.IsChecked ||
                        (Boolean)radioButtonCompareMore.IsChecked)
                {
                    // Compare mode hides every value input and shows only the compare button and
                    // the second entry's labels.
                    listViewResponses.Visibility = Visibility.Hidden;
                    labelFrom.Visibility = Visibility.Hidden;
                    numericUpDownFrom.IsEnabled = false;
                    numericUpDownFrom.Visibility = Visibility.Hidden;
                    labelTo.Visibility = Visibility.Hidden;
                    numericUpDownTo.IsEnabled = false;
                    numericUpDownTo.Visibility = Visibility.Hidden;
                    labelChars.Visibility = Visibility.Hidden;
                    textBoxChars.Visibility = Visibility.Hidden;

                    // compare entry 
                    buttonCompare.Visibility = Visibility.Visible;
                    labelCompareName.Visibility = Visibility.Visible;
                    labelCompareText.Visibility = Visibility.Visible;
                    // When the incoming test already compares, entryCompare is loaded here from
                    // its stored name; this is how the compare entry gets set when the dialog
                    // opens on an existing compare test.
                    if ((dte != null) && (dte.TestRefersToEntryCompare))
                    {
                        DefTestValueCompare dtvc = (DefTestValueCompare)dte;
                        labelCompareName.Text = dtvc.CompareEntryName;

                        // base 1
                        int iRet = Pdp.EntryFindEntryBase1(dtvc.CompareEntryName);
                        // An unknown compare name ends the method early, so the cursor and the
                        // guard are restored here because the lines at the end are skipped.
                        if (iRet <= 0)
                        {
                            // some error
                            this.Cursor = cursor;
                            showing = false;
                            return;
                        }
                        entryCompare = Pdp.Entries[iRet - 1];
                        labelCompareText.Text = entryCompare.Text;
                    }
                }
                else
                {
                    // entry
                    buttonCompare.Visibility = Visibility.Hidden;
                    // Outside compare mode, the compare controls are hidden and the inputs follow
                    // the answer type.
                    labelCompareName.Visibility = Visibility.Hidden;
                    labelCompareText.Visibility = Visibility.Hidden;

                    // set up listview visibility according to type of test chosen
                    if (entry.HasResponseFromList)
                    {
                        // Only list answers show the response list.
                        listViewResponses.Visibility = Visibility.Visible;
                        // listview range / single / multi choice change
                        if (listViewResponses.SelectionMode == SelectionMode.Multiple)
                        {
                            // When Range is no longer checked but the list is still in multiple
                            // mode with several rows selected, the to box is set to the from value
                            // and the multiple selection is cleared. This runs before the mode
                            // switches to single below.
                            if (!(Boolean)radioButtonRange.IsChecked)
                            {
                                // reset to single
                                if (listViewResponses.SelectedItems.Count > 1)
                                {
                                    // set same as from
                                    numericUpDownTo.Value = numericUpDownFrom.Value;
                                    int iIndex = listViewResponses.SelectedIndex;
                                    listViewResponses.SelectedItems.Clear();
                                    if ((iIndex > 0) && (iIndex <= lvstds.Count))
                                    {
                                        listViewResponses.SelectedItems.Add(lvstds[iIndex - 1]);
                                    }
                                }
                            }
                        }
                        // need multi for range
                        if ((Boolean)radioButtonRange.IsChecked)
                        {
                            // Multiple selection exists only for ranges, so a range can be shown
                            // as a block of rows; every other test uses single selection.
                            listViewResponses.SelectionMode = SelectionMode.Multiple;
                        }
                        if ((Boolean)radioButtonRange.IsChecked == false)
                        {
                            listViewResponses.SelectionMode = SelectionMode.Single;
                        }
                    }
                    else
                    {
                        listViewResponses.Visibility = Visibility.Hidden;
                    }

                    // String answers show only the text box, and only for One; the list and number
                    // inputs are hidden and disabled.
                    if (entry.AnswerType == AnswerType.STRING)
                    {
                        // string - set from to to values as well - edit box there instead
                        if ((Boolean)radioButtonOne.IsChecked)
                        {
                            // character entry
                            labelChars.Visibility = Visibility.Visible;
                            textBoxChars.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            labelChars.Visibility = Visibility.Hidden;
                            textBoxChars.Visibility = Visibility.Hidden;
                        }
                        listViewResponses.IsEnabled = false;
                        labelFrom.Visibility = Visibility.Hidden;
                        numericUpDownFrom.IsEnabled = false;
                        numericUpDownFrom.Visibility = Visibility.Hidden;
                        labelTo.Visibility = Visibility.Hidden;
                        numericUpDownTo.IsEnabled = false;
                        numericUpDownTo.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // One, Less and More need a single value, so only the from box is shown.
                        if (((Boolean)radioButtonOne.IsChecked) || 
                                ((Boolean)radioButtonLess.IsChecked) || ((Boolean)radioButtonMore.IsChecked))
                        {
                            listViewResponses.IsEnabled = true;
                            labelFrom.Visibility = Visibility.Visible;
                            numericUpDownFrom.IsEnabled = true;
                            numericUpDownFrom.Visibility = Visibility.Visible;
                            labelTo.Visibility = Visibility.Hidden;
                            numericUpDownTo.IsEnabled = false;
                            numericUpDownTo.Visibility = Visibility.Hidden;
                        }
                        else if ((Boolean)radioButtonRange.IsChecked)
                        {
                            // range - two values needed
                            listViewResponses.IsEnabled = true;
                            labelFrom.Visibility = Visibility.Visible;
                            numericUpDownFrom.IsEnabled = true;
                            numericUpDownFrom.Visibility = Visibility.Visible;
                            labelTo.Visibility = Visibility.Visible;
                            numericUpDownTo.IsEnabled = true;
                            numericUpDownTo.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Blank, undefined, single and multi need no value, so the inputs are
                            // hidden.
                            listViewResponses.IsEnabled = false;
                            labelFrom.Visibility = Visibility.Hidden;
                            numericUpDownFrom.IsEnabled = false;
                            numericUpDownFrom.Visibility = Visibility.Hidden;
                            labelTo.Visibility = Visibility.Hidden;
                            numericUpDownTo.IsEnabled = false;
                            numericUpDownTo.Visibility = Visibility.Hidden;
                        }

                        // The text box is only for strings, so it is hidden for every other answer
                        // type.
                        labelChars.Visibility = Visibility.Hidden;
                        textBoxChars.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception e)
            {
                // Layout errors are reported, and the cursor and guard are still restored below.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen,
                            MessageBoxButton.OK, MessageBoxImage.Error);
            }

            this.Cursor = cursor;
            showing = false;
        }

        /// <summary>
        /// show choices / responses
        /// </summary>
        private void ShowResponses()
        {
            // update lvstds etc.
            showing = true;

            // Only question or variable entries with list answers get rows; for any other entry,
            // the list keeps its old rows and stays hidden through ShowControls.
            if (entry.IsQuestionOrVariable)
            {
                // question or variable
                QueVarEntry qve = (QueVarEntry)entry;

                if (qve.HasResponseFromList)
                {
                    // Clearing the bound collection empties the list view before it is rebuilt for
                    // the current entry.
                    lvstds.Clear();

                    Cursor cursor = this.Cursor;
                    this.Cursor = Cursors.Wait;

                    try
                    {
                        long iCount = 0;
                        foreach (Response res in qve.ResponseList)
                        {
                            ListViewSelectTestData lvstd = new ListViewSelectTestData();
                            // Each row is labelled with its response number, prefixed by "/" or,
                            // for a negative test, "/n"; response 3 shows as "/3" or "/n3".
                            if (isNot)
                            {
                                lvstd.Response = "/n" + res.ResponseNumber.ToString();
                            }
                            else
                            {
                                lvstd.Response = "/" + res.ResponseNumber.ToString();
                            }
                            lvstd.Text = res.Text;
                            iCount++;
                            lvstds.Add(lvstd);
                        }

                        // Rebinding the collection makes the list view show the rebuilt rows.
                        listViewResponses.ItemsSource = lvstds;

                        // select 
                        for (Int64 i = fromLong; i <= toLong; i++)
                        {
                            // Each number from fromLong to toLong inclusive is selected when it
                            // lies within 1..row count; in single mode each assignment replaces
                            // the last, so the final row in the span stays selected.
                            if ((i > 0) && (i <= lvstds.Count))
                            {
                                if (listViewResponses.SelectionMode == SelectionMode.Multiple)
                                {
                                    listViewResponses.SelectedItems.Add(lvstds[(int)i - 1]);
                                }
                                else
                                {
                                    listViewResponses.SelectedItem = lvstds[(int)i - 1];
                                }
                            }
                        }

                        // Forces layout now so the new rows and selection are in place before
                        // later scroll calls.
                        listViewResponses.UpdateLayout();
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    this.Cursor = cursor;
                }
            }

            // The guard is cleared on every path, including entries with no list.
            showing = false;
        }

        /// <summary>
        /// select responses
        /// </summary>
        /// <param name="RefreshAll">clear selection and do it again</param>
        private void SelectResponses(Boolean RefreshAll)
        {
            // Pushes fromLong..toLong into the list selection, only for list answers; `showing` is
            // set so the resulting SelectionChanged events do not call GetSelectedResponses.
            if (entry.HasResponseFromList)
            {
                showing = true;

                try
                {
                    if (listViewResponses.SelectionMode == SelectionMode.Multiple)
                    {
                        // unselect previously selected
                        if (RefreshAll)
                        {
                            // With RefreshAll, the old selection is dropped first; without it, the
                            // span is added to whatever is already selected.
                            listViewResponses.SelectedItems.Clear();
                        }

                        // select 
                        for (Int64 i = fromLong; i <= toLong; i++)
                        {
                            // Numbers are 1-based and bounds-checked, so a range of 2..4 selects
                            // lvstds[1] to lvstds[3] and skips numbers past the list end.
                            if ((i > 0) && (i <= lvstds.Count))
                            {
                                listViewResponses.SelectedItems.Add(lvstds[(int)i - 1]);
                            }
                        }
                    }
                    else
                    {
                        // single selection
                        if ((fromLong > 0) && (fromLong <= lvstds.Count))
                        {
                            // Single mode uses only fromLong; toLong is ignored.
                            listViewResponses.SelectedItem = lvstds[(int)fromLong - 1];
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                }

                showing = false;
            }
        }

        /// <summary>
        /// get selected responses
        /// </summary>
        private void GetSelectedResponses()
        {
            // Reads the list selection back into fromLong, toLong and the boxes, the reverse of
            // SelectResponses. In multiple mode, `from` and `to` become the lowest and highest
            // selected positions, so rows 2, 3 and 5 give 2..5 and the gap is ignored. In single
            // mode, both take the selected row.
            if (entry.HasResponseFromList)
            {
                showing = true;

                try
                {
                    Boolean bSetFrom = false;
                    Boolean bSetTo = false;

                    foreach (ListViewSelectTestData lvstd in listViewResponses.Items)
                    {
                        if (listViewResponses.SelectionMode == SelectionMode.Multiple)
                        {
                            if (listViewResponses.SelectedItems.Contains(lvstd))
                            {
                                // in range - from and to
                                int iPos = listViewResponses.Items.IndexOf(lvstd);
                                // The first selected row sets both bounds through the flags; later
                                // rows only widen them, so order of selection does not matter.
                                if ((!bSetFrom) || (((iPos + 1) < fromLong)))
                                {
                                    fromLong = iPos + 1;
                                    bSetFrom = true;
                                }
                                if ((!bSetTo) || ((iPos + 1) > toLong))
                                {
                                    toLong = iPos + 1;
                                    bSetTo = true;
                                }
                            }
                        }
                        else
                        {
                            if (listViewResponses.SelectedItem == lvstd)
                            {
                                // single entry - from and to
                                int iPos = listViewResponses.Items.IndexOf(lvstd);
                                // Positions are 0-based in the list, so the first row becomes
                                // response number 1.
                                fromLong = iPos + 1;
                                bSetFrom = true;
                                toLong = iPos + 1;
                                bSetTo = true;
                            }
                        }
                    }

                    // set values
                    if (bSetFrom)
                    {
                        // The boxes are written while `showing` is true, so their change handlers
                        // do not re-select rows; with nothing selected, both boxes keep their
                        // values.
                        numericUpDownFrom.Value = fromLong;
                    }

                    if (bSetTo)
                    {
                        numericUpDownTo.Value = toLong;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                }

                showing = false;
            }
        }

        /// <summary>
        /// listview double clicked - exit with DialogResult single choice
        /// </summary>
        private void ResponsesDouble()
        {
            // A double click accepts only for list answers with One checked; in any other mode it
            // does nothing, and the window closes only when MakeNewTest builds a test.
            try
            {
                if (entry.HasResponseFromList)
                {
                    if ((Boolean)radioButtonOne.IsChecked)
                    {
                        // local selection
                        // select test with non modal return
                        if (MakeNewTest(true))
                        {
                            // test is made
                            DialogResult = true;
                            Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from building or closing are shown and the window stays open.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request,
                            MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
