/*
 * Saves a QTF file after archiving a copy of its current contents. The file is locked through
 * TablesFile, its locked stream is copied to an archive file named from the project's archive
 * folder and the file's path, and then it is closed before TablesFile.SaveQTF writes it. The
 * method returns true only when SaveQTF succeeds. A failed lock, a failed save or an exception
 * each return false.
 */
using System;
using System.IO;

using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public class CodeSaveQTF
    {
        /// <summary>
        /// Locks the QTF file, writes an archive copy of its contents and then saves the QTF file
        /// </summary>
        public static bool NowSaveQTF(object Owner,ProjectSettings Ps,ProjectDetailsPortable Pdp,PurposeCLRun Pos,TablesDetailsClassic tdc)
        {
            try
            {
                bool bResult;
                TablesFile.LockTheQTF(tdc, null, out bResult);
                // The lock outcome is judged from tdc.HasBeenLocked rather than bResult, and on
                // failure nothing is archived or saved.
                if (!tdc.HasBeenLocked)
                {
                    TablesFile.CloseTheQTF(tdc);
                    return false;
                }

                int nLength = (int)tdc.FileStreamQTF.Length;
                // An empty QTF file skips the archive copy but is still saved.
                if (nLength > 0)
                {
                    byte[] bytes = new byte[nLength];
                    // The position is reset so the copy always starts at the first byte, wherever
                    // locking left the stream.
                    tdc.FileStreamQTF.Position = 0;
                    tdc.FileStreamQTF.Read(bytes, 0, nLength);
                    // FileMode.Create overwrites any existing archive file with the same name.
                    FileStream fs = new FileStream(Archive.GetArchiveFileName(Archive.GetArchiveFolder(Pdp), tdc.StrFullPath), System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                    fs.Write(bytes, 0, nLength);
                    fs.Close();
                }

                // The file is closed before SaveQTF runs, and SaveQTF receives the same tdc.
                TablesFile.CloseTheQTF(tdc);
                if (!TablesFile.SaveQTF(Owner, Pdp, Ps, Pos, tdc))
                {
                    return false;
                }

                return true;
            }
            catch (Exception error)
            {
                // After showing the error, execution falls through to return false.
                System.Windows.Forms.MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
    }
}
