namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One row or column of a drilled table: its kind, label and place in the shown table
    /// (-1 when not shown).
    /// </summary>
    public class TableRim
    {
        public TableRimType Trt { get; set; }
        public string StrLabel { get; set; }
        public int PositionInView { get; set; } = -1;
        public bool IsTotal { get; set; }
        public bool IsStats { get; set; }
        public bool IsMean { get; set; }

        /// <summary>
        /// A response row or column, not a total or statistic.
        /// </summary>
        public bool IsRegular
        {
            get { return Trt == TableRimType.Regular && !IsTotal && !IsStats; }
        }

        public string GetLabel()
        {
            return StrLabel ?? "";
        }
    }
}
