namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What the data drill window shows.
    /// </summary>
    public enum ModeSetting
    {
        Tables,
        Distinction
    }
}
