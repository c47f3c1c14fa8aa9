/*
 * Dialog that shows every public static colour of the WPF Colors class as a 24-pixel swatch with
 * its name as tooltip, preselects the colour passed in, and hands back the choice. The caller
 * shows it and then reads GetSelectedColour; until OK or a double-click stores a list selection,
 * that returns the incoming colour.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Picks one of the named colours; the one given is selected at the start.
    /// </summary>
    public partial class WpfColourPicker : Window
    {
        private Color selected;

        public WpfColourPicker(ProjectDetailsPortable Pdp, ProjectSettings psMain, Color colourIn)
        {
            InitializeComponent();
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            selected = colourIn;
            foreach (PropertyInfo pi in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Color c = (Color)pi.GetValue(null, null);
                ListBoxItem item = new ListBoxItem
                {
                    Content = new Rectangle { Width = 24, Height = 24, Fill = new SolidColorBrush(c), Stroke = Brushes.Gray },
                    ToolTip = pi.Name,
                    Tag = c
                };
                ListColours.Items.Add(item);
                // Some Colors properties share a value, so a later match replaces the earlier
                // selection and the last matching name ends up selected.
                if (c == colourIn)
                    ListColours.SelectedItem = item;
            }
        }

        public Color GetSelectedColour()
        {
            return selected;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // With no selected item the stored colour stays as it was, so OK returns colourIn
            // unchanged.
            if (ListColours.SelectedItem is ListBoxItem item)
                selected = (Color)item.Tag;
            DialogResult = true;
        }

        private void ListColours_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click anywhere in the list acts exactly like OK, including when no item is
            // selected.
            ButtonOK_Click(sender, e);
        }
    }
}
