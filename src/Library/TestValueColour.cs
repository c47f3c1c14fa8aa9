namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Colour used to show a test value
    /// </summary>
    public enum TestValueColour
    {
        /// <summary>
        /// Black
        /// </summary>
        Black = 0,

        /// <summary>
        /// Green
        /// </summary>
        Green = 1,

        /// <summary>
        /// Red
        /// </summary>
        Red = 2,
    }
}
