/*
 * Holds one report row: entry name, response text and number, the column it uses, and per-column
 * counts.
 */
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    //------------------------------------------------------------------------------------
    // Class		: ReportRowDetailsCati
    //
    // Project		: Class wrapper for 'ReportRowDetailsCati'
    //------------------------------------------------------------------------------------
    public class ReportRowDetailsCati
    {
        public string StrEntryName { get; set; }
        public string StrResponse { get; set; }
        public int ColForRow { get; set; }
        public int ResponseNumber { get; set; }
        public int[] Counts { get; set; }

        public ReportRowDetailsCati()
        {
        }

        /// <summary>
        /// Counts gets one zeroed slot per column; the parameterless constructor leaves Counts
        /// null, so it must be assigned before indexing.
        /// </summary>
        public ReportRowDetailsCati(int NumberOfColumns)
        {
            Counts = new int[NumberOfColumns];
        }
    }
}
