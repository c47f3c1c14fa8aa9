namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// One column of an encrypted sample: its name, kind, input column and widest value.
    /// </summary>
    public class SampleDataOutColumns
    {
        public string StrName { get; set; }
        public SampleColumnType Sct { get; set; }
        public int MaxColSize { get; set; }
        public int InCol { get; set; }
    }
}
