namespace VeldaTro.Britenix.Program
{
    partial class FormReportOut
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.TextBox textBoxReport;
        internal System.Windows.Forms.Button buttonClose;
        internal System.Windows.Forms.Button buttonCopy;
        internal System.Windows.Forms.Button buttonSave;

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
            this.textBoxReport = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(640, 482);
            this.textBoxReport.Name = "textBoxReport";
            this.textBoxReport.Location = new System.Drawing.Point(12, 12);
            this.textBoxReport.Size = new System.Drawing.Size(616, 420);
            this.textBoxReport.Text = "";
            this.textBoxReport.Multiline = true;
            this.textBoxReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxReport.ReadOnly = true;
            this.textBoxReport.WordWrap = false;
            this.textBoxReport.Font = new System.Drawing.Font("Courier New", 9F);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new System.Drawing.Point(544, 442);
            this.buttonClose.Size = new System.Drawing.Size(78, 26);
            this.buttonClose.Text = "Close";
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Location = new System.Drawing.Point(460, 442);
            this.buttonCopy.Size = new System.Drawing.Size(78, 26);
            this.buttonCopy.Text = "Copy";
            this.buttonCopy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Location = new System.Drawing.Point(376, 442);
            this.buttonSave.Size = new System.Drawing.Size(78, 26);
            this.buttonSave.Text = "Save...";
            this.buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.textBoxReport);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.buttonSave);
            this.Text = "Report";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FormReportOut";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
