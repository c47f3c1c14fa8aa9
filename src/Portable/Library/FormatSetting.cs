using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One format set in a format list, e.g. "CLW15", "HAL" or "NHAL". WhichFormat is the FormatID
    /// slot; the value is held by the Boolean, Numeric and Character kinds.
    /// </summary>
    [XmlInclude(typeof(FormatSettingBoolean)), XmlInclude(typeof(FormatSettingNumeric)), XmlInclude(typeof(FormatSettingCharacter))]
    public abstract class FormatSetting
    {
        public int WhichFormat { get; set; }
        public string StrFormat { get; set; }
        public string StrDescription { get; set; }
        /// <summary>
        /// Set when the format is given in the list being edited rather than inherited.
        /// </summary>
        public bool IsSetHere { get; set; }

        protected FormatSetting()
        {
        }

        protected FormatSetting(int whichFormat, string strFormat)
        {
            WhichFormat = whichFormat;
            StrFormat = strFormat;
        }

        /// <summary>
        /// True only for a yes/no format set to yes.
        /// </summary>
        public bool IsLogicalTrue
        {
            get { return this is FormatSettingBoolean fsb && fsb.ValueBool; }
        }

        public FormatSetting Clone()
        {
            return (FormatSetting)MemberwiseClone();
        }

        /// <summary>
        /// The setting as written in a format list.
        /// </summary>
        public abstract override string ToString();
    }
}
