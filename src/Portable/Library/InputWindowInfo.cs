using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The record being input: its project, serial, values and the entries on the window.
    /// </summary>
    public class InputWindowInfo
    {
        public ProjectDetailsPortable Pdp { get; set; }
        public long SerialCurrent { get; set; }
        public InputRecordInfo IriCurrent { get; set; }
        public List<InputWindowEntry> IweAll { get; set; } = new List<InputWindowEntry>();
        public List<InputWindowEntryInfo> IweiListRandomDo { get; set; } = new List<InputWindowEntryInfo>();
    }
}
