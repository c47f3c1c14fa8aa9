using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Check copy of an input package header (InputFileCheck.xml).
    /// </summary>
    public class InputFileCheck
    {
        public int EntryLength { get; set; }
        public string ProjectName { get; set; }
        public string UserCreated { get; set; }
        public DateTime DateCreated { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
    }
}
