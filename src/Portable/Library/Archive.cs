using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// This file implements various archiving routines that will allow the user to store old project files
    /// Note that they will NOT be included in the current project.
    /// </summary>
    public class Archive
    {
        /// <summary>
        /// Returns the archive path even if creating it failed, so callers can get a folder that
        /// does not exist.
        /// </summary>
        public static string GetArchiveFolder(ProjectDetailsPortable Pdp)
        {
            string archFolder = Path.Combine(Pdp.ProjectDirectory, AllTexts.CON_Archive_Folder); // Find or create the archive folder
            DirectoryInfo dir = new DirectoryInfo(archFolder);
            if (!dir.Exists)
            {
                try
                {
                    dir.Create();
                }
                catch (Exception ex)
                {
                    // Two message boxes: first the app's own text, then the system reason.
                    MessageBox.Show(AllTexts.ERR_Archive_Create, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            return archFolder;
        }

        /// <summary>
        /// Gives name_NNNN.ext with NNNN one more than the highest number found, e.g.
        /// report_0007.txt exists, so report_0008.txt.
        /// </summary>
        public static string GetArchiveFileName(string strPathArchive, string strFullPath)
        {
            // Make up the ASRS type destination file name
            string strExt = Path.GetExtension(strFullPath);
            string strWithoutExt = Path.GetFileNameWithoutExtension(strFullPath);

            // Compute the highest number so far in the Archive folder, then add 1 
            string[] allfiles = Directory.GetFiles(strPathArchive, strWithoutExt + "_*" + strExt);
            int highest = 0;
            foreach (var next in allfiles)
            {
                // Files whose suffix is not a whole number, like report_old.txt, are skipped.
                if (Int32.TryParse(Path.GetFileNameWithoutExtension(next).Remove(0, strWithoutExt.Length + 1), out int res))
                {
                    if (res > highest)
                    {
                        highest = res;
                    }
                }
            }
            // With no numbered files the first number is 1, shown as 0001.
            highest++;

            // Create the suggested archive file name
            string strSuggsted = strWithoutExt + "_" + highest.ToString("0000") + strExt;
            // Above 9999 the number just grows wider; the format only pads shorter numbers.
            return Path.Combine(strPathArchive, strSuggsted);
        }

    }
}
