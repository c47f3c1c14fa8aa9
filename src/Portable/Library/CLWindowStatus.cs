namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// State of the CL window shown by its taskbar icon.
    /// </summary>
    public enum CLWindowStatus
    {
        resting,
        running,
        finished,
        error
    }
}
