namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Export format of the tables run.
    /// </summary>
    public enum TableClassicExportType
    {
        CSV,
        CSV2,
        XTabML,
        XTABML = XTabML
    }
}
