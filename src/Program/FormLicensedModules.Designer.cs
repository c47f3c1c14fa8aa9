namespace VeldaTro.Britenix.Program
{
    partial class FormLicensedModules
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelLicence;
        internal System.Windows.Forms.ListView listViewModules;
        internal System.Windows.Forms.Button buttonOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.labelLicence = new System.Windows.Forms.Label();
            this.listViewModules = new System.Windows.Forms.ListView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(460, 386);
            this.labelLicence.Name = "labelLicence";
            this.labelLicence.Location = new System.Drawing.Point(12, 12);
            this.labelLicence.Size = new System.Drawing.Size(436, 18);
            this.labelLicence.Text = "";
            this.listViewModules.Name = "listViewModules";
            this.listViewModules.Location = new System.Drawing.Point(12, 36);
            this.listViewModules.Size = new System.Drawing.Size(436, 300);
            this.listViewModules.View = System.Windows.Forms.View.Details;
            this.listViewModules.FullRowSelect = true;
            this.listViewModules.HideSelection = false;
            this.listViewModules.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(364, 346);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelLicence);
            this.Controls.Add(this.listViewModules);
            this.Controls.Add(this.buttonOK);
            this.Text = "Licensed modules";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.Name = "FormLicensedModules";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
