namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How a weight target row is used when weighting.
    /// </summary>
    public enum TargetUsage
    {
        Target, Ignore, Fixed, KeepExisting, AllZero
    }
}
