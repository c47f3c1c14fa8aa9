using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The formats of a table or of the whole tables file, written as "LAB1/NPHT/HAL/RLW50". The
    /// text is kept in StrFormatSyntax; CheckTablesClass.CheckFormats turns it into settings.
    /// </summary>
    public class FormatSettingList : List<FormatSetting>
    {
        public string StrFormatSyntax { get; set; }
        public DefStatus FormatStatus { get; set; }

        public FormatSettingList()
        {
            StrFormatSyntax = "";
            FormatStatus = DefStatus.DefUnTried;
        }

        public FormatSettingList(string strFormatSyntax)
            : this()
        {
            StrFormatSyntax = strFormatSyntax == null ? "" : strFormatSyntax.Trim();
        }

        public FormatSetting GetNamedFormat(FormatID fid)
        {
            return Find(fs => fs.WhichFormat == (int)fid);
        }

        /// <summary>
        /// The yes/no setting of the named format, or null when it is not set.
        /// </summary>
        public FormatSetting GetFormatLogical(string strName)
        {
            return Find(fs => fs is FormatSettingBoolean && string.Equals(fs.StrFormat, strName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Keeps only the last setting of each format, as the last one given wins.
        /// </summary>
        public void RemoveDuplicateFormats()
        {
            HashSet<int> seen = new HashSet<int>();
            for (int i = Count - 1; i >= 0; i--)
            {
                if (!seen.Add(this[i].WhichFormat))
                    RemoveAt(i);
            }
        }

        /// <summary>
        /// Orders the settings by format.
        /// </summary>
        public new void Sort()
        {
            Sort((a, b) => a.WhichFormat.CompareTo(b.WhichFormat));
        }

        public FormatSettingList Clone()
        {
            FormatSettingList fslNew = new FormatSettingList(StrFormatSyntax) { FormatStatus = FormatStatus };
            foreach (FormatSetting fs in this)
                fslNew.Add(fs.Clone());
            return fslNew;
        }

        /// <summary>
        /// The settings as format text, joined by "/".
        /// </summary>
        public override string ToString()
        {
            return string.Join("/", ConvertAll(fs => fs.ToString()));
        }
    }
}
