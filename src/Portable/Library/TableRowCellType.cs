namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One line of a drilled table row (figures, percentages, markers), and whether it is the
    /// first or last line of the row.
    /// </summary>
    public class TableRowCellType
    {
        public TableCellType Tct { get; set; }
        public bool IsFirst { get; set; }
        public bool IsLast { get; set; }

        public TableRowCellType()
        {
        }

        public TableRowCellType(TableCellType tct)
        {
            Tct = tct;
        }
    }
}
