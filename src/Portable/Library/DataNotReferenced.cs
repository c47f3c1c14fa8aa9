namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Treatment of data columns the project does not reference.
    /// </summary>
    public enum DataNotReferenced
    {
        Nothing,
        Skip,
        skip = Skip,
        Ignore,
        LeaveDead,
        NotReferenced
    }
}
