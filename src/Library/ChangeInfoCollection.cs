/*
 * Records a change to an entry: its name when recorded, an optional new name and a change type,
 * plus a list type to hold such records. A record later finds the entry's position through the
 * project by the new name, or by the old one if none is set.
 */
using System.Collections.Generic;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Library {

    public class ChangeInfoCollection : List<ChangeInfo> {
        public ChangeInfoCollection() : base() {
        }
    }

    public class ChangeInfo {
        private Entry entry;
        private readonly string sOldName;
        private string sNewName;
        private ChangeInfoTypes citType;
        /// <summary>
        /// Starts at 0; each FindNewEntryBase1 call overwrites it and passes it into the next
        /// lookup.
        /// </summary>
        private int lastKnownBase1;

        public ChangeInfo(Entry entryIn) {
            entry = entryIn;
            sOldName = entry.Name;
            sNewName = "";
            citType = ChangeInfoTypes.None;
            lastKnownBase1 = 0;
        }

        public ChangeInfo(Entry entryIn, ChangeInfoTypes citIn) {
            entry = entryIn;
            sOldName = entry.Name;
            sNewName = "";
            citType = citIn;
            lastKnownBase1 = 0;
        }

        /// <summary>
        /// Used when no Entry is available, so EntryGet stays null until it is set.
        /// </summary>
        public ChangeInfo(string sName, ChangeInfoTypes citIn) {
            entry = null;
            sOldName = sName;
            sNewName = "";
            citType = citIn;
            lastKnownBase1 = 0;
        }

        public Entry EntryGet {
            get => entry;
            set => entry = value;
        }

        public string OldName => sOldName;

        public string NewName {
            get => sNewName;
            set => sNewName = value;
        }

        public ChangeInfoTypes Type {
            get => citType;
            set => citType = value;
        }

        public int FindNewEntryBase1(ProjectDistinct pd) {
            // An empty NewName means no rename was recorded, so the name captured at construction
            // is searched.
            if (sNewName == "") {
                lastKnownBase1 = pd.Pdp.EntryFindEntryBase1(sOldName, lastKnownBase1);
            }
            else {
                lastKnownBase1 = pd.Pdp.EntryFindEntryBase1(sNewName, lastKnownBase1);
            }

            return lastKnownBase1;
        }
    }
}
