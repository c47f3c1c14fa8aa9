namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A respondent's state in the sample, as found by the serial scan.
    /// </summary>
    public enum SampleStatus
    {
        NotKnown
    }
}
