using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VeldaTro.Britenix.Program
{
  /// <summary>
  /// If my.blockreplaces is present checks for replacing in main text and allows change of my.blockreplaces.
  /// If not present, defaults to simple edit for main text.
  /// </summary>
  public partial class WpfBlockReplace : Window
  {
    private Portable.Library.ProjectDetailsPortable Pdp;
    private Portable.Library.ProjectSettings psMain;

    private BlockReplaceInfo bri;

    private bool inShow;

    /// <summary>
    /// Main class.
    /// </summary>
    /// <param name="pdpIn">Handle for messages.</param>
    /// <param name="psMainIn">Handling for settings.</param>
    /// <param name="briIn">Main class for data.</param>
    public WpfBlockReplace
      (
      Portable.Library.ProjectDetailsPortable pdpIn,
      Portable.Library.ProjectSettings psMainIn,
      BlockReplaceInfo briIn
      )
    {
      InitializeComponent();
      Pdp = pdpIn;
      psMain = psMainIn;
      bri = briIn;

      this.FontFamily = Portable.Library.WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
      this.FontSize = Portable.Library.WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

      Loaded += WpfTextChoose_Loaded;
    }

    private void WpfTextChoose_Loaded(object sender, RoutedEventArgs e)
    {
      // Setting IsChecked below raises CheckBoxRegular_Checked; the flag stops that handler from
      // escaping the texts loaded from bri.
      inShow = true;
      // Now setup the right state for this box.
      CheckBoxRegular.IsChecked = bri.IsRegular;
      CheckBoxIgnoreCase.IsChecked = bri.IgnoreCase;
      TextBoxSearch.Text = bri.StrSearch;
      TextBoxReplace.Text = bri.StrReplace;
      inShow = false;
    }

    private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
    {
      Pdp.DoHelpCall("block_replace");
      rea.Handled = true;
    }

    private void ButtonOK_Click(object sender, RoutedEventArgs e)
    {
      // An empty replacement is allowed. It's deletion. The caller makes sense of this.
      if (TextBoxSearch.Text.Length == 0)
      {
        MessageBox.Show(Portable.Library.AllTexts.ERR_Text_None,
          Portable.Library.AllTexts.INF_Banner_User,
          MessageBoxButton.OK, MessageBoxImage.Hand);
        TextBoxSearch.Focus();
        return;
      }
      // Nothing is copied into bri until the search text is known to be non-empty, so Cancel
      // leaves bri untouched.
      bri.IsRegular = CheckBoxRegular.IsChecked.GetValueOrDefault();
      bri.IgnoreCase = CheckBoxIgnoreCase.IsChecked.GetValueOrDefault();
      bri.StrSearch = TextBoxSearch.Text;
      bri.StrReplace = TextBoxReplace.Text;
      DialogResult = true;
      this.Close();
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult closes the dialog, so no explicit Close is needed here.
      DialogResult = false;
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    private void CheckBoxRegular_Checked(object sender, RoutedEventArgs e)
    {
      // Only user clicks convert the texts; the initial load leaves them exactly as stored.
      if (!inShow)
      {
        // The XAML wires only Checked, so unchecking never reaches this handler and the else
        // branch runs only if that wiring changes.
        if (CheckBoxRegular.IsChecked.GetValueOrDefault())
        {
          // Not initially, but is now.
          if (TextBoxSearch.Text.Length > 0)
          {
            // Turning regular expressions on escapes the literal text, so "a.b" becomes "a\.b" and
            // still matches only itself.
            TextBoxSearch.Text = Regex.Escape(TextBoxSearch.Text);
          }
          if (TextBoxReplace.Text.Length > 0)
          {
            // Seems we need to avoid getting $1 etc double-handled for insertion.
            TextBoxReplace.Text = TextBoxReplace.Text.Replace("$", @"\$");
          }
        }
        else
        {
          // Initially, but is not now.
          if (TextBoxSearch.Text.Length > 0)
          {
            // Turning the option off reverses the escape, so "a\.b" goes back to "a.b".
            TextBoxSearch.Text = Regex.Unescape(TextBoxSearch.Text);
          }
          if (TextBoxReplace.Text.Length > 0)
          {
            // Seems we need to avoid getting $1 etc double-handled for insertion.
            TextBoxReplace.Text = TextBoxReplace.Text.Replace(@"\$", "$");
          }
        }
      }
    }
  }
}
