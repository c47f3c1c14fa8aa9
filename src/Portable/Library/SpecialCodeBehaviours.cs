namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Special widths asked of NextFreeDataLocation; the value is the width in columns.
    /// </summary>
    public enum SpecialCodeBehaviours
    {
        Micro_non = 1
    }
}
