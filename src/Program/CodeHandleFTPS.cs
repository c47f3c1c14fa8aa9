using System;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using FluentFTP;

namespace VeldaTro.Britenix.Program
{
    class CodeHandleFTPS
    {
        /// <summary>
        /// Returns true whenever a listing came back, even an empty one; strPurpose only labels the
        /// messages. On failure the user sees the errors from FtpsGetSiteList and then this summary
        /// box.
        /// </summary>
        static internal bool FtpsCheckSiteAccess(string strExtension, string strPurpose, string strUrl, string strUser, string strPass)
        {
            List<string> filenames = FtpsGetSiteList(strExtension, strPurpose, strUrl, strUser, strPass);
            if (filenames == null)
            {
                MessageBox.Show(strPurpose + " site check failed", Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // The count is of matching names: with strExtension ".xml" and a site holding a.xml,
            // b.XML and c.txt, it reports 2.
            MessageBox.Show(strPurpose + " site details OK" + Environment.NewLine + "Total " + strExtension + " files on site = " + filenames.Count.ToString(), 
                Portable.Library.AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return true;
        }

        /// <summary>
        /// Returns null after showing the error when a step throws. Otherwise it returns a list,
        /// possibly empty, of entry names whose extension equals strExtension ignoring case; a
        /// null, empty or whitespace strExtension keeps every entry.
        /// </summary>
        static internal List<string> FtpsGetSiteList(string strExtension, string strPurpose, string strUrl, string strUser, string strPass)
        {
            List<string> lstFTPfiles = null;
            try
            {
                string strUrlCleaned;
                if (strUrl.StartsWith("ftp://"))
                    strUrlCleaned = strUrl.Substring(6);
                else
                    strUrlCleaned = strUrl;
                FtpListItem[] filenames = new FtpListItem[0];

                // blnDone records whether the first listing worked; the second attempt runs only
                // when it did not.
                bool blnDone = false;
                using (var client = new FtpClient(strUrlCleaned, strUser, strPass))
                {
                    client.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;
                    client.DataConnectionType = FtpDataConnectionType.AutoPassive;
                    client.ConnectTimeout = 20000;
                    client.Connect();
                    client.SetWorkingDirectory(".");
                    // Only the listing is guarded here: a failure in Connect or
                    // SetWorkingDirectory goes straight to the outer catch, so no second attempt
                    // is made.
                    try
                    { 
                        filenames = client.GetListing("", FtpListOption.ForceList);
                        blnDone = true;
                    }
                    catch {
                        // The error is dropped so the listing can be tried again on a fresh
                        // connection.
                        ;
                    }
                }

                if(!blnDone)
                {
                    // The retry adds NoPath to the listing options; if it throws as well, the
                    // outer catch shows that error and returns null.
                    using (var client = new FtpClient(strUrlCleaned, strUser, strPass))
                    {
                        client.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;
                        client.DataConnectionType = FtpDataConnectionType.AutoPassive;
                        client.ConnectTimeout = 20000;
                        client.Connect();
                        client.SetWorkingDirectory(".");
                        filenames = client.GetListing("", FtpListOption.ForceList | FtpListOption.NoPath);
                        blnDone = true;
                    }
                }

                if (blnDone)
                {
                    lstFTPfiles = new List<String>();
                    foreach (FtpListItem str in filenames)
                    {
                        // Path.GetExtension keeps the dot, so strExtension must include it: ".csv"
                        // matches "data.CSV", but "csv" matches nothing.
                        if (string.IsNullOrWhiteSpace(strExtension) || string.Compare(Path.GetExtension(str.Name), strExtension, true) == 0)
                            lstFTPfiles.Add(str.Name);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                    MessageBox.Show(e.InnerException.ToString(), Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return lstFTPfiles;
        }

        /// <summary>
        /// Reads the whole local file into memory, then writes it to the current remote directory
        /// under its file name, replacing any file of that name. Returns true on success; any
        /// exception inside the try shows up to three message boxes and returns false.
        /// </summary>
        static internal bool FtpsUploadFile(string strFullFile, string strUrl, string strUser, string strPass)
        {
            // For example "C:\data\out.xml" gives "out.xml".
            string strRemoteFile = Path.GetFileName(strFullFile);

            try
            {
                byte[] strFileData = File.ReadAllBytes(strFullFile);

                string strUrlCleaned;
                if (strUrl.StartsWith("ftp://"))
                    strUrlCleaned = strUrl.Substring(6);
                else
                    strUrlCleaned = strUrl;
                using (var client = new FtpClient(strUrlCleaned, strUser, strPass))
                {
                    client.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;
                    client.DataConnectionType = FtpDataConnectionType.AutoPassive;
                    client.UploadDataType = FtpDataType.Binary;
                    client.SocketKeepAlive = true;
                    client.ConnectTimeout = 20000;

                    client.Connect();
                    client.SetWorkingDirectory(".");
                    // The last argument false means no remote directories are created for the
                    // path.
                    client.UploadBytes(strFileData, strRemoteFile, FtpRemoteExists.Overwrite, false);
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                    MessageBox.Show(e.InnerException.ToString(), Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                MessageBox.Show("FTPS file upload failed", Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// strFullFile is both the local destination and, through its file name, the remote source
        /// in the current directory; an existing local file is overwritten.
        /// </summary>
        static internal bool FtpsDownloadFile(string strFullFile, string strUrl, string strUser, string strPass)
        {
            string strRemoteFile = Path.GetFileName(strFullFile);
            try
            {
                string strUrlCleaned;
                if (strUrl.StartsWith("ftp://"))
                    strUrlCleaned = strUrl.Substring(6);
                else
                    strUrlCleaned = strUrl;
                using (var client = new FtpClient(strUrlCleaned, strUser, strPass))
                {
                    client.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;
                    client.DataConnectionType = FtpDataConnectionType.AutoPassive;
                    client.DownloadDataType = FtpDataType.Binary;
                    client.SocketKeepAlive = true;
                    client.ConnectTimeout = 20000;
                    client.RetryAttempts = 2;

                    client.Connect();
                    client.SetWorkingDirectory(".");
                    // A non-success status shows its own message and returns false without
                    // throwing, and the using block still disposes the client. FtpVerify.None
                    // means the download is not checked after transfer.
                    if(client.DownloadFile(strFullFile, strRemoteFile, FtpLocalExists.Overwrite, FtpVerify.None) != FtpStatus.Success)
                    {
                        MessageBox.Show("FTPS file download problem: " + strRemoteFile, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                    MessageBox.Show(e.InnerException.ToString(), Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                MessageBox.Show("FTPS file download failed: " + strRemoteFile, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
    }
}
