using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A log of faults found in data records, shown in FormDataLog or WpfDataLog. Items beyond
    /// MaxItems are counted but not kept.
    /// </summary>
    public class DataLog
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string ProjectPath { get; set; }
        public long MaxItems { get; set; }
        /// <summary>All items added, kept or not.</summary>
        public long TotalAdded { get; private set; }
        public long ItemsDropped => TotalAdded - Items.Count;

        /// <summary>Set when the serial shown is a row number of the file rather than a serial.</summary>
        public bool FirstIsRowNum { get; set; }

        public DataLogLevels DataLogLevel { get; private set; }

        public List<DataLogItem> Items { get; } = new List<DataLogItem>();

        public bool HasContents => Items.Count > 0 || ItemsDropped > 0;

        public DataLog()
            : this("", "", 1000L)
        {
        }

        public DataLog(string title, string detail)
            : this(title, detail, 1000L)
        {
        }

        public DataLog(string title, string detail, long maxItems, string projectPath = null)
        {
            Title = title ?? "";
            Detail = detail ?? "";
            MaxItems = maxItems;
            ProjectPath = projectPath ?? "";
        }

        public void AddItem(DataLogItemTypes itemType, RawSerialDetail rsd, Entry entry, object extra = null)
        {
            DataLogLevels level = itemType == DataLogItemTypes.SerialChanged || itemType == DataLogItemTypes.MergeNotUsed
                ? DataLogLevels.Warning : DataLogLevels.Error;
            if (level > DataLogLevel)
                DataLogLevel = level;
            TotalAdded++;
            if (Items.Count < MaxItems)
                Items.Add(new DataLogItem(itemType, rsd, entry, extra));
        }
    }
}
