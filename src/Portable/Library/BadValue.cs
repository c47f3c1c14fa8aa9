namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Message numbers for Companion.CheckValidValue that guard project definition and text output.
    /// </summary>
    public static class BadValue
    {
        public const int NoResponseDefinition = 3001;
        public const int NoTextsOutput = 3037;
        public const int NoTextsUpdate = 3038;
    }
}
