namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A single-character format, written as its name followed by the character.
    /// </summary>
    public class FormatInfoCharacter : FormatInfo
    {
        public char ValueChar { get; set; }

        public FormatInfoCharacter(string strName, string strDescription, FormatUsable usable, char valueChar)
            : base(strName, strDescription, usable)
        {
            ValueChar = valueChar;
        }

        /// <summary>
        /// A copy carrying another character; the flags are kept.
        /// </summary>
        public FormatInfoCharacter NewValue(char valueChar)
        {
            FormatInfoCharacter fiNew = (FormatInfoCharacter)MemberwiseClone();
            fiNew.ValueChar = valueChar;
            return fiNew;
        }
    }
}
