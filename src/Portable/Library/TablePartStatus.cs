namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Check status of a part of a table (rows, columns, filter, formats).
    /// </summary>
    public enum TablePartStatus
    {
        OK,
        Known,
        Complete,
        Incomplete,
        Faulty,
        DataMissing,
        Varies,
        EntryText,
        NameText,
        NewGrid,
        VarOK,
        VarFAIL,
        VarNONE,
        VarMULTIPLE,
        VarGRID,
        VarNEWGRID
    }
}
