/*
 * Holds the settings of a data extract, which are the row filter, sort column, kept columns,
 * excluded prefix and duplicate removal, with copying between instances.
 */
using System.Collections.Specialized;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Settings of a data extract: rows selected, sort, columns kept, duplicates removed.
    /// </summary>
    public class DataExtractDetails
    {
        public bool SelectRows { get; set; }
        public string strFilterColumn { get; set; }
        public string strFilterContents { get; set; }
        public bool SortRows { get; set; }
        public string strSortColumn { get; set; }
        public bool SelectColumns { get; set; }
        public StringCollection scSelected { get; set; }
        public bool NotStartWith { get; set; }
        public string strNotStartWith { get; set; }
        public bool RemoveDuplicates { get; set; }

        /// <summary>
        /// The new instance is filled through CopyTo, so the two share no column list.
        /// </summary>
        public DataExtractDetails Clone()
        {
            DataExtractDetails ded = new DataExtractDetails();
            CopyTo(ded);
            return ded;
        }

        public void CopyTo(DataExtractDetails ded)
        {
            ded.SelectRows = SelectRows;
            ded.strFilterColumn = strFilterColumn;
            ded.strFilterContents = strFilterContents;
            ded.SortRows = SortRows;
            ded.strSortColumn = strSortColumn;
            ded.SelectColumns = SelectColumns;
            // The column list is copied into a new StringCollection, so editing one instance's
            // list leaves the other's unchanged; a null list stays null.
            ded.scSelected = null;
            if (scSelected != null)
            {
                ded.scSelected = new StringCollection();
                foreach (string s in scSelected)
                    ded.scSelected.Add(s);
            }
            ded.NotStartWith = NotStartWith;
            ded.strNotStartWith = strNotStartWith;
            ded.RemoveDuplicates = RemoveDuplicates;
        }
    }
}
