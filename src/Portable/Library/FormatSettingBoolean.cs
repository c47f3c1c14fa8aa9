namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A yes/no format setting: "HAL" is yes, "NHAL" is no.
    /// </summary>
    public class FormatSettingBoolean : FormatSetting
    {
        public bool ValueBool { get; set; }

        public FormatSettingBoolean()
        {
        }

        public FormatSettingBoolean(int whichFormat, string strFormat, bool valueBool)
            : base(whichFormat, strFormat)
        {
            ValueBool = valueBool;
        }

        public override string ToString()
        {
            return (ValueBool ? "" : "N") + StrFormat;
        }
    }
}
