/*
 * Loads a project description and its data records from three binary files that share one base
 * name. The ICF file holds a fixed header, a stage header and a directory of output variables. The
 * IDF file holds compressed records that each expand to a fixed number of 16-bit words. The ILF
 * file holds the question and response texts that GetText reads by offset. ReadICF is the common
 * first step, CheckIDFPresent resolves and checks the three paths, and GetDataFromIDF decodes each
 * record after ExpandRecord has expanded it, so records must be read in file order. Read failures
 * are caught, shown in message boxes and returned as false.
 */
using System;

using System.IO;

using System.Data;

using System.Text;

using System.Windows.Forms;




using VeldaTro.Britenix.CL;

using VeldaTro.Britenix.Portable.Library;







namespace VeldaTro.Britenix.CL

{
    /// <summary>
    /// Has no instance state: every member is static, and what the steps share, such as the ICF
    /// structures and the previous-record buffer, is passed between them as arguments.
    /// </summary>
    public class ReadClassicIDF



    {        

        /// <summary>
        /// Reads only the ICF file and copies the serial and card column positions and widths from
        /// its stage header into a new ProjectDetailsPortable. The file's existence is not checked
        /// first, so a missing file is reported through ReadICF's error messages. On failure false
        /// is returned and pdpOut holds only the project directory.
        /// </summary>
        public static bool GetProjectOnlyFromICF (ProjectDetailsPortable pdp, string strProject, out ProjectDetailsPortable pdpOut) 

        {

            pdpOut = new ProjectDetailsPortable ();

            pdpOut.ProjectDirectory = Path.GetDirectoryName (strProject);



            string strNameICF;



            string strProjectDirectory = Path.GetDirectoryName (strProject); 

            // This is the same kfile layout that CheckIDFPresent uses for non-reflect projects,
            // applied here whatever kind of project it is.
            string strPathKfile        = Path.Combine (strProjectDirectory, "kfile");

            string strOnlyNameProject  = Path.GetFileNameWithoutExtension (strProject);

            string strNameCombined     = Path.Combine (strPathKfile, strOnlyNameProject);



            strNameICF = strNameCombined + ".icf";



            // read ICF            

            CL_ICF_First icfFirst;

            CL_ICF_StageHeader icfSH;

            CL_ICF_Variable[] icfVariable;



            bool blnOK = ReadClassicIDF.ReadICF (strNameICF, out icfFirst, out icfSH, out icfVariable);

            if (blnOK == false)

            {

                return false;

            }





            // get serial number location

            pdpOut.LocationSerial    = icfSH.i2SerialCol[0];

            // Only the first of the 26 serial column entries read by ReadICF gives the location,
            // and i2NumSer gives the width.
            pdpOut.WidthSerial       = icfSH.i2NumSer;

            



            // get card number location

            pdpOut.LocationCard    = icfSH.i2CardCol[0];

            // Likewise, the first of the two card column entries gives the card location.
            pdpOut.WidthCard       = icfSH.i2NumCard;

          









            return true;

        }

        /// <summary>
        /// Builds a new project description from the ICF variables and ILF texts, then reads the
        /// IDF data against that new description; from pdp only the ProjectIsReflect flag is read.
        /// dfdOut stays null if a file is missing, the ICF cannot be read, or building the entries
        /// throws. Once all entries are built it is set, so a false result from GetDataFromIDF
        /// still leaves it non-null.
        /// </summary>
        public static bool GetProjectAndDataFromIDF (ProjectDetailsPortable pdp, string strProject, out ProjectDetailsPortable pdpOut, out DataFileData dfdOut) 

        {

            pdpOut = new ProjectDetailsPortable ();

            pdpOut.ProjectDirectory = Path.GetDirectoryName (strProject);



            dfdOut = null;



            // check files present

            string strNameICF;

            string strNameIDF;

            string strNameILF;



            bool blnOK = CheckIDFPresent (strProject, pdp.ProjectIsReflect, out strNameICF, out strNameIDF, out strNameILF);

            if (blnOK == false)

            {

                return false;

            }



            // read ICF            

            CL_ICF_First icfFirst;

            CL_ICF_StageHeader icfSH;

            CL_ICF_Variable[] icfVariable;



            blnOK = ReadClassicIDF.ReadICF (strNameICF, out icfFirst, out icfSH, out icfVariable);

            if (blnOK == false)

            {

                return false;

            }



            try

            {

                // The whole ILF file is loaded once, and every question and response text is then
                // read from this byte array by offset.
                byte[] textICR = File.ReadAllBytes (strNameILF);



                foreach (CL_ICF_Variable icfRead in icfVariable)

                {

                    QuestionEntry qe = new QuestionEntry ();



                    qe.Name = icfRead.strName;



                    // These are the same type codes that GetDataFromIDF decodes from each record:
                    // 1 CloseNumber, 2 CloseText, 3 Decimal, 4 and 8 Number, 7 TextLong. Any other
                    // code leaves AnswerType at QuestionEntry's default.
                    if (icfRead.i2Type == 1)

                    {

                        qe.AnswerType = AnswerType.CloseNumber;

                    }

                    else 

                    if (icfRead.i2Type == 2)

                    {

                        qe.AnswerType = AnswerType.CloseText;

                    }

                    else 

                    if (icfRead.i2Type == 3)

                    {

                        qe.AnswerType = AnswerType.Decimal;

                    }

                    else 

                    if ((icfRead.i2Type == 4) || (icfRead.i2Type == 8))

                    {

                        qe.AnswerType = AnswerType.Number;

                    }

                    else 

                    if (icfRead.i2Type == 7)

                    {

                        qe.AnswerType = AnswerType.TextLong;

                    }



                    // ICF addresses are 1-based, so one is subtracted to get a byte offset into
                    // textICR; an offset of 0 is taken to mean the variable has no question text.
                    int ptrText = icfRead.i4AddVT - 1;

                    if (ptrText != 0)

                    {

                        CLItemText itQuestion = new CLItemText ();

                        itQuestion.StrName = icfRead.strName;



                        ReadCLText.GetText (textICR, ref ptrText, itQuestion);  // returns int if more tags, number of new lines

                                                                                 

                        qe.Text = itQuestion.sbText.ToString ();

                    }



                    if (qe.HasResponseFromList == true)

                    {

                        qe.ResponseList = new ResponseCollection ();



                        // Response texts start at i4AddV, or at i4AddH when i4AddV is zero, and
                        // the address is then turned into a 0-based offset. GetText advances
                        // ptrResponse by reference, so each response continues in the ILF where
                        // the previous one ended.
                        int ptrResponse = icfRead.i4AddV;

                        if (ptrResponse == 0)

                        {

                            ptrResponse = icfRead.i4AddH;

                        }

                        ptrResponse --;



                        // One response is made for each possible answer, numbered from 1 to
                        // i2Length. When the offset is 0, each text is just its number, so
                        // i2Length 3 gives "1", "2" and "3".
                        for (int no = 1; no <= icfRead.i2Length; no ++)

                        {

                            QuestionResponse ur = new QuestionResponse ();



                            ur.ResponseNumber = no;        



                            if (ptrResponse == 0)

                            {

                                ur.Text = no.ToString ();

                            }

                            else

                            {

                                ur.Text = "";



                                // A response may span several tagged pieces. Each piece is
                                // appended to ur.Text: status 1 reads the next piece, and status 0
                                // or 2 ends this response.
                                for (;;)

                                {

                                    CLItemText itRSP = new CLItemText ();



                                    int s = ReadCLText.GetText (textICR, ref ptrResponse, itRSP);  // returns int if more tags, number of new lines

                                                                                 

                                    ur.Text += itRSP.sbText.ToString ();



                                    if ((s == 0) || (s == 2))

                                    {

                                        break;  // end found or new line (but that means missing end

                                    }

                                    else

                                    if (s == 1)   // more tags to go

                                    {

                                        continue;

                                    }

                                    else

                                    {

                                        ur.Text = "";   // invalid

                                    }

                                }

                            }







                            qe.ResponseList.Add (ur);



                        } 



                    }

                    pdpOut.AddEntry (qe, true);                           

                }



                // The DataFileData is created only after every entry has been added.
                // GetDataFromIDF receives the new pdpOut, so column and entry lookup use these
                // entries.
                dfdOut = new DataFileData (strProject, DataEditChecks.PerRun);



                blnOK = GetDataFromIDF (pdpOut, strProject, strNameIDF, icfFirst, icfSH, icfVariable, dfdOut);

            }

            catch (Exception ex)

            {

                // Any exception while building entries or reading data shows the exception text
                // and then the IDF name in two boxes, and returns false.
                MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);



                MessageBox.Show (AllTexts.ERR_File_Open + Environment.NewLine + strNameIDF, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);



                return false;

            }







            return blnOK;

        }  

        /// <summary>
        /// Reads the data against the caller's existing project description instead of rebuilding
        /// it from the ICF. dfdOut is created before any check, so the caller always gets a
        /// non-null object, even when false is returned.
        /// </summary>
        public static bool GetDataOnlyFromIDF (ProjectDetailsPortable pdp, string strProject, out DataFileData dfdOut) 

        {

       

            dfdOut = new DataFileData (strProject, DataEditChecks.PerRun);



            // check files present

            string strNameICF;

            string strNameIDF;

            string strNameILF;



            bool blnOK = CheckIDFPresent (strProject, pdp.ProjectIsReflect, out strNameICF, out strNameIDF, out strNameILF);

            if (blnOK == false)

            {

                return false;

            }



            // read ICF            

            CL_ICF_First icfFirst;

            CL_ICF_StageHeader icfSH;

            CL_ICF_Variable[] icfVariable;



            blnOK = ReadClassicIDF.ReadICF (strNameICF, out icfFirst, out icfSH, out icfVariable);

            if (blnOK == false)

            {

                return false;

            }



            blnOK = GetDataFromIDF (pdp, strProject, strNameIDF, icfFirst, icfSH, icfVariable, dfdOut);      



            return blnOK;

        }

        /// <summary>
        /// Decodes every IDF record into a row of a new DataRecordBlock built from pdp, which is
        /// attached to dfdOut before reading begins. Variables are matched to table columns by name
        /// and to entries by column index. The status fields on dfdOut are set only after all
        /// records and the data checks complete; an exception returns false and leaves a partly
        /// filled table.
        /// </summary>
        static bool GetDataFromIDF (ProjectDetailsPortable pdp, string strProject, string strNameIDF, CL_ICF_First firstICF, CL_ICF_StageHeader stageHeader, CL_ICF_Variable[] variables, DataFileData dfdOut)

        {

            DataRecordBlock drb = new DataRecordBlock (pdp);

            drb.MakeDataSet ();



            dfdOut.drb = drb;



            CL_IDF_First recIDF = new CL_IDF_First ();



            int[] arrayColumn = null;

            Entry[] arrayEntry = null;



            int indexOfIOBS = -1;

            arrayColumn = new int[stageHeader.i2NumVarOut];

            arrayEntry  = new Entry[stageHeader.i2NumVarOut];



            for (int i = 0; i < stageHeader.i2NumVarOut; i ++)

            {

                CL_ICF_Variable vari = variables[i]; 

                





                // DataColumnCollection.IndexOf gives -1 for a name with no column, and a variable
                // with -1 is skipped for every record.
                arrayColumn[i] = dfdOut.drb.DataTable.Columns.IndexOf (vari.strName);



                // The variable named IOBS, compared without regard to case, supplies the
                // per-record serial written into values[1]; if several names match, the last one
                // wins.
                if (String.Compare (vari.strName, "IOBS", true) == 0)

                {

                    indexOfIOBS = i;

                }





                // Links the variable to the entry that has the same data column. The entry's
                // AnswerType is needed later to decode type 4 values held in DateTime columns.
                foreach (EntryDataInfo edi in dfdOut.drb.edic)

                {

                    if (edi.columnInData == arrayColumn[i])

                    {

                        arrayEntry[i] = edi.entry;

                    }

                }

            }





            try

            {     



                using (FileStream fileIDF = new FileStream (strNameIDF, FileMode.Open, FileAccess.Read))

                {

                    BinaryReader br = new BinaryReader (fileIDF);



                  

                    // The IDF header is 200 bytes: 40+40+10+10 bytes, four Int16 (8 bytes), four
                    // Int32 (16 bytes) and 76 more bytes, with the numbers read little-endian by
                    // BinaryReader. Of these fields, only i4Records and i2FileVersion are used
                    // below.
                    recIDF.bBegin            = br.ReadBytes (40);

                    recIDF.DummyA            = br.ReadBytes (40);

                    recIDF.bVersionCreate    = br.ReadBytes (10);

                    recIDF.bVersionUpdate    = br.ReadBytes (10);

                    

                    recIDF.i2Usable          = br.ReadInt16();

                    recIDF.i2Variables       = br.ReadInt16();

                    recIDF.i2OldSizeRecord   = br.ReadInt16();

                    recIDF.i2FileVersion     = br.ReadInt16();



                    recIDF.i4SizeFile        = br.ReadInt32();

                    recIDF.i4Records         = br.ReadInt32();

                    recIDF.i4MinShow         = br.ReadInt32();

                    recIDF.i4SizeRecord      = br.ReadInt32();

                    recIDF.DummyB            = br.ReadBytes (76);            





                    // One-element arrays serve as targets for Buffer.BlockCopy, which reinterprets
                    // record words as an int, long or double without any numeric conversion.
                    int[] u4 = new int[1] {0};

                    long[] u8 = new long[1] {0};



                    double[] dbl = new double[1];

                

                    // These sentinels mark an unset value, and a cell holding one is left
                    // unassigned. Files with i2FileVersion 3 or lower use -1.23456789E+34 and
                    // -1234567890; later files use double.MinValue and int.MinValue. 8-byte
                    // integers use long.MinValue.
                    double double_null_Umm = Double.MinValue;

                    double double_null_Zm  = -1.23456789E+34;

                    int    int_null_Zm_m   = -1234567890;



                    // numberDataRecordsOut counts rows when IOBS exists and numberRecordsOut
                    // counts them when it does not. Both are pre-incremented from 0, so the first
                    // row gets 1.
                    long numberDataRecordsOut = 0;

                    long numberRecordsOut     = 0;



                    DataLog dataLog  = new DataLog (AllTexts.INF_Log_Update, strProject, 100);

                    drb.dlLog = dataLog;



                    // inPrevious holds the previously expanded record. ExpandRecord reads from it
                    // for repeat runs and overwrites it with each new record, so it carries state
                    // from one pass of the loop to the next. A new array is all zero, so a repeat
                    // run in the first record yields zeros.
                    short[] inPrevious = new short[stageHeader.i4SizeRecOut];

                    inPrevious.Initialize ();



                    for (int idfRecord = 0; idfRecord <  recIDF.i4Records; idfRecord ++) 

                    {

                        // Each record starts with its compressed length in 16-bit words. A
                        // negative length, or one whose bytes exceed what remains of the file,
                        // throws InvalidDataException, which the catch below reports. For example,
                        // a length of 30 needs 60 bytes left after the length field.
                        int compressedLength = br.ReadInt32 ();

                        if ((compressedLength < 0) || ((long) compressedLength * 2 > fileIDF.Length - fileIDF.Position))

                        {

                            throw new InvalidDataException ();

                        }

                        byte[] compressedRecord = br.ReadBytes (compressedLength * 2);



                        // Each record gets a fresh buffer, so the in-place word swaps made while
                        // decoding types 3 and 4 touch only this record; ExpandRecord has already
                        // saved its unswapped output as the previous record.
                        short[] expandedRecord = new short[stageHeader.i4SizeRecOut];



                        ExpandRecord (compressedRecord, compressedLength, stageHeader.i4SizeRecOut, inPrevious, expandedRecord);



                        // DataOut record

                        object[] values = new object [5];

                    

                        // values is handed to MakeDataRow. Index 0 is always 1, index 1 gets the
                        // IOBS serial or the running record count, index 2 gets the data record
                        // count or 0, and indexes 3 and 4 stay null.
                        values[0] = 1;



                        if (indexOfIOBS >= 0)

                        {

                            CL_ICF_Variable vari = variables[indexOfIOBS];



                            // get serial number...as 4 byte integer

                            int colByte   = (vari.i4WordAdd - 1) * 2;

                            

                            // The serial's word address is 1-based, so (i4WordAdd - 1) * 2 is its
                            // byte offset; i4WordAdd 5 gives byte 8. A type 4 serial is widened to
                            // long so values[1] holds a long either way, and any other type leaves
                            // values[1] null.
                            if (vari.i2Type == 4)   // 4 byte long

                            {

                                Buffer.BlockCopy (expandedRecord, colByte, u4, 0, 4);

                                values[1] = (long) u4[0];



                            }

                            else 

                            if (vari.i2Type == 8)   // 8 byte 

                            {

                                Buffer.BlockCopy (expandedRecord, colByte, u8, 0, 8);

                                values[1] = u8[0];                    



                            }



                       





                            values[2] = ++ numberDataRecordsOut;

                        }

                        else

                        {

                            values[1] = ++ numberRecordsOut;

                            values[2] = 0;

                        }



                        DataRow dr = drb.MakeDataRow (values, dataLog);



                        for (int v = 0; v < stageHeader.i2NumVarOut; v ++) 

                        {

                            int col = arrayColumn[v];

                            if (col >= 0)

                            {

                                CL_ICF_Variable vari = variables[v];



                                // Doesn't matter if word alignment used incorrectly, i2BitAdd is not significant

                                int    colWord = vari.i4WordAdd - 1;

                                // colWord indexes the 16-bit words of the record, and colByte
                                // gives the same position in bytes for Buffer.BlockCopy.
                                int    colByte = colWord * 2;



                                string str;





                                if (vari.i2Type == 1)  // 1 byte closed

                                {

                                    // Extracts a field of i2BitSize bits that starts i2BitAdd bits
                                    // below the word's top bit. The left shift drops the higher
                                    // bits because the result is truncated back to ushort, and the
                                    // right shift fills with zeros. Example: word 0x0E00 with
                                    // i2BitAdd 4 and i2BitSize 3 gives 0xE000 after the left shift
                                    // and 7 after shifting right by 13.
                                    ushort u = (ushort) expandedRecord[colWord];

                                    u <<= vari.i2BitAdd;

                                    u >>= (16 - vari.i2BitSize);

                                    dr[col] = (int) u;



                                }

                                else 

                                if (vari.i2Type == 2)  // multi closed

                                {

                                    StringBuilder sb  = new StringBuilder ();



                                    // Each possible answer is one bit. Bits are scanned from the
                                    // top bit down, starting i2BitAdd bits into the first word and
                                    // going on into the following words. A set top bit makes the
                                    // short negative, so bitValue < 0 marks the current answer as
                                    // chosen, and bitFirst counts the bits not yet scanned in the
                                    // current word.
                                    int count = 1;

                                    int colw = colWord;



                                    // values are in number of possible answers, not bit size

                                    short bitFirst = (short) (16 - vari.i2BitAdd);



                                    // move to 1st wanted bit

                                    short bitValue = (short) (expandedRecord[colw] << vari.i2BitAdd);



                                    for (;;)

                                    {

                                        // The inner loop stops early once the remaining bits are
                                        // all zero, and count += bitFirst then jumps past them.
                                        // Example: i2Length 5, i2BitAdd 0 and word 0xA000 find
                                        // answers 1 and 3. The loop ends at count 4 with bitFirst
                                        // 13, count becomes 17, and the cell gets "1 3".
                                        while ((bitValue != 0) && (count <= vari.i2Length))

                                        {

                                            if (bitValue < 0)

                                            {

                                                sb.Append (count.ToString () + " ");

                                            }

                                            bitValue <<= 1;



                                            count ++;

                                            bitFirst --;

                                        }



                                        // skip the remaining zero bits of this word

                                        count += bitFirst;



                                        if (count > vari.i2Length)

                                        {

                                            break;

                                        }



                                        // A new word has all 16 bits to scan, and its top bit is
                                        // answer number count.
                                        bitFirst = 16;

                                        bitValue = expandedRecord[++ colw];

                                    }



                                    dr[col] = sb.ToString ().TrimEnd ();



                                }

                                else

                                if (vari.i2Type == 3)  // 8 byte decimal

                                {

                                    // For file version 3 or lower, the four words of the double
                                    // are reversed in place by swapping words 0 and 3 and words 1
                                    // and 2 before the value is reinterpreted. The bytes inside
                                    // each word are not swapped, and later versions are read
                                    // directly.
                                    if (recIDF.i2FileVersion <= 3)    // PC

                                    {

                                        short tempSwap = (short) expandedRecord[colWord];

                                        expandedRecord[colWord]     = expandedRecord[colWord + 3];                       

                                        expandedRecord[colWord + 3] = tempSwap;



                                        tempSwap = (short) expandedRecord[colWord + 1];

                                        expandedRecord[colWord + 1] = expandedRecord[colWord + 2];     

                                        expandedRecord[colWord + 2] = tempSwap;



                                        Buffer.BlockCopy (expandedRecord, colByte, dbl, 0, 8);

                                        if (dbl[0] != double_null_Zm)

                                        {

                                            dr[col] = dbl[0];

                                        }

                                    }

                                    else

                                    {

                                        Buffer.BlockCopy (expandedRecord, colByte, dbl, 0, 8);

                                        if (dbl[0] != double_null_Umm)

                                        {

                                            dr[col] = dbl[0];

                                        }

                                    }



                                }

                                else

                                if (vari.i2Type == 4)  // 4 byte long

                                {

                                    bool blnWrite = false;

                                    // For version 3 or lower, the two words of the int are
                                    // exchanged in place before it is read.
                                    if (recIDF.i2FileVersion <= 3)    // PC  Only Date/Time writes are wrong. Date stored yyyymmdd                                

                                    {

                                        short tempSwap = (short) expandedRecord[colWord];

                                        expandedRecord[colWord]     = expandedRecord[colWord + 1];                       

                                        expandedRecord[colWord + 1] = tempSwap;



                                        Buffer.BlockCopy (expandedRecord, colByte, u4, 0, 4);



                                        if (u4[0] != int_null_Zm_m)

                                        {

                                            blnWrite = true;

                                        }

                                    }

                                    else

                                    {

                                        Buffer.BlockCopy (expandedRecord, colByte, u4, 0, 4);

                                        if (u4[0] != int.MinValue)

                                        {

                                            blnWrite = true;

                                        }

                                    }



                                    if (blnWrite == true)

                                    {

                                        bool blnOK = false;

                                        // In a DateTime column the int is converted according to
                                        // the entry's AnswerType: Time uses the HHMMSS conversion
                                        // and Date uses the YYYYMMDD one. If neither applies or
                                        // the conversion fails, the cell is left unassigned; any
                                        // other column type receives the int as it is.
                                        if (drb.DataTable.Columns[col].DataType == typeof (DateTime))

                                        {

                                            DateTime dtOut = DateTime.MinValue;



                                            if (arrayEntry[v].AnswerType == AnswerType.Time)

                                            {

                                                blnOK = DataConvertDT.HHMMSSToDateTime (u4[0], ref dtOut);

                                            }

                                            else

                                            if (arrayEntry[v].AnswerType == AnswerType.Date)

                                            {

                                                blnOK = DataConvertDT.YYYYMMDDToDateTime (u4[0], ref dtOut);

                                            }

                                            if (blnOK == true)

                                            {

                                                dr[col] = dtOut;

                                            }



                                        }

                                        else

                                        {

                                            dr[col] = u4[0];

                                        }

                                    }



                                }

                                else

                                if (vari.i2Type == 7)  // UNITEXT

                                {

                                    // When the ICF header's i2Unitext is nonzero, the value is
                                    // i2Length UTF-16 code units of two bytes each, ending at the
                                    // first all-zero unit. Otherwise it is i2Length single bytes,
                                    // with trailing zero bytes dropped, decoded with
                                    // Encoding.Default. Trailing whitespace is trimmed after
                                    // decoding, and the cell is left unassigned when no bytes
                                    // remain.
                                    if (firstICF.i2Unitext != 0)

                                    {

                                        byte[] u = new byte[vari.i2Length * 2];



                                        Buffer.BlockCopy (expandedRecord, colByte, u, 0, vari.i2Length * 2);



                                        int length = 0;

                                        for (int pos = 0; pos < (int) vari.i2Length; pos ++)

                                        {

                                            if ((u[pos * 2] == 0) && (u[pos * 2 + 1] == 0))

                                            {

                                                break;

                                            }

                                            // length is the byte count up to the terminator: with
                                            // i2Length 4 and a zero unit at position 2, length
                                            // ends as 4 bytes, which is two characters.
                                            length = (pos + 1) * 2;

                                        }



                                        if (length > 0)

                                        {

                                            dr[col] = Encoding.Unicode.GetString (u, 0, length).TrimEnd();

                                        }

                                    }

                                    else

                                    {

                                        byte[] u = new byte[vari.i2Length];



                                        Buffer.BlockCopy (expandedRecord, colByte, u, 0, vari.i2Length);



                                        int length = vari.i2Length;

                                        for (int pos = (vari.i2Length - 1); pos >= 0; pos --)

                                        {

                                            if (u[pos] != 0)

                                            {

                                                break;

                                            }

                                            length --;

                                        }



                                        if (length > 0)
				
                                        {

                                            dr[col] = Encoding.Default.GetString (u, 0, length).TrimEnd();

                                        }

                                    }



                                }

                                else

                                if (vari.i2Type == 8)   // 8 byte long

                                {

                                    Buffer.BlockCopy (expandedRecord, colByte, u8, 0, 8);

                                    if (u8[0] != long.MinValue)

                                    {

                                        dr[col] = u8[0];                    

                                    }

                                }



                            } // end store value



                        } // end Of Variables



                        // The row is added only after all its variables are decoded, so an
                        // exception partway through a record leaves that row out of the table.
                        drb.DataTable.Rows.Add (dr);



                    } // end In Data



                    DataEditChecks  dataEditChecksLimit = DataEditChecks.PerRun;

                    

                    // The data checks run once, after every record is in the table.
                    drb.CheckDataPrepare (false, false, dataEditChecksLimit, null);



                    drb.CheckDataBackground ();

                }    



                // These status fields are set only when the whole file was read without an
                // exception; strFullName keeps the project path, not the IDF path.
                dfdOut.Idft   = InputDataFileType.IDF;

                dfdOut.drp  = DataReadProgress.ReadAll;

                dfdOut.drs  = DataReadStatus.ReadOK;



                dfdOut.strFullName = strProject;

            }

            catch (Exception ex)

            {

                MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);



                MessageBox.Show (AllTexts.ERR_File_Open + Environment.NewLine + strNameIDF, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);



                return false;



            }

            return true;

        }    

        /// <summary>
        /// Resolves the three file names and checks that each one exists, stopping at the first
        /// missing file in the order ICF, IDF, ILF. Reflect projects keep the files beside the
        /// project with only the extension changed, while others use a kfile subdirectory. For
        /// "data/abc.prj" this gives "data/abc.icf" or "data/kfile/abc.icf". The out names are set
        /// even when false is returned.
        /// </summary>
        static bool CheckIDFPresent (string strProject, bool isReflect, out string strNameICF, out string strNameIDF, out string strNameILF)

        {



            if (isReflect == true)

            {

                strNameICF = Path.ChangeExtension (strProject, ".icf");

                strNameIDF = Path.ChangeExtension (strProject, ".idf");

                strNameILF = Path.ChangeExtension (strProject, ".ilf");

            }

            else

            {

                string strProjectDirectory = Path.GetDirectoryName (strProject);      



                string strPathKfile        = Path.Combine (strProjectDirectory, "kfile");

                string strOnlyNameProject  = Path.GetFileNameWithoutExtension (strProject);



                string strNameCombined     = Path.Combine (strPathKfile, strOnlyNameProject);



                strNameICF = strNameCombined + ".icf";

                strNameIDF = strNameCombined + ".idf";

                strNameILF = strNameCombined + ".ilf";

            }



            try

            {

                if (!File.Exists (strNameICF)) 

                {

                    MessageBox.Show (AllTexts.ERR_File_NotFound + Environment.NewLine + strNameICF, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);

                    return false;

                }



                if (!File.Exists (strNameIDF)) 

                {

                    MessageBox.Show (AllTexts.ERR_File_NotFound + Environment.NewLine + strNameIDF, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);

                    return false;

                }



                if (!File.Exists (strNameILF)) 

                {

                    MessageBox.Show (AllTexts.ERR_File_NotFound + Environment.NewLine + strNameILF, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);

                    return false;

                }

            }

            catch (Exception ex)

            {

                MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);

                return false;

            }



            return true;

        }



        /// <summary>
        /// Reads three parts of the ICF file: a 2048-byte fixed header, the stage header found
        /// through i4AddStages[0], and i2NumVarOut variable entries found through i4AddVarDirOut.
        /// Stored addresses are 1-based, hence the - 1 before each seek. firstICF and stageHeader
        /// are non-null on return. variables stays null if reading fails before the variable
        /// directory, and is partly filled if it fails within it.
        /// </summary>
        public static bool ReadICF (string strNameICF, out CL_ICF_First firstICF, out CL_ICF_StageHeader stageHeader, out CL_ICF_Variable[] variables)

        {

            stageHeader = new CL_ICF_StageHeader ();

            variables   = null;

            firstICF    = new CL_ICF_First ();



            try

            {



                using (FileStream fileICF = new FileStream (strNameICF, FileMode.Open, FileAccess.Read))

                {

                    BinaryReader br = new BinaryReader (fileICF);



                    // The byte fields of the fixed header total 32 + 64 + 32 + 16 + 80 + 32 = 256
                    // bytes. The numeric fields that follow reach 280, the 400 stage addresses and
                    // 40 spare ints reach 2040, and the two name-directory fields end it at byte
                    // 2048.
                    firstICF.bBegin     = br.ReadBytes (8);

                    firstICF.bType      = br.ReadBytes (8);

                    firstICF.bVersion   = br.ReadBytes (8);

                    firstICF.bBlockSize = br.ReadBytes (8);

                    firstICF.DummyA     = br.ReadBytes (64);



                    firstICF.bModified  = br.ReadBytes (8);

                    firstICF.DummyB     = br.ReadBytes (8);

                    firstICF.bCreated   = br.ReadBytes (8);

                    firstICF.DummyC     = br.ReadBytes (8);



                    firstICF.DummyD     = br.ReadBytes (16);



                    firstICF.bHeader    = br.ReadBytes (80);

                    firstICF.DummyE     = br.ReadBytes (32);



                    firstICF.i2ErrLev       = br.ReadInt16 ();

                    firstICF.i2Unitext      = br.ReadInt16 ();

                    firstICF.i4SizeFile     = br.ReadInt32 ();

                    firstICF.i4MinShow      = br.ReadInt32 ();

                    firstICF.i4AddTabDir    = br.ReadInt32 ();

                    firstICF.i2Tables       = br.ReadInt16 ();

                    firstICF.i2TablesInput  = br.ReadInt16 ();

                    firstICF.i2FileVersion  = br.ReadInt16 ();

                    firstICF.i2Stages       = br.ReadInt16 ();

                    // i4AddStages and i4Dummy are filled by index, so CL_ICF_First must already
                    // size them to at least 400 and 40 elements.
                    for (int i = 0; i < 400; i ++)

                    {

                        firstICF.i4AddStages[i]     = br.ReadInt32 ();

                    }

                    for (int i = 0; i < 40; i ++)

                    {

                        firstICF.i4Dummy[i]         = br.ReadInt32 ();

                    }

                    firstICF.i4AddVarNamesD     = br.ReadInt32 ();

                    firstICF.i4SizeVarNamesD    = br.ReadInt32 ();



               

                    // Stage Header

                    if (fileICF.Position != (firstICF.i4AddStages[0] - 1))

                    {

                        // The reader seeks only when it is not already at the stage header; an
                        // i4AddStages[0] of 2049 means the stage header directly follows the fixed
                        // header.
                        fileICF.Position = firstICF.i4AddStages[0] - 1;

                    }

                    // The stage header is 192 bytes: 16 bytes of text, 21 Int32 fields and 46
                    // Int16 fields. Its arrays i4Dummy, i2SerialCol, i2CardCol and i2Dummy must
                    // already hold at least 2, 26, 2 and 4 elements.
                    stageHeader.szType            = br.ReadBytes (8);

                    stageHeader.szVersion         = br.ReadBytes (8);



                    stageHeader.i4AddCode         = br.ReadInt32 ();

                    stageHeader.i4AddVarDirUse    = br.ReadInt32 ();

                    stageHeader.i4AddTabDir       = br.ReadInt32 ();

                    stageHeader.i4AddEndStage     = br.ReadInt32 ();

                    stageHeader.i4AddTabBeg       = br.ReadInt32 ();

                    stageHeader.i4AddTabEnd       = br.ReadInt32 ();

                    stageHeader.i4AddCardList     = br.ReadInt32 ();

                    stageHeader.i4AddVarDirOut    = br.ReadInt32 ();



                    stageHeader.i4SizeCode        = br.ReadInt32 ();

                    stageHeader.i4SizeRecUse      = br.ReadInt32 ();

                    stageHeader.i4SizeList        = br.ReadInt32 ();

                    stageHeader.i4SizeITR         = br.ReadInt32 ();

                    // i4SizeRecOut is the length, in 16-bit words, of each expanded IDF record,
                    // and GetDataFromIDF sizes its record buffers from it.
                    stageHeader.i4SizeRecOut      = br.ReadInt32 ();

                    stageHeader.i4SizeBuffer      = br.ReadInt32 ();

                    stageHeader.i4SizeBase        = br.ReadInt32 ();

                    stageHeader.i4SizeArray       = br.ReadInt32 ();

                    stageHeader.i4SizeRAMTables   = br.ReadInt32 ();

                    stageHeader.i4SizeRecIn       = br.ReadInt32 ();

                    stageHeader.i4SizeRAMCode     = br.ReadInt32 ();

                    stageHeader.i4Dummy[0]        = br.ReadInt32 ();

                    stageHeader.i4Dummy[1]        = br.ReadInt32 ();



                    stageHeader.i2ErrLev          = br.ReadInt16 ();

                    stageHeader.i2NumVarUse       = br.ReadInt16 ();

                    stageHeader.i2NumTabUse       = br.ReadInt16 ();

                    stageHeader.i2IfUsedTLT       = br.ReadInt16 ();

                    stageHeader.i2NumTabIn        = br.ReadInt16 ();

                    stageHeader.i2SizeCardList    = br.ReadInt16 ();

                    // i2NumVarOut is the number of variable entries read below, and the number
                    // decoded from each record.
                    stageHeader.i2NumVarOut       = br.ReadInt16 ();



                    stageHeader.i2MaxWriteMark    = br.ReadInt16 ();

                    stageHeader.i2MinWriteBack    = br.ReadInt16 ();

                    stageHeader.i2IfPreserveTemp  = br.ReadInt16 ();

                    stageHeader.i2DataType        = br.ReadInt16 ();

                    stageHeader.i2NumSer          = br.ReadInt16 ();

                    stageHeader.i2NumCard         = br.ReadInt16 ();

                    for (int i = 0; i < 26; i ++)

                    {

                        stageHeader.i2SerialCol[i]    = br.ReadInt16 ();

                    }

                    stageHeader.i2CardCol[0]      = br.ReadInt16 ();

                    stageHeader.i2CardCol[1]      = br.ReadInt16 ();

                    stageHeader.i2NumVarIn        = br.ReadInt16 ();



                    stageHeader.i2Dummy[0]        = br.ReadInt16 ();

                    stageHeader.i2Dummy[1]        = br.ReadInt16 ();

                    stageHeader.i2Dummy[2]        = br.ReadInt16 ();

                    stageHeader.i2Dummy[3]        = br.ReadInt16 ();







                    // Variable Names

                    if (firstICF.i4AddVarNamesD > 0)

                    {

                        if ((firstICF.i4SizeVarNamesD < 0) || (firstICF.i4SizeVarNamesD > fileICF.Length - firstICF.i4AddVarNamesD))

                        {

                            throw new InvalidDataException ();

                        }

                        byte[] arr = new byte[firstICF.i4SizeVarNamesD];



                        fileICF.Position = firstICF.i4AddVarNamesD;



                        arr = br.ReadBytes (firstICF.i4SizeVarNamesD);

                    }





                    // Variables

                    variables = new CL_ICF_Variable[stageHeader.i2NumVarOut];



                    // Point to start of Output Variables

                    fileICF.Position = stageHeader.i4AddVarDirOut - 1;



                    // Each entry has 48 bytes of addresses and layout fields. These are preceded
                    // either by two Int32 name references, when a name directory exists, or by a
                    // 32-byte inline name, so an entry is 56 or 80 bytes long.
                    for (int i = 0; i < stageHeader.i2NumVarOut; i ++)

                    {

                        variables[i] = new CL_ICF_Variable ();

                        CL_ICF_Variable var = variables[i];



                        if (firstICF.i4AddVarNamesD > 0)

                        {

                            var.i4AddName       = br.ReadInt32 ();

                            var.i4AddCSVHead    = br.ReadInt32 ();

                        }

                        else

                        {

                            // The inline name ends at the first zero byte, or uses all 32 bytes if
                            // there is none. It is decoded as UTF-8 with trailing whitespace
                            // trimmed.
                            byte[] bb = new byte[32];

                            bb = br.ReadBytes (32);



                            int length = 32;

                            for (int j = 0; j < 32; j ++)

                            {

                                if (bb[j] == 0)

                                {

                                    length = j;

                                    break;

                                }

                            }



                            byte[] arrayBytesName = new byte[length];

                            Array.Copy (bb, 0, arrayBytesName, 0, length);



                            var.strName = Encoding.UTF8.GetString (arrayBytesName).TrimEnd ();

                        }



                        // i4WordAdd is the 1-based word position of the value in an expanded
                        // record. i2BitAdd and i2BitSize locate bit fields inside that word, and
                        // i2Length counts possible answers or characters depending on i2Type.
                        var.i4AddV          = br.ReadInt32 ();

                        var.i4AddH          = br.ReadInt32 ();

                        var.i4AddVT         = br.ReadInt32 ();

                        var.i4AddHT         = br.ReadInt32 ();

                        var.i4AddBT         = br.ReadInt32 ();

                        var.i4AddFT         = br.ReadInt32 ();

                        var.i4AddFL         = br.ReadInt32 ();

                        var.i4WordAdd       = br.ReadInt32 ();

                        var.i2Type          = br.ReadInt16 ();

                        var.i2Length        = br.ReadInt16 ();

                        var.i2BitAdd        = br.ReadInt16 ();

                        var.i2BitSize       = br.ReadInt16 ();

                        var.i2Level         = br.ReadInt16 ();

                        var.i2WhichIDF      = br.ReadInt16 ();

                        var.i2Referred      = br.ReadInt16 ();

                        var.i2Dummy1        = br.ReadInt16 ();



                    }



                    // Do names after

                    if (firstICF.i4AddVarNamesD > 0)

                    {

                        // Names are read in a second pass, after the whole directory, because each
                        // name needs a seek that would lose the reader's place in the directory. A
                        // name sits at i4AddVarNamesD + i4AddName - 1, so i4AddVarNamesD 5000 with
                        // i4AddName 1 gives byte 5000.
                        for (int i = 0; i < stageHeader.i2NumVarOut; i ++)

                        {

                            CL_ICF_Variable var = variables[i];



                            fileICF.Position = firstICF.i4AddVarNamesD + var.i4AddName - 1; 



                            byte[] bb = new byte[101];



                            int length = 0;

                            // Reads at most 101 bytes and stops at a zero byte; if none of the 101
                            // bytes is zero, length stays 0 and the name is empty.
                            for (int j = 0; j < 101; j ++)

                            {

                                bb[j] = br.ReadByte ();



                                if (bb[j] == 0)

                                {

                                    length = j;

                                    break;

                                }



                            }



                            byte[] arrayBytesName = new byte[length];

                            Array.Copy (bb, 0, arrayBytesName, 0, length);



                            var.strName = Encoding.UTF8.GetString (arrayBytesName).TrimEnd ();



                        }

                    }



                }

            }

            catch (Exception ex)

            {

                // Any read failure, including reading past the end of the file, shows the
                // exception text and then the ICF name, and returns false.
                MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);



                MessageBox.Show (AllTexts.ERR_File_Open + Environment.NewLine + strNameICF, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);



                return false;

            }



            return true;

        }



        /// <summary>
        /// Expands one compressed record of 16-bit words into dataOut, then saves dataOut into
        /// dataOutPrevious for the next call. Each control word holds a count in its low 13 bits
        /// (up to 8191). If bit 0x4000 is clear, the next count words are copied literally. If
        /// 0x4000 and 0x2000 are both set, count words are copied from the same position of the
        /// previous record; 0x4000 without 0x2000 writes count zeros. A control word with 0x8000
        /// set is the last one, and any output still unfilled is then copied from the words after
        /// it.
        /// </summary>
        static void ExpandRecord (byte[] dataCompressed, int i4SizeCompressed, int i4SizeRecOut, short[] dataOutPrevious, short[] dataOut)

        {

            short bit0 = unchecked ((short) 0x8000);   // bit0 must be a 0 (then is 1 length record)

            short bit1 = unchecked ((short) 0x4000);    // bit1 determines logic 1: repeat, 0: method 1 

            short bit2 = unchecked ((short) 0x2000);    // bit2 determines logic 1: repeat, 0: method 2 

            short bit3toF = unchecked ((short) 0x1FFF);



            int posIn = 0 ;

            int posOut = 0;

            // logic 1: get Data or Zeroes   0: get Number of Zeroes to count and repeat



            short flagOne;



            try

            {

                short[] dataShortCompressed = new short[i4SizeCompressed];



                // Buffer.BlockCopy reinterprets the raw bytes as shorts in machine byte order.
                Buffer.BlockCopy (dataCompressed, 0, dataShortCompressed, 0, i4SizeCompressed * 2);





                do

                {

                    // Stops as soon as the record is full, even if more control words remain.
                    if (posOut >= i4SizeRecOut)

                    {

                        break;

                    }



                    flagOne = unchecked ((short) (dataShortCompressed[posIn] & bit0));



                    short copySize = unchecked ((short) (dataShortCompressed[posIn] & bit3toF));



                    if ((dataShortCompressed[posIn] & bit1) == 0)

                    {

                        // The pre-increment skips the control word so that the literal words after
                        // it are copied; posIn then moves past them to the next control word.
                        Array.Copy (dataShortCompressed, ++ posIn, dataOut, posOut, copySize);

                        posOut += copySize;

                        posIn += copySize;

                    }

                    else

                    {

                        if ((dataShortCompressed[posIn] & bit2) != 0)

                        {

                            posIn ++;



                            // Takes the words from the same offsets of the previous record, which
                            // is why records must be expanded in file order.
                            Array.Copy (dataOutPrevious, posOut, dataOut, posOut, copySize);

                            posOut += copySize;

                        }

                        else

                        {

                            posIn ++;



                            for (int i = 0; i < copySize; i ++)

                            {

                                dataOut[posOut ++] = 0;

                            }



                            if (posOut >= i4SizeRecOut)

                            {

                                break;

                            }

                        }

                    }



                }while (flagOne == 0);



                // Example with i4SizeRecOut 5 and input 0x0002, A, B, 0xC002, C: A and B are
                // copied, and 0xC002 is the last control word and a zero run, so it fills
                // positions 2 and 3 with zeros. This copy then fills position 4 with C.
                if (i4SizeRecOut > posOut)

                {

                    Array.Copy (dataShortCompressed, posIn, dataOut, posOut, i4SizeRecOut - posOut);

                }



                // dataOut is copied rather than shared, so later changes the caller makes to it
                // leave the saved previous record unchanged.
                Array.Copy (dataOut, dataOutPrevious, i4SizeRecOut);    // Save as a Previous Record

            }

            catch (Exception ex)

            {

                // On an exception, such as a run that reaches past either array, the message is
                // shown and dataOutPrevious is not updated. The caller continues with whatever
                // part of dataOut was filled.
                MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);



                return;

            }

            return;

        }





    } // end class ReadClassicIDF



} // end CL
