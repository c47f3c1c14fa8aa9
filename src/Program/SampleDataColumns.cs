using System.Collections.Generic;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Where the serial, the record key and the Telnum columns are in a sample table; -1 is none.
    /// </summary>
    public class SampleDataColumns
    {
        public int ColSerial { get; set; } = -1;
        public int ColKey { get; set; } = -1;
        public List<int> ColNumberList { get; set; } = new List<int>();
    }
}
