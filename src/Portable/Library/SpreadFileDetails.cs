using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A spreadsheet-style file (CSV, tab, xlsx …) being read or written: its streams, table and logs.
    /// Row numbers are 1-based; HeaderLine 0 means the file has no header line.
    /// </summary>
    public class SpreadFileDetails
    {
        public string StrFullFileName { get; set; }
        public CSVFileType CftSpread { get; set; } = CSVFileType.Unknown;
        public EntryLog ElLogSpread { get; set; }
        public DataLog DlLogSpread { get; set; }
        public DataSet DsSpread { get; set; }
        public DataTable DtInUse { get; set; }
        public FileStream FsSpread { get; set; }
        public TextReader TrSpread { get; set; }
        public BackgroundWorker BwSpread { get; set; }
        public Encoding EncodingSpread { get; set; }
        public Regex RegexCSVSplit { get; set; }
        public ProjectDetailsPortable PdpForTripleS { get; set; }
        public string StrSeparator { get; set; } = ",";
        public string StrFromString { get; set; }
        public string StrNewLine { get; set; }
        public int HeaderLine { get; set; } = 1;
        public int DataStartRow { get; set; } = 2;
        public int WhichWorksheet { get; set; }
        public DateTime WhenLastChanged { get; set; }
        public long FileSize { get; set; }
        public bool MessageEmpty { get; set; }
        public bool NoHistory { get; set; }
        public bool HasBeenLocked { get; set; }
        public bool HasFailedToLock { get; set; }
        public bool HasBeenChanged { get; set; }
        public bool Extracted { get; set; }
        public bool FromClipboard { get; set; }
        public bool UseTheseSettings { get; set; }
        public bool OutputUTF8BOM { get; set; } = true;

        public SpreadFileDetails() : this(false)
        {
        }

        /// <summary>
        /// wantCrLf true is the classic layout (locale encoding, CR LF); false is UTF-8.
        /// </summary>
        public SpreadFileDetails(bool wantCrLf)
        {
            StrNewLine = wantCrLf ? "\r\n" : "\n";
            EncodingSpread = wantCrLf ? Encoding.Default : Encoding.UTF8;
        }

        /// <summary>
        /// Closes the reader and file stream (the lock goes with them).
        /// </summary>
        public void CloseAll()
        {
            TrSpread?.Dispose();
            TrSpread = null;
            FsSpread?.Dispose();
            FsSpread = null;
            HasBeenLocked = false;
        }
    }
}
