namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A numeric format with its allowed range, written as its name followed by the number.
    /// </summary>
    public class FormatInfoNumeric : FormatInfo
    {
        public long ValueLong { get; set; }
        public long Min { get; set; }
        public long Max { get; set; }

        public FormatInfoNumeric(string strName, string strDescription, FormatUsable usable, long valueLong, long min, long max)
            : base(strName, strDescription, usable)
        {
            ValueLong = valueLong;
            Min = min;
            Max = max;
        }

        /// <summary>
        /// A copy carrying another value; the range and flags are kept.
        /// </summary>
        public FormatInfoNumeric NewValue(long valueLong)
        {
            FormatInfoNumeric fiNew = (FormatInfoNumeric)MemberwiseClone();
            fiNew.ValueLong = valueLong;
            return fiNew;
        }
    }
}
