/*
 * Converts between the values held in data table cells and text. The codes of a list answer are
 * stored as one string of numbers joined by single spaces. GetMultiIntFromDataQuick parses that
 * string loosely, GetMultiFromData parses it strictly, and PutMultiToData writes it back.
 * TextToData turns file text into the cell type chosen by DataGeneral.ColumnType. DataToText,
 * DataValueToString and ObjValueToString go the other way for files and for display, the last two
 * adding response texts from the entry's list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Converts data values: list answers are held as text of codes separated by spaces ("1 3 12").
    /// </summary>
    public static class DataConvert
    {
        public const char MultiSeparator = ' ';

        /// <summary>The codes of a list answer (any non-digit separates codes).</summary>
        public static int[] GetMultiIntFromDataQuick(string str)
        {
            List<int> list = new List<int>();
            // Null or empty text gives no codes.
            if (string.IsNullOrEmpty(str))
                return list.ToArray();
            int value = 0;
            bool inNumber = false;
            foreach (char c in str)
            {
                // Any non-digit ends a number and signs are ignored, so "1,-3 x12" gives 1, 3 and
                // 12.
                if (c >= '0' && c <= '9')
                {
                    value = value * 10 + (c - '0');
                    inNumber = true;
                }
                else if (inNumber)
                {
                    list.Add(value);
                    value = 0;
                    inNumber = false;
                }
            }
            // A number that runs to the end of the string has no separator after it, so it is
            // added here.
            if (inNumber)
                list.Add(value);
            return list.ToArray();
        }

        /// <summary>The codes of a list answer, each marked valid or not (not a whole number).</summary>
        public static ResponseNumberValidCollection GetMultiFromData(string str)
        {
            ResponseNumberValidCollection rnvc = new ResponseNumberValidCollection();
            if (string.IsNullOrWhiteSpace(str))
                return rnvc;
            foreach (string part in str.Split(new[] { MultiSeparator, ';', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // NumberStyles.None rejects signs, spaces, decimal points and thousands
                // separators, so "-3" or "3.0" is marked invalid with number 0.
                bool ok = int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out int n);
                rnvc.Add(new ResponseNumberValid { Number = ok ? n : 0, ResponseValid = ok ? ResponseValids.Valid : ResponseValids.Invalid });
            }
            return rnvc;
        }

        /// <summary>Codes as held in data.</summary>
        public static string PutMultiToData(int[] codes)
        {
            if (codes == null) return "";
            return string.Join(MultiSeparator.ToString(), codes);
        }

        /// <summary>
        /// A data value as plain text for files: codes, numbers (invariant), dates (yyyy-MM-dd),
        /// times (HH:mm:ss) or the text.
        /// </summary>
        public static string DataToText(object o, Entry entry)
        {
            if (o == null || o == DBNull.Value)
                return "";
            switch (o)
            {
                // The round-trip format keeps every digit, so the value reads back the same.
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case DateTime dt:
                    if (DataGeneral.IsTimeOnly(entry)) return dt.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                    // A date at midnight is written without a time.
                    if (dt.TimeOfDay == TimeSpan.Zero) return dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                default: return Convert.ToString(o, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Text from a file converted to the data type of the entry's column; null when it does
        /// not convert. Empty text gives DBNull.
        /// </summary>
        public static object TextToData(string str, Entry entry)
        {
            if (string.IsNullOrWhiteSpace(str))
                return DBNull.Value;
            // Trimming comes after the blank check, so padded text is converted without its
            // spaces.
            str = str.Trim();
            Type t = DataGeneral.ColumnType(entry);
            if (t == typeof(long))
            {
                if (long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
                // Whole numbers written as decimals are accepted: "3.0" gives 3, while "3.5" gives
                // null.
                if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out double dl) && dl == Math.Floor(dl)) return (long)dl;
                return null;
            }
            if (t == typeof(double))
            {
                if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
                // The current culture is a fallback, for example for "3,5" where the comma is the
                // decimal mark.
                if (double.TryParse(str, NumberStyles.Float, CultureInfo.CurrentCulture, out d)) return d;
                return null;
            }
            if (t == typeof(DateTime))
            {
                if (DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt)) return dt;
                if (DateTime.TryParse(str, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt)) return dt;
                // Eight digits that both parses rejected are read as YYYYMMDD.
                if (str.Length == 8 && int.TryParse(str, out int ymd) && YYYYMMDDOk(ymd, out dt)) return dt;
                return null;
            }
            // A list answer is rejected whole if any part is not a plain number, then rewritten
            // with the standard separator, so "1,3;12" is stored as "1 3 12".
            if (entry != null && entry.HasResponseFromList)
            {
                foreach (ResponseNumberValid rnv in GetMultiFromData(str))
                    if (rnv.ResponseValid != ResponseValids.Valid)
                        return null;
                return PutMultiToData(GetMultiIntFromDataQuick(str));
            }
            return str;
        }

        static bool YYYYMMDDOk(int ymd, out DateTime dt)
        {
            dt = DateTime.MinValue;
            // This resolves to the long overload, the only one taking an out argument; dt stays
            // MinValue when the value is not a date.
            return DataConvertDT.YYYYMMDDToDateTime(ymd, out dt);
        }

        /// <summary>A data value as shown to the user: list answers as "code text" lines.</summary>
        public static string DataValueToString(object o, Entry entry)
        {
            if (o == null || o == DBNull.Value)
                return "";
            if (entry != null && entry.HasResponseFromList && entry is QueVarEntry qve && qve.ResponseList != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (int code in GetMultiIntFromDataQuick(o.ToString()))
                {
                    // Codes are joined by "; ", and a code missing from the response list shows
                    // alone, so a known 1 and an unknown 9 give "1 text; 9".
                    if (sb.Length > 0) sb.Append("; ");
                    sb.Append(code);
                    int index = qve.ResponseList.FindIndexOfNumber(code);
                    if (index >= 0)
                        sb.Append(' ').Append(qve.ResponseList[index].Text);
                }
                return sb.ToString();
            }
            // Dates here use the current culture, unlike DataToText.
            if (o is DateTime dt)
                return DataGeneral.IsTimeOnly(entry) ? dt.ToLongTimeString()
                    : dt.TimeOfDay == TimeSpan.Zero ? dt.ToShortDateString() : dt.ToString();
            return o.ToString();
        }

        /// <summary>
        /// A data value as response texts (each followed by ','), or the value itself. With no
        /// value, wantDescOnEntryMiss gives the entry's text instead of nothing.
        /// </summary>
        public static string ObjValueToString(object o, Entry entry, bool wantDescOnEntryMiss = false, bool wantCodes = false)
        {
            if (o == null || o == DBNull.Value)
                return wantDescOnEntryMiss && entry != null ? entry.Text ?? "" : "";
            if (entry != null && entry.HasResponseFromList && entry is QueVarEntry qve && qve.ResponseList != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (int code in GetMultiIntFromDataQuick(o.ToString()))
                {
                    int index = qve.ResponseList.FindIndexOfNumber(code);
                    // Each code ends with ','; the code itself is written only when wantCodes is
                    // set or it has no response, so an unknown 9 gives "9 ,".
                    if (wantCodes || index < 0)
                        sb.Append(code).Append(' ');
                    if (index >= 0)
                        sb.Append(qve.ResponseList[index].Text);
                    sb.Append(',');
                }
                return sb.ToString();
            }
            // Values of other entries are shown as DataValueToString shows them.
            return DataValueToString(o, entry);
        }
    }
}
