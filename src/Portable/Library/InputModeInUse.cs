namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where input of an existing record starts: at the chosen entry or at the first one.
    /// </summary>
    public enum InputModeInUse
    {
        ContinueFromHere,
        ContinueFromBeginning
    }
}
