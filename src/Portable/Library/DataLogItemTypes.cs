namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The kind of an item in a data log, also used as the result of checking one value.
    /// </summary>
    public enum DataLogItemTypes
    {
        None,
        Okay,
        Everything,
        NoItem,
        Filtered,
        InternalFailure,
        OutofRange,
        ContextErrorFormatted,
        EntryExportTooLarge,
        SerialChanged,
        MergeEmptySerialValue,
        MergeFaultySerialValue,
        MergeSerialDuplicate,
        MergeOtherIDDuplicate,
        MergeFaultyEntry,
        MergeFaultyEntryType,
        MergeNotUsed,
        MergeUsedMultiple
    }
}
