namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A sample index file to report on, and the choices made for the report.
    /// </summary>
    public class SampleIndexDetails
    {
        public string StrFileName { get; set; }
        public bool IncludeList { get; set; }
        public bool ShowNumbers { get; set; }
        public PreventSampleDataAccess Encrypted { get; set; }
    }
}
