using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A sortable list of ListLongCount.
    /// </summary>
    public class ListLongCountCollection : List<ListLongCount>
    {
    }
}
