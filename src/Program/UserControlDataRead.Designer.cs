namespace VeldaTro.Britenix.Program
{
    partial class UserControlDataRead
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFile;
        internal System.Windows.Forms.TextBox textBoxFile;
        internal System.Windows.Forms.Button buttonChoose;
        internal System.Windows.Forms.Button buttonRead;
        internal System.Windows.Forms.Label labelStatus;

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
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.buttonChoose = new System.Windows.Forms.Button();
            this.buttonRead = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(420, 196);
            this.labelFile.Name = "labelFile";
            this.labelFile.Location = new System.Drawing.Point(12, 12);
            this.labelFile.Size = new System.Drawing.Size(396, 18);
            this.labelFile.Text = "Data file:";
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Location = new System.Drawing.Point(12, 36);
            this.textBoxFile.Size = new System.Drawing.Size(396, 22);
            this.textBoxFile.Text = "";
            this.textBoxFile.ReadOnly = true;
            this.buttonChoose.Name = "buttonChoose";
            this.buttonChoose.Location = new System.Drawing.Point(12, 64);
            this.buttonChoose.Size = new System.Drawing.Size(396, 26);
            this.buttonChoose.Text = "Choose...";
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Location = new System.Drawing.Point(12, 96);
            this.buttonRead.Size = new System.Drawing.Size(396, 26);
            this.buttonRead.Text = "Read";
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Location = new System.Drawing.Point(12, 128);
            this.labelStatus.Size = new System.Drawing.Size(396, 18);
            this.labelStatus.Text = "";
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.buttonChoose);
            this.Controls.Add(this.buttonRead);
            this.Controls.Add(this.labelStatus);

            this.Name = "UserControlDataRead";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
