namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kind of tables file in use.
    /// </summary>
    public enum FileTypeInUseTables
    {
        Classic,
        TablesClassic,
        Qtf,
        QtfExcelOpen,
        TablesJSON,
        View,
        CreateTableScript
    }
}
