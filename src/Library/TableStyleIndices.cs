/*
 * Builds the spreadsheet cell styles that a table export needs from a SpreadOptionsSettings
 * object, and keeps the resulting style indices in public properties for later cell writing.
 * StylesFromOptionSettings registers number formats, fills, fonts and alignment (extra) styles on
 * one ExcelStyles helper, and each call returns an int index. It then combines font, fill, format
 * and extra indices into ExcelCellStyle records, and the indices returned for those records fill
 * the properties. Single int properties cover titles, headers, labels and contents entries. The
 * List<int> properties hold one style per entry of the matching Sos.Dps list, while the int[]
 * lists and IndexStyleMK add seven shading slots. StylesFromOptionSettings must run before any
 * property is read, because the constructor leaves them all at zero or null; GetAlignment maps the
 * identifier alignment setting onto an OpenXML horizontal alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeldaTro.Britenix.Portable.Library;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Holds the outcome of one StylesFromOptionSettings call. The int values are indices returned
    /// by ExcelStyles.AddOrGetOpenXMLStyle for the stylesheet passed to that call, so they only
    /// mean something alongside that same Stylesheet.
    /// </summary>
    public class TableStyleIndices
    {
	    // Indices into cell styles from formatted styles.
        public int IndexStyleHeader { get; set; }
        public int IndexStyleFooter { get; set; }
        public int IndexStyleEC { get; set; }
        public int IndexStyleTB { get; set; }
        public int IndexStyleBT { get; set; }
        public int IndexStyleVT { get; set; }
        public int IndexStyleHT { get; set; }
        public int IndexStyleFT { get; set; }
        public int IndexStyleCI { get; set; }
        public int IndexStyleCL { get; set; }
        public int IndexStyleCM { get; set; }
        public int IndexStyleRTL { get; set; }
		public int IndexStyleRWL { get; set; }
        public int IndexStyleRM { get; set; }
	    public int IndexStyleRI { get; set; }
	    public int IndexStyleCONT { get; set; }
	    public int IndexStyleCONH { get; set; }

	    // Font information from formatted styles
	    public ExcelCellFontStyle EcfsFontHeader { get; set;}
	    /// <summary>
	    /// These font definitions are kept as properties as well as being registered as fonts, so
	    /// the definitions behind the index properties stay visible after the call.
	    /// </summary>
	    public ExcelCellFontStyle EcfsFontFooter { get; set; }
	    public ExcelCellFontStyle EcfsFontNormal { get; set; }
	    public ExcelCellFontStyle EcfsFontTitle { get; set; }
		public ExcelCellFontStyle EcfsFontFootnote { get; set; }
	    public ExcelCellFontStyle EcfsFontContents { get; set; }
		public ExcelCellFontStyle EcfsFontTitleUnderline { get; set; }
		public ExcelCellFontStyle EcfsFontVerticalTitle { get; set; }
		public ExcelCellFontStyle EcfsFontTableNum { get; set; }
		public ExcelCellFontStyle EcfsFontBaseTitle { get; set; }
		public ExcelCellFontStyle EcfsFontColumnHeader { get; set; }
		public ExcelCellFontStyle EcfsFontColumnLabel { get; set; }
		public ExcelCellFontStyle EcfsFontColumnIdentifier { get; set; }
		public ExcelCellFontStyle EcfsFontRowHeader { get; set; }
		public ExcelCellFontStyle EcfsFontRowLabel { get; set; }
		public ExcelCellFontStyle EcfsFontColumnMarker { get; set; }
		public ExcelCellFontStyle EcfsFontUnweighted { get; set; }
		public ExcelCellFontStyle EcfsFontVertical { get; set; }
		public ExcelCellFontStyle EcfsFontHorizontal { get; set; }
		// Individual cell info 
		public List<int> IndexStyleBFR { get; set; }
        /// <summary>
        /// IndexStyleBFR and the other List&lt;int&gt; properties hold one style per entry of a
        /// Sos.Dps list, with at least one entry even when that list is empty: BFR and BFU follow
        /// UnweightedFiguresDP, BFW and STATBU follow WeightedFiguresDP, the BFP lists follow
        /// PercentagesDP, STATMU follows MeansDP and STATDU follows StandardDeviationDP.
        /// </summary>
        public List<int> IndexStyleBFU { get; set; }
        public List<int> IndexStyleBFW { get; set; }
        public List<int> IndexStyleBFPV { get; set; }
        public List<int> IndexStyleBFPH { get; set; }
        public List<int> IndexStyleBFPVU { get; set; }
        public List<int> IndexStyleBFPHU { get; set; }
        public List<int> IndexStyleSTATBU { get; set; }
        public List<int> IndexStyleSTATMU { get; set; }
        public List<int> IndexStyleSTATDU { get; set; }
        /// <summary>
        /// Each int[] list is indexed first by format option and then by shading slot 0 to 6; the
        /// shading loop near the end of StylesFromOptionSettings decides which fill each slot gets.
        /// </summary>
        public List<int[]> IndexStyleNFU { get; set; }
        public List<int[]> IndexStyleNFW { get; set; }
        public List<int[]> IndexStyleNFPV { get; set; }
        public List<int[]> IndexStyleNFPH { get; set; }
        public List<int[]> IndexStyleNFPVNPCS { get; set; }
        public List<int[]> IndexStyleNFPHNPCS { get; set; }
        public List<int[]> IndexStyleSTATB { get; set; }
        public List<int[]> IndexStyleSTATM { get; set; }
        public List<int[]> IndexStyleSTATD { get; set; }
        /// <summary>
        /// Seven shaded column marker styles, one per shading slot rather than per format option,
        /// because marker styles carry no number format.
        /// </summary>
        public int[] IndexStyleMK { get; set; }
        /// <summary>
        /// Leaves every property at its default; StylesFromOptionSettings is what fills them.
        /// </summary>
        public TableStyleIndices()
        {
        }
	    
        /// <summary>
        /// From option settings create the required styles that will be available for use in extraction
        /// Note that many of theses settings will only be able to work in one context. For example the 
        /// Table number style is only relevant to the Table Number and Table Number can only be in one place
        /// </summary>
        /// <param name="xlStyleSheet"></param>
        /// <param name="Sos"></param>
        public void StylesFromOptionSettings(Stylesheet xlStyleSheet, SpreadOptionsSettings Sos)
        {
	        // Everything up to the end of the shading loop runs inside this try. An exception
	        // stops the remaining assignments, so properties not yet reached keep their earlier
	        // values, which are null lists on a fresh instance.
	        try
	        {
	            // One ExcelStyles instance serves the whole call, so that the font, fill, format
	            // and extra-style indices it hands back can be combined in the ExcelCellStyle
	            // records further down.
	            ExcelStyles Estyles = new ExcelStyles();
	            // Entry 0 of each format list is created from option 0 before the loops, so each
	            // list has at least one element even if its Dps list is empty; the loops then add
	            // options 1 to Count-1. Example: with three entries in UnweightedFiguresDP,
	            // listFormatUnweighted holds formats for options 0, 1 and 2; with none, it still
	            // holds option 0.
	            List<int> listFormatUnweighted = new List<int>{ Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatUnweighted(0)) };
				List<int> listFormatWeightedFigures = new List<int> { Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatWeightedFigures(0)) };
                List<int> listFormatPercentages = new List<int> { Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatPercentages(0)) };
                List<int> listFormatPercentagesNPCS = new List<int> { Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatPercentagesNPCS(0)) };
                List<int> listFormatMeans = new List<int> { Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatMeans(0)) };
                List<int> listFormatStandardDeviation = new List<int> { Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatStandardDeviation(0)) };
	            for (int iStyle = 1; iStyle < Sos.Dps.UnweightedFiguresDP.Count; iStyle++)
	            {
					listFormatUnweighted.Add(Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatUnweighted(iStyle)));
                }
				for (int iStyle = 1; iStyle < Sos.Dps.WeightedFiguresDP.Count; iStyle++)
                {
                    listFormatWeightedFigures.Add(Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatWeightedFigures(iStyle)));
                }
				for (int iStyle = 1; iStyle < Sos.Dps.PercentagesDP.Count; iStyle++)
                {
                    listFormatPercentages.Add(Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatPercentages(iStyle)));
                    // This loop fills both percentage lists, so listFormatPercentagesNPCS always
                    // has the same length as listFormatPercentages.
                    listFormatPercentagesNPCS.Add(Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatPercentagesNPCS(iStyle)));
                }
				for (int iStyle = 1; iStyle < Sos.Dps.MeansDP.Count; iStyle++)
                {
                    listFormatMeans.Add(Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatMeans(iStyle)));
                }
				for (int iStyle = 1; iStyle < Sos.Dps.StandardDeviationDP.Count; iStyle++)
                {
                    listFormatStandardDeviation.Add(Estyles.AddOrGetFormatStyle(xlStyleSheet, Sos.StrFormatStandardDeviation(iStyle)));
                }
				// Twelve fills come from colour strings in the options. The first five feed the
				// title and label styles, the unweighted fill feeds the U and STAT*U styles, and
				// the six Lower and Higher fills feed the shading slots.
				int indexNumFrmGnlFillTabNum = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourTableNum);
	            int indexNumFrmGnlFillBaseTitle = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourBaseTitle);
                int indexNumFrmGnlFillLabel = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourLabel);
                int indexNumFrmGnlFillLabelHeader = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourLabelHeader);
	            int indexNumFrmGnlFillIdentifier = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourIdentifier);
	            int indexNumFrmGnlFillUnweighted = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourUnweighted);
	            int indexNumFrmGnlFillLowerA = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourLowerA);
	            int indexNumFrmGnlFillLowerB = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourLowerB);
	            int indexNumFrmGnlFillLowerC = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourLowerC);
	            int indexNumFrmGnlFillHigherA = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourHigherA);
	            int indexNumFrmGnlFillHigherB = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourHigherB);
	            int indexNumFrmGnlFillHigherC = Estyles.AddOrGetFillStyle(xlStyleSheet, Sos.StrFillColourHigherC);


	            // Set fonts in ECFS
	            // Doing constructor for normal default colour (black) and an alternate for the other colours
	            EcfsFontHeader = new ExcelCellFontStyle(Sos.StrFontToUse,
	                Sos.SizeHeader, null, true, false); // Bold
	            EcfsFontFooter = new ExcelCellFontStyle(Sos.StrFontToUse,
	                Sos.SizeFooter, null, false, true); // Italic
	            EcfsFontNormal = new ExcelCellFontStyle(Sos.StrFontToUse,
	                Sos.SizeNormal, null, false, false);
	            EcfsFontTitle = new ExcelCellFontStyle(Sos.StrFontToUse,
	                Sos.SizeTitle, null, true, false); // Bold
	            // The footnote and contents fonts use the title size rather than the normal size,
	            // with neither bold nor italic.
	            EcfsFontFootnote = new ExcelCellFontStyle(Sos.StrFontToUse,
	                Sos.SizeTitle, null, false, false);
	            EcfsFontContents = new ExcelCellFontStyle(Sos.StrFontToUse,
	                Sos.SizeTitle, null, false, false);
	            // Underline is set through a sixth constructor argument; this font is used only by
	            // IndexStyleCONT.
	            EcfsFontTitleUnderline = new ExcelCellFontStyle(Sos.StrFontToUse,
	                Sos.SizeNormal, null, false, false, true); // Underline
				// From here on, the fonts take colour, bold and italic from the options, not only
				// the size as above.
				EcfsFontVerticalTitle = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeVerticalTitle, Sos.StrFontColourVerticalTitle, Sos.VerticalTitleBold, Sos.VerticalTitleItalic);
				EcfsFontTableNum = new ExcelCellFontStyle(Sos.StrFontToUse, 
		            Sos.SizeTableNum, Sos.StrFontColourTableNum, Sos.TableNumBold, Sos.TableNumItalic);
				EcfsFontBaseTitle = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeBaseTitle, Sos.StrFontColourBaseTitle, Sos.BaseTitleBold, Sos.BaseTitleItalic);
				EcfsFontColumnHeader = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeLabelHeader, Sos.StrFontColourLabelHeader, Sos.LabelHeaderBold, Sos.LabelHeaderItalic);
				EcfsFontColumnLabel = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeLabel, Sos.StrFontColourLabel, Sos.LabelBold, Sos.LabelItalic);
				EcfsFontColumnIdentifier = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeIdentifier, Sos.StrFontColourIdentifier, Sos.IdentifierBold, Sos.IdentifierItalic);
				// The row header font is built from the same label-header settings as the column
				// header font, and the row label font below from the same label settings as the
				// column label font, so a change to those options affects row and column styles
				// alike.
				EcfsFontRowHeader = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeLabelHeader, Sos.StrFontColourLabelHeader, Sos.LabelHeaderBold, Sos.LabelHeaderItalic);
				EcfsFontRowLabel = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeLabel, Sos.StrFontColourLabel, Sos.LabelBold, Sos.LabelItalic);
				EcfsFontColumnMarker = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeMarker, Sos.StrFontColourMarker, Sos.MarkerBold, Sos.MarkerItalic);
				EcfsFontUnweighted = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeUnweighted, Sos.StrFontColourUnweighted, Sos.UnweightedBold, Sos.UnweightedItalic);
				EcfsFontVertical = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeVertical, Sos.StrFontColourVertical, Sos.VerticalBold, Sos.VerticalItalic);
				EcfsFontHorizontal = new ExcelCellFontStyle(Sos.StrFontToUse,
		            Sos.SizeHorizontal, Sos.StrFontColourHorizontal, Sos.HorizontalBold, Sos.HorizontalItalic);
				// Fonts are registered only after all the ECFS objects exist; the returned indices
				// become the first argument of the ExcelCellStyle records below.
				int indexFontHeader = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontHeader);
	            int indexFontFooter = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontFooter);
	            int indexFontNormal = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontNormal);

	            int indexFontTitle = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontTitle);
	            int indexFontFootnote = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontFootnote);
	            int indexFontContents = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontContents);
	            int indexFontTitleUnderline = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontTitleUnderline);
				int indexFontVerticalTitle = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontVerticalTitle);
				int indexFontTableNum = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontTableNum);
				int indexFontBaseTitle = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontBaseTitle);
				int indexFontColumnHeader = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnHeader);
				int indexFontColumnLabel = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnLabel);
				int indexFontColumnIdentifier = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnIdentifier);
				int indexFontRowHeader = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontRowHeader);
				int indexFontRowLabel = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontRowLabel);
				int indexFontColumnMarker = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontColumnMarker);
				int indexFontUnweighted = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontUnweighted);
				int indexFontVertical = Estyles.AddOrGetFontStyle(xlStyleSheet,EcfsFontVertical);
				int indexFontHorizontal = Estyles.AddOrGetFontStyle(xlStyleSheet, EcfsFontHorizontal);
				// Built inline rather than stored in a property. It is used by the shaded STATB,
				// STATM and STATD styles, while IndexStyleCONH uses the contents font instead.
				int indexFontCONH = Estyles.AddOrGetFontStyle(xlStyleSheet, 
					new ExcelCellFontStyle(Sos.StrFontToUse, Sos.SizeStats, Sos.StrFontColourStats, false, false));
				// Uses the unweighted size and colour but not its bold or italic settings; the
				// STATBU, STATMU and STATDU styles use this font.
				int indexFontMinorTitle = Estyles.AddOrGetFontStyle(xlStyleSheet,
					new ExcelCellFontStyle(Sos.StrFontToUse, Sos.SizeUnweighted, Sos.StrFontColourUnweighted, false, false));

				// Create intermediate needed for identifier cell styles
				HorizontalAlignmentValues identifierAlignment = GetAlignment(Sos.AlignIdentifierValue);
	            // Extra styles take a wrap flag, a horizontal alignment and a vertical alignment.
	            // Unlike the format, fill and font calls, they are registered on Estyles alone,
	            // without the stylesheet.
	            int indexNumFrmGnlCentCentMrg = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(false,
	                HorizontalAlignmentValues.Left, VerticalAlignmentValues.Center));
				// Same arguments as the header extra style above; the footer style uses this one.
				int indexNumFrmGnlCentCentBtb = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(false,
		            HorizontalAlignmentValues.Left, VerticalAlignmentValues.Center));
	            int indexNumFrmGnlCentWrapCentObd = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(true,
	                HorizontalAlignmentValues.Center, VerticalAlignmentValues.Bottom));
				int indexNumFrmGnlCentWrapCentId = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(true,
				    HorizontalAlignmentValues.Right, VerticalAlignmentValues.Bottom));
	            // Paired with the column identifier font in IndexStyleCM, so the identifier
	            // alignment option changes only that style.
	            int indexNumFrmGnlCentWrapCentIdJus = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(true,
	                identifierAlignment, VerticalAlignmentValues.Bottom));
	            int indexNumFrmGnlLeftCentWrapCentLftTop = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(true,
		            HorizontalAlignmentValues.Left, VerticalAlignmentValues.Top));
				// The only extra style given a fourth argument, 1. Otherwise it matches the one
				// above, and IndexStyleRWL uses it.
				int indexNumFrmGnlLeftCentWrapCentCentLftImm = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(true,
					HorizontalAlignmentValues.Left, VerticalAlignmentValues.Top, 1));
				// Unwrapped and aligned right and top; every numeric, statistics and marker style
				// below uses this extra style.
				int indexNumFrmGnlCentWrapCentCont = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(false,
					HorizontalAlignmentValues.Right, VerticalAlignmentValues.Top));
				int indexNumFrmGnlCentWrapCentConh = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(true,
					HorizontalAlignmentValues.Left, VerticalAlignmentValues.Top));
				int indexNumFrmGnlLeftCentWrapCentLftBot = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(true,
					HorizontalAlignmentValues.Left, VerticalAlignmentValues.Bottom));
				
				// Unused, just possibly useful later	            
				int indexNumFrmGnlCentWrapCentNoT = Estyles.AddOrGetExtraStyle(new ExcelCellExtraStyle(false,
		            HorizontalAlignmentValues.Left, VerticalAlignmentValues.Center));

				// Create a structure for defining what the style is as a combination
				// of the indices to the format, fill and font for each cell

				IndexStyleHeader = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
					new ExcelCellStyle(indexFontHeader, -1, -1, indexNumFrmGnlCentCentMrg));
				// ExcelCellStyle takes font, fill, format and extra-style indices in that order,
				// with -1 for a part the style does not set. The header above and the footer here
				// set only font and alignment.
				IndexStyleFooter = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
					new ExcelCellStyle(indexFontFooter, -1, -1, indexNumFrmGnlCentCentBtb));
				IndexStyleVT = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontVerticalTitle, -1, -1, indexNumFrmGnlLeftCentWrapCentLftBot));
				// The table number style is the only single style here that has a fill but no
				// extra style.
				IndexStyleTB = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontTableNum, indexNumFrmGnlFillTabNum, -1, -1));
				// HT, FT, VT and BT all share the wrapped left-bottom extra style and differ only
				// in font, plus BT's fill.
				IndexStyleHT = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontTitle, -1, -1, indexNumFrmGnlLeftCentWrapCentLftBot));
				IndexStyleFT = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontFootnote, -1, -1, indexNumFrmGnlLeftCentWrapCentLftBot));
				IndexStyleBT = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
				   new ExcelCellStyle(indexFontBaseTitle, indexNumFrmGnlFillBaseTitle, -1, indexNumFrmGnlLeftCentWrapCentLftBot));
	            // The column header, label and identifier styles each pair their font with the
	            // matching fill option: label header, label and identifier.
	            IndexStyleCI = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
		            new ExcelCellStyle(indexFontColumnHeader, indexNumFrmGnlFillLabelHeader, -1, indexNumFrmGnlCentWrapCentObd));
	            IndexStyleCL = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontColumnLabel, indexNumFrmGnlFillLabel, -1, indexNumFrmGnlCentWrapCentId));
				IndexStyleCM = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
		            new ExcelCellStyle(indexFontColumnIdentifier, indexNumFrmGnlFillIdentifier, -1, indexNumFrmGnlCentWrapCentIdJus));
				// Row label styles wrap and align to the top left, unlike the bottom-aligned
				// column label styles.
				IndexStyleRTL = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontRowLabel, indexNumFrmGnlFillLabel, -1, indexNumFrmGnlLeftCentWrapCentLftTop));
				IndexStyleRI = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontRowHeader, indexNumFrmGnlFillLabelHeader, -1, indexNumFrmGnlLeftCentWrapCentLftTop));
				// Same font and fill as IndexStyleRTL; only the extra style differs.
				IndexStyleRWL = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontRowLabel, indexNumFrmGnlFillLabel, -1, indexNumFrmGnlLeftCentWrapCentCentLftImm));
	            // Both contents styles share the wrapped left-top extra style; CONT uses the
	            // underlined font and CONH the contents font.
	            IndexStyleCONT = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
		            new ExcelCellStyle(indexFontTitleUnderline, -1, -1, indexNumFrmGnlCentWrapCentConh));
	            IndexStyleCONH = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
		            new ExcelCellStyle(indexFontContents, -1, -1, indexNumFrmGnlCentWrapCentConh));

				// Create basic styles for the things that tables usually need
				// Caution needed here to anticipate which option the format function is going to produce
				// because each option might be a different index combined with other indices.

				IndexStyleBFR = new List<int> { Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
					new ExcelCellStyle(indexFontNormal, -1, listFormatUnweighted[0], indexNumFrmGnlCentWrapCentCont))};
				// Index 0 of these lists is built from entry 0 of the format lists, and the loops
				// below append entries 1 onward, so IndexStyleBFU[i] always uses
				// listFormatUnweighted[i]. Each U variant adds the unweighted fill to an otherwise
				// matching unshaded style.
				IndexStyleBFU = new List<int> { Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
					new ExcelCellStyle(indexFontUnweighted, indexNumFrmGnlFillUnweighted, listFormatUnweighted[0], indexNumFrmGnlCentWrapCentCont))};
				IndexStyleBFW = new List<int>{ Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontNormal, -1, listFormatWeightedFigures[0], indexNumFrmGnlCentWrapCentCont))} ;
				IndexStyleBFPV = new List<int>{ Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontVertical, -1, listFormatPercentages[0], indexNumFrmGnlCentWrapCentCont))} ;
				IndexStyleBFPH = new List<int>{ Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontHorizontal, -1, listFormatPercentages[0], indexNumFrmGnlCentWrapCentCont))} ;
				IndexStyleBFPVU = new List<int>{ Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontVertical, indexNumFrmGnlFillUnweighted, listFormatPercentages[0], indexNumFrmGnlCentWrapCentCont))} ;
				IndexStyleBFPHU = new List<int>{ Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontHorizontal, indexNumFrmGnlFillUnweighted, listFormatPercentages[0], indexNumFrmGnlCentWrapCentCont))} ;
				// The STAT*U styles all use the minor-title font and the unweighted fill, and
				// differ only in the format list they draw from.
				IndexStyleSTATBU = new List<int> { Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontMinorTitle, indexNumFrmGnlFillUnweighted, listFormatWeightedFigures[0], indexNumFrmGnlCentWrapCentCont))} ;
				IndexStyleSTATMU = new List<int> { Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontMinorTitle, indexNumFrmGnlFillUnweighted, listFormatMeans[0], indexNumFrmGnlCentWrapCentCont))} ;
				IndexStyleSTATDU = new List<int> { Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					new ExcelCellStyle(indexFontMinorTitle, indexNumFrmGnlFillUnweighted, listFormatStandardDeviation[0], indexNumFrmGnlCentWrapCentCont))} ;
				// Each loop runs over the same range as the loop that built its format list, so
				// listFormat...[iStyle] stays in range.
				for (int iStyle = 1; iStyle < Sos.Dps.UnweightedFiguresDP.Count; iStyle++)
				{
					IndexStyleBFR.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
						new ExcelCellStyle(indexFontNormal, -1, listFormatUnweighted[iStyle], indexNumFrmGnlCentWrapCentCont)));
					IndexStyleBFU.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
						new ExcelCellStyle(indexFontUnweighted, indexNumFrmGnlFillUnweighted, listFormatUnweighted[iStyle], indexNumFrmGnlCentWrapCentCont)));
                }
                for (int iStyle = 1; iStyle < Sos.Dps.WeightedFiguresDP.Count; iStyle++)
                {
					IndexStyleBFW.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontNormal, -1, listFormatWeightedFigures[iStyle], indexNumFrmGnlCentWrapCentCont)));
                }
                for (int iStyle = 1; iStyle < Sos.Dps.PercentagesDP.Count; iStyle++)
                {
					IndexStyleBFPV.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontVertical, -1, listFormatPercentages[iStyle], indexNumFrmGnlCentWrapCentCont)));
					IndexStyleBFPH.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontHorizontal, -1, listFormatPercentages[iStyle], indexNumFrmGnlCentWrapCentCont)));
					IndexStyleBFPVU.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontVertical, indexNumFrmGnlFillUnweighted, listFormatPercentages[iStyle], indexNumFrmGnlCentWrapCentCont)));
					IndexStyleBFPHU.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontHorizontal, indexNumFrmGnlFillUnweighted, listFormatPercentages[iStyle], indexNumFrmGnlCentWrapCentCont)));
                }
                for (int iStyle = 1; iStyle < Sos.Dps.WeightedFiguresDP.Count; iStyle++)
                {
					IndexStyleSTATBU.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontMinorTitle, indexNumFrmGnlFillUnweighted, listFormatWeightedFigures[iStyle], indexNumFrmGnlCentWrapCentCont)));
                }
				for (int iStyle = 1; iStyle < Sos.Dps.MeansDP.Count; iStyle++)
                {
					IndexStyleSTATMU.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontMinorTitle, indexNumFrmGnlFillUnweighted, listFormatMeans[iStyle], indexNumFrmGnlCentWrapCentCont)));
                }
				for (int iStyle = 1; iStyle < Sos.Dps.StandardDeviationDP.Count; iStyle++)
                {
					IndexStyleSTATDU.Add(Estyles.AddOrGetOpenXMLStyle(xlStyleSheet,
					    new ExcelCellStyle(indexFontMinorTitle, indexNumFrmGnlFillUnweighted, listFormatStandardDeviation[iStyle], indexNumFrmGnlCentWrapCentCont)));
                }


                
	            // Numeric values cell formats and fills
	            IndexStyleNFU = new List<int[]> { new int[7] };
	            // Each int[] list starts with one seven-slot array for option 0 and gets one more
	            // per extra Dps entry, in the same way as the format lists, so IndexStyleNFU[i]
	            // pairs with listFormatUnweighted[i].
	            IndexStyleNFW = new List<int[]> { new int[7] };
	            IndexStyleNFPV = new List<int[]> { new int[7] };
	            IndexStyleNFPH = new List<int[]> { new int[7] };
	            IndexStyleNFPVNPCS = new List<int[]> { new int[7] };
	            IndexStyleNFPHNPCS = new List<int[]> { new int[7] };
	            IndexStyleSTATB = new List<int[]> { new int[7] };
	            IndexStyleSTATM = new List<int[]> { new int[7] };
	            IndexStyleSTATD = new List<int[]> { new int[7] };
	            // These loops only allocate arrays, which start zeroed; no style index is written
	            // into them until the shading loop.
	            for (int iStyle = 1; iStyle < Sos.Dps.UnweightedFiguresDP.Count; iStyle++)
	            {
		            IndexStyleNFU.Add(new int[7]);
	            }		
	            for (int iStyle = 1; iStyle < Sos.Dps.WeightedFiguresDP.Count; iStyle++)
                {
		            IndexStyleNFW.Add(new int[7]);
	            }
	            for (int iStyle = 1; iStyle < Sos.Dps.PercentagesDP.Count; iStyle++)
                {
		            IndexStyleNFPV.Add(new int[7]);
		            IndexStyleNFPH.Add(new int[7]);
		            IndexStyleNFPVNPCS.Add(new int[7]);
		            IndexStyleNFPHNPCS.Add(new int[7]);
	            }
	            // STATB is sized by WeightedFiguresDP because it uses the weighted-figures format.
	            // The shading loop below writes every element of STATB.
	            for (int iStyle = 1; iStyle < Sos.Dps.WeightedFiguresDP.Count; iStyle++)
	            {
		            IndexStyleSTATB.Add(new int[7]);
	            }
	            for (int iStyle = 1; iStyle < Sos.Dps.MeansDP.Count; iStyle++)
	            {
		            IndexStyleSTATM.Add(new int[7]);
	            }
	            for (int iStyle = 1; iStyle < Sos.Dps.StandardDeviationDP.Count; iStyle++)
	            {
		            IndexStyleSTATD.Add(new int[7]);
                }
                // A single seven-slot array, because marker styles take no number format.
                IndexStyleMK = new int[7];


	            // Do these numerically
	            for (int iIDC = 0; iIDC < 7; iIDC++)
	            {
		            // Slot 3 keeps -1 and so gets no fill, like the unshaded styles. Slots 0 to 2
		            // take the Lower fills C, B and A, and slots 4 to 6 take the Higher fills A, B
		            // and C, so fills move outwards from the middle slot. Example: iIDC 5 matches
		            // only the HigherB test and gets indexNumFrmGnlFillHigherB.
		            int indexIDFillColor = -1;

		            if (iIDC == 0)
		            {
			            indexIDFillColor = indexNumFrmGnlFillLowerC;
		            }
		            if (iIDC == 1)
		            {
			            indexIDFillColor = indexNumFrmGnlFillLowerB;
		            }
		            if (iIDC == 2)
		            {
			            indexIDFillColor = indexNumFrmGnlFillLowerA;
		            }
		            if (iIDC == 4)
		            {
			            indexIDFillColor = indexNumFrmGnlFillHigherA;
		            }
		            if (iIDC == 5)
		            {
			            indexIDFillColor = indexNumFrmGnlFillHigherB;
		            }
		            if (iIDC == 6)
		            {
			            indexIDFillColor = indexNumFrmGnlFillHigherC;
		            }
					// Option 0 of every list is filled here for the current slot; the inner loops
					// below then fill options 1 onward for the same slot.
					IndexStyleNFU[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontNormal, indexIDFillColor, listFormatUnweighted[0], indexNumFrmGnlCentWrapCentCont));
					IndexStyleNFW[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontNormal, indexIDFillColor, listFormatWeightedFigures[0], indexNumFrmGnlCentWrapCentCont));
					IndexStyleNFPV[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontVertical, indexIDFillColor, listFormatPercentages[0], indexNumFrmGnlCentWrapCentCont));
					IndexStyleNFPH[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontHorizontal, indexIDFillColor, listFormatPercentages[0], indexNumFrmGnlCentWrapCentCont));
					IndexStyleNFPVNPCS[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontVertical, indexIDFillColor, listFormatPercentagesNPCS[0], indexNumFrmGnlCentWrapCentCont));
					IndexStyleNFPHNPCS[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontHorizontal, indexIDFillColor, listFormatPercentagesNPCS[0], indexNumFrmGnlCentWrapCentCont));
					// Statistics styles use the CONH font built from the stats options, not the
					// normal font.
					IndexStyleSTATB[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontCONH, indexIDFillColor, listFormatWeightedFigures[0], indexNumFrmGnlCentWrapCentCont));
					IndexStyleSTATM[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontCONH, indexIDFillColor, listFormatMeans[0], indexNumFrmGnlCentWrapCentCont));
					IndexStyleSTATD[0][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontCONH, indexIDFillColor, listFormatStandardDeviation[0], indexNumFrmGnlCentWrapCentCont));
					
					// Marker styles pass -1 for the format, so only the fill changes from slot to
					// slot.
					IndexStyleMK[iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
						new ExcelCellStyle(indexFontColumnMarker, indexIDFillColor, -1, indexNumFrmGnlCentWrapCentCont));

		            // These inner loops run once per slot, so by the end of the outer loop every
		            // option of every list has all seven slots written.
		            for (int iStyle = 1; iStyle < Sos.Dps.UnweightedFiguresDP.Count; iStyle++)
		            {
			            IndexStyleNFU[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
				            new ExcelCellStyle(indexFontNormal, indexIDFillColor, listFormatUnweighted[iStyle], indexNumFrmGnlCentWrapCentCont));
		            }
		            // NFW and STATB share this loop because both were sized by WeightedFiguresDP,
		            // so iStyle stays inside both lists.
		            for (int iStyle = 1; iStyle < Sos.Dps.WeightedFiguresDP.Count; iStyle++)
                    {
			            IndexStyleNFW[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
				            new ExcelCellStyle(indexFontNormal, indexIDFillColor, listFormatWeightedFigures[iStyle], indexNumFrmGnlCentWrapCentCont));
			            IndexStyleSTATB[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
				            new ExcelCellStyle(indexFontCONH, indexIDFillColor, listFormatWeightedFigures[iStyle], indexNumFrmGnlCentWrapCentCont));
		            }

					// All four percentage lists were grown in the same PercentagesDP loop, so one
					// loop fills them; the NPCS variants draw from the NPCS format list.
					for (int iStyle = 1; iStyle < Sos.Dps.PercentagesDP.Count; iStyle++)
                    {
		                IndexStyleNFPV[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
			                new ExcelCellStyle(indexFontVertical, indexIDFillColor, listFormatPercentages[iStyle], indexNumFrmGnlCentWrapCentCont));
		                IndexStyleNFPH[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
			                new ExcelCellStyle(indexFontHorizontal, indexIDFillColor, listFormatPercentages[iStyle], indexNumFrmGnlCentWrapCentCont));
		                IndexStyleNFPVNPCS[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
			                new ExcelCellStyle(indexFontVertical, indexIDFillColor, listFormatPercentagesNPCS[iStyle], indexNumFrmGnlCentWrapCentCont));
		                IndexStyleNFPHNPCS[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
			                new ExcelCellStyle(indexFontHorizontal, indexIDFillColor, listFormatPercentagesNPCS[iStyle], indexNumFrmGnlCentWrapCentCont));
	                }
		            for (int iStyle = 1; iStyle < Sos.Dps.MeansDP.Count; iStyle++)
                    {
			            IndexStyleSTATM[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
				            new ExcelCellStyle(indexFontCONH, indexIDFillColor, listFormatMeans[iStyle], indexNumFrmGnlCentWrapCentCont));
		            }
		            for (int iStyle = 1; iStyle < Sos.Dps.StandardDeviationDP.Count; iStyle++)
                    {
			            IndexStyleSTATD[iStyle][iIDC] = Estyles.AddOrGetOpenXMLStyle(xlStyleSheet, 
				            new ExcelCellStyle(indexFontCONH, indexIDFillColor, listFormatStandardDeviation[iStyle], indexNumFrmGnlCentWrapCentCont));
		            }
	            }
	        }
	        catch (Exception ex)
	        {
		        // Shows the exception text in an error message box and carries on, so no exception
		        // from the try leaves the method.
		        System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // Sits outside the try, so the stylesheet is saved after a caught exception too, with
            // whatever was registered before the exception.
            xlStyleSheet.Save();
            
        }
	    /// <summary>
	    /// Compares the setting against System.Windows.TextAlignment values and returns the
	    /// matching OpenXML horizontal alignment. Only Center and Right are recognised; any other
	    /// value, such as Justify, gives Left.
	    /// </summary>
	    private HorizontalAlignmentValues GetAlignment(int ta)
	    {
		    HorizontalAlignmentValues hAV = HorizontalAlignmentValues.Left;
		    // All others left -hard to tell from TextAlignment???
		    if (ta == (int)System.Windows.TextAlignment.Center) hAV = HorizontalAlignmentValues.Center;
		    if (ta == (int)System.Windows.TextAlignment.Right) hAV = HorizontalAlignmentValues.Right;
		    return hAV;

	    }
    }
}
