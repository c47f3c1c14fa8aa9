/*
 * Pulls text out of a byte buffer laid out in two-byte units and collects it into a CLItemText.
 * GetText walks the buffer from an offset the caller holds. It reads two-byte command codes
 * through GetTwosAsString and length words through GetTwoAsInt, and both of these move that shared
 * offset forward. Text segments are joined with single spaces into the holder's StringBuilder, so
 * one holder can collect text over several calls. The integer result tells the caller how reading
 * stopped, and the offset is left just past the last unit read.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Linq;
using System.Text;

namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// Mutable holder filled by GetText. The three values start as NaN rather than zero, so
    /// double.IsNaN shows a value that was never set. The builder, the 26-slot array and the
    /// settings list are created up front, so callers never find them null.
    /// </summary>
    public class CLItemText
    {
        public string StrName { get; set; }
        public bool HasStarted { get; set; }
        public int LineType { get; set; }
        public double ValueH { get; set; }
        public double ValueL { get; set; }
        public double ValueV { get; set; }
        public StringBuilder sbText { get; set; }
        public int[] LabelControls { get; set; }
        public FormatSettingList FormatSettings { get; set; }

        public CLItemText()
        {
            HasStarted = false;
            ValueH = double.NaN;
            ValueL = double.NaN;
            ValueV = double.NaN;

            sbText = new StringBuilder();
            LabelControls = new int[26];
            FormatSettings = new FormatSettingList();

        }
    }

    public static class ReadCLText
    {

        /// <summary>
        /// Decodes numbytes bytes at ilfAdd as UTF-8 but moves ilfAdd on to the next even boundary.
        /// For example, numbytes 5 gives numshorts 3 and moves ilfAdd by 6, which skips the pad
        /// byte. A negative or over-long count makes Array.Copy throw, and GetText catches that.
        /// </summary>
        private static string GetTwosAsString(int numbytes, byte[] bytesILF, ref int ilfAdd)
        {
            int numshorts = (numbytes + 1) / 2;
            var result = new byte[numbytes];
            Array.Copy(bytesILF, ilfAdd, result, 0, numbytes);
            ilfAdd += (numshorts * 2);
            return Encoding.UTF8.GetString(result);
        }

        /// <summary>
        /// Reads a signed 16-bit value in the machine's byte order through BitConverter, so a
        /// length above 32767 comes back negative.
        /// </summary>
        private static int GetTwoAsInt(byte[] bytesILF, ref int ilfAdd)
        {

            return BitConverter.ToInt16(GetTwoBytes(bytesILF, ref ilfAdd), 0);
        }

 
        /// <summary>
        /// Returns the two bytes at ilfAdd and moves ilfAdd by 2. Reading past the end of the array
        /// throws IndexOutOfRangeException.
        /// </summary>
        private static byte[] GetTwoBytes(byte[] bytesILF, ref int ilfAdd)
        {

            return new byte[]
            {
                bytesILF[ilfAdd++],
                bytesILF[ilfAdd++]
            };
        }

        /// <summary>
        /// Returns 0 on an end code, when bytes run out or on any exception; 1 when a skip block is
        /// met; and 2 to 5 when that segment code was read. Example: 1*, length 3, abc plus a pad
        /// byte, then 2*, length 2, de. This appends abc de, moves ilfAdd by 14 and returns 2.
        /// </summary>
        public static int GetText(byte[] bytesILF, ref int ilfAdd, CLItemText clit)
        {

            try
            {
                // The two leading bytes are skipped only while HasStarted is false. Nothing here
                // sets that flag, so the caller decides when a later call carries on mid-stream.
                if (!clit.HasStarted)
                {
                    ilfAdd += 2;
                }

                int textno = 0;
                while (true)
                {
                    // At least two bytes must remain to read a command code; otherwise reading
                    // stops and returns 0 without moving ilfAdd.
                    if (ilfAdd + 1 >= bytesILF.Length)
                    {
                        return 0; //should not happen
                    }

                    //read next command
                    var szCommand = GetTwosAsString(2, bytesILF, ref ilfAdd);

                    if (!String.IsNullOrEmpty(szCommand) )
                    {
                        // textno is reset for each command, so a code that is not listed below
                        // leaves it at 0 and the loop just reads the next two bytes.
                        textno = 0;
                        if (szCommand == "%E")
                        {
                            return 0; //end of text
                        }
                        // The skip length is added as it stands, without rounding to an even
                        // count, and the text read so far stays in sbText.
                        if (szCommand == "<>")
                        {
                            //skip
                            var skipLength = GetTwoAsInt(bytesILF, ref ilfAdd);
                            ilfAdd += skipLength;
                            return 1; //label ended abnormally
                        }

                        //find out which length we are reading
                        if (szCommand == "1*")
                        {
                            textno = 1;
                        }
                        else if(szCommand == "2*") 
                        {
                            textno = 2;
                        }
                        else if (szCommand == "3*") 
                        {
                            textno = 3;
                        }
                        else if (szCommand == "4*")
                        {
                            textno = 4;
                        }
                        else if (szCommand == "5*")
                        {
                            textno = 5;
                        }

                        if (textno > 0)
                        {

                            //read next 2 bytes as byte length, then 
                            //read that many bytes as next part

                            string szSub = GetTwosAsString(GetTwoAsInt(bytesILF, ref ilfAdd), bytesILF, ref ilfAdd);
                            // A space goes between segments but not before the first one, so the
                            // result never starts with a space.
                            if (clit.sbText.Length > 0)
                            {
                                clit.sbText.Append(" ");
                            }
                            clit.sbText.Append(szSub);

                        }

                        // Only codes 2* to 5* end the call; after 1* the loop reads the next code
                        // and keeps appending.
                        if (textno > 1)
                        {
                            break; // reached end of text
                        }

                  
                    }
                }

                return textno;

 

            }
            catch (Exception ex)
            {
                // Any failure, including an index past the end of the buffer, is shown in a
                // message box and returned as 0, the same value as a normal end. ilfAdd is left
                // wherever reading stopped.
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 0;
            }
        }


    }
}
