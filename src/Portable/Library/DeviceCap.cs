namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Device capability indexes
    /// </summary>
    public enum DeviceCap
    {
        /// <summary>
        /// Vertical resolution
        /// </summary>
        VERTRES = 10,

        /// <summary>
        /// Desktop vertical resolution
        /// </summary>
        DESKTOPVERTRES = 117,
    }
}
