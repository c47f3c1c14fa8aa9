namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Purpose for which a data file is being opened.
    /// </summary>
    public enum WhyOpeningDataFile
    {
        None,
        DoNothing,
        ReadFile,
        ExportTripleS,
        ExportTripleSwithData,
        ExportSPSSnoData,
        ExportSPSSwithData,
        ExportSPSSwithDataReformat,
        TextToVariables,
        MultiCombinations,
        CombinationsCross,
        DataToAnother,
        DataExportOf,
        Sss,
        Spss,
        SpssU,
        SpssD
    }
}
