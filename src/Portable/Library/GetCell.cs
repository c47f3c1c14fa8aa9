using System;
using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Reads a DataRow cell as a given type. DBNull, null and text that does not convert give the
    /// type's empty value instead of throwing.
    /// </summary>
    public static class GetCell
    {
        public static string GetStringFromDR(this object cell)
        {
            return (cell == null || cell == DBNull.Value) ? "" : cell.ToString();
        }

        /// <summary>
        /// The text without surrounding blanks, as it is written to portable (text) files.
        /// </summary>
        public static string GetPortableStringFromDR(this object cell)
        {
            return GetStringFromDR(cell).Trim();
        }

        public static int GetIntFromDR(this object cell)
        {
            return (int)GetLongFromDR(cell);
        }

        public static long GetLongFromDR(this object cell)
        {
            if (cell == null || cell == DBNull.Value)
                return 0;
            if (cell is IConvertible && !(cell is string))
                return Convert.ToInt64(cell, CultureInfo.InvariantCulture);
            if (long.TryParse(cell.ToString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long l))
                return l;
            return (long)GetDoubleFromDR(cell);
        }

        public static double GetDoubleFromDR(this object cell)
        {
            if (cell == null || cell == DBNull.Value)
                return 0.0;
            if (cell is IConvertible && !(cell is string) && !(cell is DateTime))
                return Convert.ToDouble(cell, CultureInfo.InvariantCulture);
            string str = cell.ToString().Trim();
            if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
                || double.TryParse(str, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                return d;
            return 0.0;
        }

        /// <summary>
        /// True for a boolean true, a non-zero number, or the texts "true", "yes" and "y".
        /// </summary>
        public static bool GetBoolFromDR(this object cell)
        {
            if (cell == null || cell == DBNull.Value)
                return false;
            if (cell is bool b)
                return b;
            string str = cell.ToString().Trim();
            if (string.Equals(str, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(str, "yes", StringComparison.OrdinalIgnoreCase) || string.Equals(str, "y", StringComparison.OrdinalIgnoreCase))
                return true;
            return GetDoubleFromDR(cell) != 0.0;
        }

        public static DateTime GetDateTimeFromDR(this object cell)
        {
            if (cell == null || cell == DBNull.Value)
                return DateTime.MinValue;
            if (cell is DateTime dt)
                return dt;
            if (DateTime.TryParse(cell.ToString(), out dt))
                return dt;
            return DateTime.MinValue;
        }
    }
}
