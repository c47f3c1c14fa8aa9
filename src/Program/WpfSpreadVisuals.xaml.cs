/*
 * Lets the user edit spreadsheet font, colour and border options in a dialog, working on the
 * SpreadOptionsSettings object returned by tdg.Sos.Clone() at load time and assigning it back to
 * tdg.Sos only when OK is pressed. Each text element (vertical title, table number, base title,
 * label, header, identifier, marker, unweighted, vertical, horizontal) has a bindable size
 * property, bold and italic check boxes, colour buttons and a Default button. Every change updates
 * Sos and then calls that element's Set...Text method to restyle its preview control. Colours are
 * kept as eight-digit AARRGGBB hex strings: GetColour turns one into a Color for the picker, and
 * ColourToHex turns the picked Color back. Sos is null until Window_Loaded runs, so the size
 * properties and the option handlers depend on that load having happened first.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfSpreadVisuals : Window
    {
        /// <summary>
        /// Project settings: they supply the window font, the DpiScale used in every preview font
        /// size, and the highlight colour store that GetColour routes each picked colour through.
        /// </summary>
        private ProjectSettings psMain;
        /// <summary>
        /// Used for the help call and handed to every colour picker this dialog opens.
        /// </summary>
        private ProjectDetailsPortable Pdp;
        private PurposeCLRun pos;
        /// <summary>
        /// Holds the committed options; its Sos is read once in Window_Loaded and replaced only in
        /// ButtonOK_Click.
        /// </summary>
        private TablesDetailsGlobal tdg;
        /// <summary>
        /// Working options that every control edits; null until Window_Loaded assigns it.
        /// </summary>
        private SpreadOptionsSettings Sos;

        /// <summary>
        /// Text wrapper for Sos.SizeVerticalTitle so a text box can bind to it. Text that
        /// Int32.TryParse rejects, such as "12pt" or an empty box, is ignored and the old size
        /// stays. A value equal to the current one is also skipped, so "14" over 12 stores 14 and
        /// restyles the preview, while "12" over 12 does nothing. TryParse accepts zero and
        /// negative numbers, and these are stored as given.
        /// </summary>
        public String StrSizeVerticalTitle
        {
            get { return Sos.SizeVerticalTitle.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeVerticalTitle != V)
                {
                    Sos.SizeVerticalTitle = V;
                    SetVerticalTitleText();
                }
            }
        }

        /// <summary>
        /// Same parse-and-compare rule as StrSizeVerticalTitle; a changed value redraws only the
        /// table number preview.
        /// </summary>
        public String StrSizeTableNum
        {
            get { return Sos.SizeTableNum.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeTableNum != V)
                {
                    Sos.SizeTableNum = V;
                    SetTableNumText();
                }
            }
        }

        /// <summary>
        /// Unparsable or unchanged text leaves Sos.SizeBaseTitle alone; a new value restyles the
        /// base title preview.
        /// </summary>
        public String StrSizeBaseTitle
        {
            get { return Sos.SizeBaseTitle.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeBaseTitle != V)
                {
                    Sos.SizeBaseTitle = V;
                    SetBaseTitleText();
                }
            }
        }

        /// <summary>
        /// Same rule for the label size; only SetLabelText runs on a real change.
        /// </summary>
        public String StrSizeLabel
        {
            get { return Sos.SizeLabel.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeLabel != V)
                {
                    Sos.SizeLabel = V;
                    SetLabelText();
                }
            }
        }

        /// <summary>
        /// Backs the header size box, but the value lives in Sos.SizeLabelHeader and is drawn by
        /// SetHeaderText.
        /// </summary>
        public String StrSizeLabelHeader
        {
            get { return Sos.SizeLabelHeader.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeLabelHeader != V)
                {
                    Sos.SizeLabelHeader = V;
                    SetHeaderText();
                }
            }
        }

        /// <summary>
        /// Same parse-and-compare rule for the identifier size; alignment is handled separately in
        /// ButtonOK_Click.
        /// </summary>
        public String StrSizeIdentifier
        {
            get { return Sos.SizeIdentifier.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeIdentifier != V)
                {
                    Sos.SizeIdentifier = V;
                    SetIdentifierText();
                }
            }
        }

        /// <summary>
        /// Same rule for the marker size; the marker preview has a font colour only, with no fill.
        /// </summary>
        public String StrSizeMarker
        {
            get { return Sos.SizeMarker.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeMarker != V)
                {
                    Sos.SizeMarker = V;
                    SetMarkerText();
                }
            }
        }

        /// <summary>
        /// Same rule for the unweighted size, redrawn through SetUnweightedText.
        /// </summary>
        public String StrSizeUnweighted
        {
            get { return Sos.SizeUnweighted.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeUnweighted != V)
                {
                    Sos.SizeUnweighted = V;
                    SetUnweightedText();
                }
            }
        }

        /// <summary>
        /// Same rule for the vertical size; distinct from StrSizeVerticalTitle, which drives a
        /// different preview.
        /// </summary>
        public String StrSizeVertical
        {
            get { return Sos.SizeVertical.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeVertical != V)
                {
                    Sos.SizeVertical = V;
                    SetVerticalText();
                }
            }
        }

        /// <summary>
        /// Same rule for the horizontal size, redrawn through SetHorizontalText.
        /// </summary>
        public String StrSizeHorizontal
        {
            get { return Sos.SizeHorizontal.ToString(); }
            set
            {
                Int32 V;
                if (Int32.TryParse(value, out V) && Sos.SizeHorizontal != V)
                {
                    Sos.SizeHorizontal = V;
                    SetHorizontalText();
                }
            }
        }

        /// <summary>
        /// Only stores the collaborators and sets the window font. Sos is not touched here, which
        /// is why all option loading waits for Window_Loaded.
        /// </summary>
        public WpfSpreadVisuals(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, PurposeCLRun posIn, TablesDetailsGlobal tdgIn)
        {
            InitializeComponent();

            psMain = psMainIn;
            Pdp = pdpIn;
            pos = posIn;
            tdg = tdgIn;

            // The window takes its general font family and scaled size from the project settings.
            this.FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The dialog edits this object, not tdg.Sos, so Cancel can close without assigning
            // anything back. DataContext is set after this line, so bindings read the size getters
            // only once Sos exists.
            Sos = tdg.Sos.Clone();

            // So can use binding for title.
            DataContext = this;
            // Each size property is given the value it already holds, so the setter's equality
            // check makes these lines change nothing in Sos and draw nothing. The Set... calls at
            // the end do the actual styling.
            StrSizeVerticalTitle = Sos.SizeVerticalTitle.ToString();
            CheckBoldVerticalTitle.IsChecked = Sos.VerticalTitleBold;
            CheckItalicVerticalTitle.IsChecked = Sos.VerticalTitleItalic;

            StrSizeTableNum = Sos.SizeTableNum.ToString();
            CheckBoldTableNum.IsChecked = Sos.TableNumBold;
            CheckItalicTableNum.IsChecked = Sos.TableNumItalic;

            StrSizeBaseTitle = Sos.SizeBaseTitle.ToString();
            CheckBoldBaseTitle.IsChecked = Sos.BaseTitleBold;
            CheckItalicBaseTitle.IsChecked = Sos.BaseTitleItalic;

            StrSizeLabelHeader = Sos.SizeLabelHeader.ToString();
            CheckBoldHeader.IsChecked = Sos.LabelHeaderBold;
            CheckItalicHeader.IsChecked = Sos.LabelHeaderItalic;

            StrSizeLabel = Sos.SizeLabel.ToString();
            CheckBoldLabel.IsChecked = Sos.LabelBold;
            CheckItalicLabel.IsChecked = Sos.LabelItalic;

            StrSizeIdentifier = Sos.SizeIdentifier.ToString();
            CheckBoldIdentifier.IsChecked = Sos.IdentifierBold;
            CheckItalicIdentifier.IsChecked = Sos.IdentifierItalic;
            // The box is checked only when the stored alignment is exactly Right. Any other
            // alignment shows as unchecked and becomes Center if OK is pressed.
            CheckRightIdentifier.IsChecked = (Sos.AlignIdentifier == TextAlignment.Right);

            StrSizeMarker = Sos.SizeMarker.ToString();
            CheckBoldMarker.IsChecked = Sos.MarkerBold;
            CheckItalicMarker.IsChecked = Sos.MarkerItalic;

            StrSizeUnweighted = Sos.SizeUnweighted.ToString();
            CheckBoldUnweighted.IsChecked = Sos.UnweightedBold;
            CheckItalicUnweighted.IsChecked = Sos.UnweightedItalic;

            StrSizeVertical = Sos.SizeVertical.ToString();
            CheckBoldVertical.IsChecked = Sos.VerticalBold;
            CheckItalicVertical.IsChecked = Sos.VerticalItalic;

            StrSizeHorizontal = Sos.SizeHorizontal.ToString();
            CheckBoldHorizontal.IsChecked = Sos.HorizontalBold;
            CheckItalicHorizontal.IsChecked = Sos.HorizontalItalic;

            // Restyles every preview, both borders and the six significance buttons once, because
            // the lines above only set control state.
            SetVerticalTitleText();
            SetTableNumText();
            SetBaseTitleText();
            SetLabelText();
            SetHeaderText();
            SetIdentifierText();
            SetMarkerText();
            SetUnweightedText();
            SetVerticalText();
            SetHorizontalText();
            SetBorderMain();
            SetBorderBetween();
            SetSigColours();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Brings the owner window back to the front as this dialog closes; a dialog with no
            // owner skips this.
            if (Owner != null) { Owner.Activate(); }
        }

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("spreadsheet_visuals");
            // Marks the help command handled so it stops routing once the topic has been
            // requested.
            e.Handled = true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The working Sos is cloned again into tdg.Sos, and the alignment below is then
                // set on that newly assigned object.
                tdg.Sos = Sos.Clone();
                // No check box handler writes the alignment, so it is read from the check box
                // here. Checked gives Right; unchecked or indeterminate (null) gives Center.
                if (CheckRightIdentifier.IsChecked == true)
                {
                    tdg.Sos.AlignIdentifier = TextAlignment.Right;
                }
                else
                {
                    tdg.Sos.AlignIdentifier = TextAlignment.Center;
                }
            }
            catch (Exception Excep)
            {
                // An exception from the clone or the alignment step is shown to the user, and the
                // dialog still closes with a true result afterwards.
                MessageBox.Show(Excep.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // tdg.Sos is not assigned on this path, so edits made to the working Sos do not reach
            // it.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Vertical Title Fonts
        /// </summary>

        private void ButtonVerticalTitleDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the vertical title values in Sos, then reloads the check boxes and size box
            // from Sos so the controls match before the preview is redrawn.
            Sos.DefaultVerticalTitle();
            CheckBoldVerticalTitle.IsChecked = Sos.VerticalTitleBold;
            CheckItalicVerticalTitle.IsChecked = Sos.VerticalTitleItalic;
            SizeVerticalTitle.Text = Sos.SizeVerticalTitle.ToString();
            SetVerticalTitleText();
        }

        private void ButtonVerticalTitleBack_Click(object sender, RoutedEventArgs e)
        {
            // Do nothing
        }

        private void ButtonVerticalTitleFore_Click(object sender, RoutedEventArgs e)
        {
            // GetColour returns null when the picker is cancelled or the current string cannot be
            // parsed. In that case Sos and the preview stay as they were.
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourVerticalTitle);
            if (Sbc != null)
            {
                // Stored as AARRGGBB hex with no leading #, the form that GetColour and
                // WpfTools.BrushFromString are given elsewhere in this class.
                Sos.StrFontColourVerticalTitle = ColourToHex(Sbc.Color);
                SetVerticalTitleText();
            }
        }

        private void CheckBoldVerticalTitle_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true turns an indeterminate
            // (null) state into false.
            Sos.VerticalTitleBold = CheckBoldVerticalTitle.IsChecked == true;
            SetVerticalTitleText();
        }

        private void CheckItalicVerticalTitle_Click(object sender, RoutedEventArgs e)
        {
            Sos.VerticalTitleItalic = CheckItalicVerticalTitle.IsChecked == true;
            SetVerticalTitleText();
        }

        /// <summary>
        /// Restyles the vertical title preview from Sos: colour, scaled size, weight and style.
        /// Only the foreground is set, matching the empty Back handler, so this element has no fill
        /// colour.
        /// </summary>
        public void SetVerticalTitleText()
        {
            TextVerticalTitle.Foreground = WpfTools.BrushFromString(Sos.StrFontColourVerticalTitle);
            // Sos sizes are in points, while WPF font sizes use device-independent units of 1/96
            // inch, hence the factor of 96/72; DpiScale scales the result further. Size 12 with
            // DpiScale 1.0 gives 12 × 96 / 72 = 16, and with DpiScale 1.25 it gives 20.
            TextVerticalTitle.FontSize = (Double)Sos.SizeVerticalTitle * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.VerticalTitleBold)
            {
                TextVerticalTitle.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextVerticalTitle.FontWeight = FontWeights.Regular;
            }
            if (Sos.VerticalTitleItalic)
            {
                TextVerticalTitle.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextVerticalTitle.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Table Num Title Fonts.
        /// </summary>

        private void ButtonTableNumDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the table number values in Sos, then copies them back into the check boxes
            // and size box before redrawing.
            Sos.DefaultTableNum();
            CheckBoldTableNum.IsChecked = Sos.TableNumBold;
            CheckItalicTableNum.IsChecked = Sos.TableNumItalic;
            SizeTableNum.Text = Sos.SizeTableNum.ToString();
            SetTableNumText();
        }

        private void ButtonTableNumBack_Click(object sender, RoutedEventArgs e)
        {
            // Fill colour for the table number preview, seeded with the current fill; it follows
            // the same null rule as the font colour button.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourTableNum);
            if (Sbc != null)
            {
                Sos.StrFillColourTableNum = ColourToHex(Sbc.Color);
                SetTableNumText();
            }
        }

        private void ButtonTableNumFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourTableNum);
            if (Sbc != null)
            {
                Sos.StrFontColourTableNum = ColourToHex(Sbc.Color);
                SetTableNumText();
            }
        }

        private void CheckBoldTableNum_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate check box counts as not bold.
            Sos.TableNumBold = CheckBoldTableNum.IsChecked == true;
            SetTableNumText();
        }

        private void CheckItalicTableNum_Click(object sender, RoutedEventArgs e)
        {
            Sos.TableNumItalic = CheckItalicTableNum.IsChecked == true;
            SetTableNumText();
        }

        /// <summary>
        /// Applies the fill and font colours, then the size, weight and style. It runs after every
        /// table number change and once on load.
        /// </summary>
        public void SetTableNumText()
        {
            TextTableNum.Background = WpfTools.BrushFromString(Sos.StrFillColourTableNum);
            TextTableNum.Foreground = WpfTools.BrushFromString(Sos.StrFontColourTableNum);
            // Same point-to-device-unit conversion as the vertical title, e.g. size 9 at DpiScale
            // 1.0 gives 12.
            TextTableNum.FontSize = (Double)Sos.SizeTableNum * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.TableNumBold)
            {
                TextTableNum.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextTableNum.FontWeight = FontWeights.Regular;
            }
            if (Sos.TableNumItalic)
            {
                TextTableNum.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextTableNum.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Base Title Fonts.
        /// </summary>

        private void ButtonBaseTitleDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the base title values in Sos, then refreshes its controls from Sos.
            Sos.DefaultBaseTitle();
            CheckBoldBaseTitle.IsChecked = Sos.BaseTitleBold;
            CheckItalicBaseTitle.IsChecked = Sos.BaseTitleItalic;
            SizeBaseTitle.Text = Sos.SizeBaseTitle.ToString();
            SetBaseTitleText();
        }

        private void ButtonBaseTitleBack_Click(object sender, RoutedEventArgs e)
        {
            // Picks the base title fill; a null result leaves StrFillColourBaseTitle unchanged.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourBaseTitle);
            if (Sbc != null)
            {
                Sos.StrFillColourBaseTitle = ColourToHex(Sbc.Color);
                SetBaseTitleText();
            }
        }

        private void ButtonBaseTitleFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourBaseTitle);
            if (Sbc != null)
            {
                Sos.StrFontColourBaseTitle = ColourToHex(Sbc.Color);
                SetBaseTitleText();
            }
        }

        private void CheckBoldBaseTitle_Click(object sender, RoutedEventArgs e)
        {
            Sos.BaseTitleBold = CheckBoldBaseTitle.IsChecked == true;
            SetBaseTitleText();
        }

        private void CheckItalicBaseTitle_Click(object sender, RoutedEventArgs e)
        {
            Sos.BaseTitleItalic = CheckItalicBaseTitle.IsChecked == true;
            SetBaseTitleText();
        }

        public void SetBaseTitleText()
        {
            // The base title preview gets both a background and a foreground, unlike the elements
            // whose Back button does nothing.
            TextBaseTitle.Background = WpfTools.BrushFromString(Sos.StrFillColourBaseTitle);
            TextBaseTitle.Foreground = WpfTools.BrushFromString(Sos.StrFontColourBaseTitle);
            // Example: size 18 at DpiScale 1.0 gives 18 × 96 / 72 = 24.
            TextBaseTitle.FontSize = (Double)Sos.SizeBaseTitle * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.BaseTitleBold)
            {
                TextBaseTitle.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextBaseTitle.FontWeight = FontWeights.Regular;
            }
            if (Sos.BaseTitleItalic)
            {
                TextBaseTitle.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextBaseTitle.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Label Fonts.
        /// </summary>

        private void ButtonLabelDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the label values in Sos and reloads the label check boxes and size box from
            // them.
            Sos.DefaultLabel();
            CheckBoldLabel.IsChecked = Sos.LabelBold;
            CheckItalicLabel.IsChecked = Sos.LabelItalic;
            SizeLabel.Text = Sos.SizeLabel.ToString();
            SetLabelText();
        }

        private void ButtonLabelBack_Click(object sender, RoutedEventArgs e)
        {
            // Label fill colour, edited through the same picker round trip as every other colour
            // here.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourLabel);
            if (Sbc != null)
            {
                Sos.StrFillColourLabel = ColourToHex(Sbc.Color);
                SetLabelText();
            }
        }

        private void ButtonLabelFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourLabel);
            if (Sbc != null)
            {
                Sos.StrFontColourLabel = ColourToHex(Sbc.Color);
                SetLabelText();
            }
        }

        private void CheckBoldLabel_Click(object sender, RoutedEventArgs e)
        {
            Sos.LabelBold = CheckBoldLabel.IsChecked == true;
            SetLabelText();
        }

        private void CheckItalicLabel_Click(object sender, RoutedEventArgs e)
        {
            Sos.LabelItalic = CheckItalicLabel.IsChecked == true;
            SetLabelText();
        }

        public void SetLabelText()
        {
            // Background then foreground, both parsed from AARRGGBB strings held in Sos.
            TextLabel.Background = WpfTools.BrushFromString(Sos.StrFillColourLabel);
            TextLabel.Foreground = WpfTools.BrushFromString(Sos.StrFontColourLabel);
            TextLabel.FontSize = (Double)Sos.SizeLabel * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.LabelBold)
            {
                TextLabel.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextLabel.FontWeight = FontWeights.Regular;
            }
            if (Sos.LabelItalic)
            {
                TextLabel.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextLabel.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Label Header Fonts.
        /// </summary>

        private void ButtonHeaderDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the values that the header controls edit, which Sos names LabelHeader, and
            // reloads those controls.
            Sos.DefaultLabelHeader();
            CheckBoldHeader.IsChecked = Sos.LabelHeaderBold;
            CheckItalicHeader.IsChecked = Sos.LabelHeaderItalic;
            SizeHeader.Text = Sos.SizeLabelHeader.ToString();
            SetHeaderText();
        }

        private void ButtonHeaderBack_Click(object sender, RoutedEventArgs e)
        {
            // The header fill is kept in StrFillColourLabelHeader; the control names drop the
            // Label prefix.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourLabelHeader);
            if (Sbc != null)
            {
                Sos.StrFillColourLabelHeader = ColourToHex(Sbc.Color);
                SetHeaderText();
            }
        }

        private void ButtonHeaderFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourLabelHeader);
            if (Sbc != null)
            {
                Sos.StrFontColourLabelHeader = ColourToHex(Sbc.Color);
                SetHeaderText();
            }
        }

        private void CheckBoldHeader_Click(object sender, RoutedEventArgs e)
        {
            Sos.LabelHeaderBold = CheckBoldHeader.IsChecked == true;
            SetHeaderText();
        }

        private void CheckItalicHeader_Click(object sender, RoutedEventArgs e)
        {
            Sos.LabelHeaderItalic = CheckItalicHeader.IsChecked == true;
            SetHeaderText();
        }

        /// <summary>
        /// Draws the header preview from the LabelHeader fields of Sos, including fill and font
        /// colour.
        /// </summary>
        public void SetHeaderText()
        {
            TextHeader.Background = WpfTools.BrushFromString(Sos.StrFillColourLabelHeader);
            TextHeader.Foreground = WpfTools.BrushFromString(Sos.StrFontColourLabelHeader);
            TextHeader.FontSize = (Double)Sos.SizeLabelHeader * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.LabelHeaderBold)
            {
                TextHeader.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextHeader.FontWeight = FontWeights.Regular;
            }
            if (Sos.LabelHeaderItalic)
            {
                TextHeader.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextHeader.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Identifier Fonts.
        /// </summary>

        private void ButtonIdentifierDefault_Click(object sender, RoutedEventArgs e)
        {
            // After the reset, the size, style boxes and right-align box are reloaded from Sos;
            // the alignment only changes the check box here and reaches tdg.Sos through
            // ButtonOK_Click.
            Sos.DefaultIdentifier();
            SizeIdentifier.Text = Sos.SizeIdentifier.ToString();
            CheckBoldIdentifier.IsChecked = Sos.IdentifierBold;
            CheckItalicIdentifier.IsChecked = Sos.IdentifierItalic;
            CheckRightIdentifier.IsChecked = (Sos.AlignIdentifier == TextAlignment.Right);
            SetIdentifierText();
        }

        private void ButtonIdentifierBack_Click(object sender, RoutedEventArgs e)
        {
            // Identifier fill colour; null from GetColour means no change.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourIdentifier);
            if (Sbc != null)
            {
                Sos.StrFillColourIdentifier = ColourToHex(Sbc.Color);
                SetIdentifierText();
            }
        }

        private void ButtonIdentifierFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourIdentifier);
            if (Sbc != null)
            {
                Sos.StrFontColourIdentifier = ColourToHex(Sbc.Color);
                SetIdentifierText();
            }
        }

        private void CheckBoldIdentifier_Click(object sender, RoutedEventArgs e)
        {
            Sos.IdentifierBold = CheckBoldIdentifier.IsChecked == true;
            SetIdentifierText();
        }

        private void CheckItalicIdentifier_Click(object sender, RoutedEventArgs e)
        {
            Sos.IdentifierItalic = CheckItalicIdentifier.IsChecked == true;
            SetIdentifierText();
        }

        /// <summary>
        /// Alignment is not previewed here; this method sets only colours, size, weight and style.
        /// </summary>
        public void SetIdentifierText()
        {
            TextIdentifier.Background = WpfTools.BrushFromString(Sos.StrFillColourIdentifier);
            TextIdentifier.Foreground = WpfTools.BrushFromString(Sos.StrFontColourIdentifier);
            TextIdentifier.FontSize = (Double)Sos.SizeIdentifier * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.IdentifierBold)
            {
                TextIdentifier.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextIdentifier.FontWeight = FontWeights.Regular;
            }
            if (Sos.IdentifierItalic)
            {
                TextIdentifier.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextIdentifier.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Marker Font
        /// </summary>

        private void ButtonMarkerDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the marker values in Sos and refreshes the marker controls.
            Sos.DefaultMarker();
            SizeMarker.Text = Sos.SizeMarker.ToString();
            CheckBoldMarker.IsChecked = Sos.MarkerBold;
            CheckItalicMarker.IsChecked = Sos.MarkerItalic;
            SetMarkerText();
        }

        private void ButtonMarkerBack_Click(object sender, RoutedEventArgs e)
        {
            // Do nothing.
        }

        private void ButtonMarkerFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourMarker);
            if (Sbc != null)
            {
                Sos.StrFontColourMarker = ColourToHex(Sbc.Color);
                SetMarkerText();
            }
        }

        private void CheckBoldMarker_Click(object sender, RoutedEventArgs e)
        {
            Sos.MarkerBold = CheckBoldMarker.IsChecked == true;
            SetMarkerText();
        }

        private void CheckItalicMarker_Click(object sender, RoutedEventArgs e)
        {
            Sos.MarkerItalic = CheckItalicMarker.IsChecked == true;
            SetMarkerText();
        }

        /// <summary>
        /// Foreground only, since the marker Back handler does nothing and no fill colour is kept
        /// for it.
        /// </summary>
        public void SetMarkerText()
        {
            TextMarker.Foreground = WpfTools.BrushFromString(Sos.StrFontColourMarker);
            // Example: size 6 at DpiScale 1.0 gives 8 device units.
            TextMarker.FontSize = (Double)Sos.SizeMarker * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.MarkerBold)
            {
                TextMarker.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextMarker.FontWeight = FontWeights.Regular;
            }
            if (Sos.MarkerItalic)
            {
                TextMarker.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextMarker.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Weighted versus Unweighted Fonts.
        /// </summary>

        private void ButtonUnweightedDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the unweighted values in Sos and refreshes the unweighted controls.
            Sos.DefaultUnweighted();
            CheckBoldUnweighted.IsChecked = Sos.UnweightedBold;
            CheckItalicUnweighted.IsChecked = Sos.UnweightedItalic;
            SizeUnweighted.Text = Sos.SizeUnweighted.ToString();
            SetUnweightedText();
        }

        private void ButtonUnweightedBack_Click(object sender, RoutedEventArgs e)
        {
            // Unweighted fill colour; this element has both fill and font colour buttons.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourUnweighted);
            if (Sbc != null)
            {
                Sos.StrFillColourUnweighted = ColourToHex(Sbc.Color);
                SetUnweightedText();
            }
        }

        private void ButtonUnweightedFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourUnweighted);
            if (Sbc != null)
            {
                Sos.StrFontColourUnweighted = ColourToHex(Sbc.Color);
                SetUnweightedText();
            }
        }

        private void CheckBoldUnweighted_Click(object sender, RoutedEventArgs e)
        {
            Sos.UnweightedBold = CheckBoldUnweighted.IsChecked == true;
            SetUnweightedText();
        }

        private void CheckItalicUnweighted_Click(object sender, RoutedEventArgs e)
        {
            Sos.UnweightedItalic = CheckItalicUnweighted.IsChecked == true;
            SetUnweightedText();
        }

        /// <summary>
        /// Draws the unweighted preview with both fill and font colour.
        /// </summary>
        public void SetUnweightedText()
        {
            TextUnweighted.Background = WpfTools.BrushFromString(Sos.StrFillColourUnweighted);
            TextUnweighted.Foreground = WpfTools.BrushFromString(Sos.StrFontColourUnweighted);
            TextUnweighted.FontSize = (Double)Sos.SizeUnweighted * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.UnweightedBold)
            {
                TextUnweighted.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextUnweighted.FontWeight = FontWeights.Regular;
            }
            if (Sos.UnweightedItalic)
            {
                TextUnweighted.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextUnweighted.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Vertical Fonts.
        /// </summary>

        private void ButtonVerticalDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the vertical values in Sos and reloads the vertical controls from them.
            Sos.DefaultVertical();
            SizeVertical.Text = Sos.SizeVertical.ToString();
            CheckBoldVertical.IsChecked = Sos.VerticalBold;
            CheckItalicVertical.IsChecked = Sos.VerticalItalic;
            SetVerticalText();
        }

        private void ButtonVerticalBack_Click(object sender, RoutedEventArgs e)
        {
            // Do nothing.
        }

        private void ButtonVerticalFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourVertical);
            if (Sbc != null)
            {
                Sos.StrFontColourVertical = ColourToHex(Sbc.Color);
                SetVerticalText();
            }
        }

        private void CheckBoldVertical_Click(object sender, RoutedEventArgs e)
        {
            Sos.VerticalBold = CheckBoldVertical.IsChecked == true;
            SetVerticalText();
        }

        private void CheckItalicVertical_Click(object sender, RoutedEventArgs e)
        {
            Sos.VerticalItalic = CheckItalicVertical.IsChecked == true;
            SetVerticalText();
        }

        /// <summary>
        /// Foreground only, because the vertical Back handler does nothing.
        /// </summary>
        public void SetVerticalText()
        {
            TextVertical.Foreground = WpfTools.BrushFromString(Sos.StrFontColourVertical);
            TextVertical.FontSize = (Double)Sos.SizeVertical * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.VerticalBold)
            {
                TextVertical.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextVertical.FontWeight = FontWeights.Regular;
            }
            if (Sos.VerticalItalic)
            {
                TextVertical.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextVertical.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Horizontal Fonts.
        /// </summary>

        private void ButtonHorizontalDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the horizontal values in Sos and reloads the horizontal controls.
            Sos.DefaultHorizontal();
            SizeHorizontal.Text = Sos.SizeHorizontal.ToString();
            CheckBoldHorizontal.IsChecked = Sos.HorizontalBold;
            CheckItalicHorizontal.IsChecked = Sos.HorizontalItalic;
            SetHorizontalText();
        }

        private void ButtonHorizontalBack_Click(object sender, RoutedEventArgs e)
        {
            // Do nothing.
        }

        private void ButtonHorizontalFore_Click(object sender, RoutedEventArgs e)
        {
            SolidColorBrush Sbc = GetColour(Sos.StrFontColourHorizontal);
            if (Sbc != null)
            {
                Sos.StrFontColourHorizontal = ColourToHex(Sbc.Color);
                SetHorizontalText();
            }
        }

        private void CheckBoldHorizontal_Click(object sender, RoutedEventArgs e)
        {
            Sos.HorizontalBold = CheckBoldHorizontal.IsChecked == true;
            SetHorizontalText();
        }

        private void CheckItalicHorizontal_Click(object sender, RoutedEventArgs e)
        {
            Sos.HorizontalItalic = CheckItalicHorizontal.IsChecked == true;
            SetHorizontalText();
        }

        /// <summary>
        /// Foreground only, like SetVerticalText, because the horizontal Back handler does nothing.
        /// </summary>
        public void SetHorizontalText()
        {
            TextHorizontal.Foreground = WpfTools.BrushFromString(Sos.StrFontColourHorizontal);
            TextHorizontal.FontSize = (Double)Sos.SizeHorizontal * psMain.DpiScale * 96.0 / 72.0;
            if (Sos.HorizontalBold)
            {
                TextHorizontal.FontWeight = FontWeights.Bold;
            }
            else
            {
                TextHorizontal.FontWeight = FontWeights.Regular;
            }
            if (Sos.HorizontalItalic)
            {
                TextHorizontal.FontStyle = FontStyles.Italic;
            }
            else
            {
                TextHorizontal.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Border Main colours.
        /// </summary>

        private void ButtonBorderDefault_Click(object sender, RoutedEventArgs e)
        {
            // DefaultBorderMain resets StrBorderMain in Sos, and SetBorderMain repaints the border
            // from it.
            Sos.DefaultBorderMain();
            SetBorderMain();
        }

        private void ButtonBorderFore_Click(object sender, RoutedEventArgs e)
        {
            // Picks a new main border colour starting from the current one.
            SolidColorBrush Sbc = GetColour(Sos.StrBorderMain);
            if (Sbc != null)
            {
                Sos.StrBorderMain = ColourToHex(Sbc.Color);
                SetBorderMain();
            }
        }

        /// <summary>
        /// Builds the brush directly with ColorConverter rather than WpfTools.BrushFromString. No
        /// catch surrounds it, so a StrBorderMain that ColorConverter cannot parse raises out of
        /// this method and out of whichever handler or Window_Loaded called it.
        /// </summary>
        public void SetBorderMain()
        {
            // Prepending # makes the eight-digit string parse as #AARRGGBB; for example, FF0000FF
            // gives opaque blue.
            Color Col = (System.Windows.Media.Color)(ColorConverter.ConvertFromString("#" + Sos.StrBorderMain));
            BorderMain.BorderBrush = new SolidColorBrush(Col);
        }

        /// <summary>
        /// Border Between colours.
        /// </summary>

        private void ButtonBetweenDefault_Click(object sender, RoutedEventArgs e)
        {
            // DefaultBorderBetween resets StrBorderBetween, and SetBorderBetween repaints the
            // inner border.
            Sos.DefaultBorderBetween();
            SetBorderBetween();
        }

        private void ButtonBetweenFore_Click(object sender, RoutedEventArgs e)
        {
            // Picks a new between-border colour, starting from the current one.
            SolidColorBrush Sbc = GetColour(Sos.StrBorderBetween);
            if (Sbc != null)
            {
                Sos.StrBorderBetween = ColourToHex(Sbc.Color);
                SetBorderBetween();
            }
        }

        public void SetBorderBetween()
        {
            // Same direct conversion as SetBorderMain, with the same uncaught exception when the
            // string cannot be parsed.
            Color Col = (System.Windows.Media.Color)(ColorConverter.ConvertFromString("#" + Sos.StrBorderBetween));
            BorderBetween.BorderBrush = new SolidColorBrush(Col);
        }

        /// <summary>
        /// Sig colours.
        /// </summary>

        private void ButtonSigColoursDefault_Click(object sender, RoutedEventArgs e)
        {
            // Writes fixed AARRGGBB values straight into Sos. StrFillColourWhite is reset too, but
            // no button shows it, so SetSigColours repaints only the six higher and lower buttons.
            Sos.StrFillColourWhite = "FFFFFFFF"; // White
            Sos.StrFillColourLowerA = "FFFFE4E1"; // MistyRose
            Sos.StrFillColourLowerB = "FFFFB6C1"; // LightPink
            Sos.StrFillColourLowerC = "FFFF6347"; // Tomato
            Sos.StrFillColourHigherA = "FF98FB98"; // PaleGreen
            Sos.StrFillColourHigherB = "FF9ACD32"; // YellowGreen
            Sos.StrFillColourHigherC = "FF3CB371"; // MediumSeaGreen
            SetSigColours();
        }

        private void ButtonPlusSLA_Click(object sender, RoutedEventArgs e)
        {
            // Plus buttons edit the higher colours and Minus buttons the lower ones. Each starts
            // the picker at the current colour and, on a pick, repaints all six buttons.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourHigherA);
            if (Sbc != null)
            {
                Sos.StrFillColourHigherA = ColourToHex(Sbc.Color);
                SetSigColours();
            }
        }

        private void ButtonPlusSLB_Click(object sender, RoutedEventArgs e)
        {
            // Second higher colour, handled like ButtonPlusSLA_Click.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourHigherB);
            if (Sbc != null)
            {
                Sos.StrFillColourHigherB = ColourToHex(Sbc.Color);
                SetSigColours();
            }
        }

        private void ButtonPlusSLC_Click(object sender, RoutedEventArgs e)
        {
            // Third higher colour; a null pick leaves StrFillColourHigherC as it was.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourHigherC);
            if (Sbc != null)
            {
                Sos.StrFillColourHigherC = ColourToHex(Sbc.Color);
                SetSigColours();
            }
        }

        private void ButtonMinusSLA_Click(object sender, RoutedEventArgs e)
        {
            // First lower colour, shown on ButtonMinusSLA.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourLowerA);
            if (Sbc != null)
            {
                Sos.StrFillColourLowerA = ColourToHex(Sbc.Color);
                SetSigColours();
            }
        }

        private void ButtonMinusSLB_Click(object sender, RoutedEventArgs e)
        {
            // Second lower colour, with the same null-means-no-change rule.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourLowerB);
            if (Sbc != null)
            {
                Sos.StrFillColourLowerB = ColourToHex(Sbc.Color);
                SetSigColours();
            }
        }

        private void ButtonMinusSLC_Click(object sender, RoutedEventArgs e)
        {
            // Third lower colour, repainted through SetSigColours.
            SolidColorBrush Sbc = GetColour(Sos.StrFillColourLowerC);
            if (Sbc != null)
            {
                Sos.StrFillColourLowerC = ColourToHex(Sbc.Color);
                SetSigColours();
            }
        }

        private void SetSigColours()
        {
            // Each button's background displays its own colour, so the button itself serves as the
            // swatch.
            ButtonPlusSLA.Background = WpfTools.BrushFromString(Sos.StrFillColourHigherA);
            ButtonPlusSLB.Background = WpfTools.BrushFromString(Sos.StrFillColourHigherB);
            ButtonPlusSLC.Background = WpfTools.BrushFromString(Sos.StrFillColourHigherC);
            ButtonMinusSLA.Background = WpfTools.BrushFromString(Sos.StrFillColourLowerA);
            ButtonMinusSLB.Background = WpfTools.BrushFromString(Sos.StrFillColourLowerB);
            ButtonMinusSLC.Background = WpfTools.BrushFromString(Sos.StrFillColourLowerC);
        }

        /// <summary>
        /// Get a colour if possible.
        /// </summary>
        private SolidColorBrush GetColour(String StrColour)
        {
            // Starts the picker at the current colour. The # prefix lets ColorConverter read the
            // AARRGGBB string; a string it cannot read throws into the empty catch and returns
            // null without the picker being shown.
            try
            {
                Color Col = (System.Windows.Media.Color)(ColorConverter.ConvertFromString("#" + StrColour));

                // Owner = this ties the picker to this dialog, and ShowDialog blocks until it
                // closes, returning true only when the picker accepts.
                WpfColourPicker ColPic = new WpfColourPicker(Pdp, psMain, Col) { Owner = this };
                if (ColPic.ShowDialog() == true)
                {
                    // The chosen colour is stored as the project's highlight colour and then read
                    // back, so the returned brush holds what GetColorHighlight gives, and the last
                    // pick stays in psMain.
                    WpfHandleProjectSettings.StoreColorHighlight(psMain, ColPic.GetSelectedColour());
                    return new SolidColorBrush() { Color = WpfHandleProjectSettings.GetColorHighlight(psMain) };
                }
            }
            catch
            {
            }
            // Reached on cancel or after any exception. Every caller treats null as no change.
            return null;
        }

        /// <summary>
        /// Produces the eight-digit AARRGGBB form with two uppercase hex digits per channel and no
        /// #. For example, A 255, R 0, G 128, B 10 gives FF00800A, which this class reads back by
        /// prepending #.
        /// </summary>
        private String ColourToHex(Color color)
        {
            return color.A.ToString("X2") + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }
    }
}
