namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Imported with using static only; it has no members in use.
    /// </summary>
    public static class Help
    {
    }
}
