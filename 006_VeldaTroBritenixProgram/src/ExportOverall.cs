namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Each settings Clear method only has defaults for the first five kinds.
    /// </summary>
    public enum ExportOverall
    {
        ReadableOpenXML
        , ReadableCSV
        , PortableOpenXML
        , PortableCSV
        , DataListing
        , Spreadsheet
        , Classic
    }
}

// TextJustify:0
