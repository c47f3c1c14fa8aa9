using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// ListStringInts by key: adding a known key adds its numbers to that key.
    /// </summary>
    public class KeyedListStringInts : Dictionary<string, ListStringInts>
    {
        public void IncludeOrAdd(ListStringInts lsi)
        {
            if (TryGetValue(lsi.Identifier, out ListStringInts found))
                found.Ints.AddRange(lsi.Ints);
            else
                Add(lsi.Identifier, lsi);
        }
    }
}
