using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A table arithmetic definition such as "(T1+T2)/T3", split into tables, operators and
    /// brackets. Every name is taken as a table; CheckTablesClass.CheckTableArithRefs decides
    /// which numbers are constants.
    /// </summary>
    public class TableArithCollection : List<TableArith>
    {
        public string DefinitionArithSyntax { get; set; }
        public DefStatus DefinitionStatus { get; set; }

        public TableArithCollection()
        {
            DefinitionStatus = DefStatus.DefUnTried;
        }

        public TableArithCollection(string strSyntax)
            : this()
        {
            DefinitionArithSyntax = strSyntax == null ? "" : strSyntax.Trim();
            StringBuilder sbName = new StringBuilder();
            foreach (char c in DefinitionArithSyntax)
            {
                if ("+-*/()".IndexOf(c) >= 0 || char.IsWhiteSpace(c))
                {
                    AddName(sbName);
                    if (!char.IsWhiteSpace(c))
                        Add(new TableArith(c.ToString()));
                }
                else
                    sbName.Append(c);
            }
            AddName(sbName);
        }

        private void AddName(StringBuilder sbName)
        {
            if (sbName.Length > 0)
                Add(new TableArithTable(sbName.ToString()));
            sbName.Clear();
        }

        public TableArithCollection Clone()
        {
            TableArithCollection tacNew = new TableArithCollection { DefinitionArithSyntax = DefinitionArithSyntax, DefinitionStatus = DefinitionStatus };
            foreach (TableArith ta in this)
                tacNew.Add(ta.Clone());
            return tacNew;
        }

        /// <summary>
        /// The definition as written in a tables file, without blanks.
        /// </summary>
        public string ToStringQTF()
        {
            return string.Join("", ConvertAll(ta => ta.ToString()));
        }

        /// <summary>
        /// The definition with blanks around operators, for showing.
        /// </summary>
        public string ToStringSpaced()
        {
            return string.Join(" ", ConvertAll(ta => ta.ToString())).Replace("( ", "(").Replace(" )", ")");
        }
    }
}
