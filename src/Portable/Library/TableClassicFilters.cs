namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How filters and responses apply to a table's columns and rows.
    /// </summary>
    public enum TableClassicFilters
    {
        No,
        Yes,
        Can,
        Cannot,
        Apply,
        Show,
        ApplyAndShow,
        AlwaysShow,
        Used,
        Up,
        Both,
        Cols,
        Rows,
        AsColResponse,
        AsRowResponse
    }
}
