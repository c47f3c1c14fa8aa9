namespace VeldaTro.Britenix.Program
{
    partial class FormDataSummary
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.Label labelFile;
        internal System.Windows.Forms.ListView listViewSummary;
        internal System.Windows.Forms.Button buttonClose;
        internal System.Windows.Forms.Button buttonCopy;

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
            this.listViewSummary = new System.Windows.Forms.ListView();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(560, 446);
            this.labelFile.Name = "labelFile";
            this.labelFile.Location = new System.Drawing.Point(12, 12);
            this.labelFile.Size = new System.Drawing.Size(536, 18);
            this.labelFile.Text = "";
            this.listViewSummary.Name = "listViewSummary";
            this.listViewSummary.Location = new System.Drawing.Point(12, 36);
            this.listViewSummary.Size = new System.Drawing.Size(536, 360);
            this.listViewSummary.View = System.Windows.Forms.View.Details;
            this.listViewSummary.FullRowSelect = true;
            this.listViewSummary.HideSelection = false;
            this.listViewSummary.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new System.Drawing.Point(464, 406);
            this.buttonClose.Size = new System.Drawing.Size(78, 26);
            this.buttonClose.Text = "Close";
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Location = new System.Drawing.Point(380, 406);
            this.buttonCopy.Size = new System.Drawing.Size(78, 26);
            this.buttonCopy.Text = "Copy";
            this.buttonCopy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.listViewSummary);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCopy);
            this.Text = "Data summary";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FormDataSummary";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
