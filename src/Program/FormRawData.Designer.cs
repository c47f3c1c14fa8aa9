namespace VeldaTro.Britenix.Program
{
    partial class FormRawData
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFile;
        internal System.Windows.Forms.Button buttonOpen;
        internal System.Windows.Forms.Label labelRuler;
        internal System.Windows.Forms.TextBox textBoxRaw;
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
            this.buttonOpen = new System.Windows.Forms.Button();
            this.labelRuler = new System.Windows.Forms.Label();
            this.textBoxRaw = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(640, 502);
            this.labelFile.Name = "labelFile";
            this.labelFile.Location = new System.Drawing.Point(12, 12);
            this.labelFile.Size = new System.Drawing.Size(616, 18);
            this.labelFile.Text = "";
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Location = new System.Drawing.Point(12, 36);
            this.buttonOpen.Size = new System.Drawing.Size(616, 26);
            this.buttonOpen.Text = "Open...";
            this.labelRuler.Name = "labelRuler";
            this.labelRuler.Location = new System.Drawing.Point(12, 68);
            this.labelRuler.Size = new System.Drawing.Size(616, 18);
            this.labelRuler.Text = "";
            this.labelRuler.Font = new System.Drawing.Font("Courier New", 9F);
            this.textBoxRaw.Name = "textBoxRaw";
            this.textBoxRaw.Location = new System.Drawing.Point(12, 92);
            this.textBoxRaw.Size = new System.Drawing.Size(616, 360);
            this.textBoxRaw.Text = "";
            this.textBoxRaw.Multiline = true;
            this.textBoxRaw.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxRaw.ReadOnly = true;
            this.textBoxRaw.WordWrap = false;
            this.textBoxRaw.Font = new System.Drawing.Font("Courier New", 9F);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new System.Drawing.Point(544, 462);
            this.buttonClose.Size = new System.Drawing.Size(78, 26);
            this.buttonClose.Text = "Close";
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.labelRuler);
            this.Controls.Add(this.textBoxRaw);
            this.Controls.Add(this.buttonClose);
            this.Text = "Raw data";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FormRawData";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
