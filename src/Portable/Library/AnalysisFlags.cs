using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Options for an analysis file.
    /// </summary>
    [Flags]
    public enum AnalysisFlags
    {
        None = 0
    }
}
