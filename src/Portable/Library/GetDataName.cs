using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Names for data tables.
    /// </summary>
    public static class GetDataName
    {
        /// <summary>The table name for a data file: its name without folder or extension.</summary>
        public static string FromFileName(string strFileName)
        {
            string name = Path.GetFileNameWithoutExtension(strFileName ?? "");
            return string.IsNullOrWhiteSpace(name) ? "Data" : name;
        }
    }
}
