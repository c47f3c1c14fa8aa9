namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Which records an operation covers.
    /// </summary>
    public enum DataSelected
    {
        All,
        AllData = All,
        AllRecords = All,
        allrows = All,
        Selected,
        Unselected,
        Processed,
        ViewedRows,
        Other
    }
}
