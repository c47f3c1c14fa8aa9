/*
 * Names the kinds of table line. NULL_NotSet is 0, so a default or zeroed value reads as not set.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Kind of a table line in a tables file.
    /// </summary>
    public enum TableClassicType
    {
        NULL_NotSet = 0,
        Unknown,
        Standard,
        Grid,
        NewGrid,
        Arithmetic,
        Transform,
        ManipTab,
        SyntaxTables,
        SyntaxManip,
        SpecialHeader,
        SpecialFooter,
        SpecialTabHeader,
        SpecialTabFooter,
        Header,
        Footer,
        HeaderInfo,
        HeaderSpecial,
        FooterSpecial,
        Footnote,
        Sheet,
        Morecols,
        Cols,
        CCLL,
        CCLM,
        /// <summary>
        /// Nothing and ManipSyntax take the values of SyntaxTables and SyntaxManip, so they compare
        /// equal to them and cannot be separate case labels in one switch.
        /// </summary>
        Nothing = SyntaxTables,
        ManipSyntax = SyntaxManip
    }
}
