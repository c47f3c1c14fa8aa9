namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Options stored in the header of an analysis file.
    /// </summary>
    public class AnalysisFileOptions
    {
        public string StrFileName { get; set; }
        public AnalysisFlags Flags { get; set; } = AnalysisFlags.None;
    }
}
