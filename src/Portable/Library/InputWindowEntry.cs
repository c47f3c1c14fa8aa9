using System.Collections.Generic;
using System.Windows.Media;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One entry on the input window: its texts, old and new values and the check result.
    /// </summary>
    public class InputWindowEntry
    {
        public Entry Entry { get; set; }
        public QueVarEntry Qve { get; set; }
        public int IndexRandomEntry { get; set; }
        public InputEntryValue IevOld { get; set; }
        public InputEntryValue IevNew { get; set; }
        public DataLogItemTypes Dlit { get; set; } = DataLogItemTypes.Okay;
        public List<int> SelectedResps { get; set; }
        public string StrQuestion { get; set; }
        public string StrInstruct { get; set; }
        public Brush SbrInstruct { get; set; }

        /// <summary>
        /// Checks a new value against the entry; a no-answer or empty value keeps the control's result.
        /// </summary>
        public void CheckNewValue(InputWhenChecking iwc)
        {
            if (IevNew == null || IevNew.Ies == InputEntryStatus.NaResponse || IevNew.ObjectValue == null || Qve == null)
                return;
            Dlit = Qve.IsValidValue(IevNew.ObjectValue.ToString());
        }

        /// <summary>
        /// The message for the check result; empty when the value is fine.
        /// </summary>
        public string GetItemTypeText()
        {
            return DataLogItem.GetRealError(Dlit);
        }
    }
}
