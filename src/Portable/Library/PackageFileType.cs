namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kind of a part found in an input package.
    /// </summary>
    public enum PackageFileType
    {
        Project,
        InputFileOptions,
        InputFileDefinition,
        InputFileCheck,
        CSVData,
        Image,
        Video
    }
}
