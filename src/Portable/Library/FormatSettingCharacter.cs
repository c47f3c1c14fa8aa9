/*
 * Holds one single-character format setting and writes it as the format name directly followed by
 * its character.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A single-character format setting, e.g. "SMA+".
    /// </summary>
    public class FormatSettingCharacter : FormatSetting
    {
        public char ValueChar { get; set; }

        public FormatSettingCharacter()
        {
        }

        public FormatSettingCharacter(int whichFormat, string strFormat, char valueChar)
            : base(whichFormat, strFormat)
        {
            ValueChar = valueChar;
        }

        public override string ToString()
        {
            // No separator is added, so "SMA" with '+' gives "SMA+". A null StrFormat leaves just
            // the character.
            return StrFormat + ValueChar;
        }
    }
}
