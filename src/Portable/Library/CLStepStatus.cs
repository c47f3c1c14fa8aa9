namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// State of one engine step (compile, execute, print, export, convert); an int on the C side.
    /// A new CLRunDetails has every step at 0 (CLSfinished), so steps not asked for stay quiet.
    /// </summary>
    public enum CLStepStatus
    {
        CLSfinished,
        CLSrunnow,
        CLSrunning,
        CLSerror
    }
}
