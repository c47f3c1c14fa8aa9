using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Counts by string: adding a known string adds to its count.
    /// </summary>
    public class HashtableStringCount : Dictionary<string, ListStringCount>
    {
        public void IncludeOrAdd(ListStringCount lsc)
        {
            if (TryGetValue(lsc.Identifier, out ListStringCount found))
                found.Count += lsc.Count;
            else
                Add(lsc.Identifier, lsc);
        }
    }
}
