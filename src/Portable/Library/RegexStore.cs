using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Compiled regular expressions shared by the Triple-S import, scoring and input code.
    /// </summary>
    public static class RegexStore
    {
        /// <summary>HTML line breaks, &lt;br&gt; &lt;br/&gt; &lt;BR /&gt;.</summary>
        public static readonly Regex regexHTMLBreak = new Regex(@"<br\s*/?>", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>HTML text markup; the Triple-S elements themselves are left.</summary>
        public static readonly Regex regexStripHTML = new Regex(@"</?(b|i|u|s|em|strong|font|span|div|sup|sub|small|big|center)\b[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>Triple-S element and attribute names, in whatever case, to be lower-cased.</summary>
        public static readonly Regex regexSSSKeywordsUC = new Regex(
            @"(?<=</?)(sss|date|time|origin|user|survey|name|title|version|record|variable|position|spread|values|value|range|label|text|size|filter|hierarchy|mode)\b" +
            @"|\b(ident|type|format|start|finish|code|from|to|subfields|width|languages|href|use)(?==)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>Numbers in a text, e.g. "10" and "20.5" in "10 to 20.5 hours".</summary>
        public static readonly Regex regexFindValues = new Regex(@"(?<value>-?\d+(\.\d+)?)", RegexOptions.Compiled);

        /// <summary>Carry-forward references such as [Q1] or [Q1 text] in entry texts.</summary>
        public static readonly Regex regexCarryForwardAll = new Regex(@"(?<carry>\[[^\[\]]+\])", RegexOptions.Compiled);
    }
}
