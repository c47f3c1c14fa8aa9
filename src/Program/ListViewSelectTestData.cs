namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// One row of the responses list in WpfSelectTest: the test syntax of a response ("/3" or "/n3") and its text.
    /// </summary>
    public class ListViewSelectTestData
    {
        public string Response { get; set; }

        public string Text { get; set; }
    }
}
