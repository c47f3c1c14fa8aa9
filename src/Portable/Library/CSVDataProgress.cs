namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Progress stages reported while a spreadsheet or CSV file is read.
    /// </summary>
    public enum CSVDataProgress
    {
        Opening
    }
}
