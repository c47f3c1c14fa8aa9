namespace VeldaTro.Britenix.Program
{
    partial class FormWeighting
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.ImageList imageListTargets;
        internal System.Windows.Forms.Label labelData;
        internal System.Windows.Forms.Button buttonOpen;
        internal System.Windows.Forms.Button buttonTargets;
        internal System.Windows.Forms.Button buttonLoadTargets;
        internal System.Windows.Forms.Button buttonWeight;
        internal System.Windows.Forms.Button buttonSave;
        internal System.Windows.Forms.TextBox textBoxSummary;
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
            this.labelData = new System.Windows.Forms.Label();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonTargets = new System.Windows.Forms.Button();
            this.buttonLoadTargets = new System.Windows.Forms.Button();
            this.buttonWeight = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.textBoxSummary = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(520, 446);
            this.labelData.Name = "labelData";
            this.labelData.Location = new System.Drawing.Point(12, 12);
            this.labelData.Size = new System.Drawing.Size(496, 18);
            this.labelData.Text = "";
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Location = new System.Drawing.Point(12, 36);
            this.buttonOpen.Size = new System.Drawing.Size(496, 26);
            this.buttonOpen.Text = "Open data file...";
            this.buttonTargets.Name = "buttonTargets";
            this.buttonTargets.Location = new System.Drawing.Point(12, 68);
            this.buttonTargets.Size = new System.Drawing.Size(496, 26);
            this.buttonTargets.Text = "Targets...";
            this.buttonLoadTargets.Name = "buttonLoadTargets";
            this.buttonLoadTargets.Location = new System.Drawing.Point(12, 100);
            this.buttonLoadTargets.Size = new System.Drawing.Size(496, 26);
            this.buttonLoadTargets.Text = "Load targets...";
            this.buttonWeight.Name = "buttonWeight";
            this.buttonWeight.Location = new System.Drawing.Point(12, 132);
            this.buttonWeight.Size = new System.Drawing.Size(496, 26);
            this.buttonWeight.Text = "Calculate weights";
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Location = new System.Drawing.Point(12, 164);
            this.buttonSave.Size = new System.Drawing.Size(496, 26);
            this.buttonSave.Text = "Save...";
            this.textBoxSummary.Name = "textBoxSummary";
            this.textBoxSummary.Location = new System.Drawing.Point(12, 196);
            this.textBoxSummary.Size = new System.Drawing.Size(496, 200);
            this.textBoxSummary.Text = "";
            this.textBoxSummary.Multiline = true;
            this.textBoxSummary.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxSummary.ReadOnly = true;
            this.textBoxSummary.WordWrap = false;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new System.Drawing.Point(424, 406);
            this.buttonClose.Size = new System.Drawing.Size(78, 26);
            this.buttonClose.Text = "Close";
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.labelData);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.buttonTargets);
            this.Controls.Add(this.buttonLoadTargets);
            this.Controls.Add(this.buttonWeight);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.textBoxSummary);
            this.Controls.Add(this.buttonClose);
            this.imageListTargets = new System.Windows.Forms.ImageList(this.components);
            this.Text = "Weighting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FormWeighting";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
