using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One distinct text answer found in the data, with how often it occurs.
    /// </summary>
    public class DataRecordAnswerText : IComparable<DataRecordAnswerText>
    {
        public string StrFirst { get; set; }
        public int Count { get; set; }

        public int CompareTo(DataRecordAnswerText other)
        {
            return string.Compare(StrFirst, other?.StrFirst, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
