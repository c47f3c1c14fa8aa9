/*
 * Groups three flags, two counters, a data-file reference and a table of rejected rows as plain
 * settable properties, with no logic of its own.
 */
using System.Data;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {

    public class VerbatimInfo {
        public bool HasEntryColumn { get; set; }
        public bool WarnedUsingEntry { get; set; }
        public bool UseVerbatimRejected { get; set; }
        public int VerbatimReplaced { get; set; }
        public int VerbatimDuplicated { get; set; }
        public DataFileData Dfd { get; set; }
        /// <summary>
        /// Null until assigned, since no property here has an initializer.
        /// </summary>
        public DataTable DtVerbatimRejected { get; set; }
    }
}
