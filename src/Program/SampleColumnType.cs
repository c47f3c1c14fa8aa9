namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// What a column of an encrypted sample holds.
    /// </summary>
    public enum SampleColumnType
    {
        Plain,
        Serial,
        Key,
        Encrypted
    }
}
