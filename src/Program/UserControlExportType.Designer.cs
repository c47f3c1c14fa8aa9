namespace VeldaTro.Britenix.Program
{
    partial class UserControlExportType
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTypes;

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
            this.flowLayoutPanelTypes = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(520, 362);
            this.flowLayoutPanelTypes.Name = "flowLayoutPanelTypes";
            this.flowLayoutPanelTypes.Location = new System.Drawing.Point(12, 12);
            this.flowLayoutPanelTypes.Size = new System.Drawing.Size(496, 300);
            this.flowLayoutPanelTypes.AutoScroll = true;
            this.flowLayoutPanelTypes.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelTypes.WrapContents = true;
            this.flowLayoutPanelTypes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.flowLayoutPanelTypes);

            this.Name = "UserControlExportType";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
