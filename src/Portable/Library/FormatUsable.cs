namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where a format may be used: compiled into the CL script, at execution, at print, or obsolete.
    /// </summary>
    public enum FormatUsable
    {
        TXPrintOnly,
        PrintOnly,
        CLCompile,
        CLExecute,
        ExecuteOnly,
        ExecuteAndPrint,
        CLPrint,
        OnSeries,
        Obsolete
    }
}
