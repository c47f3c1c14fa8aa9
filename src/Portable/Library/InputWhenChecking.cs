namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// When an input value is checked: as the entry is shown, on a second try, or on a skip.
    /// </summary>
    public enum InputWhenChecking
    {
        Initialization,
        SecondAttempt,
        SkipEntry
    }
}
