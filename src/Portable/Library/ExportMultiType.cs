/*
 * Names the multi-response export modes. Each lowercase name is an alias equal to its capitalised
 * value.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How multi-response answers are exported.
    /// </summary>
    public enum ExportMultiType
    {
        None,
        Single,
        single = Single,
        Every,
        every = Every,
        Spread,
        spread = Spread,
        Flat,
        Codes,
        Separator,
        BinaryReplicate,
        AsBinary
    }
}
