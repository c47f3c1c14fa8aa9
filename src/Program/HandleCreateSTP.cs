using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Makes the CL script (.stpx) of a project for File > Save CL.
    /// </summary>
    public static class HandleCreateSTP
    {
        /// <summary>
        /// The whole script as one string; faults go to elLog. The caller writes the file.
        /// </summary>
        public static void SaveScriptAsString(EntryLog elLog, string strFullPath, ProjectDetailsPortable Pdp,
            PurposeCLRun postp, TablesDetailsClassic Tdc, out string strWholeSTP)
        {
            CreateSTP.SaveScriptAsString(elLog, strFullPath, Pdp, postp, Tdc, out strWholeSTP);
        }
    }
}
