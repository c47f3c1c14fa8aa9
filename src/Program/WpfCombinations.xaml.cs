/*
 * Offers every multi-answer question that has data columns in the block and, for the one chosen,
 * builds a fresh table of answer combinations through CodeCombinations.Calculate and shows it in
 * the grid. Selecting the first question in the constructor raises SelectionChanged, so the grid
 * is filled at once.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows, for a multi-answer question of the data read, each combination of answers given
    /// and how many records gave it (CodeCombinations).
    /// </summary>
    public partial class WpfCombinations : Window
    {
        private readonly DataRecordBlock drb;

        public WpfCombinations(Companion mainClass, ProjectSettings psMain, ProjectDistinct pdMain, DataRecordBlock drbIn)
        {
            InitializeComponent();
            drb = drbIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            for (int i = 0; i < drb.EntryCollection.Count; i++)
                if (drb.ColumnsInData[i] > 0 && drb.EntryCollection[i] is QueVarEntry qve && qve.AnswerType == AnswerType.Multiple)
                    ComboQuestions.Items.Add(qve);
            if (ComboQuestions.Items.Count > 0)
                ComboQuestions.SelectedIndex = 0;
        }

        private void ComboQuestions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns when nothing is selected, as when no question qualified.
            if (!(ComboQuestions.SelectedItem is QueVarEntry qve)) return;
            DataTable dt = new DataTable(qve.Name);
            // The question's position in EntryCollection is passed along with it; each new table
            // replaces the previous view.
            CodeCombinations.Calculate(drb, qve, drb.EntryCollection.IndexOf(qve), dt);
            GridCombinations.ItemsSource = dt.DefaultView;
        }
    }
}
