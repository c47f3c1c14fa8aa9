namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Which rows of a data table are written out.
    /// </summary>
    public enum DataTableOutputScope
    {
        AllRows,
        SelectedRowsOnly,
        SelectedRowsNot,
        Selected,
        AllMultiSelected,
        Visible,
        EveryEntry,
        all = AllRows
    }
}
