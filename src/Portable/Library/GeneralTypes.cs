namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Special values of general types.
    /// </summary>
    public static class GeneralTypes
    {
        /// <summary>The double that stands for "no value".</summary>
        public const double MRdouble = double.MinValue;
    }
}
