/*
 * Enumerates the kinds of data file; Unknown, being first, is the default value.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    public enum DataFileType
    {
        Unknown,
        RawData,
        CSV,
        Spreadsheet,
        Reflect
    }
}
