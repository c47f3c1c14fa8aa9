namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Definition export targets.
    /// </summary>
    public enum ExportToType
    {
        Nothing,
        ExportSPSS,
        ExportTripleS,
        ExportJustSingles
    }
}
