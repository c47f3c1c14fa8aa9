using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    //------------------------------------------------------------------------------------
    // Class       : CatiSerialColumn
    // Purpose     : A tuple to store an Entry with its column number in the data
    //               and its column position in the report
    //------------------------------------------------------------------------------------
    public class CatiSerialColumn
    {
        /// <summary>
        /// Entry is not checked for null here, so a column built with the default constructor has
        /// no Entry until one is assigned.
        /// </summary>
        public Entry Entry { get; set; }
        public int ColumnData { get; set; }
        public int ColumnReport { get; set; }

        public CatiSerialColumn()
        {
            // Default Constructor
        }

        /// <summary>
        /// The data column and report column are stored independently; neither constructor checks
        /// that either one is in range.
        /// </summary>
        public CatiSerialColumn(Entry entryIn, int ColumnDataIn, int ColumnReportIn)
        {
            Entry = entryIn;
            ColumnData = ColumnDataIn;
            ColumnReport = ColumnReportIn;
        }
    }
}
