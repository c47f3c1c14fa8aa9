namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where a question's response locations start: before (the default), at the beginning ("S E F"
    /// in the project file) or at the end ("S E E"); other names of one place are aliases.
    /// </summary>
    public enum DataLocationPlacements
    {
        Before = 0,
        Beginning = 1,
        Begin = Beginning,
        FirstWhenMissing = Beginning,
        End = 2,
        LastBlank = End
    }
}
