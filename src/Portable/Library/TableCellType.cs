namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kind of a cell in a drilled table.
    /// </summary>
    public enum TableCellType
    {
        Figures,
        VerticalPercentage,
        HorizontalPercentage,
        SigMarker,
        HeaderCell
    }
}
