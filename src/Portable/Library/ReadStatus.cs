namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How far the reading of one input file has got.
    /// </summary>
    public enum ReadStatus
    {
        NotRead,
        Reading,
        Read,
        Failed
    }
}
