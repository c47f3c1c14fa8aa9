namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Each settings Clear method only has defaults for the first five kinds; the export window
    /// names them Normal/Portable Excel, Normal CSV and List CSV.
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
        , NormalCSVnoHdr
        , NormalText
        , PortableCSVnoHdr
        , PortableText
        , RawListCSV
        , Text
        , EchoText
        , Excel
        , XLSX
        , CSV_byEntry
        , CSV_raw
        , CSV_value
        , TXT_text
        , TXT_valuetext
        , XLSX_byEntry
        , XLSX_text
        , XLSX_value
        , Export_Entry_csvCSV
        , Export_Entry_xlsxCSV
        , Export_Fine_csv
        , Export_Fine_txt
        , Export_Fine_val_csv
        , Export_Fine_val_txt
        , Export_Fine_val_xlsx
        , Export_Fine_xlsx
        , NormalExcel = ReadableOpenXML
        , NormalCSV = ReadableCSV
        , PortableExcel = PortableOpenXML
        , ListCSV = DataListing
    }
}

// TextJustify:0
