using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Header of an input file: who made it, its key, and the packed options and questionnaire.
    /// </summary>
    public class InputFileHeader
    {
        public string Version { get; set; }
        public string ProjectName { get; set; }
        public string UserCreated { get; set; }
        public DateTime DateCreated { get; set; }
        public byte[] Key { get; set; }
        public byte[] Options { get; set; }
        public byte[] Questionnaire { get; set; }
    }
}
