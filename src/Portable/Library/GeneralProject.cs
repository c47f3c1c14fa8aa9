using System;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Turns the project's file paths into paths relative to the project folder and back, as the project file stores them.
    /// </summary>
    public static class GeneralProject
    {
        /// <summary>
        /// The path relative to the project directory, or the full path when it is on another drive or there is no project directory.
        /// </summary>
        public static string GetRelativeToProject(ProjectDetailsPortable Pdp, string strFullPath)
        {
            if (string.IsNullOrWhiteSpace(strFullPath) || string.IsNullOrWhiteSpace(Pdp.ProjectDirectory) || !Path.IsPathRooted(strFullPath))
            {
                return strFullPath;
            }
            try
            {
                string dir = Path.GetFullPath(Pdp.ProjectDirectory);
                if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    dir += Path.DirectorySeparatorChar;
                }
                Uri uriDir = new Uri(dir);
                Uri uriFile = new Uri(Path.GetFullPath(strFullPath));
                if (uriDir.Scheme != uriFile.Scheme || !string.Equals(Path.GetPathRoot(dir), Path.GetPathRoot(uriFile.LocalPath), StringComparison.OrdinalIgnoreCase))
                {
                    return strFullPath;
                }
                string rel = Uri.UnescapeDataString(uriDir.MakeRelativeUri(uriFile).ToString());
                return rel.Replace('/', Path.DirectorySeparatorChar);
            }
            catch
            {
                return strFullPath;
            }
        }

        /// <summary>
        /// The full path of a path given relative to the project directory. A rooted path is returned as it is.
        /// </summary>
        public static string SetRelativeToProject(ProjectDetailsPortable Pdp, string strPath)
        {
            if (string.IsNullOrWhiteSpace(strPath))
            {
                return strPath;
            }
            strPath = strPath.Trim();
            if (Path.IsPathRooted(strPath) || string.IsNullOrWhiteSpace(Pdp.ProjectDirectory))
            {
                return strPath;
            }
            try
            {
                return Path.GetFullPath(Path.Combine(Pdp.ProjectDirectory, strPath));
            }
            catch
            {
                return strPath;
            }
        }

        public static void SetProjectFullPath(ProjectDetailsPortable Pdp, string strFullPath)
        {
            Pdp.SetProjectFullPath(strFullPath);
        }

        public static void SetDataRelativePath(ProjectDetailsPortable Pdp, string strPath)
        {
            Pdp.DataFullPath = SetRelativeToProject(Pdp, strPath);
        }

        public static string GetDataRelativePath(ProjectDetailsPortable Pdp)
        {
            return GetRelativeToProject(Pdp, Pdp.DataFullPath);
        }

        public static void SetQuotaRelativePath(ProjectDetailsPortable Pdp, string strPath)
        {
            Pdp.QuotaFullPath = SetRelativeToProject(Pdp, strPath);
        }

        public static string GetQuotaRelativePath(ProjectDetailsPortable Pdp)
        {
            return GetRelativeToProject(Pdp, Pdp.QuotaFullPath);
        }

        public static void SetTableRelativePath(ProjectDetailsPortable Pdp, string strPath)
        {
            Pdp.TablesFullPath = SetRelativeToProject(Pdp, strPath);
        }

        public static string GetTableRelativePath(ProjectDetailsPortable Pdp)
        {
            return GetRelativeToProject(Pdp, Pdp.TablesFullPath);
        }
    }
}
