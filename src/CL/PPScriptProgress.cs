namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// Where the pre-processor is in a script: the file and the line in it (from 1).
    /// </summary>
    public class PPScriptProgress
    {
        public string StrFileName;
        public int LineNumber;

        public PPScriptProgress()
        {
        }

        public PPScriptProgress(string strFileName, int lineNumber)
        {
            StrFileName = strFileName;
            LineNumber = lineNumber;
        }

        public override string ToString()
        {
            return System.IO.Path.GetFileName(StrFileName) + " (" + LineNumber + ")";
        }
    }
}
