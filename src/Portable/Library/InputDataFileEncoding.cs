namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Text encoding of a data file.
    /// </summary>
    public enum InputDataFileEncoding
    {
        Unknown,
        Locale,
        UTF8,
        UTF8BOM,
        UTF16,
        UTF16BE,
        UTF32,
        UTF32BE,
        CsvANSI,
        ManicTimeANSI,
        ClockAppUTF8
    }
}
