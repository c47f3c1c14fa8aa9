/*
 * Converts a fixed-format data file between record layouts and character encodings: .asc files are
 * handled byte by byte, .uni files as text, in locale, UTF-8 or UTF-16. Field start columns and
 * widths come from RawDataDetails.GetCharacterQuestionsList. Opening a file stores its path,
 * detected encoding, BOM length and layout in fields. Save and View both call SaveNewFile, which
 * takes the output choice from the radio buttons, asks for a target name and runs one of four
 * input/output branches. View then opens the result in a FormDataView and closes this window; with
 * no input chosen, both buttons do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VeldaTro.Britenix.Portable.Library;
using Microsoft.Win32;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Microsoft.Win32.SafeHandles;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfDataConvert : Window
    {
        private readonly ProjectDistinct pdMain;
        private readonly ProjectDetailsPortable Pdp;
        private readonly ProjectSettings psMain;
        private readonly Companion mainClass;
        /// <summary>
        /// Null means no input is chosen, and Save and View then return at once.
        /// </summary>
        private String strFileIn;
        /// <summary>
        /// Set by SaveNewFile to the path actually written; ButtonView opens it afterwards.
        /// </summary>
        private String strFileOut;
        /// <summary>
        /// These three are set together in OpenDataFile_Click and read by SaveNewFile: the decoding
        /// for the input, how many BOM bytes to skip in the byte-based branches, and whether the
        /// input is read as text lines.
        /// </summary>
        private Encoding encodingIn;
        private int lengthInBOM;
        private bool fileInIsUNI;

        /// <summary>
        /// Only builds the components; the full constructor chains to it before storing its
        /// arguments.
        /// </summary>
        public WpfDataConvert()
        {
            InitializeComponent();
        }

        public WpfDataConvert(Companion mainClassIn, ProjectDistinct pdMainIn, ProjectSettings psMainIn) : this()      // Constructor
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            // Help calls and the record length both come from the project held by pdMain.
            Pdp = pdMain.Pdp;
            psMain = psMainIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Attached on load, so every close, whichever button caused it, sets DialogResult to
            // false.
            Closing += Closing_Click;
            strFileIn = null;
            // Shows the name of Encoding.Default, which is what the locale output choices write.
            LabelLocale.Content = Encoding.Default.EncodingName;
         }

        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DialogResult = false;
        }

        private void OpenDataFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Title = AllTexts.INF_Open_Data,
                    InitialDirectory = mainClass.GetProjectDirectory(),
                    CheckFileExists = false,
                    CheckPathExists = true,
                    ValidateNames = true,
                    RestoreDirectory = true,
                    DefaultExt = "asc",
                    Filter = "fixed format data file|*.asc;*.uni"
            };
                // Cancelling clears the input path and labels, so a later Save or View does
                // nothing instead of reusing the earlier file.
                if (openFileDialog.ShowDialog() == false)
                {
                    strFileIn = null;
                    LabelPath.Content = "";
                    LabelName.Content = "";
                    LabelEncoding.Content = "";
                    return;
                }
                strFileIn = openFileDialog.FileName;
                LabelPath.Content = Path.GetDirectoryName(strFileIn);
                LabelName.Content = Path.GetFileName(strFileIn);
                // lengthInBOM receives the number of leading BOM bytes, which the byte-based
                // branches skip before the first record.
                encodingIn = CheckEncoding.GetFileEncoding(strFileIn, out lengthInBOM, out string encodingName, out var _);
                LabelEncoding.Content = encodingName;
                // The layout is decided by extension alone, ignoring case; any name not ending in
                // .uni is handled as ASC.
                fileInIsUNI = strFileIn.EndsWith(".UNI", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception error)
            {
                // Errors from the dialog or from encoding detection are reported, and the window
                // stays open.
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            if (strFileIn == null) return;
            // The window closes only when a file was written; cancelling the save dialog or
            // choosing no output keeps it open.
            if (SaveNewFile()) Close();
        }

        private void ButtonView_Click(object sender, RoutedEventArgs e)
        {
            if (strFileIn == null) return;
            if (SaveNewFile())
            {
                try
                {
                    DataEditChecks DecMain = DataGeneral.DataEditChecksNormal(pdMain.Pdp.RejectUnallocated);

                    InputWindowOptions Iwo = new InputWindowOptions(new InputFileOptions(DataInputType.MainOpenData), noParameters: true);
                    FormDataView fDataView = new FormDataView(mainClass, pdMain, Iwo, null, false, DecMain, false, false);
                    mainClass.AddOwnedForm(fDataView);
                    fDataView.Show();
                    // The converted file is loaded only after the view is shown, and this window
                    // closes once the load returns.
                    fDataView.FileToReadOpenDV(strFileOut);
                    Close();
                }
                catch (Exception error)
                {
                    MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Returns true only after writing the output and reporting the record count. It returns
        /// false when no output radio button is checked, when the save dialog is cancelled, or
        /// after an exception whose message is shown.
        /// </summary>
        private bool SaveNewFile()
        {
            try
            {
                bool outIsUNI = false;
                bool useBOM = false;
                // Counts fields, not lines, whose converted bytes exceeded their width; a line
                // with two such fields adds 2.
                int long_lines = 0;
                Encoding encodingOut = Encoding.UTF8;
                // Locale and UTF-8 can be written in either layout, and UTF-8 optionally with a
                // BOM; UTF-16 is offered only for UNI and always carries a BOM.
                if (RadioLocaleASC.IsChecked.GetValueOrDefault())
                {
                    encodingOut = Encoding.Default;
                }
                else if (RadioUTF8ASC.IsChecked.GetValueOrDefault())
                {
                    encodingOut = Encoding.UTF8;
                }
                else if (RadioUTF8ASCBOM.IsChecked.GetValueOrDefault())
                {
                    encodingOut = Encoding.UTF8;
                    useBOM = true;
                }
                else if (RadioLocaleUNI.IsChecked.GetValueOrDefault())
                {
                    encodingOut = Encoding.Default;
                    outIsUNI = true;
                }
                else if (RadioUTF8UNI.IsChecked.GetValueOrDefault())
                {
                    encodingOut = Encoding.UTF8;
                    outIsUNI = true;
                }
                else if (RadioUTF8UNIBOM.IsChecked.GetValueOrDefault())
                {
                    encodingOut = Encoding.UTF8;
                    outIsUNI = true;
                    useBOM = true;
                }
                else if (RadioUTF16UNI.IsChecked.GetValueOrDefault())
                {
                    encodingOut = Encoding.Unicode;
                    outIsUNI = true;
                    useBOM = true;
                }
                else
                {
                    // With no output choice checked, nothing is asked or written.
                    return false;
                }

                // The suggested name sits next to the input: "survey.asc" becomes "survey
                // Converted.uni" or "survey Converted.asc".
                strFileOut = Path.GetFileNameWithoutExtension(strFileIn);
                if (outIsUNI)
                    strFileOut = Path.ChangeExtension(strFileOut + " Converted", ".uni");
                else
                    strFileOut = Path.ChangeExtension(strFileOut + " Converted", ".asc");

                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    RestoreDirectory = true,
                    InitialDirectory = Path.GetDirectoryName(strFileIn),
                    FilterIndex = 1,
                    FileName = strFileOut,
                    OverwritePrompt = true
                };
                if (outIsUNI)
                {
                    saveFileDialog.Filter = "Fixed format data file (UNI)|*.uni";
                    saveFileDialog.DefaultExt = ".uni";
                }
                else
                {
                    saveFileDialog.Filter = "Fixed format data file (ASC)|*.asc";
                    saveFileDialog.DefaultExt = ".asc";
                }
                if (saveFileDialog.ShowDialog() == false) return false;
                strFileOut = saveFileDialog.FileName;
                int records = 0;
                // File.Create replaces any existing file; the dialog's overwrite prompt has
                // already asked about it.
                FileStream fileOut = File.Create(strFileOut);
                // For ASC output the BOM goes in as raw bytes; for UNI output the StreamWriter's
                // encoding object decides on the preamble.
                if (!outIsUNI && useBOM)                         // Add BOM to UTF-8 if we need it
                {
                    byte[] bomBytes = encodingOut.GetPreamble();
                    fileOut.Write(bomBytes, 0, bomBytes.Length);
                }
                // Identifier is a field's 1-based start column and Count its width; a negative
                // Count gives the width as its magnitude and marks the field as not fixed-length.
                ListLongCountCollection LLCs = RawDataDetails.GetCharacterQuestionsList(Pdp);
                StreamWriter swOut = null;
                // UTF8Encoding(useBOM, false) writes a BOM only for the BOM choice, and
                // UnicodeEncoding(false, true, false) is little-endian with a BOM.
                if (outIsUNI)
                {
                    if (encodingOut == Encoding.Default)
                        swOut = new StreamWriter(fileOut, Encoding.Default);
                    else if (encodingOut == Encoding.UTF8)
                        swOut = new StreamWriter(fileOut, new UTF8Encoding(useBOM, false));
                    else if (encodingOut == Encoding.Unicode)
                        swOut = new StreamWriter(fileOut, new UnicodeEncoding(false, true, false));
               }
                // UNI to UNI only re-encodes the text line by line: ReadLine drops each line
                // ending and WriteLine adds the platform newline.
                if (fileInIsUNI && outIsUNI)
                {
                    StreamReader sRead = new StreamReader(strFileIn, encodingIn);
                    while (true)
                    {
                        string strLine = sRead.ReadLine();
                        if (strLine == null) break;
                        swOut.WriteLine(strLine);
                        records++;
                    }
                    sRead.Close();
                    swOut.Flush();
                    swOut.Close();
                }
                else if (!fileInIsUNI && !outIsUNI)
                {
                    // ASC to ASC reads the whole file into memory and starts after the BOM.
                    byte[] fileInBytes = File.ReadAllBytes(strFileIn);
                    int i = lengthInBOM;
                    byte[] lineBytes = new byte[Pdp.RecordLength + 2];
                    byte[] lineBytesOut = new byte[Pdp.RecordLength + 2];
                    while (true)
                    {
                        if (i >= fileInBytes.Length) break;
                        lineBytes.Initialize();
                        int j = 0;
                        while (true)
                        {
                            if (i >= fileInBytes.Length) break;
                            // A CR is skipped wherever it appears and an LF ends the record. Bytes
                            // past RecordLength+1 are read but dropped: with RecordLength 80, a
                            // 90-byte line keeps 81 bytes and j is 81.
                            if (fileInBytes[i] == '\r')
                                i += 1;
                            else if (fileInBytes[i] == '\n')
                            {
                                i += 1;
                                break;
                            }
                            else
                            {
                                if (j <= Pdp.RecordLength) lineBytes[j++] = fileInBytes[i];
                                i++;
                            }
                        }                       // Read now one ASCII line
                        // Fields are taken in list order, and the loop stops at the first field
                        // that starts beyond the line.
                        foreach (var LLC in LLCs)
                        {
                            if (LLC.Identifier > j) break;      // No more in line
                            int t;
                            bool fixedLength = false;
                            if (LLC.Count < 0L)
                            {
                                t = (int)(-LLC.Count);
                            }
                            else
                            {
                                fixedLength = true;
                                t = (int)LLC.Count;
                            }
                            // A field running past the line is clipped to the line's end:
                            // Identifier 10, width 5 and j 10 give t = 10-10+1 = 1.
                            if (LLC.Identifier + t > j)
                            {
                                t = j - (int)LLC.Identifier + 1;
                                if (t <= 0) break;       // Nothing in range for this variable, break loop
                            }
                            // Only fixed-length fields are re-encoded, and only when the encoding
                            // names differ; every other field is copied byte for byte.
                            if (fixedLength && encodingIn.EncodingName != encodingOut.EncodingName)
                            {                                                   // Need to convert for different code pages
                                byte[] tempIn = new byte[t];
                                Array.Copy(lineBytes, LLC.Identifier - 1, tempIn, 0, t);
                                // The converted bytes can be longer or shorter than t; the padded
                                // copy always holds exactly t bytes, with spaces covering any
                                // shortfall.
                                byte[] tempConvert = Encoding.Convert(encodingIn, encodingOut, tempIn);
                                int tempConvertLength = tempConvert.Length;
                                byte[] tempConvertPadded = new byte[t];
                                for (int ii = 0; ii < t; ii++)                          // Fill with spaces
                                    tempConvertPadded[ii] = Convert.ToByte(' ');
                                int tt = tempConvertLength;
                                if (tt > t) tt = t;
                                Array.Copy(tempConvert, tempConvertPadded, tt);         // Copy what we have
                                // When too long, the first t bytes are kept, then the end steps
                                // back while IsOKAsLastByte rejects the last kept byte, so no
                                // character is cut in half, and spaces refill. For example, t 4
                                // and 6 converted bytes keep 4; if the byte at index 3 is
                                // rejected, 3 remain plus one space.
                                if (tempConvertLength > t)
                                {                                        // We might be too long in output, but if so these should only be spaces
                                    long_lines++;
                                    tempConvertLength = t;              // and truncate to what user variables allow
                                    while (true)
                                    {
                                        if (tempConvertLength == 0 || CheckEncoding.IsOKAsLastByte(encodingOut, tempConvertPadded, tempConvertLength - 1)) break;
                                        tempConvertLength--;
                                    }
                                    while (tempConvertLength < t)                       // Now fill to end with final whitespace
                                    {
                                        tempConvertPadded[tempConvertLength++] = Convert.ToByte(' ');
                                    }
                                }
                                Array.Copy(tempConvertPadded, 0, lineBytesOut, LLC.Identifier - 1, t);
                            }
                            else
                            {
                                Array.Copy(lineBytes, LLC.Identifier - 1, lineBytesOut, LLC.Identifier - 1, t);
                            }
                        }
                        // Writes j bytes, the length read, followed by CRLF whatever ending the
                        // input line had.
                        fileOut.Write(lineBytesOut, 0, j);
                        fileOut.WriteByte(Convert.ToByte('\r'));
                        fileOut.WriteByte(Convert.ToByte('\n'));
                        records++;
                    }
                    fileOut.Close();
                }
                else if (!fileInIsUNI && outIsUNI)
                {
                    // ASC to UNI splits records exactly as above, then decodes each field into
                    // text.
                    byte[] fileInBytes = File.ReadAllBytes(strFileIn);
                    int i = lengthInBOM;
                    byte[] lineBytes = new byte[Pdp.RecordLength + 2];
                    while (true)
                    {
                        if (i >= fileInBytes.Length) break;
                        lineBytes.Initialize();
                        int j = 0;
                        while (true)
                        {
                            if (i >= fileInBytes.Length) break;
                            if (fileInBytes[i] == '\r')
                                i += 1;
                            else if (fileInBytes[i] == '\n')
                            {
                                i += 1;
                                break;
                            }
                            else
                            {
                                if (j <= Pdp.RecordLength) lineBytes[j++] = fileInBytes[i];
                                i++;
                            }
                        }                       // Read now one ASCII line
                        // The text line is built from the fields alone, so columns that no field
                        // covers do not appear in the output.
                        StringBuilder lineString = new StringBuilder();
                        foreach (var LLC in LLCs)
                        {
                            if (LLC.Identifier > j) break;      // No more in line
                            int t;
                            bool fixedLength = false;
                            if (LLC.Count < 0L)
                            {
                                t = (int)(-LLC.Count);
                            }
                            else
                            {
                                fixedLength = true;
                                t = (int)LLC.Count;
                            }
                            if (LLC.Identifier + t > j)
                            {
                                t = j - (int)LLC.Identifier + 1;
                                if (t <= 0) break;       // Nothing in range for this variable, break loop
                            }
                            MemoryStream partialIn = new MemoryStream();
                            partialIn.Write(lineBytes, (int)LLC.Identifier - 1, t);
                            partialIn.Position = 0;
                            // ReadChars(t) stops at the end of the field's t bytes, so multi-byte
                            // characters give fewer than t chars. For example, 4 bytes holding two
                            // single-byte characters and one 2-byte character yield 3 chars.
                            BinaryReader br = new BinaryReader(partialIn, encodingIn);
                            char[] bytesIn = br.ReadChars(t);
                            lineString.Append(bytesIn);                     // Need to fill to t
                            // Fixed-length fields are padded to t characters; the 3-char example
                            // gains one space, while non-fixed fields keep their decoded length.
                            if (fixedLength)
                            {
                                int tt = bytesIn.Length;
                                while (tt++ < t) lineString.Append(' ');
                            }
                        }
                        // Each record gets an explicit CRLF and is written through the output
                        // StreamWriter.
                        lineString.Append("\r\n");
                        swOut.Write(lineString);
                        records++;
                    }
                    swOut.Close();
                }
                else if (fileInIsUNI && !outIsUNI)
                {
                    // UNI to ASC reads text lines, so start columns and widths are measured in
                    // characters here.
                    StreamReader sRead = new StreamReader(strFileIn, encodingIn);
                    while (true)
                    {
                        string strLine = sRead.ReadLine();
                        if (strLine == null) break;
                        int strLength = strLine.Length;
                        foreach (var LLC in LLCs)
                        {
                            if (LLC.Identifier > strLength) break;      // No more in line
                            int t;
                            if (LLC.Count < 0L)
                            {
                                t = (int)(-LLC.Count);
                            }
                            else
                            {
                                t = (int)LLC.Count;
                            }
                            if (LLC.Identifier + t > strLength)
                            {
                                t = strLength - (int)LLC.Identifier + 1;
                                if (t <= 0) break;       // Nothing in range for this variable, break loop
                            }
                            // The field text is encoded into memory to learn its byte length in
                            // the output encoding; the UTF-8 and UTF-16 writers here are built
                            // without a BOM, so only field bytes are counted.
                            MemoryStream mOut = new MemoryStream();
                            StreamWriter swConvert = null;
                            if (encodingOut == Encoding.Default)
                            {
                                swConvert = new StreamWriter(mOut, Encoding.Default);
                            }
                            else if (encodingOut == Encoding.UTF8)
                            {
                                swConvert = new StreamWriter(mOut, new UTF8Encoding(false, false));
                            }
                            else if (encodingOut == Encoding.Unicode)
                            {
                                swConvert = new StreamWriter(mOut, new UnicodeEncoding(false, false, false));
                            }
                            string strIn = strLine.Substring((int)LLC.Identifier - 1, t);
                            swConvert.Write(strIn);
                            swConvert.Flush();
                            // After Flush, the stream position equals the number of bytes encoded.
                            int tempOutLength = (int)mOut.Position;
                            mOut.Position = 0;
                            byte[] tempOut = new byte[tempOutLength];    
                            mOut.Read(tempOut, 0, tempOutLength);
                            swConvert.Close();

                            // Trailing spaces are trimmed first so a multi-byte character can use
                            // room that padding would take. For example, with t 5, "äb   " is 6
                            // bytes in UTF-8; dropping one space gives 5, which fits, and nothing
                            // is counted as too long.
                            while (tempOutLength > t &&                     // Drop final spaces if too long anyway
                                    tempOut[tempOutLength - 1] == Convert.ToByte(' ')) tempOutLength--;
                            byte[] lineBytesOut = new byte[t];
                            if (tempOutLength > t)
                            {                                        // We might be too long in output, but should only be spaces
                                long_lines++;
                                Array.Copy(tempOut, lineBytesOut, t);
                            }
                            else
                            {
                                Array.Copy(tempOut, lineBytesOut, tempOutLength);
                                while (tempOutLength < t)
                                    lineBytesOut[tempOutLength++] = Convert.ToByte(' ');
                            }
                            // After the padding branch tempOutLength equals t, so this runs only
                            // after the truncating branch above, and backs off to a complete
                            // character.
                            if (tempOutLength > t)
                            {                                        // Still too long, cut at a complete character
                                tempOutLength = t;              // and truncate much to what user variables allow
                                while (true)
                                {
                                    if (tempOutLength == 0 || CheckEncoding.IsOKAsLastByte(encodingOut, lineBytesOut, tempOutLength - 1)) break;
                                    tempOutLength--;
                                }
                                while (tempOutLength < t)                           // Now fill to end with final whitespace
                                {
                                    lineBytesOut[tempOutLength++] = Convert.ToByte(' ');
                                }
                            }
                            // Each field is written as exactly t bytes, fields back to back, and
                            // the record ends with CRLF.
                            fileOut.Write(lineBytesOut, 0, t);
                        }
                        fileOut.WriteByte(Convert.ToByte('\r'));
                        fileOut.WriteByte(Convert.ToByte('\n'));
                        records++;
                    }
                    sRead.Close(); 
                    fileOut.Close();
                }
                // The warning reports how many fields had to be cut to fit their width.
                if (long_lines > 0)
                {
                    MessageBox.Show(AllTexts.ERR_Data_TooManyChars + ": " + long_lines.ToString(), AllTexts.INF_Banner_User, 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // records counts lines written in whichever branch ran, and the message names the
                // output path.
                MessageBox.Show(records.ToString() + AllTexts.INF_File_RecordsWritten + strFileOut, AllTexts.INF_Banner_Information, 
                                                                            MessageBoxButton.OK, MessageBoxImage.Information);
                fileOut = null;
                return true;
            }
            catch (Exception error)
            {
                // Any failure during conversion is reported and SaveNewFile returns false, so the
                // window stays open.
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        #region Handle Help (F1) and menus

        /// <summary>
        /// Run if --help User command called 
        /// Open local help web page
        /// </summary>
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help topic for this conversion dialog and marks the command handled.
            Pdp.DoHelpCall("data_convert_fixed");
            e.Handled = true;
        }
        #endregion

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing also runs Closing_Click, which sets DialogResult to false.
            Close();
        }
    }
}
