using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A number with a count (or a start with a width).
    /// </summary>
    public class ListLongCount : IComparable<ListLongCount>
    {
        public long Identifier { get; set; }
        public long Count { get; set; }

        public ListLongCount(long identifier, long count)
        {
            Identifier = identifier;
            Count = count;
        }

        public int CompareTo(ListLongCount other)
        {
            return Identifier.CompareTo(other.Identifier);
        }
    }
}
