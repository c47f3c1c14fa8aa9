/*
 * Edits an InputFileOptions object in a modal window. Window_Loaded applies the project font and
 * study name, then ShowInputOptions copies the options into the controls. Choosing the paper or
 * computer-assisted radio button calls ResetFileOptions, which returns the display and permission
 * boxes to the defaults for that type. The drawing counter is shared by these methods: while it is
 * above zero the radio handlers do nothing, so loading values never triggers a reset. The options
 * object is written only by GetFileOptions, which OK runs before closing with a true result;
 * Cancel closes without writing anything.
 */
using System;
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Interaction logic for WpfInputOptions.xaml
    /// </summary>
    public partial class WpfInputOptions : Window
    {
        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;
        /// <summary>
        /// Caller-supplied object that GetFileOptions assigns into directly, so the caller sees the
        /// edited values through its own reference.
        /// </summary>
        private readonly InputFileOptions ifo;
        /// <summary>
        /// ShowInputOptions reads these two flags to decide whether a locked type group is removed;
        /// managedStart also locks the options in the same way as a data-entry-only project.
        /// </summary>
        private readonly bool opening;
        private readonly bool managedStart;

        /// <summary>
        /// A counter rather than a flag so guarded sections can overlap; every method that
        /// increments it decrements it at its end.
        /// </summary>
        private int drawing = 0;

        public WpfInputOptions()
        {
            // Any Checked events raised while the XAML sets initial states are ignored here,
            // because the fields the handlers would use are assigned only after this constructor
            // returns.
            drawing++;
            InitializeComponent();
            drawing--;
        }

        public WpfInputOptions(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputFileOptions ifoIn
            , bool OpeningIn, bool ManagedStartIn) : this()
        {
            psMain = psMainIn;
            Pdp = pdpIn;
            ifo = ifoIn;
            opening = OpeningIn;
            managedStart = ManagedStartIn;
        }

        #region Load

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            textBoxStudy.Text = Pdp.strStudyName;
            ShowInputOptions();
        }

        private void Help_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs rea)
        {
            // Opens the help topic for this window; marking the event handled stops the command
            // routing any further.
            Pdp.DoHelpCall("input_options");
            rea.Handled = true;
        }

        #endregion

        #region ButtonClicked

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // A false result means no input type is selected, so the window stays open and the
            // user can pick one.
            if (GetFileOptions() == false)
            {
                return;
            }

            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void RadioButtonPaper_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (drawing > 0)
            {
                return;
            }

            // The reset runs only when this button ends up checked; an unchecked state leaves the
            // boxes alone.
            if (RadioButtonPaper.IsChecked.Value)
            {
                ResetFileOptions();
            }
        }

        private void RadioButtonCAPI_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (drawing > 0)
            {
                return;
            }

            if (RadioButtonCAPI.IsChecked.Value)
            {
                ResetFileOptions();
            }
        }

        /// <summary>
        /// Changes only the four permission boxes; checkBoxAllowType keeps its state.
        /// </summary>
        private void AllowOptionsAll_Click(object sender, RoutedEventArgs e)
        {
            checkBoxAllowList.IsChecked = true;
            checkBoxAllowResponseNumber.IsChecked = true;
            checkBoxAllowFV.IsChecked = true;
            checkBoxAllowZZZ.IsChecked = true;
        }

        private void AllowOptionsNone_Click(object sender, RoutedEventArgs e)
        {
            checkBoxAllowList.IsChecked = false;
            checkBoxAllowResponseNumber.IsChecked = false;
            checkBoxAllowFV.IsChecked = false;
            checkBoxAllowZZZ.IsChecked = false;
        }

        #endregion

        #region Internals

        /// <summary>
        /// Copies the controls back into ifo and returns false, after an error message, only when
        /// neither type button is checked. The first four flags use GetValueOrDefault, so an
        /// indeterminate box saves as false, while the rest use IsChecked.Value. Those four are
        /// assigned before the type check, so they are already written when it fails.
        /// </summary>
        private bool GetFileOptions()
        {
            ifo.OneQuestionOnScreen = CheckBoxOneQuestion.IsChecked.GetValueOrDefault();
            ifo.UseEnterKey = CheckBoxEnterKey.IsChecked.GetValueOrDefault();
            ifo.SerialHasFocus = CheckBoxFocusSerial.IsChecked.GetValueOrDefault();
            ifo.ShowResponseText = CheckBoxResponseText.IsChecked.GetValueOrDefault();

            if (RadioButtonCAPI.IsChecked.Value)
            {
                ifo.Dit = DataInputType.ComputerAssisted;
            }
            else if (RadioButtonPaper.IsChecked.Value)
            {
                ifo.Dit = DataInputType.PaperBased;
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_Missing_Type, AllTexts.INF_Banner_Request, 
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            ifo.AllowChangeType = checkBoxAllowType.IsChecked.Value;
            ifo.ShowEntryList = checkBoxList.IsChecked.Value;
            ifo.ShowHoldFilters = checkBoxHoldFilters.IsChecked.Value;
            ifo.ShowFilters = checkBoxFilters.IsChecked.Value;
            ifo.ShowVariables = checkBoxVariables.IsChecked.Value;
            ifo.ShowZZZ = checkBoxZZZ.IsChecked.Value;
            ifo.ShowResponseKeys = checkBoxResponseKeys.IsChecked.Value;

            ifo.AllowChangeShowList = checkBoxAllowList.IsChecked.Value;
            ifo.AllowChangeResponseKeys = checkBoxAllowResponseNumber.IsChecked.Value;
            ifo.AllowChangeShowFV = checkBoxAllowFV.IsChecked.Value;
            ifo.AllowChangeShowZZZ = checkBoxAllowZZZ.IsChecked.Value;
            return true;
        }

        /// <summary>
        /// Loads ifo into the controls and then applies the locks. The drawing guard stops the
        /// radio-button assignments from calling ResetFileOptions, which would overwrite the values
        /// being loaded. An exception is shown in a message box, and the counter is still
        /// decremented because the catch does not rethrow.
        /// </summary>
        private void ShowInputOptions()
        {
            drawing++;
            try
            {
                CheckBoxOneQuestion.IsChecked = ifo.OneQuestionOnScreen;
                CheckBoxEnterKey.IsChecked = ifo.UseEnterKey;
                CheckBoxFocusSerial.IsChecked = ifo.SerialHasFocus;
                CheckBoxResponseText.IsChecked = ifo.ShowResponseText;

                checkBoxAllowType.IsChecked = ifo.AllowChangeType;

                // Any type other than PaperBased is shown as computer-assisted; the other button
                // is unchecked first.
                if (ifo.Dit == DataInputType.PaperBased)
                {
                    RadioButtonCAPI.IsChecked = false;
                    RadioButtonPaper.IsChecked = true;
                }
                else
                {
                    RadioButtonPaper.IsChecked = false;
                    RadioButtonCAPI.IsChecked = true;
                }

                // When opening or managedStart is set and the type is locked, the whole type group
                // is removed from the layout.
                if (opening || managedStart)
                {
                    if (!ifo.AllowChangeType)
                    {
                        GroupType.Visibility = Visibility.Collapsed;
                    }
                }

                checkBoxList.IsChecked = ifo.ShowEntryList;
                checkBoxHoldFilters.IsChecked = ifo.ShowHoldFilters;
                checkBoxFilters.IsChecked = ifo.ShowFilters;
                checkBoxVariables.IsChecked = ifo.ShowVariables;
                checkBoxZZZ.IsChecked = ifo.ShowZZZ;
                checkBoxResponseKeys.IsChecked = ifo.ShowResponseKeys;

                checkBoxAllowList.IsChecked = ifo.AllowChangeShowList;
                checkBoxAllowFV.IsChecked = ifo.AllowChangeShowFV;
                checkBoxAllowZZZ.IsChecked = ifo.AllowChangeShowZZZ;
                checkBoxAllowResponseNumber.IsChecked = ifo.AllowChangeResponseKeys;

                // Here the user may not edit permissions. The label is collapsed, and the
                // permission boxes and All/None buttons end up Hidden, which keeps their layout
                // space. Each display option whose AllowChange flag is false is then disabled, and
                // AllowChangeShowFV alone governs the hold-filters, filters and variables boxes.
                if (Pdp.DataEntryOnly || managedStart)
                {
                    checkBoxAllowType.Visibility = Visibility.Collapsed;
                    LabelCanChange.Visibility = Visibility.Collapsed;

                    checkBoxAllowType.Visibility = Visibility.Hidden;
                    checkBoxAllowList.Visibility = Visibility.Hidden;
                    checkBoxAllowFV.Visibility = Visibility.Hidden;
                    checkBoxAllowZZZ.Visibility = Visibility.Hidden;
                    checkBoxAllowResponseNumber.Visibility = Visibility.Hidden;
                    AllowOptionsAll.Visibility = Visibility.Hidden;
                    AllowOptionsNone.Visibility = Visibility.Hidden;

                    if (!ifo.AllowChangeType)
                    {
                        RadioButtonPaper.IsEnabled = false;
                        RadioButtonCAPI.IsEnabled = false;
                    }
                    if(!ifo.AllowChangeShowList)
                    {
                        checkBoxList.IsEnabled = false;
                    }
                    if(!ifo.AllowChangeShowFV)
                    {
                        checkBoxHoldFilters.IsEnabled = false;
                        checkBoxFilters.IsEnabled = false;
                        checkBoxVariables.IsEnabled = false;
                    }
                    if(!ifo.AllowChangeShowZZZ)
                    {
                        checkBoxZZZ.IsEnabled = false;
                    }
                    if(!ifo.AllowChangeResponseKeys)
                    {
                        checkBoxResponseKeys.IsEnabled = false;
                    }
                }
            }
            catch(Exception excep)
            {
                MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing--;
        }

        /// <summary>
        /// Resets boxes to the defaults for the newly selected type, inside the drawing guard. In a
        /// data-entry-only project only boxes the user may change are touched: filters, variables
        /// and ZZZ are cleared, and the entry list is turned off for computer-assisted input and on
        /// for paper.
        /// </summary>
        private void ResetFileOptions()
        {
            drawing++;
            try
            {
                if (Pdp.DataEntryOnly)
                {
                    if(ifo.AllowChangeShowFV)
                    {
                        checkBoxHoldFilters.IsChecked = false;
                        checkBoxFilters.IsChecked = false;
                        checkBoxVariables.IsChecked = false;
                    }
                    if(ifo.AllowChangeShowZZZ)
                    {
                        checkBoxZZZ.IsChecked = false;
                    }
                    if (RadioButtonCAPI.IsChecked.Value && ifo.AllowChangeShowList)
                    {
                        checkBoxList.IsChecked = false;
                    }
                    if (RadioButtonPaper.IsChecked.Value && ifo.AllowChangeShowList)
                    {
                        checkBoxList.IsChecked = true;
                    }
                }
                else
                {
                    // The two action flags apply in order: AllowActionInput clears the permissions
                    // and the filter, variable and ZZZ boxes, then AllowActionTest turns the FV
                    // and ZZZ permissions back on. Example: with both flags true and paper chosen,
                    // Allow FV, Allow ZZZ, Allow list and Show list end checked. Allow type, Allow
                    // response numbers, hold filters, filters, variables and ZZZ end unchecked.
                    if (ifo.AllowActionInput)
                    {
                        checkBoxAllowType.IsChecked = false;
                        checkBoxAllowResponseNumber.IsChecked = false;
                        checkBoxAllowFV.IsChecked = false;
                        checkBoxAllowZZZ.IsChecked = false;
                        checkBoxHoldFilters.IsChecked = false;
                        checkBoxFilters.IsChecked = false;
                        checkBoxVariables.IsChecked = false;
                        checkBoxZZZ.IsChecked = false;
                    }
                    if(ifo.AllowActionTest)
                    {
                        checkBoxAllowFV.IsChecked = true;
                        checkBoxAllowZZZ.IsChecked = true;
                    }
                    // Both the permission and the display of the entry list follow the type: off
                    // for computer-assisted input, on for paper.
                    if (RadioButtonCAPI.IsChecked.Value)
                    {
                        checkBoxAllowList.IsChecked = false;
                        checkBoxList.IsChecked = false;
                    }
                    if (RadioButtonPaper.IsChecked.Value)
                    {
                        checkBoxAllowList.IsChecked = true;
                        checkBoxList.IsChecked = true;
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawing--;
        }
        #endregion
    }
}
