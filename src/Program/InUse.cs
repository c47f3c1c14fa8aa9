namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Status of a quota row (ALL, TARGET, NONE or OFF in the quota file); NotSet leaves it.
    /// </summary>
    public enum InUse
    {
        NotSet,
        All,
        Target,
        None,
        Off
    }
}
