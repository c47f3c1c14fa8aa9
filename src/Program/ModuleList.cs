using System;
using System.Data;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Typed DataSet of the program's licensable modules: table Module (Number, Name), filled
    /// from the ModuleList resource.
    /// </summary>
    [Serializable]
    public class ModuleList : DataSet
    {
        public ModuleList()
        {
            DataSetName = "ModuleList";
            Module = new ModuleDataTable();
            Tables.Add(Module);
        }

        public ModuleDataTable Module { get; }

        public class ModuleDataTable : DataTable
        {
            public ModuleDataTable()
                : base("Module")
            {
                NumberColumn = Columns.Add("Number", typeof(int));
                NameColumn = Columns.Add("Name", typeof(string));
                // The key on Number lets FindByNumber use Rows.Find, which returns null for an
                // unknown number. Adding a second row with the same number throws.
                PrimaryKey = new[] { NumberColumn };
            }

            public DataColumn NumberColumn { get; }
            public DataColumn NameColumn { get; }

            public ModuleRow this[int index] => (ModuleRow)Rows[index];

            public ModuleRow FindByNumber(int number) => (ModuleRow)Rows.Find(number);

            public void AddModuleRow(int number, string name) => Rows.Add(number, name);

            protected override Type GetRowType() => typeof(ModuleRow);

            /// <summary>
            /// Together with GetRowType, this makes the table create ModuleRow objects, which the
            /// casts in the indexer and FindByNumber rely on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ModuleRow(builder);
        }

        public class ModuleRow : DataRow
        {
            internal ModuleRow(DataRowBuilder rb)
                : base(rb)
            {
            }

            public int Number
            {
                get { return (int)this["Number"]; }
                set { this["Number"] = value; }
            }

            public string Name
            {
                // A DBNull name reads as null instead of throwing.
                get { return this["Name"] as string; }
                set { this["Name"] = value; }
            }
        }
    }
}
