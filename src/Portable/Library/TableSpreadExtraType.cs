namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Which copy of a table a spreadsheet sheet holds.
    /// </summary>
    public enum TableSpreadExtraType
    {
        Normal,
        None,
        Figures,
        Percents,
        PercentsWithSigs,
        ChartFigures,
        ChartPercents
    }
}
