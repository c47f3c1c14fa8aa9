using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VeldaTro.Britenix.Program
{
  /// <summary>
  /// Lets the user choose one text from a list.
  /// </summary>
  public partial class WpfTextChoose : Window
  {
    private Portable.Library.ProjectDetailsPortable Pdp;
    private Portable.Library.ProjectSettings psMain;

    private string[] chooseList;
    /// <summary>
    /// The data we are returning as result.
    /// </summary>
    public string NewText;

    /// <summary>
    /// Main class.
    /// </summary>
    /// <param name="pdpIn">Handle for messages.</param>
    /// <param name="psMainIn">Handling for settings.</param>
    /// <param name="strWhy">Reason for this given to user.</param>
    /// <param name="ChooseListIn">Array of strings to display.</param>
    public WpfTextChoose
      (
      Portable.Library.ProjectDetailsPortable pdpIn, Portable.Library.ProjectSettings psMainIn,
      string strWhy, string[] ChooseListIn
      )
    {
      InitializeComponent();
      Pdp = pdpIn;
      psMain = psMainIn;
      chooseList = ChooseListIn;
      WhyTextChoose.Text = strWhy;

      this.FontFamily = Portable.Library.WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
      this.FontSize = Portable.Library.WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

      Loaded += WpfTextChoose_Loaded;
    }

    private void WpfTextChoose_Loaded(object sender, RoutedEventArgs e)
    {
      Closing += Closing_Click;
      // Duplicates and nulls must be removed before the list is shown, because the selected index
      // is used directly as an index into chooseList.
      RemoveDuplicates();
      ShowList();
      listBoxTextChoose.MouseDoubleClick += listBoxTextChoose_DoubleClick;
    }

    private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    private void Help_Executed(object sender, ExecutedRoutedEventArgs rea)
    {
      Pdp.DoHelpCall("text_choose");
      rea.Handled = true;
    }

    private void listBoxTextChoose_DoubleClick(object sender, RoutedEventArgs e)
    {
      int sed = listBoxTextChoose.SelectedIndex;
      if (sed < 0) // Selection.
      {
        return;
      }

      // This is valid only while the list box holds exactly the items of chooseList in the same
      // order; ShowList keeps that true after each sort.
      NewText = chooseList[sed];
      if (NewText == null) // Can never happen.
      {
        NewText = "";
      }
      Close();
    }

    private void ButtonOK_Click(object sender, RoutedEventArgs e)
    {
      int sed = listBoxTextChoose.SelectedIndex;
      if (sed < 0) // Selection.
      {
        return;
      }

      // Same index mapping as on double-click; with nothing selected, OK does nothing and the
      // dialog stays open.
      NewText = chooseList[sed];
      if (NewText == null) // Can never happen.
      {
        NewText = "";
      }
      Close();
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
      // A null result tells the caller no text was chosen, while an empty string would be a real
      // choice.
      NewText = null;
    }

    private void ShowList()
    {
      try
      {
        listBoxTextChoose.Items.Clear();

        foreach (string strFn in chooseList)
        {
          if (strFn != null)
          {
            listBoxTextChoose.Items.Add(strFn);
          }
          else // Can never happen.
          {
            // Allow empty string as alternative to null in Caller.
            listBoxTextChoose.Items.Add("");
          }
        }
      }
      catch (Exception EpErr) // Unlikely.
      {
        MessageBox.Show(EpErr.Message, Portable.Library.AllTexts.INF_Banner_Screen,
                         System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
    }

    private void RemoveDuplicates()
    {
      try
      {
        // The working array is as long as the input, since at most every entry is distinct.
        string[] strArrN = new string[chooseList.Length];

        int inPos = 0;
        foreach (string strA in chooseList)
        {
          // IndexOf also scans the unused null slots, but because nulls are skipped they never
          // match. Each check is linear, so the whole pass is quadratic, e.g. 100 items take up to
          // about 5,000 comparisons.
          if ((strA != null) && (Array.IndexOf(strArrN, strA) < 0))
          {
            // This is a string we have not met so far.
            strArrN[inPos++] = strA; // Note we incr inPos.
          }
        }

        // In dotnet, array size is fixed. So we need to copy or lengthen array.
        // Allocates list with number of allowed distinct strings.
        chooseList = new string[inPos];
        // Copies given strings to an array only big enough.
        Array.Copy(strArrN, chooseList, inPos);
      }
      catch (Exception EpErr) // Highly unlikely.
      {
        MessageBox.Show(EpErr.Message, Portable.Library.AllTexts.INF_Banner_Screen,
                         System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
    }

    private void buttonSort_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // The default comparer sorts with the current culture; nulls are already removed, so every
        // element is a string.
        Array.Sort(chooseList);
      }
      catch (Exception EpErr) // Will never happen.
      {
        MessageBox.Show(EpErr.Message, Portable.Library.AllTexts.INF_Banner_Request,
                         System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
      }
      // The list is rebuilt after sorting so that list box positions keep matching chooseList
      // indexes.
      ShowList();
    }
  }
}
