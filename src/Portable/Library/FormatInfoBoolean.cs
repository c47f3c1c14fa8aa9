namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A yes/no format, written as its name (yes) or N plus its name (no).
    /// </summary>
    public class FormatInfoBoolean : FormatInfo
    {
        public bool ValueBool { get; set; }

        public FormatInfoBoolean(string strName, string strDescription, FormatUsable usable, bool valueBool)
            : base(strName, strDescription, usable)
        {
            ValueBool = valueBool;
        }

        /// <summary>
        /// A copy carrying another value; the flags are kept.
        /// </summary>
        public FormatInfoBoolean NewValue(bool valueBool)
        {
            FormatInfoBoolean fiNew = (FormatInfoBoolean)MemberwiseClone();
            fiNew.ValueBool = valueBool;
            return fiNew;
        }
    }
}
