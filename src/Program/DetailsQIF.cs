namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A .qif input file as read by HandleQIF: the files it names with full paths, and its
    /// settings as values. WpfMakeQIF writes one through QifDetails, which keeps the texts.
    /// </summary>
    public class DetailsQIF
    {
        public string StrInputFile { get; set; }
        public string StrProject { get; set; }
        public string StrTitle { get; set; }
        public InputTypeToUse Ittu { get; set; }
        public string StrMain { get; set; }
        public string StrPartial { get; set; }
        public bool HasSample { get; set; }
        public string StrSample { get; set; }
        public bool HasQuota { get; set; }
        public string StrQuota { get; set; }
        public InputTypeSerial Its { get; set; }
        public string StrSerial { get; set; }
        public long NextSerial { get; set; } = 1;
        public bool HasFullPathNames { get; set; }
        public bool LogUsage { get; set; }

        public DetailsQIF()
        {
        }

        public DetailsQIF(string strInputFile)
        {
            StrInputFile = strInputFile;
        }
    }
}
