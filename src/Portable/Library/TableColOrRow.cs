namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where a grid table takes its columns and rows from.
    /// </summary>
    public enum TableColOrRow
    {
        ColumnHeadingFromP,
        RowsFromResponse,
        Row_,
        Stats
    }
}
