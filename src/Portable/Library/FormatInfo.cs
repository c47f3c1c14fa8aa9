namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One format's default: its name, description, where it may be used and its flags. The value
    /// is held by the Boolean, Numeric and Character kinds.
    /// </summary>
    public abstract class FormatInfo
    {
        public string StrName { get; set; }
        public string StrDescription { get; set; }
        public FormatUsable Usable { get; set; }
        public bool NotAllowedInGlobal { get; set; }
        public bool AllowedOnOverlay { get; set; }
        public bool AskForSTP { get; set; }

        protected FormatInfo(string strName, string strDescription, FormatUsable usable)
        {
            StrName = strName;
            StrDescription = strDescription;
            Usable = usable;
        }

        /// <summary>
        /// Obsolete formats are no longer valid.
        /// </summary>
        public bool NotValidFormat
        {
            get { return Usable == FormatUsable.Obsolete; }
        }

        /// <summary>
        /// Formats that only steer the CL compile or run, not the printed tables.
        /// </summary>
        public bool CLOnlyFormat
        {
            get { return Usable == FormatUsable.CLCompile || Usable == FormatUsable.CLExecute || Usable == FormatUsable.ExecuteOnly; }
        }
    }
}
