/*
 * Shows up to 100000 lines of a data file in a fixed-width text box under a column ruler. The
 * given file is shown on Load, and Open or a missing file asks for another.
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
    /// Shows a raw (fixed column) data file as it is, with a column ruler.
    /// </summary>
    public partial class FormRawData : Form
    {
        private Companion mainClass;
        private ProjectDetailsPortable pdp;
        private string strFile;

        public FormRawData(Companion mainClassIn, ProjectDetailsPortable pdpIn, string strFileIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdp = pdpIn;
            strFile = strFileIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            // Twenty ten-character blocks make a 200-column ruler with a colon at each fifth
            // column and a digit at each tenth: 1 at column 10 and 0 at column 100.
            labelRuler.Text = string.Concat(Enumerable.Range(1, 20).Select(i => "....:...." + (i % 10).ToString()));
            // Clearing strFile forces the open dialog even when a file is already shown.
            buttonOpen.Click += (s, e) => { strFile = null; ShowFile(); };
            buttonClose.Click += (s, e) => Close();
            Load += (s, e) => ShowFile();
        }

        private void ShowFile()
        {
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile))
            {
                using (OpenFileDialog ofd = new OpenFileDialog { Filter = "Data|*.dat;*.asc;*.txt;*.csv|All files|*.*", InitialDirectory = mainClass.GetProjectDirectory() })
                {
                    // Cancelling keeps whatever was shown before.
                    if (ofd.ShowDialog(this) != DialogResult.OK) return;
                    strFile = ofd.FileName;
                }
            }
            labelFile.Text = strFile;
            textBoxRaw.Lines = File.ReadLines(strFile).Take(100000).ToArray();
        }
    }
}
