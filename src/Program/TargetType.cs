namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How a weight target is given.
    /// </summary>
    public enum TargetType
    {
        Ignore, Value, Percentage, AsNotWeighted
    }
}
