namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Which data file of a CATI project a record was found in.
    /// </summary>
    public enum FileContentType
    {
        None,
        Main,
        Partial,
        Sample
    }
}
