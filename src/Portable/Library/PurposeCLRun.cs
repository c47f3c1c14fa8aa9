namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Why a CL script is written or run; decides the script contents and what follows the run.
    /// </summary>
    public enum PurposeCLRun
    {
        NotDefined,
        CheckOrRun,
        RunNow,
        RunNowAppend,
        SyntaxOnly,
        Tables,
        Classic,
        QuickTables,
        QPreTables,
        ClRunTables,
        TablesRelData,
        TablesRelDDS,
        List,
        ListMap,
        CrossTabEntries,
        CrossTabEntriesAndScreen,
        CrossTabEntriesAndScreenAndComments,
        Pur_Reflect,
        ReflectXml,
        ReflectExport,
        DataExport,
        CreateSpreadsheetFile,
        CreateSpreadsheetFileAuto,
        FormatSpreadDefaults,
        Analysis,
        CheckTheDataFile,
        RunMultiTab2,
        RunMultiTab3,
        RunSpreadSheetsOptions
    }
}
