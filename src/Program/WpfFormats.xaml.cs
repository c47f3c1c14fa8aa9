/*
 * A WPF dialog for editing a list of format settings, either as free text in TextFormats or by
 * picking single options in ListViewFormats. Each syntax check parses the text into the working
 * list fslNew. ShowContent rebuilds the displayed list fslShowing from Pdp.FiDefaults, filtered by
 * table kind and the radio buttons. Edits made through the boolean, numeric and character controls
 * are written back into fslNew, and the text is then rewritten from it. The counter drawing stops
 * handlers from reacting to these programmatic updates, and ButtonOK_Click copies the checked
 * result into the caller's list fsl.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Generic;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
  public partial class WpfFormats : Window, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// psMain supplies the font settings; Pdp supplies the defaults table, the help call and the
    /// argument for the significance dialog.
    /// </summary>
    private readonly ProjectSettings psMain;
    private readonly ProjectDetailsPortable Pdp;
    /// <summary>
    /// twf decides which defaults are listed, which buttons show, and how the syntax check labels
    /// its log.
    /// </summary>
    private readonly TableWhereFormat twf;
    /// <summary>
    /// fsl is the caller's list; the shown code writes to it only in ButtonOK_Click.
    /// </summary>
    private readonly FormatSettingList fsl;
    private readonly string strWhatToCheck;

    /// <summary>
    /// Working copy. It is rebuilt from the text box on every syntax check, so the text is the
    /// source of truth. It is empty when the text is blank.
    /// </summary>
    private FormatSettingList fslNew;
    /// <summary>
    /// fslShowing is what ListViewFormats displays. ShowContent replaces it, and an option that is
    /// set for the first time may be added to both this list and fslNew.
    /// </summary>
    private FormatSettingList fslShowing;
    /// <summary>
    /// formatValue is the backing value for StrFormatValue, which TextBoxValue binds to.
    /// </summary>
    private long formatValue;
    /// <summary>
    /// drawing is a re-entrancy counter: while it is above zero, event handlers return without
    /// acting. Every increment in the shown code is paired with a decrement.
    /// </summary>
    private int drawing;

    /// <summary>
    /// StrFormatValue is the binding target for TextBoxValue. Its setter pushes a valid number into
    /// the selected numeric option and into fslNew.
    /// </summary>
    public string StrFormatValue
    {
      get { return formatValue.ToString(); }
      set
      {
        // The text is parsed as an int, so text such as "12a", or a number beyond int range,
        // leaves the value unchanged even though formatValue is a long.
        if (drawing <= 0 && int.TryParse(value, out int j))
        {
          if (formatValue != j)
          {
            formatValue = j;
            OnPropertyChanged("StrFormatValue");
            FormatSetting fs = (FormatSetting)ListViewFormats.SelectedItem;
            if (fs != null)
            {
              if (fs is FormatSettingNumeric fsn)
              {
                fsn.ValueLong = formatValue;
                // The first edit of an option that is not yet set adds it to fslNew. In the
                // set-only view it is also added to fslShowing so it stays listed.
                if (!fs.IsSetHere)
                {
                  fs.IsSetHere = true;
                  fslNew.Add(fs);
                  if (RadioSet.IsChecked == true)
                    fslShowing.Add(fs);
                }
                // Every entry in fslNew with the same WhichFormat gets the new value, so repeated
                // entries parsed from the text stay in step.
                foreach (FormatSetting fsSingle in fslNew)
                {
                  if (fsSingle.WhichFormat == fs.WhichFormat)
                  {
                    if (fsSingle is FormatSettingNumeric fsnSingle)
                      fsnSingle.ValueLong = fsn.ValueLong;
                  }
                }
              }
              RedrawList(fs);
            }
            // Raising drawing stops TextFormats_TextChanged from reparsing the text and rebuilding
            // the list while the text is rewritten here.
            drawing++;
            TextFormats.Text = fslNew.ToString();
            drawing--;
          }
        }
      }
    }

    protected void OnPropertyChanged(string name)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(name));
    }

    public WpfFormats(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, string strWhatToCheckIn,
                      TableWhereFormat twfIn, FormatSettingList fslIn)
    {
      // drawing stays raised through InitializeComponent, so Checked events fired while XAML
      // states are applied do not call ShowContent before fslShowing exists.
      drawing++;
      InitializeComponent();

      psMain = psMainIn;
      Pdp = pdpIn;
      twf = twfIn;
      strWhatToCheck = strWhatToCheckIn;
      // A null argument becomes an empty list, so ButtonOK_Click can always clear and fill fsl.
      fsl = fslIn ?? new FormatSettingList();

      // fslNew starts from fsl.Clone(), and all edits go to fslNew until OK.
      if (fsl != null)
        fslNew = fsl.Clone();
      else
        fslNew = new FormatSettingList();

      FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
      FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

      drawing--;
    }

    /// <summary>
    /// Runs after the controls exist. It creates fslShowing, binds TextBoxValue to this window for
    /// StrFormatValue, adapts the buttons to twf, then fills both text and list.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      fslShowing = new FormatSettingList();

      TextBoxValue.DataContext = this;

      // The significance dialog button is disabled for overlay and theme tables.
      if (twf == TableWhereFormat.Overlay || twf == TableWhereFormat.Theme)
        ButtonFormatsSig.IsEnabled = false;

      if (twf != TableWhereFormat.Global)
        ButtonRemoveDefaults.Visibility = Visibility.Collapsed;

      if (twf == TableWhereFormat.Theme)
        UseCSV2I.Visibility = Visibility.Visible;

      ShowContent(false);
    }

    private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      Pdp.DoHelpCall("format_options");
      e.Handled = true;
    }

    /// <summary>
    /// Opens the significance dialog on the shared fslNew. The text is set on OK without raising
    /// drawing, so TextFormats_TextChanged reparses it and redraws the list.
    /// </summary>
    private void ButtonFormatsSig_Click(object sender, RoutedEventArgs e)
    {
      WpfFormatsSig window = new WpfFormatsSig(psMain, Pdp, strWhatToCheck,
                  twf, Pdp.FiDefaultsForTables, fslNew) { Owner = this };

      if (window.ShowDialog().GetValueOrDefault(false))
        TextFormats.Text = fslNew.ToString();
    }

    /// <summary>
    /// The four view radios (all, spread, text, set only) only rebuild the list; the text stays as
    /// it is.
    /// </summary>
    private void RadioAll_Checked(object sender, RoutedEventArgs e)
    {
      if (drawing <= 0)
        ShowContent(true);
    }

    private void RadioSpread_Checked(object sender, RoutedEventArgs e)
    {
      if (drawing <= 0)
        ShowContent(true);
    }

    private void RadioTXT_Checked(object sender, RoutedEventArgs e)
    {
      if (drawing <= 0)
        ShowContent(true);
    }

    private void RadioSet_Checked(object sender, RoutedEventArgs e)
    {
      if (drawing <= 0)
        ShowContent(true);
    }

    /// <summary>
    /// Brings the owner window back to the front when this dialog closes.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
      if (Owner != null)
        Owner.Activate();
    }

    /// <summary>
    /// Refreshes the edit controls for the newly selected option unless the list is being redrawn.
    /// </summary>
    private void ListViewFormats_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (drawing <= 0)
        SetChangeOptions();
    }

    /// <summary>
    /// Only the first character is kept: "ab" stores 'a'. Empty text leaves the value unchanged,
    /// but the text is still rewritten from fslNew.
    /// </summary>
    private void TextBoxChar_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (drawing <= 0)
      {
        FormatSetting fs = (FormatSetting)ListViewFormats.SelectedItem;
        if (fs != null)
        {
          if (fs is FormatSettingCharacter fsc)
          {
            if (TextBoxChar.Text.Length > 0)
            {
              fsc.ValueChar = TextBoxChar.Text[0];
              if (!fs.IsSetHere)
              {
                fs.IsSetHere = true;
                fslNew.Add(fs);
                if (RadioSet.IsChecked == true)
                  fslShowing.Add(fs);
              }
              foreach (FormatSetting fsSingle in fslNew)
              {
                if (fsSingle.WhichFormat == fs.WhichFormat)
                {
                  if (fsSingle is FormatSettingCharacter fscSingle)
                    fscSingle.ValueChar = fsc.ValueChar;
                }
              }
            }
            RedrawList(fs);
          }
        }
        drawing++;
        TextFormats.Text = fslNew.ToString();
        drawing--;
      }
    }

    /// <summary>
    /// Typing in the format text reparses it and rebuilds the list only when the check passes, so a
    /// half-typed invalid text keeps the previous list.
    /// </summary>
    private void TextFormats_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (drawing <= 0)
      {
        if (CheckFormatsOverall(out _))
          ShowContent(true);
      }
    }

    private void ButtonOK_Click(object sender, RoutedEventArgs e)
    {
      if (GetContentOK())
      {
        // Blank text leaves fslNew empty, and that clears the caller's formats.
        if (fslNew == null || fslNew.Count == 0)
        {
          fsl.Clear();
          fsl.StrFormatSyntax = "";
        }
        else if (fslNew.FormatStatus == DefStatus.Tested)
        {
          fslNew.RemoveDuplicateFormats();
          fslNew.Sort();
          fsl.Clear();
          foreach (FormatSetting fs in fslNew)
            fsl.Add(fs);
          fsl.StrFormatSyntax = fslNew.StrFormatSyntax;
        }
        DialogResult = true;
        Close();
      }
    }

    private void ButtonCancel_Click(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }

    /// <summary>
    /// Resets the selected option to its value in Pdp.FiDefaults and drops the first fslNew entry
    /// with the same WhichFormat. A type mismatch in the casts is caught and shown as a message.
    /// </summary>
    private void ButtonDefault_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        FormatSetting fs = (FormatSetting)ListViewFormats.SelectedItem;
        if (fs != null)
        {
          fs.IsSetHere = false;
          FormatInfo fi = Pdp.FiDefaults[fs.WhichFormat];
          if (fs is FormatSettingBoolean fsb)
          {
            fsb.ValueBool = ((FormatInfoBoolean)fi).ValueBool;
          }
          else
          {
            if (fs is FormatSettingNumeric fsn)
              fsn.ValueLong = ((FormatInfoNumeric)fi).ValueLong;
            else
            {
              if (fs is FormatSettingCharacter fsc)
                fsc.ValueChar = ((FormatInfoCharacter)fi).ValueChar;
            }
          }
          RedrawList(fs);

          FormatSetting fsDelete = null;
          foreach (FormatSetting fsSingle in fslNew)
          {
            if (fsSingle.WhichFormat == fs.WhichFormat)
            {
              fsDelete = fsSingle;
              break;
            }
          }
          if (fsDelete != null)
            fslNew.Remove(fsDelete);
        }
        // The rewritten text is guarded, so fslNew is not reparsed and the list is not rebuilt
        // here.
        drawing++;
        TextFormats.Text = fslNew.ToString();
        drawing--;
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                                       MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Shows the check log only when the current text fails the check; a passing text opens
    /// nothing.
    /// </summary>
    private void ButtonFormatsDef_Click(object sender, RoutedEventArgs e)
    {
      if (!CheckFormatsOverall(out EntryLog elFormats))
      {
        Window window = new WpfLog(Pdp, psMain, elFormats, null) { Owner = this };
        window.ShowDialog();
      }
    }

    /// <summary>
    /// Checked also fires when SetChangeOptions sets the radios, but drawing is raised then, so
    /// only user clicks reach SetBoolean.
    /// </summary>
    private void RadioOn_Checked(object sender, RoutedEventArgs e)
    {
      if (drawing <= 0)
        if (RadioOn.IsChecked == true)
          SetBoolean(true);
    }

    private void RadioOff_Checked(object sender, RoutedEventArgs e)
    {
      if (drawing <= 0)
        if (RadioOff.IsChecked == true)
          SetBoolean(false);
    }

    /// <summary>
    /// Same write-back as the numeric and character paths: set the value, add the option on its
    /// first edit, then align entries with the same WhichFormat in fslNew.
    /// </summary>
    private void SetBoolean(bool isOn)
    {
      if (drawing <= 0)
      {
        FormatSetting fs = (FormatSetting)ListViewFormats.SelectedItem;

        if (fs != null)
        {
          if (fs is FormatSettingBoolean fsb)
          {
            fsb.ValueBool = isOn;
            if (!fs.IsSetHere)
            {
              fs.IsSetHere = true;
              fslNew.Add(fs);
              if (RadioSet.IsChecked == true)
                fslShowing.Add(fs);
            }
            foreach(FormatSetting fsSingle in fslNew)
            {
              if (fsSingle.WhichFormat == fs.WhichFormat)
              {
                if (fsSingle is FormatSettingBoolean fsbSingle)
                  fsbSingle.ValueBool = fsb.ValueBool;
              }
            }
            RedrawList(fs);
          }
        }
        drawing++;
        TextFormats.Text = fslNew.ToString();
        drawing--;
      }
    }

    /// <summary>
    /// Removes from fslNew every entry whose value equals its default. The loop runs backwards so a
    /// removal does not shift entries not yet visited.
    /// </summary>
    private void ButtonRemoveDefaults_Click(object sender, RoutedEventArgs e)
    {
      for (int n = fslNew.Count - 1; n >= 0; n--)
      {
        FormatSetting fs = fslNew[n];
        FormatInfo fi = Pdp.FiDefaults[fs.WhichFormat];
        bool boDelete = false;

        if (fs is FormatSettingBoolean fsb)
          boDelete = fsb.ValueBool == ((FormatInfoBoolean)fi).ValueBool;
        else
        {
          if (fs is FormatSettingNumeric fsn)
            boDelete = fsn.ValueLong == ((FormatInfoNumeric)fi).ValueLong;
          else
          {
            if (fs is FormatSettingCharacter fsc)
              boDelete = fsc.ValueChar == ((FormatInfoCharacter)fi).ValueChar;
          }
        }
        if (boDelete)
          fslNew.Remove(fs);
      }
      // A full redraw rewrites the text from the shortened fslNew and checks it again.
      ShowContent(false);
    }

    /// <summary>
    /// Setting ItemsSource to null first forces the view to reread fslShowing; assigning the same
    /// reference again would not refresh it.
    /// </summary>
    private void RedrawList(FormatSetting fsToShow)
    {
      ListViewFormats.ItemsSource = null;
      ListViewFormats.ItemsSource = fslShowing;
      ListViewFormats.SelectedItem = fsToShow;
      ListViewFormats.ScrollIntoView(fsToShow);
    }

    /// <summary>
    /// With listOnly false, the text is rewritten from fslNew and rechecked first, and the check
    /// replaces fslNew with the freshly parsed list. The list is then rebuilt, using each index n
    /// into Pdp.FiDefaults as the WhichFormat number.
    /// </summary>
    private void ShowContent(bool listOnly)
    {
      drawing++;
      try
      {
        if (!listOnly)
        {
          if (fslNew != null && fslNew.Count > 0)
          {
            TextFormats.Text = fslNew.ToString();
            CheckFormatsOverall(out _);
          }
          else
            TextFormats.Text = "";
        }

        fslShowing = new FormatSettingList();

        for (int n = 0; n < Pdp.FiDefaults.Length; n++)
        {
          FormatInfo fi = Pdp.FiDefaults[n];
          bool isFound;
          if (fi != null)
          {
            // Invalid and command-line-only formats are never listed. Each table kind then applies
            // its own permission flag.
            if (!fi.NotValidFormat && !fi.CLOnlyFormat)
            {
              if (twf == TableWhereFormat.Global)
              {
                if (fi.NotAllowedInGlobal)
                  continue;
              }
              else if (twf == TableWhereFormat.Overlay)
              {
                if (!fi.AllowedOnOverlay)
                  continue;
              }
              else if (twf == TableWhereFormat.Theme)
              {
                if (!fi.AskForSTP)
                  continue;
              }
              // The spread view keeps only OnSeries formats and the text view drops them; the all
              // and set-only views apply no usability filter.
              if (RadioSpread.IsChecked.GetValueOrDefault() && fi.Usable != FormatUsable.OnSeries)
                continue;
              else if(RadioTXT.IsChecked.GetValueOrDefault() && fi.Usable == FormatUsable.OnSeries)
                continue;

              isFound = false;
              if (fslNew != null)
              {
                foreach (FormatSetting fs in fslNew)
                {
                  if (fs.WhichFormat == n)
                  {
                    isFound = true;
                    // An option already in fslNew is listed through Clone and marked as set here,
                    // so the view shows the working value rather than the default.
                    FormatSetting fsNew = fs.Clone();
                    fsNew.IsSetHere = true;
                    fslShowing.Add(fsNew);
                    break;
                  }
                }
              }
              // Except in the set-only view, unset options are listed with their default value and
              // description.
              if (!RadioSet.IsChecked.GetValueOrDefault() && !isFound)
              {
                FormatSetting fsNew = null;
                if (fi is FormatInfoBoolean fib)
                  fsNew = new FormatSettingBoolean(n, fi.StrName, fib.ValueBool);
                else if (fi is FormatInfoNumeric fin)
                  fsNew = new FormatSettingNumeric(n, fi.StrName, fin.ValueLong);
                else if (fi is FormatInfoCharacter fic)
                  fsNew = new FormatSettingCharacter(n, fi.StrName, fic.ValueChar);
                if (fsNew != null)
                {
                  fsNew.StrDescription = fi.StrDescription;
                  fslShowing.Add(fsNew);
                }
              }
            }
          }
        }
        ListViewFormats.ItemsSource = fslShowing;
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                                       MessageBoxButton.OK, MessageBoxImage.Error);
      }
      // drawing is lowered even after an exception, and before SetChangeOptions, so the edit
      // controls follow the final selection.
      drawing--;
      SetChangeOptions();
    }

    /// <summary>
    /// Returns false, after showing a message, when the text fails the check or the check throws.
    /// </summary>
    private bool GetContentOK()
    {
      try
      {
        if (!CheckFormatsOverall(out _))
        {
          MessageBox.Show(AllTexts.ERR_Format_Syntax, AllTexts.INF_Banner_Request,
                                         MessageBoxButton.OK, MessageBoxImage.Error);
          return false;
        }
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                                       MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Shows only the edit controls that match the selected option's type. Raising drawing keeps
    /// the control updates from writing back into fslNew.
    /// </summary>
    private void SetChangeOptions()
    {
      drawing++;
      Binding binding = BindingOperations.GetBinding(TextBoxValue, TextBox.TextProperty);
      // Rules from the previously selected option are removed; a numeric option adds a
      // ValidateLong bounded by its default entry's Min and Max.
      binding.ValidationRules.Clear();

      if (ListViewFormats.SelectedItems.Count == 0)
      {
        ButtonDefault.IsEnabled = false;
        NotBoolean();
        NotNumeric();
        NotCharacter();
        drawing--;
        return;
      }

      FormatSetting fs = (FormatSetting)ListViewFormats.SelectedItem;
      // Reset to default is enabled only for an option that is set here.
      ButtonDefault.IsEnabled = fs.IsSetHere;

      if (fs is FormatSettingBoolean fsb)
      {
        NotCharacter();
        NotNumeric();
        LabelBool.IsEnabled = true;
        LabelBoolName.IsEnabled = true;
        LabelBoolName.Content = fsb.StrFormat;
        RadioOn.IsEnabled = true;
        RadioOn.IsChecked = fsb.ValueBool;
        RadioOn.Visibility = Visibility.Visible;
        RadioOff.IsEnabled = true;
        RadioOff.IsChecked = !fsb.ValueBool;
        RadioOff.Visibility = Visibility.Visible;
      }
      else
      {
        if (fs is FormatSettingNumeric fsn)
        {
          NotBoolean();
          NotCharacter();
          LabelValue.IsEnabled = true;
          LabelValueName.IsEnabled = true;
          LabelValueName.Content = fs.StrFormat;
          TextBoxValue.IsEnabled = true;
          // formatValue is set directly rather than through StrFormatValue, so selecting an option
          // does not count as an edit.
          formatValue = fsn.ValueLong;
          TextBoxValue.Text = formatValue.ToString();
          TextBoxValue.Visibility = Visibility.Visible;
          FormatInfoNumeric fi = Pdp.FiDefaults[fs.WhichFormat] as FormatInfoNumeric;
          if (fi != null)
          {
            ValidateLong range = new ValidateLong() { Min = fi.Min, Max = fi.Max };
            binding.ValidationRules.Add(range);
          }
        }
        else
        { 
          if (fs is FormatSettingCharacter fsc)
          {
            NotBoolean();
            NotNumeric();
            LabelChar.IsEnabled = true;
            LabelCharName.IsEnabled = true;
            LabelCharName.Content = fs.StrFormat;
            TextBoxChar.IsEnabled = true;
            TextBoxChar.Text = fsc.ValueChar.ToString();
            TextBoxChar.Visibility = Visibility.Visible;
          }
          else
          {
            NotBoolean();
            NotNumeric();
            NotCharacter();
          }
        }
      }
      drawing--;
    }

    /// <summary>
    /// NotBoolean, NotNumeric and NotCharacter clear, disable and hide one group of edit controls
    /// each.
    /// </summary>
    private void NotBoolean()
    {
      LabelBool.IsEnabled = false;
      LabelBoolName.IsEnabled = false;
      LabelBoolName.Content = "";
      RadioOn.IsEnabled = false;
      RadioOn.IsChecked = false;
      RadioOn.Visibility = Visibility.Hidden;
      RadioOff.IsEnabled = false;
      RadioOff.IsChecked = false;
      RadioOff.Visibility = Visibility.Hidden;
    }

    private void NotNumeric()
    {
      LabelValue.IsEnabled = false;
      LabelValueName.IsEnabled = false;
      LabelValueName.Content = "";
      TextBoxValue.IsEnabled = false;
      TextBoxValue.Text = "";
      TextBoxValue.Visibility = Visibility.Hidden;
    }

    private void NotCharacter()
    {
      LabelChar.IsEnabled = false;
      LabelCharName.IsEnabled = false;
      LabelCharName.Content = "";
      TextBoxChar.IsEnabled = false;
      TextBoxChar.Text = "";
      TextBoxChar.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Parses TextFormats into a new fslNew and checks it with CheckTablesClass.CheckFormats,
    /// logging under a title chosen by twf. Blank text counts as valid and leaves an empty list
    /// with no status icon. Any other text returns true only when the result is Tested, with an
    /// icon showing the outcome. An exception is shown and returns false.
    /// </summary>
    private bool CheckFormatsOverall(out EntryLog elFormats)
    {
      elFormats = null;
      if(twf == TableWhereFormat.Global || twf == TableWhereFormat.Theme)
        elFormats = new EntryLog(AllTexts.INF_Global_Formats, null);
      else if(twf == TableWhereFormat.Overlay)
        elFormats = new EntryLog(AllTexts.INF_Formats_Overlay, null);
      else
        elFormats = new EntryLog(AllTexts.INF_Formats_Standard, null);

      try
      {
        if (string.IsNullOrWhiteSpace(TextFormats.Text))
        {
          fslNew = new FormatSettingList();
          ButtonFormatsDefImage.Source = null;
          return true;
        }
        fslNew = new FormatSettingList(TextFormats.Text);
        CheckTablesClass.CheckFormats(elFormats, Pdp, strWhatToCheck, twf, 0, fslNew);
        if (fslNew.FormatStatus == DefStatus.Tested)
        {
          ButtonFormatsDefImage.Source = (System.Windows.Media.Imaging.BitmapImage)FindResource("ImageDefinitionOK");
          return true;
        }
        else
        {
          ButtonFormatsDefImage.Source = (System.Windows.Media.Imaging.BitmapImage)FindResource("ImageDefinitionFaulty");
          return false;
        }
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                                       MessageBoxButton.OK, MessageBoxImage.Error);
      }
      return false;
    }
  }
}
