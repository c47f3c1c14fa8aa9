namespace VeldaTro.Britenix.Program
{
  /// <summary>
  /// Used to allow user to change old entry names to new one when copying or importing.
  /// </summary>
  public class RightEntryName
  {
    /// <summary>
    /// Holds the old form of a name.
    /// </summary>
    public string StrOldName { get; set; }

    /// <summary>
    /// Holds the new form of a name.
    /// </summary>
    public string StrNewName { get; set; }

    /// <summary>
    /// Build class.
    /// </summary>
    public RightEntryName()
    {
    }

    /// <summary>
    /// Build class.
    /// </summary>
    /// <param name="StrName">Only full name allowed for start name.</param>
    public RightEntryName(string StrName)
    {
      // The old name is kept exactly as given, so it can be matched against existing entries
      // later.
      StrOldName = StrName;
      // An empty new name rather than null means callers can test its length without a null check.
      StrNewName = "";
    }
  }
}
