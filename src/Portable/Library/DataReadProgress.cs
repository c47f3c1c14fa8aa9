namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Progress of a data read.
    /// </summary>
    public enum DataReadProgress
    {
        ReadingData,
        ReadAll,
        EntryChanged,
        IsLoaded
    }
}
