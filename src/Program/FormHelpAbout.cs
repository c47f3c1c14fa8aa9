/*
 * Fills the About box from the running program: the product name, the executing assembly's
 * version, the author text, and the names of the files in the folder that FormLicencePacket
 * installs packets into.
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
    /// Help > About: the program name, version and installed licences.
    /// </summary>
    public partial class FormHelpAbout : Form
    {
        private Companion mainClass;

        public FormHelpAbout(Companion mainClassIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;

            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            labelProduct.Text = Application.ProductName;
            labelVersion.Text = a.GetName().Version.ToString();
            labelCopyright.Text = AllTexts.CON_Author_Name;
            // If the folder does not exist the box stays empty; only bare file names are listed,
            // not paths.
            if (Directory.Exists(FormLicencePacket.LicenceFolder))
                textBoxLicences.Lines = Directory.GetFiles(FormLicencePacket.LicenceFolder).Select(Path.GetFileName).ToArray();
            // Because the button carries a DialogResult, clicking it closes the dialog when the
            // form is shown with ShowDialog.
            buttonOK.DialogResult = DialogResult.OK;
        }

    }
}
