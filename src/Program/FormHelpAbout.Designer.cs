namespace VeldaTro.Britenix.Program
{
    partial class FormHelpAbout
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelProduct;
        internal System.Windows.Forms.Label labelVersion;
        internal System.Windows.Forms.Label labelCopyright;
        internal System.Windows.Forms.TextBox textBoxLicences;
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
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.textBoxLicences = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(420, 260);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Location = new System.Drawing.Point(12, 12);
            this.labelProduct.Size = new System.Drawing.Size(396, 24);
            this.labelProduct.Text = "";
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Location = new System.Drawing.Point(12, 42);
            this.labelVersion.Size = new System.Drawing.Size(396, 18);
            this.labelVersion.Text = "";
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Location = new System.Drawing.Point(12, 66);
            this.labelCopyright.Size = new System.Drawing.Size(396, 18);
            this.labelCopyright.Text = "";
            this.textBoxLicences.Name = "textBoxLicences";
            this.textBoxLicences.Location = new System.Drawing.Point(12, 90);
            this.textBoxLicences.Size = new System.Drawing.Size(396, 120);
            this.textBoxLicences.Text = "";
            this.textBoxLicences.Multiline = true;
            this.textBoxLicences.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxLicences.ReadOnly = true;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Location = new System.Drawing.Point(324, 220);
            this.buttonOK.Size = new System.Drawing.Size(78, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.textBoxLicences);
            this.Controls.Add(this.buttonOK);
            this.Text = "About";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.Name = "FormHelpAbout";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
