/*
 * Lets the user rename tables pasted from the clipboard (left list) and redirect the entry names
 * those tables use (right list) before the paste is committed. On load, the left list is bound to
 * the clipboard tables after they are renumbered past the last used table number. The right list
 * holds every distinct entry name the tables use as row, column, weight or filter entry. Names are
 * edited one at a time in the text boxes or in bulk through a search/replace dialog, and each edit
 * is checked at once by OneChangedLeft or OneChangedRight. OK checks both lists again, and only
 * when both pass does UseNewNames write the new names and entries into the pasted TableClassic
 * objects. The ShowingLeft and ShowingRight flags stop the TextChanged handlers from validating
 * text that code, not the user, puts into the boxes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfPasteSpecialTables : Window
    {
        /// <summary>
        /// Used only at the end of UseNewNames, as the owner of the non-modal log form that lists
        /// entries which could not be used.
        /// </summary>
        readonly Companion mainClass;
        /// <summary>
        /// Supplies the help call, entry lookup by name and the NamesUpper setting that upper-cases
        /// names after a block replace.
        /// </summary>
        readonly ProjectDetailsPortable Pdp;
        readonly ProjectSettings psMain;
        /// <summary>
        /// Bound directly as LeftList's ItemsSource and changed in place, so the caller that passed
        /// this collection sees every rename and entry change.
        /// </summary>
        readonly ObservableCollection<TableClassic> tcListClip;
        /// <summary>
        /// Tables already in the project: their names are the ones a proposed new name must not
        /// clash with, and they are passed to the renumbering.
        /// </summary>
        readonly TablesDetailsClassic tdc;
        /// <summary>
        /// Pasted tables are numbered starting at this value plus one.
        /// </summary>
        readonly int lastTableNumberUsed;

        /// <summary>
        /// Table selected in LeftList, the one that edits in NewNameLeft are applied to.
        /// </summary>
        TableClassic tcWithFocus;
        /// <summary>
        /// Copy of the clipboard list taken in CreateLeftList; CreateLeftListKeep reads only its
        /// count.
        /// </summary>
        List<TableClassic> tcListKeep;
        /// <summary>
        /// SortedSet uses the default string comparer, which is case-sensitive, so names that
        /// differ only in case become separate rows in the right list.
        /// </summary>
        SortedSet<string> ssNames;
        /// <summary>
        /// One row per distinct entry name, in sorted order, bound to RightList.
        /// </summary>
        ObservableCollection<RightEntryName> renList;
        RightEntryName renWithFocus;

        /// <summary>
        /// While true, the matching TextChanged handler ignores changes; the methods that set it
        /// save the previous value and restore it, so a nested call does not clear a guard its
        /// caller set.
        /// </summary>
        bool ShowingLeft;
        bool ShowingRight;

        /// <summary>
        /// Remember the last search/replace settings for each list between openings of the dialog;
        /// each is created on first use with IgnoreCase switched on.
        /// </summary>
        BlockReplaceInfo briLeft;
        BlockReplaceInfo briRight;

        public WpfPasteSpecialTables(Companion mainClassIn, ProjectSettings psMainIn, ProjectDetailsPortable pdpIn,
            TablesDetailsClassic tdcIn, ObservableCollection<TableClassic> tcListFromClipIn, int lastTableNumberUsedIn)
        {
            // Builds the XAML controls; the lists are filled later, in Window_Loaded.
            InitializeComponent();

            mainClass = mainClassIn;
            Pdp = pdpIn;
            psMain = psMainIn;
            tdc = tdcIn;
            tcListClip = tcListFromClipIn;
            lastTableNumberUsed = lastTableNumberUsedIn;

            // Font family and scaled size come from the project settings, so this dialog matches
            // the rest of the program.
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both lists are built from tcListClip; the left one also renumbers the pasted tables.
            CreateLeftList();
            CreateRightList();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
        {
            // Help topic key for this dialog; marking the event handled stops it from travelling
            // further.
            Pdp.DoHelpCall("paste_special_tables");
            rea.Handled = true;
        }

        /// <summary>
        /// The left list is checked first; if it fails, its log window is shown and the right list
        /// is not checked, so the dialog stays open and the user can correct the names.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckLeftList())
            {
                return;
            }

            if (!CheckRightList())
            {
                return;
            }

            // Reached only when both checks passed; this is the only place the new names and
            // entries are written into the tables.
            UseNewNames();

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// StrNewName values already written by the validation remain on the objects, but StrName
        /// and the entries change only in UseNewNames, which this path never calls.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Resets every proposed table name back to its current name.
        /// </summary>
        private void ButtonKeep_Click(object sender, RoutedEventArgs e)
        {
            CreateLeftListKeep();
        }

        private void LeftList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new selection starts in normal colour, even if the box had been red for the
            // previous table.
            NewNameLeft.Foreground = SystemColors.WindowTextBrush;

            int index = LeftList.SelectedIndex;
            if (index >= 0)
            {
                // Guard is on so that the Text assignments below do not run
                // NewNameLeft_TextChanged and revalidate the name.
                ShowingLeft = true;

                // Next is enabled only before the last editable table. Example: for [A, B
                // overlay], LastIndexInLeft is 0, so Next is disabled while A is selected.
                PreviousLeft.IsEnabled = index > 0;
                NextLeft.IsEnabled = index < LastIndexInLeft();

                tcWithFocus = tcListClip[index];
                // Syntax/special and overlay tables cannot be renamed here, so their box is
                // cleared and disabled.
                if ((tcWithFocus != null) && !tcWithFocus.IsSyntaxOrSpecial && !tcWithFocus.IsOverlay)
                {
                    OldLeft.Text = tcWithFocus.StrNameInList;
                    // The box starts from the current name, not from any proposed name already
                    // stored.
                    NewNameLeft.Text = tcWithFocus.StrName;
                    NewNameLeft.IsEnabled = true;
                }
                else
                {
                    OldLeft.Text = "";
                    NewNameLeft.Text = "";
                    NewNameLeft.IsEnabled = false;
                }

                ShowingLeft = false;
            }
        }

        private void NewNameLeft_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting all on focus lets typing replace the whole name.
            NewNameLeft.SelectAll();
            e.Handled = true;
        }

        private void NewNameLeft_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs only for user edits; when code fills the box, the guard is set.
            if (ShowingLeft == false)
            {
                // '#' is stripped first; the fault log shows table names with a '#' in front.
                string strNewName = NewNameLeft.Text.Replace("#", string.Empty);
                // Stores the cleaned name in tcWithFocus.StrNewName even when it is then flagged
                // as faulty.
                OneChangedLeft(false, tcWithFocus, strNewName, out bool FaultyChars, out bool Duplicate, out bool TooLong);

                // The flags are only ORed, so it does not matter which flag a clash or a long name
                // sets; any one of them makes the text red.
                if (FaultyChars | Duplicate | TooLong)
                {
                    NewNameLeft.Foreground = Brushes.Red;
                    // On error the list is not refreshed, so it keeps showing the last name that
                    // passed.
                    return;
                }
                else
                {
                    // The brush is compared by reference and reassigned only when it differs.
                    if (NewNameLeft.Foreground != SystemColors.WindowTextBrush)
                    {
                        NewNameLeft.Foreground = SystemColors.WindowTextBrush;
                    }
                }

                // Refresh makes the list show the new name, which is stored on the bound table
                // object.
                LeftList.Items.Refresh();
            }
        }

        /// <summary>
        /// Moves back to the previous table that can be renamed, skipping overlay and
        /// syntax/special tables. Example: from index 3 with item 2 an overlay and item 1 normal,
        /// the loop passes 2 and stops at 1.
        /// </summary>
        private void PreviousLeft_Click(object sender, RoutedEventArgs e)
        {
            int newIndex = LeftList.SelectedIndex;
            if (newIndex >= 0)
            {
                TableClassic tc;

                do
                {
                    // Stops at index 0 even when that table is not editable; in that case it is
                    // selected but its box is disabled.
                    if (newIndex <= 0)
                        break;
                    newIndex--;
                    tc = tcListClip[newIndex];
                } while ((tc.IsOverlay | tc.IsSyntaxOrSpecial));

                LeftList.SelectedIndex = newIndex;
                LeftList.ScrollIntoView(LeftList.SelectedItem);
            }
        }

        /// <summary>
        /// Mirror of PreviousLeft_Click: moves forward past overlay and syntax/special tables,
        /// never beyond the last editable table.
        /// </summary>
        private void NextLeft_Click(object sender, RoutedEventArgs e)
        {
            int newIndex = LeftList.SelectedIndex;
            if (newIndex >= 0)
            {
                int lastIndex = LastIndexInLeft();

                TableClassic tc;

                do
                {
                    if (newIndex >= lastIndex)
                        break;
                    newIndex++;
                    tc = tcListClip[newIndex];
                } while ((tc.IsOverlay | tc.IsSyntaxOrSpecial));

                LeftList.SelectedIndex = newIndex;
                LeftList.ScrollIntoView(LeftList.SelectedItem);
            }
        }

        /// <summary>
        /// Scans from the end and returns the index of the last table that is neither overlay nor
        /// syntax/special. If there is no such table, or the list is empty, it returns 0.
        /// </summary>
        int LastIndexInLeft()
        {
            int lastIndex = 0;

            for (int i = tcListClip.Count - 1; i >= 0; i--)
            {
                lastIndex = i;
                TableClassic tc = tcListClip[i];
                if (!tc.IsOverlay && !tc.IsSyntaxOrSpecial)
                    break;
            }
            return lastIndex;
        }

        /// <summary>
        /// Applies one search/replace to the names of all pasted tables. The guard stays on
        /// throughout, so refreshing or editing does not trigger per-keystroke validation, and it
        /// is restored on every exit.
        /// </summary>
        private void BlockLeft_Click(object sender, RoutedEventArgs e)
        {
            bool oldShowingLeft = ShowingLeft;
            ShowingLeft = true;
            try
            {
                if (briLeft == null)
                {
                    briLeft = new BlockReplaceInfo();
                    // Only the first opening gets IgnoreCase on; after that the user's last choice
                    // is kept in briLeft.
                    briLeft.IgnoreCase = true;
                }

                WpfBlockReplace wpfAddSub = new WpfBlockReplace(Pdp, psMain, briLeft)
                {
                    Owner = GetWindow(this)
                };

                // Cancelling the dialog leaves every name as it was.
                bool? result = wpfAddSub.ShowDialog();

                if (result != true)
                {
                    ShowingLeft = oldShowingLeft;
                    return;
                }

                Regex regex = null;
                // IgnorePatternWhitespace is always on, so in regular-expression mode unescaped
                // spaces in the pattern are ignored. In plain mode, Regex.Escape escapes spaces as
                // well, so they still match literally.
                RegexOptions regexOptions = RegexOptions.IgnorePatternWhitespace;
                if (briLeft.IgnoreCase)
                    regexOptions |= RegexOptions.IgnoreCase;

                string strSearch = null;
                string strReplace = null;

                try
                {
                    if (briLeft.IsRegular)
                    {
                        strSearch = briLeft.StrSearch;
                        strReplace = briLeft.StrReplace;
                    }
                    else
                    {
                        // In plain mode both parts are made literal: the search is escaped, and
                        // "$" in the replacement becomes "\$" so it is not read as a group
                        // reference.
                        strSearch = Regex.Escape(briLeft.StrSearch);
                        strReplace = briLeft.StrReplace.Replace("$", "\\$");
                    }

                    regex = new Regex(strSearch, regexOptions);
                }
                catch (Exception eR)
                {
                    // An invalid pattern is reported and nothing is changed.
                    MessageBox.Show(eR.Message, AllTexts.ERR_Regex_Create, MessageBoxButton.OK, MessageBoxImage.Error);
                    ShowingLeft = oldShowingLeft;
                    return;
                }

                int iFaultyChars = 0;
                int iDuplicate = 0;
                int iTooLong = 0;

                foreach (TableClassic tc in tcListClip)
                {
                    // Unlike single editing and the Previous/Next buttons, overlay tables are not
                    // skipped here; only syntax/special ones are.
                    if (tc.IsSyntaxOrSpecial)
                        continue;

                    string strOldName = tc.StrName;
                    // A replacement builds on an earlier proposed name when one is set, so several
                    // block replaces add up. Example: "TAB1" with "TAB"→"T" gives "T1", and a
                    // second replace works on "T1".
                    if (!string.IsNullOrWhiteSpace(tc.StrNewName) && tc.NewNameSet)
                    {
                        strOldName = tc.StrNewName;
                    }

                    string strNewName = regex.Replace(strOldName, strReplace);
                    if (Pdp.NamesUpper)
                    {
                        strNewName = strNewName.ToUpper();
                    }
                    // The comparison is case-sensitive, so a change in case alone, for example by
                    // NamesUpper, still counts as a change and is validated.
                    if (string.Compare(strNewName, strOldName) != 0)
                    {
                        // OneChangedLeft sets NewNameSet again from the cleaned name, so this true
                        // value does not survive a name that is blank after cleaning.
                        tc.NewNameSet = true;
                        // Each of the three flags is counted separately across all tables.
                        OneChangedLeft(false, tc, strNewName, out bool FaultyChars, out bool Duplicate, out bool TooLong);
                        if (FaultyChars)
                            iFaultyChars++;
                        if (Duplicate)
                            iDuplicate++;
                        if (TooLong)
                            iTooLong++;
                    }
                }

                // One warning per kind of problem, with the number of tables affected, instead of
                // one box per table.
                if (iFaultyChars > 0)
                {
                    MessageBox.Show(AllTexts.ERR_Paste_FaultyChars + " (" + iFaultyChars.ToString() + ")", AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                if (iDuplicate > 0)
                {
                    MessageBox.Show(AllTexts.ERR_Table_Name + " (" + iDuplicate.ToString() + ")", AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                if (iTooLong > 0)
                {
                    MessageBox.Show(AllTexts.ERR_Table_Duplicate + " (" + iTooLong.ToString() + ")", AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception eR)
            {
                MessageBox.Show(eR.Message, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            ShowingLeft = oldShowingLeft;

            // The list is refreshed once, after all names have changed.
            LeftList.Items.Refresh();
        }

        /// <summary>
        /// Validates a proposed table name and stores it, cleaned, in tc.StrNewName. It sets
        /// NewNameSet when the cleaned name is not blank. When saving is true it also checks
        /// against pasted tables earlier in the list. Any exception is shown, and the flags set so
        /// far are returned.
        /// </summary>
        void OneChangedLeft(bool saving, TableClassic tc, string strNewNameTry, out bool FaultyChars, out bool TooLong, out bool Duplicate)
        {
            FaultyChars = false;
            Duplicate = false;
            TooLong = false;

            bool oldShowingLeft = ShowingLeft;
            ShowingLeft = true;
            try
            {
                tc.StrNewName = strNewNameTry;
                tc.NewNameSet = false;

                int index;
                // Removes illegal characters one at a time until none is left. Example: if c is in
                // IllegalCharsInNames, "XcYc" becomes "XY" and FaultyChars is set.
                while ((index = tc.StrNewName.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
                {
                    tc.StrNewName = tc.StrNewName.Remove(index, 1);
                    FaultyChars = true;
                }

                if (!string.IsNullOrWhiteSpace(tc.StrNewName))
                {
                    tc.NewNameSet = true;
                }
                // A cleaned name of more than 8 characters raises this flag; a name of exactly 8
                // passes.
                if (tc.StrNewName.Length > 8)
                {
                    TooLong = true;
                }

                // A blank name skips the clash checks, so it never counts as a duplicate.
                if (tc.NewNameSet)
                {
                    for (int i = 0; i < tdc.TcList.Count; i++)
                    {
                        TableClassic tcIn = tdc.TcList[i];
                        if (tcIn.IsSyntaxOrSpecial)
                            continue;
                        // Project table names are compared without regard to case, skipping
                        // syntax/special tables.
                        if (string.Compare(tcIn.StrName, tc.StrNewName, true) == 0)
                        {
                            // A name shared between a first overlay and an overlay in the other
                            // list is allowed.
                            if ((tcIn.IsFirstOverlay && tc.IsOverlay) || (tcIn.IsOverlay && tc.IsFirstOverlay))
                                continue;
                            Duplicate = true;
                        }
                    }

                    // The clash check within the clipboard list runs only when saving. It looks
                    // only at tables before tc, so each clashing pair is reported once, on the
                    // later table.
                    if (saving)
                    {
                        foreach (TableClassic tcIn in tcListClip)
                        {
                            if (ReferenceEquals(tcIn, tc))
                                break;
                            if (tcIn.IsSyntaxOrSpecial)
                                continue;
                            // An overlay table skips this pass entirely, so overlays never clash
                            // with other pasted tables.
                            if (tc.IsOverlay)
                                continue;
                            if (string.Compare(tcIn.StrNewName, tc.StrNewName, true) == 0)
                            {
                                Duplicate = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Restores the caller's guard value instead of clearing it, because BlockLeft_Click
            // and the TextChanged handler call this with their own guard state.
            ShowingLeft = oldShowingLeft;
        }

        private void RightList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same pattern as the left list: normal colour, guard on while the boxes are filled.
            NewNameRight.Foreground = SystemColors.WindowTextBrush;

            int index = RightList.SelectedIndex;
            if (index >= 0)
            {
                ShowingRight = true;

                PreviousRight.IsEnabled = index > 0;
                // Every right-list row can be edited, so Next is simply disabled on the last row.
                NextRight.IsEnabled = index < renList.Count - 1;

                renWithFocus = renList[index];
                OldRight.Text = renWithFocus.StrOldName;

                NewNameRight.Text = renWithFocus.StrNewName;
                // If no new name was given, the box shows the old name, so the user starts editing
                // from it.
                if (string.IsNullOrWhiteSpace(renWithFocus.StrNewName))
                {
                    NewNameRight.Text = renWithFocus.StrOldName;
                }
                NewNameRight.IsEnabled = true;

                ShowingRight = false;
            }
        }

        private void NewNameRight_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            NewNameRight.SelectAll();
            e.Handled = true;
        }

        private void NewNameRight_TextChanged(object sender, TextChangedEventArgs e)
        {
            // No '#' is stripped here, unlike the left box; entry names are used as typed.
            if (ShowingRight == false)
            {
                // Stores the cleaned text in renWithFocus.StrNewName even when the result is
                // flagged.
                OneChangedRight(renWithFocus, NewNameRight.Text, out bool FaultyChars, out bool NotFoundEntry, out bool InvalidEntry);

                if (FaultyChars || NotFoundEntry || InvalidEntry)
                {
                    NewNameRight.Foreground = Brushes.Red;
                    return;
                }
                else
                {
                    if (NewNameRight.Foreground != SystemColors.WindowTextBrush)
                    {
                        NewNameRight.Foreground = SystemColors.WindowTextBrush;
                    }
                }

                RightList.Items.Refresh();
            }
        }

        /// <summary>
        /// Relies on PreviousRight being disabled at index 0, which RightList_SelectionChanged
        /// handles.
        /// </summary>
        private void PreviousRight_Click(object sender, RoutedEventArgs e)
        {
            int index = RightList.SelectedIndex;
            if (index >= 0)
            {
                index--;

                RightList.SelectedIndex = index;
                RightList.ScrollIntoView(RightList.SelectedItem);
            }
        }

        private void NextRight_Click(object sender, RoutedEventArgs e)
        {
            int index = RightList.SelectedIndex;
            if (index >= 0)
            {
                if (index < renList.Count - 1)
                {
                    index++;

                    RightList.SelectedIndex = index;
                    RightList.ScrollIntoView(RightList.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Block search/replace over all entry-name rows, built the same way as BlockLeft_Click.
        /// Errors during the replace loop are reported under the replace title; errors elsewhere
        /// are reported under the general title.
        /// </summary>
        private void BlockRight_Click(object sender, RoutedEventArgs e)
        {
            bool oldShowingRight = ShowingRight;
            ShowingRight = true;
            try
            {
                if (briRight == null)
                {
                    briRight = new BlockReplaceInfo();
                    briRight.IgnoreCase = true;
                }

                WpfBlockReplace wpfAddSub = new WpfBlockReplace(Pdp, psMain, briRight)
                {
                    Owner = GetWindow(this)
                };

                bool? result = wpfAddSub.ShowDialog();

                if (result != true)
                {
                    ShowingRight = oldShowingRight;
                    return;
                }

                Regex regex = null;
                RegexOptions regexOptions = RegexOptions.IgnorePatternWhitespace;
                if (briRight.IgnoreCase)
                    regexOptions |= RegexOptions.IgnoreCase;

                string strSearch = null;
                string strReplace = null;

                try
                {
                    if (briRight.IsRegular)
                    {
                        strSearch = briRight.StrSearch;
                        strReplace = briRight.StrReplace;
                    }
                    else
                    {
                        strSearch = Regex.Escape(briRight.StrSearch);
                        strReplace = briRight.StrReplace.Replace("$", "\\$");
                    }

                    regex = new Regex(strSearch, regexOptions);
                }
                catch (Exception eR)
                {
                    MessageBox.Show(eR.Message, AllTexts.ERR_Regex_Create, MessageBoxButton.OK, MessageBoxImage.Error);
                    ShowingRight = oldShowingRight;
                    return;
                }

                try
                {
                    int iFaultyChars = 0;
                    int iNotFoundEntry = 0;
                    int iInvalidEntry = 0;

                    foreach (RightEntryName ren in renList)
                    {
                        string strOldName = ren.StrOldName;
                        // A non-blank proposed name is used as the base, so replaces add up; there
                        // is no NewNameSet flag on these rows.
                        if (!string.IsNullOrWhiteSpace(ren.StrNewName))
                        {
                            strOldName = ren.StrNewName;
                        }

                        string strNewName = regex.Replace(strOldName, strReplace);
                        if (Pdp.NamesUpper)
                        {
                            strNewName = strNewName.ToUpper();
                        }
                        // Rows whose name does not change are not looked up again.
                        if (string.Compare(strNewName, strOldName) != 0)
                        {
                            OneChangedRight(ren, strNewName, out bool FaultyChars, out bool NotFoundEntry, out bool InvalidEntry);
                            if (FaultyChars)
                                iFaultyChars++;
                            if (NotFoundEntry)
                                iNotFoundEntry++;
                            if (InvalidEntry)
                                iInvalidEntry++;
                        }
                    }

                    if (iFaultyChars > 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Paste_FaultyChars + " (" + iFaultyChars.ToString() + ")", AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    if (iNotFoundEntry > 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Entry_Missing + " (" + iNotFoundEntry.ToString() + ")", AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    if (iInvalidEntry > 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Entry_Type + " (" + iInvalidEntry.ToString() + ")", AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                catch (Exception eR)
                {
                    MessageBox.Show(eR.Message, AllTexts.ERR_Regex_Replace, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception eR)
            {
                MessageBox.Show(eR.Message, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            ShowingRight = oldShowingRight;

            RightList.Items.Refresh();
        }

        /// <summary>
        /// Cleans a proposed entry name and stores it in ren.StrNewName, then checks that it names
        /// an entry the tables can use. It flags the name when no entry is found, when the entry is
        /// a procedure, or when the text is a new-grid name.
        /// </summary>
        void OneChangedRight(RightEntryName ren, string strNewNameTry, out bool FaultyChars, out bool NotFound, out bool InvalidEntry)
        {
            FaultyChars = false;
            NotFound = false;
            InvalidEntry = false;

            bool oldShowingRight = ShowingRight;
            ShowingRight = true;            
            try
            {
                ren.StrNewName = strNewNameTry;

                int index;
                // Illegal characters are removed one occurrence at a time, as in OneChangedLeft.
                while ((index = ren.StrNewName.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
                {
                    ren.StrNewName = ren.StrNewName.Remove(index, 1);
                    FaultyChars = true;
                }

                // The lookup uses the cleaned name, so the stored name is the one that was
                // checked.
                Entry entry = Pdp.FindEntry(ren.StrNewName);
                if (entry == null)
                {
                    NotFound = true;
                }
                else if (entry.EntryType == EntryTypes.Procedure)
                {
                    InvalidEntry = true;
                }
                else if (CheckTablesClass.IsNewGridNameText(ren.StrNewName))    // New Grid
                {
                    InvalidEntry = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Restores the caller's guard rather than clearing it.
            ShowingRight = oldShowingRight;
        }

        void CreateLeftListKeep()
        {
            // Sets each proposed name back to the table's current name; NewNameSet is left as it
            // was.
            for (int i = 0; i < tcListKeep.Count; i++)
            {
                tcListClip[i].StrNewName = tcListClip[i].StrName;
            }

            // Setting ItemsSource to null and back makes the list show the reset names.
            LeftList.ItemsSource = null;
            LeftList.ItemsSource = tcListClip;
        }

        void CreateLeftList()
        {
            // Guard on so that selecting the first row below does not validate anything.
            ShowingLeft = true;

            // Copies the clipboard list before renumbering changes the tables.
            tcListKeep = new List<TableClassic>();
            foreach (TableClassic tc in tcListClip)
                tcListKeep.Add(tc);

            LeftList.Items.Clear();

            LeftList.ItemsSource = null;

            int tableNumber = lastTableNumberUsed + 1;
            // Numbering starts after the last used table number and is advanced through the ref
            // argument; existing project tables are passed in as well.
            CodeTablesGeneral.TablesRenumber(true, tdc.TcList, tcListClip, ref tableNumber);

            LeftList.ItemsSource = tcListClip;

            if (tcListClip.Count > 0)
            {
                // Selecting row 0 runs LeftList_SelectionChanged, which fills the boxes for the
                // first table.
                LeftList.SelectedIndex = 0;
            }

            ShowingLeft = false;
        }

        /// <summary>
        /// Collects every entry name the pasted tables use into the sorted set, then creates one
        /// RightEntryName row per name. A name used by several tables or filters appears once.
        /// </summary>
        void CreateRightList()
        {
            ShowingRight = true;

            ssNames = new SortedSet<string>();
            renList = new ObservableCollection<RightEntryName>();

            foreach (TableClassic tc in tcListClip)
            {
                // A row entry whose name is new-grid text is left out, so it cannot be redirected
                // here; column entries are always included.
                if ((tc.EntryRow != null) && !CheckTablesClass.IsNewGridNameText(tc.EntryRow.Name))
                {
                    ssNames.Add(tc.EntryRow.Name);
                }
                if (tc.EntryCol != null)
                {
                    ssNames.Add(tc.EntryCol.Name);
                }
                if (tc.EntryWeight != null)
                {
                    ssNames.Add(tc.EntryWeight.Name);
                }

                // Only the four filter test types below add names; other DefTest types are passed
                // over.
                if (tc.DtcFilter != null)
                {
                    if (tc.DtcFilter.Count > 0)
                    {
                        foreach (DefTest dt in tc.DtcFilter)
                        {
                            if (dt is DefTestEntry de)
                            {
                                ssNames.Add(de.EntryName);
                            }
                            else if (dt is DefTestValue dtv)
                            {
                                ssNames.Add(dtv.EntryName);
                            }
                            else if (dt is DefTestCharacter dtc)
                            {
                                ssNames.Add(dtc.EntryName);
                            }
                            else if (dt is DefTestValueCompare dtvc)
                            {
                                // A value-compare test names two entries, and both become rows.
                                ssNames.Add(dtvc.EntryName);
                                ssNames.Add(dtvc.CompareEntryName);
                            }
                        }
                    }
                }
            }
            if (renList.Count > 0)
            {
                RightList.SelectedIndex = 0;
            }

            // Add Entries
            foreach (string str in ssNames)
            {
                renList.Add(new RightEntryName(str));
            }

            RightList.ItemsSource = renList;

            if (renList.Count > 0)
            {
                RightList.SelectedIndex = 0;
            }

            ShowingRight = false;
        }

        /// <summary>
        /// Runs OneChangedLeft again with saving true for every non-blank proposed name, so clashes
        /// within the pasted list count as well. It collects every problem into one log and returns
        /// false if there is any. An exception also returns false, so OK never goes on after a
        /// failure.
        /// </summary>
        bool CheckLeftList()
        {
            EntryLog entryLog = new EntryLog(AllTexts.INF_Log_Paste, "");

            try
            {
                foreach (TableClassic tc in tcListClip)
                {
                    if (!string.IsNullOrWhiteSpace(tc.StrNewName))
                    {
                        OneChangedLeft(true, tc, tc.StrNewName, out bool FaultyChars, out bool Duplicate, out bool TooLong);
                        if (FaultyChars)
                        {
                            // Names are logged with '#' in front, which NewNameLeft_TextChanged
                            // removes again if it is pasted back.
                            entryLog.AddFault("#" + tc.StrNewName, AllTexts.ERR_Paste_FaultyChars);
                        }
                        if (Duplicate)
                        {
                            entryLog.AddFault("#" + tc.StrNewName, AllTexts.ERR_Table_Name);
                        }
                        if (TooLong)
                        {
                            entryLog.AddFault("#" + tc.StrNewName, AllTexts.ERR_Table_Duplicate);
                        }
                    }
                }

                if (entryLog.HasContents)
                {
                    // Refresh first so the list shows the cleaned names stored by the check, then
                    // show the log modally.
                    LeftList.Items.Refresh();

                    Window fLog = new WpfLog(Pdp, psMain, entryLog)
                    {
                        Owner = this
                    };
                    fLog.ShowDialog();
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.ERR_Regex_Replace, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same check for the entry-name rows; rows without a proposed name are not checked. Any
        /// fault or exception returns false.
        /// </summary>
        bool CheckRightList()
        {
            EntryLog elRight = new EntryLog(AllTexts.INF_Log_Paste, "");
            try
            {
                foreach (RightEntryName ren in renList)
                {
                    if (!string.IsNullOrWhiteSpace(ren.StrNewName))
                    {
                        OneChangedRight(ren, ren.StrNewName, out bool FaultyChars, out bool NotFoundEntry, out bool InvalidEntry);
                        if (FaultyChars)
                        {
                            elRight.AddFault(ren.StrNewName, AllTexts.ERR_Paste_FaultyChars);
                        }
                        if (NotFoundEntry)
                        {
                            elRight.AddFault(ren.StrNewName, AllTexts.ERR_Entry_Missing);
                        }
                        if (InvalidEntry)
                        {
                            elRight.AddFault(ren.StrNewName, AllTexts.ERR_Entry_Type);
                        }
                    }
                }

                if (elRight.HasContents)
                {
                    RightList.Items.Refresh();

                    Window fLog = new WpfLog(Pdp, psMain, elRight)
                    {
                        Owner = this
                    };
                    fLog.ShowDialog();
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.ERR_Regex_Replace, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Commits the edits in three passes: table renames, then the old-to-new entry map, then
        /// replacing entries in each table. Entries of the wrong kind are not applied but collected
        /// in a log, which is shown without blocking once all tables are done. Both check methods
        /// must have passed before this is called.
        /// </summary>
        void UseNewNames()
        {
            EntryLog elFinal = new EntryLog(AllTexts.INF_Paste_Tables);

            // From the Left List
            Dictionary<string, string> TnamesDict = new Dictionary<string, string>();
            // StrName is overwritten only for tables with a non-blank proposed name that differs
            // from the current one.
            foreach (TableClassic tc in tcListClip)
            {
                if (!string.IsNullOrWhiteSpace(tc.StrNewName))
                {
                    if (tc.StrName != tc.StrNewName)
                    {
                        // If two tables share an old name, the first rename is the one passed to
                        // ChangeReferences.
                        if (!TnamesDict.ContainsKey(tc.StrName))
                        {
                            TnamesDict.Add(tc.StrName, tc.StrNewName);
                        }
                        tc.StrName = tc.StrNewName;
                    }
                }
            }

            // From the Right List
            Dictionary<string, Entry> EntryDict = new Dictionary<string, Entry>();
            foreach (RightEntryName ren in renList)
            {
                if (!string.IsNullOrWhiteSpace(ren.StrNewName))
                {
                    if (ren.StrNewName != ren.StrOldName)
                    {
                        Entry entry = Pdp.FindEntry(ren.StrNewName);
                        // The key is the upper-cased old name, so later lookups ignore case. If
                        // rows differ only in case, the one that comes later in sorted order wins.
                        EntryDict[ren.StrOldName.ToUpper()] = entry;
                    }
                }
            }

            // Make the replacements if possible
            foreach (TableClassic tc in tcListClip)
            {
                // Label used for this table in the log, with the overlay text added for overlays.
                string strTable = tc.StrNewNameInList;
                if (tc.IsOverlay)
                {
                    strTable = strTable + " " + AllTexts.INF_Table_Overlay;
                }

                Entry entry;
                if (tc.EntryRow != null)
                {
                    if (EntryDict.TryGetValue(tc.EntryRow.Name.ToUpper(), out entry))
                    {
                        // A row entry must allow either list or value responses; otherwise the old
                        // entry is kept and the problem is logged.
                        if (entry.HasResponseFromList || entry.HasResponseAsValue)
                        {
                            tc.ChangeRowEntry(Pdp, entry);
                        }
                        else
                        {
                            elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                        }
                    }
                }

                if (tc.EntryCol != null)
                {
                    if (EntryDict.TryGetValue(tc.EntryCol.Name.ToUpper(), out entry))
                    {
                        // A new-grid name for the column switches the table to a NewGrid and
                        // replaces both the column and the row entry from the grid.
                        if (CheckTablesClass.IsNewGridName(entry.Name))
                        {
                            if (!CheckTablesClass.GetNewGridEntries(Pdp, entry.Name, out Entry entryCol, out Entry entryRow))
                            {
                                elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                                // If the grid entries cannot be found, the problem is logged and
                                // the rest of this table, weight and filters included, is skipped.
                                continue;
                            }
                            else
                            {
                                tc.Tct = TableClassicType.NewGrid;

                                tc.StrColName = entryCol.Name;
                                tc.EntryCol = entryCol;

                                tc.ChangeRowEntry(Pdp, entryRow);
                            }
                        }
                        else
                        {
                            // Outside grids, a column entry must allow list responses.
                            if (entry.HasResponseFromList)
                            {
                                tc.StrColName = entry.Name;
                                tc.EntryCol = entry;
                            }
                            else
                            {
                                elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                            }
                        }
                    }
                }

                if (tc.EntryWeight != null)
                {
                    if (EntryDict.TryGetValue(tc.EntryWeight.Name.ToUpper(), out entry))
                    {
                        // A weight entry must allow value responses.
                        if (entry.HasResponseAsValue)
                        {
                            tc.StrWeight = entry.Name;
                            tc.EntryWeight = entry;
                        }
                        else
                        {
                            elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                        }
                    }
                }

                if (tc.DtcFilter != null)
                {
                    if (tc.DtcFilter.Count > 0)
                    {
                        // Set when any filter test had an entry name replaced, so ReplaceSyntax
                        // runs once per table, and only when needed.
                        bool bChanged = false;
                        foreach (DefTest dt in tc.DtcFilter)
                        {
                            if (dt is DefTestEntry de)
                            {
                                if (EntryDict.TryGetValue(de.EntryName.ToUpper(), out entry))
                                {
                                    // Entry and value tests accept entries with value or list
                                    // responses, or of type Micro.
                                    if (entry.HasResponseAsValue || entry.HasResponseFromList || (entry.EntryType == EntryTypes.Micro))
                                    {
                                        de.EntryName = entry.Name;
                                        bChanged = true;
                                    }
                                    else
                                    {
                                        elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                                    }
                                }
                            }
                            else if (dt is DefTestValue dtv)
                            {
                                if (EntryDict.TryGetValue(dtv.EntryName.ToUpper(), out entry))
                                {
                                    if (entry.HasResponseAsValue || entry.HasResponseFromList || (entry.EntryType == EntryTypes.Micro))
                                    {
                                        dtv.EntryName = entry.Name;
                                        bChanged = true;
                                    }
                                    else
                                    {
                                        elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                                    }
                                }
                            }
                            else if (dt is DefTestCharacter dtc)
                            {
                                if (EntryDict.TryGetValue(dtc.EntryName.ToUpper(), out entry))
                                {
                                    // A character test accepts only entries whose answer type is
                                    // Characters.
                                    if (entry.AnswerType == AnswerType.Characters) // alphanumeric
                                    {
                                        dtc.EntryName = entry.Name;
                                        bChanged = true;
                                    }
                                    else
                                    {
                                        elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                                    }
                                }
                            }
                            else if (dt is DefTestValueCompare dtvc)
                            {
                                if (EntryDict.TryGetValue(dtvc.EntryName.ToUpper(), out entry))
                                {
                                    // A value-compare test checks and replaces each of its two
                                    // names separately; Micro entries are not accepted for either.
                                    if (entry.HasResponseAsValue || entry.HasResponseFromList)
                                    {
                                        dtvc.EntryName = entry.Name;
                                        bChanged = true;
                                    }
                                    else
                                    {
                                        elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                                    }
                                }
                                if (EntryDict.TryGetValue(dtvc.CompareEntryName.ToUpper(), out entry))
                                {
                                    if (entry.HasResponseAsValue || entry.HasResponseFromList)
                                    {
                                        dtvc.CompareEntryName = entry.Name;
                                        bChanged = true;
                                    }
                                    else
                                    {
                                        elFinal.AddFault(0, strTable, AllTexts.ERR_Entry_Unusable, entry.Name);
                                    }
                                }
                            }
                        }
                        
                        if (bChanged)
                        {
                            tc.DtcFilter.ReplaceSyntax();
                        }
                    }
                }
            }

            // Passes the old-to-new table name map to ChangeReferences for the pasted tables.
            CodeTablesGeneral.ChangeReferences(tcListClip, TnamesDict);

            if (elFinal.HasContents)
            {
                // The log is owned by the main form and shown without blocking, so it stays open
                // after this dialog closes.
                FormLog fLog = new FormLog(mainClass, elFinal);
                mainClass.AddOwnedForm(fLog);
                fLog.Show();
            }
        }
    }
}
