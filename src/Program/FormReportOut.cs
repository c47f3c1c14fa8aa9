/*
 * Builds a text report when the form loads and lets the user copy it to the clipboard or save it
 * as a UTF-8 text file. For a questionnaire report it lists each entry of the project with its
 * name, type and text, followed by the filters and numbered responses of a variable or the tests
 * of a filter. Any other report type is the XML serialization of the object to report. Copy and
 * save both read the text box, not a freshly built report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows a report of the project (the questionnaire: each entry with its text, responses and filters), to copy or save.
    /// </summary>
    public partial class FormReportOut : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private ReportDetails ri;

        public FormReportOut(Companion mainClassIn, ProjectDistinct pdMainIn, ReportDetails riIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            ri = riIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            buttonClose.Click += (s, e) => Close();
            buttonCopy.Click += (s, e) => Clipboard.SetText(textBoxReport.Text);
            buttonSave.Click += buttonSave_Click;
            // MakeReport runs once, when the form loads, so the text box holds a single snapshot
            // of the project.
            Load += (s, e) => textBoxReport.Text = MakeReport();
        }

        private string MakeReport()
        {
            // When the object to report is not a ProjectDetailsPortable, the project's own details
            // are reported instead.
            ProjectDetailsPortable pdp = ri.ClassObjectToReport as ProjectDetailsPortable ?? pdMain.Pdp;
            if (ri.rt != ReportType.Questionnaire)
            {
                using (StringWriter sw = new StringWriter())
                {
                    // The serializer is built for the runtime type of the object, and ExtraTypes
                    // lets it write derived types found inside that object.
                    new System.Xml.Serialization.XmlSerializer(ri.ClassObjectToReport.GetType(), ri.ExtraTypes).Serialize(sw, ri.ClassObjectToReport);
                    return sw.ToString();
                }
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(pdp.FullPath);
            sb.AppendLine();
            for (int i = 0; i < pdp.Entries.Count; i++)
            {
                Entry en = pdp.Entries[i];
                // Each entry starts with one heading line; for name "Q1" and text "Age" it reads
                // "Q1  [" plus the type string plus "]  Age".
                sb.AppendLine(en.Name + "  [" + en.ToStringType() + "]  " + en.Text);
                if (en is QueVarEntry qv)
                {
                    if (qv.HasFiltersApplied)
                        sb.AppendLine("    " + string.Join(", ", qv.FiltersApplied.BaseList.Select(b => Entry.FirstDeclaredName(b.FilterType) + " " + b.BaseName)));
                    if (qv.ResponseList != null)
                        foreach (Response r in qv.ResponseList) sb.AppendLine("    " + r.ResponseNumber.ToString().PadLeft(4) + "  " + r.Text);
                }
                else if (en is FilterEntry fe && fe.dtc != null)
                {
                    sb.AppendLine("    " + fe.dtc.ToStringSpaced());
                }
                // A blank line ends each entry, separating it from the next.
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The dialog opens in the project directory and offers only .txt files.
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = "Text|*.txt", DefaultExt = "txt", InitialDirectory = mainClass.GetProjectDirectory() })
            {
                if (sfd.ShowDialog(this) == DialogResult.OK) File.WriteAllText(sfd.FileName, textBoxReport.Text, Encoding.UTF8);
            }
        }
    }
}
