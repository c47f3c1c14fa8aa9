using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One item of a DataLog: what went wrong, in which record and entry, and the value or text involved.
    /// </summary>
    public class DataLogItem
    {
        public DataLogItemTypes ItemType { get; set; }
        public RawSerialDetail RawSerialDetail { get; set; }
        public string EntryName { get; set; }
        public string Text { get; set; }

        public DataLogItem(DataLogItemTypes itemType, RawSerialDetail rsd, Entry entry, object extra)
        {
            ItemType = itemType;
            RawSerialDetail = rsd;
            EntryName = entry?.Name ?? "";
            Text = extra is Exception ex ? ex.Message : extra?.ToString() ?? "";
        }

        /// <summary>
        /// The text a user sees for a kind of item, e.g. as a cell's error in the data view.
        /// </summary>
        public static string GetRealError(DataLogItemTypes dlit)
        {
            switch (dlit)
            {
                case DataLogItemTypes.None:
                case DataLogItemTypes.Okay:
                    return "";
                case DataLogItemTypes.NoItem: return "Value is empty";
                case DataLogItemTypes.OutofRange: return "Value is out of range";
                case DataLogItemTypes.Filtered: return "Not asked because of a filter";
                case DataLogItemTypes.InternalFailure: return "Internal failure";
                case DataLogItemTypes.ContextErrorFormatted: return "Value could not be formatted";
                case DataLogItemTypes.EntryExportTooLarge: return "Too many answers for the columns exported";
                case DataLogItemTypes.SerialChanged: return "Serial number changed";
                case DataLogItemTypes.MergeEmptySerialValue: return "Serial number is empty";
                case DataLogItemTypes.MergeFaultySerialValue: return "Value is faulty";
                case DataLogItemTypes.MergeSerialDuplicate: return "Serial number is duplicated";
                case DataLogItemTypes.MergeOtherIDDuplicate: return "Identifier is duplicated";
                case DataLogItemTypes.MergeFaultyEntry: return "Entry is not in the project";
                case DataLogItemTypes.MergeFaultyEntryType: return "Entry is of the wrong type";
                case DataLogItemTypes.MergeNotUsed: return "Row was not used";
                case DataLogItemTypes.MergeUsedMultiple: return "Row was used more than once";
                default: return dlit.ToString();
            }
        }

        /// <summary>
        /// e.g. "1234: Q5: Value is out of range (99)"; with firstIsRowNum the number is a row of the
        /// file, shown as "Row 12".
        /// </summary>
        public string ToString(bool firstIsRowNum)
        {
            string s = GetRealError(ItemType);
            if (EntryName.Length > 0)
                s = EntryName + ": " + s;
            if (RawSerialDetail != null)
                s = (firstIsRowNum ? "Row " + RawSerialDetail.Serial : RawSerialDetail.ToString()) + ": " + s;
            return Text.Length > 0 ? s + " (" + Text + ")" : s;
        }

        public override string ToString()
        {
            return ToString(false);
        }
    }
}
