using System.Data;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Writes data records to a raw data file.
    /// </summary>
    public static class OutputRaw
    {
        /// <summary>
        /// Writes the chosen rows (column 3 marks selected rows) in the layout of rddOut; for a
        /// sample file iSampled gets the serial of each row written (from index 1). Returns the
        /// records written.
        /// </summary>
        public static long OutputRawData(DataTable dt, int[] iPlaceInData, DataSelected dsSelected, RawDataDetails rddOut, DataLog dlLog, long[] iSampled = null)
        {
            long count = 0;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState == DataRowState.Deleted) continue;
                if (dsSelected == DataSelected.Selected && GetCell.GetIntFromDR(dr[3]) == 0) continue;
                if (dsSelected == DataSelected.Unselected && GetCell.GetIntFromDR(dr[3]) != 0) continue;
                rddOut.WriteRecord(rddOut.MakeRecord(dr, iPlaceInData, dlLog));
                count++;
                if (iSampled != null && count < iSampled.Length)
                    iSampled[count] = GetCell.GetLongFromDR(dr[1]);
            }
            rddOut.Dispose();
            return count;
        }
    }
}
