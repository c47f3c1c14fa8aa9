/*
 * Lists, uploads and downloads files and creates a folder on an SFTP server through SSH.NET,
 * showing errors in message boxes and returning false or null to the caller. Each method opens its
 * own SftpClient on the address cleaned by SftpRemoveFront, passes it to
 * Portable.Library.HandleSFTP.TrustKnownHost before Connect, and disconnects when done. No state
 * is kept between calls. SftpCheckSiteAccess wraps SftpGetSiteList, which collects matching names
 * through the recursive ListDirectory starting from the login directory. Uploads go to an absolute
 * path under the local file's name, while downloads take the remote path as given.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace VeldaTro.Britenix.Program
{
    class CodeHandleSFTP
    {
        /// <summary>
        /// The single space passed as strFolderSFTP means ListDirectory descends only into a
        /// directory whose full name is exactly " ".
        /// </summary>
        static internal bool SftpCheckSiteAccess(string strExtension, string strPurpose, string strUrl, string strUser, string strPass)
        {
            List<string> filenames = SftpGetSiteList(strExtension, strPurpose, " ", strUrl, strUser, strPass);
            // SftpGetSiteList shows its error and returns null when it fails.
            if (filenames == null)
            {
                MessageBox.Show(strPurpose + " SFTP site check failed", Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            MessageBox.Show(strPurpose + " SFTP site details OK" + Environment.NewLine + "Total " + strExtension + " files on site = " + filenames.Count.ToString(),
                Portable.Library.AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return true;
        }
        /// <summary>
        /// Appends to files the full names of entries in dirName whose extension equals
        /// strExtension ignoring case, and recurses only into a directory whose FullName equals
        /// strFolderSFTP; other directories fall through to the extension test. An empty
        /// strExtension matches only names without an extension, since Path.GetExtension("notes")
        /// is "". In the FTPS listing, by contrast, an empty strExtension keeps every entry.
        /// </summary>
        static private void ListDirectory(string strExtension, string strFolderSFTP, SftpClient client, string dirName, ref List<string> files)
        {
            IEnumerable<SftpFile> results = client.ListDirectory(dirName);
            foreach (var result in results)
            {
                // Self and parent entries are skipped so they are neither counted nor followed.
                if (result.Name == "." || result.Name == ".." || result.Name == @"\..")
                    continue;
                // The comparison is exact and case-sensitive. Because the same strFolderSFTP is
                // passed down, subdirectories inside the matched folder have longer full names and
                // are not entered.
                if (result.IsDirectory && result.FullName == strFolderSFTP)
                {
                    ListDirectory(strExtension, strFolderSFTP, client, result.FullName, ref files);
                    continue;
                }
                if (string.Compare(Path.GetExtension(result.Name), strExtension, true) != 0)
                    continue;
                // Full names are stored, not the bare names that the FTPS listing returns.
                files.Add(result.FullName);
            }
            return;
        }

        /// <summary>
        /// On any exception the error is shown and null is returned, so a caller can tell a
        /// failure from an empty site.
        /// </summary>
        static internal List<string> SftpGetSiteList(string strExtension, string strPurpose, string strFolderSFTP, string strUrl, string strUser, string strPass)
        {
            // Starting with an empty list makes a site with no matches return an empty list rather
            // than null.
            List<string> lstSFTPfiles = new List<string>();
            try
            {
                using (var client = new Renci.SshNet.SftpClient(SftpRemoveFront(strUrl), strUser, strPass))
                {
                    Portable.Library.HandleSFTP.TrustKnownHost(client);
                    client.Connect();
                    // The walk starts at ".", the directory the login lands in.
                    ListDirectory(strExtension, strFolderSFTP, client, ".", ref lstSFTPfiles);
                    client.Disconnect();
                }
            }
            catch (Exception e)
            {
                // strPurpose heads the error so the user can tell which site failed.
                MessageBox.Show(strPurpose + Environment.NewLine + e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                    MessageBox.Show(e.InnerException.ToString(), Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
            return lstSFTPfiles;
        }

        static internal string SftpRemoveFront(string strUrl)
        {
            if (strUrl.StartsWith("ftp://"))
                return strUrl.Substring(6);
            if (strUrl.StartsWith("sftp://"))
                return strUrl.Substring(7);
            return strUrl;
        }

        /// <summary>
        /// Uploads into the remote root, first deleting any file of the same name, then shows
        /// whether the file was replaced or newly saved. Returns true only after the whole sequence
        /// completes; any exception shows up to three boxes and returns false.
        /// </summary>
        static internal bool SftpUploadFile(string strFullFile, string strUrl, string strUser, string strPass)
        {
            try
            {
                string strUrlRemote = SftpRemoveFront(strUrl);
                // "C:\out\a.xml" becomes "/a.xml", an absolute path, not relative to the login
                // directory the listing starts from.
                string strRemoteFile = @"/" + Path.GetFileName(strFullFile);
                bool blnExists = false;

                using (var client = new Renci.SshNet.SftpClient(strUrlRemote, strUser, strPass))
                {
                    Portable.Library.HandleSFTP.TrustKnownHost(client);
                    client.Connect();

                    FileStream fs = new FileStream(strFullFile, FileMode.Open, FileAccess.Read);
                    if (fs != null)
                    {
                        // blnExists records whether an older copy was removed, which only decides
                        // the wording of the final message.
                        if(client.Exists(strRemoteFile))
                        {
                            client.DeleteFile(strRemoteFile);
                            blnExists = true;
                        }
                        client.UploadFile(fs, strRemoteFile);
                        fs.Close();
                    }
                    client.Disconnect();
                }
                if (blnExists)
                    MessageBox.Show(Portable.Library.AllTexts.INF_File_Replaced + Environment.NewLine + strRemoteFile,
                        Portable.Library.AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                else
                    MessageBox.Show(Portable.Library.AllTexts.INF_File_Saved + Environment.NewLine + strRemoteFile,
                        Portable.Library.AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                    MessageBox.Show(e.InnerException.ToString(), Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                MessageBox.Show("SFTP file upload failed:" + Environment.NewLine + strFullFile, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// Returns true when strFolderSFTP already exists, with no message, or exists after
        /// CreateDirectory, with a message. Returns false when the folder is still missing after
        /// creation or on any exception.
        /// </summary>
        static internal bool SftpCreateFolder(string strFolderSFTP, string strUrl, string strUser, string strPass)
        {
            bool blnResult = false;
            try
            {
                using (var client = new Renci.SshNet.SftpClient(SftpRemoveFront(strUrl), strUser, strPass))
                {
                    Portable.Library.HandleSFTP.TrustKnownHost(client);
                    client.Connect();
                    if (client.Exists(strFolderSFTP))
                    {
                        blnResult = true;
                    }
                    else
                    {
                        client.CreateDirectory(strFolderSFTP);
                        if(client.Exists(strFolderSFTP))
                        {
                            blnResult = true;
                            MessageBox.Show("SFTP Data folder created" + Environment.NewLine + strFolderSFTP,
                                Portable.Library.AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                    client.Disconnect();
                    // Returning inside the using block still disposes the client.
                    return blnResult;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                    MessageBox.Show(e.InnerException.ToString(), Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                MessageBox.Show("SFTP data folder creation failed: " + strFolderSFTP, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// strFileSFTP is used as the remote path exactly as given. A missing remote file returns
        /// false without any message box, unlike a thrown error, which shows up to three.
        /// </summary>
        static internal bool SftpDownloadFile(string strFileSFTP, string strFullFile, string strUrl, string strUser, string strPass)
        {
            try
            {
                using (var client = new Renci.SshNet.SftpClient(SftpRemoveFront(strUrl), strUser, strPass))
                {
                    Portable.Library.HandleSFTP.TrustKnownHost(client);
                    client.Connect();
                    // The remote file is checked before FileMode.Create empties any local file.
                    // When the remote file is missing, the local file is left as it is and the
                    // method returns false.
                    if (!client.Exists(strFileSFTP))
                    {
                        client.Disconnect();
                        return false;
                    }
                    // FileMode.Create makes the local file or truncates an existing one before the
                    // download writes into it.
                    FileStream fs = new FileStream(strFullFile, FileMode.Create, FileAccess.Write);
                    if (fs != null)
                    {
                        client.DownloadFile(strFileSFTP, fs);
                        fs.Close();
                    }
                    client.Disconnect();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                    MessageBox.Show(e.InnerException.ToString(), Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                MessageBox.Show("SFTP file download failed: " + strFileSFTP, Portable.Library.AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            // Reached only after the download ran without throwing.
            return true;
        }


    }
}
