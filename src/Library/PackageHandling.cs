/*
 * Opens a zip package, checks that it holds four required XML entries, and deserialises them into
 * project details, an input file definition, an AES-decrypted check record and input options.
 * ScanPackage runs first over every entry, turning images into bitmaps and copying video or music
 * entries to uniquely named temp files, and the lookup methods later search that part list by
 * original entry name. The check entry's key and IV are built by mixing bytes of the header's
 * stored key with the key and IV obtained for the project, so the project and header entries must
 * be read before the check entry. The caller owns the part list and frees its bitmaps and temp
 * files through DeletePackageTempFiles. Read failures are shown in a message box and come back as
 * false or null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;
using System.Xml.Serialization;

using VeldaTro.Britenix.Portable.Library;



namespace VeldaTro.Britenix.Library
{
    public class PackageHandling
    {
        /// <summary>
        /// Returns true only when all four XML entries deserialise; on a false return, outs already
        /// read keep their values, including a part list whose temp files still need
        /// DeletePackageTempFiles.
        /// </summary>
        public static bool ReadQPSMRinp(string sProjectToOpen, out ProjectDetailsPortable Pdp,
            out List<PackagePartInfo> ppiList, out InputFileDefinition ifd, out InputFileCheck ifc, out InputFileOptions ifo)
        {

            // Outs start null, so any still null after a false return were never reached.
            Pdp = null;
            ppiList = null;
            ifd = null;
            ifc = null;
            ifo = null;

            try
            {
                using (var fileStream = new FileStream(sProjectToOpen, FileMode.Open, FileAccess.Read))
                {
                    using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Read))
                    {
                        // A non-null list means all four required entry names were found, so the
                        // GetEntry calls below have entries to open.
                        ppiList = ScanPackage(archive);
                        if (ppiList == null)
                        {
                            return false;
                        }

                        try
                        {
                            using (StreamReader sr = new StreamReader(archive.GetEntry("ProjectMain.xml").Open()))
                            {
                                // The extra types from General.GetExtraTypes let the serializer
                                // handle member types it cannot discover from
                                // ProjectDetailsPortable alone.
                                XmlSerializer tempSerializer = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                                Pdp = (ProjectDetailsPortable)tempSerializer.Deserialize(sr);
                            }
                        }
                        catch (Exception exSpec)
                        {
                            MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            MessageBox.Show(AllTexts.ERR_File_Open + " Project details", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                        Pdp.SetTempValues();
                        Pdp.DataEntryOnly = true;
                        byte[] tempIv;
                        byte[] tempKey;
                        // Supplies the project's base key and IV; tempIv is then altered in place,
                        // while tempKey is only read from.
                        InputGeneral.GetInputInfo(Pdp, out tempKey, out tempIv);

                        try
                        {
                            using (StreamReader sr = new StreamReader(archive.GetEntry("InputFileHeader.xml").Open()))
                            {
                                XmlSerializer tempSerializer = new XmlSerializer(typeof(InputFileDefinition));
                                ifd = (InputFileDefinition)tempSerializer.Deserialize(sr);
                            }
                        }
                        catch (Exception exSpec)
                        {
                            MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            MessageBox.Show(AllTexts.ERR_File_Open + " Header details", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }

                        // ifd.Key needs to be saved away for subsequent deserialisation.
                        byte[] tempKey2 = (byte[])ifd.Key.Clone();
                        int icount = tempKey2.Length;
                        // The first offset is a byte of the cloned header key, picked by
                        // InputFileWhich[0] and reduced modulo InputFileWhich[1], so it depends on
                        // both the header and the project details.
                        int im = tempKey2[Pdp.InputFileWhich[0]] % Pdp.InputFileWhich[1];
                        // Every sixth position from im+1 gets the project key byte two places
                        // further on; e.g. with im = 1 and a 32-byte key, i runs 3, 9, 15, 21, 27,
                        // copying tempKey[4] to tempKey2[2], tempKey[10] to tempKey2[8] and so on.
                        for (int i = im + 2; i < icount - 3; i += 6)
                        {
                            tempKey2[i - 1] = tempKey[i + 1];
                        }
                        // This read comes after the loop, so it sees the mixed key; moving it
                        // earlier would derive a different IV and decryption would fail.
                        im = tempKey2[Pdp.InputFileWhich[2]] % Pdp.InputFileWhich[5];

                        // Swaps the IV bytes at im+1 and im+3.
                        byte tempSwap = tempIv[im + 1];
                        tempIv[im + 1] = tempIv[im + 3];
                        tempIv[im + 3] = tempSwap;
                        im = tempKey2[Pdp.InputFileWhich[4]] % Pdp.InputFileWhich[3];
                        // Overwrites one IV byte from the project key; an index past either array
                        // throws into the outer catch.
                        tempIv[im + 2] = tempKey[im + 14];

                        // The derived key and IV must match the configured sizes, or assigning
                        // them throws and the outer catch reports it.
                        AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider
                        {
                            KeySize = EntryConstants.KeySizePackage,
                            BlockSize = EntryConstants.BlockSizePackage,
                            Key = tempKey2,
                            IV = tempIv,
                            Padding = System.Security.Cryptography.PaddingMode.PKCS7
                        };

                        try
                        {
                            using (Stream sr = archive.GetEntry("InputFileCheck.xml").Open())
                            {
                                // The entry is stored encrypted; the serializer reads plaintext
                                // through the decryptor, and wrong key bytes or bad padding raise
                                // an exception that the catch below turns into false.
                                CryptoStream swIn = new CryptoStream(sr, aesAlg.CreateDecryptor(), CryptoStreamMode.Read);
                                XmlSerializer tempSerializer = new XmlSerializer(typeof(InputFileCheck));
                                ifc = (InputFileCheck)tempSerializer.Deserialize(swIn);
                            }
                        }
                        catch (Exception exSpec)
                        {
                            MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            MessageBox.Show(AllTexts.ERR_File_Open + " Check details", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }

                        try
                        {
                            using (StreamReader sr = new StreamReader(archive.GetEntry("InputFileOptions.xml").Open()))
                            {
                                XmlSerializer tempSerializer = new XmlSerializer(typeof(InputFileOptions), General.GetExtraTypes());
                                ifo = (InputFileOptions)tempSerializer.Deserialize(sr);
                            }
                            // An options file that names no destination is treated as FTP.
                            if (ifo.Diwt == DataInputWhereTo.NA)
                            {
                                ifo.Diwt = DataInputWhereTo.FTP;
                            }
                            // Options are attached and the file type is set only after the other
                            // three parts have loaded.
                            Pdp.ifo = ifo;
                            Pdp.ftiu = FileTypeInUse.QPSMRinput;
                        }
                        catch (Exception exSpec)
                        {
                            MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            MessageBox.Show(AllTexts.ERR_File_Open + " Options details", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }

                    }
                }

                return true;
            }
            catch (Exception exSpec)
            {
                MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// Reads only the options entry, without ScanPackage, so no temp files are created and the
        /// other entries are not required.
        /// </summary>
        public static bool ReadQPSMRinpOptions(string sProjectToOpen, out InputFileOptions ifo)
        {
            ifo = null;
            try
            {
                using (var fileStream = new FileStream(sProjectToOpen, FileMode.Open, FileAccess.Read))
                {
                    using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Read))
                    {
                        try
                        {
                            using (StreamReader sr = new StreamReader(archive.GetEntry("InputFileOptions.xml").Open()))
                            {
                                XmlSerializer tempSerializer = new XmlSerializer(typeof(InputFileOptions), General.GetExtraTypes());
                                ifo = (InputFileOptions)tempSerializer.Deserialize(sr);
                            }
                            // Same NA-to-FTP default as in the full read.
                            if (ifo.Diwt == DataInputWhereTo.NA)
                            {
                                ifo.Diwt = DataInputWhereTo.FTP;
                            }
                        }
                        catch (Exception exSpec)
                        {
                            MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            MessageBox.Show(AllTexts.ERR_File_Open + " Options details", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception exSpec)
            {
                MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// Builds one PackagePartInfo per entry and returns null, after a message, if any of the
        /// four required XML entries is absent or an entry fails to load.
        /// </summary>
        public static List<PackagePartInfo> ScanPackage(ZipArchive archive)
        {
            List<PackagePartInfo> ppiList = new List<PackagePartInfo>();
            bool bMainProject = false;
            bool bInputFileOptions = false;
            bool bFileDefinition = false;
            bool bInputFileCheck = false;
            try
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    PackagePartInfo ppi = new PackagePartInfo();
                    // Names are URL-unescaped before matching, so "a%20b.png" is stored and looked
                    // up as "a b.png".
                    ppi.StrName = Uri.UnescapeDataString(entry.Name);

                    if (ppi.StrName == "ProjectMain.xml")
                    {
                        ppi.PftType = PackageFileType.Project;
                        bMainProject = true;
                    }
                    else if (ppi.StrName == "InputFileOptions.xml")
                    {
                        ppi.PftType = PackageFileType.InputFileOptions;
                        bInputFileOptions = true;
                    }
                    else if (ppi.StrName == "InputFileHeader.xml")
                    {
                        ppi.PftType = PackageFileType.InputFileDefinition;
                        bFileDefinition = true;
                    }
                    else if (ppi.StrName == "InputFileCheck.xml")
                    {
                        ppi.PftType = PackageFileType.InputFileCheck;
                        bInputFileCheck = true;
                    }
                    else
                    {
                        // Path.GetExtension includes the leading dot, e.g. ".png", so the constant
                        // lists must hold extensions in that form.
                        string strExt = Path.GetExtension(ppi.StrName);
                        if (EntryConstants.PictureFileTypes.Contains(strExt))
                        {
                            ppi.PftType = PackageFileType.Image;
                            using (Stream temp = entry.Open())
                            {
                                // The bitmap stays in the list until DeletePackageTempFiles
                                // disposes it.
                                ppi.BitmapImage = (Bitmap)Image.FromStream(temp);
                            }
                        }
                        else if (EntryConstants.VideoFileTypes.Contains(strExt) || EntryConstants.MusicFileTypes.Contains(strExt))
                        {
                            ppi.PftType = PackageFileType.Video;
                            // A new GUID keeps names unique across entries and calls, and the
                            // original extension is kept on the temp file.
                            string strFile = Path.GetTempPath() + Guid.NewGuid().ToString() + Path.GetExtension(ppi.StrName);
                            using (Stream temp = entry.Open())
                            {
                                using (FileStream writeStream = File.OpenWrite(strFile))
                                {
                                    temp.CopyTo(writeStream);
                                }
                            }
                            // The temp path is what GetVideoFileName hands back and what
                            // DeletePackageTempFiles deletes.
                            ppi.StrTempName = strFile;
                        }
                    }
                    // Entries matching no rule are still listed, with PftType left at its default.
                    ppiList.Add(ppi);
                }

                // A repeated required name only sets its flag again; the check only needs each of
                // the four to appear once.
                if (!bMainProject || !bInputFileOptions || !bFileDefinition || !bInputFileCheck)
                {
                    MessageBox.Show(AllTexts.ERR_Missing_Part + "qpsmrinp", AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }
                return ppiList;
            }
            catch (Exception exSpec)
            {
                MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }

        /// <summary>
        /// Disposes each image's bitmap and deletes each video temp file, nulling them so a second
        /// call skips them; a null list does nothing.
        /// </summary>
        public static void DeletePackageTempFiles(List<PackagePartInfo> ppiList)
        {
            try
            {
                if (ppiList != null)
                {
                    foreach (PackagePartInfo ppi in ppiList)
                    {
                        if (ppi.PftType == PackageFileType.Image && ppi.BitmapImage != null)
                        {
                            ppi.BitmapImage.Dispose();
                            ppi.BitmapImage = null;
                        }
                        // Music entries were tagged Video in ScanPackage, so their temp files are
                        // deleted here too.
                        if (ppi.PftType == PackageFileType.Video && !String.IsNullOrWhiteSpace(ppi.StrTempName))
                        {
                            File.Delete(ppi.StrTempName);
                            ppi.StrTempName = null;
                        }
                    }
                }
            }
            catch (Exception exSpec)
            {
                MessageBox.Show(exSpec.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the temp file path of the first video or music part whose unescaped name matches
        /// exactly, or null when none does or the list is null or empty.
        /// </summary>
        public static string GetVideoFileName(List<PackagePartInfo> ppiList, string strOriginalFileName)
        {
            string strFile = null;
            if ((ppiList != null) && (ppiList.Count > 0))
            {
                foreach (PackagePartInfo ppi in ppiList)
                {
                    if (ppi.PftType == PackageFileType.Video && ppi.StrName == strOriginalFileName)
                    {
                        strFile = ppi.StrTempName;
                        break;
                    }
                }
            }
            return strFile;
        }

        /// <summary>
        /// Returns the bitmap held in the list itself, so it must not be used after
        /// DeletePackageTempFiles disposes it; null when no image name matches.
        /// </summary>
        public static Bitmap GetBitmapFileName(List<PackagePartInfo> ppiList, string strOriginalFileName)
        {
            Bitmap strFile = null;
            if ((ppiList != null) && (ppiList.Count > 0))
            {
                foreach (PackagePartInfo ppi in ppiList)
                {
                    if (ppi.PftType == PackageFileType.Image && ppi.StrName == strOriginalFileName)
                    {
                        strFile = ppi.BitmapImage;
                        break;
                    }
                }
            }
            return strFile;
        }
    }
}
