namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Weighted or raw figures.
    /// </summary>
    public enum TableFiguresType
    {
        Raw,
        Weighted
    }
}
