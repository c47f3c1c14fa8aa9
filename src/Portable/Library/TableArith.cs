namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One item of a table arithmetic definition: an operator, a bracket or a constant. Table
    /// references are TableArithTable.
    /// </summary>
    public class TableArith
    {
        public string StrItem { get; set; }

        public TableArith()
        {
        }

        public TableArith(string strItem)
        {
            StrItem = strItem;
        }

        public bool IsOperator
        {
            get { return StrItem == "+" || StrItem == "-" || StrItem == "*" || StrItem == "/"; }
        }

        public virtual TableArith Clone()
        {
            return (TableArith)MemberwiseClone();
        }

        public override string ToString()
        {
            return StrItem;
        }
    }
}
