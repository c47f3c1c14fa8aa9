namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The kind of installation a licence was issued for (the packet's InstallType).
    /// </summary>
    public enum LicenceTypes
    {
        Unknown,
        Single,
        Network,
        Trial
    }
}
