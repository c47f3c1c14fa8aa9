namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Value layout inside a data file.
    /// </summary>
    public enum DataReadFileSubType
    {
        Zero,
        BUnsigned,
        BFloat4,
        BFloat8,
        CCommaSep,
        CSpaceSep
    }
}
