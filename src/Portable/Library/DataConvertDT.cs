using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Dates and times as numbers: YYYYMMDD and HHMMSS.
    /// </summary>
    public static class DataConvertDT
    {
        public static int DateTimeToYYYYMMDD(DateTime dt)
        {
            return dt.Year * 10000 + dt.Month * 100 + dt.Day;
        }

        public static int DateTimeToHHMMSS(DateTime dt)
        {
            return dt.Hour * 10000 + dt.Minute * 100 + dt.Second;
        }

        public static bool YYYYMMDDToDateTime(long value, out DateTime dt)
        {
            dt = DateTime.MinValue;
            int y = (int)(value / 10000), m = (int)(value / 100 % 100), d = (int)(value % 100);
            if (y < 1 || y > 9999 || m < 1 || m > 12 || d < 1 || d > DateTime.DaysInMonth(y, m))
                return false;
            dt = new DateTime(y, m, d);
            return true;
        }

        public static bool HHMMSSToDateTime(long value, out DateTime dt)
        {
            dt = DateTime.MinValue;
            int h = (int)(value / 10000), m = (int)(value / 100 % 100), s = (int)(value % 100);
            if (value < 0 || h > 23 || m > 59 || s > 59)
                return false;
            dt = DateTime.MinValue.Add(new TimeSpan(h, m, s));
            return true;
        }

        /// <summary>As above; dtOut is left as it was when the value is not a date.</summary>
        public static bool YYYYMMDDToDateTime(int value, ref DateTime dtOut)
        {
            if (!YYYYMMDDToDateTime((long)value, out DateTime dt)) return false;
            dtOut = dt;
            return true;
        }

        /// <summary>As above; dtOut is left as it was when the value is not a time.</summary>
        public static bool HHMMSSToDateTime(int value, ref DateTime dtOut)
        {
            if (!HHMMSSToDateTime((long)value, out DateTime dt)) return false;
            dtOut = dt;
            return true;
        }
    }
}
