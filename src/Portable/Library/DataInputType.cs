namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How data is entered.
    /// </summary>
    public enum DataInputType
    {
        Full,
        PaperBased,
        ComputerAssisted,
        Modify,
        Quantum,
        Entries,
        MainOpenData
    }
}
