namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Progress of raw data handling.
    /// </summary>
    public enum RawDataProgress
    {
        ReadingRaw
    }
}
