using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The data locations in use in a project, sorted by column: the serial, job and card fields and
    /// each entry that has a place in the data. Made again by DataLocsChanged.
    /// </summary>
    public class DataLocationList : List<DataLocationUse>
    {
        private readonly ProjectDetailsPortable pdp;

        public DataLocationList(ProjectDetailsPortable pdpOwner)
        {
            pdp = pdpOwner;
        }

        public void DataLocsChanged()
        {
            Clear();
            if (pdp.WidthSerial > 0)
            {
                Add(new DataLocationUse(pdp.LocationSerial, pdp.WidthSerial, AllTexts.CON_Serial_Show));
            }
            if (pdp.LocationJob > 0 && !string.IsNullOrEmpty(pdp.JobName))
            {
                Add(new DataLocationUse(pdp.LocationJob, pdp.JobName.Length, pdp.JobName));
            }
            if (pdp.CardDataFormat && pdp.WidthCard > 0)
            {
                Add(new DataLocationUse(pdp.LocationCard, pdp.WidthCard, "Card"));
            }
            foreach (Entry entry in pdp.Entries)
            {
                if (entry.DataLocation > 0 && (entry.IsQuestionOrVariable || entry.EntryType == EntryTypes.Filter))
                {
                    int end = ProjectDetailsPortable.EntryLocationEnd(entry);
                    Add(new DataLocationUse(entry.DataLocation, end - entry.DataLocation + 1, entry.Name));
                }
            }
            Sort((a, b) => a.Location.CompareTo(b.Location));
        }
    }
}
