using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Text helpers shared by the project and tables file readers.
    /// </summary>
    public static class ParseGeneral
    {
        /// <summary>
        /// Reverses the writers' TextToQDF: each " *" becomes a line break again.
        /// </summary>
        public static string TextFromQDF(string strText, bool bTrim = false)
        {
            if (strText == null)
                return "";
            string ret = strText.Replace(" *", Environment.NewLine);
            return bTrim ? ret.Trim() : ret;
        }

        /// <summary>
        /// Finds the text all the texts begin with and the text they all end with, never
        /// overlapping in the shortest text. Fewer than two texts give empty strings.
        /// </summary>
        public static void ScanTexts(List<string> texts, out string strStart, out string strEnd)
        {
            strStart = "";
            strEnd = "";
            if (texts == null || texts.Count < 2)
                return;
            string first = texts[0] ?? "";
            int shortest = first.Length;
            int lenStart = first.Length;
            int lenEnd = first.Length;
            foreach (string s in texts)
            {
                string t = s ?? "";
                shortest = Math.Min(shortest, t.Length);
                int i = 0;
                while (i < lenStart && i < t.Length && t[i] == first[i])
                    i++;
                lenStart = i;
                int j = 0;
                while (j < lenEnd && j < t.Length && t[t.Length - 1 - j] == first[first.Length - 1 - j])
                    j++;
                lenEnd = j;
            }
            if (lenStart + lenEnd > shortest)
                lenEnd = Math.Max(0, shortest - lenStart);
            strStart = first.Substring(0, lenStart);
            strEnd = first.Substring(first.Length - lenEnd);
        }
    }
}
