namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// State of a data file read.
    /// </summary>
    public enum DataReadStatus
    {
        Reading,
        ReadOK,
        Partial,
        DoneSuccessfully,
        Archived,
        Closing
    }
}
