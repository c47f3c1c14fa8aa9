using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Options for an input value.
    /// </summary>
    [Flags]
    public enum InputFlags
    {
        None = 0,
        CaseLower = 1,
        CaseUpper = 2,
        BlankAllowed = 4
    }
}
