using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A string with a count, e.g. one distinct value and how often it occurs.
    /// </summary>
    public class ListStringCount : IComparable<ListStringCount>
    {
        public string Identifier { get; set; }
        public long Count { get; set; }

        public ListStringCount(string identifier, long count)
        {
            Identifier = identifier;
            Count = count;
        }

        public int CompareTo(ListStringCount other)
        {
            return string.CompareOrdinal(Identifier, other.Identifier);
        }
    }
}
