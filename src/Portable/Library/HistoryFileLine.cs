using System;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One line of a data file's history: when, who, what (CON_Data_Open, CON_Data_Save ...) and up
    /// to three extra values. The line is added only if the history file (the data file's name plus
    /// ".history") exists, so history is kept only for files where the user has created one.
    /// </summary>
    public class HistoryFileLine
    {
        public string strFile;
        public string strAction;
        public string strValue;
        public string strExtra2;
        public string strExtra3;

        public HistoryFileLine(string file, string action)
        {
            strFile = file;
            strAction = action;
        }

        public static string HistoryFileName(string file) => file + ".history";

        /// <summary>Appends the tab-separated line; a failure to write is ignored.</summary>
        public void HistoryFileAdd()
        {
            try
            {
                if (string.IsNullOrEmpty(strFile))
                    return;
                string strHistory = HistoryFileName(strFile);
                if (!File.Exists(strHistory))
                    return;
                string line = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.UserName,
                    strAction, strValue ?? "", strExtra2 ?? "", strExtra3 ?? "");
                File.AppendAllText(strHistory, line + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
