using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A string key with the numbers (e.g. row indices) that carry it.
    /// </summary>
    public class ListStringInts
    {
        public string Identifier { get; set; }
        public List<int> Ints { get; set; } = new List<int>();

        public ListStringInts(string identifier, int value)
        {
            Identifier = identifier;
            Ints.Add(value);
        }
    }
}
