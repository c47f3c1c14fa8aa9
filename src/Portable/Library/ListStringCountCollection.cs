using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The counted strings of a HashtableStringCount as a list, optionally sorted.
    /// </summary>
    public class ListStringCountCollection : List<ListStringCount>
    {
        public ListStringCountCollection()
        {
        }

        public ListStringCountCollection(HashtableStringCount hsc, bool sorted) : base(hsc.Values)
        {
            if (sorted)
                Sort();
        }
    }
}
