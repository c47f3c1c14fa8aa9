/*
 * Holds the fixed strings used to build and read QIF lines: keys that end in "=" and the plain
 * values that go after them.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Keys and values of the lines of a QIF (input information) file, e.g. "Has sample=Yes".
    /// </summary>
    public static class QIFconstants
    {
        /// <summary>
        /// Each key already ends in its "=", so a line is the key followed straight by its value:
        /// StrHasSample + StrYes gives "Has sample=Yes".
        /// </summary>
        public const string StrTitle = "Title=";
        public const string StrProjectFile = "Project file=";
        public const string StrInputType = "Input type=";
        /// <summary>
        /// These plain values carry no "=", so they match only the text after a key, not a whole
        /// line.
        /// </summary>
        public const string StrPaper = "Paper";
        public const string StrCAPI = "CAPI";
        public const string StrTelephone = "Telephone";
        public const string StrMainDataFile = "Main data file=";
        public const string StrHasSample = "Has sample=";
        public const string StrSampleFile = "Sample file=";
        public const string StrHasQuotas = "Has quotas=";
        public const string StrQuotaFile = "Quota file=";
        public const string StrSerialMethod = "Serial method=";
        public const string StrIssue = "Issue";
        public const string StrRemember = "Remember";
        public const string StrSerialFile = "Serial file=";
        public const string StrInputLocation = "Input location=";
        public const string StrLocal = "Local";
        public const string StrRemote = "Remote";
        public const string StrLogUsage = "Log usage=";
        public const string StrLastSerialUsed = "Last serial used=";
        public const string StrLastIssuedSerial = "Last issued serial=";
        /// <summary>
        /// StrYes and StrNo are the two values for yes/no keys such as StrHasSample.
        /// </summary>
        public const string StrYes = "Yes";
        public const string StrNo = "No";
    }
}
