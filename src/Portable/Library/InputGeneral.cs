namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Keys for input packages.
    /// </summary>
    public static class InputGeneral
    {
        /// <summary>Copies of the project's input file key and IV.</summary>
        public static void GetInputInfo(ProjectDetailsPortable Pdp, out byte[] key, out byte[] iv)
        {
            key = (byte[])Pdp.InputFileKey?.Clone() ?? new byte[0];
            iv = (byte[])Pdp.InputFileIV?.Clone() ?? new byte[0];
        }
    }
}
