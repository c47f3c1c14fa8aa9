/*
 * Serializable bundle of one export's choices: the export kind, the entry and formatting settings,
 * the chosen entry rows, whether question text is added, filter use and text, and data file
 * options.
 */
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    [System.Serializable]
    public class DataExportDetails
    {
        public ExportOverall eo;

        public ExportTypeEntryInfo etei;
        public ExportTypeHowInfo ethi;
        public EntryListExportCollection elec;
        
        public bool AddQuestionText;

        public bool useFilter;
        public bool UsingVerbatimFile;
        public bool CSVDisplayOnly;

        public string strFilterSyntax;
        public string strFilterText;
        public string StrDataFile;
    }
}

// TextJustify:0
