using System;
using System.Collections.Generic;
using System.IO;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;

namespace VeldaTro.Britenix.Portable.Library
{
    public class HandleFTPS
    {
        #region FTPS support
        /// <summary>
        /// Check specific FTPS file upload and show message box about success
        /// </summary>
        /// <param name="strExtension">The extension of the files to list</param>
        /// <param name="strPurpose">Just to inform the user why it's there</param>
        /// <param name="strUrl"></param>
        /// <param name="strUser"></param>
        /// <param name="strPass"></param>
        /// <returns></returns>
        public static bool FtpsCheckSiteAccess(string strExtension, string strPurpose, string strUrl, string strUser, string strPass)
        {
            // A null list means the connection or listing failed and the error was already shown.
            // An empty list still counts as success, with a total of 0.
            List<string> strList = FtpsGetSiteList(strExtension, strPurpose, strUrl, strUser, strPass);
            if (strList == null)
            {
                MessageBox.Show(strPurpose + " site check failed", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            MessageBox.Show(strPurpose + " site details OK" + Environment.NewLine + "Total " + strExtension + " files on site = " + strList.Count.ToString(), AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return true;
        }// end check

        /// <summary>
        /// Get background FTPS site file list to alert user to success (or not). 
        /// Don't download the file
        /// </summary>
        public static List<string> FtpsGetSiteList(string strExtension, string strPurpose, string strUrl, string strUser, string strPass)
        {
            // Stays null only when the outer catch returns early; otherwise it is filled from the
            // listing below.
            List<string> strList = null;
            try
            {
                string strTest;
                if (strUrl.StartsWith("ftp://"))
                {
                    strTest = strUrl.Substring(6);
                }
                else
                {
                    strTest = strUrl;
                }
                // get a list of files and directories in the working folder
                FluentFTP.FtpListItem[] files = new FluentFTP.FtpListItem[0];
                // Set only when the first listing succeeds. Errors from AutoConnect are not caught
                // by the inner try, so they go straight to the outer catch.
                bool okay = false;
                using (FluentFTP.FtpClient conn = new FluentFTP.FtpClient(strTest, strUser, strPass))
                {
                    conn.Config.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;              // enable explicit FTP over TLS encryption
                    conn.AutoConnect();
                    // "." keeps the directory the server logged in to, so listings and transfers
                    // are relative to it.
                    conn.SetWorkingDirectory(".");
                    try
                    {
                        // NoPath returns bare names. A failure here is swallowed so that the
                        // second attempt below can run.
                        files = conn.GetListing("", FluentFTP.FtpListOption.NoPath);
                        okay = true;
                    }
                    catch
                    {
                    }
                }
                // Retries on a new connection, because the first one has already been disposed.
                // UseStat asks for the listing through the STAT command. An exception here reaches
                // the outer catch and yields null.
                if (!okay)
                {
                    using (FluentFTP.FtpClient conn = new FluentFTP.FtpClient(strTest, strUser, strPass))
                    {
                        conn.Config.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;              // enable explicit FTP over TLS encryption
                        conn.AutoConnect();
                        conn.SetWorkingDirectory(".");
                        files = conn.GetListing("", FluentFTP.FtpListOption.NoPath | FluentFTP.FtpListOption.UseStat);
                        okay = true;
                    }
                }
                if (okay)
                {
                    strList = new List<string>();
                    foreach (FluentFTP.FtpListItem item in files)
                    {
                        // A blank extension keeps every entry, directories included. Otherwise the
                        // match ignores case and includes the dot that Path.GetExtension returns:
                        // ".csv" matches "DATA.CSV", but "csv" matches nothing.
                        if (string.IsNullOrWhiteSpace(strExtension) || string.Compare(Path.GetExtension(item.Name), strExtension, true) == 0)
                        {
                            strList.Add(item.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The inner exception is shown in full as a second box when there is one. Null
                // then tells FtpsCheckSiteAccess that the check failed.
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return null;
            }
            return strList;
        }// end ftps get list of files

        /// <summary>
        /// Background FTPS file upload
        /// </summary>
        public static bool FtpsUploadFile(string strFullFile, string strUrl, string strUser, string strPass)
        {
            // Only the file name is sent, so "C:\proj\out.csv" arrives as "out.csv" in the login
            // directory, and the local folders are dropped.
            string strSmallFile = Path.GetFileName(strFullFile);
            try
            {
                // The whole file is read into memory before connecting. A missing or locked local
                // file therefore fails before any network call.
                byte[] bytes = File.ReadAllBytes(strFullFile);
                string strTest;
                if (strUrl.StartsWith("ftp://"))
                {
                    strTest = strUrl.Substring(6);
                }
                else
                {
                    strTest = strUrl;
                }
                using (FluentFTP.FtpClient conn = new FluentFTP.FtpClient(strTest, strUser, strPass))
                {
                    conn.Config.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;
                    conn.AutoConnect();
                    conn.SetWorkingDirectory(".");
                    // Overwrite replaces a remote file of the same name instead of failing.
                    conn.UploadBytes(bytes, strSmallFile, FluentFTP.FtpRemoteExists.Overwrite);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Ends the error reporting, so one failure can show up to three boxes.
                MessageBox.Show("FTPS file upload failed", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }// end ftps upload

        /// <summary>
        /// Background FTPS file download
        /// </summary>
        public static bool FtpsDownloadFile(string strFullFile, string strUrl, string strUser, string strPass)
        {
            // Used as the remote name and in the error messages, while strFullFile stays the local
            // destination.
            string strSmallFile = Path.GetFileName(strFullFile);
            try
            {
                string strTest;
                if (strUrl.StartsWith("ftp://"))
                {
                    strTest = strUrl.Substring(6);
                }
                else
                {
                    strTest = strUrl;
                }
                using (FluentFTP.FtpClient conn = new FluentFTP.FtpClient(strTest, strUser, strPass))
                {
                    conn.Config.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;	// enable explicit FTP over TLS encryption
                    conn.AutoConnect();
                    conn.SetWorkingDirectory(".");

                    // The remote name is the local file name taken from strFullFile, fetched from
                    // the working directory into the full local path. A local file of that name is
                    // overwritten, and verification is turned off.
                    FluentFTP.FtpStatus fRes = conn.DownloadFile(strFullFile, strSmallFile, FluentFTP.FtpLocalExists.Overwrite, FluentFTP.FtpVerify.None);
                    // Any status other than Success, such as a skipped or failed transfer, is
                    // reported and gives false. Leaving the using block still disposes the
                    // connection.
                    if (fRes != FluentFTP.FtpStatus.Success)
                    {
                        MessageBox.Show("FTPS file download problem: " + strSmallFile, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                MessageBox.Show("FTPS file download failed: " + strSmallFile, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }// end ftps download
        #endregion FTPS
    }// end class
}
