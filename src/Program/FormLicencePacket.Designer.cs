namespace VeldaTro.Britenix.Program
{
    partial class FormLicencePacket
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFile;
        internal System.Windows.Forms.TextBox textBoxDetails;
        internal System.Windows.Forms.Label labelStatus;
        internal System.Windows.Forms.Button buttonCancel;
        internal System.Windows.Forms.Button buttonInstall;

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
            this.labelFile = new System.Windows.Forms.Label();
            this.textBoxDetails = new System.Windows.Forms.TextBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonInstall = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(460, 288);
            this.labelFile.Name = "labelFile";
            this.labelFile.Location = new System.Drawing.Point(12, 12);
            this.labelFile.Size = new System.Drawing.Size(436, 18);
            this.labelFile.Text = "";
            this.textBoxDetails.Name = "textBoxDetails";
            this.textBoxDetails.Location = new System.Drawing.Point(12, 36);
            this.textBoxDetails.Size = new System.Drawing.Size(436, 160);
            this.textBoxDetails.Text = "";
            this.textBoxDetails.Multiline = true;
            this.textBoxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxDetails.ReadOnly = true;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new System.Drawing.Point(12, 202);
            this.labelStatus.Size = new System.Drawing.Size(436, 36);
            this.labelStatus.Text = "";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(364, 248);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Location = new System.Drawing.Point(280, 248);
            this.buttonInstall.Size = new System.Drawing.Size(78, 26);
            this.buttonInstall.Text = "Install";
            this.buttonInstall.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.textBoxDetails);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonInstall);
            this.Text = "Licence packet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormLicencePacket";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
