namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Outcome of the last call to a sample record; 0 is none yet.
    /// </summary>
    public enum CatiSampleStatus
    {
        sttContacted = 1,
        sttFailed,
        sttOther
    }
}
