/*
 * Lists why data is refreshed. SampleRecreate has the same value as CATIsample, so the two compare
 * equal.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Why data is being refreshed.
    /// </summary>
    public enum DataRefreshReason
    {
        Nothing,
        Open,
        Refresh,
        Verbatim,
        Extract,
        Recode,
        ConvertingToFileFormat,
        CATIsample,
        SampleRefresh,
        RawSample,
        SampleRecreate = CATIsample
    }
}
