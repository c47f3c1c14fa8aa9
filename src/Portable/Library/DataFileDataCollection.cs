using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The data files open in the main window; DataFileDataList entries index it, so slots stay
    /// in place while any file is in use.
    /// </summary>
    public class DataFileDataCollection : List<DataFileData>
    {
        static bool InUse(DataFileData dfd)
        {
            return dfd.IsLoadingNow || dfd.HowManyViewing > 0 || dfd.HowManyUpdating > 0;
        }

        /// <summary>Lets go of the records of files nobody views or updates.</summary>
        public void ClearDead()
        {
            foreach (DataFileData dfd in this)
            {
                if (dfd == null || InUse(dfd) || dfd.drb == null) continue;
                dfd.drb.ClearAll();
                dfd.drb = null;
                dfd.drs = DataReadStatus.Closing;
            }
        }

        /// <summary>Empties the list when no file is in use any more.</summary>
        public void EmptyList()
        {
            foreach (DataFileData dfd in this)
                if (dfd != null && InUse(dfd))
                    return;
            Clear();
        }

        /// <summary>Marks every loaded file to be read again before use.</summary>
        public void AllNeedReloading()
        {
            foreach (DataFileData dfd in this)
                if (dfd?.drb != null)
                    dfd.drb.NeedsReloading = true;
        }
    }
}
