/*
 * Shows a licence packet's details and installs it by copying it into the user's licence folder.
 * Verifies runs when the form opens, setting the status text and whether Install is enabled, and
 * runs again when Install is clicked, so a packet is copied only if it passes at that moment.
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
    /// Shows a licence packet and installs it only when its signature verifies against the key the program holds for its dealer and version.
    /// </summary>
    public partial class FormLicencePacket : Form
    {
        private Companion mainClass;
        private string strFile;
        private LicencePacket lp;
        private LicenceDealerVersionCollection ldvc;

        /// <summary>
        /// The folder the installed licence packets are kept in.
        /// </summary>
        internal static string LicenceFolder
        {
            // A per-user application data folder, then the author name, then "Licences";
            // FormHelpAbout lists the files in the same place.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AllTexts.CON_Author_Name, "Licences"); }
        }

        public FormLicencePacket(Companion mainClassIn, string strFileIn, LicencePacket lpIn, LicenceDealerVersionCollection ldvcIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            strFile = strFileIn;
            lp = lpIn;
            ldvc = ldvcIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
            labelFile.Text = strFile;
            textBoxDetails.Text = "Dealer: " + lp.Dealer + Environment.NewLine + "Customer: " + lp.Customer + Environment.NewLine
                + "Licence: " + lp.Licence + Environment.NewLine + "Expires: " + lp.Expires.ToShortDateString() + Environment.NewLine
                + "Version: " + lp.LicenceVersion + " " + lp.ShippingRelease;
            bool ok = Verifies(out string why);
            labelStatus.Text = why;
            buttonInstall.Enabled = ok;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonInstall.Click += buttonInstall_Click;
        }

        /// <summary>
        /// The packet must be unexpired and its Pack signed (signature in Ginger) by the dealer key
        /// held for its dealer and licence version.
        /// </summary>
        private bool Verifies(out string why)
        {
            // The failure text is set first and cleared only on success, so every false return
            // carries a reason for the user.
            why = AllTexts.ERR_Licence_Fail;
            if (lp == null || lp.Pack == null || lp.Ginger == null || ldvc == null) return false;
            // Expiry is compared with the local time now; if Expires holds only a date, that day
            // already counts as expired, because its midnight is before now.
            if (lp.Expires < DateTime.Now) return false;
            foreach (LicenceDealerVersion ldv in ldvc)
            {
                // Dealer names compare without case, but the version must equal the string form of
                // LicenceVersion exactly; more than one entry may match, and each is tried in
                // turn.
                if (ldv.dcsp == null || string.Compare(ldv.Dealer, lp.Dealer, true) != 0
                    || ldv.Version != lp.LicenceVersion.ToString()) continue;
                // A CryptographicException from one key is swallowed, so the loop goes on to the
                // next matching entry and, if none verifies, ends with the failure text.
                try
                {
                    if (ldv.dcsp.VerifyData(lp.Pack, lp.Ginger))
                    {
                        why = "";
                        return true;
                    }
                }
                catch (System.Security.Cryptography.CryptographicException) { }
            }
            return false;
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            // On failure the reason is shown and nothing is copied.
            if (!Verifies(out string why))
            {
                MessageBox.Show(why, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Directory.CreateDirectory(LicenceFolder);
            // The folder is created if needed, and the packet is copied under its own name with
            // the extension changed to .xml, overwriting any earlier copy; for example "site.lic"
            // becomes "site.xml".
            File.Copy(strFile, Path.Combine(LicenceFolder, Path.ChangeExtension(Path.GetFileName(strFile), ".xml")), true);
            // OK tells the caller of ShowDialog that the packet was installed; Cancel returns
            // Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
