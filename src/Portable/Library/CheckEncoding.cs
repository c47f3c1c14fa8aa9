using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButton = System.Windows.Forms.MessageBoxButtons;
using MessageBoxImage = System.Windows.Forms.MessageBoxIcon;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace VeldaTro.Britenix.Portable.Library
{
    public class CheckEncoding
    {
        /// <summary>
        /// Check the encoding of the input data file. Mainly used to check MS Excel output data, which defaults to UTF16.
        /// </summary>
        /// <param name="Pdp"></param>
        public static void CheckFileEncoding(ProjectDetailsPortable Pdp)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog
                {
                    Title = AllTexts.INF_Open_Data,// "Open Data File"
                    InitialDirectory = Pdp.ProjectDirectory,
                    AddExtension = true,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    ValidateNames = true,
                    RestoreDirectory = true,
                    Multiselect = true
                };
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                string[] sFileNames = dlg.FileNames;
                StringBuilder sb = new StringBuilder();
                foreach (string sDataFile in sFileNames)
                {
                    byte[] result1 = File.ReadAllBytes(sDataFile);
                    // Only the display text is used; the BOM length and the enum value are
                    // discarded.
                    GetFileEncoding(sDataFile, out int _, out string sShow, out _);//ignore BOM - strange bytes count only
                    // One file gives a message box. Several files are gathered into a text file in
                    // the project folder, which is then opened with its associated program.
                    if (sFileNames.Length == 1)
                    {
                        MessageBox.Show(sDataFile + Environment.NewLine + "Encoding is " + sShow, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        sb.Append(sDataFile + ": Encoding is " + sShow + Environment.NewLine);
                    }
                }
                if (sFileNames.Length > 1)
                {
                    string strOutFile = System.IO.Path.Combine(Pdp.ProjectDirectory, "FileEncodingCheck.txt");
                    File.WriteAllText(strOutFile, sb.ToString());
                    // The path is quoted so the shell launch still works when it contains spaces.
                    _ = new Process { StartInfo = { FileName = "\"" + strOutFile + "\"" } }.Start();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }// end check

        /// <summary>
        /// Get the encoding from a text file
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="lengthBOM"></param>
        /// <param name="strShow"></param>
        /// <param name="idfe"></param>
        /// <returns></returns>
        public static Encoding GetFileEncoding(string strFile, out int lengthBOM, out string strShow, out InputDataFileEncoding idfe)
        {
            lengthBOM = 0;
            strShow = "";
            // These outputs stand when opening the file fails: system code page, no BOM, empty
            // display text.
            idfe = InputDataFileEncoding.Locale;
            try
            {
                // FileShare.ReadWrite lets the check run while another program still has the file
                // open for writing.
                FileStream fsToCheck = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                Encoding result = GetOpenFileEncoding(fsToCheck, out lengthBOM, out strShow, out idfe);
                fsToCheck.Close();
                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Reached only after an error message, so callers get the system code page rather than
            // an exception.
            return Encoding.Default;
        }// get file encoding

        /// <summary>
        /// Get a file encoding from an open file. Look for a BOM first, then use Determinant to see if can definitely be UTF8
        /// without BOM(which is the ideal) - otherwise, assume it's Default.
        /// Also we need a BOM WITHOUT even the XML declaration for UTF8
        /// and not UTF16/32 (actually > UTF7)
        /// </summary>
        /// <param name="fsCheck"></param>
        /// <param name="lengthBOM"></param>
        /// <param name="strShow"></param>
        /// <param name="idfe"></param>
        /// <returns></returns>
        public static Encoding GetOpenFileEncoding(FileStream fsCheck, out int lengthBOM, out string strShow, out InputDataFileEncoding idfe)
        {
            Encoding result = Encoding.UTF8;
            lengthBOM = 0;
            strShow = string.Empty;
            idfe = InputDataFileEncoding.UTF8;
            try
            {
                // The longest BOM is 4 bytes (UTF-32), so one 4-byte read covers every BOM tested.
                // len can be less than 4 for short files, and CheckFileBOM checks it before
                // indexing.
                byte[] data = new byte[4];//the largest BOM = 4 bytes
                int len = fsCheck.Read(data, 0, 4);
                // When no BOM is found, CheckFileBOM returns Encoding.Default and idfe Unknown.
                // Both are then overwritten by the content scan below, or left as the UTF8
                // defaults set above.
                result = CheckFileBOM(data, len, out lengthBOM, out idfe);
                if (lengthBOM > 0)
                {
                    strShow = result.EncodingName + " with BOM";//normally fine
                    // CheckFileBOM reports a UTF-8 BOM as plain UTF8, so it is changed to UTF8BOM
                    // here to let callers tell the two apart.
                    if (result == Encoding.UTF8)
                    {
                        idfe = InputDataFileEncoding.UTF8BOM;
                    }
                    // The position is rewound on every exit path, so the caller can read the
                    // stream from the start without seeking. The BOM bytes are not skipped, and
                    // lengthBOM tells the caller how many to skip.
                    fsCheck.Position = 0;
                    return result;
                }
                fsCheck.Position = 0;
                long FileSize = fsCheck.Length;
                int bytesToRead;//1Mb - or the whole file
                // Only the first 1 MB (1048576 bytes) is scanned. A 3 MB file is judged on its
                // first 1048576 bytes, and a 500-byte file on all 500.
                if (FileSize < 1048576)
                {
                    bytesToRead = (int)FileSize;
                }
                else
                {
                    bytesToRead = 1048576;
                }
                if (FileSize > 0)
                {
                    byte[] big_data = new byte[bytesToRead];
                    int big_len = fsCheck.Read(big_data, 0, bytesToRead);
                    if (FileSize > big_len)
                    {
                        // A character cut at the end of the scanned block is left out of the test
                        for (int k = 1; k <= 3 && k <= big_len; k++)
                        {
                            byte b = big_data[big_len - k];
                            if (b >= 0xC0)
                            {
                                int need = b >= 0xF0 ? 4 : (b >= 0xE0 ? 3 : 2);
                                if (need > k)
                                {
                                    big_len -= k;
                                }
                                break;
                            }
                            if (b < 0x80)
                            {
                                break;
                            }
                        }
                    }
                    if (AreBytesUTF8(big_data, big_len, out bool allsmall))
                    {
                        // A buffer that is valid UTF-8 but has no byte above 127 leaves the UTF8
                        // defaults and an empty strShow. This cannot happen in practice, because
                        // AreBytesUTF8 returns false whenever allsmall is true.
                        if (!allsmall)//All small countsas legitimate ASCII or DBCS and not UTF8 - unless BOM
                        {
                            result = Encoding.UTF8;
                            idfe = InputDataFileEncoding.UTF8;
                            strShow = result.EncodingName + " without BOM";
                        }
                    }
                    else
                    {
                        // An all-ASCII file falls to the system code page. Anything else that
                        // failed the UTF-8 test is labelled DBCS, but result keeps its UTF8
                        // default here.
                        if (allsmall)
                        {
                            result = Encoding.Default;
                            idfe = InputDataFileEncoding.Locale;
                            strShow = result.EncodingName + " (Only numbers and English found)".ToString();
                        }
                        else
                        {
                            idfe = InputDataFileEncoding.Locale;
                            strShow = "DBCS (language unknown)";
                        }
                    }
                }
                else
                {
                    // A zero-length file keeps result UTF8 and idfe UTF8; only the displayed text
                    // says it is unknown.
                    strShow = "Unknown, file is empty";
                }
                fsCheck.Position = 0;
                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return result;
        }// end open file encoding

        /// <summary>
        /// Check for a Byte Order Mark (BOM)
        /// </summary>
        /// <param name="BytesToCheck"></param>
        /// <param name="BytesLen"></param>
        /// <returns></returns>
        public static Encoding CheckFileBOM(byte[] BytesToCheck, int BytesLen, out int BOMLength, out InputDataFileEncoding idfe)
        {
            idfe = InputDataFileEncoding.Unknown;
            try
            {
                // The 4-byte UTF-32 marks are tested before the 2-byte UTF-16 ones. FF FE 00 00
                // starts with the UTF-16 LE mark FF FE and would otherwise be read as UTF-16.
                if (BytesLen >= 4 && BytesToCheck[0] == 0 && BytesToCheck[1] == 0 && BytesToCheck[2] == 0xFE && BytesToCheck[3] == 0xFF)
                {
                    BOMLength = 4; idfe = InputDataFileEncoding.UTF32BE;
                    // Both UTF-32 orders return Encoding.UTF32, which is little-endian. Only idfe
                    // records the big-endian case.
                    return Encoding.UTF32;
                }
                if (BytesLen >= 4 && BytesToCheck[0] == 0xFF && BytesToCheck[1] == 0xFE && BytesToCheck[2] == 0 && BytesToCheck[3] == 0)
                {
                    BOMLength = 4; idfe = InputDataFileEncoding.UTF32;
                    return Encoding.UTF32;
                }
                if (BytesLen >= 2 && BytesToCheck[0] == 0xFE && BytesToCheck[1] == 0xFF)
                {
                    BOMLength = 2; idfe = InputDataFileEncoding.UTF16BE;
                    return Encoding.BigEndianUnicode;
                }
                if (BytesLen >= 2 && BytesToCheck[0] == 0xFF && BytesToCheck[1] == 0xFE)
                {
                    BOMLength = 2; idfe = InputDataFileEncoding.UTF16;
                    return Encoding.Unicode;
                }
                if (BytesLen >= 3 && BytesToCheck[0] == 0xEF && BytesToCheck[1] == 0xBB && BytesToCheck[2] == 0xBF)
                {
                    BOMLength = 3; idfe = InputDataFileEncoding.UTF8;
                    return Encoding.UTF8;
                }
            }
            catch
            {
            }
            // Reached when no BOM matches, and also if indexing throws. BOMLength is always 0
            // here, and the result is the system default code page.
            BOMLength = 0;
            return Encoding.Default;
        }

        /// <summary>
        /// Determine the encoding
        /// </summary>
        /// <param name="BytesToCheck"></param>
        /// <param name="BytesLen"></param>
        /// <param name="allsmall"></param>
        /// <returns></returns>
        public static bool AreBytesUTF8(byte[] BytesToCheck, int BytesLen, out bool allsmall)
        {
            // Walks the bytes and returns true only when every byte above 127 starts a complete,
            // well-formed 2, 3 or 4 byte UTF-8 sequence and at least one such byte exists.
            // allsmall stays true when no byte above 127 is seen, and then the result is forced to
            // false.
            int moreBytes = 0;
            bool result = true;
            allsmall = true;
            for (int i = 0; i < BytesLen; i++)
            {
                // moreBytes counts continuation bytes already checked by the look-ahead, so they
                // are skipped rather than read again as lead bytes.
                if (moreBytes > 0)
                {
                    moreBytes--;
                    continue;
                }

                if (BytesToCheck[i] > 127)
                {
                    allsmall = false;
                    // code for two bytes utf-8           
                    if ((i < BytesLen - 1) && (BytesToCheck[i] >= 0xC2 && BytesToCheck[i] < 0xE0) && (BytesToCheck[i + 1] >= 0x80 && BytesToCheck[i + 1] < 0xC0))
                    {
                        moreBytes = 1; // need to look over one extra byte
                    }
                    // code for three bytes utf-8
                    else if ((i < BytesLen - 2) && (BytesToCheck[i] >= 0xE0 && BytesToCheck[i] < 0xF0) && (BytesToCheck[i + 1] >= 0x80 && BytesToCheck[i + 1] < 0xC0) && (BytesToCheck[i + 2] >= 0x80 && BytesToCheck[i + 2] < 0xC0))
                    {
                        moreBytes = 2; // need to look ahead by two extra bytes
                    }
                    // code for four bytes utf-8 
                    else if ((i < BytesLen - 3) && (BytesToCheck[i] >= 0xf0 && BytesToCheck[i] < 0xF5) && (BytesToCheck[i + 1] >= 0x80 && BytesToCheck[i + 1] < 0xC0) && (BytesToCheck[i + 2] >= 0x80 && BytesToCheck[i + 2] < 0xC0) && (BytesToCheck[i + 3] >= 0x80 && BytesToCheck[i + 3] < 0xC0))
                    {
                        moreBytes = 3;// need to look ahead by three extra bytes
                    }
                    else
                    {
                        // this is not valid utf-8, it is most likely in a legacy char set
                        // or even binary
                        result = false;
                        break;
                    }
                }
                //else it is okay because it is just a low ASCII char (0-127) -so we need to check if 128-255 match UTF8
            } // end the for-loop until end of bytes read
            // Pure 7-bit data is valid in UTF-8 and in most code pages alike, so it gives no
            // evidence either way and is reported as false.
            if (allsmall)
            {
                result = false;/// count as no information available
            }
            return result;
        }// end test utf8

        /// <summary>
        /// Test the validity of the last byte read as UTF8 (encodeAs = UTF8) or the
        /// wrong encoding
        /// </summary>
        /// <param name="encodeAs"></param>
        /// <param name="asBytes">Array of read bytes</param>
        /// <param name="pos">Current position in the array: a character if &lt; 127;otherwise look for sequential bytes if UTF8</param>
        /// <returns></returns>
        public static bool IsOKAsLastByte(Encoding encodeAs, byte[] asBytes, int pos)
        {
            try
            {
                // Reference comparison with the static Encoding.UTF8 instance. Any other UTF-8
                // Encoding object falls through to the final return true.
                if (encodeAs == Encoding.UTF8)
                {
                    if (asBytes[pos] < 0x7F)
                    {
                        return true;//< 127 always ok
                    }
                    else if (asBytes[pos] >= 0xC2 && asBytes[pos] < 0xF5)// could be start of two or more bytes sequence
                    {
                        return false;
                    }
                    else if (asBytes[pos] >= 0x80 && asBytes[pos] < 0xC0)// seems to be subsequent bytes in sequence
                    {
                        //got to check we are mid-way through valid UTF8 sequence of bytes
                        if (pos > 0 && asBytes[pos - 1] >= 0xC2 && asBytes[pos - 1] < 0xE0)
                        {
                            return true;//valid UTF8 byte
                        }
                        else if (pos > 1 && asBytes[pos - 2] >= 0xE0 && asBytes[pos - 2] < 0xF0)
                        {
                            return true;//valid UTF8 byte
                        }
                        else if (pos > 2 && asBytes[pos - 3] >= 0xF0 && asBytes[pos - 3] < 0xF5)
                        {
                            return true;
                        }
                        return false;
                    }
                }
                else if (encodeAs == Encoding.Default)
                {
                    // For the system code page, a last byte from 0x41 up to 0xFD counts as
                    // possibly the first half of a double-byte character.
                    if (asBytes[pos] >= 0x41 && asBytes[pos] < 0xFE)//starts multi-byte chars from an extended ANSI e.g Greek or any DBCS char
                    {
                        return false;
                    }
                    //otherwise probably okay with single char
                    return true;
                }
                //else we don't care so must be okay
            }
            catch (Exception)
            {
                throw;
            }

            return true;
        }// end is okay as last byte

        /// <summary>
        /// Get the System.Text.Encoding from an InputDataFileEncoding
        /// </summary>
        /// <param name="idfe"></param>
        /// <returns></returns>
        public static Encoding GetEncodingFromIdfe(InputDataFileEncoding idfe)
        {
            // Only UTF8, UTF8BOM and UTF16 get their own encoding. Every other value, including
            // the UTF-32 and big-endian ones, maps to the system code page.
            Encoding enc = Encoding.Default;
            if (idfe == InputDataFileEncoding.UTF8 || idfe == InputDataFileEncoding.UTF8BOM)
            {
                enc = Encoding.UTF8;
            }
            else if (idfe == InputDataFileEncoding.UTF16)
            {
                enc = Encoding.Unicode;
            }
            return enc;
        }// end get Encoding from Presented Encoding
    }
}
