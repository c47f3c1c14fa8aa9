using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// A CL script handed to the pre-processor: its source (a file or the text already made),
    /// and the pre-processed output and log names PP_Main.PP_Initialise sets.
    /// </summary>
    public class CLDetails
    {
        public ProjectDetailsPortable Pdp { get; set; }
        public TablesDetailsClassic Tdc { get; set; }
        public string StrScriptFullName { get; set; }
        /// <summary>The script text when it is not yet (or not only) on disk; null reads the file.</summary>
        public string StrWholeScript { get; set; }
        public bool IsUnicode { get; set; }
        /// <summary>The .stpn file the engine runs.</summary>
        public string StrPPOutFullName { get; set; }
        public string StrLogFullName { get; set; }
        /// <summary>Include files are also looked for in the folders below the script's.</summary>
        public bool SearchSubFolders { get; set; }
    }
}
