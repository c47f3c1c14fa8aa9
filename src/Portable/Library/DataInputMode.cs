namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Whether input adds or updates records.
    /// </summary>
    public enum DataInputMode
    {
        Add,
        Update
    }
}
