namespace VeldaTro.Britenix.Portable.Library
{
    public static class HandleHelps
    {
        /// <summary>
        /// Message numbers (cast to int) for Companion.CheckValidValue.
        /// </summary>
        public enum SubjectCodes
        {
            CL_Normal = 3050,
            Sample_Sensitive = 3064
        }
    }
}
