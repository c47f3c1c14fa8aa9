/*
 * Carries an owner form together with entry and formatting settings built for one export kind,
 * which it also keeps; showing starts false, and EventArgsExportType passes the whole object on.
 */
using System.Windows.Forms;


namespace VeldaTro.Britenix.Program
{
    public class ExportTypeInfo
    {
        public Form formOwner;

        public ExportTypeEntryInfo etei;
        public ExportTypeHowInfo ethi;
        public ExportOverall eoExport;
        public bool showing;


        public ExportTypeInfo(Form formOwnerNew, ExportOverall eoNew)
        {
            showing = false;
            formOwner = formOwnerNew;

            etei = new ExportTypeEntryInfo(eoNew);
            ethi = new ExportTypeHowInfo(eoNew);

            eoExport = eoNew;
        }
    }
}

// TextJustify:0
