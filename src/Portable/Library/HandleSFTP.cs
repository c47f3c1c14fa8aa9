using Renci.SshNet;
using Renci.SshNet.Sftp;
using System;
using System.Collections.Generic;
using System.IO;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// SFTP helpers over SSH.NET with password login. Each method connects separately and shows
    /// errors in message boxes.
    /// </summary>
    public class HandleSFTP
    {
        #region SFTP support

        /// <summary>
        /// Check specific SFTP upload and show message box about success.
        /// If the file name contains folders, they should be added to the URL path
        /// or expected in folder strPath
        /// </summary>
        /// <param name="strExtension">The extension of the files to list</param>
        /// <param name="strPurpose">Just to inform the user why it's there</param>
        /// <param name="strUrl"></param>
        /// <param name="strUser"></param>
        /// <param name="strPass"></param>
        /// <param name="strFolder"></param>
        /// <returns></returns>
        public static bool SftpCheckSiteAccess(string strExtension, string strPurpose, string strUrl, string strUser, string strPass, string strFolder)
        {
            // The folder is created, or confirmed, before listing, so the check fails early with
            // the folder error if it cannot be made.
            if (!string.IsNullOrWhiteSpace(strFolder))
            {
                if (!SftpCreateFolder(strUrl, strUser, strPass, strFolder))
                {
                    return false;
                }
            }
            // SftpGetSiteList returns null after a connection error, so the failure branch below
            // reports it.
            List<string> fileList = SftpGetSiteList(strExtension, strPurpose, strUrl, strUser, strPass, strFolder);
            if (fileList == null)
            {
                MessageBox.Show(strPurpose + " SFTP site check failed", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            MessageBox.Show(strPurpose + " SFTP site details OK" + Environment.NewLine + "Total " + strExtension + " files on site = " + fileList.Count.ToString(), AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return true;
        }

        /// <summary>
        /// List the files with the given extension in a folder, calling itself
        /// for each sub-folder found.
        /// </summary>
        /// <param name="strExtension"></param>
        /// <param name="strFolder"></param>
        /// <param name="client"></param>
        /// <param name="files"></param>
        private static void ListDirectory(string strExtension, string strFolder, SftpClient client, ref List<string> files)
        {
            try
            {
                // A blank folder lists the login directory. A relative folder is listed from the
                // login directory, like the ./ paths used by upload and folder creation.
                string strDir = strFolder;
                if (string.IsNullOrWhiteSpace(strFolder))
                {
                    strDir = ".";
                }
                else if (strFolder[0] != '/')
                {
                    strDir = "./" + strFolder;
                }
                var directoryContent = client.ListDirectory(strDir);
                foreach (var item in directoryContent)
                {
                    SftpFile sftpFile = (SftpFile)item;
                    // Dot entries are skipped so the recursion never climbs back to the parent or
                    // loops on the current folder.
                    if (!(sftpFile.Name == ".") && !(sftpFile.Name == "..") && !(sftpFile.Name == @"\.."))
                    {
                        // Sub-folders are searched recursively, and full remote paths are
                        // collected. A folder that cannot be listed shows a message but keeps the
                        // files already found.
                        if (sftpFile.IsDirectory && sftpFile.FullName != strDir)
                        {
                            //need to dig deeper to list files
                            ListDirectory(strExtension, sftpFile.FullName, client, ref files);
                        }
                        else if (string.Compare(Path.GetExtension(sftpFile.Name), strExtension, true) == 0)
                        {
                            files.Add(sftpFile.FullName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Directory list" + Environment.NewLine + e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return;
            }
        }// end list directory

        /// <summary>
        /// Get background SFTP site file list to alert user to success (or not). 
        /// Don't download the file. Include sub-folders if any.
        /// </summary>
        public static List<string> SftpGetSiteList(string strExtension, string strPurpose, string strUrl, string strUser, string strPass, string strFolder)
        {
            List<string> files = new List<string>();
            try
            {
                using (var client = new SftpClient(SftpRemoveFront(strUrl), strUser, strPass))
                {
                    TrustKnownHost(client);
                    client.Connect();
                    ListDirectory(strExtension, strFolder, client, ref files);
                    client.Disconnect();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(strPurpose + Environment.NewLine + e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return null;
            }
            return files;
        }// end Sftp get list of files

        /// <summary>
        /// Checks the server's host key before the password is sent. The first key that a host
        /// shows is kept in the file KnownHosts in the user settings folder; a later connection to
        /// that host that shows another key of the same type is refused.
        /// </summary>
        internal static void TrustKnownHost(SftpClient client)
        {
            client.HostKeyReceived += (sender, e) =>
            {
                string strFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AllTexts.CON_Author_Name, "KnownHosts");
                string strHost = client.ConnectionInfo.Host + ":" + client.ConnectionInfo.Port + " " + e.HostKeyName + " ";
                string strKey = Convert.ToBase64String(e.HostKey);
                if (File.Exists(strFile))
                {
                    foreach (string strLine in File.ReadAllLines(strFile))
                    {
                        if (strLine.StartsWith(strHost))
                        {
                            e.CanTrust = strLine == strHost + strKey;
                            return;
                        }
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                File.AppendAllText(strFile, strHost + strKey + Environment.NewLine);
            };
        }

        /// <summary>
        /// Remove part of url not needed in .net connection routine
        /// </summary>
        internal static string SftpRemoveFront(string strUrl)
        {
            if (strUrl.StartsWith("ftp://"))
            {
                return strUrl.Substring(6);
            }
            else if (strUrl.StartsWith("sftp://"))
            {
                return strUrl.Substring(7);
            }
            else
            {
                return strUrl;
            }
        }// end remove wrappers

        /// <summary>
        /// Background SFTP file upload - check FTPS file (relative path) or SFTP file name (full file path) for correct destination
        /// </summary>
        public static bool SftpUploadFile(string strFullFileLocal, string strUrl, string strUser, string strPass, string strFolder)
        {
            // The remote path is relative to the login directory, with strFolder placed between
            // when it is given.
            string strFile = "./" + Path.GetFileName(strFullFileLocal);
            if (!string.IsNullOrWhiteSpace(strFolder))
            {
                strFile = "./" + strFolder + "/" + Path.GetFileName(strFullFileLocal);
            }
            try
            {
                using (var client = new SftpClient(SftpRemoveFront(strUrl), strUser, strPass))
                {
                    TrustKnownHost(client);
                    client.Connect();
                    FileStream fs1 = new FileStream(strFullFileLocal, FileMode.Open, FileAccess.Read);
                    if (fs1 != null)
                    {
                        if (!string.IsNullOrWhiteSpace(strFolder))
                        {
                            // The folder is made over a second connection, and its result is
                            // ignored. If it fails, the upload below throws and is reported as
                            // failed.
                            SftpCreateFolder(strUrl, strUser, strPass, strFolder);
                        }
                        // An existing remote file is deleted first, so the upload replaces it.
                        if (client.Exists(strFile))
                        {
                            client.DeleteFile(strFile);
                        }
                        client.UploadFile(fs1, strFile);
                        fs1.Close();
                    }
                    client.Disconnect();
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                MessageBox.Show("SFTP file upload failed:" + Environment.NewLine + strFile, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
        }// end Sftp upload

        /// <summary>
        /// Create a folder on an SFTP site if not already there. Didn't work with
        /// /proj/data/test but does with data/test and finds proj/data
        /// </summary>
        /// <param name="strUrl"></param>
        /// <param name="strUser"></param>
        /// <param name="strPass"></param>
        /// <param name="strFolder">e.g data/archive and data in /proj, or proj/data in home dir, or test1/test2 in /data alone</param>
        /// <returns></returns>
        public static bool SftpCreateFolder(string strUrl, string strUser, string strPass, string strFolder)
        {
            // Only null skips creation. An empty or blank string goes on to the existence test.
            if (strFolder == null)
            {
                return true;// nothing to create needed for this project setup
            }
            bool blExists = false;
            try
            {
                using (var client = new SftpClient(SftpRemoveFront(strUrl), strUser, strPass))
                {
                    TrustKnownHost(client);
                    client.Connect();
                    if (client.Exists(strFolder))
                    {
                        blExists = true;
                    }
                    else
                    {
                        //create all folders first
                        string[] folders = strFolder.Split('/');
                        string fullFolder = ".";
                        for (int i = 0; i < folders.Length; i++)
                        {
                            fullFolder = fullFolder + "/" + folders[i];
                            if (!client.Exists(fullFolder))
                            {
                                client.CreateDirectory(fullFolder);
                            }
                        }

                        if (client.Exists(strFolder))
                        {
                            blExists = true;
                            // The created message is shown only when the folder was missing
                            // beforehand and exists afterwards.
                            MessageBox.Show("SFTP folder created" + Environment.NewLine + strFolder, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                    client.Disconnect();
                    return blExists;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                MessageBox.Show("SFTP data folder creation failed: " + strFolder, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }// end Sftp create folder

        /// <summary>
        /// Background SFTP file download - check FTPS file (relative path) or SFTP file name (full file path) for correct destination
        /// </summary>
        public static bool SftpDownloadFile(string strFullFileFTP, string strFullFileLocal, string strUrl, string strUser, string strPass)
        {
            try
            {
                using (var client = new SftpClient(SftpRemoveFront(strUrl), strUser, strPass))
                {
                    TrustKnownHost(client);
                    client.Connect();
                    // The remote file is checked before the local file is created or truncated.
                    // If the remote file does not exist, the local file is left as it was and
                    // false is returned.
                    if (!client.Exists(strFullFileFTP))
                    {
                        client.Disconnect();
                        MessageBox.Show("SFTP file download failed: " + strFullFileFTP, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                        return false;
                    }
                    FileStream fs1 = new FileStream(strFullFileLocal, FileMode.Create, FileAccess.Write);
                    if (fs1 != null)
                    {
                        if (client.Exists(strFullFileFTP))
                        {
                            client.DownloadFile(strFullFileFTP, fs1);
                        }
                        fs1.Close();
                    }
                    client.Disconnect();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                if (e.InnerException != null)
                {
                    MessageBox.Show(e.InnerException.ToString(), AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                MessageBox.Show("SFTP file download failed: " + strFullFileFTP, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }// end Sftp download
        #endregion SFTP
    }// end class
}
