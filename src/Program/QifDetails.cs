namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// A .qif input file as WpfMakeQIF writes it: each setting is kept as the text written after
    /// its QIFconstants prefix ("Yes"/"No", "CAPI" …). HandleQIF reads one into DetailsQIF.
    /// </summary>
    public class QifDetails
    {
        public string strProjectFile { get; set; }
        public string Type { get; set; }
        public string Title { get; set; }
        public string DataFile { get; set; }
        public string HasSample { get; set; }
        public string SampleFile { get; set; }
        public string HasQuotas { get; set; }
        public string QuotaFile { get; set; }
        public string SerialMethod { get; set; }
        public string SerialFile { get; set; }
        public long QSNLastSerial { get; set; }
        public string InputLoc { get; set; }
    }
}
