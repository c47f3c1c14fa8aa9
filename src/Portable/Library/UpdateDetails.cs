using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One undo or redo step of an entry: the part changed, the value it held and when it was kept.
    /// </summary>
    public class UpdateDetails
    {
        public EntryParts EntryPart { get; set; }
        public object AsObject { get; set; }
        public DateTime DateTimeStored { get; set; }
    }
}
