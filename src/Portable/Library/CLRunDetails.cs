using System.Runtime.InteropServices;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Run details the engine fills while it runs (CLRunNowInC, passed by ref). Blittable and
    /// sequential: the layout must match struct CLRunDetails in stubs/QPSCLdo/QPSCLdo.c.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CLRunDetails
    {
        public int FromCLWindow;
        public CLStepStatus CompileStatus;
        public int CompileWarnings;
        public int CompileErrors;
        public CLStepStatus ExecuteStatus;
        public int ExecuteWarnings;
        public int ExecuteErrors;
        public CLStepStatus PrintStatus;
        public int PrintWarnings;
        public int PrintErrors;
        public CLStepStatus ExportStatus;
        public CLStepStatus ConvertStatus;
    }
}
