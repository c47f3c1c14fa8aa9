/*
 * Holds one numeric format setting and writes it as the format name directly followed by its
 * number.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A numeric format setting, e.g. "CLW15".
    /// </summary>
    public class FormatSettingNumeric : FormatSetting
    {
        public long ValueLong { get; set; }

        public FormatSettingNumeric()
        {
        }

        public FormatSettingNumeric(int whichFormat, string strFormat, long valueLong)
            : base(whichFormat, strFormat)
        {
            ValueLong = valueLong;
        }

        public override string ToString()
        {
            // ToString uses the current culture, so "CLW" with 15 gives "CLW15", and a negative
            // value keeps its minus sign.
            return StrFormat + ValueLong.ToString();
        }
    }
}
