using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Who started an input session and when; used to name new data files.
    /// </summary>
    public class DataStartupInfo
    {
        public string StrUserName { get; set; }
        public DateTime DtAtStartup { get; set; }
    }
}
