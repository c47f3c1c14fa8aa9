/*
 * Holds one set of spreadsheet table settings, which XmlSerializer reads and writes through the
 * public read-write members. The constructor fills in every default: some settings directly, the
 * rest through the Default methods. Each Default method resets one style group and can also be
 * called alone to restore just that group. Dps and fsl are marked XmlIgnore, so they exist only
 * while a run is going on and are never saved. Clone and IsSameAs work on the whole object: one
 * copies it, the other compares two objects through their serialized XML. The StrFormat methods
 * turn the decimal counts in Dps into number format strings.
 */
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How tables are laid out in a spreadsheet: sheets, extra copies, fonts, colours (ARGB hex)
    /// and number formats. Saved with XmlSerializer as "Spreadsheet Options.xml".
    /// </summary>
    public class SpreadOptionsSettings
    {
        /// <summary>
        /// Colours are written as eight hex digits in ARGB order, and the leading FF byte gives
        /// full alpha, so the colour is opaque.
        /// </summary>
        private const string Black = "FF000000";
        private const string White = "FFFFFFFF";

        // sheets and output
        public bool SpreadSingleSheet { get; set; }
        /// <summary>
        /// Most flags here start as false, but the constructor sets StrMainSheet to an empty string
        /// and sets HeaderOnEverySheet and DeleteCSV to true.
        /// </summary>
        public string StrMainSheet { get; set; }
        public bool HeaderOnEverySheet { get; set; }
        public bool FooterOnEverySheet { get; set; }
        public bool HideContentsLink { get; set; }
        public bool KeepBlankLines { get; set; }
        public bool RemoveInfoLines { get; set; }
        public bool SigNoticeAsGlobalFooter { get; set; }
        public bool DeleteCSV { get; set; }
        public bool DeleteAll { get; set; }
        public string StrSavedOptions { get; set; }
        /// <summary>
        /// XmlSerializer writes a byte array as Base64 text, so the logo is saved and compared
        /// along with the other settings, and Clone gives the copy its own array.
        /// </summary>
        public byte[] LogoAsBytes { get; set; }
        public bool LogoWhenPrint { get; set; }

        // markers
        public bool MarkersMergeWithCells { get; set; }
        public bool MarkersKeepEmpty { get; set; }
        public bool RemoveMarkersAgainstTotal { get; set; }

        // extra copies of each table
        public bool ExtraFiguresOnly { get; set; }
        public bool ExtraPercentsOnly { get; set; }
        public bool ExtraPercentsWithSigs { get; set; }
        public bool ExtraChartFigures { get; set; }
        public bool ExtraChartPercents { get; set; }
        public bool ExtraFiguresOnlyAll { get; set; }
        public bool ExtraPercentsOnlyAll { get; set; }
        public bool ExtraPercentsWithSigsAll { get; set; }
        public string StrExtraFiguresOnly { get; set; }
        public string StrExtraPercentsOnly { get; set; }
        public string StrExtraPercentsWithSigs { get; set; }
        public string StrExtraChartFigures { get; set; }
        public string StrExtraChartPercents { get; set; }

        // data drill: suppressed empty rows and columns, where significance is shown, and the
        // formats of the drilled tables
        public bool BlankSuppressRow { get; set; }
        public bool BlankSuppressCol { get; set; }
        public bool MarkerSigView { get; set; }
        public bool MarkerSigSpread { get; set; }
        public bool ColourSigView { get; set; }
        public bool ColourSigSpread { get; set; }
        /// <summary>
        /// This is a public field rather than a property, and XmlIgnore keeps it out of the saved
        /// file and out of IsSameAs; Clone copies it through its own Clone.
        /// </summary>
        [XmlIgnore]
        public FormatSettingList fsl;

        // widths, set from the RLW and CLW formats of a run
        public double RowLabelWidth { get; set; }
        public double ColumnWidth { get; set; }

        /// <summary>
        /// Decimals in use during a run; made from the formats, so not saved.
        /// </summary>
        [XmlIgnore]
        public DecimalPlaceSettings Dps { get; set; }

        // fonts and sizes (points)
        public string StrFontToUse { get; set; }
        public int SizeTitle { get; set; }
        public int SizeHeader { get; set; }
        public int SizeFooter { get; set; }
        public int SizeNormal { get; set; }
        public int SizeStats { get; set; }
        public int SizeMeans { get; set; }
        public int SizeLabel { get; set; }
        public int SizeLabelHeader { get; set; }
        public int SizeUnweighted { get; set; }
        public int SizeIdentifier { get; set; }
        public int SizeMarker { get; set; }
        public int SizeVertical { get; set; }
        public int SizeHorizontal { get; set; }
        public int SizeVerticalTitle { get; set; }
        public int SizeTableNum { get; set; }
        public int SizeBaseTitle { get; set; }
        /// <summary>
        /// Internal, like the WPF type it has, so that XmlSerializer and the styles need no WPF
        /// (Mono); AlignIdentifierValue holds it.
        /// </summary>
        internal TextAlignment AlignIdentifier
        {
            // The casts between int and the enum do no checking, so a saved number that matches no
            // TextAlignment member comes through as an undefined enum value.
            get { return (TextAlignment)AlignIdentifierValue; }
            set { AlignIdentifierValue = (int)value; }
        }
        /// <summary>
        /// This int is the member that is actually saved. Because it holds the enum's number rather
        /// than its name, the XML never needs the WPF type.
        /// </summary>
        public int AlignIdentifierValue { get; set; }

        // font colours
        public string StrFontColourLabel { get; set; }
        /// <summary>
        /// These colour strings are stored and saved exactly as given; nothing in this class checks
        /// that they are valid ARGB hex.
        /// </summary>
        public string StrFontColourLabelHeader { get; set; }
        public string StrFontColourUnweighted { get; set; }
        public string StrFontColourIdentifier { get; set; }
        public string StrFontColourMarker { get; set; }
        public string StrFontColourVertical { get; set; }
        public string StrFontColourHorizontal { get; set; }
        public string StrFontColourVerticalTitle { get; set; }
        public string StrFontColourTableNum { get; set; }
        public string StrFontColourBaseTitle { get; set; }
        public string StrFontColourStats { get; set; }

        // bold and italic
        public bool LabelBold { get; set; }
        public bool LabelItalic { get; set; }
        public bool LabelHeaderBold { get; set; }
        public bool LabelHeaderItalic { get; set; }
        public bool UnweightedBold { get; set; }
        public bool UnweightedItalic { get; set; }
        public bool IdentifierBold { get; set; }
        public bool IdentifierItalic { get; set; }
        public bool MarkerBold { get; set; }
        public bool MarkerItalic { get; set; }
        public bool VerticalBold { get; set; }
        public bool VerticalItalic { get; set; }
        public bool HorizontalBold { get; set; }
        public bool HorizontalItalic { get; set; }
        public bool VerticalTitleBold { get; set; }
        public bool VerticalTitleItalic { get; set; }
        public bool TableNumBold { get; set; }
        public bool TableNumItalic { get; set; }
        public bool BaseTitleBold { get; set; }
        public bool BaseTitleItalic { get; set; }

        // fills and borders
        public string StrFillColourWhite { get; set; }
        public string StrFillColourLabel { get; set; }
        public string StrFillColourLabelHeader { get; set; }
        public string StrFillColourUnweighted { get; set; }
        public string StrFillColourIdentifier { get; set; }
        public string StrFillColourTableNum { get; set; }
        public string StrFillColourBaseTitle { get; set; }
        /// <summary>
        /// The three lower and three higher fills are the significance shades. SigMarkerFillColour
        /// gives their slot order: lower C, B, A, then none, then higher A, B, C.
        /// </summary>
        public string StrFillColourLowerA { get; set; }
        public string StrFillColourLowerB { get; set; }
        public string StrFillColourLowerC { get; set; }
        public string StrFillColourHigherA { get; set; }
        public string StrFillColourHigherB { get; set; }
        public string StrFillColourHigherC { get; set; }
        public string StrBorderMain { get; set; }
        public string StrBorderBetween { get; set; }

        /// <summary>
        /// XmlSerializer runs this parameterless constructor before it reads a file, so any setting
        /// missing from an older file keeps the default set here.
        /// </summary>
        public SpreadOptionsSettings()
        {
            StrMainSheet = "";
            DeleteCSV = true;
            HeaderOnEverySheet = true;
            StrExtraFiguresOnly = "Figures";
            StrExtraPercentsOnly = "Percents";
            StrExtraPercentsWithSigs = "Sigs";
            StrExtraChartFigures = "ChartFigures";
            StrExtraChartPercents = "ChartPercents";
            RowLabelWidth = 30;
            ColumnWidth = 9;
            // Creating Dps here lets the StrFormat methods work straight after construction.
            // Because Dps is XmlIgnore, a deserialized object keeps this fresh one and does not
            // get saved values.
            Dps = new DecimalPlaceSettings();
            StrFontToUse = ClassSheetName.GetExcelDefaultFont();
            SizeTitle = 12;
            SizeHeader = 10;
            SizeFooter = 8;
            SizeNormal = 9;
            SizeStats = 9;
            SizeMeans = 9;
            StrFontColourStats = Black;
            StrFillColourWhite = White;
            // The six significance fills have no Default method of their own, so only the
            // constructor sets them.
            StrFillColourLowerA = "FFFFE4E1";
            StrFillColourLowerB = "FFFFB6C1";
            StrFillColourLowerC = "FFFF6347";
            StrFillColourHigherA = "FF98FB98";
            StrFillColourHigherB = "FF9ACD32";
            StrFillColourHigherC = "FF3CB371";
            // These calls fill every style group that has its own reset; each call only assigns
            // values and reads nothing, so their order does not matter.
            DefaultLabel();
            DefaultLabelHeader();
            DefaultUnweighted();
            DefaultIdentifier();
            DefaultMarker();
            DefaultVertical();
            DefaultHorizontal();
            DefaultVerticalTitle();
            DefaultTableNum();
            DefaultBaseTitle();
            DefaultBorderMain();
            DefaultBorderBetween();
        }

        public void DefaultLabel()
        {
            SizeLabel = 9;
            StrFontColourLabel = Black;
            StrFillColourLabel = "FFF2F2F2";
            LabelBold = false;
            LabelItalic = false;
        }

        /// <summary>
        /// The label header differs from the label in being bold and having its own fill;
        /// CopyLabelToHeader overwrites all five of these values.
        /// </summary>
        public void DefaultLabelHeader()
        {
            SizeLabelHeader = 9;
            StrFontColourLabelHeader = Black;
            StrFillColourLabelHeader = "FFDDEBF7";
            LabelHeaderBold = true;
            LabelHeaderItalic = false;
        }

        public void DefaultUnweighted()
        {
            SizeUnweighted = 8;
            StrFontColourUnweighted = "FF595959";
            StrFillColourUnweighted = "FFF2F2F2";
            UnweightedBold = false;
            UnweightedItalic = true;
        }

        public void DefaultIdentifier()
        {
            SizeIdentifier = 9;
            StrFontColourIdentifier = Black;
            StrFillColourIdentifier = White;
            IdentifierBold = true;
            IdentifierItalic = false;
            // The alignment is stored through the int, so the saved value is TextAlignment.Right's
            // number.
            AlignIdentifierValue = (int)TextAlignment.Right;
        }

        /// <summary>
        /// Markers, vertical and horizontal text and vertical titles have no fill setting. Their
        /// Default methods therefore set only size, font colour, bold and italic.
        /// </summary>
        public void DefaultMarker()
        {
            SizeMarker = 8;
            StrFontColourMarker = "FFC00000";
            MarkerBold = false;
            MarkerItalic = false;
        }

        public void DefaultVertical()
        {
            SizeVertical = 9;
            StrFontColourVertical = "FF1F4E79";
            VerticalBold = false;
            VerticalItalic = false;
        }

        public void DefaultHorizontal()
        {
            SizeHorizontal = 9;
            StrFontColourHorizontal = "FF833C0B";
            HorizontalBold = false;
            HorizontalItalic = true;
        }

        public void DefaultVerticalTitle()
        {
            SizeVerticalTitle = 10;
            StrFontColourVerticalTitle = Black;
            VerticalTitleBold = true;
            VerticalTitleItalic = false;
        }

        public void DefaultTableNum()
        {
            SizeTableNum = 12;
            StrFontColourTableNum = Black;
            StrFillColourTableNum = White;
            TableNumBold = true;
            TableNumItalic = false;
        }

        public void DefaultBaseTitle()
        {
            SizeBaseTitle = 9;
            StrFontColourBaseTitle = Black;
            StrFillColourBaseTitle = White;
            BaseTitleBold = false;
            BaseTitleItalic = true;
        }

        /// <summary>
        /// The two border colours have separate resets, so either one can be restored without
        /// touching the other.
        /// </summary>
        public void DefaultBorderMain()
        {
            StrBorderMain = Black;
        }

        public void DefaultBorderBetween()
        {
            StrBorderBetween = "FFBFBFBF";
        }

        /// <summary>
        /// Gives the label header the label's look; used for options saved before it had its own.
        /// </summary>
        public void CopyLabelToHeader()
        {
            // This reads whatever the label holds at the time of the call. Called after a file is
            // loaded, it copies the loaded look; called on a new object, it copies the label
            // defaults.
            SizeLabelHeader = SizeLabel;
            StrFontColourLabelHeader = StrFontColourLabel;
            StrFillColourLabelHeader = StrFillColourLabel;
            LabelHeaderBold = LabelBold;
            LabelHeaderItalic = LabelItalic;
        }

        // Number formats for the decimals in slot n of each Dps list.
        public string StrFormatUnweighted(int n) { return Decimals(Dps.UnweightedFiguresDP[n]); }
        /// <summary>
        /// Each StrFormat method reads slot n of its Dps list, so n must be a valid slot of that
        /// list.
        /// </summary>
        public string StrFormatWeightedFigures(int n) { return Decimals(Dps.WeightedFiguresDP[n]); }
        /// <summary>
        /// In a spreadsheet number format a quoted percent sign is literal text and does not scale
        /// the value by 100. For example, 1 decimal gives 0.0"%", so 12.5 shows as 12.5%.
        /// </summary>
        public string StrFormatPercentages(int n) { return Decimals(Dps.PercentagesDP[n]) + "\"%\""; }
        /// <summary>
        /// Percentages without the percent sign.
        /// </summary>
        public string StrFormatPercentagesNPCS(int n) { return Decimals(Dps.PercentagesDP[n]); }
        public string StrFormatMeans(int n) { return Decimals(Dps.MeansDP[n]); }
        public string StrFormatStandardDeviation(int n) { return Decimals(Dps.StandardDeviationDP[n]); }

        private static string Decimals(int dp)
        {
            // For example, dp 2 gives "0.00", while dp 0 or any negative count gives "0", which
            // shows whole numbers.
            return dp > 0 ? "0." + new string('0', dp) : "0";
        }

        public SpreadOptionsSettings Clone()
        {
            // MemberwiseClone shares every reference. Strings cannot change, so sharing them is
            // harmless, but Dps, the logo array and fsl are replaced on the copy below, and a null
            // in any of them stays null.
            SpreadOptionsSettings sosNew = (SpreadOptionsSettings)MemberwiseClone();
            sosNew.Dps = Dps?.Clone();
            sosNew.LogoAsBytes = (byte[])LogoAsBytes?.Clone();
            sosNew.fsl = fsl?.Clone();
            return sosNew;
        }

        /// <summary>
        /// True when every saved setting is the same, compared through the saved XML.
        /// </summary>
        public bool IsSameAs(SpreadOptionsSettings sosOther)
        {
            // Members kept out of the XML (Dps, fsl and the internal AlignIdentifier) take no part
            // in the match. A null argument gives false without serializing anything.
            return sosOther != null && AsXml(this) == AsXml(sosOther);
        }

        private static string AsXml(SpreadOptionsSettings sos)
        {
            using (StringWriter sw = new StringWriter())
            {
                // Both sides are written with the same serializer settings into a StringWriter, so
                // the XML declaration is identical and does not affect the string match.
                new XmlSerializer(typeof(SpreadOptionsSettings)).Serialize(sw, sos);
                return sw.ToString();
            }
        }
    }
}
