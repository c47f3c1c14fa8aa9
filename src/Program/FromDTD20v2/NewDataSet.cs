using System.Data;

namespace VeldaTro.Britenix.Program.FromDTD20v2
{
    /// <summary>
    /// The DataSet a Triple-S file is read into after the ReadInSSS stylesheet. Its tables and relations
    /// ("variable_position", "values_value" …) are inferred from the transformed XML when it is read.
    /// </summary>
    public class NewDataSet : DataSet
    {
        public NewDataSet()
        {
            DataSetName = "NewDataSet";
        }
    }
}
