/*
 * Holds font sizes that are already scaled to the screen, one for each part of a shown table;
 * nothing here does the scaling, so the values are used as given.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The spreadsheet option font sizes scaled for the screen.
    /// </summary>
    public class TableStyleSizes
    {
        public double SizeTitleScaled { get; set; }
        public double SizeLabelScaled { get; set; }
        public double SizeMarkerScaled { get; set; }
        public double SizeNormalScaled { get; set; }
        public double SizePercentageVScaled { get; set; }
        public double SizePercentageHScaled { get; set; }
        public double SizeUnweightedScaled { get; set; }
        public double SizeMeansScaled { get; set; }
    }
}
