namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What a data read is asked to do.
    /// </summary>
    public enum DataReadRequest
    {
        None,
        Normal,
        Full,
        Reload,
        AndOpenRawData,
        JustVerbatim,
        CreateVerbatim,
        DataCheck,
        Recheck,
        AddFile,
        Blank,
        New,
        Edit,
        EditAgain,
        PromptForNamedFile,
        FilterAll,
        useSaveAsFile,
        useSaveAsWindow
    }
}
