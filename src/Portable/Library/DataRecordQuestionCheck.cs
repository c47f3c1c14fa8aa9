/*
 * Pairs a data record being checked with the log that receives its faults. One constructor reads
 * the serial details from the row itself; the other takes the checks, entry and serial details
 * from the caller.
 */
using System.Data;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One record (and optionally one entry of it) being checked, with the log to report to.
    /// </summary>
    public class DataRecordQuestionCheck
    {
        public DataEditChecks Dec { get; set; }
        public Entry Entry { get; set; }
        public RawSerialDetail RawSerialDetail { get; set; }
        public DataRow DataRow { get; set; }
        public DataLog DataLog { get; set; }

        public DataRecordQuestionCheck(DataRow dr, DataLog dl)
        {
            DataRow = dr;
            DataLog = dl;
            // Tables with two or fewer columns leave RawSerialDetail null. Otherwise column 1 is
            // read as a long and column 2 as an int to build it.
            if (dr != null && dr.Table.Columns.Count > 2)
                RawSerialDetail = new RawSerialDetail(GetCell.GetLongFromDR(dr[1]), GetCell.GetIntFromDR(dr[2]));
        }

        public DataRecordQuestionCheck(DataEditChecks dec, Entry entry, RawSerialDetail rsd, DataRow dr, DataLog dl)
        {
            Dec = dec;
            Entry = entry;
            RawSerialDetail = rsd;
            DataRow = dr;
            DataLog = dl;
        }
    }
}
