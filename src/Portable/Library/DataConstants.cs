namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What an exported column holds besides an ordinary entry.
    /// </summary>
    public enum DataConstants
    {
        NoConstant,
        Serial,
        ColumnUnknown
    }
}
