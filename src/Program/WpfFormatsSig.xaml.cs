/*
 * Lets the user edit the significance-test format settings of a table in a modal dialog, working
 * on a copy of the caller's FormatSettingList and writing it back only when OK passes validation.
 * Each section (level, groups, total markers, proportion test, minimum base, mean test, minimum
 * mean base, footnote) follows the same cycle: ShowContent reads the default from fiDefault, lets
 * an entry in the copy override it, and fills the controls; SetDefault drops the section's entries
 * and redraws; GetSettings writes the controls back only when that section's Set option is
 * checked. The drawing counter stops Checked handlers from reacting while code itself sets
 * controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
   public partial class WpfFormatsSig : Window
   {
      /// <summary>
      /// Source of the general font family and size, and passed on to the log window when
      /// validation fails.
      /// </summary>
      private readonly ProjectSettings psMain;
      /// <summary>
      /// Used for the help call and passed to the format check run on OK.
      /// </summary>
      private readonly ProjectDetailsPortable Pdp;
      /// <summary>
      /// Chooses which proportion and mean options are shown in Window_Loaded, and is passed on to
      /// the format check.
      /// </summary>
      private readonly TableWhereFormat twf;
      /// <summary>
      /// Handed unchanged to CheckTablesClass.CheckFormats when OK is pressed.
      /// </summary>
      private readonly string strWhatToCheck;
      /// <summary>
      /// Default values indexed by (int)FormatID, so the array must reach every ID read here; an
      /// index past its end throws, and the catch in each ShowContent method shows that error in a
      /// message box.
      /// </summary>
      private readonly FormatInfo[] fiDefault;
      /// <summary>
      /// The caller's list; it is cleared and refilled from fslNew only by ButtonOK_Click after
      /// validation, and may be null, in which case nothing is written back.
      /// </summary>
      private readonly FormatSettingList fsl;
      /// <summary>
      /// Working list that every SetDefault and GetSettings method edits and that the validation
      /// checks.
      /// </summary>
      private readonly FormatSettingList fslNew;
      /// <summary>
      /// Data context of GridSigFormats; the ShowContent methods write its Str properties, and the
      /// GetSettings methods read its typed values back.
      /// </summary>
      public FormatsSigDetails fsdSignificance;
      /// <summary>
      /// Reentrancy counter: while above zero, the Checked handlers and the two overlap methods do
      /// nothing. Each block that sets controls raises it first and lowers it afterwards, so nested
      /// blocks stack correctly.
      /// </summary>
      private int drawing = 0;

      /// <summary>
      /// Keeps all references and builds fslNew before the window is loaded; the controls are
      /// filled later, in Window_Loaded.
      /// </summary>
      public WpfFormatsSig(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, string strWhatToCheckIn, TableWhereFormat twfIn, FormatInfo[] fiDefaultIn, FormatSettingList fslIn)
      {
         // Raised around InitializeComponent, so that Checked events fired while the XAML is being
         // built do not reach the SetDefault methods before the fields are assigned.
         this.drawing++;
         this.InitializeComponent();
         this.psMain = psMainIn;
         this.Pdp = pdpIn;
         this.twf = twfIn;
         this.strWhatToCheck = strWhatToCheckIn;
         this.fiDefault = fiDefaultIn;
         this.fsl = fslIn;
         // A null caller list still yields an empty working list, so the code below never has to
         // test fslNew for null.
         if (this.fsl != null) { this.fslNew = this.fsl.Clone(); }
         else { this.fslNew = new FormatSettingList(); }
         // A fresh details object each time; it becomes the grid's data context only in
         // Window_Loaded.
         this.fsdSignificance = new FormatsSigDetails();
         this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psMain);
         this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psMain);
         this.drawing--;
      }

      /// <summary>
      /// Binds the grid first, so that the values the ShowContent methods set appear in the bound
      /// controls, then hides the options that do not apply to this table kind.
      /// </summary>
      private void Window_Loaded(object sender, RoutedEventArgs e)
      {
         this.GridSigFormats.DataContext = this.fsdSignificance;
         // AGG tables lose the Marascuilo and corrected-Z proportion choices; every other kind
         // loses the three discrete t options. Disabled and collapsed controls are never checked
         // by the user, although ShowContentProp can still check one when a stored code points to
         // it.
         if (this.twf == TableWhereFormat.AGG)
         {
            this.PropMarascuilo.IsEnabled = false;
            this.PropZWith.IsEnabled = false;
            this.PropMarascuilo.Visibility = Visibility.Collapsed;
            this.PropZWith.Visibility = Visibility.Collapsed;
         }
         else
         {
            this.PropTDiscrete.IsEnabled = false;
            this.PropTDiscreteWith.IsEnabled = false;
            this.MeanTDiscrete.IsEnabled = false;
            this.PropTDiscrete.Visibility = Visibility.Collapsed;
            this.PropTDiscreteWith.Visibility = Visibility.Collapsed;
            this.MeanTDiscrete.Visibility = Visibility.Collapsed;
         }
         // Each call draws one independent section, so the order matters only for which Checked
         // handlers run while drawing is raised, and those are ignored.
         this.ShowContentLevel();
         this.ShowContentGroups();
         this.ShowContentTotal();
         this.ShowContentProp();
         this.ShowContentMinimum();
         this.ShowContentMean();
         this.ShowContentMinimumMean();
         this.ShowContentFoot();
      }
      /// <summary>
      /// Brings the owner window back to the front once this dialog goes away.
      /// </summary>
      private void Window_Closing(object sender, CancelEventArgs e)
      {
         if (this.Owner != null) { this.Owner.Activate(); } 
      }

      /// <summary>
      /// Opens the help topic keyed "formats_sig" through the project details object.
      /// </summary>
      private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         this.Pdp.DoHelpCall("formats_sig");
         // Marks the command handled so it is not routed further up the element tree.
         e.Handled = true;
      }

      /// <summary>
      /// GetContentOK collects every section into fslNew and validates it. Only a true result
      /// copies anything back and closes with DialogResult true; a false result leaves the dialog
      /// open for correction.
      /// </summary>
      private void ButtonOK_Click(object sender, RoutedEventArgs e)
      {
         if (this.GetContentOK())
         {
            // An empty new list clears the caller's list and its syntax, which means every part
            // uses its default. Nothing is copied when the constructor was given a null fsl.
            if (this.fsl == null) { }
            else if (this.fslNew == null || this.fslNew.Count == 0)
            {
               this.fsl.Clear();
               this.fsl.StrFormatSyntax = "";
            }
            else if (this.fslNew.FormatStatus == DefStatus.NORMAL)
            {
               // Sorted before copying, so the caller's list receives the entries in the order
               // Sort defines rather than the order they were added here.
               this.fslNew.Sort();
               this.fsl.Clear();
               foreach (FormatSetting fset in this.fslNew)
               {
                  this.fsl.Add(fset);
               }
               this.fsl.StrFormatSyntax = this.fslNew.StrFormatSyntax;
            }
            // Setting DialogResult on a dialog shown with ShowDialog is what lets the caller see
            // true.
            this.DialogResult = true;
            this.Close();
         }
      }
      /// <summary>
      /// Closes with false and writes nothing from fslNew back into fsl.
      /// </summary>
      private void ButtonCancel_Click(object sender, RoutedEventArgs e)
      {
         this.DialogResult = false;
         this.Close();
      }

      /// <summary>
      /// Choosing Default for the level section removes its entries from fslNew and redraws it; the
      /// guard keeps this from running when ShowContentLevel checks LevelDefault itself. The other
      /// Default handlers follow the same pattern.
      /// </summary>
      private void LevelDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultLevel();
         }
      }
      /// <summary>
      /// Choosing Set only unlocks the input block; the values are taken when OK is pressed. The
      /// other Set handlers follow the same pattern.
      /// </summary>
      private void LevelSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.LevelBlock.IsEnabled = true;
         }
      }
      private void GroupsDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultGroups();
         }
      }
      private void GroupsSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.GroupsBlock.IsEnabled = true;
         }
      }
      private void TotalDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultTotal();
         }
      }
      private void TotalSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.TotalBlock.IsEnabled = true;
         }
      }
      private void FootDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultFoot();
         }
      }
      private void FootSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.FootBlock.IsEnabled = true;
         }
      }

      private void PropDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultProp();
         }
      }
      private void PropSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.PropBlock.IsEnabled = true;
         }
      }
      /// <summary>
      /// Choosing no proportion test leaves the mean test as it is.
      /// </summary>
      private void PropNone_Checked(object sender, RoutedEventArgs e) { }
      /// <summary>
      /// The Z, separate-Z, plain t and Marascuilo choices all report "neither overlap nor
      /// discrete", which can move an overlap or discrete mean test back to the plain one.
      /// </summary>
      private void PropZ_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, false);
      }
      private void PropZSeparate_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, false);
      }
      private void PropT_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, false);
      }
      private void PropTWith_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, false);
      }
      private void PropTOverlap_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(true, false);
      }
      private void PropTOverlapWith_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(true, false);
      }
      private void PropTDiscrete_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, true);
      }
      private void PropTDiscreteWith_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, true);
      }
      private void PropMarascuilo_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, false);
      }
      /// <summary>
      /// Keeps the mean test consistent with the proportion test: an overlap proportion test forces
      /// the overlap mean test, a discrete one forces the discrete mean test, and any other choice
      /// turns a mean test that was overlap or discrete back into the plain mean test. A mean set
      /// to None is never touched by the first two branches, and the changed mean is always marked
      /// as an explicit setting.
      /// </summary>
      private void PropOverlapChanged(bool IsOverlap, bool IsDiscrete)
      {
         if (this.drawing <= 0)
         {
            //Mean based options can only use separate statistical test
            if (IsOverlap)
            {
               if (this.MeanNone.IsChecked != true)
               {
                  if (this.MeanOverlap.IsChecked != true)
                  {
                     // Raised so that the Checked events of MeanOverlap and MeanSet do not call
                     // MeanOverlapChanged back, which would otherwise loop between the two
                     // sections.
                     this.drawing++;
                     this.MeanOverlap.IsChecked = true;
                     this.MeanBlock.IsEnabled = true;
                     this.MeanSet.IsChecked = true;
                     this.drawing--;
                  }
               }
            }
            else if (IsDiscrete)
            {
               if (this.MeanNone.IsChecked != true)
               {
                  if (this.MeanTDiscrete.IsChecked != true)
                  {
                     this.drawing++;
                     this.MeanTDiscrete.IsChecked = true;
                     this.MeanBlock.IsEnabled = true;
                     this.MeanSet.IsChecked = true;
                     this.drawing--;
                  }
               }
            }
            else if (this.MeanOverlap.IsChecked == true || this.MeanTDiscrete.IsChecked == true)
            {
               this.drawing++;
               this.Mean.IsChecked = true;
               this.MeanBlock.IsEnabled = true;
               this.MeanSet.IsChecked = true;
               this.drawing--;
            }
         }
      }

      private void MinimumDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultMinimum();
         }
      }
      private void MinimumSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.MinimumBlock.IsEnabled = true;
         }
      }

      private void MeanDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultMean();
         }
      }
      private void MeanSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.MeanBlock.IsEnabled = true;
         }
      }
      /// <summary>
      /// Choosing no mean test leaves the proportion test as it is.
      /// </summary>
      private void MeanNone_Checked(object sender, RoutedEventArgs e) { }
      private void Mean_Checked(object sender, RoutedEventArgs e)
      {
         this.MeanOverlapChanged(false, false);
      }
      private void MeanCombined_Checked(object sender, RoutedEventArgs e)
      {
         this.MeanOverlapChanged(false, false);
      }
      private void MeanOverlap_Checked(object sender, RoutedEventArgs e)
      {
         this.MeanOverlapChanged(true, false);
      }
      private void MeanDiscrete_Checked(object sender, RoutedEventArgs e)
      {
         this.MeanOverlapChanged(false, true);
      }

      private void MinimumMeanDefault_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.SetDefaultMinimumMean();
         }
      }
      private void MinimumMeanSet_Checked(object sender, RoutedEventArgs e)
      {
         if (this.drawing <= 0)
         {
            this.MinimumMeanBlock.IsEnabled = true;
         }
      }

      /// <summary>
      /// Mirror of PropOverlapChanged: an overlap mean test picks PropTOverlap unless either
      /// overlap proportion variant is already checked, a discrete one picks PropTDiscrete unless
      /// either discrete variant is already checked, and a plain mean choice turns any of those
      /// four back into PropT. A proportion test set to None is left alone by the first two
      /// branches.
      /// </summary>
      private void MeanOverlapChanged(bool IsOverlap, bool IsDiscrete)
      {
         if (this.drawing <= 0) {
            //Mean based options can only use separate statistical test
            if (IsOverlap)
            {
               if (this.PropNone.IsChecked != true)
               {
                  if (this.PropTOverlap.IsChecked != true)
                  {
                     // The "with" variant also counts as a match, so a user who picked
                     // PropTOverlapWith keeps it instead of being switched to PropTOverlap.
                     if (this.PropTOverlapWith.IsChecked != true)
                     {
                        this.drawing++;
                        this.PropTOverlap.IsChecked = true;
                        this.PropBlock.IsEnabled = true;
                        this.PropSet.IsChecked = true;
                        this.drawing--;
                     }
                  }
               }
            }
            else if (IsDiscrete)
            {
               if (this.PropNone.IsChecked != true)
               {
                  if (this.PropTDiscrete.IsChecked != true)
                  {
                     if (this.PropTDiscreteWith.IsChecked != true)
                     {
                        this.drawing++;
                        this.PropTDiscrete.IsChecked = true;
                        this.PropBlock.IsEnabled = true;
                        this.PropSet.IsChecked = true;
                        this.drawing--;
                     }
                  }
               }
            }
            else if (this.PropTOverlap.IsChecked == true || this.PropTOverlapWith.IsChecked == true ||
                     this.PropTDiscrete.IsChecked == true || this.PropTDiscreteWith.IsChecked == true) {
               this.drawing++;
               this.PropT.IsChecked = true;
               this.PropBlock.IsEnabled = true;
               this.PropSet.IsChecked = true;
               this.drawing--;
            }
         }
      }
      
      /// <summary>
      /// Drops all three level entries, so the redraw finds no overrides and checks LevelDefault.
      /// </summary>
      private void SetDefaultLevel()
      {
         FormatSetting fset;
         fset = this.fslNew.GetNamedFormat(FormatID.SLA);
         if (fset != null) { this.fslNew.Remove(fset); }
         fset = this.fslNew.GetNamedFormat(FormatID.SLB);
         if (fset != null) { this.fslNew.Remove(fset); }
         fset = this.fslNew.GetNamedFormat(FormatID.SLC);
         if (fset != null) { this.fslNew.Remove(fset); }
         this.ShowContentLevel();
      }
      /// <summary>
      /// The three levels share one Set/Default state: if any of SLA, SLB or SLC is present in
      /// fslNew, all three are shown as set, and the ones missing show their defaults.
      /// </summary>
      private void ShowContentLevel()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew = 0;
         bool Setting;

         // Raised before the try and lowered after the catch, so an exception shown in the message
         // box does not leave the counter raised.
         this.drawing++;
         try
         {
            Setting = false;

            // When the default entry is missing or not numeric, lngNew stays 0, and SetLevelValue
            // turns that into an empty string.
            fin = this.fiDefault[(int)FormatID.SLA] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.SLA) as FormatSettingNumeric;
            // An entry in fslNew overrides the default and marks the section as set.
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            this.fsdSignificance.StrSigLevelA = SetLevelValue(lngNew);

            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.SLB] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.SLB) as FormatSettingNumeric;
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            this.fsdSignificance.StrSigLevelB = SetLevelValue(lngNew);

            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.SLC] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.SLC) as FormatSettingNumeric;
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            this.fsdSignificance.StrSigLevelC = SetLevelValue(lngNew);

            // Checking LevelSet or LevelDefault here raises their Checked events, which the raised
            // counter ignores, so the block state is set directly.
            if (Setting)
            {
               this.LevelBlock.IsEnabled = true;
               this.LevelSet.IsChecked = true;
            }
            else
            {
               this.LevelBlock.IsEnabled = false;
               this.LevelDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Maps a typed level to its stored code: 99.9 becomes 100, values from 50 to 99 are
      /// truncated (95.5 gives 95), and anything else, including 99.5 or 49, becomes 101.
      /// </summary>
      private long GetLevelValue(double value)
      {
         if (value == 99.9) { return 100; }
         if (value >= 50 && value <= 99) { return (long)value; }
         return 101;
      }
      /// <summary>
      /// Reverse of GetLevelValue for display: 100 shows as "99.9", codes from 50 to 99 show as
      /// their digits, and anything outside 50 to 100, such as 101 or 0, shows as an empty string.
      /// </summary>
      private string SetLevelValue(long value)
      {
         if (value < 50 || value > 100) { return ""; }
         if (value == 100) { return "99.9"; }
         return value.ToString();
      }
      /// <summary>
      /// Writes all three levels together, updating an existing numeric entry in place or adding a
      /// new one.
      /// </summary>
      private void GetSettingsLevel()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         long lngNew;

         // With Default checked nothing is written, and SetDefaultLevel has already removed the
         // entries.
         if (this.LevelSet.IsChecked == true)
         {
            lngNew = this.GetLevelValue(this.fsdSignificance.SigLevelA);
            fset = this.fslNew.GetNamedFormat(FormatID.SLA);
            fsetn = fset as FormatSettingNumeric;
            // An entry under the ID that is not numeric is left in place, and a second, numeric
            // one is added beside it.
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.SLA, "SLA", lngNew); this.fslNew.Add(fset); }

            lngNew = this.GetLevelValue(this.fsdSignificance.SigLevelB);
            fset = this.fslNew.GetNamedFormat(FormatID.SLB);
            fsetn = fset as FormatSettingNumeric;
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.SLB, "SLB", lngNew); this.fslNew.Add(fset); }

            lngNew = this.GetLevelValue(this.fsdSignificance.SigLevelC);
            fset = this.fslNew.GetNamedFormat(FormatID.SLC);
            fsetn = fset as FormatSettingNumeric;
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.SLC, "SLC", lngNew); this.fslNew.Add(fset); }
         }
      }
      
      /// <summary>
      /// Drops the SHG entry through HandleFormats and redraws the groups section.
      /// </summary>
      private void SetDefaultGroups()
      {
         HandleFormats.RemoveFormatValue(FormatID.SHG, this.fslNew);
         this.ShowContentGroups();
      }
      /// <summary>
      /// Shows the stored or default SHG code as one of five choices and sets the Set/Default state
      /// from whether fslNew holds an entry.
      /// </summary>
      private void ShowContentGroups()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;
         bool Setting;

         this.drawing++;
         try
         {
            Setting = false;

            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.SHG] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.SHG) as FormatSettingNumeric;
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            // Codes 1, 2, 11 and 12 select the four named choices; 0 and any unknown code select
            // GroupTotal.
            if (lngNew == 1) { this.GroupHeader.IsChecked = true; }
            else if (lngNew == 2) { this.GroupOver.IsChecked = true; }
            else if (lngNew == 11) { this.GroupHeaderAnd.IsChecked = true; }
            else if (lngNew == 12) { this.GroupOverAnd.IsChecked = true; }
            else { this.GroupTotal.IsChecked = true; }

            if (Setting)
            {
               this.GroupsBlock.IsEnabled = true;
               this.GroupsSet.IsChecked = true;
            }
            else
            {
               this.GroupsBlock.IsEnabled = false;
               this.GroupsDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Turns the checked group choice back into the codes used by ShowContentGroups and stores
      /// them under SHG.
      /// </summary>
      private void GetSettingsGroups()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;

         if (this.GroupsSet.IsChecked == true)
         {
            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.SHG] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            // When no choice in this group is checked, the default value is kept. Against total
            // is stored as 0, which reads back as against total.
            if (this.GroupHeader.IsChecked == true) { lngNew = 1; }
            else if (this.GroupOver.IsChecked == true) { lngNew = 2; }
            else if (this.GroupHeaderAnd.IsChecked == true) { lngNew = 11; }
            else if (this.GroupOverAnd.IsChecked == true) { lngNew = 12; }
            else if (this.GroupTotal.IsChecked == true) { lngNew = 0; }

            fset = this.fslNew.GetNamedFormat(FormatID.SHG);
            fsetn = fset as FormatSettingNumeric;
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.SHG, "SHG", lngNew); this.fslNew.Add(fset); }
         }
      }

      /// <summary>
      /// Drops both total-marker entries, SMA and SMB, then redraws with the defaults.
      /// </summary>
      private void SetDefaultTotal()
      {
         FormatSetting fset;

         fset = this.fslNew.GetNamedFormat(FormatID.SMA);
         if (fset != null) { this.fslNew.Remove(fset); }
         fset = this.fslNew.GetNamedFormat(FormatID.SMB);
         if (fset != null) { this.fslNew.Remove(fset); }
         this.ShowContentTotal();
      }
      /// <summary>
      /// Shows the two total-marker characters; as with the levels, one entry in fslNew is enough
      /// to mark the whole section as set.
      /// </summary>
      private void ShowContentTotal()
      {
         FormatSetting fset;
         FormatSettingCharacter fsetc;
         FormatInfoCharacter fin;
         char cNew;
         bool Setting;

         this.drawing++;
         try
         {
            Setting = false;

            // '+' is the fallback marker when the default entry is missing or is not a character
            // entry.
            cNew = '+';
            fin = this.fiDefault[(int)FormatID.SMA] as FormatInfoCharacter;
            if (fin != null) { cNew = fin.ValueChar; }
            fsetc = this.fslNew.GetNamedFormat(FormatID.SMA) as FormatSettingCharacter;
            if (fsetc != null) { Setting = true; cNew = fsetc.ValueChar; }
            this.fsdSignificance.StrSigTotalMarkerA = cNew.ToString();

            cNew = '+';
            fin = this.fiDefault[(int)FormatID.SMB] as FormatInfoCharacter;
            if (fin != null) { cNew = fin.ValueChar; }
            fsetc = this.fslNew.GetNamedFormat(FormatID.SMB) as FormatSettingCharacter;
            if (fsetc != null) { Setting = true; cNew = fsetc.ValueChar; }
            this.fsdSignificance.StrSigTotalMarkerB = cNew.ToString();

            if (Setting)
            {
               this.TotalBlock.IsEnabled = true;
               this.TotalSet.IsChecked = true;
            }
            else
            {
               this.TotalBlock.IsEnabled = false;
               this.TotalDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Stores both marker characters read from the details object, updating or adding character
      /// entries.
      /// </summary>
      private void GetSettingsTotal()
      {
         FormatSetting fset;
         FormatSettingCharacter fsetc;
         FormatInfoCharacter fin;
         char cNew;

         if (this.TotalSet.IsChecked == true)
         {
            // SigTotalMarkerA is a single character, so only one character of the text box reaches
            // the setting.
            cNew = this.fsdSignificance.SigTotalMarkerA;
            fset = this.fslNew.GetNamedFormat(FormatID.SMA);
            fsetc = fset as FormatSettingCharacter;
            if (fsetc != null) { fsetc.ValueChar = cNew; }
            else { fset = new FormatSettingCharacter((int)FormatID.SMA, "SMA", cNew); this.fslNew.Add(fset); }

            cNew = this.fsdSignificance.SigTotalMarkerB;
            fset = this.fslNew.GetNamedFormat(FormatID.SMB);
            fsetc = fset as FormatSettingCharacter;
            if (fsetc != null) { fsetc.ValueChar = cNew; }
            else { fset = new FormatSettingCharacter((int)FormatID.SMB, "SMB", cNew); this.fslNew.Add(fset); }
         }
      }
      
      /// <summary>
      /// Drops the SIG entry through HandleFormats and redraws the proportion section.
      /// </summary>
      private void SetDefaultProp()
      {
         HandleFormats.RemoveFormatValue(FormatID.SIG, this.fslNew);
         this.ShowContentProp();
      }
      /// <summary>
      /// Proportion codes run 0 for none through 9 for Marascuilo and 10 for the corrected Z test.
      /// Unknown values show as None.
      /// </summary>
      private void ShowContentProp()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;
         bool Setting;

         this.drawing++;
         try
         {
            Setting = false;

            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.SIG] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.SIG) as FormatSettingNumeric;
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            if (lngNew == 1) { this.PropZ.IsChecked = true; }
            else if (lngNew == 2) { this.PropZSeparate.IsChecked = true; }
            else if (lngNew == 3) { this.PropT.IsChecked = true; }
            else if (lngNew == 4) { this.PropTWith.IsChecked = true; }
            else if (lngNew == 5) { this.PropTOverlap.IsChecked = true; }
            else if (lngNew == 6) { this.PropTOverlapWith.IsChecked = true; }
            else if (lngNew == 7) { this.PropTDiscrete.IsChecked = true; }
            else if (lngNew == 8) { this.PropTDiscreteWith.IsChecked = true; }
            else if (lngNew == 9) { this.PropMarascuilo.IsChecked = true; }
            else if (lngNew == 10) { this.PropZWith.IsChecked = true; }
            else { this.PropNone.IsChecked = true; }

            if (Setting)
            {
               this.PropBlock.IsEnabled = true;
               this.PropSet.IsChecked = true;
            }
            else
            {
               this.PropBlock.IsEnabled = false;
               this.PropDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Maps the checked proportion radio back to the codes used by ShowContentProp and stores it
      /// under SIG.
      /// </summary>
      private void GetSettingsProp()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;

         // Nothing is written unless PropSet is checked, so a default section leaves fslNew
         // without a SIG entry.
         if (this.PropSet.IsChecked == true)
         {
            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.SIG] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            // When nothing matches, the default value from fiDefault is stored.
            if (this.PropNone.IsChecked == true) { lngNew = 0; }
            else if (this.PropZ.IsChecked == true) { lngNew = 1; }
            else if (this.PropZSeparate.IsChecked == true) { lngNew = 2; }
            else if (this.PropT.IsChecked == true) { lngNew = 3; }
            else if (this.PropTWith.IsChecked == true) { lngNew = 4; }
            else if (this.PropTOverlap.IsChecked == true) { lngNew = 5; }
            else if (this.PropTOverlapWith.IsChecked == true) { lngNew = 6; }
            else if (this.PropTDiscrete.IsChecked == true) { lngNew = 7; }
            else if (this.PropTDiscreteWith.IsChecked == true) { lngNew = 8; }
            else if (this.PropMarascuilo.IsChecked == true) { lngNew = 9; }
            else if (this.PropZWith.IsChecked == true) { lngNew = 10; }

            fset = this.fslNew.GetNamedFormat(FormatID.SIG);
            fsetn = fset as FormatSettingNumeric;
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.SIG, "SIG", lngNew); this.fslNew.Add(fset); }
         }
      }

      /// <summary>
      /// Drops the MCT entry through HandleFormats and redraws the minimum base section.
      /// </summary>
      private void SetDefaultMinimum()
      {
         HandleFormats.RemoveFormatValue(FormatID.MCT, this.fslNew);
         this.ShowContentMinimum();
      }
      /// <summary>
      /// Shows the minimum proportion base as text and sets the Set/Default state from whether an
      /// MCT entry exists.
      /// </summary>
      private void ShowContentMinimum()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;
         bool Setting;

         this.drawing++;
         try
         {
            Setting = false;

            // 30 is used only when fiDefault holds no numeric entry for MCT.
            lngNew = 30;
            fin = this.fiDefault[(int)FormatID.MCT] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.MCT) as FormatSettingNumeric;
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            this.fsdSignificance.StrSigMinPropBase = lngNew.ToString();

            if (Setting)
            {
               this.MinimumBlock.IsEnabled = true;
               this.MinimumSet.IsChecked = true;
            }
            else
            {
               this.MinimumBlock.IsEnabled = false;
               this.MinimumDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Stores the typed minimum proportion base under MCT when the section is set.
      /// </summary>
      private void GetSettingsMinimum()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         long lngNew;

         if (this.MinimumSet.IsChecked == true)
         {
            // The value passes through an int cast before it is stored as a long setting.
            lngNew = (int)this.fsdSignificance.SigMinPropBase;

            fset = this.fslNew.GetNamedFormat(FormatID.MCT);
            fsetn = fset as FormatSettingNumeric;
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.MCT, "MCT", lngNew); this.fslNew.Add(fset); }
         }
      }

      /// <summary>
      /// Drops the TTV entry through HandleFormats and redraws the mean section.
      /// </summary>
      private void SetDefaultMean()
      {
         HandleFormats.RemoveFormatValue(FormatID.TTV, this.fslNew);
         this.ShowContentMean();
      }
      /// <summary>
      /// Shows the stored or default TTV code as one of the mean choices and sets the section's
      /// Set/Default state.
      /// </summary>
      private void ShowContentMean()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;
         bool Setting;

         this.drawing++;
         try
         {
            Setting = false;

            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.TTV] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.TTV) as FormatSettingNumeric;
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            // Codes 0, 2, 3 and 4 select None, combined, overlap and discrete; code 1 and any
            // unknown code select the plain mean test.
            if (lngNew == 0) { this.MeanNone.IsChecked = true; }
            else if (lngNew == 2) { this.MeanCombined.IsChecked = true; }
            else if (lngNew == 3) { this.MeanOverlap.IsChecked = true; }
            else if (lngNew == 4) { this.MeanTDiscrete.IsChecked = true; }
            else { this.Mean.IsChecked = true; }

            if (Setting)
            {
               this.MeanBlock.IsEnabled = true;
               this.MeanSet.IsChecked = true;
            }
            else
            {
               this.MeanBlock.IsEnabled = false;
               this.MeanDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Maps the checked mean radio back to TTV codes 0 to 4 and stores it when the section is
      /// set.
      /// </summary>
      private void GetSettingsMean()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;

         if (this.MeanSet.IsChecked == true)
         {
            lngNew = 0;
            fin = this.fiDefault[(int)FormatID.TTV] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            // This line and the if chain below are separate statements, but as radio buttons only
            // one is checked, so exactly one assignment wins; with none checked, the default code
            // is kept.
            if (this.MeanNone.IsChecked == true) { lngNew = 0; }
            if (this.Mean.IsChecked == true) { lngNew = 1; }
            else if (this.MeanCombined.IsChecked == true) { lngNew = 2; }
            else if (this.MeanOverlap.IsChecked == true) { lngNew = 3; }
            else if (this.MeanTDiscrete.IsChecked == true) { lngNew = 4; }

            fset = this.fslNew.GetNamedFormat(FormatID.TTV);
            fsetn = fset as FormatSettingNumeric;
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.TTV, "TTV", lngNew); this.fslNew.Add(fset); }
         }
      }

      /// <summary>
      /// Drops the MCM entry through HandleFormats and redraws the minimum mean base section.
      /// </summary>
      private void SetDefaultMinimumMean()
      {
         HandleFormats.RemoveFormatValue(FormatID.MCM, this.fslNew);
         this.ShowContentMinimumMean();
      }
      /// <summary>
      /// Shows the minimum mean base as text and sets the Set/Default state from whether an MCM
      /// entry exists.
      /// </summary>
      private void ShowContentMinimumMean()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         FormatInfoNumeric fin;
         long lngNew;
         bool Setting;

         this.drawing++;
         try
         {
            Setting = false;

            // 2 is used only when fiDefault holds no numeric entry for MCM.
            lngNew = 2;
            fin = this.fiDefault[(int)FormatID.MCM] as FormatInfoNumeric;
            if (fin != null) { lngNew = fin.ValueLong; }
            fsetn = this.fslNew.GetNamedFormat(FormatID.MCM) as FormatSettingNumeric;
            if (fsetn != null) { Setting = true; lngNew = fsetn.ValueLong; }
            this.fsdSignificance.StrSigMinMeanBase = lngNew.ToString();

            if (Setting)
            {
               this.MinimumMeanBlock.IsEnabled = true;
               this.MinimumMeanSet.IsChecked = true;
            }
            else
            {
               this.MinimumMeanBlock.IsEnabled = false;
               this.MinimumMeanDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Stores the typed minimum mean base under MCM when the section is set, again through an int
      /// cast.
      /// </summary>
      private void GetSettingsMinimumMean()
      {
         FormatSetting fset;
         FormatSettingNumeric fsetn;
         long lngNew;

         if (this.MinimumMeanSet.IsChecked == true)
         {
            lngNew = (int)this.fsdSignificance.SigMinMeanBase;

            fset = this.fslNew.GetNamedFormat(FormatID.MCM);
            fsetn = fset as FormatSettingNumeric;
            if (fsetn != null) { fsetn.ValueLong = lngNew; }
            else { fset = new FormatSettingNumeric((int)FormatID.MCM, "MCM", lngNew); this.fslNew.Add(fset); }
         }
      }
      
      /// <summary>
      /// Drops the FSL entry through HandleFormats and redraws the footnote section.
      /// </summary>
      private void SetDefaultFoot()
      {
         HandleFormats.RemoveFormatValue(FormatID.FSL, this.fslNew);
         this.ShowContentFoot();
      }
      /// <summary>
      /// Shows the footnote flag as FootYes or FootNo and sets the section's Set/Default state from
      /// whether fslNew holds a boolean FSL entry.
      /// </summary>
      private void ShowContentFoot()
      {
         FormatSetting fset;
         FormatSettingBoolean fsetb;
         FormatInfoBoolean fin;
         bool blNew;
         bool Setting;

         this.drawing++;
         try
         {
            Setting = false;

            // true is the fallback when fiDefault holds no boolean entry for FSL.
            blNew = true;
            fin = this.fiDefault[(int)FormatID.FSL] as FormatInfoBoolean;
            if (fin != null) { blNew = fin.ValueBool; }
            fsetb = this.fslNew.GetNamedFormat(FormatID.FSL) as FormatSettingBoolean;
            if (fsetb != null) { Setting = true; blNew = fsetb.ValueBool; }
            if (blNew == false) { this.FootNo.IsChecked = true; }
            else { this.FootYes.IsChecked = true; }

            if (Setting)
            {
               this.FootBlock.IsEnabled = true;
               this.FootSet.IsChecked = true;
            }
            else
            {
               this.FootBlock.IsEnabled = false;
               this.FootDefault.IsChecked = true;
            }
         }
         catch (Exception excThrown)
         {
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         this.drawing--;
      }
      /// <summary>
      /// Stores the footnote flag under FSL when the section is set.
      /// </summary>
      private void GetSettingsFoot()
      {
         FormatSetting fset;
         FormatSettingBoolean fsetb;
         FormatInfoBoolean fin;
         bool blNew;

         if (this.FootSet.IsChecked == true)
         {
            blNew = true;
            fin = this.fiDefault[(int)FormatID.FSL] as FormatInfoBoolean;
            if (fin != null) { blNew = fin.ValueBool; }
            // When neither radio is checked, the default flag from fiDefault is kept.
            if (this.FootNo.IsChecked == true) { blNew = false; }
            if (this.FootYes.IsChecked == true) { blNew = true; }

            fset = this.fslNew.GetNamedFormat(FormatID.FSL);
            fsetb = fset as FormatSettingBoolean;
            if (fsetb != null) { fsetb.ValueBool = blNew; }
            else { fset = new FormatSettingBoolean((int)FormatID.FSL, "FSL", blNew); this.fslNew.Add(fset); }
         }
      }
      
      /// <summary>
      /// Returns true only when fslNew passes CheckFormats with NORMAL status. Before that check it
      /// has already written every set section into fslNew, so a failed check still leaves those
      /// values in the working copy for the next try.
      /// </summary>
      private bool GetContentOK()
      {
         EntryLog elg;

         try
         {
            // All eight sections are gathered before checking, so the check sees the complete set
            // of settings together.
            this.GetSettingsLevel();
            this.GetSettingsGroups();
            this.GetSettingsTotal();
            this.GetSettingsProp();
            this.GetSettingsMinimum();
            this.GetSettingsMean();
            this.GetSettingsMinimumMean();
            this.GetSettingsFoot();

            elg = new EntryLog(AllTexts.INF_Formats_Sig, null);
            // CheckFormats records problems in elg and, as the next line shows, leaves its verdict
            // in fslNew.FormatStatus.
            CheckTablesClass.CheckFormats(elg, this.Pdp, this.strWhatToCheck, this.twf, 0, this.fslNew);
            // Any status other than NORMAL keeps the dialog open.
            if (this.fslNew.FormatStatus == DefStatus.NORMAL) { return true; }

            // The log window opens only when the check wrote something; it is modal and owned by
            // this dialog.
            if (elg.HasContents == true) { 
               Window wnd = new WpfLog(this.Pdp, this.psMain, elg, null);
               wnd.Owner = this;
               wnd.ShowDialog();
            }
            // Returning false makes ButtonOK_Click leave both lists unchanged and keep the window
            // open.
            return false;
         }
         catch (Exception excThrown)
         {
            // An exception while gathering or checking is reported and treated like a failed
            // check.
            MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            return false;
         }
      }

      /// <summary>
      /// The corrected-Z proportion choice counts as neither overlap nor discrete, like the other Z
      /// choices.
      /// </summary>
      private void PropZWith_Checked(object sender, RoutedEventArgs e)
      {
         this.PropOverlapChanged(false, false);
      }
   }
}
