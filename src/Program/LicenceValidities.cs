namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// State of an installed licence: in force, past its end, not started yet, or a player or
    /// subscriber licence.
    /// </summary>
    public enum LicenceValidities
    {
        Valid,
        Expired,
        Dated,
        Player,
        Subscriber
    }
}
