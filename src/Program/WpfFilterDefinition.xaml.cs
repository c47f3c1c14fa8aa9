/*
 * Edits a filter's definition text and description for an entry. Both are written back into
 * eui.euib only when the definition passes CheckFilterClass.CheckBuildFilter. On load the stored
 * DefTestCollection is shown as its QDF text; if that is empty and a first test entry is named,
 * the test builder opens for it at once. Add Test asks WpfEntryChoose for any entry usable in
 * logic, leaving out the entry being edited. AddTest then runs WpfSelectTest and appends the new
 * test to the text, joined by an And.
 */
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Asks for a filter definition and its readable text; after OK the checked definition is in
    /// eui.euib.Dtc and the text in eui.euib.DefinitionText. An empty definition clears the filter.
    /// </summary>
    public partial class WpfFilterDefinition : Window
    {
        private ProjectSettings psMain;
        private ProjectDetailsPortable Pdp;
        private FormEntryUpdate.EntryUpdateInfo eui;

        public WpfFilterDefinition(ProjectSettings psMainIn, ProjectDistinct pdMainIn, ProjectDetailsPortable pdpIn,
            FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            eui = euiIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(eui.euib.StrNameForEntry))
                Title = Title + " - " + eui.euib.StrNameForEntry;
            // A null Dtc shows as empty text, which is what lets the first-test step below run.
            TextDefinition.Text = eui.euib.Dtc == null ? "" : eui.euib.Dtc.ToStringQDF();
            TextDescription.Text = eui.euib.DefinitionText ?? "";
            // AddTest ignores a null entry, so a name FindEntry does not match just leaves the
            // text empty.
            if (TextDefinition.Text.Length == 0 && !string.IsNullOrEmpty(eui.euib.StrNameForFirstTest))
                AddTest(Pdp.FindEntry(eui.euib.StrNameForFirstTest));
            TextDefinition.Focus();
        }

        private void ButtonAddTest_Click(object sender, RoutedEventArgs e)
        {
            // AnyUsableInLogic offers questions, variables and filters; passing StrNameForEntry as
            // the exclude name keeps the edited entry out of the list.
            WpfEntryChoose wec = new WpfEntryChoose(psMain, Pdp, WpfEntryChoose.EntryChooseTypes.AnyUsableInLogic, 0, null, eui.euib.StrNameForEntry)
            {
                Owner = this
            };
            if (wec.ShowDialog() != true)
                return;
            // WpfEntryChoose sets DialogResult true only with a selected row, so SelectedItems[0]
            // exists here.
            AddTest(((ListViewEntryChooseData)wec.listViewEntryChoose.SelectedItems[0]).Entry);
        }

        /// <summary>
        /// Builds one test on entry with WpfSelectTest and joins it to the definition with "and".
        /// </summary>
        private void AddTest(Entry entry)
        {
            if (entry == null)
                return;
            WpfSelectTest wst = new WpfSelectTest(psMain, Pdp, eui.euib.StrNameForEntry, entry, null) { Owner = this };
            if (wst.ShowDialog() != true || wst.dteNew == null)
                return;
            string strTest = wst.dteNew.ToStringQDF();
            string strNow = TextDefinition.Text.Trim();
            // The joining text comes from an And DefTest, so it matches the syntax ToStringQDF
            // writes for tests. With existing text A and a new test B the result is A, the And
            // text, then B.
            TextDefinition.Text = strNow.Length == 0 ? strTest : strNow + new DefTest(DefTestTypes.And).ToStringQDF() + strTest;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            string strDef = TextDefinition.Text.Trim();
            // Even empty text makes a collection. Saved as Dtc, that empty collection clears the
            // filter; only non-empty text is checked and marked Full.
            DefTestCollection dtc = new DefTestCollection(strDef);
            if (strDef.Length > 0)
            {
                EntryLog el = new EntryLog();
                if (!CheckFilterClass.CheckBuildFilter(el, Pdp, dtc))
                {
                    // On a failed check the dialog stays open with the log shown, and eui is left
                    // as it was.
                    TextStatus.Text = el.ToString();
                    return;
                }
                dtc.DefinitionStatus = DefStatus.Full;
            }
            eui.euib.Dtc = dtc;
            eui.euib.DefinitionText = TextDescription.Text.Trim();
            DialogResult = true;
        }
    }
}
