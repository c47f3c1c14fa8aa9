/*
 * Uses AES-128 with zero padding to encrypt the columns of sample DataTables whose names start
 * with Telnum, and to decrypt them back. The keys come from the project key and the Key1 to Key4
 * byte arrays. CreateSampleStrings fills Key1 to Key4, which GetPasswordString and EncryptSample
 * then read. SampleDataCheckColumns records the Serial, Encrypt_Key and Telnum column indexes in a
 * SampleDataColumns. MakeEncryptedSample and MakeDecryptedSample use those indexes and send each
 * Telnum cell through EncryptSample with a per-row record key. MakeEncryptedSample also adds
 * question entries to the project for its output columns, and problems that are caught are shown
 * in message boxes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public static class HandleSample
    {

        // Fill Key1 Key2 Key3 Key4 with 16 bytes each, mixed from the fixed key strings
        public static void CreateSampleStrings(ProjectDetailsPortable Pdp)
        {
            // Each decoded key must hold at least 16 bytes, because the loop reads indexes 0 to 15
            // both forwards and backwards. Pdp.Key1 to Key4 must already exist with at least 16
            // bytes, since they are written to here and never allocated.
            byte[] TheKeyA = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2018);
            byte[] TheKeyB = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2019);
            byte[] TheKeyC = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2020);
            byte[] TheKeyD = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2021);
            byte[] TheKeyE = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey22);
            byte[] TheKeyF = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2023);
            byte[] TheKeyG = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2024);
            byte[] TheKeyH = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2025);
            byte[] TheKeyI = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2026);
            for (int i = 0; i < 16; i++)
            {
                // Each output byte pairs one key read forwards with another read backwards. At i =
                // 0 this gives Key2[0] = B[0]^H[15] and Key4[15] = I[0]^A[15].
                Pdp.Key2[i] = (byte)(TheKeyB[i] ^ TheKeyH[15 - i]);
                Pdp.Key4[15 - i] = (byte)(TheKeyI[i] ^ TheKeyA[15 - i]);
                Pdp.Key3[i] = (byte)(TheKeyC[i] ^ TheKeyG[15 - i] ^ TheKeyF[i]);
                Pdp.Key1[15 - i] = (byte)(TheKeyD[15 - i] ^ TheKeyE[i]);
            }
        }

        /// <summary>
        /// The password is encrypted with the project-derived key, and only the first 16 output
        /// bytes are returned as Base64. In CBC mode, the default for AesCryptoServiceProvider,
        /// those bytes depend only on the first 16 UTF-8 bytes of strPass.
        /// </summary>
        public static string GetPasswordString(ProjectDetailsPortable Pdp, string strPass)
        {
            string ret = null;
            try
            {
                // Make up a key for 16 bytes using random keys made in the project
                byte[] KeyAes = HandleRandom.GetBytesFromHexString(CompanionTools.CheckDate(CompanionTools.CheckDate(CompanionTools.CheckDate(HandleRandom.Base64ToHex(Pdp.StrProjectKey), 29), 13), 3));
                byte[] IV = new byte[16];
                // The IV starts as a copy of Key3, so Key3 must be filled first by
                // CreateSampleStrings.
                Pdp.Key3.CopyTo(IV, 0);
                CompanionTools.CheckDate(KeyAes, 7);
                // Key1 is applied in reverse, so KeyAes[0] is combined with Key1[15] and
                // KeyAes[15] with Key1[0].
                for (int i = 0; i < 16; i++)
                    KeyAes[i] ^= Pdp.Key1[15 - i];
                CompanionTools.CheckDate(IV, 11);
                byte[] bytIn = Encoding.UTF8.GetBytes(strPass);
                CompanionTools.CheckDate(KeyAes, 23);
                // Setting Key throws unless KeyAes is exactly 16 bytes. That exception lands in
                // the catch block, which makes the method return null.
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider
                    {
                        KeySize = 128,
                        BlockSize = 128,
                        Padding = PaddingMode.Zeros,
                        Key = KeyAes,
                        IV = IV
                    };
                MemoryStream Ms = new MemoryStream();
                CryptoStream csEncrypt = new CryptoStream(Ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
                csEncrypt.Write(bytIn, 0, bytIn.Length);
                // Zero padding rounds the input up to whole 16-byte blocks, so a 5-byte password
                // gives 16 bytes and a 20-byte one gives 32, of which only the first 16 are read.
                csEncrypt.FlushFinalBlock();
                Ms.Position = 0;
                BinaryReader srEncryptor = new BinaryReader(Ms, Encoding.UTF8);
                ret = HandleRandom.BytesToBase64(srEncryptor.ReadBytes(16));
                srEncryptor.Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The result is null when any step threw.
            return ret;
        }

        /// <summary>
        /// Fills sdc from the column names of sfd.DtInUse and returns true only when there is data
        /// and at least one Telnum column. Name matching ignores case.
        /// </summary>
        public static bool SampleDataCheckColumns(ProjectDetailsPortable Pdp, SpreadFileDetails sfd, SampleDataColumns sdc)
        {
            DataTable dt = sfd.DtInUse;
            if (dt == null || dt.Rows.Count <= 0 || dt.Columns.Count <= 0)
            {
                MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string strName = dt.Columns[i].ColumnName;
                // When several columns are named Serial, or several Encrypt_Key, the last one
                // wins. When none matches, ColSerial or ColKey keeps its earlier value, which the
                // make methods compare with column indexes.
                if (string.Compare(strName, "Serial", true) == 0)
                    sdc.ColSerial = i;
                if (string.Compare(strName, "Encrypt_Key", true) == 0)
                    sdc.ColKey = i;
                // The length check guards Substring(0, 6). Any name beginning with Telnum in any
                // case, such as TELNUM2, adds its index.
                if (strName.Length >= 6 &&
                    string.Compare(strName.Substring(0, 6), "Telnum",
                        true) == 0)
                        sdc.ColNumberList.Add(i);
            }

            if (sdc.ColNumberList.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Sample_NoNumbers, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works in three passes: it plans the output columns in sdoc, fills one output row per
        /// input row, and then adds project entries for the new columns. For input columns Serial,
        /// Name, Telnum1, Telnum2 with no key column, the output is Serial, Name, Encrypt_Key,
        /// Telnum1, Telnum2.
        /// </summary>
        public static DataTable MakeEncryptedSample(ProjectDetailsPortable Pdp, SpreadFileDetails sfd, SampleDataColumns sdc)
        {
            DataTable newtable = new DataTable();

            DataTable dt = sfd.DtInUse;
            if (dt == null || dt.Rows.Count <= 0 || dt.Columns.Count <= 0)
            {
                MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return newtable;
            }

            List<SampleDataOutColumns> sdoc = new List<SampleDataOutColumns>();
            bool HaveKeyColumn = false;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string strName = dt.Columns[i].ColumnName;
                // The key test comes before the serial and Telnum tests, so a column at ColKey is
                // always treated as the key.
                if (i == sdc.ColKey)
                {
                    // Input key values are replaced by fresh record keys. MaxColSize is 24 because
                    // 16 bytes in Base64 take ceil(16/3)*4 = 24 characters.
                    newtable.Columns.Add(strName, typeof (string));
                    SampleDataOutColumns column = new SampleDataOutColumns
                    {
                        StrName = strName,
                        Sct = SampleColumnType.Key,
                        MaxColSize = 24,
                        InCol = i
                    };
                    sdoc.Add(column);
                }
                else if (i == sdc.ColSerial)
                {
                    newtable.Columns.Add(strName, typeof (string));
                    // Serial width starts at 0 and grows in the row pass to the longest value
                    // seen.
                    SampleDataOutColumns column = new SampleDataOutColumns
                    {
                        StrName = strName,
                        Sct = SampleColumnType.Serial,
                        MaxColSize = 0,
                        InCol = i
                    };
                    sdoc.Add(column);
                }
                else if (strName.Length >= 6 &&
                         string.Compare(strName.Substring(0, 6),
                             "Telnum",
                             true) == 0)
                {
                    // encrypted field needs a key
                    if (sdc.ColKey < 0 && !HaveKeyColumn) // Not a Sample file generated by Companion...
                    {
                        newtable.Columns.Add("Encrypt_Key", typeof (string));
                        HaveKeyColumn = true;
                        SampleDataOutColumns keyColumn = new SampleDataOutColumns
                        {
                            StrName = "Encrypt_Key",
                            Sct = SampleColumnType.Key,
                            MaxColSize = 24,
                            InCol = i
                        };
                        sdoc.Add(keyColumn);
                    }
                    newtable.Columns.Add(strName, typeof (string));
                    // The encrypted width stays at 24, the Base64 length of one 16-byte block,
                    // because the row pass does not update it.
                    SampleDataOutColumns encryptedColumn = new SampleDataOutColumns
                    {
                        StrName = strName,
                        Sct = SampleColumnType.Encrypted,
                        MaxColSize = 24,
                        InCol = i
                    };
                    sdoc.Add(encryptedColumn);
                }
                else
                {
                    // Plain columns keep their source data type. Key and encrypted columns are
                    // strings.
                    newtable.Columns.Add(strName, dt.Columns[i].DataType);
                    SampleDataOutColumns column = new SampleDataOutColumns
                    {
                        StrName = strName,
                        Sct = SampleColumnType.Plain,
                        MaxColSize = 0,
                        InCol = i
                    };
                    sdoc.Add(column);
                }
            }
            foreach (DataRow drin in dt.Rows)
            {
                // Synthesise a Record Key ...
                byte[] rbytes = HandleRandom.GetRandomBytes(18);
                // One random record key is made per row. Its Base64 form goes into the key column,
                // and MakeDecryptedSample later turns that back into hex and applies the same
                // CheckDate step (14) to rebuild strRecordKeyForList.
                string strRecordKeyHex = HandleRandom.GetRandomHex(16);
                string strRecordKeyForList = CompanionTools.CheckDate(strRecordKeyHex, 14);
                // Execute the values in Drin according to the type in SDOC items... Encrypting as required...
                DataRow dr = newtable.NewRow();
                int iout = 0;
                // sdoc matches newtable's columns one to one and in order, so iout advances once
                // per entry, including skipped blanks.
                foreach (SampleDataOutColumns sdoi in sdoc)
                {
                    if (sdoi.Sct == SampleColumnType.Key)
                        dr[iout++] = HandleRandom.HexToBase64(strRecordKeyHex);
                    else if (sdoi.Sct == SampleColumnType.Encrypted)
                    {
                        // Encrypt it with the project Record KEY... blank entries are skipped Column type 3
                        string spin = GetCell.GetStringFromDR(drin[sdoi.InCol]);
                        // Blank cells are not encrypted and stay DBNull in the new row.
                        if (!string.IsNullOrWhiteSpace(spin))
                        {
                            string sout = EncryptSample(Pdp, strRecordKeyForList, spin, false);
                            if (sout == null)
                                break; // Terminate this loop early
                            dr[iout++] = sout;
                        }
                        else
                            iout++;
                    }
                    else
                    {
                        // Serial and plain values are copied as they are while their longest text
                        // length is tracked. For example, values 7 and 1234 give a MaxColSize of
                        // 4.
                        dr[iout++] = drin[sdoi.InCol];
                        string sin = GetCell.GetStringFromDR(drin[sdoi.InCol]);
                        if (!string.IsNullOrWhiteSpace(sin) && sin.Length > sdoi.MaxColSize)
                            sdoi.MaxColSize = sin.Length;
                    }
                }
                newtable.Rows.Add(dr);
            }
            // Add question entries to the project for the new columns...
            for (int i = 0; i < sdoc.Count; i++)
            {
                SampleDataOutColumns sdoi = sdoc[i];
                if (sdoi.Sct == SampleColumnType.Serial)
                {
                    // Serial columns only widen Pdp.WidthSerial and get no question entry.
                    if (sdoi.MaxColSize > Pdp.WidthSerial)
                        Pdp.WidthSerial = sdoi.MaxColSize;
                }
                else
                {
                    string strName = sdoi.StrName;

                    // Entries are skipped for names with illegal characters, for names that
                    // already have an entry, and for zero widths, such as plain columns that are
                    // blank in every row.
                    if (strName.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
                        continue; // Should not get here because the qnaire was editable with this variabl name...
                    if (Pdp.Entries.EntryFindEntryBase1(strName) > 0) // Do not add when the name exists...
                        continue; // Should not get here because the qnaire was editable with this variabl name...
                    if (sdoi.MaxColSize <= 0)
                        continue; // Should not get here because the data table has blank columns...
                    // The location starts just past the last used one and is passed by ref to
                    // NextFreeDataLocation, which may move it.
                    int NextLoc = Pdp.LocationLastUsed() + 1;
                    Pdp.NextFreeDataLocation(1,ref NextLoc);
                    QuestionEntry qe = new QuestionEntry
                    {
                        Name = strName,
                        AnswerType = AnswerType.TextWithKeyboard,
                        DataWidth = sdoi.MaxColSize,
                        DataLocation = NextLoc
                    };
                    // Key entries are locked with input suspended, and encrypted entries are
                    // locked. Other columns use their name as the question text.
                    if (sdoi.Sct == SampleColumnType.Key)
                    {
                        qe.Text = AllTexts.INF_Sample_RecordKey;
                        qe.AnswerLock = true;
                        qe.SuspendInput = true;
                    }
                    else if (sdoi.Sct == SampleColumnType.Encrypted)
                    {
                        qe.Text = AllTexts.INF_Sample_Encrypted_Number;
                        qe.AnswerLock = true;
                    }
                    else
                        qe.Text = strName;
                    // Keeps a key entry just ahead of the encrypted entry that follows it. Because
                    // the key is handled before its Telnum column, the Telnum entry is only found
                    // here when the project already held it.
                    if (i + 1 < sdoc.Count &&
                        sdoi.Sct == SampleColumnType.Key &&
                        sdoc[i + 1].Sct == SampleColumnType.Encrypted)
                    {
                        // Ensure these two appear in the same page so as to perform the lock-navigate at entry of one to update the other...
                        int EntryLoc = Pdp.Entries.
                            EntryFindEntryBase1(sdoc[i + 1].StrName);
                        if (EntryLoc > 0)
                            Pdp.InsertEntry(EntryLoc - 1, qe);
                        else
                            Pdp.AddEntry(qe, true);
                    }
                    else
                        Pdp.AddEntry(qe, true);
                }
            }
            return newtable;
        }

        /// <summary>
        /// Drops the key column and decrypts Telnum cells in rows whose key is not blank. Other
        /// cells are copied as they are.
        /// </summary>
        public static DataTable MakeDecryptedSample(ProjectDetailsPortable Pdp, SpreadFileDetails sfd, SampleDataColumns sdc)
        {
            DataTable newtable = new DataTable();

            try
            {
                DataTable dt = sfd.DtInUse;
                if (dt == null || dt.Rows.Count <= 0 || dt.Columns.Count <= 0)
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return newtable;
                }
                List<int> outcols = new List<int>();
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (i == sdc.ColKey) continue;
                    else if (dt.Columns[i].ColumnName.Length >= 6 &&
                             string.Compare(dt.Columns[i].ColumnName.Substring(0, 6),
                                 "Telnum",
                                 true) == 0)
                    {
                        newtable.Columns.Add(dt.Columns[i].ColumnName, typeof (string)); // Must be decrypted
                        // A Telnum column is stored as -(i + 10) so that column 0 still gives a
                        // negative marker (-10). Column 3 becomes -13 and is decoded at the read
                        // step as -(-13 + 10) = 3.
                        outcols.Add(-(i + 10));
                    }
                    else
                    {
                        newtable.Columns.Add(dt.Columns[i].ColumnName, dt.Columns[i].DataType);
                        outcols.Add(i);
                    }
                 }
                foreach (DataRow drin in dt.Rows)
                {
                    // sdc.ColKey must be a valid column index here.
                    string strKey = GetCell.GetStringFromDR(drin[sdc.ColKey]);
                    string strRecordKeyForList = "";
                    bool HaveEncryptedFields = false;
                    // A row with a blank key is treated as unencrypted, and its Telnum cells are
                    // copied unchanged.
                    if (!string.IsNullOrWhiteSpace(strKey))
                    {
                        // Decrypt it with the project Record KEY...
                        HaveEncryptedFields = true;
                        // This repeats the encryption side's hex and CheckDate(14) step, so the
                        // same record key string reaches EncryptSample.
                        strRecordKeyForList = CompanionTools.CheckDate(HandleRandom.Base64ToHex(strKey), 14);
                    }
                    DataRow dr = newtable.NewRow();
                    int iout = 0;
                    foreach (int i in outcols)
                    {
                        if (i <= -10)
                        {
                            int i2 = -(i + 10);
                            if (HaveEncryptedFields)
                            {
                                string sin = GetCell.GetStringFromDR(drin[i2]);
                                if (!string.IsNullOrWhiteSpace(sin))
                                {
                                    string sout = EncryptSample(Pdp, strRecordKeyForList, sin, true);
                                    // When decryption fails, the rest of the row stays DBNull and
                                    // the row is still added.
                                    if (sout == null)
                                        break; // Terminate this loop early
                                    dr[iout++] = sout;
                                }
                                else
                                    iout++;
                            }
                            else
                                dr[iout++] = drin[i2];
                        }
                        else
                            dr[iout++] = drin[i];
                    }
                    newtable.Rows.Add(dr);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // After an exception, the table holds the rows built so far.
            return newtable;
        }

        // Encrypts a value to Base64, or decrypts a Base64 value, with the record key and the project keys...
        public static string EncryptSample(ProjectDetailsPortable Pdp, string strRecordKeyHex, string strOrig, bool Decrypt)
        {
            string ret = null;
            try
            {
                CompanionTools.CheckDate(strRecordKeyHex, 25);
                // Make up a key for 16 bytes using the project keys and the record key...
                byte[] keyaes = HandleRandom.GetBytesFromHexString(strRecordKeyHex);
                // The decoded project key must hold at least 16 bytes for the reversed index 15 -
                // i.
                byte[] keyb64data = HandleRandom.Base64ToBytes(Pdp.StrProjectKey);
                byte[] IV = new byte[16];
                Pdp.Key4.CopyTo(IV, 0);
                CompanionTools.CheckDate(keyaes, 4);
                CompanionTools.CheckDate(IV, 2);
                for (int i = 0; i < 16; i++)
                {
                    // The same key and IV are built for both directions, so values made by
                    // encryption decrypt with the same record key string.
                    keyaes[i] ^= Pdp.Key2[i];
                    IV[i] ^= keyb64data[15 - i];
                }

                CompanionTools.CheckDate(IV, 18);
                byte[] icr;
                if (Decrypt)
                {
                    // The string is in its Base64 Format
                    icr = HandleRandom.Base64ToBytes(strOrig);
                }
                else
                {
                    icr = Encoding.UTF8.GetBytes(strOrig);
                }
                CompanionTools.CheckDate(keyaes, 25);

                AesCryptoServiceProvider aes = new AesCryptoServiceProvider
                {
                    KeySize = 128,
                    BlockSize = 128,
                    Padding = PaddingMode.Zeros,
                    Key = keyaes,
                    IV = IV
                };

                MemoryStream Ms = new MemoryStream();
                CryptoStream csEncrypt;
                if (Decrypt)
                    csEncrypt = new CryptoStream(Ms, aes.CreateDecryptor(), CryptoStreamMode.Write);
                else
                    csEncrypt = new CryptoStream(Ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
                csEncrypt.Write(icr, 0, icr.Length);
                csEncrypt.FlushFinalBlock();
                Ms.Position = 0;

                BinaryReader srEncryptor = new BinaryReader(Ms, Encoding.UTF8);
                // The whole stream is read, so values of any length come back in full, unlike
                // GetPasswordString.
                var bytes = srEncryptor.ReadBytes((int)Ms.Length);
                if (Decrypt)
                    ret = Encoding.UTF8.GetString(bytes).TrimEnd('\0');
                else
                    ret = HandleRandom.BytesToBase64(bytes);
                srEncryptor.Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // A null result tells both make methods to stop filling the current row.
            return ret;
        }
    }
}
