namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How a respondent's interview ended, as found by the serial scan.
    /// </summary>
    public enum HowEnded
    {
        NotKnown
    }
}
