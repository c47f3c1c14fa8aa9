/*
 * Deduplicates spreadsheet styling for OpenXML output. Each font, fill, number format and combined
 * cell format is written into a Stylesheet once, and later requests with equal values get back the
 * index stored the first time. Callers first obtain font, fill, format and extra-style indices,
 * put them in an ExcelCellStyle, and then pass that to AddOrGetOpenXMLStyle, which creates the
 * CellFormat and attaches alignment from the extra style. Extra styles live only in this object's
 * list, so their indices are positions there rather than stylesheet entries. The equality
 * comparers make the dictionary lookups compare style objects by field values instead of by
 * reference.
 */
using System.Drawing;
using System.Collections.Generic;
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Library
{
    public class ExcelStyles
    {
        /// <summary>
        /// The comparers are passed to the dictionaries below, so two distinct style objects with
        /// equal values hit the same entry.
        /// </summary>
        readonly ExcelCellStyleEqualityComparer tcsEC;
        readonly ExcelCellFontStyleEqualityComparer tcfsEC;
        readonly ExcelCellExtraStyleEqualityComparer tcesEC;

        /// <summary>
        /// These maps hold the indices returned for the Stylesheet that was passed when each entry
        /// was created, and no lookup checks which Stylesheet is passed later, so one instance
        /// should serve a single Stylesheet.
        /// </summary>
        private readonly Dictionary<ExcelCellStyle, int> cellStyles;
        private readonly Dictionary<ExcelCellFontStyle, int> fontStyles;
        private readonly Dictionary<ExcelCellExtraStyle, int> extraStyles;
        private readonly Dictionary<string, int> fillStyles;
        private readonly Dictionary<string, int> formatStyles;

        /// <summary>
        /// Extra styles are kept in insertion order; an ExtraIndex is a position in this list, and
        /// AddOrGetOpenXMLStyle reads it back by that position.
        /// </summary>
        private readonly List<ExcelCellExtraStyle> extraStylesList;

        public ExcelStyles()
        {
            tcsEC = new ExcelCellStyleEqualityComparer();
            cellStyles = new Dictionary<ExcelCellStyle, int>(tcsEC);

            tcfsEC = new ExcelCellFontStyleEqualityComparer();
            fontStyles = new Dictionary<ExcelCellFontStyle, int>(tcfsEC);

            tcesEC = new ExcelCellExtraStyleEqualityComparer();
            extraStyles = new Dictionary<ExcelCellExtraStyle, int>(tcesEC);

            extraStylesList = new List<ExcelCellExtraStyle>();

            fillStyles = new Dictionary<string, int>();
            formatStyles = new Dictionary<string, int>();
        }

        /// <summary>
        /// The font, fill and format indices inside tcs are passed through unchanged, so they must
        /// already have come from the matching AddOrGet methods on this instance and the same
        /// Stylesheet.
        /// </summary>
        public int AddOrGetOpenXMLStyle(Stylesheet xlStyleSheet, ExcelCellStyle tcs)
        {
            int iStyle;

            if (!cellStyles.TryGetValue(tcs, out iStyle))
            {
                iStyle = OpenXMLHandling.AddCellFormat(xlStyleSheet, tcs.FontStyleIndex, tcs.FillColourIndex, tcs.FormatIndex);
                cellStyles.Add(tcs, iStyle);

                // The new format is fetched by the index just returned, which relies on that index
                // being its position among the CellFormats children.
                CellFormat cfmt = xlStyleSheet.CellFormats.ChildElements[iStyle] as CellFormat;

                // An ExtraIndex of -1, the default, attaches no alignment. Alignment is only set
                // when the format is first created; a cached hit returns at once, which is enough
                // because equal keys carry equal extra indices.
                if (tcs.ExtraIndex >= 0)
                {
                    ExcelCellExtraStyle tces = extraStylesList[tcs.ExtraIndex];

                    Alignment xlAligment = new Alignment() { WrapText = tces.WrapText, Horizontal = new EnumValue<HorizontalAlignmentValues>() { Value = tces.HorizontalAV }, Vertical = new EnumValue<VerticalAlignmentValues>() { Value = tces.VerticalAV } };

                    // At zero or below the Indent attribute is left unset rather than written.
                    if (tces.Indent > 0) xlAligment.Indent = (uint)tces.Indent;

                    cfmt.Alignment = xlAligment;
                }
            }

            return iStyle;
        }

        /// <summary>
        /// On first request the font is created from the style's name, size, colour and flags; any
        /// later style the font comparer treats as equal gets the stored index and no new font is
        /// added.
        /// </summary>
        public int AddOrGetFontStyle(Stylesheet xlStyleSheet, ExcelCellFontStyle ecfs)
        {
            int iStyle;

            if (!fontStyles.TryGetValue(ecfs, out iStyle))
            {
                HexBinaryValue hbvFontColourARGB = new HexBinaryValue() { Value = ecfs.StrFontColourARGB };
                iStyle = OpenXMLHandling.AddExcelFont(xlStyleSheet, ecfs.StrFontName, ecfs.FontPointSize,
                    hbvFontColourARGB, ecfs.FontIsBold, ecfs.FontIsItalic, ecfs.FontIsUnderline);
                fontStyles.Add(ecfs, iStyle);
            }

            return iStyle;
        }

        /// <summary>
        /// Format strings are keyed with the default ordinal, case-sensitive string comparison, so
        /// strings that differ only in case get separate entries.
        /// </summary>
        public int AddOrGetFormatStyle(Stylesheet xlStyleSheet, string strFormat)
        {
            int iStyle;

            if (!formatStyles.TryGetValue(strFormat, out iStyle))
            {
                iStyle = OpenXMLHandling.AddNumberFormat(xlStyleSheet, strFormat);
                formatStyles.Add(strFormat, iStyle);
            }

            return iStyle;
        }

        /// <summary>
        /// Fill colours are keyed by the exact string, so the same colour written in another case
        /// is added as a second fill.
        /// </summary>
        public int AddOrGetFillStyle(Stylesheet xlStyleSheet, string strFillColour)
        {
            int iStyle;

            if (!fillStyles.TryGetValue(strFillColour, out iStyle))
            {
                HexBinaryValue hbvFillColour = new HexBinaryValue() { Value = strFillColour };
                iStyle = OpenXMLHandling.AddExcelFill(xlStyleSheet, hbvFillColour);
                fillStyles.Add(strFillColour, iStyle);
            }

            return iStyle;
        }

        /// <summary>
        /// Nothing is written to a stylesheet here. The first distinct extra style gets 0, the
        /// second gets 1, and a repeat of the first gets 0 again.
        /// </summary>
        public int AddOrGetExtraStyle(ExcelCellExtraStyle tces)
        {
            int iStyle;

            if (!extraStyles.TryGetValue(tces, out iStyle))
            {
                extraStylesList.Add(tces);
                iStyle = extraStylesList.Count - 1;

                extraStyles.Add(tces, iStyle);
            }

            return iStyle;
        }
    }

    public class ExcelCellStyle
    {
        // In fact index values for an Excel Cell Style
        public int FontStyleIndex { get; set; }
        public int FillColourIndex { get; set; }
        public int FormatIndex { get; set; }
        public int ExtraIndex { get; set; }

        /// <summary>
        /// Every slot starts at -1; of these, only ExtraIndex is tested for -1, in
        /// AddOrGetOpenXMLStyle.
        /// </summary>
        public ExcelCellStyle()
        {
            FontStyleIndex = -1; FillColourIndex = -1; FormatIndex = -1; ExtraIndex = -1;
        }

        public ExcelCellStyle(int FontStyleIndexNew, int FillColourIndexNew, int FormatIndexNew, int ExtraIndexNew)
        {
            FontStyleIndex = FontStyleIndexNew; FillColourIndex = FillColourIndexNew; FormatIndex = FormatIndexNew; ExtraIndex = ExtraIndexNew;
        }
    }

    public class ExcelCellStyleEqualityComparer : IEqualityComparer<ExcelCellStyle>
    {
        public bool Equals(ExcelCellStyle tcs1, ExcelCellStyle tcs2)
        {
            if (tcs1.FontStyleIndex == tcs2.FontStyleIndex && tcs1.FillColourIndex == tcs2.FillColourIndex && tcs1.FormatIndex == tcs2.FormatIndex && tcs1.ExtraIndex == tcs2.ExtraIndex) 
                return true;
            else
                return false;
        }

        public int GetHashCode(ExcelCellStyle tcs)
        {
            // Shifts bind tighter than XOR, so each index lands in its own byte: font 2, fill 3,
            // format 0 and extra 1 give 0x2 ^ 0x300 ^ 0 ^ 0x1000000 = 0x01000302. Larger or
            // negative indices spill into other bytes, which only adds collisions because Equals
            // compares all four indices.
            int hash = tcs.FontStyleIndex ^ tcs.FillColourIndex << 8 ^ tcs.FormatIndex << 16 ^ tcs.ExtraIndex << 24;

            // Int32.GetHashCode returns the value itself, so the XOR result is the hash.
            return hash.GetHashCode();
        }
    }
    
    public class ExcelCellFontStyle
    {
        public int FontPointSize { get; set; }
        public bool FontIsBold { get; set; }
        public bool FontIsItalic { get; set; }
        public bool FontIsUnderline { get; set; }
        public string StrFontColourARGB { get; set; }
        public string StrFontName { get; set; }

        /// <summary>
        /// After the defaults are set, the font name is normalised through CheckFontToUse like in
        /// the other constructors.
        /// </summary>
        public ExcelCellFontStyle()
        {
            FontPointSize = 10;
            StrFontColourARGB = "00000000";
            StrFontName = VeldaTro.Britenix.Portable.Library.ClassSheetName.GetExcelDefaultFont();

            CheckFontToUse();
        }

        // Overloaded ExcelCellFontStyle Constructor A1.1 
        public ExcelCellFontStyle(string StrFontNameNew, int FontPointSizeNew, string strFontColourARGBNew, bool FontIsBoldNew, bool FontIsItalicNew)
        {
            FontPointSize = FontPointSizeNew; FontIsBold = FontIsBoldNew; FontIsItalic = FontIsItalicNew;
            StrFontColourARGB = strFontColourARGBNew;
            // A null colour falls back to the same default string as the parameterless
            // constructor, which keeps the comparer's hash from calling GetHashCode on null.
            if(StrFontColourARGB == null) StrFontColourARGB = "00000000";

            StrFontName = StrFontNameNew;            

            CheckFontToUse();
        }

        // Overloaded ExcelCellFontStyle Constructor A2.1 
        public ExcelCellFontStyle(string StrFontNameNew, int FontPointSizeNew, string strFontColourARGBNew, bool FontIsBoldNew, bool FontIsItalicNew, bool FontIsUnderlineNew)
        {
            FontPointSize = FontPointSizeNew; FontIsBold = FontIsBoldNew; FontIsItalic = FontIsItalicNew; FontIsUnderline = FontIsUnderlineNew;
            StrFontColourARGB = strFontColourARGBNew;
            if(StrFontColourARGB == null) StrFontColourARGB = "00000000";

            StrFontName = StrFontNameNew;            

            CheckFontToUse();
        }

        // NOTE that System.Drawing.Font is only supported on Windows platforms as of .NET 6.0
        internal void CheckFontToUse()
        {
            // The Font object is built only to read back its Name, which can differ from the
            // requested name when that font is not available. A point size of zero or less makes
            // the Font constructor throw, so every constructor fails on such input.
            System.Drawing.Font xlFont = new System.Drawing.Font(StrFontName, FontPointSize);

            // Ensure that StrFontName is a potentially valid Font
            StrFontName = xlFont.Name;
        }
    }

    public class ExcelCellFontStyleEqualityComparer : IEqualityComparer<ExcelCellFontStyle>
    {
        public bool Equals(ExcelCellFontStyle tcfs1, ExcelCellFontStyle tcfs2)
        {
            // Two font styles count as equal when size, bold, italic, underline and colour all
            // match; string.Compare returns 0 for equal strings and also when both are null.
            if (tcfs1.FontPointSize == tcfs2.FontPointSize && 
                tcfs1.FontIsBold == tcfs2.FontIsBold && 
                tcfs1.FontIsItalic == tcfs2.FontIsItalic && 
                tcfs1.FontIsUnderline == tcfs2.FontIsUnderline && 
                string.Compare(tcfs1.StrFontColourARGB, tcfs2.StrFontColourARGB)==0) 
                return true;
            else
                return false;
        }

        public int GetHashCode(ExcelCellFontStyle tcfs)
        {
            // Each flag contributes a different constant for true and false, so flipping it
            // changes the hash; for example size 10, bold, not italic and not underlined gives 10
            // ^ 0x80 ^ 0x100 ^ 0x400 before the colour hash is mixed in.
            int FontBold = 0x0040; if(tcfs.FontIsBold == true) FontBold = 0x0080;
            int FontItalic = 0x0100; if(tcfs.FontIsItalic == true) FontItalic = 0x0200;
            int FontUnderline = 0x0400; if(tcfs.FontIsUnderline == true) FontUnderline = 0x07de;
            // StrFontColourARGB must not be null here; the constructors replace null with a
            // default, but the property setter does not.
            int hash = tcfs.FontPointSize ^ FontBold ^ FontItalic ^ FontUnderline ^ tcfs.StrFontColourARGB.GetHashCode();

            return hash.GetHashCode();
        }
    }

    public class ExcelCellExtraStyle
    {
        public bool WrapText { get; set; }
        public int Indent { get; set; }
        public HorizontalAlignmentValues HorizontalAV { get; set; }
        public VerticalAlignmentValues VerticalAV { get; set; }

        public ExcelCellExtraStyle()
        {
            // The defaults are General horizontal alignment, Top vertical alignment, no wrapping
            // and no indent.
            HorizontalAV = HorizontalAlignmentValues.General;
            VerticalAV = VerticalAlignmentValues.Top;
            Indent = 0;
        }

        public ExcelCellExtraStyle(bool WrapTextIn, HorizontalAlignmentValues havIn, VerticalAlignmentValues vavIn)
        {
            WrapText = WrapTextIn;
            HorizontalAV = havIn;
            VerticalAV = vavIn;
            Indent = 0;
        }

        public ExcelCellExtraStyle(bool WrapTextIn, HorizontalAlignmentValues havIn, VerticalAlignmentValues vavIn, int IndentIn)
        {
            WrapText = WrapTextIn;
            HorizontalAV = havIn;
            VerticalAV = vavIn; 
            Indent = IndentIn;
        }
    }

    public class ExcelCellExtraStyleEqualityComparer : IEqualityComparer<ExcelCellExtraStyle>
    {
        public bool Equals(ExcelCellExtraStyle tces1, ExcelCellExtraStyle tces2)
        {
            if (tces1.WrapText == tces2.WrapText && 
                tces1.Indent == tces2.Indent && 
                tces1.HorizontalAV == tces2.HorizontalAV && 
                tces1.VerticalAV == tces2.VerticalAV)
                return true;
            else
                return false;
        }

        public int GetHashCode(ExcelCellExtraStyle tces)
        {
            // WrapText becomes 0 or 1 and the other fields are shifted into higher bits before the
            // XOR; this only affects how hashes spread, because Equals checks every field
            // separately.
            int hash = System.Convert.ToInt32(tces.WrapText) ^
                (tces.Indent << 2) ^
                ((int)tces.HorizontalAV << 6) ^
                ((int)tces.HorizontalAV << 12);

            return hash.GetHashCode();
        }
    }
}
