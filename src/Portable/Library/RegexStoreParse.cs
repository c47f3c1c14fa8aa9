using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Compiled regular expressions for the lines of .qdf projects and .qtf tables files, e.g.
    /// "Q [name] text", "L 12L3R4", "K H [name] (#2) text".
    /// </summary>
    public static class RegexStoreParse
    {
        const string Name = @"\[(?<name>[^\]]*)\]";

        public static readonly Regex regexName = new Regex(Name, RegexOptions.Compiled);
        public static readonly Regex regexNameText = new Regex(Name + @"\s?(?<text>.*)$", RegexOptions.Compiled);
        /// <summary>"P R B [name] [rand] ..."; rand is optional.</summary>
        public static readonly Regex regexNameRand = new Regex(Name + @"(\s*\[(?<rand>[^\]]*)\])?", RegexOptions.Compiled);
        /// <summary>"[name] (#bank) text"; the bank is optional.</summary>
        public static readonly Regex regexNameBankText = new Regex(Name + @"\s?(\(#(?<bank>[^)]*)\)\s?)?(?<text>.*)$", RegexOptions.Compiled);
        /// <summary>"[name] (max) text"; the maximum is optional.</summary>
        public static readonly Regex regexNameMaxText = new Regex(Name + @"\s?(\((?<max>\d+)\)\s?)?(?<text>.*)$", RegexOptions.Compiled);
        /// <summary>"3 text": a number then a text.</summary>
        public static readonly Regex regexNumberText = new Regex(@"(?<number>-?\d+)\s?(?<text>.*)$", RegexOptions.Compiled);
        public static readonly Regex regexLocation = new Regex(@"(?<location>-?\d+)", RegexOptions.Compiled);
        public static readonly Regex regexLocationWidth = new Regex(@"(?<location>-?\d+)L(?<width>\d+)", RegexOptions.Compiled);
        public static readonly Regex regexLocationRepeats = new Regex(@"(?<location>-?\d+)L(?<width>\d+)R(?<repeats>\d+)", RegexOptions.Compiled);
        /// <summary>"L 123": location 12 and code 3, the code being the last character.</summary>
        public static readonly Regex regexLocationResp = new Regex(@"^L\s*(?<location>-?\d*)(?<code>\S)\s*$", RegexOptions.Compiled);
        /// <summary>Items of "a,1,b,)" up to the closing bracket; empty items count.</summary>
        public static readonly Regex regexCommaList = new Regex(@"(?:^|,)(?<item>[^,)]*)", RegexOptions.Compiled);
    }
}
