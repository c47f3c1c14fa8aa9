using System.IO;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The list of recently opened files: one full path a line, newest last, in ProjectSettings.RecentFileComp.
    /// </summary>
    public static class RecentList
    {
        /// <summary>
        /// Appends the file to the recent list, creating the list and its folder when needed.
        /// </summary>
        public static void AddToRecentList(ProjectSettings ps, string strFullName)
        {
            if (ps == null || string.IsNullOrWhiteSpace(ps.RecentFileComp) || string.IsNullOrWhiteSpace(strFullName))
            {
                return;
            }
            try
            {
                string folder = Path.GetDirectoryName(ps.RecentFileComp);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                File.AppendAllText(ps.RecentFileComp, Path.GetFullPath(strFullName) + "\r\n", new UTF8Encoding(true, false));
            }
            catch
            {
                // A recent list that cannot be written is not worth stopping the open for.
            }
        }
    }
}
