/*
 * Shows a modal list of the project's entries, filtered by the kind of choice asked for, so the
 * caller can read the picked entry from the list after ShowDialog returns true. The constructor
 * only stores the filter kind, the response count and the names to preselect and exclude.
 * Window_Loaded then walks Pdp.Entries once. It drops the excluded name and anything Fits rejects,
 * and wraps each kept entry in a ListViewEntryChooseData. OK stays disabled until a row is
 * selected, and both OK and double-click set DialogResult only when one is.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Chooses one entry of the kind asked for; after OK it is listViewEntryChoose.SelectedItems[0]
    /// (a ListViewEntryChooseData).
    /// </summary>
    public partial class WpfEntryChoose : Window
    {
        /// <summary>
        /// Each value picks a test in Fits. WithResponses and AnyMulti have no case of their own
        /// there, so they fall to the default test: a question or variable with responses from a
        /// list.
        /// </summary>
        public enum EntryChooseTypes
        {
            AnyWithData, WithResponses, WithResponsesCount, WithResponsesNewGrid, WithResponsesOldGrid,
            WithResponsesForTables, IntegerOrFloat, FiltersOnly, AnyMulti, AnyQuestionAfter,
            AnyForWeightTargets, AnyUsableInLogic, AnyUsableInArithmetic
        }

        private ProjectDetailsPortable Pdp;
        private ProjectSettings psMain;
        private EntryChooseTypes ect;
        /// <summary>
        /// Read only by the WithResponsesCount case of Fits; for every other kind the value is
        /// ignored, so callers may pass 0.
        /// </summary>
        private int responseCount;
        private string strSelect;
        private string strExclude;

        /// <param name="countIn">With WithResponsesCount, the number of responses the entry must have.</param>
        /// <param name="strSelectIn">Name shown selected at the start, or null.</param>
        /// <param name="strExcludeIn">Name left out of the list (the entry being edited), or null.</param>
        public WpfEntryChoose(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, EntryChooseTypes ectIn, int countIn,
            string strSelectIn, string strExcludeIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            ect = ectIn;
            responseCount = countIn;
            strSelect = strSelectIn;
            strExclude = strExcludeIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            List<ListViewEntryChooseData> items = new List<ListViewEntryChooseData>();
            ListViewEntryChooseData selected = null;
            foreach (Entry en in Pdp.Entries)
            {
                // The name match ignores case, so excluding "Q1" also drops "q1". It runs before
                // Fits, so the excluded entry never shows whatever its kind.
                if (strExclude != null && string.Compare(en.Name, strExclude, true) == 0) continue;
                if (!Fits(en)) continue;
                ListViewEntryChooseData lvecd = new ListViewEntryChooseData(en);
                items.Add(lvecd);
                // The preselection is looked for only among kept items, so naming an excluded or
                // unfitting entry selects nothing. If several names match ignoring case, the last
                // one wins.
                if (strSelect != null && string.Compare(en.Name, strSelect, true) == 0)
                    selected = lvecd;
            }
            // The items must be in the list before SelectedItem is set, or the selection would not
            // find them.
            listViewEntryChoose.ItemsSource = items;
            if (selected != null)
            {
                listViewEntryChoose.SelectedItem = selected;
                listViewEntryChoose.ScrollIntoView(selected);
            }
            // OK's state is set here from the list itself, so it is right whether or not a
            // preselection was made.
            ButtonOK.IsEnabled = listViewEntryChoose.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Whether an entry belongs in the list for the kind asked for.
        /// </summary>
        private bool Fits(Entry en)
        {
            switch (ect)
            {
                case EntryChooseTypes.FiltersOnly:
                    return en.EntryType == EntryTypes.Filter;
                case EntryChooseTypes.AnyWithData:
                    return en.HasAnswerInData;
                case EntryChooseTypes.IntegerOrFloat:
                case EntryChooseTypes.AnyUsableInArithmetic:
                    // Both kinds share one test: a question or variable whose response is a value
                    // rather than a list.
                    return en.IsQuestionOrVariable && en.HasResponseAsValue;
                case EntryChooseTypes.AnyQuestionAfter:
                    return en.EntryType == EntryTypes.Question;
                case EntryChooseTypes.AnyForWeightTargets:
                    return en.EntryType == EntryTypes.Filter || en.EntryType == EntryTypes.Demographic
                        || (en.IsQuestionOrVariable && (en.HasResponseFromList || en.HasResponseAsValue));
                case EntryChooseTypes.AnyUsableInLogic:
                    return en.IsQuestionOrVariable || en.EntryType == EntryTypes.Filter;
                case EntryChooseTypes.WithResponsesCount:
                    return en.IsQuestionOrVariable && en.HasResponseFromList && en.NumberOfResponses() == responseCount;
                case EntryChooseTypes.WithResponsesNewGrid:
                    // Only the name is tested here; the entry's type and responses are not looked
                    // at.
                    return CheckTablesClass.IsNewGridNameElement(en.Name);
                case EntryChooseTypes.WithResponsesOldGrid:
                    // An old grid name is not a new grid name and has '_' or '%' after its first
                    // character. "Q5_1" passes; "_Q5" fails because IndexOf returns 0 and the test
                    // needs more than 0.
                    return en.IsQuestionOrVariable && en.HasResponseFromList && !CheckTablesClass.IsNewGridName(en.Name)
                        && (en.Name.IndexOf('_') > 0 || en.Name.IndexOf('%') > 0);
                case EntryChooseTypes.WithResponsesForTables:
                    return en.IsQuestionOrVariable && (en.HasResponseFromList || CheckTablesClass.IsNewGridNameElement(en.Name));
                default:
                    return en.IsQuestionOrVariable && en.HasResponseFromList;
            }
        }

        private void listViewEntryChoose_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonOK.IsEnabled = listViewEntryChoose.SelectedItems.Count > 0;
        }

        private void listViewEntryChoose_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With nothing selected a double-click does nothing; with a row selected it closes the
            // dialog like OK.
            if (listViewEntryChoose.SelectedItems.Count > 0)
                DialogResult = true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Guards against an OK with no selection, which the caller's SelectedItems[0] read
            // would not survive.
            if (listViewEntryChoose.SelectedItems.Count == 0) return;
            DialogResult = true;
        }
    }
}
