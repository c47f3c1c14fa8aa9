using System.Drawing;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One part found in an input package: its kind, name, and the picture or temporary file taken out of it.
    /// </summary>
    public class PackagePartInfo
    {
        public PackageFileType PftType { get; set; }

        public string StrName { get; set; }

        public Bitmap BitmapImage { get; set; }

        public string StrTempName { get; set; }
    }
}
