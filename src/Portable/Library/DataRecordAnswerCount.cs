using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Answer counts of one entry over a data file (DataRecordBlock.dracArray).
    /// </summary>
    public class DataRecordAnswerCount
    {
        public long AnyValidValue { get; set; }
        public long Empty { get; set; }
        public Dictionary<int, long> ResponseCounts { get; set; } = new Dictionary<int, long>();
        public Dictionary<string, DataRecordAnswerText> TextValues { get; set; }

        /// <summary>Counts one text answer, the key ignoring case.</summary>
        public void AddText(string str)
        {
            if (TextValues == null)
                TextValues = new Dictionary<string, DataRecordAnswerText>(StringComparer.CurrentCultureIgnoreCase);
            if (!TextValues.TryGetValue(str, out DataRecordAnswerText drat))
                TextValues.Add(str, drat = new DataRecordAnswerText { StrFirst = str });
            drat.Count++;
        }
    }
}
