/*
 * Holds the shared, mutable state for building an Excel workbook with the Open XML SDK. It carries
 * the package, stylesheet and shared string table, the worksheet parts for a main table sheet and
 * a contents sheet, logo image data, title strings, running row and column counters, and integer
 * shared string indices. There is no logic beyond the constructor, which creates the collections
 * and a 1x1 bitmap with a Graphics for measuring. Every document part, worksheet and sheet data
 * member starts as null and must be assigned by the code that uses this object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Library
{
    public class ExcelTableInfo
    {
        #region properties

        #region scarey property managers

        /// <summary>
        /// The constructor never sets the package, stylesheet or shared string table, so each is
        /// null until assigned.
        /// </summary>
        public SpreadsheetDocument          XlDocument          { get; set; }
        public Stylesheet                   XlStyleSheet        { get; set; }
        public TableStyleIndices            Tsi                 { get; set; }
        public SharedStringTable            Sst                 { get; set; }

        /// <summary>
        /// The constructor creates the Graphics from this bitmap, so replacing BitmapMeasure alone
        /// leaves GraphicsMeasure still drawing on the old one.
        /// </summary>
        public Bitmap                       BitmapMeasure       { get; set; }   // general duty bitmap
        public Graphics                     GraphicsMeasure     { get; set; }   // general duty graphics

        #endregion scarey property managers

        #region shared strings

        /// <summary>
        /// Starts empty and uses the default ordinal comparer, so keys differing only by case are
        /// separate entries. Calling Add with an existing key throws; an indexer assignment
        /// overwrites it instead.
        /// </summary>
        public Dictionary<string, int>      SharedStrings       { get; set; }
        public List<Row>                    ListOfRows          { get; set; }

        #endregion shared strings

        #region formatting/translating

        public CellBorderCollection         Cbc                 { get; set; }
        /// <summary>
        /// A plain field, not a property, and the constructor does not create it, so it is null
        /// until a list is assigned.
        /// </summary>
        public List<int>                    RightBorders;
        /// <summary>
        /// Also a plain field; it starts at 0 until set.
        /// </summary>
        public int                          RightMostBorder;
        #endregion formatting/translating

        #region main tables

        // table sheet
        public WorksheetPart                XlSheetPartSingle   { get; set; }   // single sheet configuration only
        public WorksheetPart                XlSheetPart         { get; set; }   // normal table sheet
        public Worksheet                    XlWorksheet         { get; set; }   // working data
        public SheetData                    XlSheetData         { get; set; }   
        public Hyperlinks                   XlHyperlinks        { get; set; }
        
        #endregion main tables

        #region contents sheet

        /// <summary>
        /// Only XlContentsHyperlinks in this group is created by the constructor. The part,
        /// worksheet and sheet data below remain null.
        /// </summary>
        public WorksheetPart                XlContentsSheetPart { get; set; }
        public Worksheet                    XlContentsWorksheet { get; set; }
        public SheetData                    XlContentsSheetData { get; set; }
        public Hyperlinks                   XlContentsHyperlinks{ get; set; }

        #endregion contents sheet

        #region Logo
        /// <summary>
        /// All logo members start unset: the part, bitmap and drawing id are null, and both size
        /// values are 0.
        /// </summary>
        public ImagePart                    ImagePartLogo       { get; set; }
        public Bitmap                       LogoBitmap          { get; set; }
        public String                       StrLogoDrawingID    { get; set; }
        public double                       LogoHeight          { get; set; }
        public double                       LogoWidth           { get; set; }
        #endregion Logo

        #region strings

        /// <summary>
        /// Only StrTableName gets a starting value ("???"). Every other string in this group stays
        /// null until assigned.
        /// </summary>
        public string                       StrTableName        { get; set; }
        public string                       StrHeader           { get; set; }
        public string                       StrFooter           { get; set; }
        public string                       StrSheetName        { get; set; }
        public string                       StrSheetNameBaseTop { get; set; }
        public string                       StrSheetNameBaseNow { get; set; }
        public string                       StrRowTitle         { get; set; }
        public string                       StrColTitle         { get; set; }
        public string                       StrBaseTitle        { get; set; }
        public string                       StrExtraTitle       { get; set; }
        public string                       StrContentsSheetName{ get; set; }

        #endregion strings

        #region integers

        /// <summary>
        /// All counters in this group start at 0 and change only when callers assign them.
        /// </summary>
        public int                          SheetNumberContents { get; set; }
        public int                          SheetNumberTable    { get; set; }
        public int                          ViewsSoFar          { get; set; }

        public int                          FormatRLW           { get; set; }
        public int                          FormatCLW           { get; set; }
        public int                          RowsSoFar           { get; set; }
        public int                          RowsToFreeze        { get; set; }
        public int                          ContentsRowsSoFar   { get; set; }
        public int                          ContentsHeaderRow   { get; set; }
        public int                          ColumnsInTable      { get; set; }
        public int                          ColumnsTotal        { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it is null until assigned.
        /// </summary>
        public List<Cell>                   ExtraLinkCells      { get; set; }
        /// <summary>
        /// Nothing ties this count to PositionExtraCopies. That array is fixed at five slots, so
        /// only positions 0 to 4 exist.
        /// </summary>
        public int                          NumberOfExtraCopies { get; set; }
        public int[]                        PositionExtraCopies { get; set; }

        #endregion integers

        #region booleans

        /// <summary>
        /// Both flags default to false.
        /// </summary>
        public Boolean                      SingleSheetInUse    { get; set; }

        public Boolean                      HasContents         { get; set; }

        #endregion booleans

        #region shared string constants

        /// <summary>
        /// Each index below defaults to 0 until assigned, the same value as the first entry of a
        /// shared string table.
        /// </summary>
        public int                          SharedStringJH      { get; set; }  // red, hidden pivot column
        public int                          SharedStringJF      { get; set; }  // red, hidden baseline
        public int                          SharedStringTB      { get; set; }  // blue, defining table area
        public int                          SharedStringTE      { get; set; }  // blue, defining table area
        public int                          SharedStringIT      { get; set; }  // blue, calling $B$2 at top of table
        public int                          SharedStringVT      { get; set; }  // blue, index on pivot table
        public int                          SharedStringHT      { get; set; }  // blue, country in pivot table
        public int                          SharedStringBT      { get; set; }  // blue, base, in pivot table
        public int                          SharedStringFT      { get; set; }
        public int                          SharedStringCF      { get; set; }  // title2, table title
        public int                          SharedStringCJ      { get; set; }  // title2, pivot title
        public int                          SharedStringCI      { get; set; }  // title2, indexing into table
        public int                          SharedStringCH      { get; set; }  // title2, country in table
        public int                          SharedStringCL      { get; set; }  // title2, base in table
        public int                          SharedStringCT      { get; set; }  // title2, column header for heading
        public int                          SharedStringCM      { get; set; }  // title2, column header for calculate
        public int                          SharedStringRI      { get; set; }  // title3, index on pivot, index in table
        public int                          SharedStringRH      { get; set; }  // title3, country in table and pivot
        public int                          SharedStringRU      { get; set; }  // title3, base in table and pivot
        public int                          SharedStringRE      { get; set; }  // title3, heading
        public int                          SharedStringRT      { get; set; }  // title3, heading percentage
        public int                          SharedStringRW      { get; set; }  // title3, variable name
        public int                          SharedStringRS      { get; set; }  // title3, variable name percentage
        public int                          SharedStringPV      { get; set; }  // title4, full index into table and pivot
        public int                          SharedStringPH      { get; set; }  // title4, full country name
        public int                          SharedStringMK      { get; set; }  // missing key
        public int                          SharedStringBL      { get; set; }
        public int                          SharedStringIN      { get; set; }

        #endregion shared string constants
        #endregion properties

        #region constructor
        /// <summary>
        /// Prepares the reusable objects: style indices, border collection, contents hyperlinks,
        /// the shared string map, the row list, the measuring bitmap and the extra copy position
        /// array.
        /// </summary>
        public ExcelTableInfo()
        {
            StrTableName        = "???";
            // Creates the table style index holder. The stylesheet itself stays null.
            Tsi                 = new TableStyleIndices();
            Cbc                 = new CellBorderCollection();
            XlContentsHyperlinks= new Hyperlinks();
            SharedStrings       = new Dictionary<string, int>();
            ListOfRows          = new List<Row>();

            // A 1x1 bitmap is enough, because it only serves as a surface for the Graphics below.
            BitmapMeasure       = new Bitmap(1, 1);
            // SetResolution runs before Graphics.FromImage, so the Graphics is created against a
            // 96 DPI image.
            BitmapMeasure.SetResolution(96, 96);
            // The Graphics stays tied to BitmapMeasure for as long as this object keeps both.
            GraphicsMeasure     = Graphics.FromImage(BitmapMeasure);

            // Five zeroed slots. Writing index 5 or above throws IndexOutOfRangeException unless a
            // larger array is assigned.
            PositionExtraCopies = new int[5];

        }
        #endregion constructor
    }
}
