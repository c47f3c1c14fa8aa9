namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// What the input window may do: its file options, updates, verbatims and entries to test.
    /// </summary>
    public class InputWindowOptions
    {
        public InputFileOptions Ifo { get; set; }
        public bool UpdateAllowed { get; set; }
        public bool ShowVerbatim { get; set; } = true;
        public bool UsingDataInput { get; set; }
        public bool SelectedOnly { get; set; }
        public EntryCollection EcToTest { get; set; }
        public DataStartupInfo Isd { get; set; }

        public InputWindowOptions()
        {
        }

        public InputWindowOptions(InputFileOptions ifo, bool noParameters)
        {
            Ifo = ifo;
            UpdateAllowed = noParameters;
        }
    }
}
