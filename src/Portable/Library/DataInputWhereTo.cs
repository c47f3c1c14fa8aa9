namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where entered data is sent.
    /// </summary>
    public enum DataInputWhereTo
    {
        NA,
        ThisComputer,
        ThisNetwork,
        FTP,
        FTPServer,
        ViewData
    }
}
