namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One use of the data record: the first column, the number of columns and who uses them.
    /// </summary>
    public class DataLocationUse
    {
        public int Location { get; set; }

        public int Width { get; set; }

        public string Name { get; set; }

        public DataLocationUse(int location, int width, string name)
        {
            Location = location;
            Width = width;
            Name = name;
        }
    }
}
