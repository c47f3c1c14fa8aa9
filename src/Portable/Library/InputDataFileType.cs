namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kinds of data file. Names from different parts of the program for one kind share a value:
    /// CSV (.csv), Common (character raw .asc), Unicode (.uni), Bits (binary .cba/.cbe), Excel (.xlsx).
    /// </summary>
    public enum InputDataFileType
    {
        Unknown,
        CSV,
        Csv = CSV,
        SpreadFile = CSV,
        Windows = CSV,
        ExtraFile = CSV,
        Common,
        Raw = Common,
        RawDataTextFile = Common,
        FormattedFile = Common,
        FixedByte = Common,
        Unicode,
        SPSV = Unicode,
        RawDataFixedFile = Unicode,
        VerbatimFile = Unicode,
        FixedChar = Unicode,
        Bits,
        SPSS = Bits,
        SPSSFile = Bits,
        FormattedFileAndVerbatim = Bits,
        Excel,
        OpenXMLSpread = Excel,
        ExcelXlsx = Excel,
        OpenXML = Excel,
        OpenXMLexcel = Excel,
        Dat,
        SpssSav,
        ClosedOrRandom,
        IDF,
        QDataText = Common,
        ReflectDataText = Unicode,
        ReflectBinary = Bits,
        XML,
        Sqldb,
        SqldbSample,
        SaveCSV,
        InputParams,
        OutputParams,
        Households,
        PeopleData,
        Pop,
        Txt,
        ManicTime,
        ClockApp
    }
}
