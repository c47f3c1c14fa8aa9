/*
 * Holds the settings for opening one data file: a set of edit-check flags, a few switches and an
 * optional file name, each of which can be read and set.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How a data file is to be opened: edit checks, updating, whole-file need.
    /// </summary>
    public class DataFileOptions
    {
        public DataEditChecks Dec { get; set; }
        public bool UpdateAllowed { get; set; }
        /// <summary>
        /// Starts true, so a file must be whole unless a caller clears it or the three-argument
        /// constructor passes false.
        /// </summary>
        public bool MustBeWhole { get; set; } = true;
        public DataNotReferenced Dnr { get; set; } = DataNotReferenced.Nothing;
        public string StrReadNamedFile { get; set; }
        public bool MayNeedReload { get; set; }
        public bool BuildingSampleForCATI { get; set; }
        public bool IsCleaned { get; set; }

        /// <summary>
        /// Leaves Dec with no flags set, UpdateAllowed false, MustBeWhole true and Dnr at Nothing.
        /// </summary>
        public DataFileOptions()
        {
        }

        public DataFileOptions(DataEditChecks dec, bool updateAllowed, bool mustBeWhole)
        {
            Dec = dec;
            UpdateAllowed = updateAllowed;
            MustBeWhole = mustBeWhole;
        }
    }
}
