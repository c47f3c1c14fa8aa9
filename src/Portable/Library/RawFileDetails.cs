/*
 * Holds one raw data file's open stream and reader along with its encoding, size, change time and
 * lock flags.
 */
using System;
using System.IO;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One raw (card image) data file: its stream, encoding and lock state.
    /// </summary>
    public class RawFileDetails
    {
        public string FullFileName { get; set; }
        public string FileName => Path.GetFileName(FullFileName ?? "");
        public Stream StreamRawData { get; set; }
        public BinaryReader BinaryReader { get; set; }
        public Encoding Encoding { get; set; } = Encoding.Default;
        public DateTime WhenLastChanged { get; set; }
        public long FileSize { get; set; }
        public bool MessageEmpty { get; set; }
        public bool IsInMemory { get; set; }
        public bool HasBeenLocked { get; set; }
        public bool HasFailedToLock { get; set; }

        /// <summary>
        /// Disposes the reader before the stream and clears both, so it can run again, and marks
        /// the file unlocked; the other fields keep their values.
        /// </summary>
        public void CloseAll()
        {
            BinaryReader?.Dispose();
            BinaryReader = null;
            StreamRawData?.Dispose();
            StreamRawData = null;
            HasBeenLocked = false;
        }
    }
}
