namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The worst kind of item a data log holds.
    /// </summary>
    public enum DataLogLevels
    {
        None,
        Warning,
        Error
    }
}
