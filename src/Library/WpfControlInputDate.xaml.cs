/*
 * Code-behind for a date-entry control that takes one answer through a checkbox and a date picker.
 * The constructor seeds a new entry value from the old one and builds the layout while the
 * preparing flag is set, so the change handlers stay idle. After that, each checkbox or picker
 * change runs GetValueNow and then IsValueOK. These turn the selection into a new entry value and
 * report the result through the shared ProjectDetailsPortable. Keys and the blank button hand
 * navigation, completion and skipping to that same object.
 */
using System;
using System.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library {

    public partial class WpfControlInputDate : UserControl {

        readonly ProjectSettings psMain;
        readonly ProjectDetailsPortable Pdp;
        readonly InputWindowEntry iwe;
        /// <summary>
        /// Set only in the constructor. When true, the blank button is hidden, the bottom text gets
        /// the lock notice and non-navigation keys are swallowed with a beep.
        /// </summary>
        readonly bool isAnswerLock;

        /// <summary>
        /// Last message passed to DoInputShowError, kept so an unchanged result is not reported
        /// again.
        /// </summary>
        private string strErrorShowing;

        /// <summary>
        /// True while the code itself changes the checkbox or picker, so their change handlers
        /// return without reading the value.
        /// </summary>
        private bool preparing;

        public WpfControlInputDate(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowEntry iweIn) {

            InitializeComponent();

            psMain = psMainIn;         // copy object reference
            Pdp = pdpIn;               // copy object reference
            iwe = iweIn;               // copy object reference

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            strErrorShowing = "";
            pictureBoxIcon.Source = (BitmapImage)FindResource ("questionIcon");
            pictureBoxType.Source = (BitmapImage)FindResource ("questionDate");

            // A locked answer keeps its lock status and carries the old value forward; otherwise
            // the entry starts as Unanswered, still holding the old value.
            if (iwe.IevOld.Ies == InputEntryStatus.AnswerLock) {
                isAnswerLock = true;
                iwe.IevNew = new InputEntryValue (0, InputEntryStatus.AnswerLock, iwe.IevOld.ObjectValue);
            } else {
                iwe.IevNew = new InputEntryValue (0, InputEntryStatus.Unanswered, iwe.IevOld.ObjectValue);
            }

            if (iwe.Qve.BlankAllowed && !isAnswerLock) {
                buttonEmpty.Visibility = Visibility.Visible;
            } else {
                buttonEmpty.Visibility = Visibility.Collapsed;
            }
            PrepareLayout ();
        }

        ///////////////////////////////////////////////////////////////////////
        ///                        Key Processing
        ///////////////////////////////////////////////////////////////////////

        private void Date_PreviewKeyDown(object sender, KeyEventArgs kea) {
            try {
                Key key = kea.Key;
                // Keys that WpfTools.InputIgnoreKey reports are left entirely to the control.
                if (WpfTools.InputIgnoreKey(key)) {
                    return;
                }
                // NumLock goes to the shared handler but is not marked handled, so the key still
                // reaches the control.
                if (key == Key.NumLock) {
                    Pdp.DoInputNumlock(this, kea);
                    return;
                }
                if (key == Key.Return) {
                    Pdp.DoInputCompletedEntry(this, new EventArgsComplete(true, true));
                    kea.Handled = true;
                    return;
                }
                if (key == Key.Up || key == Key.Down) {
                    Pdp.DoInputUpDown(this, kea);
                    kea.Handled = true;
                    return;
                }
                if (key == Key.F5) {
                    Pdp.DoInputSkipEntry(this);
                    kea.Handled = true;
                    return;
                }
                // Navigation keys above still work on a locked answer; every other key is blocked
                // here with a beep.
                if (isAnswerLock) {
                    SystemSounds.Beep.Play();
                    kea.Handled = true;
                    return;
                }
            } catch {
            };
        }

        /// <summary>
        /// Only the first character of the composed text is checked; a leading asterisk skips the
        /// entry and is kept out of the picker.
        /// </summary>
        private void dateTimePickerInput_PreviewTextInput(object sender, TextCompositionEventArgs tcea) {
            // check for skip entry
            if (tcea.Text[0] == '*') {
                Pdp.DoInputSkipEntry(this);
                tcea.Handled = true;
                return;
            }
        }

        private void Date_Click(object sender, MouseButtonEventArgs e) {
            // Checking the box raises DateCheck_Checked, so clicking the date marks it as answered
            // and validates it.
            dateCheck.IsChecked = true;
        }

        private void DateCheck_Checked(object sender, RoutedEventArgs e) {
            if (preparing) {
                return;
            }
            // Reads the current selection into the entry before it is validated.
            GetValueNow ();
            IsValueOK (InputWhenChecking.SecondAttempt);
        }

        private void ButtonEmpty_Click(object sender, RoutedEventArgs e) {
            // The blank answer is stored as NaResponse with no value, and the entry then completes
            // at once.
            iwe.IevNew = new InputEntryValue (0, InputEntryStatus.NaResponse);
            Pdp.DoInputCompletedEntry (this, new EventArgsComplete (false, true));
        }

        private void DateTimePickerInput_ValueChanged(object sender, SelectionChangedEventArgs e) {
            if (preparing) {
                return;
            }
            GetValueNow ();
            IsValueOK (InputWhenChecking.SecondAttempt);
        }

        ///////////////////////////////////////////////////////////////////////
        ///            set up input screen to match entry type
        ///////////////////////////////////////////////////////////////////////

        public void SetBorder(SolidColorBrush scb) {
            controlBorder.BorderBrush = scb;
        }

        public void SetBackground(SolidColorBrush scb) {
            controlBorder.Background = scb;
        }

        /// <summary>
        /// The preparing flag stays set through ShowResponse, whose checkbox and date assignments
        /// would otherwise start the change handlers and another validation pass.
        /// </summary>
        private void PrepareLayout() {
            preparing = true;
            try {
                labelQuestion.Text = iwe.StrQuestion;
                labelInstruct.Text = iwe.StrInstruct;
                labelInstruct.Background = iwe.SbrInstruct;
                // Locations are shown only when the project enables them and the entry is a
                // QuestionEntry, because the cast below needs that type.
                if (Pdp.LocationsInInput) {
                    if (iwe.Entry.EntryType == EntryTypes.Question) {
                        QuestionEntry qen = (QuestionEntry)iwe.Entry;
                        labelLocation.Text = qen.DisplayEntryLocations();
                    }
                }
                ShowResponse ();
                // preparing code is needed to avoid infinite loop
                IsValueOK (InputWhenChecking.Initialization);
            } catch (Exception e) {
                // Errors are shown rather than raised, and preparing is still cleared after the
                // catch.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            preparing = false;
            return;
        }

        internal void ShowResponse() {
            try {
                // A stored value is cast to DateTime and marks the box checked; with none, the
                // picker shows the current date but stays unchecked, so that date is not taken as
                // an answer.
                if (iwe.IevOld.ObjectValue != null) {
                    dateCheck.IsChecked = true;
                    dateTimePickerInput.SelectedDate = (DateTime)iwe.IevOld.ObjectValue;
                    BottomDisplay (dateTimePickerInput.DisplayDate.ToShortDateString ());
                } else {
                    dateTimePickerInput.SelectedDate = DateTime.Now;
                    dateCheck.IsChecked = false;
                    BottomDisplay ("");
                }
                if (iwe.Qve.BlankAllowed && !isAnswerLock) {
                    buttonEmpty.Visibility = Visibility.Visible;
                } else {
                    buttonEmpty.Visibility = Visibility.Collapsed;
                }
            } catch (Exception e) {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Nullable ToString gives an empty string when no date is selected, so the bottom line
        /// then shows nothing.
        /// </summary>
        public void GiveResponseFocus() {
            dateTimePickerInput.Focus ();
            BottomDisplay(dateTimePickerInput.SelectedDate.ToString());
        }

        public bool MakeEmpty() {
            // Clearing the picker under the preparing flag stops DateTimePickerInput_ValueChanged
            // from rebuilding the entry value from the empty picker.
            preparing = true;
            dateTimePickerInput.SelectedDate = null;
            preparing = false;
            iwe.IevNew = new InputEntryValue (0, InputEntryStatus.NaResponse);
            IsValueOK (InputWhenChecking.SkipEntry);
            return true;
        }

        /// <summary>
        /// TrimEnd removes trailing spaces from the given text before it is sent to the bottom
        /// display.
        /// </summary>
        private void BottomDisplay(string strEntered) {
            if (isAnswerLock) {
                Pdp.DoInputShowText(this, new EventArgsString(strEntered.TrimEnd () + " " + AllTexts.INF_Input_LockAnswer));
            } else {
                Pdp.DoInputShowText(this, new EventArgsString(strEntered.TrimEnd ()));
            }
        }

        ///////////////////////////////////////////////////////////////////////
        ///                       analyze response
        ///////////////////////////////////////////////////////////////////////

        private void GetValueNow() {
            try {
                // An unchecked box counts as an entered answer with no value and is always Okay.
                if (dateCheck.IsChecked != true) {
                    iwe.IevNew = new InputEntryValue (0, InputEntryStatus.Entered);
                    iwe.Dlit = DataLogItemTypes.Okay;
                    BottomDisplay ("");
                } else {
                    // A checked box with no picker selection falls back to the current date, so
                    // the encoding below always has a value.
                    if (!dateTimePickerInput.SelectedDate.HasValue) {
                        dateTimePickerInput.SelectedDate = DateTime.Now;
                    }
                    // Packs the date as year*10000 + month*100 + day: for month 3 and day 7, the
                    // last four digits are 0307. IsValidValue then gets this number as a string.
                    int d = dateTimePickerInput.SelectedDate.Value.Year * 10000
                        + dateTimePickerInput.SelectedDate.Value.Month * 100
                        + dateTimePickerInput.SelectedDate.Value.Day;
                    iwe.Dlit = iwe.Qve.IsValidValue(d.ToString());
                    if (iwe.Dlit == DataLogItemTypes.Okay) {
                        iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Entered, dateTimePickerInput.SelectedDate);
                    } else {
                        iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Unchanged);
                    }
                    BottomDisplay(dateTimePickerInput.SelectedDate.ToString());
                }
            } catch (Exception e) {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
                // On failure the old value is restored as Unchanged and Dlit records an internal
                // failure.
                iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Unchanged, iwe.IevOld.ObjectValue);
                iwe.Dlit = DataLogItemTypes.InternalFailure;
            }
        }

        public bool IsValueOK(InputWhenChecking iwc) {
            // Entries marked Unchanged keep the Dlit set by GetValueNow rather than being checked
            // again.
            if (iwe.IevNew.Ies != InputEntryStatus.Unchanged) {
                iwe.CheckNewValue (iwc);
            }
            string strMessage = iwe.GetItemTypeText();
            // Out-of-range messages also show the valid range, so the same failure with another
            // range still counts as a new message.
            if (iwe.Dlit == DataLogItemTypes.OutofRange) {
                strMessage += " " + iwe.Entry.ShowValidRange();
            }
            // The error text is sent and the beep played only when the message changes, so
            // repeated checks with the same result stay silent.
            if (strErrorShowing != strMessage) {
                strErrorShowing = strMessage;
                Pdp.DoInputShowError(this, new EventArgsString(strMessage));
                if (iwe.Dlit != DataLogItemTypes.Okay) {
                    SystemSounds.Beep.Play();
                }
            }
            return iwe.Dlit == DataLogItemTypes.Okay ? true : false;
        }

    }

}
