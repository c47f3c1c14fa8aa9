namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where a format list is being checked: globally, on a table, an overlay or an info line.
    /// </summary>
    public enum TableWhereFormat
    {
        Global,
        GlobalFormats,
        FromGlobal,
        Main,
        Theme,
        IsTable,
        TableTotal,
        ColumnDefinition,
        InfoLine,
        Overlay,
        IsOverlay,
        OverlayWithoutClass,
        AfterOverlay,
        AGG
    }
}
