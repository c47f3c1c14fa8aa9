namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// How a .qif input file gets serial numbers: issued in turn, or the last one remembered.
    /// </summary>
    public enum InputTypeSerial
    {
        Issue,
        Remember
    }
}
