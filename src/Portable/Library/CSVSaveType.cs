/*
 * Enumerates CSV save styles, numbered from zero in declaration order, so inserting a member
 * shifts every later value.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Style of a CSV save.
    /// </summary>
    public enum CSVSaveType
    {
        Native,
        First,
        Standard,
        Normal,
        Run,
        ResponseTexts,
        TextSeparated,
        Verbatim,
        CATIhack,
        FilteredOnly,
        Extracted,
        Quota,
        WithQuotesDuplicate,
        Data,
        NewCSVData,
        DataSaveDataTable,
        FileListings
    }
}
