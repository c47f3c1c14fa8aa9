namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Reference from a built table grid cell back to its table cell; the tables window only keeps
    /// a list of these.
    /// </summary>
    public class BuildCellGridRef
    {
    }
}
