namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A value given to an entry during input with how it was reached.
    /// </summary>
    public class InputEntryValue
    {
        public int Index { get; set; }
        public InputEntryStatus Ies { get; set; }
        public object ObjectValue { get; set; }

        public InputEntryValue()
        {
        }

        public InputEntryValue(int index, InputEntryStatus ies, object objectValue = null)
        {
            Index = index;
            Ies = ies;
            ObjectValue = objectValue;
        }
    }
}
