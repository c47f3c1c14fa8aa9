using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Indices of open data files (into the main window's data file collection).
    /// </summary>
    public class DataFileDataList : List<int>
    {
    }
}
