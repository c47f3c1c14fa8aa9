namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How interviews of a .qif input file are taken.
    /// </summary>
    public enum InputTypeToUse
    {
        Paper,
        CAPI,
        TelephoneFacilities
    }
}
