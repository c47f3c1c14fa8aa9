/*
 * Carries everything the input window starts from: the settings, the project, the package parts,
 * the window options and info, the entry list, the edit checks, the data block, the input mode and
 * the record row. The window reports back through ChangedData and WindowPosition, so a caller
 * reads those two once the window has run.
 */
using System.Collections.Generic;
using System.Data;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// All the input window needs at start, and what it hands back (ChangedData, WindowPosition).
    /// </summary>
    public class StartUpInputDetails
    {
        public ProjectSettings Ps { get; set; }
        public ProjectDetailsPortable Pdp { get; set; }
        public List<PackagePartInfo> PpiList { get; set; }
        public InputWindowOptions Iwo { get; set; }
        public InputWindowInfo Iwi { get; set; }
        public List<InputRecordInfo> IriAll { get; set; }
        public DataEditChecks Dec { get; set; }
        public DataRecordBlock Drb { get; set; }
        public EntryPositionsZZZ EpZZZ { get; set; }
        public InputModeInUse Imiu { get; set; }
        public bool NewRecord { get; set; }
        /// <summary>
        /// Defaults to 1, so a caller that never sets it starts at the first record.
        /// </summary>
        public int IndexBase1AtStart { get; set; } = 1;
        public DataRow DataRowForRecord { get; set; }
        public bool ChangedData { get; set; }
        public InputWindowPosition WindowPosition { get; set; }
    }
}
