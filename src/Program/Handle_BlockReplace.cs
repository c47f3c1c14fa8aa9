/*
 * Plain data holders for text search and replace: one records the current find position and the
 * found and replaced counts, the other holds the search options.
 */
namespace VeldaTro.Britenix.Program
{
    public class FindRawSelected
    {
        public int lineSelected;
        public int colSelected;
        public int howManyFound;
        public int howManyReplaced;
        public FindRawSelected()
        {
        }
    }

    public class BlockReplaceInfo
    {
        public string StrSearch;
        public string StrReplace;

        public bool IsRegular;
        public bool IgnoreCase;
        public bool TextEntry;
        public bool TextInstructions;
        public bool TextResponse;
        public bool TextBase;

        /// <summary>
        /// By default both strings are empty, all four text areas are searched, and the
        /// regular-expression and ignore-case options are off.
        /// </summary>
        public BlockReplaceInfo()
        {
            this.StrSearch = "";
            this.StrReplace = "";

            this.TextEntry = true;
            this.TextInstructions = true;
            this.TextResponse = true;
            this.TextBase = true;
        }

        /// <summary>
        /// Every field is a string or a bool, so the shallow memberwise copy can be changed without
        /// affecting the original.
        /// </summary>
        public BlockReplaceInfo Clone()
        {
            return (BlockReplaceInfo)this.MemberwiseClone();
        }
    }
}
