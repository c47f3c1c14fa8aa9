namespace VeldaTro.Britenix.Program
{
    partial class FormRawCSV
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFile;
        internal System.Windows.Forms.DataGridView dataGridViewRaw;
        internal System.Windows.Forms.Button buttonClose;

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
            this.dataGridViewRaw = new System.Windows.Forms.DataGridView();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(640, 446);
            this.labelFile.Name = "labelFile";
            this.labelFile.Location = new System.Drawing.Point(12, 12);
            this.labelFile.Size = new System.Drawing.Size(616, 18);
            this.labelFile.Text = "";
            this.dataGridViewRaw.Name = "dataGridViewRaw";
            this.dataGridViewRaw.Location = new System.Drawing.Point(12, 36);
            this.dataGridViewRaw.Size = new System.Drawing.Size(616, 360);
            this.dataGridViewRaw.ReadOnly = true;
            this.dataGridViewRaw.AllowUserToAddRows = false;
            this.dataGridViewRaw.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new System.Drawing.Point(544, 406);
            this.buttonClose.Size = new System.Drawing.Size(78, 26);
            this.buttonClose.Text = "Close";
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.dataGridViewRaw);
            this.Controls.Add(this.buttonClose);
            this.Text = "Raw CSV";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FormRawCSV";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
