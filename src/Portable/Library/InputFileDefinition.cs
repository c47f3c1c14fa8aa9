using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Header of an input package (InputFileHeader.xml): who made it and its key.
    /// </summary>
    public class InputFileDefinition
    {
        public string Version { get; set; }
        public string ProjectName { get; set; }
        public string UserCreated { get; set; }
        public DateTime DateCreated { get; set; }
        public byte[] Key { get; set; }
    }
}
