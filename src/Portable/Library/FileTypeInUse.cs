namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kind of project file the project was read from.
    /// </summary>
    public enum FileTypeInUse
    {
        ProjectFile,
        Unicode,
        FTIU_QPSMR_Package,
        QPSMRinput,
        CreateDataFile
    }
}
