using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// One row of the list in WpfEntryChoose: the entry with its name, type and text.
    /// </summary>
    public class ListViewEntryChooseData
    {
        public ListViewEntryChooseData(Entry entryIn)
        {
            Entry = entryIn;
        }

        public Entry Entry { get; set; }

        public string Entry_Name { get { return Entry.Name; } }

        public string Entry_Type { get { return Entry.ToStringType(); } }

        public string Entry_Text { get { return Entry.Text; } }
    }
}
