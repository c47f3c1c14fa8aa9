/*
 * Lets the user pick a file, reads all of its bytes and reports the detected encoding in an
 * information message box. CheckEncoding.CheckFileBOM runs first, and a found BOM decides the
 * result. Only without a BOM does CheckEncoding.AreBytesUTF8 run, which also reports through an
 * out flag whether the bytes were ASCII only. Each outcome shows its own message and returns. Any
 * exception is shown as an error message instead of propagating.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using Microsoft.Win32;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    //**********************************CodeFileEncoding***************************************
    class CodeFileEncoding
    {

        public static void CheckFileEncoding(Companion mainClass)
        {
            try
            {
                string strFileName = "";
                // Configure open file dialog box
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Title = AllTexts.INF_Open_Data;
                dlg.InitialDirectory = mainClass.GetProjectDirectory();
                dlg.AddExtension = true;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.ValidateNames = true;
                dlg.RestoreDirectory = true;

                // Show open file dialog box
                Nullable<bool> result = dlg.ShowDialog();

                // Process open file dialog box results
                if (result != true)
                {
                    // Cancelling or closing the dialog gives a result other than true, so nothing
                    // is read and no message appears.
                    return;
                }

                // Open document
                strFileName = dlg.FileName;

                // The whole file is loaded into memory, and the same array and length feed both
                // encoding checks.
                byte[] fileBytes = File.ReadAllBytes(strFileName);

                string BomEncodingValue;
                int parseBoMReturn;
                CheckEncoding.CheckFileBOM(fileBytes, fileBytes.Length, out parseBoMReturn, out BomEncodingValue);

                // A positive return means a BOM was recognised, so the UTF-8 test is skipped and
                // the BOM result is final.
                if (parseBoMReturn > 0)
                {
                    MessageBox.Show(strFileName + Environment.NewLine + "Has a BOM, encoding is " + BomEncodingValue, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                bool bAsciiOnly;
                bool isUtf8 = CheckEncoding.AreBytesUTF8(fileBytes, fileBytes.Length, out bAsciiOnly);

                if (isUtf8)
                {
                    MessageBox.Show(strFileName + Environment.NewLine + (@"Has no BOM, encoding is UTF-8").ToString(),
                    AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);

                    // The extension is trimmed and lower-cased before comparing, so "Data.UNI"
                    // yields ".uni" and gets no second message.
                    if (System.IO.Path.GetExtension(strFileName).Trim().ToLower() != ".uni")
                    {
                        MessageBox.Show((@"If this is not a binary data file, please rename the file extension to .uni"),
                        AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    return;
                }
                // This is reached only when AreBytesUTF8 returned false but still set the
                // ASCII-only flag.
                if (bAsciiOnly)
                {

                    MessageBox.Show(strFileName + Environment.NewLine + (@"Encoding is ASCII (can also be treated as UTF-8)").ToString(),
                    AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


                // This is the fallback when no BOM was found, the UTF-8 test failed and the
                // ASCII-only flag was not set.
                MessageBox.Show(strFileName + Environment.NewLine + (@"Has no BOM, encoding is ASCII, language not determined").ToString(),
               AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
                return;

            }
            catch (Exception error)
            {
                // Failures such as an unreadable file in ReadAllBytes end here with the exception
                // text.
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
