using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The entries of a KeyedListStringInts as a list, optionally sorted by key.
    /// </summary>
    public class ListStringIntsCollection : List<ListStringInts>
    {
        public ListStringIntsCollection(KeyedListStringInts klsi, bool sorted) : base(klsi.Values)
        {
            if (sorted)
                Sort((a, b) => string.Compare(a.Identifier, b.Identifier, StringComparison.CurrentCulture));
        }

        /// <summary>All numbers in key order.</summary>
        public Collection<int> GetInts()
        {
            Collection<int> ci = new Collection<int>();
            foreach (ListStringInts lsi in this)
                foreach (int i in lsi.Ints)
                    ci.Add(i);
            return ci;
        }
    }
}
