namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How the value of one entry was reached during input.
    /// </summary>
    public enum InputEntryStatus
    {
        Unchanged,
        Unanswered,
        Entered,
        NaResponse,
        AnswerLock,
        EntryRejected,
        EntryRejectedManualSet,
        EntrySkippedManualSet,
        EntrySkippedForSupplemental,
        EntryManuallySet,
        EntryHasDefaultWithoutBack,
        EntryHasDefaultWithBack,
        EntryWithBackUsingOldValue,
        SessionLowerRequested,
        SessionRejected,
        SessionTerminated
    }
}
