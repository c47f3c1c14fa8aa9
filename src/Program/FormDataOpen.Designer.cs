namespace VeldaTro.Britenix.Program
{
    partial class FormDataOpen
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFile;
        internal System.Windows.Forms.ProgressBar progressBarRead;
        internal System.Windows.Forms.Label labelStatus;
        internal System.Windows.Forms.TextBox textBoxLog;
        internal System.Windows.Forms.Button buttonCancel;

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
            this.progressBarRead = new System.Windows.Forms.ProgressBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(460, 256);
            this.labelFile.Name = "labelFile";
            this.labelFile.Location = new System.Drawing.Point(12, 12);
            this.labelFile.Size = new System.Drawing.Size(436, 18);
            this.labelFile.Text = "";
            this.progressBarRead.Name = "progressBarRead";
            this.progressBarRead.Location = new System.Drawing.Point(12, 36);
            this.progressBarRead.Size = new System.Drawing.Size(436, 20);
            this.progressBarRead.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarRead.MarqueeAnimationSpeed = 0;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new System.Drawing.Point(12, 62);
            this.labelStatus.Size = new System.Drawing.Size(436, 18);
            this.labelStatus.Text = "";
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.Location = new System.Drawing.Point(12, 86);
            this.textBoxLog.Size = new System.Drawing.Size(436, 120);
            this.textBoxLog.Text = "";
            this.textBoxLog.Multiline = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxLog.ReadOnly = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Location = new System.Drawing.Point(364, 216);
            this.buttonCancel.Size = new System.Drawing.Size(78, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.progressBarRead);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.textBoxLog);
            this.Controls.Add(this.buttonCancel);
            this.Text = "Open data file";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.CancelButton = this.buttonCancel;
            this.Name = "FormDataOpen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
