namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Whether the numbers in a sample index may be shown as they are or need the password.
    /// </summary>
    public enum PreventSampleDataAccess
    {
        None,
        Password
    }
}
