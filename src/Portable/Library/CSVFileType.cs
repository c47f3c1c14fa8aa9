namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Layout of a spreadsheet-style file (CSV, tab, xlsx …); names for one layout share a value.
    /// </summary>
    public enum CSVFileType
    {
        Unknown,
        CSV,
        csv = CSV,
        Comma,
        CommaDelimited,
        ClassicCSV,
        classicTabDelim,
        CSVPlus,
        CSVSimple,
        CSVFull,
        Triples = CSVFull,
        XLSX,
        OpenXML = XLSX,
        XLS,
        Excel,
        ExcelSingleSheet,
        OpenOffice,
        FixedAscii,
        QPS,
        MRD,
        QpsmRda,
        QPSMR = QpsmRda,
        QPSResp = QpsmRda,
        QuantumPSMRDA,
        CX0,
        IntegrationWithHeaders,
        Verbatim,
        Basic,
        SpreadsheetClip,
        Text,
        QuotaV2
    }
}
