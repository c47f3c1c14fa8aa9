namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A table named in a table arithmetic definition.
    /// </summary>
    public class TableArithTable : TableArith
    {
        public string TableName
        {
            get { return StrItem; }
            set { StrItem = value; }
        }

        public TableArithTable()
        {
        }

        public TableArithTable(string tableName)
            : base(tableName)
        {
        }
    }
}
