namespace VeldaTro.Britenix.Program
{
    partial class FormDataLocations
    {
        private System.ComponentModel.IContainer components = null;
        internal System.Windows.Forms.HelpProvider helpProviderCompanion;
        internal System.Windows.Forms.ListView listViewLocations;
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
            this.listViewLocations = new System.Windows.Forms.ListView();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(560, 422);
            this.listViewLocations.Name = "listViewLocations";
            this.listViewLocations.Location = new System.Drawing.Point(12, 12);
            this.listViewLocations.Size = new System.Drawing.Size(536, 360);
            this.listViewLocations.View = System.Windows.Forms.View.Details;
            this.listViewLocations.FullRowSelect = true;
            this.listViewLocations.HideSelection = false;
            this.listViewLocations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Location = new System.Drawing.Point(464, 382);
            this.buttonClose.Size = new System.Drawing.Size(78, 26);
            this.buttonClose.Text = "Close";
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Location = new System.Drawing.Point(380, 382);
            this.buttonCopy.Size = new System.Drawing.Size(78, 26);
            this.buttonCopy.Text = "Copy";
            this.buttonCopy.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Controls.Add(this.listViewLocations);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonCopy);
            this.Text = "Data locations";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "FormDataLocations";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
