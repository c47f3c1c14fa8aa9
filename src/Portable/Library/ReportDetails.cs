using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What a report shows: the object to report, the extra types its XML needs, and the kind of report.
    /// </summary>
    public class ReportDetails
    {
        public object ClassObjectToReport { get; set; }
        public Type[] ExtraTypes { get; set; }
        public ReportType rt { get; set; }
    }
}
