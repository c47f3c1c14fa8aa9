using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The rows or the columns of a drilled table: the entry figures they come from, their rims
    /// and the positions of the total and the statistics base.
    /// </summary>
    public class TableRimDetails
    {
        public EntryDataFigures Edf { get; set; }
        public List<TableRim> TrWhichToShow { get; set; } = new List<TableRim>();
        public int NumNormal { get; set; }
        public int NumNormalToShow { get; set; }
        public int WhichIsTotal { get; set; } = -1;
        public int WhichIsStatsBase { get; set; } = -1;
    }
}
