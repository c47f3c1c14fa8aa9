namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One position in the order entries are asked: the entry index and whether it is shown.
    /// </summary>
    public class InputWindowEntryInfo
    {
        public int IndexEntry { get; set; }
        public bool ShowEntry { get; set; }
    }
}
