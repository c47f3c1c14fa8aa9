namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One data file as shown in a list: its name and folder.
    /// </summary>
    public class DataFileListView
    {
        public string Name { get; set; }
        public string Folder { get; set; }
    }
}
