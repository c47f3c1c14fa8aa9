namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Feature flags; or-ed together they give the message number of the script editor (3072).
    /// </summary>
    public static class EntryData
    {
        public const int EN_EntryBuilderAvailable = 0x400;
        public const int EN_ScriptingAvailable = 0x800;
    }
}
