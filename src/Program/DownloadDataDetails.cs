/*
 * Holds the state of one download session, which DownloadData passes through every step, and the
 * per-record serial entries that the report sorts. Column indexes start at -1, meaning not found,
 * until the session fills them from the design.
 */
using System.Collections.Generic;
using System.Data;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Created once per call to DownloadDataFiles; the lists and Sfd are created here so the steps
    /// can add to them without null checks.
    /// </summary>
    internal class DownloadDataInfo
    {
        // Information for this session
        public Companion MainClass { get; set; }
        public ProjectDistinct PdMain { get; set; }
        public ProjectDetailsPortable Pdp { get; set; }
        public ProjectSettings Ps { get; set; }
        public List<string> NewFileNames { get; set; }
        public List<string> OldFileNames { get; set; }
        public List<string> DownloadedFileNames { get; set; }
        public List<DataFileData> DfdList { get; set; }
        public DataFileData DfdOld { get; set; }
        public List<DownloadSerialInfo> DsiSerials { get; set; }
        public DataSet ReportFile { get; set; }
        public DataRecordBlock DrbCombine { get; set; }
        public SpreadFileDetails Sfd { get; set; }
        public string StrOldDataFile { get; set; }
        public string StrDownloadPath { get; set; }
        public string StrUrl { get; set; }
        public string StrUser { get; set; }
        public string StrPass { get; set; }
        public string StrFolder { get; set; }
        public string StrDate { get; set; }
        public string StrTime { get; set; }
        public int TotalRecords { get; set; }
        /// <summary>
        /// Indexed by file number: slot 0 for rows stamped 0, slots 1 to DfdList.Count for the read
        /// files.
        /// </summary>
        public int[] RecordsTotal { get; set; }
        public int[] RecordsDuplicate { get; set; }
        public int[] RecordsUsed { get; set; }
        // Fixed column numbers
        public int DcSeri { get; set; }
        public int DcSequ { get; set; }
        public int DcDate { get; set; }
        public int DcTime { get; set; }
        public int DcUser { get; set; }
        public int DcComp { get; set; }
        public int DcFile { get; set; }
        public int DcDupl { get; set; }

        /// <summary>
        /// True when appending to an earlier downloaded file.
        /// </summary>
        public bool NewFiles { get; set; }

        public DownloadDataInfo()
        {
            NewFileNames = new List<string>();
            OldFileNames = new List<string>();
            DownloadedFileNames = new List<string>();
            DsiSerials = new List<DownloadSerialInfo>();
            DfdList = new List<DataFileData>();
            Sfd = new SpreadFileDetails(false);

            DcSeri = -1;
            DcSequ = -1;
            DcDate = -1;
            DcTime = -1;
            DcUser = -1;
            DcComp = -1;
            DcFile = -1;
            DcDupl = -1;
        }
        /// <summary>
        /// Fills StrUrl, StrUser, StrPass and StrFolder from the project details through Scramble;
        /// must run after Pdp is set and before any listing or download.
        /// </summary>
        public void GetSiteDetails()
        {
            StrUrl = Scramble.UnscrambleText(Pdp.StrUploadURL);
            StrUser = Scramble.UnscrambleText(Pdp.StrUploadUser);
            StrPass = Scramble.UnscrambleTwo(Pdp.StrUploadPassword);
            StrFolder = Scramble.UnscrambleText(Pdp.StrUploadFolder);
        }
    }
    /// <summary>
    /// One entry per combined row, including rejected ones. CompareTo orders by FileNumber, then
    /// SerialNow, then SerialOriginal, so (file 1, serial 7) sorts before (file 2, serial 3). The
    /// cast throws if the other object is of another type.
    /// </summary>
    internal class DownloadSerialInfo : System.IComparable
    {
        public long SerialNow { get; set; }
        public long SerialOriginal { get; set; }
        public int FileNumber { get; set; }

        public bool Rejected { get; set; }

        public int CompareTo(object obj)
        {
            DownloadSerialInfo other = (DownloadSerialInfo)obj;
            if (FileNumber > other.FileNumber)
            {
                return 1;
            }
            else if (FileNumber < other.FileNumber)
            {
                return -1;
            }
            else if (SerialNow > other.SerialNow)
            {
                return 1;
            }
            else if (SerialNow < other.SerialNow)
            {
                return -1;
            }
            else
            {
                if (SerialOriginal > other.SerialOriginal)
                {
                    return 1;
                }
                else if (SerialOriginal < other.SerialOriginal)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
