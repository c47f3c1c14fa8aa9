/*
 * Asks for the sample password. It either checks it against the key stored in the project or, when
 * setting a new password, stores its key. In both modes HandleSample.GetPasswordString turns the
 * typed text into a key. An empty password or a null key leaves the dialog open with no message.
 * Setting a password also needs the repeat box to match.
 */
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The sample password. To decrypt it must give the project's password key; for a new key it
    /// is typed twice and its key stored in the project. HandleSample.CreateSampleStrings must
    /// have run first.
    /// </summary>
    public partial class WpfPassword : Window
    {
        private const string StrWrong = "The password is not right.";
        private readonly ProjectDetailsPortable Pdp;
        /// <summary>
        /// True hides the repeat fields and compares keys; false stores the new key.
        /// </summary>
        private readonly bool checkOnly;

        public WpfPassword(ProjectDetailsPortable PdpIn, ProjectSettings psMain, bool checkOnlyIn)
        {
            InitializeComponent();
            Pdp = PdpIn;
            checkOnly = checkOnlyIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            if (checkOnly)
            {
                LabelRepeat.Visibility = Visibility.Collapsed;
                PasswordRepeat.Visibility = Visibility.Collapsed;
            }
            PasswordFirst.Focus();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            string strPass = PasswordFirst.Password;
            if (string.IsNullOrEmpty(strPass))
                return;
            if (!checkOnly && strPass != PasswordRepeat.Password)
            {
                MessageBox.Show(StrWrong, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Only the derived key is used from here on; the typed text itself is never kept.
            string strKey = HandleSample.GetPasswordString(Pdp, strPass);
            if (strKey == null)
                return;
            if (checkOnly)
            {
                if (strKey != Pdp.StrPasswordKey)
                {
                    MessageBox.Show(StrWrong, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            else
                Pdp.StrPasswordKey = strKey;
            // Reached only after a matching key in check mode, or after the key is stored in set
            // mode.
            DialogResult = true;
        }
    }
}
