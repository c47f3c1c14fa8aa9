using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A data record opened for input: its row, values per entry and whether it changed.
    /// </summary>
    public class InputRecordInfo
    {
        /// <summary>One entry's value in the record being input.</summary>
        public class EntryValue
        {
            public object ievStart;
            public object ievCurrent;
        }

        public System.Data.DataRow DataRow { get; set; }
        public RawSerialDetail Rsd { get; set; }
        public int IndexBase1Start { get; set; }
        public bool NewRecord { get; set; }
        public DateTime DtStartSerial { get; set; }
        public EntryValue[] IeiDataValues { get; set; }

        /// <summary>True when any value differs from the one read in.</summary>
        public bool HasBeenUpdated
        {
            get
            {
                if (IeiDataValues == null) return false;
                foreach (EntryValue ev in IeiDataValues)
                    if (ev != null && !Equals(ev.ievStart ?? DBNull.Value, ev.ievCurrent ?? DBNull.Value))
                        return true;
                return false;
            }
        }
    }
}
