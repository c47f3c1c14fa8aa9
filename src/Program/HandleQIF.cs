/*
 * Reads a QIF settings text file into a DetailsQIF by testing every line against known prefixes,
 * and joins each file name it finds to the QIF file's own folder. It then reads the serial file,
 * if that file exists, to set the next serial, and builds the partial file path from the main data
 * file's folder and the project name. A missing file returns null with no message. An empty file
 * or any exception shows a message box and returns null.
 */
using System;
using System.IO;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class HandleQIF
    {
        /// <summary>
        /// The DetailsQIF is created from the path before the existence check, so the file path is
        /// recorded in it whatever the file holds.
        /// </summary>
        public static DetailsQIF ReadFileQIF(string strFilePath)
        {
            DetailsQIF dqif = new DetailsQIF(strFilePath);
            try
            {
                if (!File.Exists(strFilePath))
                {
                    return null;
                }
                string strDir = Path.GetDirectoryName(strFilePath); // Know from file existence it will not error
                string[] lines = File.ReadAllLines(strFilePath);
                // Only the first line is checked, so a file that starts with a blank line is
                // rejected even when later lines hold settings.
                if (lines.Length == 0 || lines[0].Length <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + strFilePath,
                        AllTexts.INF_Banner_User, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return null;
                }
                // The prefix tests are separate ifs, not else-ifs, so a line can match more than
                // one. A later line with the same prefix overwrites an earlier value, and lines
                // that match nothing are ignored.
                for (int i = 0; i < lines.Length; i++)
                {
                    string strLine = lines[i];
                    if (strLine.StartsWith(QIFconstants.StrProjectFile))
                    {
                        // Path.Combine returns the second part unchanged when it is rooted, so
                        // absolute names in the file are kept as written.
                        dqif.StrProject = Path.Combine(strDir, strLine.Substring(QIFconstants.StrProjectFile.Length));
                    }
                    if (strLine.StartsWith(QIFconstants.StrInputType))
                    {
                        // The first match in the order Paper, CAPI, Telephone wins. If none of
                        // them is contained, Ittu keeps its earlier value.
                        if (strLine.Contains(QIFconstants.StrPaper))
                            dqif.Ittu = InputTypeToUse.Paper;
                        else if (strLine.Contains(QIFconstants.StrCAPI))
                            dqif.Ittu = InputTypeToUse.CAPI;
                        else if (strLine.Contains(QIFconstants.StrTelephone))
                            dqif.Ittu = InputTypeToUse.TelephoneFacilities;
                    }
                    if (strLine.StartsWith(QIFconstants.StrTitle)) 
                        dqif.StrTitle = strLine.Substring(QIFconstants.StrTitle.Length);
                    if (strLine.StartsWith(QIFconstants.StrMainDataFile))
                    {
                        dqif.StrMain = Path.Combine(strDir, strLine.Substring(QIFconstants.StrMainDataFile.Length));
                    }
                    // The flag can only be set to true here, so any one matching line that ends
                    // with the yes text turns it on for good.
                    if (strLine.StartsWith(QIFconstants.StrHasSample) && strLine.EndsWith(QIFconstants.StrYes))
                        dqif.HasSample = true;
                    if (strLine.StartsWith(QIFconstants.StrSampleFile))
                    {
                        dqif.StrSample = Path.Combine(strDir, strLine.Substring(QIFconstants.StrSampleFile.Length));
                    }
                    if (strLine.StartsWith(QIFconstants.StrHasQuotas) && strLine.EndsWith(QIFconstants.StrYes))
                        dqif.HasQuota = true;
                    if (strLine.StartsWith(QIFconstants.StrQuotaFile))
                    {
                        dqif.StrQuota = Path.Combine(strDir, strLine.Substring(QIFconstants.StrQuotaFile.Length));
                    }
                    // Both tests run, so a line that contains both texts ends as Remember.
                    if (strLine.StartsWith(QIFconstants.StrSerialMethod))
                    {
                        if (strLine.Contains(QIFconstants.StrIssue))
                            dqif.Its =InputTypeSerial.Issue;
                        if (strLine.Contains(QIFconstants.StrRemember))
                            dqif.Its = InputTypeSerial.Remember;
                    }
                    if (strLine.StartsWith(QIFconstants.StrSerialFile))
                    {
                        dqif.StrSerial = Path.Combine(strDir, strLine.Substring(QIFconstants.StrSerialFile.Length));
                    }
                    // The line must start with the location prefix and contain the local text
                    // anywhere after it.
                    if (strLine.StartsWith(QIFconstants.StrInputLocation) && strLine.Contains(QIFconstants.StrLocal))
                        dqif.HasFullPathNames = true;
                    if (strLine.StartsWith(QIFconstants.StrLogUsage) && strLine.EndsWith(QIFconstants.StrYes))
                        dqif.LogUsage = true;
                }
                // Get the last serial used and hence the next serial to use...
                if (File.Exists(dqif.StrSerial))
                {
                    // The whole serial file is read as one string, and the prefix must sit at its
                    // very start. File.Exists returns false for a null StrSerial, so this block is
                    // skipped when no serial line was found.
                    string strListSerials = File.ReadAllText(dqif.StrSerial);
                    if (!string.IsNullOrEmpty(strListSerials))
                    {
                        if (strListSerials.StartsWith(QIFconstants.StrLastSerialUsed))
                        {
                            // long.TryParse allows whitespace at either end, so a trailing newline
                            // still parses. For example, the prefix followed by 41 sets NextSerial
                            // to 42. If parsing fails, NextSerial is left unchanged.
                            if (long.TryParse(strListSerials.Substring(QIFconstants.StrLastSerialUsed.Length),
                                out long iv))
                                dqif.NextSerial = iv + 1;
                        }
                        else if (strListSerials.StartsWith(QIFconstants.StrLastIssuedSerial))
                        {
                            if (long.TryParse(strListSerials.Substring(QIFconstants.StrLastIssuedSerial.Length), 
                                out long iv))
                                dqif.NextSerial = iv + 1;
                        }
                    }
                }
                // Partial file goes beside the main data file when there is one...
                string strPath = strDir;
                // With a main file such as D:\data\main.dat and a project C:\q\Survey.prj, the
                // partial path becomes D:\data\Survey Partial.asc.
                if (!string.IsNullOrWhiteSpace(dqif.StrMain))
                    strPath = Path.GetDirectoryName(dqif.StrMain);
                // When StrProject was never set, this gives null, and the name becomes just "
                // Partial.asc".
                string strChanger = Path.GetFileNameWithoutExtension(dqif.StrProject);
                dqif.StrPartial = Path.Combine(strPath, strChanger + " Partial.asc");

                return dqif;
            }
            catch (Exception exc)
            {
                // Any exception, including an I/O failure, is shown under the system banner and
                // falls through to return null.
                System.Windows.Forms.MessageBox.Show(exc.Message,
                    AllTexts.INF_Banner_System, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            return null;
        }
    }
}
