namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Fill of a cell by its significance marker; the value is the slot in the 7-shade style arrays (lower C, B, A, none, higher A, B, C).
    /// </summary>
    public enum SigMarkerFillColour
    {
        DoubleMinus = 0,
        Minus = 1,
        Background = 2,
        None = 3,
        Highlight = 4,
        Plus = 5,
        DoublePlus = 6
    }
}
