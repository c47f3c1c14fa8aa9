namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Progress of a data check.
    /// </summary>
    public enum DataCheckProgress
    {
        RecordCheck,
        Checked,
        Cleaned,
        AllDataOK
    }
}
