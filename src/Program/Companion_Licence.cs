using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The licence gate: the installed licences and the check made before each licensed job.
    /// </summary>
    public partial class Companion : Form
    {
        private LicenceDetailsCollection ldc = new LicenceDetailsCollection();
        private EntryLog elLicence = new EntryLog();
        private bool readLicences;
        private readonly Random randomSplash = new Random();

        /// <summary>
        /// Decryption details per licence version, and dealer signature keys. None are shipped,
        /// so no licence file can be read into a valid licence.
        /// </summary>
        private readonly LicenceInstallDetailsCollection lidc = new LicenceInstallDetailsCollection();
        private readonly LicenceDealerVersionCollection ldvc = new LicenceDealerVersionCollection();

        /// <summary>
        /// True when Number may go ahead: an open project for the project numbers (far), an
        /// installed licence holding it for the others. Otherwise its message is shown.
        /// </summary>
        internal bool CheckValidValue(int Number)
        {
            if (ValidValueMessages.IsProjectMessage(Number))
            {
                if (pdMain.Pdp.IsProjectNamed() || pdMain.Pdp.Entries.Count > 0)
                    return true;
                MessageBox.Show(ValidValueMessages.MessageFor(Number), AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            ReadInstalledLicences();
            if (!ldc.IsNumberValid(Number, out int oneToSplash))
            {
                MessageBox.Show(ValidValueMessages.MessageFor(Number), AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            if (oneToSplash >= 0)
            {
                FormLicenceSplash fls = new FormLicenceSplash(this, Number, ldc[oneToSplash], randomSplash.Next(100));
                fls.Show();
                fls.StartTimer();
            }
            return true;
        }

        /// <summary>
        /// Reads the licence files once (again after readLicences is cleared) into ldc and merges
        /// their numbers. Files that can't be read or verified are logged in elLicence.
        /// </summary>
        internal void ReadInstalledLicences()
        {
            if (readLicences) return;
            readLicences = true;
            ldc = new LicenceDetailsCollection();
            elLicence = new EntryLog(AllTexts.ERR_Licence_Fail, FormLicencePacket.LicenceFolder);
            if (Directory.Exists(FormLicencePacket.LicenceFolder))
            {
                foreach (string strFile in Directory.GetFiles(FormLicencePacket.LicenceFolder, "*.xml"))
                {
                    try
                    {
                        LicenceDetails ld = ReadLicenceFile(strFile);
                        if (ld != null) ldc.Add(ld);
                    }
                    catch (Exception exc)
                    {
                        elLicence.AddFault(strFile, AllTexts.ERR_Licence_Fail, exc);
                    }
                }
            }
            ldc.Sort();
            ldc.MergeNumbers(elLicence);
        }

        /// <summary>
        /// One installed licence packet (as FormLicencePacket installs it): its Pack must carry the
        /// dealer's signature (Ginger) and is decrypted with the key of its licence version into
        /// the licence core. Null when a key is missing or a check fails.
        /// </summary>
        private LicenceDetails ReadLicenceFile(string strFile)
        {
            LicencePacket lp;
            using (XmlTextReader xtr = new XmlTextReader(strFile) { XmlResolver = null })
                lp = (LicencePacket)new XmlSerializer(typeof(LicencePacket)).Deserialize(xtr);

            string version = lp.LicenceVersion.ToString();
            LicenceInstallDetails lid = null;
            foreach (LicenceInstallDetails lidNow in lidc)
                if (lidNow.Version == version) lid = lidNow;
            LicenceDealerVersion ldv = null;
            foreach (LicenceDealerVersion ldvNow in ldvc)
                if (ldvNow.Version == version && string.Compare(ldvNow.Dealer, lp.Dealer, true) == 0) ldv = ldvNow;
            if (lid == null || ldv == null || lp.Pack == null || lp.Ginger == null || !ldv.dcsp.VerifyData(lp.Pack, lp.Ginger))
            {
                elLicence.AddFault(strFile, AllTexts.ERR_Licence_Fail);
                return null;
            }
            LicencePacket.LicenceCore lc = Deserialize<LicencePacket.LicenceCore>(Decrypt(lp.Pack, lid));

            LicenceDetails ld = new LicenceDetails
            {
                sFileName = strFile,
                Dealer = lp.Dealer,
                Starts = lc.Start,
                Stops = lc.Until,
                Contact = lc.Contact,
                Company = lc.Company,
                Address = string.Join(Environment.NewLine, new[] { lc.Address1, lc.Address2, lc.Address3, lc.Postcode, lc.Country }),
                Details = lc.Details,
                Oldest = lc.Oldest,
                CATIStations = lc.CATIStations
            };
            Enum.TryParse(lc.InstallType, true, out ld.lt);
            string[] parts = (lc.Numbers ?? "").Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            ld.Numbers = Array.ConvertAll(parts, int.Parse);

            // Player and subscriber licences say so in their install type; the others go by date.
            if (!Enum.TryParse(lc.InstallType, true, out ld.lv) || ld.lv == LicenceValidities.Valid
                || ld.lv == LicenceValidities.Expired || ld.lv == LicenceValidities.Dated)
            {
                if (DateTime.Today < lc.Start)
                    ld.lv = LicenceValidities.Dated;
                else if (DateTime.Today > lc.Until.AddDays(lc.After))
                    ld.lv = LicenceValidities.Expired;
                else
                    ld.lv = LicenceValidities.Valid;
            }
            return ld;
        }

        private static byte[] Decrypt(byte[] data, LicenceInstallDetails lid)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Convert.FromBase64String(lid.Key);
                aes.IV = Convert.FromBase64String(lid.IV);
                using (ICryptoTransform ict = aes.CreateDecryptor())
                    return ict.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static T Deserialize<T>(byte[] xml)
        {
            using (XmlTextReader xtr = new XmlTextReader(new MemoryStream(xml)) { XmlResolver = null })
                return (T)new XmlSerializer(typeof(T)).Deserialize(xtr);
        }
    }
}
