using System.Data;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The data columns and project used while records are input.
    /// </summary>
    public class InputRecordBlock
    {
        public ProjectDetailsPortable Pdp { get; set; }
        public int[] ColumnsInData { get; set; }

        public InputRecordBlock()
        {
        }

        public InputRecordBlock(DataRecordBlock drb)
        {
            Pdp = drb.PdpForData;
            ColumnsInData = drb.ColumnsInData;
        }

        /// <summary>
        /// Replaces each [name] in the text with the current value of that entry in the record.
        /// </summary>
        public string CarryForwardText(InputRecordInfo iri, int indexBase1, string strText)
        {
            if (string.IsNullOrEmpty(strText) || iri == null || Pdp == null)
                return strText;
            return Regex.Replace(strText, @"\[([^\[\]]+)\]", m =>
            {
                int index = Pdp.Entries.FindIndex(x => string.Equals(x.Name, m.Groups[1].Value, System.StringComparison.OrdinalIgnoreCase)) + 1;
                if (index <= 0 || iri.IeiDataValues == null || ColumnsInData == null)
                    return m.Value;
                int col = ColumnsInData[index - 1];
                if (col <= 0 || col >= iri.IeiDataValues.Length)
                    return m.Value;
                InputRecordInfo.EntryValue ev = iri.IeiDataValues[col];
                return ev == null ? "" : DataConvert.DataValueToString(ev.ievCurrent, Pdp.Entries[index - 1]);
            });
        }
    }
}
